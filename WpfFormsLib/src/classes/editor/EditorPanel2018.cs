/*
 * Part of the form editor panel. It builds tabs, each a ScrollViewer around a panel that starts
 * with one default table in a GridWrapper, and it hooks every wrapper's callbacks back into this
 * panel. Toolbar handlers read the current table (currGrid) and the selected cells and elements
 * (listSelectedBorders, listSelectedFakes), and gridWrapperHandler keeps these up to date whenever
 * a wrapper reports a selection. Most edits go through processCurrTable and addCommandAndRun, so
 * they are pushed to the undo history and mark the document modified. setMody rebuilds the title
 * from currFilename and turns the save button on or off. The same part also opens files, keeps the
 * recent-file list and writes namespaces, constants and styles as XML.
 */
using CommonLib.forms;
using CommonLib.util.recent;
using CommonLib.util.undo;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Ink;
using System.Windows.Shapes;
using CommonWpfLib.forms;
using CommonWpfLib.utils;
using CommonWpfLib.utils.recent;
using CommonWpfLib.components;
using WpfFormsLib.classes.editor.win;
using WpfFormsLib.classes.editor.commands;
using WpfFormsLib.classes.editor.component;
using System.Xml;
using WpfFormsLib.classes.fake.boxes;
using WpfFormsLib.classes.fake;
using WpfFormsEditor.classes;
using CommonLib;
using System.IO;

namespace WpfFormsLib.classes.editor
{
    public partial class EditorPanel2018 : UserControl
    {
        /// <summary>
        /// Builds a bare tab: the TabItem holds a ScrollViewer, which holds a StackPanel when
        /// simple is true or a Grid otherwise. getStackFromTabItem depends on exactly this nesting.
        /// </summary>
        private TabItem getTabPure(bool simple)
        {
            TabItem ti = new TabItem();
            ScrollViewer sv = new ScrollViewer();

            Panel stack;
            if (simple)
                stack = new StackPanel();
            else
                stack = new Grid();
            stack.Background = Brushes.AliceBlue;
            ti.Content = sv;
            sv.Content = stack;
            return ti;
        }

        private PanelEditTabHeader createTabHeader(string s)
        {
            return PanelEditTabHeader.createTabHeader(s);
        }

        private Panel getStackFromTabItem(TabItem ti)
        {
            // Unwraps the nesting made by getTabPure. A tab with other content gives null, or
            // throws when its content is not a ScrollViewer.
            return (ti.Content as ScrollViewer).Content as Panel;
        }

        private TabItem createTab(Action<TabItem> act)
        {
            return createTab(true, act);
        }

        /// <summary>
        /// The caller's callback runs on the tab before any table is added. The table name counts
        /// tab1.Items as it stands after that callback, so with 2 items the name is "table_def_2".
        /// The new panel is empty, so Children[0] is the wrapper that addTable just appended.
        /// </summary>
        private TabItem createTab(bool simple, Action<TabItem> act)
        {
            TabItem ti = getTabPure(simple);
            act(ti);
            Panel stack = getStackFromTabItem(ti);
            addTable(stack, "table_def_" + tab1.Items.Count);
            GridWrapper gw = stack.Children[0] as GridWrapper;
            setHandlerToWrapper(gw);
            List<FrameworkElement> list = new List<FrameworkElement> { gw };
            wrap(list);
            ti.IsSelected = true;
            // A newly created tab counts as an unsaved change, and the new tab is selected.
            setMody(true);
            return ti;
        }


        private GridSplittered2 getGridDefault(string nm)
        {
            // Default tables have 1 row and 2 columns.
            return getGridDefaultWithSize(nm, 1, 2);
        }

        private void setDefValuesToNewGrid(GridSplittered2 g2)
        {
            setContextMenuToGrid(g2);
            setHandlersToGrid(g2);
        }

        /// <summary>
        /// Context menu and split handler are attached before the name is set. Every table made
        /// here reports splits through g2_splitHandler.
        /// </summary>
        public GridSplittered2 getGridDefaultWithSize(string nm, int r, int c)
        {
            GridSplittered2 g2 = new GridSplittered2(r, c);
            setDefValuesToNewGrid(g2);
            g2.name = nm;
            return g2;
        }

