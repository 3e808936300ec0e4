/*
 * Part of the form editor panel that fills table (GridSplittered2) flags from an XSD schema and
 * builds the table context menu with its helper actions. The schema is loaded into a map from
 * slash-joined element paths to NodeInfo and cached in mapNodes. A table's own path in the form is
 * then matched against those keys, either exactly or as a suffix, and the Require and Mul flags of
 * the matched node decide which table flags get set. The other actions are: splitting a table at
 * the current row, turning divider-separated lines into reference XML, building and testing
 * restrictions, opening the formula and check editor window, and copying a style to the clipboard.
 */
using CommonLib;
using CommonLib.XSD.forms;
using CommonWpfLib.components;
using CommonWpfLib.utils;
using CommonWpfLib.XSD;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.fake.boxes;
using WpfFormsLib.forms;
using WpfFormsLib.uc;
using TextBox = System.Windows.Controls.TextBox;

namespace WpfFormsLib.classes.editor {
    public partial class EditorPanel2018 : UserControl, IEditorPanel {

        #region XSD
        /// <summary>
        /// Collects the tables that have a tag name from every tab except the one at index 0. For
        /// each tab it filters whatever getChildren3 yields, and it returns an empty list when
        /// there is only one tab.
        /// </summary>
        List<GridSplittered2> getTablesWithTagName() {
            var r = new List<GridSplittered2>();
            if (!(tab1.Items.Count > 1)) return r;  //сам виндег считается за 1 таб
            for (int iTab = 1; iTab < tab1.Items.Count; iTab++) {
                var tab = tab1.Items[iTab] as TabItem;
                var controls = tab.getChildren3();
                var res = controls.Where(b => b is GridSplittered2 && (b as GridSplittered2).IsHasTagName).Select(b => b as GridSplittered2).ToList();
                r.AddRange(res);

            }
            return r;
        }

        ///<summary>
        ///получить все элементы схемы - полный путь и информация об узле
        /// </summary>
        private Dictionary<string, WpfFormsLib.classes.editor.NodeInfo> getAllNodesFromScheme(bool silent) {
            // getXsdFullName returning null ends the method with null, and callers treat that as
            // "no schema available".
            var fname = getXsdFullName(silent);
            if (fname == null) return null;

            XmlDocument doc = new XmlDocument();
            doc.Load(fname);
            // Matching is on the literal prefixed name, so only elements written with the xs
            // prefix are collected.
            var nodes = doc.GetElementsByTagName("xs:element");

            Dictionary<string, WpfFormsLib.classes.editor.NodeInfo> map = new Dictionary<string, WpfFormsLib.classes.editor.NodeInfo>();
            foreach (XmlNode nn in nodes) {
                // The key keeps only the xs:element entries of the path that
                // XmlUtils.GetFullParentPath1 returns, names them with getElementName and joins
                // them with '/'. For example, elements named Doc and Item give the key "Doc/Item".
                List<XmlNode> parentPath = XmlUtils.GetFullParentPath1(nn);
                XmlNode[] parentPath1 = parentPath.Where(nn1 => nn1.Name == "xs:element").ToArray();
                string[] parentPath2 = parentPath1.Select(nn1 => getElementName(nn1)).ToArray();
                var s = String.Join("/", parentPath2);
                var nn2 = new WpfFormsLib.classes.editor.NodeInfo(nn, parentPath1);
                // When two schema elements produce the same path, the first one found keeps the
                // entry and the later ones are dropped.
                if (!map.ContainsKey(s))
                    map.Add(s, nn2);
            }
            return map;
        }

        /// <summary>
        /// Takes the name attribute, or ref when there is no name, and strips any prefix up to the
        /// first colon. So "tns:Item" gives "Item", and "Item" stays whole because IndexOf returns
        /// -1 and -1 + 1 = 0. A node with neither attribute gives "", which leaves an empty segment
        /// in the joined path.
        /// </summary>
        private static string getElementName(XmlNode n) {
            var a = n.Attributes["name"] ?? n.Attributes["ref"];
            if (a == null) return "";
            var v = a.Value;
            return v.Substring(v.IndexOf(':') + 1);
        }


