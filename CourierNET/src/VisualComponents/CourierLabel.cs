/*
 * A WinForms label that works as a Courier form field: its Text is the field value, and it moves
 * that value to and from XML in two ways. writeToXML and readFromXML round-trip the text through a
 * node built by VisualComponentUtils under the internal tag name. writeToExternalXML writes the
 * value in an outside format, as an attribute or a child element named by ExternalXMLField.
 * getValue and the writers honour TrimTextValue. check runs the shared field check and then any
 * CustomCheck handler, and init stores the owning form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using MelveLin.util;
using Courier.NET.GUI;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Implementation of Label with XmlTagName needed for DocumentForm initialization, serialization and deserialization
    /// </summary>
    public class CourierLabel : Label, ICourierVisualComponent
    {
        protected string xmlTagName;
        protected bool required;

        // External event to generate Xml field with custom format data, since it can't be overriden
        public delegate XmlNode GenerateXMLEventHandler(object sender, XmlNode parent);

        public void init(ICourierDocumentBaseForm form)
        {
            this.form = form;
        }

        public ICourierDocumentBaseForm form { get; set; }

        [Category("Курьер"), DescriptionAttribute("Имя XML-тэга для ВНУТРЕННЕЙ сериализации. Обязано быть уникальным в пределах формы!")]
        public string XmlTagName
        {
            get
            {
                // When no tag name is set, a fallback is built from the control name and the
                // external field name. A label named lblDate with ExternalXMLField "date" yields
                // "lblDate_date"; with ExternalXMLField null it yields "lblDate_".
                if (!string.IsNullOrWhiteSpace(xmlTagName))
                {
                    return xmlTagName;
                }
                else
                {
                    return Name + "_" + ExternalXMLField;
                }
            }
            set { xmlTagName = value; }
        }

        [Category("Курьер"), DescriptionAttribute("Паттерн RegExp для проверки значения")]
        public string CheckPattern { get; set; }

        [Category("Курьер"), DescriptionAttribute("Убирать хвостовые и лидирующие пробелы")]
        public bool TrimTextValue{ get; set; }

        [Category("Курьер"), Browsable(false)]
        public bool DontCheckEmpty{ get; set; }

        [Category("Курьер"), DescriptionAttribute("Добавлять ли значение в таблицу DocHeaders (нужно для вывода в списках, фильтрации и сортировки)")]
        public bool IsDocHeader { get; set; }

        [Category("Курьер"), DescriptionAttribute("Используется для запоминания значения в настройках программы (Properties)")]
        public string DefaultProperty { get; set; }

        [Category("Курьер"), DescriptionAttribute("Краткое описание поля")]
        public string Description { get; set; }

        [Category("Курьер"), DescriptionAttribute("Полное описание поля для подсказки")]
        public string ToolTipText { get; set; }

        public XmlNode writeToXML(XmlNode parent)
        {
            // VisualComponentUtils supplies the node itself; this method only fills in its text
            // and the header mark.
            XmlNode node = VisualComponentUtils.createComponentXmlNode(this, parent);
            // Trimming here changes the label's own Text as well as the written value, so the
            // trimmed text is what shows after saving.
            if (TrimTextValue)
            {
                Text = Text.Trim();
            }
            node.InnerText = Text;
            // The header="true" attribute is added only when IsDocHeader is on; otherwise no
            // header attribute is written.
            if (IsDocHeader)
            {
                XmlUtil.setAttrValue(node, "header", "true");
            }
            return node;
        }

        public void readFromXML(XmlNode node)
        {
            // The node's inner text is taken as it is; nothing is trimmed on load.
            Text = node.InnerText;
        }

        public string getValue()
        {
            // Here trimming only shapes the returned string and leaves Text as it is. Any
            // exception while reading Text yields an empty string.
            try
            {
                if (TrimTextValue)
                {
                    return Text.Trim();
                }
                return Text;
            }
            catch
            {
                return "";
            }
        }

        public void setValue(string value)
        {
            // Null and empty input both become "", so getValue afterwards returns "" rather than
            // null.
            if (!string.IsNullOrEmpty(value))
            {
                this.Text = value;
            }
            else
            {
                this.Text = "";
            }
            // Trimming runs after the assignment, so " 42 " with TrimTextValue on is stored as
            // "42".
            if (TrimTextValue)
            {
                this.Text = this.Text.Trim();
            }
        }

        /// <summary>
        /// Explicit interface member that forwards to the control's own Enabled, so code using the
        /// interface sees the same state that check tests.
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

        [Category("Курьер"), DescriptionAttribute("Обязано ли поле иметь непустое значение")]
        public bool Required { get; set; }

        [Category("Курьер"), DescriptionAttribute("Выводить ли поле как атрибут, а не тэг, при ВНЕШНЕЙ сериализации (по формату)")]
        public bool IsExternalXMLAttr { get; set; }

        [Category("Курьер"), DescriptionAttribute("Имя тэга, при ВНЕШНЕЙ сериализации (по формату)")]
        public string ExternalXMLField { get; set; }

        [Category("Курьер"), DescriptionAttribute("Выводить ли в файл пустое значение, при ВНЕШНЕЙ сериализации (по формату)")]
        public bool ExternalXMLWriteEmpty { get; set; }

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

            // In element mode a child element is appended holding the current value, even an empty
            // one, and that new element is returned.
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

        public event CheckFieldEventHandler CustomCheck;
    }
}
