/*
 * Holds a nested XML fragment under a fixed root element "Документ" and edits it in a separate
 * document form that is loaded by class name. The fragment comes in through readFromXML or
 * setValue and goes out through writeToXML, getValue or writeToExternalXML. InfoLabel shows a
 * summary built by filling the "{$path}" placeholders of InfoLabelTemplate with XPath lookups.
 * Editing, validation and reference refresh all start with loadSubEditForm, then call BeforeEdit
 * and BeforeFormShown before using the form. setValue discards the cached form so the next use
 * rebuilds it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.engine;
using Courier.NET.GUI;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Компонент для редактирования вложенной информации в отдельной форме
    /// </summary>
    public partial class CourierSubEdit : UserControl, ICourierVisualComponent
    {
        /// <summary>
        /// Cached editing form: null until loadSubEditForm creates it, and set back to null by
        /// setValue.
        /// </summary>
        public CourierDocumentBaseForm subEditForm;

        public ToolTip TooltipBaloon;

        /// <summary>
        /// Holds the nested value. Every read and write replaces the root's InnerXml and never the
        /// root element itself.
        /// </summary>
        protected XmlDocument innerXMLDoc = new XmlDocument();

        /// <summary>
        /// Выполняется перед показом вложенной формы для редактирования
        /// </summary>
        public event EventHandler BeforeFormShown;

        /// <summary>
        /// Если задан, вызывается вместо стандартного формирования текста InfoLabel
        /// </summary>
        public event EventHandler OwnerDrawText;

        public CourierSubEdit()
        {
            InitializeComponent();

            // The root has to exist before readFromXML, setValue, getValue or writeToXML run,
            // because each of them dereferences DocumentElement.
            innerXMLDoc.AppendChild(innerXMLDoc.CreateElement("Документ"));

            // Any failure while loading the icon is swallowed, which leaves the button without an
            // image.
            if (!DesignMode)
                try
                {
                    button1.Image = GenericArmGUI.iconsCache.getIcon("edit.png", 16);
                }
                catch
                {
                }
        }

        /// <summary>
        /// Имя XML-тэга для ВНУТРЕННЕЙ сериализации.
        /// Обязано быть уникальным в пределах формы
        /// </summary>
        [Description("Имя XML-тэга для ВНУТРЕННЕЙ сериализации. Обязано быть уникальным в пределах формы!"), Category("Курьер")]
        public string XmlTagName
        {
            get
            {
                // A blank or whitespace-only explicit name falls back to a derived one. For
                // example, Name "subEdit1" and ExternalXMLField "Doc" give "subEdit1_Doc".
                if (!string.IsNullOrWhiteSpace(xmlTagName))
                    return xmlTagName;
                return Name + "_" + ExternalXMLField;
            }
            set { xmlTagName = value; }
        }

        /// <summary>
        /// Полное имя класса формы для редактирования вложенной информации
        /// </summary>
        [Description("Полное имя класса формы для редактирования вложенной информации"), Category("Курьер")]
        public string SubEditForm { get; set; }

        /// <summary>
        /// Шаблон вывода краткой информации
        /// </summary>
        /// <example>
        /// InfoLabelTemplate = {"{$Документ/Идентификатор/{+|*}идентификатор для Физ лица}", "{$Документ/Документ/{+|*}Наименование документа}\r\n{$Документ/Серия/{+|*}Серия документа} {$Документ/Номер/{+|*}Номер документа} {$Документ/Дата}"};
        /// </example>
        [Description("Шаблон вывода краткой информации"), Category("Курьер")]
        public string[] InfoLabelTemplate { get; set; }

        /// <summary>
        /// Паттерн RegExp для проверки значения
        /// </summary>
        [Description("Паттерн RegExp для проверки значения"), Category("Курьер")]
        public string CheckPattern { get; set; }

        /// <summary>
        /// "Объявление" свойства необходимо для того, чтобы оно отображалось в свойствах компонента в дизайнере
        /// </summary>
        [Category("Курьер"), Browsable(false)]
        public bool DontCheckEmpty { get; set; }

        /// <summary>
        /// Добавлять ли значение в таблицу DocHeaders (нужно для вывода в списках по фильтрам и сортировки)
        /// </summary>
        [Description("Добавлять ли значение в таблицу DocHeaders (нужно для вывода в списках, фильтрации и сортировки)"),
        Category("Курьер")]
        public bool IsDocHeader { get; set; }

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

        public XmlNode writeToXML(XmlNode parent)
        {
            XmlNode myNode = VisualComponentUtils.createComponentXmlNode(this, parent);
            // Only the children of the internal root are copied, so the saved node holds the
            // fragment's content without a second "Документ" wrapper.
            myNode.InnerXml = innerXMLDoc.DocumentElement.InnerXml;
            return myNode;
        }

        public void readFromXML(XmlNode node)
        {
            string value = node.InnerXml;

            try
            {
                // If the node's content cannot be parsed, the exception is swallowed and the
                // previous fragment stays. The label is refreshed in either case.
                innerXMLDoc.DocumentElement.InnerXml = value;
            }
            catch (Exception)
            { }

            updateInfoLabel();
        }

        /// <summary>
        /// Вывод в InfoLabel краткой информации по сущности
        /// </summary>
        public virtual void updateInfoLabel()
        {
            // A subscriber takes over the label text entirely, and the template is not evaluated.
            if (OwnerDrawText != null)
            {
                OwnerDrawText(this, null);
                return;
            }

            // Each template line is followed by CRLF, so the joined template ends with a line
            // break. A null template yields an empty label.
            string InfoLabelTemplateStr = "";
            if (InfoLabelTemplate != null)
                foreach (string itemTemplate in InfoLabelTemplate)
                    InfoLabelTemplateStr += itemTemplate + "\r\n";

            // The fragment is serialized to bytes in code page 1251 so that getInfoLabelText can
            // parse it as an XPath document.
            byte[] XmlContent = XmlUtil.getXmlByteArray(innerXMLDoc, System.Text.Encoding.GetEncoding(1251));
            string outText = getInfoLabelText(InfoLabelTemplateStr, XmlContent);
            InfoLabel.Text = outText;
        }

        /// <summary>
        /// Вывделяет строковую информацию из Xml-контента на основании InfoLabelTemplate
        /// </summary>
        /// <param name="infoLabelTemplate"></param>
        /// <param name="XmlContent"></param>
        /// <returns></returns>
        public static string getInfoLabelText(string infoLabelTemplate, byte[] XmlContent)
        {
            // Each "{$...}" placeholder is read as an XPath relative to "Документ". For example,
            // "{$Номер}" against <Документ><Номер>12</Номер></Документ> becomes "12". A path that
            // matches nothing gives an empty string.
            string outText = infoLabelTemplate;
            System.Xml.XPath.XPathDocument xpathdoc = new System.Xml.XPath.XPathDocument(new System.IO.MemoryStream(XmlContent));
            int pos = 0;
            while (pos >= 0)
            {
                pos = outText.IndexOf("{$", pos);
                if (pos < 0) break;
                // The placeholder ends at the first "}" after "{$", so the path cannot contain
                // "}". An unclosed placeholder stops the scan and stays in the output.
                int endPos = outText.IndexOf("}", pos + 2);
                if (endPos < 0) break;
                string q = outText.Substring(pos + 2, endPos - pos - 2);
                string template = outText.Substring(pos, endPos - pos + 1);

                string replStr = "";

                System.Xml.XPath.XPathNavigator myNavigator = xpathdoc.CreateNavigator();
                System.Xml.XPath.XPathNodeIterator myIterator = myNavigator.Select("Документ/" + q);
                if (myIterator.MoveNext())
                {
                    replStr = myIterator.Current.InnerXml;
                    // GetAttribute returns an empty string when the attribute is absent. A
                    // non-empty "value" attribute therefore wins over the node's InnerXml.
                    string value = myIterator.Current.GetAttribute("value", "");
                    if (!string.IsNullOrEmpty(value))
                        replStr = value;
                }

                // Replace substitutes every identical placeholder at once. pos then moves past the
                // inserted text so the scan resumes after it.
                outText = outText.Replace(template, replStr);
                pos += replStr.Length;
            }

            return outText;
        }

        #region ICourierVisualComponent Members

        /// <summary>
        /// Stored by init. Dispose passes it on when releasing the tooltip.
        /// </summary>
        public ICourierDocumentBaseForm form { get; set; }

        bool ICourierVisualComponent.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        public void init(ICourierDocumentBaseForm form)
        {
            this.form = form;
            // The tooltip is created here, so Dispose has nothing to release for a component that
            // was never initialised.
            TooltipBaloon = VisualComponentUtils.generateTooltipForComponent(this);
        }

        #endregion

        /// <summary>
        /// Explicit tag name. When it is blank, XmlTagName derives a name instead.
        /// </summary>
        protected string xmlTagName;

        /// <summary>
        /// Hook for subclasses, called before each use of the editing form.
        /// </summary>
        protected virtual void BeforeEdit()
        {
        }

        /// <summary>
        /// Hook for subclasses, called after each use of the form. EditSubForm skips it when the
        /// dialog is cancelled.
        /// </summary>
        protected virtual void AfterEdit()
        {
        }

        public void loadSubEditForm()
        {
            if (subEditForm == null)
            {
                // The form is resolved from the SubEditForm class name through the plugin manager
                // and initialised once. Later calls reuse it until setValue clears it.
                subEditForm = (CourierDocumentBaseForm)CourierEngine.Instance.PluginsManager.getDocFormPlugin(SubEditForm, null, null);
                subEditForm.init(CourierEngine.Instance);
            }
            // The form is reloaded from the fragment on every call, so it always shows the stored
            // value.
            subEditForm.loadFromXML(innerXMLDoc.DocumentElement);
        }

        public string getValue()
        {
            // Returns the root's inner XML, not plain text. An empty fragment gives "".
            return innerXMLDoc.DocumentElement.InnerXml;
        }

        public void setValue(string value)
        {
            if (value != null)
            {
                try
                {
                    // Null and unparsable input both leave the fragment empty.
                    innerXMLDoc.DocumentElement.InnerXml = value;
                }
                catch
                {
                    innerXMLDoc.DocumentElement.InnerXml = "";
                }
            }
            else
                innerXMLDoc.DocumentElement.InnerXml = "";

            // Clearing the cached form forces loadSubEditForm to create and load a fresh one for
            // the new value.
            subEditForm = null;

            updateInfoLabel();
        }

        /// <summary>
        /// Должно быть обязательно заполнено (не NULL)
        /// </summary>
        [Description("Обязано ли поле иметь непустое значение"), Category("Курьер")]
        public bool Required { get; set; }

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
                // A handler that returns a node replaces the default output. A null result falls
                // back to writeToExternalXML1.
                XmlNode newVar = GenerateExternalXml(this, parent);
                if (newVar != null) return newVar;
            }
            return writeToExternalXML1(parent);
        }

        protected virtual XmlNode writeToExternalXML1(XmlNode parent)
        {
            // With no external field name, nothing is written and the parent is returned.
            if (string.IsNullOrEmpty(ExternalXMLField))
                return parent;

            if (IsExternalXMLAttr)
            {
                // In attribute mode an empty value is skipped unless ExternalXMLWriteEmpty is set.
                if (ExternalXMLWriteEmpty || getValue() != "")
                    XmlUtil.setAttrValue(parent, ExternalXMLField, getValue());
                return parent;
            }

            // Element mode always appends a node, even for an empty value. Because getValue
            // returns inner XML, assigning it as InnerText writes any markup as escaped text.
            XmlElement myNode = XmlUtil.AppendNode(parent, ExternalXMLField);
            myNode.InnerText = getValue();
            return myNode;
        }

        public bool check(out string errorMessage)
        {
            errorMessage = "";

            // A disabled component always passes validation.
            if (!Enabled)
                return true;

            // The checks run in a fixed order: field rules, then the sub-form, then CustomCheck.
            // The first failure returns with its message.
            if (!VisualComponentUtils.checkField(this, out errorMessage, true))
                return false;

            if (!checkSubForm(out errorMessage))
                return false;

            if (CustomCheck != null)
                if (!CustomCheck(this, out errorMessage))
                    return false;

            return true;
        }

        protected virtual bool checkSubForm(out string errorMessage)
        {
            errorMessage = "";

            // The fragment is loaded into the sub-form so that the form's own checks validate the
            // nested data.
            loadSubEditForm();

            BeforeEdit();
            if (BeforeFormShown != null)
                BeforeFormShown(this, null);

            // A failed nested check registers this control in ControlsWithErrors, so the outer
            // form can point at it.
            bool checkResult = subEditForm.checkAndShowErrors(out errorMessage);

            if (!checkResult)
                VisualComponentUtils.ControlsWithErrors.Add(this);

            AfterEdit();

            return checkResult;
        }

        /// <summary>
        /// Обновление данных при изменении справочника
        /// </summary>
        public void refreshAfterReferenceUpdate(string refCategory)
        {
            // The form is loaded with the current fragment before its reference lists are
            // refreshed. Nothing is saved back into the fragment here.
            loadSubEditForm();

            BeforeEdit();
            if (BeforeFormShown != null)
                BeforeFormShown(this, null);

            VisualComponentUtils.refreshAfterReferenceUpdate(subEditForm, refCategory);

            AfterEdit();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            EditSubForm();
        }

        public bool EditSubForm()
        {
            loadSubEditForm();

            BeforeEdit();

            if (BeforeFormShown != null)
                BeforeFormShown(this, null);

            // Cancelling returns false and leaves the fragment, the label and the AfterEdit hook
            // untouched.
            bool dlgRes = subEditForm.ShowDialog() == DialogResult.OK;
            if (!dlgRes)
                return false;

            AfterEdit();

            // Clearing the root first keeps old children from mixing with what saveToXML writes.
            innerXMLDoc.DocumentElement.InnerXml = "";
            subEditForm.saveToXML(innerXMLDoc.DocumentElement);
            updateInfoLabel();
            //выставляем флаг "Изменились внутренние справочники формы"
            if (subEditForm.IsReferenceModified)
            {
                ((CourierDocumentBaseForm)ParentForm).IsReferenceModified = true;
                //обновляем справочные списки на форме
                VisualComponentUtils.refreshAfterReferenceUpdate(ParentForm, "");
            }
            // Reached only after an OK dialog has been saved into the fragment.
            return true;
        }

        #region CustomCheck description

        /// <summary>
        /// Optional extra validation. check runs it only after the field and sub-form checks pass.
        /// </summary>
        public event CheckFieldEventHandler CustomCheck;
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            //Удаляем form.TooltipBaloon
            try
            {
                // Errors while releasing the tooltip are swallowed so that base disposal always
                // runs.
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
