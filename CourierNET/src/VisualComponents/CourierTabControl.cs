/*
 * A tab control that acts as a container of form components. init stores the form and initialises
 * all child controls. External XML export writes every tab page's components into the same parent
 * node, and a disabled control writes nothing.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.GUI;
using Courier.NET.engine;

namespace Courier.NET.VisualComponents
{
    [ToolboxBitmap(typeof (TabControl))]
    public class CourierTabControl : TabControl, ICourierControlsContainer
    {
        protected ICourierDocumentBaseForm form;

        public void init(ICourierDocumentBaseForm form)
        {
            this.form = form;
            // Child initialisation is delegated, so controls on all pages are bound to the form in
            // one call.
            VisualComponentUtils.initChildControls(form, this);
        }

        /// <summary>
        /// Краткое описание поля
        /// </summary>
        [Description("Краткое описание поля"), Category("Курьер")]
        public string Description { get; set; }

        /// <summary>
        /// Полное описание поля для подсказки
        /// </summary>
        [Description("Полное описание поля для подсказки"), Category("Курьер")]
        public string ToolTipText { get; set; }

        public XmlNode writeToExternalXML(XmlNode parent)
        {
            if (!Enabled)
                return parent;
            // Pages write in tab order directly into parent. Returning parent unchanged lets
            // sibling components keep appending at the same level.
            foreach (TabPage page in TabPages)
            {
                VisualComponentUtils.writeXMLForTransport(page, parent);
            }
            return parent;
        }
    }
}
