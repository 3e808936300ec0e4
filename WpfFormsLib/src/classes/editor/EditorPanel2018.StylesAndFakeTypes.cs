/*
 * Loads Java items and table styles from an XML document, applies named styles to the editor's
 * fake elements, and rebuilds the contents of grid cells: inserting text from the clipboard or a
 * popup, swapping a cell's panel type, changing an element's fake type, moving elements and
 * wrapping them in a new grid. The methods share the editor's state: listSelectedFakes and the
 * selected borders decide what each action works on, the style list resolves StyleName values, and
 * setMody records unsaved changes. askIsSaveFile must run before a new document replaces the
 * current one and before the window closes. Settings and extras are saved only once closing has
 * been allowed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Markup;
using System.Xml;
using System.Xml.Xsl;
using System.Windows.Controls.Primitives;
using System.CodeDom.Compiler;
using Jint;
using System.Security;
using System.Data.SqlClient;
using System.Collections.Concurrent;
using System.Windows.Threading;
using WpfFormsLib.classes.fake;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.editor.commands;

namespace WpfFormsLib.classes.editor {
    /// <summary>
    /// Interaction logic for EditorPanel2018.xaml
    /// </summary>
    public partial class EditorPanel2018 : UserControl, IEditorPanel {

        /// <summary>
        /// Rebuilds listJava111 from the "item" children of the tag element under the document
        /// root, in document order. The list is cleared first, so a document with no such nodes
        /// leaves it empty.
        /// </summary>
        private void readJava(XmlDocument doc, ObservableCollection<JavaItem> listJava111, String tag) {
            listJava111.Clear();
            XmlNodeList ns0 = doc.DocumentElement.SelectNodes(tag + "/item");
            if (ns0.Count > 0) {
                foreach (XmlNode n1 in ns0) {
                    JavaItem jni = new JavaItem(n1);
                    listJava111.Add(jni);
                }
            }
        }

        /// <summary>
        /// Expects the sender to be a TabControlFake. Both tab indices are saved only when the new
        /// selection is a TabItem, so a null selection stores nothing.
        /// </summary>
        private void tabFake_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            TabControlFake tabMain = sender as TabControlFake;
            TabItem item = tabMain.SelectedItem as TabItem;
            if (item != null) {
                saveTabsIndices(tab1.SelectedIndex, tabMain.SelectedIndex);
            }
        }

        /// <summary>
        /// Rebuilds listTableStyles with one TableStyle for each tableStyles/style node, then
        /// rebinds the list box so it shows the new contents.
        /// </summary>
        private void readStylesTables(XmlDocument doc) {
            XmlNodeList ns = doc.DocumentElement.SelectNodes("tableStyles/style");
            listTableStyles.Clear();
            foreach (XmlNode n in ns) {
                TableStyle tis = new TableStyle(n);
                listTableStyles.Add(tis);
            }
            reloadTableStyles();
        }

        /// <summary>
        /// Setting ItemsSource to null first makes the ListBox drop its items and read them again,
        /// even though the same collection instance is then assigned.
        /// </summary>
        private void reloadTableStyles() {
            listBoxTableStyle.ItemsSource = null;
            listBoxTableStyle.ItemsSource = listTableStyles;
        }

        /// <summary>
        /// A path already in lastFiles is ignored and the file is not rewritten. A new path is
        /// appended and the whole list is written back to lastFilesPath.
        /// </summary>
        private void addLast(String s) {
            if (!lastFiles.Contains(s)) {
                lastFiles.Add(s);
                File.WriteAllLines(lastFilesPath, lastFiles.ToArray());
            }
        }

        /// <summary>
        /// Styles the element tree of each node's or template's tabitem reached through
        /// processNodesAndTemplates.
        /// </summary>
        private void setStylesToAllElements() {
                processNodesAndTemplates((ho, ite) => {
                    setStylesToAllElements(ho.tabitem);
                });
        }

        /// <summary>
        /// The two checks are independent, so an element that is both IFakeAttrib and BorderSplit
        /// gets its style and its padding.
        /// </summary>
        private void setStylesToAllElements(UIElement uiBase) {
            processElements(uiBase, ui => {
                if (ui is IFakeAttrib) {
                    setStyleToElementByItsStyle(ui as FrameworkElement);
                }
                if (ui is BorderSplit) {
                    setPaddingToBorder(ui as BorderSplit);
                }
            });
        }

        private void setStylesAndClickHandlers() {
            setStylesAndClickHandlers(tab1); // перебор всех нод нельзя делать!! потому что к tab1 не привязано дерево нод
        }

        /// <summary>
        /// Styles the whole tree first, then walks it again to wire TextBlockFake clicks and grid
        /// context menus. Each call adds another MouseDown subscription, so running it twice on the
        /// same tree makes the handler fire twice per click.
        /// </summary>
        private void setStylesAndClickHandlers(UIElement uiBase) {
            setStylesToAllElements(uiBase);
            processElements(uiBase, uiu => {
                if (uiu is TextBlockFake) {
                    (uiu as TextBlockFake).MouseDown += TextBlock_MouseDown_super;
                }
                // An element that is not a FrameworkElement arrives as null, and the type check in
                // setContextMenuToGrid passes over it.
                setContextMenuToGrid(uiu as FrameworkElement);
            });
        }

        /// <summary>
        /// Each GridSplittered2 gets a menu built for that grid, replacing any menu it had.
        /// </summary>
        private void setContextMenuToGrid(FrameworkElement ui) {
            if (ui is GridSplittered2) {
                (ui as GridSplittered2).ContextMenu = getContextMenuForGrid(ui as GridSplittered2);
            }
        }

        /// <summary>
        /// Clipboard text that is empty or whitespace does nothing and leaves the modified flag
        /// alone. Otherwise each selected border gets its own new TextBlockFake holding the text.
        /// </summary>
        private void addFromClipboard(GridSplittered2 gs) {
            String stk = Clipboard.GetText();
            if (!String.IsNullOrWhiteSpace(stk)) {
                gs.SelectedBorders.ForEach(b => {
                    TextBlockFake tb = getTextBlockFake();
                    tb.Text = stk;
                    (b as BorderSplit).InsertElem(tb);
                });
                setMody(true);
            }
        }

        /// <summary>
        /// Opens an inline-text editor popup at the mouse. With no fake selected it inserts new
        /// text blocks into the selected borders, and with one TextBlockFake selected it edits that
        /// block.
        /// </summary>
        private void pravit(GridSplittered2 gs) {
            // A selection whose first item is not a TextBlockFake stops here. An empty selection
            // goes on to insert mode.
            if(listSelectedFakes.Count > 0 && !(listSelectedFakes[0] is TextBlockFake)) return;
            Popup pop = new Popup();
            WpfFormsEditor.compo.panel_inl pinl = new WpfFormsEditor.compo.panel_inl();
            if (listSelectedFakes.Count > 0) pinl.init(listSelectedFakes[0] as TextBlockFake);
            // listSelectedFakes is read when the button is clicked, not when the popup opens, so a
            // change of selection in between decides which branch runs.
            pinl.OnButtonClick += b => {
                pop.IsOpen = false;
                if (listSelectedFakes.Count == 0) {
                    // Each selected border receives its own TextBlockFake instance.
                    gs.SelectedBorders.ForEach(bb => {
                        TextBlockFake tb = getTextBlockFake();
                        pinl.setNewInlines(tb);
                        (bb as BorderSplit).InsertElem(tb);
                    });
                    setMody(true);
                } else {
                    pinl.setNewInlines(listSelectedFakes[0] as TextBlockFake);
                    setMody(true);
                }
            };
            pop.Child = pinl;
            pop.Placement = PlacementMode.Mouse;
            // With StaysOpen false, a click outside the popup dismisses it.
            pop.StaysOpen = false;
            pop.IsOpen = true;
        }

        /// <summary>
        /// Only top-level entries are visited. Separators and other non-MenuItem items are skipped,
        /// and submenus are not entered.
        /// </summary>
        private void processMenuItems(ContextMenu m, Action<MenuItem> act) {
            for (int i = 0; i < m.Items.Count; i++) {
                if(m.Items[i] is MenuItem) act((m.Items[i] as MenuItem));
            }
        }

        /// <summary>
        /// Requires currGrid to have at least one selected border. The new text box goes into the
        /// first of them only.
        /// </summary>
        private TextBoxFake addTextBoxToCurrentTable() {
            BorderSplit b = currGrid.SelectedBorders[0] as BorderSplit;
            TextBoxFake tb = getNewTextBoxFake();
            b.InsertElem(tb);
            setMody(true);
            return tb;
        }

        private String selectRefName() {
            return null;
        }

        private FrameworkElement getIconTextBox() {
            TextBoxFake tbf = getNewTextBoxFake();
            tbf.TagName = "это_тестовый_фейк_для_контекста";
            return tbf;
        }

        /// <summary>
        /// Builds a two-column row. Column 0 is auto-sized and holds fe with a 2-pixel margin,
        /// because fe keeps the default Grid.Column of 0. Column 1 takes the remaining width and
        /// holds the text. With fe null, column 0 collapses to zero width.
        /// </summary>
        private Panel getPaneledHeader(FrameworkElement fe, String s) {
            Grid pan = new Grid();
            ColumnDefinition cd = new ColumnDefinition();
            cd.Width = new GridLength(1,GridUnitType.Auto);
            pan.ColumnDefinitions.Add(cd);
            ColumnDefinition cd1 = new ColumnDefinition();
            pan.ColumnDefinitions.Add(cd1);
            if (fe != null) {
                fe.Margin = new Thickness(2);
                pan.Children.Add(fe);
            }
            TextBlock tbl = new TextBlock();
            tbl.Text = s;
            Grid.SetColumn(tbl, 1);
            pan.Children.Add(tbl);
            return pan;
        }

        /// <summary>
        /// Puts p into the tag filter box, then calls setAtribFastMap with null arguments, as an
        /// event would, so that the new filter is applied.
        /// </summary>
        private void setRestrictByTagName(String p) {
            tbAtrTag2.Text = p;
            setAtribFastMap(null, null);
        }

        /// <summary>
        /// Acts only when a fake is selected and the clipboard holds non-whitespace text, then
        /// calls the quick-attribute paste handler with null arguments.
        /// </summary>
        private void applyTagNameFromBufferToSelectedFake() {
            if (listSelectedFakes.Count > 0) {
                String ss = Clipboard.GetText();
                if (!String.IsNullOrWhiteSpace(ss)) {
                    pasteQuickAtrib_Click(null, null);
                }
            }
        }

        private void setStyleToElementAndApply(IFakeAttrib fe1, String stName) {
            fe1.StyleName = stName;
            setStyleToElementByItsStyle(fe1 as FrameworkElement);
        }

        /// <summary>
        /// Scans every item in listBoxStyles and compares its ToString() with the element's
        /// StyleName. Each match is applied in list order, so with duplicate names the later style
        /// wins wherever they overlap. An unknown name applies nothing and leaves the element's
        /// current look. Elements that are not IFakeAttrib skip the scan but still reach the
        /// FullCell step.
        /// </summary>
        public void setStyleToElementByItsStyle(FrameworkElement fe) {
            for (int i = 0; i < listBoxStyles.Items.Count; i++) {
                IFakeAttrib tb = fe as IFakeAttrib;
                if (tb == null) continue;
                String styleName = listBoxStyles.Items[i].ToString();

                if (tb.StyleName == styleName) {
                    StyleInfo te1 = listBoxStyles.Items[i] as StyleInfo;
                    te1.setStyleToElement(fe);
                }
            }
            // Runs after the style is applied, so a FullCell element fills its cell: a margin of
            // 3, auto width and height (NaN) and vertical stretch override any size the style set.
            if (fe is ICheckAttrib && (fe as ICheckAttrib).FullCell) {
                fe.Margin = new Thickness(3);
                fe.Width = Double.NaN;
                fe.Height = Double.NaN;
                fe.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            }
        }

        /// <summary>
        /// Resolves against the application's base directory, not the working directory. If s1 is
        /// already rooted, Path.Combine returns s1 unchanged.
        /// </summary>
        private String getFilenameInCurrDir(String s1) {
            String dir = AppDomain.CurrentDomain.BaseDirectory;
            String got = Path.Combine(dir, s1);
            return got;
        }


        /// <summary>
        /// With copy false, the document takes the chosen file as its name and is marked
        /// unmodified. With copy true, the file is written but the current name and modified flag
        /// stay as they were. Cancelling the dialog changes nothing.
        /// </summary>
        private void saveAs(bool copy) {
            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.InitialDirectory = getNativeEditorDir();
            sfd.Filter = getFilter();
            if (currFilename != null) sfd.FileName = Path.GetFileName(currFilename);
            var r = sfd.ShowDialog();
            if (r == true) {
                save1(sfd.FileName,!copy);
                if (!copy) {
                    currFilename = sfd.FileName;
                    setMody(false);
                }
            }
            Console.WriteLine("save as, currFilename = "+currFilename);
        }

        private void btnSaveAs_Click(object sender, RoutedEventArgs e) {
            saveAs(false);
        }

        /// <summary>
        /// Exchanges the property names listed by getCommonPropsAsStrings between the old and new
        /// elements, then highlights the new one.
        /// </summary>
        private void setIFakesAtribValues(AttribFakeGeneric aOld, AttribFakeGeneric aNew) {
            List<String> props = AttribFakeGeneric.getCommonPropsAsStrings();
            AttribFakeGeneric.ExchangeProps(props,aNew,aOld,false);
            aNew.light(true);
        }

        /// <summary>
        /// Replaces an AttribFakeGeneric with a new instance of typeNew at the same position in the
        /// same parent Panel, and returns it. Any other IFake returns null and nothing changes.
        /// typeNew needs a parameterless constructor for Activator.CreateInstance. A blank
        /// StyleName falls back to STYLE_TEXTBOX_DEFAULT, and the style is applied before the
        /// attribute values are copied.
        /// </summary>
        private AttribFakeGeneric changeIfake(Type typeNew, IFake fakeOld) {
            AttribFakeGeneric afake = fakeOld as AttribFakeGeneric;
            if (afake != null) {
                int indix = getIndexInParentPanel(afake);
                Panel p = afake.Parent as Panel;
                AttribFakeGeneric newFake = (AttribFakeGeneric)Activator.CreateInstance(typeNew);
                String sName = String.IsNullOrWhiteSpace(afake.StyleName) ? STYLE_TEXTBOX_DEFAULT : afake.StyleName;
                newFake.StyleName = sName;
                setStyleToElementByItsStyle(newFake);
                setIFakesAtribValues(afake,newFake);
                if (typeNew.Name == "RefBoxFake") {
                    newFake.AC = true;
                    newFake.CanAC = true;
                }
                // Removing first leaves the old slot free for the insert. For example [a,b,old,c]
                // with indix 2 becomes [a,b,c] and then [a,b,new,c].
                p.Children.Remove(afake);
                p.Children.Insert(indix,newFake);
                setMody(true);
                return newFake;
            } else return null;
        }

        /// <summary>
        /// Creates one button for each type from engineEdit.getIFakeTypes that derives from
        /// AttribFakeGeneric. The button shows the type's simple name, and its Tag holds the Type
        /// that changeFakeType_Click reads.
        /// </summary>
        private void createIFakeButtons() {
            panelIFakesToChange.Children.Clear();
            List<Type> ts = engineEdit.getIFakeTypes();
            List<Type> ts2 = new List<Type>();
            foreach (Type t in ts) {
                if (t.IsSubclassOf(typeof(AttribFakeGeneric))) {
                    ts2.Add(t);
                    Button b = new Button();
                    if (t.Name == "RefBoxFake") {
                        b.ToolTip = "Обычный справочник";
                    }
                    b.Tag = t;
                    b.Click += changeFakeType_Click;
                    b.Content = t.Name;
                    panelIFakesToChange.Children.Add(b);
                }
            }
        }

        /// <summary>
        /// Matches on the Type stored in Tag and returns null when no button has it. The foreach
        /// cast assumes the panel holds only buttons, as createIFakeButtons fills it.
        /// </summary>
        public Button getButtonToChangeType(Type t) {
            foreach (Button b in panelIFakesToChange.Children) {
                if (b.Tag is Type && (b.Tag as Type) == t) {
                    return b;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on the button's text, not its Tag, so if two types share a simple name the first
        /// button wins. The handler is invoked with null event arguments.
        /// </summary>
        private void replaceFakeType(Type t) {
            foreach (UIElement u in panelIFakesToChange.Children) {
                Button b = u as Button;
                String txt = b.Content as String;
                if (txt == t.Name) {
                    changeFakeType_Click(b, null);
                    break;
                }
            }
        }
        

        public void changeFakeType_Click(Object s,RoutedEventArgs e) {
            Type typeNew = (s as Button).Tag as Type;
            List<IFake> listTmp = new List<IFake>();
            processSelectedFakesWithCry(fakeOld => {
                AttribFakeGeneric fp = changeIfake(typeNew, fakeOld);
                if (fp != null) listTmp.Add(fp);
            });
            // The selection is rebuilt from the replacement elements, because the old ones have
            // been removed from the tree. listTmp[0] is used only when at least one element was replaced.
            listSelectedFakes.Clear();
            listSelectedFakes.AddRange(listTmp);
            if (listTmp.Count > 0) emulateClick(listTmp[0]);
            setMody(true);
        }

        private void processStackGridProps() {
            processElements(ui => {
                if (ui is TextBox || ui is CheckBox) {

                }
            }, stackGridProps);
        }

        public bool IsMody1 {
            get {
                return mody;
            }
        }

        /// <summary>
        /// Callers go ahead only when this returns true.
        /// </summary>
        private bool askIsSaveFile() {
            // The result is false on Cancel and when Yes does not save. Yes saves first, No
            // discards, and an unmodified document always continues.
            if (mody) {
                MessageBoxResult mbr = MessageBox.Show("Хотите сохранить файл?","Вопрос",MessageBoxButton.YesNoCancel,MessageBoxImage.Question);
                if (mbr == MessageBoxResult.Cancel) {
                    return false;
                } else if (mbr == MessageBoxResult.Yes) {
                    // When the document has no filename, btnSave_Click opens the Save As dialog.
                    // A failed save or a dismissed dialog leaves the document modified, and the
                    // caller then stops.
                    btnSave_Click(null, null);
                    return !mody;
                }
            }
            return true;
        }

        /// <summary>
        /// Without settEdit nothing is saved, and the window-position save is skipped as well. col1
        /// is the second column of gridInner and col2 the first column of gridMain. Width.Value is
        /// the number only, so a star width stores its factor. The scroll offset comes from the
        /// first tab's ScrollViewer and is truncated to an int. If that content is not a
        /// ScrollViewer, the stored offset is left as it was.
        /// </summary>
        private void saveSettings() {
            if (settEdit == null) return;
            settEdit.timerPeriod = tbTimerPeriod.Text.Trim();
            settEdit.IsRunAtStart = cbRunAtStart.IsChecked == true;
            settEdit.IsAtOnce = cbAtOnce.IsChecked == true;
            settEdit.IsCalcAtStart = cbCalcAtStart.IsChecked == true;
            settEdit.IsNboView = cbNboView.IsChecked == true;
            settEdit.PerCatIndex = cbPeriodCat.SelectedIndex;
            settEdit.win_width = wParent.Width;
            settEdit.col1 = gridInner.ColumnDefinitions[1].Width.Value;
            settEdit.col2 = gridMain.ColumnDefinitions[0].Width.Value;
            settEdit.IsLoadOnView = cbLoadOnView.IsChecked == true;
            settEdit.FilenameViewLoad = tbLoadOnView.Text;
            settEdit.HierarPath = tbRazdelGuid.Text.Trim();
            if (tab1.Items.Count > 0) {
                ScrollViewer scr = (tab1.Items[0] as TabItem).Content as ScrollViewer;
                if(scr != null) settEdit.scroll = (int)scr.VerticalOffset;
            }
            settEdit.save();
            mnuSavePos_Click(null, null);
        }

        /// <summary>
        /// A cancelled prompt or an unsuccessful save keeps the window open. Settings and extras
        /// are written only when closing goes ahead.
        /// </summary>
        public void Window_Closing(object sender, CancelEventArgs e) { // must be public
            bool canClose = askIsSaveFile();
            if (!canClose) {
                e.Cancel = true;
            } else {
                saveSettings();
                saveExtra();
            }
        }

        /// <summary>
        /// Without a current filename this goes through Save As. Exceptions are reported through
        /// engineLib.runEx and do not reach the caller.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e) {
            try {
                Console.WriteLine("btnSave_Click, currFilename = " + currFilename);
                if (currFilename == null) {
                    btnSaveAs_Click(null, null);
                } else save1(currFilename, true);

            } catch (Exception ex) {
                engineLib.runEx(ex);
            }
        }

        private void Button_Click_2(object sender, RoutedEventArgs e) {
            processCurrTable(g => {

            });
        }

        /// <summary>
        /// Resets all per-document state: lists, trees, references, styles and filename. It does
        /// not ask about unsaved changes, so callers such as mnuNew_Click call askIsSaveFile first.
        /// With currFilename null, the next save opens Save As.
        /// </summary>
        public void newDoc() {
            newVariables();
            listNamespaces.Clear();
            listConstants.Clear();
            lastLoaded = null;
            addSibling.IsEnabled = false;
            tree1.Items.Clear();
            treeHierar.Items.Clear();
            currentItemsControl = tree1;
            listJava.Clear();
            listRestricts.Clear();
            listSharp.Clear();
            shematronClear();
            pTabStyle1.clear();
            listAllIds.Clear();
            xsltWay = null;
            rsHelper = new RsHelper();
            panelRefs1.reset();
            createDefaultStyles();
            docRefs = new XmlDocument();
            resetDocRef();
            resultClassName = "";
            clearStyleTables();
            currFilename = null;
            clearGridPropsFromTextboxes();
            newDocPage();
        }

        /// <summary>
        /// Replaces every tab with whatever createTab passes to its callback, then marks the
        /// document unmodified.
        /// </summary>
        public void newDocPage() {
            tbTagName.Tag = null;
            tbTagName.Text = "";
            tab1.Items.Clear();
            createTab((t) => {
                tab1.Items.Add(t);
            });
            btnShemaForAtrib.IsEnabled = false;
            setMody(false);
        }

        /// <summary>
        /// Expects tab1 to hold at least one item whose type is TabItem.
        /// </summary>
        public TabItem getTabItem0() {
            return tab1.Items[0] as TabItem;
        }

        public TabControl getTab1() {
            return tab1;
        }

        private void clearStyleTables() {
            listTableStyles.Clear();
            reloadTableStyles();
        }

        private bool ask(String s) {
            return engineLib.ask(s);
        }
        
        /// <summary>
        /// Asks only when there are unsaved changes. An unmodified document always returns true.
        /// </summary>
        private bool askIsCreateNew() {
            
            if (mody) {
                if(!ask("Создать новый документ?")) return false;
            }
            return true;
        }

        private void mnuNew_Click(object sender, RoutedEventArgs e) {
            if (!askIsSaveFile()) return;
            newDoc();
        }
        

        /// <summary>
        /// A Tag of "2" gives Center and "3" gives Bottom. Any other value, including null, gives
        /// Top. The alignment is set on the panel inside each cell's inner Border.
        /// </summary>
        private void btnVerBorderAlign_Click(object sender, RoutedEventArgs e) {
            String align1 = (sender as Button).Tag as String;
            VerticalAlignment va = VerticalAlignment.Top;
            if (align1 == "2") va = VerticalAlignment.Center;
            if (align1 == "3") va = VerticalAlignment.Bottom;
            processSelectedBorders(b => {
                 (((b.Child as Border).Child) as Panel).VerticalAlignment = va;
            });
            setMody(true);
        }

        /// <summary>
        /// The children are copied into a list first, because removing them while indexing Children
        /// would shift the positions. A WPF element can have only one parent panel, so each one is
        /// removed from panOld before it is added to panNew. Order is kept, and the cell's inner
        /// Border then takes panNew as its child.
        /// </summary>
        private void moveChildren(Panel panNew, Panel panOld, Border b) {
            List<UIElement> ww = new List<UIElement>();
            for (int i = 0; i < panOld.Children.Count; i++) {
                UIElement uie = panOld.Children[i];
                ww.Add(uie);
            }
            for (int i = 0; i < ww.Count; i++) {
                panOld.Children.Remove(ww[i]);
                panNew.Children.Add(ww[i]);
            }
            (b.Child as Border).Child = panNew;
        }

        private void btnExchPanel_Click(object sender, RoutedEventArgs e) {
            substituteMeForHim();
            setMody(true);
        }

        public void setExchangeToBorder(Border b, Panel panTarget) {
            Panel p = ((b.Child as Border).Child) as Panel;
            makeExchange(p, b, panTarget);
        }

        /// <summary>
        /// Works only when exactly one border is selected. Otherwise it shows a message and changes
        /// nothing.
        /// </summary>
        private void substituteMeForHim(Panel panTarget = null) {
            if (listSelectedBorders.Count == 1) {
                Border b = listSelectedBorders[0];
                setExchangeToBorder(b, panTarget);
            } else {
                tell("Должна быть выбрана 1 ячейка");
            }
        }

        /// <summary>
        /// An explicit target panel takes priority. Otherwise the panel type cycles WrapPanel →
        /// StackPanel → Grid → WrapPanel. A Grid has no row or column definitions here, so all
        /// moved children share its single cell. Any other panel type is reported by name and left
        /// unchanged.
        /// </summary>
        public void makeExchange(Panel p, Border b, Panel panTarget = null) {
            if (panTarget != null) {
                moveChildren(panTarget, p, b);
            } else if (p is WrapPanel) {
                moveChildren(new StackPanel(), p, b);
            } else if (p is StackPanel) {
                moveChildren(new Grid(), p, b);
            } else if (p is Grid) {
                moveChildren(new WrapPanel(), p, b);
            } else tell("в ячейке неизвестный тип панели: " + p.GetType().Name);
        }

        public void clearIFakeValuesInTextboxes() {
            tbAtrTag2.Text = "";
            tbAtrFounded.Text = "";
            isChangingAtrValueByProgramm = true;
            isChangingAtrValueByProgramm = false;
            clearAtribCheckersList();
        }

        /// <summary>
        /// Deletion is passed to addCommandAndRun as a CmdFakesDelete built from the current
        /// selection, rather than removing elements directly.
        /// </summary>
        private void delFake_Click(object sender, RoutedEventArgs e) {
            addCommandAndRun(new CmdFakesDelete(listSelectedFakes, this));
        }

        /// <summary>
        /// StyleName is set to the style's ToString(), the same value setStyleToElementByItsStyle
        /// compares against, so a later re-styling finds the same style again.
        /// </summary>
        private void setStyleToSelectedFakes(StyleInfo si) {
            processSelectedFakes(f => {
                (f as IFakeAttrib).StyleName = si.ToString();
                si.setStyleToElement(f as FrameworkElement);
                setMody(true);
            });
            tbStyle.Text = si.getName();
        }

        /// <summary>
        /// Uses only the first selected style, and does nothing when no fake is selected.
        /// </summary>
        private void btnSetSelectedStyle_Click(object sender, RoutedEventArgs e) {
            if (listBoxStyles.SelectedItems.Count == 0) return;
            StyleInfo si = listBoxStyles.SelectedItems[0] as StyleInfo;
            if (listSelectedFakes.Count > 0) {
                setStyleToSelectedFakes(si);
            }
        }

        private void Button_Click_3(object sender, RoutedEventArgs e) {
            save1(ndpiProj,true);
        }

        private void Button_Click_4(object sender, RoutedEventArgs e) {
            open1(ndpiProj);
        }

        /// <summary>
        /// The root element must carry an x:Class attribute. Without it xa is null and reading
        /// Value throws.
        /// </summary>
        private String getResultFullClass(String filename) {
            XmlDocument xd = new XmlDocument();
            xd.Load(filename);
            XmlAttribute xa = xd.DocumentElement.Attributes["x:Class"];
            return xa.Value;
        }

        /// <summary>
        /// Compares the styles' getName() values and stops at the first repeat. For example, names
        /// A, B, A report A and return false at the third item.
        /// </summary>
        private bool checkUniqueStylesNames() {
            List<String> listS = new List<string>();
            foreach (StyleInfo fe in listBoxStyles.Items) {
                String mame = fe.getName();
                if (listS.Contains(mame)) {
                    tell(String.Format("Стиль с именем [{0}] встречается больше одного раза!",mame));
                    return false;
                }
                listS.Add(mame);
            }
            return true;
        }

        /// <summary>
        /// Wraps pure in a UserControl root whose x:Class is resultFullClass, declaring the xmlns
        /// prefixes that pure may use. For example, class A.B and pure "&lt;Grid/&gt;" give a
        /// UserControl with x:Class="A.B" containing &lt;Grid/&gt;.
        /// </summary>
        private String getWrapped(String pure) {
            String t00 = "forms_lib_test.UserControl1";
            String t01 = "\r\n<UserControl x:Class=\"###class###\"\r\n             xmlns:classes=\"clr-namespace:WpfFormsLib.classes;assembly=WpfFormsLib\"   \r\n                    xmlns:WpfFormsLib=\"clr-namespace:WpfFormsLib;assembly=WpfFormsLib\" \r\n             \r\n             xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"\r\n             xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"\r\n             xmlns:mc=\"http://schemas.openxmlformats.org/markup-compatibility/2006\" \r\n             xmlns:d=\"http://schemas.microsoft.com/expression/blend/2008\" \r\n             mc:Ignorable=\"d\" \r\n             d:DesignHeight=\"600\" d:DesignWidth=\"800\">\r\n";
            t00 = resultFullClass;
            t01 = t01.Replace("###class###", t00);
            string close = "</UserControl>";
            StringBuilder sb = new StringBuilder(t01);
            sb.Append(pure);
            sb.Append(close);
            return sb.ToString();
        }

        /// <summary>
        /// AttribFakeGeneric elements get the default text-box style and TextBlockFake elements the
        /// default text-block style. Other fakes are left unchanged.
        /// </summary>
        private void setDefaultStyle(IFake f) {
            if (f is AttribFakeGeneric) {
                processNewIFakes(f as AttribFakeGeneric);
            } else if (f is TextBlockFake) {
                TextBlockFake tbf = f as TextBlockFake;
                tbf.StyleName = STYLE_TEXT_BLOCK_DEFAULT;
                setStyleToElementByItsStyle(tbf);
            }
        }
        
        public void processNewIFakes(AttribFakeGeneric a) {
            a.StyleName = STYLE_TEXTBOX_DEFAULT;
            setStyleToElementByItsStyle(a);
        }

        private void processOnlyOneSelectedFake1(Action<IFakeAttrib> act) {
            processOnlyOneSelectedFake(f => {
                act(f as IFakeAttrib);
            });
        }

        /// <summary>
        /// With nothing selected this does nothing silently. With more than one selected it shows a
        /// message and skips the action. Only a single selection runs it.
        /// </summary>
        private void processOnlyOneSelectedFake(Action<FrameworkElement> act) {
            if (listSelectedFakes.Count == 0) return;
            if (listSelectedFakes.Count > 1) {
                tell("Должен быть выделен только один "+typeof(IFake).Name);
            } else act(listSelectedFakes[0] as FrameworkElement);
        }

        /// <summary>
        /// x = 1 moves the element one place toward index 0 and x = -1 one place toward the end.
        /// The first element cannot move up and the last cannot move down. For example, moving b up
        /// in [a,b,c] gives ind 1, then [a,c], then an insert at 0 giving [b,a,c]. Moving b down
        /// inserts at 2, giving [a,c,b].
        /// </summary>
        private void moveToCommon(int x, FrameworkElement ui) {
            Panel p = ui.Parent as Panel;
            int ind = -1;
            for (int i = 0; i < p.Children.Count; i++) {
                if (p.Children[i] == ui) {
                    ind = i;
                    break;
                }
            }
            if (x == 1 && ind == 0) return;
            if (x == -1 && ind == p.Children.Count - 1) return;
            p.Children.Remove(ui);
            p.Children.Insert(ind - x, ui);
            ui.BringIntoView();
        }

        private void moveToFake(int x) {
            processOnlyOneSelectedFake(ui => {
                moveToCommon(x, ui);
                setMody(true);
            });
        }

        private void btnMoveUp_Click(object sender, RoutedEventArgs e) {
            moveToFake(1);
        }

        private void btnMoveDown_Click(object sender, RoutedEventArgs e) {
            moveToFake(-1);
        }

        /// <summary>
        /// Requires a non-empty list whose elements all sit in Panels. Builds a 1×1 grid with an
        /// auto-height row and moves the elements into its cell. The grid is wrapped in a
        /// GridWrapper and put where the first element was.
        /// </summary>
        private GridWrapper wrap(List<FrameworkElement> elementToWrap) {
            Panel p = elementToWrap[0].Parent as Panel;
            int indx = -1;
            for (int i = 0; i < p.Children.Count; i++) {
                if (p.Children[i] == elementToWrap[0]) {
                    indx = i;
                    break;
                }
            }
            GridSplittered2 sp1 = getGridDefaultWithSize("",1,1);
            sp1.RowDefinitions[0].Height = new GridLength(1,GridUnitType.Auto);
            Border b = sp1.getBorder1(0, 0);
            Panel p2 = ((b.Child as Border).Child) as Panel;
            // Swaps the cell's default panel for the next type in the makeExchange cycle. The old
            // reference p2 now points to a detached, empty panel, so it is read again.
            makeExchange(p2, b);
            p2 = ((b.Child as Border).Child) as Panel;
            for (int i = 0; i < elementToWrap.Count; i++) {
                Panel p1 = elementToWrap[i].Parent as Panel;
                int j = p1.Children.IndexOf(elementToWrap[i]);
                // For example, p = [x,a,y,b] wrapping [y,a] starts with indx 2. Removing y leaves
                // it at 2, and a at 1 lowers it to 1, so the wrapper lands between x and b.
                if (p1 == p && j >= 0 && j < indx) indx--;
                if (p1.Children.Contains(elementToWrap[i])) p1.Children.Remove(elementToWrap[i]);
                p2.Children.Add(elementToWrap[i]);
            }
            Panel p3 = p as Panel;
            if (p3.Children.Contains(sp1)) {
            }
            GridWrapper sp11 = getNewGridWrapper(sp1);
            setHandlerToWrapper(sp11);
            // indx is the slot the first wrapped element held in the original panel, so the
            // wrapper takes that element's place. It is lowered for each other wrapped element
            // removed from before it in the same panel.
            p3.Children.Insert(indx, sp11);
            setMody(true);
            return sp11;
        }

        

        /// <summary>
        /// Each current table's wrapper goes through addCommandAndRun as a CmdWrapTable. Exceptions
        /// are reported through runEx instead of propagating.
        /// </summary>
        private void btnWrap_Click(object sender, RoutedEventArgs e) {
            try {
                processCurrTable(g => {
                    GridWrapper gw = getWrapperFromTable(g);
                    addCommandAndRun(new CmdWrapTable(this, gw));
                });
                List<GridWrapper> gws = getSelectedWrappers();
            } catch (Exception ex) {
                runEx(ex);
            }
        }

        private void runEx(Exception ex) {
            engineLib.runEx(ex);
        }
        
    }
}
