/*
 * Applies copied styles, edits the script and restriction lists, sets border padding from named
 * styles, opens the condition-formula and assertion dialogs, saves and restores the window
 * position, and runs a search that steps through matching elements. The Java, restriction and C#
 * lists are ObservableCollection<JavaItem> shown in list boxes, and one set of helpers serves all
 * of them. Search state is shared: findList holds the matches, and findId is the index of the next
 * one to show. A findId of -1 means the list must be rebuilt, so any change to the search text
 * resets it. Tab copies and the Rosstat selection rebuild objects from XML rather than touching
 * the live tabs.
 */
using CommonLib.XSD.forms;
using CommonWpfLib.XSD;
using CommonWpfLib.forms;
using MelveLin;
using CommonWpfLib.utils;
using WpfFormsLib.classes.editor.shematron;
using Newtonsoft.Json;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using CommonLib.util;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using WpfFormsEditor;
using WpfFormsEditor.classes;
using System.Windows.Data;
using WpfFormsLib.classes.fake.boxes;
using CommonLib.XSD;
using CommonWpfLib;
using WpfFormsLib.classes.fake;
using System.Data;
using Microsoft.VisualBasic;
using WpfFormsLib.uc;
using WpfFormsLib.classes.editor.html;
using Jint;
using MessageBox = System.Windows.MessageBox;
using Jint.Runtime;

namespace WpfFormsLib.classes.editor {
    /// <summary>
    /// Логика взаимодействия для EditorPanel2018.xaml
    /// </summary>
    public partial class EditorPanel2018 : UserControl, IEditorPanel {

        /// <summary>
        /// Reads the custom clipboard format "style" as XML text, builds a StyleInfo from its root
        /// element, applies it to the selected fakes and selects it in the style list. An empty
        /// clipboard slot returns silently, while a non-string value or bad XML lands in runEx.
        /// </summary>
        private void pasteStyle_Click(object sender, RoutedEventArgs e) {
            try {
                object o = Clipboard.GetData("style");
                if (o == null) {
                    return;
                }

                string s = (string)o;
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(s);
                StyleInfo ss = new StyleInfo(doc.DocumentElement);
                setStyleToSelectedFakes(ss);
                showStyleInList(ss.getName());
            } catch (Exception e1) {
                runEx(e1);
            }
        }

        /// <summary>
        /// Adds the address-button style (width 20, left margin 10) only when listBoxStyles has no
        /// style of that name yet, so repeated inserts never duplicate it.
        /// </summary>
        private void addStyleToAddrButton_Click(object sender, RoutedEventArgs e) {
            List<string> names = StyleInfo.getListExistNames(listBoxStyles);
            if (names.Contains(STYLE_BTN_ADDR)) return;
            StyleInfo si = new StyleInfo(STYLE_BTN_ADDR);
            si.Width = 20;
            si.Margin = new Thickness(10, 0, 0, 0);
            addStyleToList(si);
        }

