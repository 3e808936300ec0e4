/*
 * Supports editing of attribute fields in the form editor. It locates a field by a
 * backslash-separated path through the section tree and fills field descriptions from XSD
 * annotations or from numeric line-code labels beside a field. It also turns C#-style formulas
 * into JavaScript and evaluates them with Jint, edits barcode tags, and runs the online generator
 * found through ref_rs.xml. Walking the form goes through processNodes, which hands over each tree
 * node with its TabHolder, and processElements, which visits every UI element on that holder's
 * tabitem. Any edit calls setMody(true) to mark the document modified, and bulk actions report
 * their count with tell.
 */
using CommonWpfLib.utils;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using CommonLib.util;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes;
using WpfFormsLib.classes.editor.win;
using WpfFormsLib.classes.editor;
using Jint;
using Jint.Native;
using WpfFormsLib.classes.editor.shema;
using WpfFormsLib.classes.editor.html;
using WpfFormsLib.classes.nabivalka.panelext;
using CommonLib.XSD.forms;
using CommonLib.XSD;
using WpfFormsLib.forms;
using WpfFormsLib.classes.fake.boxes;

namespace WpfFormsLib.classes.editor
{
    #region// --------------------EditorPanel2018--------------------------
    /// <summary>
    /// Логика взаимодействия для EditorPanel2018.xaml
    /// </summary>
    public partial class EditorPanel2018 : UserControl, IEditorPanel
    {
        #region // ----------Вспомогательные методы---------------