        /// <summary>
        /// Applies schema flags to every tagged table after the user confirms. It counts only
        /// tables whose path matched, marks the form modified, reports the count, and hands any
        /// exception to runEx.
        /// </summary>
        private void setAllPanelsProps_Click(object sender, RoutedEventArgs e) {
            try {
                // mapNodes is cached across calls, so once it is set this handler does not reload
                // the schema.
                if (mapNodes == null) {
                    mapNodes = getAllNodesFromScheme(false);
                    if (mapNodes == null) return;
                }

                if (!engineLib.ask("Проставить всем таблицам формы свойства из схемы автоматически?")) return;
                var grids = getTablesWithTagName();
                var mapNamesRef = getNameRefsMap();
                int cnt = 0;
                for (int i = 0; i < grids.Count; i++) {
                    var gs = grids[i];
                    // singleTable is false here, so text boxes are not refreshed for each table
                    // during the bulk run.
                    var pair = setPropsToOneTableFromXsd(gs, mapNamesRef, false);
                    setProgress(i, grids.Count - 1);
                    if (pair != null) {
                        cnt++;
                    }

                }
                // Resets the progress bar once all tables are processed.
                setProgress(0, 100);
                setMody(true);

                engineLib.tell("Обработано таблиц: " + cnt);
            } catch (Exception ex) {
                runEx(ex);
            }
        }

        /// <summary>
        /// Finds the schema node for a table. A schema key matches when it equals the table's form
        /// path or ends with "/" plus that path. For example, form path "Item/Row" matches
        /// "Doc/Item/Row" but not "Doc/MyItem/Row", because of the leading slash. The first match
        /// in dictionary order wins. The result is null when no schema is available, the path is
        /// blank, or nothing matches.
        /// </summary>
        PairXpath getPropsOfOneTableFromXsd(GridSplittered2 gs, Dictionary<string, GridSplittered2> mapNamesRef) {
            // Loads the schema in silent mode when it is not cached yet.
            if (mapNodes == null) mapNodes = getAllNodesFromScheme(true);
            if (mapNodes == null) return null;


            var gridPathInFrm = getParentsOfGridAsString(gs, mapNamesRef);
            if (String.IsNullOrWhiteSpace(gridPathInFrm)) return null;
            PairXpath pair = null;
            foreach (string gridPathInSchema in mapNodes.Keys) {
                if (gridPathInSchema == gridPathInFrm || gridPathInSchema.EndsWith("/" + gridPathInFrm)) {
                    string part = gs.DependParent;
                    var n = mapNodes[gridPathInSchema];

                    pair = new PairXpath() { GridPath = gridPathInFrm, XsdPath = gridPathInSchema, NodeInfo1 = n };
                    break;
                }
            }
            return pair;
        }

        /// <summary>
        /// Uses reflection to reset to false every Boolean property named in
        /// GridSplittered2.getAtribsToReadAndWrite. Names with no matching property, or with a
        /// non-Boolean type, are skipped, so string values such as DependParent are kept.
        /// </summary>
        void clearTableProps(GridSplittered2 gs) {
            var atribsToReadAndWrite = GridSplittered2.getAtribsToReadAndWrite();
            foreach (var atr in atribsToReadAndWrite) {
                var p = typeof(GridSplittered2).GetProperty(atr);
                if (p != null && p.PropertyType == typeof(Boolean)) {
                    p.SetValue(gs, false, null);
                }
            }
        }

