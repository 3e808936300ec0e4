/*
 * Shared Windows Forms layer for the main window: message boxes and input dialogs, the splash
 * screen, the status line and progress windows, icon lists, the folder tree and the document list.
 * One instance is built by a subclass, which supplies the engine. init then binds the static
 * status label, progress bar and image lists to the main form, and most other members assume that
 * binding exists. Selecting a folder resolves its list description, rebuilds the columns, queries
 * the rows and fills the ListView. Each item's Tag holds its document, and selection, search and
 * sorting read the list back through that Tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.util;

namespace MelveLin.GUI
{
    /// <summary>
    /// Интерфейс АРМ: сообщения и диалоги, заставка, строка состояния и прогресс, иконки,
    /// дерево папок и заполнение списка документов выбранной папки.
    /// </summary>
    public abstract class GenericArmGUI
    {
        /// <summary>
        /// Set by the constructor, so getInstance returns the most recently constructed subclass
        /// object.
        /// </summary>
        private static GenericArmGUI instance;

        public static IconsCache iconsCache = new IconsCache();
        public static SplashForm splash;
        public static Form mainForm;
        public static IGenericArmMainForm iArmMainForm;
        public static GenericArmActions ActionList { get; set; }
        /// <summary>
        /// Read afresh on every access; null until init has bound a form that implements
        /// IGenericArmMainForm.
        /// </summary>
        public static ListView DocList { get { return iArmMainForm == null ? null : iArmMainForm.getDocList(); } }
        public static int toolbarIconSize = 32;
        public static Image ToolbarGradientImage;
        public static bool HideInactiveButtons;
        public static Color SelectedListItemColor1 = Color.FromArgb(0xC0, 0xD8, 0xF0);
        public static Font UnderlinedListViewFont;
        public static bool isFatalErrorShutDown;
        public static Image OKBtnImg { get { return iconsCache.getIcon("ok.png", 16); } }
        public static Image CancelBtnImg { get { return iconsCache.getIcon("cancel.png", 16); } }
        private static ToolStripLabel stateLabel;
        private static ToolStripProgressBar stateProgress;

        public Font BoldListViewFont;
        public ToolStrip MainToolBar;
        public MenuStrip MainMenu;
        public FoldersTreeView MainFoldersTree;
        public GenericGUIControls GUIControls;
        public Form progressForm;
        public GenericArmFolder currentFolder;
        public GenericArmFolder relatedFolder;
        public GenericArmDocListView currentListView;
        public GenericArmDocListView relatedListView;
        public List<CourierListRow> documents = new List<CourierListRow>();
        public string currentDocSelectQuery = "";
        public string currentDocFilter = "";
        public string currentOrderBy = "";
        public string folderParameters = "";
        // true = no list is being filled (selectFolder clears it while it fills the list); the tree refuses a new
        // selection while it is false
        public bool abortCurrentListFilling = true;
        public bool docListUnderFilling;
        public bool clientSortingMode = true;
        public int navigationDelay;
        public int totalDocsCount;
        public int lastSelectedDocId;
        public bool lastIELinkLocal;
        public int CurrentMainTabIndex { get; set; }
        public int currSortByN;
        public bool currSortAsc = true;
        public string NotEmptyFoldersWarnings = "";
        protected List<string> genericWarnings = new List<string>();
        protected Dictionary<string, string> docTypeIcons = new Dictionary<string, string>();
        protected ImageList smallIcons = new ImageList();
        protected ImageList stateIcons = new ImageList();
        protected ImageList icons24 = new ImageList();

        /// <summary>Логин, под которым выполнен вход в БД.</summary>
        public string userLogin
        {
            // Gives an empty string rather than throwing when the subclass has no engine yet.
            get { return getEngine() == null ? "" : getEngine().UserLogin; }
        }

        /// <summary>
        /// All three image lists use 32-bit colour so the alpha channel of PNG icons is kept; init
        /// may replace them with the form's own lists.
        /// </summary>
        protected GenericArmGUI()
        {
            instance = this;
            smallIcons.ColorDepth = ColorDepth.Depth32Bit;
            smallIcons.ImageSize = new Size(16, 16);
            stateIcons.ColorDepth = ColorDepth.Depth32Bit;
            stateIcons.ImageSize = new Size(16, 16);
            icons24.ColorDepth = ColorDepth.Depth32Bit;
            icons24.ImageSize = new Size(24, 24);
        }

        public static GenericArmGUI getInstance()
        {
            return instance;
        }

        public abstract GenericArmEngine getEngine();

        /// <summary>
        /// A form that does not implement IGenericArmMainForm is still stored as mainForm, but the
        /// status line, image lists and warnings panel are then left unbound and the methods that
        /// use them do nothing.
        /// </summary>
        public void init(Form form)
        {
            mainForm = form;
            iArmMainForm = form as IGenericArmMainForm;
            if (iArmMainForm == null) return;
            stateLabel = iArmMainForm.getStateLabel();
            stateProgress = iArmMainForm.getProgressBar();
            // Adopting the form's own image lists means the indexes that getSmallIconIndex and
            // getStateIconIndex return refer to the lists the form's controls draw from.
            if (iArmMainForm.getDocImageList() != null) smallIcons = iArmMainForm.getDocImageList();
            if (iArmMainForm.getDocImageList24() != null) icons24 = iArmMainForm.getDocImageList24();
            if (iArmMainForm.getStateImageList() != null) stateIcons = iArmMainForm.getStateImageList();
            LinkLabel warnings = iArmMainForm.getWarningsLabel();
            if (warnings != null) warnings.Text = "";
        }

        /// <summary>
        /// Marshals the delegate to the UI thread only when the main form's handle exists and the
        /// call comes from another thread; otherwise the delegate runs synchronously on the
        /// caller's thread, including before the form has a handle.
        /// </summary>
        public object Invoke(Delegate method)
        {
            if (mainForm != null && mainForm.IsHandleCreated && mainForm.InvokeRequired) return mainForm.Invoke(method);
            return method.DynamicInvoke();
        }

        #region Сообщения

        /// <summary>
        /// Dialogs get no owner while the main form is hidden, for example during the splash
        /// screen, so they are not attached to an invisible window.
        /// </summary>
        private static IWin32Window owner { get { return (mainForm != null && mainForm.Visible) ? mainForm : null; } }
        /// <summary>
        /// Falls back to a fixed caption when the engine's product name is empty.
        /// </summary>
        private static string caption { get { return GenericArmEngine.ProductName == "" ? "Courier.NET" : GenericArmEngine.ProductName; } }

        public void showMessage(string msg)
        {
            MessageBox.Show(owner, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>Без значка (null) - как информационное сообщение.</summary>
        public void showMessage(string msg, string title, MessageBoxIcon? icon)
        {
            MessageBox.Show(owner, msg, title, MessageBoxButtons.OK, icon ?? MessageBoxIcon.Information);
        }

        public void showWarningMessage(string msg)
        {
            showWarningMessage(msg, caption);
        }

        /// <summary>
        /// The text is written to the log as a warning before the box is shown, so it is recorded
        /// even if the user never reads it.
        /// </summary>
        public void showWarningMessage(string msg, string title)
        {
            RennefenLogger.warn(msg);
            MessageBox.Show(owner, msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public void showErrorMessage(string msg)
        {
            RennefenLogger.error(msg);
            MessageBox.Show(owner, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>Сообщение об ошибке с подробностями (текстом причины).</summary>
        public void showErrorMessage(string msg, string details)
        {
            // The log line always gets the ": details" suffix, but the box shows the details on a
            // second line only when they are not empty.
            RennefenLogger.error(msg + ": " + details);
            MessageBox.Show(owner, string.IsNullOrEmpty(details) ? msg : msg + "\r\n" + details, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The exception goes both to the log and to an ErrorBox, which is disposed as soon as it
        /// returns.
        /// </summary>
        public void showErrorMessage(string msg, Exception e)
        {
            RennefenLogger.error(msg, e);
            using (ErrorBox box = new ErrorBox())
            {
                box.showErrorMessage(msg, e);
            }
        }

        public bool showWarningDlg(string msg)
        {
            return showWarningDlg(msg, caption);
        }

        public bool showWarningDlg(string msg, string title)
        {
            return MessageBox.Show(owner, msg, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK;
        }

        public bool showWarningDlgYesNo(string msg)
        {
            return MessageBox.Show(owner, msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        public bool showErrorDlg(string msg)
        {
            return showErrorDlg(msg, caption);
        }

        /// <summary>
        /// Returns true only for Retry; Cancel or closing the box gives false.
        /// </summary>
        public bool showErrorDlg(string msg, string title)
        {
            return MessageBox.Show(owner, msg, title, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Retry;
        }

        public bool showConfirmDlg(string msg)
        {
            return MessageBox.Show(owner, msg, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
        }

        public bool showConfirmDlgYesNo(string msg)
        {
            return MessageBox.Show(owner, msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Диалог с произвольными кнопками "Текст|иконка.png"; возвращает номер нажатой кнопки (с 1), 0 - закрыт.
        /// </summary>
        public int showCustomDlg(string title, string iconName, string msg, string[] buttons)
        {
            // Buttons are laid out left to right, 148 pixels apart starting at x = 12, so with
            // three buttons they sit at 12, 160 and 308.
            using (Form f = new Form())
            {
                f.Text = title;
                f.FormBorderStyle = FormBorderStyle.FixedDialog;
                f.StartPosition = FormStartPosition.CenterScreen;
                f.MinimizeBox = f.MaximizeBox = false;
                f.ClientSize = new Size(460, 170);
                PictureBox pic = new PictureBox { Image = iconsCache.getIcon(iconName, 32), Location = new Point(12, 12), Size = new Size(32, 32) };
                Label lbl = new Label { Text = msg, Location = new Point(56, 12), Size = new Size(390, 100) };
                f.Controls.Add(pic);
                f.Controls.Add(lbl);
                int x = 12;
                // Stays 0 unless a button handler sets it, so closing the window with the title
                // bar gives 0.
                int pressed = 0;
                for (int i = 0; i < buttons.Length; i++)
                {
                    // "Save|save.png" gives the text "Save" and a 16-pixel icon; a string with no
                    // '|' yields a button with text only.
                    string[] parts = buttons[i].Split('|');
                    // Copying i is required: the lambda would otherwise capture the single loop
                    // variable and report buttons.Length + 1 for every button.
                    int num = i + 1;
                    Button b = new Button { Text = parts[0], Location = new Point(x, 125), Size = new Size(140, 30) };
                    // the number of the pressed button is kept here: a dialog result outside the enum is refused by Mono
                    b.Click += (s, e) => { pressed = num; f.DialogResult = DialogResult.OK; };
                    if (parts.Length > 1) { b.Image = iconsCache.getIcon(parts[1], 16); b.ImageAlign = ContentAlignment.MiddleLeft; }
                    f.Controls.Add(b);
                    x += 148;
                }
                // Only an OK result counts, so any other way of closing the dialog returns 0.
                return f.ShowDialog(owner) == DialogResult.OK ? pressed : 0;
            }
        }

        public static string getSimpleTextInputFromUser(string prompt)
        {
            return getSimpleTextInputFromUser(prompt, "", "");
        }

        public static string getSimpleTextInputFromUser(string prompt, string defaultValue, string title)
        {
            return getTextInput(prompt, defaultValue, title, false, 0);
        }

        public static string getSimpleMultilineTextInputFromUser(string prompt)
        {
            return getSimpleMultilineTextInputFromUser(prompt, "", "", 0);
        }

        public static string getSimpleMultilineTextInputFromUser(string prompt, string defaultValue, string title, int maxLength)
        {
            return getTextInput(prompt, defaultValue, title, true, maxLength);
        }

        /// <summary>
        /// Returns null on cancel and the entered text, possibly empty, on OK, so callers can tell
        /// cancel apart from an empty answer.
        /// </summary>
        private static string getTextInput(string prompt, string defaultValue, string title, bool multiline, int maxLength)
        {
            using (Form f = new Form())
            {
                f.Text = string.IsNullOrEmpty(title) ? caption : title;
                f.FormBorderStyle = FormBorderStyle.FixedDialog;
                f.StartPosition = FormStartPosition.CenterScreen;
                f.MinimizeBox = f.MaximizeBox = false;
                // The multiline form is taller to fit the 130-pixel text box; both buttons are
                // placed 35 pixels above the bottom edge.
                f.ClientSize = new Size(420, multiline ? 220 : 110);
                Label lbl = new Label { Text = prompt, Location = new Point(10, 8), Size = new Size(400, 30) };
                TextBox box = new TextBox { Text = defaultValue ?? "", Location = new Point(10, 40), Width = 400, Multiline = multiline };
                if (multiline) box.Height = 130;
                if (maxLength > 0) box.MaxLength = maxLength;
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(250, f.ClientSize.Height - 35) };
                Button cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(335, f.ClientSize.Height - 35) };
                f.Controls.AddRange(new Control[] { lbl, box, ok, cancel });
                // With no accept button in multiline mode, Enter adds a new line instead of
                // closing the dialog.
                f.AcceptButton = multiline ? null : ok;
                f.CancelButton = cancel;
                return f.ShowDialog(owner) == DialogResult.OK ? box.Text : null;
            }
        }

        public static string showOpenFileDlg(string title, string filter)
        {
            // An empty or null filter becomes an all-files filter; the method returns null when
            // the dialog is cancelled.
            using (OpenFileDialog dlg = new OpenFileDialog { Title = title, Filter = string.IsNullOrEmpty(filter) ? "Все файлы|*.*" : filter })
            {
                return dlg.ShowDialog(owner) == DialogResult.OK ? dlg.FileName : null;
            }
        }

        public static string[] showMultiselectOpenFileDlg(string title, string filter)
        {
            return showMultiselectOpenFileDlg(title, filter, "");
        }

        public static string[] showMultiselectOpenFileDlg(string title, string filter, string initDir)
        {
            // Returns every chosen path, or null on cancel; a null initial directory is passed on
            // as empty.
            using (OpenFileDialog dlg = new OpenFileDialog { Title = title, Filter = string.IsNullOrEmpty(filter) ? "Все файлы|*.*" : filter, Multiselect = true, InitialDirectory = initDir ?? "" })
            {
                return dlg.ShowDialog(owner) == DialogResult.OK ? dlg.FileNames : null;
            }
        }

        public static string showSaveFileDlg(string title, string filter, string fileName)
        {
            using (SaveFileDialog dlg = new SaveFileDialog { Title = title, Filter = string.IsNullOrEmpty(filter) ? "Все файлы|*.*" : filter, FileName = fileName ?? "" })
            {
                return dlg.ShowDialog(owner) == DialogResult.OK ? dlg.FileName : null;
            }
        }

        #endregion

        #region Предупреждения

        public void addGenericWarning(string warning)
        {
            // The same text is added at most once, but the panel is redrawn either way.
            if (!genericWarnings.Contains(warning)) genericWarnings.Add(warning);
            showGenericWarnings();
        }

        public void clearGenericWarning(string warning)
        {
            // Removes the first equal entry only; an absent text just triggers a redraw.
            genericWarnings.Remove(warning);
            showGenericWarnings();
        }

        public void setGenericWarnings(string warnings)
        {
            // Replaces every earlier warning with the single given text; null or empty text
            // empties the panel.
            genericWarnings.Clear();
            if (!string.IsNullOrEmpty(warnings)) genericWarnings.Add(warnings);
            showGenericWarnings();
        }

        /// <summary>
        /// Предупреждения - в панель предупреждений главного окна; фрагмент "{текст|#ссылка}" становится ссылкой
        /// (щелчок передает ссылку движку, performWebAction).
        /// </summary>
        private void showGenericWarnings()
        {
            // The warnings are joined with spaces into one text, which is also stored in
            // NotEmptyFoldersWarnings before any label checks.
            NotEmptyFoldersWarnings = string.Join(" ", genericWarnings);
            LinkLabel label = iArmMainForm == null ? null : iArmMainForm.getWarningsLabel();
            if (label == null) return;
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            List<LinkLabel.Link> links = new List<LinkLabel.Link>();
            int pos = 0;
            // Each "{text|#link}" fragment is cut out: the visible text is kept and a Link is
            // recorded at its position in the output. For "Log has {news|#a}", the label shows
            // "Log has news" with a link starting at 8, 4 characters long, carrying "#a".
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(NotEmptyFoldersWarnings, @"\{([^|}]*)\|([^}]*)\}"))
            {
                // Copies the plain text between the previous match and this one before the link
                // text is appended.
                text.Append(NotEmptyFoldersWarnings, pos, m.Index - pos);
                // The link start is taken from the output length, not from the match index,
                // because every earlier fragment lost its braces and link part.
                links.Add(new LinkLabel.Link(text.Length, m.Groups[1].Length, m.Groups[2].Value));
                text.Append(m.Groups[1].Value);
                pos = m.Index + m.Length;
            }
            text.Append(NotEmptyFoldersWarnings.Substring(pos));
            // Old links are cleared before the text changes, so no stale range points beyond the
            // new text.
            label.Links.Clear();
            label.Text = text.ToString();
            foreach (LinkLabel.Link l in links) label.Links.Add(l);
            // The whole parent panel is hidden when the list is empty, not just the label.
            if (label.Parent != null) label.Parent.Visible = genericWarnings.Count > 0;
        }

        public void remindAboutUnseenWarnings()
        {
            // the warnings themselves are shown by the link (#cc_show_log_warnings, which clears the panel)
            if (RennefenLogger.hasUnseenWarnings) addGenericWarning("В журнале есть новые предупреждения: {показать|#cc_show_log_warnings}");
        }

        #endregion

        #region Заставка, состояние, прогресс

        /// <summary>
        /// DoEvents lets the splash form paint before the caller continues with blocking start-up
        /// work.
        /// </summary>
        public static SplashForm showSplash()
        {
            splash = new SplashForm();
            splash.Show();
            Application.DoEvents();
            return splash;
        }

        public static void updateSplashState(string text, double progress)
        {
            // The state is logged even after the splash has been closed or disposed.
            RennefenLogger.info(text);
            if (splash == null || splash.IsDisposed) return;
            splash.setState(text, progress);
        }

        public static void showState(string text)
        {
            showState(text, 0);
        }

        /// <summary>
        /// A progress of 0 hides the bar and negative values show a marquee with no value. Positive
        /// values are capped at 100, so 150 is shown as 100.
        /// </summary>
        public static void showState(string text, int progress)
        {
            if (stateLabel != null) stateLabel.Text = text;
            if (stateProgress != null)
            {
                stateProgress.Visible = progress != 0;
                stateProgress.Style = progress < 0 ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
                if (progress > 0) stateProgress.Value = Math.Min(progress, 100);
            }
        }

        public static void showProgressForm(string text)
        {
            showProgressForm(text, -1);
        }

        public static void showProgressForm(string text, int progress)
        {
            RennefenLogger.info(text);
            GUIUtils.showProgressForm(text, progress);
        }

        /// <summary>Окно прогресса с кнопкой "Отмена"; возвращает true, если пользователь нажал ее (до hideProgressForm).</summary>
        public static bool showProgressFormWithCancel(string text)
        {
            return showProgressFormWithCancel(text, -1);
        }

        private static Form cancelForm;
        private static Label cancelLabel;
        private static ProgressBar cancelBar;
        private static bool cancelRequested;

        /// <summary>
        /// The window is built once and reused until hideProgressForm. The cancel flag is reset
        /// only when the window is created, so once the user presses Cancel every later call
        /// returns true until the window is hidden.
        /// </summary>
        public static bool showProgressFormWithCancel(string text, int progress)
        {
            if (cancelForm == null || cancelForm.IsDisposed)
            {
                cancelRequested = false;
                cancelForm = new Form { FormBorderStyle = FormBorderStyle.FixedToolWindow, StartPosition = FormStartPosition.CenterScreen, ClientSize = new Size(380, 90), ControlBox = false, Text = caption };
                cancelLabel = new Label { Location = new Point(10, 8), Size = new Size(360, 20) };
                cancelBar = new ProgressBar { Location = new Point(10, 30), Size = new Size(360, 16) };
                Button cancel = new Button { Text = "Отмена", Location = new Point(290, 55), Size = new Size(80, 26) };
                cancel.Click += (s, e) => cancelRequested = true;
                cancelForm.Controls.AddRange(new Control[] { cancelLabel, cancelBar, cancel });
                // Shown modeless, so the caller's loop keeps running and must call this method
                // again for the label, bar and flag to update.
                cancelForm.Show(owner);
            }
            cancelLabel.Text = text;
            // Negative progress gives a marquee; 0 to 100 sets the value, and larger values are
            // capped at 100.
            cancelBar.Style = progress < 0 ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
            if (progress >= 0) cancelBar.Value = Math.Min(progress, 100);
            // Pumps pending messages so the Cancel click is handled while the caller blocks the UI
            // thread between calls.
            Application.DoEvents();
            return cancelRequested;
        }

        public static void showSubProgress(string text)
        {
            showState(text, -1);
        }

        public static void hideProgressForm()
        {
            GUIUtils.hideProgressForm();
            // The reference is cleared even if the window was already disposed, so the next call
            // builds a new one with a reset cancel flag.
            if (cancelForm != null && !cancelForm.IsDisposed) cancelForm.Close();
            cancelForm = null;
        }

        public static void clearTmpFolder()
        {
            try
            {
                // A file that cannot be deleted, for example one still open in a viewer, is
                // skipped silently; only a failure to list the directory is logged.
                foreach (string f in Directory.GetFiles(GenericArmEngine.TempPath)) { try { File.Delete(f); } catch { } }
            }
            catch (Exception e)
            {
                RennefenLogger.warn("Ошибка очистки временного каталога: " + e.Message);
            }
        }

        #endregion

        #region Главное окно

        public void setMainFormCaption(string text)
        {
            // The title becomes the product name, its version, a dash and the given text; nothing
            // happens before init.
            if (mainForm != null) mainForm.Text = GenericArmEngine.ProductName + " " + GenericArmEngine.ProductVersion + " - " + text;
        }

        public static void setFormIconAsMainform(Form form)
        {
            if (mainForm != null) form.Icon = mainForm.Icon;
        }

        public void updateToolbarLabelsVisibility(bool showLabels)
        {
            if (MainToolBar == null) return;
            foreach (ToolStripItem item in MainToolBar.Items)
                item.DisplayStyle = showLabels ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
        }

        /// <summary>Показывает (Available) на панели только рекламируемые доступные действия.</summary>
        public void advertiseActions()
        {
            if (GUIControls != null) GUIControls.updateActionState();
        }

        protected virtual void updatePanelsCollapsedState(bool isUrl) { }

        public virtual void updateStatusBarFolderLabel(bool showDocCount = false)
        {
            // With showDocCount the label reads like "Inbox (12)", using the row count from the
            // last fillDocList call.
            if (currentFolder == null) return;
            showState(currentFolder.title + (showDocCount ? " (" + totalDocsCount + ")" : ""));
        }

        public virtual void setProxySettings() { }

        /// <summary>Строка состояния окна: "x y w h state" и положения разделителей.</summary>
        public static string saveFormState(Form form, params SplitContainer[] splits)
        {
            // For a maximized or minimized window RestoreBounds is saved, so restoring later
            // brings back the normal size and position rather than the full screen.
            Rectangle r = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            StringBuilder sb = new StringBuilder();
            // The state is "x y w h state" followed by one splitter distance per container, in
            // argument order, for example "10 20 800 600 2 300".
            sb.Append(r.X).Append(' ').Append(r.Y).Append(' ').Append(r.Width).Append(' ').Append(r.Height).Append(' ').Append((int)form.WindowState);
            foreach (SplitContainer s in splits) sb.Append(' ').Append(s.SplitterDistance);
            return sb.ToString();
        }

        public static void setFormState(string state, Form form, params SplitContainer[] splits)
        {
            if (string.IsNullOrEmpty(state)) return;
            try
            {
                // A non-numeric part throws FormatException and fewer than five numbers throws
                // IndexOutOfRangeException; both are caught below and logged, and the form keeps
                // its current layout.
                int[] v = state.Split(' ').Select(int.Parse).ToArray();
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = new Rectangle(v[0], v[1], v[2], v[3]);
                // Only the maximized state (2) is restored; a saved minimized state opens the
                // window normally.
                if ((FormWindowState)v[4] == FormWindowState.Maximized) form.WindowState = FormWindowState.Maximized;
                // Splitter distances are applied only while both a container and a saved number
                // exist, so saved strings with fewer or more splitters still load.
                for (int i = 0; i < splits.Length && i + 5 < v.Length; i++) splits[i].SplitterDistance = v[i + 5];
            }
            catch (Exception e)
            {
                RennefenLogger.warn("Не удалось восстановить положение окна: " + e.Message);
            }
        }

        #endregion

        #region Иконки

        public ImageList getSmallIconImageList() { return smallIcons; }
        public ImageList getStateIconImageList() { return stateIcons; }
        public ImageList getIconImageList24() { return icons24; }

        /// <summary>
        /// Icons are added on demand, keyed by file name, so each name is loaded from the cache
        /// once per list. An empty name gives -1, which leaves the item without an image.
        /// </summary>
        private static int getIndex(ImageList list, string name, int size)
        {
            if (string.IsNullOrEmpty(name)) return -1;
            if (!list.Images.ContainsKey(name)) list.Images.Add(name, iconsCache.getIcon(name, size));
            return list.Images.IndexOfKey(name);
        }

        public int getSmallIconIndex(string name)
        {
            // The 24-pixel list gets the same icon under the same key, but only the 16-pixel index
            // is returned.
            getIndex(icons24, name, 24);
            return getIndex(smallIcons, name, 16);
        }

        public int getStateIconIndex(string name)
        {
            return getIndex(stateIcons, name, 16);
        }

        /// <summary>Иконка типа документа по расширению имени файла (config/DocIcons.xml).</summary>
        public int getTypeIconIndexForFilename(string filename)
        {
            // "Report.XML" gives the key "xml"; a name without an extension gives an empty key,
            // which yields -1 unless the config has an entry with an empty ext.
            string ext = Path.GetExtension(filename ?? "").TrimStart('.').ToLower();
            string icon;
            return docTypeIcons.TryGetValue(ext, out icon) ? getSmallIconIndex(icon) : -1;
        }

        /// <summary>Читает config/DocIcons.xml: &lt;Icon ext="xml" icon="xml.png"/&gt;.</summary>
        public void loadDocTypeIcons(string file)
        {
            // A missing file leaves the table empty without any error; malformed XML throws from
            // Load.
            if (!File.Exists(file)) return;
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            // Keys are lower-cased to match the lookup in getTypeIconIndexForFilename; a later
            // entry for the same extension replaces an earlier one.
            foreach (XmlNode n in doc.SelectNodes("//Icon"))
                docTypeIcons[XmlUtil.getAttrValue(n, "ext").ToLower()] = XmlUtil.getAttrValue(n, "icon");
        }

        #endregion

        #region Цвета

        public static Color EvenRowColor = Color.White;
        public static Color OddRowColor = Color.FromArgb(0xF4, 0xF7, 0xFB);

        public void loadUserColors()
        {
            XmlNodeList l = getEngine().Settings.GetElementsByTagName("Color");
            // Only the first Color element of the settings is read; without one, the built-in
            // colours stay.
            if (l.Count > 0) loadUserColors(l[0]);
        }

        protected virtual void loadUserColors(XmlNode settings)
        {
            EvenRowColor = getColorFromString(XmlUtil.getAttrValue(settings, "EvenRowColor"), EvenRowColor);
            OddRowColor = getColorFromString(XmlUtil.getAttrValue(settings, "OddRowColor"), OddRowColor);
            SelectedListItemColor1 = getColorFromString(XmlUtil.getAttrValue(settings, "SelectedItemColor"), SelectedListItemColor1);
        }

        public Color getColorFromString(string s, Color defaultColor)
        {
            // Accepts HTML forms such as "#F4F7FB" or colour names; empty or unparsable text keeps
            // the current value.
            if (string.IsNullOrEmpty(s)) return defaultColor;
            try
            {
                return ColorTranslator.FromHtml(s);
            }
            catch
            {
                return defaultColor;
            }
        }

        public static void setListViewColors(ListView list)
        {
            // Rows are striped by position, not by document, so this must run again after every
            // sort or refill, as fillDocList and onDocListColumnClick do.
            for (int i = 0; i < list.Items.Count; i++)
                list.Items[i].BackColor = (i % 2 == 0) ? EvenRowColor : OddRowColor;
        }

        protected virtual void makeExtraHighlighting(ListViewItem item, IGenericArmDocument doc) { }

        #endregion

        #region Состояние списков

        public static string getListViewState(ListView list)
        {
            // Only the column widths come from the list; the other two arguments are fixed.
            ListViewState s = new ListViewState(list.Columns.Cast<ColumnHeader>().Select(c => c.Width).ToArray(), 0, true);
            return ListViewState.serialize(s);
        }

        public static void setListViewState(ListView list, string state)
        {
            ListViewState s = ListViewState.deserialize(state);
            // Widths are applied only when the stored string deserializes to a state.
            if (s != null) s.setColWidths(list);
        }

        /// <summary>Ширины и порядок колонок списка документов - в описание списка.</summary>
        public static void saveListViewState(GenericArmDocListView listView)
        {
            ListView list = DocList;
            if (list == null || listView == null) return;
            // Copies widths and display order up to the shorter of the two column counts. The
            // stored displayIndex is what updateListViewColumns applies the next time this list
            // description is shown.
            for (int i = 0; i < list.Columns.Count && i < listView.Columns.Count; i++)
            {
                listView.Columns[i].width = list.Columns[i].Width;
                listView.Columns[i].displayIndex = list.Columns[i].DisplayIndex;
            }
        }

        #endregion

        #region Папки и список документов

        public virtual void selectFolder(string name)
        {
            // Nothing else changes when the name is unknown, so the previous list view and rows
            // stay on screen.
            currentFolder = GenericArmEngine.Folders.getFolder(name);
            if (currentFolder == null) return;
            currentListView = GenericArmEngine.ListViews.getListView(currentFolder.listViewType);
            // Columns are rebuilt before the query so the new rows match the new column set.
            if (currentListView != null) updateListViewColumns(currentListView.Columns, DocList);
            refreshDocList();
        }

        /// <summary>Выбор узла папки в дереве (по имени папки в Tag узла); параметры после имени
        /// ("SENT PERIOD ...") передаются выбору папки через folderParameters.</summary>
        public virtual void selectGUIFolder(string name, int? recentDocId = null)
        {
            if (recentDocId != null) lastSelectedDocId = (int)recentDocId;
            // Splits at the first space only: "SENT PERIOD 7" gives the folder "SENT" and the
            // parameters "PERIOD 7".
            string[] parts = name.Split(new[] { ' ' }, 2);
            TreeNode node = findFolderNode(parts[0]);
            // Changing the tree selection is done only when the node exists and is not already
            // selected. Otherwise selectFolder is called directly with the whole string,
            // parameters included.
            if (node != null && iArmMainForm != null && iArmMainForm.getMainTreeView().SelectedNode != node)
            {
                folderParameters = parts.Length > 1 ? parts[1] : "";
                iArmMainForm.getMainTreeView().SelectedNode = node;
            }
            else selectFolder(name);
        }

        public TreeNode findFolderNode(string name)
        {
            if (iArmMainForm == null) return null;
            return findNode(iArmMainForm.getMainTreeView().Nodes, name);
        }

        /// <summary>
        /// Depth-first, parent before children; the first node whose Tag equals the name, or whose
        /// Tag's first word equals it, wins.
        /// </summary>
        private static TreeNode findNode(TreeNodeCollection nodes, string name)
        {
            foreach (TreeNode n in nodes)
            {
                string tag = n.Tag as string;
                if (tag != null && (tag == name || tag.Split(' ')[0] == name)) return n;
                TreeNode r = findNode(n.Nodes, name);
                if (r != null) return r;
            }
            return null;
        }

        public virtual void refreshDocList()
        {
            // A folder without a query, or with no list description, leaves the current rows in
            // place.
            if (currentFolder == null || currentListView == null || string.IsNullOrEmpty(currentFolder.sqlQuery)) return;
            // The query runs with an empty parameter dictionary, and the result replaces the
            // stored documents list, which the fill then displays.
            documents = currentListView.getDocuments(getEngine().getDBConnection(), currentFolder.sqlQuery, new Dictionary<string, object>());
            fillDocList(documents);
        }

        /// <summary>Обновление списка по запросу извне (кнопка фильтра, действие над документом): не прерывается прошлым выбором папки.</summary>
        public virtual void refreshDocList1() { refreshDocList(); }

        public void updateListViewColumns(List<CourierDocListColumn> columns, ListView list)
        {
            list.BeginUpdate();
            // Items are removed before the columns, since the existing items' sub-items no longer
            // fit the new column set.
            list.Items.Clear();
            list.Columns.Clear();
            foreach (CourierDocListColumn col in columns)
            {
                ColumnHeader h = list.Columns.Add(col.title, col.width, col.align);
                // The column description is kept in Tag so the display order can be read back once
                // every header exists.
                h.Tag = col;
            }
            // the column order the user set (saveListViewState, loadState) once all columns are there
            foreach (ColumnHeader h in list.Columns)
            {
                int index = ((CourierDocListColumn)h.Tag).displayIndex;
                if (index >= 0 && index < list.Columns.Count) h.DisplayIndex = index;
            }
            list.EndUpdate();
        }

        public void fillDocList(List<CourierListRow> rows)
        {
            fillDocList(rows, DocList, currentListView, false);
        }

        public void fillDocList(List<CourierListRow> rows, ListView list, GenericArmDocListView listView, bool keepSelection)
        {
            if (list == null) return;
            list.BeginUpdate();
            try
            {
                list.Items.Clear();
                // Set to the full row count before the loop, so the status bar shows every fetched
                // row even if filling stops early.
                totalDocsCount = rows.Count;
                foreach (CourierListRow row in rows)
                {
                    // Checked before each row, so once the flag is true the loop stops and the
                    // rows added so far stay in the list.
                    if (abortCurrentListFilling) break;
                    ListViewItem item = new ListViewItem();
                    fillListRow(listView, row, item);
                    list.Items.Add(item);
                    // Reselects the document last chosen; with keepSelection the caller handles
                    // the selection and this step is skipped.
                    if (!keepSelection && row.document.Id == lastSelectedDocId) item.Selected = true;
                }
                setListViewColors(list);
            }
            finally
            {
                // EndUpdate runs in finally so the list is repainted even if filling a row throws.
                list.EndUpdate();
            }
            // the list is filled: the state line's "filling..." and its progress go
            showState("");
            updateStatusBarFolderLabel(true);
        }

        public void fillListRow(GenericArmDocListView listView, CourierListRow row, ListViewItem item)
        {
            // The document is kept in Tag so getSelectedDocument, getSelectedDocs and the sorting
            // code can read it back from the item.
            item.Tag = row.document;
            for (int i = 0; i < row.cells.Length; i++)
            {
                CourierDocListColumn.CourierDocListCell cell = row.cells[i];
                // A missing cell, or a cell without text, becomes an empty string so the sub-item
                // positions stay aligned with the columns.
                string text = cell == null ? "" : cell.text ?? "";
                if (i == 0)
                {
                    item.Text = text;
                    // Only the first cell can carry an icon, and only that cell sets the item's
                    // main text.
                    if (cell != null && cell.iconName != null) item.ImageIndex = getSmallIconIndex(cell.iconName);
                }
                else
                {
                    ListViewItem.ListViewSubItem sub = item.SubItems.Add(text);
                    // Color.Empty means no colour was set for the cell, and the list's default
                    // colour is then kept.
                    if (cell != null && cell.ForeColor != Color.Empty) sub.ForeColor = cell.ForeColor;
                }
            }
            // Runs after all cells are set, so a subclass override can restyle the whole row.
            makeExtraHighlighting(item, row.document);
        }

        public IGenericArmDocument getSelectedDocument()
        {
            ListView list = getCurrentActiveDocList();
            if (list == null || list.SelectedItems.Count == 0) return null;
            // Returns the first selected item's document, or null when nothing is selected or the
            // Tag holds no document.
            return list.SelectedItems[0].Tag as IGenericArmDocument;
        }

        public List<IGenericArmDocument> getSelectedDocs()
        {
            List<IGenericArmDocument> res = new List<IGenericArmDocument>();
            ListView list = getCurrentActiveDocList();
            if (list == null) return res;
            foreach (ListViewItem item in list.SelectedItems)
            {
                IGenericArmDocument d = item.Tag as IGenericArmDocument;
                if (d != null) res.Add(d);
            }
            return res;
        }

        protected virtual ListView getCurrentActiveDocList()
        {
            return DocList;
        }

        public virtual void OnDocSelected(IGenericArmDocument doc) { }

        public virtual void previewDocument(IGenericArmDocument doc) { }

        /// <summary>Поиск строки списка, содержащей текст, вперед (1) или назад (-1) от выделенной.</summary>
        public void fastSearch(string text, int direction)
        {
            ListView list = getCurrentActiveDocList();
            if (list == null || list.Items.Count == 0 || string.IsNullOrEmpty(text)) return;
            // With nothing selected the start is -1, so a forward search begins at row 0.
            int start = list.SelectedIndices.Count > 0 ? list.SelectedIndices[0] : -1;
            for (int k = 1; k <= list.Items.Count; k++)
            {
                // The double modulo wraps in both directions: with 5 rows, start 0 and direction
                // -1, k = 1 gives (-1 % 5 + 5) % 5 = 4, the last row. The loop visits every row
                // once, ending on the start row itself.
                int i = ((start + k * direction) % list.Items.Count + list.Items.Count) % list.Items.Count;
                ListViewItem item = list.Items[i];
                // Any column matches, case-insensitively; the item's own text is included because
                // it is the first sub-item.
                if (item.SubItems.Cast<ListViewItem.ListViewSubItem>().Any(s => s.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    list.SelectedItems.Clear();
                    item.Selected = true;
                    item.EnsureVisible();
                    return;
                }
            }
        }

        /// <summary>Сортировка по колонке: повторный щелчок меняет порядок.</summary>
        public void onDocListColumnClick(int column)
        {
            // A different column starts ascending; the same column toggles. Since the defaults are
            // column 0 and ascending, the first click on column 0 sorts it descending.
            currSortAsc = (column == currSortByN) ? !currSortAsc : true;
            currSortByN = column;
            ListView list = getCurrentActiveDocList();
            if (list == null) return;
            list.ListViewItemSorter = new DefaultListItemComparer { SortColumnIndex = column, SortAscending = currSortAsc };
            list.Sort();
            // Row striping is reapplied because sorting moves rows while their colours stay.
            setListViewColors(list);
            setColumnSortIcon(column, currSortAsc);
        }

        public void setColumnSortIcon(int column, bool asc)
        {
            ListView list = getCurrentActiveDocList();
            if (list == null) return;
            for (int i = 0; i < list.Columns.Count; i++)
            {
                // Earlier arrows are stripped first so repeated clicks do not stack markers on a
                // header.
                string t = list.Columns[i].Text.TrimEnd(' ', '▲', '▼');
                list.Columns[i].Text = i == column ? t + (asc ? " ▲" : " ▼") : t;
            }
        }

        #endregion

        #region Просмотр

        public static void navigate(WebBrowser browser, string url)
        {
            try
            {
                // Failures are logged and swallowed, so a bad address does not interrupt the
                // caller.
                browser.Navigate(url);
            }
            catch (Exception e)
            {
                RennefenLogger.warn("Ошибка перехода на " + url + ": " + e.Message);
            }
        }

        public virtual void openUrl(string url)
        {
            GenericArmEngine.viewInShell(url);
        }

        /// <summary>Показ документа во внешней программе: содержимое сохраняется во временный файл.</summary>
        public void showDocument(IGenericArmDocument doc)
        {
            string xml = doc.getDocContentXML();
            // GetFileName drops any directory part of the stored name so the file always lands in
            // the temp folder. Without a name, the Id is used, for example "42.xml"; an existing
            // file with the same name is overwritten.
            string file = Path.Combine(GenericArmEngine.TempPath, Path.GetFileName(string.IsNullOrEmpty(doc.filename) ? doc.Id + ".xml" : doc.filename));
            // Written in code page 1251; null content produces an empty file.
            File.WriteAllText(file, xml ?? "", Encoding.GetEncoding(1251));
            GenericArmEngine.viewInShell(file);
        }

        public void showDocumentAsHtml(IGenericArmDocument doc, byte[] html)
        {
            // Named by document Id, so showing the same document again overwrites the previous
            // page.
            string file = Path.Combine(GenericArmEngine.TempPath, doc.Id + ".htm");
            File.WriteAllBytes(file, html);
            GenericArmEngine.viewInShell(file);
        }

        /// <summary>XSLT-преобразование документа и показ результата.</summary>
        public void transformAndShow(XmlDocument xdoc, string xslFile)
        {
            XslCompiledTransform xslt = new XslCompiledTransform();
            xslt.Load(xslFile);
            // The tick count makes each output name unique, so a page still open in the viewer is
            // never overwritten by the next transformation.
            string file = Path.Combine(GenericArmEngine.TempPath, Path.GetFileNameWithoutExtension(xslFile) + "_" + DateTime.Now.Ticks + ".htm");
            // The writer takes the stylesheet's own output settings, so its output method and
            // encoding apply to the saved page.
            using (XmlWriter w = XmlWriter.Create(file, xslt.OutputSettings))
            {
                xslt.Transform(xdoc, w);
            }
            GenericArmEngine.viewInShell(file);
        }

        public void showWithSaxon(IGenericArmDocument doc, byte[] content, string xslFile, bool asText)
        {
            XmlDocument x = new XmlDocument();
            // The content must be well-formed XML; a parse error throws to the caller before any
            // file is written.
            x.Load(new MemoryStream(content));
            transformAndShow(x, xslFile);
        }

        /// <summary>То же с таблицей стилей, переданной содержимым (страница - во временной папке под именем документа).</summary>
        public void showWithSaxon(IGenericArmDocument doc, byte[] content, byte[] xsl, bool asText)
        {
            XmlDocument x = new XmlDocument();
            x.Load(new MemoryStream(content));
            XslCompiledTransform xslt = new XslCompiledTransform();
            // The stylesheet is loaded from memory, so any relative include or import inside it
            // has no file location to resolve against.
            using (XmlReader r = XmlReader.Create(new MemoryStream(xsl)))
                xslt.Load(r);
            // With no document the page is named after "document"; the tick suffix keeps each
            // result in a separate file.
            string file = Path.Combine(GenericArmEngine.TempPath, Path.GetFileNameWithoutExtension(doc == null ? "document" : doc.filename) + "_" + DateTime.Now.Ticks + ".htm");
            using (XmlWriter w = XmlWriter.Create(file, xslt.OutputSettings))
                xslt.Transform(x, w);
            GenericArmEngine.viewInShell(file);
        }

        #endregion
    }
}
