/*
 * Builds and edits the table layout of a form editor, where each tab holds a ScrollViewer over a
 * panel, panels hold GridWrapper-wrapped GridSplittered2 tables, and table cells are BorderSplit
 * borders that host inserted elements. Selection state lives in shared fields
 * (listSelectedBorders, listSelectedFakes, currGrid, currStack), which gridWrapperHandler updates
 * when a wrapper reports a click and which the property panels then read. Table edit buttons go
 * through processCurrTable, which marks the document modified, runs the edit, repaints borders and
 * sends exceptions to runEx. setMody keeps the window title star and the Save button in step with
 * the modified flag, and saving writes XML through savePure before updating the recent-files list.
 */
using CommonLib.XSD;
using CommonLib.XSD.forms;
using CommonWpfLib.components;
using CommonWpfLib.forms;
using CommonWpfLib.utils;
using CommonWpfLib.utils.recent;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;
using WpfFormsLib.classes.fake;
using WpfFormsEditor.classes;
using CommonLib.util;

namespace WpfFormsLib.classes.editor
{
    public partial class EditorPanel
    {
        /// <summary>
        /// Builds an empty tab without adding it to tab1; the header number is the current tab
        /// count plus one, so with two tabs it is "3". Content is nested as ScrollViewer then
        /// Panel, which is the layout getStackFromTabItem depends on; simple picks a StackPanel,
        /// otherwise a Grid.
        /// </summary>
        TabItem getTabPure(bool simple)
        {
            TabItem f1 = new TabItem();
            f1.Header = createTabHeader((tab1.Items.Count + 1).ToString());
            ScrollViewer sv = new ScrollViewer();
            Panel st;
            if (simple)
                st = new StackPanel();
            else
                st = new Grid();

            st.Background = System.Windows.Media.Brushes.AliceBlue;
            f1.Content = sv;
            sv.Content = st;
            return f1;
        }

        /// <summary>
        /// Depends on the nesting made by getTabPure; a tab whose Content is not a ScrollViewer
        /// makes the first cast null and throws NullReferenceException.
        /// </summary>
        Panel getStackFromTabItem(TabItem ti)
        {
            return (ti.Content as ScrollViewer).Content as Panel;
        }

        TabItem createTab(Action<TabItem> act)
        {
            return createTab(true, act);
        }
        /// <summary>
        /// act runs before the default table is added, so the table name is computed from
        /// tab1.Items.Count after act; if act adds the tab to tab1, the first tab's table becomes
        /// "table_def_1".
        /// </summary>
        TabItem createTab(bool simple, Action<TabItem> act)
        {
            TabItem f1 = getTabPure(simple);
            act(f1);
            Panel stack = getStackFromTabItem(f1);
            addTable(stack, "table_def_" + tab1.Items.Count);
            // The panel is freshly made and addTable appends, so the new wrapper is its only child
            // at index 0.
            GridWrapper w = stack.Children[0] as GridWrapper;
            setHandlerToWrapper(w);

            List<FrameworkElement> ls = new List<FrameworkElement>();
            ls.Add(w);
            wrap(ls);
            f1.IsSelected = true;
            setMody(true);
            return f1;
        }

        /// <summary>
        /// Passes r=1, c=2 to getGridDefaultWithSize, so a default table has one row and two
        /// columns.
        /// </summary>
        GridSplittered2 getGridDefault(string nm)
        {
            return getGridDefaultWithSize(nm, 1, 2);
        }
        /// <summary>
        /// Every new grid gets the context menu and the split handler that marks the document
        /// modified.
        /// </summary>
        void setDefValuesToNewGrid(GridSplittered2 g2)
        {
            setContextMenuToGrid(g2);
            setHandlersToGrid(g2);
        }
        GridSplittered2 getGridDefaultWithSize(string nm, int r, int c)
        {
            GridSplittered2 g2 = new GridSplittered2(r, c);
            setDefValuesToNewGrid(g2);
            g2.name = nm;
            return g2;
        }
        /// <summary>
        /// Returns the grid, not its wrapper; callers that need the wrapper read it back as the
        /// last child of the panel, as btnAddTable_Click does.
        /// </summary>
        GridSplittered2 addTable(Panel stack, string nm)
        {
            GridSplittered2 g2 = getGridDefault(nm);
            addTableToStack(stack, g2, nm);
            return g2;
        }

