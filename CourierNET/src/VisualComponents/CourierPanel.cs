/*
 * Holds the container panels used on document forms. CourierPanel stores the form and hands it to
 * its children in init, and writes its children to the transport XML either inside a tag named
 * ExternalXMLField or straight into the parent. CourierMultiTabPanel docks a page toolbar and a
 * cloneable tab control together and links them; PropertyLabel takes its text from an engine
 * setting when created.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Xml;
using MelveLin.util;
using Courier.NET.GUI;
using Courier.NET.engine;
using System.Windows.Forms;

namespace Courier.NET.VisualComponents
{
    [System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.Panel))]
    public class CourierPanel : System.Windows.Forms.Panel, ICourierControlsContainer
    {
        protected ICourierDocumentBaseForm form;
        public virtual void init(ICourierDocumentBaseForm form)
        {
            this.form = form; 
            VisualComponentUtils.initChildControls(form, this);
        }
        
        #region Свойства для сериализации (внешней)

        [Description("Краткое описание поля"), Category("Курьер")]
        public string Description { get; set; }

        [Category("Курьер"), Description("Полное описание поля для подсказки")]
        public string ToolTipText { get; set; }

        [Description("Имя тэга, при ВНЕШНЕЙ сериализации (по формату)"), Category("Курьер")]
        public string ExternalXMLField { get; set; }

        /// <summary>
        /// Метод для сохранения поля данных во внешний (пересылочный) формат.
        /// </summary>
        /// <param name="parent">Узел, в который нужно сохранить</param>
        public XmlNode writeToExternalXML(XmlNode parent)
        {
            if (!Enabled) //отключенные контролы в транспортный XML не записываем!
            {
                // Returning parent unchanged lets the caller keep writing into the same node.
                return parent;
            }
            // A blank ExternalXMLField writes the children flat into parent, and parent is what
            // gets returned.
            XmlNode node = String.IsNullOrWhiteSpace(ExternalXMLField) ?
                parent : XmlUtil.AppendNode(parent, ExternalXMLField, null);
            VisualComponentUtils.writeXMLForTransport(this, node);

            return node;
        }
        #endregion

    }

    /// <summary>
    /// Custom panel that consists from multiple pages panels
    /// </summary>
    public class CourierMultiTabPanel : CourierPanel
    {
        CourierCloneTabControlXML TabCtrl = new CourierCloneTabControlXML();
        CourierMultitabControls MultiCtrls = new CourierMultitabControls();

        public CourierMultiTabPanel() : base()
        {
            Controls.Add(MultiCtrls);
            MultiCtrls.Dock = DockStyle.Top;
            Controls.Add(TabCtrl);
            TabCtrl.Dock = DockStyle.Top;
            // Assigning the tab control also gives it a back-reference to the toolbar.
            MultiCtrls.ClonedTabControl = TabCtrl;
            // Keeps the current width and sets the client height to 5 pixels.
            TabCtrl.ClientSize = new System.Drawing.Size(TabCtrl.ClientSize.Width, 5);
        }

        public override void init(ICourierDocumentBaseForm form)
        {
            base.init(form);
            // The base init passes the form to the children first, and then the tab control gets
            // the same form.
            TabCtrl.init(form);
        }
    }

    /// <summary>
    /// Текстовая метка, задающаяся через настройки
    /// </summary>
    public class PropertyLabel : System.Windows.Forms.Label
    {
        /// <summary>
        /// Setting that the label text is taken from
        /// </summary>
        [Category("Курьер"), Description("Имя настройки, в которой сохраняется значение")]
        public string PropertyName { get; set; }


        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (DesignMode) return;

            if (!string.IsNullOrEmpty(PropertyName))
            {
                // Runs when the control is created outside the designer; the text is the engine
                // setting named by PropertyName and is left unchanged when no name is set.
                Text = CourierEngine.Instance.Properties[PropertyName];
            }
        }
    }
}