        /// <summary>
        /// Clears the table's Boolean flags and then sets them from the matched node. A required
        /// node on a nested table gets DependParent "a". An optional node on a top-level table that
        /// is not on the first page of an inner tab becomes Excluded and IsExcludable. A repeating
        /// (Mul) node makes the table IsClonable unless it is on a first page, and also
        /// IsSelectable when it is nested. When no node matches, the table is left untouched and
        /// null is returned.
        /// </summary>
        PairXpath setPropsToOneTableFromXsd(GridSplittered2 gs, Dictionary<string, GridSplittered2> mapNamesRef, bool singleTable) {
            var pair = getPropsOfOneTableFromXsd(gs, mapNamesRef);
            if (pair != null) {
                clearTableProps(gs);
                bool isOnTopLevel = engineLib.IsTopLevelGrid(gs); //gs - на основном таб или в диалоговом
                var isFirstTabPage = isFirstPageOfInnerTab(gs);
                var n = pair.NodeInfo1;
                if (n.Require) {
                    if (!isOnTopLevel) {
                        gs.DependParent = "a";
                    }
                } else {
                    //всем грид панелям, которые не являются основными внутри вкладок -IsExcludable \IsExcluded ставятся в зависимости от нахождения в MulBorder
                    //Во внутренних гридпанелях TabPageItem - если они не первая (К) вкладка
                    if (isOnTopLevel && !isFirstTabPage) {
                        gs.Excluded = true;
                        gs.IsExcludable = true;
                    }
                }
                if (n.Mul) {
                    //всем грид панелям IsClonable зависят от актуального счетчика
                    if (!isFirstTabPage) gs.IsClonable = true;
                    if (!isOnTopLevel) {
                        gs.IsSelectable = true;
                    }
                }
                // Refreshes the wrapper around the table so it shows the changed flags.
                gs.updateInfoInParentWrapper();
                if (singleTable)
                    setGridPropsToTextboxes(gs);
            }
            return pair;
        }

        /// <summary>
        /// Finds the nearest TabControlFake above the table and returns false if there is none. It
        /// then checks whether the nearest enclosing TabItem sits at index 0 of that control; a tab
        /// item not found in its items gives -1 and so false.
        /// </summary>
        private bool isFirstPageOfInnerTab(GridSplittered2 gs) {
            var tabControl = CommonHelper.getAncestor(typeof(TabControlFake), gs);
            if (tabControl == null) return false;
            var tc = tabControl as TabControlFake;
            var tabItem = CommonHelper.getAncestor(typeof(TabItem), gs) as TabItem;
            var isFirstTabPage = tc.Items.IndexOf(tabItem) == 0;
            return isFirstTabPage;
        }

        /// <summary>
        /// Applies schema flags to the current table only; passing true also pushes the new values
        /// into the property text boxes. A null result shows the wrong-TagName message, otherwise
        /// the form is marked modified.
        /// </summary>
        private void setPanelPropsFromXsd_Click(object sender, RoutedEventArgs e) {
            if (currGrid == null) return;
            var mapNamesRef = getNameRefsMap();
            var res = setPropsToOneTableFromXsd(currGrid, mapNamesRef, true);
            if (res == null) {
                engineLib.tell("Свойства таблицы не были проставлены из схемы. Возможно, для таблицы задан неверный TagName!");
            } else setMody(true);


        }
        #endregion