        private void restrictFromXsdNode_Click(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Inside processInsert, the address-button style is ensured first so that it is already in
        /// the style list when the new RefButtonFake gets it by name.
        /// </summary>
        private void Button_Click_26(object sender, RoutedEventArgs e) {
            processInsert(() => {
                addStyleToAddrButton_Click(null/*не важно*/, null);
                RefButtonFake rbf = new RefButtonFake();
                rbf.RefText = "custom:RefPluginAddress";
                setStyleToElementAndApply(rbf, STYLE_BTN_ADDR);
                return rbf;
            });
        }

        /// <summary>
        /// An empty or whitespace hash cancels. Otherwise the clipboard text goes to
        /// createRefFromTextRef with '-' as separator and an identity transform, and the callback
        /// adds the hash as attribute "h" to what it writes.
        /// </summary>
        private void Button_Click_28(object sender, RoutedEventArgs e) {
            try {
                string hash = FormAskString.askString("задайте хеш");
                if (string.IsNullOrWhiteSpace(hash)) return;
                string cpText = System.Windows.Clipboard.GetText();
                createRefFromTextRef(cpText, '-', ss => ss, (wr) => {
                    wr.WriteAttributeString("h", hash);
                });
            } catch (Exception e2) {
                runEx(e2);
            }
        }

        /// <summary>
        /// Linear search of listRestricts by exact Name. With duplicate names the first item wins,
        /// and null means no match.
        /// </summary>
        public string getRestrictByMacros(string s) {
            foreach (JavaItem ji in this.listRestricts) {
                if (ji.Name == s) {
                    return ji.Text;
                }
            }
            return null;
        }

        private void javaDelete_Click(object sender, RoutedEventArgs e) {
            javaDelete(listBoxJava, listJava);
        }

        private void sharpDelete_Click(object sender, RoutedEventArgs e) {
            javaDelete(listBoxCSharpFormulas, listSharp);
        }

        private void restrDelete_Click(object sender, RoutedEventArgs e) {
            javaDelete(listBoxRestricts, listRestricts);
        }

        /// <summary>
        /// Shared by the Java, C# and restriction lists. Each pass removes SelectedItems[0] from
        /// the backing collection, and the loop relies on that removal also shrinking
        /// SelectedItems. Nothing is marked modified if the user declines the confirmation.
        /// </summary>
        private void javaDelete(ListBox listBoxJava, ObservableCollection<JavaItem> listJava) {
            if (listBoxJava.SelectedItems.Count == 0) return;
            if (!engineLib.ask("Удалить?")) return;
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
        /// Convenience overload with renaming allowed in the dialog.
        /// </summary>
        private void javaEdit(ListBox listBoxJava, ObservableCollection<JavaItem> listJava, TextBox tbJava) {
            javaEdit(listBoxJava, listJava, tbJava, true);
        }

        /// <summary>
        /// WinJava gets both the item and its list. The list lets the dialog see the other items.
        /// Changes are written into the item only on OK through updateJava. The default view of the
        /// ItemsSource is then refreshed so the list box redraws the edited entry, and the text box
        /// is reloaded from the item's new Text.
        /// </summary>
        private void javaEdit(ListBox listBoxJava, ObservableCollection<JavaItem> listJava, TextBox tbJava,
            bool enableRename) {
            if (listBoxJava.SelectedItem == null) return;
            JavaItem ji = listBoxJava.SelectedItem as JavaItem;
            WinJava w = new WinJava(ji, listJava);
            w.setRenameEnable(enableRename);
            w.Owner = getWindowOfThisPanel();
            if (w.ShowDialog() == true) {
                w.updateJava();
                ListCollectionView lcv = (ListCollectionView)CollectionViewSource.GetDefaultView(listBoxJava.ItemsSource);
                lcv.Refresh();
                tbJava.Text = ji.Text;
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
        /// The new item comes from the dialog and is appended only on OK. Cancel leaves the list
        /// and the modified flag untouched.
        /// </summary>
        private void javaAdd(ObservableCollection<JavaItem> listJava) {
            WinJava w = new WinJava(listJava);
            w.Owner = getWindowOfThisPanel();
            if (w.ShowDialog() == true) {
                JavaItem ji1 = w.getJava();
                listJava.Add(ji1);
                setMody(true);
            }

        }

        /// <summary>
        /// Mirrors the selected Java item's text into tbJava. A cleared selection leaves the last
        /// text in place.
        /// </summary>
        private void listBoxJava_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (listBoxJava.SelectedItem == null) return;
            JavaItem ji = listBoxJava.SelectedItem as JavaItem;
            tbJava.Text = ji.Text;
        }

        /// <summary>
        /// Besides the raw restriction text, shows its facets decoded by
        /// TextBox1.getDecodedFacetsAsString.
        /// </summary>
        private void listBoxRestricts_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (listBoxRestricts.SelectedItem == null) return;
            JavaItem ji = listBoxRestricts.SelectedItem as JavaItem;
            tbRestricts.Text = ji.Text;
            tbRestrictsDecoded.Text = TextBox1.getDecodedFacetsAsString(ji.Text);
        }

        /// <summary>
        /// After confirmation and a successful reload of the attribute map, collects every
        /// TextBoxFake and RefBoxFake from tabs 1 onward. Tab 0 is skipped. The per-attribute
        /// counts from setRestrictsToAtrib are summed, and setMody receives whether the total is
        /// above zero.
        /// </summary>
        private void autoAtribs_Click(object sender, RoutedEventArgs e) {
            if (!engineLib.ask("Проставить атрибутам автоматически свойства из схемы?")) return;
            bool ok = reloadMapAtribsIfNeeded();
            if (!ok) return;
            List<UIElement> listAtribs = new List<UIElement>();
            for (int i = 1; i < tab1.Items.Count; i++) {
                processElements(tab1.Items[i] as TabItem, u => {
                    if (u is TextBoxFake || u is RefBoxFake) listAtribs.Add(u);
                });
            }

            int count = 0;
            for (int i = 0; i < listAtribs.Count; i++) {
                IFakeAttrib fa = listAtribs[i] as IFakeAttrib;
                count += setRestrictsToAtrib(fa);
            }

            engineLib.tell("Проставлено автоматически свойств атрибутам: " + count);
            setMody(count > 0);
        }

        /// <summary>
        /// A border keeps only a style name. Its padding is taken from that style's Margin. With no
        /// name, or a name that matches no style, the padding stays as it is.
        /// </summary>
        private void setPaddingToBorder(BorderSplit bs) {
            if (string.IsNullOrWhiteSpace(bs.StyleName)) return;
            StyleInfo foundStyle = getStyleByName(bs.StyleName);
            if (foundStyle != null) {
                setPaddingPure(bs, foundStyle);
            }
        }

        private void setPaddingPure(BorderSplit bs, StyleInfo si) {
            bs.Padding = si.Margin;
        }

        /// <summary>
        /// The padding value of a border is just its style name, not a Thickness.
        /// </summary>
        private string getPaddingValueFromBorderSplit(BorderSplit bs) {
            return bs.StyleName;
        }

        /// <summary>
        /// Enter with an empty box asks to clear every selected border: zero padding, no style name
        /// and a transparent background. Any other text must name an existing style. An unknown
        /// name is reported and nothing changes; a known name gets that style's margin as padding.
        /// Exceptions go to runEx.
        /// </summary>
        private void tbPadding_KeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.Key == Key.Return) {
                    string newPaddingValue = tbPadding.Text.Trim();
                    if (string.IsNullOrWhiteSpace(newPaddingValue)) {
                        if (engineLib.ask("Очистить отступы?")) {
                            for (int i = 0; i < listSelectedBorders.Count; i++) {
                                BorderSplit bs = listSelectedBorders[i] as BorderSplit;
                                bs.Padding = new Thickness(0);
                                bs.StyleName = null;
                                bs.Background =Brushes.Transparent;
                            }

                            setMody(true);
                        }

                        return;
                    }

                    StyleInfo foundStyle = getStyleByName(newPaddingValue);
                    if (foundStyle == null) {
                        engineLib.tell("Нет стиля с именем " + newPaddingValue);
                        return;
                    }

                    for (int i = 0; i < listSelectedBorders.Count; i++) {
                        BorderSplit bs = listSelectedBorders[i] as BorderSplit;
                        bs.StyleName = newPaddingValue;
                        setPaddingPure(bs, foundStyle);
                    }

                    setMody(true);
                }
            } catch (Exception e2) {
                runEx(e2);
            }
        }

