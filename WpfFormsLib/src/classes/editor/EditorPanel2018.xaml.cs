/*
 * Holds part of the form-template editor panel: document-level settings, the conversion menu,
 * startup, and how mouse clicks on the edited form are handled. Document settings travel as one
 * set of fields: the settings dialog fills them, writeVariables and loadVariables carry them as
 * XML attributes, and newVariables resets them. onLoadForm runs once when the form manager is
 * ready. It subscribes handlers, loads settings and references, then opens a file named on the
 * command line, or in dev mode the last recent one. Clicks are routed from Window_MouseDown
 * through g2_clickHandler1, which updates the selection, the hierarchy tree and the attribute or
 * table panels.
 */
using Jint;
using Jint.Runtime.Debugger;
using CommonWpfLib.forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.fake;
using WpfFormsEditor.classes;
using CommonLib.SQL;
using WpfFormsLib.classes.procInfos;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CommonWpfLib;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using WpfFormsLib.classes.editor.win;
using CommonLib.util.recent;
using Jint.Parser;
using Jint.Parser.Ast;
using Jint.Native;
using Jint.Native.String;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// Эта библиотека содержит инструмент Editor формы - редактор шаблонов ЦУ. 
    /// </summary>
    public partial class EditorPanel2018 : UserControl, IEditorPanel
    {


        /// <summary>
        /// Opens the settings dialog as a modal child of wParent. Only an explicit OK (ShowDialog
        /// returning true) copies the edited values back into the document fields and marks the
        /// document modified. Cancel or closing the window leaves every field unchanged.
        /// </summary>
        private void btnDocumentSettings_Click(object sender, RoutedEventArgs e)
        {
            WinSettingsEditor w = new WinSettingsEditor(this);
            w.Owner = wParent;
            w.ShowInTaskbar = false;
            bool? b = w.ShowDialog();
            if (b == true)
            {
                treeWidth = w.TreeWidth;
                nbo = w.Nbo;
                dirNumber = w.DirNumber;
                procview = w.Procview;
                saxonfilename = w.Saxonfilename;
                xmlns = w.xmlns;
                xmlns2 = w.xmlns2;
                encoding = w.Encoding;
                fileMask = w.fileMask;
                fileName = w.fileName;
                prefix = w.prefix;
                pathinn = w.pathinn;
                titleForOnline = w.titleForOnline;
                setMody(true);
            }

        }

        /// <summary>
        /// Writes the document settings as attributes of the element the writer currently has open,
        /// so it must be called right after that element's start tag and before any child content.
        /// The attribute names must stay in step with loadVariables; note that xmlns is stored as
        /// "targetns" and xmlns2 as "targetns2".
        /// </summary>
        private void writeVariables(XmlTextWriter w)
        {
            w.WriteAttributeString("treeWidth", treeWidth);
            // bool.ToString gives "True" or "False", which bool.TryParse in loadVariables reads
            // back.
            w.WriteAttributeString("nbo", nbo.ToString());
            w.WriteAttributeString("dirNumber", dirNumber);
            w.WriteAttributeString("procview", procview);
            w.WriteAttributeString("saxonfilename", saxonfilename);
            w.WriteAttributeString("targetns", xmlns);
            w.WriteAttributeString("targetns2", xmlns2);
            w.WriteAttributeString("encoding", encoding);
            w.WriteAttributeString("fileMask", fileMask);
            w.WriteAttributeString("fileName", fileName);
            w.WriteAttributeString("prefix", prefix);
            w.WriteAttributeString("pathinn", pathinn);
            w.WriteAttributeString("titleForOnline", titleForOnline);
            w.WriteAttributeString("editorVer", editorVer);
        }

        /// <summary>
        /// Reads back what writeVariables stored. Each missing attribute falls back to the empty
        /// string, except editorVer, whose fallback is "1".
        /// </summary>
        private void loadVariables(XmlNode n)
        {
            dirNumber = getAtr(n, "dirNumber", "");
            treeWidth = getAtr(n, "treeWidth", "");
            procview = getAtr(n, "procview", "");
            saxonfilename = getAtr(n, "saxonfilename", "");
            xmlns = getAtr(n, "targetns", "");
            xmlns2 = getAtr(n, "targetns2", "");
            encoding = getAtr(n, "encoding", "");
            fileMask = getAtr(n, "fileMask", "");
            fileName = getAtr(n, "fileName", "");
            prefix = getAtr(n, "prefix", "");
            pathinn = getAtr(n, "pathinn", "");
            titleForOnline = getAtr(n, "titleForOnline", "");
            string snb = getAtr(n, "nbo", "");
            // If the attribute is missing or unparsable, TryParse sets nbo to false.
            bool.TryParse(snb, out nbo);
            // Files saved without editorVer count as version 1. Only the exact value "2" checks
            // cbEditor2; unchecking it is left to newVariables.
            editorVer = getAtr(n, "editorVer", "1");
            if (editorVer == "2") cbEditor2.IsChecked = true;
        }

        /// <summary>
        /// Resets all per-document state for a fresh document. The reference lists, the hints and
        /// extraProc are cleared, and the settings go back to defaults. Unlike loadVariables, most
        /// settings become null here rather than the empty string. dirNumber becomes "0", editorVer
        /// "1", and encoding ENC_WIN1251.
        /// </summary>
        private void newVariables()
        {
            listAngClear();
            listRefNames.Clear();
            listHints.Clear();
            extraProc.resetOnNewDoc();
            dirNumber = "0";
            editorVer = "1";
            cbEditor2.IsChecked = false;
            treeWidth = null;
            nbo = false;
            titleForOnline = null;
            procview = null;
            saxonfilename = null;
            xmlns = null;
            xmlns2 = null;
            encoding = ENC_WIN1251;
            pathinn = null;
            fileMask = null;
            fileName = null;
            prefix = null;
            // Called after the resets so the HTML button colour reflects the cleared state.
            setColorForHtmlButton();
        }

        /// <summary>
        /// Rebuilds the conversion entries of menuRosstat from forms_convert.xml in the application
        /// folder. If that file is absent, the menu is left untouched. Previously generated entries
        /// are removed first, so repeated calls do not duplicate them. One numbered entry is then
        /// added for each item element.
        /// </summary>
        private void reloadRosstatMenu()
        {
            string filename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "forms_convert.xml");
            if (File.Exists(filename))
            {
                List<MenuItem> lmi = new List<MenuItem>();
                // Matching items are collected first and removed in a second loop, because
                // removing from Items while enumerating it would break the enumeration.
                foreach (Control c in menuRosstat.Items)
                {
                    if (!(c is MenuItem)) continue;
                    MenuItem mi = c as MenuItem;
                    if (isMenuRosstated(mi))
                    {
                        lmi.Add(mi);
                    }
                }
                if (lmi.Count > 0)
                {
                    foreach (MenuItem mi in lmi)
                    {
                        int ix = menuRosstat.Items.IndexOf(mi);
                        menuRosstat.Items.Remove(mi);
                    }
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(filename);
                // Only direct item children of the root element become menu entries.
                XmlNodeList lx = doc.DocumentElement.SelectNodes("item");
                int i = 1;
                foreach (XmlNode n in lx)
                {

                    MenuItem mi = new MenuItem();
                    string comm = "";
                    // The optional comment attribute is shown in parentheses after the name.
                    if (n.Attributes["comment"] != null)
                    {
                        comm = " (" + n.Attributes["comment"].Value + ")";
                    }
                    // Entries are numbered from 1 in file order. For example, the third item with
                    // name "A" and comment "b" gets the header "3) A (b)". An item without a name
                    // attribute throws here.
                    mi.Header = string.Format("{0}) {1}{2}", i, n.Attributes["name"].Value, comm);
                    i++;
                    menuRosstat.Items.Add(mi);
                    mi.Click += menuRosstat_Click;
                    int cnt = n.ChildNodes.Count;
                    XmlCDataSection cn = n.FirstChild as XmlCDataSection;
                    // The Tag carries the fixed prefix "RS_ITEM" followed by an item element built
                    // from six attributes. runRsConvertFromMenuItem strips that prefix and passes
                    // the element text on. Missing attributes become empty values.
                    var itm = "RS_ITEM<item okud='" + getAtr(n, "okud", "") + "' form='" + getAtr(n, "idf", "") + "' idp='" + getAtr(n, "idp", "") + "' region='" + getAtr(n, "region", "") + "' date='" + getAtr(n, "date", "") + "' filename='" + getAtr(n, "filename", "") + "' />";
                    mi.Tag = itm;

                }



            }

        }


        /// <summary>
        /// Gives icons to second-level items of menuMain whose Tag is a string starting with "img".
        /// The image is loaded through CommonHelper.getBitmapImage, passing this type. Deeper
        /// submenus are not visited.
        /// </summary>
        private void setIconsToMenu()
        {

            int cnt = menuMain.Items.Count;
            foreach (MenuItem m in menuMain.Items)
            {
                foreach (Control c in m.Items)
                {

                    if (c is MenuItem)
                    {
                        MenuItem mi = c as MenuItem;
                        int icn = 11;
                        if (mi.Tag != null && mi.Tag is string && (mi.Tag as string).StartsWith("img"))
                        {
                            // A failure to load an image is swallowed, so that item simply shows
                            // no icon and the other items are still processed.
                            try
                            {
                                BitmapImage bi = CommonWpfLib.utils.CommonHelper.getBitmapImage(mi.Tag as string, this.GetType());
                                Image i = new Image();
                                i.Source = bi;
                                mi.Icon = i;
                            }
                            catch (Exception)
                            {
                            }

                        }
                    }
                }
            }


        }

        /// <summary>
        /// Runs the conversion for the clicked entry. The produced script is not used here, and any
        /// exception is reported through engineLib.runEx.
        /// </summary>
        private void menuRosstat_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem mi = sender as MenuItem;
                string scr;
                runRsConvertFromMenuItem(mi, out scr);
            }
            catch (Exception ex) { engineLib.runEx(ex); }
        }



        /// <summary>
        /// Expects a Tag built by reloadRosstatMenu. The first "RS_ITEM".Length characters are
        /// dropped without checking them, leaving the item element text for run_thin_rs.
        /// run_thin_rs returns the script through scr.
        /// </summary>
        private void runRsConvertFromMenuItem(MenuItem mi, out string scr)
        {

            string s = mi.Tag as string;
            s = s.Substring("RS_ITEM".Length);
            run_thin_rs(s, out scr);
        }


        /// <summary>
        /// Clears the list and refreshes its count display, so the two stay in step.
        /// </summary>
        private void listAngClear()
        {
            listAng.Clear();
            updateAngularCountInfo();
        }



        /// <summary>
        /// по событию окончания инициализации от менеджера форм.
        /// подвешиваемся на события и готовимся к обработке.
        /// </summary>
        public void onLoadForm(string abs, string infoPath1, bool useSql, Window w)
        {
            // Owner window and paths are stored before the try block, so they are set even if a
            // later step fails.
            string stk = Environment.StackTrace;
            wParent = w;
            absCuPath = abs;
            infoPath = infoPath1;
            try
            {
                log("=== запуск редактора ===", false);
                loadGlobalRefsNames();
                // Counter handlers are attached before the lists are bound, so every later change
                // updates the count text blocks.
                listJava.CollectionChanged += listJava_CollectionChanged;
                listRestricts.CollectionChanged += listRestricts_CollectionChanged;
                listBoxJava.ItemsSource = listJava;
                listBoxRestricts.ItemsSource = listRestricts;
                listBoxCSharpFormulas.ItemsSource = listSharp;
                panelXslt.Visibility = Visibility.Collapsed;
                engineLib.isEditor = true;
                string fn = getAbsoluteCuPath();
                // References are loaded only when a configuration path is available.
                if (!string.IsNullOrWhiteSpace(fn)) engineLib.loadXmlRefs(fn);
                // In a 64-bit process, the native DLL search directory is pointed at the x64
                // subfolder, so native libraries loaded later resolve from there.
                if (Environment.Is64BitProcess) CommonLib.FileUtils.SetDllDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "x64"));

                Dictionary<string, string> dict = ProcInfoRosstat.mapWarn;
                panelClickInfo.Visibility = Visibility.Collapsed;
                tbClickError.Visibility = Visibility.Visible;
                List<string> argsList = new List<string>(Environment.GetCommandLineArgs());
                // Dev mode needs at least one argument after the program path, with one argument
                // exactly equal to "dev" (a case-sensitive match).
                engineLib.IsDevMode = argsList.Count > 1 && argsList.Contains("dev");
                recent.load();
                // Attaches the recent-files list to mnuFile, passing open1, and rebuilds the menu
                // entries.
                recent.setBaseMenu(mnuFile, open1);
                recent.refreshMenu();
                // Relative project path used in dev mode when there is no recent file.
                ndpiProj = @"..\..\..\ValmeVex\bin\Debug\doc\ndfl_6.wpfforms";
                // Errors while loading settings or the database are reported, but startup
                // continues with the remaining steps.
                try
                {
                    settEditPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "edit.xml");
                    loadSettings();
                    string cup = getAbsoluteCuPath();
                    cup = Path.Combine(cup, "settings.xml");
                    // Settings of the current configuration come from settings.xml inside the
                    // configuration folder.
                    engineLib.settHelper = new SettHelper2(cup);
                    //загружаем уже для этой части конфигурации
                    string absCu = getAbsoluteCuPath();

                    string filex = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "uchet.sdf");
                    // With SQL enabled, abonents are loaded into cbAbonents, and the first one is
                    // preselected if any exist.
                    if (useSql)
                    {
                        DinamicSQL sql = engineLib.getSql(absCu);
                        string connStr = sql.getConnStr();
                        engineLib.loadAbonentsToCombo(sql, cbAbonents, false);
                        if (cbAbonents.Items.Count > 0) cbAbonents.SelectedIndex = 0;
                    }
                }
                catch (Exception e)
                {
                    engineLib.runEx(e);
                }
                loadPocessors();
                PropertyInfo pi = typeof(TextBlock).GetProperty("FontSize");
                TextBlock tbx = new TextBlock();
                double fs = 5.0;
                pi.SetValue(tbx, fs, null);
                // Both property panels stay disabled until a click selects something;
                // g2_clickHandler1 enables panelAtrib when an attribute is clicked.
                panelAtrib.IsEnabled = panelNode.IsEnabled = false;
                createPanelsForAttributeProps();
                // Registered with handledEventsToo set to true, so Window_MouseDown also receives
                // mouse-downs that child controls have already marked handled.
                tab1.AddHandler(TextBlock.MouseDownEvent, new MouseButtonEventHandler(Window_MouseDown), true);
                processStackGridProps();
                engineEdit.loadTypes(typeof(IFake));
                createIFakeButtons();
                // The document starts as unmodified before any file is opened.
                setMody(false);
                if (engineLib.IsDevMode)
                {
                    // Dev mode reopens the most recent file, or ndpiProj if there is none. It then
                    // runs the view at start when cbRunAtStart is checked.
                    currFilename = recent.getLastPath;
                    if (currFilename == null) currFilename = ndpiProj;
                    if (File.Exists(currFilename))
                    {
                        open1(currFilename);
                        if (cbRunAtStart.IsChecked == true) runAtStart();
                    }
                }
                else
                {
                    string[] pars = Environment.GetCommandLineArgs();
                    if (pars.Length > 1)
                    {
                        // Outside dev mode, the first argument is opened only if it is an existing
                        // file whose name ends in ".cu", ignoring case.
                        if (File.Exists(pars[1]) && pars[1].ToLower().EndsWith(".cu"))
                        {

                            open1(pars[1]);
                            if (pars.Length > 2)
                            {
                                // An optional second argument names a section. The first tree node
                                // whose tag equals the trimmed value is selected, and the found
                                // flag stops later matches from changing the selection.
                                string razd = pars[2].Trim();
                                bool found = false;
                                processNodes(tree1, (ho, ite) =>
                                {
                                    if (!found && ho.tag == razd)
                                    {
                                        ite.IsSelected = true;
                                        found = true;
                                    }
                                });

                            }
                        }
                    }
                }
                // Settings and the window position are applied after any file is opened.
                applySettings();
                restorePos_Click(null, null);
                log("=== редактор запущен ===", false);

            }
            catch (Exception e)
            {
                // Any failure outside the inner try is shown to the user as full exception text
                // with a "zz " prefix.
                tell("zz " + e.ToString());
            }
        }

        internal void explainTemplate()
        {
            tell("это темплейт");
        }

        /// <summary>
        /// Collects the names of the xml files in the refs subfolder of the configuration, without
        /// extensions and without searching subfolders; for example, refs/a.xml gives "a". If the
        /// folder does not exist, listGlobalRefs keeps its previous value.
        /// </summary>
        private void loadGlobalRefsNames()
        {
            string path0 = getAbsoluteCuPath();
            string path = Path.Combine(path0, "refs");
            if (!Directory.Exists(path)) return;
            var lf = Directory.GetFiles(path, "*.xml", SearchOption.TopDirectoryOnly);
            listGlobalRefs = lf.Select(x => Path.GetFileNameWithoutExtension(x)).ToList();
        }



        private void OnModyPanelRefs(bool obj)
        {
            setMody(obj);
        }



        /// <summary>
        /// A click coming from the form itself rather than from the hierarchy tree, so the tree is
        /// rebuilt.
        /// </summary>
        private void g2_clickHandler1(object origSource, List<object> listParents)
        {
            g2_clickHandler1(origSource, listParents, false);
        }

        /// <summary>
        /// Same flow as Window_MouseDown1, except that it does not show spans and does not look up
        /// a width from the parent chain.
        /// </summary>
        private void Window_MouseDown_orig(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is BorderSplit)
            {
                BorderSplit b = e.OriginalSource as BorderSplit;
                restoreTextBlocksFromTextboxes(b);
                tbZIndex.Text = b.ZIndex.ToString();
                tbRealWidth.Text = b.ActualWidth.ToString();
                tbPanelType.Text = b.Panel.GetType().Name;
                tbGridType.Text = b.GridSplittered2.GetType().Name;

            }

            List<object> lst = CommonWpfLib.utils.CommonHelper.getParentalsChain(e.OriginalSource, true);
            if (!isContainType(lst, typeof(GridWrapper)))
            {
                deselectBorders();
                currGrid = null;
                tbNodeName.Text = "";
            }
            else g2_clickHandler1(e.OriginalSource, lst);

            if (isEmptyCell(e.OriginalSource) && cbRapidText.IsChecked == true)
            {
                TextBlockFake tbf1 = getTextBlockFake();
                processInsert(() => tbf1);
                if (tbf1.Parent == null) return;
                var m = cbRapidEdit.IsChecked;
                cbRapidEdit.IsChecked = true;
                TextBlock_MouseDown_super(tbf1, null);
                cbRapidEdit.IsChecked = m;
            }

        }

        /// <summary>
        /// Hooked in onLoadForm for tab1. Only the original source is passed on, so
        /// Window_MouseDown1 can also be called without event arguments.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Window_MouseDown1(e.OriginalSource);
        }

        private void showSpans(BorderSplit bs)
        {
            // Shows how many grid rows and columns the cell spans.
            tbSpans.Text = $"Спаны: ряд:{Grid.GetRowSpan(bs)} колонк: {Grid.GetColumnSpan(bs)}";
        }

        /// <summary>
        /// Updates the cell info boxes, then routes the click. A click outside any GridWrapper
        /// clears the selection; a click inside one goes to g2_clickHandler1. In rapid-text mode, a
        /// click on an empty cell also creates a text block there.
        /// </summary>
        private void Window_MouseDown1(object orig_src)
        {

            bool foundBorderSplit = false;
            if (orig_src is BorderSplit)
            {
                BorderSplit b = orig_src as BorderSplit;
                restoreTextBlocksFromTextboxes(b);
                tbZIndex.Text = b.ZIndex.ToString();
                tbRealWidth.Text = b.ActualWidth.ToString();
                tbPanelType.Text = b.Panel.GetType().Name;
                tbGridType.Text = b.GridSplittered2.GetType().Name;
                showSpans(b);
                foundBorderSplit = true;

            }

            List<object> lst = CommonWpfLib.utils.CommonHelper.getParentalsChain(orig_src, true);
            // When the source is not a BorderSplit itself, the width comes from the first
            // BorderSplit in the parent chain, for example the cell around a clicked text block.
            if (!foundBorderSplit)
            {
                foreach (object x in lst)
                {
                    if (x is BorderSplit bs)
                    {
                        tbRealWidth.Text = bs.ActualWidth.ToString();
                        break;
                    }
                }
            }
            if (!isContainType(lst, typeof(GridWrapper)))
            {
                deselectBorders();
                currGrid = null;
                tbNodeName.Text = "";
            }
            else g2_clickHandler1(orig_src, lst);

            // The new TextBlockFake is inserted through processInsert. If it ended up with no
            // parent, it was not placed, and nothing more happens.
            if (isEmptyCell(orig_src) && cbRapidText.IsChecked == true)
            {
                TextBlockFake tbf1 = getTextBlockFake();
                processInsert(() => tbf1);
                if (tbf1.Parent == null) return;
                // cbRapidEdit is forced on only for this call, so the new block opens for editing
                // immediately. The user's previous setting is then restored.
                var m = cbRapidEdit.IsChecked;
                cbRapidEdit.IsChecked = true;
                TextBlock_MouseDown_super(tbf1, null);
                cbRapidEdit.IsChecked = m;
            }

        }

        /// <summary>
        /// Clears the cyan highlight, and sets a transparent background, on every highlighted
        /// BorderSplit that processElements visits.
        /// </summary>
        private void lightOffBorders()
        {
            processElements(u =>
            {
                if (u is BorderSplit && (u as BorderSplit).IsHighlightedCyan)
                {
                    BorderSplit bs = u as BorderSplit;
                    bs.IsHighlightedCyan = false;
                    bs.Background = Brushes.Transparent;
                }
            });
        }

        /// <summary>
        /// Returns the clicked BorderSplit itself. For an AttribFakeGeneric or TextBlockFake, it
        /// returns the first BorderSplit in the parent chain. Any other source gives null.
        /// </summary>
        private BorderSplit getBorderSplitFromClickedObject(object obj, List<object> listParents)
        {
            BorderSplit bs = obj as BorderSplit;
            if (bs != null) return bs;

            if (obj is AttribFakeGeneric || obj is TextBlockFake)
            {

                foreach (object o in listParents)
                {
                    BorderSplit bs1 = o as BorderSplit;
                    if (bs1 != null)
                    {
                        return bs1;
                    }
                }
            }
            return null;

        }

        /// <summary>
        /// Central click handler. The checks run in order, and each early return ends the click:
        /// formula window, then label pick modes, then the NameRef pick. After those, the previous
        /// attribute edits are confirmed and the current table is found. Finally the selection and
        /// the panels are updated for either an attribute or a table.
        /// </summary>
        private void g2_clickHandler1(object origSource, List<object> listParents, bool isHierarhyClick)
        {
            try
            {
                // While the formula window is open, only attribute clicks are used, to hand that
                // attribute to the window. Every other click is ignored.
                if (winFormula != null)
                {
                    if (origSource is IFakeAttrib)
                    {
                        lightOffBorders();
                        lightBorder(origSource as UIElement);
                        createTableHierarhy(listParents);
                        winFormula.setFake(origSource as IFakeAttrib);
                    }
                    return;
                }


                // A click on a run of text arrives as an Inline, so it is replaced by its
                // containing TextBlockFake.
                if (origSource is Inline)
                {
                    TextBlockFake tbf = (origSource as Inline).Parent as TextBlockFake;
                    origSource = tbf;
                }

                // The status ellipse turns green and shows the cell's HtmlData when a cell is
                // found, and turns gray otherwise.
                curBorderSplit = getBorderSplitFromClickedObject(origSource, listParents);
                if (curBorderSplit == null)
                {
                    bsEllipse.Fill = Brushes.Gray;
                    bsHtmlData.Text = "";
                }
                else
                {
                    bsEllipse.Fill = Brushes.Green;
                    bsHtmlData.Text = curBorderSplit.HtmlData;
                }
                // In the label pick modes the click only chooses a label for clickLabel and does
                // nothing else.
                if (isModeTextClick || isModeKodClick || isModeTakeOpisanieText)
                {
                    clickLabel(origSource);
                    return;
                }
                if (panelClickInfo.Visibility == Visibility.Visible) clickToGetNameRef(origSource);



                // Unsaved edits of the previously shown attribute are checked first. Cancel aborts
                // this click, Yes saves them, and No discards them.
                if (isAtribsHasChanged())
                {
                    MessageBoxResult mwr = engineLib.askCancel("Сохранить изменения предыдущего атрибута?");
                    if (mwr == MessageBoxResult.Cancel) return;
                    if (mwr == MessageBoxResult.Yes) btnSetAtrib_Click(null, null);
                }
                // Only the left Ctrl key counts here, while either Shift key does.
                bool isCtrl = false; if (Keyboard.IsKeyDown(Key.LeftCtrl)) isCtrl = true;
                bool isShift = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
                int cnt;
                // A plain click or Ctrl+Shift clears the previous selection; Ctrl alone keeps it
                // so items can be added or toggled.
                if (!isCtrl || (isCtrl && isShift))
                {
                    cnt = deselectBorders();
                    deselectFakes();
                }

                currGrid = null;
                object doSrc = origSource;
                // A click from the hierarchy tree keeps the tree as it is. Rebuilding it would
                // replace the item just selected.
                if (!isHierarhyClick) createTableHierarhy(listParents);
                // The first GridWrapper in the parent chain defines the current table. With none
                // found, handling stops here.
                for (int i = 0; i < listParents.Count; i++)
                {
                    if (listParents[i] is GridWrapper)
                    {
                        currGrid = (listParents[i] as GridWrapper).getTable();
                        break;
                    }

                }
                if (currGrid == null) return;
                gridWrapperHandler(currGrid, isCtrl);
                string typeFake = "";
                string formula = "";
                clearIFakeValuesInTextboxes();
                btnSelectKodStroky.IsEnabled = btnSelectOpisanie.IsEnabled = false;
                btnShemaForAtrib.IsEnabled = false;
                // Attribute branch: it enables the attribute panel, fills its values, highlights
                // the formula operands and updates the multi-selection.
                if (origSource is IFakeAttrib)
                {
                    btnShemaForAtrib.IsEnabled = true;
                    IFakeAttrib iAttrib = origSource as IFakeAttrib;
                    tbTagName.Text = iAttrib.TagName;
                    tbTagName.Tag = iAttrib;
                    showAtrTab();
                    btnCopyFakes.IsEnabled = true;
                    btnSelectKodStroky.IsEnabled = btnSelectOpisanie.IsEnabled = true;
                    panelAtrib.IsEnabled = true;
                    panelNode.IsEnabled = false;

                    if (origSource is IFakeAttrib)
                    {
                        setAtribValues(origSource as IFakeAttrib);
                        formula = (origSource as IFakeAttrib).Formula;
                        lightFormulaOperands(formula);
                    }
                    IFake iFake = origSource as IFake;
                    typeFake = string.Format("TagName: {0}, Id:{1}, Req:{2}", iFake.TagName, iFake.Id, iFake.Required ? "R" : "");
                    tbAtrTag2.Text = iFake.TagName;
                    // Without Ctrl, only the clicked fake stays selected. With Ctrl, clicking a
                    // fake that is already selected removes it and unlights it. For example,
                    // Ctrl-clicking A, then B, then A again leaves only B selected.
                    if (!isCtrl)
                    {
                        deselectAllFakesInList();
                    }
                    iFake.light();
                    if (!isCtrl) listSelectedFakes.Clear();
                    if (listSelectedFakes.Contains(iFake))
                    {
                        listSelectedFakes.Remove(iFake);
                        iFake.light(false);
                    }
                    else listSelectedFakes.Add(iFake);
                    // The attribute text box is editable only when exactly one fake is selected.
                    setEnableOfAtrTextBox(listSelectedFakes.Count == 1);
                    // Ctrl+Shift on an attribute also starts picking its description text.
                    if (isCtrl && isShift) takeOpisanieText_Click(null, null);
                    if (iFake is TextBlockFake && (iFake as TextBlockFake).StyleName != null)
                    {
                        string stname = (iFake as TextBlockFake).StyleName;
                        tbStyleSel.Text = stname;
                        tbUpperAtribStyleInformer.Text = stname;
                    }
                    else
                    {
                        tbStyleSel.Text = "";
                        tbUpperAtribStyleInformer.Text = "";
                    }
                }
                else
                {
                    // Any other source inside a table shows the table tab for the current grid.
                    showTableTab();
                    tbTagName.Text = currGrid.TagName;
                    tbTagName.Tag = currGrid;
                }
            }
            catch (Exception e)
            {
                runEx(e);
            }

        }

        /// <summary>
        /// Rebuilds the hierarchy tree from the outermost element inwards, keeping only
        /// GridSplittered2, BorderSplit and IFakeAttrib entries as nested nodes. Each node stores
        /// its element and the part of the chain from that element outward. RemoveRange(0, i)
        /// removes the entries before it, so that element is at index 0.
        /// </summary>
        private void createTableHierarhy1(List<object> listParents)
        {
            treeHierar.Items.Clear();
            ItemsControl parent = treeHierar;
            for (int i = listParents.Count - 1; i >= 0; i--)
            {
                object o = listParents[i];
                if (o is GridSplittered2 || o is BorderSplit || o is IFakeAttrib)
                {
                    TreeViewItem ti = new TreeViewItem();
                    ti.IsExpanded = true;
                    ti.Header = o.GetType().Name;
                    List<object> lopys = new List<object>(listParents);
                    lopys.RemoveRange(0, i);
                    HierarHelper hh = new HierarHelper();
                    hh.element = o;
                    hh.parents = lopys;
                    ti.Tag = hh;
                    parent.Items.Add(ti);
                    parent = ti;

                }
            }

        }

        /// <summary>
        /// Selecting a tree node clears the border selection in every GridSplittered2, reselects
        /// the matching cell, and then replays the click. The fixed chain offsets assume that a
        /// BorderSplit's grid is at parents[1], and that an attribute's cell is at parents[3] with
        /// its grid at parents[4].
        /// </summary>
        private void treeHierar_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue != null)
            {
                HierarHelper hh = (e.NewValue as TreeViewItem).Tag as HierarHelper;
                int cnt = 0;
                processElements(u =>
                {
                    if (u is GridSplittered2) (u as GridSplittered2).clearSelectedBorders();
                });
                if (hh.element is BorderSplit)
                {
                    (hh.parents[1] as GridSplittered2).addSelectedBorder(hh.element as BorderSplit);
                }
                else if (hh.element is IFakeAttrib)
                {
                    (hh.parents[4] as GridSplittered2).addSelectedBorder(hh.parents[3] as BorderSplit);
                }
                // Passes true as isHierarhyClick, so the tree being clicked is not rebuilt.
                g2_clickHandler1(hh.element, hh.parents, true);
                e.Handled = true;
            }
        }



        /// <summary>
        /// Used while panelClickInfo is visible: its Tag holds the table that should receive a Ref.
        /// The user must click a cell of another table. That table's NameRef is copied after
        /// confirmation, and the panel closes whether or not the user confirms. Wrong clicks only
        /// show an error and keep the pick mode active.
        /// </summary>
        private void clickToGetNameRef(object origSource)
        {
            if (!(origSource is BorderSplit))
                showClickError("Надо кликнуть в таблицу а не в " + origSource.GetType().Name);
            else
            {
                BorderSplit bs = origSource as BorderSplit;
                GridSplittered2 g2 = bs.Parent as GridSplittered2;
                if (g2 == null)
                    showClickError("странно: родитель BorderSplit оказался " + bs.Parent.GetType().Name);
                else if (string.IsNullOrWhiteSpace(g2.NameRef))
                {
                    showClickError("У этой таблицы не задан NameRef");
                }
                else
                {
                    bool isDone = engineLib.ask("Использовать NameRef " + g2.NameRef + "?");
                    if (isDone)
                    {
                        GridSplittered2 g21 = panelClickInfo.Tag as GridSplittered2;
                        g21.Ref = g2.NameRef;
                        setMody(true);
                    }
                    panelClickInfo.Visibility = Visibility.Collapsed;
                    showClickError("");
                }
            }
        }

        /// <summary>
        /// Fades the text colour to black over five seconds and keeps it black. Since the animation
        /// has no From value, it starts from the current colour. The property path requires
        /// Foreground to be a SolidColorBrush.
        /// </summary>
        private void runColorAnimFade(TextBlock orig)
        {
            Storyboard story = new Storyboard();

            ColorAnimation da = new ColorAnimation();

            Storyboard.SetTargetProperty(da, new PropertyPath("(TextBlock.Foreground).(SolidColorBrush.Color)"));

            da.FillBehavior = FillBehavior.HoldEnd;
            da.Duration = TimeSpan.FromSeconds(5);
            da.To = Colors.Black;
            story.Children.Add(da);

            orig.BeginStoryboard(story);
        }

        /// <summary>
        /// Completes a pick mode for the first selected fake. In description mode, the user edits
        /// the label's text and the result becomes RefErrDescr; cancelling the dialog keeps the
        /// mode active. The other modes give the label an id if it needs one, then store that id as
        /// RefErrKod or RefErrTxt. Each completed pick ends its mode, refreshes the attribute panel
        /// and marks the document modified.
        /// </summary>
        private void clickLabel(object origSource)
        {
            if (origSource is TextBlockFake)
            {
                TextBlockFake tb = origSource as TextBlockFake;
                if (isModeTakeOpisanieText)
                {
                    string s0 = getTextFromTextBlock(tb);
                    string s = FormAskString.askString("1", wParent, null, s0);
                    if (s != null)
                    {
                        setStyleToTextBlocks(null);
                        runColorAnimFade(tb);
                        (listSelectedFakes[0] as ICheckAttrib).RefErrDescr = s;
                        isModeTakeOpisanieText = false;
                        setAtribValues(listSelectedFakes[0] as IFakeAttrib);
                        setMody(true);
                    }
                }
                else
                {
                    tb.Id = createFreeIdForLabelIfNeeded(tb);
                    setStyleToTextBlocks(null);
                    if (isModeKodClick)
                    {
                        (listSelectedFakes[0] as ICheckAttrib).RefErrKod = tb.Id;
                        isModeKodClick = false;
                        setAtribValues(listSelectedFakes[0] as IFakeAttrib);
                        setMody(true);
                    }
                    else if (isModeTextClick)
                    {
                        (listSelectedFakes[0] as ICheckAttrib).RefErrTxt = tb.Id;
                        isModeTextClick = false;
                        setAtribValues(listSelectedFakes[0] as IFakeAttrib);
                        setMody(true);
                    }
                }
            }
        }

        private string getTextFromTextBlock(TextBlock orig)
        {
            // The label's inline texts are joined into one string with single spaces.
            return CommonWpfLib.utils.CommonHelper.getInlinesTextsOneString(orig, " ");
        }

        private void runAtStart()
        {
            view_Click(null, null);
        }

        private void listJava_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Keeps the Java counter in step with listJava, as subscribed in onLoadForm.
            tbJavaCount.Text = listJava.Count.ToString();
        }

        private void listRestricts_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Keeps the restrictions counter in step with listRestricts.
            tbRestrictsCount.Text = listRestricts.Count.ToString();
        }

        private void addCommands()
        {
            CommandBinding cibind = new CommandBinding(ApplicationCommands.Save);
            cibind.Executed += combin_Executed;
        }
    }
}
