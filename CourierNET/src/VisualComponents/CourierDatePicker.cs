using System;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using Courier.NET.GUI;
using MelveLin.util;
using System.Globalization;
using MelveLin.GUI;
using System.Drawing;


namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Компонент для работы с датами (сделан на основе DateTimePicker)
    /// </summary>
    public class CourierDatePicker : DateTimePicker, ICourierVisualComponent
    {
        #region Конфигурационные поля

        public ToolTip TooltipBaloon;

        protected string xmlTagName;
        /// <summary>
        /// Имя XML-тэга для ВНУТРЕННЕЙ сериализации. Обязано быть уникальным в пределах формы!
        /// </summary>
        [Description("Имя XML-тэга для ВНУТРЕННЕЙ сериализации. Обязано быть уникальным в пределах формы!"), Category("Курьер")]
        public string XmlTagName
        {
            // With no explicit tag name set, the name is built as Name + "_" + ExternalXMLField,
            // e.g. "dpStart_DateBegin"; a null field gives "dpStart_", so two such pickers on one
            // form would clash.
            get 
            {
                if (!String.IsNullOrWhiteSpace(this.xmlTagName))
                    return this.xmlTagName;

                return this.Name + "_" + this.ExternalXMLField;
            }
            set { xmlTagName = value; }
        }

        /// <summary>
        /// Паттерн RegExp для проверки значения
        /// </summary>
        [Category("Курьер")]
        [Description("Паттерн RegExp для проверки значения")]
        public string CheckPattern { get; set; }

        /// <summary>
        /// Добавлять ли значение в таблицу DocHeaders (нужно для вывода в списках, фильтрации и сортировки)
        /// </summary>
        [Description("Добавлять ли значение в таблицу DocHeaders (нужно для вывода в списках, фильтрации и сортировки)")]
        [Category("Курьер")]
        public bool IsDocHeader { get; set; }

        /// <summary>
        /// Не выполнять проверку этого компонента на заполненность, если 
        /// значение поля не определено
        /// </summary>
        [Browsable(false), Category("Курьер")]
        public bool DontCheckEmpty { get; set; }

        /// <summary>
        /// Краткое описание поля
        /// </summary>
        [Category("Курьер"), Description("Краткое описание поля")]
        public string Description { get; set; }

        /// <summary>
        /// Полное описание поля для подсказки
        /// </summary>
        [Category("Курьер"), Description("Полное описание поля для подсказки")]
        public string ToolTipText {get; set;}

        #endregion
        #region Сериализация

        /// <summary>
        /// Записать документ во внутренний формат курьера.
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public XmlNode writeToXML(XmlNode parent)
        {
            XmlNode tag = VisualComponentUtils.createComponentXmlNode(this, parent);

            // A shown but unchecked checkbox means no date, so the tag stays empty and readFromXML
            // will uncheck it again; without a checkbox the current Value is always written.
            if (this.Checked || !this.ShowCheckBox)
                tag.InnerText = dateToInnerFormat(this.Value);
            if(this.IsDocHeader)
                XmlUtil.setAttrValue(tag, "header", "true");
            
            return tag;
        }

        /// <summary>
        /// Прочитать документ из внутреннего формата курьера.
        /// </summary>
        /// <param name="parent"></param>
        public void readFromXML(XmlNode node)
        {
            string val =  node.InnerText;
            bool emptyVal = String.IsNullOrEmpty(val);

            // The checkbox state is taken from emptiness alone, before parsing, so a non-empty but
            // unparsable text still leaves the box checked.
            if(this.ShowCheckBox)
                this.Checked = !emptyVal;
            try
            {
                // On empty text Value keeps whatever it held before, which is why the checkbox
                // above is the only carrier of "no date".
                if (!emptyVal) {
                    // dateFromInnerFormat returns DateTime.Now instead of throwing on a bad
                    // string, so a malformed tag silently loads the current date or time.
                    this.Value = dateFromInnerFormat(node.InnerText);
                    
                }
                
            } 
            catch (Exception)
            {
            }
        }

        #endregion

        public ICourierDocumentBaseForm form {get;set;}

        /// <summary>
        /// Инициализировать viewGUI-компонент (просто задать ему указатель на документ, в который он входит)
        /// </summary>
        /// <param name="node"></param>
        public void init(ICourierDocumentBaseForm form)
        {
            this.form = form;

            if (TooltipBaloon == null)
                TooltipBaloon = VisualComponentUtils.generateTooltipForComponent(this);
            else
                VisualComponentUtils.updateToolTipForComponent(this, this, this.TooltipBaloon);

        }

        #region Поставщик значения в шаблонах

        /// <summary>
        /// Для использования в шаблонах
        /// </summary>
        /// <returns>Значение компонента</returns>
        public String getValue()
        {
            // Returns the same fixed-culture text as the internal format, e.g. 5 March 2024 gives
            // "05.03.2024" and 14:07:09 in Time mode gives "14:07:09"; an unchecked box gives "".
            if ((!this.ShowCheckBox) || this.Checked)
                return dateToInnerFormat(this.Value, this.Format);
            else
                return "";
        }

        /// <summary>
        /// Для использования в шаблонах (вызывается при открытии готового документа, 
        /// в исходном значении установлена локалаиция - нужно перевести)
        /// </summary>
        /// <returns>Значение компонента</returns>
        public void setValue(String value)
        {
            try
            {
                // Parse uses the current culture, unlike dateFromInnerFormat, so the localized
                // text handed in must match the machine's culture.
                this.Value = System.DateTime.Parse(value);
                // ну и чекбокс, чтоб значение отобразилось (см. метод setValue() в ComboBox).
                if (ShowCheckBox) Checked = true;
            }
            catch (Exception)
            {
                // On a parse failure the box is unchecked, so the fallback current date is not
                // shown or exported as a value.
                this.Value = System.DateTime.Now;
                // ну и чекбокс, чтоб значение скрылось (см. метод setValue() в ComboBox).
                if (ShowCheckBox) Checked = false;
            }
        }

        #endregion
        #region Обязательность + подсветка

        protected Color OrigBackColor = Color.White;

        /// <summary>
        /// Обязано ли поле иметь непустое значение
        /// </summary>
        [Category("Курьер"), Description("Обязано ли поле иметь непустое значение")]
        public bool Required
        {
            get{return required;}
            set
            {
                required = value;
                // The original back colour marks a required field; a non-required one gets the
                // shared non-required colour used by CourierTextBox.
                BackColor = Required ? OrigBackColor : CourierTextBox.NOT_REQUIRED_BGCOLOR;
                // The tooltip is refreshed only once it exists, since init creates it later and
                // the setter can run first from the designer.
                if(TooltipBaloon != null)
                    VisualComponentUtils.updateToolTipForComponent(this, this, this.TooltipBaloon);
            }
        }
        protected bool required;

        #endregion
        #region Форматы дат

        public String dateToInnerFormat(DateTime date)
        {
            return dateToInnerFormat(date, this.Format);
        }
        static private String dateToInnerFormat(DateTime date, DateTimePickerFormat Format)
        {
            // A fixed en-US culture keeps ":" and "." as written in the pattern; culture-specific
            // separators or calendars would otherwise change the stored text.
            System.IFormatProvider culture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            // Only the Time format stores a time; every other format stores the date alone, so the
            // time of day is dropped on save.
            if (Format == DateTimePickerFormat.Time)
                return date.ToString("HH:mm:ss", culture);

            return date.ToString("dd.MM.yyyy", culture);
        }

        public DateTime dateFromInnerFormat(String date)
        {
            return dateFromInnerFormat(date, this.Format);
        }

        static private DateTime dateFromInnerFormat(String date, DateTimePickerFormat Format)
        {
            try
            {
                // http://www.csharp-examples.net/string-format-datetime/
                System.IFormatProvider culture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
                // The pattern must match the one used for writing exactly, including two-digit day
                // and month, or ParseExact fails and Now is returned.
                if (Format == DateTimePickerFormat.Time)
                    return DateTime.ParseExact(date, "HH:mm:ss", culture);
                
                return DateTime.ParseExact(date, "dd.MM.yyyy", culture);
            }
            catch (Exception)
            {
                return DateTime.Now;
            }

        }

        

        #endregion
        #region внешняя сериализация


        /// <summary>
        /// Выводить ли поле как атрибут, а не тэг, при ВНЕШНЕЙ сериализации (по формату)
        /// </summary>
        [Category("Курьер"), Description("Выводить ли поле как атрибут, а не тэг, при ВНЕШНЕЙ сериализации (по формату)")]
        public bool IsExternalXMLAttr { get; set; }

        /// <summary>
        /// Имя тэга, при ВНЕШНЕЙ сериализации (по формату)
        /// </summary>
        [Description("Имя тэга, при ВНЕШНЕЙ сериализации (по формату)"), Category("Курьер")]
        public string ExternalXMLField { get; set; }

        /// <summary>
        /// Выводить ли в файл пустое значение, при ВНЕШНЕЙ сериализации (по формату)
        /// </summary>
        [Description("Выводить ли в файл пустое значение, при ВНЕШНЕЙ сериализации (по формату)"), Category("Курьер")]
        public bool ExternalXMLWriteEmpty { get; set; }

        /// <summary>
        /// Поскольку компонент календаря не может менять цвет, эта метка будет 
        /// моргать при ошибке вместо него
        /// </summary>
        [Description("Поскольку компонент календаря не может менять цвет, эта метка будет моргать при ошибке вместо него"), Category("Курьер")]
        public Label TitleLabel { get; set; }

        /// <summary>
        /// Делегат для переопредления сериализации
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public delegate XmlNode GenerateXMLEventHandler(Object sender, XmlNode parent);

        /// <summary>
        /// Событие переопределения сериализации
        /// </summary>
        public event GenerateXMLEventHandler GenerateExternalXml;

        /// <summary>
        /// Запись во внешний формат (только привязанные поля!)
        /// </summary>
        /// <param name="parent"></param>
        public XmlNode writeToExternalXML(XmlNode parent)
        {
            // переопределение сериализации из формата
            if (GenerateExternalXml != null)
            {
                // A handler that returns null falls through to the standard serialization, so
                // handlers can override only some cases.
                XmlNode customNode = GenerateExternalXml.Invoke(this, parent);
                if (customNode != null)
                    return customNode;
            }

            return writeToExternalXML1(parent);
        }

        /// <summary>Формат даты во внешнем XML (формат по ExternalXMLDateFormat; не задан - как внутри документа).</summary>
        public string ExternalXMLDateFormat { get; set; }

        private string getExternalValue()
        {
            string v = this.getValue();
            if (v == "" || string.IsNullOrEmpty(ExternalXMLDateFormat)) return v;
            return this.Value.ToString(ExternalXMLDateFormat, System.Globalization.CultureInfo.InvariantCulture);
        }

        protected XmlNode writeToExternalXML1(XmlNode parent)
        {
            // Without an external field name the picker is not part of the outgoing file and the
            // parent is returned unchanged.
            if (String.IsNullOrEmpty(this.ExternalXMLField))
                return parent;

            if (this.IsExternalXMLAttr)
            {
                // An empty value is skipped unless ExternalXMLWriteEmpty is set, in which case an
                // empty attribute is written.
                if (this.ExternalXMLWriteEmpty || this.getValue() != "")
                    XmlUtil.setAttrValue(parent, this.ExternalXMLField, getExternalValue());
            }
            else
            {
                if (this.ExternalXMLWriteEmpty || this.getValue() != "")
                {
                    XmlElement element = XmlUtil.AppendNode(parent, this.ExternalXMLField, null);
                    element.InnerText = getExternalValue();
                    // The new child element is returned; the attribute branch and skipped cases
                    // return the parent instead.
                    return element;
                }
            }
            
            return parent;
        }
        #endregion
        #region Проверка правильности полей


        /// <summary>
        /// Обработчик проверки поля
        /// </summary>
        public event CheckFieldEventHandler CustomCheck;

        public bool check(out string errorMessage)
        {
            errorMessage = "";
            // A disabled picker always passes, so neither the common nor the custom check runs for
            // it.
            if (!this.Enabled)
                return true;
            if (!VisualComponentUtils.checkField(this, out errorMessage, true))
                return false;

            // The custom handler runs only after the common field check passes and its message
            // replaces the earlier one.
            return CustomCheck == null ? true : CustomCheck.Invoke(this,out errorMessage);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Errors while disposing the tooltip are swallowed so that base.Dispose always runs.
            try
            {
                if (this.TooltipBaloon != null)
                    VisualComponentUtils.disposeOfToolTip(this.form, this.TooltipBaloon);
            }
            catch (Exception)
            {
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Explicit implementation passing straight to Control.Enabled, so setting it through the
        /// interface also affects check().
        /// </summary>
        bool ICourierVisualComponent.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }
    }
}