        /// <summary>
        /// Returns the grid, not its wrapper. Callers that need the wrapper take it from the
        /// panel's children, because addTableToStack always appends it last.
        /// </summary>
        private GridSplittered2 addTable(Panel stack, string nm)
        {
            GridSplittered2 g2 = getGridDefault(nm);
            addTableToStack(stack, g2, nm);
            return g2;
        }

        private void addTableToStack(Panel stack, GridSplittered2 g2, string nm)
        {
            // Wraps the grid in a new GridWrapper. Selection callbacks are not set here; createTab
            // and btnAddTable_Click call setHandlerToWrapper afterwards.
            GridWrapper gw = getNewGridWrapper(g2);
            stack.Children.Add(gw);
        }

        private void setHandlersToGrid(GridSplittered2 g2)
        {
            // Splitting a cell counts as an edit, so the document is marked modified.
            g2.splitHandler += g2_splitHandler;
        }

        private void g2_splitHandler(object sender, EventArgs e)
        {
            setMody(true);
        }

        private void processTables(Action<GridSplittered2> act)
        {
            processTables(tab1, act);
        }

        private void processTables(UIElement uiPar, Action<GridSplittered2> act)
        {
            // Walks the elements returned by getAllChild and calls act only on those that are
            // GridSplittered2.
            List<UIElement> list = CommonWpfLib.utils.CommonHelper.getAllChild(uiPar, false);
            foreach (var el in list)
            {
                if (el is GridSplittered2)
                {
                    act(el as GridSplittered2);
                }
            }
        }

        public void processElements(Action<UIElement> act)
        {
            processElements(act, tab1);
        }

        /// <summary>
        /// This public overload only swaps the argument order to reach the private worker.
        /// </summary>
        public void processElements(UIElement uiBase, Action<UIElement> act)
        {
            processElements(act, uiBase);
        }

        private void processElements(Action<UIElement> act, UIElement uiBase)
        {
            // Each child is passed as el as UIElement, so a child that is not a UIElement arrives
            // as null. The lambdas in this file test with is, so they ignore null.
            List<DependencyObject> list = CommonWpfLib.utils.CommonHelper.getChildren3(uiBase);
            foreach (var el in list)
            {
                act(el as UIElement);
            }
        }



        /// <summary>
        /// Resets the brush of every BorderSplit under tab1 and returns how many were reset; 0
        /// means there were none.
        /// </summary>
        private int deselectBorders()
        {
            int c = 0;
            processElements((UIElement ui) =>
            {
                if (ui is BorderSplit)
                {
                    selectBorder(ui as Border, false);
                    c++;
                }
            });
            return c;
        }

        /// <summary>
        /// A selected cell gets a black border, and an unselected one goes back to
        /// GridSplittered2.bNorm.
        /// </summary>
        private void selectBorder(Border b, bool sel = true)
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

        private List<IFake> getSelectedTablesAsIFakes()
        {
            // Every selected table is added to the result as an IFake.
            List<GridSplittered2> selTables = getSelectedTables();
            List<IFake> listSelFakes = new List<IFake>();
            foreach (var t in selTables)
            {
                listSelFakes.Add(t);
            }
            return listSelFakes;
        }

        private List<GridSplittered2> getSelectedTables()
        {
            List<GridSplittered2> list = new List<GridSplittered2>();
            // A table counts as selected when the wrapper returned by getParentalWrapper has
            // IsSelected set.
            processGrids((GridSplittered2 g) =>
            {
                GridWrapper gw = g.getParentalWrapper();
                if (gw.IsSelected)
                    list.Add(g);
            });
            return list;
        }

        /// <summary>
        /// Turns off highlighting on every IFake under tab1 and disables the copy button.
        /// listSelectedFakes is not changed here.
        /// </summary>
        private void deselectAllFakes()
        {
            processElements((UIElement ui) =>
            {
                if (ui is IFake)
                {
                    (ui as IFake).light(false);
                }
            });
            btnCopyFakes.IsEnabled = false;
        }



