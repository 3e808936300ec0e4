/*
 * Event handlers and helpers for the form editor panel. They edit the selected fake controls (tag
 * name, restriction, full-cell layout, z-index), set table column widths, switch click modes that
 * restyle text blocks, add tabs, build tables from XSLT files and put ready-made controls into
 * grid cells. Most handlers work through the panel's shared selection helpers
 * (processOnlyOneSelectedFake, processSelectedFakes, processSelectedBorders, processCurrTable).
 * They also use state kept elsewhere in the class, such as currGrid, listSelectedFakes, mapAtribs,
 * xsltWay and lastXsltIndex. Cell lookups rely on a fixed nesting: an element sits in a Panel,
 * that Panel is the child of a Border, and that Border's parent is a BorderSplit. Many edits
 * finish with setMody(true), which flags the document as modified.
 */
#pragma warning disable 1591

namespace WpfFormsLib.classes.editor {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using System.Xml;
    using TextBoxFake = WpfFormsEditor.classes.TextBoxFake;
    using TextBlockFake = WpfFormsEditor.classes.TextBlockFake;
    using CommonLib.util;
    using CommonLib.XSD;
    using CommonWpfLib.components;
    using CommonWpfLib.utils;
    using CommonWpfLib.xsl;
    using Microsoft.Win32;
    using WpfFormsEditor.classes;
    using WpfFormsEditor.form;
    using WpfFormsLib.classes.fake;
    using WpfFormsLib.classes.fake.boxes;
    using WpfFormsLib.forms;
    using WpfFormsLib.uc;
    using Microsoft.WindowsAPICodePack.Dialogs;
    using CommonLib;
    using CommonLib.XSD.forms;
    using System.Windows.Controls;
    using CommonWpfLib;


    public partial class EditorPanel2018 : System.Windows.Controls.UserControl, IEditorPanel {

        /// <summary>
        /// Name of the current document file. MenuItem_Click_5 copies this name to the clipboard
        /// without its extension and stops with a message when it is null or whitespace.
        /// </summary>
        public string currFilename { get; set; }

        /// <summary>
        /// Applies the tag name typed in tbAtrTag2 to the single selected attribute element, then
        /// looks that name up in mapAtribs and reports whether it was found.
        /// </summary>
        private void setAtribFastMap(object sender, RoutedEventArgs e) {
            btnSetAtrib_Click(null, null);

            // The text is read once so the lambda and the map lookup below use the same string.
            string s = tbAtrTag2.Text;
            processOnlyOneSelectedFake(fe =>
            {
                // A failure in the cast or in the setters is only shown on screen; the map lookup
                // below still runs.
                try {
                    (fe as IFakeAttrib).TagName = s;
                    setAtribValues(fe as IFakeAttrib);
                } catch (Exception ee) {
                    log2Screen(ee.Message, ErrorLevel.error);
                }
            });
            // mapAtribs can still be null after the reload attempt; in that case only a warning is
            // logged and no found/not-found state is shown.
            reloadMapAtribsIfNeeded();
            if (mapAtribs == null) {
                log2Screen("mapAtribs == null", ErrorLevel.warn);
                return;
            }

            // On a hit, the name is shown in green and an XsdNodeInfo built from the map entry and
            // parser1 is passed to setRestrictsIfNeeded. btnSetAtrib_Click is then called again,
            // after the restrictions are set.
            if (mapAtribs.ContainsKey(s)) {
                tbAtrFounded.Foreground = Brushes.Green;
                tbAtrFounded.Text = s;
                var xsdNiA = new XsdNodeInfo(mapAtribs[s], parser1);
                setRestrictsIfNeeded(xsdNiA);
                btnSetAtrib_Click(null, null);
            } else {
                tbAtrFounded.Text = "не найдено";
                tbAtrFounded.Foreground = Brushes.Red;
            }
        }

        private void pasteQuickAtrib_Click(object sender, RoutedEventArgs e) {
            tbAtrTag2.Text = "";
            string name = Clipboard.GetText();
            tbAtrTag2.Text = name.TrimStart("@".ToCharArray());

            setAtribFastMap(null, null);
        }