        /// <summary>
        /// Unchecking drops the held path and clears its displays. Checking captures the last
        /// segment of tbXpath as the held element.
        /// </summary>
        private void cbHoldElement_Click(object sender, RoutedEventArgs e)
        {
            if (cbHoldElement.IsChecked == false)
            {
                holdedPath = null;
                tbHoldedElem.Text = "";
                btnFindHolded.IsEnabled = false;
                tbRelativePath.Text = "";
            }
            else
            {
                // With an empty tbXpath nothing is captured, so holdedPath keeps its previous
                // value and btnFindHolded keeps its previous state.
                if (!string.IsNullOrWhiteSpace(tbXpath.Text))
                {
                    string[] list = tbXpath.Text.Split('\\');
                    // The "@" prefix in the displayed name depends on tbSobaka. The stored path
                    // below always gets "@" on its last segment.
                    if (tbSobaka.Text == "@")
                    {
                        tbHoldedElem.Text = "@" + list.Last().Trim();
                    }
                    else tbHoldedElem.Text = list.Last().Trim();
                    // Example: " R \ A \ x " becomes ["R","A","x"] and then holdedPath "R\A\@x",
                    // which is the form findAtribByXpath expects.
                    list = list.Select(a => a.Trim()).ToArray();
                    list[list.Length - 1] = "@" + list.Last().Trim();
                    holdedPath = string.Join("\\", list);
                    btnFindHolded.IsEnabled = true;
                }

            }

        }
        /// <summary>
        /// The first segment names the root item tree1.Items[0], where the search starts, so it is
        /// dropped before find1 descends from that root.
        /// </summary>
        private void findAtribByXpath(string s)
        {

            List<string> list = new List<string>(s.Split('\\'));
            list.RemoveAt(0);
            TreeViewItem root = tree1.Items[0] as TreeViewItem;
            find1(root, list);

        }
        /// <summary>
        /// Finds a field by section tag and attribute tag name; returns null when no section
        /// matches or the section has no such field.
        /// </summary>
        private AttribFakeGeneric findAtribByXpath2(string razdAbs, string atr, Func<TreeViewItem, bool> isMatch = null)
        {
            TabItem tabItem = null;
            // The callback does not stop at the first hit, so when several nodes carry the same
            // tag and pass isMatch, the last one visited wins.
            processNodes((TabHolder ho, TreeViewItem ite) =>
            {
                if (ho.tag == razdAbs)
                {
                    if (isMatch == null || isMatch(ite))
                    {
                        tabItem = ho.tabitem;
                    }
                }
            });
            if (tabItem == null) return null;
            AttribFakeGeneric resu = null;
            processElements(tabItem, (UIElement ui) =>
            {
                // Once a field is found, the remaining elements are skipped, so the first field
                // with a matching TagName is returned.
                if (resu != null) return;
                if (ui is AttribFakeGeneric)
                {
                    AttribFakeGeneric af = ui as AttribFakeGeneric;
                    if (af.TagName == atr) resu = af;
                }
            });
            return resu;
        }
        /// <summary>
        /// Recursive descent: each level consumes the leading segment if a child node has that tag.
        /// When no child matches, the remaining segments are taken as a path inside the current
        /// node's tab.
        /// </summary>
        private void find1(TreeViewItem node, List<string> list)
        {
            TreeViewItem ss = null;
            foreach (TreeViewItem item in node.Items)
            {
                // Every child item is expected to carry a TabHolder in its Tag; the match is on
                // its tag, not its display name.
                TabHolder th = item.Tag as TabHolder;
                if (th.tag == list[0])
                {
                    ss = item;
                    break;
                }
            }
            // The list is shared across the recursion, so removing the head here shortens the path
            // seen by deeper calls.
            if (ss != null)
            {
                list.RemoveAt(0);
                find1(ss, list);
            }

            else
            {
                // Example: with segments ["A","B","@x"] where A and B are child nodes, the search
                // stops at B with ["@x"] left, and leave becomes "B\@x".
                TabHolder th = node.Tag as TabHolder;
                list.Insert(0, th.tag);
                string leave = string.Join("\\", list);
                AttribFakeGeneric target = null;

                processElements(th.tabitem, (UIElement ui) =>
                {
                    if (target != null) return;
                    if (ui is AttribFakeGeneric)
                    {
                        AttribFakeGeneric af = ui as AttribFakeGeneric;
                        // The element path from getPathOnTabItem uses "/" and must start with the
                        // tab's tag, so it is converted to "\" before comparing with leave.
                        string path = getPathOnTabItem(ui, true);
                        path = path.Replace("/", "\\");
                        if (leave == path)
                        {
                            target = af;
                        }
                    }
                });
                if (target == null)
                {
                    // Reports "не нашли" (not found) when no field on that tab has exactly that
                    // path.
                    tell("не нашли");
                }
                else
                {
                    // The node is selected first, then the found field gets the same handling as a
                    // user click.
                    node.IsSelected = true;
                    emulateClick(target);
                }
            }



        }
        /// <summary>
        /// Any exception from the path search, for example a malformed held path, is passed to
        /// runEx instead of leaving the click handler.
        /// </summary>
        private void btnFindHolded_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                findAtribByXpath(holdedPath);

            }
            catch (Exception ex)
            {
                runEx(ex);
            }


        }
        private void Button_Click_38(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(tbRelativePath.Text.Trim());
        }
        /// <summary>
        /// Unlike findAtribByXpath2, this matches the section by its display name and keeps the
        /// first match. It then returns the first field with the given TagName, or null.
        /// </summary>
        public AttribFakeGeneric getFakeByRazdelAndAtrib(string razdelDisplayName, string atr)
        {
            TabItem ti = null;
            processNodes((ItemsControl)tree1, (ho, it) =>
            {
                // Stops at the first node whose display name matches; later nodes with the same
                // display name are ignored.
                if (ti != null) return;
                if (ho.display == razdelDisplayName)
                {
                    ti = ho.tabitem;
                }
            });
            if (ti == null) return null;
            AttribFakeGeneric one = null;

            processElements(ti, (UIElement ui) =>
            {
                if (one != null) return;
                if (ui is AttribFakeGeneric)
                {
                    AttribFakeGeneric af = ui as AttribFakeGeneric;
                    if (af.TagName == atr)
                    {
                        one = af;
                    }
                }
            });
            return one;
        }


        #endregion
        //---------------кнопки для атрибута-----------------
        private void MenuItem_Click_9(object sender, RoutedEventArgs e)
        {
            try
            {
                // Appends the marker " ZERO_FOR_CHECK " to each selected attribute field's Descr
                // unless it is already there. A null Descr simply becomes the marker, because +=
                // on a null string yields the suffix.
                for (int j = 0; j < listSelectedFakes.Count; j++)
                {
                    IFake fu = listSelectedFakes[j];
                    if (fu is AttribFakeGeneric && ((fu as AttribFakeGeneric).Descr == null || !(fu as AttribFakeGeneric).Descr.Contains("ZERO_FOR_CHECK")))
                    {

                        (fu as AttribFakeGeneric).Descr += " ZERO_FOR_CHECK ";
                    }
                    // Called on every pass of the loop, including for selected items that are not
                    // attribute fields.
                    setMody(true);

                }
            }
            catch (Exception exc)
            {
                engineLib.runEx(exc);
            }
        }
        private void MenuItem_Click_10(object sender, RoutedEventArgs e)
        {
            try
            {
                // Makes the two selected attributes conditionally required on each other, so
                // exactly two must be selected.
                if (listSelectedFakes.Count != 2)
                {
                    engineLib.tell("должно быть выбрано 2 атрибута");
                    return;
                }
                // Each field's CondiReq names the other field. For tags "a" and "b" the first gets
                // "[..\@b]"=="" and the second "[..\@a]"=="", each followed by the same comment
                // text. If a selected item is not an AttribFakeGeneric, the cast yields null and
                // the resulting exception goes to runEx.
                string attr1 = listSelectedFakes[0].TagName;
                string attr2 = listSelectedFakes[1].TagName;
                ((listSelectedFakes[0]) as AttribFakeGeneric).CondiReq = string.Format("\"[..\\@{0}]\"==\"\" /*==если не заполнена строка ХХХ==*/", attr2);
                ((listSelectedFakes[1]) as AttribFakeGeneric).CondiReq = string.Format("\"[..\\@{0}]\"==\"\" /*==если не заполнена строка ХХХ==*/", attr1);


                setMody(true);

            }
            catch (Exception exc)
            {
                engineLib.runEx(exc);
            }
        }
        private void Hyperlink_Click_1(object sender, RoutedEventArgs e)
        {
            // Copies the style name shown for the current field, for pasting onto other fields
            // with Hyperlink_Click_2.
            Clipboard.SetText(tbUpperAtribStyleInformer.Text.Trim());
        }
        /// <summary>
        /// Applies the style whose name exactly equals the clipboard text (not trimmed) to all
        /// selected fields. Nothing happens when the clipboard is blank, no style matches, or
        /// nothing is selected.
        /// </summary>
        private void Hyperlink_Click_2(object sender, RoutedEventArgs e)
        {
            try
            {
                string name = Clipboard.GetText();
                if (string.IsNullOrWhiteSpace(name)) return;
                StyleInfo trg = null;
                foreach (StyleInfo vi in listBoxStyles.Items)
                {
                    if (vi.getName() == name)
                    { trg = vi; break; }
                }
                if (trg != null && listSelectedFakes.Count > 0)
                {
                    setStyleToSelectedFakes(trg);
                }
            }
            catch (Exception exc)
            {
                engineLib.runEx(exc);
            }
        }
        private void Hyperlink_Click_styleedit(object sender, RoutedEventArgs e)
        {
            // Opens the editor for the style named in the informer. It selects that style in
            // listBoxStyles and then calls btnChangeStyle_Click with null arguments, which works
            // from the selected item.
            string name = tbUpperAtribStyleInformer.Text.Trim();
            StyleInfo trg = null;
            foreach (StyleInfo vi in listBoxStyles.Items)
            {
                if (vi.getName() == name)
                { trg = vi; break; }
            }
            if (trg != null)
            {

                listBoxStyles.SelectedItem = trg;
                btnChangeStyle_Click(null, null);
            }
        }
        /// <summary>
        /// Collects every text and date field on the section nodes and templates, each with its
        /// full path: the tree hierarchy tags joined by "/", followed by the field's path on its
        /// tab.
        /// </summary>
        private List<FieldInfo> getFieldsForDescription()
        {
            List<FieldInfo> resu = new List<FieldInfo>();
            processNodesAndTemplates((ho, item) =>
            {
                List<string> l1 = null;

                l1 = getPathOfHierar(item);

                string path0 = string.Join("/", l1);
                processElements(ho.tabitem, (UIElement ui) =>
                {
                    if (ui is TextBoxFake || ui is DateTimeFake)
                    {
                        AttribFakeGeneric atrFake = ui as AttribFakeGeneric;
                        // Fields that wrap inner text or are inner text are asked for a different
                        // form of path than ordinary attribute fields.
                        bool isGotovaya = !atrFake.IsInnerWrap && !atrFake.IsInnerText;
                        string path = getPathOnTabItem(ui, isGotovaya);
                        // Example: hierarchy ["A","B"] gives path0 "A/B", and a tab path "C/@x"
                        // becomes "A/B/C/@x". Top-level sections have an empty path0, so their tab
                        // path is used unchanged.
                        if (string.IsNullOrWhiteSpace(path0))
                        {
                        }
                        else path = path0 + "/" + path;
                        resu.Add(new FieldInfo() { path = path, field = ui as AttribFakeGeneric, });
                    }
                });
            });

            return resu;
        }

        /// <summary>
        /// Walks up the logical Parent chain until the parent is the TreeView itself, putting each
        /// ancestor item's tag in front. The item's own tag is not included, and a top-level item
        /// yields an empty list.
        /// </summary>
        private List<string> getPathOfHierar(TreeViewItem item)
        {

            List<string> list = new List<string>();
            ItemsControl current = item;
            // Example: for root → A → item, the loop adds A's tag and then root's tag, giving
            // [root, A].
            while (!(current.Parent is TreeView))
            {
                TreeViewItem tvi = current.Parent as TreeViewItem;
                TabHolder th = tvi.Tag as TabHolder;
                list.Insert(0, th.tag);
                current = current.Parent as ItemsControl;
            }
            return list;
        }


        private void setFieldDescriptions_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // The schema manager is loaded on first use; if loading fails, the command stops
                // without changes.
                if (shemaManager == null)
                {
                    bool resu = loadManager();
                    if (!resu) return;
                }
                List<FieldInfo> fields = getFieldsForDescription();
                int cnt = 0;
                foreach (var f in fields)
                {
                    // Each field path is looked up in the schema. Fields with no attribute info,
                    // no schema node, or no xs:documentation are skipped.
                    AtrInfo at = shemaManager.getAtribInfoForDescription(f.path);
                    if (at != null)
                    {
                        if (at.NodeAtrib != null)
                        {
                            // The xs prefix resolves through the manager's namespace table at.nsm;
                            // only the first documentation node's trimmed text is used.
                            XmlNodeList nl33 = at.NodeAtrib.SelectNodes("xs:annotation/xs:documentation", at.nsm);
                            if (nl33.Count > 0)
                            {
                                // Existing text is replaced only when it is blank or begins with
                                // "auto:"; any other description is kept.
                                if (string.IsNullOrWhiteSpace(f.field.RefErrDescr) || f.field.RefErrDescr.StartsWith("auto:"))
                                {

                                    f.field.RefErrDescr = AUTO_DESCR_BEGIN + nl33[0].InnerText.Trim();
                                    cnt++;
                                }
                                else
                                {
                                    // по умолчанию не перезаписывать
                                }
                            }
                        }
                    }
                }
                // The document is marked modified only when at least one description was written,
                // but the count is always reported.
                if (cnt > 0)
                {
                    setMody(true);
                }

                tell("Расставлено описаний: " + cnt);
            }
            catch (Exception ex3)
            {
                engineLib.runEx(ex3);
            }


        }
        /// <summary>
        /// очищает авто-пояснения у полей
        /// </summary>
        private void clearAutoDescriptions_Click(object sender, RoutedEventArgs e)
        {
            // Matching descriptions are set to an empty string, not null. The count decides
            // whether the document is marked modified.
            List<FieldInfo> fields = getFieldsForDescription();
            int cnt = 0;
            foreach (var f in fields)
            {
                if (f.field.RefErrDescr != null && f.field.RefErrDescr.StartsWith(AUTO_DESCR_BEGIN)) // чтобы не стирать пояснения, введённые вручную
                {
                    f.field.RefErrDescr = "";
                    cnt++;
                }
            }
            if (cnt > 0) setMody(true);
            tell("Очищено пояснений: " + cnt);

        }
        /// <summary>
        /// показывает список авто-описаний и позволяет их удалить по выбору
        /// </summary>
        private void edit_auto_descriptions_Click(object sender, RoutedEventArgs e)
        {
            // Only fields whose description starts with AUTO_DESCR_BEGIN are passed to the modal
            // dialog, which is owned by wParent.
            List<FieldInfo> fields = getFieldsForDescription();
            List<FieldInfo> fieldsAutoDesr = new List<FieldInfo>();
            int cnt = 0;
            foreach (var f in fields)
            {
                if (f.field.RefErrDescr != null && f.field.RefErrDescr.StartsWith(AUTO_DESCR_BEGIN)) // чтобы не стирать пояснения, введённые вручную
                {
                    fieldsAutoDesr.Add(f);
                    cnt++;
                }
            }
            WinEditAutoDescriptions win = new WinEditAutoDescriptions(fieldsAutoDesr);
            win.Owner = wParent;
            win.ShowDialog();
        }
        #region // -------------отображение формулы C#---
        /// <summary>
        /// Rewrites C# calls into JavaScript as plain text: double.Parse, long.Parse and int.Parse
        /// become Number, .Round becomes .round, .Replace becomes .replace. It also drops an L or d
        /// suffix written right after "]".
        /// </summary>
        private void replaceForJava(ref string formula1)
        {
            formula1 = formula1.Replace("double.Parse(", "Number(");
            formula1 = formula1.Replace(".Round(", ".round(");
            formula1 = formula1.Replace(".Replace(", ".replace(");
            if (formula1.Contains("]L"))
            {
                // Example: "Math.Round([a]L/2)" becomes "Math.round([a]/2)". The Contains checks
                // only skip work and do not change the result.
                formula1 = formula1.Replace("]L", "]");
            }
            if (formula1.Contains("]d"))
                formula1 = formula1.Replace("]d", "]");
            if (formula1.Contains("long.Parse(")) formula1 = formula1.Replace("long.Parse(", "Number(");
            if (formula1.Contains("int.Parse(")) formula1 = formula1.Replace("int.Parse(", "Number(");

        }
        private void checkSharpForJava_click(object sender, RoutedEventArgs e)
        {
            try
            {
                string formula1 = tbJava.Text;
                replaceForJava(ref formula1);


                // Every text box reference found in the formula, and the word VALUE, is replaced
                // by 1, so the script runs with dummy inputs.
                List<string> list1 = CalcedUni.getTextBoxesStrings(formula1);
                foreach (string ss in list1)
                {
                    formula1 = formula1.Replace(ss, "1");
                }
                formula1 = formula1.Replace("VALUE", "1");
                // The box now holds the converted formula with these substitutions instead of what
                // was typed.
                tbJava.Text = formula1;


                Engine g = new Engine();
                var script = formula1;
                // Jint runs the text as a script, and the completion value of the last statement
                // is shown. Syntax and runtime errors end up in the catch block, which shows the
                // exception text.
                JsValue result = g.Execute(script).GetCompletionValue();
                tell("результат: " + result.ToString());
            }
            catch (Exception exi)
            {
                tell(exi.ToString());
            }
        }
        #endregion
        private void btnShtrihkod_Click(object sender, RoutedEventArgs e)
        {

            // Barcode setup is done entirely by EditorExtender, which gets this panel.
            EditorExtender.setShtrihkod(this);
        }
        // ------выполнить скрипт
        private void click_extra(object sender, RoutedEventArgs e)
        {
            // The clicked control is passed along with this panel, so runViaTag receives the
            // sender itself.
            Control cc = sender as Control;
            EditorExtender.runViaTag(this, cc);
        }
        #region //-----------необходимость дорисовки пунктира сбоку--------
        private void Hyperlink_Click_3(object sender, RoutedEventArgs e)
        {
            // Writes the NO_LINK marker into the part name box, asking first only when the box
            // already holds text. setAfterEnter then applies it as pressing Enter would.
            if (tbPartName.Text.Trim().Length > 0)
            {
                if (!ask("Заменить уже имеющееся значение?"))
                {
                    return;
                }
            }
            tbPartName.Text = "NO_LINK";
            setAfterEnter(tbPartName);
            setMody(true);
        }
        #endregion
        /// <summary>
        /// This overload handles keyboard focus and the next one handles mouse button events. Both
        /// select the whole text for quick overwriting.
        /// </summary>
        private void tbDisplayName_GotFocus(object sender, RoutedEventArgs e)
        {

            (sender as TextBox).SelectAll();
        }
        private void tbDisplayName_GotFocus(object sender, MouseButtonEventArgs e)
        {

            (sender as TextBox).SelectAll();
        }

        /// <summary>
        /// Visits every element on the tab of every node that processNodes reports.
        /// </summary>
        public void processNodesAndElements(Action<UIElement> act)
        {
            processNodes((ho, ite) =>
            {
                processElements(ho.tabitem, act);
            });
        }
        /// <summary>
        /// Top-level tree items after the first are handled as templates here. Each one is visited
        /// only through its own tab.
        /// </summary>
        public void processNodesAndElementsIncludeTemplates(Action<UIElement> act)
        {
            processNodesAndElements(act);
            if (tree1.Items.Count > 1)
            {
                for (int jj = 1; jj < tree1.Items.Count; jj++)
                {
                    TreeViewItem tvi = tree1.Items[jj] as TreeViewItem;
                    TabHolder th = tvi.Tag as TabHolder;
                    processElements(th.tabitem, act);
                }
            }
        }
        public void processNodes(Action<TabHolder, TreeViewItem> act)
        {
            processNodes(tree1, act);
        }

        /// <summary>
        /// Returns 1 after writing "Код строки" plus the code into the field's RefErrDescr,
        /// otherwise 0. The code is taken from a label cell directly to the left in the same grid
        /// row. This relies on the fixed nesting in which the third and fourth ancestors from
        /// getAncestors are the BorderSplit cell and the GridSplittered2 grid.
        /// </summary>
        private int set_line_code(AttribFakeGeneric u)
        {
            int resu = 0;
            List<DependencyObject> list = CommonWpfLib.utils.CommonHelper.getAncestors(u);
            GridSplittered2 grp = list[3] as GridSplittered2;
            BorderSplit bor = list[2] as BorderSplit;
            int col = Grid.GetColumn(bor);
            int row = Grid.GetRow(bor);
            // Fields in column 0 have no cell to their left and are left unchanged.
            if (col > 0)
            {
                foreach (UIElement ne in grp.Children)
                {
                    if (ne is Border)
                    {
                        int row1 = Grid.GetRow(ne);
                        int col1 = Grid.GetColumn(ne);
                        if (row1 == row)
                        {
                            if (col1 == col - 1)
                            {

                                // The neighbouring cell is a Border whose child Border holds a
                                // Panel. Only a panel with exactly one TextBlock counts as a
                                // label.
                                Panel p2 = (((ne as Border).Child as Border).Child) as Panel;
                                if (p2.Children.Count == 1)
                                {
                                    if (p2.Children[0] is TextBlock)
                                    {
                                        TextBlock tb = (p2.Children[0] as TextBlock);
                                        // The TextBlock's inlines are joined with spaces. Only
                                        // text made of digits counts, so a label "0120" gives the
                                        // description "Код строки 0120".
                                        string sss = CommonWpfLib.utils.CommonHelper.getInlinesTextsOneString(tb, " ");
                                        if (!string.IsNullOrWhiteSpace(sss))
                                        {
                                            if (CommonUtils.isDigitString(sss))
                                            {
                                                AttribFakeGeneric af = u as AttribFakeGeneric;
                                                af.RefErrDescr = "Код строки " + sss.Trim();
                                                resu = 1;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
            return resu;
        }
        /// <summary>
        /// Расставляет коды строк в пояснениях к полям
        /// </summary>
        private void set_line_codes()
        {
            int cc = 0;
            this.processNodes((ho, ite) =>
             {

                 processElements(ho.tabitem, u =>
                 {
                     if (u is AttribFakeGeneric)
                     {
                         // Section nodes only, not templates; cc counts the fields that got a
                         // code.
                         cc += set_line_code(u as AttribFakeGeneric);
                     }
                 });
             });
            if (cc > 0) setMody(true);
            tell("Расставлено: " + cc);
        }
        private void MenuItem_Click_11(object sender, RoutedEventArgs e)
        {
            // Asks first because codes replace any existing description, including text taken from
            // the schema.
            if (!ask("Для полей, слева от которых есть метки с кодами строк, эти коды будут вставлены в описания, возможно заменив уже существующие текстовые описания из схемы. Продолжить?"))
            {
                return;
            }
            set_line_codes();
        }
        private void insertLineCodeToDescr_Click(object sender, RoutedEventArgs e)
        {
            int cnt = 0;
            // Same as set_line_codes but limited to the selected fields.
            this.processSelectedFakes((IFake f) =>
             {

                 if (f is AttribFakeGeneric)
                 {
                     int ss = set_line_code(f as AttribFakeGeneric);
                     cnt += ss;
                 }
             });
            // When the single selected field got a code, emulateClick is run on it again, as after
            // a normal click on the field.
            if (cnt == 1 && this.listSelectedFakes.Count == 1)
            {
                this.emulateClick(listSelectedFakes[0]);
            }
            if (cnt > 0) setMody(true);
            tell("проставлено: " + cnt);
        }
        private void tbRazdelExtraData_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Stores the text into the current node's TabHolder on every change; nothing is stored
            // while no node is current.
            if (currentItemsControl == null) return;
            TreeViewItem ti = currentItemsControl as TreeViewItem;
            TabHolder tab = ti.Tag as TabHolder;
            tab.razdelExtraData = tbRazdelExtraData.Text;
            setMody(true);
        }

        private void tbBarcodeCurrent_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox cur = sender as TextBox;
            // Red until the text is exactly four characters long. Enter does not enforce this
            // length.
            cur.Foreground = cur.Text.Length == 4 ? Brushes.Black : Brushes.Red;
        }

        private void tbBarcodeCurrent_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // On Enter, keeps the first four characters of the BarcodeFake's TagName and replaces
            // the rest with the typed text. Example: "BC01xyz" with "0007" typed becomes
            // "BC010007". The TagName must have at least four characters.
            if (e.Key == Key.Return)
            {
                TextBox cur = sender as TextBox;
                if (cur.Tag != null)
                {
                    if (cur.Tag is BarcodeFake)
                    {

                        string ss = (cur.Tag as BarcodeFake).TagName.Substring(0, 4);
                        (cur.Tag as BarcodeFake).TagName = ss + cur.Text.Trim();
                        setMody(true);
                    }
                }
            }
        }
        /// <summary>
        /// Selecting on both mouse down and mouse up keeps the whole text selected after a click.
        /// </summary>
        private void tbBarcodeCurrent_MouseDown(object sender, MouseButtonEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        private void tbBarcodeCurrent_MouseUp(object sender, MouseButtonEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }
        private void cSharp_checkAll_Click(object sender, RoutedEventArgs e)
        {
            // Builds a name-to-text map from listSharp; Dictionary.Add throws if two entries share
            // a Name. The dialog's own check button is disabled and the check runs from the map
            // before the dialog is shown modally.
            WinSharp win = new WinSharp(listSharp);
            win.Owner = getWindowOfThisPanel();
            Dictionary<string, string> map = new Dictionary<string, string>();
            foreach (var v in listSharp)
            {
                map.Add(v.Name, v.Text);
            }
            win.disableCheckButt();
            win.checkFromMap(map);
            win.ShowDialog();
        }
        /// <summary>
        /// скопировать в буфер имя файла без расширения .09001 
        /// </summary>
        private void copyFilenameToBuffer_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is copied while the document has no file name.
            if (!string.IsNullOrWhiteSpace(currFilename))
            {
                // Removes the directory and only the last extension.
                var ss = Path.GetFileNameWithoutExtension(currFilename);
                Clipboard.SetText(ss);
            }
        }
        private void Button_Click_39(object sender, RoutedEventArgs e)
        {

        }
        private void run_thin_rs(string xml, out string scr)
        {
            scr = null;
            try
            {
                // The list is read from a path relative to the process's current directory. Any
                // failure, such as a missing file or a missing filename attribute, is passed to
                // runEx and scr stays null.
                var p1 = Path.GetFullPath(@"../../../ValmeVex/bin/Debug/CU/ref_rs.xml");
                XmlDocument docrs = new XmlDocument(); docrs.Load(p1);
                // прочитать настройку. если по периоду и региону ничего нет, ищем только по периоду
                RsInfo ri = getRsInfo(xml);
                // All five values come from the root attributes of the given xml; absent ones are
                // empty strings and must then match empty attributes.
                XmlNodeList list = docrs.DocumentElement.SelectNodes("item[@okud='" + ri.okud + "' and @form='" + ri.idf_form
                    + "' and @idp='" + ri.idp + "' and @region='" + ri.regeon + "' and @date='" + ri.date + "' ]");
                if (list.Count == 0)
                {
                    list = docrs.DocumentElement.SelectNodes("item[@okud='" + ri.okud + "' and @form='" + ri.idf_form
                     + "' and @idp='" + ri.idp + "' and @date='" + ri.date + "' ]");

                }
                if (list.Count == 0)
                {
                    tell("не найдено в ref_rs.xml узла по таким параметрам");
                    return;
                }
                // Only the first matching item is used. A missing notEmpty counts as true; when
                // present it must parse as a boolean.
                XmlAttribute a1xa = list[0].Attributes["notEmpty"];
                bool notEmpty1 = a1xa == null || bool.Parse(a1xa.Value);
                string filename1 = list[0].Attributes["filename"].Value;
                runThinByFilename(filename1, notEmpty1, ri.regeon, out scr);
            }
            catch (Exception e32)
            {
                engineLib.runEx(e32);
            }
        }
        private string runThinByFilename(RsItem ri)
        {
            // Same notEmpty rule as run_thin_rs; the region comes from the item, or is empty. The
            // generated script is discarded and the first result path is returned.
            XmlAttribute a1xa = ri.item.Attributes["notEmpty"];
            bool notEmpty1 = a1xa == null || bool.Parse(a1xa.Value);
            string reg1 = ri.item.Attributes["region"]?.Value ?? "";
            string ss1;
            string er = runThinByFilename(ri.fn, notEmpty1, reg1, out ss1);
            return er;
        }
        private string runThinByFilename(string fnNoExt, bool notEmpty, string region, out string scr)
        {
            scr = null;
            string fn = fnNoExt + ".cu";
            // Only the file name part of this path is handed to the online generator.
            string p2 = Path.GetFullPath(@"../../../ValmeVex/bin/Debug/CU/doc/rs/" + fn);
            string onlyFn = Path.GetFileName(p2);
            //запуск в онлайне
            string[] res = OnlineGeneratorRS.runRosstatOnline(onlyFn, notEmpty, region, this);
            // A null result from the generator means nothing is opened and null is returned.
            if (res == null) return null;
            string upload1 = res[0];
            string upload2 = res[1];
            scr = res[2];
            // res[0] is opened in the editor after lastLoaded is cleared. res[1] is opened with
            // its associated application only when cbAtOnce is checked. res[2] is the script
            // returned through scr.
            lastLoaded = null;
            open1(upload1);
            if (cbAtOnce.IsChecked == true)
                Process.Start(upload2);
            return upload1;

        }
        private RsInfo getRsInfo(string xml)
        {
            // мы только что запустили этот оцу.ту и сделали его трансформацию и расчёт. В результате получился какой-то filename.mzdo .
            XmlDocument doc31 = new XmlDocument();
            doc31.LoadXml(xml);
            RsInfo rsInfo = default(RsInfo);
            XmlElement elfo = doc31.DocumentElement;
            // Each attribute of the root element is read with an empty string as its default.
            rsInfo.okud = forms.generic_rosstat.getAtr(elfo, "okud", "");
            rsInfo.idf_form = forms.generic_rosstat.getAtr(elfo, "form", "");
            rsInfo.idp = forms.generic_rosstat.getAtr(elfo, "idp", "");
            rsInfo.date = forms.generic_rosstat.getAtr(elfo, "date", "");
            rsInfo.regeon = forms.generic_rosstat.getAtr(elfo, "region", "");
            return rsInfo;
        }




        private void Button_Click_40(object sender, RoutedEventArgs e)
        {
            // info.xml is written only after an upload folder has been chosen.
            if (string.IsNullOrWhiteSpace(extraProc.WayToOnlineUpload))
            {
                engineLib.tell("надо выбрать папку для тонкого");
                return;
            }
            string wToUpl = Path.Combine(extraProc.WayToOnlineUpload, "info.xml");
            savePureStandard(wToUpl, writeTextblockLabels);
            engineLib.tell("сохранено: " + wToUpl);
        }
        private void Button_Click_41(object sender, RoutedEventArgs e)
        {
            // сохранить руидЮ в заголовок
            TreeViewItem tvi = currentItemsControl as TreeViewItem;
            // Stores the trimmed guid in the current node's holder and rebuilds the node header
            // through getFullHeader. This assumes a tree node is current.
            TabHolder th = tvi.Tag as TabHolder;
            th.guid = tbRazdelGuid.Text.Trim();
            tvi.Header = getFullHeader(th);
            setMody(true);
        }
        private void MenuItem_Click_12(object sender, RoutedEventArgs e)
        {
        }

        private void Hyperlink_Click_4(object sender, RoutedEventArgs e)
        {
            // Sets IsCopyDisable on every grid that has both a non-blank TagName and a non-blank
            // group. Grids already set are counted again.
            int cnt = 0;
            processNodes((ho, ite) =>
                  {
                      processElements(ho.tabitem, (UIElement u) =>
                      {
                          if (u is GridSplittered2)
                          {
                              if (!string.IsNullOrWhiteSpace((u as GridSplittered2).TagName))
                              {
                                  GridSplittered2 gs = u as GridSplittered2;
                                  if (!string.IsNullOrWhiteSpace(gs.group))
                                  {
                                      gs.IsCopyDisable = true;
                                      cnt++;

                                  }
                              }
                          }
                      });
                  });
            if (cnt > 0)
            {
                setMody(true);
            }
            tell("проставлено: " + cnt);
        }
        private void htmlOne_Click(object sender, RoutedEventArgs e)
        {
            // HTML is built only for a saved document and for a visible, non-template page.
            // Templates get an explanation instead.
            if (currFilename == null)
            {
                engineLib.tell("сначала надо сохранить документ");
                return;
            }
            TreeViewItem ti = currentItemsControl as TreeViewItem;
            TabHolder tab = ti.Tag as TabHolder;
            if (tab.isTemplate)
            {
                explainTemplate();
                return;
            }
            if (tab.hidden)
            {
                engineLib.tell("можно создавать только видимые страницы");
                return;
            }
            createHtml1(tab, true, true, true, dirNumber);
        }
    }
    #endregion
}
