/*
 * Serializes the editor's designer state to an indented UTF-8 XML document and rebuilds it from
 * one. savePureToStream writes root attributes, then the table styles, styles, references, three
 * JavaItem lists, ordinary tabs, block tabs, the root tab and extra data; open1 reads the same
 * sections back in a matching order. On load it rebuilds TabItems through loadOneTab, then rewires
 * grids, wrappers, styles and click handlers across tab1, restores the saved tab and clears the
 * modified flag. A tab's kind is carried by its Tag string: a BLOCK or ROOT prefix, an underscore
 * and a name. The remaining helpers handle styles, clipboard and popup actions on table grids, and
 * swapping an attribute element's type in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using CommonLib;
using CommonLib.util.recent;
using CommonWpfLib.components;
using Microsoft.Win32;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.fake;
using WpfFormsEditor.compo;

namespace WpfFormsLib.classes.editor
{
    public partial class EditorPanel : UserControl, IEditorPanel
    {
        /// <summary>
        /// Writes the whole document to the caller's stream, with the caller supplying
        /// writeRefsDelegate for the references section. The writer is closed at the end, and
        /// closing an XmlTextWriter also closes the stream it wraps.
        /// </summary>
        private void savePureToStream(Stream stream1, Action<XmlTextWriter> writeRefsDelegate)
        {
            saveTableStylesIfNeeded();

            XmlTextWriter w = new XmlTextWriter(stream1, Encoding.UTF8);
            w.Indentation = 3;
            w.IndentChar = ' ';
            w.Formatting = Formatting.Indented;
            w.WriteStartDocument();
            w.WriteStartElement(ROOT_TAG);
            w.WriteAttributeString("xmlns:x", "http://schemas.microsoft.com/winfx/2006/xaml");
            w.WriteAttributeString(RESULT_FULLCLASS_TAG, tbClass.Text);
            // Stores the selected tab index so open1 can reselect it; open1 parses it with
            // int.Parse and skips reselection when it is negative, as it is when nothing is
            // selected.
            w.WriteAttributeString(LAST_PAGE, tab1.SelectedIndex.ToString());

            // The root start tag is still open here, so this optional hook can still add
            // attributes to it.
            if (WriteRootExtraAtrib != null)
                WriteRootExtraAtrib(w);

            // Written only when non-blank; open1 leaves xsltWay unchanged when the attribute is
            // absent.
            if (!string.IsNullOrWhiteSpace(xsltWay))
            {
                w.WriteAttributeString(XSLT_WAY_ATR, xsltWay);
            }
            rsHelper.writeAll(w);

            writeTableStyles(w);
            writeStyles(w);
            writeRefsDelegate(w);


            // Each list goes under its own tag, and open1 reads them back with readJava using the
            // same three tags.
            writeJava(w, "java", listJava);
            writeJava(w, "restricts", listRestricts);
            writeJava(w, "hints", listHints);

            w.WriteStartElement("tabs");
            // Ordinary tabs come from getTabsItems, which a host can replace through
            // OnGetTabItems; block and root tabs are skipped because they get their own sections
            // below.
            IEnumerable tabs = getTabsItems();
            int index = 0;
            foreach (TabItem ti in tabs)
            {
                if (isTabItemBlock(ti))
                    continue;
                if (isTabItemRoot(ti))
                    continue;


                w.WriteStartElement("tab");
                w.WriteAttributeString("text", (ti.Header as PanelEditTabHeader).Text);
                // index counts only the tabs actually written, so the hook receives the position
                // within the tabs element rather than within tab1.
                if (WriteTabExtraAtrib != null) WriteTabExtraAtrib(w, index);
                index++;

                // A ScrollViewer holds a flat StackPanel of elements; any other content is cast to
                // TabControlFake, which writes its own subtabs.
                if (ti.Content is ScrollViewer)//main
                {
                    UIElementCollection col = ((ti.Content as ScrollViewer).Content as StackPanel).Children;
                    foreach (UIElement ui in col)
                    {
                        IFake fi;
                        // Elements wrapped in a GridWrapper are unwrapped to their IFake; every
                        // child must be an IFake or a wrapper, since fi is used without a null
                        // check.
                        if (ui is GridWrapper)
                            fi = (ui as GridWrapper).getIFake();
                        else
                            fi = ui as IFake;

                        fi.writeXml(w);
                    }
                }
                else//subtabs
                {

                    var tabFake = ti.Content as TabControlFake;
                    tabFake.writeXml(w);

                }

                w.WriteEndElement();//tab
            }

            w.WriteEndElement();//tabs

            w.WriteStartElement("blocks");
            // Block tabs are always taken from tab1.Items directly, not through OnGetTabItems.
            foreach (TabItem ti in tab1.Items)
            {
                if (!isTabItemBlock(ti))
                    continue;
                string s = ti.Tag as string;
                // The Tag text before the first underscore becomes the element name and the part
                // after it the name attribute; only ss[1] is kept, so a Tag of "a_b_c" writes
                // element "a" with name "b".
                string[] ss = s.Split('_');
                w.WriteStartElement(ss[0]);
                w.WriteAttributeString("text", (ti.Header as PanelEditTabHeader).Text);
                w.WriteAttributeString("name", ss[1]);

                if (ti.Content is ScrollViewer)
                {
                    UIElementCollection col = ((ti.Content as ScrollViewer).Content as StackPanel).Children;
                    foreach (UIElement ui in col)
                    {
                        IFake fi;
                        if (ui is GridWrapper)
                            fi = (ui as GridWrapper).getIFake();
                        else
                            fi = ui as IFake;

                        fi.writeXml(w);
                    }
                }
                else//subtabs
                {

                    var tabFake = ti.Content as TabControlFake;
                    tabFake.writeXml(w);
                }
                w.WriteEndElement();//block
            }
            w.WriteEndElement();//blocks

            // Every root tab writes its attributes and elements straight into this one element;
            // unlike the other sections there is no subtab branch, so root tab content must be a
            // ScrollViewer.
            w.WriteStartElement(ROOT);
            foreach (TabItem ti in tab1.Items)
            {
                if (!isTabItemRoot(ti))
                    continue;
                string s = ti.Tag as string;
                string[] ss = s.Split('_');
                w.WriteAttributeString("text", (ti.Header as PanelEditTabHeader).Text);
                w.WriteAttributeString("name", ss[1]);

                UIElementCollection col = ((ti.Content as ScrollViewer).Content as StackPanel).Children;
                foreach (UIElement ui in col)
                {
                    IFake fi;
                    if (ui is GridWrapper)
                        fi = (ui as GridWrapper).getIFake();
                    else
                        fi = ui as IFake;

                    fi.writeXml(w);
                }
            }
            w.WriteEndElement();//root
            // Schematron data and the optional extra info are written inside the root element,
            // after the root tab and before the root is closed.
            saveShematronData(w);

            if (WriteInfoExtra != null) WriteInfoExtra(w);


            w.WriteEndElement();//editor
            w.WriteEndDocument();
            w.Flush();
            w.Close();
        }


        /// <summary>
        /// Used only by the save path to pick which TabItems count as ordinary tabs.
        /// </summary>
        IEnumerable getTabsItems()
        {
            if (OnGetTabItems != null)
                return OnGetTabItems();
            return tab1.Items;
        }

        /// <summary>
        /// A tab is a block when its Tag is a string starting with BLOCK; this prefix test is what
        /// separates the three sections on save.
        /// </summary>
        bool isTabItemBlock(TabItem ti)
        {
            return ti.Tag != null && ti.Tag is string && (ti.Tag as string).StartsWith(BLOCK);
        }

        bool isTabItemRoot(TabItem ti)
        {
            return ti.Tag != null && ti.Tag is string && (ti.Tag as string).StartsWith(ROOT);
        }

        void writeJava(XmlTextWriter w, string tag, ObservableCollection<JavaItem> listJava)
        {
            w.WriteStartElement(tag);
            // The attribute holds the local time of each save in the current culture's format, so
            // every save changes this value even when nothing else was edited.
            w.WriteAttributeString("date", DateTime.Now.ToString());
            foreach (JavaItem j in listJava)
            {
                j.write(w);
            }
            w.WriteEndElement();
        }


        void writeTableStyles(XmlTextWriter w)
        {
            w.WriteStartElement(TAG_TABLE_STYLE);
            foreach (TableStyle ts in listTableStyles)
            {
                ts.write(w);
            }
            w.WriteEndElement();
        }

        /// <summary>
        /// Loads the styles stored in the file, then appends any built-in default whose name the
        /// file lacks and marks the document modified. For example, a file without two of the
        /// defaults ends up with both appended. open1 later calls setMody(false), which clears that
        /// flag again.
        /// </summary>
        void readStyles(XmlDocument doc)
        {
            List<StyleInfo> list = StyleInfo.getListFromDoc(doc);
            listBoxStyles.Items.Clear();
            List<string> listSNames = new List<string>();
            foreach (StyleInfo si in list)
            {
                listBoxStyles.Items.Add(si);
                listSNames.Add(si.getName());
            }
            List<StyleInfo> listDef = getListOfDefaultStyles();
            foreach (StyleInfo si in listDef)
            {
                string name = si.getName();
                if (!listSNames.Contains(name))
                {
                    listBoxStyles.Items.Add(si);
                    setMody(true);
                }
            }
        }

        /// <summary>
        /// Replaces the list box content with only the built-in defaults and leaves the modified
        /// flag as it is.
        /// </summary>
        void createDefaultStyles()
        {
            listBoxStyles.Items.Clear();
            List<StyleInfo> list = getListOfDefaultStyles();
            foreach (StyleInfo si in list)
            {
                listBoxStyles.Items.Add(si);
            }
        }

        /// <summary>
        /// Builds fresh StyleInfo instances on each call, so callers never share instances between
        /// loads.
        /// </summary>
        List<StyleInfo> getListOfDefaultStyles()
        {

            List<StyleInfo> list = new List<StyleInfo>();
            StyleInfo s;


            s = new StyleInfo(STYLE_TEXT_BLOCK_DEFAULT);
            s.Margin = new Thickness(0, 0, 0, 0);
            list.Add(s);

            s = new StyleInfo(STYLE_TEXT_BLOCK_LEFT_5);
            s.Margin = new Thickness(5, 0, 0, 0);
            list.Add(s);

            s = new StyleInfo(STYLE_BOLD1);
            s.FontWeight = FontWeights.Bold;
            list.Add(s);

            s = new StyleInfo(STYLE_BOLD2);
            s.FontWeight = FontWeights.Bold;
            s.FontSize = 14;
            list.Add(s);

            s = new StyleInfo(STYLE_BOLD_14);
            s.FontWeight = FontWeights.Bold;
            s.TextAlignment = TextAlignment.Center;
            s.FontSize = 14;
            list.Add(s);

            s = new StyleInfo(STYLE_COMBO_DEFAULT);
            s.Margin = new Thickness(5, 0, 0, 0);
            s.Width = 100;
            list.Add(s);

            s = new StyleInfo(STYLE_TEXTBOX_DEFAULT);
            s.Margin = new Thickness(5, 0, 0, 0);
            s.Width = 20;
            list.Add(s);

            s = new StyleInfo(STYLE_OKVED);
            s.Margin = new Thickness(5, 0, 0, 0);
            s.Width = 60;
            list.Add(s);

            s = new StyleInfo(STYLE_DATETIME_DEFAULT);
            s.Margin = new Thickness(5, 0, 0, 0);
            s.Width = 150;
            list.Add(s);

            s = new StyleInfo(STYLE_WIDE_FULL);
            s.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            // A Width of NaN is WPF's Auto, letting the element size to its container.
            s.Width = Double.NaN;
            list.Add(s);


            s = new StyleInfo("wide");
            s.Margin = new Thickness(5, 0, 0, 0);
            s.Width = 50;
            list.Add(s);

            s = new StyleInfo("italic80");
            s.FontStyle = FontStyles.Italic;
            list.Add(s);

            s = new StyleInfo(STYLE_ITALIC_CENTER);
            s.FontStyle = FontStyles.Italic;
            s.TextAlignment = TextAlignment.Center;
            list.Add(s);

            s = new StyleInfo("right");
            s.TextAlignment = System.Windows.TextAlignment.Right;
            list.Add(s);

            s = new StyleInfo(STYLE_CENTER);
            s.TextAlignment = System.Windows.TextAlignment.Center;
            list.Add(s);

            s = new StyleInfo(STYLE_CENTER_BOLD);
            s.TextAlignment = System.Windows.TextAlignment.Center;
            s.FontWeight = FontWeights.Bold;
            list.Add(s);

            s = new StyleInfo(STYLE_WIDE_FULL_TIP);
            s.VerticalAlignment = VerticalAlignment.Center;
            s.Width = Double.NaN;
            s.Margin = new Thickness(5, 0, 25, 0);
            list.Add(s);

            s = new StyleInfo(STYLE_TIP);
            s.VerticalAlignment = VerticalAlignment.Center;
            s.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            s.Width = 15;
            s.Margin = new Thickness(5, 0, 5, 0);
            list.Add(s);



            return list;
        }

        /// <summary>
        /// resetDocRef runs first so refs from a previously opened file are not kept. Each ref's
        /// OuterXml is parsed again against docRefs so the node belongs to that document before it
        /// is appended. Any failure goes to runEx, and panelRefs1.init is then skipped.
        /// </summary>
        void readRefs(XmlDocument doc)
        {
            try
            {
                resetDocRef();
                XmlNodeList ndRefs = doc.DocumentElement.SelectNodes("refs/ref");
                foreach (XmlNode nd in ndRefs)
                {
                    string s = nd.OuterXml;

                    XmlNode node = CommonLib.XmlUtils.getNodeFromText(docRefs, s);
                    docRefs.DocumentElement.AppendChild(node);
                }
                panelRefs1.init(docRefs);
            }
            catch(Exception e) { engineLib.runEx(e); }
            
        }

        /// <summary>
        /// Full path of the last file loaded, used to skip reloading the same file; open1 resets it
        /// to null when a load fails.
        /// </summary>
        string lastLoaded;

        void open1(string fn)
        {
            try
            {
                // The comparison is case-insensitive against the stored full path, while fn is
                // compared in the form it was given.
                if (lastLoaded != null && lastLoaded.ToUpper() == fn.ToUpper())
                    return;
                clearUnsavedAtribProps();
                XmlDocument doc = new XmlDocument();
                // With no resolver, Load does not fetch external resources such as DTDs referenced
                // by the file.
                doc.XmlResolver = null;

                currFilename = Path.GetFullPath(fn);


                log2Screen("загружаем: " + FileUtils.verboseFileSize(currFilename));
                log2Screen("" + currFilename);
                // Set before Load; the catch below clears it again if the load fails.
                lastLoaded = currFilename;
                doc.Load(currFilename);
                // When the document has an editor2 child and the helper executable exists at its
                // fixed location, the file is handed to that process and the parent window closes,
                // ending the load here.
                if (doc.DocumentElement.SelectSingleNode("editor2") != null && File.Exists(@"d:\git\comitauchet\EditorFix\bin\Debug\EditorFix.exe"))
                {
                    var p = new Process();
                    p.StartInfo.FileName = @"d:\git\comitauchet\EditorFix\bin\Debug\EditorFix.exe";
                    p.StartInfo.Arguments = currFilename;
                    p.Start();
                    wParent.Close();
                    return;

                }

                int last = 0;
                XmlAttribute attLast = doc.DocumentElement.Attributes[LAST_PAGE];
                if (attLast != null)
                {
                    // A non-numeric value throws; the catch then clears lastLoaded and reports the
                    // error.
                    last = int.Parse(attLast.Value);
                }
                XmlAttribute aXsltWay = doc.DocumentElement.Attributes[XSLT_WAY_ATR];
                if (aXsltWay != null)
                {
                    xsltWay = aXsltWay.Value;
                }

                // This attribute is required: when it is missing, the dereference throws and the
                // load is abandoned through the catch.
                resultFullClass = doc.DocumentElement.Attributes[RESULT_FULLCLASS_TAG].Value;
                tbClass.Text = resultFullClass;

                // The helper is rebuilt from the loaded document, and savePureToStream later
                // writes it back with writeAll.
                rsHelper = new RsHelper(doc);

                readStylesTables(doc);


                readStyles(doc);
                readJava(doc, listJava, "java");
                readJava(doc, listRestricts, "restricts");
                readJava(doc, listHints, "hints");

                readRefs(doc);


                // Tabs are cleared only after styles, lists and refs have been read; each
                // loadOneTab call below appends to tab1.
                tab1.Items.Clear();

                // LoadExtra takes over tab building only when it is set and the document has
                // editor2/elem nodes; otherwise every tabs/tab node is loaded.
                XmlNodeList listLoadExtra = doc.DocumentElement.SelectNodes("editor2/elem");
                if (LoadExtra == null || listLoadExtra.Count == 0)
                {



                    foreach (XmlNode tn in doc.DocumentElement.SelectNodes("tabs/tab"))
                    {
                        var tmp = loadOneTab(tn);
                    }
                }
                else
                    LoadExtra(doc.DocumentElement);



                foreach (XmlNode tn in doc.DocumentElement.SelectNodes("blocks/block"))
                {
                    TabItem ti = loadOneTab(tn);
                    // Each block node needs a name attribute, which makeTabAsBlock records on the
                    // tab.
                    XmlAttribute aName = tn.Attributes["name"];
                    makeTabAsBlock(ti, aName.Value);

                }
                // Set to true only when a root node yields a tab; a root node with no child nodes
                // gives null from loadOneTab and is skipped.
                isHasRootTab = false;
                foreach (XmlNode tn in doc.DocumentElement.SelectNodes(ROOT))
                {
                    TabItem ti = loadOneTab(tn);
                    if (ti == null)
                        continue;
                    isHasRootTab = true;
                    XmlAttribute aName = tn.Attributes["name"];
                    makeTabAsRoot(ti, aName.Value);

                }




                loadShematrinData(doc);
                // This post-processing runs after all tabs exist: ids are collected, grids and
                // wrappers get their handlers, then styles and click handlers are applied across
                // tab1.
                listAllIds = getAllAtribsIds();
                processTables((GridSplittered2 t) =>
                {
                    setHandlersToGrid(t);

                });
                setHandlersToWrappers();
                setStylesAndClickHandlers();

                if (tab1.Items.Count > 0 && !(last < 0))
                {
                    tab1.SelectedIndex = last;
                }

                updateTabHeaders();
                // Runs after every load step, so modifications flagged during loading, such as
                // defaults added by readStyles, do not leave the document marked unsaved.
                setMody(false);

                ((RecentManagerGeneric)recent).addAndSave(currFilename);



            }
            catch (Exception exc)
            {
                // Clearing lastLoaded on failure lets the same file be opened again instead of
                // being skipped by the check above.
                lastLoaded = null;
                engineLib.runEx(exc);
            }
        }



        /// <summary>
        /// Returns null, and adds nothing to tab1, when the node has no child nodes.
        /// </summary>
        public TabItem loadOneTab(XmlNode nodeTab)
        {

            var res = loadOneTabPure(nodeTab);
            if (res == null) return null;
            tab1.Items.Add(res);
            return res;
        }

        public TabItem loadOneTabPure(XmlNode nodeTab)
        {
            TabItem ti;
            // The first child decides the tab kind: a node named like TabControlFake becomes a
            // subtab control, and anything else is loaded by engineEdit into a fresh stack.
            XmlNode nSuper = nodeTab.ChildNodes[0];
            if (nSuper == null) return null;
            if (nSuper.Name == typeof(TabControlFake).Name)
            {
                ti = new TabItem();
                ti.Header = createTabHeader(nodeTab.Attributes["text"].Value);
                TabControlFake fake = new TabControlFake();
                fake.initFromXml(nSuper);
                ti.Content = fake;
                TabControlFake tabFake = fake;
                // Subscribing here means switching subtabs records both indices and edits inside
                // the subtabs mark the document modified.
                tabFake.SelectionChanged += tabFake_SelectionChanged;
                tabFake.setMody1 += setMody;
            }
            else
            {
                ti = getTabPure();
                Panel stack = getStackFromTabItem(ti);

                ti.Header = createTabHeader(nodeTab.Attributes["text"].Value);

                engineEdit.loadTabToStack(nodeTab, stack);
            }


            return ti;
        }

        /// <summary>
        /// Clears the collection first, so a file without this section leaves the list empty rather
        /// than keeping the previous file's items.
        /// </summary>
        void readJava(XmlDocument doc, ObservableCollection<JavaItem> listJava, string tag)
        {
            listJava.Clear();
            XmlNodeList ndJava = doc.DocumentElement.SelectNodes(tag + "/item");
            if (ndJava.Count > 0)
            {
                foreach (XmlNode nd in ndJava)
                {
                    JavaItem ji = new JavaItem(nd);
                    listJava.Add(ji);
                }

            }
        }

        /// <summary>
        /// Shows the inner tab's header text and stores the outer and inner selected indices
        /// through saveTabsIndices.
        /// </summary>
        void tabFake_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cur = sender as TabControlFake;
            TabItem ti = (cur).SelectedItem as TabItem;
            if (ti != null)
            {
                tbTabNameFake.Text = (ti.Header as PanelEditTabHeader).Text;
                saveTabsIndices(tab1.SelectedIndex, (cur).SelectedIndex);
            }
        }

        /// <summary>
        /// Table styles are rebuilt from tableStyles/style nodes, then the list box is rebound so
        /// it shows the new contents.
        /// </summary>
        void readStylesTables(XmlDocument doc)
        {

            XmlNodeList list = doc.DocumentElement.SelectNodes("tableStyles/style");
            listTableStyles.Clear();
            foreach (XmlNode nd in list)
            {
                TableStyle ts = new TableStyle(nd);
                listTableStyles.Add(ts);
            }
            reloadTableStyles();
        }

        void reloadTableStyles()
        {
            // Assigning the same collection again would not change the property value, so it is
            // set to null first to make the list box rebuild its items.
            listBoxTableStyle.ItemsSource = null;
            listBoxTableStyle.ItemsSource = listTableStyles;
        }

        /// <summary>
        /// SETTINGS!!!!!!!!!!!!
        /// save last file
        /// </summary>
        void addLast(string s)
        {
            // Only new paths are appended, and the whole list is then rewritten to lastFilesPath.
            if (!lastFiles.Contains(s))
            {
                lastFiles.Add(s);
                File.WriteAllLines(lastFilesPath, lastFiles.ToArray());
            }
        }

        void setStylesToAllElements()
        {
            setStylesToAllElements(tab1);
        }

        /// <summary>
        /// Walks every element under uiBase: attribute elements get their named style, and split
        /// borders get their padding.
        /// </summary>
        void setStylesToAllElements(UIElement uiBase)
        {
            processElements(uiBase,
                delegate (UIElement ui)
                {
                    if (ui is IFakeAttrib)
                        setStyleToElementByItsStyle(ui as FrameworkElement);
                    if (ui is BorderSplit)
                        setPaddingToBorder(ui as BorderSplit);

                });
        }

        void setStylesAndClickHandlers()
        {
            setStylesAndClickHandlers(tab1);
        }

        void setStylesAndClickHandlers(UIElement uiBase)
        {
            // Styles are applied first, then TextBlockFake click handlers and grid context menus
            // are attached in a second pass.
            setStylesToAllElements(uiBase);
            processElements(uiBase,
                delegate (UIElement ui)
                {
                    if (ui is TextBlockFake)
                        (ui as TextBlockFake).MouseDown += TextBlock_MouseDown_super;
                    setContextMenuToGrid(ui as FrameworkElement);
                });

        }

        void setContextMenuToGrid(FrameworkElement ui)
        {
            // Each grid receives its own menu built by getContextMenuForGrid.
            if (ui is GridSplittered2)
            {
                (ui as GridSplittered2).ContextMenu = getContextMenuForGrid(ui as GridSplittered2);
            }
        }

        /// <summary>
        /// Clipboard text goes into a new TextBlockFake in each selected border; blank clipboard
        /// text changes nothing and leaves the modified flag untouched.
        /// </summary>
        void addFromClipboard(GridSplittered2 gs)
        {
            string s = Clipboard.GetText();
            if (!string.IsNullOrWhiteSpace(s))
            {

                gs.SelectedBorders.ForEach(b =>
                {
                    TextBlockFake tb = getTextBlockFake();
                    tb.Text = s;
                    (b as BorderSplit).InsertElem(tb);
                });
                setMody(true);
            }
        }

        /// <summary>
        /// Quits when the first selected element is not a TextBlockFake. With no selection, the
        /// popup's button creates new text blocks in every selected border of gs; otherwise it
        /// edits the first selected block. StaysOpen false closes the popup on an outside click.
        /// </summary>
        void pravit(GridSplittered2 gs)
        {
            if (listSelectedFakes.Count > 0 && !(listSelectedFakes[0] is TextBlockFake))
                return;
            Popup pop = new Popup();
            panel_inl pinl = new panel_inl();
            if (listSelectedFakes.Count > 0)
                pinl.init(listSelectedFakes[0] as TextBlockFake);
            pinl.OnButtonClick += (b) =>
            {
                pop.IsOpen = false;
                if (listSelectedFakes.Count == 0)//new
                {
                    gs.SelectedBorders.ForEach(bb =>
                    {
                        TextBlockFake tb = getTextBlockFake();
                        pinl.setNewInlines(tb);
                        (bb as BorderSplit).InsertElem(tb);
                    });
                    setMody(true);
                }
                else//modyf
                {
                    pinl.setNewInlines(listSelectedFakes[0] as TextBlockFake);
                    setMody(true);
                }
            };
            pop.Child = pinl;
            pop.Placement = PlacementMode.Mouse;
            pop.StaysOpen = false;
            pop.IsOpen = true;
        }

        /// <summary>
        /// Entries that are not MenuItems, such as separators, are passed over.
        /// </summary>
        void processMenuItems(ContextMenu m, Action<MenuItem> act)
        {
            for (int i = 0; i < m.Items.Count; i++)
            {
                if (m.Items[i] is MenuItem)
                    act(m.Items[i] as MenuItem);
            }
        }

        TextBoxFake addTextBoxToCurrentTable()
        {
            // Requires at least one selected border in currGrid, since index 0 is read without a
            // check.
            BorderSplit bs = currGrid.SelectedBorders[0] as BorderSplit;
            TextBoxFake tb = getNewTextBoxFake();

            bs.InsertElem(tb);
            setMody(true);
            return tb;
        }

        string selectRefName()
        {
            return null;
        }

        /// <summary>
        /// Builds a text box element with a fixed tag name to serve as an icon beside header text.
        /// </summary>
        FrameworkElement getIconTextBox()
        {
            TextBoxFake tb = getNewTextBoxFake();
            tb.TagName = "это_тестовый_фейк_для_контекста";
            return tb;
        }

        Panel getPaneledHeader(FrameworkElement fe, string s)
        {
            var gr = new Grid();
            // The first column sizes to the optional icon and the second takes the remaining width
            // for the text.
            gr.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
            gr.ColumnDefinitions.Add(new ColumnDefinition());
            if (fe != null)
            {
                fe.Margin = new Thickness(2);
                gr.Children.Add(fe);
            }
            TextBlock tb = new TextBlock();
            tb.Text = s;
            Grid.SetColumn(tb, 1);
            gr.Children.Add(tb);
            return gr;
        }

        void setRestrictByTagName(string p)
        {
            tbAtrTag2.Text = p;
            setAtribFastMap(null, null);
        }

        void applyTagNameFromBufferToSelectedFake()
        {
            // The paste handler runs only when something is selected and the clipboard holds
            // non-blank text.
            if (listSelectedFakes.Count > 0)
            {
                var s = Clipboard.GetText();
                if (!string.IsNullOrWhiteSpace(s))
                {
                    pasteQuickAtrib_Click(null, null);
                }
            }
        }


        void setStyleToElementAndApply(IFakeAttrib fe1, string stName)
        {
            fe1.StyleName = stName;
            setStyleToElementByItsStyle(fe1 as FrameworkElement);
        }


        /// <summary>
        /// Every list entry whose ToString equals the element's StyleName is applied in list order,
        /// so a later entry with a duplicate name overrides an earlier one. Elements that are not
        /// IFakeAttrib get no style but still reach the FullCell step.
        /// </summary>
        void setStyleToElementByItsStyle(FrameworkElement fe)
        {

            int i = 0;
            while (i < listBoxStyles.Items.Count)
            {

                IFakeAttrib ifa = fe as IFakeAttrib;
                if (ifa == null)
                {
                    i++;
                    continue;
                }
                string name = listBoxStyles.Items[i].ToString();

                if (ifa.StyleName == name)
                {
                    StyleInfo si = listBoxStyles.Items[i] as StyleInfo;
                    si.setStyleToElement(fe);
                }
                i++;
            }
            // FullCell runs after the style, so its margin, auto size and stretch win over any
            // style values.
            if (fe is ICheckAttrib && (fe as ICheckAttrib).FullCell)
            {
                fe.Margin = new Thickness(3);
                fe.Width = double.NaN;
                fe.Height = double.NaN;
                fe.VerticalAlignment = VerticalAlignment.Stretch;
            }



        }

        string getFilenameInCurrDir(string s1)
        {
            // Resolves s1 relative to the application's base directory, not the current working
            // directory.
            var s = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, s1);
            return s;
        }





        /// <summary>
        /// With copy true the file is written to the chosen path but the current file name and
        /// modified flag stay as they were. With copy false the editor switches to the new path and
        /// is marked saved. A cancelled dialog saves nothing.
        /// </summary>
        void saveAs(bool copy)
        {
            var sfd = new SaveFileDialog();
            sfd.InitialDirectory = getNativeEditorDir();
            sfd.Filter = getFilter();
            if (currFilename != null)
                sfd.FileName = Path.GetFileName(currFilename);
            bool? b = sfd.ShowDialog();
            if (b == true)
            {
                save1(sfd.FileName, !copy);

                if (!copy)
                {
                    currFilename = sfd.FileName;
                    setMody(false);
                }
            }

            Console.WriteLine("save as, currFilename = " + currFilename);
        }

        void btnSaveAs_Click(object sender, RoutedEventArgs e)
        {
            saveAs(false);
        }



        static void setIFakesAtribValues(AttribFakeGeneric aOld, AttribFakeGeneric aNew)
        {
            // Passes the list of common property names to ExchangeProps with both elements, then
            // highlights the new one with light(true).
            List<string> lsProps = AttribFakeGeneric.getCommonPropsAsStrings();
            AttribFakeGeneric.ExchangeProps(lsProps, aNew, aOld, false);
            aNew.light(true);
        }

        /// <summary>
        /// Creates the new type through its parameterless constructor and inserts it at the old
        /// element's index, so order in the parent panel is kept. Non-AttribFakeGeneric input
        /// returns null and is left in place, and the parent must be a Panel.
        /// </summary>
        AttribFakeGeneric changeIfake(Type t, IFake ff)
        {
            AttribFakeGeneric aOld = ff as AttribFakeGeneric;
            if (aOld != null)
            {
                int index = getIndexInParentPanel(aOld);
                Panel parent = aOld.Parent as Panel;
                AttribFakeGeneric aNew = (AttribFakeGeneric)Activator.CreateInstance(t);
                processNewIFakes(aNew);
                setIFakesAtribValues(aOld, aNew);
                parent.Children.Remove(aOld);
                parent.Children.Insert(index, aNew);
                setMody(true);
                return aNew;
            }
            else
                return null;

        }

        /// <summary>
        /// Only subclasses of AttribFakeGeneric get a button, with the type in Tag and its short
        /// name as the label.
        /// </summary>
        void createIFakeButtons()
        {
            
            panelIFakesToChange.Children.Clear();
            List<Type> li = engineEdit.getIFakeTypes();
            List<Type> lia = new List<Type>();
            foreach (Type t in li)
            {
                if (t.IsSubclassOf(typeof(AttribFakeGeneric)))
                {
                    lia.Add(t);
                    Button b1 = new Button();
                    b1.Tag = t;
                    b1.Click += changeFakeType_Click;
                    b1.Content = t.Name;
                    panelIFakesToChange.Children.Add(b1);
                }
            }
        }

        /// <summary>
        /// Finds the first button whose label equals the type's short name and runs its click
        /// handler; when no label matches, nothing happens.
        /// </summary>
        void replaceFakeType(Type t)
        {
            foreach (UIElement ue in panelIFakesToChange.Children)
            {
                Button b1 = ue as Button;
                string s = b1.Content as string;
                if (s == t.Name)
                {
                    changeFakeType_Click(b1, null);
                    break;
                }
            }
        }

        void changeFakeType_Click(object s, RoutedEventArgs e)
        {
            Type t = (s as Button).Tag as Type;
            List<IFake> listTmp = new List<IFake>();
            // changeIfake runs for each selected element, and only the successful replacements are
            // collected.
            processSelectedFakesWithCry(ff =>
            {
                AttribFakeGeneric aNew = changeIfake(t, ff);
                if (aNew != null) listTmp.Add(aNew);
            });
            // The old elements have been taken out of the tree, so the selection is replaced with
            // the new ones.
            listSelectedFakes.Clear();
            listSelectedFakes.AddRange(listTmp);
            setMody(true);
        }

        void processStackGridProps()
        {
            processElements
                ((ui) =>
                {


                    if (ui is TextBox || ui is CheckBox)
                    {
                    }
                }, stackGridProps);
        }

        /// <summary>
        /// Read-only view of the modified flag that setMody maintains.
        /// </summary>
        public bool IsMody1
        {
            get
            {
                return mody;
            }
        }


    }
}
