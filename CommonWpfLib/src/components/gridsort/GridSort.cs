/*
 * Builds a simple table from Grid cells: row 0 holds headers and each later row holds one record,
 * each cell being a Border whose child is usually a panel with a TextBlock. Lookups go through
 * processElems and getElemsFromRow, which scan all children by their attached row and column, so
 * row numbers are grid indices with data starting at row 1. A mouse click is mapped to its cell
 * and either sorts by a header or selects a row; selection lives in rowCurr and sort state in
 * sortInfo. Virtual members let subclasses change widths, borders, brushes and cell content.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CommonWpfLib.components.gridsort
{
    /// <summary>
    /// Ячейка строки при сортировке: ChildMain - элемент ячейки (обычно TextBlock), Col - колонка.
    /// </summary>
    public class ItemForSort
    {
        /// <summary>
        /// ChildMain is null when a row has no cell in the sorted column; it then compares as an
        /// empty string.
        /// </summary>
        public UIElement ChildMain { get; set; }
        public int Col { get; set; }
        /// <summary>
        /// Grid row of the cell before sorting, used to map old rows to new ones.
        /// </summary>
        public int Row { get; set; }
    }

    public class SortInfo
    {
        public int colIndex { get; set; }
        public GridSort.SortOrder sortOrder { get; set; }
    }

    /// <summary>
    /// Таблица на Grid: строка 0 - заголовки, далее строки данных. Ячейка - Border, внутри панель с элементом (TextBlock).
    /// Щелчок выделяет строку (RowCurrent - номер строки грида, -1 - нет), щелчок по заголовку сортирует (CanSort).
    /// </summary>
    public class GridSort : Grid
    {
        public enum SortOrder { asc, desc }

        /// <summary>
        /// Grid row index of the selected row, so the first data row is 1; -1 means no selection.
        /// </summary>
        protected int rowCurr = -1;
        SortInfo sortInfo = null;

        /// <summary>
        /// Объекты строк данных (заполняет владелец таблицы).
        /// </summary>
        public IList List { get; set; } = new List<object>();

        public bool CanSort { get; set; }

        public event Action<int> OnRowClick;
        public event Action<GridSort, int> OnRowClickWithSender;
        public event Action<int> MouseDoubleClick;
        public event Action<Exception> OnException;
        /// <summary>
        /// Used as a delegate that supplies the selection brush; with several subscribers only the
        /// last one's result is used.
        /// </summary>
        public event Func<Brush> getSelectedBrushDel;

        public GridSort()
        {
            MouseLeftButtonDown += GridSort_MouseLeftButtonDown;
        }

        public GridSort(params string[] headers) : this()
        {
            init(headers);
        }

        protected void init(string[] headers)
        {
            addValues(headers, true);
        }

        public int RowCurrent { get { return rowCurr; } }

        /// <summary>
        /// Число строк данных.
        /// </summary>
        public int Count { get { return Math.Max(0, RowDefinitions.Count - 1); } }

        public SortInfo SortInfo { get { return sortInfo; } }

        protected virtual double getMinWidth() { return 30; }

        protected virtual Thickness getBorders(bool hdr, int col)
        {
            // Left border only on the first column and top border only on the header, so
            // neighbouring cells share single lines: header column 0 gets 1,1,1,1 and a data cell
            // in column 2 gets 0,0,1,1.
            return new Thickness(col == 0 ? 1 : 0, hdr ? 1 : 0, 1, 1);
        }

        protected virtual Brush getBrushForSimpleRows() { return Brushes.White; }

        protected virtual Brush getSelectedBrush()
        {
            return getSelectedBrushDel != null ? getSelectedBrushDel() : Brushes.LightBlue;
        }

        protected Brush getBrush(bool light)
        {
            return light ? getSelectedBrush() : getBrushForSimpleRows();
        }

        protected virtual FrameworkElement getTextBlock(string s, Brush brText)
        {
            return new TextBlock { Text = s, Foreground = brText ?? Brushes.Black, Margin = new Thickness(3), TextWrapping = TextWrapping.Wrap };
        }

        protected virtual FrameworkElement getPanel(string s, Brush brText)
        {
            DockPanel p = new DockPanel();
            p.Children.Add(getTextBlock(s, brText));
            return p;
        }

        public virtual void addValues(string[] sarr, bool isHeader = false)
        {
            addValues(sarr, null, isHeader);
        }

        public virtual void addValues(string[] sarr, Brush brText, bool isHeader = false)
        {
            // Columns are added as needed but never removed, so a shorter row leaves its last
            // columns empty.
            while (ColumnDefinitions.Count < sarr.Length)
                ColumnDefinitions.Add(new ColumnDefinition { MinWidth = getMinWidth() });
            // The new row goes below all existing rows, so the first call, from the headers
            // constructor, creates row 0.
            int r = RowDefinitions.Count;
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            for (int c = 0; c < sarr.Length; c++)
            {
                FrameworkElement p = getPanel(sarr[c], brText);
                Border b = new Border { BorderBrush = Brushes.Gray, BorderThickness = getBorders(isHeader, c), Child = p };
                b.Background = isHeader ? Brushes.Gainsboro : getBrushForSimpleRows();
                if (isHeader)
                {
                    // Only a TextBlock header is made bold; other content from an overridden
                    // getPanel keeps its font.
                    TextBlock tb = getMain(b) as TextBlock;
                    if (tb != null) tb.FontWeight = FontWeights.Bold;
                }
                SetRow(b, r);
                SetColumn(b, c);
                Children.Add(b);
            }
        }

        static UIElement getMain(Border b)
        {
            // For a panel cell the main element is the panel's first child; for any other child it
            // is the child itself.
            Panel p = b.Child as Panel;
            if (p != null) return p.Children.Count > 0 ? p.Children[0] : null;
            return b.Child;
        }

        public void processElems(Action<Border, int, int> act)
        {
            // Works on a copy of Children so the action may add or remove elements during the
            // loop.
            foreach (UIElement u in Children.Cast<UIElement>().ToList())
                if (u is Border) act((Border)u, GetRow(u), GetColumn(u));
        }

        public void processElemsWithPanel(Action<Border, int, int, Panel> act)
        {
            processElems((b, r, c) => act(b, r, c, b.Child as Panel));
        }

        public void processElemsWithPanelAndText(Action<Border, int, int, Panel, TextBlock> act)
        {
            processElems((b, r, c) => act(b, r, c, b.Child as Panel, getMain(b) as TextBlock));
        }

        public List<Border> getElemsFromRow(int r)
        {
            var res = new List<Border>();
            processElems((b, r1, c) => { if (r1 == r) res.Add(b); });
            // Cells come back in column order, whatever order they were added in.
            return res.OrderBy(b => GetColumn(b)).ToList();
        }

        /// <summary>
        /// Тексты ячеек строки r по колонкам (ячейки без TextBlock пропускаются).
        /// </summary>
        public virtual List<string> getAllTextes(int r)
        {
            // Cells without a TextBlock are skipped, so a list index may differ from the column
            // index.
            return getElemsFromRow(r).Select(b => getMain(b) as TextBlock).Where(t => t != null).Select(t => t.Text).ToList();
        }

        public string getHeaderNameByIndex(int col)
        {
            // Null when the header row has no cell in that column or the cell holds no TextBlock.
            var b = getElemsFromRow(0).FirstOrDefault(x => GetColumn(x) == col);
            TextBlock tb = b == null ? null : getMain(b) as TextBlock;
            return tb == null ? null : tb.Text;
        }

        public int getColIndexByHeaderName(string hdr)
        {
            // The first column whose header text equals hdr wins; -1 when none does, and cell
            // lookups with -1 find nothing.
            for (int c = 0; c < ColumnDefinitions.Count; c++)
                if (getHeaderNameByIndex(c) == hdr) return c;
            return -1;
        }

        /// <summary>
        /// Удаляет столбец col таблицы (его ячейки во всех строках); следующие столбцы сдвигаются влево.
        /// </summary>
        public void deleteColumn(int col)
        {
            foreach (UIElement u in Children.Cast<UIElement>().ToList())
            {
                int c = GetColumn(u);
                // Cells in the removed column, header included, are dropped and those to its right
                // move one column left, so indices stay contiguous once the definition is removed.
                if (c == col) Children.Remove(u);
                else if (c > col) SetColumn(u, c - 1);
            }
            ColumnDefinitions.RemoveAt(col);
        }

        public void setColumnWidth(GridLength gl, int col)
        {
            ColumnDefinitions[col].Width = gl;
        }

        public void setColumnWidthByHeaderName(string hdr, GridLength gl)
        {
            int c = getColIndexByHeaderName(hdr);
            if (c >= 0) setColumnWidth(gl, c);
        }

        public void setStarsToColumns(double[] arr)
        {
            // Extra values past the column count are ignored, and columns past the array keep
            // their widths.
            for (int c = 0; c < arr.Length && c < ColumnDefinitions.Count; c++)
                ColumnDefinitions[c].Width = new GridLength(arr[c], GridUnitType.Star);
        }

        Border getCell(int row, int col)
        {
            return getElemsFromRow(row).FirstOrDefault(b => GetColumn(b) == col);
        }

        public UIElement getElementByHeaderName(string hdr, int row)
        {
            Border b = getCell(row, getColIndexByHeaderName(hdr));
            return b == null ? null : getMain(b);
        }

        /// <summary>
        /// Заменяет элемент ячейки (строка row, колонка с заголовком hdr).
        /// </summary>
        public void setElementByHeaderName(UIElement el, string hdr, int row)
        {
            Border b = getCell(row, getColIndexByHeaderName(hdr));
            if (b == null) return;
            Panel p = b.Child as Panel;
            // A cell whose child is not a panel gets el as its direct child; otherwise el replaces
            // the panel's content, so getMain returns el in both cases.
            if (p == null) { b.Child = el; return; }
            p.Children.Clear();
            p.Children.Add(el);
        }

        /// <summary>
        /// Текст ячейки col текущей строки.
        /// </summary>
        public string getValueByColIndex(int col)
        {
            // With no selection rowCurr is -1, no cell matches and null is returned.
            Border b = getCell(rowCurr, col);
            TextBlock tb = b == null ? null : getMain(b) as TextBlock;
            return tb == null ? null : tb.Text;
        }

        protected virtual void afterLightBorder(Border b, bool isLight)
        {
        }

        /// <summary>
        /// Выделяет строку грида r (снимая выделение с прежней) и сообщает о щелчке.
        /// </summary>
        public void selRow(int r)
        {
            // light ignores rows below 1, so a previous value of -1 changes nothing.
            light(rowCurr, false);
            rowCurr = r;
            light(r, true);
            var cells = getElemsFromRow(r);
            // Scrolls an enclosing ScrollViewer so the selected row's first cell is shown.
            if (cells.Count > 0) cells[0].BringIntoView();
            // Both events receive the grid row index, not the zero-based data index.
            if (OnRowClick != null) OnRowClick(r);
            if (OnRowClickWithSender != null) OnRowClickWithSender(this, r);
        }

        /// <summary>
        /// Выделяет i-ю строку данных (с 0).
        /// </summary>
        public void selectRow(int i)
        {
            // Data row i lives in grid row i + 1 because row 0 holds headers.
            selRow(i + 1);
        }

        void light(int r, bool isLight)
        {
            if (r < 1) return;
            foreach (Border b in getElemsFromRow(r))
            {
                b.Background = getBrush(isLight);
                afterLightBorder(b, isLight);
            }
        }

        public void clearRowCurrent()
        {
            light(rowCurr, false);
            rowCurr = -1;
        }

        /// <summary>
        /// Выделяет первую видимую строку, в ячейке которой есть текст s (без учета регистра).
        /// </summary>
        public bool selectRowByText(string s)
        {
            // Blank input selects nothing and returns false.
            if (string.IsNullOrWhiteSpace(s)) return false;
            s = s.ToLower();
            for (int r = 1; r < RowDefinitions.Count; r++)
            {
                var cells = getElemsFromRow(r);
                // A row counts as visible by its first cell, matching hideRows, which sets all
                // cells of a row alike.
                if (cells.Count == 0 || cells[0].Visibility != Visibility.Visible) continue;
                // Case is ignored by lower-casing both sides, e.g. "smi" finds a row containing
                // "Smith".
                if (getAllTextes(r).Any(t => t != null && t.ToLower().Contains(s)))
                {
                    selRow(r);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Видимыми остаются строки данных из visibleRows, прочие скрываются.
        /// </summary>
        protected void hideRows(int[] visibleRows)
        {
            processElems((b, r, c) =>
            {
                // The header row is never hidden.
                if (r == 0) return;
                // visibleRows holds grid row numbers, so data row 0 is given as 1.
                b.Visibility = visibleRows.Contains(r) ? Visibility.Visible : Visibility.Collapsed;
            });
        }

        public void deleteRow(int r)
        {
            // The header row and indices past the end are ignored.
            if (r < 1 || r >= RowDefinitions.Count) return;
            // The selection follows its record: deleting the selected row clears it, and deleting
            // a row above it moves rowCurr up by one.
            if (rowCurr == r) rowCurr = -1;
            else if (rowCurr > r) rowCurr--;
            foreach (Border b in getElemsFromRow(r)) Children.Remove(b);
            // Rows below the removed one move up so no empty grid row remains.
            processElems((b, r1, c) => { if (r1 > r) SetRow(b, r1 - 1); });
            RowDefinitions.RemoveAt(r);
            // List is trimmed only when it held one object per data row, e.g. with 3 rows and 3
            // objects, deleting grid row 2 removes List[1].
            if (List != null && List.Count == RowDefinitions.Count) List.RemoveAt(r - 1);
        }

        /// <summary>
        /// Удаляет все строки данных (заголовок остается).
        /// </summary>
        public void deleteRows()
        {
            while (RowDefinitions.Count > 1) deleteRow(RowDefinitions.Count - 1);
            rowCurr = -1;
        }

        /// <summary>
        /// 1 - по возрастанию, -1 - по убыванию (по текущей сортировке колонки col).
        /// </summary>
        protected int getOrd(int col)
        {
            // Only a descending sort of this same column gives -1.
            return sortInfo != null && sortInfo.colIndex == col && sortInfo.sortOrder == SortOrder.desc ? -1 : 1;
        }

        /// <summary>
        /// Тексты ячеек: оба числа - как числа, иначе как строки.
        /// </summary>
        public static int compareClassic(ItemForSort s1, ItemForSort s2)
        {
            string a = text(s1), b = text(s2);
            double d1, d2;
            // A comma is read as a decimal point with the invariant culture, so "1,5" and "10"
            // compare as 1.5 and 10, while "abc" against "10" falls back to a case-insensitive
            // text comparison.
            if (double.TryParse(a.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d1)
                && double.TryParse(b.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d2))
                return d1.CompareTo(d2);
            return string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
        }

        static string text(ItemForSort i)
        {
            TextBlock tb = i.ChildMain as TextBlock;
            // Cells that are neither TextBlock nor TextBox, and missing cells, compare as an empty
            // string.
            if (tb != null) return tb.Text ?? "";
            TextBox t = i.ChildMain as TextBox;
            return t == null ? "" : t.Text ?? "";
        }

        protected virtual int sortComparer(ItemForSort s1, ItemForSort s2)
        {
            // Depends on sortInfo already holding the new order, which sort sets first.
            return getOrd(s1.Col) * compareClassic(s1, s2);
        }

        /// <summary>
        /// Переставляет строки данных по колонке col (вместе с Tag строк и объектами List).
        /// </summary>
        public virtual void sort(SortOrder so, int col)
        {
            // Stored before ordering because sortComparer reads the direction from sortInfo
            // through getOrd.
            sortInfo = new SortInfo { colIndex = col, sortOrder = so };
            int n = RowDefinitions.Count;
            var items = new List<ItemForSort>();
            for (int r = 1; r < n; r++)
            {
                Border b = getCell(r, col);
                items.Add(new ItemForSort { ChildMain = b == null ? null : getMain(b), Col = col, Row = r });
            }
            // OrderBy is stable, so rows with equal keys keep their current relative order.
            var sorted = items.OrderBy(i => i, Comparer<ItemForSort>.Create(sortComparer)).ToList();
            var newRow = new int[n];
            // newRow maps each old grid row to its new one: values b, c, a in rows 1 to 3 sorted
            // ascending give sorted rows 3, 1, 2, so newRow[3] = 1, newRow[1] = 2 and newRow[2] =
            // 3.
            for (int k = 0; k < sorted.Count; k++) newRow[sorted[k].Row] = k + 1;
            // Tags and List objects are copied before any move so assignments never read entries
            // already overwritten; List is reordered only when it holds one object per data row.
            var tags = RowDefinitions.Cast<RowDefinition>().Select(d => d.Tag).ToList();
            bool withList = List != null && List.Count == n - 1;
            var objs = withList ? List.Cast<object>().ToList() : null;
            // Every cell of a data row moves together; the header row stays at 0.
            processElems((b, r, c) => { if (r > 0) SetRow(b, newRow[r]); });
            for (int r = 1; r < n; r++)
            {
                RowDefinitions[newRow[r]].Tag = tags[r];
                if (withList) List[newRow[r] - 1] = objs[r - 1];
            }
            // The selection stays on the same record after reordering.
            if (rowCurr > 0) rowCurr = newRow[rowCurr];
        }

        protected void GridSort_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DependencyObject d = e.OriginalSource as DependencyObject;
                // Climbs from the clicked element to the cell Border that is a direct visual child
                // of this grid; non-visual elements such as text runs are followed through the
                // logical tree.
                while (d != null && !(d is Border && VisualTreeHelper.GetParent(d) == this))
                    d = d is Visual ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d);
                if (d == null) return;
                int r = GetRow((UIElement)d);
                if (r == 0)
                {
                    if (!CanSort) return;
                    int col = GetColumn((UIElement)d);
                    // A second click on a column sorted ascending switches to descending; any
                    // other header click sorts ascending.
                    SortOrder so = sortInfo != null && sortInfo.colIndex == col && sortInfo.sortOrder == SortOrder.asc ? SortOrder.desc : SortOrder.asc;
                    sort(so, col);
                    return;
                }
                // A double-click raises only MouseDoubleClick; the first click of the pair has
                // already selected the row.
                if (e.ClickCount == 2)
                {
                    if (MouseDoubleClick != null) MouseDoubleClick(r);
                }
                else selRow(r);
            }
            catch (Exception ex)
            {
                // Exceptions go to OnException when it has subscribers; otherwise they are
                // rethrown from the mouse handler.
                if (OnException != null) OnException(ex);
                else throw;
            }
        }
    }
}
