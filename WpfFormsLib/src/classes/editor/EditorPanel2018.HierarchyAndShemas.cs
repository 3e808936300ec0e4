/*
 * Manages the section tree of the form editor, the table property panel, the element hierarchy
 * list with its XPath strings, pasting styles from the clipboard, and the XSD schema bound to each
 * edited file. Each tree node carries a TabHolder in its Tag. The section property handlers read
 * the holder of currentItemsControl, change one field, rebuild the node header through
 * getFullHeader where the header shows that field, and mark the document modified with setMody. A
 * click on a table or attribute produces a parent chain, and createTableHierarhy turns it into
 * hierarchy entries, the tbXpath and tbSobaka texts, lastXpath and a lookup in the schema parser
 * control. The schema workflow keeps one schema path per file in an XML store, keyed by the
 * lower-cased file name, and builds a ShemaManager from that path. The user then picks a schema
 * attribute and either saves it as an alias or applies its restriction to the selected attribute.
 */
using CommonLib.util.undo;
using CommonWpfLib;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.editor.win;
using CommonWpfLib.XSD;
using WpfFormsLib.classes.editor.shema;
using WpfFormsLib.uc;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// класс редактирования в 2018
    /// </summary>
    public partial class EditorPanel2018 : UserControl, IEditorPanel
    {
        /// <summary>
        /// Shows a string prompt owned by wParent with de as the initial text. The validator
        /// rejects empty or whitespace-only input and any value that contains a space, so an
        /// accepted name is a single token. The result of askString is returned unchanged, and
        /// rename_Click treats null as a cancel.
        /// </summary>
        private string askNameForNewRazdel(string de)
        {//запрашиваем строку - имя для раздела
            string res = CommonWpfLib.forms.FormAskString.askString("Введите имя узла раздела", wParent, (s) =>
            {
                if (string.IsNullOrWhiteSpace(s)) return false;
                if (s.Contains(" "))
                    return false;
                return true;
            }, de);
            return res;
        }

        /// <summary>
        /// The menu item's Tag holds the tree node, and the node's Tag holds its TabHolder. A
        /// rename keeps three things in step: the holder's tag, the node header and the TagName of
        /// the root table in the section's tab.
        /// </summary>
        private void rename_Click(object sender, RoutedEventArgs e)
        {
            TreeViewItem ti = (sender as MenuItem).Tag as TreeViewItem;
            TabHolder ho = ti.Tag as TabHolder;
            string pref_name = ho.tag;
            //запрос имени........................
            string new_name = askNameForNewRazdel(pref_name);
            // Returning when the name is unchanged means the document is not marked modified
            // without a real change.
            if (new_name == null || new_name == pref_name) return;//передумали и отказались
            // Spaces are already rejected by the validator, so Trim only strips other leading or
            // trailing whitespace.
            new_name = new_name.Trim();

            ho.tag = new_name;
            ti.Header = getFullHeader(ho);

            // getWrapper resolves the GridWrapper inside the section's TabItem; updateInfo then
            // refreshes the wrapper so it shows the new TagName.
            GridWrapper tabbedGrid = getWrapper(ho.tabitem);

            tabbedGrid.getTable().TagName = new_name;//если перезадали имя
            tabbedGrid.updateInfo();
            setMody(true);

        }

        /// <summary>
        /// Builds the tree header text. A template gives "display [tag] (guid)". Any other section
        /// gives "display [tag]" plus its index, unless the index is -1. Example: display "Main",
        /// tag "doc", index 2 gives "Main [doc] 2"; with index -1 it gives "Main [doc]". A blank
        /// tag is shown as "&lt;NO TAG&gt;".
        /// </summary>
        private string getFullHeader(TabHolder ho)
        {
            string s2 = String.IsNullOrWhiteSpace(ho.tag) ? "<NO TAG>" : ho.tag;
            if (ho.isTemplate)
            {
                string new_header3 = ho.display + " [" + s2 + "] (" + ho.guid + ")";
                return new_header3;
            }
            else
            {
                string new_header = ho.display;
                new_header += " [" + s2 + "]";
                string s3 = ho.index.ToString() ?? "";
                // -1 is the "no index" value, which tbVkladkaIndex_TextChanged sets when the index
                // box is cleared.
                if (s3 == "-1") return new_header;
                else return new_header + " " + s3;
            }
        }

        /// <summary>
        /// Rebuilds tree1 from the editor2/elem children of the root through loadOneTab. It then
        /// selects the first node and makes it current, so the property handlers have a target.
        /// With no elements, currentItemsControl keeps whatever it held before.
        /// </summary>
        private void loadRazdelsTree(XmlNode nRoot)
        {
            XmlNodeList nlist = nRoot.SelectNodes("editor2/elem");
            tree1.Items.Clear();
            loadOneTab(tree1, nlist, nRoot);
            if (tree1.Items.Count > 0)
            {
                (tree1.Items[0] as TreeViewItem).IsSelected = true;
                currentItemsControl = tree1.Items[0] as TreeViewItem;
            }
        }


        /// <summary>
        /// Empty text sets index -1. Text that does not parse, such as "3a", leaves the old index
        /// in place, yet the header is still rebuilt and the document is still marked modified.
        /// Example: "3" sets index 3, and the header ends with " 3".
        /// </summary>
        private void tbVkladkaIndex_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (currentItemsControl == null) return;
            TreeViewItem ti = (object)currentItemsControl as TreeViewItem;
            TabHolder ho = ti.Tag as TabHolder;

            if (string.IsNullOrWhiteSpace(tbVkladkaIndex.Text))
            {
                ho.index = -1;
            }
            else
            {
                int newInd;
                if (int.TryParse(tbVkladkaIndex.Text, out newInd))
                {
                    ho.index = newInd;
                }
            }


            ti.Header = getFullHeader(ho);
            setMody(true);

        }

        /// <summary>
        /// A checkbox whose IsChecked is null counts as false, because the test compares with true.
        /// </summary>
        private void cbHidden_Click(object sender, RoutedEventArgs e)
        {
            if (currentItemsControl == null) return;
            TreeViewItem ti = (object)currentItemsControl as TreeViewItem;
            TabHolder ho = ti.Tag as TabHolder;
            ho.hidden = cbHidden.IsChecked == true;
            setMody(true);
        }

        /// <summary>
        /// The raw text of tbRazdelFilename is stored, an empty string included.
        /// </summary>
        private void tbRazdelFile_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (currentItemsControl == null) return;
            TreeViewItem ti = (object)currentItemsControl as TreeViewItem;
            TabHolder ho = ti.Tag as TabHolder;
            ho.extraFile = tbRazdelFilename.Text;
            setMody(true);
        }

        /// <summary>
        /// The root name is stored as typed, with no validation.
        /// </summary>
        private void tbRootName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (currentItemsControl == null) return;
            TreeViewItem ti = (object)currentItemsControl as TreeViewItem;
            TabHolder ho = ti.Tag as TabHolder;
            ho.extraRoot = tbRazdelRoot.Text;
            setMody(true);
        }

        /// <summary>
        /// The display name is part of the header, so the tree node text is rebuilt at once.
        /// </summary>
        private void tbDisplayName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (currentItemsControl == null) return;
            TreeViewItem ti = (object)currentItemsControl as TreeViewItem;
            TabHolder ho = ti.Tag as TabHolder;
            ho.display = tbDisplayName.Text;
            ti.Header = getFullHeader(ho);
            setMody(true);
        }

        /// <summary>
        /// Pops the most recent command from hist and reverts it. The undo button is disabled once
        /// nothing is left to undo. Any exception is passed to engineLib.runEx.
        /// </summary>
        private void undo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returning here means PopCommand is never called on an empty history.
                if (!hist.canUndo)
                {
                    return;
                }
                CommonLib.util.undo.ICommand c = this.hist.PopCommand();
                c.undo();
                if (!hist.canUndo)
                    btnUndo.IsEnabled = false;
            }
            catch (Exception ex)
            {
                engineLib.runEx(ex);
            }
        }


        /// <summary>
        /// вернем  уже настроенный wrapper
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public GridWrapper getNewGridWrapper(GridSplittered2 g)
        {
            // setHandlersToWrapper2018 attaches this panel's handlers, so a newly created table
            // reacts to the editor like the others do.
            GridWrapper ret = new GridWrapper(g);
            setHandlersToWrapper2018(ret);
            return ret;
        }

        private void OnWrapperClick(GridWrapper w)
        {
        }

        private void nameSpaceEditor_Click(object sender, RoutedEventArgs e)
        {
            // The namespace list is replaced only when the dialog is confirmed; a cancel leaves
            // both the list and the modified flag untouched.
            WinNamespaceEditor ws = new WinNamespaceEditor(listNamespaces);
            ws.Owner = wParent;
            if (ws.ShowDialog() == true)
            {
                this.listNamespaces = ws.getListNamespaces();
                setMody(true);
            }
        }

        private void btnConstantsEditor_Click(object sender, RoutedEventArgs e)
        {
            // The constants list is replaced only on confirmation, the same way as the namespace
            // list.
            WinConstantsEditor ws = new WinConstantsEditor(listConstants);
            ws.Owner = wParent;
            if (ws.ShowDialog() == true)
            {
                this.listConstants = ws.getListConstants();
                setMody(true);
            }
        }

        private void RepeatButtonUp_Click(object sender, RoutedEventArgs e)
        {
            incIndex(+1);
        }

        private void RepeatButtonDown_Click(object sender, RoutedEventArgs e)
        {
            incIndex(-1);
        }

        /// <summary>
        /// Adds x to the index in the box and clamps the result at -1. When parsing fails, TryParse
        /// sets ind to 0, so an empty box goes to 1 on Up and to -1 on Down. Writing the text fires
        /// tbVkladkaIndex_TextChanged, which updates the holder. Example: "0" with Down gives "-1",
        /// which removes the index from the header.
        /// </summary>
        private void incIndex(int x)
        {
            int ind = -5;
            int.TryParse(tbVkladkaIndex.Text, out ind);
            ind += x;
            if (ind < -1) ind = -1;
            tbVkladkaIndex.Text = ind.ToString();
        }
        /// <summary>
        /// Finds the largest index among the non-template sections of the whole tree and returns
        /// one more. Indices 0 and 2 give 3; with no indexed sections the maximum stays -1, and the
        /// result is 0.
        /// </summary>
        private int findMaxVkladkaIndex()
        {
            int m = -1;
            findMax1(tree1, ref m);
            return m + 1;
        }
        private void findMax1(ItemsControl con, ref int x)
        {
            foreach (object o in con.Items)
            {
                TreeViewItem c = o as TreeViewItem;
                TabHolder ho = c.Tag as TabHolder;
                // The continue comes before the recursion, so a template's whole subtree is
                // skipped along with it.
                if (ho.isTemplate) continue;
                if (ho.index > x) x = ho.index;
                findMax1(c, ref x);
            }
        }



        public void clearCurTable()
        {
            currGrid = null;
        }

        /// <summary>
        /// Clears every TextBox and unchecks every CheckBox under stackGridProps, leaving the table
        /// property panel blank.
        /// </summary>
        public void clearGridPropsFromTextboxes()
        {
            CommonWpfLib.utils.CommonHelper.processAllChild(stackGridProps, ui =>
            {
                if (ui is TextBox || ui is CheckBox)
                {
                    if (ui is TextBox)
                    {
                        (ui as TextBox).Text = "";
                    }
                    if (ui is CheckBox)
                    {
                        (ui as CheckBox).IsChecked = false;
                    }
                }
            }, false);
        }


        /// <summary>
        /// The dialog starts with the last used values defR and defC. On confirmation, the first
        /// element of the returned array is remembered as defR and the second as defC, so the next
        /// dialog starts with them. A cancel returns null.
        /// </summary>
        private int[] askTableDimensions()
        {
            WinTableDimensions wid = new WinTableDimensions(defR, defC);
            wid.Owner = CommonWpfLib.utils.CommonHelper.getParentalWindow(this);
            if (wid.ShowDialog() == true)
            {
                int[] a = wid.getArray();
                defR = a[0];
                defC = a[1];
                return a;
            }
            else return null;
        }

        /// <summary>
        /// Puts the clipboard text into tbTagName and applies it to the object in tbTagName.Tag. A
        /// table gets the new TagName, its wrapper is refreshed and the property panel value is
        /// synced. A fake attribute gets the TagName and is selected again through
        /// selectOneFakeAndClick. When Tag is null, only the textbox changes and the document is
        /// not marked modified.
        /// </summary>
        private void pasteLocalTagName_Click(object sender, RoutedEventArgs e)
        {
            tbTagName.Text = Clipboard.GetText();
            if (tbTagName.Tag != null)
            {
                if (tbTagName.Tag is GridSplittered2)
                {//простая таблица
                    GridSplittered2 gs = tbTagName.Tag as GridSplittered2;
                    gs.TagName = tbTagName.Text;
                    gs.getParentalWrapper().updateInfo();
                    setGridPropOne("TagName", tbTagName.Text);
                    setMody(true);
                }
                if (tbTagName.Tag is IFakeAttrib)
                {

                    IFakeAttrib af = tbTagName.Tag as IFakeAttrib;
                    af.TagName = tbTagName.Text;
                    selectOneFakeAndClick(af);

                    setMody(true);
                }
            }
        }

        private void copyLocalTagname_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(tbTagName.Text);
        }

        private void tbTagName_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// выбирают элемент в иерархии - клавиатурой или мышкой
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBoxHierar_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clears the highlighted borders on all tables, then highlights the border that leads
            // to the selected item. parents starts with the element itself and goes outward, as
            // built in createTableHierarhy. For a BorderSplit, parents[1] is its table. For a fake
            // attribute, parents[3] is the wrapping border and parents[4] is the table.
            if (listBoxHierar.SelectedItem == null) return;
            HierarHelper h = listBoxHierar.SelectedItem as HierarHelper;
            //очистка подсветки границы перехода к ближайшей таблице
            processElements(u =>
            {
                if (u is GridSplittered2)
                    (u as GridSplittered2).clearSelectedBorders();
            });

            //подсветки границы перехода к ближайшей таблице, для атрибута это всегда border из обертки атрибута
            if (h.element is BorderSplit)
            {
                (h.parents[1] as GridSplittered2).addSelectedBorder(h.element as BorderSplit);
            }
            else if (h.element is IFakeAttrib)
            {
                (h.parents[4] as GridSplittered2).addSelectedBorder(h.parents[3] as BorderSplit);
            }
            // Passes the element and its parent chain to g2_clickHandler1, with the flag set to
            // true.
            g2_clickHandler1(h.element, h.parents, true);
        }

        /// <summary>
        /// возвращает TreeViewItem (из дерева) вкладки, вычисленный по TabItem вкладки
        /// </summary>
        /// <param name="ti1">вкладка</param>
        /// <returns></returns>
        public TreeViewItem getTreeViewItem(TabItem ti1)
        {
            // Walks all nodes through processNodes. The res == null check keeps the first node
            // whose holder's tabitem matches ti1, and null is returned when none does.
            TreeViewItem res = null;
            processNodes((ho, item) =>
            {
                if (res == null && ho.tabitem == ti1)
                {
                    res = item;
                }
            });
            return res;
        }

        /// <summary>
        /// создает иерархию в правом верхнем листбоксе и строку xpath, начиная с инпута listParents1
        /// </summary>
        /// <param name="listParents1"></param>
        private void createTableHierarhy(List<object> listParents1)
        {
            // Works on a copy, so the caller's list is not changed. Element 0 is the innermost
            // clicked object, and later ones are its outer ancestors. When the click landed on a
            // wrapper's root border, that wrapper's table is put in front and its selected borders
            // are cleared, so the table becomes the selected element.
            if (listParents1.Count == 0) return;
            List<object> listParents = new List<object>(listParents1);
            if (listParents[0] is Border && (listParents[0] as Border).Name == "gridWrapperBorderRoot")
            {
                GridWrapper p1 = ((listParents[0] as Border).Parent) as GridWrapper;
                GridSplittered2 gs = p1.getTable();
                gs.SelectedBorders.Clear();
                listParents.Insert(0, gs);
            }
            List<HierarHelper> names = new List<HierarHelper>();
            List<HierarHelper> xpath = new List<HierarHelper>();
            // The loop runs from the outermost item to the innermost one, so names and xpath are
            // ordered from outer to inner. Each table, border or fake attribute gets a
            // HierarHelper whose parents is the chain from that item outward.
            for (int i = listParents.Count - 1; i >= 0; i--)
            {
                object o = listParents[i];
                if (o is GridSplittered2 || o is BorderSplit || o is IFakeAttrib)
                {
                    List<object> list2 = new List<object>(listParents);
                    list2.RemoveRange(0, i);
                    HierarHelper h = new HierarHelper();
                    h.element = o;
                    h.parents = list2;
                    string add = "";
                    // Only tables with a non-blank TagName, and fake attributes, add an XPath
                    // step. Borders and untagged tables appear in the hierarchy list only.
                    if (o is GridSplittered2 && !string.IsNullOrWhiteSpace((o as GridSplittered2).TagName)
                        || o is AttribFakeGeneric
                        )
                    {
                        HierarHelper h1 = new HierarHelper();
                        h1.element = o;
                        h1.parents = list2;
                        if (o is GridSplittered2)
                            h1.Name = (o as GridSplittered2).TagName;
                        else
                        {
                            // cbTakeId chooses whether the attribute's path step uses its Id or
                            // its TagName; the list label always uses TagName.
                            if (cbTakeId.IsChecked == true)
                            {
                                h1.Name = (o as AttribFakeGeneric).Id;
                            }
                            else
                                h1.Name = (o as AttribFakeGeneric).TagName;
                        }
                        xpath.Add(h1);
                    }
                    if (o is GridSplittered2 && !string.IsNullOrWhiteSpace((o as GridSplittered2).TagName))
                    {
                        add = String.Format("  [{0}]", (o as GridSplittered2).TagName);
                    }
                    if (o is AttribFakeGeneric)
                    {
                        add = String.Format("  [{0}]", (o as AttribFakeGeneric).TagName);
                    }
                    // The label is the type name plus the tag, for example "GridSplittered2
                    // [doc]".
                    h.Name = o.GetType().Name + add;

                    names.Add(h);
                }
                // Setting ItemsSource to null first makes the ListBox rebind even when the same
                // list instance is assigned again.
                listBoxHierar.ItemsSource = null;
                listBoxHierar.ItemsSource = names;
            }
            // v is the element path without its outermost step and is used for lastXpath. It is
            // taken before the section tags are prepended below.
            var v = xpath.Select(h => h.Name).ToList();
            if (v.Count > 0) v.RemoveAt(0);//сдвиг
            var s3 = currentItemsControl;

            // listPathToSelectedElement receives only the element steps, copied before the section
            // tags are added.
            this.listPathToSelectedElement = new List<HierarHelper>(xpath);
            // Requires currentItemsControl to be set. Each pass prepends the tag of the current
            // node's parent section, and stops at a top-level node, whose parent is the TreeView.
            // Example: node C under A under top-level R adds R.tag then A.tag, while C's own tag
            // is not added.
            while (!(s3.Parent is TreeView))
            {
                TreeViewItem ti = (s3.Parent as TreeViewItem);
                TabHolder ho = ti.Tag as TabHolder;
                xpath.Insert(0, new HierarHelper() { Name = ho.tag });
                s3 = (s3.Parent as ItemsControl);
            }
            List<string> list1 = xpath.Select(a => a.Name).ToList();
            bool setSobaka = false;
            tbSobaka.Text = "";
            String xpath2;
            // tbXpath shows the steps joined with " \ " and without the @ marker.
            tbXpath.Text = String.Join(" \\ ", list1);
            // When the last step is an attribute, it gets "@", and tbSobaka shows "@";
            // getXpForAtrib reads that flag later.
            if (xpath.Count > 0 && xpath.Last().element is WpfFormsEditor.classes.AttribFakeGeneric)
            {
                list1[list1.Count - 1] = "@" + list1.Last();
                tbSobaka.Text = "@";
                setSobaka = true;
            }
            if (!setSobaka)
            {
                xpath2 = String.Join("/", list1);
            }
            else
            {
                // All steps but the last are joined with "/", and the last is appended with no
                // separator. Example: ["root","doc","@id"] gives "root/doc@id" for findXPath.
                xpath2 = String.Join("/", list1.ToArray(), 0, list1.Count - 1) + list1.LastOrDefault();
            }
            xsdParserControl.findXPath(xpath2);

            // lastXpath gets the same @ on its last step, so v ["doc","id"] becomes "doc/@id".
            // With v empty, nothing changes.
            if (setSobaka && v.Count > 0)
            {
                v[v.Count - 1] = "@" + v[v.Count - 1];
            }
            this.lastXpath = String.Join("/", v);//для глоб. буфера - стандарт (?)              

            setRelativePathIfHolded(setSobaka);

            return;
        }

        private void selectFileForPreviewLoad_Click(object sender, RoutedEventArgs e)
        {
            // Only the chosen path is stored in tbLoadOnView; the file is not read here.
            OpenFileDialog o = new OpenFileDialog();
            o.Filter = "*.xml|*.xml";
            if (o.ShowDialog() == true)
            {
                tbLoadOnView.Text = o.FileName;
            }
        }

        private void editViewLoadFileViaNotepad_Click(object sender, RoutedEventArgs e)
        {
            CommonWpfLib.utils.CommonHelper.openInNotepad(tbLoadOnView.Text);
        }

        /// <summary>
        /// Reads the custom clipboard format "style" as an XML string and builds a StyleInfo from
        /// its root element. A style whose name is already in listBoxStyles is refused with a
        /// message. Otherwise it is added, and the styles are applied to all elements again. Parse
        /// errors go to runEx.
        /// </summary>
        private void pasteSerializedStyle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                object d = Clipboard.GetData("style");
                if (d == null) return;
                string xml = (string)d;
                XmlDocument doc1 = new XmlDocument();
                doc1.LoadXml(xml);
                var s = new StyleInfo(doc1.DocumentElement);
                List<string> listExistNames1 = StyleInfo.getListExistNames(listBoxStyles);
                if (listExistNames1.Contains(s.getName()))
                {
                    engineLib.tell("Уже есть такой стиль в списке");
                    return;
                }
                addStyleToList(s);
                setStylesToAllElements();
            }
            catch (Exception ed)
            {
                runEx(ed);
            }
        }

        private void setGridPropsToTextboxes2018(GridSplittered2 gridLocal)
        {
        }

        /// <summary>
        /// Each TextBox or CheckBox in stackGridProps holds in its Tag the name of a public table
        /// property, and that property is read through reflection. A missing Tag or an unknown
        /// property throws and stops the fill. Every control is cleared first, so a null value
        /// leaves it empty or unchecked.
        /// </summary>
        private void setGridPropsToTextboxes(GridSplittered2 gridLocal)
        {
            setColumnsWides(gridLocal);

            setGridPropsToTextboxes2018(gridLocal);

            CommonWpfLib.utils.CommonHelper.processAllChild(stackGridProps, ui =>
            {
                if (ui is TextBox || ui is CheckBox)
                {

                    object o = (ui as FrameworkElement).Tag;
                    if (o == null) throw new Exception("Не задано свойство Tag в элементе " + ui.GetType().Name + " панели свойств таблицы!");
                    String propName = o as String;
                    PropertyInfo prop = gridLocal.GetType().GetProperty(propName);
                    if (prop == null) throw new Exception("В таблице не найдено свойство " + propName + ", которое, однако же есть в Tag одного из полей");
                    if (ui is TextBox)
                    {
                        (ui as TextBox).Text = "";
                    }
                    if (ui is CheckBox)
                    {
                        (ui as CheckBox).IsChecked = false;
                    }
                    object oVal = prop.GetValue(gridLocal, null);
                    // This return leaves only the lambda for this control; processAllChild goes on
                    // with the next one.
                    if (oVal == null) return;
                    if (ui is TextBox)
                    {
                        (ui as TextBox).Text = oVal.ToString();
                        // lastGridTbName names the property textbox that gets focus and full
                        // selection after the refill.
                        if (!string.IsNullOrWhiteSpace(lastGridTbName))
                            //если текстбокс имеет имя в правой панели, редактор пытается туда поставить фокус и выделить весь текст - установлено как необязательное
                            if ((ui as TextBox).Name == lastGridTbName)
                            {
                                (ui as TextBox).Focus();
                                (ui as TextBox).SelectAll();
                            }
                    }
                    // The cast requires the property bound to a checkbox to be a bool.
                    if (ui is CheckBox)
                    {
                        (ui as CheckBox).IsChecked = (bool)oVal;
                    }
                }
            }, false);
        }

        /// <summary>
        /// The clipboard format "STYLE_ALL" holds style XML fragments separated by '☺'. Names that
        /// were present before the paste began are skipped. Styles are reapplied, and the document
        /// marked modified, only when at least one style was added. The message reports "added N of
        /// M".
        /// </summary>
        private void pasetAllStylesFromBuffer_Click(object sender, RoutedEventArgs e)
        {
            List<string> listExistNames1 = StyleInfo.getListExistNames(listBoxStyles);
            string text = (string)Clipboard.GetData("STYLE_ALL");
            if (text == null) return;
            string[] styles = text.Split('☺');
            int cntAdded = 0;
            foreach (string xml in styles)
            {
                XmlDocument doc1 = new XmlDocument();
                // There is no try/catch here, so a fragment that does not parse throws out of the
                // handler, and the styles added before it stay in the list.
                doc1.LoadXml(xml);
                var s = new StyleInfo(doc1.DocumentElement);
                if (listExistNames1.Contains(s.getName()))
                {
                    continue;
                };
                listBoxStyles.Items.Add(s);
                cntAdded++;
            }
            if (cntAdded > 0)
            {
                setStylesToAllElements();
                setMody(true);
            }
            engineLib.tell(String.Format("Добавлено стилей {0} из {1}", cntAdded, styles.Length));
        }

        /// <summary>
        /// The current file name is lower-cased both here and when an entry is written, so store
        /// lookups ignore case.
        /// </summary>
        private string getxp()
        {
            string xp = String.Format("item[@path={0}]", toXPathLiteral(currFilename.ToLower()));
            return xp;
        }

        /// <summary>
        /// XPath 1.0 string literals have no escape syntax, so the quote kind is chosen to suit the
        /// value. A value with both kinds is split into concat. Example: a'b"c gives
        /// concat('a',"'",'b"c').
        /// </summary>
        private static string toXPathLiteral(string value)
        {
            if (!value.Contains("'")) return "'" + value + "'";
            if (!value.Contains("\"")) return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// Reads the store file on each call. Returns null when there is no current file, no store
        /// file or no entry for this file.
        /// </summary>
        private string getShemaPath()
        {
            if (currFilename == null) return null;
            if (!File.Exists(shemas_store_path)) return null;
            //проверяем запись с таким именем
            XmlDocument doc1 = new XmlDocument();
            doc1.Load(shemas_store_path);
            string xp = getxp();
            XmlNode exist = doc1.DocumentElement.SelectSingleNode(xp);
            if (exist == null) return null;
            XmlAttribute at = exist.Attributes["shema"];
            return at.Value;
        }
        /// <summary>
        /// The store starts as an empty root element and is written in the Windows-1251 encoding
        /// declared in its header.
        /// </summary>
        private void createChemasStore()
        {
            const string s = @"<?xml version='1.0' encoding='windows-1251'?><root />";
            File.WriteAllText(shemas_store_path, s, Encoding.GetEncoding(1251));
        }
        /// <summary>
        /// Inserts or updates the entry for the current file: a new item element gets the path and
        /// shema attributes, while an existing one has only its shema replaced. The whole store is
        /// then saved.
        /// </summary>
        private void saveShemaPath(string s)
        {
            if (currFilename == null) return;
            if (!File.Exists(shemas_store_path)) createChemasStore();
            XmlDocument doc1 = new XmlDocument();
            doc1.Load(shemas_store_path);
            string xp = getxp();
            XmlNode exist = doc1.DocumentElement.SelectSingleNode(xp);
            if (exist == null)//создаем
            {
                XmlElement el = doc1.CreateElement("item");
                XmlAttribute at = doc1.CreateAttribute("path");
                at.Value = currFilename.ToLower();
                XmlAttribute at2 = doc1.CreateAttribute("shema");
                at2.Value = s;
                el.Attributes.Append(at);
                el.Attributes.Append(at2);
                doc1.DocumentElement.AppendChild(el);
            }
            else
                exist.Attributes["shema"].Value = s;
            doc1.Save(shemas_store_path);
        }

        /// <summary>
        /// возвращает признак того, что менеджер получен
        /// </summary>
        /// <returns></returns>
        public bool loadManager()
        {
            return loadManager(false);
        }
        /// <summary>
        /// reload true skips the stored path and always asks for a file. A cancel returns false and
        /// keeps the previous shemaManager. Whichever path is used is saved for the current file
        /// before the ShemaManager is built.
        /// </summary>
        private bool loadManager(bool reload)
        {
            string shema_file_path = null;
            if (!reload) shema_file_path = getShemaPath();
            if (shema_file_path == null)
            {
                OpenFileDialog o = new OpenFileDialog();
                o.Filter = "*.xsd|*.xsd";
                if (o.ShowDialog() != true)
                    return false;
                shema_file_path = o.FileName;
            }
            saveShemaPath(shema_file_path);
            shemaManager = new ShemaManager(shema_file_path, null);
            return true;
        }

        /// <summary>
        /// возвращает xpath для атрибута, если явного тега не стоит, добавляется @ в конец
        /// </summary>
        /// <param name="aa"></param>
        /// <returns></returns>
        public string getXpForAtrib(AttribFakeGeneric aa)
        {
            string xp = getFullXpath(aa);
            if (tbSobaka.Text == "@" && !(aa.IsInnerText || aa.IsInnerWrap))
            {
                string[] ss = xp.Split('/');
                ss[ss.Length - 1] = "@" + ss[ss.Length - 1];
                xp = String.Join("/", ss);
            }
            return xp;
        }

        /// <summary>
        /// Calls loadManager(true), which forces a new choice of schema file for the current file.
        /// </summary>
        private void startShemaForSelectedAtrib_Click1(object sender, RoutedEventArgs e)
        {
            try
            {
                loadManager(true);
            }
            catch (Exception ex)
            {
                engineLib.runEx(ex);
            }
        }

        public void updateRefs()
        {
            panelRefs1.readRefsToForm();
        }

        /// <summary>
        /// Loads the manager on first use and asks for a file when no path is stored. The first
        /// selected fake must be an AttribFakeGeneric, or the exception goes to runEx. On
        /// confirmation, the dialog either saves xp as an alias of the schema path, or applies the
        /// schema restriction and required flag to the attribute. saveExtra runs after both
        /// branches.
        /// </summary>
        private void startShemaForSelectedAtrib_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (shemaManager == null)
                {
                    bool b = loadManager();
                    if (b == false) return;
                }

                List<AtrInfo> listAtInfos = shemaManager.listAtribs;
                AttribFakeGeneric aa = listSelectedFakes[0] as AttribFakeGeneric;

                string xp = getXpForAtrib(aa);

                WinShema2View ws = new WinShema2View(listAtInfos, xp, extraProc, getShemaPath());
                ws.setFilter(filter);
                ws.Owner = wParent;

                if (ws.ShowDialog() == true)
                {
                    AtrInfo atrInfo1 = ws.atrInfo;
                    if (atrInfo1 == null)
                    {
                        tell("не получен атрибут");
                    }
                    else
                    {
                        if (ws.IsSettingToCurrFake)
                        {
                            bool suc = extraProc.saveAlias(xp, atrInfo1.path);
                            if (suc)
                            {
                                tell("алиас добавлен");
                            }
                            else tell("такой алиас уже есть");
                        }
                        else
                        {
                            string restr, mainText;
                            // The restriction XML of the schema node is extracted and turned into
                            // the attribute's restr text by WinCreateFromXsd1.run.
                            string t = getRestrText(atrInfo1.NodeAtrib, atrInfo1.nsm);
                            if (t == null)
                            {
                                tell("В теге для этого элемента не нашлось тега рестрикта");
                            }
                            else
                            {
                                WinCreateFromXsd1.run(t, out restr, out mainText, this.shemaManager.docShema);
                                aa.restr = restr;
                                aa.Required = WinShema2View.isRequired(atrInfo1);
                                emulateClick(aa);
                            }
                        }
                        saveExtra();
                    }
                }
                // The dialog's filter is kept even when the dialog was cancelled, so the next
                // opening starts with it.
                this.filter = ws.getFilter();
            }
            catch (Exception ex)
            {
                engineLib.runEx(ex);
            }
        }

        /// <summary>
        /// возвращает Restrict-Node (либо самого элемента, либо для элемента), либо null
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <param name="nsm"></param>
        /// <returns></returns>
        private string getRestrText(XmlNode xmlNode, XmlNamespaceManager nsm)
        {
            // Node names are matched with either the xs or the xsd prefix, and any other node kind
            // throws. The XPath queries use the xs prefix through nsm. A simpleType uses its
            // direct restriction, and an element or attribute uses its inline simpleType
            // restriction. The result is the restriction's OuterXml, or null.
            XmlNode res = null;
            if (xmlNode.Name == "xs:simpleType" || xmlNode.Name == "xsd:simpleType")
                res = xmlNode.SelectSingleNode("xs:restriction", nsm);
            else if (xmlNode.Name == "xs:element" || xmlNode.Name == "xs:attribute"
                || xmlNode.Name == "xsd:element" || xmlNode.Name == "xsd:attribute")
            {
                res = xmlNode.SelectSingleNode("xs:simpleType/xs:restriction", nsm);
            }
            else throw new NotImplementedException("не найден xs:restriction в узле " + xmlNode.Name);
            if (res == null)
            {
                // With no inline restriction, the type named by the A_COL_TYPE attribute is looked
                // up as a top-level xs:simpleType by name.
                if ((xmlNode.Name.EndsWith(":attribute") || xmlNode.Name.EndsWith(":element")) && xmlNode.Attributes[A_COL_TYPE] != null)
                {
                    string collect_type = xmlNode.Attributes[A_COL_TYPE].Value;
                    string exp = string.Format("xs:simpleType[@name='{0}']", collect_type);
                    XmlNode n = xmlNode.OwnerDocument.DocumentElement.SelectSingleNode(exp, nsm);
                    if (n != null)
                    {
                        res = n.SelectSingleNode("xs:restriction", nsm);
                        if (res == null)
                        {
                            // A union-based type falls back to the restriction of a simpleType
                            // member of the union, and returns null when there is none.
                            res = n.SelectSingleNode("xs:union/xs:simpleType/xs:restriction", nsm);
                            if (res == null) return null;
                            return res.OuterXml;
                        }
                        else return res.OuterXml;
                    }
                }
                else if (xmlNode.Name.EndsWith(":simpleType"))
                {
                    res = xmlNode.SelectSingleNode("xs:union/xs:simpleType/xs:restriction", nsm);
                    if (res == null) return null;
                    return res.OuterXml;
                }
                // An element or attribute with no type attribute, or whose named type is not
                // found, ends here with null.
                return null;
            }
            else return res.OuterXml;
        }

        /// <summary>
        /// Turns the tbXpath text into a slash path and removes all spaces, including those in the
        /// " \ " separators. For an inner-text attribute, the last step, the attribute itself, is
        /// dropped so the path points at its element. With prefix set, a leading "prefix:" is
        /// removed from each step. Example: "root \ ns:doc \ id" with prefix "ns" gives
        /// "root/doc/id".
        /// </summary>
        private string getFullXpath(AttribFakeGeneric aa)
        {
            string tbx = tbXpath.Text.Replace(" ", "");
            if (aa.IsInnerText)
            {
                List<string> l2 = new List<string>(tbx.Split('\\'));
                l2.RemoveAt(l2.Count - 1);
                tbx = String.Join("\\", l2);
            }
            if (String.IsNullOrWhiteSpace(prefix))
            {
                string res = tbx.Replace("\\", "/");
                return res;
            }
            else
            {
                string[] tt = tbx.Split('\\');
                for (int i = 0; i < tt.Length; i++)
                {
                    if (tt[i].StartsWith(prefix + ":"))
                    {
                        tt[i] = tt[i].Substring(prefix.Length + 1);
                    }
                }
                string xpath = String.Join("/", tt);
                return xpath;
            }
        }

        /// <summary>
        /// Stores the transparency flag of the current section, with a null checkbox state counting
        /// as false.
        /// </summary>
        private void cbTransparent_Click(object sender, RoutedEventArgs e)
        {
            if (currentItemsControl == null) return;
            TreeViewItem ti = (object)currentItemsControl as TreeViewItem;
            TabHolder ho = ti.Tag as TabHolder;
            ho.transparent = cbTransparent.IsChecked == true;
            setMody(true);
        }

        /// <summary>
        /// Stores the exclude-with-children flag of the current section, with a null checkbox state
        /// counting as false.
        /// </summary>
        private void cbExcludeWithChilds_Click(object sender, RoutedEventArgs e)
        {
            if (currentItemsControl == null) return;
            TreeViewItem ti = (object)currentItemsControl as TreeViewItem;
            TabHolder ho = ti.Tag as TabHolder;
            ho.child_exclude = cbExcludeWithChilds.IsChecked == true;
            setMody(true);
        }
    }
}