        void addTableToStack(Panel stack, GridSplittered2 g2, string nm)
        {
            GridWrapper w = new GridWrapper(g2);
            stack.Children.Add(w);
        }

        void setHandlersToGrid(GridSplittered2 g2)
        {
            g2.splitHandler += new EventHandler(g2_splitHandler);
        }

        void g2_splitHandler(object sender, EventArgs e)
        {
            setMody(true);
        }

        void processTables(Action<GridSplittered2> act)
        {
            processTables(tab1, act);
        }
        /// <summary>
        /// Calls act only on GridSplittered2 entries among the children returned by
        /// getAllChild(false); all other elements are skipped.
        /// </summary>
        void processTables(UIElement uiPar, Action<GridSplittered2> act)
        {
            List<UIElement> ls = uiPar.getAllChild(false);
            foreach (var ls1 in ls)
            {
                if (ls1 is GridSplittered2)
                {
                    act(ls1 as GridSplittered2);
                }
            }
        }

        /// <summary>
        /// The three overloads all end in the last one; the two-argument forms differ only in
        /// parameter order.
        /// </summary>
        void processElements(Action<UIElement> act)
        {
            processElements(act, tab1);
        }
        void processElements(UIElement uiBase, Action<UIElement> act)
        {
            processElements(act, uiBase);
        }
        void processElements(Action<UIElement> act, UIElement uiBase)
        {
            // The "as UIElement" cast yields null for children that are not UIElements, so
            // callbacks get null for them; the callbacks in this class use "is" checks, which are
            // false for null.
            List<DependencyObject> ls = uiBase.getChildren3();
            foreach (var ls1 in ls)
            {
                act(ls1 as UIElement);
            }
        }
        /// <summary>
        /// Repaints every BorderSplit under tab1 as unselected but leaves listSelectedBorders as it
        /// is, so the status count shown afterwards still reflects the list; the return value
        /// counts repainted borders, not selected ones.
        /// </summary>
        int deselectBorders()
        {
            int cou = 0;
            processElements((ui) =>
            {
                if (ui is BorderSplit)
                {
                    selectBorder(ui as Border, false);
                    cou++;
                }
            });
            showSelectedBordersCount();
            return cou;
        }

        /// <summary>
        /// Black marks a selected cell; unselected cells get the grid's normal brush
        /// GridSplittered2.bNorm.
        /// </summary>
        void selectBorder(Border b, bool sel)
        {
            if (sel)
            {
                b.BorderBrush = Brushes.Black; 
            }
            else
            {
                b.BorderBrush = GridSplittered2.bNorm; 
            }
        }

        /// <summary>
        /// The Add compiles because GridSplittered2 is an IFake, so each selected table is copied
        /// as-is into the new list.
        /// </summary>
        List<IFake> getSelectedTablesAsIFakes()
        {
            var ls =  getSelectedTables();
            var res = new List<IFake>();
            foreach (var ls1 in ls)
            {
                res.Add(ls1);
            }
            return res;
        }

        /// <summary>
        /// Collects the distinct parent grids of the selected borders in first-seen order; for
        /// example three selected borders from two tables give two entries, and borders whose
        /// Parent is not a GridSplittered2 add one null entry.
        /// </summary>
        List<GridSplittered2> getSelectedTables()
        {
            List<GridSplittered2> res = new List<GridSplittered2>();
            foreach (var b in listSelectedBorders)
            {
                var g = b.Parent as GridSplittered2;
                if (!res.Contains(g)) res.Add(g);
            }
            return res;
        }

        void showGrids()
        {
            var ls = getSelectedTables();

            tbStatusGrid.Text = "Grids: " + ls.Count;
        }

