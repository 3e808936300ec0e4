/*
 * Keeps a tree of sections beside a hosted EditorPanel, where each tree node carries a TabHolder
 * that ties it to one tab item, a guid, a tag name and an index. onLoadForm must run first: it
 * creates the panel, hooks this control into the panel's save and load events and places it in the
 * grid. When the panel asks for tab items, the tree is flattened depth-first and holders is
 * rebuilt in that same order, so a position in the returned list maps to the holder whose guid
 * goes with that tab. save_nodes writes the tree as nested elem elements and load_tabs rebuilds
 * it, finding each tab by guid. cur is the node that add, delete and index edits act on.
 */
namespace WpfFormsLib.classes.editor {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.IO;
	using System.Text;
	using System.Windows;
	using System.Windows.Controls;
	using CommonWpfLib.forms;

	using engineLib;


	using Microsoft.Win32;

	using System.Xml;

	public partial class EditorPanel2 : UserControl {

		/// <summary>
		/// Header used for a node whose tag is blank.
		/// </summary>
		private const string NO_NAME = "без_имени";

		private Window win;
		private EditorPanel panel1;
		private List<TabHolder> holders;
		
		/// <summary>
		/// Starts as the tree itself, so the first added child becomes a top-level section.
		/// </summary>
		ItemsControl cur = null;
		/// <summary>
		/// Index -1 means the header shows no index suffix.
		/// </summary>
		class TabHolder {
			public TabItem tabitem;
			public string guid;
			public string tag;
			public int index;
		}
		public EditorPanel2() {
			InitializeComponent();
			cur = tree1;
		}

		/// <summary>
		/// The handlers are attached before panel1.onLoadForm runs, so any load the panel does then
		/// can already reach load_tabs.
		/// </summary>
		public void onLoadForm(Window w, string a, string i) {
			this.win = w;
			panel1 = new EditorPanel();
			panel1.OnGetTabItems += panel1_OnGetTabItems;
			panel1.WriteTabExtraAtrib += panel1_WriteTabExtraAtrib;
			panel1.WriteInfoExtra += save_nodes;
			panel1.WriteRootExtraAtrib += panel1_WriteRootExtraAtrib;
			panel1.LoadExtra += load_tabs;

			gridMain.Children.Add(panel1);
			panel1.onLoadForm(a, i, true, w);
		}

		void panel1_WriteRootExtraAtrib(XmlTextWriter w) {
			w.WriteAttributeString("version", "2");
		}
		
		public void window_closing(object sender, CancelEventArgs e) {
			panel1.Window_Closing(sender, e);
		}

		/// <summary>
		/// Each elem gives a guid, a tag and an optional index that defaults to "0"; the tab body
		/// comes from the tabs/tab element with the same guid, and nested elem children are loaded
		/// under the new node. Example: guid G, empty tag and no index give the header NO_NAME plus
		/// " 0" and index 0.
		/// </summary>
		void loadOneTab(ItemsControl con, XmlNodeList listElems, XmlNode nRoot) {
			foreach(XmlNode ell in listElems) {
				string guid = ell.Attributes["guid"].Value;
				string tag = ell.Attributes["tag"].Value;
				string ind = "0";
				if (ell.Attributes["index"] != null) {
					ind = ell.Attributes["index"].Value;
				}
				string start = string.Format("tabs/tab[@guid='{0}']", guid);
				XmlNode nodeTab = nRoot.SelectSingleNode(start);
				
				TabItem ti = panel1.loadOneTabPure(nodeTab);

				TreeViewItem ete = new TreeViewItem();
				
				if (string.IsNullOrWhiteSpace(tag)) {
					ete.Header = NO_NAME;
				} else ete.Header = tag;
				ete.Header = getFullHeader(ete.Header as string, ind);
				ete.ContextMenu = getContextMenuForNode(ete);

				TabHolder th = new TabHolder();
				th.tabitem = ti;
				th.guid = guid;
				th.tag = tag;
				th.index = int.Parse(ind);

				ete.Tag = th;

				con.Items.Add(ete);

				XmlNodeList listTabs = ell.SelectNodes("elem");

				loadOneTab(ete, listTabs, nRoot);
			}
		}

		/// <summary>
		/// Example: ("Main", "3") gives "Main 3", and ("Main", "-1") gives "Main".
		/// </summary>
		string getFullHeader(string he, string ind) {
			if (ind == "-1") return he;
			return he + " " + ind;
		}

		void panel1_OnSave(bool obj) {
			MessageBox.Show("сохранение");
		}
		