        /// <summary>
        /// Same as pressing Enter in tbPadding, but it takes the style selected in the style list
        /// instead of a typed name.
        /// </summary>
        private void Button_Click_36(object sender, RoutedEventArgs e) {
            StyleInfo foundStyle = getSelectedStyle();
            if (foundStyle == null) return;
            for (int i = 0; i < listSelectedBorders.Count; i++) {
                BorderSplit bs = listSelectedBorders[i] as BorderSplit;
                bs.StyleName = foundStyle.getName();
                setPaddingPure(bs, foundStyle);
            }

            setMody(true);
        }

        private void condiPassEditPanel_Click(object sender, RoutedEventArgs e) {
            editPanelCheckOrCondi(sender, tbCondiReq, "CondiPass");
        }

        private void condiReqEditPanel_Click(object sender, RoutedEventArgs e) {
            editPanelCheckOrCondi(sender, tbCondiReq, PROP_CONDIREQ);
        }

        private void checkEditPanel_Click(object sender, RoutedEventArgs e) {
            editPanelCheckOrCondi(sender, tbCheckFormula, "CheckFormula");
        }

        /// <summary>
        /// Needs a current table. The schematron map is built on demand, and if it is still null
        /// afterwards (dialog cancelled or build failed) the method stops. The dialog starts with
        /// the rules already listed in currGrid.Test ticked. On OK the chosen numbers string goes
        /// both to tbTest and to the grid's Test.
        /// </summary>
        private void TestProperty_Click(object sender, RoutedEventArgs e) {
            if (this.currGrid == null) {
                engineLib.tell("нет выбранной таблицы");
                return;
            }

            if (mapShema == null) {
                createShematronAnyway();
            }

            if (mapShema == null) return;
            WinEditAsserts w = new WinEditAsserts(mapShema, shematronLastXsd);
            w.setCheckedRulesFromTest(currGrid.Test);
            w.Owner = getWindowOfThisPanel();
            if (w.ShowDialog() == true) {
                string asserts = w.getNumbers();
                tbTest.Text = asserts;
                currGrid.Test = asserts;
                setMody(true);
            }
        }

