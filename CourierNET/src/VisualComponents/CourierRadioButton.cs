/*
 * Implements a radio button that takes part in the document form's XML save and load and in the
 * external transport XML. Internally it is stored as 'true' or 'false' text in the node from
 * createComponentXmlNode, marked as a header when IsDocHeader is set. Externally it is '1' or '0',
 * written as an attribute of the parent or as a child element named ExternalXMLField. A
 * GenerateExternalXml subscriber can replace the external output by returning a non-null node, and
 * the tooltip created in init is released through the form in Dispose.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Courier.NET.GUI;
using System.Xml;
using MelveLin.util;

namespace Courier.NET.VisualComponents
{
    [System.Drawing.ToolboxBitmap(typeof(RadioButton))]
    public class CourierRadioButton : RadioButton, ICourierVisualComponent
    {
        public System.Windows.Forms.ToolTip TooltipBaloon;
        public delegate XmlNode GenerateXMLEventHandler(object sender, XmlNode parent);

        /// <summary>
        /// имя XML-тэга для внутренней сериализации
        /// </summary>
        protected string xmlTagName;
        
        public CourierRadioButton()
        {
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

        #region ICourierVisualComponent Members

        public void init(ICourierDocumentBaseForm form)
        {
            this.form = form;
            
            // The first init creates the tooltip, and later calls only refresh the existing one
            // for this component.
            if (TooltipBaloon == null)
            {
                // Create the ToolTip and associate with the Form container.
                TooltipBaloon = VisualComponentUtils.generateTooltipForComponent(this);
            }
            else 
            {
                VisualComponentUtils.updateToolTipForComponent(this, this, TooltipBaloon);
            }
        }
        #endregion

        #region ICourierDocumentBaseForm Members

        public ICourierDocumentBaseForm form { get; set; }

        #endregion

        #region Свойства для сериализации (внутренней)

        [Category("Курьер"), Description("Имя XML-тэга для ВНУТРЕННЕЙ сериализации. Обязано быть уникальным в пределах формы!")]
        public string XmlTagName
        {
            // With no tag set, falls back to Name + '_' + ExternalXMLField; Name 'rbA' and field
            // 'X' give 'rbA_X'.
            get { return String.IsNullOrWhiteSpace(xmlTagName) ? Name + "_" + ExternalXMLField : xmlTagName; }
            set { xmlTagName = value; }
        }

        [Category("Курьер"), Description("Паттерн RegExp для проверки значения"), Browsable(false)]
        public string CheckPattern { get; set; }

        [Category("Курьер"), Browsable(false)]
        public bool DontCheckEmpty { get; set; }

        [Description("Добавлять ли значение в таблицу DocHeaders (нужно для вывода в списках, фильтрации и сортировки)"), Category("Курьер")]
        public bool IsDocHeader { get; set; }

        [Description("Краткое описание поля"), Category("Курьер")]
        public string Description { get; set; }

        [Description("Полное описание поля для подсказки"), Category("Курьер")]
        public string ToolTipText { get; set; }

        /// <summary>
        /// Метод для сохранения поля данных во временный XML документ.
        /// </summary>
        /// <param name="parent">Узел, в который нужно сохранить</param>
        public XmlNode writeToXML(XmlNode parent)
        {
            //создаем нужный узел и получаем ссылку на него
            XmlNode newXmlElement = VisualComponentUtils.createComponentXmlNode(this, parent);            

            //записываем нужное значение
            newXmlElement.InnerText = this.Checked ? "true" : "false";

            // Header fields also get the attribute header='true'.
            if (IsDocHeader)
            {
                XmlUtil.setAttrValue(newXmlElement, "header", "true");
            }
            return newXmlElement;
        }

        /// <summary>
        /// Метод для инициализации поля данных из временного XML документа.
        /// </summary>
        /// <param name="node">Узел, из которого нужно инициализировать</param>
        public void readFromXML(XmlNode node)
        {
            try
            {
                // Text that bool.Parse rejects, such as '1' or an empty string, leaves Checked as
                // it was.
                Checked = bool.Parse(node.InnerText);
            }
            catch (Exception)
            { }
        }

        public string getValue()
        {
            // Boolean.ToString gives 'True' or 'False', which setValue accepts because its
            // comparison ignores case.
            return this.Checked.ToString();
        }

        public void setValue(string value)
        {
            // Any value other than 'true' in some casing, including '1', unchecks the button.
            this.Checked = value.Equals("true", System.StringComparison.InvariantCultureIgnoreCase);
        }

        [Category("Курьер"), Description("Обязано ли поле иметь непустое значение")]
        public bool Required
        {
            get; set;
        }
        #endregion

        #region Свойства для сериализации (внешней)

        [Category("Курьер"), Description("Выводить ли поле как атрибут, а не тэг, при ВНЕШНЕЙ сериализации (по формату)")]
        public bool IsExternalXMLAttr { get; set; }

        [Description("Имя тэга, при ВНЕШНЕЙ сериализации (по формату)"), Category("Курьер")]
        public string ExternalXMLField { get; set; }

        [Category("Курьер"), Description("Выводить ли в файл пустое значение, при ВНЕШНЕЙ сериализации (по формату)")]
        public bool ExternalXMLWriteEmpty { get; set; }

        /// <summary>
        /// Метод для сохранения поля данных во внешний (пересылочный) формат.
        /// </summary>
        /// <param name="parent">Узел, в который нужно сохранить</param>
         public event GenerateXMLEventHandler GenerateExternalXml;
        public XmlNode writeToExternalXML(XmlNode parent)
        {
            //заказчику иногда нужно выводить в xml нестандартно формат какого-либо поля, тогда он назначает бизнесс-компонент 
            //в событие GenerateExternalXml, которое возвращает этот метод. Если из бизнесс-компонента возвращена не null  информация,
            //используем ее
            if (GenerateExternalXml != null)
            {
                // With several subscribers, only the return value of the last one invoked is seen
                // here.
                XmlNode xmlFromEvent = GenerateExternalXml(this, parent);
                if (xmlFromEvent != null)
                {
                    return xmlFromEvent;
                }
            }
            //если вывод нестандартный не определен, выводим стандартный по формату

            return writeToExternalXML1(parent);
        }

        protected XmlNode writeToExternalXML1(XmlNode parent)
        {
            // Without a field name nothing is written and parent is returned.
            if (String.IsNullOrEmpty(ExternalXMLField))
            {
                return parent;
            }

            if (IsExternalXMLAttr)
            {
                string value = Checked ? "1" : "0";
                // As an attribute, '1' is always written, while '0' is written only when
                // ExternalXMLWriteEmpty is set; parent is returned either way.
                if (ExternalXMLWriteEmpty || Checked)   //не записываем атрибуты, значение которых не задано
                {
                    XmlUtil.setAttrValue(parent, ExternalXMLField, value);
                }
                return parent;
            }

            // As an element, the value is always written, including '0', and the new element is
            // returned.
            XmlElement node = XmlUtil.AppendNode(parent, ExternalXMLField, null);
            node.InnerText = Checked ? "1" : "0";

            return node;
        }

        #endregion

        #region Блок контроля (программного)
        public event CheckFieldEventHandler CustomCheck;

        public bool check(out string errorMessage)
        {
            errorMessage = "";
            // With no CustomCheck subscriber the check passes with an empty message; otherwise the
            // result of the last handler invoked decides.
            return CustomCheck == null || CustomCheck(this, out errorMessage);
        }

        #endregion

        bool ICourierVisualComponent.Enabled
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releasing the tooltip goes through the form, and any failure there is swallowed so
            // base disposal still runs.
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
    }
}
