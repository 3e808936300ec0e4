/*
 * Keeps named reference lists in an XML document, a refs root holding ref elements with a name
 * attribute and item children, and shows them in two list boxes: ref names sorted alphabetically,
 * and the items of the selected ref. After most changes to the document, readRefsToForm rebuilds
 * the name list and stores each ref node in its ListBoxItem's Tag, and the selection handler reads
 * items straight from that node. Changes made through buttons and the editor dialog raise
 * OnChanging. The clipboard carries refs for export and import, and updateToDb rewrites a ref
 * table from the items, split into key and value at a dash.
 */
using CommonLib;
using CommonWpfLib.forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml;
using CommonWpfLib.utils;
using WpfFormsLib.forms;

namespace WpfFormsLib.uc {
    /// <summary>
    /// Interaction logic for PanelRefView.xaml
    /// </summary>
    public partial class PanelRefView : UserControl {

        /// <summary>
        /// Replaced as a whole by resetDocument, and by init, which keeps the caller's document
        /// object itself, so later edits here change that document.
        /// </summary>
        XmlDocument docRefs = new XmlDocument();

        /// <summary>
        /// Receives the selected ListBoxItem itself, not its name string.
        /// </summary>
        public event Action<object> OnSelChange = null;
        /// <summary>
        /// Raised through runChange after the user adds, edits, deletes, imports or clones a ref.
        /// </summary>
        public event Action OnChanging = null;

        public PanelRefView() {
            InitializeComponent();
            resetDocument();
        }

        /// <summary>
        /// Leaves an empty refs root and clears both list boxes and the count text.
        /// </summary>
        public void reset() {
            resetDocument();
            readRefsToForm();
        }

        void resetDocument() {
            docRefs = new XmlDocument();
            docRefs.LoadXml(@"<refs></refs>");
        }
        

        /// <summary>
        /// Also called directly with null arguments after an edit. It returns early when the
        /// selection becomes empty, as it does while readRefsToForm clears the name list, which has
        /// already cleared the item list.
        /// </summary>
        private void listBoxRefNames_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (listBoxRefNames.SelectedItems.Count == 0) return;
            OnSelChange?.Invoke(listBoxRefNames.SelectedItem);
            listBoxCurrentRef.Items.Clear();
            
            // The Tag holds the ref XmlNode set by readRefsToForm or cloneRef_Click.
            var t = listBoxRefNames.SelectedItems[0] as ListBoxItem;
            var tag = t.Tag as XmlNode;
            var items = tag.SelectNodes("item");
            foreach(XmlNode node in items) listBoxCurrentRef.Items.Add(node.InnerText);
            tbCount.Text = $"Элементов: {listBoxCurrentRef.Items.Count}";
        }

        /// <summary>
        /// Holds a name and its node so entries can be sorted before the ListBoxItems are built.
        /// </summary>
        class RefEntry {
            public string Content { get; set; }
            public object Tag { get; set; }
        }

        /// <summary>
        /// Visits the direct ref children in document order, passing each node and its name
        /// attribute. A ref without a name attribute makes Attributes["name"] null, so reading
        /// Value throws.
        /// </summary>
        void procRefs(Action<XmlNode, string> act) {
            var refs = docRefs.DocumentElement.SelectNodes("ref");
            foreach (XmlNode node in refs) {
                var n1 = node.Attributes["name"].Value;
                act(node, n1);
            }
        }

        /// <summary>
        /// Rebuilds the document from name to text pairs, one item per non-empty line. Splitting on
        /// CR and LF separately drops blank lines, so "a\r\n\r\nb" gives two items. Keys and lines
        /// are escaped before they are inserted as markup.
        /// </summary>
        public void setRefsToXmlDocument(Dictionary<string, string> mapRefs) {
            resetDocument();
            foreach(var kv in mapRefs) {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat(@"<ref name=""{0}"">", System.Security.SecurityElement.Escape(kv.Key));
                var items = kv.Value.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach(var item in items) {
                    sb.Append("<item>");
                    sb.Append(System.Security.SecurityElement.Escape(item));
                    sb.Append("</item>");
                }
                sb.Append("</ref>");
                var node = XmlUtils.getNodeFromText(docRefs, sb.ToString());
                docRefs.DocumentElement.AppendChild(node);
            }
            readRefsToForm();
        }