        /// <summary>
        /// данный диалог позволяет редактировать 3 условные выражения
        /// </summary>
        /// <param name="sender"></param>
        private void editPanelCheckOrCondi(object sender, TextBox tb, string propName) {
            // Opens a non-modal editor for the property named by propName. The current grid and
            // the window are captured in locals g and wf before Show, so the close handler writes
            // to the grid that was current when the dialog opened, even if the selection or
            // winFormula changes meanwhile. The value is set by property name through
            // PropHelper.setValue, and the window position is saved on close whatever the result.
            if (this.currGrid == null) {
                return;
            }

            winFormula = new WinEditFormula2018(currGrid, tb.Text, this, propName);
            winFormula.setJavaList(this.listJava);
            winFormula.Owner = getWindowOfThisPanel();
            CommonHelper.setLoadPosition(winFormula);
            GridSplittered2 g = this.currGrid;
            WinEditFormula2018 wf = winFormula;
            winFormula.onClose += (ww) => {
                if (ww.OkResult) {
                    string text = wf.getText();
                    tb.Text = text;
                    object o = g;
                    PropHelper.setValue(o, propName, text);

                    setMody(true);
                }

                CommonHelper.saveWinPosition(ww);
                winFormula = null;
            };
            winFormula.Show();
        }


        /// <summary>
        /// Java references are copied wrapped in '#' on both sides, for example "#calc#" for an
        /// item named calc.
        /// </summary>
        private void javaCopyWithSharp_Click(object sender, RoutedEventArgs e) {
            if (listBoxJava.SelectedItem == null) return;
            JavaItem ji = listBoxJava.SelectedItem as JavaItem;
            System.Windows.Clipboard.SetText("#" + ji.Name + "#");
        }

        /// <summary>
        /// Restriction references get only a leading '#', for example "#calc".
        /// </summary>
        private void restrCopyWithSharp_Click(object sender, RoutedEventArgs e) {
            if (listBoxRestricts.SelectedItem == null) return;
            JavaItem ji = listBoxRestricts.SelectedItem as JavaItem;
            System.Windows.Clipboard.SetText("#" + ji.Name);
        }

        private void opencode_Click(object sender, RoutedEventArgs e) {
            EditorExtender.openCode(this);
        }


        /// <summary>
        /// Writes Left|Top|Width|Height|maximized, for example "100|50|800|600|False". Numbers are
        /// formatted with the current culture, and restorePos_Click parses them with the same
        /// culture.
        /// </summary>
        private void mnuSavePos_Click(object sender, RoutedEventArgs e) {
            if (wParent == null) return;
            bool max = wParent.WindowState == WindowState.Maximized;
            string pos = string.Format("{0}|{1}|{2}|{3}|{4}", wParent.Left, wParent.Top, wParent.Width, wParent.Height,
                max);
            File.WriteAllText(posName, pos);
        }

        /// <summary>
        /// Does nothing without the file or a parent window. The fifth field is optional. Maximized
        /// is applied only when that field is true, and otherwise WindowState is left as it is.
        /// </summary>
        private void restorePos_Click(object sender, RoutedEventArgs e) {
            if (!File.Exists(posName) || wParent == null) return;
            string s = File.ReadAllText(posName);
            string[] mas = s.Split('|');
            wParent.Left = double.Parse(mas[0]);
            wParent.Top = double.Parse(mas[1]);
            wParent.Width = double.Parse(mas[2]);
            wParent.Height = double.Parse(mas[3]);
            if (mas.Length > 4) {
                bool max = bool.Parse(mas[4]);
                if (max) {
                    wParent.WindowState = WindowState.Maximized;
                }
            }
        }

