/*
 * Builds a WPF grid whose cells each hold a Border around some content, and edits that layout. It
 * can create a rows-by-columns table, insert rows and columns, merge cells by growing a Border's
 * row or column span and removing the Borders it absorbs, and split a merged cell by refilling the
 * freed positions with default Borders. Cells are found by scanning Children for elements whose
 * Grid.Row and Grid.Column equal the requested position, so only the anchor cell of a span is ever
 * matched. Virtual factories decide what gets created. A mouse-down anywhere inside collects the
 * Borders on the clicked element's parent chain into SelectedBorders, then raises clickHandler.
 */
using CommonWpfLib.utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace CommonWpfLib.components
{
    public class GridExGenericBase : Grid
    {
        /// <summary>
        /// Raised on every mouse-down inside the grid, after SelectedBorders has been rebuilt, with
        /// this grid, the event's Source and its OriginalSource.
        /// </summary>
        public event Action<GridExGenericBase, object, object> clickHandler = null;
        /// <summary>
        /// Cleared and refilled on each mouse-down. SelectedBorders exposes this same list
        /// instance, so a reference held by a caller changes on the next click.
        /// </summary>
        protected List<Border> listSelectedBorders = new List<Border>();
        /// <summary>
        /// When false, insertRow only adds the row definition and leaves the new row without cells.
        /// createCells also goes through insertRow, so the table then gets rows but no Borders.
        /// </summary>
        protected bool isInsertToDefault = true;
        /// <summary>
        /// Every new Border gets this brush, and highlight puts it back on all Borders; brActive
        /// marks the single highlighted cell.
        /// </summary>
        Brush brNormal = Brushes.Maroon;
        Brush brActive = Brushes.Red;
        public GridExGenericBase()
            : base()
        {
            // Registered with handledEventsToo set to true, so clicks on child controls that mark
            // the event handled still update the selection and raise clickHandler.
            AddHandler(UIElement.MouseDownEvent, new System.Windows.Input.MouseButtonEventHandler(GridExGeneric_MouseDown), true);
        }
        public GridExGenericBase(int rows, int cols)
            : this()
        {
            createCells(rows, cols);
        }
        #region << Restore >>
        /// <summary>
        /// Splits a merged cell: its spans are reset to 1, then the freed positions get new default
        /// Borders. Example: a cell at (1,1) with row span 2 and column span 3 gets a new Border at
        /// (2,1), then new Borders at (1,2) and (1,3).
        /// </summary>
        public void spanRestore(int r, int c)
        {
            int rSpan, cSpan;
            restorePure(r, c, out rSpan, out cSpan);
            if (rSpan > 1) restoreRow(r, c, rSpan);
            if (cSpan > 1) restoreCol(r, c, cSpan);
        }
        /// <summary>
        /// Reads the spans before resetting them, because spanRestore needs the old values to know
        /// how many positions to refill.
        /// </summary>
        protected virtual void restorePure(int r, int c, out int rSpan, out int cSpan)
        {
            Border b = findBorder(r, c);
            rSpan = Grid.GetRowSpan(b);
            cSpan = Grid.GetColumnSpan(b);
            Grid.SetColumnSpan(b, 1);
            Grid.SetRowSpan(b, 1);
        }
        void restoreRow(int r, int c, int span)
        {
            for (int i = 0; i < span - 1; i++)
            {
                insertBorderWithDefaultContent(r + 1 + i, c);
            }
        }
        void restoreCol(int r, int c, int span)
        {
            for (int i = 0; i < span - 1; i++)
            {
                insertBorderWithDefaultContent(r, c + 1 + i);
            }
        }
        #endregion
        #region << Row / Col Size >>
        /// <summary>
        /// Serializes the row heights in collection order, one GridLength string per definition,
        /// joined by '|'. For example, three rows from getRowDef give "Auto|Auto|Auto".
        /// getColValues does the same for column widths.
        /// </summary>
        public string getRowValues()
        {
            List<string> ll = new List<string>();
            foreach (RowDefinition rd in RowDefinitions)
            {
                ll.Add(rd.Height.ToString());
            }
            return string.Join("|", ll.ToArray());
        }
        public string getColValues()
        {
            List<string> ll = new List<string>();
            foreach (ColumnDefinition col in ColumnDefinitions)
            {
                ll.Add(col.Width.ToString());
            }
            return string.Join("|", ll.ToArray());
        }
        #endregion
        /// <summary>
        /// Puts a default Border at every position that has no anchored child. A position covered
        /// only by another cell's span still counts as empty here, because findElements matches
        /// anchors only.
        /// </summary>
        protected virtual void restoreAllCells()
        {
            this.processElementsByIndices((r, c) =>
            {
                UIElement[] el = findElements(r, c);
                if (el.Length == 0)
                {
                    // restore
                    insertBorderWithDefaultContent(r, c);
                }
            });
        }
        #region << Span >>
        /// <summary>
        /// Calls spanDownAdd cnt - 1 times, so when the cells below each span one row, cnt is the
        /// resulting row span. Example: cnt 3 on a one-row cell absorbs the two rows below it. A
        /// cnt of 0 or 1 changes nothing.
        /// </summary>
        public virtual void spanDownAddSeveral(int r, int c, int cnt)
        {
            for (int i = 0; i < cnt - 1; i++) spanDownAdd(r, c);
        }
        public virtual void spanDownAdd(int r, int c)
        {
            Border b = findBorder(r, c);
            if (b == null) return;
            int rs = Grid.GetRowSpan(b);
            int cs = Grid.GetColumnSpan(b);
            // Scans every column the Border covers, in the row just below its current span, and
            // absorbs each Border anchored there. Example: a Border at (0,0) with column span 2
            // removes the Borders at (1,0) and (1,1) and ends with row span 2.
            for (int i = c, j = c + cs; i < j; i++)
            {
                Border b2 = findBorder(r + rs, i);
                if (b2 != null)
                {
                    Children.Remove(b2);
                    // Uses rs plus the absorbed cell's own span rather than incrementing, so several
                    // removals in one pass still grow the span only over the cells below.
                    Grid.SetRowSpan(b, rs + Grid.GetRowSpan(b2));
                }
            }
        }
        /// <summary>
        /// Calls spanRightAdd cnt - 1 times, so cnt is the final column span when each cell to the
        /// right spans one column.
        /// </summary>
        public void spanRightAddSeveral(int r, int col, int cnt)
        {
            for (int i = 0; i < cnt - 1; i++) spanRightAdd(r, col);
        }
        /// <summary>
        /// Absorbs only the Border anchored in row r just past the current column span; rows below
        /// r inside a row span are not checked. Example: a cell at (0,1) with span 2 takes the
        /// Border at (0,3), and if that Border has span 1 the result is span 3.
        /// </summary>
        public virtual void spanRightAdd(int r, int c)
        {
            Border b = findBorder(r, c);
            if (b == null) return;
            int colSpan = Grid.GetColumnSpan(b);
            Border b2 = findBorder(r, c + colSpan);
            if (b2 != null)
            {
                Children.Remove(b2);
                Grid.SetColumnSpan(b, colSpan + Grid.GetColumnSpan(b2));
            }
        }
        #endregion
        /// <summary>
        /// Every Border child is reset to brNormal first, so at most one cell keeps brActive after
        /// the call.
        /// </summary>
        public void highlight(int r, int c)
        {
            this.processChildren((ui, r1, c1) =>
            {
                var brd = ui as Border;
                if (brd != null)
                {
                    brd.BorderBrush = brNormal;
                }
            });
            Border border = findBorder(r, c);
            border.BorderBrush = brActive;
        }
        public List<Border> SelectedBorders
        {
            get { return listSelectedBorders; }
        }
        /// <summary>
        /// Clicked Borders are matched against this type exactly, not by inheritance. A subclass
        /// that creates a Border subtype must return that type here, or clicks will never select
        /// its cells.
        /// </summary>
        protected virtual Type getBorderType()
        {
            return typeof(Border);
        }
        /// <summary>
        /// Walks the parent chain from its last entry to its first. Once this grid's entry is
        /// reached, it collects every later entry whose exact type equals getBorderType. Entries
        /// met before this grid are skipped, and nothing is added if this grid is not in the list.
        /// </summary>
        protected virtual void findBorder(List<object> list)
        {
            bool started = false;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i] == this) started = true;
                if (started)
                {
                    if (list[i].GetType() == getBorderType())
                    {
                        listSelectedBorders.Add(list[i] as Border);
                    }
                }
            }
        }
        protected virtual void GridExGeneric_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            GridExGeneric_MouseDown1(e.Source, e.OriginalSource);
        }
        /// <summary>
        /// The order matters: the old selection is cleared, then rebuilt from the OriginalSource
        /// chain, and only then is clickHandler raised, so handlers read this click's Borders.
        /// </summary>
        protected void GridExGeneric_MouseDown1(object sou, object ori)
        {
            List<object> list = CommonHelper.getParentalsChain(ori, true);
            listSelectedBorders.Clear();
            findBorder(list);
            if (clickHandler != null) clickHandler(this, sou, ori);
        }

        /// <summary>
        /// Replaces the content of the Border anchored at (r, c). Nothing happens when findBorder
        /// finds no Border there, including at positions covered only by a neighbour's span.
        /// </summary>
        public void substituteChild(int r, int c, UIElement ui)
        {
            Border b = findBorder(r, c);
            if (b != null) b.Child = ui;
        }

        /// <summary>
        /// Visits positions column by column: all rows of column 0, then all rows of column 1, and
        /// so on. The positions come from the definition counts, not from the children.
        /// </summary>
        protected void processElementsByIndices(Action<int, int> del)
        {
            for (int col = 0; col < ColumnDefinitions.Count; col++)
            {
                for (int row = 0; row < RowDefinitions.Count; row++)
                {
                    del(row, col);
                }
            }
        }
        /// <summary>
        /// subelements - children subcontrol
        /// </summary>
        protected void processSubElements(Action<UIElement> act)
        {
            // Passes each element returned by CommonHelper.getAllChild to the action, in the order
            // the helper returns them.
            List<UIElement> uiAll = CommonHelper.getAllChild(this, false);
            foreach (UIElement ui in uiAll)
            {
                act(ui);
            }
        }

        /// <summary>
        /// Passes each direct child along with its anchor row and column, read before the delegate
        /// runs. The delegate may change attached properties but must not add or remove children,
        /// because the live collection is being enumerated.
        /// </summary>
        protected void processChildren(Action<UIElement, int, int> del)
        {
            foreach (UIElement b in this.Children)
            {
                int currRow = GetRow(b);
                int currCol = GetColumn(b);
                del(b, currRow, currCol);
            }
        }

        #region << Insert Column >>
        public void insertColumnToEnd()
        {
            insertColumn(ColumnDefinitions.Count);
        }
        /// <summary>
        /// Shifts the existing cells right first, then puts a default Border at (r, index) for
        /// every current row.
        /// </summary>
        public void insertColumn(int index)
        {
            insertColumnEmpty(index);
            for (int r = 0; r < RowDefinitions.Count; r++)
            {
                insertBorderWithDefaultContent(r, index);
            }
        }
        /// <summary>
        /// Columns made by insertColumn and createCells share the width equally as 1* stars, while
        /// rows from getRowDef size to their content.
        /// </summary>
        protected virtual ColumnDefinition getColDef()
        {
            ColumnDefinition cd = new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Star)
            };
            return cd;
        }
        protected virtual RowDefinition getRowDef()
        {
            RowDefinition cd = new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            };
            return cd;
        }
        /// <summary>
        /// Inserts the definition, then moves every child anchored at or after index one column to
        /// the right. Example: inserting at 1 in a three-column grid moves the children of columns
        /// 1 and 2 into columns 2 and 3, leaving column 1 empty for the caller to fill.
        /// </summary>
        void insertColumnEmpty(int index)
        {
            ColumnDefinition defNew = getColDef();
            ColumnDefinitions.Insert(index, defNew);
            processChildren((ui, r, c) =>
            {
                if (c >= index)
                {
                    SetColumn(ui, c + 1);
                }
            });
        }
        #endregion

        public void insertRowToEnd()
        {
            insertRow(RowDefinitions.Count);
        }
        #region << Insert Row >>
        /// <summary>
        /// CommonHelper.addRowInGrid places the definition, and createCellsContent then adds one
        /// default Border per current column in row index.
        /// </summary>
        public void insertRow(int index, RowDefinition rd)
        {
            CommonHelper.addRowInGrid(this, index, rd);
            if (isInsertToDefault) createCellsContent(index);
        }
        public void insertRow(int index)
        {
            insertRow(index, getRowDef());
        }
        #endregion

        public static UIElement[] findElements(GridExGenericBase g, int r, int c)
        {
            return g.findElements(r, c);
        }
        /// <summary>
        /// Collects every direct child anchored exactly at (r, c), of any type, in Children order.
        /// An empty array means nothing is anchored at that position.
        /// </summary>
        public UIElement[] findElements(int r, int c)
        {
            List<UIElement> list = new List<UIElement>();
            processChildren((ui, r1, c1) =>
            {
                if (r1 == r && c1 == c)
                {
                    list.Add(ui);
                }
            });
            return list.ToArray();
        }
        /// <summary>
        /// Returns a newly built Border from getBorder that is not attached to the grid; it does
        /// not look up an existing cell.
        /// </summary>
        public UIElement getBorder2(int r, int c)
        {
            return getBorder(r, c);
        }


        /// <summary>
        /// Returns the first child anchored at (r, c) only if that child is a Border. When the
        /// first anchored child is another kind of element, the result is null even if a Border
        /// follows it. GridSplittered adds its Border before its splitters, which keeps the Border
        /// first.
        /// </summary>
        protected Border findBorder(int r, int c)
        {
            UIElement[] arr = findElements(r, c);
            if (arr.Length > 0)
            {
                return arr[0] as Border;
            }
            return null;
        }
        /// <summary>
        /// Builds the table one row at a time. The first row also creates cols star columns if the
        /// grid has none, and later rows reuse the existing columns. When rows is 0, no columns are
        /// made either.
        /// </summary>
        public virtual void createCells(int rows, int cols)
        {
            for (int i = 0; i < rows; i++)
            {
                addRow(cols);
            }
        }
        #region << deleteCol / deleteRow >>
        public List<UIElement> deleteCol(int i)
        {
            return CommonHelper.deleteColInGrid(this, i);
        }
        public List<UIElement> deleteRow(int i)
        {
            return CommonHelper.deleteRowInGrid(this, i);
        }
        #endregion

        #region << Add Row / Cells >>
        /// <summary>
        /// colsCount only matters while ColumnDefinitions is empty; once columns exist, every
        /// appended row takes the current column count.
        /// </summary>
        void addRow(int colsCount)
        {
            if (ColumnDefinitions.Count == 0)
            {
                // make columns
                for (int k = 0; k < colsCount; k++)
                {
                    insertColumnEmpty(k);
                }
            }
            insertRow(RowDefinitions.Count);
        }
        protected void createCellsContent(int r)
        {
            for (int j = 0; j < ColumnDefinitions.Count; j++)
            {
                insertBorderWithDefaultContent(r, j);
            }
        }
        /// <summary>
        /// Every cell created automatically goes through here: new rows, new columns and span
        /// restores. Overriding getElementForContent or insertToCell therefore changes all of them.
        /// </summary>
        protected virtual Border insertBorderWithDefaultContent(int r, int c)
        {
            UIElement uiNew = getElementForContent();
            return insertToCell(uiNew, r, c);
        }
        /// <summary>
        /// r and c are unused here; insertToCell sets the Border's position.
        /// </summary>
        protected virtual Border getBorder(int r, int c)
        {
            return new Border()
            {
                BorderThickness = new Thickness(2),
                BorderBrush = brNormal,
            };
        }
        /// <summary>
        /// Wraps ui in a fresh Border anchored at (r, c) with spans of 1 and appends it to
        /// Children. The position may already hold other elements.
        /// </summary>
        public virtual Border insertToCell(UIElement ui, int r, int c)
        {
            Border b = getBorder(r, c);
            b.Child = ui;
            Grid.SetRow(b, r);
            Grid.SetColumn(b, c);
            Children.Add(b);
            return b;
        }
        protected virtual string getInitText()
        {
            return this.GetType().Name;
        }
        /// <summary>
        /// Counts the default content items this instance has created, which gives each new
        /// TextBlock a distinct suffix.
        /// </summary>
        protected int x = 0;
        /// <summary>
        /// Produces wrapping TextBlocks labelled with the runtime type name plus the counter. For
        /// example, a GridSplittered yields "GridSplittered0", then "GridSplittered1", and so on.
        /// </summary>
        protected virtual UIElement getElementForContent()
        {
            TextBlock tb = new TextBlock()
            {
                Text = getInitText() + x.ToString(),
            };
            tb.TextWrapping = TextWrapping.Wrap;
            tb.Background = Brushes.Pink;
            x++;
            return tb;
        }
        #endregion
        #region << create many Column and create many Rows >>
        /// <summary>
        /// Appends definitions that keep the WPF default size of 1* and adds no cells, then returns
        /// the live RowDefinitions collection. createColumns does the same for columns.
        /// </summary>
        public RowDefinitionCollection createRows(int rowCount)
        {
            for (int i = 0; i < rowCount; i++)
            {
                RowDefinition d = new RowDefinition();
                RowDefinitions.Add(d);
            }
            return RowDefinitions;
        }
        public void createColumns(int colCount)
        {
            for (int i = 0; i < colCount; i++)
            {
                ColumnDefinition d = new ColumnDefinition();
                ColumnDefinitions.Add(d);
            }
        }
        #endregion
    }
}
