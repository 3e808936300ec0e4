using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.GUI;

namespace Courier.NET.VisualComponents
{
    public class CourierUserControl : UserControl, ICourierControlsContainer
    {
        protected ICourierDocumentBaseForm form;

        /// <summary>
        /// Выполняется перед инициализацией Child-компонентов
        /// </summary>
        public event EventHandler BeforeInitChildCtrls;

        public virtual void init(ICourierDocumentBaseForm form)
        {
            this.form = form;

            // Runs before the children are initialized so handlers can adjust them first.
            if (BeforeInitChildCtrls != null)
                BeforeInitChildCtrls(this, null);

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

        /// <summary>
        /// Имя XML-тэга для ВНУТРЕННЕЙ сериализации.
        /// Обязано быть уникальным в пределах формы
        /// </summary>
        [Description("Имя XML-тэга для ВНУТРЕННЕЙ сериализации. Обязано быть уникальным в пределах формы!"), Category("Курьер")]
        public string XmlTagName { get; set; }

        /// <summary>
        /// The name of the XML element
        /// </summary>
        [Description("Имя тэга, при ВНЕШНЕЙ сериализации (по формату)"), Category("Курьер")]
        public string ExternalXMLField { get; set; }

        public XmlNode writeToExternalXML(XmlNode parent)
        {
            //Некоторые контейнеры не пишут своё имя в XML, а только своих детей (TreeViewMNS)
            if (!string.IsNullOrEmpty(ExternalXMLField))
                parent = XmlUtil.forceXPath(parent, ExternalXMLField);

            VisualComponentUtils.writeXMLForTransport(this, parent);

            return parent;
        }
    }
}