        /// <summary>
        /// Shows the 1-based position, for example "2 из 5" for findId 1, then selects the tree
        /// node and the element and scrolls to it. Grids are also highlighted yellow. findId then
        /// moves on and wraps: with 3 matches it goes 0,1,2,0. The caller must ensure findList is
        /// non-empty and findId is in range.
        /// </summary>
        private void findShowElem(TextBlock tbFindRes) {
            tbFindRes.Text = string.Format("{0} из {1}", findId + 1, findList.Count);
            FindHelper fh = findList[findId];
            fh.item.IsSelected = true;
            FrameworkElement uc = fh.fe;
            selectFake(uc);
            uc.BringIntoView();
            bringElementDelayed(uc, tab1);
            if (uc is GridSplittered2) {
                ((uc as GridSplittered2) as Panel).Background = Brushes.Yellow;
            }

            findId++;
            if (findId == findList.Count) findId = 0;
        }

        /// <summary>
        /// 16.07.24 элементы оказывается прячут при промотке?
        /// 
        /// приходится ждать появления элемента на экране
        /// </summary>
        /// <param name="f"></param>
        public static void bringElementDelayed(FrameworkElement f, FrameworkElement container) {
            // Elements inside a scrolled container may not be on screen right after BringIntoView.
            // If not visible, a 200 ms timer repeats BringIntoView until the element is visible or
            // cc reaches 10. cc is checked before it is incremented, so there are at most 11
            // ticks, about 2.2 seconds.
            var isVisible = IsElementVisible(f, container);
            if (!isVisible) {
                int cc = 0;
                System.Windows.Threading.DispatcherTimer timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(200);
                timer.Tick += (ss, ev) => {
                    f.BringIntoView();
                    if (IsElementVisible(f, container) || cc == 10) {
                        timer.Stop();
                    }

                    cc++;
                };
                timer.Start();
            }
        }

        /// <summary>
        /// An element counts as visible if IsVisible holds and either its top-left or bottom-right
        /// corner, mapped into container coordinates, lies inside the container. A partly visible
        /// element therefore passes. The container must be a visual ancestor, or
        /// TransformToAncestor throws.
        /// </summary>
        private static bool IsElementVisible(FrameworkElement element, FrameworkElement container) {
            if (!element.IsVisible)
                return false;

            Rect bounds = element.TransformToAncestor(container).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
            Rect rect = new Rect(0.0, 0.0, container.ActualWidth, container.ActualHeight);
            return rect.Contains(bounds.TopLeft) || rect.Contains(bounds.BottomRight);
        }

        /// <summary>
        /// если в шаре ок, тогда выплюнется новый mapShema.
        /// </summary>
        private void createShematronAnyway() {
            // If no schema path is known, loadManager runs, and a failure stops here. A blank or
            // missing schema file sends the user to the schema-selection dialog. Otherwise the
            // rules are built directly from the file.
            shematronLastXsd = getShemaPath();

            if (shematronLastXsd == null) {
                bool ok0 = loadManager();
                if (!ok0) return;
            }


            if (String.IsNullOrWhiteSpace(shematronLastXsd) || !File.Exists(shematronLastXsd)) {
                selectShemaAndStartShematronDialog_Click(null, null);
            } else {
                createShematronRulesFromShema(shematronLastXsd);
            }
        }

        /// <summary>
        /// Makes independent copies of the tabs. Each holder's tab and the templates are written to
        /// XML, the templates are substituted, and a new GridSplittered2 is built from
        /// "tab/GridSplittered2". Holders with index -1 are skipped while still at the start of the
        /// list. After the first kept holder, an index -1 holder is skipped only if hidden. For
        /// example, indices -1,-1,0,-1(hidden),-1,1 keep the last four except the hidden one.
        /// </summary>
        private List<TabHolder> getCopies() {
            List<TabHolder> list = new List<TabHolder>();
            System.Collections.IEnumerable tabItems = getTabItems();
            int j = 0;
            bool loading = true;
            foreach (TabHolder ho in this.listTabHolders) {
                if (ho.index == -1 & loading) {
                    continue;
                }

                if (ho.index == -1 && ho.hidden) {
                    continue;
                }

                loading = false;
                Encoding enc = Encoding.UTF8;
                string s = CommonLib.XmlUtils.procXml(ROOT, true, enc, ww => {
                    writeOneTabItem(ww, ho.tabitem, j, null);
                    saveTemplatesToStream(ww);
                });
                // The first character of the produced XML string is removed before it is parsed.
                s = s.Substring(1);
                XmlDocument s2 = new XmlDocument();
                s2.LoadXml(s);
                XmlTemplater.substituteTemplatesIfNeeded(s2);
                GridSplittered2 g0 = new GridSplittered2();
                g0.initFromXml(s2.DocumentElement.SelectSingleNode("tab/GridSplittered2"));
                var g = new GridWrapper(g0);
                TabItem i = new TabItem();
                // The header falls back to "---" when the grid has no TagName, and the copy keeps
                // the original guid so it can be matched back to its holder.
                i.Header = g0.TagName ?? "---";
                i.Content = g;
                setStylesToAllElements(i);
                j++;
                TabHolder t = new TabHolder();
                t.tabitem = i;
                t.guid = ho.guid;
                list.Add(t);
            }

            return list;
        }

