/*
 * Contains two document fields. ReferenceMultiPicker stores the chosen reference keys as one
 * ';'-separated string. It shows them in a read-only text box, with each key replaced by its
 * reference value where one is found, and lets the user replace the selection in a multi-select
 * ReferenceForm. CourierMaskedLabeledEdit pairs a label with a MaskedTextBox and reports only the
 * characters typed into the mask. Both store their value as the inner text of their own XML node,
 * write it to the outward XML as an attribute or as elements, and check it with checkField
 * followed by an optional CustomCheck.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using MelveLin.util;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Выбор нескольких записей справочника: значение - ключи выбранных записей через ";".
    /// </summary>
    public class ReferenceMultiPicker : UserControl, ICourierVisualComponent
    {
        public delegate XmlNode GenerateXMLEventHandler(object sender, XmlNode parent);
        public event GenerateXMLEventHandler GenerateExternalXml;
        public event CheckFieldEventHandler CustomCheck;

        private TextBox textBox = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
        private Button pickButton = new Button { Text = "...", Dock = DockStyle.Right, Width = 28 };
        /// <summary>
        /// Holds the keys as stored; the text box shows only a display form of them.
        /// </summary>
        private string value = "";

        public ICourierDocumentBaseForm form { get; set; }
        [Category("Курьер")] public string ReferenceCategory { get; set; }
        [Category("Курьер")] public string SelectCriteria { get; set; }
        [Category("Курьер")] public string XmlTagName { get; set; }
        [Category("Курьер")] public string CheckPattern { get; set; }
        [Category("Курьер")] public bool DontCheckEmpty { get; set; }
        [Category("Курьер")] public bool IsDocHeader { get; set; }
        [Category("Курьер")] public string Description { get; set; }
        [Category("Курьер")] public string ToolTipText { get; set; }
        [Category("Курьер")] public bool Required { get; set; }
        [Category("Курьер")] public string ExternalXMLField { get; set; }
        [Category("Курьер")] public bool ExternalXMLWriteEmpty { get; set; }
        [Category("Курьер")] public bool IsExternalXMLAttr { get; set; }

        bool ICourierVisualComponent.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        public ReferenceMultiPicker()
        {
            Height = 22;
            Controls.Add(textBox);
            Controls.Add(pickButton);
            pickButton.Click += (s, e) => pick();
        }

        public void init(ICourierDocumentBaseForm form)
        {
            this.form = form;
            // Re-applies the current value so the displayed names are resolved again once the
            // field is attached to a form.
            setValue(value);
        }

        private void pick()
        {
            using (ReferenceForm f = new ReferenceForm())
            {
                // The lookup uses the global engine instance, not the form's Engine.
                f.Engine = CourierEngine.Instance;
                f.CategoryName = ReferenceCategory;
                f.Filter = SelectCriteria;
                f.refListView.MultiSelect = true;
                // A null result means the dialog was cancelled, and the previous selection stays.
                if (f.showSelectSingleDialog() == null) return;
                // The whole selection is replaced by the keys of all selected items, read from
                // each item's CourierRefEntry tag.
                setValue(string.Join(";", f.refListView.SelectedItems.Cast<ListViewItem>().Select(i => ((CourierRefEntry)i.Tag).Key)));
            }
        }

        public string getValue() { return value; }

        public void setValue(string v)
        {
            value = v ?? "";
            // Without an engine instance or a category, the raw keys are shown as stored.
            if (CourierEngine.Instance == null || string.IsNullOrEmpty(ReferenceCategory)) { textBox.Text = value; return; }
            // Empty entries are dropped for display only: "A;;B" shows two entries joined by "; "
            // while the stored value keeps "A;;B"; a key not found in the reference is shown as
            // itself.
            textBox.Text = string.Join("; ", value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(k => { CourierRefEntry e = CourierEngine.Instance.Reference.get(k, ReferenceCategory); return e == null ? k : e.Value; }));
        }

        public XmlNode writeToXML(XmlNode parent)
        {
            XmlNode n = VisualComponentUtils.createComponentXmlNode(this, parent);
            n.InnerText = value;
            return n;
        }

        public void readFromXML(XmlNode node) { setValue(node.InnerText); }

        public XmlNode writeToExternalXML(XmlNode parent)
        {
            if (GenerateExternalXml != null)
            {
                XmlNode n = GenerateExternalXml(this, parent);
                if (n != null) return n;
            }
            // An empty value is skipped unless ExternalXMLWriteEmpty is set.
            if (string.IsNullOrEmpty(ExternalXMLField) || (value == "" && !ExternalXMLWriteEmpty)) return parent;
            if (IsExternalXMLAttr)
            {
                // In attribute mode the whole ';'-separated string goes into one attribute.
                XmlUtil.setAttrValue(parent, ExternalXMLField, value);
                return parent;
            }
            // In element mode each key gets its own element: "A;B" yields two ExternalXMLField
            // elements, and an empty value yields none even when ExternalXMLWriteEmpty is set.
            foreach (string k in value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) XmlUtil.AppendNode(parent, ExternalXMLField, k);
            return parent;
        }

        public bool check(out string errorMessage)
        {
            errorMessage = "";
            // A disabled field always passes; otherwise the common field check runs first, and
            // CustomCheck runs only if that check passed.
            if (!Enabled) return true;
            if (!VisualComponentUtils.checkField(this, out errorMessage, true)) return false;
            return CustomCheck == null || CustomCheck(this, out errorMessage);
        }
    }

    /// <summary>
    /// Поле ввода по маске с подписью (как CourierLabeledEdit): значение - текст без незаполненных позиций маски.
    /// </summary>
    public class CourierMaskedLabeledEdit : UserControl, ICourierVisualComponent
    {
        public enum ControlsOrientation { Horizontal, Vertical }

        public event CheckFieldEventHandler CustomCheck;
        private Label label = new Label { AutoSize = true, Location = new Point(0, 3) };
        private MaskedTextBox box = new MaskedTextBox { Location = new Point(150, 0), Width = 150 };
        private ControlsOrientation orientation = ControlsOrientation.Horizontal;

        public ICourierDocumentBaseForm form { get; set; }
        [Category("Курьер")] public string XmlTagName { get; set; }
        [Category("Курьер")] public string CheckPattern { get; set; }
        [Category("Курьер")] public bool DontCheckEmpty { get; set; }
        [Category("Курьер")] public bool IsDocHeader { get; set; }
        [Category("Курьер")] public string Description { get; set; }
        [Category("Курьер")] public string ToolTipText { get; set; }
        [Category("Курьер")] public bool Required { get; set; }
        [Category("Курьер")] public string ExternalXMLField { get; set; }
        [Category("Курьер")] public bool ExternalXMLWriteEmpty { get; set; }
        [Category("Курьер")] public bool IsExternalXMLAttr { get; set; }
        [Category("Курьер")] public bool TrimTextValue { get; set; }
        /// <summary>Значение незаполненного поля (маска без введенных символов).</summary>
        [Category("Курьер")] public string EmptyMaskedValue { get; set; }
        public string Mask { get { return box.Mask; } set { box.Mask = value; } }
        public int MaxTextLength { get { return box.MaxLength; } set { box.MaxLength = value; } }
        public bool ReadOnly { get { return box.ReadOnly; } set { box.ReadOnly = value; } }
        public string LabelText { get { return label.Text; } set { label.Text = value; } }
        public Font LabelFont { get { return label.Font; } set { label.Font = value; } }
        public Color LabelColor { get { return label.ForeColor; } set { label.ForeColor = value; } }

        public ControlsOrientation Orientation
        {
            get { return orientation; }
            set
            {
                orientation = value;
                // Horizontal puts the box at x=150 beside the label; vertical puts it at y=18
                // under the label, and the 40-pixel default height leaves room for that.
                box.Location = value == ControlsOrientation.Horizontal ? new Point(150, 0) : new Point(0, 18);
            }
        }

        bool ICourierVisualComponent.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        public CourierMaskedLabeledEdit()
        {
            Height = 40;
            Controls.Add(label);
            Controls.Add(box);
            // With prompts and literals excluded, box.Text holds only the characters the user
            // typed.
            box.TextMaskFormat = MaskFormat.ExcludePromptAndLiterals;
        }

        public void init(ICourierDocumentBaseForm form) { this.form = form; }

        public string getValue()
        {
            // Text is used when the mask is complete or anything was typed, so a partly filled
            // mask still returns its typed part.
            string v = box.MaskCompleted || box.Text.Length > 0 ? box.Text : "";
            if (TrimTextValue) v = v.Trim();
            // A value equal to EmptyMaskedValue counts as empty.
            return v == EmptyMaskedValue ? "" : v;
        }

        /// <summary>
        /// Null is stored as empty text.
        /// </summary>
        public void setValue(string value) { box.Text = value ?? ""; }

        public XmlNode writeToXML(XmlNode parent)
        {
            XmlNode n = VisualComponentUtils.createComponentXmlNode(this, parent);
            // The node holds the processed value from getValue, so a value equal to
            // EmptyMaskedValue is saved as empty text.
            n.InnerText = getValue();
            return n;
        }

        public void readFromXML(XmlNode node) { setValue(node.InnerText); }

        public XmlNode writeToExternalXML(XmlNode parent)
        {
            string v = getValue();
            if (string.IsNullOrEmpty(ExternalXMLField) || (v == "" && !ExternalXMLWriteEmpty)) return parent;
            if (IsExternalXMLAttr)
            {
                XmlUtil.setAttrValue(parent, ExternalXMLField, v);
                return parent;
            }
            // Element mode returns the new element; the attribute and skipped cases return the
            // parent.
            return XmlUtil.AppendNode(parent, ExternalXMLField, v);
        }

        public bool check(out string errorMessage)
        {
            errorMessage = "";
            if (!Enabled) return true;
            if (!VisualComponentUtils.checkField(this, out errorMessage, true)) return false;
            return CustomCheck == null || CustomCheck(this, out errorMessage);
        }
    }
}
