/*
 * Adapts the reference entry dialog to the document-form contract without adding behaviour of its
 * own. The interface's init, loadFromXML and saveToXML do nothing, and the remaining members are
 * plain auto-properties. edit always reports success and check always returns an empty error list,
 * so all entry editing and validation stay in the base dialog.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using Courier.NET.VisualComponents;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;

namespace Courier.NET
{
    /// <summary>
    /// Форма для редактирования справочника
    /// (используется для справочников без плагинов)
    /// </summary>
    public class CustomReferenceEntryForm : ReferenceEntryForm, ICourierDocumentBaseForm
    {
        private IContainer components;
        private ToolTip toolTip1;

        /// <summary>
        /// Exposes the designer container; Dispose disposes it along with the form, so components
        /// attached to it share the form's lifetime.
        /// </summary>
        public IContainer Components
        {
            get { return components; }
        }

        public CustomReferenceEntryForm()
        {
            InitializeComponent();
            // Created empty here so callers can register tooltips by key; nothing in this class
            // adds to it.
            ToolTips = new Dictionary<string, ToolTip>();
        }

        public void init( CourierEngine engine )
        {
        }

        public void loadFromXML( XmlNode docNode )
        {
        }

        public void saveToXML( XmlNode docNode )
        {
        }

        public bool edit( XmlNode node )
        {
            return true;
        }

        /// <summary>
        /// A fresh empty list means no validation errors; input is checked by the base dialog when
        /// OK is pressed.
        /// </summary>
        public List<VisualComponentUtils.ComponentWithError> check()
        {
            List<VisualComponentUtils.ComponentWithError> result = new List<VisualComponentUtils.ComponentWithError>();

            return result;
        }


        public string DocType
        {
            get;
            set;
        }

        public string DocCode
        {
            get;
            set;
        }

        public string DocVersion
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        public CourierDocument Document { get; set; }

        public bool IsFormLoading { get; set; }

        public Dictionary<string, ToolTip> ToolTips { get; set; }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolTip1 = new ToolTip( this.components );
            this.SuspendLayout();
            // 
            // CustomReferenceEntryForm
            // 
            this.AutoScaleDimensions = new SizeF( 6F, 13F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size( 404, 207 );
            this.Name = "CustomReferenceEntryForm";
            this.Text = "CustomReferenceEntryForm";
            this.ResumeLayout( false );
            this.PerformLayout();
        }
    }
}