        private void processSelectedFakesWithCry(Action<IFake> act)
        {
            // With an empty selection the user gets a message that includes the IFake type name,
            // and act never runs.
            if (listSelectedFakes.Count == 0)
            {
                tell("Нет выделенных элементов " + typeof(IFake).Name);
            }
            else
                processSelectedFakes(act);
        }

        private void processSelectedFakes(Action<IFake> act)
        {
            for (int i = 0; i < listSelectedFakes.Count; i++)
            {
                act(listSelectedFakes[i]);
            }
        }



        private void showStyleInList(string styleName)
        {
            // Searches the style list in order and scrolls to and selects the first item whose
            // name matches. With no match the selection stays as it was. Every item is expected to
            // be a StyleInfo.
            foreach (var item in listBoxStyles.Items)
            {
                StyleInfo si = item as StyleInfo;
                if (si.getName() == styleName)
                {
                    listBoxStyles.ScrollIntoView(item);
                    listBoxStyles.SelectedItem = item;
                    break;
                }
            }
        }

        private string getTitleAndFile()
        {
            // With no file the title is just "Editor2018". For currFilename "C:\d\a.cu" it becomes
            // "a Editor2018 - C:\d\a.cu": the bare name goes in front and the full path after the
            // dash.
            string s = "Editor2018";
            if (currFilename != null)
            {
                string s2 = System.IO.Path.GetFileNameWithoutExtension(currFilename);
                s += " - " + currFilename;
                s = s2 + " " + s;
            }

            return s;
        }

        public string Title { get; set; }

        public void setMody(bool mdy)
        {
            // The flag also controls the save button, so saving is offered only while there are
            // unsaved changes. A star is added to the title, for example "a Editor2018 - C:\d\a.cu
            // *", and the title is copied to wParent when there is one.
            mody = mdy;
            string s2 = getTitleAndFile();
            string s3 = "";
            if (mdy) s3 = " *";
            this.Title = s2 + s3;
            if (wParent != null) wParent.Title = this.Title;
            btnSave.IsEnabled = mody;
        }