		/// <summary>
		/// Pre-order walk that puts parents before children and appends to both lists in step, so
		/// the same position in each list refers to the same node.
		/// </summary>
		void getAllNodes(ItemsControl con, List<TabItem> listTabs, List<TabHolder> holders) {
			foreach (object o2 in con.Items) {
				TreeViewItem tvi = o2 as TreeViewItem;
				TabHolder th = tvi.Tag as TabHolder;
				holders.Add(th);
				listTabs.Add(th.tabitem);
				getAllNodes(tvi, listTabs, holders);
			}
		}

		/// <summary>
		/// The new node goes into cur's parent, which places it beside cur.
		/// </summary>
		private void addSibling_Click(object sender, RoutedEventArgs e) {
			if (cur == null) return;
			TreeViewItem tvi = getNewNode();
			if (tvi == null) return;
			(cur.Parent as ItemsControl).Items.Add(tvi);
		}

		ContextMenu getContextMenuForNode(TreeViewItem treeViewItem) {
			ContextMenu cm = new ContextMenu();

			MenuItem mi = new MenuItem();
			mi.Header = "переименовать";
			mi.Click += rename_Click;
			mi.Tag = treeViewItem;
			cm.Items.Add(mi);

			mi = new MenuItem();
			mi.Header = "удалить";
			mi.Click += delete_Click;
			mi.Tag = treeViewItem;
			cm.Items.Add(mi);
			return cm;
		}
		

		void delete_Click(object sender, RoutedEventArgs e) {
			if (!engineLib.ask("Удалить раздел?")) return;
			TreeViewItem tvi = (sender as MenuItem).Tag as TreeViewItem;
			// If the deleted node is the current one, cur moves to its parent so later adds don't
			// target a detached node.
			if (cur == tvi) cur = tvi.Parent as ItemsControl;
			(tvi.Parent as ItemsControl).Items.Remove(tvi);
			panel1.killTabItems();
			// After the delete, the selection moves to the first top-level section, if any remains.
			if (tree1.Items.Count > 0) selChange(tree1.Items[0] as TreeViewItem);
			panel1.setMody(true);
		}

		/// <summary>
		/// A blank or unchanged answer leaves everything as it is; otherwise the header, the holder
		/// tag and the grid's TagName all take the new name.
		/// </summary>
		void rename_Click(object sender, RoutedEventArgs e) {
			TreeViewItem tvi = (sender as MenuItem).Tag as TreeViewItem;
			TabHolder th = tvi.Tag as TabHolder;
			string de = th.tag;

			string ja = askName(de);
			if (string.IsNullOrWhiteSpace(ja) || ja == de) return;

			tvi.Header = ja;
			th.tag = ja;
			GridWrapper gw = getWrapper(th.tabitem);
			gw.getTable().TagName = ja;
			gw.updateInfo();
			panel1.setMody(true);
		}

		GridWrapper getWrapper(TabItem ti) {
			// Expects the tab content to be a ScrollViewer that wraps a Panel whose first child is
			// the GridWrapper.
			GridWrapper gw = (((ti.Content as ScrollViewer).Content as System.Windows.Controls.Panel).Children[0] as GridWrapper);
			return gw;
		}

		/// <summary>
		/// The validator rejects blank names and names that contain a space.
		/// </summary>
		string askName(string de) {
			string ja = CommonWpfLib.forms.FormAskString.askString(
				"Введите имя узла раздела",
				win,
				(string s) => {
					if (string.IsNullOrWhiteSpace(s)) return false;
					if (s.Contains(" ")) return false;
					return true;
				}, 
				de
			);
			return ja;
		}

		/// <summary>
		/// A blank answer gives the NO_NAME header, an empty tag and a null TagName. A fresh tab
		/// comes from newDoc, with currFilename kept across that call. The node gets a new guid and
		/// index 0.
		/// </summary>
		TreeViewItem getNewNode() {
			string ja = askName("Tag0");
			if (string.IsNullOrWhiteSpace(ja)) {
				ja = null;
			}
			TreeViewItem tvi = new TreeViewItem();
			tvi.Header = ja == null? NO_NAME : ja;
			tvi.ContextMenu = getContextMenuForNode(tvi);

			string fp = panel1.currFilename;
			panel1.newDoc();
			panel1.currFilename = fp;

			TabItem ti = panel1.getTabItem0();

			GridWrapper gw = getWrapper(ti);
			gw.getTable().TagName = ja;
			gw.updateInfo();

			TabHolder th = new TabHolder();
			th.tabitem = ti;
			th.tag = ja == null ? "" : ja;
			th.guid = Guid.NewGuid().ToString();
			tvi.Tag = th;
			panel1.setMody(true);

			return tvi;
		}