        /// <summary>
        /// отбирает только те формы Росстата, которые сейчас действующие - так, чтобы дате не была в будущем, а если есть два изменения, то берется
        /// последнее
        /// </summary>
        /// <returns></returns>
        private List<RsItem> getActualRosstatItems() {
            // Reads ref_rs.xml from CU_FOLDER and groups items by okud, form, idp and region,
            // keeping only the latest item of each group. That item is kept only if isModern
            // accepts it, and every rejection is logged with its reason.
            engineLib.log("======== НАЧИНАЕМ ОТБОР АКТУАЛЬНЫХ РОССТАТОВСКИХ ФОРМ ========");
            XmlDocument doc = new XmlDocument();
            string pp = CU_FOLDER;
            doc.Load(pp + "ref_rs.xml");
            var l = doc.DocumentElement.SelectNodes("item");
            var dic = new Dictionary<string, List<RsItem>>();
            foreach (XmlNode ss in l) {
                var at = ss.Attributes;
                // A missing region gives an empty last part, for example okud A, form B and idp C
                // give "A_B_C_".
                string key = at["okud"].Value + "_" + at["form"].Value + "_" + at["idp"].Value + "_" + at["region"]?.Value;
                if (dic.ContainsKey(key)) {
                    dic[key].Add(new RsItem(ss));
                } else {
                    dic.Add(key, new List<RsItem>() { new RsItem(ss) });
                }
            }

            List<RsItem> newlist = new List<RsItem>();
            foreach (string key in dic.Keys) {
                var list = dic[key];
                if (list.Count > 1) {
                    // Dates are parsed after replacing '-' with '.', using the current culture.
                    // After the ascending sort, Last() is the latest. Single-item groups need no
                    // sort.
                    list.Sort((r1, r2) => {
                        DateTime t1 = DateTime.Parse(r1.date.Replace("-", "."));
                        DateTime t2 = DateTime.Parse(r2.date.Replace("-", "."));
                        return t1.CompareTo(t2);
                    });
                }

                RsItem ri1 = list.Last();
                string reason;
                bool good = ri1.isModern(pp, out reason);
                if (good) {
                    newlist.Add(ri1);
                } else {
                    engineLib.log("пропустили " + ri1.item.Attributes["okud"].Value + ", " + ri1.item.Attributes["date"].Value + ", " + ri1.item.Attributes["filename"].Value +
                                  ", " + ri1.item.Attributes["title"].Value + " по причине: " + reason);
                }
            }

            engineLib.log("======== ЗАКОНЧИЛИ ОТБОР АКТУАЛЬНЫХ РОССТАТОВСКИХ ФОРМ ========");
            return newlist;
        }

        /// <summary>
        /// Runs the list preview generation and shows any exception as full text instead of passing
        /// it to runEx.
        /// </summary>
        private void testButton_Click(object sender, RoutedEventArgs e) {
            try {
                generateRosstatByListPreview_Click(null, null);
            } catch (Exception ee) {
                tell(ee.ToString());
            }
        }

        private void cloneTableStyle_click(object sender, RoutedEventArgs e) { }

        /// <summary>
        /// Starts a fresh search for the clipboard text. Resetting findId to -1 makes findSomething
        /// rebuild the match list instead of stepping through the old one.
        /// </summary>
        private void btnFindPast_Click(object sender, RoutedEventArgs e) {
            findId = -1;
            tbFind.Text = Clipboard.GetText();
            btnFind_Click(null, null);
        }

        private void insertTooltip_Click(object sender, RoutedEventArgs e) {
            addToolTip();
        }


        /// <summary>
        /// On OK the encoded string from the XSD dialog replaces the clipboard text.
        /// </summary>
        private void MenuItem_Click_8(object sender, RoutedEventArgs e) {
            WinCreateFromXsd w = new WinCreateFromXsd();
            w.Owner = getWindowOfThisPanel();
            if (w.ShowDialog() == true) {
                string s = w.getEncodedString();
                Clipboard.SetText(s);
            }
        }

