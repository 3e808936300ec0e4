/*
 * Describes document list layouts read from XML and turns a document's fields into display cells.
 * GenericArmDocListViews.loadFromXML creates one view per ListView element through an overridable
 * factory and indexes the views by name in a map that yields null for a missing name. Each view
 * holds its columns and sort settings. It resolves column formatter plugins lazily and builds a
 * row's cells from the document's dbFields, using a plugin where one is set and default text
 * otherwise. The whole view list can be saved as base64, but loading applies only sort column and
 * order.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.engine;
using MelveLin.util;

namespace MelveLin.engine
{
    /// <summary>
    /// Строка списка документов: документ и ячейки колонок.
    /// </summary>
    public class CourierListRow
    {
        public IGenericArmDocument document;
        public CourierDocListColumn.CourierDocListCell[] cells;

        public CourierListRow(IGenericArmDocument document, CourierDocListColumn.CourierDocListCell[] cells)
        {
            this.document = document;
            this.cells = cells;
        }
    }

    /// <summary>
    /// Описание списка документов: колонки (поле БД, заголовок, ширина, плагин форматирования), сортировка.
    /// </summary>
    [Serializable]
    public class GenericArmDocListView
    {
        public string name;
        public List<CourierDocListColumn> Columns = new List<CourierDocListColumn>();
        public int SortColumn { get; set; }
        public bool SortOrderAsc { get; set; }
        /// <summary>
        /// listViews and plugins are left out of binary serialization, so a deserialized view has
        /// them null; getRowData rebuilds plugins on demand.
        /// </summary>
        [NonSerialized]
        public GenericArmDocListViews listViews;
        [NonSerialized]
        protected IColumnPlugin[] plugins;

        public GenericArmDocListView()
        {
            SortOrderAsc = true;
        }

        public object Clone()
        {
            // MemberwiseClone copies fields shallowly, so Columns is replaced with cloned columns
            // to keep the copy's column edits separate; plugins and listViews stay shared
            // references.
            GenericArmDocListView v = (GenericArmDocListView)MemberwiseClone();
            v.Columns = Columns.Select(c => c.Clone()).ToList();
            return v;
        }

        /// <summary>Подготовка плагинов колонок.</summary>
        public void init()
        {
            // One entry per column, null where no plugin is named; the base
            // getColumnFormatterPlugin returns null, so without an override every column uses
            // default formatting.
            plugins = Columns.Select(c => string.IsNullOrEmpty(c.plugin) ? null : getColumnFormatterPlugin(c.plugin)).ToArray();
        }

        public virtual IColumnPlugin getColumnFormatterPlugin(string plugin)
        {
            return null;
        }

        public CourierDocListColumn.CourierDocListCell[] getRowData(IGenericArmDocument doc)
        {
            // Rebuilds when plugins were never built, including after deserialization, or when the
            // column count has changed, keeping plugins[i] aligned with Columns[i].
            if (plugins == null || plugins.Length != Columns.Count) init();
            CourierDocListColumn.CourierDocListCell[] cells = new CourierDocListColumn.CourierDocListCell[Columns.Count];
            for (int i = 0; i < Columns.Count; i++)
            {
                object val = null;
                // Null dbFields, a column with no field, or a field absent from the dictionary all
                // leave val null, which becomes an empty cell.
                if (doc.dbFields != null && Columns[i].dbField != null) doc.dbFields.TryGetValue(Columns[i].dbField, out val);
                // Database nulls become plain null, so plugins and the default text see a single
                // empty value.
                if (val == DBNull.Value) val = null;
                if (plugins[i] != null)
                {
                    cells[i] = plugins[i].getCellData(val, doc);
                }
                else
                {
                    // Dates get a zero-padded day.month.year and a 24-hour hours:minutes time; any
                    // other non-null value uses ToString.
                    string text = val is DateTime ? ((DateTime)val).ToString("dd.MM.yyyy HH:mm") : (val == null ? "" : val.ToString());
                    // sortTag keeps the raw value rather than the formatted text.
                    cells[i] = new CourierDocListColumn.CourierDocListCell(text) { dbValue = val, sortTag = val };
                }
            }
            return cells;
        }

        /// <summary>
        /// The base version ignores its arguments and returns an empty list.
        /// </summary>
        public virtual List<CourierListRow> getDocuments(DbConnection conn, string query, Dictionary<string, object> parameters)
        {
            return new List<CourierListRow>();
        }
    }

    /// <summary>
    /// Описания списков из config/ListViews.xml:
    /// &lt;ListViews&gt;&lt;ListView name="" sortColumn="" sortAsc=""&gt;&lt;Column field="" title="" width="" plugin="" align=""/&gt;&lt;/ListView&gt;&lt;/ListViews&gt;.
    /// </summary>
    public class GenericArmDocListViews
    {
        /// <summary>Словарь, возвращающий null для отсутствующего ключа.</summary>
        public class ListViewMap : Dictionary<string, GenericArmDocListView>
        {
            /// <summary>
            /// The indexer is hidden with new, not overridden, so only calls made through a
            /// ListViewMap-typed reference get null; through a Dictionary reference a missing key
            /// still throws KeyNotFoundException.
            /// </summary>
            public new GenericArmDocListView this[string key]
            {
                get { GenericArmDocListView v; return TryGetValue(key, out v) ? v : null; }
                set { base[key] = value; }
            }
        }

        public List<GenericArmDocListView> listviews = new List<GenericArmDocListView>();
        public ListViewMap listviewMap = new ListViewMap();

        protected virtual GenericArmDocListView createDocListView()
        {
            return new GenericArmDocListView();
        }

        public void loadFromXML(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            foreach (XmlNode n in doc.DocumentElement.SelectNodes("ListView"))
            {
                GenericArmDocListView v = createDocListView();
                v.listViews = this;
                v.name = XmlUtil.getAttrValue(n, "name");
                // A missing sortColumn gives column 0.
                v.SortColumn = XmlUtil.getIntAttrValue(n, "sortColumn", 0);
                // Only the word false, in any letter case, makes sorting descending; a missing or
                // any other value keeps it ascending.
                v.SortOrderAsc = !XmlUtil.getAttrValue(n, "sortAsc", "true").Equals("false", StringComparison.OrdinalIgnoreCase);
                foreach (XmlNode c in n.SelectNodes("Column"))
                {
                    CourierDocListColumn col = new CourierDocListColumn();
                    col.dbField = XmlUtil.getAttrValue(c, "field");
                    // name falls back to field and title to name, so a Column with only field="X"
                    // gets name X and title X.
                    col.name = XmlUtil.getAttrValue(c, "name", col.dbField);
                    col.title = XmlUtil.getAttrValue(c, "title", col.name);
                    col.width = XmlUtil.getIntAttrValue(c, "width", 100);
                    col.plugin = XmlUtil.getAttrValue(c, "plugin");
                    string align = XmlUtil.getAttrValue(c, "align");
                    // An empty align keeps the column's default alignment; otherwise the text must
                    // name a HorizontalAlignment member, case ignored (e.g. "right" gives Right),
                    // or Enum.Parse throws and loading stops.
                    if (align != "") col.align = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), align, true);
                    v.Columns.Add(col);
                }
                listviews.Add(v);
                // With duplicate names the map keeps the last view, while listviews keeps all of
                // them.
                listviewMap[v.name] = v;
            }
        }

        public GenericArmDocListView getListView(string name)
        {
            // A null name is looked up as the empty string because TryGetValue throws
            // ArgumentNullException on a null key.
            return listviewMap[name ?? ""];
        }

        /// <summary>Состояние (ширины, порядок колонок, сортировка) - base64 сериализованного списка.</summary>
        public virtual string saveState(string previousState)
        {
            BinaryFormatter f = new BinaryFormatter();
            MemoryStream m = new MemoryStream();
            // The whole list, columns included, is serialized, so every view and column type
            // reached here must be serializable.
            f.Serialize(m, listviews);
            return Convert.ToBase64String(m.ToArray());
        }

        public virtual void loadState(string state)
        {
            // A null or empty state leaves the values loaded from XML unchanged.
            if (string.IsNullOrEmpty(state)) return;
            BinaryFormatter f = new BinaryFormatter();
            List<GenericArmDocListView> read = f.Deserialize(new MemoryStream(Convert.FromBase64String(state))) as List<GenericArmDocListView>;
            foreach (GenericArmDocListView v in read)
            {
                // Saved views are matched by name and skipped if no current view has that name;
                // only the sort settings are copied, so widths and column order stay as the XML
                // defines them.
                GenericArmDocListView lv = listviewMap[v.name];
                if (lv == null) continue;
                lv.SortColumn = v.SortColumn;
                lv.SortOrderAsc = v.SortOrderAsc;
            }
        }
    }
}