		private void addChild_Click(object sender, RoutedEventArgs e) {
			if (cur == null) return;
			TreeViewItem tvi = getNewNode();
			if (tvi == null) return;
			cur.Items.Add(tvi);
			// Expanded so the new child is visible.
			if (cur is TreeViewItem) {
				(cur as TreeViewItem).IsExpanded = true;
			}
		}

		/// <summary>
		/// cur becomes null when the selection is not a TreeViewItem, and selChange ignores null.
		/// </summary>
		private void tree1_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
			cur = e.NewValue as TreeViewItem;
			selChange(cur as TreeViewItem);
		}

		void selChange(TreeViewItem tt) {
			if (tt == null) return;
			addSibling.IsEnabled = true;
			TabHolder th = tt.Tag as TabHolder;
			panel1.setTabItem(th.tabitem);
			
			// Setting Text raises tbVkladkaIndex_TextChanged, which rebuilds this node's header
			// from its tag and index.
			tbVkladkaIndex.Text = th.index + "";
		}

		/// <summary>
		/// Serializes only the tree shape, with each header as an element name under root, into an
		/// in-memory windows-1251 buffer; any exception is shown in a message box.
		/// </summary>
		private void generate_Click(object sender, RoutedEventArgs e) {
			try {
				Encoding en = Encoding.GetEncoding(1251);
				MemoryStream ms = new MemoryStream();
				XmlTextWriter w = new XmlTextWriter(ms, en);
				w.Indentation = 1;
				w.IndentChar = '\t';
				w.Formatting = Formatting.Indented;
				
				w.WriteStartDocument();
				w.WriteStartElement("root");
				go(tree1, w);
				w.WriteEndElement();
				w.WriteEndDocument();
				w.Flush();
				w.Close();

				var ck = en.GetString(ms.ToArray());
			} catch (Exception ex) {
				MessageBox.Show(ex.ToString());
			}
			
		}
		void go(ItemsControl con, XmlTextWriter w) {
			foreach(var o2 in con.Items) {
				TreeViewItem tvi = o2 as TreeViewItem;
				string q = tvi.Header as string;
				w.WriteStartElement(q);
				go(tvi, w);
				w.WriteEndElement();
			}
		}

		/// <summary>
		/// holders is rebuilt on every call, in the same order as the returned tabs.
		/// </summary>
		IEnumerable panel1_OnGetTabItems () {
			List<TabItem> listTabs = new List<TabItem>();
			holders = new List<TabHolder>();
			getAllNodes(tree1, listTabs, holders);
			return listTabs;
		}

		void panel1_WriteTabExtraAtrib(XmlTextWriter w, int i) {
			w.WriteAttributeString("guid", holders[i].guid);
		}
		void writeAllNodes(ItemsControl con, XmlTextWriter w) {
			foreach (var o2 in con.Items) {
				TreeViewItem tvi = o2 as TreeViewItem;
				w.WriteStartElement("elem");
				TabHolder th = tvi.Tag as TabHolder;
				w.WriteAttributeString("guid", th.guid);
				w.WriteAttributeString("tag", th.tag);
				w.WriteAttributeString("index", th.index + "");
			
				writeAllNodes(tvi, w);
				w.WriteEndElement(); 
			}
		}
		/// <summary>
		/// Writes the editor2 section that load_tabs reads back.
		/// </summary>
		void save_nodes(XmlTextWriter w) {
			w.WriteStartElement("editor2");
			writeAllNodes(tree1, w);

			w.WriteEndElement();
		}
		void load_tabs(XmlNode nRoot) {
			XmlNodeList listElems = nRoot.SelectNodes("editor2/elem");
			tree1.Items.Clear();
			loadOneTab(tree1, listElems, nRoot);
			
			// Selecting the first node raises SelectedItemChanged, which sets cur and shows its
			// tab.
			if (tree1.Items.Count > 0) (tree1.Items[0] as TreeViewItem).IsSelected = true;
		}

		private void save_Click(object sender, RoutedEventArgs e) {
		}

		/// <summary>
		/// Blank text sets index -1, so no suffix is shown; text that is not a number keeps the old
		/// index but still rebuilds the header. Example: tag "Main" with text "2" gives "Main 2".
		/// </summary>
		private void tbVkladkaIndex_TextChanged(object sender, TextChangedEventArgs e) {
			if (cur == null) return;
			TreeViewItem tvi = cur as TreeViewItem;
			if (tvi == null) return;
			TabHolder th = tvi.Tag as TabHolder;

			if (string.IsNullOrWhiteSpace(tbVkladkaIndex.Text)) {
				th.index = -1;
			} else {
				int ind;
				if (int.TryParse(tbVkladkaIndex.Text, out ind)) {
					th.index = ind;
				}
			}
			tvi.Header = getFullHeader(th.tag ?? "", th.index + "");
			panel1.setMody(true);
		}
	}

}