        /// <summary>
        /// Wraps the single selected element in a new table, but only when IsInnerText is on.
        /// Otherwise it shows a message and changes nothing.
        /// </summary>
        private void wrapInnerText_Click(object sender, RoutedEventArgs e) {
            processOnlyOneSelectedFake(f =>
            {
                var fa = f as IFakeAttrib;
                if (!fa.IsInnerText) {
                    tell("Чтобы обернуть атрибут, у него должен быть включен IsInnerText");
                    return;
                }
                List<System.Windows.FrameworkElement> syns = new List<System.Windows.FrameworkElement>();
                syns.Add(f);

                // wrap takes a list, so the single element is passed as a one-item list. The
                // returned wrapper's table gets the element's tag name and a 5-unit left margin.
                var resW = wrap(syns);
                GridSplittered2 gs2 = resW.getTable();
                gs2.TagName = fa.TagName;
                gs2.Margin = new Thickness(5, 0, 0, 0);
            });

        }

        /// <summary>
        /// Pressing Enter in the column text box applies the widths, the same as the button.
        /// </summary>
        private void tbColumns_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return) setColumns_Click(null, null);
        }

        /// <summary>
        /// Opens the restriction editor with the current restr value of the selected element.
        /// restr1 stays empty if the lambda is not run. On OK, the result is written into the
        /// "restr" field of the panel and applied through btnSetAtrib_Click.
        /// </summary>
        private void btnCreateRestrict_Click(object sender, RoutedEventArgs e) {
            string restr1 = "";
            processOnlyOneSelectedFake(f =>
            {
                IFakeAttrib fa = f as IFakeAttrib;
                restr1 = fa.restr;
            });
            var xsdFileName = getXsdFullName(true);
            WinCreateRestrict win = new WinCreateRestrict(restr1, xsdFileName);
            // Making the panel's window the owner keeps the modal dialog on top of it.
            win.Owner = getWindowOfThisPanel();
            win.setSecodeMethod(TextBox1.getDecodedFacetsAsString);
            var res = win.ShowDialog();
            if (res == true) {
                var s = win.getRes();
                setTextToPAnelByName("restr", s);
                btnSetAtrib_Click(null, null);
            }
        }

        private void Button_Click_13(object sender, RoutedEventArgs e) {

        }

        private void setZIndex_Click(object sender, RoutedEventArgs e) {
            // A non-numeric value (shown with the red background) changes nothing, as in the key
            // handler.
            Int32 zIndex;
            if (!Int32.TryParse(tbZIndex.Text, out zIndex)) return;
            // Every selected border gets the same parsed z-index.
            processSelectedBorders(b => b.ZIndex = zIndex);
        }

        /// <summary>
        /// Enter applies the z-index only when tbZIndex_TextChanged has not marked the text
        /// invalid. This path also flags the document modified, which setZIndex_Click does not do
        /// itself.
        /// </summary>
        private void tbZIndex_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return) {
                if (tbZIndex.Background == Brushes.Red) return;
                setZIndex_Click(null, null);
                setMody(true);
            }
        }

        /// <summary>
        /// Live validation: a background of white means the text parses as Int32, red means it does
        /// not. For example, "12" turns white, while "1.5" and "3000000000" (out of Int32 range)
        /// turn red.
        /// </summary>
        private void tbZIndex_TextChanged(object sender, TextChangedEventArgs e) {
            Int32 res;
            var suc = Int32.TryParse(tbZIndex.Text, out res);
            if (suc) tbZIndex.Background = Brushes.White;
            else tbZIndex.Background = Brushes.Red;
        }

        /// <summary>
        /// Reading .Value on the nullable result throws InvalidOperationException when TableStyle
        /// cannot produce a width; setColumns_Click catches that exception.
        /// </summary>
        private GridLength getOneColWidth(string s) {
            var res = TableStyle.getOneColWidth(s).Value;
            return res;
        }

        /// <summary>
        /// Parses one column width per line of tbColumns and assigns the widths to currGrid's
        /// columns in order.
        /// </summary>
        private void setColumns_Click(object sender, RoutedEventArgs e) {
            string[] lines = tbColumns.Text.Split("\r".ToCharArray());
            List<GridLength> newList = new List<GridLength>();
            // All lines are parsed before any column changes, so one bad line shows the error and
            // leaves every width as it was.
            try {
                foreach (var line in lines) {
                    GridLength one = getOneColWidth(line);
                    newList.Add(one);
                }
            } catch (Exception ee) {
                engineLib.tell(ee.Message);
                return;
            }
            // Widths are paired with columns by index up to the shorter of the two counts. For
            // example, 3 lines for a 5-column grid set only the first 3 columns, and 7 lines for 5
            // columns ignore the last 2.
            for (int i = 0; i < currGrid.ColumnDefinitions.Count && i < newList.Count; i++) {
                currGrid.ColumnDefinitions[i].Width = newList[i];
            }
            setMody(true);
        }

        /// <summary>
        /// Builds a style whose trigger turns the foreground red while the mouse is over the
        /// element. The click modes use it to highlight text blocks.
        /// </summary>
        private Style getStyleOver() {
            Style st = new Style();
            Trigger trig = new Trigger();
            trig.Property = UIElement.IsMouseOverProperty;
            trig.Value = true;
            Setter setter = new Setter();
            setter.Property = Control.ForegroundProperty;
            setter.Value = Brushes.Red;
            trig.Setters.Add(setter);
            st.Triggers.Add(trig);
            return st;
        }

        /// <summary>
        /// Builds a style that sets the foreground to green unconditionally, with no trigger.
        /// </summary>
        private Style getStyleTest() {
            Style st = new Style();
            Setter setter = new Setter();
            setter.Property = Control.ForegroundProperty;
            setter.Value = Brushes.Green;
            st.Setters.Add(setter);
            return st;
        }

        /// <summary>
        /// Assigns the style to every TextBlockFake that processElements visits. Passing null
        /// removes the local style again.
        /// </summary>
        private void setStyleToTextBlocks(Style st) {
            processElements(u =>
            {
                if (u is TextBlockFake) {
                    (u as TextBlockFake).Style = st;
                }
            });
        }

        /// <summary>
        /// Enters the take-description mode and clears the two other click-mode flags.
        /// click_KodStroky_Click and click_Opisanie_Click set their own flag without clearing the
        /// others.
        /// </summary>
        private void takeOpisanieText_Click(object sender, RoutedEventArgs e) {
            isModeKodClick = false;
            isModeTextClick = false;
            isModeTakeOpisanieText = true;
            btnClickKodStrokyCancel.IsEnabled = true;
            Style st = getStyleOver();
            setStyleToTextBlocks(st);
        }

        private void click_KodStroky_Click(object sender, RoutedEventArgs e) {
            isModeKodClick = true;
            btnClickKodStrokyCancel.IsEnabled = true;
            Style st = getStyleOver();
            setStyleToTextBlocks(st);
        }

        private void click_Opisanie_Click(object sender, RoutedEventArgs e) {
            isModeTextClick = true;
            btnClickKodStrokyCancel.IsEnabled = true;
            setStyleToTextBlocks(getStyleOver());
        }

        /// <summary>
        /// Leaves every click mode: resets all three flags, disables this button, restores the
        /// arrow cursor and removes the hover style from the text blocks.
        /// </summary>
        private void btnClickKodStrokyCancel_Click(object sender, RoutedEventArgs e) {
            isModeTextClick = false;
            isModeKodClick = false;
            isModeTakeOpisanieText = false;
            btnClickKodStrokyCancel.IsEnabled = false;
            this.Cursor = Cursors.Arrow;
            setStyleToTextBlocks(null);
        }

        /// <summary>
        /// Returns the nearest TabControl above currGrid, or null when currGrid has no TabControl
        /// ancestor.
        /// </summary>
        private TabControl getCurrentTab() {
            DependencyObject anc = CommonWpfLib.utils.CommonHelper.getAncestor(typeof(TabControl), currGrid);
            TabControl res = anc as TabControl;
            return res;
        }

        /// <summary>
        /// Clearing currGrid makes tabAdd_Click add the new tab to the top-level tab1.
        /// </summary>
        private void tabAdd_Click1(object sender, RoutedEventArgs e) {
            currGrid = null;
            tabAdd_Click(null, null);
        }

        /// <summary>
        /// With no current grid, the tab goes to tab1. Otherwise it goes to the TabControl that
        /// contains the current grid, which may be a nested one.
        /// </summary>
        private void tabAdd_Click(object sender, RoutedEventArgs e) {
            TabControl tabCtrl;
            if (currGrid == null) tabCtrl = tab1;
            else tabCtrl = getCurrentTab();
            createTab(t =>
            {
                tabCtrl.Items.Add(t);
            });
        }

        /// <summary>
        /// Inserts the new tab into tab1 at the selected tab's position, pushing that tab to the
        /// right. With no tabs it inserts at 0.
        /// </summary>
        private void tabInsert_Click(object sender, RoutedEventArgs e) {
            createTab(t =>
            {
                int idx = 0;
                if (tab1.Items.Count > 0) idx = tab1.SelectedIndex;
                tab1.Items.Insert(idx, t);
            });
        }

        /// <summary>
        /// Appends a new text block holding the clipboard text to each selected border's panel. An
        /// empty or whitespace-only clipboard adds nothing and does not flag a change.
        /// </summary>
        private void addFromBuffer_Click(object sender, RoutedEventArgs e) {
            processSelectedBorders(b =>
            {
                string text = Clipboard.GetText();
                if (string.IsNullOrWhiteSpace(text)) return;
                TextBlockFake tbf = getTextBlockFake();
                tbf.Text = text;
                b.Panel.Children.Add(tbf);
                setMody(true);
            });
        }

        /// <summary>
        /// Turns the margin text red when PropHelper.getThickness cannot parse it and black
        /// otherwise. The margin value is not applied here.
        /// </summary>
        private void tbMargin1_TextChanged(object sender, TextChangedEventArgs e) {
            System.Windows.Controls.TextBox tb = sender as System.Windows.Controls.TextBox;
            tb.Foreground = Brushes.Black;
            try {
                PropHelper.getThickness(tb.Text);
            } catch (Exception) {
                tb.Foreground = Brushes.Red;
            }
        }

        /// <summary>
        /// Walks up from the single selected element to the first BorderSplit in its ancestor
        /// chain. It clears both selections and then hands that border to g2_clickHandler1, as if
        /// the border were clicked. If the chain has no BorderSplit, nothing changes.
        /// </summary>
        private void btnSelectParent_Click(object sender, RoutedEventArgs e) {
            if (listSelectedFakes.Count == 0) return;
            processOnlyOneSelectedFake1(f =>
            {
                List<object> chain = CommonWpfLib.utils.CommonHelper.getParentalsChain(f, false);
                for (int i = 0; i < chain.Count; i++) {
                    if (chain[i] is BorderSplit) {
                        deselectBorders();
                        deselectFakes();
                        BorderSplit bs = chain[i] as BorderSplit;
                        List<object> chainOfBorder = CommonWpfLib.utils.CommonHelper.getParentalsChain(bs, true);
                        g2_clickHandler1(bs, chainOfBorder);
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// Simulates a click on bs and then reduces currGrid's selected borders to bs alone.
        /// </summary>
        private void clickToBorder(BorderSplit bs) {
            List<object> chain = CommonWpfLib.utils.CommonHelper.getParentalsChain(bs, true);
            g2_clickHandler1(bs, chain);
            currGrid.SelectedBorders.Clear();
            currGrid.SelectedBorders.Add(bs);
        }

        /// <summary>
        /// Replaces the column text with the clipboard contents and applies it right away.
        /// </summary>
        private void btnColsPaste_Click(object sender, RoutedEventArgs e) {
            tbColumns.Text = Clipboard.GetText();
            setColumns_Click(null, null);
        }

        private void btnColsCopy_Click(object sender, RoutedEventArgs e) {
            Clipboard.SetText(tbColumns.Text);
        }

        /// <summary>
        /// Replaces the whole document with the tables picked from an XSL file. If loading fails,
        /// the selector window is closed and the error is reported before anything is cleared.
        /// </summary>
        private void openFromXslByName(string xslFileName) {
            WinXsltSelector win = new WinXsltSelector();
            try {
                win.load(xslFileName, 0);
            } catch (Exception ee) {
                win.Close();
                runEx(ee);
                return;
            }
            var res = win.ShowDialog();
            if (res == true) {
                List<GridXsl> grids = win.getAllGrids();
                // The reset happens only after the user confirms, so cancelling keeps the current
                // document.
                newDoc();
                tab1.Items.Clear();
                Parser xsdParser = null;
                // An optional schema sits next to the XSL with ".xsd" appended to the full name,
                // so "form.xsl" looks for "form.xsl.xsd". Without that file, the grids are built
                // with a null parser.
                if (File.Exists(xslFileName + ".xsd")) {
                    xsdParser = new Parser(xslFileName + ".xsd");
                }
                foreach (GridXsl gx in grids) {
                    TabItem ti = getTabPure();
                    Panel panel = getStackFromTabItem(ti);
                    GridSplittered2 gs2 = GridSplittered2.createFromXsltGrid(gx, xsdParser, setDefValuesToNewGrid);
                    GridWrapper gw = getNewGridWrapper(gs2);
                    panel.Children.Add(gw);
                    tab1.Items.Add(ti);
                    // Lets the dispatcher process queued work after each tab, so the UI updates
                    // while many tabs are built.
                    appEvent();
                }
                if (tab1.Items.Count > 0) tab1.SelectedIndex = 0;
                setHandlersToWrappers();
            }
        }

        /// <summary>
        /// Synchronously invokes an empty delegate at Background priority. The call returns only
        /// after the dispatcher has handled the higher-priority work queued before it, such as
        /// layout and rendering.
        /// </summary>
        private void appEvent() {
            this.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
        }

        private void newFromXslt_click(object sender, RoutedEventArgs e) {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "XSLT|*.xsl;*.xslt";
            var res = dlg.ShowDialog();
            if (res == true) {
                openFromXslByName(dlg.FileName);
            }
        }

        /// <summary>
        /// Returns the chosen XSLT path, or null when the dialog is cancelled.
        /// </summary>
        private string getXsltFileName() {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "XSLT|*.xsl;*.xslt";
            var res = dlg.ShowDialog();
            if (res == true) return dlg.FileName;
            return null;
        }

        /// <summary>
        /// Adds one table from the document's XSLT file to the current table. The file is asked for
        /// only the first time; its path is stored in xsltWay, which flags the document modified,
        /// and later calls reuse it without asking.
        /// </summary>
        private void addTableFromXslt_Click(object sender, RoutedEventArgs e) {
            if (currGrid == null) {
                engineLib.tell("Нет выбранной таблицы!");
                return;
            }
            if (xsltWay == null) {
                string fileName = getXsltFileName();
                if (fileName == null) return;
                xsltWay = fileName;
                setMody(true);
            }
            runXslt(xsltWay);
        }

        /// <summary>
        /// Opens the selector on the tab page used last time and remembers the new page for the
        /// next call. It builds the chosen grid without a schema parser and inserts it through
        /// processInsert. The finally block closes the window whether the insert succeeds, is
        /// cancelled or throws.
        /// </summary>
        private void runXslt(string s) {
            WinXsltSelector win = null;
            try {
                win = new WinXsltSelector(s, lastXsltIndex);
                var res = win.ShowDialog();
                if (res == true) {
                    GridXsl gx = win.getGridXsl();
                    lastXsltIndex = win.getLastTabPage();
                    GridSplittered2 gs2 = GridSplittered2.createFromXsltGrid(gx, null, setDefValuesToNewGrid);
                    processInsert(() => gs2);
                }
            } catch (Exception ee) {
                engineLib.runEx(ee);
            } finally {
                if (win != null) win.Close();
            }
        }

        private BorderSplit getBorderSplitFromFake(IFake f) {
            FrameworkElement fel = f as FrameworkElement;
            BorderSplit bor = getParentalBorderOfIFake(fel);
            return bor;
        }

        /// <summary>
        /// Gives the element the full-width style and reapplies its style. It then replaces the
        /// panel of the element's cell with a StackPanel and centres that panel vertically.
        /// </summary>
        private void setWideFullByIFake(IFake f) {
            (f as IFakeAttrib).StyleName = STYLE_WIDE_FULL;
            setStyleToElementByItsStyle(f as System.Windows.FrameworkElement);
            BorderSplit bor = getBorderSplitFromFake(f);
            setExchangeToBorder(bor, new StackPanel());
            bor.Panel.VerticalAlignment = VerticalAlignment.Center;
        }

        private void setWide_Click(object sender, RoutedEventArgs e) {
            processSelectedFakes(f =>
            {
                setWideFullByIFake(f);
            });
            setMody(true);
        }

        /// <summary>
        /// Sets FullCell and reapplies the element's style; the cell's panel is not touched here.
        /// </summary>
        private void setWideFullAndApply(IFake f) {
            (f as IFakeAttrib).FullCell = true;
            setStyleToElementByItsStyle(f as System.Windows.FrameworkElement);
        }

        // заставляет растянуться по ширине элемент на весь комещающийся border
        private void btnWideFull_Click(object sender, RoutedEventArgs e) {
            processSelectedFakes(f =>
            {
                setWideFullAndApply(f);
            });
            substituteMeForHim(new Grid());
            setMody(true);
        }

        private string getAbsoluteCuPath() {
            return absCuPath;
        }


        /// <summary>
        /// The progress bar gets its value and maximum, then the dispatcher is pumped so the bar
        /// repaints even when the caller is a long loop on the UI thread.
        /// </summary>
        private void setProgress(int v, int max) {
            pb1.Value = v;
            pb1.Maximum = max;
            this.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
        }

        private void log(string s, bool err = false) {
            if (err) RennefenLogger.error(s);
            else RennefenLogger.info(s);
        }

        /// <summary>
        /// Expects the first child of the tab's panel to be a GridWrapper and returns the table
        /// inside it.
        /// </summary>
        GridSplittered2 getFirstTAbleOnTab(TabItem ti) {
            Panel panel = getStackFromTabItem(ti);
            GridWrapper gw = panel.Children[0] as GridWrapper;
            GridSplittered2 res = gw.getTable();
            return res;
        }

        /// <summary>
        /// Shortens names longer than 40 characters to their first 37 characters plus "...", so a
        /// 50-character name becomes 40 characters.
        /// </summary>
        private string getSectionShortName(string s) {
            string res = (s.Length <= 40) ? s : s.Substring(0, 37) + "...";
            return res;
        }


        /// <summary>
        /// A null node returns defVal without calling getAtr.
        /// </summary>
        private string getAtrNulled(XmlNode n, string name, string defVal = "") {
            if (n == null) return defVal;
            return generic_rosstat.getAtr(n, name, "");
        }
        private string getAtr(XmlNode n, string name, string defVal = "") {
            return generic_rosstat.getAtr(n, name, "");
        }


        /// <summary>
        /// Returns the first child of the first table on the selected tab, with its panel emptied
        /// so new content can be inserted.
        /// </summary>
        BorderSplit getNewCleanBorder() {
            TabItem ti = tab1.SelectedItem as TabItem;
            GridSplittered2 gs2 = getFirstTAbleOnTab(ti);
            // найдем левый элемент
            BorderSplit bs2 = (gs2.Children[0] as BorderSplit);
            bs2.Panel.Children.Clear();
            return bs2;
        }

        bool isRefExists(string s) {
            return panelRefs1.isRefExist(s);
        }

        /// <summary>
        /// Creates the element first, then gives the cell at (r, c) a fresh panel of panelType,
        /// which drops whatever the cell held. Finally it inserts the element. panelType must be a
        /// Panel with a parameterless constructor, or the cast or Activator call throws.
        /// </summary>
        BorderSplit insertSomethingToGrid(GridSplittered2 gs2, int r, int c, Type panelType, Func<FrameworkElement> getElem) {
            FrameworkElement fref = getElem();

            BorderSplit borderA = gs2.findBorderSplit(r, c);
            (borderA.Child as Border).Child = (Panel)Activator.CreateInstance(panelType);
            borderA.InsertElem(fref);

            return borderA;
        }
        // всталяет вещь в грид ячейки. Если есть атрибут Id, то он записывается в поле Id
        BorderSplit insertRefToGrid(GridSplittered2 gs2, int r, int c, string dicName, string id = null) {
            // This overload fills the whole cell (full is true).
            return insertRefToGrid(gs2, r, c, dicName, true, id);
        }
        /// <summary>
        /// Puts a dictionary combo into the cell. It is bound to dicName, marked required and AC,
        /// and styled with the default combo style.
        /// </summary>
        BorderSplit insertRefToGrid(GridSplittered2 gs2, int r, int c, string dicName, bool full, string id = null) {
            return insertSomethingToGrid(gs2, r, c, typeof(Grid), () =>
            {
                RefBoxFake rb = new RefBoxFake();
                rb.FullCell = full;
                rb.AC = true;
                rb.RefText = dicName;
                rb.Required = true;
                if (id != null) rb.Id = id;
                setStyleToElementAndApply(rb, STYLE_COMBO_DEFAULT);
                return rb;
            });
        }

        BorderSplit insertTextBoxToGrid(GridSplittered2 gs2, int r, int c, string id = null) {
            // This overload fills the whole cell (full is true).
            return insertTextBoxToGrid(gs2, r, c, true, id);
        }
        /// <summary>
        /// Puts a text box into the cell inside a new Grid panel. Its style comes from its own
        /// style settings rather than a named style.
        /// </summary>
        BorderSplit insertTextBoxToGrid(GridSplittered2 gs2, int r, int c, bool full, string id = null) {
            return insertSomethingToGrid(gs2, r, c, typeof(Grid), () =>
            {
                TextBoxFake rb = new TextBoxFake();
                rb.FullCell = full;
                if (id != null) rb.Id = id;
                setStyleToElementByItsStyle(rb);
                return rb;
            });
        }


        /// <summary>
        /// Unlike the other insert helpers, this one keeps the cell's existing panel and its
        /// content and just adds the text block.
        /// </summary>
        BorderSplit insertTextBlockToGrid(GridSplittered2 gs2, string s, int r, int c) {
            TextBlockFake tbNewRow = getTextBlockFake();
            tbNewRow.Text = s;
            BorderSplit bs = gs2.findBorderSplit(r, c);
            bs.InsertElem(tbNewRow);
            return bs;
        }

        /// <summary>
        /// Rebuilds the list from the name attribute of each "ref" child of docRefs' root. A ref
        /// without a name attribute throws.
        /// </summary>
        private void refreshListRefNames() {
            listRefNames.Clear();
            XmlNodeList nl = docRefs.DocumentElement.SelectNodes("ref");
            foreach (XmlNode n in nl) {
                listRefNames.Add(n.Attributes["name"].Value);
            }
        }
        /// <summary>
        /// Runs when the references panel changes: takes its new document, refreshes the names and
        /// flags the document modified.
        /// </summary>
        private void panelRefs1_OnChanging() {
            docRefs = panelRefs1.getDocRefs();
            refreshListRefNames();
            setMody(true);
        }

        /// <summary>
        /// Scans every XML form in the folder and copies a report of control rules to the
        /// clipboard. The report has rules that use SUM, rules with a predicate part whose first
        /// rule-part list does not have two items, and a per-file list of all rules. The message
        /// shows the total number of lines, including the headers and file separators.
        /// </summary>
        private void getAllControls_Click(object sender, RoutedEventArgs e) {
            try {
                string folder = @"d:\svn\TaxServerRegion\Tools\rs\формы новые проверочные";
                if (!Directory.Exists(folder))
                    folder = @"d:\doc\Росстат\формы новые проверочные\";

                string[] files = Directory.GetFiles(folder, "*.xml", SearchOption.TopDirectoryOnly);

                List<string> s = new List<String>();
                List<string> stripple = new List<String>();
                List<string> sums = new List<String>();

                foreach (var file in files) {
                    XmlDocument doc = new XmlDocument();
                    // With a null resolver, loading does not fetch external DTDs or entities.
                    doc.XmlResolver = null;
                    doc.Load(file);
                    RsHelper rsHelper = new RsHelper(doc);
                    rsHelper.setControlsList(doc.DocumentElement.SelectNodes("controls/control"));

                    string fileName = Path.GetFileName(file);
                    s.Add("------- " + fileName);
                    var listOfRules = rsHelper.getListOfControls();
                    foreach (XmlNode n in listOfRules) {
                        string innerId = n.Attributes["id"].Value;
                        string rule = n.Attributes["rule"].Value;
                        if (rule.Contains("SUM")) {
                            sums.Add(rule);
                        }

                        var xrh = new RsControlHelper();
                        string tail;
                        List<string> subParts = xrh.breakByPredicates(rule, out tail);

                        foreach (var subPart in subParts) {
                            List<string> listOkudOnly = xrh.getRulesParts(subPart)[0];
                            if (listOkudOnly.Count != 2) {
                                stripple.Add("cnt: " + listOkudOnly.Count + ",        " + rule + String.Format("  (id:{0}, {1})", innerId, fileName));
                                // continue only skips the rest of this rule's predicate parts. The
                                // rule is still listed below, and a rule with two such parts is
                                // added to stripple twice.
                                continue;
                            }
                        }
                        s.Add("(" + innerId + ") " + rule);
                    }
                }
                // Each block is inserted at index 0, so blocks added later end up earlier. The
                // final order is: SUMS header, sums, triple header, odd-count rules, then the
                // per-file lists.
                s.InsertRange(0, stripple);


                s.Insert(0, "=== triple ==================================================");
                s.InsertRange(0, sums);
                s.Insert(0, "=== SUMS ==================================================");
                string text = string.Join("\r\n", s.ToArray());
                System.Windows.Clipboard.SetText(text);
                engineLib.tell("скопировано рулезов в буфер: " + s.Count);

            } catch (Exception eee) {
                engineLib.runEx(eee);
            }
        }

        /// <summary>
        /// Copies the current file name without folder or extension to the clipboard; for example,
        /// "f1.xml" gives "f1".
        /// </summary>
        private void MenuItem_Click_5(object sender, RoutedEventArgs e) {
            if (string.IsNullOrWhiteSpace(currFilename)) {
                engineLib.tell("не задано имя файла!");
                return;
            } else {
                var name = System.IO.Path.GetFileNameWithoutExtension(currFilename);
                System.Windows.Clipboard.SetText(name);
                engineLib.tell("Скопировано: " + name);
            }


        }

        /// <summary>
        /// Builds lowercased "OKUD|path" keys for each XML file in the folder, with no duplicates.
        /// For example, OKUD "X1" gives "x1|" followed by the lowercased full path. A root without
        /// an OKUD attribute fails at atr.Value.
        /// </summary>
        List<string> getFilesByOkudList(string folder) {
            string[] files = Directory.GetFiles(folder, "*.xml", SearchOption.TopDirectoryOnly);
            List<string> list0 = new List<string>();
            foreach (var file in files) {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(file);
                XmlAttribute atr = doc.DocumentElement.Attributes["OKUD"];
                string key = (atr.Value + "|" + file).ToLower();
                if (!list0.Contains(key))
                    list0.Add(key);
            }
            return list0;
        }



        private void cutFake_Click(object sender, RoutedEventArgs e) {
            copyOrCut(listSelectedFakes, true);
        }

        /// <summary>
        /// Removes every text block in tab1 that has only whitespace text and no inlines, then
        /// reports how many were removed.
        /// </summary>
        private void Button_Click_17(object sender, RoutedEventArgs e) {
            List<TextBlockFake> forkill = new List<TextBlockFake>();
            CommonWpfLib.utils.CommonHelper.processAllChild<TextBlockFake>(tab1, t =>
            {
                if (string.IsNullOrWhiteSpace(t.Text) && t.Inlines.Count == 0) {
                    forkill.Add(t);
                }
            });

            // Removal happens after the walk so the children being traversed are not changed
            // during it.
            foreach (var t in forkill) {
                Panel p = t.Parent as Panel;
                p.Children.Remove(t);
            }
            engineLib.tell("найдено: " + forkill.Count);
        }

        // находит родительский бордер элемента f
        BorderSplit getParentalBorderOfIFake(UIElement f) {
            // The element must sit in a Panel that is the child of a Border. The result is null
            // when that Border's parent is not a BorderSplit.
            FrameworkElement fel = f as FrameworkElement;
            Panel sp = fel.Parent as Panel;

            return getParentalBorderSplitFromPanel(sp);

        }

        public BorderSplit getParentalBorderSplitFromPanel(Panel p) {
            Border b = p.Parent as Border;
            var par = b.Parent;
            return par as BorderSplit;
        }


        /// <summary>
        /// getAllChild collects all descendants of the table (true argument), and only
        /// AttribFakeGeneric elements are passed to the action.
        /// </summary>
        private void processAllAttribsInTable(GridSplittered2 g, Action<AttribFakeGeneric> act) {
            List<UIElement> aaa = CommonWpfLib.utils.CommonHelper.getAllChild(g, true);
            foreach (UIElement u in aaa) {
                if (u is AttribFakeGeneric) {
                    act((AttribFakeGeneric)u);
                }
            }
        }

        /// <summary>
        /// In the current table, every attribute element that is not yet full-cell becomes
        /// full-cell, and the panel of its cell is replaced with a Grid. Elements already full-cell
        /// are left as they are.
        /// </summary>
        private void MenuItem_Click_4(object sender, RoutedEventArgs e) {
            processCurrTable(g =>
            {
                processAllAttribsInTable(g, attr =>
                {
                    if (!attr.FullCell) {
                        setWideFullAndApply(attr);
                        Border b = getParentalBorderOfIFake(attr);
                        setExchangeToBorder(b, new Grid());
                    }
                });
            });
        }
    }
}
#pragma warning restore 1591
