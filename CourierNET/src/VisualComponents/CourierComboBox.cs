/*
 * A combo box field of a document form, with items from three sources. These are strings entered
 * in the form, optionally as "text|value"; reference entries added in init as TextAndValueItem;
 * and items from subclasses through fillDBItems. getValue and setValue translate between the
 * selected item and its value string. writeToXML stores that value in the form's own file.
 * writeToExternalXML puts it into the outgoing XML as an attribute or element, unless a
 * GenerateExternalXml handler supplies the node. CourierGroupBox writes its child fields into an
 * optional wrapper element.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using MelveLin.util;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Выпадающий список поля документа: значения из справочника (Reference), из БД (наследники,
    /// fillDBItems) или заданные в форме; значение - value элемента TextAndValueItem либо текст.
    /// </summary>
    public class CourierComboBox : ComboBox, ICourierVisualComponent
    {
        /// <summary>
        /// A shared static, so changing it affects every combo box whose Required is set
        /// afterwards.
        /// </summary>
        public static Color NOT_REQUIRED_BGCOLOR = Color.AntiqueWhite;
        public ToolTip TooltipBaloon;
        protected string xmlTagName;
        protected string description;
        protected bool required;
        private ToolTip itemsToolTip;

        public delegate XmlNode GenerateXMLEventHandler(object sender, XmlNode parent);
        public event GenerateXMLEventHandler GenerateExternalXml;
        public event CheckFieldEventHandler CustomCheck;

        public ICourierDocumentBaseForm form { get; set; }

        [Category("Курьер"), Description("Категория справочника, из которой заполняется список")]
        public string Reference { get; set; }

        [Category("Курьер"), Description("Формат текста элемента: ${ПОЛЕ} заменяется значением поля")]
        public string ItemTextFormat { get; set; }

        [Category("Курьер")]
        public bool ShowItemsToolTip { get; set; }

        [Category("Курьер")]
        public string CheckPattern { get; set; }

        [Category("Курьер"), Browsable(false)]
        public bool DontCheckEmpty { get; set; }

        [Category("Курьер")]
        public bool IsDocHeader { get; set; }

        [Category("Курьер")]
        public string ToolTipText { get; set; }

        [Category("Курьер")]
        public bool IsExternalXMLAttr { get; set; }

        [Category("Курьер")]
        public string ExternalXMLField { get; set; }

        [Category("Курьер")]
        public bool ExternalXMLWriteEmpty { get; set; }

        [Category("Курьер")]
        public string XmlTagName
        {
            // Without an explicit tag, the name is built from the control name and the field. For
            // example, Name cb and field X give "cb_X".
            get { return !string.IsNullOrWhiteSpace(xmlTagName) ? xmlTagName : Name + "_" + ExternalXMLField; }
            set { xmlTagName = value; }
        }

        [Category("Курьер")]
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                // The tooltip is refreshed only once init has created it; before that only the
                // text is stored.
                if (TooltipBaloon != null) VisualComponentUtils.updateToolTipForComponent(this, this, TooltipBaloon);
            }
        }

        [Category("Курьер")]
        public bool Required
        {
            get { return required; }
            set
            {
                required = value;
                // Required fields are white; optional ones get the shared non-required color.
                BackColor = required ? Color.White : NOT_REQUIRED_BGCOLOR;
            }
        }

        bool ICourierVisualComponent.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        public CourierComboBox()
        {
            // an item given in the form as "text|value" shows its text
            FormattingEnabled = true;
            // Only the text before the last '|' is shown, so "a|b|c" displays "a|b" and its value
            // is "c".
            Format += (s, e) => { string v = e.ListItem as string; if (v != null && v.Contains("|")) e.Value = v.Substring(0, v.LastIndexOf('|')); };
        }

        /// <summary>Значение элемента, заданного в форме строкой "текст|значение" (иначе - сама строка).</summary>
        private static string itemValue(object item)
        {
            string v = item as string;
            // Non-string items fall back to ToString, and a null item gives an empty string.
            return v != null && v.Contains("|") ? v.Substring(v.LastIndexOf('|') + 1) : (item == null ? "" : item.ToString());
        }

        public virtual void init(ICourierDocumentBaseForm form)
        {
            this.form = form;
            // the reference entries follow the items given in the form (e.g. "[Руководитель текущей организации]")
            if (!string.IsNullOrEmpty(Reference) && CourierEngine.Instance != null)
            {
                // Reference entries go after the items already in the list, with the entry key as
                // the value and formatItem output as the text.
                foreach (CourierRefEntry e in CourierEngine.Instance.Reference.getAllEntries(Reference))
                    Items.Add(new TextAndValueItem(formatItem(e), e.Key));
            }
            fillDBItems();
            if (TooltipBaloon == null) TooltipBaloon = VisualComponentUtils.generateTooltipForComponent(this);
            if (ShowItemsToolTip)
            {
                itemsToolTip = new ToolTip();
                SelectedIndexChanged += (s, e) => itemsToolTip.SetToolTip(this, Text);
            }
        }

        private string formatItem(CourierRefEntry e)
        {
            if (string.IsNullOrEmpty(ItemTextFormat)) return e.Value;
            // Placeholders are replaced one after another. ${REF_VALUE} and ${Val1} both give the
            // entry value. For example, "${REF_KEY} - ${Val1}" with key K and value V gives "K -
            // V".
            return ItemTextFormat.Replace("${REF_KEY}", e.Key).Replace("${REF_VALUE}", e.Value).Replace("${Val1}", e.Value)
                .Replace("${Val2}", e.Val2).Replace("${Val3}", e.Val3).Replace("${Val4}", e.Val4).Trim();
        }

        /// <summary>Заполнение элементов из БД (наследники).</summary>
        protected virtual void fillDBItems() { }

        public string getValue()
        {
            TextAndValueItem item = SelectedItem as TextAndValueItem;
            // Priority: a TextAndValueItem's value, then the value part of a string item, and
            // finally whatever text was typed.
            if (item != null) return item.value;
            if (SelectedItem is string) return itemValue(SelectedItem);
            return Text ?? "";
        }

        public void setValue(string value)
        {
            value = value ?? "";
            // Matching is by value, not by displayed text, and the first matching item wins.
            for (int i = 0; i < Items.Count; i++)
            {
                TextAndValueItem item = Items[i] as TextAndValueItem;
                if ((item != null && item.value == value) || (item == null && itemValue(Items[i]) == value))
                {
                    SelectedIndex = i;
                    return;
                }
            }
            // A DropDownList cannot show free text, so there an unmatched value leaves the current
            // selection unchanged.
            if (DropDownStyle != ComboBoxStyle.DropDownList) Text = value;
        }

        public XmlNode writeToXML(XmlNode parent)
        {
            XmlNode myNode = VisualComponentUtils.createComponentXmlNode(this, parent);
            myNode.InnerText = getValue();
            // Marks the field as part of the document header in the saved file.
            if (IsDocHeader) XmlUtil.setAttrValue(myNode, "header", "true");
            return myNode;
        }

        public void readFromXML(XmlNode node)
        {
            // The saved value goes through setValue, so it selects the item whose value matches
            // it.
            setValue(node.InnerText);
        }

        public XmlNode writeToExternalXML(XmlNode parent)
        {
            if (GenerateExternalXml != null)
            {
                XmlNode n = GenerateExternalXml(this, parent);
                // A handler that returns null falls back to the standard output.
                if (n != null) return n;
            }
            return writeToExternalXML1(parent);
        }

        protected XmlNode writeToExternalXML1(XmlNode parent)
        {
            // Without an external field name nothing is written, and the parent is returned.
            if (string.IsNullOrEmpty(ExternalXMLField)) return parent;
            string v = getValue();
            if (IsExternalXMLAttr)
            {
                // An empty value is written only when ExternalXMLWriteEmpty is set. Either way the
                // parent is returned.
                if (ExternalXMLWriteEmpty || v != "") XmlUtil.setAttrValue(parent, ExternalXMLField, v);
                return parent;
            }
            if (ExternalXMLWriteEmpty || v != "")
            {
                XmlElement myNode = XmlUtil.AppendNode(parent, ExternalXMLField);
                myNode.InnerText = v;
                // The new element is returned. When nothing is written, the parent is returned as
                // in the other cases.
                return myNode;
            }
            return parent;
        }

        public bool check(out string errorMessage)
        {
            errorMessage = "";
            // A disabled combo box always passes the check.
            if (!Enabled) return true;
            // The shared field rules run first; CustomCheck is consulted only if they pass.
            if (!VisualComponentUtils.checkField(this, out errorMessage, true)) return false;
            if (CustomCheck != null) return CustomCheck(this, out errorMessage);
            return true;
        }
    }

    /// <summary>
    /// Выпадающий список с фиксированными парами текст/значение, заданными в форме.
    /// </summary>
    public class CourierValueComboBox : CourierComboBox
    {
    }

    /// <summary>
    /// Рамка-группа полей: при внешней сериализации - элемент ExternalXMLField с полями внутри.
    /// </summary>
    public class CourierGroupBox : GroupBox, ICourierControlsContainer
    {
        protected ICourierDocumentBaseForm form;

        public delegate XmlNode GenerateXMLEventHandler(object sender, XmlNode parent);
        public event GenerateXMLEventHandler GenerateExternalXml;

        [Category("Курьер")]
        public string Description { get; set; }

        [Category("Курьер")]
        public string ToolTipText { get; set; }

        [Category("Курьер")]
        public string ExternalXMLField { get; set; }

        public virtual void init(ICourierDocumentBaseForm form)
        {
            this.form = form;
            // Child fields inside the group are initialized together with the group.
            VisualComponentUtils.initChildControls(form, this);
        }

        public XmlNode writeToExternalXML(XmlNode parent)
        {
            if (GenerateExternalXml != null)
            {
                XmlNode n = GenerateExternalXml(this, parent);
                // A handler that returns null falls back to the standard output.
                if (n != null) return n;
            }
            return writeToExternalXML1(parent);
        }

        public XmlNode writeToExternalXML1(XmlNode parent)
        {
            // A disabled group writes none of its fields.
            if (!Enabled) return parent;
            // A blank ExternalXMLField writes the children straight into the parent. Otherwise
            // they go into a new wrapper element, which is returned.
            XmlNode node = string.IsNullOrWhiteSpace(ExternalXMLField) ? parent : XmlUtil.AppendNode(parent, ExternalXMLField, null);
            VisualComponentUtils.writeXMLForTransport(this, node);
            return node;
        }
    }
}