        private void MenuPasteTableAtTop_click(object sender, RoutedEventArgs e) {
            pasteTopOrBottom(false);
        }

        /// <summary>
        /// Shows the current table's serialized form in a message.
        /// </summary>
        private void MenuTableSerialize_Click(object sender, RoutedEventArgs e) {
            processCurrTable(g => {
                string ser = g.getSerialized();
                engineLib.tell(ser);
            });
        }

        /// <summary>
        /// Toggles the selected tab's block mark. An already-marked tab has its Tag cleared.
        /// Otherwise the user is asked for a name, which is stored in the Tag after the "block_"
        /// prefix.
        /// </summary>
        private void makeTabAsBlock_Click(object sender, RoutedEventArgs e) {
            TabItem ti = tab1.SelectedItem as TabItem;
            PanelEditTabHeader ha = ti.Header as PanelEditTabHeader;
            if (isTabItemBlock(ti)) {
                ti.Tag = null;
                ha.setBlock(false, ti);
            } else {
                //нет, нужно спросить
                string s = FormAskString.askString();
                makeTabAsBlock(ti, s);
            }

            setMody(true);
        }


        /// <summary>
        /// The first line of the text file is a common prefix, and every further line is "old-new".
        /// Every BarcodeFake in all tabs whose TagName has 8 characters and equals prefix+old is
        /// renamed to prefix+new. For example, prefix "12" and line "345678-345679" turn "12345678"
        /// into "12345679". The tag is read once per element, so chains such as "1-2" then "2-3" do
        /// not cascade.
        /// </summary>
        private void barcodes_Click(object sender, RoutedEventArgs e) {
            OpenFileDialog of = new OpenFileDialog();
            of.Title = "Выберите текстовый файл с соответствиями старых кодов новым";
            of.Filter = "*.txt|*.txt";
            if (of.ShowDialog() == true) {
                string[] all = File.ReadAllLines(of.FileName);
                List<string> lst = new List<string>(all);
                string pre = lst[0];
                lst.RemoveAt(0);
                processNodes(tree1, (ho, ite) => {
                    processElements(ho.tabitem, ui => {
                        if (ui is WpfFormsLib.classes.fake.boxes.BarcodeFake) {
                            var ta = (ui as WpfFormsLib.classes.fake.boxes.BarcodeFake).TagName;
                            if (ta.Length != 8) return;
                            lst.ForEach(s => {
                                string[] ss = s.Split('-');
                                string from = pre + ss[0];
                                string to = pre + ss[1];
                                if (ta == from) {
                                    (ui as WpfFormsLib.classes.fake.boxes.BarcodeFake).TagName = to;
                                }
                            });
                        }
                    });
                });
                tell("замена штрихкодов завершена");
                setMody(true);
            }
        }

        /// <summary>
        /// Same toggle as the block mark, but a tab is marked with the "root_" prefix and the ROOT
        /// name, with no question asked.
        /// </summary>
        private void makeTabAsRoot_Click(object sender, RoutedEventArgs e) {
            TabItem ti = tab1.SelectedItem as TabItem;
            PanelEditTabHeader ha = ti.Header as PanelEditTabHeader;
            if (isTabItemRoot(ti)) {
                ti.Tag = null;
                ha.setRoot(false, ti);
            } else {
                makeTabAsRoot(ti, ROOT);
            }

            setMody(true);
        }

        /// <summary>
        /// The Tag string carries the mark, and the header shows it through setBlock.
        /// </summary>
        private void makeTabAsBlock(TabItem t, string ss) {
            t.Tag = "block_" + ss;
            PanelEditTabHeader ha = t.Header as PanelEditTabHeader;
            ha.setBlock(true, t);
        }

        /// <summary>
        /// The Tag holds "root_" plus the given name, and the header shows it through setRoot.
        /// </summary>
        private void makeTabAsRoot(TabItem t, string ss) {
            t.Tag = "root_" + ss;
            PanelEditTabHeader ha = t.Header as PanelEditTabHeader;
            ha.setRoot(true, t);
        }