        /// <summary>
        /// Splits the current table at its current row: that row and every row below move into a
        /// new table placed right after the original. For example, in a 10-row table with row 6
        /// current, the new table gets 4 rows, and the elements of rows 6 to 9 land in rows 0 to 3.
        /// </summary>
        private void Button_Click_37(object sender, RoutedEventArgs e) {
            try {
                if (!engineLib.ask("Создать новую таблицу отрезанием от текущего ряда?")) {
                    return;
                }
                var froms = currGrid;
                int row = froms.getCurrRow1();//- извращение с тем чтобы брать данные по таблице перед ее реконструкцией чтобы сделать независимую копию!;

                // The loop reads map[i] for each i from row up to map.Count - 1, so it relies on
                // the keys being consecutive row numbers starting at 0.
                Dictionary<int, List<UIElement>> map = CommonWpfLib.utils.CommonHelper.getMapOfRowsSorted(froms);//- извращение с тем чтобы брать данные по таблице перед ее реконструкцией чтобы сделать независимую копию!;
                var target = new GridSplittered2();

                target.createColumns(froms.ColumnDefinitions.Count);
                target.createRows(froms.RowDefinitions.Count - row);
                for (int i = row; i < map.Count; i++) {
                    var a = map[i];
                    for (int j = 0; j < a.Count; j++) {
                        Grid.SetRow(a[j], i - row);
                        // An element can have only one visual parent, so it must leave the source
                        // grid before it is added to the new one.
                        froms.Children.Remove(a[j]);
                        target.Children.Add(a[j]);
                    }
                }
                var parWrapper = froms.getParentalWrapper();
                // The wrapper's parent must be a Panel, because the new wrapper is inserted into
                // its children just after the original.
                Panel parentPanel = parWrapper.Parent as Panel;
                int pos = parentPanel.Children.IndexOf(parWrapper);
                var w1 = getNewGridWrapper(target);
                parentPanel.Children.Insert(pos + 1, w1);

                // Row definitions are cut only after all the children have moved, so the moved
                // elements never point at removed rows while still in the source.
                froms.RowDefinitions.RemoveRange(row, froms.RowDefinitions.Count - row);
                if (!String.IsNullOrWhiteSpace(froms.StyleName)) {
                    target.StyleName = froms.StyleName;
                    // Restyles the tables after the new one takes the source style, then refreshes
                    // its wrapper display.
                    updateTablesStyles();
                    target.updateInfoInParentWrapper();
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
        /// Reads clipboard lines in the form "code-text" and pads each code to three digits with
        /// zeros, without adding any extra attributes. For example, "7-Text" becomes an element a
        /// with b="007" and content "Text".
        /// </summary>
        private void Button_Click_32(object sender, RoutedEventArgs e) {
            tbSourceRef.Text = Clipboard.GetText();
            createRefFromTextRef(tbSourceRef.Text, '-', s => s.PadLeft(3, '0'), w => { });
        }
        /// <summary>
        /// Splits the text on CR and LF characters and drops empty lines. For each line, the part
        /// before div goes through getString1 into attribute b, act1 can write more attributes, and
        /// the part after div becomes the text. Anything after a second divider is ignored. A line
        /// without the divider throws, runEx handles it, and tbTargetRef keeps its old text.
        /// </summary>
        private void createRefFromTextRef(string txt, char div, Func<string, string> getString1, Action<XmlTextWriter> act1) {
            try {
                var sarr = txt.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                var res = XmlUtils.procXml(ROOT, true, Encoding.UTF8, w => {
                    foreach (var s in sarr) {

                        var sarr1 = s.Split(div);
                        w.WriteStartElement("a");
                        w.WriteAttributeString("b", getString1(sarr1[0]));
                        act1(w);
                        w.WriteString(sarr1[1]);
                        w.WriteEndElement();
                    }

                });
                tbTargetRef.Text = res;


            } catch (Exception ex) {
                runEx(ex);
            }
        }



        private ContextMenu getContextMenuForGrid(GridSplittered2 gs) {
            var m = new ContextMenu();

            // Recomputes item states each time the menu opens. Items tagged "TagName" are enabled
            // only when exactly one TextBoxFake is selected. The item tagged "TextBoxFromBuffer"
            // is enabled only when the clipboard holds non-blank text. The InnerWrap item's tag
            // matches neither check, so it is not changed here.
            m.Opened += (s, e) => {
                bool good = listSelectedFakes.Count == 1 && listSelectedFakes[0] is TextBoxFake;
                string textFromClip = System.Windows.Clipboard.GetText();
                processMenuItems(m, g => {
                    if (g.Tag != null && (string)g.Tag == "TagName") {
                        g.IsEnabled = good;
                    }
                    if (g.Tag != null && (string)g.Tag == "TextBoxFromBuffer") {
                        g.IsEnabled = !String.IsNullOrWhiteSpace(textFromClip);
                    }


                });

            };


            MenuItem menu1 = new MenuItem();
            menu1 = new MenuItem();
            menu1.Icon = getImageFromRes("cut10");
            menu1.Header = "Вырезать";
            menu1.Click += (s, e) => {
                // Existing click handlers are reused and called with null sender and arguments.
                cutFake_Click(null, null);
            };
            m.Items.Add(menu1);

            menu1 = new MenuItem();
            menu1.Header = "Копировать";
            menu1.Icon = getImageFromRes("copy10");
            menu1.Click += (s, e) => {
                сopyFakes_Click(null, null);
            };
            m.Items.Add(menu1);

            menu1 = new MenuItem();
            menu1.Header = "Вставить";
            menu1.Icon = getImageFromRes("pst");
            menu1.Click += (s, e) => {
                paste_Click(null, null);
            };
            m.Items.Add(menu1);

            m.Items.Add(new Separator());


            menu1 = new MenuItem();
            menu1.Header = "Выделить столбец";
            // Takes the column of each selected border, clears the selection, and selects every
            // border in currGrid that has the same column. Any exception ends the action without a
            // message.
            menu1.Click += (s, e) => {
                try {
                    processSelectedBorders(b => {
                        int col = Grid.GetColumn(b);
                        deselectBorders();
                        listSelectedBorders.Clear();
                        currGrid.processBordersElems((u, row, col1) => {
                            if (col1 == col) {
                                listSelectedBorders.Add(u as Border);
                                selectBorder(u as Border, true);
                            }
                        });
                    });
                } catch (Exception) {
                }
            };
            m.Items.Add(menu1);

            m.Items.Add(new Separator());
            menu1 = new MenuItem();
            menu1.Header = "Добавить TextBlock из буфера";
            menu1.Click += (s, e) => {
                addFromClipboard(gs);

            };
            m.Items.Add(menu1);

            menu1 = new MenuItem();
            menu1.Header = "Добавить TextBox";
            menu1.Click += (s, e) => {

                TextBoxFake tb = addTextBoxToCurrentTable();

            };
            m.Items.Add(menu1);


            menu1 = new MenuItem();
            // This tag string is what the Opened handler looks for to enable or disable the item.
            menu1.Tag = "TextBoxFromBuffer";
            menu1.Header = getPaneledHeader(getIconTextBox(), "Добавить TextBox с тегом из буфера");
            menu1.Click += (s, e) => {

                addTextBoxWithTagFromClip(false);

            };
            m.Items.Add(menu1);

            menu1 = new MenuItem();
            menu1.Tag = "TextBoxFromBufferInnerWrap";
            menu1.Header = getPaneledHeader(getIconTextBox(), "Добавить TextBox с тегом из буфера InnerWrap");
            menu1.Click += (s, e) => {

                addTextBoxWithTagFromClip(true);

            };
            m.Items.Add(menu1);


            menu1 = new MenuItem();
            // Both this item and the restriction item share the "TagName" tag, so both are enabled
            // only for a single selected TextBoxFake.
            menu1.Tag = "TagName";
            menu1.Header = "Вставить TagName в текущий TextBox";
            menu1.Click += (s, e) => {
                applyTagNameFromBufferToSelectedFake();


            };
            m.Items.Add(menu1);


            menu1 = new MenuItem();
            menu1.Tag = "TagName";
            menu1.Header = "Преобразовать TagName в рестрикт";
            menu1.Click += (s, e) => {

                if (listSelectedFakes.Count > 0) {
                    // Only the first selected fake's TagName is converted.
                    setRestrictByTagName(listSelectedFakes[0].TagName);
                }


            };
            m.Items.Add(menu1);


            menu1 = new MenuItem();
            menu1.Header = "Править...";
            menu1.Click += (s, e) => {
                pravit(gs);

            };
            m.Items.Add(menu1);

            menu1 = new MenuItem();
            menu1.Header = "(Wide)";
            menu1.Click += (s, e) => {
                setWide_Click(null, null);

            };
            m.Items.Add(menu1);

            menu1 = new MenuItem();
            menu1.Header = "Поставить Pass и AC для TextBox";
            // For each selected fake that implements ICheckAttrib and is not a TextBlockFake, this
            // sets Pass and AC, clears TagName and Id, and reruns the click handler to refresh the
            // editor. The form is marked modified once, whenever anything is selected.
            menu1.Click += (s, e) => {
                if (listSelectedFakes.Count > 0) {
                    for (int i = 0; i < listSelectedFakes.Count; i++) {
                        if (listSelectedFakes[i] is ICheckAttrib && !(listSelectedFakes[i] is TextBlockFake)) {

                            var target = listSelectedFakes[i] as IFakeAttrib;
                            target.Pass = true;
                            target.AC = true;

                            target.TagName = "";
                            target.Id = "";
                            g2_clickHandlerWithElem(target as FrameworkElement);
                        }
                    }
                    setMody(true);
                }
            };
            m.Items.Add(menu1);


            menu1 = new MenuItem();
            menu1.Header = "Подключить справочник из формы...";
            menu1.Click += (s, e) => {
                // For each selected fake, this asks for a reference name taken from the form. If
                // the fake already has a RefText, the user must confirm the replacement; declining
                // skips that fake, including its setMody call.
                procSelFakesExt((f, fe) => {
                    var sprName = selectRefName();
                    if (sprName == null) {
                        engineLib.tell("Не найдено справочников");
                    } else {
                        if (!String.IsNullOrWhiteSpace(f.RefText)) {
                            if (!CommonHelper.ask("Заменить имеющийся справочник?")) return;
                        }
                        f.RefText = sprName;

                        setAtribValues(f);
                    }
                    setMody(true);
                });
            };
            m.Items.Add(menu1);

            // These two items turn the single selected fake into a RefBoxFake bound to a fixed
            // reference name.
            m.Items.Add(makeOktmo());
            m.Items.Add(makeKbk());


            m.Items.Add(makeMenuItem("Создать restr из фрагмента XSD из буфера", makeRestrFrimXsd1, "Скопируйте из схемы в буфер узел xs:restriction и вызовите этот пункт. Рестрикты будут преобразованы для атрибута"));

            m.Items.Add(makeMenuItem("Проверить рестр", xsd_check_from_editor));

            return m;
        }

        /// <summary>
        /// Adds a text box to the current table, optionally with inner wrap, and runs the click
        /// handler on it. It then takes the clipboard text as its TagName and applies that tag. If
        /// applying fails, the raw clipboard text stays as the TagName, and the box is still
        /// widened afterwards.
        /// </summary>
        void addTextBoxWithTagFromClip(bool isInnerWrap) {
            try {

                var item = addTextBoxToCurrentTable();
                if (isInnerWrap) item.IsInnerWrap = true;
                g2_clickHandlerWithElem(item);
                item.TagName = Clipboard.GetText();
                try {
                    applyTagNameFromBufferToSelectedFake();
                } catch (Exception) {
                }
                setWideFullByIFake(item);
            } catch (Exception ex) {
                engineLib.runEx(ex);
            }
        }

        /// <summary>
        /// Opens a modal test window for the first selected fake's restriction. Every key release
        /// rechecks the typed value, showing a green message when check returns null and the red
        /// error text otherwise; Escape closes the window.
        /// </summary>
        private void xsd_check_from_editor(object sender, RoutedEventArgs e) {
            if (listSelectedFakes != null && listSelectedFakes.Count > 0) {
                var atr1 = listSelectedFakes[0] as IFakeAttrib;
                var w = new Window() { WindowStartupLocation = WindowStartupLocation.CenterScreen, Width = 640, Height = 200 };
                var sp = new StackPanel() { VerticalAlignment = VerticalAlignment.Center };
                var tbErr = new TextBlock();
                var t = new TextBox1() { restr = atr1.restr };
                t.decodeRestrictions();
                t.KeyUp += (sender1, e1) => {
                    if (e1.Key == Key.Escape) {
                        w.Close();
                    }
                    string mes = t.check();
                    if (mes == null) {
                        tbErr.Text = "все нормально";
                        tbErr.Foreground = Brushes.Green;
                    } else {
                        tbErr.Text = mes;
                        tbErr.Foreground = Brushes.Red;
                    }
                };
                sp.Children.Add(new TextBlock() { Text = t.restr });
                sp.Children.Add(t);
                sp.Children.Add(tbErr);
                w.Content = sp;
                w.Owner = getWindowOfThisPanel();
                // Focus is set after loading, so typing goes straight into the test box.
                w.Loaded += (ss, ee) => {
                    t.Focus();
                };
                w.ShowDialog();
            } else engineLib.tell("не выбран атрибут");
        }

        /// <summary>
        /// Lets outside code refresh the editor for a fake as if it had been clicked.
        /// </summary>
        public void emulateClick(IFake a) {
            g2_clickHandlerWithElem(a as FrameworkElement);
        }


        /// <summary>
        /// Expects the clipboard to hold an xs:restriction node. Only the regexp produced by
        /// WinCreateFromXsd1.run is stored, into the first selected fake's restr, and the click is
        /// then emulated to refresh the editor. A conversion error shows the fragment together with
        /// the exception text. When nothing is selected, nothing happens.
        /// </summary>
        private void makeRestrFrimXsd1(object sender, RoutedEventArgs e) {

            string s = Clipboard.GetText();
            if (String.IsNullOrWhiteSpace(s)) {
                engineLib.tell("В буфере ничего нет");
            } else {
                if (listSelectedFakes != null && listSelectedFakes.Count > 0) {


                    string code = null;
                    string regexp = null;

                    try {
                        WinCreateFromXsd1.run(s, out regexp, out code);
                        (listSelectedFakes[0] as IFakeAttrib).restr = regexp;
                        emulateClick(listSelectedFakes[0]);
                        setMody(true);
                    } catch (Exception ex) {
                        engineLib.tell("Ошибка при преобразовании узла " + s + "\r\n" + ex);
                    }

                }
            }
        }


        private MenuItem makeMenuItem(string h, RoutedEventHandler act1) {
            return makeMenuItem(h, act1, null);
        }
        /// <summary>
        /// A null tooltipText leaves the item without a tooltip.
        /// </summary>
        private MenuItem makeMenuItem(string h, RoutedEventHandler act1, string tooltipText) {
            var mi = new MenuItem();
            if (tooltipText != null) mi.ToolTip = tooltipText;

            mi.Header = h;
            mi.Click += act1;
            return mi;
        }


        /// <summary>
        /// Acts only when exactly one fake is selected. changeIfake supplies a RefBoxFake for it,
        /// and the selection list is replaced with that new object before RefText, AC and CanAC are
        /// set on it.
        /// </summary>
        private MenuItem createReferFromCurrSelectedFake(string rName, string h) {
            var mi = new MenuItem();
            mi.Header = h;

            mi.Click += (s, e) => {
                if (listSelectedFakes.Count == 1) {
                    var f11 = changeIfake(typeof(RefBoxFake), listSelectedFakes[0]) as AttribFakeGeneric;
                    listSelectedFakes.Clear();
                    listSelectedFakes.Add(f11);
                    f11.RefText = rName;
                    f11.AC = true;
                    f11.CanAC = true;
                }
            };
            return mi;
        }

        private MenuItem makeKbk() {
            return createReferFromCurrSelectedFake("kbkrefauto", "Превратить в КБК...");
        }

        private MenuItem makeOktmo() {
            return createReferFromCurrSelectedFake("oktmorefauto", "Превратить в ОКТМО...");
        }

        #region edit formula
        /// <summary>
        /// Builds "[TagName\Id]" from the first table of the tab that holds the single selected
        /// fake. For example, TagName "Doc" and Id "f1" give "[Doc\f1]". The tag name comes from
        /// that tab's first table, not necessarily the table holding the fake, and nothing is
        /// copied when that table has no tag name.
        /// </summary>
        private void btnCopyAsFormula_Click(object sender, RoutedEventArgs e) {
            try {
                if (listSelectedFakes.Count == 1) {
                    var tab = CommonHelper.getAncestor(typeof(TabItem), listSelectedFakes[0] as FrameworkElement);
                    TabItem tabItem = tab as TabItem;

                    StackPanel currStack = getMainElementOfTab(tabItem) as StackPanel;
                    GridWrapper gp1 = currStack.Children[0] as GridWrapper;
                    GridSplittered2 gs = gp1.getTable();
                    if (gs.IsHasTagName) {

                        var f = String.Format("[{0}\\{1}]", gs.TagName, listSelectedFakes[0].Id);
                        System.Windows.Clipboard.SetText(f);
                    }
                }
            } catch (Exception ex) {
                runEx(ex);
            }
        }

        /// <summary>
        /// Formula edits also set AC and CanAC when accepted.
        /// </summary>
        private void editFormulaExt_Click(object sender, RoutedEventArgs e) {
            editFormulaOrCheck(sender, (listSelectedFakes[0] as IFakeAttrib).Formula, PROP_FORMULA, true);
        }

        /// <summary>
        /// Check edits leave AC unchanged.
        /// </summary>
        private void editCheck_Click(object sender, RoutedEventArgs e) {
            editFormulaOrCheck(sender, (listSelectedFakes[0] as IFakeAttrib).Check, PROP_CHECK, false);
        }

        private void editFormulaOrCheck(object sender, string val, string PropNameToRes, bool isSetAc) {
            editFormulaOrCheck(sender, val, PropNameToRes, isSetAc, null);
        }
        /// <summary>
        /// For the check-type properties, a value wrapped in '#' names a Java macro and opens its
        /// editor. For example, " #sum# " is trimmed to "sum", while "#sum" only shows a hint. Any
        /// other value opens the non-modal formula window. On OK, the result goes either to tbMul
        /// and its ITextBoxChecker, or to the property named PropNameToRes, which then reveals the
        /// fake.
        /// </summary>
        private void editFormulaOrCheck(object sender, string val, string PropNameToRes, bool isSetAc, TextBox tbMul) {
            if (val == null) val = "";
            if (listSelectedFakes.Count == 1) {
                if ((PropNameToRes == PROP_CHECK || PropNameToRes == PROP_CONDIREQ || PropNameToRes == PROP_CHECK_MUL) && val.Trim().StartsWith("#")) {
                    //нажата кнопка с макросом
                    if (val.Trim().EndsWith("#")) {
                        string val0 = val.Trim().Trim('#');
                        var macro = listJava.Where(x => x.Name == val0).ToList();
                        if (macro.Count > 0) {
                            listBoxJava.SelectedItem = macro[0];
                            javaEdit(listBoxJava, listJava, tbJava, false);
                        } else {
                            tell("Не найден макрос " + val0);
                        }
                    } else {
                        tell("Если хотите использовать макрос, то решетки должны быть с двух сторон");

                    }
                } else {


                    // Only one formula window can be open at a time, because winFormula is cleared
                    // only when the window closes.
                    if (winFormula != null) return;
                    // atr is captured now, so the close handler writes to the fake that was
                    // selected when the window opened, even if the selection changes later.
                    var atr = listSelectedFakes[0] as IFakeAttrib;
                    winFormula = new WinEditFormula2018(listSelectedFakes[0], val, this, PropNameToRes);
                    winFormula.setJavaList(listJava);
                    winFormula.Owner = getWindowOfThisPanel();
                    CommonWpfLib.utils.CommonHelper.setLoadPosition(winFormula);
                    winFormula.onClose += (ww) => {
                        if (ww.OkResult) {
                            string f = ww.getText();
                            if (isSetAc) {
                                atr.AC = true;
                                atr.CanAC = true;
                            }
                            if (tbMul != null) {
                                tbMul.Text = f;
                                (tbMul.Tag as ITextBoxChecker).formula = f;
                            } else {
                                // PropNameToRes must name a writable string property of the fake's
                                // runtime type.
                                var pp = atr.GetType().GetProperty(PropNameToRes);
                                pp.SetValue(atr, f, null);
                                selectFake(atr as FrameworkElement);
                                var tabItem = FormProcGeneric.getTabItemByElement(atr as FrameworkElement);
                                (tabItem.Parent as TabControl).SelectedItem = tabItem;
                                (atr as FrameworkElement).BringIntoView();
                            }
                            setMody(true);
                        }
                        CommonWpfLib.utils.CommonHelper.saveWinPosition(ww);
                        // Clearing the field allows the next formula window to open.
                        winFormula = null;
                    };
                    winFormula.Show();
                }
            }
        }

        #endregion

        /// <summary>
        /// Serializes the selected style onto the clipboard under the custom "style" format, not as
        /// plain text, so any paste code must ask for that format.
        /// </summary>
        private void copyStyle_Click(object sender, RoutedEventArgs e) {
            try {
                if (listBoxStyles.SelectedItem == null) return;
                var si = listBoxStyles.SelectedItem as StyleInfo;
                string serialized = si.serialize();
                Clipboard.SetData("style", serialized);
            } catch (Exception ex) {
                runEx(ex);
            }
        }

    }
}
