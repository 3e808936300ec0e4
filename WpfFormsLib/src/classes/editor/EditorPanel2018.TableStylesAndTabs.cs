/*
 * Editor commands for one panel over tables, tabs and XSLT sources. They cover table styles
 * (create, save from the style panel, copy name), selecting and flagging tables, assigning ids
 * from text on the same row, adding tooltip helpers to cells, XSLT-driven table insertion, HTML
 * and Angular output settings, nested fake tab controls, and building slash-joined tag paths
 * through NameRef/Ref links. The handlers share panel state such as currGrid, listTableStyles,
 * listSelectedFakes, listSelectedBorders, listAng, xsltWay and extraProc. Edits usually finish
 * with setMody(true) so the document counts as modified.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommonLib;
using CommonLib.XSD.forms;
using CommonWpfLib;
using CommonWpfLib.forms;
using CommonWpfLib.utils;
using CommonWpfLib.xsl;
using MelveLin;
using Microsoft.WindowsAPICodePack.Dialogs;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.fake.boxes;
using System.Windows.Media;
using WpfFormsEditor.compo;
using System.Windows.Documents;
using System.Security.Cryptography.X509Certificates;
using CommonLib;
using WpfFormsLib.classes.editor.html;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// Interaction logic for EditorPanel2018.xaml
    /// </summary>
    public partial class EditorPanel2018 : UserControl, IEditorPanel
    {
        #region move

        /// <summary>
        /// Finds the cell (BorderSplit) and table (GridSplittered2) enclosing fe and takes that
        /// row's elements from the row map. It scans them backwards and passes the first
        /// BorderSplit whose panel holds exactly one TextBlockFake to act. Returns 1 when such a
        /// cell was found and 0 otherwise, so callers can add up results. A row missing from the
        /// map makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        int findOnLineSomething(FrameworkElement fe, Action<TextBlockFake> act)
        {
            GridSplittered2 grid1 = CommonHelper.getFirstParentByType(fe, typeof(GridSplittered2)) as GridSplittered2;
            BorderSplit bs = CommonHelper.getFirstParentByType(fe, typeof(BorderSplit)) as BorderSplit;
            Dictionary<int, List<UIElement>> dict = CommonHelper.getMapOfRowsSorted(grid1);

            List<UIElement> list = dict[bs.Row]; 
            int result = 0;
            // The scan starts at Col*3+2 and runs down to index 0. For Col 1 it checks indices 5,
            // 4, …, 0; for Col 0 it checks 2, 1, 0.
            int index1 = bs.Col * 3 + 2;
            for (int i = index1; i >= 0; i--)
            {
                BorderSplit bs2 = list[i] as BorderSplit;
                if (bs2 == null) continue;  // дурная привычка 
                if (bs2.Panel.Children.Count == 1 &&
                        bs2.Panel.Children[0] is TextBlockFake)
                {
                    TextBlockFake tbf = bs2.Panel.Children[0] as TextBlockFake;
                    act(tbf);

                    result = 1;
                    break;
                }
            }
            return result;

        }
        /// <summary>
        /// Delegates to engineEdit to get the root element of a tab's content, which the element
        /// walks here use as their scope.
        /// </summary>
        FrameworkElement getMainElementOfTab(TabItem ti)
        {
            return engineEdit.getMainElementOfTab(ti);
        }




        /// <summary>
        /// Selects one cell, the one at row 0, column 0, in every table on the current tab whose
        /// TagName equals the current grid's. The previous border selection is cleared first. With
        /// no current grid or a blank tag name, it only shows a message.
        /// </summary>
        private void btnSelectSameTagName_Click(object sender, RoutedEventArgs e)
        {
            if (currGrid == null || String.IsNullOrWhiteSpace(currGrid.TagName))
            {
                engineLib.tell("нет выбранных таблиц");
                return;
            }
            string tag1 = currGrid.TagName;
            FrameworkElement fe = getMainElementOfTab(tab1.SelectedItem as TabItem);
            int count = 0;
            deselectBorders();
            processElements(u =>
            {
                if (u is GridSplittered2)
                {
                    GridSplittered2 gs = u as GridSplittered2;
                    if (gs.TagName == tag1)
                    {
                        // select
                        BorderSplit bs = gs.getBorder1(0, 0) as BorderSplit;
                        if (bs != null)
                        {
                            selectOneBorder(bs);
                        }
                    }
                }
            }, fe);
        }

        /// <summary>
        /// For every excludable table, sets IsSelectable from where the table sits. A table whose
        /// direct parent is a StackPanel inside a ScrollViewer becomes non-selectable; any other
        /// becomes selectable. Only the selectable count marks the document modified, but both
        /// counts are reported.
        /// </summary>
        private void btnSetSelectabling_Click(object sender, RoutedEventArgs e)
        {
            int count = 0;
            int count2 = 0;
            processElements(u =>
            {
                if (u is GridSplittered2)
                {
                    GridSplittered2 gs = u as GridSplittered2;
                    if (gs.IsExcludable)
                    {
                        if (gs.Parent is StackPanel && (gs.Parent as StackPanel).Parent is ScrollViewer)
                        {
                            gs.IsSelectable = false;
                            count2++;
                        }
                        else
                        { // selectable
                            gs.IsSelectable = true;
                            count++;
                        }
                    }
                }
            });
            if (count > 0) setMody(true);
            engineLib.tell("проставлено: " + count + ", " + count2);
        }
        private TableStylePanel getTableStylePanel()
        {
            return pTabStyle1;
        }
        /// <summary>
        /// With no style chosen in the list, falls through to the save-as dialog. Otherwise it
        /// copies the style panel's values into the selected style. readDataFromPanel returns null
        /// on success or an error text to show.
        /// </summary>
        private void saveTableStyle_Click(object sender, RoutedEventArgs e)
        {
            if (listBoxTableStyle.SelectedItem == null)
            {
                saveAsTableStyle(null, null);  // нарушаем MVC
            }
            else
            {
                TableStyle ts = listBoxTableStyle.SelectedItem as TableStyle;
                string s = ts.readDataFromPanel(getTableStylePanel());
                if (s == null)
                {
                    reloadTableStyles();
                    // After the reload the same style object is selected again.
                    listBoxTableStyle.SelectedItem = ts;
                    setMody(true);
                }
                else engineLib.tell(s);
            }
        }

        private void setTS(TableStyle ts)
        {
        }
        /// <summary>
        /// Builds a new named style from the panel's current values and adds it only when the panel
        /// data is accepted; otherwise the error is shown and nothing is added. The list is
        /// refreshed by the caller.
        /// </summary>
        private void addTableStyle(string s)
        {
            TableStyle ts = new TableStyle(s);
            string err = ts.readDataFromPanel(getTableStylePanel());
            if (err == null)
            {
                listTableStyles.Add(ts);
                setMody(true);
            }
            else
                engineLib.tell(err);
        }
        /// <summary>
        /// Cancelling the name dialog leaves the style list untouched; on OK the style is added and
        /// the list reloaded.
        /// </summary>
        private void saveAsTableStyle(object sender, RoutedEventArgs e)
        {
            FormAskString win = new FormAskString();
            win.Title = "Введите имя для нового стиля таблицы";
            if (win.ShowDialog() == true)
            {
                addTableStyle(win.Text);
                reloadTableStyles();
            }
        }

        /// <summary>
        /// Gives each selected attribute element an id from createFreeIdForLabelIfNeeded, writes it
        /// back through setAtribValues and highlights it. The document is marked modified only if
        /// at least one element was processed.
        /// </summary>
        private void autoId_Click(object sender, RoutedEventArgs e)
        {
            int count = 0;
            procSelFakesExt((ifa, fe) =>
            {
                string s = createFreeIdForLabelIfNeeded(ifa);
                ifa.Id = s;
                setAtribValues(ifa);
                ifa.light(true);
                count++;
            });
            if (count > 0) setMody(true);
        }

        /// <summary>
        /// Names are compared in lower case after trimming, so "Bold " matches "bold". A blank name
        /// counts as existing, which makes the name dialog reject it.
        /// </summary>
        bool isTableStyleExist(string s)
        {
            if (String.IsNullOrWhiteSpace(s)) return true;
            var list1 = listTableStyles.Where(a => a.Name.ToLower().Trim() == s.ToLower().Trim()).ToList();
            return list1.Count > 0;
        }

        /// <summary>
        /// Shows a name dialog whose IsTextGood check rejects blank or already used style names,
        /// and pre-fills it with the current grid's style name when there is one. Returns the
        /// entered text on OK and null on cancel.
        /// </summary>
        string getStyleName()
        {
            FormAskString win = new FormAskString();
            win.IsTextGood += s =>
            {
                return (!isTableStyleExist(s));
            };
            win.runCheck();
            win.Owner = getWindowOfThisPanel();
            if (currGrid != null && !String.IsNullOrWhiteSpace(currGrid.StyleName)) win.Text = currGrid.StyleName;
            if (win.ShowDialog() == true)
            {
                return win.Text;
            }
            else return null;

        }
        /// <summary>
        /// Adds an empty style under a name that passed the uniqueness check, refreshes the list
        /// and marks the document modified.
        /// </summary>
        private void addNewTableStyle_Click(object sender, RoutedEventArgs e)
        {
            string s = getStyleName();
            if (String.IsNullOrWhiteSpace(s)) return;
            TableStyle ts = new TableStyle(s);

            listTableStyles.Add(ts);
            reloadTableStyles();
            setMody(true);
        }
        /// <summary>
        /// Across all of tab1, replaces curly braces with square brackets in every non-blank
        /// TextBoxFake formula; for example "{a}+{b}" becomes "[a]+[b]". The reported count
        /// includes every non-blank formula visited, even one that had no braces.
        /// </summary>
        private void Button_Click_27(object sender, RoutedEventArgs e)
        {
            int count = 0;
            processElements(u =>
            {
                if (u is TextBoxFake && !String.IsNullOrWhiteSpace((u as TextBoxFake).Formula))
                {
                    (u as TextBoxFake).Formula = (u as TextBoxFake).Formula.Replace("{", "[").Replace("}", "]");
                    count++;
                }
            }, tab1);
            if (count > 0) setMody(true);
            engineLib.tell("заменено: " + count);
        }

        /// <summary>
        /// Settings are persisted on every click of the run-at-start checkbox.
        /// </summary>
        private void cbRunAtStart_Click(object sender, RoutedEventArgs e)
        {
            saveSettings();
        }



        /// <summary>
        /// Paints every table marked Required on the selected tab maroon. This is a display pass
        /// only and the document is not marked modified.
        /// </summary>
        private void lightReqTables_Click(object sender, RoutedEventArgs e)
        {
            processElements(tab1.SelectedItem as TabItem, u =>
            {
                if (u is GridSplittered2 && (u as GridSplittered2).Required)
                {
                    GridSplittered2 gs = u as GridSplittered2;
                    gs.paintAll(Brushes.Maroon);
                }

            });
        }

        /// <summary>
        /// Looks back along the element's row, sets its Id to the joined inline text of the first
        /// single-TextBlockFake cell found, and highlights it. Returns 1 when a cell was found and
        /// 0 otherwise.
        /// </summary>
        int setIdFromLineCode(IFakeAttrib textBoxFake)
        {
            int count = 0;
            count += findOnLineSomething((textBoxFake as FrameworkElement), textBlockFake =>
            {
                textBoxFake.Id = CommonHelper.getInlinesTextsOneString(textBlockFake, "");
                textBoxFake.light(true);
            }
            );
            return count;
        }

        /// <summary>
        /// Applies the row-text id to every selected element. Any exception goes to runEx, and the
        /// document is marked modified only when at least one id was set.
        /// </summary>
        private void setIdFromCodeString_Click(object sender, RoutedEventArgs e)
        {
            try
            {


                int count = 0;
                procSelFakesExt((textBoxFake, fe) =>
                 {
                     count += setIdFromLineCode(textBoxFake);
                 });
                if (count > 0) setMody(true);
            }
            catch (Exception e1)
            {
                runEx(e1);
            }
        }

        /// <summary>
        /// Opens a non-modal formula editor, owned by this panel's window, for the element supplied
        /// by processOnlyOneSelectedFake1.
        /// </summary>
        private void editFormula_Click(object sender, RoutedEventArgs e)
        {
            processOnlyOneSelectedFake1((f) =>
            {
                WinEditFormula win = new WinEditFormula(f.Formula);
                CommonHelper.setOwnerAndLoadPosition(win, this);
                win.Show();
            });

        }



        /// <summary>
        /// Rebuilds the selection list from every AttribFakeGeneric on the current tab and
        /// highlights each one.
        /// </summary>
        private void MenuItem_selectAllAtribsOnPage_Click(object sender, RoutedEventArgs e)
        {
            TabItem ti = tab1.SelectedItem as TabItem;
            listSelectedFakes.Clear();
            processElements(ti, u =>
            {
                if (u is AttribFakeGeneric)
                {
                    AttribFakeGeneric a = u as AttribFakeGeneric;
                    a.light(true);
                    listSelectedFakes.Add(a);
                }
            }
            );
        }

        /// <summary>
        /// Loads an XSLT from a fixed path through openFromXslByName.
        /// </summary>
        private void Button_Click_25(object sender, RoutedEventArgs e)
        {
            openFromXslByName("d:\\doc\\ФНС\\1151099.5.01\\11.xslt");
        }

        /// <summary>
        /// Collects, in walk order, every GridWrapper whose IsSelected is true among the elements
        /// visited by processElements.
        /// </summary>
        private List<GridWrapper> getSelectedWrappers()
        {
            List<GridWrapper> list = new List<GridWrapper>();
            processElements(u =>
            {
                if (u is GridWrapper)
                {
                    GridWrapper gw1 = u as GridWrapper;
                    if (gw1.IsSelected)
                    {
                        list.Add((u as GridWrapper));
                    }
                }
            });
            return list;

        }
        /// <summary>
        /// Wraps a tab so the list dialog shows its header text through ToString.
        /// </summary>
        class TabHolderOld
        {
            public TabItem tab;
            public override string ToString()
            {
                return tab.Header.ToString();
            }
        }
        /// <summary>
        /// Lists all top-level tabs in a multi-select dialog. After the user confirms the count,
        /// the chosen tabs are removed from tab1. Errors go to engineLib.runEx.
        /// </summary>
        private void mnuTabsControl_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<TabHolderOld> list = new List<TabHolderOld>();
                foreach (TabItem ti in tab1.Items)
                {
                    list.Add(new TabHolderOld()
                    {
                        tab = ti,
                    });
                }
                WindowSelectFromList win1 = new WindowSelectFromList(list);
                win1.SetSelectionMode(SelectionMode.Multiple);
                if (win1.ShowDialog() == true)
                {
                    // удаляем выбранные
                    System.Collections.IList li = win1.getSelectedEnumerables();
                    if (engineLib.ask(String.Format("удалить вкладки ({0})?", li.Count)))
                    {
                        foreach (TabHolderOld th in li)
                        {
                            tab1.Items.Remove(th.tab);
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                engineLib.runEx(e1);
            }
        }

        /// <summary>
        /// Showing the XSLT panel widens column 0 to 1400 px and sets the panel width to 800;
        /// hiding it collapses the panel and sets the column back to 800 px.
        /// </summary>
        private void CheckBox_Click_1(object sender, RoutedEventArgs e)
        {
            if ((bool)cbPanelXslt.IsChecked)
            {
                panelXslt.Visibility = System.Windows.Visibility.Visible;
                gridMain.ColumnDefinitions[0].Width = new GridLength(1400, GridUnitType.Pixel);
                panelXslt.Width = 800;

                // On showing, the remembered XSLT file is read again, but only if it still exists
                // on disk.
                if (xsltWay != null && File.Exists(xsltWay)) loadXslt_Click(null, null);

            }
            else
            {
                panelXslt.Visibility = System.Windows.Visibility.Collapsed;
                gridMain.ColumnDefinitions[0].Width = new GridLength(800, GridUnitType.Pixel);
            }
        }

        /// <summary>
        /// Reuses the remembered path and asks for a file only when none is stored. A cancelled
        /// choice leaves xsltWay null, and nothing is read.
        /// </summary>
        private void loadXslt_Click(object sender, RoutedEventArgs e)
        {
            if (xsltWay == null) xsltWay = getXsltFileName();
            if (xsltWay != null) xslLoader1.readXslt(xsltWay);
        }

        /// <summary>
        /// Always asks for a file, replacing the remembered path; choosing one reads it and marks
        /// the document modified.
        /// </summary>
        private void loadXsltWithAsk_Click(object sender, RoutedEventArgs e)
        {
            xsltWay = getXsltFileName();
            if (xsltWay != null)
            {
                xslLoader1.readXslt(xsltWay);
                setMody(true);
            }
        }


        /// <summary>
        /// Converts the table chosen in the XSLT tree into a GridSplittered2, inserts it and
        /// scrolls it into view. The schema path is the XSLT path plus ".xsd", so "form.xslt" gives
        /// "form.xslt.xsd". setDefValuesToNewGrid is passed in as a callback and also run once more
        /// on the result.
        /// </summary>
        private void addTableFromXslt(object sender, RoutedEventArgs e)
        {
            GridXsl gx = xslLoader1.getGridXsl();
            if (gx == null)
            {
                engineLib.tell("Не выбрана таблица слева!", this);
                return;
            }
            GridSplittered2 gs = GridSplittered2.createFromXsltGrid1(gx, xsltWay + ".xsd", this.setDefValuesToNewGrid);

            setDefValuesToNewGrid(gs); // без мода - ошибка в createbST

            UIElement ui = processInsert(() =>
            {
                return gs;
            });
            (ui as FrameworkElement).BringIntoView();
        }

        /// <summary>
        /// Applies the bold style to each selected element and vertically centres the panel of the
        /// cell that contains it.
        /// </summary>
        private void Button_Click_29(object sender, RoutedEventArgs e)
        {
            if (listSelectedFakes.Count > 0)
            {
                string stylename = STYLE_BOLD1;
                foreach (IFake ifake in listSelectedFakes)
                {
                    setStyleToElementAndApply(ifake as IFakeAttrib, stylename);
                    BorderSplit b = getParentalBorderOfIFake(ifake as UIElement);
                    b.Panel.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                }
                setMody(true);
            }
        }

        private void Button_Click_30(object sender, RoutedEventArgs e)
        {
            if (listBoxRows.SelectedItem == null) return;
            RowDefinition rd = listBoxRows.SelectedItem as RowDefinition;

        }

        private void listBoxRows_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listBoxRows.SelectedItem == null) return;
            int i = listBoxRows.SelectedIndex;
            foreach (UIElement u in currGrid.Children)
            {

            }
        }

        /// <summary>
        /// Any edit in the style panel marks the document modified.
        /// </summary>
        private void pTabStyle1_OnTextChanging1(TableStylePanel p)
        {
            setMody(true);
        }
        /// <summary>
        /// Creates a style named by the user from the current table's column values, assigns it to
        /// the table and refreshes the parent wrapper's info.
        /// </summary>
        private void createStyleFromCurrTable_Click(object sender, RoutedEventArgs e)
        {
            if (currGrid != null)
            {
                string s = getStyleName();
                if (String.IsNullOrWhiteSpace(s)) return;
                string cols = getColumnsValues(currGrid);
                TableStyle ts = new TableStyle(s);
                ts.setCols(cols);


                listTableStyles.Add(ts);
                reloadTableStyles();
                currGrid.StyleName = s;
                currGrid.updateInfoInParentWrapper();

                // Selects the last list entry and calls the selection handler directly so the
                // style panel shows that entry.
                if (listBoxTableStyle.Items.Count > 0)
                {
                    listBoxTableStyle.SelectedIndex = listBoxTableStyle.Items.Count - 1;
                    listBoxTableStyle_SelectionChanged(null, null);
                }
                setMody(true);
            }
        }

        /// <summary>
        /// Enter applies the styles to the tables only when the panel reports its input as valid.
        /// </summary>
        private void pTabStyle1_OnEnterPress(TableStylePanel p)
        {
            if (p.IsGood) updateTablesStyles_click(null, null);
        }

        /// <summary>
        /// Copies the selected style's name to the clipboard, or reports that no style is selected.
        /// </summary>
        private void btnCopyStyle_Click(object sender, RoutedEventArgs e)
        {
            object o = listBoxTableStyle.SelectedItem;
            if (o == null) { engineLib.tell("не выбран стиль"); return; }
            TableStyle ts = o as TableStyle;
            Clipboard.SetText(ts.Name);
        }
        #endregion

        /// <summary>
        /// Adds a tooltip helper to every selected cell. When exactly one cell is selected and it
        /// received a helper, that helper is selected and tab2 switches to its second page. The
        /// document is marked modified even if every cell was skipped.
        /// </summary>
        void addToolTip()
        {
            // если только одна границ
            int count1 = listSelectedBorders.Count;
            HelperFake hf = null;
            for (int i = 0; i < count1; i++)
            {
                hf = addToolTipOne(listSelectedBorders[i]);
            }

            if (count1 == 1 && hf != null)
            {
                selectFake(hf);
                tab2.SelectedIndex = 1;
            }
            setMody(true);
        }

        /// <summary>
        /// Gives the cell's only element the full-width tip style, then passes a new Grid to
        /// setExchangeToBorder for this cell. A HelperFake in tip style is appended to the cell's
        /// panel and the panel is centred vertically. Returns the helper, or null for a skipped
        /// cell.
        /// </summary>
        WpfFormsLib.classes.fake.boxes.HelperFake addToolTipOne(Border b)
        {
            BorderSplit b1 = (b as BorderSplit);
            // Only cells holding a single element get a tooltip; others are skipped.
            if (b1.Panel.Children.Count != 1) return null;
            setStyleToElementAndApply(b1.Panel.Children[0] as WpfFormsLib.classes.fake.IFakeAttrib, STYLE_WIDE_FULL_TIP);
            Grid grid1 = new Grid();
            setExchangeToBorder(b, grid1);
            Panel p = b1.Panel;
            // добавим HelperFake
            HelperFake hf = new HelperFake();
            setStyleToElementAndApply(hf, STYLE_TIP);
            b1.Panel.Children.Add(hf);
            // центрим по вертикали
            b1.Panel.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            return hf;

        }

        /// <summary>
        /// Opens the all-elements window modally over tab1; its dialog result is not used.
        /// </summary>
        private void allElemsWin()
        {
            WinAllElems w = new WinAllElems(tab1);
            w.Owner = getWindowOfThisPanel();
            if (w.ShowDialog() == true)
            {

            }
        }

        /// <summary>
        /// Lets the user pick the output folder for online forms, starting in DIR_ONLINE_FORMS. On
        /// OK the path is stored in extraProc, saved, and the button colour refreshed.
        /// </summary>
        private void setTargetHtml_Click(object sender, RoutedEventArgs e)
        {
            CommonOpenFileDialog cfd = new CommonOpenFileDialog();
            cfd.IsFolderPicker = true;
            cfd.Title = "Выберите папку, куда будут сохраняться файлы для тонкого";
            cfd.InitialDirectory = DIR_ONLINE_FORMS;


            CommonFileDialogResult cfdr = cfd.ShowDialog();
            if (cfdr == CommonFileDialogResult.Ok)
            {
                extraProc.WayToOnlineUpload = cfd.FileName;
                saveExtra();
                setColorForHtmlButton();
            }
        }

        /// <summary>
        /// The button turns green with the path as tooltip when the folder exists. It turns orange
        /// with a warning when no path is set or the stored folder no longer exists.
        /// </summary>
        internal void setColorForHtmlButton()
        {
            if (extraProc.WayToOnlineUpload != null && Directory.Exists(extraProc.WayToOnlineUpload))
            {
                btnHtmlTarget.Foreground = Brushes.Green;
                btnHtmlTarget.ToolTip = extraProc.WayToOnlineUpload;
            }
            else
            {
                btnHtmlTarget.Foreground = Brushes.Orange;
                btnHtmlTarget.ToolTip = "Не задан путь к проекту онлайн. Выгрузка будет в папку программы";
            }
        }

        private void createHtml_Click(object sender, RoutedEventArgs e)
        {
            createHtml();

        }

        /// <summary>
        /// Shows on the button how many tables are queued for Angular generation.
        /// </summary>
        private void updateAngularCountInfo()
        {
            anguPlus.Content = "Angu+(" + listAng.Count + ")";
        }
        /// <summary>
        /// Queues the first GridWrapper of the first tab (ScrollViewer → StackPanel → first child)
        /// for Angular generation. The entry is keyed with the guid of the current items control's
        /// TabHolder.
        /// </summary>
        private void anguPlus_Click(object sender, RoutedEventArgs e)
        {
            StackPanel grid1 = ((tab1.Items[0] as TabItem).Content as ScrollViewer).Content as StackPanel;
            GridWrapper onlyGrid = grid1.Children[0] as GridWrapper; // все что можем
            GridSplittered2 g = onlyGrid.getTable();

            TabHolder th = currentItemsControl.Tag as TabHolder;
            // Template holders are never queued, and a table whose TagName is already queued is
            // not added twice.
            if (th.isTemplate) return;
            AnguTableInfo anguTableInfo = new AnguTableInfo()
            {
                grid = g,
                id = th.guid
            };

            if (isTagAngularExists(anguTableInfo)) return;
            listAng.Add(anguTableInfo);
            updateAngularCountInfo();
        }

        /// <summary>
        /// Returns true when any queued entry has the same TagName; the whole list is always
        /// scanned.
        /// </summary>
        bool isTagAngularExists(AnguTableInfo g)
        {
            bool has = false;
            listAng.ForEach(g2 =>
            {
                if (g2.grid.TagName == g.grid.TagName)
                {
                    has = true;
                }
            });
            return has;
        }

        /// <summary>
        /// Starts TabsPasser with the period typed in the box. Unparsable text such as "abc" falls
        /// back to 1000; "0" or a negative number parses and is passed on unchanged.
        /// </summary>
        private void timer_Click(object sender, RoutedEventArgs e)
        {
            int interval = 0;
            if (!Int32.TryParse(tbTimerPeriod.Text, out interval)) { interval = 1000; }

            TabsPasser.run(this, interval, (bool)cbUploadAllHtml.IsChecked);

        }

        /// <summary>
        /// With an empty queue, the default table is queued first. The Angular output is then
        /// generated into a fixed folder, and the returned file path, when there is one, is opened
        /// in Notepad.
        /// </summary>
        private void angular_Click(object sender, RoutedEventArgs e)
        {
            if (listAng.Count == 0)
            {
                anguPlus_Click(null, null);

            }

            string s = OnlineGenerator.createAngular(this, listAng, @"d:\1", false);
            if (s != null) CommonHelper.openInNotepad(s);
        }

        /// <summary>
        /// Inserts, at the insertion point, a new TabControlFake holding one empty tab.
        /// </summary>
        private void insertTab_Click(object sender, RoutedEventArgs e)
        {
            processInsert(() =>
            {
                TabControlFake tcf = new TabControlFake();
                TabItem ti = createTab(tab => { });

                tcf.Items.Add(ti);
                return tcf;
            });
        }
        /// <summary>
        /// Builds a top-level tab headed "11" whose content is a nested TabControlFake with one
        /// empty page. The nested control's selection and modification events are wired to this
        /// panel.
        /// </summary>
        TabItem getTabItemWithSubTab()
        {
            TabItem ti = new TabItem();
            ti.Header = createTabHeader("11");
            TabControlFake tcf = new TabControlFake();
            tcf.SelectionChanged += tabFake_SelectionChanged;
            tcf.setMody1 += setMody;
            TabItem ti1 = createTab(tab => { });

            tcf.Items.Add(ti1);
            ti.Content = tcf;
            return ti;
        }
        /// <summary>
        /// Inserts the new tab just before the selected one and selects it.
        /// </summary>
        private void addNewPageWithFakeTab_Click1(object sender, RoutedEventArgs e)
        {
            TabItem ti = getTabItemWithSubTab();
            int selectedIndex = tab1.Items.IndexOf(tab1.SelectedItem as TabItem);
            tab1.Items.Insert(selectedIndex, ti);
            tab1.SelectedItem = ti;
        }

        /// <summary>
        /// Appends the new tab at the end without selecting it.
        /// </summary>
        private void addNewPageWithFakeTab_Click(object sender, RoutedEventArgs e)
        {
            TabItem ti = getTabItemWithSubTab();
            tab1.Items.Add(ti);

        }

        /// <summary>
        /// Builds a wrapped table from clipboard data, with styles and handlers attached. Only
        /// after the user confirms does it replace the root of the nested tab control on the
        /// current tab. Clipboard parsing happens before the question, so a parse failure surfaces
        /// before any prompt.
        /// </summary>
        private void replaceInTabFake_Click(object sender, RoutedEventArgs e)
        {
            bool is2;
            string[] args = getDataToPaste(out is2);


            UIElement grid1 = getElementFromClipboardBlock(args[0]);
            setStylesAndClickHandlers(grid1);

            GridSplittered2 uiel = grid1 as GridSplittered2;
            GridWrapper wr = getNewGridWrapper(uiel);
            setHandlerToWrapper(wr);



            if (!engineLib.ask("заменить?")) return;
            TabItem ti = tab1.SelectedItem as TabItem;
            TabControlFake tcf = ti.Content as TabControlFake;
            if (tcf == null)
            {
                engineLib.tell("на текущей вкладке нет вложенного табконтрола!");
                return;
            }
            tcf.ReplaceRootFromClipboard(wr);

            setMody(true);
        }
        /// <summary>
        /// Resets the pages of the nested tab control on the current tab and marks the document
        /// modified, or reports that there is none.
        /// </summary>
        private void Button_Click_34(object sender, RoutedEventArgs e)
        {
            TabControlFake tc = getCurrentTabFake();
            if (tc != null)
            {
                tc.resetPages();
                setMody(true);
                engineLib.tell("Зависимости на вложенном табконтроле обновлены");
            }
            else
            {
                engineLib.tell("на текущей вкладке нет вложенного табконтрола!");
            }
        }

        private void Button_Click_35(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Hides every top-level tab before the selected one; the selected tab and the ones after
        /// it keep their visibility. With no selection the break is never reached, so all tabs are
        /// hidden.
        /// </summary>
        private void MenuItem_Click_7(object sender, RoutedEventArgs e)
        {
            TabItem tiSelected = tab1.SelectedItem as TabItem;

            foreach (TabItem ti in tab1.Items)
            {
                if (ti == tiSelected) break;
                ti.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Maps NameRef to table for every table that has both a tag name and a NameRef. A repeated
        /// NameRef throws, except for the one NameRef value and the two file names tested below. In
        /// those cases the first table is kept and the later one ignored. The file name is compared
        /// without directory and extension.
        /// </summary>
        Dictionary<string, GridSplittered2> getNameRefsMap()
        {
            Dictionary<string, GridSplittered2> map = new Dictionary<string, GridSplittered2>();
            string pure = null;
            if (currFilename != null)
            {
                pure = Path.GetFileNameWithoutExtension(currFilename);
            }
            string dd = currFilename;
            processTables(g =>
            {
                if (g.IsHasTagName && g.IsHasNameRef)
                {
                    if (map.ContainsKey(g.NameRef))
                    {
                        if (g.NameRef == "nrNpUl")
                        {
                            
                        }
                        else
                        if (pure != null && (pure == "NoBuhotch506" || pure == "NoBoUpr501"))
                        {

                        }
                        else
                            throw new Exception("NameRef встретился второй раз: " + g.NameRef);
                    }
                    else
                    {
                        map.Add(g.NameRef, g);
                    }
                }
            });

            return map;
        }

        /// <summary>
        /// Walks up from grid1 through parents, collecting tagged tables that are not flagged
        /// PassHalf.
        /// </summary>
        List<GridSplittered2> getParentsOfGrid(Dictionary<string, GridSplittered2> map, GridSplittered2 grid1)
        {
            List<GridSplittered2> list = new List<GridSplittered2>();
            DependencyObject dob = grid1;
            while (dob != null)
            {
                if (dob is GridSplittered2 && (dob as GridSplittered2).IsHasTagName && !(dob as GridSplittered2).PassHalf)
                    list.Add(dob as GridSplittered2);

                // A table whose Ref is in the map jumps to the referenced table instead of its
                // visual parent. Example: C sits in B and B refers to A; the walk adds C, then B,
                // then A and continues from A.
                if (dob is GridSplittered2 && (dob as GridSplittered2).IsHasRef && map.ContainsKey((dob as GridSplittered2).Ref))
                {
                    dob = map[(dob as GridSplittered2).Ref];
                }
                else
                    dob = CommonHelper.GetParent(dob);
            }

            // Reversed so the outermost table comes first, giving [A, B, C] in that example.
            list.Reverse();

            return list;
        }

        /// <summary>
        /// Joins the chain's tag names with "/", so the example gives "A/B/C", and an empty chain
        /// gives "".
        /// </summary>
        string getParentsOfGridAsString(GridSplittered2 gs, Dictionary<string, GridSplittered2> map)
        {
            List<GridSplittered2> list = getParentsOfGrid(map, gs);
            List<string> temp = list.Select(z=>z.TagName).ToList();
            if (list.Count > 0)
            {
                // проверяем - если первая вложенная - добавляем ее уникальный
                object tabControlFake = CommonHelper.getAncestor(typeof(TabControlFake), list[0]);
                // When the outermost table sits inside a TabControlFake with non-blank tbUnion
                // text, that text is put in front, giving "U/A/B/C".
                if (tabControlFake != null && !String.IsNullOrWhiteSpace((tabControlFake as TabControlFake).tbUnion.Text))
                {
                    temp.Insert(0, (tabControlFake as TabControlFake).tbUnion.Text);
                }
            }



            string str1 = String.Join("/", temp);            
            return str1;
        }

    }

}