        public void readRefsToForm() {
            listBoxCurrentRef.Items.Clear();
            listBoxRefNames.Items.Clear();
            List<RefEntry> ref_entries = new List<RefEntry>();

            procRefs((sub, n1) => {
                RefEntry ent = new RefEntry();
                ent.Content = n1;
                ent.Tag = sub;
                ref_entries.Add(ent);
            });

            // CompareTo on strings uses the current culture's comparison, so the order is
            // alphabetical for that culture rather than by character code.
            ref_entries.Sort((r1, r2) => {
                return r1.Content.CompareTo(r2.Content);
            });

            foreach(var ent in ref_entries) {
                ListBoxItem item = new ListBoxItem();
                item.Content = ent.Content;
                item.Tag = ent.Tag;
                listBoxRefNames.Items.Add(item);
            }
            // Shows the number of refs in the rebuilt list.
            tbRefsCount.Text = $"Количество: {ref_entries.Count}";
        }

        private void AddRef_Click(object sender, RoutedEventArgs e) {
            startRefEdit(false, null);
        }

        /// <summary>
        /// Passes the selected ref's name to the action, or shows a message and does nothing when
        /// no ref is selected.
        /// </summary>
        void runSelected(Action<string> act) {
            if (listBoxRefNames.SelectedItems.Count == 0) {
                engineLib.tell("Не выбран справочник");
            }
            else {
                var item = listBoxRefNames.SelectedItem as ListBoxItem;
                var name = item.Content as string;
                act(name);
            }
        }

        void runChange() {
            if(OnChanging != null) OnChanging();
        }

        private void btnEditRef_Click(object sender, RoutedEventArgs e) {
            runSelected(s => {
                startRefEdit(true, s);
            });
        }


        /// <summary>
        /// Returns the first ref whose name equals s exactly, or null when there is none.
        /// </summary>
        XmlNode findNodeByName(string s) {
            return docRefs.DocumentElement.SelectSingleNode(string.Format("ref[@name='{0}']", s));
        }

        /// <summary>
        /// Checks the names in the list box, not the document, so the result reflects the last
        /// readRefsToForm or clone.
        /// </summary>
        public bool isRefExist(string s) {
            for(int i = 0; i < listBoxRefNames.Items.Count; i++) {
                var item = listBoxRefNames.Items[i] as ListBoxItem;
                var name = item.Content as string;
                if (s == name) return true;
            }
            return false;
        }

        /// <summary>
        /// ReplaceChild keeps the edited ref at the old one's position in the document.
        /// </summary>
        void substituteREf(XmlNode nodeNew, string oldName) {
            var oldNode = findNodeByName(oldName);
            docRefs.DocumentElement.ReplaceChild(nodeNew, oldNode);
        }

