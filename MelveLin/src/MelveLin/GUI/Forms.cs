/*
 * Holds the shared WinForms pieces of the program: a startup splash with progress and fade-out,
 * login and error dialogs, an OK/Cancel base form and a list selection dialog with search,
 * check-all and column sorting. ListViewState captures a list's column widths and sort settings
 * and converts them to a base64 string and back. DefaultListItemComparer orders rows by parsed
 * cell text, while the nested ColumnComparer prefers cell tags. ImageChecker opens image files to
 * find those that fail to load. The filter window is one static instance checked through isActive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using MelveLin.engine;
using MelveLin.util;

namespace MelveLin.GUI
{
    /// <summary>
    /// Заставка при запуске: логотип, версия, текст текущего шага и прогресс.
    /// </summary>
    public class SplashForm : Form
    {
        public Label VersionLabel = new Label { AutoSize = true, Location = new Point(12, 120), BackColor = Color.Transparent };
        public Label StateLabel = new Label { AutoSize = false, Location = new Point(12, 145), Size = new Size(396, 20), BackColor = Color.Transparent };
        /// <summary>
        /// Range 0 to 100 matches the percentage that setState computes.
        /// </summary>
        public ProgressBar Progress = new ProgressBar { Location = new Point(12, 170), Size = new Size(396, 12), Maximum = 100 };
        private Timer fadeTimer;

        public SplashForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 195);
            BackColor = Color.White;
            PictureBox logo = new PictureBox { Location = new Point(12, 12), Size = new Size(396, 100), SizeMode = PictureBoxSizeMode.Zoom };
            if (File.Exists("images/logo.png")) logo.Image = GUIUtils.loadBitmapNoLock("images/logo.png");
            Controls.AddRange(new Control[] { logo, VersionLabel, StateLabel, Progress });
        }

        public void setState(string text, double progress)
        {
            StateLabel.Text = text;
            // The fraction is turned into a percent and clamped: 0.456 gives 45 (the cast
            // truncates), 1.3 gives 130 and is held at 100, and a negative value becomes 0.
            Progress.Value = Math.Max(0, Math.Min(100, (int)(progress * 100)));
            Refresh();
            // Repainting and pumping messages here lets the splash update while the caller keeps
            // the UI thread busy with startup work.
            Application.DoEvents();
        }

        /// <summary>Плавное исчезновение заставки и ее закрытие.</summary>
        public void startFadingDown()
        {
            // Each 40 ms tick lowers opacity by 0.1, so from full opacity the form closes after
            // about ten ticks, roughly 0.4 s.
            fadeTimer = new Timer { Interval = 40 };
            fadeTimer.Tick += (s, e) =>
            {
                // Once opacity is at or below 0.1, the timer stops and the form closes.
                if (Opacity > 0.1) { Opacity -= 0.1; return; }
                fadeTimer.Stop();
                Close();
            };
            fadeTimer.Start();
        }
    }

    /// <summary>
    /// Окно входа: логин, пароль, "запомнить пароль".
    /// </summary>
    public class GenericLoginForm : Form
    {
        public TextBox LoginBox = new TextBox { Location = new Point(90, 12), Width = 200 };
        public TextBox PwdBox = new TextBox { Location = new Point(90, 40), Width = 200, UseSystemPasswordChar = true };
        public CheckBox RememberPwd = new CheckBox { Text = "Запомнить пароль", Location = new Point(90, 68), AutoSize = true };

        public GenericLoginForm(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(305, 130);
            // Buttons with a DialogResult end ShowDialog with that result; AcceptButton and
            // CancelButton bind Enter and Esc to them.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(130, 95) };
            Button cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(215, 95) };
            Controls.AddRange(new Control[] {
                new Label { Text = "Логин", Location = new Point(12, 15), AutoSize = true }, LoginBox,
                new Label { Text = "Пароль", Location = new Point(12, 43), AutoSize = true }, PwdBox,
                RememberPwd, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }

    /// <summary>
    /// Сообщение об ошибке с подробностями исключения.
    /// </summary>
    public class ErrorBox : Form
    {
        private TextBox details = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        private Label message = new Label { Dock = DockStyle.Top, Height = 60, Padding = new Padding(8) };

        public ErrorBox()
        {
            Text = "Ошибка";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(560, 300);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            // Docking is applied in reverse order of adding, so the bottom button and the top
            // message take their edges first and details fills the space left.
            Controls.Add(details);
            Controls.Add(message);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public void showErrorMessage(string msg, Exception e)
        {
            // The message shows the text plus e.Message, and the details box gets e.ToString()
            // with the stack trace; a null exception leaves only the text. ShowDialog blocks until
            // the box is closed.
            message.Text = msg + (e == null ? "" : "\r\n" + e.Message);
            details.Text = e == null ? "" : e.ToString();
            ShowDialog();
        }
    }

    /// <summary>
    /// Ширины колонок и сортировка списка (сохраняются в настройках в виде base64).
    /// </summary>
    [Serializable]
    public class ListViewState
    {
        /// <summary>
        /// Widths by column position.
        /// </summary>
        public int[] ColWidths;
        public int SortColIndex;
        public bool SortAsc;

        public ListViewState(int[] widths, int sortColIndex, bool sortAsc)
        {
            ColWidths = widths;
            SortColIndex = sortColIndex;
            SortAsc = sortAsc;
        }

        public ListViewState(ListView list, int sortColIndex, bool sortAsc)
            : this(list.Columns.Cast<ColumnHeader>().Select(c => c.Width).ToArray(), sortColIndex, sortAsc) { }

        public void setColWidths(ListView list)
        {
            // Only the positions present in both are applied, so a saved state with more or fewer
            // columns than the list is applied in part.
            for (int i = 0; i < ColWidths.Length && i < list.Columns.Count; i++) list.Columns[i].Width = ColWidths[i];
        }

        public static string serialize(ListViewState s)
        {
            MemoryStream m = new MemoryStream();
            // The object is serialized in binary and base64 turns it into text that fits a string
            // setting.
            new BinaryFormatter().Serialize(m, s);
            return Convert.ToBase64String(m.ToArray());
        }

        public static ListViewState deserialize(string s)
        {
            // Empty input and unreadable data both give null instead of an exception.
            if (string.IsNullOrEmpty(s)) return null;
            try
            {
                // Data that is not a ListViewState becomes null through as.
                return new BinaryFormatter().Deserialize(new MemoryStream(Convert.FromBase64String(s))) as ListViewState;
            }
            catch (Exception e)
            {
                RennefenLogger.warn("Не удалось прочитать состояние списка: " + e.Message);
                return null;
            }
        }
    }

    /// <summary>
    /// Сортировка строк списка по тексту колонки (числа и даты - по значению).
    /// </summary>
    public class DefaultListItemComparer : IComparer
    {
        public int SortColumnIndex { get; set; }
        public bool SortAscending { get; set; } = true;

        public int Compare(object x, object y)
        {
            string a = text(x as ListViewItem), b = text(y as ListViewItem);
            int r;
            decimal da, db;
            DateTime ta, tb;
            // Numbers are tried first, then dates, then text, all with the current culture.
            // Example: "10" and "9" compare as numbers, so 9 comes first, while as text "10" would
            // come first. If either value fails to parse, the pair falls through to the next kind.
            if (decimal.TryParse(a, out da) && decimal.TryParse(b, out db)) r = da.CompareTo(db);
            else if (DateTime.TryParse(a, out ta) && DateTime.TryParse(b, out tb)) r = ta.CompareTo(tb);
            else r = string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
            return SortAscending ? r : -r;
        }

        private string text(ListViewItem item)
        {
            // A null item or a row without this column compares as an empty string.
            if (item == null || SortColumnIndex >= item.SubItems.Count) return "";
            return item.SubItems[SortColumnIndex].Text;
        }
    }

    /// <summary>
    /// Элемент списка/комбо с текстом и произвольным тегом.
    /// </summary>
    public class TextAndTagItem
    {
        public string text;
        public object tag;

        public TextAndTagItem(string text, object tag)
        {
            this.text = text;
            this.tag = tag;
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>
    /// Окно фильтров по колонкам текущего списка документов (одно на программу).
    /// </summary>
    public class ColumnFiltersForm : Form
    {
        /// <summary>
        /// The one filter window shared by the program; it counts as active only while it exists,
        /// is not disposed and is visible.
        /// </summary>
        public static ColumnFiltersForm filtersForm;

        public static bool isActive()
        {
            return filtersForm != null && !filtersForm.IsDisposed && filtersForm.Visible;
        }

        /// <summary>Обновление списка колонок по описанию текущего списка.</summary>
        public static void refresh(GenericArmDocListView listView)
        {
            // Does nothing while the window is hidden; otherwise it titles the window with the
            // list's name.
            if (!isActive() || listView == null) return;
            filtersForm.Text = "Фильтры: " + listView.name;
        }
    }

    /// <summary>
    /// Форма "OK/Отмена" - основа простых диалогов параметров.
    /// </summary>
    public class SimpleOKCancelForm : MelveLin.w7.GlassedPanelsForm
    {
        public Button OKBtn = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
        public Button CancelBtn = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };

        public SimpleOKCancelForm()
        {
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 200);
            // Positions come from the 400x200 client size (OK at 230,165 and Cancel at 315,165),
            // and the bottom-right anchors keep them in the corner when a derived form resizes.
            OKBtn.Location = new Point(ClientSize.Width - 170, ClientSize.Height - 35);
            CancelBtn.Location = new Point(ClientSize.Width - 85, ClientSize.Height - 35);
            Controls.Add(OKBtn);
            Controls.Add(CancelBtn);
            AcceptButton = OKBtn;
            CancelButton = CancelBtn;
        }
    }

    /// <summary>
    /// Выбор одного или нескольких элементов списка: поиск по тексту строк (панель сверху, ссылки
    /// "Все"/"Нет" отмечают или снимают все строки), сортировка щелчком по заголовку колонки.
    /// </summary>
    public class SelectListItemForm : Form
    {
        public ListView list = new ListView { View = View.Details, FullRowSelect = true, Dock = DockStyle.Fill, HideSelection = false };
        public Panel panel1 = new Panel { Dock = DockStyle.Bottom, Height = 40 };
        public Panel searchPanel = new Panel { Dock = DockStyle.Top, Height = 35 };
        protected Label SearchLabel = new Label { Text = "Поиск:", AutoSize = true, Location = new Point(6, 11) };
        protected TextBox searchTextBox = new TextBox { Location = new Point(60, 8), Width = 300, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        protected Panel sbpanel = new Panel { Dock = DockStyle.Right, Width = 72 };
        protected LinkLabel linkLabel1 = new LinkLabel { Text = "Все", AutoSize = true, Location = new Point(6, 11) };
        protected LinkLabel linkLabel2 = new LinkLabel { Text = "Нет", AutoSize = true, Location = new Point(38, 11) };
        public Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right };
        public Button cancelButton = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right };
        public Button viewButton = new Button { Text = "Просмотр", Visible = false, Anchor = AnchorStyles.Top | AnchorStyles.Right };
        public Button SelectAllBtn = new Button { Text = "Все" };
        public Button DeselectAllBtn = new Button { Text = "Ни одного" };
        /// <summary>Просмотр выбранной строки (кнопка "Просмотр").</summary>
        public Action<ListViewItem> showItem;
        /// <summary>Колонка сортировки (-1 - список не сортирован) и ее направление.</summary>
        protected int currSortByN = -1;
        protected bool currSortAsc = true;

        public bool ShowPreviewButton
        {
            set { viewButton.Visible = value; }
        }

        public SelectListItemForm()
        {
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(600, 400);
            SelectAllBtn.Location = new Point(8, 8);
            DeselectAllBtn.Location = new Point(88, 8);
            // With width 600 this puts Preview, OK and Cancel at x 350, 435 and 518, anchored to
            // the top right of the bottom panel.
            viewButton.Location = new Point(ClientSize.Width - 250, 8);
            okButton.Location = new Point(ClientSize.Width - 165, 8);
            cancelButton.Location = new Point(ClientSize.Width - 82, 8);
            panel1.Controls.AddRange(new Control[] { SelectAllBtn, DeselectAllBtn, viewButton, okButton, cancelButton });
            sbpanel.Controls.AddRange(new Control[] { linkLabel1, linkLabel2 });
            searchPanel.Controls.AddRange(new Control[] { SearchLabel, searchTextBox, sbpanel });
            // The filling list is added first so that the top search panel and the bottom button
            // panel dock before it takes the remaining space.
            Controls.Add(list);
            Controls.Add(searchPanel);
            Controls.Add(panel1);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            // Button.OnClick sets the form's DialogResult before raising Click, so onOkButtonClick
            // runs before the dialog closes and can still set DialogResult to None to keep it
            // open.
            okButton.Click += (s, e) => onOkButtonClick();
            SelectAllBtn.Click += (s, e) => setAllChecked(true);
            DeselectAllBtn.Click += (s, e) => setAllChecked(false);
            linkLabel1.LinkClicked += (s, e) => setAllChecked(true);
            linkLabel2.LinkClicked += (s, e) => setAllChecked(false);
            // The search runs on every change of the trimmed text.
            searchTextBox.TextChanged += (s, e) => findItem(searchTextBox.Text.Trim());
            list.ColumnClick += (s, e) => onDocListColumnClick(e.Column);
            // Preview needs a showItem handler and a selected row, and it uses the first selected
            // row.
            viewButton.Click += (s, e) => { if (showItem != null && list.SelectedItems.Count > 0) showItem(list.SelectedItems[0]); };
            // init runs on Load, after construction is complete, so overrides see a fully built
            // form.
            Load += (s, e) => init();
        }

        protected virtual void init() { }

        protected virtual void onOkButtonClick() { }

        private void setAllChecked(bool check)
        {
            foreach (ListViewItem i in list.Items) i.Checked = check;
        }

        /// <summary>Выделяет первую строку, в тексте которой есть text.</summary>
        private void findItem(string text)
        {
            // An empty search leaves the selection as it is. Otherwise the first row in list order
            // with a match in any column is selected alone and scrolled into view; with no match
            // nothing changes.
            if (text == "") return;
            foreach (ListViewItem i in list.Items)
            {
                if (i.SubItems.Cast<ListViewItem.ListViewSubItem>().Any(si => si.Text.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0))
                {
                    list.SelectedItems.Clear();
                    i.Selected = true;
                    i.EnsureVisible();
                    return;
                }
            }
        }

        /// <summary>
        /// Сортировка по колонке: повторный щелчок по той же колонке меняет направление. Строки сравниваются
        /// по Tag ячейки, если он задан (даты, числа), иначе по тексту.
        /// </summary>
        protected void onDocListColumnClick(int column)
        {
            // Example: clicking column 2 sorts it ascending, a second click makes it descending,
            // and then clicking column 0 starts that column ascending.
            if (column == currSortByN) currSortAsc = !currSortAsc;
            else { currSortByN = column; currSortAsc = true; }
            list.ListViewItemSorter = new ColumnComparer(column, currSortAsc);
            list.Sort();
        }

        private class ColumnComparer : IComparer
        {
            private readonly int column;
            private readonly bool asc;

            public ColumnComparer(int column, bool asc)
            {
                this.column = column;
                this.asc = asc;
            }

            public int Compare(object x, object y)
            {
                ListViewItem.ListViewSubItem a = ((ListViewItem)x).SubItems.Count > column ? ((ListViewItem)x).SubItems[column] : null;
                ListViewItem.ListViewSubItem b = ((ListViewItem)y).SubItems.Count > column ? ((ListViewItem)y).SubItems[column] : null;
                int res;
                // Cells whose tags have the same comparable type compare by tag. Otherwise, if
                // either cell has a tag, the untagged cell sorts first. A row too short for the
                // column compares as empty text.
                if (a != null && b != null && a.Tag is IComparable && b.Tag != null && a.Tag.GetType() == b.Tag.GetType())
                    res = ((IComparable)a.Tag).CompareTo(b.Tag);
                else if (a != null && b != null && (a.Tag != null || b.Tag != null))
                    res = a.Tag == null ? (b.Tag == null ? 0 : -1) : 1;
                else
                    res = string.Compare(a == null ? "" : a.Text, b == null ? "" : b.Text, StringComparison.CurrentCultureIgnoreCase);
                return asc ? res : -res;
            }
        }

        public void fillColumns(params string[] titles)
        {
            fillColumns(titles, null, false);
        }

        public void fillColumns(string[] titles, int[] widths, bool checkBoxes)
        {
            list.Columns.Clear();
            // Columns without a given width get 150.
            for (int i = 0; i < titles.Length; i++) list.Columns.Add(titles[i], widths != null && i < widths.Length ? widths[i] : 150);
            list.CheckBoxes = checkBoxes;
        }

        /// <summary>Выбор одного элемента: тег выбранной строки или null.</summary>
        public object selectItem()
        {
            // Single selection; Cancel, or OK with nothing selected, gives null.
            list.MultiSelect = false;
            if (ShowDialog() != DialogResult.OK || list.SelectedItems.Count == 0) return null;
            return list.SelectedItems[0].Tag;
        }

        /// <summary>Выбор нескольких элементов (отмеченных или выделенных).</summary>
        public List<object> selectItems()
        {
            return selectItems<object>();
        }

        /// <summary>Выбор нескольких элементов (отмеченных или выделенных): их теги; null - выбор отменен.</summary>
        public List<T> selectItems<T>()
        {
            if (ShowDialog() != DialogResult.OK) return null;
            // With check boxes the checked rows count, otherwise the selected ones; a tag that
            // cannot be cast to T throws.
            IEnumerable items = list.CheckBoxes ? (IEnumerable)list.CheckedItems : list.SelectedItems;
            return items.Cast<ListViewItem>().Select(i => (T)i.Tag).ToList();
        }
    }

    /// <summary>
    /// Проверка файлов изображений (вложений) на читаемость.
    /// </summary>
    public static class ImageChecker
    {
        public static readonly List<string> filesExtensions = new List<string> { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff" };

        /// <summary>Файлы, которые не удалось открыть как изображение, с текстом ошибки.</summary>
        public static Dictionary<string, string> checkImagesPack(List<string> files)
        {
            Dictionary<string, string> res = new Dictionary<string, string>();
            foreach (string f in files)
            {
                // The extension is lower-cased before the lookup, so ".JPG" is checked too; other
                // files and files without an extension are skipped.
                if (!filesExtensions.Contains(Path.GetExtension(f).ToLower())) continue;
                try
                {
                    checkImageException(f);
                }
                catch (Exception e)
                {
                    // The exception message is stored under the file path; files that open get no
                    // entry, so an empty result means every checked image opened.
                    res[f] = e.Message;
                }
            }
            return res;
        }

        public static void checkImageException(string file)
        {
            // Only opening is tested; the using block disposes the image at once and releases the
            // file.
            using (Image img = Image.FromFile(file)) { }
        }

        public static string listToString(List<string> list)
        {
            return string.Join("\r\n", list);
        }

        public static string dictionaryToString(Dictionary<string, string> dict)
        {
            return string.Join("\r\n", dict.Select(p => p.Key + ": " + p.Value));
        }
    }
}
