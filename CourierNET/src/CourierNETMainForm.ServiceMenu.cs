/*
 * Implements the service menu, status bar and toolbar handlers of the main window, plus the
 * accessors through which other code reaches its controls. Tree nodes are owner-drawn with a
 * full-row gradient selection. Diagnostics are mostly delegated to the engine, the GUI helper and
 * the system-info plugin: native-image install, crypto service checks, database, user and
 * permission reports, log and screenshot capture, and XML or header dumps. Update archives are
 * imported into the update folder before the updater runs. The grouped toolbar order is kept in
 * Settings.Default.ToolbarBtnOrder. The document lists share the ignoreDocSelectEvents and
 * selectionEventsHappened flags, which defer selection handling until a mouse or key release.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using System.Data.SqlClient;
using System.IO;
using System.Data.OleDb;
using System.Runtime.ExceptionServices;
using System.Diagnostics;
using System.Security.Cryptography;
using Courier.NET.Debug;
using CourierPluginMaintaince;

using MelveLin.GUI;
using MelveLin.util;
using MelveLin.engine;
using Courier.NET.engine;
using Courier.NET.DB;
using System.Text;
using Courier.NET.Properties;
using Courier.NET.GUI;
using Courier.NET.updates;

namespace Courier.NET {
    public partial class CourierNETMainForm : Form, IGenericArmMainForm {

        /// <summary>
        /// Owner-draw handler: picks the node font (falling back to the tree's font) and colour,
        /// fills a horizontal gradient behind selected nodes that runs to the tree's right edge,
        /// then draws the text vertically centred in the row.
        /// </summary>
        private void MainTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e) {
            Font font = e.Node.NodeFont;
            if (font == null) font = ((TreeView)sender).Font;
            // Hot (hovered) nodes are drawn blue. Otherwise the node's own colour is used, and an
            // unset colour has alpha 0, so it would draw invisibly; black replaces it.
            Color foreColor = (e.State & TreeNodeStates.Hot) != 0 ? Color.Blue : e.Node.ForeColor;
            if (foreColor.A == 0) foreColor = Color.Black;

            // The row rectangle starts at the node's left edge and extends to the tree's full
            // width. A node whose bounds start at X 0 is not painted by this handler at all.
            Rectangle nodeBounds = new Rectangle(e.Node.Bounds.X, e.Node.Bounds.Y, ((TreeView)sender).Width - e.Node.Bounds.X, e.Node.Bounds.Height);
            if (nodeBounds.Left == 0)
                return;

            Rectangle textBounds = nodeBounds;
            SizeF size = e.Graphics.MeasureString(e.Node.Text, font);
            // The measured width is truncated to an int, and the extra pixel keeps the last glyph
            // from being clipped.
            textBounds.Width = (int)size.Width + 1; //if font is italic increase width with 1 more pixel

            //draw background node selection rect with specific color that
            //depends on state (if is focused or not)
            if ((e.State & TreeNodeStates.Selected) != 0) {
                //expand selection rectangle to the to width of TreeView
                if (textBounds.Width > nodeBounds.Width) nodeBounds = textBounds;
               
                // The gradient runs left to right (angle 0) from silver when the tree lacks focus,
                // or the selection colour when focused, to white. If the text is wider than the
                // row, the fill rectangle was just replaced by the text bounds so the highlight
                // covers all of the text.
                using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(nodeBounds, ((e.State & TreeNodeStates.Focused) == 0) ? Color.Silver : GenericArmGUI.SelectedListItemColor1, Color.White, 0f, false))
                     e.Graphics.FillRectangle(brush, nodeBounds);
            }

            //if node height is large then just draw text in middle (and not in the top) of node bounds
            if (size.Height < textBounds.Height) {
                // Example: a 20-pixel row with 14-pixel text gives deltaY = 3, so the text moves
                // down 3 pixels.
                int deltaY = (int)(textBounds.Height - size.Height) / 2;
                textBounds.Offset(0, deltaY);
            }
            //draw node text (use specific node "foreColor" and "font")
            using (Brush foreBrush = new SolidBrush(foreColor)) {
                // The text is drawn into textBounds, whose width is the measured text width, not
                // the row width.
                e.Graphics.DrawString(e.Node.Text, font, foreBrush, textBounds);
            }
        }

        /// <summary>
        /// Form double buffering simply follows the menu item's checked state.
        /// </summary>
        private void DoubleBufferToolStripMenuItem_Click(object sender, EventArgs e) {
            DoubleBuffered = DoubleBufferItem.Checked;
        }

        /// <summary>
        /// The toolbar button and the search menu item mirror each other: each copies its Checked
        /// state to the other and to the filter box visibility.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e) {
            FilterBox.Visible = toolStripButton2.Checked;
            поискToolStripMenuItem.Checked = toolStripButton2.Checked;
        }

        /// <summary>
        /// When the tree gains focus, the folder named by the selected node's string tag is
        /// reselected if it differs from the current folder or the right split's top panel is
        /// collapsed. Any exception, including a non-string tag failing the cast, is swallowed.
        /// </summary>
        private void MainTreeView_Enter(object sender, EventArgs e) {
            try {
                if (MainTreeView.SelectedNode == null) return;
                string tag = (string)MainTreeView.SelectedNode.Tag;
                if (tag == null) return;
                if (!tag.Equals(gui.currentFolder.name) || getRightSplitContainer().Panel1Collapsed) 
                    gui.selectFolder(tag);
            }
            catch (Exception) { }
        }

        private void renderingToolStripMenuItem_Click(object sender, EventArgs e) {
            // ToolStripManager.RenderMode is static, so this switches the rendering of every tool
            // strip in the application at once.
            ToolStripManager.RenderMode = RenderingToolStripMenuItem.Checked ? ToolStripManagerRenderMode.Professional : ToolStripManagerRenderMode.System;
        }

        /// <summary>
        /// Highlights the preview button before rendering. A selected document that is not a
        /// CourierDocument reaches the preview as null. Failures are only logged as warnings.
        /// </summary>
        private void TextPreviewBtnClicked_Click(object sender, EventArgs e) {
            try {
                highlightPreviewBtn(TextPreviewBtn);
                gui.previewDocumentAsText(gui.getSelectedDocument() as CourierDocument);
            } catch (Exception ex) { ComitaLogger.warn("Не удалось показать документ в виде текста: " + ex.Message);}
        }

        

        /// <summary>
        /// Runs after the form is first displayed. Certificate-expiry warnings and the backup
        /// folder size check come first, then the status label is shown before the update and news
        /// checks start.
        /// </summary>
        private void CourierNETMainForm_Shown(object sender, EventArgs e) {
            ComitaLogger.info("===Form1.Show===");
          
            engine.warnAboutCertsExpiration();
            engine.checkBackupFolderSize();
            // обновления и новости на сайте поддержки проверяются в фоне ("Проверка обновлений..." в строке состояния)
            newsloadLabel.Visible = true;
            engine.checkForUpdates();
            engine.checkForNews();
        }

        #region IGenericArmMainForm implementation

        /// <summary>
        /// Interface accessors hand out the designer's controls; the right split container is
        /// splitContainer2, and the document list description is the filter box caption.
        /// </summary>
        public MenuStrip getMainMenu() { return MainMenu; }
        public ToolStrip getMainToolbar() { return MainToolBar; }
        public TreeView getMainTreeView() { return MainTreeView; }
        public GroupBox getDocFilterBox() { return FilterBox; }
        public WebBrowser getPreviewArea() { return PreviewArea; }
        public ListView getDocList() { return DocList; }
        public ImageList getDocImageList() { return DocImageList; }
        public ImageList getDocImageList32() { return DocImageList32; }
        public ImageList getDocImageList24() { return DocImageList24; }
        public ImageList getStateImageList() { return DocStateList; }
        public ToolStripProgressBar getProgressBar() { return ProgressBar; }
        public ToolStripLabel getStateLabel() { return StateLabel; }
        public LinkLabel getWarningsLabel() { return WarningsLabel; }
        public SplitContainer getRightSplitContainer() { return splitContainer2; }
        public string getCurrentDocListDescription() { return FilterBox.Text; }



#endregion

        /// <summary>
        /// Runs ngen.exe from the directory of the running CLR, without the shell, first installing
        /// the executable and waiting for it. The same Process object is then restarted with new
        /// arguments for the plugin library.
        /// </summary>
        private void тестNGENToolStripMenuItem_Click(object sender, EventArgs e) {
            GenericArmGUI.showProgressForm("NGEN install Courier.NET...", -1);
            String runtimepath = RuntimeEnvironment.GetRuntimeDirectory();
            String filepath = Path.Combine(runtimepath, "ngen.exe");
            Process compiler = new Process();
            compiler.StartInfo.FileName = filepath;
            compiler.StartInfo.UseShellExecute = false;

            String arg = Application.ExecutablePath;
            compiler.StartInfo.Arguments = "install \"" + arg + "\"";
            compiler.Start();
            compiler.WaitForExit();
            
            compiler.StartInfo.Arguments = "install \"" + arg + "\"";
            arg = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Plugins/CourierPluginNalogPFR.dll");
            // Only this last Arguments assignment takes effect, so the second run targets the
            // plugin DLL in the Plugins folder beside the executable.
            compiler.StartInfo.Arguments = "install \"" + arg + "\"";

            GenericArmGUI.showProgressForm("NGEN install plugins...", -1);
            compiler.Start();
            GenericArmGUI.hideProgressForm();
            compiler.WaitForExit();
        }

        /// <summary>
        /// Same sequence as the install handler, but with the uninstall verb for the executable and
        /// then the plugin DLL.
        /// </summary>
        private void nGENUninstallToolStripMenuItem_Click(object sender, EventArgs e) {
            GenericArmGUI.showProgressForm("NGEN uninstall Courier.NET...", -1);
            String runtimepath = RuntimeEnvironment.GetRuntimeDirectory();
            String filepath = Path.Combine(runtimepath, "ngen.exe");
            Process compiler = new Process();
            compiler.StartInfo.FileName = filepath;
            compiler.StartInfo.UseShellExecute = false;

            String arg = Application.ExecutablePath;
            compiler.StartInfo.Arguments = "uninstall \"" + arg + "\"";
            compiler.Start();
            compiler.WaitForExit();

            compiler.StartInfo.Arguments = "uninstall \"" + arg + "\"";
            arg = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Plugins/CourierPluginNalogPFR.dll");
            compiler.StartInfo.Arguments = "uninstall \"" + arg + "\"";

            GenericArmGUI.showProgressForm("NGEN uninstall plugins...", -1);
            compiler.Start();
            GenericArmGUI.hideProgressForm();
            compiler.WaitForExit();
        }

        private void сверкаВерсийФайловСЭталоннымСпискомofflineToolStripMenuItem_Click(object sender, EventArgs e) {
            CourierEngine.Instance.checkFileVersions();
        }

        private void DotNetVersLabel_Click(object sender, EventArgs e) {
            // The SYSINFO action key is resolved and executed by the engine.
            CourierEngine.Instance.performAction("SYSINFO");
        }

        private void repQueryGeneratorItem_Click(object sender, EventArgs e) {
            // The using block disposes the dialog once its modal loop returns.
            using (ReqQueryGeneratorForm form = new ReqQueryGeneratorForm()) {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Does nothing if no history entry is selected. An entry without a CourierDocHistory tag
        /// or related document id just shows its tooltip text. Otherwise the related document is
        /// loaded by id and opened for viewing through the edit plugin chosen for it.
        /// </summary>
        private void HistoryList_DoubleClick(object sender, EventArgs e) {
            if (HistoryList.SelectedItems.Count < 1) return;
            CourierDocHistory hist = HistoryList.SelectedItems[0].Tag as CourierDocHistory;
            if (hist == null || !hist.relDocId.HasValue) {
                gui.showMessage(HistoryList.SelectedItems[0].ToolTipText);
                return;
            }
            // The id is bound to the @param1 placeholder of the filter.
            CourierDocument doc = CourierDocument.get<CourierDocument>("DOC_ID=@param1", hist.relDocId);
            IEditDocPlugin plugin = CourierEngine.Instance.PluginsManager.getEditDocPlugin(doc);
            plugin.view();
        }

        private void запуститьЭмуляциюCSCPToolStripMenuItem_Click(object sender, EventArgs e) {
            // The exchange object is created on first use and reused by later start and stop
            // commands.
            if (pfrExchange == null) pfrExchange = new PfrFileExchange();
            pfrExchange.Start();
        }

        private void остановитьЭмуляциюCSCPToolStripMenuItem_Click(object sender, EventArgs e) {
            pfrExchange.Stop();
        }

        private void поискToolStripMenuItem_Click(object sender, EventArgs e) {
            // Mirror of the toolbar search button handler: both controls and the filter box stay
            // in step.
            FilterBox.Visible = поискToolStripMenuItem.Checked;
            toolStripButton2.Checked = поискToolStripMenuItem.Checked;
        }

        private void CryptoProLabel_Click(object sender, EventArgs e) {
            SystemInfoPlugin.OpenCryptoProCPL();
        }

        private void RASLabel_Click(object sender, EventArgs e) {
            RASUtils.OpenRASSettings(RASLabel.Text);
        }

        private void консольMmcхранилищаСертификатовToolStripMenuItem_Click(object sender, EventArgs e) {
            SystemInfoPlugin.RunMMC();
        }

        private void консольMmcслужбыToolStripMenuItem_Click(object sender, EventArgs e) {
            // services.msc is loaded from the Windows system directory.
            SystemInfoPlugin.RunMMC(Environment.SystemDirectory + "\\services.msc");
        }

        /// <summary>
        /// Takes a comma-separated list of service names, each trimmed, so "PlugPlay, SCardSvr"
        /// yields "PlugPlay" and "SCardSvr". The &amp;= operator does not short-circuit, so every
        /// service is queried and reported even after one fails. If any service is not running, the
        /// user may choose to start every listed service, and the combined result picks the success
        /// or error message.
        /// </summary>
        private static void checkServices(string serviceNames) {
            bool allServicesRunning = true;
            string msg = "Статусы сервисов, критичных для работы ключевого носителя:\r\n";

            string[] services = serviceNames.Split(',');
            foreach (string serviceName in services) {
                allServicesRunning &= checkServiceState(serviceName.Trim(), ref msg);
            }
            if (allServicesRunning) {
                GenericArmGUI.getInstance().showMessage(msg);
            } else {
                if (!GenericArmGUI.getInstance().showWarningDlg(msg + "Попытаться запустить остановленные сервисы из перечисленных выше?")) return;
                allServicesRunning = true;
                foreach (string serviceName in services) {
                    allServicesRunning &= SystemInfoPlugin.startService(serviceName.Trim());
                }
                if (allServicesRunning) {
                    GenericArmGUI.getInstance().showMessage("Сервисы успешно запущены!");
                } else {
                    GenericArmGUI.getInstance().showErrorMessage("Не удалось запустить один или несколько сервисов!\r\nВозможно, необходимо (пере)установить драйвера ключевого носителя и повторить проверку.\r\nВ случае неудачи обратитесь в Службу Поддержки.");
                }
            } 
        }

        /// <summary>
        /// fullServiceName starts as the short name and is passed by ref, so the query may replace
        /// it with a longer name for the report. Only the exact "Работает" result counts as
        /// running. "Не установлен!" is reported as needing installation, and any other state as
        /// needing a start.
        /// </summary>
        private static bool checkServiceState(string serviceName, ref string msg) {
            string fullServiceName = serviceName;
            string result = SystemInfoPlugin.queryServiceState(serviceName, ref fullServiceName);
            if(result.Equals("Не установлен!")) {
                msg += fullServiceName + ": " + result + " - ПРЕДПОЛОЖИТЕЛЬНО, ТРЕБУЕТСЯ УСТАНОВКА\r\n";
                return false;
            }
            
            if (result.Equals("Работает")) {
                msg += fullServiceName + ": " + result + "\r\n";
                return true;
            }

            msg += fullServiceName + ": " + result + " - РЕКОМЕНДУЕТСЯ ЗАПУСТИТЬ\r\n";
            return false;
        }

        private void queryCryptoServicesMenuItem_Click(object sender, EventArgs e) {
            // The Cryptography setting supplies the service list; the literal is passed as its
            // default.
            string setting = CourierEngine.Instance.getSetting("Cryptography", "CheckServicesETokenRTE", "PlugPlay,SCardSvr,eTSrv");
            checkServices(setting);
        }

        private void сервисыКритичныеДялETokenновыйToolStripMenuItem_Click(object sender, EventArgs e) {
            // Same check, with a separate setting key and default list.
            string setting = CourierEngine.Instance.getSetting("Cryptography", "CheckServicesETokenPKI", "PlugPlay,SCardSvr,ETOKSRV");
            checkServices(setting);
        }

        private void сервисыКритичныеДляRuTokenToolStripMenuItem_Click(object sender, EventArgs e) {
            // Same check, whose default list has only two services.
            string setting = CourierEngine.Instance.getSetting("Cryptography", "CheckServicesRuToken", "PlugPlay,SCardSvr");
            checkServices(setting);
        }



        private void какУзнатьТипВашегоКлючевогоНосителяToolStripMenuItem_Click(object sender, EventArgs e) {
            // Opens the help folder with the HELP_TOKEN key in the main tree.
            GenericArmGUI.getInstance().selectFolder("HELP_TOKEN");
        }

        /// <summary>
        /// Value 1 marks the grouped order. The early return keeps a repeat click from reshuffling
        /// an already grouped toolbar, and the choice is persisted before the buttons move.
        /// </summary>
        private void ReorderToolbar_Click(object sender, EventArgs e) {
            if (Settings.Default.ToolbarBtnOrder == 1) return;
            Settings.Default.ToolbarBtnOrder = 1;    // переупорядочить кнопки панели инструментов по группам действий
            Settings.Default.Save();
            ReorderToolbarButtons();
        }

        /// <summary>
        /// Single pass that edits MainToolBar.Items while walking it by index. lastActionIdx marks
        /// the end of the leading block of general actions, and firstDocActionIdx, 0 until set, is
        /// one before the first document-oriented button. Example: [A, B, S(untagged), D(doc),
        /// C(general)] keeps A and B, sets firstDocActionIdx to 2 at D, then moves C to index 2,
        /// giving [A, B, C, S, D].
        /// </summary>
        private void ReorderToolbarButtons() {
            ReorderToolbar.Checked = true;
            StandardToolbarOrderItem.Checked = false;
            int lastActionIdx = 0, firstDocActionIdx = 0;
            for (int i = 0; i < MainToolBar.Items.Count; i++) {
                ToolStripItem item = MainToolBar.Items[i];
                string action = (string)item.Tag;
                if (action == null) { // текущая кнопка не имеет связанного действия - переносим ее в позицию после после последнего действия, связанного с выбранным документом
                    if (firstDocActionIdx > 0) {
                        // Each untagged button is moved to firstDocActionIdx + 1, and the index
                        // then advances, so later untagged buttons land after the earlier ones.
                        // Items between the two positions shift right by one, and the next index
                        // still reaches an unvisited item.
                        MainToolBar.Items.RemoveAt(i);
                        MainToolBar.Items.Insert(firstDocActionIdx + 1, item);
                        firstDocActionIdx++;
                    }
                } else {
                    GenericArmAction act = GenericArmEngine.ActionList.getAction(action);
                    if (act != null) {
                        if (act.isDocOriented()) { // текущая кнопка связана с действием над выбранным документом (или документами)
                            if (firstDocActionIdx == 0) firstDocActionIdx = i - 1;  // перенесем все кнопки, не связанные с документами, за позицию кнопки, соответтвующей последнему действию, связанному с документом (это - первая кнопка)
                        } else { // текущая кнопка связана с действием, общим для любого документа (или комплекта документов)
                            // A general button directly after the block just extends it and stays
                            // in place.
                            if (lastActionIdx>=i-1) {
                                lastActionIdx = i;// следующая кнопка общего действия должна остаться на своем месте
                            } else {
                                bool rightAligned = action=="HELP" || action=="ABONENTS_INFO" || action=="SETTINGS" || action=="UPDATE" || action=="REFERENCE" || action == "REPORTS" || action == "FIND";
                                item.Alignment = rightAligned ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
                                MainToolBar.Items.RemoveAt(i);
                                // HELP goes to index 0, the right-aligned group to index 1, and
                                // other general buttons to the end of the leading block. Each
                                // insertion lands at or before lastActionIdx + 1, pushing the
                                // block's end right, hence the increment.
                                MainToolBar.Items.Insert(action=="HELP" ? 0 : (rightAligned ? 1 : lastActionIdx + 1), item); // будем сдвигать кнопки поиска и настроек на правый край панели; кнопка помощи станет первой            
                                lastActionIdx++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves every tagged, non-document-oriented button to index 0 and right-aligns it. Each
        /// later one is inserted before the earlier ones, so their order reverses: general buttons
        /// at indexes 2 and 5 end up as [fifth, second, ...].
        /// </summary>
        private void перегруппировкаКнопок2ToolStripMenuItem_Click(object sender, EventArgs e) {
            for (int i = 0; i < MainToolBar.Items.Count; i++) {
                ToolStripItem item = MainToolBar.Items[i];
                string action = (string)item.Tag;
                if (action == null) continue;
                GenericArmAction act = GenericArmEngine.ActionList.getAction(action);
                if (act == null || act.isDocOriented()) continue;
                MainToolBar.Items.RemoveAt(i);
                MainToolBar.Items.Insert(0, item);
                item.Alignment = ToolStripItemAlignment.Right;
            }
        }

        private void toolStripButton18_VisibleChanged(object sender, EventArgs e) {
            // The wizard panel's visibility follows that toolbar button's visibility.
            WizardPanel.Visible = toolStripButton18.Visible;
        }

        private void wizardBtn_Click(object sender, EventArgs e) {
            // The panel is hidden before the WIZARD action runs.
            WizardPanel.Visible = false;
            CourierEngine.Instance.performAction("WIZARD");
        }

        /// <summary>
        /// Only persists order 0 and updates the check marks; the current toolbar layout is left as
        /// is until restart. Returns early if the standard order is already set.
        /// </summary>
        private void стандартноеРасположениеКнопокToolStripMenuItem_Click(object sender, EventArgs e) {
            if (Settings.Default.ToolbarBtnOrder == 0) return;
            Settings.Default.ToolbarBtnOrder = 0;
            Settings.Default.Save();
            gui.showMessage("Стандартное расположение кнопок восстановится после рестарта программы.");
            ReorderToolbar.Checked = false;
            StandardToolbarOrderItem.Checked = true;
        }

        private void fastSearchEdit_KeyDown(object sender, KeyEventArgs e) {
            // Return triggers the fast search with the box text and 1.
            if (e.KeyCode == Keys.Return) {
                gui.fastSearch(fastSearchEdit.Text, 1);
            }
            // Only Return is marked handled; the other keys stay with the text box.
            e.Handled = e.KeyCode == Keys.Return;
        }

        /// <summary>
        /// Dumps the in-memory log builder to tmp\log.txt relative to the current working
        /// directory, in code page 1251, overwriting any earlier dump, then opens it via the shell.
        /// File.WriteAllText throws if the tmp folder does not exist.
        /// </summary>
        private void текущийЛогПриложенияToolStripMenuItem_Click(object sender, EventArgs e) {
            string logData = ComitaLogger.logBuilder.ToString();
            string fileName = "."+Path.DirectorySeparatorChar+"tmp"+Path.DirectorySeparatorChar+"log.txt";
            File.WriteAllText(fileName, logData, Encoding.GetEncoding(1251));
            GenericArmEngine.viewInShell(fileName);
        }

        private void резервноеКопированиеToolStripMenuItem_Click(object sender, EventArgs e) {
            // The file name template is filled in by substituteURLVariables and resolved under the
            // html folder beside the executable.
            gui.openUrl(Path.Combine(Path.Combine(Application.StartupPath,"html"), CourierGUI.substituteURLVariables("utils_{$DBType}.htm")));
        }

        private void импортОбновленияToolStripMenuItem_Click(object sender, EventArgs e) {
            // The dialog returns null when cancelled. The dialog filter alone does not guarantee
            // the names, so each is checked again below.
            string[] fnames = GenericArmGUI.showMultiselectOpenFileDlg("Выберите файлы обновлений (можно несколько)", "Файлы обновлений Courier.NET|update_Courier.NET_*_*_*.7z");
            if (fnames == null) return;
            int count = 0;
            string dir = Path.Combine(Application.StartupPath, "update");
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            foreach (string fname in fnames) {
                string name = Path.GetFileName(fname);
                // The check is case-insensitive: "Update_Courier.NET_1_2_3.7z" lowercases to a
                // name with the required prefix and .7z suffix, while other files are skipped with
                // a warning.
                if (!name.ToLower().EndsWith(".7z") || !name.ToLower().StartsWith("update_courier.net")) {
                    gui.showWarningMessage("Файл "+name+", скорее всего, не является обновлением Courier.NET и будет пропущен!");
                    continue;
                }
              
                string path2 = Path.Combine(dir, name);
                if (File.Exists(path2)) {
                    if(!gui.showWarningDlg("Файл обновления "+name+" уже имеется в каталоге update. Заменить его новым?")) continue;
                    FileAttributes attrs = File.GetAttributes(path2);
                    // File.Delete fails on read-only files. The XOR runs only when the bit is set,
                    // so it clears just that flag.
                    if ((attrs & FileAttributes.ReadOnly) != 0) File.SetAttributes(path2, attrs ^ FileAttributes.ReadOnly);
                    File.Delete(path2);
                }
                File.Copy(fname, path2, true);
                FileAttributes newAttrs = File.GetAttributes(path2);
                // The copy can carry a read-only attribute, which is cleared here so a later
                // import can delete and replace the file.
                if ((newAttrs & FileAttributes.ReadOnly) != 0) File.SetAttributes(path2, newAttrs ^ FileAttributes.ReadOnly);
                count++;
            }
            // The updater is offered only when at least one file was actually copied.
            if (count > 0) {
                if (gui.showConfirmDlg("Обновления успешно импортированы! Установить их прямо сейчас?")) {
                    CourierEngine.Instance.runUpdater();
                } else {
                    gui.showWarningMessage("Не забудьте установить импортированные/закачанные обновления!");
                }
            }
        }

        private void DBInfoBtn_ButtonClick(object sender, EventArgs e) {
            try {
                // The connection is cast to SqlConnection for its packet size and statistics flag.
                // Any failure, including a connection of another type, ends in the error message
                // below.
                SqlConnection conn = CourierEngine.Instance.getDBConnection() as SqlConnection;
                string version = DBHelper.executeScalar("SELECT @@VERSION")+"\r\nРазмер пакета:"+conn.PacketSize+"\r\nСтатистика:"+conn.StatisticsEnabled;
                Clipboard.SetText(version);
                gui.showMessage("Сведения о сервере БД (скопированы в буфер обмена):\r\n"+version);
            } catch (Exception ex) {
                gui.showErrorMessage("Ошибка получения сведений о БД", ex);
            }
        }

        private void информацияОПользователеБДToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                // sp_helpuser reports the current login's database user. Result columns are read
                // by upper-case keys.
                List<Dictionary<string, object>> userInfo = DBHelper.executeQuery("EXEC sp_helpuser @param1", CourierEngine.Instance.User.login);
                if (userInfo == null || userInfo.Count == 0) {
                    throw new Exception("Не удалось получить данные о пользователе через sp_helpuser (допустимо, если Вы зашли как sa)!");
                }

                string result = "";
                object role, defSchema;
                bool hasDefSchema;
                foreach (Dictionary<string, object> row in userInfo) {
                    role = "[не удалось получить]";
                    // The role comes from ROLENAME, or from GROUPNAME when the row has no ROLENAME
                    // column.
                    if (!row.TryGetValue("ROLENAME", out role)) row.TryGetValue("GROUPNAME", out role);
                    defSchema = "[не удалось получить]";
                    // The default schema line is added only when the row has a DEFSCHEMANAME
                    // column.
                    hasDefSchema = row.TryGetValue("DEFSCHEMANAME", out defSchema);
                    result += "Пользователь:" + row["USERNAME"] + "\r\n" + "Логин:" + row["LOGINNAME"] + "\r\n"
                                                   + "Роль/группа:" + role + "\r\nБД по умолчанию:" + row["DEFDBNAME"]+(hasDefSchema?"\r\nСхема по умолчанию:"+defSchema:"")
                                                   + "\r\n\r\nХотите получить полный список полномочий роли CourierUser (будут скопированы в буфер обмена)?";
                }
                // Declining the prompt ends the handler before the permission query.
                if (!gui.showConfirmDlg(result)) return;

                // запрашиваем все полномочия по роли CourierUser
                result = "";
                // sp_helprotect with a NULL object lists every permission held by the CourierUser
                // principal. An empty result returns silently without touching the clipboard.
                userInfo = DBHelper.executeQuery("EXEC sp_helprotect NULL, CourierUser"); 
                if (userInfo == null || userInfo.Count == 0) return;
                foreach (Dictionary<string, object> row in userInfo) {
                    /* Columns returned: 
                                    Owner
                                    Object
                                    Grantee
                                    Grantor
                                    ProtectType Action
                                    "Column"
                                    UserName
                                    RoleName
                                    PermissionType
                     */
                    result += row["PROTECTTYPE"] + " " + row["OBJECT"] + " " + row["ACTION"] + " " + row["COLUMN"] + "\r\n";
                }
                Clipboard.SetText(result);
                gui.showMessage("Полномочия роли CourierUser скопированы в буфер обмена!");
            } catch (Exception ex) {
                gui.showErrorMessage("Ошибка получения сведений о БД", ex);
            }
        }

        private void информацияОБазеДанныхToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                // sp_helpdb is filtered to the current database name, and each returned row
                // becomes a block of labelled lines.
                List<Dictionary<string, object>> dbInfo = DBHelper.executeQuery("sp_helpdb @dbname=@param1", GenericArmEngine.DBName);
                if (dbInfo==null || dbInfo.Count==0) {
                    throw new Exception("Не удалось получить данные через sp_helpdb!");
                }

                /* FIELDS RETURNED:
                            name  db_size  owner dbid      created status  compatibility_level
             */
                string result = "";
                foreach (Dictionary<string, object> row in dbInfo) {
                    result += "Наименование: " + row["NAME"]+"\r\nРазмер:" + row["DB_SIZE"]+"\r\nВладелец:"+row["OWNER"]+"\r\nСоздана:"+row["CREATED"]+"\r\nСтатус:"+row["STATUS"]+"\r\nВерсия:"+row["COMPATIBILITY_LEVEL"]+"\r\n";
                }
                Clipboard.SetText(result);
                gui.showMessage("Сведения о БД (скопированы в буфер обмена):\r\n" + result);
            } catch (Exception ex) {
                gui.showErrorMessage("Ошибка получения сведений о БД", ex);
            }
        }

        private void fileExchangeToolStripMenuItem_Click(object sender, EventArgs e) {
            CourierEngine.Instance.performAction("MAIL_FILE");
        }

        private void DocList_MouseDown(object sender, MouseEventArgs e) {
            // While a mouse button or key is down, selection changes are not processed, so a burst
            // of them such as a shift-click range or key repeat is handled once on release.
            ignoreDocSelectEvents = true;
        }

        private void DocList_MouseUp(object sender, MouseEventArgs e) {
            // The flag is cleared before calling the handler so it does real work. It runs once,
            // with null event args, only if a selection change was recorded during suppression.
            ignoreDocSelectEvents = false;
            if (selectionEventsHappened) {
                selectionEventsHappened = false;
                DocList_ItemSelectionChanged(this, null);
            }
        }

        private void DocList_KeyDown(object sender, KeyEventArgs e) {
            ignoreDocSelectEvents = true;
        }

        private void DocList_KeyUp(object sender, KeyEventArgs e) {
            ignoreDocSelectEvents = false;
            if (selectionEventsHappened) {
                selectionEventsHappened = false;
                DocList_ItemSelectionChanged(this, null);
            }
        }

        private void CryptoProItem_MouseEnter(object sender, EventArgs e) {
            // Hovering a status bar item shows its tooltip text in the state label, and leaving
            // clears it.
            StateLabel.Text = CryptoProItem.ToolTipText;
        }
        private void DBInfoBtn_MouseEnter(object sender, EventArgs e) {
            StateLabel.Text = DBInfoBtn.ToolTipText;
        }

        private void RASLabel_MouseEnter(object sender, EventArgs e) {
            StateLabel.Text = RASLabel.ToolTipText;
        }

        private void DotNetVersLabel_MouseEnter(object sender, EventArgs e) {
            StateLabel.Text = DotNetVersLabel.ToolTipText;
        }

        private void CryptoProItem_MouseLeave(object sender, EventArgs e) {
            StateLabel.Text = "";
        }

        private void RelatedDocList_MouseUp(object sender, MouseEventArgs e) {
            // Uses the same two flags as DocList, so suppression is shared by both lists.
            ignoreDocSelectEvents = false;
            if (selectionEventsHappened) {
                selectionEventsHappened = false;
                RelatedDocList_ItemSelectionChanged(this, null);
            }
        }

        private void RelatedDocList_KeyUp(object sender, KeyEventArgs e) {
            ignoreDocSelectEvents = false;
            if (selectionEventsHappened) {
                selectionEventsHappened = false;
                RelatedDocList_ItemSelectionChanged(this, null);
            }
        }

        private void очиститьКэшПаролейToolStripMenuItem_Click(object sender, EventArgs e) {
            // Clears three separate password stores: the engine's cached user passwords, the saved
            // login password and the update proxy password.
            CourierEngine.Instance.clearCachedUserPasswords();
            DBLoginForm.clearPasswordInSettings();
            UpdatesLoader.clearProxyPwd();
            gui.showMessage("Кэш паролей очищен!");
        }

        private void signInfoToolStripMenuItem_Click(object sender, EventArgs e) {
            CourierEngine.Instance.checkCurrentDocSignatures();
        }

        private void показатьXmlContentToolStripMenuItem_Click(object sender, EventArgs e) {
            IGenericArmDocument doc = gui.getSelectedDocument();
            if (doc == null) return;
            // Writes to tmp/xmlcontent{Id}.xml under the startup folder.
            string fileName = Application.StartupPath + "/tmp/xmlcontent" + doc.Id + ".xml";

            string content = doc.getDocContentXML();
            // Content lacking an XML declaration gets one naming windows-1251.
            if (!content.StartsWith("<?")) content = "<?xml version=\"1.0\" encoding=\"windows-1251\"?>" + content;
            // The file encoding must match the declaration. For example, content starting <?xml
            // version="1.0" encoding="utf-16"?> has "utf-16" past index 0, so it is written as
            // UTF-16; everything else is written in code page 1251.
            File.WriteAllText(fileName, content, content.IndexOf("utf-16") > 0 ? Encoding.Unicode : Encoding.GetEncoding(1251)); 
            gui.openUrl(fileName);
        }

        private void показатьDocHeadersToolStripMenuItem_Click(object sender, EventArgs e) {
            CourierDocument doc = gui.getSelectedDocument() as CourierDocument;
            if (doc == null) return;
            string fileName = Application.StartupPath + "/tmp/headers" + doc.Id + ".txt";
            string content = "";
            // The header rows for this document id are written as name=value lines to
            // tmp/headers{Id}.txt.
            List<CourierDocHeaders> list = CourierDocHeaders.getAll<CourierDocHeaders>("HEADER_DOC_ID=@param1", "HEADER_NAME", doc.Id);
            foreach (CourierDocHeaders header in list) {
                content += header.headerName+"="+header.headerValue+"\r\n";
            }
            File.WriteAllText(fileName, content, Encoding.GetEncoding(1251));
            gui.openUrl(fileName);
        }

        private void сделатьСнимокЭкранаДляСлужбыПоддержкиToolStripMenuItem_Click(object sender, EventArgs e) {
            // The file name carries the timestamp to the second, so two shots taken within the
            // same second write the same file.
            string file = Application.StartupPath + "\\logs\\Error" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png";
            // Only the primary screen is captured, into a 16-bit RGB565 bitmap that is saved as
            // PNG.
            var bitmap = new Bitmap(Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height, System.Drawing.Imaging.PixelFormat.Format16bppRgb565);
            Graphics g = Graphics.FromImage(bitmap);
            g.CopyFromScreen(Screen.PrimaryScreen.Bounds.X, Screen.PrimaryScreen.Bounds.Y, 0, 0, Screen.PrimaryScreen.Bounds.Size, CopyPixelOperation.SourceCopy);
            bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);

            gui.showWarningMessage("Диагностическая информация сохранена.\r\nТеперь Вы можете приложить её к письму для Службы Поддержки.\r\n\r\nВнимание! Перед отправкой снимка экрана убедитесь, что он не содержит конфиденциальной информации.\r\nПри необходимости отредактируйте изображение в любом графическом редакторе (например, в Paint).");
            // Explorer opens the folder with the new screenshot selected.
            System.Diagnostics.Process.Start("explorer.exe", "/select, \"" + file + "\"");
        }

        private void openLogsToolStripMenuItem_Click(object sender, EventArgs e) {
            // Explorer opens the logs folder with courier.log selected.
            System.Diagnostics.Process.Start("explorer.exe", "/select, \"" + Application.StartupPath + "\\logs\\courier.log" + "\"");
        }
    }

}