        public void init(XmlDocument doc) {
            docRefs = doc;
            readRefsToForm();
        }
        public void selectRefByName(string s) {
            foreach (ListBoxItem item in listBoxRefNames.Items) {
                if ((string)item.Content == s) {
                    listBoxRefNames.SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Opens the editor dialog for a new ref, or for oldName when edit is true, then on
        /// acceptance writes the node into the document, rebuilds the lists, reselects a ref and
        /// raises OnChanging. Any exception goes to engineLib.runEx.
        /// </summary>
        public void startRefEdit(bool edit, string oldName) {
            WinRefEditor1 wnd = null;
            try {
                // Read before the dialog, because readRefsToForm clears the selection and the
                // position is needed to restore it.
                var selIndex = listBoxRefNames.SelectedIndex;
                wnd = new WinRefEditor1(listBoxRefNames, edit, oldName);
                if (edit)
                    wnd.setValuesForEdit(listBoxCurrentRef);

                var cr = wnd.ShowDialog();
                if (cr == true) {
                    var newRef = wnd.getRefNode(docRefs);
                    if (edit) {
                        substituteREf(newRef, oldName);
                    }
                    else {
                        docRefs.DocumentElement.AppendChild(newRef);
                    }
                    readRefsToForm();
                    if (edit && selIndex >= 0) {
                        listBoxRefNames.SelectedIndex = selIndex;
                        // Fills the item list for the restored selection.
                        this.listBoxRefNames_SelectionChanged(null, null);
                    }
                    if (!edit) {
                        // Selects the last entry of the rebuilt, sorted list.
                        listBoxRefNames.SelectedIndex = listBoxRefNames.Items.Count - 1;
                        this.listBoxRefNames_SelectionChanged(null, null);
                    }
                    runChange();
                }

            }
            catch (Exception ex) {
                engineLib.runEx(ex);
            }
            finally {
                // Closes the dialog window whether it was accepted, cancelled or failed.
                if (wnd != null) {
                    wnd.Close();
                    wnd = null;
                }
            }
        }
        public XmlDocument getDocRefs() {
            return docRefs;
        }

        /// <summary>
        /// Builds one INSERT statement with every value in single quotes, so a quote inside a value
        /// is doubled: it's becomes 'it''s'.
        /// </summary>
        public string getInsert(string name, string key, string val) {
            var s = @"INSERT INTO [ref] (ref_type, ref_key, ref_val) VALUES ('{0}', '{1}', '{2}'); ";
            s = string.Format(s, escapeSql(name), escapeSql(key), escapeSql(val));
            return s;
        }

        static string escapeSql(string v) {
            return v == null ? null : v.Replace("'", "''");
        }

        /// <summary>
        /// Each character of this string is used as a separate split character in updateToDb.
        /// </summary>
        string getCharsToSplit() {
            return "-";
        }

        /// <summary>
        /// Replaces the whole ref table. Statements are built first, then every row is deleted and
        /// the statements run one by one. An entry "1-abc" gives key 1 and value abc. Text after a
        /// second dash stays in the value, and an entry with no dash gets the value "no value".
        /// </summary>
        public int updateToDb(CommonLib.SQL.DinamicSQLGeneric sql) {

            List<string> inserts = new List<string>();

            procRefs((n, name) => {
                var items = n.SelectNodes("item");
                foreach(XmlNode sub in items) {
                    var chars = getCharsToSplit();
                    string[] pair = sub.InnerText.Split(chars.ToCharArray(), 2);
                    string key = pair[0];
                    string val = pair.Length > 1 ? pair[1] : "no value";
                    inserts.Add(getInsert(name, key, val));
                }
            });

            // The delete and the inserts run in one transaction, so a failing insert leaves the
            // table as it was.
            engineLib.log("удаляем справочники из базы...");
            int count = 0;
            using (var con = sql.getConnection()) {
                con.Open();
                using (var tr = con.BeginTransaction()) {
                    // The same command object, already bound to the transaction, is reused for
                    // every insert.
                    var cmd = CommonLib.util.DBUtils.createCommand("delete from [ref]", con);
                    cmd.Transaction = tr;
                    var res = cmd.ExecuteNonQuery();
                    engineLib.log($"удалено: {res}" + ", добавляем/обновляем...");
                    foreach (var insert in inserts) {
                        cmd.CommandText = insert;
                        // Counts only rows added by the inserts; the deleted rows are logged, not
                        // returned.
                        count += cmd.ExecuteNonQuery();
                    }
                    tr.Commit();
                }
            }
            engineLib.log($"добавлено/обновлено: {count}");
            return count;
        }

        /// <summary>
        /// Removes the selected ref from the document without confirmation, then rebuilds the
        /// lists.
        /// </summary>
        private void delete_Click(object sender, RoutedEventArgs e) {
            runSelected(s => {
                var node = findNodeByName(s);
                node.ParentNode.RemoveChild(node);
                readRefsToForm();
                runChange(); 
            });
        }

        /// <summary>
        /// Copies the selected ref's name to the clipboard; does nothing with no selection.
        /// </summary>
        private void btnCopyName_Click(object sender, RoutedEventArgs e) {
            if (listBoxRefNames.SelectedItems.Count == 0) return;
            var item = listBoxRefNames.SelectedItems[0] as ListBoxItem;
            Clipboard.SetText(item.Content as string);
        }

        /// <summary>
        /// Returns null when nothing is selected.
        /// </summary>
        internal string getSelectedName() {
            if (listBoxRefNames.SelectedItem == null) return null;
            var item = listBoxRefNames.SelectedItem as ListBoxItem;
            var yyy = item.Content as string;
            return yyy;
        }


        /// <summary>
        /// Adds a ref named s with fixed default items unless that name is already listed, in which
        /// case a message is shown and the document stays as it was. It does not raise OnChanging.
        /// </summary>
        public void createEmptyByName(string s) {
            //проверка на существование такого
            List<string> exist = new List<string>();
            for (int i = 0; i < listBoxRefNames.Items.Count; i++) {
                var item = listBoxRefNames.Items[i] as ListBoxItem;
                var name = item.Content as string;
                exist.Add(name);
            }
            if (exist.Contains(s)) {
                engineLib.tell("Такой справочник уже есть в списке!");
                return;
            }

            var refNode = WinRefEditor1.getRefNode1(docRefs, s, "1-xxxzzz\r\n10-cccwww");
            docRefs.DocumentElement.AppendChild(refNode);
            readRefsToForm();
        }

        /// <summary>
        /// Puts each listed ref's XML on its own line inside a root element, in list order, which
        /// is the form btnImportRefs_Click reads back.
        /// </summary>
        private void btnExportRefs_Click(object sender, RoutedEventArgs e) {
            StringBuilder sb = new StringBuilder("<root>");
            foreach(ListBoxItem lbi in listBoxRefNames.Items) {
                var node = lbi.Tag as XmlNode;
                var xml = node.OuterXml;
                sb.AppendLine(xml);
            }
            sb.Append("</root>");
            Clipboard.SetText(sb.ToString());
        }

        private void btnImportRefs_Click(object sender, RoutedEventArgs e) {
            try {
                var xml = Clipboard.GetText();
                XmlDocument doc = new XmlDocument();
                // With no resolver, the parser fetches no external resources named in the pasted
                // text.
                doc.XmlResolver = null;
                doc.LoadXml(xml);
                // Only direct ref children of the pasted root are read.
                XmlNodeList refs = doc.DocumentElement.SelectNodes("ref");
                List<string> l1 = new List<string>();

                foreach (ListBoxItem xxx in listBoxRefNames.Items) {
                    l1.Add(xxx.Content as string);
                }

                foreach (XmlNode node in refs) {
                    var n1 = node.Attributes["name"].Value;

                    // Refs whose names are already listed are skipped, so existing refs are never
                    // overwritten.
                    if (!l1.Contains(n1)) {
                        var xxx = XmlUtils.getNodeFromText(docRefs, node.OuterXml);
                        docRefs.DocumentElement.AppendChild(xxx);
                    }
                }

                readRefsToForm();
                runChange();
            }
            catch (Exception ex) {
                // A parse error lands here before the document has changed.
                engineLib.runEx(ex);
            }
        }

        /// <summary>
        /// Copies the selected ref under a new name that must be non-blank and not yet listed, with
        /// the current name as the initial text.
        /// </summary>
        private void cloneRef_Click(object sender, RoutedEventArgs e) {
            if (listBoxRefNames.SelectedItem == null) return;
            List<string> exist = new List<string>();
            for (int i = 0; i < listBoxRefNames.Items.Count; i++) {
                var item = listBoxRefNames.Items[i] as ListBoxItem;
                exist.Add(item.Content as string);
            }

            var itemSelected = listBoxRefNames.SelectedItem as ListBoxItem;

            var ss = FormAskString.askString("Клонирование справочника", 
                CommonHelper.getParentalWindow(this), 
                s => !string.IsNullOrWhiteSpace(s) && !exist.Contains(s), 
                itemSelected.Content as string);

            if(ss != null) {
                ListBoxItem item = new ListBoxItem();
                item.Content = ss;
                var oldNode = itemSelected.Tag as XmlNode;
                var x2 = oldNode.OuterXml;

                // Parsing the XML again and importing the root gives a deep copy, so renaming it
                // leaves the original untouched.
                XmlDocument d0 = new XmlDocument();
                d0.LoadXml(x2);
                var elem = d0.DocumentElement;

                var imported = oldNode.OwnerDocument.ImportNode(elem, true);
                imported.Attributes["name"].Value = ss;
                docRefs.DocumentElement.AppendChild(imported);

                item.Tag = imported;
                // Appended to the end of the name list without re-sorting; the item list is not
                // refreshed.
                listBoxRefNames.Items.Add(item);
                runChange();
            }

        }//cloneRef_Click 
    }//class PanelRefView
}
