/*
 * Manages the editor's section tree, its schematron rule data and several attribute-editing
 * handlers. Sections are read recursively from XML "elem" nodes into TreeViewItems, and each
 * node's Tag holds a TabHolder with the section's tab and attributes. Selecting a node puts that
 * single tab into tab1 and copies the holder's fields into the property boxes. Schematron rules
 * live in mapShema (tag name to a list of ShematronItemEdit) and are saved and loaded as a
 * "shematron" element together with shematronLastXsd, shematronRootPref and the raw
 * nodeShematronTagsExt. The other handlers apply reference names and restrictions to the
 * attributes in listSelectedFakes, build extra property and checker panels, and mark the document
 * modified through setMody(true).
 */
using System;
using System.Collections.Generic;
using WpfFormsLib.classes.fake;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using WpfFormsEditor.classes;
using System.Data.SqlClient;
using System.Data;
using Microsoft.Win32;
using CommonWpfLib.forms;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Xml.Linq;
using System.IO.IsolatedStorage;
using WpfFormsLib.classes.fake.boxes;
using System.Xml;
using WpfFormsLib.classes.editor.shematron;
using WpfFormsLib.forms;
using System.Windows.Threading;
using Newtonsoft.Json;
using WpfFormsLib.classes;
using CommonWpfLib.utils.proper;
using VSAX3;
using WpfFormsLib.classes.editor;
using System.Windows.Markup;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// Interaction logic for EditorPanel2018.xaml
    /// </summary>
    public partial class EditorPanel2018 : UserControl, IEditorPanel
    {
        /// <summary>
        /// Assigns the reference name chosen in panelRefs1 to exactly one selected attribute. A
        /// RefBoxFake takes the name and is shown again through emulateClick. A TextBoxFake takes
        /// the name and is then turned into a RefBoxFake by replaceFakeType. Any other type gets a
        /// message. In the single-selection case setMody(true) runs after all three branches,
        /// including the rejected one.
        /// </summary>
        private void setRefToCurrentFake_Click(object sender, RoutedEventArgs e) {
            var refName = panelRefs1.getSelectedName();
            if (string.IsNullOrWhiteSpace(refName)) return;
            if (listSelectedFakes.Count == 0) return;
            // With two or more attributes selected the name is applied to none of them; only a
            // single selection goes further.
            if (listSelectedFakes.Count > 1) {
                engineLib.tell("должен быть выделен один атрибут");
            } else {
                var fake = listSelectedFakes[0] as IFakeAttrib;
                if (fake is RefBoxFake) {
                    fake.RefText = refName; emulateClick(fake);
                } else if (fake is TextBoxFake) { fake.RefText = refName; replaceFakeType(typeof(RefBoxFake)); }
                else {
                    engineLib.tell("нельзя задавать справочник для " + fake.GetType().Name);
                }
                setMody(true);
            }
        }
        /// <summary>
        /// Applies the restriction chosen in listBoxRestricts to every selected attribute by
        /// setting restr to "#" plus the JavaItem name, so an item named Inn gives "#Inn". Only
        /// when exactly one attribute is selected is it shown again through emulateClick, so the
        /// property panel picks up the new value.
        /// </summary>
        private void Button_Click_33(object sender, RoutedEventArgs e) {
            if (this.listBoxRestricts.SelectedItem == null) return;
            var je = listBoxRestricts.SelectedItem as JavaItem;
            if (listSelectedFakes.Count == 0) return;
            for (int q = 0; q < listSelectedFakes.Count; q++) {
                var fake = listSelectedFakes[q] as IFakeAttrib; fake.restr = "#" + je.Name;                
            }
            if (listSelectedFakes.Count == 1) emulateClick(listSelectedFakes[0]);
            setMody(true);
        }
        /// <summary>
        /// Searches for attribute fakes whose RefText equals the reference name selected in
        /// panelRefs1; findSomething receives tbFindByRefName together with the predicate. With no
        /// name selected the box shows a message and no search runs.
        /// </summary>
        private void findElemByRefName_Click(object sender, RoutedEventArgs e) {
            var sel = panelRefs1.getSelectedName();
            if (string.IsNullOrWhiteSpace(sel)) {
                tbFindByRefName.Text = "Не выбрано имя";
                return;
            }            
            findSomething(tbFindByRefName, (fe) => {
                if (fe is IFakeAttrib) {
                    var fake = fe as IFakeAttrib;
                    // The null check keeps attributes without a reference from ever matching.
                    var ok = fake.RefText != null && fake.RefText == sel;
                    return ok;
                }
                else return false;
            });
        }
        /// <summary>
        /// Resets findId, the search position that scrollToYellow_Click steps backwards from,
        /// whenever this selection changes.
        /// </summary>
        public void OnSelChange1(Object o) {
            ListBoxItem it = o as ListBoxItem; string s = it.Content as string;
            findId = -1;
        }
        /// <summary>
        /// Builds the extra property editors and checker panels for an AttribFakeGeneric; other
        /// attribute types return at once. getExtraPropsList gives comma-separated property names,
        /// each optionally followed by "|" and a label. For example, "Width|W,Mask" gives a Width
        /// editor labelled W and a Mask editor with no label. A name that is not a public property
        /// of the object's runtime type is skipped.
        /// </summary>
        private void setAtribValuesExtra(IFakeAttrib ifa) {
            if (!(ifa is WpfFormsEditor.classes.AttribFakeGeneric)) { return; }
            // The panels are rebuilt only when listSelectedFakes is empty at the time of the call.
            // Otherwise the editors already in stackPropsExtra stay, and addListener(ifa) is
            // called on each of them, which needs every child to implement IProper.
            if (listSelectedFakes.Count == 0) {
                stackPropsExtra.Children.Clear();
                WpfFormsEditor.classes.AttribFakeGeneric afg = ifa as WpfFormsEditor.classes.AttribFakeGeneric;
                var ss = afg.getExtraPropsList();
                // An empty list returns before the checker stacks below are cleared or refilled.
                if (string.IsNullOrWhiteSpace(ss)) return;
                var sar = ss.Split(',');
                foreach (var s in sar) {
                    String tail = s;
                    String nameToShow = null;
                    if (tail.Contains("|")) {
                        // Only the first "|" splits the entry; everything after it, including any
                        // further "|", becomes the label.
                        var ind1 = tail.IndexOf("|"); nameToShow = tail.Substring(ind1 + 1);
                        tail = tail.Substring(0, ind1);
                    }
                    var pn = afg.GetType().GetProperty(tail);
                    if (pn == null) {
                        continue;
                    }
                    // PanelProper.getPanel builds the editor for property pn on afg and receives
                    // changeExtraProp, which marks the document modified.
                    FrameworkElement fe = CommonWpfLib.utils.proper.PanelProper.getPanel(pn, afg, changeExtraProp, nameToShow);
                    stackPropsExtra.Children.Add(fe);
                }

                // The three checker lists go to three stacks: listCheckers to stackCheckers,
                // listJSCheckers to stackJSCheckersAtrib and listJSCondi to stackJSCondiAtrib. The
                // two JS lists also pass their tab header TextBlock to getPanelForExtraChecker,
                // and highlightJStab then updates that header's count.
                clearAtribCheckersList();
                foreach (var tb in afg.listCheckers) {
                    Border b = getPanelForExtraChecker(tb, afg.listCheckers, tb.formula, null);
                    stackCheckers.Children.Add(b);
                }
                foreach (var tb in afg.listJSCheckers) {
                    Border b = getPanelForExtraChecker(tb, afg.listJSCheckers, tb.formula, this.tbJsCheckersAtrib);
                    stackJSCheckersAtrib.Children.Add(b);
                }
                highlightJStab(afg.listJSCheckers, tbJsCheckersAtrib, TypeOfControl.jscheckers);
                foreach (var tb in afg.listJSCondi) {
                    Border b = getPanelForExtraChecker(tb, afg.listJSCondi, tb.formula, this.tbJsCondiAtrib);
                    stackJSCondiAtrib.Children.Add(b);
                }
                highlightJStab(afg.listJSCondi, tbJsCondiAtrib, TypeOfControl.jscondi);
            } else {
                foreach (var c in stackPropsExtra.Children) {
                    (c as CommonWpfLib.utils.proper.IProper).addListener(ifa);
                }
            }
        }


        /// <summary>
        /// Empties the three attribute checker stacks that setAtribValuesExtra fills.
        /// </summary>
        private void clearAtribCheckersList() {
            stackCheckers.Children.Clear(); stackJSCheckersAtrib.Children.Clear(); this.stackJSCondiAtrib.Children.Clear();
        }
        /// <summary>
        /// Marks a JS tab header by the size of its list. With entries it turns light green and
        /// bold and shows the title plus the count, so three checkers give "title (3)". With none
        /// it goes back to the plain title. The title is JS_CHECKERS_TAB_TITLE for jscheckers and
        /// JS_CONDI_TAB_TITLE for any other TypeOfControl.
        /// </summary>
        void highlightJStab(List<ITextBoxChecker> listCheckersJS_1, TextBlock tb1, TypeOfControl tp) {
            String alertLabel = tp == TypeOfControl.jscheckers ? JS_CHECKERS_TAB_TITLE : JS_CONDI_TAB_TITLE;
            if (listCheckersJS_1.Count > 0) {
                tb1.Background = Brushes.LightGreen;
                tb1.FontWeight = FontWeights.Bold;
                tb1.Text = string.Format("{0} ({1})", alertLabel, listCheckersJS_1.Count);
            } else {
                tb1.Background = null; tb1.FontWeight = FontWeights.Normal; tb1.Text = alertLabel;
            }
            // Only the panel-level header tbJsCheckersPanel also drives the tbPanelHasJScheckers
            // indicator, which is visible while the list is not empty.
            if (tb1 == this.tbJsCheckersPanel) {
                tbPanelHasJScheckers.Visibility = listCheckersJS_1.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
            }
        }
        /// <summary>
        /// Callback for the extra property editors; any edit marks the document modified.
        /// </summary>
        private void changeExtraProp() {
            setMody(true);
        }
        /// <summary>
        /// Adds a style named "cell" with margins 3, 4, 0, 4 (left, top, right, bottom), unless
        /// listBoxStyles already has a style of that name.
        /// </summary>
        private void createStyleForCell_Click(object sender, RoutedEventArgs e) {
            var exist = StyleInfo.getListExistNames(this.listBoxStyles);
            if (exist.Contains("cell")) { engineLib.tell("стиль cell уже есть"); return; }
            var si = new StyleInfo("cell");
            si.Margin = new Thickness(3, 4, 0, 4);
            addStyleToList(si);
        }
        /// <summary>
        /// Menu handler that splits one fixed TIFF file into pages; any exception goes to
        /// engineLib.runEx.
        /// </summary>
        private void mnuSplitTif_Click(object sender, RoutedEventArgs e) {
            try {
                splitTif("d:\\doc\\ФНС\\1151088_NO_KNTMSZ\\doc\\prikaz_ca-7-3-765.tif");
            } catch (Exception ex) { engineLib.runEx(ex); }
        }
        /// <summary>
        /// Writes each frame of a multi-page TIFF to its own file. The files go into a folder
        /// beside the source, named after the source file without its extension. Frames are
        /// numbered from zero and padded to four digits, so the third page becomes 0002.tiff. The
        /// whole file is read into memory and the file stream closed before decoding starts.
        /// </summary>
        private void splitTif(String s) {
            var dir0 = System.IO.Path.GetDirectoryName(s);
            var dir = dir0 + "\\" + System.IO.Path.GetFileNameWithoutExtension(s);
            if (!System.IO.Directory.Exists(dir)) System.IO.Directory.CreateDirectory(dir);
            System.IO.Stream imageStreamSource = new System.IO.FileStream(s, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            System.IO.MemoryStream msd = new System.IO.MemoryStream();

            // SetLength makes the memory buffer large enough for GetBuffer to receive the file
            // bytes directly. The stream position stays at zero, so the decoder reads from the
            // start.
            msd.SetLength(imageStreamSource.Length);
            imageStreamSource.Read(msd.GetBuffer(), 0, (int)imageStreamSource.Length);
            imageStreamSource.Close();
            var decoder = BitmapDecoder.Create(msd, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
            int count = decoder.Frames.Count;
            for (int q = 0; q < count; q++) {
                var ms = decoder.Frames[q];
                System.IO.MemoryStream ms1 = new System.IO.MemoryStream();
                // A new TiffBitmapEncoder for each frame makes every output file a single-page
                // TIFF.
                var hz = new TiffBitmapEncoder();
                hz.Frames.Add(ms);
                hz.Save(ms1);
                var filename = System.IO.Path.Combine(dir, q.ToString().PadLeft(4, '0') + ".tiff");
                System.IO.FileStream fs = System.IO.File.OpenWrite(filename);
                ms1.WriteTo(fs);
                fs.Flush();
                fs.Close();
                ms1.Flush(); ms1.Close();

            }
            // The message reports the number of frames the decoder found, one file per frame.
            engineLib.tell("Выгружено страниц: " + count);

        }
        /// <summary>
        /// Creates an empty reference in panelRefs1, named by the current attribute's reference
        /// text. A blank name does nothing, and failures go to engineLib.runEx.
        /// </summary>
        private void btnCreateEmptyRefFromSelected_Click(object sender, RoutedEventArgs e) {
            try {
                var s1 = tbCurrentAtribRefText.Text;
                if (string.IsNullOrWhiteSpace(s1)) { 
                    return;
                }
                panelRefs1.createEmptyByName(s1);
                setMody(true);
            } catch (Exception ex) { engineLib.runEx(ex); }
        }
        private void schematronRefresh_Click(object sender, RoutedEventArgs e) {


        }
        /// <summary>
        /// Writes the schematron state as a "shematron" element in the layout that
        /// loadShematrinData reads back. The last XSD path is stored in "last" as Base64 of its
        /// UTF-8 bytes, and the root prefix goes in the attribute named by ROOT. Each mapShema
        /// entry becomes a "tag" element holding its items, and the stored tagsExt node is written
        /// out again item by item.
        /// </summary>
        private void saveShematronData(XmlTextWriter w) {
            w.WriteStartElement("shematron");
            // A blank XSD path leaves the "last" attribute out entirely.
            if (!string.IsNullOrWhiteSpace(shematronLastXsd)) {
                var ss = Convert.ToBase64String(Encoding.UTF8.GetBytes(shematronLastXsd));
                w.WriteAttributeString("last", ss);
            }
            w.WriteAttributeString(ROOT, shematronRootPref);

            if (mapShema != null && mapShema.Count > 0) {
                w.WriteStartElement("tags");
                foreach (var s in mapShema) {
                    w.WriteStartElement("tag"); w.WriteAttributeString("name", s.Key);
                    foreach (var q in s.Value) {
                        // Each item writes itself and receives the owning tag name and the root
                        // prefix.
                        q.writeToXml(w, s.Key, shematronRootPref);
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            if (nodeShematronTagsExt != null) {
                w.WriteStartElement("tagsExt");
                // Only "tag/item" nodes under the stored tagsExt node are written out. Each item
                // is wrapped in its own new "tag" element, and writeToXml gets the fixed arguments
                // "1" and "2" instead of a tag name and a prefix.
                var nl = nodeShematronTagsExt.SelectNodes("tag/item");
                foreach (XmlNode xe in nl) {
                    w.WriteStartElement("tag");
                    var a1 = new ShematronItemEdit(xe);
                    a1.writeToXml(w, "1", "2");
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();

        }
        /// <summary>
        /// Restores the state that saveShematronData writes. Everything is cleared first, so a
        /// document without a "shematron" element ends up with the defaults from shematronClear.
        /// mapShema is rebuilt by WinEditAsserts.loadFromNode only when a "tags" child exists.
        /// tagsExt is kept as the raw XmlNode and is written out again on the next save.
        /// </summary>
        private void loadShematrinData(XmlDocument doc) {
            shematronClear();
            var nps = doc.DocumentElement.SelectSingleNode("shematron");
            if (nps == null) return;
            var s1 = CommonLib.XmlUtils.ReadAttr(nps, "last");
            // Reverses the Base64 over UTF-8 encoding used when saving.
            shematronLastXsd = Encoding.UTF8.GetString(Convert.FromBase64String(s1));
            shematronRootPref = CommonLib.XmlUtils.ReadAttr(nps, ROOT);
            mapShema = null;
            var nlTags = nps.SelectSingleNode("tags");
            if (nlTags != null) {
                mapShema = WinEditAsserts.loadFromNode(nlTags);
            }
            nodeShematronTagsExt = nps.SelectSingleNode("tagsExt");
        }


        /// <summary>
        /// Resets the schematron state: no rules, no extension node, no XSD path, and the default
        /// root prefix "Файл/Документ".
        /// </summary>
        private void shematronClear() {
            nodeShematronTagsExt = null;
            shematronLastXsd = null;
            mapShema = null;
            this.shematronRootPref = "Файл/Документ";
        }


        /// <summary>
        /// Adds three controls to a reference-name property panel. The first combo lists
        /// listRefNames and only applies the chosen text. The second lists the standard references;
        /// when exactly one attribute is selected, it also sets AC and CanAC and turns that
        /// attribute into a RefBoxFake. The "E" button opens the named reference for editing.
        /// </summary>
        private void fillRefText(WpfFormsEditor.compo.PanelOneProp pan) {
            var combo1 = new ComboBox();
            combo1.Width = 50;
            combo1.ItemsSource = listRefNames;
            combo1.SelectionChanged += (sen, eve) => {
                pan.applyText(combo1.SelectedItem as String);
            }; pan.addElems(combo1);


            var combo = new ComboBox();
            combo.Width = 60;
            var lk = WpfFormsLib.forms.FormProcGeneric.getStandardRefsList();
            combo.ItemsSource = lk;
            combo.SelectionChanged += (s, e) => {
                pan.applyText(combo.SelectedItem as String);
                if (listSelectedFakes.Count == 1) {
                    var ifake = listSelectedFakes[0] as IFakeAttrib;
                    ifake.AC = true; ifake.CanAC = true;
                    replaceFakeType(typeof(RefBoxFake));
                }
            };
            pan.addElems(combo);
            var btn = new Button();
            btn.Content = "E";
            btn.ToolTip = "Сразу редактировать справочник";
            btn.Width = 20;
            // The button's Tag holds the panel, so the click handler reads the value present at
            // click time, not the value from when the button was built.
            btn.Tag = pan;
            var q1 = pan.getValue1();
            btn.Click += (o, e) => {
                var pan1 = (o as Button).Tag as WpfFormsEditor.compo.PanelOneProp;
                var name = pan1.getValue1() as String;

                if (!string.IsNullOrWhiteSpace(name)) {
                    var newquart = 1;
                    // A global reference only gets a message. An existing local one is selected
                    // and then edited with startRefEdit(true, name). An unknown name starts a new
                    // reference with startRefEdit(false, name).
                    if (listGlobalRefs.Contains(name)) {
                        engineLib.tell("Это глобальный справочник, такие загружаются при старте программы из папки CU\\refs");
                    } else if (panelRefs1.isRefExist(name)) {
                        panelRefs1.selectRefByName(name);
                        panelRefs1.startRefEdit(true, name);
                    } else panelRefs1.startRefEdit(false, name);
                } else { 
                    engineLib.tell("Сначала задайте имя справочника, даже если его пока не существует");
                    return;
                }
            };
            pan.addElems(btn);
        }
        /// <summary>
        /// Steps findId back by one and shows that match through findShowElem; any exception is
        /// swallowed.
        /// </summary>
        private void scrollToYellow_Click(object sender, RoutedEventArgs e) {
            try {
                findId--;
                findShowElem(tbFindRes);
            } catch (Exception ) { }
        }
        /// <summary>
        /// WinEditAsserts builds a new rule map from the XSD using the current root prefix. A null
        /// result leaves the existing rules in place; otherwise they are replaced as a whole and
        /// the document is marked modified.
        /// </summary>
        private void createShematronRulesFromShema(string fnShema) {
            var mapNew = WinEditAsserts.createShematronRulesFromShema(fnShema, this.shematronRootPref, this);
            if (mapNew == null) return;

            mapShema = mapNew;
            setMody(true);
        }
        private void selectShemaAndStartShematronDialog_Click(object sender, RoutedEventArgs e) {
            var od = new OpenFileDialog();
            od.Filter = "*.xsd|*.xsd";
            var z = od.ShowDialog();
            if (z == true) {
                // The path is stored before the rules are generated, so it is kept and saved even
                // when generation returns null.
                shematronLastXsd = od.FileName;
                createShematronRulesFromShema(od.FileName);


            }
        }
        /// <summary>
        /// Calls act on each GridSplittered2 that processElements visits and ignores every other
        /// element.
        /// </summary>
        void processGrids(Action<GridSplittered2> act) {
            processElements((u) => {
                if (u is GridSplittered2  ) act(u as GridSplittered2) ;
            });
        }
        /// <summary>
        /// Searches every tag for the rule with the given Number. If numbers repeat, the first
        /// match wins, and its owning tag name is stored in Temp so the caller can print it next to
        /// the rule.
        /// </summary>
        private ShematronItemEdit getShematronItemEditByNumber(int s) {
            // mapShema is null after shematronClear or when loading without tags. Calling this
            // before rules exist returns null.
            if (mapShema == null) return null;
            foreach (var kvp in mapShema) {
                foreach (var sh in kvp.Value) {
                    if (sh.Number == s) {
                        sh.Temp = kvp.Key;
                        return sh;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Builds a numbered report of the rules named in the tables' Test values. Take a grid with
        /// Test "4, 7" whose two rules both exist. It gives entries starting "1(4). Узел:" and
        /// "2(7). Узел:", each followed by the tag, "Условие:" and the description. cnt counts only
        /// the rules that were found.
        /// </summary>
        private void composeActiveShematrons_Click(object sender, RoutedEventArgs e) {
            StringBuilder sb = new StringBuilder();
            int cnt = 1;
            processGrids((g) => {
                if (!string.IsNullOrWhiteSpace(g.Test)) {
                    var arr = g.Test.Split(',');
                    foreach (var s1 in arr) {
                        // Test holds comma-separated rule numbers. A number that is not an integer
                        // makes int.Parse throw, and a number with no matching rule returns null
                        // and is skipped.
                        var si = getShematronItemEditByNumber(int.Parse(s1.Trim()));
                        if (si == null) continue;

                        sb.Append(cnt.ToString() + string.Format("({0})", si.Number) + "." + " Узел:\r\n");
                        sb.Append(si.Temp); sb.Append("\r\nУсловие:\r\n");
                        sb.Append(si.Descr);
                        sb.Append("\r\n\r\n");
                        cnt++;
                    }
                }
            });
            CommonWpfLib.forms.MessageBox1.Show(sb.ToString(), getWindowOfThisPanel(), 1);

        }
        private void runShematronEditor_Click(object sender, RoutedEventArgs e) {
            createShematronAnyway();
        }
        /// <summary>
        /// Reports whether a tab in tab1 has the tag p, comparing case-sensitively. For a
        /// TabControlFake the tag is the tbUnion text, or the first panel's TagName when that text
        /// is blank. Any other content is taken as a StackPanel whose first child is a GridWrapper,
        /// and its table's TagName is compared.
        /// </summary>
        public Boolean isRazdelExists(string p) {
            foreach (TabItem t in this.tab1.Items) {
                var o = getMainElementOfTab(t);
                if (o is TabControlFake) {
                    var tf = o as TabControlFake;
                    String tag;
                    if (string.IsNullOrWhiteSpace(tf.tbUnion.Text)) tag = tf.PanelFirst.TagName; else tag = tf.tbUnion.Text;
                    if (tag != null && tag.Equals(p)) return true;
                } else {
                    var sp = o as System.Windows.Controls.StackPanel;
                    var gw = sp.Children[0] as GridWrapper;
                    var first = gw.getTable();
                    if (first.TagName != null && first.TagName.Equals(p)) {
                        return true;
                    }
                }
            }
            return false;
        }
        public void killTabItems() {
            tab1.Items.Clear();
        }
        /// <summary>
        /// Shows exactly one tab: tab1 is cleared, then t is added and selected. selChange uses
        /// this, so only the chosen section is on screen.
        /// </summary>
        internal void setTabItem(TabItem t) {
            tab1.Items.Clear();
            tab1.Items.Add(t);
            tab1.SelectedIndex = 0;
        }
        /// <summary>
        /// When isHyperSelect is false, the template back stack is cleared and its button disabled.
        /// The flag is then reset, so it affects only one selection change.
        /// </summary>
        private void tree1_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e) {
            if (e.NewValue == null) return;

            if (!isHyperSelect) {
                stackTemplateBack.Clear();
                btnBAckFromTemplate.IsEnabled = false;
            }
            isHyperSelect = false;
            currentItemsControl = e.NewValue as TreeViewItem;
            selChange(currentItemsControl as TreeViewItem);
        }
        /// <summary>
        /// Builds tree nodes recursively from "elem" elements. Each element needs "guid" and "tag"
        /// attributes. The optional flags default to false, index to 0 and display to "вкладка";
        /// Boolean.Parse and Int32.Parse throw on malformed values. The tab body comes from the
        /// "tabs/tab" node under nRoot with the same guid, so the tree nesting and the tab bodies
        /// are stored separately.
        /// </summary>
        private void loadOneTab(ItemsControl con, XmlNodeList listElems, XmlNode nRoot) {
            foreach (XmlNode n0 in listElems) {
                String guid, head;
                guid = n0.Attributes["guid"].Value;
                head = n0.Attributes["tag"].Value;
                String indexTxt = "0"; String refmarkup = "";
                bool hidden = false;
                bool child_exclude = false;
                // если = true - значит вкладка "виртуальная", содержимое ее копируется в другие вкладки,; нужно чтобы группировать документы
                bool transparent = false;
                bool expanded = false;
                String extraFile = getAtr(n0, "extraFile", "");
                String extraRoot = getAtr(n0, "extraRoot", "");
                refmarkup = getAtr(n0, "refmarkup", "");
                String extraLoadPrefix = getAtr(n0, "extraLoadPrefix", "");
                String saxonRazdel = getAtr(n0, "saxonRazdel", "");
                String pagewidth = getAtr(n0, "pagewidth", "");
                if (n0.Attributes["transparent"] != null) {
                    transparent = Boolean.Parse(n0.Attributes["transparent"].Value);
                }
                if (n0.Attributes["expanded"] != null) {
                    expanded = Boolean.Parse(n0.Attributes["expanded"].Value);
                }
                if (n0.Attributes["child_exclude"] != null) {
                    child_exclude = Boolean.Parse(n0.Attributes["child_exclude"].Value);
                }

                if (n0.Attributes["index"] != null) {
                    indexTxt = n0.Attributes["index"].Value;
                }
                if (n0.Attributes["hidden"] != null) {
                    hidden = Boolean.Parse(n0.Attributes["hidden"].Value);
                }
                bool clonable = false;
                if (n0.Attributes["clonable"] != null) {
                    clonable = Boolean.Parse(n0.Attributes["clonable"].Value);
                }
                String xp = string.Format("tabs/tab[@guid='{0}']", guid);
                // если вкладка гипер-линк, нужно получить её копию из исходного документа
                XmlNode nTabOrigin = nRoot.SelectSingleNode(xp);
                // базовая вкладка
                TabItem razdel = loadOneTabPureAndSetStyles(nTabOrigin);
                StackPanel stupidPanel = ((razdel.Content as ScrollViewer).Content) as StackPanel;
                // tabItem_Loaded runs after the panel's layout, when column widths are known, and
                // applies the pending scroll offset.
                stupidPanel.Loaded += tabItem_Loaded;
                TreeViewItem tit = new TreeViewItem();
                tit.IsExpanded = true;
                if (String.IsNullOrWhiteSpace(head)) {
                    tit.Header = NO_NAME;
                } else tit.Header = head;
                tit.ContextMenu = getContextMenuForNode(tit);
                String display = "вкладка";
                if (n0.Attributes["display"] != null) {
                    display = n0.Attributes["display"].Value;
                }
                TabHolder tabHolder = new TabHolder();
                tabHolder.transparent = transparent;
                tabHolder.child_exclude = child_exclude;
                tabHolder.hidden = hidden;
                tabHolder.expanded = expanded;
                tabHolder.display = display;
                tabHolder.tabitem = razdel;
                tabHolder.guid = guid;
                tabHolder.tag = head;
                tabHolder.clonable = clonable;
                tabHolder.extraFile = extraFile;
                tabHolder.extraRoot = extraRoot;
                tabHolder.extraLoadPrefix = extraLoadPrefix;
                tabHolder.saxonRazdel = saxonRazdel;
                tabHolder.pagewidth = pagewidth;
                tabHolder.refmarkup = refmarkup;
                tabHolder.index = Int32.Parse(indexTxt);
                tabHolder.razdelExtraData = getAtr(n0, "razdelExtraData", "");
                tit.Tag = tabHolder;

                // Replaces the header set above with the text getFullHeader builds from the
                // holder.
                tit.Header = getFullHeader(tabHolder);

                con.Items.Add(tit);
                // Child nodes are loaded depth first under the node just added, using the same
                // nRoot to find their tabs.
                var allEles = n0.SelectNodes("elem");
                loadOneTab(tit, allEles, nRoot);
            }
        }
        /// <summary>
        /// Lists the actual column widths of each table on the loaded panel, one line per
        /// GridSplittered2, for example "120; 80.5"; tables without column definitions are skipped.
        /// It then scrolls the first tab to offsetCustom and resets that offset to zero, so it
        /// applies only once.
        /// </summary>
        private void tabItem_Loaded(object sender, RoutedEventArgs e) {
            listBoxColumnActualSizes.Items.Clear();


            processElements(sender as StackPanel, (u) => {
                if (u is GridSplittered2 g2)
                {
                    GridWrapper wr = g2.getParentalWrapper() as GridWrapper;
                    if (g2.ColumnDefinitions.Count > 0) {
                        List<string> width2 = new List<string>();
                        foreach (ColumnDefinition cd1 in g2.ColumnDefinitions) {
                            width2.Add(cd1.ActualWidth.ToString());
                        }
                        listBoxColumnActualSizes.Items.Add(string.Join("; ", width2));
                    }

                }
            });
            tbActualSizesCount.Text = "Таблиц: " + listBoxColumnActualSizes.Items.Count;
            var sv = (tab1.Items[0] as TabItem).Content as ScrollViewer;
            sv.ScrollToVerticalOffset(offsetCustom);
            offsetCustom = 0;
        }
        /// <summary>
        /// Each node gets its own menu whose items carry the node in Tag, so rename_Click and
        /// delete_Click know which section to act on.
        /// </summary>
        private ContextMenu getContextMenuForNode(TreeViewItem treeViewItem) {
            ContextMenu cm = new ContextMenu();
            MenuItem mi = new MenuItem();
            mi.Header = "переименовать TagName раздела";
            mi.Click += rename_Click;
            mi.Tag = treeViewItem;
            cm.Items.Add(mi);

            mi = new MenuItem();
            mi.Header = "удалить";
            mi.Click += delete_Click;
            mi.Tag = treeViewItem;
            cm.Items.Add(mi);

            return cm;
        }

        /// <summary>
        /// Displays a section. It puts the section's tab in tab1, clears the border selection on
        /// all tables, selects the section's root table through g2_clickHandler1 and fills the
        /// section fields from the TabHolder. mody is saved first and set back to false at the end
        /// if it was false, which undoes any setMody(true) triggered while the fields are filled.
        /// </summary>
        private void selChange(TreeViewItem tt) {

            if (tt == null) return;
            bool lastMody = mody;
            addSibling.IsEnabled = true;

            TabHolder th = tt.Tag as TabHolder;
            setTabItem(th.tabitem);
            // ищем GridWrapper
            GridWrapper wr = ((th.tabitem.Content as ScrollViewer).Content as StackPanel).Children[0] as GridWrapper;
            GridSplittered2 g = wr.getTable();
            var parentals = CommonWpfLib.utils.CommonHelper.getParentalsChain(g, true);
            BarcodeFake bc = null;
            processElements((u) => {
                if (u is GridSplittered2) {
                    (u as GridSplittered2).clearSelectedBorders();
                }
                // If several BarcodeFake elements exist, the last one visited is used.
                if (u is BarcodeFake) bc = u as BarcodeFake;
            });
            g2_clickHandler1(g, parentals);
            //отобразили штриход код
            if (bc != null && bc.TagName.Length == 8) {
                tbBarcodeCurrent.Text = bc.TagName.Substring(4, 4);
                tbBarcodeCurrent.Tag = bc;
            } else {
                tbBarcodeCurrent.Text = ""; tbBarcodeCurrent.Tag = null;
            } 

            tbVkladkaIndex.Text = th.index.ToString() ?? "";
            cbHidden.IsChecked = th.hidden;
            tbDisplayName.Text = th.display;
            tbRazdelFilename.Text = th.extraFile;
            tbSaxonRazdel.Text = th.saxonRazdel;
            tbPageWidth.Text = th.pagewidth;
            tbRazdelRoot.Text = th.extraRoot;
            tbPrefixExtraLoad.Text = th.extraLoadPrefix;
            cbExcludeWithChilds.IsChecked = th.child_exclude;
            cbTransparent.IsChecked = th.transparent;
            cbExpanded.IsChecked = th.expanded;
            tbRefToMarkup.Text = th.refmarkup;
            tbRazdelGuid.Text = th.guid;
            tbRazdelExtraData.Text = th.razdelExtraData;

            if (!lastMody) setMody(false);
        }
        /// <summary>
        /// Asks for a tag name with "Tag0" as the default. A null answer returns null, and a blank
        /// answer becomes a null TagName with "вкладка" as its display. The holder gets its index
        /// from findMaxVkladkaIndex and a new GUID, or, with isGuidLikeTagname, the name itself as
        /// its GUID.
        /// </summary>
        private TreeViewItem getNewNode(bool isGuidLikeTagname = false) {
            var head = askNameForNewRazdel("Tag0");
            if (head == null) return null;
            if (head.Trim().Length == 0) {
                head = null;
            }
            TreeViewItem tvi = new TreeViewItem();
            tvi.ContextMenu = getContextMenuForNode(tvi);
            // currFilename is saved before newDocPage and restored after it, so adding a section
            // keeps the document's file name.
            var currFn = this.currFilename;
            newDocPage();
            currFilename = currFn;
            TabItem tabi = getTabItem0();
            StackPanel sp1 = ((tabi.Content as ScrollViewer).Content as StackPanel);
            sp1.Loaded += tabItem_Loaded;
            var wr = getWrapper(tabi);
            wr.getTable().TagName = head;
            wr.updateInfo();
            TabHolder tabHolder = new TabHolder();
            tabHolder.index = findMaxVkladkaIndex() ;
            tabHolder.tabitem = tabi;
            tabHolder.tag = head == null ? "" : head;
            tabHolder.guid = Guid.NewGuid().ToString();
           if (isGuidLikeTagname) {
                tabHolder.guid = head; //через буфер обмена гиперссылки, надо чтобы имя и гуид их совпадали
            }
            tabHolder.display = head == null ? "вкладка" : head;
            tvi.Tag = tabHolder;
            int iii = tabHolder.index;


            tvi.Header = getFullHeader(tabHolder); 

            setMody(true);
            return tvi;
        }
        /// <summary>
        /// Adds the new node under the current one and expands it; selecting it raises
        /// SelectedItemChanged, which displays the section.
        /// </summary>
        private void addChild_Click(object sender, RoutedEventArgs e) {
            if (currentItemsControl == null) return;
            var tvi = getNewNode();
            if (tvi == null) return;
            currentItemsControl.Items.Add(tvi);
            if (currentItemsControl is TreeViewItem)
                (currentItemsControl as TreeViewItem).IsExpanded = true;
            tvi.IsSelected = true;
        }
        /// <summary>
        /// Adds the new node under the parent of the current node, next to it.
        /// </summary>
        private void addSibling_Click(object sender, RoutedEventArgs e) {
            if (currentItemsControl == null) return;
            var tvi = getNewNode();
            if (tvi == null) return;
            (currentItemsControl.Parent as ItemsControl).Items.Add(tvi);
            tvi.IsSelected = true;
        }
        /// <summary>
        /// Removes a section after confirmation. If the removed node was current, its parent
        /// becomes current. An emptied tree starts a new document with tree1 as current; otherwise
        /// the document is marked modified.
        /// </summary>
        private void delete_Click(object sender, RoutedEventArgs e) {
            if (!engineLib.ask("Удалить раздел?")) return;
            TreeViewItem treeViewItem = (sender as MenuItem).Tag as TreeViewItem;
            killTabItems();
            var parentOfDeleted = treeViewItem.Parent as ItemsControl;
            parentOfDeleted.Items.Remove(treeViewItem);
            var parentItem = this.currentItemsControl;
            if (parentItem == treeViewItem) currentItemsControl = parentOfDeleted;
            if (tree1.Items.Count == 0) {
                newDocPage();
                currentItemsControl = tree1;
            } else setMody(true);
        }
    
        private GridWrapper getWrapperFromTable(GridSplittered2 g) {
            // Walks up from the table to the nearest GridWrapper ancestor.
            DependencyObject dp = CommonWpfLib.utils.CommonHelper.getAncestorByType(typeof(GridWrapper), g);
            GridWrapper ret = (GridWrapper)dp;
            return ret;
        }
        /// <summary>
        /// Relies on the tab layout ScrollViewer, then Panel, then a GridWrapper as the first
        /// child.
        /// </summary>
        private GridWrapper getWrapper(TabItem ti) {
            GridWrapper ret = (((ti.Content as ScrollViewer).Content as Panel).Children[0]) as GridWrapper;
            return ret;
        }
    }
}
