/*
 * A user control that pairs a Label with a CourierTextBox and presents the pair as one Courier
 * form field. Most field settings (tag name, check pattern, header flag, tooltip, description,
 * required) pass through to the inner text box. Internal XML writing, reading and init are
 * delegated to the text box, while external XML writing and check work here on the text box's
 * value. Each edit raises this control's TextChanged and then colours the text red or black from
 * the shared check and CustomCheck. refreshControlsPosition places the two children side by side
 * or stacked, and it runs again whenever the orientation, label text or label font changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using MelveLin.util;
using Courier.NET.GUI;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Composite component - CourierTextBox attached to a Label. 
    /// 
    /// Had to make TextBox attributes belong to CourierLabeledEdit and hide textbox, because automatic generator of forms could work correctly this way... cryptic reasons.
    /// </summary>
    public class CourierLabeledEdit : UserControl, ICourierVisualComponent
    {
        /// <summary>
        /// When this is set, Dispose hands it to VisualComponentUtils together with form.
        /// </summary>
        public System.Windows.Forms.ToolTip TooltipBaloon;

        protected bool required;

        /// <summary>
        /// Raised from textBox_TextChanged with this control as sender and null event args each
        /// time the inner text box changes.
        /// </summary>
        [Browsable(true)]
        public event EventHandler TextChanged;
        [Browsable(true)]
        public Label label = new Label();
        //convenient way to set and get text
        [Browsable(true)]
        public CourierTextBox textBox = new CourierTextBox();

        public ICourierDocumentBaseForm form { get; set; }

        public CourierLabeledEdit()
        {
            // Default size; refreshControlsPosition below sizes the text box from this width.
            Width = 150;
            Height = 50;

            // AutoSize lets label.Width follow its text, and the horizontal layout uses that width
            // to place the text box.
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            textBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            // Margin is a struct, so it is copied, edited and assigned back; assigning
            // textBox.Margin.Top directly would not compile.
            var m = textBox.Margin;
            m.Top = 0;
            m.Right = 0;
            m.Bottom = 0;            
            textBox.Margin = m;

            Controls.Add(textBox);
            Controls.Add(label);

            // The first layout runs after both children are added, using the default size and
            // Horizontal orientation.
            refreshControlsPosition();
            textBox.TextChanged += this.textBox_TextChanged;
            // TabIndex 0 puts the text box first in tab order within this control.
            textBox.TabIndex = 0;
        }

        /// <summary>
        /// The colour belongs to the text box, so checkValue's red or black marking shows in the
        /// edit text; the label's colour is set through LabelColor.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return textBox.ForeColor;
            }
            set
            {
                textBox.ForeColor = value;
            }
        }

        /// <summary>
        /// The composite's text is the text box's text, so reads and writes of Text act on the edit
        /// field.
        /// </summary>
        public override string Text
        {
            get
            {
                return textBox.Text;
            }
            set
            {
                textBox.Text = value;
            }
        }

        public bool ReadOnly
        {
            get { return textBox.ReadOnly; }
            set { textBox.ReadOnly = value; }
        }

        protected virtual void textBox_TextChanged(object sender, EventArgs e)
        {
            // Subscribers are notified before the value is checked and recoloured.
            if (TextChanged != null)
            {
                TextChanged(this, null);
            }
            checkValue();
        }

        private void checkValue()
        {
            // With no pattern, or with empty text, the colour is reset to black without any check,
            // so an empty field is not shown in red while typing.
            if (string.IsNullOrEmpty(CheckPattern) || Text.Length == 0)
            {
                ForeColor = Color.Black;
                return;
            }

            string tooltip;
            // The message in tooltip is not used; only the boolean result decides the colour.
            var result = VisualComponentUtils.checkField(this, out tooltip, false);
            // CustomCheck runs only if the shared check passed, in the same order as in check.
            if (result && CustomCheck != null)
            {            
                result = CustomCheck(this, out tooltip);            
            }

            ForeColor = result ? Color.Black : Color.Red;            
        }

        /// <summary>
        /// Recalculates label and textbox position and width, basing on component width
        /// </summary>
        protected void refreshControlsPosition()
        {
            // Horizontal: the text box starts right after the label and takes the remaining width
            // less 5. For a 150-wide control with a 60-wide label, the text box gets Left 60 and
            // Width 85, and the label sits 3 pixels down from the top.
            if (Orientation == ControlsOrientation.Horizontal)
            {
                label.Top = 3;
                label.Left = 0;
                textBox.Top = 0;
                textBox.Left = label.Width ;
                textBox.Width = this.Width - label.Width - 5;
            }
            else
            {
                // Vertical: the label is on top, and the text box is one pixel below it at full
                // width less 5, e.g. 145 for a width of 150.
                label.Top = 0;
                label.Left = 0;
                textBox.Top = label.Height + 1;
                textBox.Left = 0;
                textBox.Width = this.Width - 5;
            }
        }

        /// <summary>
        /// Horizontal by default, which is the layout the constructor applies.
        /// </summary>
        ControlsOrientation orientation = ControlsOrientation.Horizontal;
        [Category("Курьер"), DescriptionAttribute("Метка слева или сверху")]
        public ControlsOrientation Orientation
        {
            get { return orientation; }
            // Setting orientation, label text or label font reruns the layout, because each can
            // change where the text box must go.
            set { orientation = value; refreshControlsPosition(); }
        }

        public int MaxTextLength
        {
            get { return textBox.MaxLength; }
            set { textBox.MaxLength = value; }
        }

        [Category("Курьер"), DescriptionAttribute("Текст метки")]
        public string LabelText
        {
            get { return label.Text; }
            set { label.Text = value; refreshControlsPosition(); }
        }

        [Category("Курьер"), DescriptionAttribute("Шрифт метки")]
        public Font LabelFont
        {
            get { return label.Font; }
            set { label.Font = value; refreshControlsPosition(); }
        }

        [Category("Курьер"), DescriptionAttribute("Цвет метки")]
        public Color LabelColor
        {
            get { return label.ForeColor; }
            set { label.ForeColor = value; }
        }

        [Category("Курьер"), DescriptionAttribute("Имя XML-тэга для ВНУТРЕННЕЙ сериализации. Обязано быть уникальным в пределах формы!")]
        public string XmlTagName
        {
            // These settings are stored on the inner text box, so its own writeToXML and checks
            // read them directly.
            get { return textBox.XmlTagName; }
            set { textBox.XmlTagName = value; }
        }

        [Category("Курьер"), DescriptionAttribute("Паттерн RegExp для проверки значения")]
        public string CheckPattern
        {
            get { return textBox.CheckPattern; }
            // Setting a pattern rechecks the current text at once, so the colour follows the new
            // pattern.
            set { textBox.CheckPattern = value; checkValue(); }
        }

        /// <summary>
        /// This flag is kept on this control, not the text box; writeToXML, getValue and the
        /// external writer here use it.
        /// </summary>
        [Category("Курьер"), DescriptionAttribute("Убирать хвостовые и лидирующие пробелы")]
        public bool TrimTextValue { get; set; }        

        [Category("Курьер"), Browsable(false)]
        public bool DontCheckEmpty { get; set; }

        [Category("Курьер"), DescriptionAttribute("Добавлять ли значение в таблицу DocHeaders (нужно для вывода в списках, фильтрации и сортировки)")]
        public bool IsDocHeader
        {
            get { return textBox.IsDocHeader; }
            set { textBox.IsDocHeader = value; }
        }

        [Category("Курьер"), DescriptionAttribute("Полное описание поля для подсказки")]
        public string ToolTipText 
        { 
            get { return textBox.ToolTipText; } 
            set { textBox.ToolTipText = value; } 
        }
              
        public XmlNode writeToXML(XmlNode parent)
        {
            // Trimming edits the text box itself before delegating, so the trimmed text is both
            // shown and written.
            if (TrimTextValue)
            {
                textBox.Text = textBox.Text.Trim();
            }
            return textBox.writeToXML(parent);

        }        

        public void readFromXML(XmlNode node)
        {
            // Reading is fully delegated; the text box decides how the node's content becomes
            // text.
            textBox.readFromXML(node);
        }

        public void init(ICourierDocumentBaseForm form)
        {
            // The form is passed on to the text box only; this control's form property is not
            // assigned here.
            textBox.init(form);
        }

        [Category("Курьер"), DescriptionAttribute("Краткое описание поля")]
        public string Description
        {
            get { return textBox.Description; }
            set { textBox.Description = value; }
        }

        public string getValue()
        {
            try
            {
                if (TrimTextValue)
                {
                    return textBox.Text.Trim();
                }
                return textBox.Text;
            }
            catch
            {
                return "";
            }
        }

        public void setValue(string value)
        {
            // Null or empty input becomes "", and no trimming happens on assignment; getValue
            // trims when reading instead.
            if (!string.IsNullOrEmpty(value))
            {
                textBox.Text = value;
            }
            else
            {
                textBox.Text = "";
            }
        }

        [Category("Курьер"), DescriptionAttribute("Обязано ли поле иметь непустое значение")]
        public bool Required
        {
            // Required is stored here and copied to the text box, so both report the same flag.
            get => required;
            set
            {
                required = value;
                textBox.Required = required;
            }
        }

        /// <summary>
        /// Explicit interface member forwarding to this control's Enabled, which check tests before
        /// validating.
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


        [Category("Курьер"), DescriptionAttribute("Выводить ли поле как атрибут, а не тэг, при ВНЕШНЕЙ сериализации (по формату)")]
        public bool IsExternalXMLAttr { get; set; }

        [Category("Курьер"), DescriptionAttribute("Имя тэга, при ВНЕШНЕЙ сериализации (по формату)")]
        public string ExternalXMLField { get; set; }

        [Category("Курьер"), DescriptionAttribute("Выводить ли в файл пустое значение, при ВНЕШНЕЙ сериализации (по формату)")]
        public bool ExternalXMLWriteEmpty { get; set; }

        // External event to generate Xml field with custom format data, since it can't be overriden
        public delegate XmlNode GenerateXMLEventHandler(object sender, XmlNode parent);

        public event GenerateXMLEventHandler GenerateExternalXml;

        /// <summary>
        /// функция для writeToExternalXML: если установлено Generate, то запускается, иначе writeToExternalXML1
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public XmlNode writeToExternalXML(XmlNode parent)
        {
            // A handler that returns null falls back to the default writer, so a handler can take
            // over only some cases.
            if (GenerateExternalXml != null)
            {
                XmlNode node = GenerateExternalXml(this, parent);
                if (node != null)
                    return node;
                else
                    return writeToExternalXML1(parent);
            }
            return writeToExternalXML1(parent);
        }

        /// <summary>
        /// собственно, записывает значения в XML, если не установлено Generate
        /// </summary>
        /// <param name="parent"></param>
        protected XmlNode writeToExternalXML1(XmlNode parent)
        {
            // With no external field name nothing is written, and the parent comes back unchanged.
            if (string.IsNullOrEmpty(ExternalXMLField))
            {
                return parent;
            }

            if (IsExternalXMLAttr)
            {
                // In attribute mode an empty value is skipped unless ExternalXMLWriteEmpty is set.
                // The parent is returned because no new node was made.
                if (ExternalXMLWriteEmpty || getValue() != "")
                {
                    XmlUtil.setAttrValue(parent, ExternalXMLField, getValue());
                }
                return parent;
            }

            // In element mode an empty value with ExternalXMLWriteEmpty off writes nothing and
            // returns the parent; with the flag on, an empty element is appended.
            if (!ExternalXMLWriteEmpty && (getValue() == ""))
            {
                return parent;
            }

            // The new child element is returned, so callers can nest further content under it.
            XmlElement node = XmlUtil.AppendNode(parent, ExternalXMLField);
            node.InnerText = getValue();
            return node;
        }

        public bool check(out string errorMessage)
        {
            errorMessage = "";

            // A disabled field counts as valid and skips every check, CustomCheck included.
            if (!Enabled)
            {
                return true;
            }

            if (!VisualComponentUtils.checkField(this, out errorMessage))
            {
                return false;
            }

            // CustomCheck runs only after the shared check passes, and its result and message
            // become the final answer.
            if (CustomCheck != null)
            {
                return CustomCheck(this, out errorMessage);
            }
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // Any exception while releasing the tooltip is swallowed, so base.Dispose still runs.
            try
            {
                if (TooltipBaloon != null)
                {
                    VisualComponentUtils.disposeOfToolTip(form, TooltipBaloon);
                }
            }
            catch
            { }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Optional extra validation, run by check and checkValue after the shared check passes.
        /// </summary>
        public event CheckFieldEventHandler CustomCheck;

        /// <summary>
        /// The aliases share the two underlying values, so any name compares equal to Horizontal or
        /// Vertical and refreshControlsPosition treats them alike; for example, Above == Vertical
        /// is true.
        /// </summary>
        public enum ControlsOrientation
        {
            Horizontal,
            Vertical,
            // the names the forms of the other versions of the controls use: label beside the text / above it
            horizontal = Horizontal,
            OnLeft = Horizontal,
            LabelBeforeTextAligned = Horizontal,
            Auto = Horizontal,
            vertical = Vertical,
            Above = Vertical,
            TopLeft = Vertical,
            TextOverLabelLeftAligned = Vertical,
            Запись_над_элементом = Vertical,
            Запись_слева_от_элемента = Horizontal
        }
    }
}