        /// <summary>
        /// Case-insensitive substring match. Attribute fakes are checked on TagName, Id and Check,
        /// and grids on TagName and Id. Empty search text matches every element with any non-null
        /// checked field, because Contains("") is true.
        /// </summary>
        private void btnFind_Click(object sender, RoutedEventArgs e) {
            try {
                string s = tbFind.Text.ToLower();
                findSomething(tbFindRes, fe => {
                    if (fe is IFakeAttrib) {
                        IFakeAttrib ia = fe as IFakeAttrib;
                        return ia.TagName != null && ia.TagName.ToLower().Contains(s)
                               || ia.Id != null && ia.Id.ToLower().Contains(s)
                               || ia.Check != null && ia.Check.ToLower().Contains(s);
                    } else if (fe is GridSplittered2) {
                        GridSplittered2 ia = fe as GridSplittered2;
                        return ia.TagName != null && ia.TagName.ToLower().Contains(s)
                               || ia.Id != null && ia.Id.ToLower().Contains(s);
                    } else return false;
                });
            } catch (Exception e1) {
                engineLib.runEx(e1);
            }
        }

        /// <summary>
        /// Index of the next match to show. -1 means no current match list.
        /// </summary>
        private int findId {
            get => fi;
            set => fi = value;
        }

        /// <summary>
        /// Returns every index from cur to the end, then from 0 up to cur-1. For example, cur 2 and
        /// total 5 give 2,3,4,0,1, and total 0 gives an empty list.
        /// </summary>
        List<int> getIndicesFromCenter(int cur, int total) {
            List<int> indices = new List<int>();

            // Добавляем индексы, начиная с текущей позиции до конца массива
            for (int i = cur; i < total; i++)
                indices.Add(i);

            // Добавляем индексы, начиная с начала массива до текущей позиции - 1
            for (int i = 0; i < cur; i++)
                indices.Add(i);

            return indices;
        }

        /// <summary>
        /// With a live match list (findId not -1), this only shows the next match. Otherwise it
        /// gathers all tree nodes plus the top-level template holders and starts at the node whose
        /// guid equals tbRazdelGuid, or at 0. Matches are collected in that rotated order, so the
        /// first hit shown is from the current section.
        /// </summary>
        private void findSomething(TextBlock tbFindRes, Func<FrameworkElement, bool> isGood) {
            if (findId != -1) {
                findShowElem(tbFindRes);
                return;
            }

            findList.Clear();
            List<NodeInfo> nodes = new List<NodeInfo>();
            processNodes(tree1, (holder, item1) => {
                NodeInfo n1 = new NodeInfo {
                    holder = holder,
                    item = item1
                };
                nodes.Add(n1);
            });

            // Top-level tree items carry their TabHolder in Tag. Template holders among them are
            // added explicitly so they are searched too.
            foreach (var anItem in tree1.Items) {
                TreeViewItem item1 = anItem as TreeViewItem;
                TabHolder tg = item1.Tag as TabHolder;
                if (tg.isTemplate) {
                    NodeInfo ni = new NodeInfo { holder = tg, item = item1 };
                    nodes.Add(ni);
                }
            }

            //это элемент, из которого мы прицелимся в другие глубины
            int idxSelectedTemplate = 0;
            for (int i = 0; i < nodes.Count; i++) {
                if (nodes[i].holder.guid == tbRazdelGuid.Text) {
                    idxSelectedTemplate = i;
                    break;
                }
            }

            List<int> idxs = getIndicesFromCenter(idxSelectedTemplate, nodes.Count);

            foreach (var idx1 in idxs) {
                NodeInfo ni = nodes[idx1];

                processElements(ni.holder.tabitem, (u) => {
                    if (u is IFakeAttrib || u is GridSplittered2) {
                        if (isGood(u as FrameworkElement)) {
                            findList.Add(new FindHelper {
                                fe = u as FrameworkElement,
                                item = ni.item
                            });
                        }
                    }
                });
            }

            // With no matches findId stays -1, so the next search rebuilds the list again.
            if (findList.Count == 0) {
                tbFindRes.Text = "не найдено";
            } else {
                findId = 0;
                findShowElem(tbFindRes);
            }
        }


        /// <summary>
        /// Any edit of the search text invalidates the current match list.
        /// </summary>
        private void tbFind_TextChanged(object sender, TextChangedEventArgs e) {
            findId = -1;
        }

        /// <summary>
        /// Enter works like the Find button. Because findId stays set, repeated Enter presses step
        /// through the matches.
        /// </summary>
        private void tbFind_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return) {
                btnFind_Click(null, null);
            }
        }
    }
}
