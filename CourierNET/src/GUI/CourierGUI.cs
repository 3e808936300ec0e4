/*
 * Drives the main window on top of the GenericArmGUI base: the constructor creates the engine,
 * joins toolbar and menu controls to actions, fills the folder and abonent trees and restores the
 * saved layout. selectFolder either rebuilds the document list through refreshDocList, which wraps
 * the folder SQL with filter-plugin and abonent conditions, or shows a page, action output or URL
 * in the embedded browser. Document selection goes through OnDocSelected to previewDocument, which
 * picks a plugin preview path. The abortCurrentListFilling and lastIELinkLocal flags carry state
 * between these calls. OnAppClosing and form1_FormClosing save settings, and OnAppClosing can also
 * back up the local database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.VisualComponents;
using System.Resources;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Courier.NET.Properties;
using MelveLin.GUI;
using System.Drawing;
using MelveLin.engine;
using Courier.NET.updates;
using System.Runtime.InteropServices;
using Courier.NET.engine;
using System.Data.Common;
using System.Text;

namespace Courier.NET.GUI
{
	public class CourierGUI : GenericArmGUI
	{
		/// <summary>
		/// Main form whose controls this class reads and changes; set once in the constructor and
		/// used by the event handlers attached there.
		/// </summary>
		private CourierNETMainForm form1;
        /// <summary>
        /// Created in the constructor after init(form1) and before any GUI setting is read, since
        /// the simple mode flag, sorting mode and navigation delay all come from it.
        /// </summary>
        public CourierEngine engine;
        public Courier.NET.GUI.AbonentTreeView LocalOrgTreeView;
        public Courier.NET.GUI.AbonentTreeView RemoteOrgTreeView;
        protected XmlNode colorSettings;


        /// <summary>
        /// When false, updatePanelsCollapsedState keeps the preview headers panel hidden when
        /// switching back to a document folder.
        /// </summary>
        public bool showPreviewHeadersPanel = true;
        /// <summary>
        /// Fast preview is used only while lastIELinkLocal is true and not under Mono; the plugin's
        /// HTML string then replaces the browser body instead of a preview file being written and
        /// opened.
        /// </summary>
        public bool fastPreview = true; // быстрый предпросмотр загружаемых документов

        /// <summary>
        /// Together with isShuttingDown, this makes selectFolder return at once; it also skips the
        /// exit warning dialog and the calendar backup prompt.
        /// </summary>
        public static bool isRestartingForUpdateApp = false;
        /// <summary>
        /// Set at the start of OnAppClosing and cleared again only if the user declines to exit
        /// over pending folder warnings.
        /// </summary>
        public static bool isShuttingDown = false;

        /// <summary>
        /// Highest DOC_HISTORY id written by other users of the local organization seen so far; it
        /// starts at 0, so the first query that finds any such row triggers a hot-counter refresh.
        /// </summary>
        private int prevHistoryId;

        // закладка, где находится список филиалов
        protected TabPage localOrgTab;

        /// <summary>
        /// Feature index and flag passed to CoInternetSetFeatureEnabled in the constructor to turn
        /// off navigation sounds of the embedded browser for this process only.
        /// </summary>
        private const int FEATURE_DISABLE_NAVIGATION_SOUNDS = 21;
        private const int SET_FEATURE_ON_PROCESS = 0x00000002;

        /// <summary>
        /// Native entry point; the constructor calls it inside try/catch, so a missing library or
        /// entry point only skips the sound setting.
        /// </summary>
        [DllImport(@"urlmon.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.Error)]
        static extern int CoInternetSetFeatureEnabled(
        int FeatureEntry,
        [MarshalAs(UnmanagedType.U4)] int dwFlags,
        bool fEnable);

        /// <summary>
        /// Окно истории изменений выбранной организации
        /// </summary>
        protected MultiUserHistoryForm multiUserHistoryForm = null;

        /// <summary>
        /// Assigned as the very first step of the constructor, so code reached during construction
        /// can already find this instance.
        /// </summary>
        public static CourierGUI Instance { get; set; }

		/// <summary>
        /// Инициализирует главное окно: движок, панели инструментов, дерево папок, деревья абонентов и сохраненное состояние интерфейса.
		/// </summary>
		public CourierGUI(CourierNETMainForm form1)
		{
			// Only ThreadAbortException is caught here; any other exception thrown during startup
			// propagates to the code that created the GUI.
			try
			{
                Instance = this;
				this.form1 = form1;
                // The form stays hidden while it is populated and is shown only after the saved
                // form state has been applied.
                form1.Visible = false;
				MainToolBar = form1.MainToolBar;
				MainMenu = form1.MainMenu;
				init(form1);
				// Bold and underlined variants of the document list font are cached once here for
				// row highlighting, such as underlined history entries.
				BoldListViewFont = new Font(form1.DocList.Font, FontStyle.Bold);
                UnderlinedListViewFont = new Font(form1.DocList.Font, FontStyle.Underline);

                engine = new CourierEngine(this);

				form1.setSimpleMode(engine.IsSimpleMode, false);

                // Any SortingMode value other than Client (case ignored) turns client sorting off,
                // and refreshDocList then appends ORDER BY currentOrderBy to the query.
                clientSortingMode = engine.getSetting("GUI", "SortingMode", "Client").Equals("Client", StringComparison.OrdinalIgnoreCase);
                navigationDelay = engine.getIntSetting("GUI", "NavigationDelay", 0);

                updateMainFormCaption();

                ActionList = GenericArmEngine.ActionList;

                loadDocTypeIcons("./config/DocIcons.xml");
                
				updateSplashState("Привязка интерфейса к действиям...", 0.85);
                // подключаем стандартные кнопки интерфейса к событиям engine- а
				GUIControls = new CourierGUIControls(engine);
				// Under Mono the toolbar height is forced to 60 with AutoSize briefly off, and
				// AutoSize is then switched back on.
				if (GenericArmEngine.isMono)
				{
					form1.MainToolBar.AutoSize = false;
					form1.MainToolBar.Height = 60;
					form1.MainToolBar.AutoSize = true;
				}
				GUIControls.MainToolBar = form1.MainToolBar;
                ((GUIControls as CourierGUIControls)).previewToolbar = form1.previewHeadersPanel;
                // The reference submenu is built before joinGUIControlsToActions, so the category
                // items already exist when the controls are joined to actions.
                fillReferenceSubmenu();
                GUIControls.joinGUIControlsToActions(form1, form1.actionDispatcher, form1.MainToolBar, form1.MainMenu);

                MainFoldersTree = new FoldersTreeView(form1.MainTreeView, engine, this);
                // Hot counters count only documents where the local organization is sender or
                // recipient; its id is concatenated directly into the SQL text.
                MainFoldersTree.hotCounterCurrAbnFilter = "(DOC_SENDER_ABN_ID=" + engine.LocalOrganization.Id + " OR DOC_RECIPIENT_ABN_ID=" + engine.LocalOrganization.Id + ")";
                // BeginUpdate here is matched by EndUpdate only after the hot counters are
                // refreshed, so the tree is repainted once with the final counts.
                form1.MainTreeView.BeginUpdate();
                loadFoldersTree();
                GUIControls.fillUtilityMenuItems(engine.Settings.GetElementsByTagName("Util"), engine.LocalOrganization.type, form1.RunUtilsBtn);
                // инициализируем дерево местных абонентов
				LocalOrgTreeView = new Courier.NET.GUI.AbonentTreeView(form1.LocalOrgTree);
				LocalOrgTreeView.fillTree(engine.getLocalAbonents());
				// The local organization's own node is selected by id right after the tree is
				// filled.
				LocalOrgTreeView.selectAbonent(engine.LocalOrganization.Id);
                // инициализируем дерево удаленных абонентов
				RemoteOrgTreeView = new Courier.NET.GUI.AbonentTreeView(form1.RemoteOrgTree);
				RemoteOrgTreeView.fillTree(engine.getRemoteAbonents());
                // убираем закладку с деревом местных организаций, она понадобится позже
				localOrgTab = form1.TreeTabControl.TabPages[1];
				form1.TreeTabControl.TabPages.RemoveAt(1);
                
				updateSplashState("Отображение активной папки...", 0.9);
                // обьявленные папки отображаются сразу
				relatedFolder = GenericArmEngine.Folders.getFolder("RELATED");
				relatedListView = (CourierDocListView)GenericArmEngine.ListViews.getListView(relatedFolder.listViewType);
				updateListViewColumns(relatedListView.Columns, form1.RelatedDocList);
				form1.attachmentsMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.attachmentsMenu_ItemClicked);
				form1.attachmentsList.DoubleClick += new System.EventHandler(this.attachmentsList_DoubleClick);
				form1.attachmentsMenu.Opened += new System.EventHandler(this.attachmentsMenu_Opened);
                form1.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.form1_FormClosing);
				// A single hidden progress window is created at startup.
				progressForm = new Courier.NET.ProgressForm();
				progressForm.Visible = false;
                lastSelectedDocId = 0;
                
				updateSplashState("Обновление состояния папок...", 0.95);
                // Обновление горячих счетчиков папок
				MainFoldersTree.refreshHotCount();

				form1.MainTreeView.EndUpdate();
                // Owner-drawn node text is switched on only after EndUpdate, once all nodes and
                // counters are in place.
                form1.MainTreeView.DrawMode = TreeViewDrawMode.OwnerDrawText;

				updateStatusBarFolderLabel();

                updateSplashState("Приложение загружено", 1);

                // затуманиваем сплэшскрин
                splash.startFadingDown();

                // Saved window state is applied to the form and both split containers before the
                // form is made visible.
                GenericArmGUI.setFormState(Courier.NET.Properties.Settings.Default.FormState, form1, form1.splitContainer1, form1.splitContainer2);

                form1.Visible = true;
                form1.MainToolBar.Visible = true;

                // Disable the clicking sound for IE
                try
                {
                    // The return value is not checked; any exception from the native call is
                    // swallowed so startup continues.
                    int val = CoInternetSetFeatureEnabled(FEATURE_DISABLE_NAVIGATION_SOUNDS, SET_FEATURE_ON_PROCESS, true);
                }
                catch (Exception) { }

                // List view column states are loaded after the form is visible; loadListViewsState
                // erases the stored value if it cannot be loaded.
                this.loadListViewsState();
                
                GenericArmGUI.setListViewState(form1.RelatedDocList, Courier.NET.Properties.Settings.Default.RelatedDocListState);
                GenericArmGUI.setListViewState(form1.HistoryList, Courier.NET.Properties.Settings.Default.HistoryListState);

                // Split positions are stored as fractions of width and height, so they are applied
                // here, after the form has its final size.
                this.loadSplitContainersState();
                ExtChooseFileDlg.loadState();

				// Dropping the splash reference marks the end of startup; fading was started
				// above.
				splash = null;

                form1.DocList.KeyUp += new KeyEventHandler(DocList_KeyUp);
                form1.MainTabControl.SelectedIndexChanged += new EventHandler(MainTabControl_SelectedIndexChanged);
                try
                {
                    // A missing setting gives 100; a non-numeric ToolTipDelay is ignored and the
                    // tooltip delay keeps its previous value.
                    VisualComponents.VisualComponentUtils.ToolTipShowDelay = (Int32.Parse(engine.getSetting("GUI", "ToolTipDelay", "100")));
                }
                catch { }

                // TWEAK_GUI runs last, after all controls, trees and saved states exist.
                engine.performAction("TWEAK_GUI");
            }
			catch (System.Threading.ThreadAbortException)
			{
			}
		}

        public void fillReferenceSubmenu ()
        {
            // Rebuilds the REFERENCE split button menu from the reference categories. Old items
            // are first removed from the REFERENCE action's control list, so the action no longer
            // updates items that are about to be cleared.
            ToolStripSplitButton refBtnItem = GUIControls.findSplitBtnInToolBar("REFERENCE");
            foreach (object obj in refBtnItem.DropDownItems)
            {
                GenericArmGUI.ActionList.getAction("REFERENCE").Controls.Remove(obj as ToolStripItem);
            }
            refBtnItem.DropDownItems.Clear();
            // Hidden categories are skipped; the category whose Name equals DefaultRefCategory is
            // flagged as the default sub-action.
            List<CourierReferenceCategory> refCats = this.engine.ReferenceCategories.Categories.Where(p => !p.IsHidden).ToList();
            foreach (CourierReferenceCategory cat in refCats)
            {
                ToolStripItem item = GUIControls.addSubActionInToolBar("REFERENCE", cat.Name, cat.Title, cat.Name.Equals(this.engine.ReferenceCategories.DefaultRefCategory));
                // addSubActionInToolBar may return null, in which case nothing is joined for that
                // category.
                if (item != null)
                {
                    GUIControls.joinToolStripMenuItem(item as ToolStripDropDownItem);
                }
            }
        }

        public override GenericArmEngine getEngine()
        {
            // Returns the static CourierEngine.Instance, not the engine field set in the
            // constructor.
            return CourierEngine.Instance;
        }

        public void refreshCryptoProItemTooltip ()
        {
        }

		public void loadUserColors()
		{
			// Only the first Color element in the settings is used; with none, the current colors
			// stay as they are.
			XmlNodeList colorList = engine.Settings.GetElementsByTagName("Color");
			if (colorList.Count == 0) return;
			loadUserColors(colorList[0]);
		}

        public NotifyIcon getTrayIcon ()
        {
            return form1.trayIcon;
        }

        public void startTryIconFlashing (int seconds)
        {
            // The counter is reset and its limit is two ticks per second at a 500 ms interval:
            // seconds = 5 gives flashCntMax = 10.
            form1.flashCounter = 0;
            form1.flashCntMax = seconds * 2;
            form1.trayIcon.Visible = true;
            form1.flashTimer.Interval = 500;
            form1.flashTimer.Enabled = true;
        }

        
        /// <summary>
        /// загружает в GUI список папок
        /// </summary>
        public void loadFoldersTree()
        {
            CourierNETMainForm mainForm = (CourierNETMainForm)(GenericArmGUI.mainForm);
            string abnType = this.engine.LocalOrganization.type;
            // An organization-type file FoldersTree_<type>.xml is preferred; if it does not exist,
            // the common FoldersTree.xml is used.
            string ftSettingsFile = "./config/FoldersTree_" + abnType + ".xml";
            if (!File.Exists(ftSettingsFile)) ftSettingsFile = "./config/FoldersTree.xml";


            // Simple mode uses font size 10, 24-pixel icons and 32-pixel rows; normal mode uses
            // size 9, small icons and 16-pixel rows.
            MainFoldersTree.setTreeFontSize(this.engine.IsSimpleMode ? 10 : 9);
            MainFoldersTree.FoldersTree.ImageList = this.engine.IsSimpleMode ? getIconImageList24() : getSmallIconImageList();
            MainFoldersTree.FoldersTree.ItemHeight = this.engine.IsSimpleMode ? 32 : 16;
            MainFoldersTree.FoldersTree.Indent = 19;

            // Existing nodes are cleared first, so calling this again rebuilds the tree instead of
            // adding to it.
            mainForm.MainTreeView.Nodes.Clear();
            MainFoldersTree.loadFoldersTree(ftSettingsFile);
            // Online service URLs are filtered by the local organization type and fill the online
            // search box.
            MainFoldersTree.fillOnlineServiceElements(engine.Settings.SelectNodes("Settings/OnlineService/URL"), mainForm.OnlineSearchBox, engine.LocalOrganization.type);
            MainFoldersTree.setTreeFolderIcons();
        }

        void MainTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returning to the first tab re-runs the document selection handler so the preview
            // matches the current selection again.
            if (form1.MainTabControl.SelectedIndex == 0)
            {
                form1.DocList_ItemSelectionChanged(form1, null);
            }
        }

        void DocList_KeyUp(object sender, KeyEventArgs e)
        {
            // Only the Delete key acts, and only with a selected document: documents not yet in
            // state DELETED are deleted, already deleted ones are purged.
            IGenericArmDocument doc = getSelectedDocument();
            if (doc == null) return;
            if (e.KeyCode == Keys.Delete)
            {
                if (doc.state != "DELETED")
                {
                    engine.performAction("DELETE");
                }
                else
                {
                    engine.performAction("PURGE");
                }
            }
        }

        public void setLocalOrganization(CourierAbonent abn)
        {
            // Null selects the root node; otherwise only direct children of the root are searched,
            // matching the Tag by reference, and the selection stays unchanged if none matches.
            if (abn == null)
            {
                LocalOrgTreeView.Tree.SelectedNode = LocalOrgTreeView.Tree.Nodes[0];
            }
            else
            {
                foreach (TreeNode node in LocalOrgTreeView.Tree.Nodes[0].Nodes)
                {
                    if (node.Tag == abn)
                    {
                        LocalOrgTreeView.Tree.SelectedNode = node;
                        break;
                    }
                }
            }
        }

		protected override void loadUserColors (XmlNode settings)
		{
            // Base colors are loaded first; the not-required field background falls back to
            // AntiqueWhite. Any exception, including one from the base call, is swallowed so color
            // settings never stop the caller.
            try
            {
			    base.loadUserColors(settings);
                CourierTextBox.NOT_REQUIRED_BGCOLOR = getColorFromString(XmlUtil.getAttrValue(settings, "NotRequiredFieldBGColor"), Color.AntiqueWhite);
            }
            catch(Exception){}
		}

        public void updateMainFormCaption()
        {
            // Caption shape: <type name> [<code> <name>] - <product> версия: <version>, plus a
            // one-window note; the type's name from the ABN_TYPE reference replaces the raw type
            // code when it is non-empty.
            string oneWindowParam = CourierEngine.isOneWindowMode() ? " (Режим одного окна)" : "";
            CourierAbonent localOrg = this.engine.LocalOrganization;
            string abnType = localOrg.type;
            string friendlyAbnType = this.engine.Reference.getColValueByCode("ABN_TYPE", localOrg.type, "Наименование");
            if (!string.IsNullOrEmpty(friendlyAbnType))
                abnType = friendlyAbnType;
            this.setMainFormCaption(abnType + " [" + this.engine.LocalOrganization.code + " " + this.engine.LocalOrganization.Name + "] - " + GenericArmEngine.ProductName + " версия: " + GenericArmEngine.ProductVersion + oneWindowParam);
        }

        
        /// <summary>
        /// Загружает положения границ разделителей между контроллами на форме
        /// </summary>
        private void loadSplitContainersState()
        {
            try
            {
                // Format is two fractions separated by ';'. Example: a stored 0.25 on a container
                // 1200 pixels wide gives SplitterDistance 300. Any parse or range error leaves the
                // splitters where they are.
                if (!string.IsNullOrEmpty(Courier.NET.Properties.Settings.Default.SplitContainersState))
                {
                    var distances = Courier.NET.Properties.Settings.Default.SplitContainersState.Split(';');
                    form1.splitContainer1.SplitterDistance = (int)(decimal.Parse(distances[0]) * form1.splitContainer1.Width);
                    form1.splitContainer2.SplitterDistance = (int)(decimal.Parse(distances[1]) * form1.splitContainer2.Height);
                }
            }
            catch { }
        }

        /// <summary>
        /// Получает положения границ разделителей между контроллами на форме
        /// </summary>
        private string saveSplitContainersState()
        {
            try
            {
                // Positions are stored relative to container size so they survive resizing: 300 of
                // 1200 becomes 0.25. A zero width or height makes the decimal division throw, and
                // the empty string returned then makes loadSplitContainersState skip restoring.
                decimal pos1 = Convert.ToDecimal(form1.splitContainer1.SplitterDistance) / form1.splitContainer1.Width;
                var res1 = pos1.ToString();
                var res2 = (Convert.ToDecimal(form1.splitContainer2.SplitterDistance) / form1.splitContainer2.Height).ToString();
                return (res1 + ";" + res2);
            }
            catch
            {
                return "";
            }
        }

		private void form1_FormClosing (object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
            try
            {
                // Background engine threads are stopped before anything is saved.
                if (engine != null)
                {
                    engine.killThreads();
                }

                ExtChooseFileDlg.saveState();

                // Layout is saved only when the window is not minimized, since the split fractions
                // and form state are derived from the current sizes.
                if (form1.WindowState != FormWindowState.Minimized)
                {
                    Courier.NET.Properties.Settings.Default.FormState = GenericArmGUI.saveFormState(form1, form1.splitContainer1, form1.splitContainer2);
                    try
                    {
                        // The current list view's column state is stored into it first, so
                        // ListViews.saveState serializes the latest widths along with the others.
                        if (currentListView != null) GenericArmGUI.saveListViewState(currentListView);
                    }
                    catch { }
                    Courier.NET.Properties.Settings.Default.ListViewsState = GenericArmEngine.ListViews.saveState(Courier.NET.Properties.Settings.Default.ListViewsState);
                    Courier.NET.Properties.Settings.Default.SplitContainersState = saveSplitContainersState();
                    // Any failure in this handler is swallowed so it never blocks closing;
                    // OnAppClosing saves settings as well.
                    Courier.NET.Properties.Settings.Default.Save();
                }
            }
            catch (Exception)
            {
            }
		}

        public void loadListViewsState()
        {
            try
            {
                // A stored state that fails to load is erased and saved at once, so the same value
                // is not tried again on the next start.
                GenericArmEngine.ListViews.loadState(Courier.NET.Properties.Settings.Default.ListViewsState);
            }
            catch
            {
                Courier.NET.Properties.Settings.Default.ListViewsState = "";
                Courier.NET.Properties.Settings.Default.Save();
            }
        }

        public void setToolbarsBackground(string filename) {
            // The image is reset to null before loading, so if images/<filename>_vm.png is missing
            // or unreadable, all the listed panels lose their background instead of keeping the
            // old one.
            GenericArmGUI.ToolbarGradientImage = null;
            try
            {
                GenericArmGUI.ToolbarGradientImage = new Bitmap("images" + Path.DirectorySeparatorChar + filename + "_vm.png");  
            }
            catch (Exception) {}

            form1.MainMenu.BackgroundImage =  GenericArmGUI.ToolbarGradientImage;
            form1.MainToolBar.BackgroundImage = GenericArmGUI.ToolbarGradientImage;
            form1.statusStrip1.BackgroundImage = GenericArmGUI.ToolbarGradientImage;
            form1.previewHeadersPanel.BackgroundImage = GenericArmGUI.ToolbarGradientImage;
            form1.OnlineToolBar.BackgroundImage = GenericArmGUI.ToolbarGradientImage;
            form1.CommentPanel.BackgroundImage = GenericArmGUI.ToolbarGradientImage;
            form1.simpleModePanel.BackgroundImage = GenericArmGUI.ToolbarGradientImage;
        }

        public void updateIconsInToolBar(int iconSize)
        {
            // The new size is stored globally and applied to the toolbar's image scaling; each
            // item whose Tag names a known action gets its icon again from the cache at that size,
            // other items keep theirs.
            GenericArmGUI.toolbarIconSize = iconSize;
            form1.MainToolBar.ImageScalingSize = new Size(iconSize, iconSize);
            GenericArmAction actionItem;
            foreach (ToolStripItem toolBarItem in form1.MainToolBar.Items)
            {
                if (toolBarItem.Tag != null)
                {
                    actionItem = GenericArmEngine.ActionList.getAction(toolBarItem.Tag.ToString());
                    if (actionItem != null)
                    {
                        toolBarItem.Image = (Image)(GenericArmGUI.iconsCache.getIcon(actionItem.IconName, GenericArmGUI.toolbarIconSize));
                    }
                }
            }

        }

        public bool isFullOfficePreviewEnabled()
        {
            return (form1.FullPreviewItem.Checked);
        }


        public void updateStatusBarFolderLabel()
        {
            // Without the count, only the folder icon on the label is refreshed; its text stays as
            // it was.
            updateStatusBarFolderLabel(false);
        }
        public override void updateStatusBarFolderLabel(bool showDocCount)
        {

            // With no selected folder node the label is not touched at all.
            TreeNode node = form1.MainTreeView.SelectedNode;
            if (node == null) return;
            string folderDocCount = "";
            if (showDocCount)
            {
                int showedDocCount = form1.DocList.Items.Count;
                // Compact view shows only selected and total counts; the full view also prefixes
                // the folder name. When totalDocsCount exceeds the rows shown, filling was
                // interrupted and that is added: 250 total with 100 rows appends ', В списке:
                // 100'.
                if (form1.isCompactViewNeededW())
                {
                    folderDocCount = "Выбрано " + form1.DocList.SelectedItems.Count + " из " + totalDocsCount;
                    if (totalDocsCount > showedDocCount)
                    {
                        folderDocCount += ", В списке: " + showedDocCount + " (прервано пользователем)";
                    }
                    form1.folderLabel.Text = "     " + folderDocCount;
                }
                else
                {
                    folderDocCount = " Выбрано: " + form1.DocList.SelectedItems.Count + ", Всего: " + totalDocsCount;
                    if (totalDocsCount > showedDocCount)
                    {
                        folderDocCount += ", В списке: " + showedDocCount + " (заполнение прервано пользователем)";
                    }
                    string folderName = node.Text;
                    // A trailing counter in parentheses is cut off: 'Входящие (3)' becomes
                    // 'Входящие '. A name starting with '(' is kept whole because the index must
                    // be above 0.
                    if (folderName.IndexOf("(") > 0)
                    {
                        folderName = folderName.Substring(0, folderName.IndexOf("("));
                    }
                    form1.folderLabel.Text = "     " + folderName + folderDocCount;
                }
             }
            // The folder's tree icon is copied to the label background, or cleared when the node
            // has no icon.
            if (node.ImageIndex >= 0)
                form1.folderLabel.BackgroundImage = form1.MainTreeView.ImageList.Images[node.ImageIndex];
            else
                form1.folderLabel.BackgroundImage = null;
        }

        public void updateInactiveButtonsVisibility (bool hideInactive)
        {
            // The global flag is set before updateActionState recomputes which buttons are shown.
            GenericArmGUI.HideInactiveButtons = hideInactive;
            GUIControls.updateActionState();
        }

        private void attachmentsMenu_Opened (object sender, EventArgs e)
        {
            IGenericArmDocument doc = getSelectedDocument();
            if (doc != null)
            {
                // Attachments can't be deleted while the document is CRYPTED, SENT, SIGNED or
                // SIGNING; with no selected document the item keeps its previous state.
                form1.deleteItem.Enabled = doc.state != "CRYPTED" &&
                    doc.state != "SENT" &&
                    doc.state != "SIGNED" &&
                    doc.state != "SIGNING";
            }
        }

        public void onlineSearch(string text, string searchEngine)
        {
            // The engine's URL template has its [Windows-1251] placeholder replaced by the text,
            // and the whole URL is then escaped in that code page; an unknown engine key throws
            // from the dictionary lookup.
            string search = MainFoldersTree.WebSearchHelpers[searchEngine];
            search = search.Replace("[Windows-1251]", text);
            search = HTMLHelper.escapeURLString(search, "Windows-1251");
            form1.PreviewArea.Navigate(search);
        }

        private void attachmentsList_DoubleClick(object sender, EventArgs e)
        {
            // Double-click opens the selected attachment with an empty viewer parameter.
            CourierAttachment attachment = getSelectedAttachment();
            if (attachment != null)
            {
                openAttachment(attachment, "");
            }
        }
		
		private void attachmentsMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            CourierAttachment attachment = getSelectedAttachment();
            if (attachment != null)
            {
                // The clicked item's Tag picks the action. OPEN falls through the later checks,
                // none of which match it; OPEN TEXT passes TEXT to the viewer.
                if (e.ClickedItem.Tag.ToString() == "OPEN")
                {
					openAttachment(attachment, "");
				}
				if (e.ClickedItem.Tag.ToString() == "OPEN TEXT")
				{
					openAttachment(attachment, "TEXT");
					return;
				}
				if (e.ClickedItem.Tag.ToString() == "SAVE")
				{
                    // The menu is closed before the modal save dialog opens; nothing is written
                    // when the dialog returns null.
                    form1.attachmentsMenu.Close();
					string fileName = GenericArmGUI.showSaveFileDlg("", "", attachment.FileName);
					if (fileName != null)
					{
						File.WriteAllBytes(fileName, attachment.getFile());
					}
					return;
				}
                else if (e.ClickedItem.Tag.ToString() == "DELETE")
                {
                    // Deletion goes through the document's plugin, which is then told the
                    // attachment is gone; the list is refilled from the still selected document.
                    IGenericArmDocumentPlugin plugin = engine.PluginsManager.getDocPlugin(attachment.getDocument());
                    plugin.performAction("DELETE_ATTACHMENT", attachment.Id.ToString());
                    ((plugin as IDocumentPlugin)).afterDeleteAttachment(attachment);
                    fillAttachmentsList(getSelectedDocument() as CourierDocument);
                }
            }
        }

        public void openAttachment(CourierAttachment attachment, string parameter = "")
        {
            // Finds the plugin from the currently selected document; the next overload takes the
            // document as an argument instead.
            CourierDocument doc = getSelectedDocument() as CourierDocument;
            IGenericArmDocumentPlugin plugin = engine.PluginsManager.getDocPlugin(doc);
            plugin.performAction("VIEW_ATTACHMENT", parameter, attachment);
        }

        public void openAttachment(CourierDocument doc, CourierAttachment attachment, string parameter = "")
        {
            IGenericArmDocumentPlugin plugin = engine.PluginsManager.getDocPlugin(doc);
            plugin.performAction("VIEW_ATTACHMENT", parameter, attachment);
        }

        public CourierAttachment getSelectedAttachment()
        {
            if (form1.attachmentsList.SelectedItems.Count == 0) return null;
            return form1.attachmentsList.SelectedItems[0].Tag as CourierAttachment;

        }

        protected override ListView getCurrentActiveDocList()
        {
            // Tab 0 shows the folder's document list; any other tab index maps to the related
            // documents list.
            if (base.CurrentMainTabIndex == 0)
            {
                return form1.DocList;
            }
            else
            {
                return form1.RelatedDocList;
            }
        }

        public override void openUrl (string url)
        {

            // The page replaces the document view: headers panel hidden, list and attachments
            // panels collapsed, list and preview text emptied. The browser is reset only if the
            // list panel was visible before.
            form1.previewHeadersPanel.Hide();
            if (form1.OnlineToolBar.Enabled) form1.OnlineToolBar.Show();
            if (!form1.splitContainer2.Panel2Collapsed)
            {
                resetWebBrowser();
            }
            form1.splitContainer2.Panel1Collapsed = true;
            form1.splitPreviewAttContainer.Panel2Collapsed = true;
            form1.PreviewBox.Text = "";
            form1.DocList.Items.Clear();
            GUIControls.updateActionState();
            // Addresses starting with http or www are opened as given; anything else is taken as a
            // local file, made absolute under Mono, then mapped to its organization-type variant.
            if (url.StartsWith("http") || url.StartsWith("www"))
            {
                GenericArmGUI.navigate(form1.PreviewArea, url);
            }
            else
            {
                if (GenericArmEngine.isMono)
                {
                    url = Application.StartupPath + "/" + url;
                }
                url = engine.getAbnTypeRelatedFileName(url);
                GenericArmGUI.navigate(form1.PreviewArea, "file://" + url);
                // Waits for the local page in at most 10 steps of 100 ms, about one second, then
                // carries on whether or not isDocumentCompleted was set.
                int pos = 0;
                while (!form1.isDocumentCompleted && pos < 10)
                {
                    System.Threading.Thread.Sleep(100);
                    pos++;
                }
            }

            // If the folder tree does not have focus it is just repainted; if it does, focus moves
            // to the online toolbar.
            if (!GenericArmGUI.iArmMainForm.getMainTreeView().Focused)
            {
                GenericArmGUI.iArmMainForm.getMainTreeView().Refresh();
            }
            else
            {
                form1.OnlineToolBar.Focus();
            }
        }

        public void showPleaseWaitInBrowser ()
        {
            // DoEvents lets queued messages, including the navigation to the wait page, run before
            // returning to the caller.
            GenericArmGUI.navigate(form1.PreviewArea, engine.getAbnTypeRelatedFileName("file://" + Application.StartupPath + Path.DirectorySeparatorChar + "html" + Path.DirectorySeparatorChar + "wait_navigation.htm"));
            Application.DoEvents();
        }

        public override void OnDocSelected(IGenericArmDocument doc)
        {
            // lastSelectedDocId is updated only for selections on the first tab, so picks in the
            // related list don't overwrite it. A null doc still goes on to previewDocument.
            if (doc != null && form1.MainTabControl.SelectedIndex == 0) lastSelectedDocId = doc.Id;
            previewDocument(doc);
            this.updateStatusBarFolderLabel(true);
            GUIControls.updateActionState();
        }

        public override void previewDocument(IGenericArmDocument doc)
        {
            // Locks on this, as selectFolder does, so a preview and a folder switch don't run at
            // the same time.
            lock (this)
            {
                if (doc == null)
                {
                    // With no document, an empty selection shows empty.htm and a multi-selection
                    // builds a summary page from multiselect.htm, read in code page 1251.
                    var selectedDocs = base.getSelectedDocs();
                    if (selectedDocs.Count == 0)
                    {
                        form1.splitPreviewAttContainer.Panel2Collapsed = true;
                        GenericArmGUI.navigate(form1.PreviewArea, "file://" + Application.StartupPath + "/html/empty.htm");
                    }
                    else
                    {
                        form1.splitPreviewAttContainer.Panel2Collapsed = true;
                        string template = File.ReadAllText(Application.StartupPath + "/html/multiselect.htm", Encoding.GetEncoding(1251));
                        template = template.Replace("%docnum%", TextUtils.verboseDocNum(selectedDocs.Count));
                        StringBuilder sb = new StringBuilder();
                        int i = 0;
                        // The counter is checked after each entry is written, so up to 101
                        // documents are listed before the '...и так далее' line: 150 selected
                        // gives 101 entries plus the marker, and exactly 101 also gets the marker.
                        const int MAX_DOCS_PREVIEW = 100;
                        foreach (var selDoc in selectedDocs)
                        {
                            sb.AppendLine("<p class=\"boldlink12\">" + HTMLHelper.filterHTML(selDoc.filename) + "</p>");
                            sb.AppendLine("<p class=\"small\">" + HTMLHelper.filterHTML(selDoc.description) + "</p>");
                            i++;
                            if (i > MAX_DOCS_PREVIEW)
                            {
                                sb.AppendLine("<p class=\"boldlink12\">...и так далее</p>");
                                break;
                            }
                        }
                        template = template.Replace("%selected_files%", sb.ToString());
                        // The filled template is written to tmp/multi.htm in the same code page
                        // and the browser opens that file.
                        File.WriteAllText(Application.StartupPath + "/tmp/multi.htm", template, Encoding.GetEncoding(1251));
                        GenericArmGUI.navigate(form1.PreviewArea, "file://" + Application.StartupPath + "/tmp/multi.htm");
                    }
                    return;
                }

                // For a single document, attachments are filled before the preview path is chosen.
                fillAttachmentsList(doc);
                IEditDocPlugin docPlugin = engine.PluginsManager.getEditDocPlugin(doc);
                // Three paths: the plugin's native link when full office preview is checked; fast
                // in-place HTML when lastIELinkLocal says the browser holds a local page and not
                // under Mono; otherwise the plugin writes the preview file that is then opened.
                if (isFullOfficePreviewEnabled() && docPlugin.nativePreview(out string nativePreviewLink))
                {
                    lastIELinkLocal = false;
                    // html-просмотр документа Word/Excel
                    GenericArmGUI.navigate(form1.PreviewArea, nativePreviewLink);
                }
                else if (fastPreview && lastIELinkLocal && !GenericArmEngine.isMono)
                {
                    string s = docPlugin.previewDocumentToStr();
                    // An empty or null HTML string shows preview_error.htm instead of an empty
                    // body.
                    if (string.IsNullOrEmpty(s))
                    {
                        GenericArmGUI.navigate(form1.PreviewArea, "file://" + Application.StartupPath + "/html/preview_error.htm");
                    }
                    else
                    {
                        // Replacing Body.InnerHtml needs a document already loaded in the browser,
                        // which is what lastIELinkLocal tracks.
                        form1.PreviewArea.Document.Body.InnerHtml = s;
                    }
                }
                else
                {
                    // Full path of the shared preview file; the same file name is reused for every
                    // preview.
                    string previewFile = Path.GetFullPath(XsltDocTransformer.VIEW_FILE);
                    // The old preview file may still be locked by the browser: after a retry with
                    // a short pause, the browser is given a second more before the plugin
                    // overwrites the file.
                    try
                    {
                        File.Delete(previewFile);

                    }
                    catch
                    {
                        System.Threading.Thread.Sleep(200);
                        try
                        {
                            File.Delete(previewFile);

                        }
                        catch {
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    
                    // The plugin writes the preview file; if it still does not exist afterwards,
                    // the error page is shown.
                    docPlugin.previewDocument();

                    if (File.Exists(previewFile))
                    {
                        GenericArmGUI.navigate(form1.PreviewArea, "file://" + previewFile);
                    }
                    else
                    {
                        GenericArmGUI.navigate(form1.PreviewArea, "file://" + Application.StartupPath + "/html/preview_error.htm");
                    }
                }
                // Set after each single-document path, so the next selection may use the fast
                // in-place preview.
                lastIELinkLocal = true;
            }
        }

        public void fillAttachmentsList(IGenericArmDocument doc)
        {
            // BeginUpdate is paired with EndUpdate on both return paths.
            form1.attachmentsList.BeginUpdate();
            form1.attachmentsList.Items.Clear();
            // Documents without attachments collapse the attachments panel.
            if (!doc.hasAttachments)
            {
                form1.splitPreviewAttContainer.Panel2Collapsed = true;
                form1.attachmentsList.EndUpdate();
                return;
            }
            int imageIndex;
            foreach (CourierAttachment attachment in (doc as CourierDocument).getAttachments())
            {
                // Entries typed 'описание' are left out; the panel is still shown even if every
                // attachment was skipped.
                if (attachment.attDocType == "описание") continue;
                ListViewItem item = form1.attachmentsList.Items.Add(attachment.FileName);
                // The icon is chosen by the file name's type; unknown types get attach.png.
                int idx = getTypeIconIndexForFilename(attachment.FileName);
                if (idx < 0)
                    idx = getSmallIconIndex("attach.png");
                imageIndex = idx;
                item.ImageIndex = imageIndex;
                item.Tag = attachment;
                item.SubItems.Add(attachment.attDocType);
                item.SubItems.Add(TextUtils.verboseFileSize(attachment.Size));
            }
            form1.attachmentsList.EndUpdate();
            form1.splitPreviewAttContainer.Panel2Collapsed = false;
        }

        public override void selectFolder(string name)
        {

            // Folder selection is ignored while shutting down or restarting for an update.
            if (isShuttingDown || isRestartingForUpdateApp) return;
            
            GenericArmEngine.FolderWasChanged = true;

            // Alias names are mapped to the real folder name first.
            if (FoldersTreeView.folderAliases.ContainsKey(name)) name = FoldersTreeView.folderAliases[name];

            // Filling is allowed for this call; the flag is set back to true at the end, so later
            // refreshDocList calls stop early unless it is cleared again, as refreshDocList1 does.
            abortCurrentListFilling = false;
            totalDocsCount = 0;
            bool periodSpecifiedInCaption = false;
            try
            {
                lock (this)
                {
                    form1.attachmentsList.Items.Clear();
                    string dateParam = null;
                    // Pending folderParameters are appended to the name once and cleared, then
                    // parsed together with it.
                    if (!string.IsNullOrEmpty(folderParameters))
                    {
                        name = name + " " + folderParameters;
                        folderParameters = "";
                    }

                    // The name is split on spaces: the first token is the folder, the second a URL
                    // or parameter. 'NAME PERIOD <from> [<to>] [INIT]' sets a filter period
                    // instead, and dateParam becomes null so the folder's own url decides.
                    string[] nameToken = name.Split(' ');
                    if (nameToken.Length > 1)
                    {
                        name = nameToken[0];
                        dateParam = nameToken[1];
                        if (dateParam == "PERIOD" && nameToken.Length > 2)
                        {
                            dateParam = null;
                            periodSpecifiedInCaption = true;
                        }
                    }

                    bool listViewTypeChanged = true;
                    string currentListViewType = "";
                    if (currentFolder != null) currentListViewType = currentFolder.listViewType;
                    currentFolder = GenericArmEngine.Folders.getFolder(name);
                    if (currentFolder == null)
                    {
                        this.showErrorMessage("Не найдено описание папки " + name);
                        abortCurrentListFilling = true;
                        return;
                    }
                    // Columns are rebuilt only when the list view type differs from the previous
                    // folder's.
                    listViewTypeChanged = !currentListViewType.Equals(currentFolder.listViewType);
                    // Without a parameter the folder's own url decides: a non-empty url shows a
                    // page, an empty one shows documents.
                    if (dateParam == null) dateParam = currentFolder.url;
                    bool isUrl = !string.IsNullOrEmpty(dateParam);
                    updatePanelsCollapsedState(isUrl);
                    if (!isUrl)
                    {
                        stopWebBrowser();

                        form1.DocList.Items.Clear();
                        form1.PreviewBox.Text = "";
                        form1.MainTabControl.SelectedIndex = 0;
                        if (currentFolder.filterPlugin != null)
                        {
                            Control filterGUI = (currentFolder.filterPlugin as Control);
                            // The filter panel is swapped only if another control is in it; its
                            // height is the filter's height plus 20.
                            if (form1.FilterBox.Controls.Count == 0 || form1.FilterBox.Controls[0] != filterGUI)
                            {
                                form1.FilterBox.Controls.Clear();
                                form1.FilterBox.Height = filterGUI.Height + 20;
                                form1.FilterBox.Controls.Add(filterGUI);
                                filterGUI.Dock = DockStyle.Top;
                                // the list below the panel keeps its least height
                                form1.splitContainer2.SplitterDistance = Math.Max(form1.splitContainer2.SplitterDistance, form1.FilterBox.Height + form1.splitContainer2.Panel1MinSize);
                            }
                            if (periodSpecifiedInCaption)
                            {
                                try
                                {
                                    // Period tokens are parsed as dd.MM.yyyy. The end date is
                                    // optional and a bad one stays null; a bad start date logs a
                                    // warning and skips the period. INIT as the last token resets
                                    // the filter before the period is set.
                                    DateTime? p1 = DateTime.ParseExact(nameToken[2], "dd.MM.yyyy", GenericArmEngine.providerDMY);
                                    DateTime? p2 = null;
                                    try
                                    {
                                        if (nameToken.Length > 3)
                                        {
                                            p2 = DateTime.ParseExact(nameToken[3], "dd.MM.yyyy", GenericArmEngine.providerDMY);
                                        }
                                    }
                                    catch { }
                                    if (nameToken[nameToken.Length - 1].Equals("INIT"))
                                    {
                                        currentFolder.filterPlugin.init();
                                    }
                                    currentFolder.filterPlugin.setCustomPeriod(p1, p2);
                                }
                                catch (Exception)
                                {
                                    MelveLin.util.RennefenLogger.warn("Ошибка задания периода в фильтре через параметры каталога " + name);
                                }

                            }
                        }
                        else
                        {
                            form1.FilterBox.Controls.Clear();
                        }

                        // The previous list view's column state is saved before the new one is
                        // taken.
                        if (currentListView != null) GenericArmGUI.saveListViewState(currentListView);
                        currentListView = (CourierDocListView)GenericArmEngine.ListViews.getListView(currentFolder.listViewType);
                        if (currentListView == null)
                        {
                            this.showErrorMessage("Не найдено описание представления списка " + currentFolder.listViewType);
                            return;
                        }
                        if (listViewTypeChanged)
                        {
                            updateListViewColumns(currentListView.Columns, form1.DocList);
                        }
                        // The list is refilled inside the lock; then hot counters are checked for
                        // changes by other users unless the SQL CE adapter is in use.
                        refreshDocList();
                        // заменяем горячие счетчики папок
                        if (!(engine.dbAdapter is CourierSQLCEDBAdapter))
                            updateHotCountersIfChangedByOthers();
                    }
                    else
                    {
                        // The browser will no longer hold a local preview, so the next document
                        // preview writes a file instead of in-place HTML.
                        lastIELinkLocal = false;
                        form1.PreviewArea.Stop();
                        form1.PreviewBox.Text = "";
                        form1.DocList.Items.Clear();
                        // Placeholders are substituted before the prefix checks below.
                        dateParam = substituteURLVariables(dateParam);
                        // ACTION <name>: the 7-character prefix is stripped and the rest performed
                        // as an action. tmp/page.htm is deleted first so only output written by
                        // this action is shown; a failed action shows Default.htm and ends the
                        // method.
                        if (dateParam.StartsWith("ACTION "))
                        {
                            string[] p = dateParam.Split(' ');
                            if (p.Length < 2 ) return;
                            File.Delete(Application.StartupPath + Path.DirectorySeparatorChar + "tmp" + Path.DirectorySeparatorChar + "page.htm");
                            if (!engine.performAction(dateParam.Substring(7)))
                            {
                                GenericArmGUI.navigate(form1.PreviewArea, Application.StartupPath + Path.DirectorySeparatorChar + "html" + Path.DirectorySeparatorChar + "Default.htm");
                                abortCurrentListFilling = true;
                                return;
                            }
                            GenericArmGUI.navigate(form1.PreviewArea, Application.StartupPath + Path.DirectorySeparatorChar + "tmp" + Path.DirectorySeparatorChar + "page.htm");
                        }
                        else if (dateParam.StartsWith("http://"))
                        {
                            openUrl(dateParam);
                        }
                        else if (File.Exists("." + Path.DirectorySeparatorChar + "html" + Path.DirectorySeparatorChar + dateParam))
                        {
                            // A file of this name under ./html is opened, mapped to its
                            // organization-type variant.
                            GenericArmGUI.navigate(form1.PreviewArea, engine.getAbnTypeRelatedFileName(Application.StartupPath + Path.DirectorySeparatorChar + "html" + Path.DirectorySeparatorChar + dateParam));
                        }
                        else if (File.Exists(Application.StartupPath + Path.DirectorySeparatorChar + "html" + Path.DirectorySeparatorChar + dateParam.Split('/').Last().Replace(".htm", "_" + engine.LocalOrganization.type + ".htm"))) {
                            // Otherwise the last path part gets the organization type before .htm:
                            // 'x/news.htm' with type T looks for html/news_T.htm; if that is
                            // absent too, Default.htm is shown.
                            GenericArmGUI.navigate(form1.PreviewArea, Application.StartupPath + Path.DirectorySeparatorChar + "html" + Path.DirectorySeparatorChar + dateParam.Split('/').Last().Replace(".htm", "_" + engine.LocalOrganization.type + ".htm"));
                        }
                        else
                        {
                            GenericArmGUI.navigate(form1.PreviewArea, Application.StartupPath + Path.DirectorySeparatorChar + "html" + Path.DirectorySeparatorChar + "Default.htm");
                        }
                        // Opening NEWS marks news as viewed in the settings.
                        if (name == "NEWS") Courier.NET.Properties.Settings.Default.LastNewsViewed = true;
                        form1.OnlineToolBar.Focus();
                    }
                }
                GUIControls.updateActionState();
                updateStatusBarFolderLabel(true);
            }
            catch (Exception x)
            {
                showErrorMessage("Ошибка выбора папки", x);
            }
            abortCurrentListFilling = true;
            // The edit menu is shown only when the document list has rows.
            form1.EditToolStripMenuItem.Visible = GenericArmGUI.DocList.Items.Count > 0;
        }


        private void updateHotCountersIfChangedByOthers()
        {
            // Finds the highest history id written by other users of the same organization. A
            // failed query or a NULL result leaves -1, which never triggers a refresh.
            string query = "SELECT MAX(DH_ID) FROM DOC_HISTORY h JOIN USERS u on h.DH_USER_ID = u.USER_ID WHERE USER_ABN_ID = @param1 AND USER_ID<>@param2";
            int hid = -1;
            try
            {
                Object hidObj = DBHelper.executeScalar<object>(query, engine.LocalOrganization.Id, engine.User.Id);
                if (hidObj != null && hidObj != DBNull.Value) hid = (int)hidObj;
            }
            catch { }
            // Counters are recomputed only when that id grew since the last check, and the new id
            // is then remembered.
            if (hid > prevHistoryId)
            {
                GenericArmGUI.getInstance().MainFoldersTree.refreshHotCount();
                prevHistoryId = hid;
            }
        }

        protected override void updatePanelsCollapsedState(bool isUrl)
        {
            // For document folders the list panel is restored, resetting the browser first if it
            // was collapsed; for pages the list panel collapses and the browser is reset only if
            // the panel was visible. Fast search is enabled only for document folders.
            if (!isUrl)
            {
                if (form1.splitContainer2.Panel1Collapsed)
                {
                    resetWebBrowser();
                }
                form1.splitContainer2.Panel1Collapsed = false;
                if (showPreviewHeadersPanel) form1.previewHeadersPanel.Show();
                form1.OnlineToolBar.Hide();
                form1.FastSearchPanel.Enabled = true;

            }
            else
            {
                if (!form1.splitContainer2.Panel1Collapsed)
                {
                    resetWebBrowser();
                }
                form1.splitContainer2.Panel1Collapsed = true;
                form1.previewHeadersPanel.Hide();
                if (form1.OnlineToolBar.Enabled) form1.OnlineToolBar.Show();
                form1.splitPreviewAttContainer.Panel2Collapsed = true;
                form1.FastSearchPanel.Enabled = false;
            }
        }

        public void resetWebBrowser()
        {
            // Invoke runs the reset on the form's UI thread, so it can be called from other
            // threads; browser errors are swallowed.
            mainForm.Invoke(new MethodInvoker(delegate()
            {
                try
                {

                    if (form1.PreviewArea.IsBusy)
                    {
                        form1.PreviewArea.Stop();
                    }
                    form1.PreviewArea.DocumentText = "";
                }
                catch { }
            }));
            // DoEvents lets pending messages, including the blank document, be processed before
            // the caller goes on.
            System.Windows.Forms.Application.DoEvents();
        }

        public void stopWebBrowser()
        {
            mainForm.Invoke(new MethodInvoker(delegate()
            {
                try
                {
                    if (form1.PreviewArea.IsBusy)
                    {
                        form1.PreviewArea.Stop();
                    }
                }
                catch { }
            }));
            System.Windows.Forms.Application.DoEvents();
        }

        public static string substituteURLVariables(string url)
        {


            // Returns at once when no '{$' appears. {$DBType} becomes the lowercased provider,
            // {$AbnType} the organization type, {$Admin} 'admin' for administrators and empty
            // otherwise: 'p_{$Admin}.htm' becomes 'p_admin.htm' or 'p_.htm'.
            if (url.IndexOf("{$") < 0) return url;

            CourierEngine engine = CourierEngine.Instance;
            url = url.Replace("{$DBType}", engine.dbProv.ToLower());
            url = url.Replace("{$AbnType}", engine.LocalOrganization.type);
            url = url.Replace("{$Admin}", engine.User.isAdmin() ? "admin" : "");
            return url;
        }

        protected override void makeExtraHighlighting(ListViewItem item, IGenericArmDocument doc)
        {
            base.makeExtraHighlighting(item, doc);
            // Documents being edited are shown in maroon across the whole row, on top of the base
            // highlighting.
            if (doc.extState.Equals("EDITING"))
            {
                item.ForeColor = Color.Maroon;
                item.UseItemStyleForSubItems = true;
            }
        }

        protected string addFilterForAbonent(int? abnId, bool isLocal, string currentDocFilter, Dictionary<string, Object> filterParams)
        {
            // Adds one abonent's condition and its value to filterParams; a null id leaves the
            // filter unchanged. Suffix 1 marks local and 2 remote, so both can share one
            // dictionary; Dictionary.Add throws if the name is already there.
            if (abnId == null) return currentDocFilter;
            // An existing filter longer than one character is joined with ' and '.
            if (currentDocFilter.Length > 1) currentDocFilter += " and ";
            string idpostfix = isLocal ? "1" : "2";
            // All-direction folders match either side. Otherwise the local abonent is sender in
            // outgoing folders and recipient elsewhere, and the remote one the opposite: outgoing
            // with isLocal true gives DOC_SENDER_ABN_ID=@sndId1, with isLocal false
            // DOC_RECIPIENT_ABN_ID=@rcptId2.
            if (currentFolder.Direction == GenericArmFolder.FolderDirections.All)
            {
                currentDocFilter += "(DOC_SENDER_ABN_ID=@sndId" + idpostfix + " OR DOC_RECIPIENT_ABN_ID=@rcptId" + idpostfix + " )";
                filterParams.Add("sndId" + idpostfix, abnId);
                filterParams.Add("rcptId" + idpostfix, abnId);
            }
            else if ((currentFolder.Direction == GenericArmFolder.FolderDirections.Outgoing) == isLocal)
            {
                currentDocFilter += "DOC_SENDER_ABN_ID=@sndId" + idpostfix;
                filterParams.Add("sndId" + idpostfix, abnId);
            }
            else
            {
                currentDocFilter += "DOC_RECIPIENT_ABN_ID=@rcptId" + idpostfix;
                filterParams.Add("rcptId" + idpostfix, abnId);
            }
            return currentDocFilter;
        }

        public override void refreshDocList1()
        {
            // Runs a refresh even when the last fill left the abort flag set, then restores the
            // flag's previous value.
            var wasAbortedOnce = abortCurrentListFilling;
            abortCurrentListFilling = false;
            refreshDocList();
            abortCurrentListFilling = wasAbortedOnce;
        }

        public void refreshDocRow(CourierDocument document, ListView list, GenericArmDocListView listView, Action<CourierDocument> updateFunc)
        {
            // Each row showing the same document id is passed to updateFunc and rebuilt from fresh
            // row data, keeping its first-column text; a failure on one row is skipped and the
            // loop goes on.
            foreach (ListViewItem item in list.Items)
            {
                try
                {
                    CourierDocument rowDoc = item.Tag as CourierDocument;
                    if (rowDoc == null || rowDoc.Id != document.Id) continue;
                    updateFunc(rowDoc);
                    CourierDocListColumn.CourierDocListCell[] rowData = listView.getRowData(rowDoc);
                    string itemText = item.Text;
                    item.SubItems.Clear();
                    item.Text = itemText;
                    fillListRow(listView, new CourierListRow(rowDoc, rowData), item);
                }
                catch { }
            }
        }

        public override void refreshDocList ()
		{
			// Marks the list as filling; it is reset after the catch, together with re-enabling
			// the filter controls.
			docListUnderFilling = true;
            IFilterPlugin filterPlugin = null;
			try
			{
               // Locks the engine instance so the query and fill don't overlap other code locking
               // the same object.
               lock(CourierEngine.Instance)
                {
                    currentDocSelectQuery = currentFolder.sqlQuery;
					int? localAbnId = this.engine.LocalOrganization.Id;
					// remoteAbnId stays null here, so the second addFilterForAbonent call leaves
					// the filter unchanged.
					int? remoteAbnId = null;

                    if (string.IsNullOrEmpty(currentDocSelectQuery)) return;
                    string fullQuery = currentDocSelectQuery;

					filterPlugin = currentFolder.filterPlugin;
                    string docFilter = "";
					var filterParams = new Dictionary<string, Object>();
                    // The plugin's filter applies only while the filter box is visible, and its
                    // GUI is disabled during loading.
                    if (filterPlugin != null && form1.FilterBox.Visible)
                    {
                        docFilter = filterPlugin.getSQLFilterExpression();
                        filterParams = filterPlugin.getSQLFilterParams();
						filterPlugin.setGUIEnabled(false);
                    }
					if (ColumnFiltersForm.isActive())
					{
						ColumnFiltersForm.filtersForm.Enabled = false;
					}
					docFilter = addFilterForAbonent(localAbnId, true, docFilter, filterParams);
					docFilter = addFilterForAbonent(remoteAbnId, false, docFilter, filterParams);
					if (docFilter.Length > 0)
					{
                        // The folder query is wrapped so the filter can use its columns: 'SELECT *
                        // FROM (<folder sql>) as t1 WHERE <filter>'. For an All-direction folder
                        // with no plugin filter, the filter is the local abonent's
                        // sender-or-recipient condition.
                        fullQuery = "SELECT * FROM (" + fullQuery + ") as t1 WHERE " + docFilter;
					}

					// Server-side ordering applies only when client sorting is off and an order is
					// set.
					if (!clientSortingMode && currentOrderBy.Length > 0) fullQuery += " ORDER BY " + currentOrderBy;

					// Abort is checked before and after the query; throwing SILENT leaves the lock
					// and reaches the catch, which shows no message for it.
					if (abortCurrentListFilling)
					{
						showState("");
                        throw new Exception("SILENT");
                    }
					
					showState("Получение списка документов...", -1);

                    var filteredDocuments = currentListView.getDocuments(engine.getDBConnection(), fullQuery, filterParams);
					
					// The applied filter is stored and the column filter form refreshed before the
					// rows are filled.
					currentDocFilter = docFilter;
					ColumnFiltersForm.refresh(currentListView);

					if (abortCurrentListFilling)
					{
						showState("Заполнение списка прервано пользователем!");
						throw new Exception("SILENT");
					}
					
					showState("Заполнение списка документов...", -1);

                    documents = filteredDocuments;
                    fillDocList(filteredDocuments);

				    // The caption uses the selected tree node's text, with a trailing counter cut
				    // off only when '(' is past index 1; the folder name is kept if reading the
				    // node fails.
				    var caption = currentFolder.name ?? "";
				    try
				    {
                        caption = form1.MainTreeView.SelectedNode.Text;
                    }
				    catch { }

				    if (caption.IndexOf("(") > 1)
				    {
				        caption = caption.Substring(0, caption.IndexOf("("));
				    }

				    string filterNote = "ПАПКА \"" + caption.Trim() + "\"";

                    form1.FilterBox.Text = filterNote;
                }
			}
			catch (Exception x)
			{
				if (x.Message != "SILENT") showErrorMessage("Ошибка обновления содержимого папки", x);
			}
			// These steps run after success and after a caught error alike.
			docListUnderFilling = false;
			if (filterPlugin != null) filterPlugin.setGUIEnabled(true);
			if (ColumnFiltersForm.isActive())
			{
				ColumnFiltersForm.filtersForm.Enabled = true;
			}

            form1.EditToolStripMenuItem.Visible = GenericArmGUI.DocList.Items.Count > 0;
            remindAboutUnseenWarnings();
		}

        public void fillRelatedDocs()
        {
            // Runs only for exactly one selected document that has a related original id.
            if (form1.DocList.SelectedItems.Count != 1) return;
            IGenericArmDocument selectedDoc = GenericArmGUI.iArmMainForm.getDocList().SelectedItems[0].Tag as IGenericArmDocument;
            if (selectedDoc == null || selectedDoc.relatedOriginalDocId == null) return;

            // The RELATED folder query gets all non-purged, non-deleted documents whose original,
            // related or own id equals that id, ordered by related id and then id.
            string relatedQuery = relatedFolder.sqlQuery +
                " WHERE DOC_PURGED=0 AND DOC_STATE<>'DELETED' AND (DOC_ORIG_REL_DOC_ID=@filterId OR DOC_REL_DOC_ID=@filterId OR DOC_ID=@filterId) ORDER BY DOC_REL_DOC_ID, DOC_ID";
            var filterParams = new Dictionary<string, Object>();
            filterParams.Add("filterId", selectedDoc.relatedOriginalDocId);
            var docs = relatedListView.getDocuments(engine.getDBConnection(), relatedQuery, filterParams);
            // The abort flag is cleared just for this fill and set again afterwards, matching the
            // state selectFolder leaves.
            abortCurrentListFilling = false;
            fillDocList(docs, form1.RelatedDocList, relatedListView, true);
            abortCurrentListFilling = true;
        }

        internal void showExtendedDocInfo()
        {
            var doc = getSelectedDocument() as CourierDocument;
            if (doc == null)
            {
                GenericArmGUI.navigate(form1.PreviewArea, "file://" + Application.StartupPath + "/html/empty.htm");
                return;
            }

            // Sender and recipient organizations are loaded by id to fill the Sender and Recipient
            // elements.
            CourierAbonent senderAbn = new CourierAbonent(engine.getDBConnection());
            senderAbn.getById(doc.senderAbnId);

            CourierAbonent recipientAbn = new CourierAbonent(engine.getDBConnection());
            recipientAbn.getById(doc.receiverAbnId);

            XmlDocument xdoc = new XmlDocument();
            XmlNode root = xdoc.CreateElement("DocInfo");
            xdoc.AppendChild(root);
            fillAbnInfo(root, "Sender", senderAbn);
            fillAbnInfo(root, "Recipient", recipientAbn);

            // The main file is put first as a pseudo-attachment with only a file name, so the loop
            // handles it like the other files.
            CourierAttachment mainFileAttachment = new CourierAttachment();
            mainFileAttachment.FileName = doc.filename;
            var attachments = doc.getAttachments();
            attachments.Insert(0, mainFileAttachment);

            bool hasSignatures = false;
            foreach (CourierAttachment attachment in attachments)
            {
                if (attachment.attDocType == "описание") continue;
                XmlNode fileNode = xdoc.CreateElement("File");
                XmlUtil.setAttrValue(fileNode, "name", attachment.FileName);
                XmlUtil.setAttrValue(fileNode, "attId", attachment.Id.ToString());
                XmlUtil.setAttrValue(fileNode, "docId", attachment.DocId.ToString());
                root.AppendChild(fileNode);
                foreach (CourierSignature sig in doc.getSignatures(true, true))
                {
                    hasSignatures = true;
                    // A signature belongs to a file when its AttId equals the file's Id;
                    // signatures with a null AttId belong to the entry with Id 0. hasSignatures is
                    // set once the document has any signature, matched or not.
                    if (sig.AttId != attachment.Id && !(sig.AttId == null && attachment.Id == 0)) continue;

                    // Signatures tied to a related document become RelatedSignature elements.
                    XmlNode sigNode = xdoc.CreateElement(sig.RelatedDocId != null ? "RelatedSignature" : "Signature");
                    XmlUtil.setAttrValue(sigNode, "name", sig.FIO);
                    XmlUtil.setAttrValue(sigNode, "thumb", sig.CertThumbprint);
                    XmlUtil.setAttrValue(sigNode, "signRights", getSignRightsString(sig.Flags));

                    CourierCert cert = new CourierCert(this.engine.getDBConnection());
                    // The certificate is found by its stored thumbprint to show its validity term.
                    cert.getById(DBHelper.executeScalar<int>(this.engine.getDBConnection(), null, "SELECT CERT_ID FROM CERTIFICATES WHERE CERT_SIGN_STAMP=@param1", sig.CertThumbprint));
                    XmlUtil.setAttrValue(sigNode, "certTerm", "с " + cert.StartDate.ToString() + " по " + cert.EndDate.ToString());
                    fileNode.AppendChild(sigNode);
                }
            }
            if (hasSignatures)
            {
                root.AppendChild(xdoc.CreateElement("checkSignatureLink"));
            }
            string transformResourceName = @"\forms\ext_doc_info_";
            string transformTemplate = File.Exists(Application.StartupPath + transformResourceName + engine.LocalOrganization.type + ".xslt") ? "ext_doc_info_" + engine.LocalOrganization.type : File.Exists(Application.StartupPath + transformResourceName + doc.docType + ".xslt") ? "ext_doc_info_" + doc.docType : "ext_doc_info";
            transformAndShow(xdoc, transformTemplate);
        }

        public string getSignRightsString(int signRights)
        {

            // Returns the descriptions of every configured right whose bits are all set in the
            // mask, joined by ', '. With rights 1=A, 2=B, 4=C, mask 5 gives 'A, C'. Zero gives an
            // empty string.
            if (signRights == 0) return string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (CourierSignRight signRight in this.engine.SignRights.SignRights)
            {
                if ((signRights & signRight.Flag) == signRight.Flag)
                {
                    sb.Append(signRight.Description);
                    sb.Append(", ");
                }
            }
            // Removes the final separator.
            if (sb.Length > 2) sb.Remove(sb.Length - 2, 2);
            return sb.ToString();
        }

        private void fillAbnInfo(XmlNode root, string tag, CourierAbonent abn)
        {
            // Writes the Name, Email, Code and Type attributes of the organization under a new
            // element named by tag.
            XmlDocument doc = root.OwnerDocument;
            XmlNode curNode = doc.CreateElement(tag);
            root.AppendChild(curNode);
            XmlAttribute attr;
            attr = doc.CreateAttribute("Name");
            attr.Value = abn.Name;
            curNode.Attributes.Append(attr);

            attr = doc.CreateAttribute("Email");
            attr.Value = abn.email;
            curNode.Attributes.Append(attr);

            attr = doc.CreateAttribute("Code");
            attr.Value = abn.code;
            curNode.Attributes.Append(attr);

            attr = doc.CreateAttribute("Type");
            attr.Value = abn.type;
            curNode.Attributes.Append(attr);
        }

        public void fillDocHistory()
        {
            var baseDoc = getSelectedDocument() as CourierDocument;
            // History is shown only for documents with a related original id; otherwise the list
            // keeps its previous rows.
            if (baseDoc == null || baseDoc.relatedOriginalDocId == null) return;
            ListView lv = form1.HistoryList;
            lv.Items.Clear();
            lv.BeginUpdate();
            try
            {
                var dh = baseDoc.getDocHistory();
                ListViewItem item;
                foreach (CourierDocHistory h in dh)
                {
                    item = lv.Items.Add(h.date.ToString());
                    item.SubItems.Add(h.user.name);
                    item.SubItems.Add(h.comment);
                    // Each row gets its history object as Tag and its icon and colors from
                    // highlightDocHistoryItem.
                    highlightDocHistoryItem(h, item);
                }
            }
            catch (Exception x)
            {
                showErrorMessage("Ошибка получения журнала", x);
            }
            lv.EndUpdate();
        }

        public void highlightDocHistoryItem(CourierDocHistory cdh, ListViewItem item)
        {
            item.Tag = cdh;
            // Entries linked to a related document are underlined and blue.
            if (cdh.relDocId != null)
            {
                item.Font = GenericArmGUI.UnderlinedListViewFont;
                item.ForeColor = Color.Blue;
                item.UseItemStyleForSubItems = true;
            }
            string ActionIconName = "greenled";
            try
            {
                // The action type's icon name is looked up; a type missing from the map keeps
                // greenled.
                ActionIconName = ActionList.actionIcons[cdh.type];
            }
            catch (Exception)
            {
            }
            item.ImageIndex = getSmallIconIndex(ActionIconName);
            item.ToolTipText = "Дата:" + item.Text + "\r\nПользователь: " + cdh.user.name + "\r\n" + cdh.comment;
            // WARN rows get a warning state icon and brown text, ERROR rows a stop icon and red
            // text; any other level keeps the default look.
            if (cdh.alertLevel.Equals("WARN"))
            {
                item.StateImageIndex = getStateIconIndex("messagebox_warning.png");
                item.ForeColor = Color.Brown;
                item.UseItemStyleForSubItems = true;
            }
            else if (cdh.alertLevel.Equals("ERROR"))
            {
                item.StateImageIndex = getStateIconIndex("stop.png");
                item.ForeColor = Color.Red;
                item.UseItemStyleForSubItems = true;
            }
        }

        internal void addComment(string message, bool isWarning)
        {
            var doc = getSelectedDocument() as CourierDocument;
            if (doc == null)
            {
                GenericArmGUI.getInstance().showWarningMessage("Не выбран документ, для которого добавляется заметка (переключитесь на первую закладку и укажите документ)");
                return;
            }
            // Warnings are stored at level WARN, other notes at INFO, both with type COMMENT.
            string level = isWarning ? "WARN" : "INFO";
            doc.addDocHistoryItem(level, "COMMENT", message);
        }


        /// <summary>
        /// Показывает окно "О программе"
        /// </summary>
        public void showAboutBox()
        {
            using (CourierAboutBox AboutDlg = new CourierAboutBox())
            {
                AboutDlg.ShowDialog();
            }
        }


        /// <summary>
        /// Показывает историю изменений своей организации
        /// </summary>
        public void showOrgHistoryForm()
        {

            // A single history window is reused until it is disposed, then created anew.
            if (multiUserHistoryForm == null || multiUserHistoryForm.IsDisposed)
            {
                multiUserHistoryForm = new MultiUserHistoryForm();
            }
            multiUserHistoryForm.Owner = form1;
            multiUserHistoryForm.Show();
        }

        public bool OnAppClosing ()
        {
            try
            {
                // Set first so selectFolder ignores requests while closing.
                isShuttingDown = true;
                this.engine.saveSettings();
                try
                {
                    // The autocheck file is generated only if that action is enabled; errors are
                    // logged and don't stop closing.
                    if (GenericArmEngine.ActionList.getAction("GENERATEAUTOCHECKXML").ActionEnabled)
                        this.engine.performAction("GENERATEAUTOCHECKXML");
                }
                catch (Exception ex)
                {
                    RennefenLogger.error("Ошибка генерации файла конфигурации автопроверки почты", ex);
                }

                // Restarts for an update skip the warning dialog.
                if (!isRestartingForUpdateApp)
                {

                    if (form1.WarningsLabel.Text != null) RennefenLogger.warn("(WarningsPanel)" + form1.WarningsLabel.Text, false);
                    var reallyExit = false;
                    // With warnings about non-empty folders the user must confirm. Declining makes
                    // the method return true and clears isShuttingDown; agreeing continues. So
                    // true means closing was cancelled, and false is returned in every other case,
                    // including errors.
                    if (!string.IsNullOrEmpty(NotEmptyFoldersWarnings))
                    {
                        reallyExit = !showWarningDlg(form1.WarningsLabel.Text + "\r\nВыйти из программы?");
                        isShuttingDown = !reallyExit;
                    }
                    if (reallyExit) return true;
                }
                // The database connection is closed before the backup below reads the database
                // file.
                this.engine.getDBConnection().Close();
                Courier.NET.Properties.Settings.Default.SmallIcons = form1.SmallIconsItem.Checked;
                Courier.NET.Properties.Settings.Default.ButtonsText = form1.ShowLabelsItem.Checked;
                Courier.NET.Properties.Settings.Default.HideInactiveButtons = form1.hideInactiveButtonsItem.Checked;
                Courier.NET.Properties.Settings.Default.RelatedDocListState = GenericArmGUI.getListViewState(form1.RelatedDocList);
                Courier.NET.Properties.Settings.Default.HistoryListState = GenericArmGUI.getListViewState(form1.HistoryList);

                // The checked theme item's name is saved; with none checked, the stored theme
                // stays.
                if (form1.StandardThemeToolStripMenuItem.Checked)
                {
                    Courier.NET.Properties.Settings.Default.Theme = form1.StandardThemeToolStripMenuItem.Name;
                }
                else if (form1.AzureThemeToolStripMenuItem.Checked)
                {
                    Courier.NET.Properties.Settings.Default.Theme = form1.AzureThemeToolStripMenuItem.Name;
                }
                else if (form1.MetallicThemeToolStripMenuItem.Checked)
                {
                    Courier.NET.Properties.Settings.Default.Theme = form1.MetallicThemeToolStripMenuItem.Name;
                }
                else if (form1.OfficialThemeToolStripMenuItem.Checked)
                {
                    Courier.NET.Properties.Settings.Default.Theme = form1.OfficialThemeToolStripMenuItem.Name;
                }

                showProgressForm("Очистка временного каталога...", -1);
                GenericArmGUI.clearTmpFolder();
                showProgressForm("Резервное копирование БД...", -1);
                try
                {
                    // Backup runs only for the SQL CE database, and only while Backup/BackupOnExit
                    // is not turned off; its default is true.
                    if (engine.dbAdapter != null && engine.dbAdapter is CourierSQLCEDBAdapter)
                    {
                        if (engine.getBoolSetting("Backup", "BackupOnExit", true))
                        {
                            Directory.CreateDirectory(Application.StartupPath + Path.DirectorySeparatorChar + "backup");
                            List<string> files = new List<string>();
                            files.Add("courier6.sdf");
                            // courier6.sdf is zipped into backup/courier6.sdf.zip, an unzipped
                            // copy in backup is removed, then the calendar backup check runs.
                            ZipUtils.zip(Application.StartupPath + "/backup/courier6.sdf.zip", files, 4);
                            if (File.Exists(Application.StartupPath + "/backup/courier6.sdf")) File.Delete(Application.StartupPath + "/backup/courier6.sdf");
                            this.makeCalendarDBBackup();
                        }
                        else
                        {
                            RennefenLogger.warn("Резервное копирование БД при выходе из программы отключено пользователем!");
                        }
                    }
                }
                catch (Exception ex)
                {
                    showErrorMessage("Ошибка создания резервной копии БД", ex);
                }
                hideProgressForm();
                Courier.NET.Properties.Settings.Default.Save();
                return false;
            }
            catch (Exception)
            {
                isShuttingDown = true;
                return false;
            }
        }

        /// <summary>
        /// Если последняя календарная резервная копия БД старше периода из настройки GUI/DBBackupPeriod (по умолчанию 7 дней),
        /// предлагает сделать ее сейчас
        /// </summary>
        private void makeCalendarDBBackup ()
        {
            // No prompt during a restart for an update.
            if (CourierGUI.isRestartingForUpdateApp) return;
            int backupPeriod = 7;
            try
            {
                // A missing or non-numeric setting leaves the default in place.
                backupPeriod = Int32.Parse(this.engine.getSetting("GUI", "DBBackupPeriod"));
            }
            catch { }
            // Starts three years back, then takes the newest write time among backup_*.7z files in
            // the backup folder, skipping filestore archives. With period 7 and the newest backup
            // 10 days old, the sum lies 3 days in the past, so the user is asked.
            DateTime lastBackupDate  = DateTime.Now.AddYears(-3);
            DirectoryInfo d = new DirectoryInfo("backup");
            FileInfo[] files = d.GetFiles("backup_*.7z");
            foreach(var fi in files)
            {
                if (!fi.Name.Contains("filestore") && fi.LastWriteTime > lastBackupDate) 
                    lastBackupDate = fi.LastWriteTime;
            }
            if (lastBackupDate.AddDays((double)backupPeriod).CompareTo(DateTime.Now) < 0)
            {
                if (showWarningDlg("Рекомендуем хотя бы раз в неделю делать календарную резервную копию БД.\r\nСделать ее сейчас?"))
                {
                    // Starts the updater process with backup arguments and does not wait for it.
                    Process.Start("CourierUpdater.exe", "-backup_db courier6.sdf -norestart");
                }
            }
            
            // The date is stored whether or not a prompt was shown or accepted.
            Courier.NET.Properties.Settings.Default.LastDBBackupDate = DateTime.Now;
        }

        internal virtual void previewDocumentAsText (CourierDocument courierDocument )
		{
			IEditDocPlugin plugin = engine.PluginsManager.getEditDocPlugin(courierDocument);
			// XML documents are written to tmp/preview.xml and opened as a file; other documents
			// are rendered as plugin HTML directly.
			if (courierDocument.filename.ToLower().EndsWith(".xml"))
			{
                byte[] fileContent = null;
                try
                {
                    fileContent = engine.Filestore.readFile(courierDocument.Id, courierDocument.filename, true);
                    // Stored content starting with '<' but not '<?' has no XML declaration, so it
                    // is dropped and rebuilt below from getDocContentXML. Documents of type ФСС
                    // are instead converted to plugin HTML in code page 1251. Read errors also
                    // lead to the rebuild.
                    if (fileContent.Length > 2 && fileContent[0] == '<' && fileContent[1] != '?')
                    {
                        fileContent = null;
                    }
                    if (courierDocument.docType == "ФСС")
                    {
                        fileContent = Encoding.GetEncoding("Windows-1251").GetBytes(plugin.getContentAsHtml(courierDocument.getDocContent()));
                    }
                }
                catch
                {
                }
                if (fileContent != null)
                {
                    File.WriteAllBytes(Application.StartupPath + Path.DirectorySeparatorChar + "tmp" + Path.DirectorySeparatorChar + "preview.xml", fileContent);
                }
                else
                {
                    string strToSave = courierDocument.getDocContentXML();
                    // Without a declaration, a windows-1251 one is added and the text is written
                    // in that encoding, so the bytes match what is declared.
                    if (!strToSave.StartsWith("<?xml"))
                    {
                        strToSave = "<?xml version=\"1.0\" encoding=\"windows-1251\" ?>\r\n" + strToSave;
                        
                        File.WriteAllText(Application.StartupPath + Path.DirectorySeparatorChar + "tmp" + Path.DirectorySeparatorChar + "preview.xml",
                            strToSave, Encoding.GetEncoding("windows-1251"));
                    }
                    else
                    {
                        // With a declaration, the file is written in its declared encoding; if the
                        // first node is not a declaration, Encoding.Unicode is used. On any parse
                        // or encoding error a warning is logged and utf-16 is used.
                        Encoding enc = Encoding.Unicode;
                        try
                        {
                            XmlDocument xdoc = new XmlDocument();
                            xdoc.LoadXml(strToSave);
                            if (xdoc.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
                            {
                                XmlDeclaration xmldecl;
                                xmldecl = (XmlDeclaration)xdoc.FirstChild;
                                enc = Encoding.GetEncoding(xmldecl.Encoding);
                            }
                            File.WriteAllText(Application.StartupPath + Path.DirectorySeparatorChar + "tmp" + Path.DirectorySeparatorChar + "preview.xml",
                                strToSave, enc);
                        }
                        catch (Exception x)
                        {
                            RennefenLogger.warn("Ошибка предпросмотра xml: " + x.Message);
                            File.WriteAllText(Application.StartupPath + Path.DirectorySeparatorChar + "tmp" + Path.DirectorySeparatorChar + "preview.xml",
                                strToSave, Encoding.GetEncoding("utf-16"));
                        }


                    }
                    
                }
				form1.PreviewArea.Navigate(new Uri("file://"+Application.StartupPath + "/tmp/preview.xml"));
				// The browser now shows non-preview content, so the next preview uses the file
				// path.
				lastIELinkLocal = false;
				return;
			}

			form1.PreviewArea.DocumentText = plugin.getContentAsHtml(courierDocument.getDocContent());
			lastIELinkLocal = false;
			return;
		}

        public override void setProxySettings()
        {
            UpdatesLoader.setProxySettings();
        }

        public CourierRefEntry getReferenceEntry (string ReferenceCategory)
        {
            return getReferenceEntry(ReferenceCategory, "", "");
        }

        public CourierRefEntry getReferenceEntry(string ReferenceCategory, string SelectCriteria, string selectedKey)
         {
            // The dialog is disposed after showSelectSingleDialog returns its selection; the
            // one-argument overload passes an empty filter and key.
            using (ReferenceForm dlg = new ReferenceForm())
            {
                dlg.Engine = Courier.NET.engine.CourierEngine.Instance;
                dlg.CategoryName = ReferenceCategory;
                dlg.SelectedKey = selectedKey;
                dlg.Filter = SelectCriteria;
                return dlg.showSelectSingleDialog();
            }
        }

        public override void selectGUIFolder(string name, int? recentDocId = null)
        {
            // After the base selection the first tab is shown.
            base.selectGUIFolder(name, recentDocId);
            (GenericArmGUI.mainForm as CourierNETMainForm).MainTabControl.SelectedIndex = 0;
        }
    }

}
