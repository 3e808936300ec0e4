/*
 * Shows the entries of one reference category in a list and lets the user add or change entries or
 * pick one. The caller sets Engine if it needs one other than CourierEngine.Instance, then
 * CategoryName, which resolves the category at once, then any Filter, clientFilter or SelectedKey.
 * It then calls showSelectSingleDialog or showViewDialog. Both run prepare, which lets the
 * category plugin set up the form and add its buttons, then loadItems. loadItems rebuilds the list
 * from the engine's Reference store after each search keystroke and after each edit dialog,
 * passing every entry through several filters in turn. Edits that end with OK set
 * IsReferenceModified.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.GUI;

namespace Courier.NET
{
    /// <summary>
    /// Справочник одной категории (references.xml): список записей с быстрым поиском,
    /// добавление/изменение записей (ReferenceEntryForm), выбор записи.
    /// </summary>
    public class ReferenceForm : Form
    {
        public ListView refListView;
        public ToolStrip toolStrip1;
        public TextBox FastSearchBox;
        public Button okButton;
        public Button cancelButton;
        public LinkLabel linkLabel1;
        public LinkLabel linkLabel2;
        public ReferenceEntryForm entryForm;
        private string categoryName;
        protected CourierReferenceCategory category;

        /// <summary>
        /// When null, every lookup here falls back to CourierEngine.Instance. Set it before
        /// CategoryName, because the category is resolved when CategoryName is assigned.
        /// </summary>
        public CourierEngine Engine { get; set; }
        /// <summary>SQL-условие отбора записей (по колонкам таблицы REFERENCE).</summary>
        public string Filter { get; set; }
        /// <summary>
        /// loadItems selects any loaded item whose Key equals this value, then scrolls the
        /// selection into view.
        /// </summary>
        public string SelectedKey { get; set; }
        /// <summary>
        /// The first filter, applied before the category's FilterPlugin and the search text.
        /// Returning false drops the entry.
        /// </summary>
        public Func<CourierRefEntry, bool> clientFilter { get; set; }
        /// <summary>
        /// Read only by showSelectSingleDialog. If it is non-empty and nothing loads, the dialog is
        /// not shown at all.
        /// </summary>
        public string NoRecordsWarningMsg { get; set; }
        /// <summary>
        /// Set to true after any entry dialog that ends with OK. The code here never sets it back
        /// to false.
        /// </summary>
        public bool IsReferenceModified { get; protected set; }

        public string CategoryName
        {
            get { return categoryName; }
            set
            {
                categoryName = value;
                // The category is looked up at assignment, using whichever Engine is set at that
                // moment.
                category = (Engine ?? CourierEngine.Instance).ReferenceCategories.getCategory(value);
                // An unknown name throws, so after a successful set, category is never null.
                if (category == null) throw new Exception("Категория справочника " + value + " не найдена");
                Text = category.Title;
            }
        }

        /// <summary>
        /// The Fill list is added first. WinForms docks controls from the last one added to the
        /// first, so the bottom panel, toolbar and search box take their edges before the list
        /// fills the space that is left.
        /// </summary>
        public ReferenceForm()
        {
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(640, 420);
            refListView = new ListView { View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false, Dock = DockStyle.Fill };
            toolStrip1 = new ToolStrip { Dock = DockStyle.Top };
            FastSearchBox = new TextBox { Dock = DockStyle.Top };
            toolStrip1.Items.Add(new ToolStripLabel("Поиск:"));
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Size = new Size(ClientSize.Width, 44) };
            linkLabel1 = new LinkLabel { Text = "Добавить", AutoSize = true, Location = new Point(10, 14) };
            linkLabel2 = new LinkLabel { Text = "Изменить", AutoSize = true, Location = new Point(90, 14) };
            okButton = new Button { Text = "Выбрать", DialogResult = DialogResult.OK, Size = new Size(90, 28), Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(440, 8) };
            cancelButton = new Button { Text = "Закрыть", DialogResult = DialogResult.Cancel, Size = new Size(90, 28), Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(538, 8) };
            bottom.Controls.AddRange(new Control[] { linkLabel1, linkLabel2, okButton, cancelButton });
            entryForm = new ReferenceEntryForm();
            Controls.Add(refListView);
            Controls.Add(FastSearchBox);
            Controls.Add(toolStrip1);
            Controls.Add(bottom);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            // Every change to the text reloads from the store, rather than filtering the items
            // already shown.
            FastSearchBox.TextChanged += (s, e) => loadItems();
            linkLabel1.LinkClicked += (s, e) => editEntry(null);
            // Does nothing when no row is selected.
            linkLabel2.LinkClicked += (s, e) => { if (refListView.SelectedItems.Count > 0) editEntry(refListView.SelectedItems[0].Tag as CourierRefEntry); };
            // A double-click accepts the row only while OK is visible, so in view mode, where
            // showViewDialog hides it, a double-click does nothing.
            refListView.DoubleClick += (s, e) => { if (okButton.Visible) { DialogResult = DialogResult.OK; Close(); } };
        }

        /// <summary>
        /// A category plugin may supply its own entry form. A missing plugin, or a plugin that
        /// returns null, gets the default form. Either form receives the engine and the category
        /// name.
        /// </summary>
        private ReferenceEntryForm createEntryForm()
        {
            ReferenceEntryForm f = category.plugin != null ? category.plugin.createReferenceEntryForm() : null;
            if (f == null) f = new ReferenceEntryForm();
            f.Engine = Engine ?? CourierEngine.Instance;
            f.Category = categoryName;
            return f;
        }

        private void editEntry(CourierRefEntry entry)
        {
            // Non-editable categories ignore the request. prepare also hides both links for them.
            if (!category.IsEditable) return;
            using (ReferenceEntryForm f = createEntryForm())
            {
                // A null entry opens the insert dialog; any other entry opens the edit dialog.
                if (entry == null) f.showInsertDialog(); else f.showEditDialog(entry);
                if (f.DialogResult == DialogResult.OK) IsReferenceModified = true;
            }
            // Reloads whatever the dialog result, after the entry form has been disposed.
            loadItems();
        }

        private void fillColumns()
        {
            refListView.Columns.Clear();
            // The key column is shown when the category asks for it, or when the category has no
            // columns, so that there is at least one. A width of zero or less falls back to 100
            // for the key and to 150 for other columns.
            if (category.Key.ShowKeyColumn || category.Columns.Count == 0) refListView.Columns.Add(category.Key.Title, category.Key.ColWidth > 0 ? category.Key.ColWidth : 100);
            foreach (CourierReferenceCategory.ReferenceColumn c in category.Columns.Where(c => c.ShowColumn))
                refListView.Columns.Add(c.Title, c.ColWidth > 0 ? c.ColWidth : 150);
        }

        /// <summary>Перезагрузка записей с учетом условия, фильтров и быстрого поиска.</summary>
        public void loadItems()
        {
            // Returns early when CategoryName has not been set yet.
            if (category == null) return;
            // Columns are built once, on the first load.
            if (refListView.Columns.Count == 0) fillColumns();
            string search = FastSearchBox.Text.Trim();
            refListView.BeginUpdate();
            refListView.Items.Clear();
            // Filter is passed to the store as an SQL condition. Entries then pass clientFilter,
            // the FilterPlugin, the search text and the plugin, in that order.
            foreach (CourierRefEntry e in (Engine ?? CourierEngine.Instance).Reference.getAllEntries(categoryName, Filter))
            {
                if (clientFilter != null && !clientFilter(e)) continue;
                if (category.FilterPlugin != null && !category.FilterPlugin.isItemNeeded(e)) continue;
                List<string> cells = new List<string>();
                // Cells are built in the same order and under the same conditions as fillColumns,
                // so each cell sits under its matching header. A null value shows as "".
                if (category.Key.ShowKeyColumn || category.Columns.Count == 0) cells.Add(e.Key);
                foreach (CourierReferenceCategory.ReferenceColumn c in category.Columns.Where(c => c.ShowColumn)) cells.Add(e.getColumnValue(c.Title) ?? "");
                // Search is a case-insensitive substring match on the visible cells only, so the
                // text "ива" keeps a row showing "Иванов". A hidden key column is not searched.
                if (search != "" && !cells.Any(c => c.IndexOf(search, StringComparison.CurrentCultureIgnoreCase) >= 0)) continue;
                ListViewItem item = new ListViewItem(cells.ToArray()) { Tag = e };
                if (category.plugin != null)
                {
                    // The plugin sees the finished ListViewItem, so it can drop the row or
                    // recolour it before it is added.
                    if (!category.plugin.isItemNeeded(item, e)) continue;
                    category.plugin.highlightItem(item, e);
                }
                refListView.Items.Add(item);
                if (e.Key == SelectedKey) item.Selected = true;
            }
            refListView.EndUpdate();
            if (refListView.SelectedItems.Count > 0) refListView.SelectedItems[0].EnsureVisible();
        }

        private void prepare()
        {
            // Hides both links for categories that cannot be edited.
            linkLabel1.Visible = linkLabel2.Visible = category.IsEditable;
            if (category.plugin != null) category.plugin.init(this);
            // Custom toolbar buttons are added only for plugins derived from ReferencePluginBase.
            if (category.plugin is ReferencePluginBase)
                foreach (ReferenceToolbarButton btn in ((ReferencePluginBase)category.plugin).CustomButtons)
                    toolStrip1.Items.Add(btn.createToolStripButton());
            loadItems();
        }

        /// <summary>Выбор одной записи; null - выбор отменен или записей нет.</summary>
        public CourierRefEntry showSelectSingleDialog()
        {
            // prepare runs before the count check, so an empty result has already passed every
            // filter.
            prepare();
            if (refListView.Items.Count == 0 && !string.IsNullOrEmpty(NoRecordsWarningMsg))
            {
                GenericArmGUI.getInstance().showWarningMessage(NoRecordsWarningMsg);
                return null;
            }
            // Returns null on cancel, and also when OK is pressed with no row selected.
            if (ShowDialog() != DialogResult.OK || refListView.SelectedItems.Count == 0) return null;
            return refListView.SelectedItems[0].Tag as CourierRefEntry;
        }

        /// <summary>Просмотр и правка справочника без выбора.</summary>
        public void showViewDialog()
        {
            // Hiding OK also turns off double-click selection.
            okButton.Visible = false;
            prepare();
            ShowDialog();
        }
    }
}