        private void runSelectedBorders()
        {
            // Highlights every selected cell first. The property fields then show the values of
            // the last cell in the list; with a single cell that cell is index 0.
            processSelectedBorders((BorderSplit b) =>
            {
                selectBorder(b, true);
            });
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

        private void showBorderValues(Border b)
        {
            // Expects a BorderSplit whose child is a Border that holds the content Panel. tbVer1
            // shows that panel's vertical alignment by name.
            Panel p = (((b.Child as Border).Child) as Panel);
            tbVer1.Text = p.VerticalAlignment.ToString();
        }



        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Messages go to engineLib.tell.
        /// </summary>
        public void tell(string s)
        {
            engineLib.tell(s);
        }

        private void processCurrTable(Action<GridSplittered2> act)
        {
            // Exceptions from the action are passed to runEx and do not escape the click handler
            // that called this.
            try
            {
                // With no current table the user gets a message, and neither setMody nor the
                // action runs.
                if (currGrid == null)
                {
                    tell("нет выбранной таблицы!");
                    return;
                }
                setMody(true);
                act(currGrid);
                // After every action the borders are repainted by tag name, so changes to cells
                // show at once.
                currGrid.paintBordersByTagName();
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }

        private void btnColLeft_Click(object sender, RoutedEventArgs e)
        {
            // gg and index are filled in by the lambda so that the undo command can be built after
            // it. The left button inserts at the current column.
            GridSplittered2 gg = null;
            int index = -1;
            processCurrTable((GridSplittered2 g) =>
            {
                index = g.getCurrCol();
                g.insertColumn(index);
                gg = g;
            });
            addCommandAndRun(new CmdTableInsertColumn(gg, index));
        }

        private void btnColRight_Click(object sender, RoutedEventArgs e)
        {
            GridSplittered2 gg = null;
            int index = -1;
            processCurrTable((GridSplittered2 g) =>
            {
                index = g.getCurrCol();
                // The right button inserts after the current column: with column 2 current, the
                // new column goes to index 3, and 3 is passed to the command too.
                g.insertColumn(index + 1);
                gg = g;
            });
            addCommandAndRun(new CmdTableInsertColumn(gg, index + 1));
        }

        private void btnRowUp_Click(object sender, RoutedEventArgs e)
        {
            GridSplittered2 gg = null;
            int rr = -1;
            processCurrTable((GridSplittered2 g) =>
            {
                gg = g;
                rr = g.getCurrRow();
                g.insertRow(rr);
                // After inserting a row, the parent wrapper's info display is refreshed.
                g.updateInfoInParentWrapper();
            });
            addCommandAndRun(new CmdTableInsertRow(gg, rr));
        }

        private void btnRowDown_Click(object sender, RoutedEventArgs e)
        {
            GridSplittered2 gg = null;
            int r = -1;
            processCurrTable((GridSplittered2 g) =>
            {
                gg = g;
                r = g.getCurrRow();
                // The down button inserts below the current row, at r + 1.
                g.insertRow(r + 1);
                g.updateInfoInParentWrapper();
            });
            addCommandAndRun(new CmdTableInsertRow(gg, r + 1));
        }

        /// <summary>
        /// Adds a table named "table_handed" to the current panel. This does not go through the
        /// undo history.
        /// </summary>
        private void btnAddTable_Click(object sender, RoutedEventArgs e)
        {
            if (currStack == null)
            {
                tell("нет выбранной стекпанели!");
                return;
            }
            addTable(currStack, "table_handed");
            // The new wrapper is the last child, because addTableToStack appends it.
            setHandlerToWrapper(currStack.Children[currStack.Children.Count - 1] as GridWrapper);
            setMody(true);
        }

        private void btnSpanDown_Click(object sender, RoutedEventArgs e)
        {
            // The span commands are created inside the lambda, so they exist only when a current
            // table exists. The repaint in processCurrTable runs after each command.
            processCurrTable((GridSplittered2 g) =>
            {
                addCommandAndRun(new CmdSpanAdd_Bottom(g));
            });
        }

        private void btnSpanRight_Click(object sender, RoutedEventArgs e)
        {
            processCurrTable((GridSplittered2 g) =>
            {
                addCommandAndRun(new CmdSpanAdd_Right(g));
            });
        }

        private void btnSpanReset_Click(object sender, RoutedEventArgs e)
        {
            processCurrTable((GridSplittered2 g) =>
            {
                addCommandAndRun(new CmdSpan_Reset(g));
            });
        }



        /// <summary>
        /// A new text block has the placeholder text "abc" and the default style. It gets its style
        /// from the style name and uses the shared mouse-down handler.
        /// </summary>
        private TextBlockFake getTextBlockFake()
        {
            TextBlockFake t = new TextBlockFake()
            {
                Text = "abc",
                StyleName = STYLE_TEXT_BLOCK_DEFAULT,

            };
            setStyleToElementByItsStyle(t);
            t.MouseDown += TextBlock_MouseDown_super;
            return t;
        }

        private void btnInsertTextBlock_Click(object sender, RoutedEventArgs e)
        {
            FormAskString f = new FormAskString();
            f.Owner = getWindowOfThisPanel();
            f.Title = "ввод текста в ячейку";
            // Only non-blank text is accepted. runCheck is called before the dialog opens, so the
            // check applies to its starting text.
            f.IsTextGood += (string s) =>
            {
                return !String.IsNullOrWhiteSpace(s);
            };
            f.runCheck();
            string s2 = "xyz";
            bool? b = f.ShowDialog();
            if (b == true)
            {
                s2 = f.Text;
                TextBlockFake tb1 = null;
                // processInsert returns the element, but tb1 is also captured so it can be used
                // afterwards.
                processInsert(() =>
                {
                    tb1 = getTextBlockFake();
                    tb1.Text = s2;
                    return tb1;
                });
                // processInsert creates the element before checking the table, so tb1 always
                // exists. A null Parent means no current table or not exactly one selected cell,
                // and then no command is recorded.
                if (tb1.Parent == null) return;
                selectOneFakeAndClick(tb1);
                BorderSplit bs = getBorderSplitFromFake(tb1);
                Type type = bs.Panel.GetType();
                // After the insert, the cell's panel and its type are written to XML and stored in
                // the command.
                String xml = GridSplittered2.writePanelToString(bs.Panel);
                addCommandAndRun(new CmdAddElement(tb1.Parent as Panel, tb1, xml, this, type));
            }
        }

        public UIElement processInsert(Func<UIElement> getElemToInsert)
        {
            return processInsert(false, getElemToInsert);
        }

        /// <summary>
        /// The element is created first, even if the insert is then refused. A grid is wrapped in a
        /// new GridWrapper first. atStart picks InsertElemAtTop over InsertElem. Afterwards the
        /// height of the cell's row is reset.
        /// </summary>
        private UIElement processInsert(bool atStart, Func<UIElement> getElemToInsert)
        {
            UIElement u = getElemToInsert();
            processCurrTable((GridSplittered2 t) =>
            {
                // Insertion needs exactly one selected cell. With zero or several, the user gets a
                // message and u is returned without a parent.
                if (t.SelectedBorders.Count != 1)
                {
                    tell("Для вставки должна быть выделена только одна ячейка");
                    return;
                }
                BorderSplit border = t.SelectedBorders[0] as BorderSplit;
                if (u is GridSplittered2)
                {
                    GridWrapper gw = getNewGridWrapper(u as GridSplittered2);
                    if (atStart)
                        border.InsertElemAtTop(gw);
                    else
                        border.InsertElem(gw);
                }
                else
                {
                    if (atStart)
                        border.InsertElemAtTop(u as FrameworkElement);
                    else
                        border.InsertElem(u as FrameworkElement);
                }
                int rowNo = Grid.GetRow(border);
                t.resetRowHeight(rowNo);
            });
            return u;
        }

        private TextBoxFake getNewTextBoxFake()
        {
            TextBoxFake txtText = new TextBoxFake();

            // The new text box is set up by processNewIFakes before it is returned.
            processNewIFakes(txtText);

            return txtText;
        }

        private void insertTextBox_Click(object sender, RoutedEventArgs e)
        {
            FormAskString f = new FormAskString();
            // After trimming, a name with an inner space is refused, for example "first name". An
            // empty name is allowed.
            f.IsTextGood += (string s) =>
            {
                string s1 = s.Trim();
                if (s1.Contains(" ")) return false;
                return true;
            };
            f.Owner = getWindowOfThisPanel();
            f.Title = "Вставка атрибута";
            f.Caption = "Введите имя атрибута (можно оставить поле пустым и переименовать атрибут позже):";
            string s2 = null;
            bool? b = f.ShowDialog();
            if (b == true)
            {
                s2 = f.Text;
                TextBoxFake txtText1 = null;
                processInsert(() =>
                {
                    txtText1 = getNewTextBoxFake();
                    // A name such as " age " is stored as "age". A blank name leaves TagName unset
                    // so the attribute can be named later.
                    if (s2 != null && s2.Trim().Length > 0)
                        txtText1.TagName = s2.Trim();

                    return txtText1;
                });

                if (txtText1.Parent == null) return;
                BorderSplit bs = getBorderSplitFromFake(txtText1);
                Type type = bs.Panel.GetType();
                String xml = GridSplittered2.writePanelToString(bs.Panel);


                // When the text box is the only element in its cell, it is widened to the full
                // width.
                if (bs.Panel.Children.Count == 1)
                    setWideFullByIFake(txtText1);

                selectOneFakeAndClick(txtText1);


                addCommandAndRun(new CmdAddElement(txtText1.Parent as Panel, txtText1, xml, this, type));
            }
        }

        /// <summary>
        /// The command is pushed to hist before run() is called. Then undo is enabled and the
        /// document is marked modified.
        /// </summary>
        private void addCommandAndRun(CommonLib.util.undo.ICommand co)
        {
            hist.PushCommand(co);
            co.run();
            btnUndo.IsEnabled = true;
            setMody(true);
        }

        private void btnAddGrid_Click(object sender, RoutedEventArgs e)
        {
            addGrid();
        }

        private void addGrid(string tagName = null)
        {
            // A null array means the size dialog was cancelled. Otherwise rc[0] is the row count
            // and rc[1] the column count.
            int[] rc = askTableDimensions();
            if (rc == null) return;
            GridWrapper w1 = null;
            processInsert(() =>
            {
                GridSplittered2 g2 = getGridDefaultWithSize("tab_sub", rc[0], rc[1]);
                g2.TagName = tagName;
                w1 = getNewGridWrapper(g2);
                setHandlerToWrapper(w1);
                return w1;
            });

            // w1 stays null when the size dialog was cancelled, and has no parent when the insert
            // was refused.
            Panel p = w1.Parent as Panel;
            if (p == null) return;
            Type type = p.GetType();
            // If the panel already has other children, or is a StackPanel, the command targets it
            // directly with no saved XML.
            if (p.Children.Count > 1)
            {
                addCommandAndRun(new CmdAddElement(p, w1, null, this, type));
            }
            else if (p is StackPanel)
            {
                addCommandAndRun(new CmdAddElement(p, w1, null, this, type));
            }
            else
            {
                // Otherwise the wrapper is the only child of a panel that is not a StackPanel. The
                // old panel is saved as XML, and the cell content is replaced by a new StackPanel
                // that the command targets. This relies on the Panel in Border in BorderSplit
                // nesting.
                String xml = GridSplittered2.writePanelToString(p);


                Border border = p.Parent as Border;
                BorderSplit bs = border.Parent as BorderSplit;

                StackPanel st = new StackPanel();
                setExchangeToBorder(bs, st);

                addCommandAndRun(new CmdAddElement(st, w1, xml, this, type));
            }
        }

        /// <summary>
        /// Re-attaches callbacks to every GridWrapper under tab1, for example after the tree has
        /// been rebuilt.
        /// </summary>
        private void setHandlersToWrappers()
        {
            processElements((UIElement u) =>
            {
                if (u is GridWrapper)
                {
                    setHandlerToWrapper(u as GridWrapper);
                }
            });
        }

        private void deHighlightWrappers()
        {
            processElements((UIElement u) =>
            {
                if (u is GridWrapper)
                {
                    (u as GridWrapper).light(false);
                }
            });
        }

        /// <summary>
        /// Called when a wrapper is selected. ctrl set keeps the cells already selected so cells
        /// can be added one by one; without it the list is cleared first.
        /// </summary>
        private void gridWrapperHandler(GridSplittered2 g, bool ctrl)
        {
            try
            {
                deHighlightWrappers();
                currGrid = g;
                panelAtrib.IsEnabled = false;
                panelNode.IsEnabled = true;
                setGridPropsToTextboxes(currGrid);
                if (!ctrl) listSelectedBorders.Clear();
                tbOneColumn.Text = "";
                int j;
                // Only the table's first selected cell is used. Clicking it again when it is
                // already in the list deselects it and removes its highlight.
                if (currGrid.SelectedBorders.Count > 0)
                {
                    Border b = currGrid.SelectedBorders[0];
                    int colNo = Grid.GetColumn(b);
                    // For column 1 with three column definitions, the box shows the width of the
                    // second column, and Tag = 1 keeps the index. An index beyond the definitions
                    // shows "???".
                    if (colNo > currGrid.ColumnDefinitions.Count - 1)
                    {
                        tbOneColumn.Text = "???";
                    }
                    else
                    {
                        tbOneColumn.Text = currGrid.ColumnDefinitions[colNo].Width.ToString();
                        tbOneColumn.Tag = colNo;
                    }

                    int colSpan = Grid.GetColumnSpan(b);
                    tbColSpanInfo.Text = colSpan.ToString();
                    if (!listSelectedBorders.Contains(b))
                    {
                        listSelectedBorders.Add(b);
                    }
                    else
                    {
                        listSelectedBorders.Remove(b);
                        selectBorder(b, false);
                    }
                }
                runSelectedBorders();
                currGrid.updateInfoInParentWrapper();

                currGrid.lightParentWrapper();
                stackGridCheckers.Children.Clear();

                // Each checker editor gets its index in currGrid.checkers (0, 1, ...).
                j = 0;
                foreach (string ch in currGrid.checkers)
                {
                    PanelCheckerEdit pce = new PanelCheckerEdit(ch, j, this);
                    j++;
                    stackGridCheckers.Children.Add(pce);
                }

                stackCheckersJSpanel.Children.Clear();

                // The JS checker panel and then the JS condition panel are rebuilt from the
                // table's lists; highlightJStab marks each tab by its list.
                foreach (var ch in currGrid.listJSCheckers)
                {
                    var b = getPanelForExtraChecker(ch, currGrid.listJSCheckers, ch.formula, tbJsCheckersPanel);
                    stackCheckersJSpanel.Children.Add(b);
                }

                highlightJStab(currGrid.listJSCheckers, tbJsCheckersPanel, TypeOfControl.jscheckers);




                stackJSCondiPanel.Children.Clear();

                foreach (var ch in currGrid.listJSCondi)
                {
                    var b = getPanelForExtraChecker(ch, currGrid.listJSCondi, ch.formula, tbJsCondiPanel);
                    stackJSCondiPanel.Children.Add(b);
                }

                highlightJStab(currGrid.listJSCondi, tbJsCondiPanel, TypeOfControl.jscondi);

            }
            catch (Exception ex)
            {
                // Any failure while refreshing these panels goes to engineLib.runEx.
                engineLib.runEx(ex);
            }

        }

        /// <summary>
        /// Acts only on a top-level table (one with no GridSplittered2 ancestor) while a tree item
        /// is current. It copies IsClonable into that item's TabHolder unless the holder is a
        /// template.
        /// </summary>
        private void setClonableFlagToHierarNode()
        {
            if (currGrid == null) return;
            FrameworkElement gg = CommonWpfLib.utils.CommonHelper.getFirstParentByType(currGrid, typeof(GridSplittered2));
            if (gg == null && currentItemsControl != null)
            {
                TreeViewItem tvi = currentItemsControl as TreeViewItem;
                var th = tvi.Tag as TabHolder;
                if (!th.isTemplate)
                    th.clonable = currGrid.IsClonable;
            }


        }

        /// <summary>
        /// For a top-level table, copies its TagName into the tree item's TabHolder and rebuilds
        /// the item's header.
        /// </summary>
        private void updateTagNameInHierarIfNeeded()
        {
            if (currGrid == null) return;
            FrameworkElement gg = CommonWpfLib.utils.CommonHelper.getFirstParentByType(currGrid, typeof(GridSplittered2));
            if (gg == null && currentItemsControl != null)
            {
                TreeViewItem tvi = currentItemsControl as TreeViewItem;
                var th = tvi.Tag as TabHolder;
                th.tag = this.currGrid.TagName;
                tvi.Header = getFullHeader(th);
            }
        }

        /// <summary>
        /// Attaches the wrapper's callbacks for selection, marking changes, hooking up wrappers it
        /// creates, looking up table styles, and the extra ones set below.
        /// </summary>
        public void setHandlerToWrapper(GridWrapper w)
        {
            w.setHandlerSelect(gridWrapperHandler);
            w.setHandlerMody(setMody);
            w.setHandlerToSetHandler(setHandlerToWrapper);
            w.setHandlerGetTableStyle(getTableStyleByName);
            setHandlersToWrapper2018(w);
        }

        private void setHandlersToWrapper2018(GridWrapper w)
        {
            // Copy uses getPanelInfoWithDivider. The wrapper also gets a reference back to this
            // editor.
            w.getInfoForCopy = getPanelInfoWithDivider;

            w.OnButtonClick = WrapperOnButtonClick;
            w.editor = this;
        }

        private void WrapperOnButtonClick(GridWrapper w, String s)
        {
            // "TagName" is the only button string that triggers anything; the tree header is then
            // refreshed.
            if (s == "TagName")
            {
                updateTagNameInHierarIfNeeded();
            }
        }


        private void processSelectedBorders(Action<BorderSplit> act)
        {
            for (int i = 0; i < listSelectedBorders.Count; i++)
            {
                act(listSelectedBorders[i] as BorderSplit);
            }
        }

        private void btnHorBorderAlign_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag chooses the alignment: "2" means Center, "3" means Right, and any
            // other value means Left. It is applied to the content panel of every selected cell.
            string x = (sender as Button).Tag as string;
            HorizontalAlignment ha = HorizontalAlignment.Left;
            if (x == "2") ha = HorizontalAlignment.Center;
            if (x == "3") ha = HorizontalAlignment.Right;
            processSelectedBorders((BorderSplit b) =>
            {
                (((b.Child as Border).Child) as Panel).HorizontalAlignment = ha;
            });
        }

        /// <summary>
        /// Expects four comma-separated numbers in the order Left, Top, Right, Bottom, such as
        /// "1,2,3,4". double.Parse uses the current culture. Fewer than four parts, or text that is
        /// not a number, throws.
        /// </summary>
        private Thickness getMarginsFromString()
        {
            string[] ss = tbMargins.Text.Split(new char[] { ',' });
            var th = new Thickness() { Left = double.Parse(ss[0]), Top = double.Parse(ss[1]), Right = double.Parse(ss[2]), Bottom = double.Parse(ss[3]) };
            return th;
        }

        private void btnSetMargins_Click(object sender, RoutedEventArgs e)
        {
            Thickness th;
            try
            {
                th = getMarginsFromString();
            }
            catch (Exception ex)
            {
                // If the text cannot be parsed, the error is reported and no margins are changed.
                runEx(ex);
                return;
            }

            // The parsed margins go to every selected element.
            processSelectedFakes((IFake f) =>
            {
                (f as FrameworkElement).Margin = th;
            });
        }

        private void btnKillRow_Click(object sender, RoutedEventArgs e)
        {
            processCurrTable((GridSplittered2 t) =>
            {
                // The current row is read before the deletion so that a cell near that spot can be
                // selected again afterwards.
                int r1 = t.getCurrRow1();
                addCommandAndRun(new CmdTableDeleteRow(t));
                BorderSplit b = t.getBorderSplitAndSelect(r1);
                if (b != null)
                {
                    // The remaining cell is passed to Window_MouseDown1 as if the user had clicked
                    // it; if there is none, nothing is selected.
                    Window_MouseDown1(b);
                }
            });
        }

        private void btnKillCol_Click(object sender, RoutedEventArgs e)
        {
            processCurrTable((GridSplittered2 t) =>
            {
                addCommandAndRun(new CmdTableDeleteColumn(t));
            });
        }

        private string getFilter()
        {
            // The filter is made of description|pattern pairs: "WPF forms" shows *.cu, and a
            // second entry shows *.xml.
            return "WPF forms|*.cu|*.xml|*.xml";
        }

        public string getNativeEditorDir()
        {
            // The dialog starts in the "doc" folder under the path from getAbsoluteCuPath.
            string dir = getAbsoluteCuPath();
            dir = System.IO.Path.Combine(dir, "doc");
            return dir;
        }

        private OpenFileDialog getOpenDialog()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.InitialDirectory = getNativeEditorDir();
            dlg.Filter = getFilter();
            return dlg;
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = getOpenDialog();
            bool? b = dlg.ShowDialog();
            if (b == true)
            {
                // The file is opened first and then added to the recent list.
                open1(dlg.FileName);
                addAndSaveRecent(dlg.FileName);
            }
        }

