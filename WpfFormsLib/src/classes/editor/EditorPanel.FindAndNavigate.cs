/*
 * Carries out editor-panel commands for finding form elements, selecting table cells and text
 * blocks, moving between cells with the keyboard, and a few insert, style and reference actions.
 * Most handlers share two selection lists: listSelectedBorders for table cells and
 * listSelectedFakes for form elements. They clear, fill or read these lists around shared helpers
 * such as processElements, processCurrTable and processSelectedFakes. Search results from
 * findByCondition go into listBoxDifId, and selecting one calls goAndLight to switch to the
 * element's tab and act as if it were clicked. Most handlers that alter the form mark it modified
 * with setMody(true).
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using CommonLib;
using CommonWpfLib.forms;
using CommonWpfLib.utils;
using System.Windows.Threading;
using System.Windows.Markup;
using WpfFormsLib.classes.fake;
using WpfFormsEditor.classes;
using WpfFormsLib.forms;
using WpfFormsEditor.form;
using System.IO;
using CommonLib.XSD;
using CommonLib.XSD.nodes;
using CommonLib.XSD.forms;
using WpfFormsLib.classes.fake.boxes;
using Microsoft.Win32;
namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// Логика взаимодействия для EditorPanel.xaml
    /// </summary>
    public partial class EditorPanel : UserControl,IEditorPanel
    {
        /// <summary>
        /// Selects every border of the current table. The list is cleared first; inside the table
        /// callback, highlights are removed and then each element reported by processBordersElems
        /// is added and highlighted.
        /// </summary>
        private void MenuItem_Click_6(object sender, RoutedEventArgs e)
        {
            listSelectedBorders.Clear();
            processCurrTable((t) =>{
                deselectBorders();
                t.processBordersElems((u,r,c) =>{
                    listSelectedBorders.Add(u as Border);
                    selectBorder(u as Border, true);
                });
                });
        }

        /// <summary>
        /// Applies the width typed in tbOneColumn to one column of the current table. The column
        /// index comes from tbOneColumn.Tag, which must hold a boxed int or the cast throws. Blank
        /// input stops with a message before getOneColWidth is reached, and setColumnsWides then
        /// refreshes the current grid after the change.
        /// </summary>
        private void oneColumnWidth_Click(object sender, RoutedEventArgs e)
        {
            if(tbOneColumn.Text.Trim().Length==0)
            {
                engineLib.tell("Не введено значение");
                return;
            }
            var ww=getOneColWidth(tbOneColumn.Text);
            var col=(int)tbOneColumn.Tag;
            processCurrTable((t) =>
            {
                t.ColumnDefinitions[col].Width=ww;
            }
                );
            setColumnsWides(currGrid);
            setMody(true);
        }

        /// <summary>
        /// Enter in the width box runs the apply handler; passing nulls works because that handler
        /// never reads its sender or arguments.
        /// </summary>
        private void tbOneColumn_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key==Key.Return)
            {
                oneColumnWidth_Click(null, null);
            }
        }

        /// <summary>
        /// Puts the text "Auto" in the box and applies it, so getOneColWidth decides what width
        /// "Auto" turns into.
        /// </summary>
        private void Button_Click_18(object sender, RoutedEventArgs e)
        {
            tbOneColumn.Text="Auto";
            oneColumnWidth_Click(null, null);
        }

        private void sinchronizeId_TagName(object sender, RoutedEventArgs e)
        {
            // Copies TagName into Id for each selected element; the cast is not checked for null,
            // so every selected element is expected to implement IFakeAttrib.
            processSelectedFakes((f) =>
            {
                IFakeAttrib a=f as IFakeAttrib;
                a.Id=a.TagName;
            });
            setMody(true);
            engineLib.tell("готово");
        }

        private void setRestrictsToAllTAbleChilds_Click(object sender, RoutedEventArgs e)
        {
            // The selection is copied first because the loop below replaces listSelectedFakes with
            // a single element on each qualifying pass.
            List<IFake> fakes=new List<IFake>();
            processSelectedFakes((f1) =>
            {
                fakes.Add(f1);
            });

            List<string> good=new List<string>();
            foreach(IFake f2 in fakes)
            {
                AttribFakeGeneric a=f2 as AttribFakeGeneric;
                // Only AttribFakeGeneric elements with a blank restr and a non-blank TagName other
                // than "attr1" qualify; after the loop the selection holds only the last one
                // processed, and the reported count includes repeated tag names.
                if(a!=null&&string.IsNullOrWhiteSpace(a.restr)&&!string.IsNullOrWhiteSpace(a.TagName)&&a.TagName!="attr1")
                {
                    listSelectedFakes.Clear();
                    listSelectedFakes.Add(a);
                    setRestrictByTagName(a.TagName);
                    good.Add(a.TagName);
                }
            }
            engineLib.tell("обработано: "+good.Count.ToString());
        }

        /// <summary>
        /// Asks for an Id and scans all elements for an exact, case-sensitive match; if several
        /// match, the last one visited wins because fe is overwritten, and cancelling the dialog
        /// does nothing.
        /// </summary>
        private void btnFindElemById_Click(object sender, RoutedEventArgs e)
        {
            FormAskString winAskId=new FormAskString();
            string id="";
            if(winAskId.ShowDialog()==true)
            {
                id=winAskId.Text;
                FrameworkElement fe=null;
                processElements((u) =>
                {
                    if(u is IFakeAttrib&&(u as IFakeAttrib).Id==id)
                    {
                        fe=u as FrameworkElement;
                    }
                });
                if(fe==null)
                {
                    engineLib.tell("Не найден элемент с Id="+id);
                    return;
                }
                goAndLight(fe);
            }
        }

        /// <summary>
        /// Switches PanelNabivalka to the element's tab and then runs the same handler as a click
        /// on that element; callers may pass an IFakeAttrib, which is cast to FrameworkElement
        /// here.
        /// </summary>
        private void goAndLight(object o)
        {
            FrameworkElement fe=o as FrameworkElement;
            forms.PanelNabivalka.goToTabAndElement1(fe);
            g2_clickHandlerWithElem(fe);
        }

        private void tbIdSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            currSearchIndex=0;
        }

        /// <summary>
        /// Opens WinFakesManager on the children of the first selected cell's panel, given as one
        /// group with index 0. The first selected border must be a BorderSplit, and the finally
        /// block closes the window even if showing it throws.
        /// </summary>
        private void cellShowFakes_Click(object sender, RoutedEventArgs e)
        {
            if(listSelectedBorders.Count==0) return;
            WinFakesManager win=null;
            try
            {
                List<List<UIElement>> fs=new List<List<UIElement>>();
                List<UIElement> ul=new List<UIElement>();
                BorderSplit bs=listSelectedBorders[0] as BorderSplit;
                // The children are copied into a new list so the manager receives its own list
                // rather than the live Children collection.
                foreach(UIElement u in bs.Panel.Children)
                {
                    ul.Add(u);
                }
                fs.Add(ul);
                win=new WinFakesManager(fs, 0);
                win.ShowDialog();
            }
            finally
            {
                if(win!=null) win.Close();
            }

        }

        private void findNonEqual_Click(object sender, RoutedEventArgs e)
        {
            // Lists generic attribute elements whose Id differs from their TagName, skipping those
            // marked Pass.
            findByCondition((a) =>
            {
                return a is AttribFakeGeneric&&a.Id!=a.TagName&&!a.Pass;
            });
        }

        /// <summary>
        /// Rebuilds listBoxDifId from scratch: each IFakeAttrib element that passes the predicate
        /// becomes an item showing its Id and TagName, with the element kept in Tag for navigation.
        /// The match count goes to tbFoundedByCond, so no matches gives an empty list and "Найдено:
        /// 0".
        /// </summary>
        private void findByCondition(Func<IFakeAttrib, bool> checkAtr)
        {
            listBoxDifId.Items.Clear();
            processElements((u) =>
            {
                if(u is IFakeAttrib)
                {
                    IFakeAttrib a=u as IFakeAttrib;
                    if(checkAtr(a))
                    {
                        ListBoxItem lbi=new ListBoxItem();
                        lbi.Content=string.Format("elem Id={0}, TagName={1}", a.Id, a.TagName);
                        lbi.Tag=a;
                        listBoxDifId.Items.Add(lbi);
                    }
                }
            });
            tbFoundedByCond.Text="Найдено: "+listBoxDifId.Items.Count.ToString();
        }
        private void listBoxDifId_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox lb=sender as ListBox;
            // Clearing the list raises this event with nothing selected, hence the early return;
            // otherwise only the first selected item is used.
            if(lb.SelectedItems.Count==0)
            {
                return;
            }
            ListBoxItem lbi=lb.SelectedItems[0] as ListBoxItem;
            var a=lbi.Tag as IFakeAttrib;
            goAndLight( a);
        }

        private void Button_Click_19(object sender, RoutedEventArgs e)
        {
            // Takes the search text from the clipboard and runs the Id search on it.
            tbIdSearch.Text=Clipboard.GetText();
            searchById_Click(null, null);
        }

        private void Button_Click_20(object sender, RoutedEventArgs e)
        {
            // Lists every element that is not a TextBlockFake and has a blank restr.
            findByCondition(f => !(f is TextBlockFake)&&string.IsNullOrWhiteSpace(f.restr));
        }

        private void deleteStyle_Click(object sender, RoutedEventArgs e)
        {
            // Clears the style name of each selected element and resets its applied style through
            // StyleInfo.reset.
            procSelFakesExt((a, fe) =>
            {
                a.StyleName="";
                WpfFormsEditor.classes.StyleInfo.reset(fe);
            });
            setMody(true);
        }
        /// <summary>
        /// Hands each selected element to act twice, as IFakeAttrib and as FrameworkElement; either
        /// argument is null when the element lacks that type, and an empty selection runs nothing.
        /// </summary>
        private void procSelFakesExt(Action<IFakeAttrib, FrameworkElement> act)
        {
            if(listSelectedFakes.Count>0)
            {
                processSelectedFakes((f) =>
                    {
                        act(f as IFakeAttrib, f as FrameworkElement);
                    });
            }
        }
        private void Button_Click_14(object sender, RoutedEventArgs e)
        {
            procSelFakesExt((a,f)=>
                {
                    // Shows the XAML of each selected element.
                    CommonHelper.showXaml(f);
                });
        }

        private void searchById_Click(object sender, RoutedEventArgs e)
        {

            // Blank search text is ignored; elements with a null Id are skipped.
            if (string.IsNullOrWhiteSpace(tbIdSearch.Text)) return;
            // The comparison is case-insensitive and trims only the search text, so " Field1"
            // finds Id "field1" but not Id "field1 ".
            findByCondition((f) => f.Id!=null&&f.Id.ToLower()==tbIdSearch.Text.Trim().ToLower());
        }

        private void Button_Click_21(object sender, RoutedEventArgs e)
        {
            // Same search as by Id, matched against TagName instead.
            if(string.IsNullOrWhiteSpace(tbIdSearch.Text)) return;
            findByCondition((f) => f.TagName!=null&&f.TagName.ToLower()==tbIdSearch.Text.Trim().ToLower());
        }

        private void btnGridPfr_Click(object sender, RoutedEventArgs e)
        {
            // Builds a GridPfr, fills in the new-grid defaults, and hands it to processInsert for
            // placement.
            processInsert(() =>
                {
                    GridPfr g=new GridPfr(1, 2);
                    setDefValuesToNewGrid(g);
                    return g;
                });
        }

        private void btnShowRefPlugins_Click(object sender, RoutedEventArgs e)
        {
            WinShowRefPlugins w=new WinShowRefPlugins();
            w.ShowDialog();
        }

        private void btnSelectNameRefs_Click(object sender, RoutedEventArgs e)
        {
            // Shows the click-info panel and stores the current grid in its Tag; Button_Click_5
            // hides the panel again.
            panelClickInfo.Tag=currGrid;
            panelClickInfo.Visibility=System.Windows.Visibility.Visible;
        }

        private void Button_Click_5(object sender, RoutedEventArgs e)
        {
            panelClickInfo.Visibility=System.Windows.Visibility.Collapsed;
        }

        private void btnImportTitul_Click(object sender, RoutedEventArgs e)
        {
            // After the import dialog and a confirmation, replaces the contents of the first tab
            // with the node chosen in WinImportTitul, then reapplies styles to all elements.
            string path2=getNativeEditorDir();
            WinImportTitul w=new WinImportTitul(path2);
            if(w.ShowDialog()==true)
            {
                if(engineLib.ask("Заменить титульный?"))
                {
                    Panel sp=getStackFromTabItem(tab1.Items[0] as TabItem);
                    sp.Children.Clear();
                    FormProcDefault fk=new FormProcDefault();
                    engineEdit.loadTabToStack(w.CurrNode, sp);
                    setStylesToAllElements();
                    setMody(true);
                }
            }
        }
        private void selectFake(FrameworkElement fe)
        {
            // Builds the element's chain of parents and passes it, along with the element, to the
            // click handler, as if the element had been clicked.
            List<Object> chain=CommonHelper.getParentalsChain(fe, true);
            g2_clickHandler1(fe, chain);
        }
        private void selectTextBlocksInTable_Click(object sender, RoutedEventArgs e)
        {
            // Selects every TextBlockFake in the current table: the selection is cleared, then
            // each text block is highlighted and added, and the count is shown afterwards.
            processCurrTable((t) =>
            {
                listSelectedFakes.Clear();
                processElements((u) =>
                    {
                        if(u is TextBlockFake)
                        {
                            IFakeAttrib f=u as TextBlockFake;
                            f.light(true);
                            listSelectedFakes.Add(f);
                        }
                    }, t);
            });
            showSelectedFakesCount();
        }

        private void tab1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click on an empty cell inserts a text block. On a text block, or on an
            // Inline whose Parent is one, it opens the text editor instead; an Inline with another
            // kind of parent passes null to runEditFake.
            if(e.OriginalSource is BorderSplit)
            {
                var p=(e.OriginalSource as BorderSplit).Panel;
                if(p.Children.Count==0)
                {
                    btnInsertTextBlock_Click(null, null);
                }
            }
            else
                if(e.OriginalSource is TextBlockFake||e.OriginalSource is Inline)
            {
                TextBlockFake f;
                if(e.OriginalSource is Inline)
                {
                    f=(e.OriginalSource as Inline).Parent as TextBlockFake;
                }
                else f=e.OriginalSource as TextBlockFake;
                runEditFake(f);
            }
        }
        /// <summary>
        /// Restores the editor window's position from edit.txt in the application folder. Only when
        /// the dialog is confirmed is the form marked modified and the new position saved as
        /// "Left;Top", for example "120;80".
        /// </summary>
        private void runEditFake(TextBlockFake tbf)
        {
            WinEditTextBlock win=new WinEditTextBlock(tbf);
            string path=Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "edit.txt");
            win.restorePos(path);
            if(win.ShowDialog()==true)
            {
                setMody(true);
                string s=win.Left.ToString()+";"+win.Top.ToString();
                File.WriteAllText(path, s);
            }
        }
        private void insertBarcode()
        {
            // Asks for the barcode text, prefilled with the previous value; the value is
            // remembered only when the dialog is confirmed.
            FormAskString wa=new FormAskString(8);
            wa.Text=lastBarkode;
            wa.Owner=getWindowOfThisPanel();
            if(wa.ShowDialog()==true)
            {
                insertBarcode(wa.Text);
                lastBarkode=wa.Text;
            }
        }
        /// <summary>
        /// Builds a 1x1 GridSplittered2 holding a 200-wide BarcodeFake whose TagName is s, wraps
        /// it, and inserts it at the top of the first cell of the first table on the selected tab.
        /// If that tab holds a TabControlFake, its selected inner tab is used instead. The main
        /// element must be a StackPanel whose first child is a GridWrapper, or the casts fail.
        /// </summary>
        private void insertBarcode(string s)
        {
            var gs=new GridSplittered2(1, 1);
            var bsr=gs.findBorderSplit(0, 0);
            bsr.SetAnotherPanel(new StackPanel());
            BarcodeFake tbf=new BarcodeFake();
            tbf.Width=200;
            tbf.TagName=s;
            bsr.Panel.Children.Add(tbf);
            gs.resetRowHeight(0);
            GridWrapper gw=new GridWrapper(gs);
            FrameworkElement fe=getMainElementOfTab(tab1.SelectedItem as TabItem);
            if(fe is TabControlFake)
            {
                fe=getMainElementOfTab((fe as TabControlFake).SelectedItem as TabItem);
            }
            var stack=(StackPanel)fe;
            var wrap=stack.Children[0] as GridWrapper;
            GridSplittered2 g2=wrap.getTable();
            var bs2=g2.findBorderSplit(0, 0);
            bs2.Panel.Children.Insert(0, gw);
            setMody(true);
        }
        private void Button_Click_22(object sender, RoutedEventArgs e)
        {
            insertBarcode();
        }

        private void selectTextBlocksInColumn_Click(object sender, RoutedEventArgs e)
        {
            // Works only when exactly one cell is selected; the text blocks whose cell shares that
            // cell's Grid column become the new selection.
            if(listSelectedBorders.Count==1)
            {
                int col=Grid.GetColumn(listSelectedBorders[0]);
                listSelectedFakes.Clear();
                processCurrTable((t) =>
                {
                    processElements((u) =>
                        {
                            if(u is TextBlockFake)
                            {
                                TextBlockFake tbf=u as TextBlockFake;
                                // The Parent casts assume each text block sits in a Panel inside a
                                // Border inside a BorderSplit.
                                Panel p1=tbf.Parent as Panel;
                                Border b1=p1.Parent as Border;
                                BorderSplit bs=b1.Parent as BorderSplit;
                                if(Grid.GetColumn(bs)==col)
                                {
                                    tbf.light(true);
                                    listSelectedFakes.Add(tbf);
                                }
                            }
                        }, t);
                });
                showSelectedFakesCount();
            }
        }

        private void Button_Click_23(object sender, RoutedEventArgs e)
        {
            if(listBoxStyles.SelectedItem==null) return;
            WpfFormsEditor.classes.StyleInfo si=listBoxStyles.SelectedItem as WpfFormsEditor.classes.StyleInfo;
            // Serializes the selected style through its writeStyles call and shows the text with
            // double quotes turned into single ones, so name="x" is shown as name='x'.
            string st=XmlUtils.procXml(null, false, (w) =>
            {
                si.writeStyles(w, true);
            });
            st=st.Replace("\"", "'");
            engineLib.tell(st);
        }

        private void pasteToTagname_Click(object sender, RoutedEventArgs e)
        {
            // Puts the clipboard text into the tag-name box and applies the grid properties.
            tbNodeName.Text=System.Windows.Clipboard.GetText();
            setGridProps_Click(null, null);
        }
        private void showTableTab()
        {
        }
        private void showAtrTab()
        {
        }


        private void tab1_KeyDown(object sender, KeyEventArgs e)
        {
        }
        /// <summary>
        /// Keys are handled only when there is a current grid and exactly one selected cell; keys
        /// sent from a TextBox are ignored. Enter inserts a text block into an empty cell, or edits
        /// the single selected text block. Delete removes the table when no element is selected,
        /// and the selected elements otherwise.
        /// </summary>
        private void tab1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if(currGrid==null) return;
            if(sender is TextBox) return;
            if(listSelectedBorders.Count==1)
            {
                if(e.Key==Key.Return)
                {
                    if((listSelectedBorders[0] as BorderSplit).Panel.Children.Count==0)
                    {
                        btnInsertTextBlock_Click(null, null);
                    }
                    else
                    {
                        if(listSelectedFakes.Count==1&&listSelectedFakes[0] is TextBlockFake)
                        {
                            runEditFake(listSelectedFakes[0] as TextBlockFake);
                        }
                    }
                }
                else if(e.Key==Key.Delete)
                {
                    if(listSelectedFakes.Count==0)
                    {
                        btnDelTable_Click(null, null);
                    }
                    else
                    {
                        delFake_Click(null, null);
                    }
                }
                else
                {
                    BorderSplit b1;
                    // The starting cell is the cell of the single selected element, or the
                    // selected cell itself when no element is selected; with several elements
                    // selected the key is left unhandled.
                    if(listSelectedFakes.Count==1)
                    {
                        b1=getBorderSplitFromFake(listSelectedFakes[0]);
                    }
                    else
                    {
                        if(listSelectedFakes.Count==0)
                        {
                            b1=listSelectedBorders[0] as BorderSplit;
                        }
                        else return;
                    }
                    if(e.Key==Key.Right)
                    {
                        jumpRight(b1);
                    }
                    else
                        if(e.Key==Key.Left)
                    {
                        jumpLeft(b1);
                    }
                    else
                        if(e.Key==Key.Up)
                    {
                        jumpUp(b1);
                    }
                    else
                        if(e.Key==Key.Down)
                    {
                        jumpDown(b1);
                    }
                    // Once a starting cell is found, the key is marked handled even when it is not
                    // an arrow key.
                    e.Handled=true;
                }
            }
        }

        /// <summary>
        /// Each direction helper checks one edge before calling jump with an offset: left and up
        /// stop at column or row 0, while right and down use the cell's own IsLastInColumn and
        /// IsLastInRow flags.
        /// </summary>
        private void jumpDown(BorderSplit bs)
        {
            if(!bs.IsLastInRow)
            {
                jump(bs, 0, 1);
            }
        }
        private void jumpUp(BorderSplit bs)
        {
            if(bs.Row>0)
            {
                jump(bs, 0, -1);
            }
        }
        private void jumpRight(BorderSplit bs)
        {
            if(!bs.IsLastInColumn)
            {
                jump(bs, 1, 0);
            }
        }
        private void jumpLeft(BorderSplit bs)
        {
            if(bs.Col>0)
            {
                jump(bs, -1, 0);
            }
        }
        /// <summary>
        /// Clears both selections, then looks up the cell at (Row + y, Col + x); for example,
        /// moving right from row 2, column 3 targets (2, 4). If that spot holds no BorderSplit,
        /// nothing stays selected. Otherwise the cell is selected, and its first child, if any, is
        /// highlighted and becomes the only selected element; that child must implement
        /// IFakeAttrib.
        /// </summary>
        private void jump(BorderSplit bs, int x, int y)
        {
            deselectBorders();
            deselectFakes();
            Border b0=(bs.Grid as GridSplittered2).getBorder1(bs.Row + y, bs.Col + x);
            BorderSplit b1=null;
            if(b0!=null)b1=b0 as BorderSplit;
            if(b1!=null)
            {
                selectOneBorder(b1);
                if(b1.Panel.Children.Count>0)
                {
                    IFakeAttrib f=b1.Panel.Children[0] as IFakeAttrib;
                    f.light(true);
                    listSelectedFakes.Clear();
                    listSelectedFakes.Add(f);
                }
            }

        }

        /// <summary>
        /// Highlights the element and makes it the only selected element.
        /// </summary>
        private void selectOneFake1(IFakeAttrib f)
        {
            f.light(true);
            listSelectedFakes.Clear();
            listSelectedFakes.Add(f);
        }
        /// <summary>
        /// Lets the owning grid select the cell, then highlights it. With clear set to false the
        /// cell is appended, so cells from several tables can stay selected together, as the
        /// same-tag-name selection relies on.
        /// </summary>
        private void selectOneBorder(BorderSplit bs, bool clear=true)
        {
            bs.GridSplittered2.selectOneBorder(bs);
            selectBorder(bs, true);
            if(clear) listSelectedBorders.Clear();
            listSelectedBorders.Add(bs);
        }

        private void replacePageFromClipboard_Click(object sender, RoutedEventArgs e)
        {
            // The confirmation comes before the tab check. The first character of the clipboard
            // block is dropped before parsing, and a result that is not a GridSplittered2 leaves
            // the page untouched; any exception goes to engineLib.runEx.
            try
            {
                if(!engineLib.ask("Заменить текущую страницу?")) return;
                if(tab1.SelectedItem==null)
                {
                    engineLib.tell("не выбрана вкладка");
                    return;
                }
                Panel st1=getStackFromTabItem(tab1.SelectedItem as TabItem);
                string cb=getStringBlockFromClipboard();
                cb=cb.Substring(1);
                UIElement u1=getElementFromClipboardBlock(cb);
                GridSplittered2 g=u1 as GridSplittered2;
                if(g==null) return;
                st1.Children.Clear();
                GridWrapper gw=new GridWrapper(g);
                st1.Children.Add(gw);
                setStylesToAllElements();
                setMody(true);
            }
            catch(Exception ex)
            {
                engineLib.runEx(ex);
            }
        }

        private void btnGridBuhOtch_Click(object sender, RoutedEventArgs e)
        {
            // Builds a GridBuhOtch, fills in the new-grid defaults, and hands it to processInsert
            // for placement.
            processInsert(() =>
                {
                    GridBuhOtch bo=new GridBuhOtch(1, 2);
                    setDefValuesToNewGrid(bo);
                    return bo;
                });
        }

        private void Button_Click_24(object sender, RoutedEventArgs e)
        {
            // Sets the reference box to "ancestor1" and applies the grid properties.
            tbRef.Text="ancestor1";
            setGridProps_Click(null, null);
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
        }

        private void listBoxTableStyle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Loads the selected table style into the style panel, if the panel exists.
            if(listBoxTableStyle.SelectedItem==null) return;
            TableStyle ts=listBoxTableStyle.SelectedItem as TableStyle;
            TableStylePanel tsp=getTableStylePanel();
            if(tsp!=null)
            {
                tsp.setInfoToPanel(ts);
            }
        }
        /// <summary>
        /// Searches listBoxTableStyle's items by exact name; the first match wins when names
        /// repeat, and null means not found.
        /// </summary>
        private TableStyle getTableStyleByName(string s)
        {
            foreach(TableStyle tableStyle in listBoxTableStyle.Items)
            {
                if(tableStyle.Name==s) return tableStyle;
            }
            return null;
        }

        /// <summary>
        /// Revalidates each style in listTableStyles, then reapplies a style to each
        /// GridSplittered2 whose StyleName resolves to a style whose IsGood is true. Grids with a
        /// blank style name, or a name that is not found, keep their current look.
        /// </summary>
        private void updateTablesStyles()
        {
            foreach(TableStyle ts in listTableStyles)
            {
                ts.check();
            }
            processElements((u) =>
                {
                    if(u is GridSplittered2)
                    {
                        GridSplittered2 gs=u as GridSplittered2;
                        if(string.IsNullOrWhiteSpace(gs.StyleName)) return;
                        TableStyle ts=getTableStyleByName(gs.StyleName);
                        if(ts!=null&&ts.IsGood)
                        {
                            ts.setToGrid(gs);
                        }
                    }
                });
        }
        private void updateTablesStyles_click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Saves the table styles if needed before reapplying them; any error goes to
                // runEx.
                saveTableStylesIfNeeded();
                updateTablesStyles();
            }
            catch(Exception ee)
            {
                runEx(ee);
            }
        }

        private void setRefToKodStroki_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int x=0;
                // Sums the per-element results, each 1 or 0, so x counts the selected elements
                // that received a reference; the form is marked modified only when x is positive.
                procSelFakesExt((a, fe) =>
                    {
                        x+=findOnLineCode(fe, true);
                    });
                if(x>0) setMody(true);
                engineLib.tell("добавлено ссылок: "+x.ToString());
            }
            catch(Exception ee)
            {
                runEx(ee);
            }
        }

        /// <summary>
        /// Sets RefErrKod when kod is true and RefErrTxt otherwise, using the id from
        /// createFreeIdForLabelIfNeeded for the text block found on the same row; returns 1 if one
        /// was found and 0 if not.
        /// </summary>
        private int findOnLineCode(FrameworkElement fe, bool kod)
        {
            int x2=findOnLineSomething(fe, (ff) =>
                {
                    var r=createFreeIdForLabelIfNeeded(ff);
                    if(kod) (fe as IFakeAttrib).RefErrKod=r;
                    else (fe as IFakeAttrib).RefErrTxt=r;
                });
            return x2;
        }

        /// <summary>
        /// Finds the enclosing table and cell, takes that cell's row from the row map, and walks
        /// the row list from index Col * 3 + 2 down to 0. It stops at the first BorderSplit whose
        /// panel holds exactly one TextBlockFake; for Col = 2 it checks indexes 8, 7, and so on
        /// down to 0. Items that are not BorderSplit are skipped, and the method returns 1 only if
        /// act ran.
        /// </summary>
        private int findOnLineSomething(FrameworkElement fe, Action<TextBlockFake> act)
        {
            GridSplittered2 gs=(CommonHelper.getFirstParentByType(fe, typeof(GridSplittered2))) as GridSplittered2;
            BorderSplit bs=(CommonHelper.getFirstParentByType(fe, typeof(BorderSplit))) as BorderSplit;
            Dictionary<int, List<UIElement>> map=CommonHelper.getMapOfRowsSorted(gs as Grid);
            List<UIElement> row=map[bs.Row];
            int x1=0;
            int index1=bs.Col * 3 + 2;
            int i=index1;
            while(!(i<0))
            {
                BorderSplit bs1=row[i] as BorderSplit;
                if(bs1==null) { }
                else if(bs1.Panel.Children.Count==1&&bs1.Panel.Children[0] is TextBlockFake)
                    {
                        var f=bs1.Panel.Children[0] as TextBlockFake;
                        act(f);
                        x1=1;
                        break;
                    }
                i--;
            }
            return x1;
        }

        private FrameworkElement getMainElementOfTab(TabItem ti)
        {
            return engineEdit.getMainElementOfTab(ti);
        }

        /// <summary>
        /// Needs a current table with a non-blank TagName. Within the selected tab, the top-left
        /// cell of every table with that TagName is added to the cell selection without clearing
        /// what is already there.
        /// </summary>
        private void btnSelectSameTagName_Click(object sender, RoutedEventArgs e)
        {
            if(currGrid==null||string.IsNullOrWhiteSpace(currGrid.TagName))
            {
                engineLib.tell("нет выбранных таблиц");
                return;
            }
            var tag1=currGrid.TagName;
            FrameworkElement fe=getMainElementOfTab(tab1.SelectedItem as TabItem);
            deselectBorders();
            processElements((u) =>
                {
                    if(u is GridSplittered2)
                    {
                        GridSplittered2 gg=u as GridSplittered2;
                        if(gg.TagName==tag1)
                        {
                            BorderSplit bs=gg.getBorder1(0, 0) as BorderSplit;
                            if(bs!=null)
                            {
                                selectOneBorder(bs, false);
                            }
                        }
                    }
                }, fe);
        }
    }
}
