/*
 * Hosts a form processor (FormProcGeneric) inside a WPF user control. The processor's element is
 * placed into gridMain and its tab selection is wired up. Toolbar buttons (add, copy and delete
 * block; add, copy and delete page; the exclude checkboxes) are enabled to match the selected
 * PanelMul and page. Processors implementing IProc2018 take their own path for start-up, page
 * cloning, calculation and excluded-page loading; others start from the TabControl Loaded handler
 * and clone pages through clonePagePure. State shared across handlers is the processor in pr (read
 * through proc), the selection in currPanList, isStarting and the modified flag set by setMody, so
 * setProc must run before run.
 */
namespace WpfFormsLib.forms
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Xml;
    using CommonLib;
    using CommonLib.SQL;
    using CommonWpfLib;
    using CommonWpfLib.components.highlight;
    using CommonWpfLib.utils;
    using CommonWpfLib.utils.serial;
    using Microsoft.WindowsAPICodePack.Dialogs;
    using Newtonsoft.Json;
    using WpfFormsLib;
    using WpfFormsLib.classes;
    using WpfFormsLib.classes.fake;
    using WpfFormsLib.classes.nabivalka;

    public partial class PanelNabivalka : UserControl,IPanelNabivalka
    {
        /// <summary>
        /// Replaces the button's text content with a vertical stack, at most 80 wide: a 32 by 32
        /// image from getImage2, with the former text centred and wrapped beneath it; the button
        /// then stretches horizontally.
        /// </summary>
        public static void setPic1_old(ButtonBase butt1, string s, Type t)
        {
            // The as-cast gives null when Content is not a string, in which case the TextBlock
            // shows no text.
            var ss = butt1.Content as string;
            var www = new StackPanel();
            www.MaxWidth = 80;

            var img2= getImage2(s, t);
            var wd = 32d;
            
            img2.Width = wd;
            img2.Height = wd;

            www.Children.Add(img2);
            var tb1 = new TextBlock
            {
                TextAlignment = TextAlignment.Center,
                TextWrapping = TextWrapping.Wrap,
                Text = ss,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center
            };
            www.Children.Add(tb1);
            butt1.Content = www;
            butt1.HorizontalAlignment = HorizontalAlignment.Stretch;


        }

        /// <summary>
        /// картинка+текст просто
        /// </summary>
        public static void setPic(Button b, string s, Type t)
        {
            // Same idea as setPic1_old, but a WrapPanel puts the image (at its own size) and the
            // text side by side, and the button is left-aligned instead of stretched.
            var ss = b.Content as string;
            var pp = new WrapPanel();

            var img2 = getImage2(s, t);
            pp.Children.Add(img2);

            pp.Children.Add(new TextBlock
            {
                Text = ss,
                VerticalAlignment = System.Windows.VerticalAlignment.Center
            }
                );
            b.Content = pp;
            b.HorizontalAlignment = HorizontalAlignment.Left;

        }

        public FormProcGeneric getProc()
        {
            return pr;
        }

        /// <summary>
        /// Stores the processor and subscribes so that every text change inside the form marks this
        /// panel modified; calling it again adds another handler to whatever processor is passed.
        /// </summary>
        public void setProc(FormProcGeneric pr1)
        {
            this.pr = pr1;
            pr.OnTextChanging += () => {
                setMody(true);
            };
        }

   

        /// <summary>
        /// A non-null s replaces auto; if auto is still null afterwards nothing is started.
        /// Start-up always asks runProc to load initial data, and failures go to runEx instead of
        /// propagating.
        /// </summary>
        public void run(bool pass_corr,string s=null)
        {

            try
            {
                if (s != null)
                    auto = s;
                if (auto != null)
                {
                    runProc(true, pass_corr);
                }
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }

        // произвольное число кнопок
        public static void setEnableToButtons(bool enab, params ButtonBase[] butts)
        {
            for (int i = 0; i < butts.Length; i++)
            {
                setButtEnab(butts[i], enab);
            }

        }

        // выделить панельку тестового блока
        public void selectOnePanel(PanelMul currPan2)
        {
            selectOnePanel(currPan2, tab1);
        }

        /// <summary>
        /// Removes the highlight from every panel under uBase, then makes currPan2 the only
        /// selected panel and sets the block buttons and exclude checkbox from its properties.
        /// </summary>
        public void selectOnePanel(PanelMul currPan2, UIElement uBase)
        {
            proc.processPanels(uBase, (p) =>
            {
                p.highlight(false);
            });
            currPanList.Clear();
            currPanList.Add(currPan2);
            currPan2.highlight(true);
            // Add and copy are allowed only for a clonable panel that is not page-level (its
            // parent is not the ScrollViewer) and is not excluded or grayed.
            bool b1 = currPan2.IsClonable && !isUpperLevelPanel(currPan2) && !currPan2.IsExcludedOrGray;
            setEnableToButtons(b1, btnAddBlock, btnCopyBlock);
            setEnableDeleteButt(currPan2);
            bool b2 = currPan2.isHasExcludedParent();
            // An excluded ancestor locks the exclude checkbox off; otherwise it is enabled exactly
            // when the panel is excludable.
            if (b2)
                setButtEnab(cbPass, false);
            else setButtEnab(cbPass, currPan2.IsExcludable);
            cbPass.IsChecked = currPan2.Excluded;
            // Recomputes btnCopyBlock from proc.isPanelCanBeClone, overriding the value just set
            // for it above.
            setCloneButtEnability(currPan2);
        }

        #region калькуляция и прочее

        /// <summary>
        /// Reads currPanList[0], so the selection must not be empty. A nested panel always
        /// qualifies; a page-level one qualifies only while btnClonePage is enabled.
        /// </summary>
        private bool IsGoodPAgeToClone()
        {
            if (!isUpperLevelPanel(currPanList[0]))
                return true;
            return btnClonePage.IsEnabled;
        }

        private void createRes(Stream targetStream, bool isWriteToDatabase, bool isPreview)
        {
            // The database flag must be set before createRes1 runs, since it is stored on the
            // processor rather than passed to it.
            proc.IsDatabaseSaveLoad = isWriteToDatabase;
            proc.createRes1(targetStream, isPreview);

        }

        private void btnViewAndDigits_click(object sender, RoutedEventArgs e)
        {
            // Digits are set first, then the XML is built from the result; both handlers are
            // called directly with null arguments.
            try
            {
                setDigits_Click(null, null);
                btnCreateXML_Click(null, null);
            }
            catch (Exception ex)
            {
                engineLib.runEx(ex);
            }
        }

        /// <summary>
        /// Builds the form's XML as a preview, shows it in tb1 and writes it to the test_xml file.
        /// Returns null when the processor produced no bytes.
        /// </summary>
        private XmlDocument createTestXml()
        {
            // Forces the helper checkbox on and runs its click handler, as if the user had ticked
            // it.
            if (cbHelper.IsChecked != true)
            {
                cbHelper.IsChecked = true;
                cbHelper_Click_1(null, null);
            }
            proc.IsPrint = cbAsPrint.IsChecked == true;
            // Panels are walked and calculated before beforeAllInNabivalka and rendering, so the
            // output reflects current values.
            proc.runThruPanels();
            if (proc is IProc2018)
                (proc as IProc2018).calc();
            else proc.calc(false);
            proc.beforeAllInNabivalka();

            var ms = new MemoryStream();
            bool toBase = cbAsToBase.IsChecked == true;
            // isEncodingForXsd is true only while rendering and while reading the encoding, and is
            // reset straight after.
            proc.isEncodingForXsd = true;
            createRes(ms, toBase, true);
            var enc = proc.getEncoding();
            proc.isEncodingForXsd = false;
            var bytes = ms.ToArray();
            // With empty output the user sees a no-data message, nothing is written to the file
            // and null is returned.
            if (bytes.Length == 0)
            {
                tb1.Text = "нет данных";
                return null;
            }

            var text = enc.GetString(bytes);
            // For UTF-8 any characters before the first '<' are cut off, because LoadXml rejects
            // content before the root markup.
            if (enc == Encoding.UTF8)
            {
                int start = text.IndexOf("<");
                if (start > 0)
                    text = text.Substring(start);
            }
            var doc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            doc.XmlResolver = null;
            doc.LoadXml(text);
            // Loading and saving through XmlDocument reformats the text; it is decoded again with
            // the same encoding for display and for the file.
            ms = new MemoryStream();
            doc.Save(ms);
            bytes = ms.ToArray();
            text = enc.GetString(bytes);
            tb1.Text = text;
            File.WriteAllText(test_xml, text, enc);
            return doc;
        }

        private void btnCreateXML_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                createTestXml();
            }
            catch (Exception ex)
            {
                // On failure tb1 shows the processor's log instead of the XML, then the exception
                // is reported.
                tb1.Text = proc.getLogRes();
                engineLib.runEx(ex);
            }
        }

        /// <summary>
        /// Shows the message to the user and also writes it to the log.
        /// </summary>
        private void dia(string s)
        {
            engineLib.tell(s);
            engineLib.log(s, false);
        }

        private PanelMul getOneFirstPanel()
        {
            // Any count other than exactly one throws, zero included.
            if (currPanList.Count != 1)
                throw new Exception("Выбрано больше одного блока!");
            return currPanList[0];
        }

        /// <summary>
        /// A panel counts as page-level when it sits directly inside a ScrollViewer.
        /// </summary>
        private bool isUpperLevelPanel(PanelMul pmul)
        {
            var par = pmul.Parent;
            return par is ScrollViewer;
        }

        private void clonePanel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PanelMul pmul = getOneFirstPanel();
                // Clones from the panel's initial XAML, while btnCloneFull_Click passes true and
                // the panel's full current XAML. Hierarchical processors then renumber tab
                // indices.
                proc.clonePanel(pmul, false, true, () => pmul.getXamlInitial(proc));
                setEnableDeleteButt(pmul);
                if (proc is proc2018_hierar)
                    (proc as proc2018_hierar).setTabIndicesHierar();
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }

        private void setEnableDeleteButt(PanelMul pmul)
        {
            // Deleting is allowed only for a deletable panel that is not excluded or grayed.
            setButtEnab(btnDeleteBlock, pmul.IsDeletable && !pmul.IsExcludedOrGray);
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("ну привет");
        }

        private void btnShowXAML_Click(object sender, RoutedEventArgs e)
        {
            CommonHelper.showXaml(gridMain);
        }

        public void setClickHandler(PanelMul p)
        {
            // Every PanelMul handed here routes its clicks to p_OnPanelClick.
            p.OnPanelClick += p_OnPanelClick;
        }

        private void btnCloneFull_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PanelMul pp = getOneFirstPanel();
                proc.clonePanel(pp, true, true, () => pp.getXamlFull());
                setEnableDeleteButt(pp);
                if (proc is proc2018_hierar)
                    (proc as proc2018_hierar).setTabIndicesHierar();
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }

        private void ClonePage_Click(object sender, RoutedEventArgs e)
        {
            // IProc2018 processors add the section themselves; others go through clonePagePure
            // without copying content.
            if (proc is IProc2018)
                (proc as IProc2018).razdelAdd();
            else clonePagePure(false);
        }

        /// <summary>
        /// Before adding or copying a page, enforces the main panel's MaxCount. For example, with
        /// MaxCount 3 and three pages already carrying that tag name, the user is told the limit
        /// and nothing is cloned. MaxCount 0 or less means no limit.
        /// </summary>
        private void clonePagePure(bool full)
        {
            var sv = tab1.SelectedContent as ScrollViewer;
            if (sv != null)
            {
                var ti = sv.Parent as TabItem;
                var pMain = proc.getMainElementOfTabItem(ti) as PanelMul;
                // Marks the page's main panel as a section even when the clone is later refused or
                // cancelled.
                if (pMain != null)
                    pMain.IsRazdel = true;
                if (pMain != null && pMain.MaxCount > 0)
                {
                    var razdels = proc.getRazdelsByTagName(tab1, pMain.TagName);
                    if (razdels.Length == pMain.MaxCount)
                    {
                        engineLib.tell("Максимальное количество этих разделов не может быть больше " + pMain.MaxCount.ToString());
                        return;
                    }
                }
            }
            // The confirmation wording depends on whether content is copied or an empty page is
            // added; declining stops here.
            string act = full ? "Копировать" : "Добавить";
            if (!engineLib.ask(act + " раздел?"))
                return;
            try
            {
                proc.clonePage(tab1, full);
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }

        private void ClonePageFull_Click(object sender, RoutedEventArgs e)
        {
            // Full-copy counterpart of ClonePage_Click: IProc2018 copies the section itself,
            // others call clonePagePure(true).
            if (proc is IProc2018)
                (proc as IProc2018).razdelCopy();
            else clonePagePure(true);
        }

        private void btnLoadPages_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnSavePages_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click_5(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click_6(object sender, RoutedEventArgs e)
        {
            engineLib.log("начали старым способом", false);
            // Times proc.saveData and shows the file name, its size and the elapsed time.
            var sw = new Stopwatch();
            sw.Start();
            string fileName = proc.saveData();
            sw.Stop();
            engineLib.log("кончили старым способом", false);
            dia(string.Format("{0}\r\n{1}\r\n{2}", fileName, FileUtils.verboseFileSize(fileName), sw.Elapsed));
        }

        private void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            proc.restoreData();
        }

        private FormProcGeneric proc
        {
            get { return pr; }
        }

        private void loadMenu()
        {
        }

        private FormProcGeneric fly(string sss)
        {
            string prefix = "forms_lib_test.";
            var asm = Assembly.LoadFile("c:\\Users\\user1\\Documents\\Visual Studio 2013\\Projects\\WPF\\forms_compiler\\forms_lib_test\\bin\\Debug\\forms_lib_test.dll");
            var type = asm.GetType(prefix + sss);
            return (FormProcGeneric)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Clears gridMain and puts the processor's element there. IProc2018 processors start
        /// immediately while isStarting is set; for others start-up waits for the TabControl's
        /// Loaded event, which can fire more than once, so isStarting guards it.
        /// </summary>
        private void runProc(bool loadInit, bool pass_corr)
        {
            try
            {
                engineLib.log("==== запускаем " + proc.GetType().Name + " ====", false);
                gridMain.Children.Clear();
                var elem = proc.getElementToPutInNabivalka();
                if (proc is IProc2018)
                {
                    if (isStarting)
                        starting2018(loadInit, pass_corr);
                }
                else
                {
                    (elem as TabControl).Loaded += (s, e1) =>
                    {
                        if (isStarting)
                        {
                            runLoaded(loadInit, true, pass_corr);
                            // In dev mode, opens page pageToShow if that many pages exist, and
                            // inside it the inner page pageToShowInner unless that is -1;
                            // otherwise the first page.
                            if (engineLib.IsDevMode && tab1.Items.Count > pageToShow)
                            {
                                tab1.SelectedIndex = pageToShow;
                                var inner = proc.getMainElementOfTabItem(tab1.SelectedItem as TabItem);
                                if (inner is TabControl1 && pageToShowInner != -1)
                                    (inner as TabControl1).SelectedIndex = pageToShowInner;
                            }
                            else
                            {
                                tab1.SelectedIndex = 0;
                            }
                            // The modified flag captured after runLoaded is restored after the
                            // start page is activated, so selecting it doesn't change that flag.
                            bool wasMody = IsMody;
                            if (tab1.SelectedItem != null)
                                runSelectedTabItem(tab1.SelectedItem as TabItem);
                            isStarting = false;
                            setMody(wasMody);
                        }
                    };
                }
                // Any TabControl element, from either path, gets the page-change handler.
                if (elem is TabControl)
                    (elem as TabControl).SelectionChanged += tabMain_SelectionChanged;
                gridMain.Children.Add(elem);
                // The processor is linked back to this control only after its element is in the
                // grid.
                proc.setNabivalka(this);
            }
            catch (Exception ex)
            {
                engineLib.runEx(ex);
            }
        }

        /// <summary>
        /// Start-up for IProc2018 processors: loads, clears isStarting, then re-applies the
        /// modified flag captured after loading.
        /// </summary>
        private void starting2018(bool loadInit, bool pass_corr)
        {
            runLoaded(loadInit, true, pass_corr);
            bool wasMody = IsMody;
            isStarting = false;
            setMody(wasMody);
        }

        /// <summary>
        /// Shows a progress window while the XML loads and closes it in finally even if loading
        /// throws. Excluded-page info is applied afterwards, and the bottom table opens only when
        /// the error list is non-empty.
        /// </summary>
        private void loadAndShowErrors(XmlDocument doc1)
        {
            WinProgress win = null;
            try
            {
                win = new WinProgress("Идет загрузка данных");
                win.Show();
                proc.xmlLoadFromDoc1(doc1);
            }
            finally
            {
                if (win != null)
                {
                    win.Close();
                    win = null;
                }
            }
            if (proc is IProc2018)
            {
                (proc as IProc2018).loadExcludedPagesInfo2018(doc1);
            }
            else
            {
                proc.loadExcludedPagesInfo(doc1);
                proc.setExcludingOfInnerTabs();
            }
            List<ErrorItem> errors = proc.xmlGetErrorsList();
            if (errors != null && errors.Count > 0)
                showErrorsInBottomTable(errors, "Ошибки загрузки из XML", "Ошибок нет");
        }

        private void proc_MakeTabChanging(object o)
        {
            // Processor-requested page changes reuse the normal selection handler with no event
            // arguments.
            tabMain_SelectionChanged(o, null);
        }

        private void tabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The block exclude checkbox is disabled on every page switch until a panel is
            // selected.
            setButtEnab(cbPass, false);
            if (tab1.SelectedItem == null)
                return;
            runSelectedTabItem(tab1.SelectedItem as TabItem);
        }

        /// <summary>
        /// For a page whose main element is a TabControl1: adding follows IsClonable, and deleting
        /// requires a clonable page with more than one tab item of the same kind. Two such items
        /// enable delete, one does not; full copy is always off.
        /// </summary>
        private void runSelectedTabControl1(TabControl1 t, TabItem ti)
        {
            setButtEnab(btnClonePage, t.IsClonable);
            var same = proc.getSameTabItems(ti);
            setButtEnab(btnDeleteTab, t.IsClonable && same.Count > 1);
            setButtEnab(btnClonePageFull, false);
            cbPassPage.Visibility = t.IsExcludable ? Visibility.Visible : Visibility.Collapsed;
            cbPassPage.IsChecked = t.Excluded;
            setButtEnab(cbPassPage, t.IsExcludable);
            t.setTabHeadersStates();
        }

        public void turnOffRazdelButts()
        {
            setEnableToButtons(false, btnAddBlock, btnCopyBlock, btnDeleteBlock, cbPass);
        }

        /// <summary>
        /// For an ordinary page, re-applies exclusion to every PanelMul under it that is excludable
        /// or already excluded. It then turns all page and block buttons off and re-enables them
        /// from the main panel's properties, shows the helper and tries to auto-select the main
        /// block.
        /// </summary>
        private void runSelectedTabItem(TabItem ti)
        {
            var elem = proc.getMainElementOfTabItem(ti);
            if (elem == null)
                return;
            if (elem is TabControl1)
            {
                runSelectedTabControl1(elem as TabControl1, ti);
            }
            else
            {
                var list1 = new List<PanelMul>();
                CommonHelper.processAllChild(elem, (u) =>
                {
                    var pm = u as PanelMul;
                    if (pm != null && (pm.IsExcludable || pm.Excluded))
                    {
                        pm.setExclude();
                        list1.Add(pm);
                    }
                }, true);
                var pMain = elem as PanelMul;
                cbPassPage.IsChecked = false;
                // Everything starts disabled and the page checkbox hidden, so a page without a
                // PanelMul main element leaves them that way.
                setEnableToButtons(false, btnClonePage, btnClonePageFull, btnAddBlock, btnCopyBlock, btnDeleteBlock, btnDeleteTab, cbPassPage);
                cbPassPage.Visibility = Visibility.Collapsed;
                if (pMain != null)
                {
                    setEnabToButtonsByPageProps(pMain);
                    if (pMain.IsExcludable)
                    {
                        cbPassPage.Visibility = Visibility.Visible;
                        cbPassPage.IsChecked = pMain.Excluded;
                    }
                    showOneHelper(tab1.SelectedIndex, ti);
                    selectMainMul(pMain);
                }
            }
        }

        /// <summary>
        /// Expects the first child of the tab's main grid to be a Border and always empties it.
        /// Help text and a show-tips checkbox are put back only when help exists and tips are on;
        /// tips count as off when settHelper is null.
        /// </summary>
        private void showOneHelper(int indSel, TabItem ti)
        {
            var grid = proc.getMainGridOfTab(ti);
            var border = grid.Children[0] as Border;
            border.Child = null;
            object help = proc.getHelpForTab(indSel, ti);
            bool isShow = false;
            if (engineLib.settHelper != null)
                isShow = engineLib.settHelper.IsShowTips;
            if (help != null & isShow)
            {
                var th = new Thickness(3);
                var tbHelp = new TextBlock();
                tbHelp.Text = help.ToString();
                tbHelp.FontSize = 14;
                tbHelp.FontWeight = FontWeights.Bold;
                tbHelp.Foreground = Brushes.Maroon;
                tbHelp.TextWrapping = TextWrapping.Wrap;
                tbHelp.Margin = th;
                var sp = new StackPanel();
                sp.Children.Add(tbHelp);
                var cb = new CheckBox();
                cb.Margin = th;
                cb.Content = "Показывать подсказки";
                cb.IsChecked = true;
                // The user can only untick it; the setting is saved and every tab's helper is
                // redrawn by turnHelpers, which leaves the borders empty while tips are off.
                cb.Click += (s, e1) =>
                {
                    engineLib.settHelper.IsShowTips = cb.IsChecked == true;
                    border.Child = null;
                    turnHelpers();
                };
                sp.Children.Add(cb);
                border.Child = sp;
            }
        }

        public void turnHelpers()
        {
            for (int i = 0; i < tab1.Items.Count; i++)
            {
                var ti = tab1.Items[i] as TabItem;
                showOneHelper(i, ti);
            }
        }

        /// <summary>
        /// An excluded page yields null. Otherwise all selectable child panels lose their
        /// highlight; exactly one is clicked and returned. With zero or two or more, for example
        /// two selectable blocks, nothing is selected and null is returned.
        /// </summary>
        private PanelMul selectMainPanel(PanelMul pMainOnPage)
        {
            if (pMainOnPage.Excluded)
                return null;
            var children = pMainOnPage.getChildPanels();
            var selectable = children.Where(a => a.IsSelectable).ToList();
            selectable.ForEach(pp => pp.highlight(false));
            if (selectable.Count == 1)
            {
                selectable[0].ClickMe();
                return selectable[0];
            }
            return null;
        }

        public void selectMainMul(PanelMul pMul)
        {
            var pMain = selectMainPanel(pMul);
            if (pMain != null)
            {
                log("главная панель страницы выделена");
                setEnableDeleteButt(pMain);
                // btnDeletePanels_Click resets this flag before deleting, so it shows whether an
                // automatic reselection happened during deletePanels.
                isWasAutoSelect = true;
            }
            else
            {
                log("не найдено главной панели в этом разделе");
            }
        }

        private void setCloneButtEnability(PanelMul p)
        {
            // Copy needs the processor's approval and a panel that is not excluded or grayed.
            bool b = proc.isPanelCanBeClone(p) && !p.IsExcludedOrGray;
            setButtEnab(btnCopyBlock, b);
        }

        public void setEnabToButtonsByPageProps(PanelMul pMul)
        {
            // All page and block buttons go off first; then clone page, full copy and delete page
            // are enabled from the panel's flags, and none of them is enabled for an excluded
            // page.
            setEnableToButtons(false, btnClonePage, btnClonePageFull, btnAddBlock, btnCopyBlock, btnDeleteBlock, btnDeleteTab);
            setEnableToButtons(pMul.IsClonable && !pMul.Excluded, btnClonePage);
            setEnableToButtons(proc.isRazdelCanBeCopyWhileAdded(pMul) && !pMul.Excluded, btnClonePageFull);
            setButtEnab(btnDeleteTab, pMul.IsDeletable && !pMul.Excluded);
            // The page exclude checkbox is visible and enabled only for an excludable page, and
            // shows its current state.
            cbPassPage.Visibility = Visibility.Collapsed;
            if (pMul.IsExcludable)
                cbPassPage.Visibility = Visibility.Visible;
            cbPassPage.IsChecked = pMul.Excluded;
            setButtEnab(cbPassPage, pMul.IsExcludable);
        }

        private void showHelpIfNeeded()
        {
        }

        private void runEx(Exception ex)
        {
            // The user sees the full exception only in dev mode and otherwise just the message;
            // the full text is always logged.
            string msg = engineLib.IsDevMode ? ex.ToString() : ex.Message;
            dia(msg);
            RennefenLogger.error(ex.ToString());
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closes the last element of the parent chain when that element is a Window.
            var chain = CommonHelper.getParentalsChain(this, true);
            var win = chain[chain.Count - 1] as Window;
            if (win != null)
                win.Close();
        }

        /// <summary>
        /// Deletes the selected blocks after checks. With several selected, they must share one id
        /// and must not be every child of their parent panel; for example, 3 of 3 siblings is
        /// refused, while 2 of 3 is allowed. A single panel skips these checks.
        /// </summary>
        private void btnDeletePanels_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (currPanList.Count == 0)
                {
                    engineLib.tell("Нет выбранных панелей!");
                    return;
                }
                if (currPanList.Count > 1)
                {
                    var ids = FormProcGeneric.getDistinctIds(currPanList);
                    if (ids.Length > 1)
                    {
                        engineLib.tell("Нельзя удалить блоки разных типов");
                        return;
                    }
                    // The parent of the first panel stands in for all of them, so the selection is
                    // taken to share one parent.
                    var parentPanel = currPanList[0].Parent as Panel;
                    if (parentPanel.Children.Count == currPanList.Count)
                    {
                        engineLib.tell("Нельзя удалить все блоки одного типа. Выберите меньшее количество для удаления");
                        return;
                    }
                }
                // The processor may return a confirmation question; null means delete without
                // asking.
                string question = proc.askBeforeDelPanel(currPanList);
                if (question != null)
                {
                    if (!engineLib.ask(question))
                        return;
                }
                isWasAutoSelect = false;
                int deleted = proc.deletePanels(currPanList, true);
                if (deleted > 0)
                {
                    setMody(true);
                    // When the deletion did not auto-select a new panel, the block buttons are
                    // turned off because the selection is gone.
                    if (!isWasAutoSelect)
                    {
                        setButtEnab(btnDeleteBlock, false);
                        setEnableToButtons(false, btnAddBlock, btnCopyBlock);
                    }
                }
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }

        private void cbPass_Click(object sender, RoutedEventArgs e)
        {
            // Applies the checkbox to every selected panel. Un-excluding a panel also un-excludes
            // every excluded PanelMul ancestor, so it is not left inside an excluded parent. The
            // processor is notified once per panel.
            for (int i = 0; i < currPanList.Count; i++)
            {
                var p = currPanList[i];
                p.Excluded = cbPass.IsChecked.Value;
                if (!p.Excluded)
                {
                    var parents = CommonHelper.getParentalsChain(p, false);
                    for (int j = 0; j < parents.Count; j++)
                    {
                        if (parents[j] is PanelMul && (parents[j] as PanelMul).Excluded)
                            (parents[j] as PanelMul).Excluded = false;
                    }
                }
                proc.OnPanelExcluding(p);
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            var win = new WinTestComboBox();
            win.ShowDialog();
        }

        private void serialize1_click(object sender, RoutedEventArgs e)
        {
            runSerialize1(new MemoryStream(), true);
        }

        /// <summary>
        /// Saves the form. It stops early when there is no data, and hierarchical processors store
        /// the current page first. The processor writes into a store file stream, which is then
        /// closed and registered under its id, and the last correction is saved.
        /// </summary>
        private void runSerialize1(Stream stream2, bool isTell = true)
        {
            try
            {
                if (!proc.isHasDataToSave())
                {
                    engineLib.tell("Нет данных для сохранения");
                    return;
                }
                if (proc is proc2018_hierar)
                    (proc as proc2018_hierar).saveCurrentPage1();
                int fsId;
                string fileName;
                var fs = proc.FormInfo.getFileStream(out fsId, out fileName);
                // FileInfo reads file state on first property access, and Length is read only
                // after writing, so it reports the saved size.
                var fi = new FileInfo(fileName);
                createRes(fs, true, false);
                fs.Close();
                int cnt = proc.FormInfo.InsertOrUpdate1(fileName, fsId);
                proc.FormInfo.SaveCorrLast();
                if (isTell)
                {
                    string msg = "Данные сохранены.";
                    if (engineLib.IsDevMode)
                        msg = string.Format("Записей добавлено или обновлено: {0}, длина: {1}, lastId: {2}", cnt, fi.Length, proc.FormInfo.LastFSid);
                    dia(msg);
                }
                // The database log entry is written only when LogMode is set and the form is
                // editable; AbnId must then have a value.
                if (LogMode != null && !IsReadOnly)
                {
                    engineLib.addLogToDB(sql, proc.FormInfo.AbnId.Value, proc.FormInfo.Id, LogMode, "Корр " + proc.FormInfo.Corr.ToString() + LoginAndWorkstationAndPeriod);
                }
                // The modified flag clears only after a successful save; on an exception it stays
                // set.
                setMody(false);
            }
            catch (Exception ex)
            {
                engineLib.runEx(ex);
            }
        }

        public string LogMode { get; set; }

        public string LoginAndWorkstationAndPeriod { get; set; }

        /// <summary>
        /// Builds an extra element holding the processor's states node; it is created by doc but
        /// not attached to it.
        /// </summary>
        private XmlNode getExtraDataNode(XmlDocument doc)
        {
            XmlNode extra = doc.CreateElement("extra");
            XmlNode states = proc.getACstates(doc);
            extra.AppendChild(states);
            return extra;
        }

        private void log(string s)
        {
            engineLib.log(s, false);
        }

        /// <summary>
        /// SpecFilestoreCode -1 means read by correction number. If the current correction is not
        /// in the base, the highest stored one is used: for example, from {1, 4, 2} the sort gives
        /// 4. With none stored, null is returned without a message. Any other code reads that store
        /// entry directly.
        /// </summary>
        private Stream getStreamForCurrentCorr()
        {
            try
            {
                Stream st;
                int corr = proc.FormInfo.Corr;
                if (proc.FormInfo.SpecFilestoreCode == -1)
                {
                    if (!proc.isThereSuchCorrInBase())
                    {
                        var corrs = proc.FormInfo.getCorrsList();
                        if (corrs != null && corrs.Count > 0)
                        {
                            corrs.Sort();
                            corr = corrs[corrs.Count - 1];
                        }
                        else return null;
                    }
                    st = proc.FormInfo.readForm(corr);
                }
                else
                {
                    st = proc.FormInfo.readFormByFilestoreCode(proc.FormInfo.SpecFilestoreCode);
                }
                // A missing stream is reported with the form's period and the correction number
                // tried, and null is returned.
                if (st == null)
                {
                    engineLib.tell(string.Format("Не найдено сохраненных форм (период: {0}, корректировка: {1}) !", proc.FormInfo.PeriodOnForm.ToString(), corr));
                    return null;
                }
                return st;
            }
            catch (Exception ex)
            {
                engineLib.runEx(ex);
                return null;
            }
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            try
            {
                // Serializes gridMain to memory, then rebuilds it with a Deserializer that knows
                // types from WpfFormsLib.dll in the application folder, and shows the copy in a
                // modal window.
                var ms = new MemoryStream();
                var ser = new Serializer(ms);
                ser.serialize(gridMain);
                ser.close();
                var bytes = ms.ToArray();
                var ms2 = new MemoryStream(bytes);
                ms2.Position = 0;
                var deser = new Deserializer();
                var asm = Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WpfFormsLib.dll"));
                deser.addAssembly(asm);
                var content = deser.load(ms2);
                var win = new Window();
                win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                win.Content = content;
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }

        /// <summary>
        /// Runs the calculation under a progress window that is closed in finally. IProc2018
        /// processors put their full info in tb1; others show the results only in dev mode. Errors
        /// show the full exception text whether or not dev mode is on.
        /// </summary>
        private void calc_Click(object sender, RoutedEventArgs e)
        {
            WinProgress win = null;
            try
            {
                win = new WinProgress("Идет расчет");
                win.Show();
                if (proc is IProc2018)
                {
                    calcAndShow2018(proc as IProc2018);
                    tb1.Text = (proc as IProc2018).getFullInfo();
                }
                else
                {
                    runCalc();
                    if (engineLib.IsDevMode)
                        calcRes_Click(null, null);
                }
            }
            catch (Exception ex)
            {
                engineLib.tell(ex.ToString());
            }
            finally
            {
                if (win != null)
                {
                    win.Close();
                    win = null;
                }
            }
        }

        #endregion
    }
}
