/*
 * Saves the editor's whole form definition as one indented XML document and loads such a document
 * back into the panel. Saving runs through savePureToStream, which writes the root attributes,
 * then, when full is set, namespaces, constants, styles, refs (through a caller-chosen delegate),
 * script lists, tabs, blocks and the root tab, and in every case the section tree, templates and
 * any extra data the caller supplies. The tree walkers recurse through tree1, whose TreeViewItems
 * carry a TabHolder in Tag; templates sit as top-level items after the first. open1 resets state,
 * parses the file, reads each section in turn, rebuilds tab1 and tree1, and only then restores the
 * selected page and clears the modified flag. listTabHolders is shared state: getTabItems fills
 * it, and writeOneTabItem reads guids from it by position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using CommonLib;

using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.editor.win;
using System.Xml;
using System.Windows.Controls;
using System.Xml.Schema;
using CommonWpfLib.utils;
using WpfFormsEditor;
using Jint.Parser.Ast;
using WpfFormsEditor.classes;
using System.IO;
using WpfFormsLib.classes.editor;
using CommonWpfLib;
using System.Xml.XPath;
using Jint;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace WpfFormsLib.classes.editor {
    /// <summary>
    /// Логика взаимодействия для EditorPanel2018.xaml
    /// </summary>
    public partial class EditorPanel2018 : UserControl, IEditorPanel {
        /// <summary>
        /// Writes one refs element holding a ref per reference that procRefs yields, and copies
        /// only the text of each item, so any attributes on source items are dropped.
        /// </summary>
        private void writeRefs(XmlTextWriter w) {
            w.WriteStartElement("refs");
            procRefs((n, name) => {
                w.WriteStartElement("ref");
                w.WriteAttributeString("name", name);

                // Items are selected relative to the ref node n that procRefs hands in, not from
                // the whole document.
                var items = n.SelectNodes("item");
                foreach (XmlNode item in items) {
                    w.WriteStartElement("item");
                    w.WriteString(item.InnerText);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            });
            w.WriteEndElement();
        }


        /// <summary>
        /// Same output as writeRefs, except that every item element keeps all attributes of its
        /// source item.
        /// </summary>
        private void writeRefsRosstat(XmlTextWriter w) {
            w.WriteStartElement("refs");
            procRefs((n, name) => {
                w.WriteStartElement("ref");
                w.WriteAttributeString("name", name);

                var items = n.SelectNodes("item");
                foreach (XmlNode item in items) {
                    w.WriteStartElement("item");
                    // The attributes have to be written before WriteString, because writing text
                    // closes the start tag and no attribute can follow it.
                    foreach (XmlAttribute atr in item.Attributes) {
                        w.WriteAttributeString(atr.Name, atr.Value);
                    }
                    w.WriteString(item.InnerText);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            });
            w.WriteEndElement();
        }

        /// <summary>
        /// Default save: refs without item attributes, a copy to the side folder allowed, and the
        /// modified flag cleared unless isMody is false.
        /// </summary>
        private void save1(string fn, bool isMody = true) {
            save1WithDelegate(fn, writeRefs, true, isMody);
        }

        /// <summary>
        /// Pending attribute edits are applied first through the button handler, so values still
        /// sitting in the panel reach the XML. After that the file is written, optionally copied,
        /// the flag is reset and the file is pushed to the recent list.
        /// </summary>
        private void save1WithDelegate(string fn, Action<XmlTextWriter> del, bool saveCopy, bool isMody) {
            if(isAtribsHasChanged())
                btnSetAtrib_Click(null,null);

            savePure(fn, del);

            //прилепим копию
            string dir4copy = @"d:\svn\TaxServerRegion\Tools\ValmeVex\";
            // The copy is made only when saveCopy is true and the fixed folder exists. It keeps
            // the same file name, and overwrite is true, so an earlier copy is replaced.
            if (saveCopy && System.IO.Directory.Exists(dir4copy)) {
                string onlyFileName = Path.GetFileName(fn);
                string newFilename = Path.Combine(dir4copy, onlyFileName);
                System.IO.File.Copy(fn, newFilename, true);
            }

            // With isMody false the modified flag keeps whatever value it had.
            if (isMody)
                setMody(false);
            
            addAndSaveRecent(fn);
        }

        /// <summary>
        /// Makes the selected table style read back its values from pTabStyle1, so edits not yet
        /// committed in that panel get saved. With nothing selected it does nothing.
        /// </summary>
        private void saveTableStylesIfNeeded() {
            if (listBoxTableStyle.SelectedItem != null) {
                TableStyle ts = listBoxTableStyle.SelectedItem as TableStyle;
                ts.readDataFromPanel(pTabStyle1);
            }
        }

        /// <summary>
        /// Full save with no extra data delegates.
        /// </summary>
        private void savePure(string fn, Action<XmlTextWriter> writeRefsDelegate) {
            savePure(fn, writeRefsDelegate, true,null);
        }

        private void savePure(string fn, Action<XmlTextWriter> writeRefsDelegate,bool full,Action<XmlTextWriter> writeMoreData) {
            savePure(fn,writeRefsDelegate,full,writeMoreData,null);
        }

        /// <summary>
        /// FileMode.Create truncates an existing file or creates a new one. The stream goes to
        /// savePureToStream with isClose left true, so closing the writer there also closes the
        /// file.
        /// </summary>
        private void savePure(string fn, Action<XmlTextWriter> writeRefsDelegate,bool full,Action<XmlTextWriter> writeMoreData, Action<XmlTextWriter> writeMoreData2) {
            Stream stream1 = new FileStream(fn, FileMode.Create);

            savePureToStream(stream1, writeRefsDelegate, full, writeMoreData,writeMoreData2);

            // Runs after the writer is closed, so the reported size is that of the finished file,
            // followed by the current time.
            log2Screen("сохранено: " + FileUtils.verboseFileSize(fn)+" "+DateTime.Now.ToString());
        }

        /// <summary>
        /// Stores extraProc data beside the current form, with ".extra" appended to its full name
        /// (form.xml becomes form.xml.extra). It is skipped when there is no current file, when the
        /// name ends with info.xml in any letter case, or when the folder is missing.
        /// </summary>
        public void saveExtra() {
            if (string.IsNullOrWhiteSpace(currFilename)) return;
            if (currFilename.ToLower().EndsWith("info.xml")) return;

            string fn = currFilename + ".extra";
            string dir = Path.GetDirectoryName(fn);
            if (!Directory.Exists(dir)) return;

            extraProc.save(fn);
        }

        /// <summary>
        /// Depth-first, pre-order walk: each non-template holder is added before its children, and
        /// the children of template nodes are still visited. listTabs and holders grow together, so
        /// index k in one matches index k in the other.
        /// </summary>
        private void getAllNodes(ItemsControl con, List<TabItem> listTabs, List<TabHolder> holders) {
            foreach (var item in con.Items) {
                var tri = item as TreeViewItem;
                // Every item at every level is expected to be a TreeViewItem whose Tag is a
                // TabHolder.
                var th = tri.Tag as TabHolder;
                if (!th.isTemplate) {
                    holders.Add(th);

                    listTabs.Add(th.tabitem);
                }
                getAllNodes(tri, listTabs, holders);
            }
        }

        /// <summary>
        /// Returns tabs in tree order and, as a side effect, rebuilds listTabHolders in the same
        /// order. writeOneTabItem relies on this when it looks up a guid by position.
        /// </summary>
        private IEnumerable getTabItems() {
            var temp = new List<TabItem>();

            listTabHolders = new List<TabHolder>();
            getAllNodes(tree1, temp, listTabHolders);

            listTabHolders.ForEach(th => {
                // Guids of five characters or fewer are left as they are. Longer ones are parsed
                // and rewritten in the default hyphenated lowercase form, so a 32-digit "N" value
                // made by recalcTreeGuids becomes the 8-4-4-4-12 form. Text that is not a guid
                // makes Guid.Parse throw.
                if (th.guid.Length <= 5) return;
                th.guid = Guid.Parse(th.guid).ToString(); //раньше мы варьировались кодировками гуидов. отнормированно все на нижний регистр с тире
            });

            return temp;
        }

        private void savePureToStream(Stream stream1, Action<XmlTextWriter> writeRefsDelegate, bool full, Action<XmlTextWriter> writeMoreData) {
            savePureToStream(stream1,writeRefsDelegate,full,writeMoreData,null);
        }

        /// <summary>
        /// Writes the complete form to stream1. With isClose false the writer is flushed but left
        /// open, so the caller can still use the stream.
        /// </summary>
        private void savePureToStream(Stream stream1, Action<XmlTextWriter> writeRefsDelegate, bool full, Action<XmlTextWriter> writeMoreData, Action<XmlTextWriter> writeMoreData2, bool isClose = true) {
            // Commits the selected table style's panel edits before any style is serialized.
            saveTableStylesIfNeeded();

            // UTF-8 output, indented three spaces per level.
            XmlTextWriter w = new XmlTextWriter(stream1, Encoding.UTF8);
            w.Indentation = 3;
            w.IndentChar = ' ';
            w.Formatting = System.Xml.Formatting.Indented;

            w.WriteStartDocument();

            w.WriteStartElement(ROOT_TAG);
            // Declares the XAML prefix x on the root, so x-prefixed names written further down
            // resolve against that namespace.
            w.WriteAttributeString("xmlns:x", "http://schemas.microsoft.com/winfx/2006/xaml");
            w.WriteAttributeString(RESULT_FULLCLASS_TAG, tbClass.Text);
            // Stores the selected tab index, which open1 reads back to reselect that page.
            w.WriteAttributeString(LAST_PAGE, tab1.SelectedIndex.ToString());

            writeVariables(w);
            // When xsltWay is blank the attribute is omitted. On load open1 then leaves the
            // previous xsltWay in place instead of clearing it.
            if (!string.IsNullOrWhiteSpace(xsltWay)) {
                w.WriteAttributeString(XSLT_WAY_ATR, xsltWay);
            }

            rsHelper.writeAll(w);
            
            // With full false only root attributes, rsHelper data, the section tree, templates and
            // extra data are written.
            if (full) {
                writeNamespaces(w);
                writeConstants(w);

                writeTableStyles(w);
                writeStyles(w);
                // The delegate decides whether item attributes survive: writeRefs drops them,
                // writeRefsRosstat keeps them.
                writeRefsDelegate(w);
                writeJava(w, "java", listJava);
                writeJava(w, "sharp", listSharp);
                writeJava(w, "restricts", listRestricts);
                // The hints element also carries a help attribute with usage text for whoever
                // edits the file.
                writeJava(w, "hints", listHints,"добавляйте узлы item с атрибом name и затем содержимое name указывайте с решеткой спереди в Descr HelperFake");

                w.WriteStartElement("tabs");
                // Also refills listTabHolders, which the guid lookup below indexes with i.
                var tabs = getTabItems();
                // i advances only for tabs actually written, and writeOneTabItem uses it to pick
                // the guid at that position in listTabHolders. Block and root tabs are skipped
                // without advancing it.
                int i = 0;
                foreach (TabItem ti in tabs) {
                    if (isTabItemBlock(ti))
                        continue;
                    if (isTabItemRoot(ti)) continue;

                    writeOneTabItem(w, ti, i, null);
                    i++;
                }
                w.WriteEndElement();

                w.WriteStartElement("blocks");
                // Blocks are taken from tab1.Items, not from the tree.
                foreach (TabItem ti in  tab1.Items) {
                    if (!isTabItemBlock(ti))
                        continue;
                    // The Tag is split on underscores: a Tag "X_Y" gives an element named X with
                    // name attribute Y. open1 reads back only blocks/block, so the first part is
                    // expected to be "block".
                    var strings = ((string)ti.Tag).Split('_');
                    w.WriteStartElement(strings[0]);
                    w.WriteAttributeString("text", ((PanelEditTabHeader)ti.Header).Text);
                    w.WriteAttributeString("name", strings[1]);
                    // A tab's content is either a ScrollViewer wrapping a StackPanel of elements,
                    // or a TabControlFake that serializes itself.
                    if (ti.Content is ScrollViewer) {
                        var list = ((StackPanel)((ScrollViewer)ti.Content).Content).Children;
                        foreach (UIElement ui in list) {
                            var gw = (ui as GridWrapper);
                            // GridWrapper children write their inner fake; every other child is
                            // written as an IFake directly.
                            if ((object)ui is GridWrapper) {
                                gw = (ui as GridWrapper);
                                gw.getIFake().writeXml(w);
                            } else{
                                var x = (ui as IFake);
                                x.writeXml(w);
                            }
                        }
                    } else {
                        var tabFake = ti.Content as TabControlFake;
                        tabFake.writeXml(w);
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                // A root tab's text and name become attributes of the ROOT element itself, and its
                // elements become children. open1 loads each ROOT node back as one tab.
                w.WriteStartElement(ROOT);
                foreach (TabItem ti in tab1.Items) {
                    if (!isTabItemRoot(ti))
                        continue;
                    var strings = ((string)ti.Tag).Split('_');
                    w.WriteAttributeString("text", ((PanelEditTabHeader)ti.Header).Text);
                    w.WriteAttributeString("name", strings[1]);
                    var list = ((StackPanel)((ScrollViewer)ti.Content).Content).Children;
                    foreach (UIElement ui in list) {
                        var gw = (ui as GridWrapper);
                        if ((object)ui is GridWrapper) {
                            gw = (ui as GridWrapper);
                            gw.getIFake().writeXml(w);
                        } else{
                            var x = (ui as IFake);
                            x.writeXml(w);
                        }
                    }
                }
                w.WriteEndElement();

                // Schematron data closes the full-only part.
                saveShematronData(w);

            }

            // The section tree and templates are written whatever the value of full.
            saveRazdelsTree(w);
            saveTemplatesToStream(w);

            // Extra data from the caller is appended in this order, inside the root and after
            // everything else.
            if (writeMoreData!=null) {
                writeMoreData(w);
            }
            if (writeMoreData2 != null) {
                writeMoreData2(w);
            }

            w.WriteEndElement();

            w.WriteEndDocument();
            // Flush pushes out buffered output; Close also closes the underlying stream.
            w.Flush();
            if (isClose)
                w.Close();


        }

        /// <summary>
        /// Templates are the top-level tree items from index 1 onward; index 0 holds the main tree.
        /// The templates element is written only when at least one template exists.
        /// </summary>
        private void saveTemplatesToStream(XmlTextWriter w) {
            var con = tree1;
            if (con.Items.Count > 1) {
                w.WriteStartElement("templates");
                for (int i = 1; i < con.Items.Count; i++) {
                    var tri = con.Items[i] as TreeViewItem;
                    var th = tri.Tag as TabHolder;
                    // c is -1 so writeOneTabItem does not look in listTabHolders; the template's
                    // own guid and display are added through the callback.
                    writeOneTabItem(w,th.tabitem, -1, w1 => {
                        w1.WriteAttributeString("guid", th.guid);
                        w1.WriteAttributeString("display", th.display);
                    });
                }
                w.WriteEndElement();
            }
        }



        /// <summary>
        /// Builds a slash-separated path of runtime type names from a's ancestors up to, but not
        /// including, the first TabItem, with a itself last. If getAncestors lists nearest first,
        /// ancestors [Grid, StackPanel, TabItem] give list [a, Grid, StackPanel], reversed to
        /// "StackPanel/Grid/" followed by a's type name.
        /// </summary>
        private string getFullXmlPath(AttribFakeGeneric a) {
            var ancestors = CommonHelper.getAncestors(a);
            var list = new List<string>();
            for (int i = 0; i < ancestors.Count; i++) {
                var dob = ancestors[i];
                if (dob is TabItem) {
                    break;
                }
                list.Add(dob.GetType().Name);
            }

            list.Insert(0, a.GetType().Name);
            list.Reverse();

            var s = string.Join<string>("/", list);
            return s;
        }

        private void writeOneTabItem(XmlTextWriter w, TabItem ti, int c,Action<XmlTextWriter> writeExtraAtribs) {
            w.WriteStartElement("tab");
            var headt = ti.Header as PanelEditTabHeader;
            // Falls back to "no_txt" when the header is not a PanelEditTabHeader.
            string txt = "no_txt";
            if (headt != null)
                txt = headt.Text;
            w.WriteAttributeString("text", txt );
            // Extra attributes go right after text, before the guid and before any child element
            // opens the tag's content.
            if (writeExtraAtribs != null) {
                writeExtraAtribs(w);
            }
            // The guid is written only for a non-negative c, and only after getTabItems has filled
            // listTabHolders in the same order as the tabs.
            if (c >= 0 && listTabHolders != null) {
                w.WriteAttributeString("guid", listTabHolders[c].guid);
            }
            if (ti.Content is ScrollViewer) {
                var list = ((StackPanel)((ScrollViewer)ti.Content).Content).Children;
                foreach (UIElement ui in list) {
                    var gw = (ui as GridWrapper);
                    if ((object)ui is GridWrapper) {
                        gw = (ui as GridWrapper);
                        gw.getIFake().writeXml(w);
                    } else{
                        var x = (ui as IFake);
                        x.writeXml(w);
                    }
                }
            } else {
                var tabFake = ti.Content as TabControlFake;
                tabFake.writeXml(w);
            }
            w.WriteEndElement();
        }

        /// <summary>
        /// Writes the section tree as nested elem elements under editor2, which open1 hands to
        /// loadRazdelsTree.
        /// </summary>
        private void saveRazdelsTree(XmlTextWriter w) {
            w.WriteStartElement("editor2");
            writeAllNodes(tree1, w);
            w.WriteEndElement();
        }

        /// <summary>
        /// Calls act for every non-template node in the tree, then once more for each top-level
        /// item after the first, which holds the templates.
        /// </summary>
        public void processNodesAndTemplates(Action<TabHolder, TreeViewItem> act) {
            processNodes(act);
            if (tree1.Items.Count>1) {
                for (int i = 1; i < tree1.Items.Count; i++) {
                    var tri = tree1.Items[i] as TreeViewItem;
                    var th = tri.Tag as TabHolder;
                    act(th,tri);
                }
            }
        }

        /// <summary>
        /// Pre-order visit that calls act only for non-template holders but still recurses into
        /// every item's children.
        /// </summary>
        public void processNodes(ItemsControl con, Action<TabHolder, TreeViewItem> act) {
            foreach (var item in con.Items) {
               
                var tri = item as TreeViewItem;
                var th = tri.Tag as TabHolder;
                if (!th.isTemplate) {
                    act(th,tri);
                }
                processNodes(tri, act);
            }
        }

        private void recalcTreeGuids() {
            recalcTreeGuids(tree1);
        }

        /// <summary>
        /// Gives every holder, templates included, a fresh guid in 32-digit "N" form. getTabItems
        /// turns these into the hyphenated form on the next save.
        /// </summary>
        private void recalcTreeGuids(ItemsControl con) {
            foreach (var item in con.Items) {
                var tri = item as TreeViewItem;
                var th = tri.Tag as TabHolder;
                th.guid = Guid.NewGuid().ToString("N");
                recalcTreeGuids(tri);
            }
        }

        /// <summary>
        /// Mirrors the tree as nested elem elements. A template node is skipped together with its
        /// whole subtree, because continue comes before the recursion, unlike getAllNodes, which
        /// still walks template children.
        /// </summary>
        private void writeAllNodes(ItemsControl con, XmlTextWriter w) {
            foreach (var item in con.Items) {
                var tri = item as TreeViewItem;
                var th = tri.Tag as TabHolder;
                if (th.isTemplate) {
                    continue;
                }
                w.WriteStartElement("elem");

                // The first child of the tab's stack is expected to be the GridWrapper whose table
                // holds the exclusion flags.
                var gw = (((StackPanel)((ScrollViewer)th.tabitem.Content).Content).Children[0]) as GridWrapper;
                var tbl = gw.getTable();

                // Booleans are written with ToString, so they appear as "True" or "False".
                w.WriteAttributeString("excluded", tbl.Excluded.ToString());
                w.WriteAttributeString("excludable", tbl.IsExcludable.ToString());
                w.WriteAttributeString("clonable", th.clonable.ToString());
                w.WriteAttributeString("guid", th.guid);
                w.WriteAttributeString("tag", th.tag);
                w.WriteAttributeString("index", th.index.ToString());
                w.WriteAttributeString("hidden", th.hidden.ToString());
                w.WriteAttributeString("display", th.display);
                w.WriteAttributeString("child_exclude", th.child_exclude.ToString());
                w.WriteAttributeString("transparent", th.transparent.ToString());
                w.WriteAttributeString("expanded", th.expanded.ToString());
                w.WriteAttributeString("extraFile", th.extraFile);
                w.WriteAttributeString("extraRoot", th.extraRoot);
                w.WriteAttributeString("extraLoadPrefix", th.extraLoadPrefix);
                w.WriteAttributeString("saxonRazdel", th.saxonRazdel);
                w.WriteAttributeString("pagewidth", th.pagewidth);
                w.WriteAttributeString("refmarkup", th.refmarkup);
                w.WriteAttributeString("razdelExtraData", th.razdelExtraData);
                

                
                writeAllNodes(tri, w);
                w.WriteEndElement();
            }
        }

        /// <summary>
        /// Tab kind is decided by the Tag's prefix; a null or non-string Tag counts as neither
        /// block nor root.
        /// </summary>
        private bool isTabItemBlock(TabItem ti) {
            return (ti.Tag != null && ti.Tag is string && ((string)ti.Tag).StartsWith(BLOCK));
        }
        private bool isTabItemRoot(TabItem ti) {
            return (ti.Tag != null && ti.Tag is string && ((string)ti.Tag).StartsWith(ROOT));
        }

        private void writeJava(XmlTextWriter w, string tag, ObservableCollection<JavaItem> listJava11) {
            writeJava(w, tag, listJava11, null);
        }

        /// <summary>
        /// Writes one element named tag holding every JavaItem in list order, with an optional help
        /// attribute when hint is not blank.
        /// </summary>
        private void writeJava(XmlTextWriter w, string tag, ObservableCollection<JavaItem> listJava11, string hint) {
            w.WriteStartElement(tag);
            if (!string.IsNullOrWhiteSpace(hint))
                w.WriteAttributeString("help", hint);
            foreach (JavaItem ji in listJava11) {
                ji.write(w);
            }
            w.WriteEndElement();
        }

        /// <summary>
        /// Every table style is written under one TAG_TABLE_STYLE element, in list order.
        /// </summary>
        private void writeTableStyles(XmlTextWriter w) {
            w.WriteStartElement(TAG_TABLE_STYLE);
            foreach (TableStyle tss in listTableStyles) {
                tss.write(w);
            }

            w.WriteEndElement();
        }

        /// <summary>
        /// Replaces listNamespaces with the namespaces/item entries. prefix and value are required,
        /// and a missing one throws on .Value; trans is optional and defaults to an empty string.
        /// </summary>
        private void readNamespaces(XmlDocument doc) {
            var items = doc.DocumentElement.SelectNodes("namespaces/item");
            listNamespaces.Clear();
            foreach (XmlNode item in items) {
                var ni = new NamespaceInfo();
                ni.prefix = item.Attributes["prefix"].Value;
                ni.value = item.Attributes["value"].Value;
                ni.trans = item.Attributes["trans"]?.Value ?? "";
                listNamespaces.Add(ni);
            }
        }
        /// <summary>
        /// Replaces listConstants in the same way, and both prefix and value are required.
        /// </summary>
        private void readConstants(XmlDocument doc) {
            var items = doc.DocumentElement.SelectNodes("constants/item");
            listConstants.Clear();
            foreach (XmlNode item in items) {
                var ni = new ConstantsInfo();
                ni.prefix = item.Attributes["prefix"].Value;
                ni.value = item.Attributes["value"].Value;
                listConstants.Add(ni);
            }
        }

        /// <summary>
        /// Loads the file's styles, then appends each default style whose name is not already
        /// present (exact, case-sensitive match). It marks the form modified when it does, because
        /// the list then differs from the file.
        /// </summary>
        private void readStyles(XmlDocument doc) {
            var list = StyleInfo.getListFromDoc(doc);
            listBoxStyles.Items.Clear();

            List<string> names = new List<string>();

            foreach (StyleInfo styleInfo in list) {
                listBoxStyles.Items.Add(styleInfo);
                names.Add(styleInfo.getName());
            }

            var listOfDefaultStyles = getListOfDefaultStyles();
            foreach (StyleInfo info in listOfDefaultStyles) {
                var tek = info.getName();
                if (!names.Contains(tek)) {
                    listBoxStyles.Items.Add(info);
                    setMody(true);
                }
            }


        }

        /// <summary>
        /// Replaces the style list with the defaults only, without touching the modified flag.
        /// </summary>
        private void createDefaultStyles() {
            listBoxStyles.Items.Clear();
            var listOfDefaultStyles = getListOfDefaultStyles();
            foreach (StyleInfo info in listOfDefaultStyles) {
                listBoxStyles.Items.Add(info);
            }
        }

        /// <summary>
        /// Builds a fresh set of built-in styles on each call, so callers may change the returned
        /// objects freely. Thickness values run left, top, right, bottom.
        /// </summary>
        private List<StyleInfo> getListOfDefaultStyles() {
            List<StyleInfo> list = new List<StyleInfo>();

            StyleInfo si = new StyleInfo(STYLE_TEXT_BLOCK_DEFAULT);
            si.Margin = new Thickness(0, 0, 0, 0);
            list.Add(si);

            si = new StyleInfo(STYLE_TEXT_BLOCK_LEFT_5);
            si.Margin = new Thickness(5, 0, 0, 0);
            list.Add(si);

            si = new StyleInfo(STYLE_BOLD1);
            si.FontWeight = FontWeights.Bold;
            list.Add(si);

            si = new StyleInfo(STYLE_BOLD2);
            si.FontWeight = FontWeights.Bold;
            si.FontSize = 14;
            list.Add(si);

            si = new StyleInfo(STYLE_BOLD_14);
            si.FontWeight = FontWeights.Bold;
            si.TextAlignment = TextAlignment.Center;
            si.FontSize = 14;
            list.Add(si);

            si = new StyleInfo(STYLE_COMBO_DEFAULT);
            si.Margin = new Thickness(5, 0, 0, 0);
            si.Width = 100;
            list.Add(si);

            si = new StyleInfo(STYLE_TEXTBOX_DEFAULT);
            si.Margin = new Thickness(5, 0, 0, 0);
            si.Width = 20;
            list.Add(si);

            si = new StyleInfo(STYLE_OKVED);
            si.Margin = new Thickness(5, 0, 0, 0);
            si.Width = 60;
            list.Add(si);

            si = new StyleInfo(STYLE_DATETIME_DEFAULT);
            si.Margin = new Thickness(5, 0, 0, 0);
            si.Width = 150;
            list.Add(si);

            si = new StyleInfo(STYLE_WIDE_FULL);
            si.VerticalAlignment = VerticalAlignment.Top;
            // A Width of NaN means automatic sizing in WPF, so the element stretches to its
            // available space.
            si.Width = Double.NaN;
            list.Add(si);

            si = new StyleInfo("wide");
            si.Margin = new Thickness(5, 0, 0, 0);
            si.Width = 50;
            list.Add(si);


            si = new StyleInfo("italic80");
            si.FontStyle = FontStyles.Italic;
            list.Add(si);

            si = new StyleInfo(STYLE_ITALIC_CENTER);
            si.FontStyle = FontStyles.Italic;
            si.TextAlignment = TextAlignment.Center;
            list.Add(si);

            si = new StyleInfo("right");
            si.TextAlignment = TextAlignment.Right;
            list.Add(si);

            si = new StyleInfo(STYLE_CENTER);
            si.TextAlignment = TextAlignment.Center;
            list.Add(si);

            si = new StyleInfo(STYLE_CENTER_BOLD);
            si.TextAlignment = TextAlignment.Center;
            si.FontWeight = FontWeights.Bold;
            list.Add(si);

            si = new StyleInfo(STYLE_WIDE_FULL_TIP);
            si.VerticalAlignment = VerticalAlignment.Center;
            si.Width = Double.NaN;
            // 5 units on the left and 25 on the right.
            si.Margin = new Thickness(5, 0, 25, 0);
            list.Add(si);

            si = new StyleInfo(STYLE_TIP);
            si.VerticalAlignment = VerticalAlignment.Center;
            si.HorizontalAlignment = HorizontalAlignment.Right;
            si.Width = 15;
            si.Margin = new Thickness(5, 0, 5, 0);
            list.Add(si);

            return list;

        }

        /// <summary>
        /// The form's ref nodes are imported into docRefs, which is reset first. Any exception is
        /// reported, leaving the lists as far as they got.
        /// </summary>
        private void readRefs(XmlDocument docOfForm) {
            try {
                resetDocRef();

                var items = docOfForm.DocumentElement.SelectNodes("refs/ref");

                foreach (XmlNode item in items) {
                    var outerXml = item.OuterXml;
                    // Each ref is rebuilt from its markup as a node owned by docRefs, because
                    // XmlDocument accepts only its own nodes in AppendChild.
                    var result = XmlUtils.getNodeFromText(docRefs, outerXml);
                    docRefs.DocumentElement.AppendChild(result);
                }
                // The name list and the refs panel are refreshed once, after every ref has been
                // appended.
                refreshListRefNames();
                panelRefs1.init(docRefs);
               
            } catch (Exception ex) {
                engineLib.runEx(ex);
            }
        }

        /// <summary>
        /// Loads the sidecar ".extra" file when it exists and updates the makers info from it; a
        /// missing file is ignored.
        /// </summary>
        private void openExtra(string fn) {
            fn += ".extra";
            if (System.IO.File.Exists(fn)) {
                extraProc.load(fn);
                EditorExtender.updateMakersInfo(this);
            }
        }

        private void open1(string fn) {
            try {
                //чтобы не обновлялось если уже загружен тот же самый файл
                if (lastLoaded!=null && lastLoaded.ToUpper()==fn.ToUpper())
                    return;

                // Per-form state is reset before parsing, so nothing from the previous form leaks
                // into this one.
                newVariables();

                shemaManager = null;
                clearUnsavedAtribProps();

                XmlDocument doc = new XmlDocument();
                currFilename = Path.GetFullPath(fn);


                log2Screen("загружаем: "+FileUtils.verboseFileSize(currFilename));
                
                // lastLoaded is set before Load, and the catch clears it again, so a file that
                // failed to load can be retried.
                lastLoaded = currFilename;
                doc.Load(currFilename);

                loadVariables(doc.DocumentElement);

                XmlAttribute attr = doc.DocumentElement.Attributes[LAST_PAGE];
                int lastPage = 0;
                if (attr != null) {
                    // A non-numeric value makes Int32.Parse throw, which lands in the catch below.
                    lastPage = Int32.Parse(attr.Value);
                }

                attr = doc.DocumentElement.Attributes[XSLT_WAY_ATR];
                if (attr != null) {
                    xsltWay = attr.Value;
                }

                // The result class attribute is required, and a missing one throws.
                resultFullClass = doc.DocumentElement.Attributes[RESULT_FULLCLASS_TAG].Value;
                tbClass.Text = resultFullClass;

                rsHelper = new RsHelper(doc);

                readStylesTables(doc);
                readStyles(doc);
                readNamespaces(doc);
                readConstants(doc);
                readJava(doc, listJava, "java");
                readJava(doc, listSharp, "sharp");
                readJava(doc, listRestricts, "restricts");
                readJava(doc, listHints, "hints");

                // readRefs catches its own exceptions, so a bad refs section does not stop the
                // rest of the load.
                readRefs(doc);


                // tab1 is emptied before the tree, templates, blocks and roots add their tabs
                // again.
                tab1.Items.Clear();




                loadRazdelsTree(doc.DocumentElement);

                // Templates are loaded as styled tabs that are not added to tab1, and are appended
                // at the top level of tree1 after whatever loadRazdelsTree added. This matches the
                // save side, which reads them from index 1.
                var attribs = doc.DocumentElement.SelectNodes("templates/tab");
                foreach (XmlNode item in attribs) {
                    var ti = loadOneTabPureAndSetStyles(item);
                    TabHolder th = new TabHolder();
                    th.isTemplate = true;
                    th.tabitem = ti;
                    // The holder's tag comes from the TagName attribute of a GridSplittered2 child
                    // when there is one.
                    var xaa = item.SelectSingleNode("GridSplittered2/@TagName");
                    if (xaa!=null ) th.tag = ((XmlAttribute)xaa).Value;
                    // display and guid are required on template tabs.
                    th.display = item.Attributes["display"].Value;
                    th.guid = item.Attributes["guid"].Value;

                    TreeViewItem tvi = new TreeViewItem();
                    tvi.ContextMenu = getContextMenuForNode(tvi);
                    tvi.Tag = th;
                    tvi.Header = getFullHeader(th);
                    tree1.Items.Add(tvi);
                }

                var blocks = doc.DocumentElement.SelectNodes("blocks/block");
                foreach (XmlNode item in blocks) {
                    var ti = loadOneTab(item);
                    var xa = item.Attributes["name"];
                    makeTabAsBlock(ti, xa.Value);
                }

                var roots = doc.DocumentElement.SelectNodes(ROOT);
                foreach (XmlNode item in roots) {
                    var ti = loadOneTab(item);
                    // A root node with no children gives null and is skipped.
                    if (ti == null)
                        continue;
                    var xa = item.Attributes["name"];
                    makeTabAsRoot(ti, xa.Value);
                }


                loadShematrinData(doc);

                
                // Ids are gathered only after every tab has been loaded.
                listAllIds = getAllAtribsIds();

                setStylesAndClickHandlers();

                if (tab1.Items.Count > 0 && lastPage >= 0) {
                    tab1.SelectedIndex = lastPage;
                }

                updateTabHeaders();

                // Clears the flag that readStyles may have set when it added default styles, so a
                // freshly opened form is not shown as modified.
                setMody(false);

                addAndSaveRecent(currFilename);

                // Uses fn as passed in, while currFilename holds the full path.
                openExtra(fn);
                setColorForHtmlButton();

                var knd = getKnd();
                tbKnd.Text = knd == null ? "" : knd;


            } catch (Exception ex) {
                lastLoaded = null;
                engineLib.runEx(ex);
            }
        }

        /// <summary>
        /// Adds the built tab to tab1; a node with no children returns null and adds nothing.
        /// </summary>
        public TabItem loadOneTab(XmlNode nodeTab) {
            var ti = loadOneTabPure(nodeTab);
            if (ti==null)
                return null;
            tab1.Items.Add(ti);
            return ti;
        }

        /// <summary>
        /// Used for templates: the tab gets styles and click handlers but is not placed in tab1.
        /// </summary>
        public TabItem loadOneTabPureAndSetStyles(XmlNode nodeTab) {
            var ti = loadOneTabPure(nodeTab);
            setStylesAndClickHandlers(ti);
            return ti;
        }


        /// <summary>
        /// The first child node decides the tab kind: a TabControlFake element gives a nested tab
        /// control, and anything else fills a stack through engineEdit and wires handlers to its
        /// tables and wrappers. With no child node it returns null.
        /// </summary>
        public TabItem loadOneTabPure(XmlNode nodeTab) {
            TabItem ti;
            // XmlDocument drops whitespace-only text by default, so the indentation written on
            // save does not become ChildNodes[0].
            var tabNode = nodeTab.ChildNodes[0];

            if (tabNode == null)
                return null;

            if (tabNode.Name == typeof(TabControlFake).Name) {
                ti = new TabItem();
                ti.Header = createTabHeader(nodeTab.Attributes["text"].Value);
                var dTabControl = new TabControlFake();
                dTabControl.initFromXml(tabNode);

                ti.Content = dTabControl;

                var tabc = dTabControl;
                // Forwards inner selection changes and modification notices to this panel.
                tabc.SelectionChanged += tabFake_SelectionChanged;
                tabc.setMody1 += setMody;
                
            } else {
                ti = getTabPure();
                var stack = getStackFromTabItem(ti);

                ti.Header = createTabHeader(nodeTab.Attributes["text"].Value);
                engineEdit.loadTabToStack(nodeTab, stack);
                // Tables get their grid handlers first, then each GridWrapper gets its wrapper
                // handler.
                processTables(ti, t => {
                    setHandlersToGrid(t);
                });

                processElements(ti, u => {
                    if (u is GridWrapper) {
                        setHandlerToWrapper(u as GridWrapper);
                    }
                });
                
            }

            return ti;

        }


    }

}
