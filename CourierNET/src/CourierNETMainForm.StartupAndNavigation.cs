/*
 * Builds the main window at startup and routes the user's clicks on it to the GUI helper and the
 * engine. The constructor first loads the saved user settings, repairing or resetting them if they
 * are broken, then shows the splash screen, builds the controls and calls initEngine. If that
 * succeeds it fills in the database info, shows or hides the dev-mode items and runs the welcome
 * wizard on first run. After that, menu and toolbar items pass their Tag strings to
 * actionDispatcher, tree nodes select folders, and links in local preview pages run engine web
 * actions. Document list selections go to gui.OnDocSelected, with the ignoreDocSelectEvents and
 * selectionEventsHappened flags used to batch them. Every handler that uses gui depends on
 * initEngine having created it, which is why the browser events check gui for null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Runtime;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.Properties;
using MelveLin.GUI;
using MelveLin.util;
using MelveLin.engine;

namespace Courier.NET
{
	public partial class CourierNETMainForm : System.Windows.Forms.Form, IGenericArmMainForm
	{
		public CourierNETMainForm()
		{
			// The start time is used only to log how long initialization took.
			DateTime startTime = DateTime.Now;
			SplashForm splashScreen = null;
			//Fast exit point (for VS.Win GUI Designer)
			if (!DesignMode)
			{
				ToolStripManager.RenderMode = ToolStripManagerRenderMode.Professional;

				RennefenLogger.info("===Запуск приложения===");
				try
				{
					// FirstRun is true while this build's settings have never been saved. Upgrade
					// copies the values from the previous version's user settings, and FirstRun is
					// then saved as false so the import happens only once.
					if (Settings.Default.FirstRun)
					{
						//Import old settings
						RennefenLogger.info("Импортируем настройки из более старой версии...");
						Settings.Default.Upgrade();

						Settings.Default.FirstRun = false;
						Settings.Default.Save();
					}
				}
				catch (Exception e)
				{
					// If reading or upgrading fails, the settings are reset to their defaults and
					// saved.
					RennefenLogger.warn("Ошибка чтения настроек: " + e.Message);
					//Попробуем сбросить настройки, если нечего импортировать или там мусор
					try
					{
						Settings.Default.Reset();
						Settings.Default.FirstRun = false;
						Settings.Default.Save();
					}
					catch (Exception xx)
					{
						RennefenLogger.warn("Ошибка сброса настроек: " + xx.Message);
						//И вообще удалим user.config, если сброс не удался
						try
						{
							string fname = xx.Message;
							if (xx.InnerException != null)
							{
								fname += xx.InnerException.Message;
							}
							fname = fname.ToLower();
							fname = fname.Substring(0, fname.IndexOf("user.config") + "user.config".Length);
							fname = fname.Substring(fname.LastIndexOf(":") - 1);
							File.Delete(fname);
							Settings.Default.Reset();
						}
						catch
						{ }

						MessageBox.Show("Не удалось считать настройки приложения - файл настроек пуст или испорчен!\r\n" +
							"АРМ попробует устранить проблему автоматически и завершит работу.\r\n" +
							"Если приложение не сможет инициализироваться при следующем старте - найдите в сообщении об ошибке путь к файлу " +
							"user.config" +
							" и удалите его вручную либо обратитесь в Службу Поддержки.");
						// The application restarts and this process exits, so the constructor
						// never carries on with unreadable settings.
						Application.Restart();
						Environment.Exit(0);
					}
				}

				//show splash screen
				splashScreen = GenericArmGUI.showSplash();
				GenericArmGUI.updateSplashState("Инициализация...", 0d);
			}

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			if (!DesignMode)
			{
				try
				{
					// If the icon cannot be taken from the executable, the form keeps the icon set
					// in the designer.
					this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
				}
				catch
				{ }

				// Pending window messages are processed here so the splash screen can repaint
				// before the slow engine initialization.
				Application.DoEvents();
				//init CourierEngine
				isEngineOK = initEngine();
				// initEngine has already reported the error, so the splash screen is hidden and
				// the process ends.
				if (!isEngineOK)
				{
					if (splashScreen != null && !splashScreen.IsDisposed)
						splashScreen.Visible = false;
					Environment.Exit(0);
					return;
				}
				else
				{
					//Restore Selected node
					MainTreeView.SelectedNode = MainTreeView.Nodes[0];
				}

				// This must run after initEngine, because it reads the provider and connection of
				// the engine singleton and uses gui.userLogin.
				fillDBInfo();
				//Debug mode only stuff & bookmarks
				перегруппировкаКнопок2ToolStripMenuItem.Visible = GenericArmEngine.devMode;
				FSSMenuItem.Visible = GenericArmEngine.devMode;
				repQueryGeneratorItem.Visible = GenericArmEngine.devMode;
				RennefenLogger.info("===Конец инициализации приложения, затрачено " + (DateTime.Now - startTime).TotalMilliseconds + "мс===");

				// An empty local organization code is treated as the first run. After the welcome
				// wizard, the file importRegData.xml is looked up by a relative path in the
				// current directory. The organization is refreshed only if the import action
				// reports success, but it is set as local organization, the caption is updated and
				// the main folder is opened whenever the file exists.
				bool isFirstRun = string.IsNullOrEmpty(CourierEngine.Instance.LocalOrganization.code);
				if (isFirstRun)
				{
					engine = CourierEngine.Instance;
					engine.performAction("WELCOME_WIZARD");
					const string impFName = "importRegData.xml";
					if (File.Exists(impFName))
					{
						if (engine.performAction("IMPORT_LANLENOR_CARD lanlenor " + impFName))
							engine.LocalOrganization.refresh();
						engine.setLocalOrganization(engine.LocalOrganization);
						gui.updateMainFormCaption();
						gui.selectFolder("DOCMAIN");
					}
				}

				if (GenericArmEngine.devMode)
				{
					запуститьЭмуляциюCSCPToolStripMenuItem.Visible = true;
					остановитьЭмуляциюCSCPToolStripMenuItem.Visible = true;
					fileExchangeToolStripMenuItem.Visible = true;
				}
				// In dev mode the browser's own context menu stays available. Otherwise the form's
				// browserMenuStrip is used as the preview's context menu.
				PreviewArea.IsWebBrowserContextMenuEnabled = GenericArmEngine.devMode;
				PreviewArea.WebBrowserShortcutsEnabled = true;
				if (!GenericArmEngine.devMode)
				{
					PreviewArea.ContextMenuStrip = this.browserMenuStrip;
				}
				DebugMenuItem.Visible = GenericArmEngine.devMode;
			}
			gui.refreshCryptoProItemTooltip();
		}

		private void fillDBInfo()
		{
			// The database button appears only for the "SQL" provider. If the connection is not a
			// SqlConnection, the button is shown with its icon but keeps its designer text.
			DBInfoBtn.Visible = CourierEngine.Instance.dbProv == "SQL";
			if (!DBInfoBtn.Visible)
			return;
			DBInfoBtn.Image = GenericArmGUI.iconsCache.getIcon("database.png", 16);
			SqlConnection conn = CourierEngine.Instance.getDBConnection() as SqlConnection;
			if (conn != null)
			{
				DBInfoBtn.Text = conn.DataSource;
                DBInfoBtn.AutoToolTip = true;
                // A null database name becomes an empty string. The name is also stored in
                // GenericArmEngine.DBName, and the tooltip lists server, database and
                // login@workstation.
                string dbname = DBHelper.executeScalar<string>("select db_name()", new object[0]);
				if (dbname == null)
					dbname = "";
                GenericArmEngine.DBName = dbname;
				DBInfoBtn.ToolTipText = "Сервер БД: " + conn.DataSource + "\r\n";
				DBInfoBtn.ToolTipText += "База данных: " + dbname + "\r\n";
				DBInfoBtn.ToolTipText += "Пользователь: " + gui.userLogin + "@" + conn.WorkstationId;
			}
		}

		/// <summary>
		/// Returns false if any step throws, after trying to show the error in an ErrorBox, whose
		/// own failure is ignored. The caller then exits the process.
		/// </summary>
		private bool initEngine()
		{
			try
			{
				//gui
				gui = new Courier.NET.GUI.CourierGUI(this);

				gui.loadUserColors();
				GenericArmGUI.setListViewColors(DocList);
				GenericArmGUI.setListViewColors(HistoryList);

				WebBackBtn.Image = GenericArmGUI.iconsCache.getIcon("1leftarrow.png", 16);
				WebFwdBtn.Image = GenericArmGUI.iconsCache.getIcon("1rightarrow.png", 16);
				WebRefreshBtn.Image = GenericArmGUI.iconsCache.getIcon("reload.png", 16);
				WebStopBtn.Image = GenericArmGUI.iconsCache.getIcon("stop.png", 16);
				openInExtBrowserBtn.Image = GenericArmGUI.iconsCache.getIcon("network.png", 16);

				HomeBtn.Image = GenericArmGUI.iconsCache.getIcon("folder_home.png", 16);
				FAQBtn.Image = GenericArmGUI.iconsCache.getIcon("ktip.png", 16);
				ForumBtn.Image = GenericArmGUI.iconsCache.getIcon("agt_forum.png", 16);
				WarningImg.Image = GenericArmGUI.iconsCache.getIcon("messagebox_warning.png", 32);
				WizardPanel.BackgroundImage = GenericArmGUI.iconsCache.getIcon("pinkgradient_vm.png");
				wizardBtn.Image = GenericArmGUI.iconsCache.getIcon("Startup Wizard.png", 64);
				pictureBox2.Image = GenericArmGUI.iconsCache.getIcon("switchuser.png", 32);
                PreviewDocBtn.Image = GenericArmGUI.iconsCache.getIcon("kdvi.png", 16);
				TextPreviewBtn.Image = GenericArmGUI.iconsCache.getIcon("file_doc.png", 16);
                ExtDocInfoBtn.Image = GenericArmGUI.iconsCache.getIcon("linewidth.png", 16);
                AdvActionsBtn.Image = GenericArmGUI.iconsCache.getIcon("ktip.png", 16);

				// The theme and view settings are applied after gui exists, since both call into
				// it.
				selectTheme();
				simpleModePanel.BackgroundImage = GenericArmGUI.ToolbarGradientImage;
				loadViewSettings();
				// ToString(4) prints all four version parts, for example "2.0.50727.3053".
				DotNetVersLabel.Text = ".NET " + Environment.Version.ToString(4); //major.minor.build.revision
				Version minRequiredVersion;
				try
				{
					minRequiredVersion = new Version("2.0.50727.3053");
					// CompareTo greater than zero means the required version is newer than the
					// running one. For example, a runtime of 2.0.50727.1433 turns the label red
					// and shows the warning, while 4.0.30319 passes. Any failure in this check is
					// ignored.
					if (minRequiredVersion.CompareTo(Environment.Version) > 0)
					{
						DotNetVersLabel.ForeColor = Color.Red;
						gui.showWarningMessage("Внимание! Обнаруженная у Вас версия .NET Framework " + DotNetVersLabel.Text +
							" ниже минимально требуемой для корректной работы .NET 2.0SP2 (2.0.50727.3053)!\r\n" +
							"Пожалуйста, установите .NET Framework 4.0 Client Profile (или, как минимум, .NET 2.0 SP2, хотя этот вариант менее предпочтителен).");
					}
				}
				catch
				{ }
				DotNetVersLabel.Image = GenericArmGUI.iconsCache.getIcon("blockdevice.png", 16);

				//set Cryptopro version
				string CPversion = CourierPluginMaintaince.SystemInfoPlugin.getCryptoProVersion();
				// An empty version string means CryptoPro was not found, and the item is shown in
				// red.
				CryptoProItem.Text = string.IsNullOrEmpty(CPversion) ? "CryptoPro не установлен!" : "CryptoPro " + CPversion;
				if (string.IsNullOrEmpty(CPversion))
				{
					CryptoProItem.ForeColor = Color.Red;
				}
				CryptoProItem.Image = GenericArmGUI.iconsCache.getIcon("encrypted.png", 16);

				//RAS connection
				string rasconn = CourierEngine.Instance.getSetting("Connection", "RASEntry");
				RASLabel.Image = GenericArmGUI.iconsCache.getIcon("network.png", 16);
				// An empty RAS entry setting is shown as "LAN".
				RASLabel.Text = "Подключение:" + (string.IsNullOrEmpty(rasconn) ? "LAN" : rasconn);

				// A ToolbarBtnOrder value of 1 selects the alternative toolbar button order.
				if (Settings.Default.ToolbarBtnOrder == 1)
					ReorderToolbarButtons();
			}
			catch (Exception e)
			{
				try
				{
					ErrorBox box = new ErrorBox();
					box.showErrorMessage("Ошибка инициализации приложения, приложение будет закрыто!", e);
				}
				catch(Exception)
				{ }

				return false;
			}
			return true;
		}

		/*************** Actions ***************/
		public void actionDispatcher(object sender, EventArgs e)
		{
			// One handler shared by menu and toolbar items. The item's Tag holds the engine action
			// name and must be a string or null, or the cast throws. Items with no Tag or an empty
			// Tag do nothing.
			String action = null;
			if(sender is ToolStripItem)
			{
				action = (String)(sender as ToolStripItem).Tag;
			}
			else if(sender is MenuItem)
			{
				action = (String)(sender as MenuItem).Tag;
			}

			if (string.IsNullOrEmpty(action))
			{
				return;
			}

			gui.engine.performAction(action);
		}

		/*************** Tree ***************/
		private void MainTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			//Update caption when current LocalOrg changes
			if(sender == LocalOrgTree)
			{
				// The caption is updated only when the event comes from the local organization
				// tree. The folder action is still read from MainTreeView's selected node.
				gui.updateMainFormCaption();
			}
			String action = (String)MainTreeView.SelectedNode.Tag;
			if (!string.IsNullOrEmpty(action))
			{
				try
				{
					// A failure while opening the folder is shown as a message instead of being
					// thrown.
					gui.selectFolder(action);
				}
				catch (Exception ex)
				{
					gui.showErrorMessage(ex.Message);
				}
			}
		}

		/*************** Preview Area ***************/
		//navigation event goes BEFORE actual url loading
		private void PreviewArea_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			e.Cancel = PreviewArea.Url != null && PreviewArea.Url.AbsoluteUri.StartsWith("file://") && gui.engine.performWebAction(e.Url.AbsoluteUri);
            if (e.Cancel)
            {
                URLLabel.Text = "";
            }
            else
            {
                String url = e.Url.AbsoluteUri;
                // URLs of 64 characters or more are shortened to their first 32 and last 32
                // characters around "...", with the full URL in the tooltip. A 100-character URL
                // is shown as 67 characters.
                if (url.Length < 64)
                    URLLabel.Text = url;
                else
                {
                    URLLabel.Text = url.Substring(0, 32) + "..." + url.Substring(url.Length - 32);
                    URLLabel.ToolTipText = url;
                }
            }
            // The external browser button is enabled only for http or https targets that were not
            // handled as actions.
            openInExtBrowserBtn.Enabled = e.Url.AbsoluteUri.ToLower().StartsWith("http") && !e.Cancel;
		}

		/*************** Doc List ***************/
		public void DocList_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			// During a bulk selection the events are only counted; SelectAll replays them once
			// afterwards.
			if (ignoreDocSelectEvents)
			{
				selectionEventsHappened = true;
				return;
			}
			selectionEventsHappened = false;
			int selcount = DocList.SelectedItems.Count;
			// The header buttons work only when exactly one document is selected. For any other
			// count, the related documents and history lists are cleared.
			previewHeadersPanel.Enabled = (selcount == 1);
			if (selcount != 1)
			{
				RelatedDocList.Items.Clear();
				HistoryList.Items.Clear();
			}

			// The preview is updated only while the first tab is active.
			if(MainTabControl.SelectedIndex != 0) return;
			highlightPreviewBtn(PreviewDocBtn);

			//Nothing of interest, close previews
			if (e == null || !e.IsSelected || selcount > 1)
			{
				//Only call event if something got deselcted
				//otherwise we got ritual infinite loop of DocList_ItemSelectionChanged(null)
				if (selcount > 0 || sender == this)
					if (selcount != 1)
					{
						// With several documents selected, the preview is cleared. If exactly one
						// is left after a deselection, or after the replay with e null, that
						// document is shown.
						lastSelected = null;
						gui.OnDocSelected(null);
					}
					else
					{
						lastSelected = gui.getSelectedDocument();
						gui.OnDocSelected(lastSelected);
					}
            		return;
			}

			// Normal single selection: the document is taken from the item's Tag.
			lastSelected = (e.Item.Tag as CourierDocument);
			gui.OnDocSelected(lastSelected);
		}

		private void DocList_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			gui.onDocListColumnClick(e.Column);
			gui.setColumnSortIcon(gui.currSortByN, gui.currSortAsc);
		}

		private void DocList_DoubleClick(object sender, EventArgs e)
		{
			// EDIT is performed if it is enabled; otherwise VIEW is performed without checking
			// whether it is enabled.
			GenericArmAction ac = GenericArmEngine.ActionList.getAction("EDIT");
			if (ac.ActionEnabled)
			{
				gui.engine.performAction("EDIT");
				return;
			}
			ac = GenericArmEngine.ActionList.getAction("VIEW");
			gui.engine.performAction("VIEW");
		}

		private void MainTabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only tabs 0 and 1 are stored as the current main tab; the history tab is not.
			if (MainTabControl.SelectedIndex < 2)
			{
				gui.CurrentMainTabIndex = MainTabControl.SelectedIndex;
				gui.totalDocsCount = DocList.Items.Count;
			}

			//enable and fill intellectual docs list on tab change
			if (MainTabControl.SelectedIndex == 1)
			{
				RelatedDocList.Items.Clear();
				gui.fillRelatedDocs();
			}

			if (MainTabControl.SelectedIndex == 2)
			{
				gui.fillDocHistory();
				gui.totalDocsCount = DocList.Items.Count;
				// The status shows the number of history records, with the noun form chosen from
				// the count by getWordFlexyForNumber.
				folderLabel.Text = "     " + HistoryList.Items.Count + " " + TextUtils.getWordFlexyForNumber(HistoryList.Items.Count, "запис", "ь", "и", "ей") + " в журнале";
			}
		}

		public void highlightPreviewBtn(ToolStripItem btn)
		{
			// Exactly the given button ends up checked. Passing any other item unchecks all four.
			PreviewDocBtn.Checked = (PreviewDocBtn == btn);
            TextPreviewBtn.Checked = (TextPreviewBtn == btn);
            ExtDocInfoBtn.Checked = (ExtDocInfoBtn == btn);
            AdvActionsBtn.Checked = (AdvActionsBtn == btn);
		}

		private void DocList_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
		{
			// Column headers are drawn by the system.
			e.DrawDefault = true;
		}

		private void attachmentsMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The attachments menu does not open when no attachment is selected.
			if (attachmentsList.SelectedItems.Count == 0)
			{
				e.Cancel = true;
			}
		}
		private void PreviewArea_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
		{
			try
			{
                if (gui == null || PreviewArea.Url == null)
					return;
				String addr = PreviewArea.Url.AbsoluteUri;
				// Progress is shown only for plain http: pages. Other addresses clear the status,
				// and any exception here is ignored.
				if (!addr.StartsWith("http:"))
				{
					GenericArmGUI.showState("");
					return;
				}
				//beware of (Total == 0) - no HTTP-Content-Range header, no reliable progress change
				if (e.CurrentProgress >= e.MaximumProgress)
				{
					//weird situation as noted above - 99% at total == 0
					GenericArmGUI.showState(addr);
				}
				else
					GenericArmGUI.showState("Загрузка " + PreviewArea.Url.AbsolutePath + "...", (int)(99d * e.CurrentProgress / e.MaximumProgress));
			}
			catch(Exception)
			{
			}
        }
        private void PreviewArea_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            if (gui == null)
                return;
            string addr = PreviewArea.Url.AbsoluteUri;
			if (!addr.StartsWith("http:"))
				return;
			GenericArmGUI.showState(addr);
			refreshWebButtons();
		}

		private void PreviewArea_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			if (gui == null)
				return;
			String addr = PreviewArea.Url.AbsoluteUri;
			if (!addr.StartsWith("http:"))
				return;

			GenericArmGUI.showState(addr);
			// Runs after each http page has finished loading, so the login fields exist by the
			// time they are filled.
			insertUserCredentialsForForum();
		}

		protected void insertUserCredentialsForForum()
		{
			this.engine = CourierEngine.Instance;
			try
			{
				// The login fields are filled only on the support forum's host, on the
				// yaf_login.aspx page, using the organization's email and its "ПарольСОЭД"
				// extended property. If the elements are missing, the exception is logged as a
				// warning.
				if (PreviewArea.Url.Host.Equals(new Uri(GenericArmEngine.SupportForum).Host, StringComparison.OrdinalIgnoreCase)
					&& PreviewArea.Url.LocalPath.ToLower().Contains("yaf_login.aspx"))
				{
                   PreviewArea.Document.GetElementById("forum_ctl03_Login1_UserName").SetAttribute("value", this.engine.LocalOrganization.email);
					PreviewArea.Document.GetElementById("forum_ctl03_Login1_Password").SetAttribute("value", this.engine.LocalOrganization.getExtProperty("ПарольСОЭД"));
				}
			}
			catch (Exception ex)
			{
				RennefenLogger.warn(ex.Message);
			}
		}

		private void обновленияToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The update form is disposed when its dialog closes.
			using (OnlineUpdateForm uf = new OnlineUpdateForm())
			{
				uf.ShowDialog();
			}
		}

		private void WebFwdBtn_Click(object sender, EventArgs e)
		{
			PreviewArea.GoForward();
			// The back and forward buttons are updated right away; Navigated updates them again
			// for http pages.
			refreshWebButtons();
		}

		public void refreshWebButtons()
		{
			WebFwdBtn.Enabled = PreviewArea.CanGoForward;
			WebBackBtn.Enabled = PreviewArea.CanGoBack;
		}
		private void WebBackBtn_Click(object sender, EventArgs e)
		{
			PreviewArea.GoBack();
			refreshWebButtons();
		}

		private void WebStopBtn_Click(object sender, EventArgs e)
		{
			PreviewArea.Stop();
		}

		private void WebRefreshBtn_Click(object sender, EventArgs e)
		{
			PreviewArea.Refresh();
		}

		private void webSearchBox_Enter(object sender, EventArgs e)
		{
			// "Поиск..." works as a gray placeholder. It is removed on focus and put back when the
			// field is left empty.
			if (webSearchBox.Text.Equals("Поиск..."))
				webSearchBox.Text = "";
			webSearchBox.ForeColor = Color.Black;
		}

		private void webSearchBox_Leave(object sender, EventArgs e)
		{
			if (webSearchBox.Text.Equals(""))
			{
				webSearchBox.Text = "Поиск...";
				webSearchBox.ForeColor = Color.Gray;
			}
		}

		private void SmallIconsItem_Click(object sender, EventArgs e)
		{
			// The check mark selects 16-pixel icons, otherwise 32-pixel ones.
			gui.updateIconsInToolBar(SmallIconsItem.Checked ? 16 : 32);
		}

		private void ShowLabelsItem_Click(object sender, EventArgs e)
		{
			gui.updateToolbarLabelsVisibility(ShowLabelsItem.Checked);
		}

		private void hideInactiveButtonsItem_Click(object sender, EventArgs e)
		{
			gui.updateInactiveButtonsVisibility(hideInactiveButtonsItem.Checked);
		}

		private void StandardThemeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The clicked theme item is checked and the others are unchecked. The gradient name is
			// passed to the toolbars, and an empty name means the standard look.
			StandardThemeToolStripMenuItem.Checked = (sender == StandardThemeToolStripMenuItem);
            AzureThemeToolStripMenuItem.Checked = (sender == AzureThemeToolStripMenuItem);
			MetallicThemeToolStripMenuItem.Checked = (sender == MetallicThemeToolStripMenuItem);
			OfficialThemeToolStripMenuItem.Checked = (sender == OfficialThemeToolStripMenuItem);

			if (StandardThemeToolStripMenuItem.Checked)
			{
				gui.setToolbarsBackground("");
			}
			else if (AzureThemeToolStripMenuItem.Checked)
			{
				gui.setToolbarsBackground("bluegradient");
			}
			else if (MetallicThemeToolStripMenuItem.Checked)
			{
				gui.setToolbarsBackground("graybluegradient");
			}
			else if (OfficialThemeToolStripMenuItem.Checked)
			{
				gui.setToolbarsBackground("bwgradient");
			}
		}

		private void webSearchBtn_Click(object sender, EventArgs e)
		{
			// An empty query or an empty search address does nothing.
			string queryTerm = webSearchBox.Text.Trim();
			if (queryTerm.Length == 0)
				return;
			string urlBase = OnlineSearchBox.Text;
			if (urlBase.Length == 0)
				return;
			gui.onlineSearch(queryTerm, urlBase);
		}

		private void webSearchBox_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				// Enter runs the search; null arguments are fine because the click handler does
				// not use them.
				webSearchBtn_Click(sender, null);
			}
		}

		private void fastSearchFwd_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Direction 1 searches forward and -1 searches backward.
			gui.fastSearch(fastSearchEdit.Text, 1);
		}

		private void fastSearchBack_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			gui.fastSearch(fastSearchEdit.Text, -1);
		}

		private void выходToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Close();
			Application.Exit();
		}

		private void SelectAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Per-item selection events are suppressed and repainting is batched while every item
			// is selected. If any events arrived, they are then replayed once with e null, which
			// the handler treats as a multi-selection.
			ignoreDocSelectEvents = true;
			DocList.BeginUpdate();
			foreach (ListViewItem item in DocList.Items)
			{
				item.Selected = true;
			}
			DocList.Select();
			DocList.EndUpdate();
			ignoreDocSelectEvents = false;

			//regenerate events on mass selection
			if (selectionEventsHappened)
				DocList_ItemSelectionChanged(DocList, null);
		}

		private void loadViewSettings()
		{
			// The menu check marks are restored from the settings first, then applied to the
			// toolbars.
			SmallIconsItem.Checked = Settings.Default.SmallIcons;
			ShowLabelsItem.Checked = Settings.Default.ButtonsText;
			hideInactiveButtonsItem.Checked = Settings.Default.HideInactiveButtons;

			gui.updateIconsInToolBar(SmallIconsItem.Checked ? 16 : 32);
			gui.updateToolbarLabelsVisibility(ShowLabelsItem.Checked);
			gui.updateInactiveButtonsVisibility(hideInactiveButtonsItem.Checked);
		}

		private void selectTheme()
		{
			//uncheck all first (VS.WF bug)
			StandardThemeToolStripMenuItem.Checked = false;
            AzureThemeToolStripMenuItem.Checked = false;
			MetallicThemeToolStripMenuItem.Checked = false;
			OfficialThemeToolStripMenuItem.Checked = false;

			if (StandardThemeToolStripMenuItem.Name == Settings.Default.Theme)
			{
				StandardThemeToolStripMenuItem.Checked = true;
				gui.setToolbarsBackground("");
			}
			else if (AzureThemeToolStripMenuItem.Name == Settings.Default.Theme)
			{
				AzureThemeToolStripMenuItem.Checked = true;
				gui.setToolbarsBackground("bluegradient");
			}
			else if (MetallicThemeToolStripMenuItem.Name == Settings.Default.Theme)
			{
				gui.setToolbarsBackground("graybluegradient");
				MetallicThemeToolStripMenuItem.Checked = true;
			}
			else if (OfficialThemeToolStripMenuItem.Name == Settings.Default.Theme)
			{
				gui.setToolbarsBackground("bwgradient");
				OfficialThemeToolStripMenuItem.Checked = true;
			}
		}

		private void AddCommentBtn_Click_1(object sender, EventArgs e)
		{
			// An empty comment is ignored. After it is added, the input and warning box are
			// cleared and the history is refilled.
			if (UserCommentBox.Text.Length == 0)
				return;
			gui.addComment(UserCommentBox.Text, WarningCommentBox.Checked);
			UserCommentBox.Text = "";
			WarningCommentBox.Checked = false;
			gui.fillDocHistory();
		}

		private void PreviewDocBtn_Click(object sender, EventArgs e)
		{
			// The header buttons are disabled while the preview is built and enabled again
			// afterwards.
			previewHeadersPanel.Enabled = false;
			highlightPreviewBtn(PreviewDocBtn);
			gui.previewDocument(gui.getSelectedDocument());
			previewHeadersPanel.Enabled = true;
		}

        private void ExtDocInfoBtn_Click(object sender, EventArgs e)
        {
            previewHeadersPanel.Enabled = false;
            highlightPreviewBtn(ExtDocInfoBtn);
            gui.showExtendedDocInfo();
            previewHeadersPanel.Enabled = true;

        }

        private void AdvActionsBtn_Click(object sender, EventArgs e)
        {
            previewHeadersPanel.Enabled = false;
            highlightPreviewBtn(AdvActionsBtn);
            gui.advertiseActions();
            previewHeadersPanel.Enabled = true;
        }


		private void previewHeadersPanel_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
		}

		private void MainTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			try
			{
				// A false abortCurrentListFilling cancels this selection change, sets the flag to
				// true and waits 500 ms. A later click then goes through, because the flag is
				// true. Exceptions are ignored.
				e.Cancel = !gui.abortCurrentListFilling;
				if (e.Cancel)
				{
					gui.abortCurrentListFilling = true;
					Thread.Sleep(500);
				}
			}
			catch (Exception)
			{ }
		}

		private void тестСтаройКриптографииToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The first chosen certificate is used to encrypt, decrypt, sign and verify a fixed
			// test string encoded in code page 1251, with the working files in the tmp folder. The
			// success message appears only if none of these calls throws.
			ChooseCertForm frmChoose = new ChooseCertForm();
			List<CourierCert> selCerts = frmChoose.chooseCertificates("Выбор сертификата", false);
			String tp = selCerts[0].Thumbprint.ToUpper();

			Directory.CreateDirectory(Application.StartupPath + Path.DirectorySeparatorChar + "tmp");
			CryptUtilsLegacy crutil = new CryptUtilsLegacy(tp, tp, Application.StartupPath + Path.DirectorySeparatorChar + "tmp" + Path.DirectorySeparatorChar);
			String txt = "test1234567890qwertyuiopasdfghjklzxcvbnm";
			byte[] data1251 = Encoding.GetEncoding(1251).GetBytes(txt);
			byte[] resultantArray = crutil.cryptFile(data1251, tp, "1A3079CF08C86804C8B7E04FDF6158689A71F725");
			crutil.decryptFile(resultantArray, "");
			byte[] sign = crutil.signFile(data1251, tp);
			crutil.verifySignature(data1251, sign);
			gui.showMessage("тест пройден");
		}

		private void CourierNETMainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// If initialization failed, closing is always allowed. Otherwise a true result from
			// gui.OnAppClosing cancels it.
			if (!isEngineOK)
				return;
			e.Cancel = gui.OnAppClosing();
		}

		internal void RelatedDocList_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			// Works like the main list's handler: events are only counted during bulk selection,
			// and the preview is updated only on tab 1.
			if (ignoreDocSelectEvents)
			{
				selectionEventsHappened = true;
				return;
			}
			selectionEventsHappened = false;
            previewHeadersPanel.Enabled = RelatedDocList.SelectedItems.Count > 0;
            if (MainTabControl.SelectedIndex != 1) return;

			gui.GUIControls.updateActionState();
			highlightPreviewBtn(PreviewDocBtn);
			// Action states are refreshed first, then the first selected related document is
			// previewed, or null is passed when nothing is selected.
			gui.previewDocument(RelatedDocList.SelectedItems.Count > 0 ? (RelatedDocList.SelectedItems[0].Tag as CourierDocument) : null);
		}

		private void DocList_ColumnReordered(object sender, ColumnReorderedEventArgs e)
		{
			//Do Not Permit to reorder the #, 0 (first) column!
			e.Cancel = (e.OldDisplayIndex == 0 || e.NewDisplayIndex == 0);
		}

		private void установкаОбновленийToolStripMenuItem_Click(object sender, EventArgs e)
		{
			CourierEngine.Instance.runUpdater();
		}

		private void установитьЗакачанныеОбновленияToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The updater runs only after the user confirms the warning dialog.
			if (!gui.showWarningDlg("Перед установкой имеющихся обновлений, рекомендуем вначале получить их полный свежий список с сайта Службы Поддержки (кнопка \"Обновления\").\r\n" +
				"Если же Вы уверены, что все необходимые обновления уже получены (в том числе, путем импорта или по почте), и хотите их установить, то нажмите \"ОК\".")
			)
				return;
			CourierEngine.Instance.runUpdater();
		}

		private void WarningsLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The link data holds an engine web action command, which runs after the warning text
			// is cleared.
			string cmd = e.Link.LinkData.ToString();
			gui.setGenericWarnings("");
			gui.engine.performWebAction(cmd);
		}

	}
}
