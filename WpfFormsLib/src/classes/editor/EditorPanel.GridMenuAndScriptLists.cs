/*
 * Implements the editor panel's table, context-menu and list tools. It applies XSD-derived flags
 * to a grid and splits a table at the current row into a new wrapper placed right after it. It
 * turns divider-separated clipboard lines into reference XML and builds the grid context menu of
 * edit, tag, restriction and reference actions. It also runs the formula/check editing window,
 * zoom, style copy and paste, and the add, edit and delete handlers shared by the java and
 * restriction lists. The handlers share currGrid, listSelectedFakes, winFormula, listJava and
 * listRestricts, and successful edits end with setMody(true).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Documents;
using WpfFormsEditor.classes;
using System.Xml;
using WpfFormsLib.forms;
using WpfFormsLib.classes.fake.boxes;
using WpfFormsLib.classes.fake;
using WpfFormsEditor.compo;
using WpfFormsLib.classes.editor;
using CommonLib.XSD.forms;
using CommonLib.XSD;
using CommonWpfLib.utils;
using CommonWpfLib.forms;
using CommonLib.models;
using System.Windows.Data;
using CommonLib.XSD.calc_check;
using CommonWpfLib.compo;

namespace WpfFormsLib.classes.editor {
    public partial class EditorPanel : UserControl, IEditorPanel {


        /// <summary>
        /// Looks up the table's XSD node with getPropsOfOneTableFromXsd; when none is found nothing
        /// is changed and null is returned. Otherwise the flags are rebuilt from the node's Require
        /// and Mul and from where the grid sits. For example, a required inner grid gets
        /// DependParent "a", while an optional top-level grid that is not on the first page of an
        /// inner tab becomes Excluded and IsExcludable.
        /// </summary>
        private PairXpath setPropsToOneTableFromXsd(GridSplittered2 gs,
                                               Dictionary<string, GridSplittered2> mapNamesRef,
                                               bool singleTable) {
            PairXpath node = getPropsOfOneTableFromXsd(gs, mapNamesRef);
            if (node != null) {
                // Clearing runs before any flag is set, so the flags set below are not overwritten
                // by it.
                clearTableProps(gs);
                bool isTop = engineLib.IsTopLevelGrid(gs);
                bool isFirstPageOfInnerTab = isFirstPageOfInnerTabFunc(gs);
                NodeInfo node1 = node.NodeInfo1;
                // A required node affects only non-top grids; an optional node affects only
                // top-level grids outside the first page of an inner tab, so other combinations
                // leave these flags as cleared.
                if (node1.Require) {
                    if (isTop == false) {
                        gs.DependParent = "a";
                    }
                } else {
                    if (isTop && isFirstPageOfInnerTab == false) {
                        gs.Excluded = true;
                        gs.IsExcludable = true;
                    }
                }
                // For a repeatable node the grid becomes clonable unless it is the first page of
                // an inner tab, and selectable only when it is not top-level; e.g. a top-level
                // grid on the second tab page gets IsClonable true and IsSelectable false.
                if (node1.Mul) {
                    if (isFirstPageOfInnerTab) {
                    } else
                        gs.IsClonable = true;
                    if (isTop == false) {
                        gs.IsSelectable = true;
                    }
                }
                // Called after every flag is settled; the property textboxes are filled only for
                // the single-table call made from the button handler.
                gs.updateInfoInParentWrapper();
                if (singleTable)
                    setGridPropsToTextboxes(gs);
            }
            return node;
        }

        /// <summary>
        /// Returns true only when the grid has a TabControlFake ancestor and its nearest TabItem
        /// ancestor is at index 0 of that control's Items; with no TabControlFake it returns false,
        /// and an item not found gives IndexOf -1 and therefore false.
        /// </summary>
        private bool isFirstPageOfInnerTabFunc(GridSplittered2 gs1) {
            DependencyObject owner = CommonHelper.getAncestor(typeof(TabControlFake),
                              gs1) as DependencyObject;
            if (owner == null) return false;
            TabControlFake tcf1 = owner as TabControlFake;
            TabItem ti1 = CommonHelper.getAncestor(typeof(TabItem), gs1) as TabItem;
            bool result1 = tcf1.Items.IndexOf(ti1) == 0;
            return result1;
        }

        /// <summary>
        /// Works on currGrid only and builds a fresh name-reference map per click; a null result
        /// means no XSD node matched, so the user is told the properties were not set and the panel
        /// is not marked modified.
        /// </summary>
        private void setPanelPropsFromXsd_Click(object sender, RoutedEventArgs e) {
            if (currGrid == null) return;
            Dictionary<string, GridSplittered2> map1 = getNameRefsMap();
            PairXpath res1 = setPropsToOneTableFromXsd(currGrid, map1, true);
            if (res1 == null) {
                engineLib.tell("Свойства таблицы не были проставлены из схемы. Возможно, для таблицы задан неверный TagName!");
            } else
                setMody(true);
        }

        /// <summary>
        /// Splits the current table at its current row: rows from rpos to the end move into a new
        /// grid with the same column count, wrapped and inserted right after the old wrapper. For
        /// example, with 10 rows and rpos 4 the new grid gets 6 rows, old row 4 becomes row 0, and
        /// the old grid keeps rows 0 to 3.
        /// </summary>
        private void Button_Click_37(object sender, RoutedEventArgs e) {

            try {
                if (engineLib.ask("Создать новую таблицу отрезанием от текущего ряда?") == false) {
                    return;
                }
                GridSplittered2 gs1 = currGrid;
                int rpos = gs1.getCurrRow1();
                // The map is keyed by row index, so map1[i1] yields the elements of row i1.
                Dictionary<int, List<UIElement>> map1 = CommonHelper.getMapOfRowsSorted(gs1);

                GridSplittered2 gs2 = new GridSplittered2();
                gs2.createColumns(gs1.ColumnDefinitions.Count);
                gs2.createRows(gs1.RowDefinitions.Count - rpos);

                for (int i1 = rpos; i1 < map1.Count; i1++) {
                    List<UIElement> list1 = map1[i1];
                    for (int k = 0; k < list1.Count; k++) {
                        // The row is renumbered relative to rpos, and each element is removed from
                        // gs1 before being added to gs2 because a WPF element can belong to only
                        // one panel at a time.
                        Grid.SetRow(list1[k], i1 - rpos);
                        gs1.Children.Remove(list1[k]);
                        gs2.Children.Add(list1[k]);
                    }
                }

                GridWrapper gw1 = gs1.getParentalWrapper();
                Panel p1 = gw1.Parent as Panel;
                // The new wrapper is inserted at the old wrapper's index plus one in the same
                // parent panel, so the split-off part appears directly below the original.
                int i2 = p1.Children.IndexOf(gw1);
                GridWrapper newGw1 = new GridWrapper(gs2);
                p1.Children.Insert(i2 + 1, newGw1);

                // Row definitions are trimmed only after their elements have been moved out.
                gs1.RowDefinitions.RemoveRange(rpos, gs1.RowDefinitions.Count - rpos);

                // The style is carried over only when the original grid has a non-blank style
                // name; styles are then reapplied and the new wrapper refreshed.
                if (string.IsNullOrWhiteSpace(gs1.StyleName) == false) {
                    gs2.StyleName = gs1.StyleName;
                    updateTablesStyles();
                    gs2.updateInfoInParentWrapper();
                }

                setMody(true);
            } catch (Exception ex) {
                runEx(ex);
            }
        }

        private void copyResRefToBuffer_Click(object sender, RoutedEventArgs e) {
            Clipboard.SetText(tbTargetRef.Text);
        }

        /// <summary>
        /// Pastes the clipboard into the source box and converts it with '-' as divider,
        /// left-padding each key to three digits with zeros and adding no attributes; e.g. "7-Foo"
        /// becomes element a with b="007" and text "Foo".
        /// </summary>
        private void Button_Click_32(object sender, RoutedEventArgs e) {
            tbSourceRef.Text = Clipboard.GetText();
            createRefFromTextRef(tbSourceRef.Text, '-', s => s.PadLeft(3, '0'),
                                 w => { });
        }

        /// <summary>
        /// Splits the text into non-empty lines on CR or LF, splits each line on div, and writes
        /// one element a per line inside ROOT as UTF-8: the first part, mapped by getString1, goes
        /// to attribute b, act1 may add attributes, and the second part becomes the element text.
        /// Text after a second divider is dropped ("1-a-b" writes "a"); a line without the divider
        /// throws on sarr2[1], the exception goes to runEx, and tbTargetRef keeps its old text.
        /// </summary>
        void createRefFromTextRef(string txt, char div, Func<string, string> getString1,
                                  Action<XmlTextWriter> act1) {
            try {
                string[] sarr = txt.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                string res = CommonLib.XmlUtils.procXml(ROOT, true, System.Text.Encoding.UTF8, w => {
                    foreach (string s1 in sarr) {
                        string[] sarr2 = s1.Split(div);
                        w.WriteStartElement("a");
                        w.WriteAttributeString("b", getString1.Invoke(sarr2[0]));
                        // act1 runs after b and before WriteString because an XmlTextWriter
                        // accepts attributes only before element content.
                        act1.Invoke(w);
                        w.WriteString(sarr2[1]);
                        w.WriteEndElement();
                    }
                });
                tbTargetRef.Text = res;
            } catch (Exception ex) {
                runEx(ex);
            }
        }

        /// <summary>
        /// Builds a new menu for the given grid each time it is called; enabled states are
        /// recalculated on every opening through the Tag markers on the items.
        /// </summary>
        ContextMenu getContextMenuForGrid(GridSplittered2 gs) {
            ContextMenu menu1 = new ContextMenu();
            // On opening, items tagged "TagName" are enabled only when exactly one fake is
            // selected and it is a TextBoxFake, and the "TextBoxFromBuffer" item only when the
            // clipboard holds non-blank text; other items keep their state.
            menu1.Opened += (s, e) => {
                bool good = listSelectedFakes.Count == 1 && ((listSelectedFakes[0]) is WpfFormsEditor.classes.TextBoxFake);
                string textFromClip = Clipboard.GetText();

                processMenuItems(menu1, mi1 => {
                    if (mi1.Tag != null && ((string)mi1.Tag == "TagName")) {
                        mi1.IsEnabled = good;
                    }
                    if (mi1.Tag != null && ((string)mi1.Tag == "TextBoxFromBuffer")) {
                        mi1.IsEnabled = (string.IsNullOrWhiteSpace(textFromClip) == false);
                    }
                });
            };
            MenuItem item1 = new MenuItem();

            item1 = new MenuItem();
            item1.Icon = getImageFromRes("cut10");
            item1.Header = "Вырезать";
            // The cut, copy and paste items reuse the toolbar click handlers with null sender and
            // arguments.
            item1.Click += (s, ev2) => {
                cutFake_Click(null, null);
            };
            menu1.Items.Add(item1);
            item1 = new MenuItem();
            item1.Header = "Копировать";
            item1.Icon = getImageFromRes("copy10");
            item1.Click += (s, ev2) => {
                сopyFakes_Click(null, null);
            };
            menu1.Items.Add(item1);
            item1 = new MenuItem();
            item1.Header = "Вставить";
            item1.Icon = getImageFromRes("pst");
            item1.Click += (s, ev2) => {
                paste_Click(null, null);
            };
            menu1.Items.Add(item1);
            menu1.Items.Add(new Separator());

            item1 = new MenuItem();
            item1.Header = "Выделить столбец";
            // For each selected border, takes its column, clears the current border selection and
            // selects every border of currGrid in that column; any exception is ignored.
            item1.Click += (s, ev2) => {
                try {
                    processSelectedBorders(b => {
                        int jCol = Grid.GetColumn(b);
                        deselectBorders();
                        listSelectedBorders.Clear();
                        currGrid.processBordersElems((u, ii, j) => {
                            if (j == jCol) {
                                listSelectedBorders.Add(u as Border);
                                selectBorder(u as Border, true);
                            }
                        });
                    });
                } catch (Exception) {
                }

            };
            menu1.Items.Add(item1);
            menu1.Items.Add(new Separator());

            item1 = new MenuItem();
            item1.Header = "Добавить TextBlock из буфера";
            item1.Click += (s, ev2) => {
                addFromClipboard(gs);
            };
            menu1.Items.Add(item1);

            item1 = new MenuItem();
            item1.Header = "Добавить TextBox";
            item1.Click += (s, ev2) => {
                var v1 = addTextBoxToCurrentTable();
            };
            menu1.Items.Add(item1);


            item1 = new MenuItem();
            item1.Tag = "TextBoxFromBuffer";
            item1.Header = getPaneledHeader(getIconTextBox(), "Добавить TextBox с тегом из буфера");
            // Adds a TextBox, selects it through the click handler, sets its TagName from the
            // clipboard, then tries applyTagNameFromBufferToSelectedFake with errors ignored, and
            // finally widens it; other errors go to engineLib.runEx.
            item1.Click += (s, ev2) => {
                try {
                    WpfFormsEditor.classes.TextBoxFake tb1 = addTextBoxToCurrentTable();
                    g2_clickHandlerWithElem(tb1);
                    tb1.TagName = Clipboard.GetText();
                    try {
                        applyTagNameFromBufferToSelectedFake();
                    } catch (Exception) {
                    }
                    setWideFullByIFake(tb1);
                } catch (Exception ex) {
                    engineLib.runEx(ex);
                }
            };
            menu1.Items.Add(item1);

            item1 = new MenuItem();
            item1.Tag = "TagName";
            item1.Header = "Вставить TagName";
            item1.Click += (s, ev2) => {
                applyTagNameFromBufferToSelectedFake();
            };
            menu1.Items.Add(item1);

            item1 = new MenuItem();
            // Shares the "TagName" tag, so it is enabled under the same single-TextBoxFake rule;
            // only the first selected fake's TagName is converted.
            item1.Tag = "TagName";
            item1.Header = "Преобразовать TagName в рестрикт";
            item1.Click += (s, ev2) => {
                if (listSelectedFakes.Count > 0) {
                    setRestrictByTagName(listSelectedFakes[0].TagName);
                }
            };
            menu1.Items.Add(item1);

            item1 = new MenuItem();
            item1.Header = "Править...";
            item1.Click += (s, ev2) => {
                pravit(gs);
            };
            menu1.Items.Add(item1);

            item1 = new MenuItem();
            item1.Header = "(Wide)";
            item1.Click += (s, ev2) => {
                setWide_Click(null, null);
            };
            menu1.Items.Add(item1);

            item1 = new MenuItem();
            item1.Header = "Вставить Id в нижний лог";
            item1.Click += (s, ev2) => {
                // Appends the first selected fake's Id plus a space to the bottom log.
                if (listSelectedFakes.Count > 0) {
                    string id = listSelectedFakes[0].Id;
                    tbLog.Text += id + " ";
                }
            };
            menu1.Items.Add(item1);

            item1 = new MenuItem();
            item1.Header = "Поставить Pass и AC для TextBox";
            item1.Click += (s, ev2) => {
                // For each selected fake that implements ICheckAttrib and is not a TextBlockFake,
                // sets Pass and AC, clears TagName and Id, and re-clicks it to refresh its
                // display; the panel is marked modified whenever anything is selected, even if no
                // fake matched.
                if (listSelectedFakes.Count > 0) {
                    for (int i1 = 0; i1 < listSelectedFakes.Count; i1++) {
                        if (listSelectedFakes[i1] is ICheckAttrib && !(listSelectedFakes[i1] is WpfFormsEditor.classes.TextBlockFake)) {
                            var item = listSelectedFakes[i1] as IFakeAttrib;
                            item.Pass = true;
                            item.AC = true;
                            item.TagName = "";
                            item.Id = "";
                            g2_clickHandlerWithElem(item as FrameworkElement);
                        }
                    }
                    setMody(true);
                }
            };
            menu1.Items.Add(item1);

            item1 = new MenuItem();
            item1.Header = "Подключить справочник из формы...";
            item1.Click += (s, ev2) => {
                // For each fake passed by procSelFakesExt, picks a reference name; if none exists
                // the user is told so, and an existing RefText is replaced only after
                // confirmation, declining returns before setMody for that fake.
                procSelFakesExt((f, fe) => {
                    string ss1 = selectRefName();
                    if (ss1 == null) {
                        engineLib.tell("Не найдено справочников");
                    } else {
                        if (string.IsNullOrWhiteSpace(f.RefText) == false) {
                            if (CommonHelper.ask("Заменить имеющийся справочник?") == false) return;
                        }
                        f.RefText = ss1;
                        setAtribValues(f);
                    }
                    setMody(true);

                });
            };
            menu1.Items.Add(item1);
            // The OKTMO and KBK items differ only in the reference name and header passed to
            // createReferFromCurrSelectedFake.
            menu1.Items.Add(makeOktmo());
            menu1.Items.Add(makeKbk());

            menu1.Items.Add(makeMenuItem("Создать restr из фрагмента XSD из буфера",
                                         makeRestrFrimXsd1,
                                         "Скопируйте из схемы в буфер узел xs:restriction и вызовите этот пункт. Рестрикты будут преобразованы для атрибута"));
            menu1.Items.Add(makeMenuItem("Проверить рестр",
                                         xsd_check_from_editor));

            return menu1;
        }
        /// <summary>
        /// Opens a modal test window for the first selected fake's restriction: the raw restriction
        /// text, a TextBox1 decoded from it, and a status line. Each key release reruns check; null
        /// shows a green success message, otherwise the returned text is shown in red. Escape
        /// closes the window, and focus goes to the box once it is loaded.
        /// </summary>
        void xsd_check_from_editor(object sender, RoutedEventArgs e) {
            if (listSelectedFakes != null && listSelectedFakes.Count > 0) {
                var fk1 = listSelectedFakes[0] as IFakeAttrib;
                Window w1 = new Window();
                w1.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                w1.Width = 640;
                w1.Height = 200;
                StackPanel panel1 = new StackPanel();
                panel1.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                TextBlock tbErr = new TextBlock();
                TextBox1 tb1 = new TextBox1();
                tb1.restr = fk1.restr;
                tb1.decodeRestrictions();
                tb1.KeyUp += (sender1, e1) => {
                    if (e1.Key == Key.Escape) {
                        w1.Close();
                    }
                    string result1 = tb1.check();
                    if (result1 == null) {
                        tbErr.Text = "все нормально";
                        tbErr.Foreground = Brushes.Green;
                    } else {
                        tbErr.Text = result1;
                        tbErr.Foreground = Brushes.Red;
                    }
                };
                panel1.Children.Add(new TextBlock { Text = tb1.restr });
                panel1.Children.Add(tb1);
                panel1.Children.Add(tbErr);
                w1.Content = panel1;
                w1.Owner = getWindowOfThisPanel();
                w1.Loaded += (ss, ee) => {
                    tb1.Focus();
                };
                w1.ShowDialog();
            } else {
                engineLib.tell("не выбран атрибут");
            }
        }
        /// <summary>
        /// Routes the fake through the same handler a click on it would use.
        /// </summary>
        void emulateClick(IFake a) {
            g2_clickHandlerWithElem(a as FrameworkElement);
        }
        /// <summary>
        /// Expects an xs:restriction fragment in the clipboard; WinCreateFromXsd1.run converts it
        /// and the result becomes the first selected fake's restr. The fake is then re-clicked to
        /// show the new value and the panel is marked modified. With nothing selected nothing
        /// happens; conversion errors are shown together with the fragment.
        /// </summary>
        void makeRestrFrimXsd1(object sender, RoutedEventArgs e) {
            string s1 = Clipboard.GetText();
            if (string.IsNullOrWhiteSpace(s1)) {
                engineLib.tell("В буфере ничего нет");
                return;
            }
            if (listSelectedFakes != null && listSelectedFakes.Count > 0) {
                try {
                    CommonWpfLib.XSD.WinCreateFromXsd1.run(s1, out var res, out var resType);
                    (listSelectedFakes[0] as IFakeAttrib).restr = res;
                    emulateClick(listSelectedFakes[0]);
                    setMody(true);
                } catch (Exception ex1) {
                    engineLib.tell($"Ошибка при преобразовании узла {s1}" + "\r\n" + ex1);
                }
            }
        }
        /// <summary>
        /// Same as the three-argument overload with no tooltip.
        /// </summary>
        MenuItem makeMenuItem(string h, RoutedEventHandler act1) {
            return makeMenuItem(h, act1, null);
        }
        MenuItem makeMenuItem(string h, RoutedEventHandler act1, string tooltipText) {
            MenuItem item1 = new MenuItem();
            if (tooltipText != null)
                item1.ToolTip = tooltipText;
            item1.Header = h;
            item1.Click += act1;
            return item1;
        }

        /// <summary>
        /// Acts only when exactly one fake is selected: changeIfake replaces it with a RefBoxFake,
        /// the selection list is reset to the new fake, and the reference name, AC and CanAC are
        /// set on it.
        /// </summary>
        MenuItem createReferFromCurrSelectedFake(string rName, string h) {
            MenuItem item = new MenuItem();
            item.Header = h;
            item.Click += (s, ev2) => {
                if (listSelectedFakes.Count == 1) {
                    var refFake1 = changeIfake(typeof(RefBoxFake), listSelectedFakes[0]);
                    listSelectedFakes.Clear();
                    listSelectedFakes.Add(refFake1);
                    refFake1.RefText = rName;
                    refFake1.AC = true;
                    refFake1.CanAC = true;
                }
            };
            return item;
        }
        MenuItem makeKbk() {
            return createReferFromCurrSelectedFake("kbkrefauto", "Превратить в КБК...");

        }
        MenuItem makeOktmo() {
            return createReferFromCurrSelectedFake("oktmorefauto", "Превратить в ОКТМО...");
        }

        /// <summary>
        /// Copies "[TableTag\Id]" for the single selected fake, e.g. table tag T1 and Id x5 give
        /// "[T1\x5]". The table is the first GridWrapper in the main StackPanel of the fake's tab,
        /// not necessarily the table holding the fake. Nothing is copied when that table has no
        /// TagName.
        /// </summary>
        private void btnCopyAsFormula_Click(object sender, RoutedEventArgs e) {
            try {
                if (listSelectedFakes.Count == 1) {
                    var parent1 = CommonHelper.getAncestor(typeof(TabItem),
                        (listSelectedFakes[0] as FrameworkElement));
                    TabItem ti1 = parent1 as TabItem;
                    StackPanel sp1 = getMainElementOfTab(ti1) as StackPanel;
                    GridWrapper gw1 = sp1.Children[0] as GridWrapper;
                    GridSplittered2 table1 = gw1.getTable();
                    if (table1.IsHasTagName) {
                        string s1 = $"[{table1.TagName}\\{listSelectedFakes[0].Id}]";
                        Clipboard.SetText(s1);
                    }
                }
            } catch (Exception ex1) {
                runEx(ex1);
            }
        }

        /// <summary>
        /// Updates the count and, while a formula window is open and something is selected, feeds
        /// it the first selected fake; in line-code mode before the window is confirmed, that
        /// fake's Id is set from the line code first.
        /// </summary>
        void showSelectedFakesCount() {
            tbStatusFakes.Text = "IFakes: " + listSelectedFakes.Count;
            // если вдруг формула уже нужна
            if (winFormula != null && listSelectedFakes.Count > 0) {
                if (winFormula.IsIdFromLineCode && winFormula.OkResult == false) {
                    // мы в режиме простана
                    setIdFromLineCode(listSelectedFakes[0] as IFakeAttrib);
                }
                winFormula.setFake(listSelectedFakes[0]);
            }
        }
        /// <summary>
        /// Formula edits also switch on AC and CanAC; check edits below do not.
        /// </summary>
        private void editFormulaExt_Click(object sender, RoutedEventArgs e) {
            editFormulaOrCheck(sender,
            (listSelectedFakes[0] as IFakeAttrib).Formula,
            "Formula",
            true);
        }
        private void editCheck_Click(object sender, RoutedEventArgs e) {
            editFormulaOrCheck(sender,
            (listSelectedFakes[0] as IFakeAttrib).Check,
            "Check",
            false);
        }
        /// <summary>
        /// Only one editing window may exist: while winFormula is set, further calls return. The
        /// window is modeless, so atr is captured at opening and the result goes to that fake even
        /// if the selection changes meanwhile. On OK the text is written through reflection, the
        /// fake is selected, its tab is brought forward and the fake scrolled into view. Every
        /// close saves the position and clears winFormula, which allows the next window.
        /// </summary>
        void editFormulaOrCheck(object sender, string val,
                                string PropNameToRes, bool isSetAc
            ) {
            if (listSelectedFakes.Count == 1) {
                Button btn1 = sender as Button;
                PanelOneProp comp1 = btn1.Tag as PanelOneProp;
                if (winFormula != null) return;
                IFakeAttrib atr = listSelectedFakes[0] as IFakeAttrib;
                winFormula = new WinEditFormula(listSelectedFakes[0], val);
                winFormula.setJavaList(listJava);
                winFormula.Owner = getWindowOfThisPanel();
                CommonHelper.setLoadPosition(winFormula);
                winFormula.onClose += (ww) => {
                    if (ww.OkResult) {
                        string s1 = winFormula.getText();
                        if (isSetAc) {
                            atr.AC = true;
                            atr.CanAC = true;
                        }
                        // PropNameToRes must name a writable string property on the fake's runtime
                        // type, here "Formula" or "Check".
                        var p1 = atr.GetType().GetProperty(PropNameToRes);
                        p1.SetValue(atr, s1, null);

                        selectFake(atr as FrameworkElement);
                        var ti1 = FormProcGeneric.getTabItemByElement(atr as FrameworkElement);
                        (ti1.Parent as TabControl).SelectedItem = ti1;
                        var fk1 = atr as FrameworkElement;
                        fk1.BringIntoView();

                        setMody(true);
                    }
                    CommonHelper.saveWinPosition(ww);
                    winFormula = null;

                };
                winFormula.Show();
            }
        }

        private void zoomNormal_Click(object sender, RoutedEventArgs e) {
            tab1Scale.ScaleX = tab1Scale.ScaleY = 1.0;
        }

        /// <summary>
        /// Each click multiplies both scales by 1.2, e.g. 1.0 to 1.2 to 1.44; zoomNormal_Click
        /// resets them to 1.0.
        /// </summary>
        private void zoomIn_Click(object sender, RoutedEventArgs e) {
            double v1 = tab1Scale.ScaleX;
            v1 = tab1Scale.ScaleX = tab1Scale.ScaleY = v1 * 1.2;
        }

        private void copyStyle_Click(object sender, RoutedEventArgs e) {
            try {
                if (listBoxStyles.SelectedItem == null) return;
                StyleInfo style1 = listBoxStyles.SelectedItem as StyleInfo;
                // The serialized style is stored under the custom clipboard format "style", which
                // pasteStyle_Click reads back.
                Clipboard.SetData("style", style1.serialize());
            } catch (Exception ex1) {
                runEx(ex1);
            }
        }

        private void pasteStyle_Click(object sender, RoutedEventArgs e) {
            try {
                // Returns quietly when the clipboard has no "style" data; otherwise the XML is
                // parsed into a StyleInfo, applied to the selected fakes and shown in the list.
                object v1 = Clipboard.GetData("style");
                if (v1 == null) return;
                string s1 = (string)v1;
                XmlDocument xd1 = new XmlDocument();
                xd1.LoadXml(s1);
                StyleInfo st1 = new StyleInfo(xd1.DocumentElement);
                setStyleToSelectedFakes(st1);
                showStyleInList(st1.getName());
            } catch (Exception ex1) {
                runEx(ex1);
            }
        }

        /// <summary>
        /// Adds the address-button style (width 20, left margin 10) only if no style of that name
        /// is in the list yet, so repeated calls leave a single entry.
        /// </summary>
        private void addStyleToAddrButton_Click(object sender, RoutedEventArgs e) {
            List<string> l1 = StyleInfo.getListExistNames(listBoxStyles);
            if (l1.Contains(STYLE_BTN_ADDR)) return;
            StyleInfo si1 = new StyleInfo(STYLE_BTN_ADDR);
            si1.Width = 20.0;
            si1.Margin = new Thickness(10, 0, 0, 0);
            addStyleToList(si1);

        }

        private void restrictFromXsdNode_Click(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Ensures the address-button style exists, then inserts a RefButtonFake pointing at the
        /// address plugin reference with that style applied.
        /// </summary>
        private void Button_Click_26(object sender, RoutedEventArgs e) {
            processInsert(() => {
                addStyleToAddrButton_Click(null, null);
                RefButtonFake fake = new RefButtonFake();
                fake.RefText = "custom:RefPluginAddress";
                setStyleToElementAndApply(fake, STYLE_BTN_ADDR);
                return fake;
            });

        }

        /// <summary>
        /// Asks for a hash and stops on blank input; the clipboard lines are converted without
        /// padding and every element gets attribute h, e.g. "12-Name" gives b="12", h set to the
        /// hash and text "Name".
        /// </summary>
        private void Button_Click_28(object sender, RoutedEventArgs e) {
            try {
                string s1 = FormAskString.askString("задайте хеш");
                if (string.IsNullOrWhiteSpace(s1)) return;
                string txt = Clipboard.GetText();
                createRefFromTextRef(txt, '-', ss => ss, w => w.WriteAttributeString("h", s1));
            } catch (Exception ex1) {
                runEx(ex1);
            }
        }

        private void javaDelete_Click(object sender, RoutedEventArgs e) {
            javaDelete(listBoxJava, listJava);
        }

        private void restrDelete_Click(object sender, RoutedEventArgs e) {
            javaDelete(listBoxRestricts, listRestricts);
        }

        /// <summary>
        /// Shared by both lists: the parameters shadow the java fields, and the restriction
        /// handlers pass listRestricts instead. Items are removed one at a time from index 0
        /// because removing an item from the bound collection also drops it from SelectedItems, so
        /// the loop ends once nothing is selected.
        /// </summary>
        void javaDelete(ListBox listBoxJava, ObservableCollection<JavaItem> listJava) {
            if (listBoxJava.SelectedItems.Count == 0) return;
            if (engineLib.ask("Удалить?") == false) return;
            while (listBoxJava.SelectedItems.Count > 0) {
                listJava.Remove(listBoxJava.SelectedItems[0] as JavaItem);
            }
            setMody(true);
        }

        private void javaEdit_Click(object sender, RoutedEventArgs e) {
            javaEdit(listBoxJava, listJava, tbJava);
        }

        private void restrEdit_Click(object sender, RoutedEventArgs e) {
            javaEdit(listBoxRestricts, listRestricts, tbRestricts);
        }

        /// <summary>
        /// Edits the selected item in a modal WinJava; only on OK is the item updated, the default
        /// view refreshed so the list re-reads the item changed in place, the text box updated and
        /// the panel marked modified.
        /// </summary>
        void javaEdit(ListBox listBoxJava, ObservableCollection<JavaItem> listJava,
                      TextBox tbJava) {
            if (listBoxJava.SelectedItem == null) return;
            JavaItem ji1 = listBoxJava.SelectedItem as JavaItem;
            WinJava w1 = new WinJava(ji1, listJava);
            w1.Owner = getWindowOfThisPanel();
            if (w1.ShowDialog() == true) {
                w1.updateJava();
                ListCollectionView g1 = (ListCollectionView)CollectionViewSource.GetDefaultView(listBoxJava.ItemsSource);
                g1.Refresh();
                tbJava.Text = ji1.Text;
                setMody(true);
            }
        }

        private void javaAdd_Click(object sender, RoutedEventArgs e) {
            javaAdd(listJava);
        }

        private void restrAdd_Click(object sender, RoutedEventArgs e) {
            javaAdd(listRestricts);
        }

        /// <summary>
        /// Appends the new item only when the dialog returns true.
        /// </summary>
        void javaAdd(ObservableCollection<JavaItem> listJava) {
            WinJava w1 = new WinJava(listJava);
            w1.Owner = getWindowOfThisPanel();
            if (w1.ShowDialog() == true) {
                JavaItem j1 = w1.getJava();
                listJava.Add(j1);
                setMody(true);
            }
        }

        private void listBoxJava_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (listBoxJava.SelectedItem == null) return;
            JavaItem ji1 = listBoxJava.SelectedItem as JavaItem;
            tbJava.Text = ji1.Text;
        }

        /// <summary>
        /// Besides the raw text, shows the restriction decoded into its facets by
        /// TextBox1.getDecodedFacetsAsString.
        /// </summary>
        private void listBoxRestricts_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (listBoxRestricts.SelectedItem == null) return;
            JavaItem ji1 = listBoxRestricts.SelectedItem as JavaItem;
            tbRestricts.Text = ji1.Text;
            tbRestrictsDecoded.Text = TextBox1.getDecodedFacetsAsString(ji1.Text);
        }

    }

}