        /// <summary>
        /// Switches off the highlight of every IFake under tab1 but does not empty
        /// listSelectedFakes.
        /// </summary>
        void deselectAllFakes()
        {
            processElements((ui) =>
            {
                if (ui is IFake)
                {
                    (ui as IFake).light(false);
                }
            });
        }

        /// <summary>
        /// Shows a message instead of silently doing nothing when the fake selection is empty.
        /// </summary>
        void processSelectedFakesWithCry(Action<IFake> act)
        {
            if (listSelectedFakes.Count == 0)
            {
                tell("Нет выделенных элементов " + typeof(IFake).Name);
            }
            else
                processSelectedFakes(act);
        }

        void processSelectedFakes(Action<IFake> act)
        {
            for (int i = 0; i < listSelectedFakes.Count; i++)
            {
                act(listSelectedFakes[i]);
            }
        }
        /// <summary>
        /// Both branches show the last selected fake (index Count - 1, which is 0 for a single
        /// item); with an empty list only the count is refreshed.
        /// </summary>
        void runSelFakes()
        {
            showSelectedFakesCount();
            if (listSelectedFakes.Count == 0) return;
            if (listSelectedFakes.Count == 1)
            {
                setFakeValues(listSelectedFakes[0]);
            }
            else
            {
                setFakeValues(listSelectedFakes[listSelectedFakes.Count - 1]);
            }
        }

        /// <summary>
        /// Fills the property panel for one element; the FrameworkElement cast assumes every IFake
        /// is one, otherwise reading Margin throws NullReferenceException.
        /// </summary>
        void setFakeValues(IFake f)
        {
            tbCurrIFake.Text = f.GetType().Name;
            FrameworkElement fe = f as FrameworkElement;
            tbMargins.Text = fe.Margin.ToString();

            // getPanelForText clears stackForText itself, so only this element's editor remains in
            // it.
            var ui = getPanelForText(fe);
            stackForText.Children.Add(ui);

            if (fe is TextBlock)
            {
                // The TextBlock is kept in stackFont.Tag next to the font size it shows.
                stackFont.Tag = fe as TextBlock;
                tbFontSize.Text = (fe as TextBlock).FontSize.ToString();
                TextBlock tb = (fe as TextBlock);
                showInlinesOfTextBlock(tb);
            }

            if (f is IFakeAttrib)
            {
                string sn = (f as IFakeAttrib).StyleName;
                tbStyle.Text = sn;
                showStyleInList(sn);
            }
            else
                tbStyle.Text = "ОШИБКА ИМЕНИ СТИЛЯ";

        }

        /// <summary>
        /// Selects and scrolls to the first StyleInfo whose getName() equals s; with no match the
        /// selection stays as it was. The foreach cast throws InvalidCastException if the list
        /// holds anything other than StyleInfo.
        /// </summary>
        void showStyleInList(string s)
        {
            foreach (StyleInfo style in listBoxStyles.Items)
            {
                if (style.getName() == s)
                {
                    listBoxStyles.ScrollIntoView(style);
                    listBoxStyles.SelectedItem = style;
                    break;
                }
            }
        }

        /// <summary>
        /// Only Run inlines are listed, so other inlines such as LineBreak are skipped and list
        /// positions can differ from positions in tb.Inlines. The new-inline box is cleared and the
        /// edit button disabled until an inline is picked.
        /// </summary>
        void showInlinesOfTextBlock(TextBlock tb)
        {
            listBoxInlines.Items.Clear();
            tbInlineNew.Text = "";
            btnEditInline.IsEnabled = false;
            foreach (Inline i1 in tb.Inlines)
            {
                if (i1 is Run)
                    listBoxInlines.Items.Add((i1 as Run).Text);
            }
        }

        /// <summary>
        /// For example currFilename "a.cu" gives "Editor - a.cu"; with no file it is just "Editor".
        /// </summary>
        string getTitleAndFile()
        {
            string tit = "Editor";
            if (currFilename != null) tit += " - " + currFilename;
            return tit;
        }
        public string Title
        {
            get;
            set;
        }
        /// <summary>
        /// For example mdy true with file "a.cu" sets Title to "Editor - a.cu *". The parent window
        /// title is only copied when wParent is set, and Save is enabled only while there are
        /// unsaved changes.
        /// </summary>
        public void setMody(bool mdy)
        {
            mody = mdy;
            string tit = getTitleAndFile();
            string star = "";
            if (mdy) star = " *";
            Title = tit + star;
            if (wParent != null)
                wParent.Title = Title;
            btnSave.IsEnabled = mody;
        }

