/*
 * Extends the form editor panel with handlers that bind selected form elements to XSD attributes,
 * edit table columns, z-order and tabs, and build tables from XSLT files or Rosstat XML templates.
 * Schema lookups share the cached mapAtribs dictionary and parser1, which reloadMapAtribsIfNeeded
 * fills once from the main schema and its sibling schemas. Attribute handlers first apply the
 * panel values to the single selected element, then consult that cache to copy restrictions and
 * the required flag. Rosstat import converts each chosen XML file through convertOne, collects
 * per-form results in a RefHelper and saves it once after the batch, updating the progress bar as
 * it goes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using WpfFormsLib.classes.fake;
using CommonLib.util;
using System.Xml;
using System.IO;
using WpfFormsEditor.form;
using WpfFormsEditor.classes;
using System.Windows.Markup;
using System.Windows.Threading;
using WpfFormsLib.classes.procInfos;
using CommonWpfLib.xsl;
using CommonWpfLib.utils;
using CommonLib.forms;
using CommonLib.xml;
using CommonLib.XSD;
using System.Xml.Schema;
using System.Xml.Xsl;

namespace WpfFormsLib.classes.editor {
     public partial class EditorPanel : UserControl, IEditorPanel {

        void xaml_Click_10(object sender, RoutedEventArgs e) {
            // Shows the XAML of whatever the selected tab's ScrollViewer hosts.
            ScrollViewer sv = tab1.SelectedContent as ScrollViewer;
            CommonWpfLib.utils.CommonHelper.showXaml(sv.Content as FrameworkElement);
        }

        void Button_Click_11(object sender, RoutedEventArgs e) {
            if (cbTemplates.SelectedItem == null) {
                engineLib.tell("не выбран шаблон");
                return;
            }
            ComboBoxItem cbi = cbTemplates.SelectedItem as ComboBoxItem;
            // The template's Type is kept in the combo item's Tag; Activator needs a public
            // parameterless constructor, and the new element is inserted through the usual insert
            // path.
            var type = cbi.Tag as Type;
            var o = Activator.CreateInstance(type);
            FrameworkElement fe = o as FrameworkElement;
            processInsert(() => { return fe; });
        }

        void Button_Click_12(object sender, RoutedEventArgs e) {
            string s = getXsdFullName();
            if (s == null) return;
            var p = new Parser(s);
            var map = p.getMapAtribs();

        }

        private void SchemaValidationHandler(object sender, ValidationEventArgs e) {

        }

        List<string> getAllSchemasNames() {
            List<string> lres = new List<string>();
            // With no current file there is no base name to search by, so the result is an empty
            // list.
            if (string.IsNullOrWhiteSpace(currFilename)) return lres;

            string s1 = Path.GetFileNameWithoutExtension(currFilename);
            string s2 = Path.GetDirectoryName(currFilename);
            // Matches schemas in the document's folder whose names start with its base name; for
            // "C:\f\form.xml" the pattern "form*.xsd" finds both form.xsd and form_ext.xsd.
            var arr = Directory.GetFiles(s2, s1 + "*.xsd", SearchOption.TopDirectoryOnly);
            return new List<string>(arr);
        }

        bool reloadMapAtribsIfNeeded() {
            // The dictionary acts as a cache: once loaded it is reused until something sets it
            // back to null, and the method then just returns true.
            if (mapAtribs == null) {
                string s = getXsdFullName(false);
                if (s == null) {
                    // False only when no schema name can be obtained, which tells callers to skip
                    // any schema lookup.
                    return false;
                }

                parser1 = new Parser(s);
                mapAtribs = parser1.getMapAtribs();

                // n counts attributes from the main schema and m counts those added from sibling
                // schemas; both are shown as "n/m" in the log.
                int n = mapAtribs.Count;
                int m = 0;
                var lSchemas = getAllSchemasNames();
                if (lSchemas.Count > 0) {
                    foreach (var s11 in lSchemas) {
                        // The main schema also matches the sibling pattern, so it is skipped by a
                        // case-insensitive path comparison.
                        if (s11.ToLower() == s.ToLower()) continue;
                        Parser p2 = new Parser(s11);
                        Dictionary<string, XmlSchemaAttribute> mapAtribs2 = p2.getMapAtribs();
                        foreach (var de in mapAtribs2) {
                            // The first definition wins: the main schema's entries and earlier
                            // siblings are never overwritten by later files.
                            if (!mapAtribs.ContainsKey(de.Key)) {
                                mapAtribs.Add(de.Key, de.Value);
                                m++;
                            }
                        }
                    }
                }

                log2Screen($"загружено атрибутов из основной схемы и дополнительных: {n}/{m}");
                return true;
            }
            return true;
        }

        private void Button_Click_13(object sender, RoutedEventArgs e) {
        }

        /// <summary>
        /// Returns 1 when the element's TagName is found in the schema cache and 0 otherwise, so
        /// callers can count how many elements matched; mapAtribs must already be loaded.
        /// </summary>
        private int setRestrictsToAtrib(IFakeAttrib a) {
            if (mapAtribs.ContainsKey(a.TagName)) {
                XsdNodeInfo n1 = new XsdNodeInfo(mapAtribs[a.TagName], parser1);
                if (n1.IsHasFacets) {
                    // All facets are collapsed into one string and stored as the element's
                    // restriction text.
                    string s = getOneLongFacet(n1);
                    a.restr = s;
                    
                }

                a.Required = n1.IsRequired;
                return 1;
            } else return 0;
        }

        /// <summary>
        /// заполняет маппинг на правой панели и обрабатывает запись в quickAtrib
        /// </summary>
        private void setAtribFastMap(object sender, RoutedEventArgs e) {
            // The order matters: the panel values are applied first, then the tag name is set and
            // re-applied, and only after that is the schema consulted.
            btnSetAtrib_Click(null, null);
            string s = tbAtrTag2.Text;
            processOnlyOneSelectedFake(delegate (FrameworkElement fe) {
                (fe as IFakeAttrib).TagName = s;
                setAtribValues(fe as IFakeAttrib);
            });
            
            if (!reloadMapAtribsIfNeeded()) return;
            
            // Green text with the name means the tag exists in the loaded schemas; red "не
            // найдено" means it does not, and the element keeps only the tag name.
            if (mapAtribs.ContainsKey(s)) {
                tbAtrFounded.Foreground = Brushes.Green;
                tbAtrFounded.Text = s;
                var nInfo = new XsdNodeInfo(mapAtribs[s], parser1);
               
                setRestrictsIfNeeded(nInfo);
                // Applying the panel a second time pushes the restrictions just filled in from the
                // schema onto the element.
                btnSetAtrib_Click(null, null);
            } else {
                tbAtrFounded.Text = "не найдено";
                tbAtrFounded.Foreground = Brushes.Red;
            }
        }

        private void pasteQuickAtrib_Click(object sender, RoutedEventArgs e) {
            tbAtrTag2.Text = "";
            string s = Clipboard.GetText();
            // Every leading '@' is stripped, so a copied XPath attribute such as "@code" becomes
            // "code".
            tbAtrTag2.Text = s.TrimStart("@".ToCharArray());


            setAtribFastMap(null, null);
        }
        /// <summary>
        /// Обернуть атрибут в таблицу для более точного контроля.
        /// </summary>
        private void wrapInnerText_Click(object sender, RoutedEventArgs e) {
            processOnlyOneSelectedFake(delegate(FrameworkElement f) {
                IFakeAttrib fa = f as IFakeAttrib;

                // Only inner-text attributes can be wrapped; others are refused with a message and
                // left unchanged.
                if (!fa.IsInnerText) {
                    tell("Чтобы обернуть атрибут, у него должен быть включен IsInnerText");
                    return;
                }
                var l = new List<FrameworkElement>();
                l.Add(f);
                GridWrapper g = wrap(l);
                GridSplittered2 gs2 = g.getTable();
                // The new table takes over the attribute's tag name and gets a 5-unit left margin.
                gs2.TagName = fa.TagName;
                gs2.Margin = new Thickness(5,0,0,0);
            });
        }

        void tbColumns_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return) {
                setColumns_Click(null, null);
            }
        }

        void btnCreateRestrict_Click(object sender, RoutedEventArgs e) {
            // Stays empty when no single element is selected, so the dialog opens with no existing
            // restriction.
            string restr1 = "";
            processOnlyOneSelectedFake(delegate (FrameworkElement f) {
                IFakeAttrib fa = f as IFakeAttrib;
                restr1 = fa.restr;
            });

            string xsdf = getXsdFullName(true);
            WinCreateRestrict w = new WinCreateRestrict(restr1, xsdf);
            w.Owner = getWindowOfThisPanel();
            // The dialog receives TextBox1's facet decoder so it can display existing facets in
            // readable form.
            w.setSecodeMethod(TextBox1.getDecodedFacetsAsString);
            if (w.ShowDialog() == true) {
                string s = w.getRes();
                // The dialog result goes into the panel's "restr" field and is then applied to the
                // selected element like a manual edit.
                setTextToPAnelByName("restr", s);
                btnSetAtrib_Click(null, null);
            }
        }

        void setZIndex_Click(object sender, RoutedEventArgs e) {
            int zIndex;
            // Non-integer text is ignored silently; every selected border receives the same value.
            if (!int.TryParse(tbZIndex.Text, out zIndex)) return;
            processSelectedBorders(delegate (BorderSplit b) {
                b.ZIndex = zIndex;
            });
        }

        void tbZIndex_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return) {
                // A red background means tbZIndex_TextChanged found the text is not an integer.
                if (tbZIndex.Background == Brushes.Red) return;
                setZIndex_Click(null,null);
                setMody(true);
            }
        }

        void tbZIndex_TextChanged(object sender, TextChangedEventArgs e) {
            int i;
            bool b2 = int.TryParse(tbZIndex.Text,out i);
            // The red background is the signal the Return handler checks before applying the
            // value.
            if (b2) tbZIndex.Background = Brushes.White; else tbZIndex.Background = Brushes.Red;
        }

        GridLength getOneColWidth(string s) {
            // Reading .Value on an empty result throws InvalidOperationException, which
            // setColumns_Click catches and reports.
            GridLength gl = TableStyle.getOneColWidth(s).Value;
            return gl;
        }

        void setColumns_Click(object sender, RoutedEventArgs e) {
            // Each piece split on carriage returns describes one column; any piece that fails to
            // parse aborts the whole update before a single column changes.
            string[] arr = tbColumns.Text.Split("\r".ToCharArray());
            var l = new List<GridLength>();
            try {
                foreach (var s in arr) {
                    GridLength gl = getOneColWidth(s);
                    l.Add(gl);
                }
            } catch (Exception es) {
                engineLib.tell (es.Message);
                return;
            }

            // Widths are applied up to the smaller of the two counts: with 3 columns and 2 widths,
            // only the first two change and the third keeps its width.
            for (int i = 0; i < currGrid.ColumnDefinitions.Count && i < l.Count; i++) {
                currGrid.ColumnDefinitions[i].Width = l[i];
            }
            setMody(true);
        }
        
        private void Button_Click_15(object sender, RoutedEventArgs e) {
            isModeKodClick = true;
        }
        
        private void Button_Click_16(object sender, RoutedEventArgs e) {
            isModeTextClick = true;
        }

        private TabControl getCurrentTab() {
            // Finds the TabControl that encloses the current table, which can be a nested tab
            // control rather than tab1.
            DependencyObject d = CommonHelper.getAncestor(typeof(TabControl), currGrid);
            TabControl t = d as TabControl;
            return t;
        }

        void tabAdd_Click1(object sender, RoutedEventArgs e) {
            // Clearing the current table forces the new tab onto the top-level tab1.
            currGrid = null;
            tabAdd_Click(null, null);
        }

        void tabAdd_Click(object sender, RoutedEventArgs e) {
            TabControl tab;
            if (currGrid == null) tab = tab1;
            else {
                tab = getCurrentTab();
            }
            var ti = createTab(delegate (TabItem t) { tab.Items.Add(t); });
        }

        void tabInsert_Click(object sender, RoutedEventArgs e) {
            createTab(delegate (TabItem t) {
                int n = 0;
                // The new tab goes before the selected one; on an empty control it goes at index
                // 0.
                if (tab1.Items.Count > 0) n = tab1.SelectedIndex;
                tab1.Items.Insert(n, t);
            });
        }

        void addFromBuffer_Click(object sender, RoutedEventArgs e) {
            processSelectedBorders(delegate (BorderSplit b) {
                // The clipboard is read for each selected border, and blank text adds nothing to
                // that border.
                string s = Clipboard.GetText();
                if (string.IsNullOrWhiteSpace(s)) return;
                TextBlockFake tbf = getTextBlockFake();
                tbf.Text = s;
                b.Panel.Children.Add(tbf);
                setMody(true);
            });
        }

        void tbMargin1_TextChanged(object sender, TextChangedEventArgs e) {
            TextBox t = sender as TextBox;
            t.Foreground = Brushes.Black;
            Thickness th;
            try {
                // The parsed thickness is discarded; the call only checks the text and turns the
                // foreground red when it throws.
                th = PropHelper.getThickness(t.Text);
            } catch (Exception) {
                t.Foreground = Brushes.Red;
            }
        }

        private void btnSelectParent_Click(object sender, RoutedEventArgs e) {
            // Needs a selected element; the handler then works on exactly one.
            if (listSelectedFakes.Count == 0) return;

            processOnlyOneSelectedFake1(delegate (IFakeAttrib f) {
                var lpar = new List<object>(CommonHelper.getParentalsChain(f, false));
                for (int i = 0; i < lpar.Count; i++) {
                    // The first BorderSplit in the parent chain is the nearest enclosing cell; the
                    // current selection is cleared and that cell is selected as if it had been
                    // clicked.
                    if (lpar[i] is BorderSplit) {
                        deselectBorders(); deselectFakes();
                        var lpar2 = new List<object>(CommonHelper.getParentalsChain(lpar[i] as BorderSplit, true));
                        g2_clickHandler1(lpar[i] as BorderSplit, lpar2);
                        break;
                    }
                }


            });
        }

        void clickToBorder(BorderSplit bs) {
            // Builds the border's own parent chain so the click handler gets the same input a real
            // mouse click would give it.
            var l = new List<object>(CommonHelper.getParentalsChain(bs, true));
            g2_clickHandler1(bs, l);
        }

        void btnColsPaste_Click(object sender, RoutedEventArgs e) {
            tbColumns.Text = Clipboard.GetText();
            setColumns_Click(null, null);
        }

        void btnColsCopy_Click(object sender, RoutedEventArgs e) {
            Clipboard.SetText(tbColumns.Text);
        }

        private void openFromXslByName(string ssss) {
            WinXsltSelector w = new WinXsltSelector();
            try {
                // If loading fails the selector window is closed and the error reported, leaving
                // the current document untouched.
                w.load(ssss, 0);
            } catch (Exception e1) {
                w.Close();
                runEx(e1);
               
                return;
            }
            var res = w.ShowDialog();
            if (res == true) {
                List<GridXsl> lgxsl = w.getAllGrids();
                // Accepting replaces the whole document: a new document is started and every tab
                // is removed before the XSLT grids are added.
                newDoc();
                tab1.Items.Clear();

                Parser parser = null;
                // The schema is looked up by appending ".xsd" to the full XSLT path, e.g. "a.xsl"
                // gives "a.xsl.xsd"; without it, grids are built with a null parser.
                if (File.Exists(ssss + ".xsd")) {
                    parser = new Parser(ssss + ".xsd");
                }


                foreach (var g in lgxsl) {
                    TabItem ti = getTabPure();
                    var sp = getStackFromTabItem(ti);
                    
                    var gs = GridSplittered2.createFromXsltGrid(g, parser, setDefValuesToNewGrid);
                    GridWrapper gss = new GridWrapper(gs);
                    sp.Children.Add(gss);
                    var l = new List<FrameworkElement>();
                    l.Add(gss);

                    tab1.Items.Add(ti);
                    // The empty delegate at Background priority lets queued layout and rendering
                    // run between tabs, so the UI updates while many grids are built.
                    this.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
                }
                if (tab1.Items.Count > 0) tab1.SelectedIndex = 0;
               

                // Handlers are attached only after all wrappers exist, so each newly built table
                // gets them.
                setHandlersToWrappers();

                
            }
        }

        void newFromXslt_click(object sender, RoutedEventArgs e) {
            var d = new Microsoft.Win32.OpenFileDialog();
            d.Filter = "XSLT|*.xsl;*.xslt";
            var res = d.ShowDialog();
            if (res == true) {
                openFromXslByName(d.FileName);
            }
        }

        string getXsltFileName() {
            var d = new Microsoft.Win32.OpenFileDialog();
            d.Filter = "XSLT|*.xsl;*.xslt";
            var res = d.ShowDialog();
            if (res == true) {
                return d.FileName;
            } else return null;
        }

        void addTableFromXslt_Click(object sender, RoutedEventArgs e) {
            // An XSLT table is always inserted relative to a selected table, so the action is
            // refused without one.
            if (currGrid == null) {
                engineLib.tell( "Нет выбранной таблицы!");
                return;
            }
            if (xsltWay == null) {
                string s1 = getXsltFileName();
                if (s1 != null) {
                    // The chosen XSLT path is stored with the document, which is why the document
                    // is marked modified; later calls reuse it without asking again.
                    xsltWay = s1;
                    setMody(true);
                    runXslt(xsltWay);
                }
            } else runXslt(xsltWay);
        }

        void runXslt(string s) {
            WinXsltSelector w = null;
            
            try {
                // The selector opens at the tab page used last time, and the page chosen now is
                // remembered for the next call.
                w = new WinXsltSelector(s,lastXsltIndex);



                var res = w.ShowDialog();
                if (res == true) {
                    GridXsl lgxsl = w.getGridXsl();
                    lastXsltIndex = w.getLastTabPage();                    

                    // No parser is passed, so tables inserted this way get no schema-derived
                    // settings.
                    GridSplittered2 gs2 = GridSplittered2.createFromXsltGrid(lgxsl, null, setDefValuesToNewGrid);
                    processInsert(() => { return gs2; });
                }
            } catch (Exception e1) {
                engineLib.runEx(e1);
            }
            finally {
                // The window is closed whether the user accepted, cancelled or an exception
                // occurred.
                if (w != null) w.Close();
            }
        }

        private BorderSplit getBorderSplitFromFake(IFake f) {
            FrameworkElement fuu = f as FrameworkElement;
            return getParentalBorderOfIFake(fuu);
        }

        void setWideFullByIFake(IFake f) {
            (f as IFakeAttrib).StyleName = STYLE_WIDE_FULL;
            setStyleToElementByItsStyle(f as FrameworkElement);
            BorderSplit bs = getBorderSplitFromFake(f);
            // The element's cell gets a fresh StackPanel, which is then centred vertically so the
            // wide element sits in the middle of the cell.
            setExchangeToBorder(bs, new StackPanel());
            bs.Panel.VerticalAlignment = System.Windows.VerticalAlignment.Center;
        }

        void setWide_Click(object sender, RoutedEventArgs e) {
            processSelectedFakes(delegate (IFake f) { setWideFullByIFake(f); });
            setMody(true);
        }

        void setWideFullAndApply(IFake f) {
            (f as IFakeAttrib).FullCell = true;
            setStyleToElementByItsStyle(f as FrameworkElement);
        }

        void btnWideFull_Click(object sender, RoutedEventArgs e) {
            processSelectedFakes(delegate (IFake f) { setWideFullAndApply(f); });

            substituteMeForHim(new Grid());
            setMody(true);
        }

        void rosstatImports_Click(object sender, RoutedEventArgs e) {
            Microsoft.Win32.OpenFileDialog d = new Microsoft.Win32.OpenFileDialog();
            d.Filter = "xml|*.xml";
            d.Multiselect = true;
            var b = d.ShowDialog();
            if (b == true) {
                import_rosstat(d.FileNames);
            }

        }

        string getAbsoluteCuPath() {
            return absCuPath;
        }

        public RefHelper getRefHelper() {
            string sParentDir = getAbsoluteCuPath();
            return getRefHelper(sParentDir);
        }

        public RefHelper getRefHelper(string fnCuPath) {
            // The reference file is always named ref.xml and lives directly in the given folder.
            string fn = Path.Combine(fnCuPath, "ref.xml");
            RefHelper r = new RefHelper(fn, false);
            return r;
        }

        private string info {
            get {
                string fn = getInfoPath();
                return fn;
            }
        }
        private string getInfoPath() {
            return infoPath;
        }


        void import_rosstat(string[] sarr) {
            try {
                RefHelper r = getRefHelper();
                int count = 0;
                // Maximum starts at the last index, matching the i and Length - 1 values passed to
                // setProgress inside the loop.
                pb1.Maximum = sarr.Length - 1;
                pb1.Value = 0;

                XmlDocument docInfo = null;
                // The info file is optional; when it is missing, null is passed on to every
                // conversion.
                if (File.Exists(info)) {
                    docInfo = new XmlDocument();
                    docInfo.Load(info);
                }

                var lWarn = new List<string>();
                log("начали импорт форм: " + sarr.Length.ToString());
                for (int i = 0; i < sarr.Length; i++) {
                    var s = sarr[i];
                    log(Path.GetFileName(s));
                    string warn;
                    // Each file is converted independently; warnings are collected and shown
                    // together after the loop.
                    string s1 = convertOne(s, docInfo, r, null, out warn);
                    if (warn != null) {
                        lWarn.Add(warn);
                    }
                    tbCurrentRS.Text = s1;                    
                    log("прибавлено узлов: " + x.ToString());
                    count++;
                    setProgress(i, sarr.Length - 1);

                }
                // Resets the bar to an empty state once every file is done.
                setProgress(0, 100);                

                int n = r.getRosstatItemsCount();
                log("улов росстата: " + n.ToString());
                // Saving happens once, after every file has converted; an exception from any file
                // jumps to the handler and this save is not reached.
                r.save();


                engineLib.tell("добавлено или обновлено форм: " + count.ToString());

                if (lWarn.Count > 0) {
                    // The header line is inserted first so the joined message opens with it,
                    // followed by one "okud, text" line per warned form.
                    lWarn.Insert(0, "Одна или несколько форм имеют связанную информацию:\r\n");
                    string ss = string.Join("\r\n", lWarn.ToArray());
                    engineLib.tell(ss);
                }

                

            } catch (Exception e1) {
                engineLib.runEx(e1);
            } finally {
                pb1.Value = 0;
            }
        }

        public string convertOne(string fn, XmlDocument docInfo, RefHelper refHelper, string regeon, out string warn) {
            return convertOne(fn, docInfo,  refHelper,  regeon, out warn, null);
        }

        public string convertOne(string fnTemplate, XmlDocument docInfo, RefHelper refHelper, string regeon, out string warn, Action<StringBuilder> addAtrib) {
            // The text built from the template is shown in tbCurrentRS, passed to the item builder
            // and returned to the caller.
            string sss = createRosstatPure(fnTemplate, regeon);
            tbCurrentRS.Text = sss;
            List<string> pages = new List<string>();

            XmlDocument doc2 = new XmlDocument();
            doc2.Load(fnTemplate);

            XmlNode notEmptyNode = doc2.DocumentElement.SelectSingleNode("settings/notEmpty");
            bool notEmpty = true;
            if (notEmptyNode != null) {
                string s = notEmptyNode.InnerText.Trim();
                // Missing settings keep notEmpty true, but TryParse sets it to false on text it
                // cannot parse: "True" gives true, while "yes" gives false.
                bool.TryParse(s, out notEmpty);

            }

            // Besides the item XML, this call fills pages; the next lines read pages[0] and
            // pages[1], so fewer than two entries throws ArgumentOutOfRangeException.
            string s1 = rsHelper.getXmlItem(sss, docInfo, addAtrib,  pages,notEmpty);
            CustomFormInfo cfi1;
            int countAdded = refHelper.addOrUpdateNodeRosstat(s1, out cfi1);
            cfi1.p1 = pages[0];
            cfi1.p2 = pages[1];
            cfi1.CountAdded = countAdded;
            cfi1.filename = Path.GetFileName(fnTemplate);
            warn = null;
            // A warning is raised when the form's OKUD has an entry in the static warning map,
            // formatted as "okud, message".
            if (ProcInfoRosstat.mapWarn.ContainsKey(rsHelper.okud)) {
                warn = rsHelper.okud + ", "+ ProcInfoRosstat.mapWarn[rsHelper.okud];
            }
            cfi1.ResultInfo = "ok";
            // The last converted form's info is kept on the panel after this call returns.
            this.cfi1 = cfi1;
            return sss;
        }


        void setProgress(int v, int max) {
            pb1.Value = v;
            pb1.Maximum = max;
            // Flushing the dispatcher at Background priority lets the bar repaint while the import
            // keeps running on the UI thread.
            this.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
        }

        void log(string s, bool err = false) {
            if (err) CommonLib.RennefenLogger.error(s);
            else CommonLib.RennefenLogger.info(s);            
        }

        GridSplittered2 getFirstTAbleOnTab(TabItem ti) {
            Panel sp = getStackFromTabItem(ti);
            // Expects the first child of the tab's panel to be a GridWrapper.
            GridWrapper gs = sp.Children[0] as GridWrapper;
            GridSplittered2 gs2 = gs.getTable();
            return gs2;
        }

        private string getOneRef(XmlNode nodeDic) {
            StringBuilder sb = new StringBuilder();
            // Produces a ref element named by the dictionary's id, holding one item per child
            // element.
            sb.AppendFormat("<ref name='{0}' >", nodeDic.Attributes["id"].Value);
            XmlNodeList l = nodeDic.SelectNodes("term");
            foreach (XmlNode n in nodeDic.ChildNodes) {
                if (n.NodeType != XmlNodeType.Element) continue;
                string sOth = getOtherAtribs(n);
                string s1 = n.InnerText;
                s1 = RsHelper.XmlEscape(s1);
                string s1id = n.Attributes["id"].Value;
                // Hyphens inside an id are replaced so the first '-' in the item text always
                // separates id from text: id "1-2" with text "Abc" gives "1#MINUS#2-Abc".
                if (s1id.Contains("-")) s1id = s1id.Replace("-", "#MINUS#");
                sb.AppendFormat("<item {0} >{1}</item>", sOth, s1id + "-" + s1);
            }
            sb.AppendFormat("</ref>");
            return sb.ToString();
        }

        private string getOtherAtribs(XmlNode termNode) {
            List<string> l = new List<string>();
            foreach (XmlAttribute a in termNode.Attributes) {
                if (a.Name == "id") continue;
                else l.Add(" " + a.Name + "='" + a.Value + "' ");
            }
            string res = string.Join(" ", l.ToArray());
            return res;
        }

        

        public RsHelper getFilledRsHelper(XmlDocument doc, string regeon) {
            RsHelper rsv1 = new RsHelper();
            rsv1.region = regeon;
            // Each root attribute falls back to an empty string when it is missing.
            rsv1.okud =    getAtr(doc.DocumentElement, "OKUD", "");
            rsv1.code =    getAtr(doc.DocumentElement, "code", "");
            rsv1.shifr =   getAtr(doc.DocumentElement, "shifr", "");
            rsv1.form =    getAtr(doc.DocumentElement, "idf", "");
            rsv1.idp =     getAtr(doc.DocumentElement, "idp", "");
            rsv1.title =   getAtr(doc.DocumentElement, "name", "");
            rsv1.date =    getAtr(doc.DocumentElement, "version", "");
            rsv1.obj =     getAtr(doc.DocumentElement, "obj", "");

            rsv1.setControlsList(doc.DocumentElement.SelectNodes("controls/control"));
            XmlNodeList lYears = doc.DocumentElement.SelectNodes("dics/dic[@id='s_god']/term");
            // Years come from the s_god dictionary, or from s_year when s_god has no terms;
            // periods follow the same rule with s_mes and s_time.
            if (lYears.Count == 0) lYears = doc.DocumentElement.SelectNodes("dics/dic[@id='s_year']/term");
            rsv1.setYearsList(lYears);
            XmlNodeList lPeriods = doc.DocumentElement.SelectNodes("dics/dic[@id='s_mes']/term");
            if (lPeriods.Count == 0) lPeriods = doc.DocumentElement.SelectNodes("dics/dic[@id='s_time']/term");
            rsv1.setPeriods(lPeriods);
            return rsv1;
        }

        string getSectionShortName(string s) {
            // Names longer than 40 characters are cut to 37 plus "...", so a 50-character name
            // becomes exactly 40 characters.
            string s1 = s.Length <= 40 ? s : s.Substring(0, 37) + "...";
            return s1;
        }
    }
}
