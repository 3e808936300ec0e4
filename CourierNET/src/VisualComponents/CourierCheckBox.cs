using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using MelveLin.util;
using Courier.NET.GUI;

namespace Courier.NET.VisualComponents
{
    [ToolboxBitmap(typeof (CheckBox))]
    public class CourierCheckBox : CheckBox, ICourierVisualComponent
    {
        public ToolTip TooltipBaloon;
        protected string xmlTagName = null;

        public CourierCheckBox()
        {
        }

        /// <summary>
        /// Reuses an existing tooltip instead of creating a second one when the control is
        /// initialised again.
        /// </summary>
        public void init(ICourierDocumentBaseForm form)
        {
            this.form = form;
            if (TooltipBaloon == null)
            {
                TooltipBaloon = VisualComponentUtils.generateTooltipForComponent(this);
            }
            else
            {
                VisualComponentUtils.updateToolTipForComponent(this, this, TooltipBaloon);
            }
        }

        public ICourierDocumentBaseForm form { get; set; }

        /// <summary>
        ///     Name to use in XML serialization
        /// </summary>
        [Description("Имя XML-тэга для ВНУТРЕННЕЙ сериализации. Обязано быть уникальным в пределах формы!")]
        [Category("Курьер")]
        public string XmlTagName
        {
            get
            {
                // With no explicit name the tag is built from Name and ExternalXMLField, such as
                // chk1_Flag for Name chk1 and field Flag; a uniqueness clash inside the form is
                // not detected.
                return string.IsNullOrWhiteSpace(xmlTagName) ? (Name + "_" + ExternalXMLField) : xmlTagName;
            }
            set { xmlTagName = value; }
        }

        /// <summary>
        ///     Regex pattern for use when checking <remarks>In RegEx format</remarks>
        /// </summary>
        [Category("Курьер")]
        [Description("Паттерн RegExp для проверки значения")]
        [Browsable(false)]
        public string CheckPattern { get; set; }

        /// <summary>
        ///     Indicates whether or not this field will be considered for contributing to check
        /// </summary>
        /// <remarks>Blank/empty fields will be ignored if this is set to true.</remarks>
        [Category("Курьер")]
        [Browsable(false)]
        public bool DontCheckEmpty { get; set; }

        /// <summary>
        ///     Условие для добавления значения поля в DocHeaders (нужно для вывода в списках и для сортировки)
        /// </summary>
        [Description("Добавлять ли значение в таблицу DocHeaders (нужно для вывода в списках, фильтрации и сортировки)")]
        [Category("Курьер")]
        public bool IsDocHeader { get; set; }

        /// <summary>
        ///     Краткое описание поля
        /// </summary>
        [Description("Краткое описание поля")]
        [Category("Курьер")]
        public string Description { get; set; }

        /// <summary>
        ///     ToolTip to show the user
        /// </summary>
        [Category("Курьер")]
        [Description("Полное описание поля для подсказки")]
        public string ToolTipText { get; set; }

        /// <summary>
        ///     Represent as XMLChild of given parent
        /// </summary>
        /// <param name="parent">Parent for the object</param>
        public XmlNode writeToXML(XmlNode parent)
        {
            var node = VisualComponentUtils.createComponentXmlNode(this, parent);

            node.InnerText = Checked ? "true" : "false";
            if (IsDocHeader)
            {
                XmlUtil.setAttrValue(node, "header", "true");
            }

            return node;
        }

        public void readFromXML(XmlNode node)
        {
            try
            {
                // Text that does not parse as a boolean is ignored and leaves the current state
                // unchanged.
                Checked = bool.Parse(node.InnerText);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///     Возвращает значение в виде, пригодном для записи в БД 
        /// </summary>
        /// <returns></returns>
        public string getValue()
        {
            // Writes "True" or "False"; setValue compares without case, so both read back.
            return Checked.ToString();
        }

        /// <summary>
        ///     Устанавливает значение, считанное из БД
        /// </summary>
        /// <param name="value"></param>
        public void setValue(string value)
        {
            // Any value other than "true", ignoring case, clears the box; null throws.
            Checked = value.Equals("true", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        ///     Does this control need to have user input
        /// </summary>
        [Description("Обязано ли поле иметь непустое значение")]
        [Category("Курьер")]
        public bool Required { get; set; }

        /// <summary>
        ///     Выводить ли поле как атрибут при внешней сериализации
        /// </summary>
        [Category("Курьер")]
        [Description("Выводить ли поле как атрибут, а не тэг, при ВНЕШНЕЙ сериализации (по формату)")]
        public bool IsExternalXMLAttr { get; set; }

        [Description("Имя тэга, при ВНЕШНЕЙ сериализации (по формату)")]
        [Category("Курьер")]
        public string ExternalXMLField { get; set; }

        /// <summary>
        ///     Выводить ли пустые значения?
        /// </summary>
        [Category("Курьер")]
        [Description("Выводить ли в файл пустое значение, при ВНЕШНЕЙ сериализации (по формату)")]
        public bool ExternalXMLWriteEmpty { get; set; }

        public delegate XmlNode GenerateXMLEventHandler(object sender, XmlNode parent);

        /// <summary>
        ///     Событие на генерацию кастомного внешнего XML
        /// </summary>
        public event GenerateXMLEventHandler GenerateExternalXml;

        public XmlNode writeToExternalXML(XmlNode parent)
        {
            // A handler that returns null falls back to the standard output.
            if (GenerateExternalXml != null)
            {
                var customGeneration = GenerateExternalXml(this, parent);
                if (customGeneration != null) return customGeneration;
            }

            return writeToExternalXML1(parent);
        }

        /// <summary>
        ///     Создает унифицированный элемент внешнего XML.
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        protected XmlNode writeToExternalXML1(XmlNode parent)
        {
            // нечего не выводим
            if (string.IsNullOrEmpty(ExternalXMLField))
            {
                // With no external field nothing is written and the parent is returned.
                return parent;
            }

            if (IsExternalXMLAttr)
            {
                // The attribute form omits an unchecked value unless ExternalXMLWriteEmpty is set;
                // the element form always writes 1 or 0.
                var temp = Checked ? "1" : "0";
                if (ExternalXMLWriteEmpty || Checked)
                {
                    // только так и можно использовать..
                    XmlUtil.setAttrValue(parent, ExternalXMLField, temp);
                }
                return parent;
            }

            var child = XmlUtil.AppendNode(parent, ExternalXMLField);
            child.InnerText = Checked ? "1" : "0";
            return child;
        }

        /// <summary>
        ///     Событие на дополнительную проверку текущего значения
        /// </summary>
        public event CheckFieldEventHandler CustomCheck;

        public bool check(out string errorMessage)
        {
            errorMessage = "";
            // With no handler attached the check always passes and the message stays empty.
            return CustomCheck == null || CustomCheck(this, out errorMessage);
        }

        #region Custom Control Interface Implementation

        bool ICourierVisualComponent.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        #endregion
        
        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            // Tooltip cleanup errors are swallowed so that base disposal always runs.
            try
            {
                if (TooltipBaloon != null)
                {
                    VisualComponentUtils.disposeOfToolTip(form, TooltipBaloon);
                }
            }
            catch
            {
            }
            base.Dispose(disposing);
        }
    }
}
