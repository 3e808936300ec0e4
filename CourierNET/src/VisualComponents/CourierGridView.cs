/*
 * Implements a table field for document forms and the button strip that edits its rows.
 * CourierGridView skips the grid's placeholder new row everywhere. It writes every cell into its
 * own XML, rebuilds the rows from that XML, and writes the outward XML either through an optional
 * GenerateExternalXml handler or through the column-to-attribute mapping. Its value is the row
 * count and setValue does nothing, so rows enter only through readFromXML or user editing.
 * CourierGridControls is linked to its grid in the grid's init and edits rows either inline or in
 * a GridRowSubForm hosting a control type found by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.GUI;
using MelveLin.util;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Таблица поля документа: внутренняя сериализация - элемент XmlTagName со строками "Row", в которых
    /// значения ячеек по именам колонок; внешняя - элемент ExternalXMLField на строку, колонки - атрибуты
    /// (ExternalColumnAttrs: "колонка=атрибут;..." , по умолчанию имя колонки), число строк - атрибут TotalNumField.
    /// </summary>
    public class CourierGridView : DataGridView, ICourierVisualComponent
    {
        /// <summary>
        /// A handler that returns a node replaces the default external output; returning null falls
        /// back to it.
        /// </summary>
        public delegate XmlNode GenerateXMLEventHandler(object sender, XmlNode parent);
        public event GenerateXMLEventHandler GenerateExternalXml;
        public event CheckFieldEventHandler CustomCheck;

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
        [Category("Курьер")] public string ExternalColumnAttrs { get; set; }
        [Category("Курьер")] public string TotalNumField { get; set; }
        [Category("Курьер")] public string RefCategory { get; set; }
        [Category("Курьер")] public string RefColumns { get; set; }
        [Category("Курьер")] public bool TrimTextValue { get; set; }
        /// <summary>
        /// The grid's init points the linked GridControls back at this grid, so every button does
        /// nothing until init has run.
        /// </summary>
        [Category("Курьер")] public CourierGridControls GridControls { get; set; }

        bool ICourierVisualComponent.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        public virtual void init(ICourierDocumentBaseForm form)
        {
            this.form = form;
            if (GridControls != null) GridControls.GridView = this;
        }

        private IEnumerable<DataGridViewRow> dataRows
        {
            // Leaves out the placeholder row shown at the bottom when AllowUserToAddRows is on, so
            // counts and output cover real rows only.
            get { return Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow); }
        }

        private string cellText(DataGridViewCell c)
        {
            // Null cells read as an empty string; other values go through Convert.ToString.
            string v = c.Value == null ? "" : Convert.ToString(c.Value);
            return TrimTextValue ? v.Trim() : v;
        }

        private Dictionary<string, string> attrNames()
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            // Entries are split on ';' or a newline. Entries without exactly one '=' are skipped,
            // and later duplicates overwrite earlier ones. Example: "INN = ИНН;KPP=КПП" maps INN
            // to ИНН and KPP to КПП, while "a=b=c" is ignored.
            foreach (string pair in (ExternalColumnAttrs ?? "").Split(new[] { ';', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=');
                if (kv.Length == 2) map[kv[0].Trim()] = kv[1].Trim();
            }
            return map;
        }

        public XmlNode writeToXML(XmlNode parent)
        {
            XmlNode myNode = VisualComponentUtils.createComponentXmlNode(this, parent);
            foreach (DataGridViewRow r in dataRows)
            {
                XmlElement row = XmlUtil.AppendNode(myNode, "Row");
                // Every cell is written under its column's Name, empty ones as empty attributes.
                foreach (DataGridViewCell c in r.Cells) XmlUtil.setAttrValue(row, Columns[c.ColumnIndex].Name, cellText(c));
            }
            return myNode;
        }

        public void readFromXML(XmlNode node)
        {
            // Existing rows are dropped first, so reading replaces the table rather than adding to
            // it.
            Rows.Clear();
            foreach (XmlNode rowNode in XmlUtil.getSubnodesByTag(node, "Row"))
            {
                int i = Rows.Add();
                foreach (DataGridViewColumn col in Columns)
                {
                    XmlAttribute a = rowNode.Attributes[col.Name];
                    // Columns missing from the Row element keep the new row's default; attributes
                    // with no matching column are ignored.
                    if (a != null) Rows[i].Cells[col.Index].Value = a.Value;
                }
            }
        }

        public XmlNode writeToExternalXML(XmlNode parent)
        {
            if (GenerateExternalXml != null)
            {
                XmlNode n = GenerateExternalXml(this, parent);
                if (n != null) return n;
            }
            // A disabled grid, or one with no ExternalXMLField, writes nothing, not even the
            // TotalNumField count.
            if (!Enabled || string.IsNullOrEmpty(ExternalXMLField)) return parent;
            Dictionary<string, string> names = attrNames();
            int cnt = 0;
            foreach (DataGridViewRow r in dataRows)
            {
                XmlElement row = XmlUtil.AppendNode(parent, ExternalXMLField);
                foreach (DataGridViewCell c in r.Cells)
                {
                    string col = Columns[c.ColumnIndex].Name;
                    string v = cellText(c);
                    // Empty cells are skipped unless ExternalXMLWriteEmpty is set; the row element
                    // itself is still appended even when all its cells are empty.
                    if (v == "" && !ExternalXMLWriteEmpty) continue;
                    XmlUtil.setAttrValue(row, names.ContainsKey(col) ? names[col] : col, v);
                }
                // Every real row counts, so three rows give TotalNumField="3" on the parent.
                cnt++;
            }
            if (!string.IsNullOrEmpty(TotalNumField)) XmlUtil.setAttrValue(parent, TotalNumField, cnt.ToString());
            // The parent is returned, not the last row element.
            return parent;
        }

        public string getValue()
        {
            // An empty table yields "0".
            return dataRows.Count().ToString();
        }

        /// <summary>
        /// Rows cannot be set from a string; the table is filled only by readFromXML or by editing.
        /// </summary>
        public void setValue(string value) { }

        public bool check(out string errorMessage)
        {
            errorMessage = "";
            // A disabled grid always passes.
            if (!Enabled) return true;
            if (Required && !dataRows.Any())
            {
                errorMessage = "Таблица \"" + Description + "\" не заполнена";
                return false;
            }
            // When a CustomCheck handler is attached, its result and message are the final
            // outcome.
            if (CustomCheck != null) return CustomCheck(this, out errorMessage);
            return true;
        }
    }

    /// <summary>
    /// Кнопки таблицы: добавить, изменить, копировать, удалить, вверх, вниз. Строка редактируется в форме
    /// GridRowSubForm с элементом SubEditForm (имя класса элемента формы): поля элемента сопоставляются
    /// колонкам по имени (XmlTagName поля = имя колонки).
    /// </summary>
    public class CourierGridControls : UserControl
    {
        public Panel panel1 = new Panel { Dock = DockStyle.Fill };
        public Button AddBtn = new Button { Text = "Добавить", Width = 80 };
        public Button EditBtn = new Button { Text = "Изменить", Width = 80 };
        public Button CopyBtn = new Button { Text = "Копировать", Width = 80 };
        public Button DeleteBtn = new Button { Text = "Удалить", Width = 80 };
        public Button UpBtn = new Button { Text = "▲", Width = 30 };
        public Button DownBtn = new Button { Text = "▼", Width = 30 };

        public CourierGridView GridView { get; set; }
        public string SubEditForm { get; set; }

        public CourierGridControls()
        {
            Height = 30;
            // Buttons are laid out left to right with 4-pixel gaps: the 80-wide ones at x=0, 84,
            // 168 and 252, then the arrows at 336 and 370.
            int x = 0;
            foreach (Button b in new[] { AddBtn, EditBtn, CopyBtn, DeleteBtn, UpBtn, DownBtn })
            {
                b.Location = new System.Drawing.Point(x, 2);
                x += b.Width + 4;
                panel1.Controls.Add(b);
            }
            Controls.Add(panel1);
            AddBtn.Click += (s, e) => editRow(-1, null);
            EditBtn.Click += EditBtn_Click;
            // Copy and Delete act only on a real current row; Copy opens a new row prefilled from
            // it, and Delete removes it without asking.
            CopyBtn.Click += (s, e) => { if (current >= 0) editRow(-1, current); };
            DeleteBtn.Click += (s, e) => { if (current >= 0) GridView.Rows.RemoveAt(current); };
            UpBtn.Click += (s, e) => move(-1);
            DownBtn.Click += (s, e) => move(1);
        }

        /// <summary>Правка текущей строки (кнопка "Изменить"; формы вызывают ее и по двойному щелчку по строке).</summary>
        public void EditBtn_Click(object sender, EventArgs e)
        {
            // Target and source are the same row, so editing starts from that row's own values.
            if (current >= 0) editRow(current, current);
        }

        private int current
        {
            // -1 means there is nothing to act on: no linked grid, no current row, or the
            // placeholder new row.
            get { return GridView == null || GridView.CurrentRow == null || GridView.CurrentRow.IsNewRow ? -1 : GridView.CurrentRow.Index; }
        }

        private void move(int delta)
        {
            int i = current;
            // The upper bound leaves out the placeholder row: with 4 real rows plus the
            // placeholder, Rows.Count is 5 and the limit is 4, so row 3 cannot move down.
            if (i < 0 || i + delta < 0 || i + delta >= GridView.Rows.Count - (GridView.AllowUserToAddRows ? 1 : 0)) return;
            DataGridViewRow row = GridView.Rows[i];
            // The same row object is removed and reinserted at the neighbouring index, then made
            // current again, so repeated presses keep moving that row.
            GridView.Rows.RemoveAt(i);
            GridView.Rows.Insert(i + delta, row);
            GridView.CurrentCell = row.Cells[0];
        }

        private Type subEditType()
        {
            if (string.IsNullOrEmpty(SubEditForm)) return null;
            // Every loaded assembly is scanned on each call. Assemblies whose GetTypes throws are
            // skipped, and the first Control type whose short or full name matches is used.
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return new Type[0]; } })
                .FirstOrDefault(t => (t.Name == SubEditForm || t.FullName == SubEditForm) && typeof(Control).IsAssignableFrom(t));
        }

        /// <summary>Редактирование строки target (-1 - новая) с начальными значениями строки source.</summary>
        private void editRow(int target, int? source)
        {
            if (GridView == null) return;
            Type t = subEditType();
            // Without a subform type the row is edited inline in the grid.
            if (t == null)
            {
                // For Add a row is appended before editing starts, so cancelling the inline edit
                // leaves that row in the table.
                int i = target >= 0 ? target : GridView.Rows.Add();
                // Values are copied only when the source is a different row, as for Copy; Edit
                // passes the same index and copies nothing.
                if (source != null && source != i)
                    foreach (DataGridViewCell c in GridView.Rows[source.Value].Cells) GridView.Rows[i].Cells[c.ColumnIndex].Value = c.Value;
                GridView.CurrentCell = GridView.Rows[i].Cells[0];
                GridView.BeginEdit(true);
                return;
            }
            using (GridRowSubForm f = new GridRowSubForm())
            {
                // Activator.CreateInstance needs the type to have a public parameterless
                // constructor.
                Control ctrl = (Control)Activator.CreateInstance(t);
                ctrl.Dock = DockStyle.Fill;
                f.Controls.Add(ctrl);
                ctrl.BringToFront();
                // The subform gets the engine of the grid's form, or null when the grid has no
                // form.
                f.init(GridView.form == null ? null : GridView.form.Engine);
                List<ICourierVisualComponent> fields = VisualComponentUtils.getAllDatafieldControls(ctrl);
                if (source != null)
                    foreach (ICourierVisualComponent fld in fields)
                        if (GridView.Columns.Contains(fld.XmlTagName)) fld.setValue(Convert.ToString(GridView.Rows[source.Value].Cells[fld.XmlTagName].Value));
                // A cancelled subform changes nothing; for Add no row has been created yet.
                if (f.ShowDialog() != DialogResult.OK) return;
                // Unlike the inline path, the new row is added only after OK.
                int i = target >= 0 ? target : GridView.Rows.Add();
                foreach (ICourierVisualComponent fld in fields)
                    if (GridView.Columns.Contains(fld.XmlTagName)) GridView.Rows[i].Cells[fld.XmlTagName].Value = fld.getValue();
            }
        }
    }
}