        /// <summary>
        /// Each call clears stackForText and makes a new TextBox whose every text change is written
        /// back to the TextBlock and marks the document modified; elements other than TextBlock get
        /// an empty StackPanel placeholder.
        /// </summary>
        UIElement getPanelForText(FrameworkElement fe)
        {
            stackForText.Children.Clear();
            if (fe is TextBlock)
            {
                TextBox tb = new TextBox();
                tb.Text = (fe as TextBlock).Text;
                tb.TextChanged += (sender, e) =>
                {
                    (fe as TextBlock).Text = (sender as TextBox).Text;
                    setMody(true);
                };
                return tb;
            }
            return new StackPanel();
        }
        /// <summary>
        /// Paints every selected border black, refreshes the status count, then shows values of the
        /// last selected border (index 0 when there is one).
        /// </summary>
        void runSelectedBorders()
        {
            processSelectedBorders((b) =>
            {
                selectBorder(b, true);
            });
            showSelectedBordersCount();
            if (listSelectedBorders.Count == 0) return;
            if (listSelectedBorders.Count == 1)
            {
                showBorderValues(listSelectedBorders[0]);
            }
            else
            {
                showBorderValues(listSelectedBorders[listSelectedBorders.Count - 1]);
            }
        }

        /// <summary>
        /// The detail part is shown only for exactly one selected border; it walks BorderSplit,
        /// inner Border, Panel, where the panel's children are the inserted elements counted here,
        /// and the spans and padding are read from the BorderSplit.
        /// </summary>
        void showSelectedBordersCount()
        {
            tbStatusBorders.Text = "Бордеров: " + listSelectedBorders.Count;
            if (listSelectedBorders.Count == 1)
            {
                var bor = listSelectedBorders[0].Child as Border;
                BorderSplit bs = bor.Parent as BorderSplit;
                int iFakesCoiunt = (bor.Child as Panel).Children.Count;

                tbStatusBorders.Text += string.Format(" (iFakes: {0}), RowSpan:{1}, ColSpan:{2}", iFakesCoiunt, Grid.GetRowSpan(bs), Grid.GetColumnSpan(bs));
                tbPadding.Text = getPaddingValueFromBorderSplit(bs);
            }
        }

        /// <summary>
        /// Reads the inner panel through the same BorderSplit, Border, Panel nesting; only its
        /// vertical alignment is shown.
        /// </summary>
        void showBorderValues(Border b)
        {
            Panel st = (b.Child as Border).Child as Panel;
            tbVer1.Text = st.VerticalAlignment.ToString();
        }

        void MenuItem_Click(object sender, RoutedEventArgs e)
        {
        }

