/*
 * Implements editor panel commands for tables and the "fake" form elements placed in their cells.
 * It covers styling and centering selected fakes, setting column widths, searching elements by Id,
 * TagName or a predicate, moving between cells with the keyboard, inserting barcodes, replacing
 * pages and applying table styles. Most handlers work on shared selection state:
 * listSelectedFakes, listSelectedBorders and currGrid. They reach it through helpers such as
 * processCurrTable, processSelectedFakes and processElements, and many finish with setMody(true)
 * so the document counts as modified. Search results go through findByCondition into listBoxDifId,
 * and choosing an entry passes the element to goAndLight.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;




using CommonLib;
using CommonLib.XSD;
using CommonLib.XSD.forms;

using CommonWpfLib;
using CommonWpfLib.forms;
using CommonWpfLib.utils;

using Microsoft.WindowsAPICodePack.Dialogs;


using WpfFormsEditor.classes;
using WpfFormsEditor.form;


using WpfFormsLib.classes;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.fake.boxes;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// Логика взаимодействия для EditorPanel.xaml
    /// </summary>
    public partial class EditorPanel2018 : System.Windows.Controls.UserControl, IEditorPanel
    {
        /// <summary>
        /// Centers every selected fake, picking the style from the button's Tag. "1" gives
        /// STYLE_CENTER_BOLD, "2" gives STYLE_ITALIC_CENTER, and any other Tag gives STYLE_CENTER.
        /// With nothing selected, no style is set and the modified flag stays unchanged.
        /// </summary>
        void centerFake_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;

            bool bold1 = false;
            bool italic1 = false;

            if (b.Tag != null && (b.Tag as string == "1")) bold1 = true;
            if (b.Tag != null && (b.Tag as string == "2")) italic1 = true;
            
            if (listSelectedFakes.Count > 0)
            {
                string tagName = STYLE_CENTER;
                if (bold1) tagName = STYLE_CENTER_BOLD;
                if (italic1)
                {
                    tagName = STYLE_ITALIC_CENTER;
                }
                foreach (IFake fake in listSelectedFakes)
                {
                    setStyleToElementAndApply(fake as IFakeAttrib, tagName);
                    // Besides the style, the panel of the enclosing cell is centered, so the
                    // element also sits in the middle of its cell.
                    BorderSplit bs1 = getParentalBorderOfIFake(fake as UIElement);
                    bs1.Panel.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                }
                setMody(true);
            }
            
        }

        /// <summary>
        /// Gives every column of the current table a width of 1*, so WPF splits the width equally;
        /// with three columns each gets one third. The table is then passed to
        /// setGridPropsToTextboxes.
        /// </summary>
        private void starsToAllColumns_Click(object sender, RoutedEventArgs e)
        {
            processCurrTable((t) =>
            {
                for (int i = 0; i < t.ColumnDefinitions.Count; i++)
                {
                    t.ColumnDefinitions[i].Width = new GridLength(1, GridUnitType.Star);
                }
                setGridPropsToTextboxes(t);
            });
        }

        /// <summary>
        /// Selects every cell border of the current table. The list is cleared before the table
        /// callback runs, and the old visual selection is removed inside it before each border is
        /// added and highlighted.
        /// </summary>
        private void MenuItem_Click_6(object sender, RoutedEventArgs e)
        {
            listSelectedBorders.Clear();
            processCurrTable((t) => 
            {
                deselectBorders();
                t.processBordersElems((u,r,c) => {
                    listSelectedBorders.Add(u as Border);
                    selectBorder(u as Border);
                });
            });
        }

        /// <summary>
        /// Applies the width typed in tbOneColumn to a single column of the current table, then
        /// calls setColumnsWides on currGrid and flags the document as modified. Blank text stops
        /// with a message before any change is made.
        /// </summary>
        private void oneColumnWidth_Click(object sender, RoutedEventArgs e)
        {
            TextBox tt = tbOneColumn;
            if (tt.Text.Trim().Length == 0)
            {
                engineLib.tell("Не введено значение");
                return;
            }
            GridLength ww = getOneColWidth(tt.Text);
            // The column index comes from the box's Tag, which must hold a boxed int; unboxing a
            // null or a value of another type throws.
            int col = (int)tt.Tag;
            processCurrTable((t) =>
            {
                t.ColumnDefinitions[col].Width = ww;
            }
            );
            setColumnsWides(currGrid);
            
            setMody(true);
        }

        /// <summary>
        /// Enter in the width box applies the width exactly as the button does.
        /// </summary>
        private void tbOneColumn_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                oneColumnWidth_Click(sender, null);
            }
        }

        /// <summary>
        /// Reuses the width handler with the text "Auto". Any exception, including one from a Tag
        /// without a column index, is reported through engineLib.runEx.
        /// </summary>
        private void setColumnAuto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                tbOneColumn.Text = "Auto";
                oneColumnWidth_Click(tbOneColumn, null);
            }
            catch (System.Exception ex)
            {
                engineLib.runEx(ex);
            }
        }

        /// <summary>
        /// Copies TagName into Id for each selected fake and reports "готово" whatever the number
        /// of elements changed.
        /// </summary>
        private void sinchronizeId_TagName(object sender, RoutedEventArgs e)
        {
            processSelectedFakes((f) =>
            {
                IFakeAttrib ee = f as IFakeAttrib;
                ee.Id = ee.TagName;
            });
            setMody(true);
            engineLib.tell("готово");
        }

        /// <summary>
        /// Gives a restriction by tag name to each selected AttribFakeGeneric whose restr is blank
        /// and whose TagName is non-blank and not "attr1". The selection is copied into listTo
        /// first, because the loop clears and refills listSelectedFakes for each element. After the
        /// loop, that list holds only the last element processed. The count of handled elements is
        /// shown.
        /// </summary>
        private void setRestrictsToAllTAbleChilds_Click(object sender, RoutedEventArgs e)
        {
            List<IFake> listTo = new List<IFake>();
            processSelectedFakes((f) =>
            {
                listTo.Add(f);
            }
            );
            List<string> listTags = new List<string>();
            foreach (IFake ifa in listTo)
            {
                AttribFakeGeneric ee = ifa as AttribFakeGeneric;
                if (ee != null && String.IsNullOrWhiteSpace(ee.restr) && (!String.IsNullOrWhiteSpace(ee.TagName)) && ee.TagName != "attr1")
                {
                    listSelectedFakes.Clear();
                    listSelectedFakes.Add(ee);
                    setRestrictByTagName(ee.TagName);
                    listTags.Add(ee.TagName);
                }
            }
            engineLib.tell("обработано: " + listTags.Count.ToString());
        }

        /// <summary>
        /// Asks for an Id and looks for an element with exactly that Id, with case counted. Every
        /// element is scanned and fe is overwritten on each match, so with duplicates the last
        /// match wins. A cancelled dialog does nothing.
        /// </summary>
        private void btnFindElemById_Click(object sender, RoutedEventArgs e)
        {
            FormAskString askStr = new FormAskString();

            string id = "";
            bool? b = askStr.ShowDialog();
            if (b == true)
            {
                id = askStr.Text;
                FrameworkElement fe = null;
                processElements((u) => {
                    if (u is IFakeAttrib && (u as IFakeAttrib).Id == id)
                    {
                        fe = u as FrameworkElement;
                    }
                }
                );

                if (fe == null)
                {
                    engineLib.tell("Не найден элемент с Id=" + id);
                    return;
                }
                goAndLight(fe);
            }
        }

        /// <summary>
        /// Passes the element first to PanelNabivalka.goToTabAndElement1 and then to
        /// g2_clickHandlerWithElem. Search results and the Id lookup both reach their element this
        /// way.
        /// </summary>
        private void goAndLight(object o)
        {
            FrameworkElement fe = o as FrameworkElement;
            PanelNabivalka.goToTabAndElement1(fe);

            g2_clickHandlerWithElem(fe);
        }

        /// <summary>
        /// Any edit to the search text resets currSearchIndex to zero.
        /// </summary>
        private void tbIdSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            currSearchIndex = 0;
        }

        /// <summary>
        /// Opens WinFakesManager on the children of the first selected cell, wrapped as a single
        /// group at index 0. On OK the chosen fake is selected and scrolled into view. The window
        /// is closed in finally on every path. Without a selected border nothing happens.
        /// </summary>
        private void cellShowFakes_Click(object sender, RoutedEventArgs e)
        {
            if (listSelectedBorders.Count == 0) return;
            WinFakesManager winFakesManager1 = null;

            try
            {
                List<List<UIElement>> listElems = new List<List<UIElement>>();

                List<UIElement> li = new List<UIElement>();
                // Only the first selected border is used, even when several are selected.
                BorderSplit bs1 = listSelectedBorders[0] as BorderSplit;
                foreach (UIElement u in bs1.Panel.Children)
                {
                    li.Add(u);
                }
                listElems.Add(li);

                winFakesManager1 = new WinFakesManager(listElems, 0);

                bool? bb = winFakesManager1.ShowDialog();
                if (bb == true)
                {
                    ICheckAttrib ff = winFakesManager1.getCurrFake();
                    FrameworkElement fee = ff as FrameworkElement;
                    selectFake(fee);
                    
                    fee.BringIntoView();
                    
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (winFakesManager1 != null) winFakesManager1.Close();
            }
        }

        /// <summary>
        /// Lists AttribFakeGeneric elements whose Id differs from their TagName and whose Pass flag
        /// is false.
        /// </summary>
        private void findNonEqual_Click(object sender, RoutedEventArgs e)
        {
            findByCondition((a) => (a is AttribFakeGeneric) && (a.Id != a.TagName) && (!a.Pass));
        }

        /// <summary>
        /// Clears listBoxDifId and walks all elements. For each IFakeAttrib that passes checkAtr it
        /// adds an item showing Id and TagName, with the element stored in Tag for
        /// listBoxDifId_SelectionChanged. The label then shows the count, for example "Найдено: 3"
        /// for three matches.
        /// </summary>
        void findByCondition(Func<IFakeAttrib, bool> checkAtr)
        {
            listBoxDifId.Items.Clear();
            processElements((u) => {
                if (u is IFakeAttrib)
                {
                    IFakeAttrib a = u as IFakeAttrib;
                    if (checkAtr(a))
                    {
                        ListBoxItem li = new ListBoxItem();
                        li.Content = String.Format("elem Id={0}, TagName={1}", a.Id, a.TagName);
                        li.Tag = a;

                        listBoxDifId.Items.Add(li);
                    }
                }
            }
            );

            tbFoundedByCond.Text = "Найдено: " + listBoxDifId.Items.Count;

        }

        /// <summary>
        /// Goes to the element kept in the Tag of the first selected item. An empty selection, for
        /// example after the list has been cleared, returns early.
        /// </summary>
        private void listBoxDifId_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox;
            if (lb.SelectedItems.Count == 0) return;
            ListBoxItem si = lb.SelectedItems[0] as ListBoxItem;
            IFakeAttrib f = si.Tag as IFakeAttrib;

            goAndLight(f);
        }

        /// <summary>
        /// Puts the clipboard text into the search box and runs the Id search on it.
        /// </summary>
        private void Button_Click_19(object sender, RoutedEventArgs e)
        {
            tbIdSearch.Text = Clipboard.GetText();
            searchById_Click(null, null);
        }


        /// <summary>
        /// Lists every element that is not a TextBlockFake and has a blank restr.
        /// </summary>
        private void Button_Click_20(object sender, RoutedEventArgs e)
        {
            findByCondition((f) => (!(f is TextBlockFake)) && String.IsNullOrWhiteSpace(f.restr));
        }

        /// <summary>
        /// Clears StyleName and calls StyleInfo.reset on each selected element, then flags the
        /// document as modified.
        /// </summary>
        private void deleteStyle_Click(object sender, RoutedEventArgs e)
        {
            procSelFakesExt((a, fe) => {
                a.StyleName = "";
                StyleInfo.reset(fe);
            }
            );
            setMody(true);
        }

        /// <summary>
        /// Runs act for each selected fake, passing it both as IFakeAttrib and as FrameworkElement.
        /// An argument is null when the fake is not of that type. Nothing runs when the selection
        /// is empty.
        /// </summary>
        void procSelFakesExt(Action<IFakeAttrib, FrameworkElement> act)
        {
            if (listSelectedFakes.Count > 0)
            {
                processSelectedFakes((f) =>
                {
                    act(f as IFakeAttrib, f as FrameworkElement);
                }
                );
            }
        }

        private void Button_Click_14(object sender, RoutedEventArgs e)
        {
            // посмотреть xaml
            procSelFakesExt((a, f) =>
            {
                Thickness tt = f.Margin;
                CommonWpfLib.utils.CommonHelper.showXaml(f);
            }
            );
        }

        /// <summary>
        /// Compares Id without regard to case against the trimmed search text, so " Box1 " matches
        /// Id "box1". Elements with a null Id never match.
        /// </summary>
        private void searchById_Click(object sender, RoutedEventArgs e)
        {
            if (String.IsNullOrWhiteSpace(tbIdSearch.Text)) return;


            findByCondition((f) => f.Id != null && f.Id.ToLower() == tbIdSearch.Text.Trim().ToLower());
        }

        /// <summary>
        /// Does the same comparison as the Id search, but on TagName.
        /// </summary>
        private void Button_Click_21(object sender, RoutedEventArgs e)
        {
            if (String.IsNullOrWhiteSpace(tbIdSearch.Text)) return;


            findByCondition((f) => f.TagName != null && f.TagName.ToLower() == tbIdSearch.Text.Trim().ToLower());
        }

        /// <summary>
        /// Builds a GridPfr with constructor arguments 1 and 2, applies setDefValuesToNewGrid and
        /// passes the factory to processInsert.
        /// </summary>
        private void btnGridPfr_Click(object sender, RoutedEventArgs e)
        {
            processInsert((Func<UIElement>)delegate
            {
                GridPfr g1 = new GridPfr(1, 2);
                setDefValuesToNewGrid(g1);
                return g1;
            });
        }

        private void btnShowRefPlugins_Click(object sender, RoutedEventArgs e)
        {
            WinShowRefPlugins win1 = new WinShowRefPlugins();
            win1.ShowDialog();
        }

        /// <summary>
        /// Stores the grid current at this moment in panelClickInfo.Tag and shows that panel;
        /// Button_Click_5 hides it again.
        /// </summary>
        private void btnSelectNameRefs_Click(object sender, RoutedEventArgs e)
        {
            panelClickInfo.Tag = (object)currGrid;
 
            panelClickInfo.Visibility = Visibility.Visible;
        }

        private void Button_Click_5(object sender, RoutedEventArgs e)
        {
            panelClickInfo.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Opens the import dialog on the native editor directory. After OK and a confirmation, the
        /// page is cleared, the chosen node is loaded into it, styles are applied to all elements
        /// again and the document is flagged as modified.
        /// </summary>
        private void btnImportTitul_Click(object sender, RoutedEventArgs e)
        {
            string homePath  = getNativeEditorDir();

            var win1 = new WinImportTitul(homePath);
            if (win1.ShowDialog() == true)
            {
                if (engineLib.ask("Заменить титульный?"))
                {
                    // The replaced page is always the first tab, tab1.Items[0], whichever tab is
                    // selected.
                    Panel st = getStackFromTabItem(tab1.Items[0] as TabItem);
                    st.Children.Clear();

                    FormProcDefault formProcDefault1 = new FormProcDefault();
                    engineEdit.loadTabToStack(win1.CurrNode, st);
                    setStylesToAllElements();
                    setMody(true);
                }
            }
        }


        /// <summary>
        /// Collects the parent chain of fe with getParentalsChain(true) and passes the element and
        /// its chain to g2_clickHandler1.
        /// </summary>
        private void selectFake(FrameworkElement fe)
        {
            var lis = fe.getParentalsChain(true);
            g2_clickHandler1(fe, lis);
        }



        /// <summary>
        /// Clears the fake selection, then highlights and selects every TextBlockFake inside the
        /// current table.
        /// </summary>
        private void selectTextBlocksInTable_Click(object sender, RoutedEventArgs e)
        {
            processCurrTable((t) => {
                listSelectedFakes.Clear();
                processElements((u) => {
                    if (u is TextBlockFake)
                    {
                        IFakeAttrib f = u as TextBlockFake;
                        f.light();
                        listSelectedFakes.Add(f);
                    }
                }, t);
            }
            );
        }

        /// <summary>
        /// A double click on an empty cell inserts a text block. A double click on a TextBlockFake,
        /// or on text inside one, opens it for editing. Any other source is ignored.
        /// </summary>
        private void tab1_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string o = String.Format("src: {0}, orig: {1}", e.Source, e.OriginalSource);
            if (e.OriginalSource is BorderSplit)
            {
                Panel st = (e.OriginalSource as BorderSplit).Panel;

                if (st.Children.Count == 0)
                {
                    btnInsertTextBlock_Click(null, null);
                }
            }
            else if ((e.OriginalSource is TextBlockFake) || (e.OriginalSource is Inline))
            {
                TextBlockFake fake;
                if (e.OriginalSource is Inline)
                {
                    // A click on text reports the Inline as OriginalSource, so its Parent is used
                    // to reach the TextBlockFake.
                    fake = (((e.OriginalSource as Inline).Parent) as TextBlockFake);
                }
                else
                    fake = e.OriginalSource as TextBlockFake;
                runEditFake(fake);
            }
        }

        /// <summary>
        /// Opens the text block editor at the position restored from edit.txt in the application
        /// base directory. The position is saved back only on OK, as "Left;Top", for example
        /// "120;80". Number formatting follows the current culture.
        /// </summary>
        private void runEditFake(TextBlockFake tbf)
        {
            WinEditTextBlock win1 = new WinEditTextBlock(tbf);
            string fn1 = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "edit.txt");
            win1.restorePos(fn1);
            if (win1.ShowDialog() == true)
            {
                setMody(true);
                string ss1 = win1.Left.ToString() + ";" + win1.Top.ToString();
                File.WriteAllText(fn1, ss1);
            }
        }

        /// <summary>
        /// Asks for barcode text, prefilled with the last value entered. On OK it inserts the
        /// barcode and remembers the text for the next call.
        /// </summary>
        internal void insertBarcode()
        {
            FormAskString win1 = new FormAskString(8);
            
            win1.Text = lastBarkode;
            win1.Owner = getWindowOfThisPanel();
            if (win1.ShowDialog() == true)
            {
                insertBarcode(win1.Text);
                lastBarkode = win1.Text;
            }
        }

        /// <summary>
        /// Builds a 1×1 GridSplittered2 whose single cell gets a fresh StackPanel holding a
        /// BarcodeFake 200 wide, with s as its TagName. The grid is then wrapped in a GridWrapper.
        /// The target is the main element of the selected tab, or of the selected inner tab when
        /// that element is a TabControlFake. It must be a StackPanel whose first child is a
        /// GridWrapper, otherwise the casts fail.
        /// </summary>
        void insertBarcode(string s)
        {
            GridSplittered2 mygrid1 = new GridSplittered2(1, 1);
            BorderSplit bs1 = mygrid1.findBorderSplit(0, 0);
            bs1.SetAnotherPanel(new StackPanel());
            BarcodeFake barcodeFake1 = new BarcodeFake();
            barcodeFake1.Width = 200;
            barcodeFake1.TagName = s;
            bs1.Panel.Children.Add(barcodeFake1);

            mygrid1.resetRowHeight(0);

            GridWrapper gridWrapper1 = getNewGridWrapper(mygrid1);

            FrameworkElement mainElem = getMainElementOfTab(tab1.SelectedItem as TabItem);
            if (mainElem is TabControlFake)
            {
                mainElem = getMainElementOfTab((mainElem as TabControlFake).SelectedItem as TabItem);
            }
                        
            var st = (StackPanel)mainElem;
            
            GridWrapper gg = st.Children[0] as GridWrapper;
            var m2 = gg.getTable();

            int cc = m2.Children.Count;

            BorderSplit b2 = m2.findBorderSplit(0, 0);

            // Inserting at index 0 puts the barcode above any existing content of the target
            // table's top-left cell.
            b2.Panel.Children.Insert(0, gridWrapper1);
            setMody(true);
        }

        private void Button_Click_22(object sender, RoutedEventArgs e)
        {
            insertBarcode();
        }

        /// <summary>
        /// Works only when exactly one cell is selected. It selects and highlights every
        /// TextBlockFake in the current table that lies in that cell's column.
        /// </summary>
        private void selectTextBlocksInColumn_Click(object sender, RoutedEventArgs e)
        {
            if (listSelectedBorders.Count == 1)
            {
                int col1 = System.Windows.Controls.Grid.GetColumn(listSelectedBorders[0]);
                listSelectedFakes.Clear();
                var l1 = listSelectedFakes;
                processCurrTable((t) => {
                    processElements((u) => {
                        if (u is TextBlockFake)
                        {
                            TextBlockFake tbf1 = u as TextBlockFake;
                            // Climbs Panel → Border → BorderSplit to find the cell's column. A
                            // text block outside that nesting leaves a null in the chain.
                            Panel p = tbf1.Parent as Panel;
                            Border b1 = p.Parent as Border;
                            BorderSplit bs1 = b1.Parent as BorderSplit;
                            if (System.Windows.Controls.Grid.GetColumn(bs1) == col1)
                            {
                                tbf1.light();
                                listSelectedFakes.Add(tbf1);
                            }
                        }
                    }
                     , t);
                }
                );
            }
        }

        /// <summary>
        /// Writes the selected style as XML and shows it with double quotes replaced by single
        /// ones, so name="x" appears as name='x'.
        /// </summary>
        private void Button_Click_23(object sender, RoutedEventArgs e)
        {
            if (listBoxStyles.SelectedItem == null) return;

            StyleInfo si = listBoxStyles.SelectedItem as StyleInfo;
            string s1 = CommonLib.XmlUtils.procXml(null, false, (w) => {
                si.writeStyles(w, true);
            });
            s1 = s1.Replace("\"", "'");
            
            engineLib.tell(s1);
        }

        /// <summary>
        /// Puts the clipboard text into tbNodeName and applies it through setGridProps_Click.
        /// </summary>
        private void pasteToTagname_Click(object sender, RoutedEventArgs e)
        {
            tbNodeName.Text = Clipboard.GetText();
            setGridProps_Click(null, null);
        }


        /// <summary>
        /// Switches to the main tab only when the attribute tab is selected; showAtrTab does the
        /// reverse.
        /// </summary>
        void showTableTab()
        {
            if (tabItemAtrib.IsSelected) tabItemMain.IsSelected = true;
        }

        void showAtrTab()
        {
            if (tabItemMain.IsSelected) tabItemAtrib.IsSelected = true;
        }

        /// <summary>
        /// Keyboard handling for the editor tab, ignored when there is no current grid or when
        /// sender is a TextBox. Delete removes the table when no fakes are selected and removes the
        /// fakes otherwise.
        /// </summary>
        private void tab1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (currGrid == null) return;

            if (sender is TextBox) return;

            if (e.Key == Key.Delete)
            {
                if (listSelectedFakes.Count == 0)
                    btnDelTable_Click(null, null);
                else // если выбраны контролы
                    delFake_Click(null, null);
                return;
            }

            // The remaining keys need exactly one selected cell. Enter on an empty cell inserts a
            // text block, and Enter with one selected TextBlockFake opens it for editing.
            if (listSelectedBorders.Count == 1)
            {
                if (e.Key == Key.Return)
                {
                    if ((listSelectedBorders[0] as BorderSplit).Panel.Children.Count == 0)
                    {
                        btnInsertTextBlock_Click(null, null);
                    }
                    else
                    {
                        if ((listSelectedFakes.Count == 1) && (listSelectedFakes[0] is TextBlockFake))
                        {
                            // находимся в ячейке, нажат Enter, открываем надпись для редактирования
                            runEditFake(listSelectedFakes[0] as TextBlockFake);
                        }
                    }
                }

                else
                {
                    BorderSplit bs1 = null;
                    // The starting cell is that of the single selected fake, or the selected cell
                    // when no fake is selected. With several fakes selected the key is left
                    // unhandled.
                    if (listSelectedFakes.Count == 1)
                        bs1 = getBorderSplitFromFake(listSelectedFakes[0]);
                    else if (listSelectedFakes.Count == 0)
                        bs1 = listSelectedBorders[0] as BorderSplit;
                    else return;

                    if (e.Key == Key.Right) jumpRight(bs1);
                    else if (e.Key == Key.Left) jumpLeft(bs1);
                    else if (e.Key == Key.Up) jumpUp(bs1);
                    else if (e.Key == Key.Down) jumpDown(bs1);

                    else if (e.Key == Key.C)
                    {
                        // Only the left Ctrl key is tested for copy, paste and cut.
                        if (Keyboard.IsKeyDown(Key.LeftCtrl)) сopyFakes_Click(null, null);
                    }
                    else if (e.Key == Key.V)
                    {
                        if (Keyboard.IsKeyDown(Key.LeftCtrl)) paste_Click(null, null);
                    }
                    else if (e.Key == Key.X)
                    {
                        if (Keyboard.IsKeyDown(Key.LeftCtrl))
                        {
                            cutFake_Click(null, null);
                        }
                    }

                    // Every key reaching this branch is marked handled, including keys that
                    // matched no command, so the later KeyDown event does not receive it.
                    e.Handled = true;
                }

            }
        }


        /// <summary>
        /// Moves one row down unless IsLastInRow is set.
        /// </summary>
        void jumpDown(BorderSplit bs)
        {
            if (!bs.IsLastInRow)
            {
                jump(bs, 0, 1);
            }
        }

        /// <summary>
        /// Moves one row up while the row index is above zero.
        /// </summary>
        void jumpUp(BorderSplit bs)
        {
            if (bs.Row > 0)
            {
                jump(bs, 0, -1);
            }
        }

        /// <summary>
        /// Moves one column right unless IsLastInColumn is set.
        /// </summary>
        void jumpRight(BorderSplit bb)
        {
            BorderSplit bs = bb as BorderSplit;
            if (!bs.IsLastInColumn)
            {
                // перескок на одну ячейку вправо
                jump(bs, 1, 0);
            }
        }

        /// <summary>
        /// Moves one column left while the column index is above zero.
        /// </summary>
        void jumpLeft(BorderSplit b)
        {
            BorderSplit bs = b as BorderSplit;
            
            if (bs.Col > 0)
            {
                jump(bs, -1, 0);
            }
        }

        /// <summary>
        /// Moves the selection to the cell x columns and y rows away. For a cell at Row 2, Col 3,
        /// jump(bs, 1, 0) looks up getBorder1(2, 4). Both selections are cleared before the lookup,
        /// so when no cell comes back nothing stays selected. When the new cell has content, its
        /// first child becomes the sole selected fake if it is an IFakeAttrib.
        /// </summary>
        void jump(BorderSplit bs, int x, int y)
        {
            deselectBorders();
            deselectFakes();

            Border b = (bs.Grid as GridSplittered2).getBorder1(bs.Row + y, bs.Col + x);
            BorderSplit bs1 = null;

            if (b != null) bs1 = b as BorderSplit;

            if (bs1 != null)
            {
                selectOneBorder(bs1);
                if (bs1.Panel.Children.Count > 0)
                {
                    listSelectedFakes.Clear();
                    IFakeAttrib f = bs1.Panel.Children[0] as IFakeAttrib;
                    if (f != null)
                    {
                        f.light();
                        listSelectedFakes.Add(f);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the element as a click would, then shows the attribute tab.
        /// </summary>
        void selectOneFakeAndClick(IFakeAttrib f)
        {
            g2_clickHandlerWithElem(f as FrameworkElement);
            tabItemAtrib.IsSelected = true;
        }

        /// <summary>
        /// Highlights f and makes it the only entry in listSelectedFakes.
        /// </summary>
        void selectOneFake1(IFakeAttrib f)
        {
            f.light();
            listSelectedFakes.Clear();
            listSelectedFakes.Add(f);
            
        }

        /// <summary>
        /// Marks the cell in its grid and highlights it. With clear set to false, the cell is added
        /// to the cells already selected instead of replacing them.
        /// </summary>
        void selectOneBorder(BorderSplit bs, bool clear = true)
        {
            bs.GridSplittered2.selectOneBorder(bs);
            selectBorder(bs);
            if (clear) listSelectedBorders.Clear();
            listSelectedBorders.Add(bs);
        }

        /// <summary>
        /// Replaces the selected page with a table rebuilt from a clipboard block, after a
        /// confirmation.
        /// </summary>
        private void replacePageFromClipboard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!engineLib.ask("Заменить текущую страницу?")) return;

                if (tab1.SelectedItem == null)
                {
                    engineLib.tell("не выбрана вкладка");
                    return;
                }
                Panel st = getStackFromTabItem(tab1.SelectedItem as TabItem);
                string st1 = getStringBlockFromClipboard();
                // The first character of the block is dropped. If PANEL_NAME_DIV occurs,
                // everything up to and including it is removed, so only the text after it is
                // parsed.
                st1 = st1.Substring(1);
                int n1 = st1.IndexOf(PANEL_NAME_DIV);
                if (n1 >= 0)
                {
                    st1 = st1.Substring(n1 + PANEL_NAME_DIV.Length);
                }
                UIElement u1 = getElementFromClipboardBlock(st1);
                GridSplittered2 gs = u1 as GridSplittered2;
                // A block that does not yield a GridSplittered2 ends the command without any
                // change or message.
                if (gs == null) return;
                // The page is cleared only after the clipboard table has been built, so a parse
                // failure above leaves the current page untouched.
                st.Children.Clear();

                
                GridWrapper gridWrapper1 = getNewGridWrapper(gs);
                

                st.Children.Add(gridWrapper1);
                setStylesToAllElements();
                setMody(true);
            }
            catch (Exception ex)
            {
                engineLib.runEx(ex);
            }
        }

        /// <summary>
        /// Builds a GridBuhOtch with constructor arguments 1 and 2, applies setDefValuesToNewGrid
        /// and passes the factory to processInsert.
        /// </summary>
        private void btnGridBuhOtch_Click(object sender, RoutedEventArgs e)
        {
            processInsert((Func<UIElement>)delegate
            {
                GridBuhOtch g1 = new GridBuhOtch(1, 2);
                setDefValuesToNewGrid(g1);
                return g1;
            });
        }

        /// <summary>
        /// Sets the reference field to "ancestor1" and applies the grid properties.
        /// </summary>
        private void Button_Click_24(object sender, RoutedEventArgs e)
        {
            tbRef.Text = "ancestor1";
            setGridProps_Click(null, null);
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            string[] names = new string[] { "okei", "okvad", "okopf2", "okopf5", "okfs" };
        }

        /// <summary>
        /// Shows the selected table style in the table style panel when getTableStylePanel returns
        /// one.
        /// </summary>
        private void listBoxTableStyle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listBoxTableStyle.SelectedItem == null) return;
            TableStyle ts = listBoxTableStyle.SelectedItem as TableStyle;
            TableStylePanel panel1 = getTableStylePanel();
            if (panel1 != null)
            {
                panel1.setInfoToPanel(ts);
            }
        }

        /// <summary>
        /// Returns the first style in listBoxTableStyle whose Name equals s, or null. Every item
        /// must be a TableStyle, since foreach casts each one.
        /// </summary>
        TableStyle getTableStyleByName(string s)
        {
            foreach (TableStyle ts in listBoxTableStyle.Items)
            {
                if (ts.Name == s) return ts;
            }
            return null;
        }

        /// <summary>
        /// Calls check on each style in listTableStyles. It then visits every tree node's tab and
        /// applies the named style to each GridSplittered2 that has a StyleName, but only when that
        /// style is found and IsGood is true.
        /// </summary>
        void updateTablesStyles()
        {
            foreach (TableStyle ts in listTableStyles)
            {
                ts.check();
            }
            processNodes(tree1, (ho, ite) =>
            {
                processElements(ho.tabitem, (u) =>
                {
                    if (u is GridSplittered2)
                    {
                        GridSplittered2 g1 = u as GridSplittered2;
                        // This return leaves the lambda for this element only; the walk goes on
                        // with the next one.
                        if (String.IsNullOrWhiteSpace(g1.StyleName)) return;
                        TableStyle ts = getTableStyleByName(g1.StyleName);
                        if (ts != null && ts.IsGood)
                        {
                            ts.setToGrid(g1);
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Saves the table styles when needed before applying them; any error goes to runEx.
        /// </summary>
        private void updateTablesStyles_click(object sender, RoutedEventArgs e)
        {
            try
            {
                saveTableStylesIfNeeded();
                updateTablesStyles();
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }

        /// <summary>
        /// Adds line-code references to each selected element and adds up the counts returned by
        /// findOnLineCode. The document is flagged as modified only when at least one reference was
        /// added.
        /// </summary>
        private void setRefToKodStroki_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int cou = 0;
                procSelFakesExt((a, f) => {
                    cou+=findOnLineCode(f, true);
                }
               );
                if (cou > 0) setMody(true);
                engineLib.tell("добавлено ссылок: " + cou);
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }

        /// <summary>
        /// Calls findOnLineSomething, and for each element ff it reports, stores an Id from
        /// createFreeIdForLabelIfNeeded on fe. The Id goes to RefErrKod when kod is true and to
        /// RefErrTxt otherwise. If ff is reported more than once, each call overwrites the value,
        /// so the last one stays. The returned number is findOnLineSomething's result.
        /// </summary>
        int findOnLineCode(FrameworkElement fe, bool kod)
        {
            int re = findOnLineSomething(fe, (ff) => {
                string s = createFreeIdForLabelIfNeeded(ff); 
                if (kod)
                    (fe as IFakeAttrib).RefErrKod = s;
                else (fe as IFakeAttrib).RefErrTxt = s;
            });
            return re;
        }
    }
}
