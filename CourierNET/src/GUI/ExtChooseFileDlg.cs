/*
 * Runs a modal file picker for import. execute loads the persisted recent folders, sort and filter
 * settings, prepares columns from the parsing plugin and shows the form; its Shown handler then
 * opens the last used folder. Navigation goes through selectDirectory, which either lists drives
 * and special folders or calls selectDirectory1 to list subfolders, folder shortcuts and the files
 * that match the mask and date filter, with one plugin instance per file to parse it and fill the
 * extra columns. A row's Tag decides what it does: a DirectoryInfo navigates, a plugin instance is
 * a selectable file, and null returns to the drive list. Folder reading runs on the UI thread with
 * Application.DoEvents, so Cancel during a read only raises abortReading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using MelveLin.engine;
using MelveLin.GUI;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using Microsoft.Win32;
using Courier.NET.Properties;
using MelveLin.util;
using Microsoft.CSharp;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Courier.NET.GUI {
	/// <summary>
	/// Диалог выбора файла для импорта.
	/// Реализует просмотр файлов и папок и предпросмотр. 
	/// Наследники должны реализовывать свой класс парсинга в виде сущности IFileParsingFilter для
	/// извлечения заголовков и данных для заполнения строк.
	/// </summary>
	public partial class ExtChooseFileDlg : Form {
		/// <summary>
		/// Static sort and filter state outlives each dialog instance and is shared by every dialog
		/// in the process; loadState and loadListViewState read it in, and saveState and
		/// saveListViewState write it back.
		/// </summary>
		public static int sortColumnIndex = 0;
		public static bool sortAsc = true;
		public static int filterByDateSelectedIndex = 0;

		protected CourierEngine engine;
        protected CourierGUI gui;
		/// <summary>
		/// Image indexes into the GUI's shared small icon list, looked up by name in init;
		/// highlighText compares a row's ImageIndex against folderIconIndex, folderLinkIconIndex,
		/// fileIconIndex and highlightIconIndex to tell row kinds apart.
		/// </summary>
		protected int folderIconIndex, folderLinkIconIndex, fileIconIndex, highlightIconIndex, upIconIndex, ascIconIndex, descIconIndex, myComputerIconIndex, hddIconIndex, fddIconIndex, cdIconIndex, usbIconIndex, noIconIndex;
        /// <summary>
        /// State image indexes used only by fixCheckStates to recognise and replace the grayed
        /// check box.
        /// </summary>
        protected int checkedIconIndex, uncheckedIconIndex, grayedIconIndex;
		/// <summary>
		/// Raised by selectDirectory for the whole read; cancelBtn_Click and SelectDirBtn_Click
		/// check it and set abortReading instead, and selectDirectory1 polls abortReading between
		/// items after Application.DoEvents.
		/// </summary>
		protected bool isReadingFolder = false;

		protected bool abortReading = false;
		/// <summary>
		/// Bold copy of the list font made in the constructor, applied to folder rows and special
		/// folder rows.
		/// </summary>
		protected Font boldFont;
		/// <summary>
		/// Stays false until the first execute has set up the dialog, so
		/// FilterByDateBox_SelectedIndexChanged ignores the index changes made by the constructor
		/// and by the first execute before init.
		/// </summary>
		protected bool isInitialized = false;

        /// <summary>
        /// Плагин, выполняющий непосредственно чтение содержимого файла
        /// </summary>
        protected IFileParsingFilter filterPlugin = null;

        /// <summary>
        /// Полное имя выбранного файла
        /// </summary>
        public string FileName = "";

        /// <summary>
		/// Полные имена выбранных файлов
		/// </summary>
        public List<string> FileNames = new List<string>();

        /// <summary>
		/// Если установлен - разрешить выбор нескольких файлов
		/// </summary>
        public bool IsMultiSelect = false;

		/// <summary>
		/// Most recent folder first: execute moves the chosen folder to index 0, init opens index 0
		/// on the next call, and saveState keeps only the first ten.
		/// </summary>
		protected static List<string> recentFolders = new List<string>();

		/// <summary>
		/// Joins up to the first ten recent folders, each followed by '|', so ["C:\in", "D:\out"]
		/// gives "C:\in|D:\out|". It writes that string and the date filter index to the settings
		/// pair chosen by the local organization type, falling back to the untyped keys. Sort
		/// column and direction are shared by all types.
		/// </summary>
		public static void saveState() {
			StringBuilder sb = new StringBuilder();
			int count = 0;
			foreach (string folder in recentFolders) {
				if (count == 10)
					break;
				sb.Append(folder);
				sb.Append("|");
				count++;
			}
			// Each organization type has its own pair of settings, so folders and filter choices
			// are not mixed between roles.
			if (CourierEngine.Instance.LocalOrganization.type == "Респондент") {
				Settings.Default.ExtFileDialog_RecentFolders_RS = sb.ToString();
				Settings.Default.ExtFileDialog_filterByDate_SelectedIndex_RS = filterByDateSelectedIndex;
			}else if (CourierEngine.Instance.LocalOrganization.type == "Страхователь") {
				Settings.Default.ExtFileDialog_RecentFolders_PFR = sb.ToString();
				Settings.Default.ExtFileDialog_filterByDate_SelectedIndex_PFR = filterByDateSelectedIndex;
			}else if (CourierEngine.Instance.LocalOrganization.type == "КлиентСФ") {
				Settings.Default.ExtFileDialog_RecentFolders_SF = sb.ToString();
				Settings.Default.ExtFileDialog_filterByDate_SelectedIndex_SF = filterByDateSelectedIndex;
			}else if (CourierEngine.Instance.LocalOrganization.type == "КлиентФСС") {
				Settings.Default.ExtFileDialog_RecentFolders_FSS = sb.ToString();
				Settings.Default.ExtFileDialog_filterByDate_SelectedIndex_FSS = filterByDateSelectedIndex;
			}else if (CourierEngine.Instance.LocalOrganization.type == "СверкаКлиент") {
				Settings.Default.ExtFileDialog_RecentFolders_SVERKA = sb.ToString();
				Settings.Default.ExtFileDialog_filterByDate_SelectedIndex_SVERKA = filterByDateSelectedIndex;
			}else {
				Settings.Default.ExtFileDialog_RecentFolders = sb.ToString();
				Settings.Default.ExtFileDialog_filterByDate_SelectedIndex = filterByDateSelectedIndex;
			}
			Settings.Default.ExtFileDialog_sortColumn = sortColumnIndex;
			Settings.Default.ExtFileDialog_sortAsc = sortAsc;
			Settings.Default.Save();
		}

		/// <summary>
		/// Reverse of saveState. It starts from the untyped keys and overrides them when the
		/// organization type matches one of the typed branches. It then splits on '|' and drops
		/// empty entries, so the trailing separator written by saveState yields no blank folder.
		/// Any exception is swallowed, leaving recentFolders with whatever had been added before
		/// the throw.
		/// </summary>
		public static void loadState() {
			try {
				recentFolders.Clear();
				string folders = Settings.Default.ExtFileDialog_RecentFolders;
				filterByDateSelectedIndex = Settings.Default.ExtFileDialog_filterByDate_SelectedIndex;
				if (CourierEngine.Instance.LocalOrganization.type == "Респондент") {
					folders = Settings.Default.ExtFileDialog_RecentFolders_RS;
					filterByDateSelectedIndex = Settings.Default.ExtFileDialog_filterByDate_SelectedIndex_RS;
				}else if (CourierEngine.Instance.LocalOrganization.type == "Страхователь") {
					folders = Settings.Default.ExtFileDialog_RecentFolders_PFR;
					filterByDateSelectedIndex = Settings.Default.ExtFileDialog_filterByDate_SelectedIndex_PFR;
				}else if (CourierEngine.Instance.LocalOrganization.type == "КлиентСФ") {
					folders = Settings.Default.ExtFileDialog_RecentFolders_SF;
					filterByDateSelectedIndex = Settings.Default.ExtFileDialog_filterByDate_SelectedIndex_SF;
				}else if (CourierEngine.Instance.LocalOrganization.type == "КлиентФСС") {
					folders = Settings.Default.ExtFileDialog_RecentFolders_FSS;
					filterByDateSelectedIndex = Settings.Default.ExtFileDialog_filterByDate_SelectedIndex_FSS;
				}else if (CourierEngine.Instance.LocalOrganization.type == "СверкаКлиент") {
					folders = Settings.Default.ExtFileDialog_RecentFolders_SVERKA;
					filterByDateSelectedIndex = Settings.Default.ExtFileDialog_filterByDate_SelectedIndex_SVERKA;
				}

				if (GenericArmEngine.devMode) 
					ComitaLogger.info("Последние каталоги: "+folders);
				string[] folders1 = folders.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
				recentFolders.AddRange(folders1);
				sortColumnIndex = Settings.Default.ExtFileDialog_sortColumn;
				sortAsc = Settings.Default.ExtFileDialog_sortAsc;
			} catch {
				//silence
			}
		}

		/// <summary>
		/// Restores options stored through the engine's extra parameters under keys made of
		/// "ExtFileDlg_" plus the organization type. The strike-out and preview check boxes default
		/// to checked. Column widths, sort settings and the date filter are applied only when the
		/// column state string exists.
		/// </summary>
		protected void loadListViewState() {
			try {
				string key = "ExtFileDlg_" + engine.LocalOrganization.type;
				markAlreadyImported.Checked = engine.getExtraParam(key + "_MarkImported", "true").Equals("true");
				showPreviewBox.Checked = engine.getExtraParam(key + "_Preview", "true").Equals("true");
				
				string columnsInfo = engine.getExtraParam(key, "");
				if (string.IsNullOrEmpty(columnsInfo))
					return;

				ListViewState s = ListViewState.deserialize(columnsInfo);
				s.setColWidths(FileList);
				sortColumnIndex = s.SortColIndex;
				sortAsc = s.SortAsc;
				// The date filter is parsed on its own so that a missing or non-numeric value is
				// only logged, keeping the column and sort state already applied; short.Parse of
				// the empty default throws and lands here.
				try {
					FilterByDateBox.SelectedIndex = short.Parse(engine.getExtraParam(key + "_FilterByDate", ""));
				}catch (Exception e1) {
					ComitaLogger.error("Ошибка загрузки состояний диалога", e1);
				}
			}catch (Exception e) {
				ComitaLogger.error("Ошибка загрузки состояний диалога (2)", e);
			}
		}

		/// <summary>
		/// Mirror of loadListViewState, writing the same four values under the same keys; execute
		/// calls it only after OK.
		/// </summary>
		protected void saveListViewState() {
			string key = "ExtFileDlg_" + engine.LocalOrganization.type;
			ListViewState s = new ListViewState(FileList, sortColumnIndex, sortAsc);
			engine.setExtraParam(key, ListViewState.serialize(s));
			engine.setExtraParam(key + "_FilterByDate", ""+FilterByDateBox.SelectedIndex);
			engine.setExtraParam(key + "_MarkImported", markAlreadyImported.Checked ? "true" : "false");
			engine.setExtraParam(key + "_Preview", showPreviewBox.Checked ? "true" : "false");
		}

		/// <summary>
		/// Starting folder for ExtChooseFileDlg_Shown. init replaces it with the head of
		/// recentFolders, and the Shown handler falls back to the startup folder when it no longer
		/// exists.
		/// </summary>
		protected string lastChosenDir = Application.StartupPath;
		/// <summary>
		/// The folder currently listed, empty while the drive list is shown; selectDirectory1
		/// pushes the previous value onto history before replacing it, skipping an empty value.
		/// </summary>
		protected string currentChosenDir = "";
		/// <summary>
		/// Stack of previously listed folders, newest last; backBtn_Click uses it, and the back
		/// button tooltip shows it newest first.
		/// </summary>
		protected List<string> history = new List<string>();
		public string OnlineHelpPage = "import.htm";
		public ExtChooseFileDlg() {
			InitializeComponent();
			// Needs the list created by InitializeComponent first, because the bold font copies
			// the list's font.
			boldFont = new Font(FileList.Font, FontStyle.Bold);
			// Runs before isInitialized is set, so the filter change handler does not start a
			// folder read here.
			FilterByDateBox.SelectedIndex = 0;
			// Attaches the progress bar to the application's first open form rather than to this
			// dialog.
			progressBar.ContainerControl = Application.OpenForms[0];
            this.DoubleBuffered = true;
		}

		/// <summary>
		/// Перегрузка для устаревших плагинов - создает экземпляры плагинов.
		/// </summary>
		/// <param name="filterMask"></param>
		/// <param name="pluginType"></param>
		/// <returns></returns>
		public bool execute(string filterMask, Type pluginType) {
			// The plugin type needs a public parameterless constructor, because the dialog creates
			// further instances of the same type with Activator.
			IFileParsingFilter plugin = (IFileParsingFilter) Activator.CreateInstance(pluginType);
			return execute(filterMask, plugin);
		}

		/// <summary>
		/// Saved by execute so that init, sort and selectDirectory1 can create fresh plugin
		/// instances: a probe for options, a comparer for sorting and one parser per listed file.
		/// </summary>
		protected Type filterPluginType;
		/// <summary>
		/// Semicolon-separated list of patterns, passed to DirectoryInfo.GetFiles one at a time.
		/// </summary>
		protected string filterMask;

		/// <summary>
		/// Метод для вызова диалога.
		/// </summary>
		/// <param name="filterMask"></param>
		/// <param name="plugin">Объект-наследник <see cref="Courier.NET.engine.IFileParsingFilter"/>, выполняющий непосредственно парсинг файла.</param>
		/// <returns>true, если файл выбран и плагин возвращает ненулевой объект.</returns>
		public bool execute(string filterMask, IFileParsingFilter plugin) {
            // Kept for the online help link; listing and sorting use new instances of its type,
            // not this object.
            filterPlugin = plugin;
			
			// Static state is reloaded on every call, so the recent folders and filter index
			// reflect the latest save.
			loadState();
			okBtn.Enabled = false;
			FileName = "";
			FileNames.Clear();
			DirectoryBox.Items.Clear();
			this.filterMask = filterMask.Trim();
			filterPluginType = plugin.GetType();
			// Keeps only the part after the first '|', so "Reports|*.xml;*.txt" becomes
			// "*.xml;*.txt". A mask that starts with '|' is left whole, because the index must be
			// above zero.
			if (filterMask.IndexOf("|") > 0) {
				this.filterMask = filterMask.Substring(filterMask.IndexOf("|") + 1).Trim();
			}

			// On the first call isInitialized is still false, so this selection does not trigger a
			// reload.
			FilterByDateBox.SelectedIndex = filterByDateSelectedIndex;
			// Must follow the filterPluginType assignment, because init creates a probe instance
			// of that type. Must precede adding the extra columns, because init trims the list
			// back to three columns.
			init();
			isInitialized = true;
			Text = plugin.getFileDialogTitle();
			plugin.setItemFontPrototype(FileList.Font);
			// Extra columns come after name, date and size; selectDirectory1 fills them from each
			// parser's headers by matching the column header text.
			foreach (string s in plugin.getExtraColumnNames()) {
				FileList.Columns.Add(s);
			}
			// Runs after the extra columns exist, so saved widths can apply to them too.
			loadListViewState();
			foreach (string item in recentFolders) {
				DirectoryBox.Items.Add(item);
			}

			backBtn.Enabled = (history.Count > 0);
			// ShowDialog blocks here; the first folder read starts from the Shown handler.
			bool res = this.ShowDialog() == DialogResult.OK;
			if (!res)
				return false;

			// Refills FileNames and warns about rows that are folders or whose file has vanished;
			// FileName takes the first valid path. The method returns true for any OK close, even
			// if FileNames stayed empty.
			bool anyFileChosen = isAnyFileChosen(true);
			if (anyFileChosen) {
				FileName = FileNames[0];
			}
			
			lastChosenDir = currentChosenDir; // запоминаем каталог
			
			// Moves the folder to the front of recentFolders by removing any existing copy and
			// inserting at 0: [B, A, C] with current folder A becomes [A, B, C].
			if (recentFolders.Contains(lastChosenDir)) {
				recentFolders.Remove(lastChosenDir);
			}

			if (recentFolders.Count == 0) {
				recentFolders.Add(lastChosenDir);
			}else
			{
				recentFolders.Insert(0, lastChosenDir);
			}

			// Settings are persisted only when the dialog closes with OK; Cancel leaves them
			// untouched.
			saveState();
			saveListViewState();
			
			return true;
		}

		/// <summary>
		/// Rebuilds FileNames from the rows and reports whether any usable file is among them. In
		/// multi-select mode checked parser rows take priority; if none are checked, or
		/// multi-select is off, the selected rows are used. Rows whose Tag is not a parser, or
		/// whose file no longer exists, are skipped, with a warning when showWarnings is set. It is
		/// also called silently on selection and check changes to enable OK, so FileNames reflects
		/// the latest call.
		/// </summary>
		private bool isAnyFileChosen(bool showWarnings = true) {
			bool anyFileChosen = false;
			FileNames.Clear();
			
			List<ListViewItem> itemsToProcess = new List<ListViewItem>();
			if (IsMultiSelect) {
				foreach (ListViewItem item in FileList.CheckedItems) {
					if (item.Checked && item.Tag is IFileParsingFilter) {
						itemsToProcess.Add(item);
					}
				}
			}

			if (itemsToProcess.Count == 0) {
				foreach (ListViewItem item in FileList.SelectedItems) {
					itemsToProcess.Add(item);
				}
			}

			foreach (ListViewItem item in itemsToProcess) {
				object tag = item.Tag;
				if (!(tag is IFileParsingFilter)) {
					if (showWarnings) {
						gui.showWarningMessage(item.Text + " не является файлом и не может быть выбран!");
					}
					continue;
				}
				IFileParsingFilter iFileParsingFilter = item.Tag as IFileParsingFilter;
				if (!File.Exists(iFileParsingFilter.getFullPath())) {
					if (showWarnings) {
						gui.showWarningMessage(item.Text + ", возможно, удален или переименован!");
					}
					continue;
				}
				FileNames.Add(iFileParsingFilter.getFullPath());
				anyFileChosen = true;
			}

			return anyFileChosen;
		}

		/// <summary>
		/// Prepares the dialog for one execute call. It resolves the engine and GUI, picks the
		/// starting folder, loads button images and icon indexes, enables check boxes only in
		/// multi-select mode and resets history.
		/// </summary>
		protected void init() {
			engine = CourierEngine.Instance;
			gui = engine.getGUI();

			if (recentFolders.Count > 0)
				lastChosenDir = recentFolders[0];

			okBtn.Image = GenericArmGUI.OKBtnImg;
			cancelBtn.Image = GenericArmGUI.CancelBtnImg;
			SelectDirBtn.Image = GenericArmGUI.iconsCache.getIcon("folder_open.png");
			backBtn.Image = GenericArmGUI.iconsCache.getIcon("1leftarrow.png");
			homeBtn.Image = GenericArmGUI.iconsCache.getIcon("folder_home.png", 32);
			MyDocsBtn.Image = GenericArmGUI.iconsCache.getIcon("folder_documents.png");
			DesktopBtn.Image = GenericArmGUI.iconsCache.getIcon("chardevice.png");

			FileList.CheckBoxes = IsMultiSelect;
			FileList.SmallImageList = gui.getSmallIconImageList();
			folderIconIndex = gui.getSmallIconIndex("folder_yellow.png");
			folderLinkIconIndex = gui.getSmallIconIndex("folder_yellow_link.png");
			fileIconIndex = gui.getSmallIconIndex("filenew.png");
			highlightIconIndex = gui.getSmallIconIndex("flag.png");
			hddIconIndex = gui.getSmallIconIndex("database.png");
			fddIconIndex = gui.getSmallIconIndex("filesave.png");
			cdIconIndex = gui.getSmallIconIndex("cdrom_unmount.png");
			usbIconIndex = gui.getSmallIconIndex("usb.png");
			upIconIndex = gui.getSmallIconIndex("uparrow.png");
			myComputerIconIndex = gui.getSmallIconIndex("server.png");
			ascIconIndex = gui.getSmallIconIndex("down.png");
			descIconIndex = gui.getSmallIconIndex("up.png");
			noIconIndex = gui.getSmallIconIndex("empty.png");
            grayedIconIndex = gui.getStateIconIndex("checkbox_grayed.png");
            checkedIconIndex = gui.getStateIconIndex("checkbox_checked.png");
            uncheckedIconIndex = gui.getStateIconIndex("checkbox_unchecked.png");

			// A throwaway instance of the plugin type decides whether the strike-out option can be
			// used.
			IFileParsingFilter dummy = (IFileParsingFilter)Activator.CreateInstance(filterPluginType);
			markAlreadyImported.Enabled = dummy.showCbStrikeoutAlreadyImported();
			history.Clear();
			refreshHistoryTooltip();
			backBtn.Enabled = false;
            panel1.BackgroundImage = GenericArmGUI.ToolbarGradientImage;
            panel2.BackgroundImage = GenericArmGUI.ToolbarGradientImage;

			// Drops extra columns left by an earlier execute on the same form, so execute can add
			// the current plugin's set without duplicates.
			while (FileList.Columns.Count > 3) {
				FileList.Columns.RemoveAt(3);
			}
            // Rows that are not files are drawn grayed, matching FileList_ItemCheck, which refuses
            // to check them.
            FileList.IsItemGrayed = isItemGrayed;
            GenericArmGUI.setListViewColors(FileList);
		}

		/// <summary>
		/// Updates the header arrows and installs a fresh plugin instance as ListViewItemSorter.
		/// Clicking the current column toggles the direction when asc is null, while an explicit
		/// asc is applied as given; a new column starts ascending. An index past the last column,
		/// possible because sortColumnIndex is static and shared across plugins, falls back to
		/// column 0.
		/// </summary>
		protected void sort(int index, bool? asc) {
			if (index > FileList.Columns.Count - 1) {
				index = 0;
			}

			// All headers are cleared first, so afterwards only the sorted column shows an arrow.
			foreach (ColumnHeader header in FileList.Columns) {
				header.ImageIndex = noIconIndex;
			}
            int metIndex = index;
            if (metIndex == sortColumnIndex) {
                if (asc.HasValue)
                    sortAsc = asc.Value;
                else
                    sortAsc = !sortAsc;
            }else {
                if (sortColumnIndex < FileList.Columns.Count)
                    FileList.Columns[sortColumnIndex].ImageIndex = noIconIndex;
                sortColumnIndex = metIndex;
                sortAsc = true;
            }
			FileList.Columns[metIndex].ImageIndex = (sortAsc ? ascIconIndex : descIconIndex);
            
            IFileParsingFilter sortPlugin = (IFileParsingFilter)Activator.CreateInstance(filterPluginType);
            sortPlugin.SortColumnIndex = index;
            sortPlugin.SortAscending = sortAsc;
			// Assigning a sorter makes the ListView sort its current items at once.
			FileList.ListViewItemSorter = sortPlugin;
		}

		/// <summary>
		/// Entry point for all navigation. A null or empty path shows the drive list; an existing
		/// folder is read by selectDirectory1. A failed read ends the pending BeginUpdate, reports
		/// the error and falls back to the startup folder, returning false so that callers such as
		/// DirectoryBox_SelectedIndexChanged can react. isReadingFolder is held throughout, so
		/// Cancel aborts the read instead of closing the dialog.
		/// </summary>
		protected bool selectDirectory(string path) {
			bool ret = true;
			PreviewBox.Text = "";
			isReadingFolder = true;
			if (string.IsNullOrEmpty(path)) {
				try {
					selectMyComputer();
					isReadingFolder = false;
				}catch (Exception e) {
					// Balances the BeginUpdate issued before the failure, so the list can repaint.
					FileList.EndUpdate();
					gui.showErrorMessage("Ошибка выбора корневого каталога", e);
					selectDirectory1(Application.StartupPath);
					isReadingFolder = false;
					return false;
				}
				return true;
			}

			try {
				if (Directory.Exists(path)) {
					selectDirectory1(path);
				}else {
					gui.showWarningMessage("Каталог не существует - возможно, он удален или перемещен!");
					ComitaLogger.info(path);
					ret = false;
				}
			}catch (Exception e) {
				FileList.EndUpdate();
				gui.showErrorMessage("Ошибка выбора каталога " + path, e);
				selectDirectory1(Application.StartupPath);
				ret = false;
			}

			isReadingFolder = false;

			return ret;
		}

        



		/// <summary>
		/// Builds the root view: one row per logical drive, tagged with its root DirectoryInfo so
		/// that OK or double click opens it, followed by the special folders. For drives A and B,
		/// IsReady and VolumeLabel are never queried, so those rows get neither a label nor a size.
		/// A removable drive with a label gets the USB icon, and one without a label gets the
		/// floppy icon. currentChosenDir becomes empty, which selectDirectory1 treats as nothing to
		/// push onto history.
		/// </summary>
		private void selectMyComputer() {
			FileList.Items.Clear();
			FileList.BeginUpdate();
			FastNavLinkLabel.Text = "";
			PreviewBox.Text = "";
			currentChosenDir = "";
			DirectoryBox.Text = "";

            try {
                DriveInfo[] systemLogicalDrives = DriveInfo.GetDrives();
                foreach (DriveInfo drive in systemLogicalDrives) {
                    try {
                        string driveName = drive.Name;
                        bool isNoLabel = true;
                        if (!(driveName.StartsWith("A") || driveName.StartsWith("B")) && drive.IsReady) {
                            driveName = driveName + " " + drive.VolumeLabel;
                            isNoLabel = false;
                        }
                        ListViewItem item = FileList.Items.Add(driveName);
                        if (drive.DriveType == DriveType.Fixed)
                            item.ImageIndex = hddIconIndex;
                        else if (drive.DriveType == DriveType.CDRom)
                            item.ImageIndex = cdIconIndex;
                        else if (drive.DriveType == DriveType.Removable) {
                            if (!isNoLabel)
                                item.ImageIndex = usbIconIndex;
                            else
                                item.ImageIndex = fddIconIndex;
                        }
                        item.SubItems.Add("");
                        item.Tag = drive.RootDirectory;
                        item.StateImageIndex = -1;
                        // Rows without a label keep only their name and one blank subitem and are
                        // not padded to the column count.
                        if (isNoLabel)
                            continue;
                        if (drive.IsReady) {
                            item.SubItems.Add(TextUtils.verboseFileSize(drive.TotalSize));
                        }
                        while (item.SubItems.Count < FileList.Columns.Count) {
                            item.SubItems.Add("");
                        }
                    } catch (Exception e) {
                        // A failing drive is reported and skipped, and the loop continues with the
                        // next drive.
                        gui.showErrorMessage(drive.Name + " " + e.Message);
                    }
                }

                // Special folders follow the drives. The outer catch drops any failure silently,
                // and EndUpdate below still runs.
                fillSpecialFolders();
                addSpecialFolderItem(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Мои документы", Color.Black, "folder_documents.png");
                addSpecialFolderItem(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Рабочий стол", Color.Black, "chardevice.png");
            }catch(Exception) {
            }
			FileList.EndUpdate();
			PreviewBox.Text = "";
		}

		/// <summary>
		/// Virtual hook that adds shortcuts to known export folders. An optional INI under the
		/// startup folder's BONUS directory can supply a GNIPath value, which is combined with the
		/// BONUS\ogni path; without the INI, the BONUS\DOCSIMNS folder is used. That row is added
		/// only if the folder exists. A marker row whose Tag is the string "#NP_MINI_DIRS" is then
		/// added, and okBtn_Click expands it through fillNPMiniFolders.
		/// </summary>
		protected virtual void fillSpecialFolders() {
            try {
                string bonusPath = Application.StartupPath + "\\BONUS";
                string iniFile = bonusPath + "\\Ogni\\main\\Main.ini";
                string gniPath = bonusPath + "\\DOCSIMNS";

                if (File.Exists(iniFile)) {
                    Dictionary<string, string> p = SimplePropertiesReader.readProperties(iniFile);
                    string tmp;
                    if (p.TryGetValue("GNIPath", out tmp)) {
                        gniPath = tmp;
                    }
                    gniPath = Path.Combine(bonusPath + "\\ogni", gniPath);
                }

                if (Directory.Exists(gniPath))
                {
                    addSpecialFolderItem(gniPath, "Каталог выгрузки ОГНИ", Color.Blue, "folder_favorites.png");
                }

                //CSpr_NPInfo - выгрузка всех известных для данной БД
                addSpecialFolderItem("#NP_MINI_DIRS", "Каталоги выгрузки Службы Налогоплательщика", Color.Blue, "folder_favorites.png", false);
            } catch { }

            // A folder path read from a value under a current-user registry key is added when it
            // is non-empty and exists; a missing key or value is ignored.
            try {
				// Извлечение каталога выгрузки ИДВ ННП из реестра
				RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\RVCGNIVC\\IDW\\Options");
				if (key != null) {
					string gniPath = key.GetValue("setting_32").ToString();
					if (!string.IsNullOrEmpty(gniPath) && Directory.Exists(gniPath)) {
						addSpecialFolderItem(gniPath, "Каталог выгрузки НПЮЛ", Color.Blue, "folder_favorites.png");
					}
				}
			} catch { }
		}

		/// <summary>
		/// Shorthand with black text and the green folder icon.
		/// </summary>
		protected void addSpecialFolderItem(string path, string title) {
			addSpecialFolderItem(path, title, Color.Black, "folder_green.png");
		}

		/// <summary>
		/// Adds a bold row with the given title. Real folders get a DirectoryInfo Tag, so selecting
		/// them navigates; with isRealDirectory false the raw string is stored instead, which is
		/// how marker rows such as "#NP_MINI_DIRS" are recognised.
		/// </summary>
		protected void addSpecialFolderItem(string path, string title, Color itemColor, string iconName, bool isRealDirectory = true) {
			ListViewItem item = FileList.Items.Add(title);
			if (isRealDirectory)
				item.Tag = new DirectoryInfo(path);
			else
				item.Tag = path;
			item.ToolTipText = "Расположение: " + path;
			item.ImageIndex = gui.getSmallIconIndex(iconName);
			item.Font = boldFont;
			item.ForeColor = itemColor;
		}

		/// <summary>
		/// Lists one folder: a parent row, subfolders, folder shortcuts, then the files that pass
		/// the masks and date filter, each parsed by its own plugin instance. The sorter is removed
		/// before filling so items are not sorted on each add, and sort restores it at the end. An
		/// abort after the shortcut pass skips the files but still updates the path, history and
		/// current folder. Exceptions from reading the folder itself propagate to selectDirectory.
		/// </summary>
		protected void selectDirectory1(string path) {
			progressBar.Visible = true;
			progressBar.ShowInTaskbar = true;
			progressBar.Value = 0;
			abortReading = false;
			FileList.ListViewItemSorter = null;

			FileList.Items.Clear();
			FileList.BeginUpdate();
			DirectoryInfo dir = new DirectoryInfo(path);
			DirectoryInfo[] dirs = dir.GetDirectories();

			// The first row goes up one level. At a drive root the parent is null, so the row is
			// labelled as My Computer and its null Tag makes okBtn_Click show the drive list.
			DirectoryInfo parent = Directory.GetParent(path);
			ListViewItem item = FileList.Items.Add(parent == null ? "[Мой компьютер]" : "..");
			item.ImageIndex = -1;
			item.Tag = parent;
		    foreach (DirectoryInfo d in dirs) {
				if (abortReading)
					break;
                item = FileList.Items.Add(d.Name);
				item.Tag = d;
				ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
				subItem.Text = d.LastWriteTime.ToString("dd.MM.yyyy HH:mm:ss");
				// Tag keeps the raw DateTime next to the formatted display text.
				subItem.Tag = d.LastWriteTime;
				item.SubItems.Add(subItem);

				while (item.SubItems.Count < FileList.Columns.Count) {
					item.SubItems.Add(""); // чтобы не смещалось при раскраске строк
				}

				item.ImageIndex = folderIconIndex;
				item.Font = boldFont;
				item.UseItemStyleForSubItems = false;
			}

			// Windows shortcuts
			foreach (FileInfo fi in dir.GetFiles("*.lnk")) {
				if (abortReading)
					break;

				// Each .lnk file is resolved through the Windows Script Host COM shortcut object.
				// Only shortcuts that point to existing folders become rows; unreadable ones are
				// only logged.
				try {
					IWshRuntimeLibrary.IWshShell_Class wshShell = new IWshRuntimeLibrary.IWshShell_Class();
					IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)wshShell.CreateShortcut(fi.FullName);
					if (Directory.Exists(shortcut.TargetPath)) {
						DirectoryInfo linkedDir = new DirectoryInfo(shortcut.TargetPath);
						item = FileList.Items.Add(Path.GetFileNameWithoutExtension(fi.Name));
						item.Tag = linkedDir;
						ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
						item.ToolTipText = "Ярлык для папки "+linkedDir.FullName;
						if (!string.IsNullOrEmpty(shortcut.Description)) {
							item.ToolTipText += "\r\n" + shortcut.Description;
						}
						subItem.Text = linkedDir.LastWriteTime.ToString("dd.MM.yyyy HH:mm:ss");
						subItem.Tag = linkedDir.LastWriteTime;
						item.SubItems.Add(subItem);

						while (item.SubItems.Count < FileList.Columns.Count) {
							item.SubItems.Add(""); // чтобы не смещалось при раскраске строк
						}

						item.ImageIndex = folderLinkIconIndex;
						item.Font = boldFont;
						item.UseItemStyleForSubItems = false;
					}
				}catch (Exception e1) {
					ComitaLogger.warn("Не удалось извлечь информацию из ярлыка " + fi.Name + ": " + e1.Message);
				}
			}
            // Pumps pending UI messages once before the file pass, so a Cancel click made while
            // folders were being listed is seen.
            Application.DoEvents();

            if (abortReading) {
				FileList.EndUpdate();
				fillParentPath(dir);
				if (!string.IsNullOrEmpty(currentChosenDir)) {
					history.Add(currentChosenDir);
					refreshHistoryTooltip();
				}
				backBtn.Enabled = (history.Count > 0);
				DirectoryBox.Text = dir.FullName;
				currentChosenDir = dir.FullName;
				progressBar.Visible = false;
				progressBar.ShowInTaskbar = false;
				return;
			}

			List<FileInfo> files = new List<FileInfo>();
			// Each pattern is queried separately, so "*.xml;*.txt" runs GetFiles twice, and every
			// hit must pass shallowFilter.
			string[] masks = filterMask.Split(new char[] { ';' });
			foreach (string mask in masks) {
				FileInfo[] files1 = dir.GetFiles(mask);
				foreach (FileInfo file1 in files1) {
					if (shallowFilter(file1))
						files.Add(file1);
				}
			}
			int c = files.Count;
			int c1 = 0;
			foreach (FileInfo file in files) {
				c1++;
				// A fresh parser per file, because the row's Tag keeps it for preview, selection
				// and extra column values.
				IFileParsingFilter fpf = (IFileParsingFilter) Activator.CreateInstance(filterPluginType);
				fpf.strikeoutAlreadyImported = markAlreadyImported.Checked;
                try {
                    // parse returning false hides the file. A thrown exception does not: its
                    // message replaces the "Описание" header, and the row is still shown with that
                    // message as its tooltip.
                    if (!fpf.parse(file.FullName)) {
                        continue;
                    }
                } catch (Exception parseException) {
                    fpf.getHeaders().Remove("Описание");
                    fpf.getHeaders().Add("Описание", parseException.Message);
                }

                try {
                    // Same rule for isContentSuitable: false hides the file, while an exception
                    // keeps it with the error as its description.
                    if (!fpf.isContentSuitable()) {
                        continue;
                    }
                }catch (Exception parseException) {
					fpf.getHeaders().Remove("Описание");
					fpf.getHeaders().Add("Описание", parseException.Message);
				}

				item = FileList.Items.Add(file.Name);
				item.Tag = fpf;
				ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem();
				subItem.Text = file.LastWriteTime.ToString("dd.MM.yyyy HH:mm:ss");
				subItem.Tag = file.LastWriteTime;
				item.SubItems.Add(subItem);
				subItem = new ListViewItem.ListViewSubItem();
				subItem.Text = TextUtils.verboseFileSize(file.Length);
				subItem.Tag = file.Length;
				item.SubItems.Add(subItem);
				item.UseItemStyleForSubItems = true;
				item.ForeColor = fpf.getItemForeColor();

				Font itemFont = fpf.getItemFont();
				if (itemFont != null) {
					item.Font = itemFont;
				}

				Dictionary<string,string> headers = fpf.getHeaders();
				// Columns from index 3 onward are the plugin's extra columns. Each is filled from
				// the header with the same name, or left blank when the key is missing, since the
				// Dictionary indexer throws on an unknown key.
				for (int i = 3; i < FileList.Columns.Count; i++) {
					try {
						item.SubItems.Add(headers[FileList.Columns[i].Text]);
					} catch (Exception) {
						item.SubItems.Add("");
					}
				}
				try {
					item.ToolTipText = headers["Описание"];
				} catch (Exception) { }

				// Установка иконки файла
				string iconName = fpf.getItemIconName();
				// A plugin can name an icon; otherwise the icon is chosen from the file name by
				// the GUI's type lookup.
				if (iconName == null) {
					item.ImageIndex = gui.getTypeIconIndexForFilename(file.Name);
				}else {
					item.ImageIndex = gui.getSmallIconIndex(iconName);
				}
				// Percentage of files processed: file 3 of 8 gives 300 / 8 = 37. c cannot be zero
				// here, because the loop only runs when files exist.
				progressBar.Value = 100 * c1 / c;
                Application.DoEvents();
				if (abortReading) {
					break;
				}
			}

			// highlight & sorting
			highlighText(highlighterBox.Text);
			// Reapplies the saved sort with an explicit direction, so the direction is not
			// toggled.
			sort(sortColumnIndex, sortAsc);
			FileList.EndUpdate();

			fillParentPath(dir);
			
			// The folder being left, not the new one, goes onto history.
			if (!string.IsNullOrEmpty(currentChosenDir)) {
				history.Add(currentChosenDir);
				refreshHistoryTooltip();
			}
			backBtn.Enabled = (history.Count > 0);

			DirectoryBox.Text = dir.FullName;
			currentChosenDir = dir.FullName;
			progressBar.Visible = false;
			progressBar.ShowInTaskbar = false;
			// abortReading stays raised after a finished read; the next selectDirectory1 clears it
			// at its start.
			abortReading = true;
			// Selecting the first row, the parent row, raises ItemSelectionChanged, which
			// refreshes the OK state and the preview.
			if (FileList.Items.Count > 0) {
				FileList.Items[0].Selected = true;
			}
		}

		/// <summary>
		/// Date filter keyed by the FilterByDateBox index: 0 keeps files changed within the last
		/// month, 1 within the last three months, and 2 keeps everything. With index 0, a file
		/// written on 10 March passes on 5 April, because 10 April is not earlier than now, and
		/// fails on 15 April.
		/// </summary>
		private bool shallowFilter(FileInfo fi) {
			DateTime fileDate = fi.LastWriteTime;
			switch (FilterByDateBox.SelectedIndex) {
				case 0:
					fileDate = fileDate.AddMonths(1);
					break;
				case 1:
					fileDate = fileDate.AddMonths(3);
					break;
				case 2:
					return true;
			}
			return fileDate.CompareTo(DateTime.Now) >= 0;
		}

		/// <summary>
		/// Rebuilds the breadcrumb label. Ancestors are collected by walking GetParent up to the
		/// root and reversed into root-first order. Each ancestor becomes a link over its name with
		/// its full path as LinkData, and the current folder's name is appended as plain text.
		/// </summary>
		protected void fillParentPath(DirectoryInfo dir) {
			List<DirectoryInfo> parents = new List<DirectoryInfo>();
			string thisDirName = dir.Name;
			while (Directory.GetParent(dir.FullName) != null) {
				dir = Directory.GetParent(dir.FullName);
				parents.Add(dir);
			}
			parents.Reverse();
			FastNavLinkLabel.Links.Clear();
			FastNavLinkLabel.Text = "";
			foreach (DirectoryInfo parent in parents) {
				// The link starts at the text length before the append, so each link spans exactly
				// its own name.
				int lastLength = FastNavLinkLabel.Text.Length;
				FastNavLinkLabel.Text += parent.Name + Path.DirectorySeparatorChar;
				var link = new LinkLabel.Link(lastLength, parent.Name.Length, parent.FullName);
				link.Description = "Каталог "+parent.Name;
				FastNavLinkLabel.Links.Add(link);
			}
			FastNavLinkLabel.Text += thisDirName;
		}

		/// <summary>
		/// Enter in the folder box navigates to the typed path; an empty box shows the drive list.
		/// </summary>
		private void DirectoryBox_KeyUp(object sender, KeyEventArgs e) {
            if (e.KeyCode != Keys.Return)
                return;
			selectDirectory(DirectoryBox.Text);
		}

		private void SelectDirBtn_Click(object sender, EventArgs e) {
			using (FolderBrowserDialog fbd = new FolderBrowserDialog()) {
				fbd.SelectedPath = currentChosenDir;
				fbd.ShowNewFolderButton = false;
				if (fbd.ShowDialog() != DialogResult.OK)
					return;
				// Choosing a folder while a read is running raises abortReading, so the running
				// loop stops at its next check.
				if (isReadingFolder)
					abortReading = true;
				selectDirectory(fbd.SelectedPath);
			}
		}

		/// <summary>
		/// In multi-select mode, any valid checked or selected file closes the dialog at once.
		/// Otherwise OK acts on a single selected row without closing: a folder row navigates into
		/// it, the marker row lists per-organization archive folders, and a row with a null Tag
		/// shows the drive list. All other cases, including several selected rows, close with OK,
		/// and execute then validates the files.
		/// </summary>
		private void okBtn_Click(object sender, EventArgs e) {
			if (IsMultiSelect && isAnyFileChosen(false)) {
				this.DialogResult = DialogResult.OK;
				this.Close();
                return;
			}

            if (FileList.SelectedItems.Count == 0)
				return;
			else if (FileList.SelectedItems.Count == 1) {
				if (FileList.SelectedItems[0].Tag is DirectoryInfo) {
					selectDirectory((FileList.SelectedItems[0].Tag as DirectoryInfo).FullName);
                    return;
				} else if (FileList.SelectedItems[0].Tag == (object)"#NP_MINI_DIRS") {
					fillNPMiniFolders();
					return;
				} else if (FileList.SelectedItems[0].Tag == null) {
					selectDirectory(null);
                    return;
				}
            }
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Pairs an abonent with a KPP and a tax office code.
		/// </summary>
		public struct NPInfo {
			public CourierAbonent np;
			public string kpp, taxcode;
		}

		/// <summary>
		/// Получить список неплательщиков и привязанных к ним через РВП их собственных фрагментов и др.
		/// </summary>
		/// <returns></returns>
		public static List<NPInfo> GetNPList(bool withKPPRoutes = true) {
			// The local organization is added first, with its own KPP and tax office code. When
			// withKPPRoutes is true, each child of the first МаршрутыПредставления element in its
			// extended XML adds another entry for the same organization, taking the tax code from
			// the first child and the KPP from the second; entries too short to index are skipped.
			// If the РежимУП property is "true" in any letter case, every non-deleted, non-blocked
			// ПредстЛицо abonent is appended in name order.
			List<NPInfo> nps = new List<NPInfo>();

			//этап 1 - наша НО как неплательщик 
			CourierAbonent np = CourierEngine.Instance.LocalOrganization;
			nps.Add(new NPInfo() { np = np, kpp = np.getExtProperty("КПП"), taxcode = np.getExtProperty("КодНО") });

			//этап 2 - маршруты представления по нашей ННП
			if (withKPPRoutes) {
				var npinfo = np.getExtInfoXml();
				var routes = npinfo.GetElementsByTagName("МаршрутыПредставления");
				if (routes.Count > 0 && routes[0].ChildNodes.Count > 0) {
					foreach (XmlNode r in routes[0].ChildNodes) {
						try {
							string taxcode = r.ChildNodes[0].InnerText; // direction code (УПО external number)
							string kpp = r.ChildNodes[1].InnerText; // NP pattern (KPP)
							nps.Add(new NPInfo() { np = np, kpp = kpp, taxcode = taxcode });
						} catch { }
					}
				}
			}

			//этап 3 - неплательщики в пределах ПУНО, имеющие собственных представлителей с установленным режимом УП
			if (np.getExtProperty("РежимУП").Equals("true", StringComparison.OrdinalIgnoreCase)) {
				List<CourierAbonent> PLs = AGenericDBRecord.getAll<CourierAbonent>("ABN_TYPE='ПредстЛицо' AND ABN_DELETED=0 AND ABN_BLOCKED=0", "ABN_NAME");
				foreach (CourierAbonent pl in PLs) {
					nps.Add(new NPInfo() { np = pl, kpp = pl.getExtProperty("КПП"), taxcode = pl.getExtProperty("КодНО") });
				}
			}

			return nps;
		}

		/// <summary>
		/// Replaces the list with archive folders built as StartupPath\NP\dekl\BASE + code + KPP +
		/// "_" + Id + \ARHIV for each entry of GetNPList without routes. Only folders that exist
		/// are listed, and representative rows are shown in blue.
		/// </summary>
		private void fillNPMiniFolders() {
			FileList.Items.Clear();
			List<NPInfo> nps = GetNPList(false);

			string miniRoot = Application.StartupPath + "\\NP\\dekl\\";
			foreach (NPInfo np in nps) {
				string path = miniRoot + "BASE" + np.np.code + np.kpp + "_" + np.np.Id + "\\ARHIV";
					
				if (Directory.Exists(path)) {
					addSpecialFolderItem(path, np.np.code + " " + np.np.Name, (np.np.type == "ПредстЛицо") ? Color.Blue : Color.Black, "folder_documents.png");
				}
			}
		}

		private void FileList_DoubleClick(object sender, EventArgs e) {
			// Double click reuses the OK logic, so it opens folders and accepts files.
			okBtn_Click(okBtn, null);
		}

		private void cancelBtn_Click(object sender, EventArgs e) {
			// While a folder is being read, Cancel only stops the read; a second click closes the
			// dialog.
			if (isReadingFolder) {
				abortReading = true;
				return;
			}
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void FileList_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e) {
			// OK is enabled only when isAnyFileChosen finds a usable file. The preview then
			// follows the newly selected row: folder rows list their content, file rows show the
			// plugin's preview, and deselection clears it.
			bool anyFileChosen = isAnyFileChosen(false);
			okBtn.Enabled = anyFileChosen;

			if (e == null || !e.IsSelected) {
				PreviewBox.Text = "";
				return;
			}
			object selectedObject = e.Item.Tag;
			if (selectedObject == null) {
				return;
			} else if (selectedObject is DirectoryInfo) {
				previewFolderContent(selectedObject as DirectoryInfo);
			} else if (selectedObject is IFileParsingFilter) {
				previewFileContent(selectedObject as IFileParsingFilter);
			}
		}

		/// <summary>
		/// Virtual so that subclasses can render their own preview; the default shows the plugin's
		/// text.
		/// </summary>
		protected virtual void previewFileContent(IFileParsingFilter iFileParsingFilter) {
			previewLabel.Text = "Предпросмотр файла (первые 32кб)";
			PreviewBox.Clear();
			PreviewBox.Text = iFileParsingFilter.getFilePreview();
		}

		/// <summary>
		/// Setting the selection color and font with the caret at the end makes the appended line
		/// take that formatting.
		/// </summary>
		protected void addToPreviewBox(string s, Color color, Font font) {
			PreviewBox.SelectionColor = color;
			if (font != null) {
				PreviewBox.SelectionFont = font;
			} else {
				PreviewBox.SelectionFont = PreviewBox.Font;
			}
			PreviewBox.AppendText(s + "\r\n");
		}

		/// <summary>
		/// Lists subfolders in bold, then the files that pass the same masks and date filter as the
		/// list, before any parsing. Both fonts are created on each call and disposed at the end.
		/// </summary>
		protected virtual void previewFolderContent(DirectoryInfo directoryInfo) {
			Font font = new Font(PreviewBox.Font, FontStyle.Bold);
			Font font1 = new Font(PreviewBox.Font.Name, PreviewBox.Font.Size + 1, FontStyle.Bold);
			PreviewBox.Clear();

			// A folder that has vanished since listing gets only a message in the label.
			if (!Directory.Exists(directoryInfo.FullName)) {
				previewLabel.Text = "Папка " + directoryInfo.Name + " отсутствует (удалена или перемещена - обновите каталог!)";
				return;
			}
			
			previewLabel.Text = "Содержимое папки " + directoryInfo.Name;
			try {
				DirectoryInfo[] dirs = directoryInfo.GetDirectories();
				if (dirs.Length > 0) {
					addToPreviewBox("Вложенные папки:", Color.Blue, font);
				}
				foreach (DirectoryInfo dir in dirs) {
					addToPreviewBox(dir.Name, Color.Black, font);
				}
				
				List<FileInfo> files = new List<FileInfo>();
				string[] masks = filterMask.Split(new char[] { ';' });
				foreach (string mask in masks) {
					FileInfo[] files1 = directoryInfo.GetFiles(mask);
					foreach (FileInfo file1 in files1) {
						if (shallowFilter(file1))
							files.Add(file1);
					}
				}
				if (files.Count > 0) {
					addToPreviewBox("Файлы, подходящие по маске:", Color.Blue, font1);
				}
				foreach (FileInfo file in files) {
					addToPreviewBox(file.Name, Color.Black, null);
				}
			}catch(Exception ex) {
				PreviewBox.Text = "Ошибка: " + ex.Message;
			}
			font.Dispose();
			font1.Dispose();
		}

		private void FastNavLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			selectDirectory(e.Link.LinkData as string);
		}

		/// <summary>
		/// The back button tooltip lists history newest first.
		/// </summary>
		protected void refreshHistoryTooltip() {
			StringBuilder ts = new StringBuilder();
			for (int i = history.Count - 1; i >= 0; i--) {
				ts.AppendLine(history[i]);
			}
			toolTip1.SetToolTip(backBtn, ts.ToString());
		}

		/// <summary>
		/// Pops the last folder and opens it. Opening pushes the folder being left onto history, so
		/// the second pop removes that entry again: with history [A, B] while C is shown, back
		/// opens B and history ends as [A].
		/// </summary>
		private void backBtn_Click(object sender, EventArgs e) {
			if (history.Count > 0) {
				string prevDir = history[history.Count - 1];
				history.RemoveAt(history.Count - 1);
				if (!string.IsNullOrEmpty(prevDir) && Directory.Exists(prevDir)) {
					selectDirectory(prevDir);
				}
				if (history.Count > 0) {
					history.RemoveAt(history.Count - 1);
				}
			}
			backBtn.Enabled = (history.Count > 0);
			refreshHistoryTooltip();
		}

		private void homeBtn_Click(object sender, EventArgs e) {
			// Shows the drive list without touching history or isReadingFolder.
			selectMyComputer();
		}

		private void textBox1_KeyUp(object sender, KeyEventArgs e) {
			// Re-runs highlighting on every key release inside one BeginUpdate/EndUpdate pair;
			// errors are ignored.
			FileList.BeginUpdate();
			try {
				highlighText(highlighterBox.Text);
			}catch (Exception) {
				//silence
			}
			FileList.EndUpdate();
		}

		/// <summary>
		/// Выделяет объекты значком, если они содержат заданный фрагмент текста
		/// </summary>
		/// <param name="fragment">фрагмент текста</param>
		private void highlighText(string fragment) {
			// For rows whose text or any subitem contains the fragment, ignoring case, the icon is
			// swapped to the flag; other searchable rows get the plain file icon. Folder rows,
			// folder shortcut rows and rows without an icon are left alone. The box turns red when
			// nothing matched.
			bool found = false;
			fragment = fragment.ToLower();
			foreach (ListViewItem item in FileList.Items) {
				if (fragment.Length == 0) {
					item.ImageIndex = fileIconIndex;
					return;
				}
				if (item.ImageIndex != folderIconIndex && item.ImageIndex != folderLinkIconIndex && item.ImageIndex >= 0) {
					string s = item.Text + "\r\n";
					foreach (ListViewItem.ListViewSubItem subItem in item.SubItems) {
						s += subItem.Text + "\r\n";
					}
					s = s.ToLower();

					if (s.Contains(fragment)) {
						item.ImageIndex = highlightIconIndex;
						found = true;
					}else {
						item.ImageIndex = fileIconIndex;
					}
				}
			}
			if (found || fragment.Length == 0) {
				highlighterBox.BackColor = Color.White;
			}else {
				highlighterBox.BackColor = Color.Red;
			}
		}

		private void FileList_ColumnClick(object sender, ColumnClickEventArgs e) {
			// Header click with no direction given: it toggles on the current column and starts
			// ascending on a new one.
			sort(e.Column, null);
		}

		private void DirectoryBox_SelectedIndexChanged(object sender, EventArgs e) {
			// Wired to SelectionChangeCommitted, so it runs only on the user's picks. A recent
			// folder that fails to open is deselected, and the drive list is shown.
			if (DirectoryBox.SelectedIndex < 0)
				return;

			if (!selectDirectory(DirectoryBox.SelectedItem.ToString())) {
				DirectoryBox.SelectedIndex = -1;
				selectMyComputer();
			}
		}

		private void FileList_KeyUp(object sender, KeyEventArgs e) {
            // Ctrl+A in multi-select mode checks every file row and unchecks all the others.
            if (e.Control && e.KeyCode == Keys.A && IsMultiSelect) {
                // выделить все обрабатываемые файлы
                FileList.BeginUpdate();
                foreach (ListViewItem item in FileList.Items) {
                    item.Checked = item.Tag is IFileParsingFilter;
                }
                FileList.EndUpdate();
            }
        }

		private void button1_Click(object sender, EventArgs e) {
			// Selects exactly the rows currently flagged by highlighText.
			FileList.BeginUpdate();
			foreach (ListViewItem item in FileList.Items) {
				item.Selected = item.ImageIndex == highlightIconIndex;
			}
			FileList.EndUpdate();
		}

		private void ExtChooseFileDlg_Shown(object sender, EventArgs e) {
			// The first read waits until the form is visible, so the progress bar and Cancel are
			// usable during it.
			if (Directory.Exists(lastChosenDir))
				selectDirectory(lastChosenDir);
			else
				selectDirectory(Application.StartupPath);
		}

		private void FilterByDateBox_SelectedIndexChanged(object sender, EventArgs e) {
			// Also handles markAlreadyImported changes. It reloads the current folder so the date
			// filter and strike-out apply, then stores the index in the static field that
			// saveState persists.
			if (!isInitialized)
				return;

			selectDirectory(DirectoryBox.Text);
			filterByDateSelectedIndex = FilterByDateBox.SelectedIndex;
		}

		private void showPreviewBox_CheckedChanged(object sender, EventArgs e) {
			// Collapses the right pane instead of just clearing it.
			splitContainer1.Panel2Collapsed = !showPreviewBox.Checked;
		}

		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // Uses the help page named by the plugin passed to execute.
            engine.performAction("HELP ONLINE " + filterPlugin.getOnlineHelpPage());
		}

		private void MyDocsBtn_Click(object sender, EventArgs e) {
			selectDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
		}

		private void DesktopBtn_Click(object sender, EventArgs e) {
			selectDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
		}
        

		private void FileList_ItemCheck(object sender, ItemCheckEventArgs e) {
			// Vetoes checking any row that is not a file by forcing its new state back to
			// unchecked.
			ListViewItem item = FileList.Items[e.Index];
			if (item.Tag is IFileParsingFilter) {
				return;
			}
			e.NewValue = CheckState.Unchecked;
		}

		private void FileList_ItemChecked(object sender, ItemCheckedEventArgs e) {
			// Check changes recompute FileNames and the OK state, as selection changes do.
			bool anyFileChosen = isAnyFileChosen(false);
			okBtn.Enabled = anyFileChosen;
		}

        /// <summary>
        /// Turns grayed file rows into checked ones and unchecks every non-file row.
        /// </summary>
        private void fixCheckStates() {
			foreach (ListViewItem item in FileList.Items) {
				if (item.Tag is IFileParsingFilter) {
					if (item.StateImageIndex == grayedIconIndex) {
						item.Checked = true;
						item.StateImageIndex = checkedIconIndex;
					}
				} else {
					item.Checked = false;
				}
			}
		}

		/// <summary>
		/// Delegate for FileList.IsItemGrayed: every row without a parser Tag is drawn grayed.
		/// </summary>
		private bool isItemGrayed(ListViewItem item) {
			return !(item.Tag is IFileParsingFilter);
		}
	}
}