        void tell(string s)
        {
            engineLib.tell(s);
        }
        /// <summary>
        /// The null check comes before setMody, so with no current table nothing is marked
        /// modified; setMody runs before del, so an edit that throws still leaves the document
        /// marked modified. Borders are repainted after every successful edit.
        /// </summary>
        void processCurrTable(Action<GridSplittered2> del)
        {
            try
            {
                if (currGrid == null)
                {
                    tell("нет выбранной таблицы!");
                    return;
                }
                setMody(true);
                del(currGrid);
                currGrid.paintBordersByTagName();
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }

        /// <summary>
        /// Inserting at the current column index puts the new column to the left; the Right variant
        /// uses col + 1. Row inserts also refresh the wrapper info, column inserts do not.
        /// </summary>
        void btnColLeft_Click(object sender, RoutedEventArgs e)
        {
            processCurrTable((g) =>
            {
                int col = g.getCurrCol();
                g.insertColumn(col);
            });

        }

        void btnColRight_Click(object sender, RoutedEventArgs e)
        {
            processCurrTable((g) =>
            {
                int col = g.getCurrCol();
                g.insertColumn(col + 1);
            });
        }

        void btnRowUp_Click(object sender, RoutedEventArgs e)
        {
            processCurrTable((g) =>
            {
                int row = g.getCurrRow();
                g.insertRow(row);
                g.updateInfoInParentWrapper();
            });
        }

        void btnRowDown_Click(object sender, RoutedEventArgs e)
        {
            processCurrTable((g) =>
            {
                int row = g.getCurrRow();
                g.insertRow(row + 1);
                g.updateInfoInParentWrapper();

            });
        }

        /// <summary>
        /// addTable appends to currStack, so the new wrapper is its last child and gets the
        /// handlers there.
        /// </summary>
        void btnAddTable_Click(object sender, RoutedEventArgs e)
        {
            if (currStack == null)
            {
                tell("нет выбранной стекпанели!");
                return;
            }
            addTable(currStack, "table_handed");
            setHandlerToWrapper(currStack.Children[currStack.Children.Count - 1] as GridWrapper);
            setMody(true);

        }

        /// <summary>
        /// Spans grow from the current cell; the reset button also repaints inside its lambda, and
        /// processCurrTable repaints once more afterwards.
        /// </summary>
        void btnSpanDown_Click(object sender, RoutedEventArgs e)
        {
            processCurrTable((g) =>
            {
                int row = g.getCurrRow();
                int col = g.getCurrCol();
                g.spanDownAdd(row, col);

            });
        }

        void btnSpanRight_Click(object sender, RoutedEventArgs e)
        {
            processCurrTable((g) =>
            {
                int row = g.getCurrRow();
                int col = g.getCurrCol();
                g.spanRightAdd(row, col);

            });
        }

        void btnSpanReset_Click(object sender, RoutedEventArgs e)
        {
            processCurrTable((g) =>
            {
                int row = g.getCurrRow();
                int col = g.getCurrCol();
                g.spanRestore(row, col);
                g.paintBordersByTagName();
            });
        }


        /// <summary>
        /// New text blocks start with text "abc" and the default text style, and their MouseDown
        /// goes to the shared selection handler.
        /// </summary>
        TextBlockFake getTextBlockFake()
        {
            var tb = new WpfFormsEditor.classes.TextBlockFake() {  Text = "abc", StyleName = STYLE_TEXT_BLOCK_DEFAULT};

            setStyleToElementByItsStyle(tb);

            tb.MouseDown += TextBlock_MouseDown_super;
            return tb;
        }

        /// <summary>
        /// If the dialog is cancelled nothing is inserted; on OK the entered text replaces "xyz"
        /// before the factory runs inside processInsert.
        /// </summary>
        void btnInsertTextBlock_Click(object sender, RoutedEventArgs e)
        {
            FormAskString f = new FormAskString();
            f.Owner = getWindowOfThisPanel();
            f.Title = "ввод текста в ячейку";
            string tb = "xyz";
            if (f.ShowDialog() == true)
            {
                tb = f.Text;
                processInsert(() =>
                {
                    var tbb = getTextBlockFake();
                    tbb.Text = tb;

                    return tbb;
                });

            }

        }

        UIElement processInsert(Func<UIElement> getElemToInsert)
        {
            return processInsert(false, getElemToInsert);
        }
        
        /// <summary>
        /// The element is made before the table and selection are checked, so it is created and
        /// returned even when nothing is inserted. Exactly one selected cell in the current grid is
        /// required.
        /// </summary>
        UIElement processInsert(bool atStart,Func<UIElement> getElemToInsert)
        {
            UIElement w = getElemToInsert();

            processCurrTable((t) =>
            {
                if (t.SelectedBorders.Count != 1)
                {
                    tell("Для вставки должна быть выделена только одна ячейка");
                }
                else
                {
                    BorderSplit b = t.SelectedBorders[0] as BorderSplit;
                    // A bare GridSplittered2 gets a new GridWrapper here with no handlers set by
                    // this method; btnAddGrid_Click passes an already wired GridWrapper, which
                    // takes the other branch and is inserted as it is.
                    if (w is GridSplittered2)
                    {
                        var w2 = new GridWrapper((w as GridSplittered2));
                        if (atStart)
                            b.InsertElemAtTop(w2);
                        else
                            b.InsertElem(w2);
                    }
                    else
                    {
                        if (atStart)
                            b.InsertElemAtTop(w as FrameworkElement);
                        else
                            b.InsertElem(w as FrameworkElement);

                    }

                }
            });
            return w;
        }

        /// <summary>
        /// processNewIFakes prepares the new text box before it is returned for insertion.
        /// </summary>
        WpfFormsEditor.classes.TextBoxFake getNewTextBoxFake()
        {
            var tb = new WpfFormsEditor.classes.TextBoxFake();
            processNewIFakes(tb);
            return tb;
        }
        void insertTextBox_Click(object sender, RoutedEventArgs e)
        {
            processInsert(() => { var tb = getNewTextBoxFake(); return tb; });



        }

        void btnAddGrid_Click(object sender, RoutedEventArgs e)
        {
            processInsert(() =>
            {
                var g2 = getGridDefault("tab_sub");

                var w = new GridWrapper((g2));
                setHandlerToWrapper(w);
                return w;
            });
        }

        /// <summary>
        /// Attaches the wrapper handlers to every GridWrapper under tab1, covering wrappers not
        /// built through createTab or addTable.
        /// </summary>
        void setHandlersToWrappers()
        {
            processElements((u) =>
            {
                if (u is GridWrapper)
                {
                    setHandlerToWrapper(u as GridWrapper);
                }
            });

        }

        void deHighlightWrappers()
        {
            processElements((u) =>
            {
                if (u is GridWrapper)
                {
                    (u as GridWrapper).light(false);
                }
            });
        }
        /// <summary>
        /// Order matters: all wrappers are un-highlighted first, then currGrid is set and the node
        /// panel enabled, and only at the end is the clicked grid's wrapper lit again.
        /// </summary>
        void gridWrapperHandler(GridSplittered2 g, bool ctrl)
        {
            try
            {
                deHighlightWrappers();
                currGrid = g;
                panelAtrib.IsEnabled = false;
                panelNode.IsEnabled = true;
                setGridPropsToTextboxes(currGrid);
                tbStatusGrid.Text = string.Format("r:{0}, c:{1}", currGrid.getCurrRow(), currGrid.getCurrCol());
                tbStatusGrid.Text += " " + currGrid.name;
                // Without Ctrl the selection list is emptied, so the click selects only this cell;
                // with Ctrl, a cell already in the list is removed and repainted as unselected,
                // toggling it.
                if (!ctrl) listSelectedBorders.Clear();
                tbOneColumn.Text = "";
                if (currGrid.SelectedBorders.Count > 0)
                {
                    var v = currGrid.SelectedBorders[0];
                    // Despite its name, row holds the column index of the first selected cell;
                    // that column's width goes to tbOneColumn and the index to its Tag.
                    int row = Grid.GetColumn(v);
                    tbOneColumn.Text = (currGrid as Grid).ColumnDefinitions[row].Width.ToString();
                    tbOneColumn.Tag = row;

                    if (!listSelectedBorders.Contains(v))
                    {
                        listSelectedBorders.Add(v);
                    }
                    else
                    {
                        listSelectedBorders.Remove(v);
                        selectBorder(v, false);
                    }
                    showGrids();


                }
                runSelectedBorders();
                currGrid.updateInfoInParentWrapper();
                currGrid.lightParentWrapper();
            }
            catch (Exception exc)
            {
                engineLib.runEx(exc);

            }

        }

        /// <summary>
        /// Wires the wrapper's selection, modified-flag and table-style callbacks to this panel,
        /// and hands it this method itself as the handler-setting callback.
        /// </summary>
        void setHandlerToWrapper(GridWrapper w)
        {
            w.setHandlerSelect(gridWrapperHandler);
            w.setHandlerMody(setMody);
            w.setHandlerToSetHandler(setHandlerToWrapper);
            w.setHandlerGetTableStyle(getTableStyleByName);
        }

        /// <summary>
        /// Entries that are not BorderSplit reach act as null through the "as" cast.
        /// </summary>
        void processSelectedBorders(Action<BorderSplit> act)
        {
            for (int i = 0; i < listSelectedBorders.Count; i++)
            {
                act(listSelectedBorders[i] as BorderSplit);
            }
        }
        /// <summary>
        /// Button Tag "2" means centre, "3" right, anything else left; the alignment is applied to
        /// the inner panel of every selected cell.
        /// </summary>
        void btnHorBorderAlign_Click(object sender, RoutedEventArgs e)
        {

            string s = (sender as Button).Tag as string;
            HorizontalAlignment ha = HorizontalAlignment.Left;
            if (s == "2") ha = HorizontalAlignment.Center;
            if (s == "3") ha = HorizontalAlignment.Right;
            processSelectedBorders((b) =>
            {
                var b2 = b.Child as Border;
                var p = b2.Child as Panel;
                p.HorizontalAlignment = ha;
            });
        }
        /// <summary>
        /// Expects four comma-separated numbers, for example "1,2,3,4" gives Left 1, Top 2, Right
        /// 3, Bottom 4; fewer parts throw IndexOutOfRangeException and non-numbers a
        /// FormatException, with double.Parse using the current culture.
        /// </summary>
        Thickness getMarginsFromString()
        {
            string[] barr = tbMargins.Text.Split(new char[] { ',' });
            return new Thickness() { Left = double.Parse(barr[0]), Top = double.Parse(barr[1]), Right = double.Parse(barr[2]), Bottom = double.Parse(barr[3]) };

        }
        /// <summary>
        /// A parse error is reported through runEx and no margin changes; otherwise every selected
        /// fake gets the same margin.
        /// </summary>
        void btnSetMargins_Click(object sender, RoutedEventArgs e)
        {
            Thickness m;
            try
            {
                m = getMarginsFromString();
            }
            catch (Exception ex)
            {
                runEx(ex);
                return;
            }
            processSelectedFakes((f) =>
            {
                (f as FrameworkElement).Margin = m;
            });
        }

        /// <summary>
        /// Keeps asking getCurrRow1 for a row and deleting it, so the loop ends only once it
        /// returns -1.
        /// </summary>
        void btnKillRow_Click(object sender, RoutedEventArgs e)
        {
            processCurrTable((t) =>
            {
                for (int row = t.getCurrRow1(); row != -1; row = t.getCurrRow1())
                {
                    t.deleteRow(row);
                }
                t.updateInfoInParentWrapper();
            });
        }

        /// <summary>
        /// Deletes only the column of the current cell.
        /// </summary>
        void btnKillCol_Click(object sender, RoutedEventArgs e)
        {

            processCurrTable((t) =>
            {
                t.deleteCol(t.getCurrCol());
            });
        }

        /// <summary>
        /// The open dialog lists only .cu files.
        /// </summary>
        string getFilter()
        {
            return "WPF forms|*.cu";
        }

        /// <summary>
        /// Opens in the "doc" subfolder of the path returned by getAbsoluteCuPath.
        /// </summary>
        string getNativeEditorDir()
        {
            string path = getAbsoluteCuPath();
            path = System.IO.Path.Combine(path, "doc");
            return path;

        }
        OpenFileDialog getOpenDialog()
        {

            OpenFileDialog fd = new OpenFileDialog();
            fd.InitialDirectory = getNativeEditorDir();
            fd.Filter = getFilter();
            return fd;
        }


        /// <summary>
        /// The file is added to the recent list only after open1 returns; if open1 throws, it is
        /// not recorded.
        /// </summary>
        void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            var fd = getOpenDialog();
            if (fd.ShowDialog() == true)
            {
                open1(fd.FileName);
                recent.addAndSave(fd.FileName);
            }
        }