        private void addAndSaveRecent(string fn)
        {
            // Files whose names end in "info.xml" are left out of the recent list.
            if (!fn.EndsWith("info.xml"))
                recent.addAndSave(fn);
        }

        private void writeNamespaces(XmlTextWriter w)
        {
            // Writes a namespaces element with one item per entry, each with prefix, value and
            // trans attributes.
            w.WriteStartElement("namespaces");
            foreach (NamespaceInfo ni in listNamespaces)
            {
                w.WriteStartElement("item");
                w.WriteAttributeString("prefix", ni.prefix);
                w.WriteAttributeString("value", ni.value);
                w.WriteAttributeString("trans", ni.trans);
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private void writeConstants(XmlTextWriter w)
        {
            // Same layout as namespaces, but each item has only prefix and value.
            w.WriteStartElement("constants");
            foreach (ConstantsInfo ci in listConstants)
            {
                w.WriteStartElement("item");
                w.WriteAttributeString("prefix", ci.prefix);
                w.WriteAttributeString("value", ci.value);
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private void writeStyles(XmlTextWriter w)
        {
            // Styles are written in list-box order inside one TabControl.Resources element, and
            // each StyleInfo writes its own XML.
            w.WriteStartElement("TabControl.Resources");
            foreach (StyleInfo si in listBoxStyles.Items)
            {
                si.writeStyles(w);
            }
            w.WriteEndElement();
        }

    }
}
