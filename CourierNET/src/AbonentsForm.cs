/*
 * Shows and maintains the list of abonent records in a window with a toolbar, type tabs, a
 * quick-search box and a sortable list. OnLoad reads the set of related abonent types from a
 * config file and builds the tabs from the ABN_TYPE reference. It then fills the list through
 * loadItems, which turns the selected tab and the two toolbar toggles into a condition string for
 * getAllAbonents. Every action that changes data or a filter ends in loadItems again, which
 * restores the selection from lastSelectedAbnId and resets the buttons through refreshButtons.
 * Editing goes through an edit-form plugin from the engine's plugins manager, and deleted rows are
 * painted red.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Courier.NET.DB;
using System.Data.Common;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using Courier.NET.GUI;
using MelveLin.engine;
using MelveLin.util;
using MelveLin.GUI;
using System.Xml;

namespace Courier.NET
{
	/// <summary>
	/// Форма ведения списка абонентов
	/// </summary>
	public class AbonentsForm : System.Windows.Forms.Form
	{		
		/// <summary>
		/// Column sorter shared by OnLoad, loadItems and the column-click handler; it is detached
		/// while the list is refilled and reattached afterwards.
		/// </summary>
		private DefaultListItemComparer dlc = new DefaultListItemComparer();
		/// <summary>
		/// Id of the abonent to reselect after each reload; it starts as the local organization, so
		/// the first fill selects it.
		/// </summary>
		protected int lastSelectedAbnId = CourierEngine.Instance.LocalOrganization.Id;
		/// <summary>
		/// Types shown when "other document flows" is off: the local organization's own type,
		/// followed by the related types from LocalAbnTypes.xml.
		/// </summary>
		protected List<string> contragentTypes = new List<string>();
		/// <summary>
		/// Cache from abonent type to small-icon index, filled lazily by getAbnImageIndex.
		/// </summary>
		protected Dictionary<string, int> abnCategoryImages = new Dictionary<string, int>();
		/// <summary>
		/// Marks deleted rows; refreshButtons compares a row's ForeColor with this value to choose
		/// between delete and restore.
		/// </summary>
		private Color deletedColor = System.Drawing.Color.Red;

		public AbonentsForm()
		{
			// While plugins are loading the form is built without controls, so none of its
			// handlers may run on that instance.
			if (GenericPluginsManager.pluginsLoadingInProgress) {
				return;
			}
			InitializeComponent();
			if (CourierEngine.GNIVCMode) {
				AllTypesBtn.ToolTipText = "Вывести абонентов тех типов, которые непосредственно не относятся к текущей учетной записи";
			}
			// For this organization type the list never offers other types, so the toggle is
			// hidden and disabled.
			if (CourierEngine.Instance.LocalOrganization.type == "Нотариат") {
				AllTypesBtn.Visible = AllTypesBtn.Enabled = false;
			}
		}

		public CourierEngine Engine { get; set; }
		/// <summary>
		/// Reads Engine, so Engine must be assigned before the form is shown.
		/// </summary>
		private bool IsAdmin {
			get { return Engine.User.isAdmin(); }
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			
			MelveLin.GUI.GenericArmGUI.setListViewColors(abonentsListView);

			createAbonentButton.Enabled = IsAdmin;
			deleteAbonentButton.Enabled = IsAdmin;
			cloneBtn.Enabled = Engine.User.isAdmin();

			// Order matters: contragentTypes must exist before loadTabs and loadItems read it, and
			// the image lists must be set before items get icon indexes.
			loadContragentTypes();
			loadIcons();
			loadTabs();
			loadItems();
						
			dlc.SortAscending = true;
			dlc.SortColumnIndex = 0;
			abonentsListView.ListViewItemSorter = dlc;
			
			// Borrows the icon of the first open form, normally the main window.
			if(Application.OpenForms.Count > 0) {
				this.Icon = Application.OpenForms[0].Icon;
			}
		}

		/// <summary>
		/// Типы контрагентов, связанные с непосредственным документооборотом.
		/// </summary>
		private void loadContragentTypes()
		{
			// The own type always comes first, so contragentTypes is never empty even when the
			// config file is missing or malformed.
			string mainAbnType = Engine.LocalOrganization.type;
			contragentTypes.Add(mainAbnType);
			try {
				XmlDocument xmlDoc = new XmlDocument();
				// A null resolver stops the document from fetching external DTDs or entities.
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(System.Windows.Forms.Application.StartupPath + "/config/LocalAbnTypes.xml");
				XmlNodeList xmlElems = xmlDoc.GetElementsByTagName("AbnType");
				
				foreach (XmlNode typeElem in xmlElems) {
					if (XmlUtil.getAttrValue(typeElem, "name") == mainAbnType) {
						// Items are split on commas without trimming, so each entry must match a
						// reference key exactly; only the first matching AbnType element is used.
						string[] relTypes = XmlUtil.getAttrValue(typeElem, "relatedTypes").Split(",".ToCharArray());
						contragentTypes.AddRange(relTypes);
						break;
					}
				}
			} catch { }
		}

		private void loadTabs()
		{
			// Tab 0 is always "Все" and has no Tag; loadItems and createAbonentButton_Click rely
			// on that to tell it apart from type tabs.
			AbnTypeTabs.TabPages.Clear();
			AbnTypeTabs.TabPages.Add("Все");
			List<CourierRefEntry> entries = CourierEngine.Instance.Reference.getAllEntries("ABN_TYPE");
			foreach (CourierRefEntry entry in entries) {
				// Tag keeps the reference key used in the SQL filter, while the tab text shows the
				// reference value.
				if (AllTypesBtn.Checked || contragentTypes.Contains(entry.Key)) {
					AbnTypeTabs.TabPages.Add(entry.Value);
					AbnTypeTabs.TabPages[AbnTypeTabs.TabPages.Count - 1].Tag = entry.Key;
				}
			}
		}

		protected void loadIcons()
		{
			createAbonentButton.Image = (System.Drawing.Image)GenericArmGUI.iconsCache.getIcon("add_user.png", 32);
			editAbonentButton.Image = (System.Drawing.Image)GenericArmGUI.iconsCache.getIcon("edit.png", 32);
			deleteAbonentButton.Image = (System.Drawing.Image)GenericArmGUI.iconsCache.getIcon("editdelete.png", 32);
			undeleteAbonentButton.Image = (System.Drawing.Image)GenericArmGUI.iconsCache.getIcon("undo.png", 32);
			exclDeletedBtn.Image = (System.Drawing.Image)GenericArmGUI.iconsCache.getIcon("filter.png", 32);
			AllTypesBtn.Image = (System.Drawing.Image)GenericArmGUI.iconsCache.getIcon("filter.png", 32);
			cloneBtn.Image = (System.Drawing.Image)GenericArmGUI.iconsCache.getIcon("add_group.png", 32);
			toolStrip1.BackgroundImage = MelveLin.GUI.GenericArmGUI.ToolbarGradientImage;
			abonentsListView.SmallImageList = CourierGUI.Instance.getSmallIconImageList();
			abonentsListView.StateImageList = CourierGUI.Instance.getStateIconImageList();
		}

		/// <summary>
		/// Returns -1 when the type is not in the reference; that miss is not cached, so it is
		/// looked up again on the next call.
		/// </summary>
		protected int getAbnImageIndex(string abnType)
		{
			if (abnCategoryImages.ContainsKey(abnType)) {
				return abnCategoryImages[abnType];
			}
			CourierRefEntry entry = CourierEngine.Instance.Reference.get(abnType, "ABN_TYPE");
			if (entry != null) {
				string cat = entry.getColumnValue("Категория");
				int idx = CourierGUI.Instance.getSmallIconIndex("AbnCategory_" + cat);
				abnCategoryImages.Add(abnType, idx);
				return idx;
			}
			return -1;
		}

		protected void loadItems()
		{
			// Both stay off until a row is selected again, either by the selection logic below or
			// by refreshButtons at the end.
			deleteAbonentButton.Enabled = false;
			editAbonentButton.Enabled = false;

			abonentsListView.Items.Clear();
			abonentsListView.BeginUpdate();
			// With no sorter, adding items does not re-sort the list on each insert.
			abonentsListView.ListViewItemSorter = null;
			try {
				string filter = "";
				// Columns 1 and 3 are reset to their defaults and renamed only when a single type
				// tab supplies its own captions.
				abonentsListView.Columns[1].Text = "Код";
				abonentsListView.Columns[3].Text = "Дополнительно";
				string extendedPropCol = "";
				if (AbnTypeTabs.SelectedIndex > 0) {
					// Single type: the filter is built from the tab's key, with quotes replaced by
					// spaces.
					filter = "ABN_TYPE='" + AbnTypeTabs.SelectedTab.Tag.ToString().Replace("'"," ") + "'";
					CourierRefEntry entry = CourierEngine.Instance.Reference.get(AbnTypeTabs.SelectedTab.Tag.ToString(), "ABN_TYPE");
					if (entry != null) {
						string code = entry.getColumnValue("Поле Кода");
						abonentsListView.Columns[1].Text = string.IsNullOrEmpty(code) ? "Код" : code;
						code = entry.getColumnValue("Доп. поле");
						abonentsListView.Columns[3].Text = string.IsNullOrEmpty(code) ? "Email" : code;
						// When set, column 3 shows the abonent extended property at this XPath
						// instead of its email.
						extendedPropCol = entry.getColumnValue("XPath доп. поля");
					} 
				}
				else if(!AllTypesBtn.Checked) {
					// "Все" tab without other flows: the filter lists every related type, e.g.
					// "НП" and "ПредстЛицо" give "ABN_TYPE IN ('НП','ПредстЛицо') ".
					try {
						string typeList = "";
						foreach (string abnType in contragentTypes) { 
							typeList += "'" + abnType.Replace("'","") + "',";
						}
						typeList = "("+typeList.Remove(typeList.Length - 1) + ") ";
						filter = "ABN_TYPE IN " + typeList;
					} catch { }
				}
				// The toolbar button reads "including inactive", so its checked state means
				// deleted rows are kept.
				List<CourierAbonent> abns = getAllAbonents(filter, !exclDeletedBtn.Checked);
				foreach (CourierAbonent abn in abns) {
					string val2 = abn.email;
					if (!string.IsNullOrEmpty(extendedPropCol)) {
						val2 = abn.getExtProperty(extendedPropCol);
					}
					// Values follow the column order: name, code, type, extra value, subject
					// identifier.
					ListViewItem item = new ListViewItem(new string[] { abn.Name, abn.code, abn.type, val2, abn.subjectIdentifier });
					if (abn.isDeleted) {
						item.ForeColor = deletedColor;
					}
					item.Tag = abn;
					if(abn.isBlocked) {
						item.StateImageIndex = CourierGUI.Instance.getStateIconIndex("blocked.png");
					}
					// Applied after the blocked icon, so a row that is both deleted and blocked
					// shows only the deleted icon.
					if(abn.isDeleted) {
						item.StateImageIndex = CourierGUI.Instance.getStateIconIndex("stop.png");
					}
					item.ImageIndex = getAbnImageIndex(abn.type);
					abonentsListView.Items.Add(item);

					if (abn.Id == lastSelectedAbnId) {
						item.Selected = true;
					}
				}
				// Falls back to the first row when the remembered id is absent; otherwise scrolls
				// the remembered row to the top.
				if (abonentsListView.Items.Count > 0) {
					if (abonentsListView.SelectedIndices.Count == 0) {
						abonentsListView.Items[0].Selected = true;
					} else {
						abonentsListView.TopItem = abonentsListView.SelectedItems[0];
					}
				}
			} catch (Exception ex) {
				CourierGUI.Instance.showErrorMessage("Ошибка заполнения списка абонентов!", ex);
			}
			abonentsListView.EndUpdate();
			// Reattached only after the fill, so the list is sorted once by the current column.
			abonentsListView.ListViewItemSorter = dlc;
			abonentsListView.Sort();

			refreshButtons(abonentsListView);
		}

		/// <summary>
		/// Список всех абонентов
		/// </summary>
		/// <param name="filter">Условие отбора абонентов, либо пустая строка, если нужны все.</param>
		/// <param name="excludeDeleted">Исключить удаленных абонентов.</param>
		protected List<CourierAbonent> getAllAbonents(string filter, bool excludeDeleted)
		{
			CourierAbonent abn = new CourierAbonent(Engine.getDBConnection());
			List<CourierAbonent> abns = new List<CourierAbonent>();

			if (filter.Length > 0) {
				if (excludeDeleted) { 
					filter = " AND " + filter; 
				}
			}
			using (DbDataReader reader = abn.getAll((
				excludeDeleted ? "ABN_DELETED=0" : "") + filter, "ABN_NAME")) {
				while (reader.Read()) {
					// Each row gets its own record object on a connection from Engine.
					CourierAbonent a = new CourierAbonent(Engine.getDBConnection());
					a.read(reader);
					abns.Add(a);
				}
			}
			return abns;
		}

		/// <summary>
		/// Returns the Tag of the first selected row, or null when nothing is selected.
		/// </summary>
		protected CourierAbonent getSelectedAbonent()
		{
			foreach (ListViewItem item in abonentsListView.Items) {
				if (item.Selected) {
					return item.Tag as CourierAbonent;
				}
			}
			return null;
		}

		private void createAbonentButton_Click(object sender, EventArgs e)
		{
			// Null lets the creation dialog offer every type; otherwise it is limited to the
			// related types.
			using (CreateAbonentForm f = new CreateAbonentForm(AllTypesBtn.Checked ? null : contragentTypes)) {
				// Preselects the type of the open tab; the "Все" tab has no Tag, so it preselects
				// nothing.
				if (AbnTypeTabs.SelectedTab != null && AbnTypeTabs.SelectedTab.Tag != null) {
					string type = AbnTypeTabs.SelectedTab.Tag.ToString();
					f.setSelectedAbnType(type);
				}
				f.Engine = Engine;
				if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					// Remembered so the reload below selects the new abonent.
					lastSelectedAbnId = f.createdAbonent.Id;
					ICourierAbnBaseForm abnFormPlugin = Engine.PluginsManager.getAbonentEditFormPlugin(f.createdAbonent);
					abnFormPlugin.init(Engine);
					abnFormPlugin.edit(f.createdAbonent);
				}
			}
			// Runs whether the dialog was accepted or cancelled.
			loadItems();
		}

		/// <summary>
		/// Uses the selection without a null check; the button is kept disabled while nothing is
		/// selected.
		/// </summary>
		private void editAbonentButton_Click(object sender, EventArgs e)
		{
			CourierAbonent abn = getSelectedAbonent();
			lastSelectedAbnId = abn.Id;
			editAbonent(abn);
		}

		protected void editAbonent(CourierAbonent abonent)
		{
			if (abonent != null) {
				ICourierAbnBaseForm abnFormPlugin = Engine.PluginsManager.getAbonentEditFormPlugin(abonent);
				abnFormPlugin.init(Engine);
				abnFormPlugin.edit(abonent);
				// Only for the local organization, after editing, the engine checks the sign
				// rights its record requires.
				if (abonent.Id == Engine.LocalOrganization.Id) {
					Engine.warnAboutUserCertRights(CourierAbonent.getRequiredSignRights(abonent));
				}
				loadItems();
			}
		}

		private void deleteAbonentButton_Click(object sender, EventArgs e)
		{
			if (!CourierEngine.Instance.getGUI().showWarningDlg("Удалить выбранную запись?")) { 
				return;
			}
			CourierAbonent abn = getSelectedAbonent();
			if (abn != null) {
				// Marks the record deleted; the reload hides it or paints it red, depending on the
				// "inactive" toggle.
				abn.setDeletedRecursive(true);
				loadItems();
			}
		}

		private void undeleteAbonentButton_Click(object sender, EventArgs e)
		{
			if (!CourierEngine.Instance.getGUI().showWarningDlg("Восстановить выбранную запись?")) {
				return;
			}
			CourierAbonent abn = getSelectedAbonent();
			if (abn != null) {
				abn.setDeletedRecursive(false);
				loadItems();
			}
		}

		private void abonentsListView_DoubleClick(object sender, EventArgs e)
		{
			CourierAbonent abn = getSelectedAbonent();
			if (abn == null) { return; }
			lastSelectedAbnId = abn.Id;
			editAbonent(abn);
		}

		private void abonentsListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			deleteAbonentButton.Enabled = e.IsSelected;
			editAbonentButton.Enabled = e.IsSelected;
		}

		private void AbnTypeTabs_SelectedIndexChanged(object sender, EventArgs e)
		{
			loadItems();
		}

		private void abonentsListView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			dlc.SortColumnIndex = e.Column;
			abonentsListView.Sort();
		}

		private void exclDeletedBtn_CheckedChanged(object sender, EventArgs e)
		{
			loadItems();
		}

		private void exclDeletedBtn_Click(object sender, EventArgs e)
		{
			// Flips the state by hand; the designer does not set the button to check itself on
			// click.
			exclDeletedBtn.Checked = !(sender as ToolStripButton).Checked;
			loadItems();
		}

		private void abonentsListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			refreshButtons(sender);
		}

		/// <summary>
		/// Also called from loadItems with the list itself, so sender is always the list view here.
		/// </summary>
		private void refreshButtons(object sender)
		{
			RennefenListView lv = sender as RennefenListView;
			cloneBtn.Enabled = false;
			deleteAbonentButton.Enabled = false;
			undeleteAbonentButton.Enabled = false;
			if (lv.SelectedItems == null || lv.SelectedItems.Count == 0) { 
				return; 
			}
			if (IsAdmin){
				// Only administrators may delete or restore; the choice depends on whether the row
				// carries deletedColor.
				if (lv.SelectedItems[0].ForeColor == deletedColor) {
					deleteAbonentButton.Enabled = false;
					undeleteAbonentButton.Enabled = true;
				} else {
					deleteAbonentButton.Enabled = true;
					undeleteAbonentButton.Enabled = false;
				}
			}
			CourierAbonent abn = (lv.SelectedItems[0].Tag as CourierAbonent);
			// Cloning is offered only to administrators, for a single selected row whose type is
			// "НП" or "ПредстЛицо".
			cloneBtn.Enabled = (lv.SelectedItems.Count == 1) && IsAdmin && 
				(abn.type == "НП" || abn.type == "ПредстЛицо");
		}

		private void cloneBtn_Click(object sender, EventArgs e)
		{
			if (abonentsListView.SelectedItems.Count == 0) { 
				return; 
			}
			// The type is checked again here because the button state can lag behind the
			// selection.
			CourierAbonent orgToClone = (abonentsListView.SelectedItems[0].Tag as CourierAbonent);
			if (orgToClone.type != "НП" && orgToClone.type != "ПредстЛицо") {
				return;
			}
			if (!Engine.getGUI().showWarningDlg("Клонирование Представляемого Лица нужно лишь в случаях филиалов и обособленных подразделений, для ускорения заполнения данных, а также для использования доверенности при сдаче НБО обычным НП.\r\nВы уверены, что хотите создать еще одного абонента - Представляемое Лицо?")) { 
				return; 
			}
			bool copyOrgProps = Engine.getGUI().showConfirmDlg("Клонировать доп. сведения организации и данные доверенности?\r\n(Используйте это, если сведения максимально близки, например, доверенности имеют одинаковый срок действия, удостоверителей, и т.д.)");
			// Reloads the record from the database by id, so the changes below do not touch the
			// object held by the list row.
			CourierAbonent trustedPerson = AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", orgToClone.Id);
			trustedPerson.type = "ПредстЛицо";
			trustedPerson.subjectIdentifier = "";
			trustedPerson.email = "";
			if (!copyOrgProps) {
				// Without the second confirmation the extended organization data is dropped from
				// the clone.
				trustedPerson.extendedInfo = "";
			}
			// A result above zero is taken as success; editAbonent then opens the clone and
			// reloads the list.
			if (trustedPerson.insert() > 0) {
				Engine.getGUI().showMessage("Клон Доверенного Лица успешно создан!");
				editAbonent(trustedPerson);
			} else {
				Engine.getGUI().showErrorMessage("Не удалось клонировать доверенное лицо!");
			}
		}

		private void AllTypesBtn_Click(object sender, EventArgs e)
		{
			// Tabs are rebuilt before items, because the set of type tabs depends on this toggle.
			AllTypesBtn.Checked = !(sender as ToolStripButton).Checked;
			loadTabs();
			loadItems();
		}

		private void SearchFwdLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Starts after the selected row; with no selection the search starts at row 0.
			int idx = 0;
			if (abonentsListView.SelectedIndices.Count > 0) {
				idx = abonentsListView.SelectedIndices[0] + 1;
			}
			SearchAbonent(idx, 1);
		}

		/// <summary>
		/// Walks from i1 by step with no wrap-around; e.g. 10 rows with row 9 selected give a
		/// forward start of 10, so the loop never runs and "not found" is shown.
		/// </summary>
		private void SearchAbonent(int i1, int step)
		{
			string search = SearchTextBox.Text.ToUpper();
			int cnt = abonentsListView.Items.Count;
			for (int j = i1; j >= 0 && j < cnt; j += step) {
				ListViewItem lvi = abonentsListView.Items[j];
				string str = lvi.Text;
				// SubItems includes the first column, so the row text appears twice in the
				// searched string; the match ignores case through ToUpper.
				foreach (object subitem in lvi.SubItems) {
					str += "\t" + subitem;
				}
				if (str.ToUpper().Contains(search)) {
					lvi.Selected = true;
					lvi.Focused = true;
					lvi.EnsureVisible();
					return;
				}
			}
			GenericArmGUI.getInstance().showMessage("Искомый фрагмент не найден!");
		}

		private void SearchBackLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			int idx = 0;
			if (abonentsListView.SelectedIndices.Count > 0) {
				// From row 0 this gives -1, which ends the search at once; with no selection only
				// row 0 is checked.
				idx = abonentsListView.SelectedIndices[0] - 1;
			}
			SearchAbonent(idx, -1);
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton createAbonentButton;
		private System.Windows.Forms.ToolStripButton editAbonentButton;
		private System.Windows.Forms.ToolStripButton deleteAbonentButton;
		/// <summary>
		/// refreshButtons casts the sender to this type, so the list must stay a RennefenListView.
		/// </summary>
		private Courier.NET.VisualComponents.RennefenListView abonentsListView;
		private System.Windows.Forms.ColumnHeader abnName;
		private System.Windows.Forms.ColumnHeader abnCode;
		private System.Windows.Forms.ColumnHeader abnType;
		private System.Windows.Forms.TabControl AbnTypeTabs;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton exclDeletedBtn;
		private System.Windows.Forms.ToolStripButton undeleteAbonentButton;
		private System.Windows.Forms.ToolStripButton cloneBtn;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton AllTypesBtn;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.LinkLabel SearchFwdLabel;
		private System.Windows.Forms.LinkLabel SearchBackLabel;
		private System.Windows.Forms.TextBox SearchTextBox;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls in the designer's layout; the toolbar images set here are replaced
		/// by loadIcons, and the list's column order must match the value array and the column
		/// indexes used in loadItems.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AbonentsForm));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.createAbonentButton = new System.Windows.Forms.ToolStripButton();
			this.editAbonentButton = new System.Windows.Forms.ToolStripButton();
			this.deleteAbonentButton = new System.Windows.Forms.ToolStripButton();
			this.undeleteAbonentButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.cloneBtn = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.exclDeletedBtn = new System.Windows.Forms.ToolStripButton();
			this.AllTypesBtn = new System.Windows.Forms.ToolStripButton();
			this.abonentsListView = new Courier.NET.VisualComponents.RennefenListView();
			this.abnName = new System.Windows.Forms.ColumnHeader();
			this.abnCode = new System.Windows.Forms.ColumnHeader();
			this.abnType = new System.Windows.Forms.ColumnHeader();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.AbnTypeTabs = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.SearchFwdLabel = new System.Windows.Forms.LinkLabel();
			this.SearchBackLabel = new System.Windows.Forms.LinkLabel();
			this.SearchTextBox = new System.Windows.Forms.TextBox();
			this.toolStrip1.SuspendLayout();
			this.AbnTypeTabs.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.createAbonentButton,
				this.editAbonentButton,
				this.deleteAbonentButton,
				this.undeleteAbonentButton,
				this.toolStripSeparator1,
				this.cloneBtn,
				this.toolStripSeparator2,
				this.exclDeletedBtn,
				this.AllTypesBtn});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(705, 38);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// createAbonentButton
			// 
			this.createAbonentButton.Image = ((System.Drawing.Image)(resources.GetObject("createAbonentButton.Image")));
			this.createAbonentButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.createAbonentButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.createAbonentButton.Name = "createAbonentButton";
			this.createAbonentButton.Size = new System.Drawing.Size(54, 35);
			this.createAbonentButton.Text = "Создать";
			this.createAbonentButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.createAbonentButton.Click += new System.EventHandler(this.createAbonentButton_Click);
			// 
			// editAbonentButton
			// 
			this.editAbonentButton.Image = ((System.Drawing.Image)(resources.GetObject("editAbonentButton.Image")));
			this.editAbonentButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.editAbonentButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.editAbonentButton.Name = "editAbonentButton";
			this.editAbonentButton.Size = new System.Drawing.Size(91, 35);
			this.editAbonentButton.Text = "Редактировать";
			this.editAbonentButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.editAbonentButton.Click += new System.EventHandler(this.editAbonentButton_Click);
			// 
			// deleteAbonentButton
			// 
			this.deleteAbonentButton.Enabled = false;
			this.deleteAbonentButton.Image = ((System.Drawing.Image)(resources.GetObject("deleteAbonentButton.Image")));
			this.deleteAbonentButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.deleteAbonentButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.deleteAbonentButton.Name = "deleteAbonentButton";
			this.deleteAbonentButton.Size = new System.Drawing.Size(55, 35);
			this.deleteAbonentButton.Text = "Удалить";
			this.deleteAbonentButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.deleteAbonentButton.Click += new System.EventHandler(this.deleteAbonentButton_Click);
			// 
			// undeleteAbonentButton
			// 
			this.undeleteAbonentButton.Enabled = false;
			this.undeleteAbonentButton.Image = ((System.Drawing.Image)(resources.GetObject("undeleteAbonentButton.Image")));
			this.undeleteAbonentButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.undeleteAbonentButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.undeleteAbonentButton.Name = "undeleteAbonentButton";
			this.undeleteAbonentButton.Size = new System.Drawing.Size(86, 35);
			this.undeleteAbonentButton.Text = "Восстановить";
			this.undeleteAbonentButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.undeleteAbonentButton.Click += new System.EventHandler(this.undeleteAbonentButton_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 38);
			// 
			// cloneBtn
			// 
			this.cloneBtn.Enabled = false;
			this.cloneBtn.Image = ((System.Drawing.Image)(resources.GetObject("cloneBtn.Image")));
			this.cloneBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.cloneBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.cloneBtn.Name = "cloneBtn";
			this.cloneBtn.Size = new System.Drawing.Size(83, 35);
			this.cloneBtn.Text = "Клонировать";
			this.cloneBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cloneBtn.ToolTipText = "Клонировать как Представляемое Лицо";
			this.cloneBtn.Click += new System.EventHandler(this.cloneBtn_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 38);
			// 
			// exclDeletedBtn
			// 
			this.exclDeletedBtn.Image = ((System.Drawing.Image)(resources.GetObject("exclDeletedBtn.Image")));
			this.exclDeletedBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.exclDeletedBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.exclDeletedBtn.Name = "exclDeletedBtn";
			this.exclDeletedBtn.Size = new System.Drawing.Size(127, 35);
			this.exclDeletedBtn.Text = "Включая неактивных";
			this.exclDeletedBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.exclDeletedBtn.CheckedChanged += new System.EventHandler(this.exclDeletedBtn_CheckedChanged);
			this.exclDeletedBtn.Click += new System.EventHandler(this.exclDeletedBtn_Click);
			// 
			// AllTypesBtn
			// 
			this.AllTypesBtn.Image = ((System.Drawing.Image)(resources.GetObject("AllTypesBtn.Image")));
			this.AllTypesBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.AllTypesBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.AllTypesBtn.Name = "AllTypesBtn";
			this.AllTypesBtn.Size = new System.Drawing.Size(121, 35);
			this.AllTypesBtn.Text = "Включая другие д/о";
			this.AllTypesBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.AllTypesBtn.ToolTipText = "Вывести абонентов тех типов, которые непосредственно не относятся к текущей учетной записи - например, Росстат для НП";
			this.AllTypesBtn.Click += new System.EventHandler(this.AllTypesBtn_Click);
			// 
			// abonentsListView
			// 
			this.abonentsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.abnName,
				this.abnCode,
				this.abnType,
				this.columnHeader1,
				this.columnHeader2});
			this.abonentsListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.abonentsListView.EvenBackColor = System.Drawing.Color.Gainsboro;
			this.abonentsListView.FullRowSelect = true;
			this.abonentsListView.Location = new System.Drawing.Point(0, 114);
			this.abonentsListView.MultiSelect = false;
			this.abonentsListView.Name = "abonentsListView";
			this.abonentsListView.OddBackColor = System.Drawing.Color.White;
			this.abonentsListView.OwnerDraw = true;
			this.abonentsListView.SelectedItemColor1 = System.Drawing.Color.Gold;
			this.abonentsListView.SelectedItemColor2 = System.Drawing.Color.Yellow;
			this.abonentsListView.Size = new System.Drawing.Size(705, 392);
			this.abonentsListView.TabIndex = 1;
			this.abonentsListView.UseCompatibleStateImageBehavior = false;
			this.abonentsListView.View = System.Windows.Forms.View.Details;
			this.abonentsListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.abonentsListView_ColumnClick);
			this.abonentsListView.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.abonentsListView_ItemSelectionChanged);
			this.abonentsListView.SelectedIndexChanged += new System.EventHandler(this.abonentsListView_SelectedIndexChanged);
			this.abonentsListView.DoubleClick += new System.EventHandler(this.abonentsListView_DoubleClick);
			// 
			// abnName
			// 
			this.abnName.Text = "Название";
			this.abnName.Width = 200;
			// 
			// abnCode
			// 
			this.abnCode.Text = "ИНН/Код НО";
			this.abnCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.abnCode.Width = 100;
			// 
			// abnType
			// 
			this.abnType.Text = "Тип";
			this.abnType.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.abnType.Width = 100;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Email";
			this.columnHeader1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader1.Width = 100;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Идентификатор субъекта";
			this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader2.Width = 150;
			// 
			// AbnTypeTabs
			// 
			this.AbnTypeTabs.Controls.Add(this.tabPage1);
			this.AbnTypeTabs.Dock = System.Windows.Forms.DockStyle.Top;
			this.AbnTypeTabs.Location = new System.Drawing.Point(0, 0);
			this.AbnTypeTabs.Name = "AbnTypeTabs";
			this.AbnTypeTabs.SelectedIndex = 0;
			this.AbnTypeTabs.Size = new System.Drawing.Size(705, 27);
			this.AbnTypeTabs.TabIndex = 3;
			this.AbnTypeTabs.SelectedIndexChanged += new System.EventHandler(this.AbnTypeTabs_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(697, 1);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Все";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.AbnTypeTabs);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 87);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(705, 27);
			this.panel1.TabIndex = 4;
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label1.ForeColor = System.Drawing.Color.Maroon;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(705, 22);
			this.label1.TabIndex = 5;
			this.label1.Text = "Если Вы хотите просмотреть, создать или отредактировать абонента, не относящегося к текущему документообороту, нажмите кнопку \"Включая другие д/о\"";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.label1);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(0, 506);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(705, 22);
			this.panel2.TabIndex = 6;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.SearchFwdLabel);
			this.groupBox1.Controls.Add(this.SearchBackLabel);
			this.groupBox1.Controls.Add(this.SearchTextBox);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox1.Location = new System.Drawing.Point(0, 38);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(705, 49);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Быстрый поиск";
			// 
			// SearchFwdLabel
			// 
			this.SearchFwdLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.SearchFwdLabel.AutoSize = true;
			this.SearchFwdLabel.Location = new System.Drawing.Point(674, 21);
			this.SearchFwdLabel.Name = "SearchFwdLabel";
			this.SearchFwdLabel.Size = new System.Drawing.Size(19, 13);
			this.SearchFwdLabel.TabIndex = 2;
			this.SearchFwdLabel.TabStop = true;
			this.SearchFwdLabel.Text = ">>";
			this.SearchFwdLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.SearchFwdLabel_LinkClicked);
			// 
			// SearchBackLabel
			// 
			this.SearchBackLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.SearchBackLabel.AutoSize = true;
			this.SearchBackLabel.Location = new System.Drawing.Point(649, 21);
			this.SearchBackLabel.Name = "SearchBackLabel";
			this.SearchBackLabel.Size = new System.Drawing.Size(19, 13);
			this.SearchBackLabel.TabIndex = 1;
			this.SearchBackLabel.TabStop = true;
			this.SearchBackLabel.Text = "<<";
			this.SearchBackLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.SearchBackLabel_LinkClicked);
			// 
			// SearchTextBox
			// 
			this.SearchTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.SearchTextBox.Location = new System.Drawing.Point(9, 18);
			this.SearchTextBox.Name = "SearchTextBox";
			this.SearchTextBox.Size = new System.Drawing.Size(634, 20);
			this.SearchTextBox.TabIndex = 0;
			// 
			// AbonentsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ClientSize = new System.Drawing.Size(705, 528);
			this.Controls.Add(this.abonentsListView);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.toolStrip1);
			this.Name = "AbonentsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Список абонентов";
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.AbnTypeTabs.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