        public string currFilename
        {
            set
            {
                currFilename1 = value;
            }

            get
            {
                return currFilename1;
            }


        }
        /// <summary>
        /// Each StyleInfo writes itself inside one TabControl.Resources element; the loop cast
        /// requires the list to hold only StyleInfo items.
        /// </summary>
        void writeStyles(XmlTextWriter w)
        {
            w.WriteStartElement("TabControl.Resources");
            foreach (StyleInfo si in listBoxStyles.Items)
            {
                si.writeStyles(w);
            }
            w.WriteEndElement();
        }

        /// <summary>
        /// Writes refs, then one ref element per entry with its name, then each item child as text
        /// only, so item attributes are not written.
        /// </summary>
        void writeRefs(XmlTextWriter w)
        {
            w.WriteStartElement("refs");
            procRefs((n, name) =>
            {
                w.WriteStartElement("ref");
                w.WriteAttributeString("name", name);

                XmlNodeList lsLeaves = n.SelectNodes("item");
                foreach (XmlNode n1 in lsLeaves)
                {
                    w.WriteStartElement("item");
                    w.WriteString(n1.InnerText);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            });
            w.WriteEndElement();
        }

        /// <summary>
        /// Same layout as writeRefs, but every attribute of each item is copied before its text.
        /// </summary>
        void writeRefsRosstat(XmlTextWriter w)
        {
            w.WriteStartElement("refs");
            procRefs((n, name) =>
            {
                w.WriteStartElement("ref");
                w.WriteAttributeString("name", name);
                XmlNodeList lsLeaves = n.SelectNodes("item");
                foreach (XmlNode n1 in lsLeaves)
                {
                    w.WriteStartElement("item");
                    foreach (XmlAttribute att in n1.Attributes)
                    {
                        w.WriteAttributeString(att.Name, att.Value);
                    }
                    w.WriteString(n1.InnerText);
                    w.WriteEndElement();
                }
                w.WriteEndElement();

            });
            w.WriteEndElement();
        }
        /// <summary>
        /// Saves with writeRefs and with the extra copy enabled.
        /// </summary>
        void save1(string fn, bool isMody = true)
        {
            save1WithDelegate(fn, writeRefs, true, isMody);
        }
        /// <summary>
        /// Pending attribute edits are applied first through btnSetAtrib_Click so they are part of
        /// the file; if savePure throws, the modified flag stays set and the file is not added to
        /// the recent list.
        /// </summary>
        void save1WithDelegate(string fn, Action<XmlTextWriter> del, bool saveCopy, bool isMody)
        {
            if (isAtribsHasChanged()) btnSetAtrib_Click(null, null);

            savePure(fn, del);

            string dir = @"d:\svn\TaxServerRegion\Tools\ValmeVex\";
            // The copy goes only to a fixed directory, only if it exists, and overwrites a file of
            // the same name there.
            if (saveCopy)
            if (System.IO.Directory.Exists(dir))
            {
                string nm = System.IO.Path.GetFileName(fn);
                string newFilename = System.IO.Path.Combine(dir, nm);
                System.IO.File.Copy(fn, newFilename, true);
            }
            if (isMody)
                setMody(false);
            recent.addAndSave(fn);
        }
        /// <summary>
        /// Copies the edits in pTabStyle1 into the selected table style; with no selection nothing
        /// happens.
        /// </summary>
        void saveTableStylesIfNeeded()
        {
            if (listBoxTableStyle.SelectedItem != null)
            {
                TableStyle ts = listBoxTableStyle.SelectedItem as TableStyle;
                ts.readDataFromPanel(pTabStyle1);
            }
        }
        /// <summary>
        /// FileMode.Create truncates an existing file before writing; the log line shows the saved
        /// size and the current time.
        /// </summary>
        void savePure(string fn, Action<XmlTextWriter> writeRefsDelegate)
        {
            System.IO.Stream s = new System.IO.FileStream(fn, System.IO.FileMode.Create);
            savePureToStream(s, writeRefsDelegate);
            log2Screen("сохранено: " + CommonLib.FileUtils.verboseFileSize(fn) + " " + DateTime.Now);
        }
    }
}
