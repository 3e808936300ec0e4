/*
 * Finishes building the main window and holds many of its menu handlers.
 * InitializeHelpMenuAndLayout fills the Help menu, the browser context menu and the debug menu,
 * wires event handlers, creates the mail timer and adds the top-level controls. It then resumes
 * layout and ends initialization for every container, so it has to run after those controls exist
 * and have their layout suspended. Auto mail checking keeps its period in the
 * Mail/AutoCheckMinutes setting and drives a timer that runs the MAIL action; the mail watcher's
 * autostart is a value under the user's Run registry key. Most menu commands hand a command name
 * to gui.engine.performAction. The debug items run test documents, XSLT, certificate chain,
 * signature, XML filter and XSD checks on files the user picks.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Xsl;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.Utils;
using CourierPluginMaintaince;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using Microsoft.Win32;

namespace Courier.NET
{
    /// <summary>
    /// Последняя часть главного окна: размещение панелей на форме, меню "Справка", меню браузера,
    /// отладочные пункты, события формы, а также обработчики, которые подключают части дизайнера.
    /// </summary>
    public partial class CourierNETMainForm
    {
        /// <summary>
        /// Both emulation items start hidden and are appended to the debug menu below.
        /// </summary>
        private ToolStripMenuItem запуститьЭмуляциюCSCPToolStripMenuItem;
        private ToolStripMenuItem остановитьЭмуляциюCSCPToolStripMenuItem;
        /// <summary>
        /// A WinForms timer added to components, so it is disposed with the form and its Tick runs
        /// on the window thread.
        /// </summary>
        private Timer mailAutoCheckTimer;

        private void InitializeHelpMenuAndLayout()
        {
            this.запуститьЭмуляциюCSCPToolStripMenuItem = new ToolStripMenuItem { Name = "запуститьЭмуляциюCSCPToolStripMenuItem", Text = "Запустить эмуляцию CSCP", Visible = false };
            this.остановитьЭмуляциюCSCPToolStripMenuItem = new ToolStripMenuItem { Name = "остановитьЭмуляциюCSCPToolStripMenuItem", Text = "Остановить эмуляцию CSCP", Visible = false };
            this.запуститьЭмуляциюCSCPToolStripMenuItem.Click += this.запуститьЭмуляциюCSCPToolStripMenuItem_Click;
            this.остановитьЭмуляциюCSCPToolStripMenuItem.Click += this.остановитьЭмуляциюCSCPToolStripMenuItem_Click;
            // 
            // HelpToolStripMenuItem
            // 
            this.помощьToolStripMenuItem.Text = "Справка";
            // These Help items get a Tag instead of a Click handler; the tag string is the command
            // data they carry, and the last word of "HELP ONLINE help_no6.htm" names a page.
            this.помощьToolStripMenuItem.Tag = "HELP";
            this.справкаOnlineверсияToolStripMenuItem.Text = "Справка (Online-версия)";
            this.справкаOnlineверсияToolStripMenuItem.Tag = "HELP ONLINE";
            this.fAQТипичныеПроблемыИИхРешениеToolStripMenuItem.Text = "FAQ: типичные проблемы и их решение";
            this.fAQТипичныеПроблемыИИхРешениеToolStripMenuItem.Tag = "HELP FAQ";
            this.какОпределитьТипВашегоКлючевогоНосителяToolStripMenuItem.Text = "Как определить тип Вашего ключевого носителя";
            this.какОпределитьТипВашегоКлючевогоНосителяToolStripMenuItem.Tag = "HELP ONLINE help_no6.htm";
            this.makeScreenshotMenuItem.Text = "Сделать снимок экрана";
            this.makeScreenshotMenuItem.Click += this.makeScreenshotMenuItem_Click;
            this.открытьКаталогЛоговИСкриншотовToolStripMenuItem.Text = "Открыть каталог журналов и снимков экрана";
            // Opens the logs folder in the shell; makeScreenshotMenuItem_Click saves its snapshots
            // to the same folder.
            this.открытьКаталогЛоговИСкриншотовToolStripMenuItem.Click += (s, e) => GenericArmEngine.viewInShell(RennefenLogger.LogsDir);
            this.отправитьПисьмоВСлужбуПоддержкиToolStripMenuItem.Text = "Отправить письмо в Службу Поддержки";
            // Passes no error page, unlike reportError in CourierLauncher, which passes the path
            // of its generated file as the first argument.
            this.отправитьПисьмоВСлужбуПоддержкиToolStripMenuItem.Click += (s, e) => gui.engine.sendLetterToSupport(null, null);
            this.мойЛогинИПарольНаФорумеТехподдержкиToolStripMenuItem.Text = "Форум технической поддержки";
            this.мойЛогинИПарольНаФорумеТехподдержкиToolStripMenuItem.Click += (s, e) => gui.openUrl(GenericArmEngine.SupportForum);
            this.launchTeamViewerQSStripMenuItem.Text = "Удаленный помощник";
            this.launchTeamViewerQSStripMenuItem.Click += this.launchTeamViewerQSStripMenuItem_Click;
            this.AboutToolStripMenuItem.Text = "О программе...";
            this.AboutToolStripMenuItem.Tag = "HELP ABOUT";
            this.HelpToolStripMenuItem.Name = "HelpToolStripMenuItem";
            this.HelpToolStripMenuItem.Text = "Справка";
            // The array order is the order in which the items appear in the menu.
            this.HelpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.помощьToolStripMenuItem, this.справкаOnlineверсияToolStripMenuItem, this.fAQТипичныеПроблемыИИхРешениеToolStripMenuItem,
                this.какОпределитьТипВашегоКлючевогоНосителяToolStripMenuItem, this.toolStripMenuItem14, this.makeScreenshotMenuItem,
                this.открытьКаталогЛоговИСкриншотовToolStripMenuItem, this.отправитьПисьмоВСлужбуПоддержкиToolStripMenuItem,
                this.мойЛогинИПарольНаФорумеТехподдержкиToolStripMenuItem, this.launchTeamViewerQSStripMenuItem, this.toolStripMenuItem33,
                this.AboutToolStripMenuItem });
            // 
            // browserMenuStrip (меню страницы просмотра)
            // 
            this.toolStripMenuItem35.Text = "Копировать";
            this.toolStripMenuItem35.Click += this.toolStripMenuItem35_Click;
            this.копироватьСтраницуЦеликомToolStripMenuItem.Text = "Копировать страницу целиком (HTML)";
            this.копироватьСтраницуЦеликомToolStripMenuItem.Click += this.копироватьHTMLToolStripMenuItem_Click;
            this.использоватьСтандартноеВсплывающееМенюдляОпытныхПользователейToolStripMenuItem.Text = "Стандартное всплывающее меню (для опытных пользователей)";
            // Switches the preview to the browser's own context menu by detaching the custom
            // strip; no code here switches it back.
            this.использоватьСтандартноеВсплывающееМенюдляОпытныхПользователейToolStripMenuItem.Click += (s, e) =>
            {
                PreviewArea.IsWebBrowserContextMenuEnabled = true;
                PreviewArea.ContextMenuStrip = null;
            };
            this.browserMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItem35, this.копироватьСтраницуЦеликомToolStripMenuItem, this.toolStripMenuItem36,
                this.использоватьСтандартноеВсплывающееМенюдляОпытныхПользователейToolStripMenuItem });
            // The custom strip replaces the browser's own context menu until the item above is
            // chosen.
            this.PreviewArea.ContextMenuStrip = this.browserMenuStrip;
            // 
            // отладочные пункты
            // 
            this.тестСтаройКриптографииToolStripMenuItem.Text = "Тест старой криптографии";
            this.тестСтаройКриптографииToolStripMenuItem.Click += this.тестСтаройКриптографииToolStripMenuItem_Click;
            this.тестNGENToolStripMenuItem.Text = "NGEN install";
            this.тестNGENToolStripMenuItem.Click += this.тестNGENToolStripMenuItem_Click;
            this.nGENUninstallToolStripMenuItem.Text = "NGEN uninstall";
            this.nGENUninstallToolStripMenuItem.Click += this.nGENUninstallToolStripMenuItem_Click;
            this.DebugMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.тестСтаройКриптографииToolStripMenuItem, this.тестNGENToolStripMenuItem, this.nGENUninstallToolStripMenuItem,
                this.запуститьЭмуляциюCSCPToolStripMenuItem, this.остановитьЭмуляциюCSCPToolStripMenuItem });
            this.signInfoToolStripMenuItem.Click += this.signInfoToolStripMenuItem_Click;
            this.поискToolStripMenuItem.Click += this.поискToolStripMenuItem_Click;
            this.previewHeadersPanel.ItemClicked += this.previewHeadersPanel_ItemClicked;
            this.toolStripButton18.VisibleChanged += this.toolStripButton18_VisibleChanged;
            this.DocList.DrawColumnHeader += this.DocList_DrawColumnHeader;
            // 
            // CourierNETMainForm
            // 
            this.mailAutoCheckTimer = new Timer(this.components);
            // Does nothing while gui or its engine is not yet set, so a tick cannot fail before
            // the window is fully set up.
            this.mailAutoCheckTimer.Tick += (s, e) => { if (gui != null && gui.engine != null) gui.engine.performAction("MAIL"); };
            // Scaling is measured against a 6 by 13 font unit, so the form scales with the system
            // font.
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1052, 602);
            // The fill container is added first and the strips after it. WinForms docks
            // later-added controls first, so the menu and status strip take their edges before the
            // container fills what is left.
            this.Controls.Add(this.toolStripContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.MainMenu);
            this.MainMenuStrip = this.MainMenu;
            this.Name = "CourierNETMainForm";
            this.Text = "Courier.NET";
            this.FormClosing += this.CourierNETMainForm_FormClosing;
            this.Shown += this.CourierNETMainForm_Shown;
            // Each container whose layout was suspended resumes without an immediate layout pass;
            // the ones that host strips also get PerformLayout so their items are arranged.
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.TreeTabControl.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.simpleModePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.FastSearchPanel.ResumeLayout(false);
            this.FastSearchPanel.PerformLayout();
            this.WizardPanel.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.MainTabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.DoclistPopupMenu.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.CommentPanel.ResumeLayout(false);
            this.PreviewBox.ResumeLayout(false);
            this.splitPreviewAttContainer.Panel1.ResumeLayout(false);
            this.splitPreviewAttContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitPreviewAttContainer)).EndInit();
            this.splitPreviewAttContainer.ResumeLayout(false);
            this.attachmentsMenu.ResumeLayout(false);
            this.OnlineToolBar.ResumeLayout(false);
            this.OnlineToolBar.PerformLayout();
            this.previewHeadersPanel.ResumeLayout(false);
            this.previewHeadersPanel.PerformLayout();
            this.WarningsPanel.ResumeLayout(false);
            this.WarningsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WarningImg)).EndInit();
            this.MainToolBar.ResumeLayout(false);
            this.MainToolBar.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.MainMenu.ResumeLayout(false);
            this.MainMenu.PerformLayout();
            this.browserMenuStrip.ResumeLayout(false);
            // The form itself resumes last, so a single layout pass arranges everything with all
            // children in place.
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>Узкое окно: в строке состояния выводится сокращенный текст.</summary>
        public bool isCompactViewNeededW()
        {
            // The threshold is 900 pixels of client width; at the default width of 1052 the full
            // text is shown.
            return ClientSize.Width < 900;
        }

        #region Автоматическая проверка почты

        /// <summary>Период автоматической проверки почты в минутах (0 - не проверять), настройка Mail/AutoCheckMinutes.</summary>
        private void setAutoMailCheck(int minutes)
        {
            // The period is stored and saved before the timer is changed, so it survives a restart
            // and applyAutoMailCheck reads back the same value.
            gui.engine.setSetting("Mail", "AutoCheckMinutes", minutes.ToString());
            gui.engine.saveSettings();
            applyAutoMailCheck();
        }

        private void applyAutoMailCheck()
        {
            // A missing setting gives 0, which leaves auto checking off.
            int minutes = gui.engine.getIntSetting("Mail", "AutoCheckMinutes", 0);
            // Disabling first stops the old schedule. Re-enabling after the new Interval is set
            // starts counting from now, and a period of 0 or less leaves the timer off.
            mailAutoCheckTimer.Enabled = false;
            if (minutes <= 0) return;
            // Minutes become milliseconds: 15 gives 900000, so the MAIL action runs every quarter
            // hour.
            mailAutoCheckTimer.Interval = minutes * 60000;
            mailAutoCheckTimer.Enabled = true;
        }

        private void AutoCheck1Item_Click(object sender, EventArgs e) { setAutoMailCheck(1); }

        private void autocheck15_Click(object sender, EventArgs e) { setAutoMailCheck(15); }

        private void проверятьПочтовыйЯщикРазВПолчасаToolStripMenuItem_Click(object sender, EventArgs e) { setAutoMailCheck(30); }

        private void неПроверятьПочтовыйЯщикАвтоматическиToolStripMenuItem_Click(object sender, EventArgs e) { setAutoMailCheck(0); }

        /// <summary>
        /// Windows starts the programs listed as values under this per-user key at logon.
        /// </summary>
        private const string RUN_KEY = @"Software\Microsoft\Windows\CurrentVersion\Run";

        private static bool isMailWatcherAutorun()
        {
            // Opened read-only; a missing key gives null and counts as no autorun.
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(RUN_KEY))
                return k != null && k.GetValue(CourierEngine.MAILCHECK_UTIL_REGKEY_NAME) != null;
        }

        private void AutoMailCheckBtn_DropDownOpening(object sender, EventArgs e)
        {
            int minutes = gui.engine.getIntSetting("Mail", "AutoCheckMinutes", 0);
            AutoCheck1Item.Checked = minutes == 1;
            autocheck15Item.Checked = minutes == 15;
            autocheck30Item.Checked = minutes == 30;
            // Only the three presets and "off" have items, so a stored value such as 5 leaves
            // every item unchecked.
            noAutoCheckItem.Checked = minutes <= 0;
            AutorunMailcheckUtilItem.Checked = isMailWatcherAutorun();
        }

        private void AutoMailCheckBtn_MouseEnter(object sender, EventArgs e)
        {
            int minutes = gui.engine.getIntSetting("Mail", "AutoCheckMinutes", 0);
            // The tooltip is rebuilt on each hover from the stored setting; 30, for example, gives
            // "Почта проверяется каждые 30 мин.".
            AutoMailCheckBtn.ToolTipText = minutes > 0 ? "Почта проверяется каждые " + minutes + " мин." : "Автоматическая проверка почты отключена";
        }

        private void AutoMailCheckBtn_MouseLeave(object sender, EventArgs e)
        {
            // Clears the status line text when the pointer leaves the button.
            GenericArmGUI.showState("");
        }

        /// <summary>Запуск утилиты проверки почтового ящика вместе с Windows (ключ Run пользователя).</summary>
        private void AutorunMailcheckItem_Click(object sender, EventArgs e)
        {
            // CreateSubKey opens the key for writing and creates it if it is absent.
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(RUN_KEY))
            {
                // Acts as a toggle: the current state is read through a separate read-only open.
                // The new value quotes the full path, so a startup folder with spaces still runs.
                // DeleteValue with false does not throw when the value is already gone.
                if (isMailWatcherAutorun()) k.DeleteValue(CourierEngine.MAILCHECK_UTIL_REGKEY_NAME, false);
                else k.SetValue(CourierEngine.MAILCHECK_UTIL_REGKEY_NAME, "\"" + Path.Combine(Application.StartupPath, CourierEngine.MAILCHECK_UTIL_EXE_NAME) + "\"");
            }
        }

        #endregion

        #region Команды меню и панелей

        private void CryptoProItem_ButtonClick(object sender, EventArgs e) { SystemInfoPlugin.OpenCryptoProCPL(); }

        private void openCryptoProCPL_Click(object sender, EventArgs e) { SystemInfoPlugin.OpenCryptoProCPL(); }

        /// <summary>Панель управления Windows, где находится апплет настройки ViPNet CSP.</summary>
        private void openVipNetCPL_Click(object sender, EventArgs e) { GenericArmEngine.viewInShell("control.exe"); }

        private void службыКритичныеДляETokenSACToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The service names to check come from a Cryptography setting, with SCardSvr as the
            // default.
            checkServices(gui.engine.getSetting("Cryptography", "CheckServicesETokenPKI", "SCardSvr"));
        }

        private void DoclistPopupMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Refreshes which actions are enabled just before the menu appears, so its items match
            // the current state.
            if (gui != null && gui.GUIControls != null) gui.GUIControls.updateActionState();
        }

        private void ServiceToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
        {
            if (gui != null && gui.GUIControls != null) gui.GUIControls.updateActionState();
        }

        private void PreviewArea_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.F5) PreviewArea.Refresh();
        }

        private void URLLabel_DoubleClick(object sender, EventArgs e)
        {
            // Url is null before any page has loaded, and then nothing opens.
            if (PreviewArea.Url != null) GenericArmEngine.viewInShell(PreviewArea.Url.ToString());
        }

        private void newsloadLabel_Click(object sender, EventArgs e) { gui.selectFolder("NEWS"); }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // An already open filter window is brought forward instead of starting another search.
            if (ColumnFiltersForm.isActive()) ColumnFiltersForm.filtersForm.Activate();
            else gui.engine.performAction("FIND");
        }

        private void CreateISRequestItem_Click(object sender, EventArgs e) { ISRequestHelper.createIs(gui.getSelectedDocs()); }

        private void checkKontrAgentsInFNS_Click(object sender, EventArgs e) { gui.engine.performAction("CHECK_NDS_CONTRAGENTS"); }

        private void отправитьКонтейнерНаНовыйСайтФССToolStripMenuItem_Click(object sender, EventArgs e) { gui.engine.performAction("FSS_ONLINEREPORT"); }

        private void настройкиМоейОрганизацииToolStripMenuItem_Click(object sender, EventArgs e) { gui.engine.performAction("EDIT_ABONENT"); }

        private void сохранитьToolStripMenuItem1_Click(object sender, EventArgs e) { gui.engine.performAction("SAVE"); }

        /// <summary>
        /// Both search items share one handler.
        /// </summary>
        private void поискToolStripMenuItem_Click_1(object sender, EventArgs e) { поискToolStripMenuItem_Click(sender, e); }

        private void показатьПоляОтправителяполучателяToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The flag is kept on gui and the panel's visibility is set from it, so the two stay
            // in step.
            gui.showPreviewHeadersPanel = !gui.showPreviewHeadersPanel;
            previewHeadersPanel.Visible = gui.showPreviewHeadersPanel;
        }

        private void запускСкриптаАвтоматизацииToolStripMenuItem_Click(object sender, EventArgs e) { gui.engine.performAction("AUTOSCRIPT"); }

        /// <summary>Удаленный помощник из настроек RemoteAssistant/exeName.</summary>
        private void launchTeamViewerQSStripMenuItem_Click(object sender, EventArgs e)
        {
            // The setting holds a path relative to the program folder; an empty or missing setting
            // gives a warning instead.
            string exe = gui.engine.getSetting("RemoteAssistant", "exeName");
            if (string.IsNullOrEmpty(exe)) gui.showWarningMessage("Удаленный помощник не настроен (RemoteAssistant/exeName).");
            else GenericArmEngine.viewInShell(Path.Combine(Application.StartupPath, exe));
        }

        /// <summary>XML с данными учетной записи текущей организации - в файл.</summary>
        private void GenerateRegInfoXmlItem_Click(object sender, EventArgs e)
        {
            // The suggested file name is reginfo_ plus the organization code plus .xml; an empty
            // result is treated as a cancel.
            string file = GenericArmGUI.showSaveFileDlg("Сохранение данных учетной записи", "Файлы XML|*.xml", "reginfo_" + gui.engine.LocalOrganization.code + ".xml");
            if (string.IsNullOrEmpty(file)) return;
            // Writes the registration XML straight to the chosen path, replacing any existing
            // file.
            gui.engine.LocalOrganization.getXmlRegInfo().Save(file);
        }

        /// <summary>Снимок главного окна в каталог журналов.</summary>
        private void makeScreenshotMenuItem_Click(object sender, EventArgs e)
        {
            // The name is stamped to the second, so two snapshots taken in the same second share a
            // file and the later one replaces the earlier.
            string file = Path.Combine(RennefenLogger.LogsDir, "screen_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png");
            // Creates the logs folder if needed; it has no effect when the folder exists.
            Directory.CreateDirectory(RennefenLogger.LogsDir);
            using (Bitmap bmp = new Bitmap(Width, Height))
            {
                // Captures the whole window including its frame, sized by Width and Height rather
                // than ClientSize.
                DrawToBitmap(bmp, new Rectangle(0, 0, Width, Height));
                bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }
            gui.showMessage("Снимок экрана сохранен: " + file);
        }

        /// <summary>Печатная форма выбранного документа.</summary>
        private void просмотрПечатнойФормыToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // No selection, or a document of another type, does nothing.
            CourierDocument doc = gui.getSelectedDocument() as CourierDocument;
            if (doc != null) gui.engine.PluginsManager.getEditDocPlugin(doc).view();
        }

        /// <summary>XML просмотра выбранного документа (основа печатной формы) во внешнем редакторе.</summary>
        private void редактированиеПечатнойФормыXMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CourierDocument doc = gui.getSelectedDocument() as CourierDocument;
            if (doc == null) return;
            // One file per document Id, overwritten on each run; null content is written as an
            // empty file.
            string file = Path.Combine(GenericArmEngine.TempPath, "print_" + doc.Id + ".xml");
            File.WriteAllText(file, doc.getDocContentXML() ?? "");
            // Opens the file with whatever the shell associates with .xml.
            GenericArmEngine.viewInShell(file);
        }

        #endregion

        #region Отладка (режим разработчика)

        private void createTestDoc(string docType, string code, string version)
        {
            // Looks up the plugin and calls it with the same type, code and version, then reloads
            // the list to show the new document.
            gui.engine.PluginsManager.getCreateDocPlugin(docType, code, version).createDoc(docType, code, version);
            gui.refreshDocList1();
        }

        /// <summary>
        /// Each test item creates a UT229 document with a fixed code and version.
        /// </summary>
        private void тест1110009503ToolStripMenuItem_Click(object sender, EventArgs e) { createTestDoc("UT229", "1110009", "5.03"); }

        private void тест1111052501ToolStripMenuItem_Click(object sender, EventArgs e) { createTestDoc("UT229", "1111052", "5.01"); }

        private void toolStripMenuItem38_Click(object sender, EventArgs e) { createTestDoc("UT229", "1111054", "5.01"); }

        private void тестоваяФормаБазовогоДокументаToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The form is disposed when its dialog closes.
            using (var form = new Courier.NET.VisualComponents.CourierDocumentBaseForm())
            {
                form.init(gui.engine);
                form.ShowDialog();
            }
        }

        /// <summary>XSLT-преобразование выбранных файлов XML и XSL.</summary>
        private void xsltпреобразованиеToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string xml = GenericArmGUI.showOpenFileDlg("Файл XML", "Файлы XML|*.xml");
            // The second dialog opens only if the first returned a file, so the single null check
            // below covers both cancels.
            string xsl = xml == null ? null : GenericArmGUI.showOpenFileDlg("Шаблон XSL", "Файлы XSL|*.xsl;*.xslt");
            if (xsl == null) return;
            XmlDocument doc = new XmlDocument();
            // A malformed file throws here, and the error reaches the application-wide handler set
            // up in CourierLauncher.
            doc.Load(xml);
            gui.transformAndShow(doc, xsl);
        }

        /// <summary>Цепочка сертификата из выбранного файла.</summary>
        private void выдачаЦепочкиСертификатаToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string file = GenericArmGUI.showOpenFileDlg("Сертификат", "Сертификаты|*.cer;*.crt");
            if (file == null) return;
            X509Certificate2 cert = new X509Certificate2(file);
            using (X509Chain chain = new X509Chain())
            {
                // The result of Build is not used; problems show up through ChainStatus instead,
                // joined after the subject list.
                chain.Build(cert);
                // Subjects run from the chosen certificate up the chain, one per line.
                gui.showMessage(string.Join("\r\n", chain.ChainElements.Cast<X509ChainElement>().Select(el => el.Certificate.Subject))
                    + "\r\n" + string.Join("; ", chain.ChainStatus.Select(s => s.StatusInformation.Trim())));
            }
        }

        /// <summary>Подпись и проверка подписи выбранного файла (потоковая обработка CMS).</summary>
        private void тестПоточнойКриптографииToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string file = GenericArmGUI.showOpenFileDlg("Файл для подписи", "");
            if (file == null) return;
            CourierCert crt = gui.engine.User.getCryptCert();
            // Stops when the user has no certificate on record.
            if (crt == null) { gui.showWarningMessage("У пользователя нет сертификата"); return; }
            X509Certificate2 cert = CryptUtils.getCertFromBytes(crt.CertFile);
            byte[] sig = CryptUtils.signFile(file, cert);
            System.Security.Cryptography.Pkcs.SignedCms cms;
            // The signature is detached, so the file bytes are read again and passed with it for
            // the check.
            bool ok = CryptUtils.checkDetachedSignature(File.ReadAllBytes(file), sig, out cms);
            gui.showMessage("Подпись " + sig.Length + " байт, проверка: " + (ok ? "успешно" : "ошибка"));
        }

        /// <summary>Отбор тегов файла XML фильтром выбранного документа.</summary>
        private void тестФильтруемогоSAXпарсераToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CourierDocument doc = gui.getSelectedDocument() as CourierDocument;
            string file = GenericArmGUI.showOpenFileDlg("Файл XML", "Файлы XML|*.xml");
            // The file dialog opens even with no document selected; both values are checked only
            // afterwards.
            if (doc == null || file == null) return;
            IXMLFilterPlugin filter = gui.engine.PluginsManager.getXmlFilterDocPlugin(doc);
            if (filter == null) { gui.showWarningMessage("Для документа нет фильтра XML"); return; }
            XmlDocument res = new XmlTagFilterUtil().filterXmlTags(file, filter);
            // A fixed name in the temp folder, replaced on every run.
            string outFile = Path.Combine(GenericArmEngine.TempPath, "filtered.xml");
            res.Save(outFile);
            GenericArmEngine.viewInShell(outFile);
        }

        /// <summary>Проверка файла XML по схеме XSD.</summary>
        private void проверкаПоXSDсхемеToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string xml = GenericArmGUI.showOpenFileDlg("Файл XML", "Файлы XML|*.xml");
            string xsd = xml == null ? null : GenericArmGUI.showOpenFileDlg("Схема XSD", "Файлы XSD|*.xsd");
            if (xsd == null) return;
            XmlReaderSettings st = new XmlReaderSettings { ValidationType = ValidationType.Schema };
            // A null namespace takes the target namespace from the schema file itself.
            st.Schemas.Add(null, xsd);
            System.Text.StringBuilder errors = new System.Text.StringBuilder();
            // With a handler attached, validation problems are collected as messages instead of
            // thrown.
            st.ValidationEventHandler += (s, ev) => errors.AppendLine(ev.Message);
            // Reading to the end is what drives validation; the nodes themselves are discarded.
            using (XmlReader r = XmlReader.Create(xml, st)) while (r.Read()) { }
            gui.showMessage(errors.Length == 0 ? "Файл соответствует схеме" : errors.ToString());
        }

        #endregion
    }
}
