using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.GUI;
using System.ComponentModel;
using Courier.NET.engine;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// TextBox с проверкой текущего значения по шаблону паттерна
    /// </summary>
    public class CourierTextBox : TextBox, ICourierVisualComponent
    {
        /// <summary>
        /// Цвет фона поля, если оно не обязательно для заполнения
        /// </summary>
        public static Color NOT_REQUIRED_BGCOLOR = Color.AntiqueWhite;

        public ToolTip TooltipBaloon;

        protected string xmlTagName;

        /// <summary>
        /// "Цвет по умолчанию" для выставления в свойстве Required
        /// </summary>
        protected Color OrigBackColor = Color.White;

        private string checkPattern;

        protected string description;

        protected bool required;

        #region ICourierVisualComponent Members

        public void init(ICourierDocumentBaseForm form)
        {
            this.form = form;

            // Subscribed on every call, so calling init twice makes each text change run the check
            // twice.
            TextChanged += CourierTextBox_TextChanged;

            if (!Required)
                BackColor = NOT_REQUIRED_BGCOLOR;

            // Reuses an existing tooltip on re-init and only refreshes its text.
            if (TooltipBaloon == null)
                TooltipBaloon = VisualComponentUtils.generateTooltipForComponent(this);
            else
                VisualComponentUtils.updateToolTipForComponent(this, this, TooltipBaloon);
        }

        private void CourierTextBox_TextChanged(object sender, EventArgs e)
        {
            checkValue();
        }

        /// <summary>
        ///  Check that value match pattern and if not sets Text color to red
        /// </summary>
        private void checkValue()
        {
            //проверяем введенный шаблон
            if (string.IsNullOrEmpty(CheckPattern) || Text.Length == 0)
            {
                ForeColor = Color.Black;
                return;
            }
            string errorMessage;
            bool valueCheckRes = VisualComponentUtils.checkField(this, out errorMessage, false);

            //если значение поля уже не валидно, то проверять пользовательское условие не имеет смысла
            if (valueCheckRes && CustomCheck != null)
                valueCheckRes = CustomCheck(this, out errorMessage);

            ForeColor = valueCheckRes ? Color.Black : Color.Red;
        }

        public ICourierDocumentBaseForm form { get; set; }

        bool ICourierVisualComponent.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        #endregion

        /// <summary>
        /// Имя XML-тэга для ВНУТРЕННЕЙ сериализации.
        /// Обязано быть уникальным в пределах формы
        /// </summary>
        [Description("Имя XML-тэга для ВНУТРЕННЕЙ сериализации. Обязано быть уникальным в пределах формы!"), Category("Курьер")]
        public string XmlTagName
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(xmlTagName))
                    return xmlTagName;
                return Name + "_" + ExternalXMLField;
            }
            set { xmlTagName = value; }
        }

        /// <summary>
        /// Паттерн RegExp для проверки значения
        /// </summary>
        [Description("Паттерн RegExp для проверки значения"), Category("Курьер")]
        public string CheckPattern
        {
            get { return checkPattern; }
            set
            {
                checkPattern = value;
                // Recolors at once; at design time this can run before init.
                checkValue();
            }
        }

        /// <summary>
        /// Убирать хвостовые и лидирующие пробелы?
        /// </summary>
        [Description("Убирать хвостовые и лидирующие пробелы"), Category("Курьер")]
        public bool TrimTextValue { get; set; }

        /// <summary>
        /// "Объявление" свойства необходимо для того, чтобы оно отображалось в свойствах компонента в дизайнере
        /// </summary>
        [Category("Курьер"), Browsable(false)]
        public bool DontCheckEmpty { get; set; }

        /// <summary>
        /// Добавлять ли значение в таблицу DocHeaders (нужно для вывода в списках по фильтрам и сортировки)?
        /// </summary>
        [Description("Добавлять ли значение в таблицу DocHeaders (нужно для вывода в списках, фильтрации и сортировки)"),
         Category("Курьер")]
        public bool IsDocHeader { get; set; }

        /// <summary>
        /// Ключ, по которому будем сохранять значение в словарь  
        /// Если значение не указано, то Properties  не используем
        /// </summary>
        [Description("Используется для запоминания значения в настройках программы (Properties)"), Category("Курьер")]
        public string DefaultProperty { get; set; }

        /// <summary>
        /// Краткое описание поля
        /// </summary>
        [Description("Краткое описание поля"), Category("Курьер")]
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                if (TooltipBaloon != null)
                    VisualComponentUtils.updateToolTipForComponent(this, this, TooltipBaloon);
            }
        }

        /// <summary>
        /// Полное описание поля для подсказки
        /// </summary>
        [Description("Полное описание поля для подсказки"), Category("Курьер")]
        public string ToolTipText { get; set; }

        public XmlNode writeToXML(XmlNode parent)
        {
            XmlNode myNode = VisualComponentUtils.createComponentXmlNode(this, parent);

            // Trimming changes the visible Text too, which raises TextChanged and the pattern
            // check again.
            if (TrimTextValue)
                Text = Text.Trim();

            myNode.InnerText = Text;

            if (IsDocHeader)
                XmlUtil.setAttrValue(myNode, "header", "true");

            return myNode;
        }

        public void readFromXML(XmlNode node)
        {
            Text = node.InnerText;
        }

        public string getValue()
        {
            try
            {
                if (TrimTextValue)
                    return Text.Trim();
                return Text;
            }
            catch 
            {
            }
            return "";
        }

        public void setValue(string value)
        {
            // Null and empty both clear the text.
            if (!string.IsNullOrEmpty(value))
                Text = value;
            else
                Text = "";

            if (TrimTextValue)
                Text = Text.Trim();
        }

        /// <summary>
        /// Должно быть обязательно заполнено (не NULL)
        /// </summary>
        [Description("Обязано ли поле иметь непустое значение"), Category("Курьер")]
        public bool Required
        {
            get { return required; }
            set
            {
                required = value;
                // A required field gets OrigBackColor (white), an optional one
                // NOT_REQUIRED_BGCOLOR.
                BackColor = Required ? OrigBackColor : NOT_REQUIRED_BGCOLOR;
                if (TooltipBaloon != null)
                    VisualComponentUtils.updateToolTipForComponent(this, this, TooltipBaloon);
            }
        }

        /// <summary>
        /// If the value of this property is true, then the element is written as an XML attribute.
        /// If the value of this property is false, then the element is written as an XML element.
        /// </summary>
        [Description("Выводить ли поле как атрибут, а не тэг, при ВНЕШНЕЙ сериализации (по формату)"), Category("Курьер")]
        public bool IsExternalXMLAttr { get; set; }

        /// <summary>
        /// The name of the XML element
        /// </summary>
        [Description("Имя тэга, при ВНЕШНЕЙ сериализации (по формату)"), Category("Курьер")]
        public string ExternalXMLField { get; set; }

        /// <summary>
        /// Write empty values to the output file in XML serialization?
        /// </summary>
        [Description("Выводить ли в файл пустое значение, при ВНЕШНЕЙ сериализации (по формату)"), Category("Курьер")]
        public bool ExternalXMLWriteEmpty { get; set; }

        /// <summary>
        /// Метод вывода значения в "транспортный" формат (XML-формат, по которому работаем с реестром НСИ МЭР)
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public delegate XmlNode GenerateXMLEventHandler(object sender, XmlNode parent);

        public event GenerateXMLEventHandler GenerateExternalXml;

        public XmlNode writeToExternalXML(XmlNode parent)
        {
            if (GenerateExternalXml != null)
            {
                XmlNode newVar = GenerateExternalXml(this, parent);
                if (newVar != null) return newVar;
            }

            return writeToExternalXML1(parent);
        }

        protected XmlNode writeToExternalXML1(XmlNode parent)
        {
            if (string.IsNullOrEmpty(ExternalXMLField))
                return parent;

            if (IsExternalXMLAttr)
            {
                if (ExternalXMLWriteEmpty || getValue() != "")
                    XmlUtil.setAttrValue(parent, ExternalXMLField, getValue());
                return parent;
            }
            // Unlike CourierSubEdit, an empty element is skipped here unless
            // ExternalXMLWriteEmpty.
            if (ExternalXMLWriteEmpty || getValue() != "")
            {
                XmlElement myNode = XmlUtil.AppendNode(parent, ExternalXMLField);
                myNode.InnerText = getValue();
                return myNode;
            }
            return parent;
        }

        public bool check(out string errorMessage)
        {
            errorMessage = "";

            if (!Enabled)
                return true;

            if (!VisualComponentUtils.checkField(this, out errorMessage, true))
                return false;

            if (CustomCheck != null)
                if (!CustomCheck(this, out errorMessage))
                    return false;

            return true;
        }

        #region CustomCheck description

        public event CheckFieldEventHandler CustomCheck;

        #endregion

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            if (DesignMode)
                return;

            // A stored property value is used only when the box is still empty, so loaded or typed
            // text is not overwritten; a missing key is ignored.
            if (!string.IsNullOrEmpty(DefaultProperty) && string.IsNullOrEmpty(Text))
                try
                {
                    Text = CourierEngine.Instance.Properties[DefaultProperty];
                }
                catch
                {
                }
        }

        protected override void Dispose(bool disposing)
        {
            //Удаляем form.TooltipBaloon
            try
            {
                if (TooltipBaloon != null)
                    VisualComponentUtils.disposeOfToolTip(form, TooltipBaloon);
            }
            catch
            {
            }

            base.Dispose(disposing);
        }
    }
}
