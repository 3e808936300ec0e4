/*
 * Clones and deletes panels (PanelMul) and tab pages, finds the main element of a tab page, and
 * reads and writes form data as XML. A tab page's content is a Grid, sometimes inside a
 * ScrollViewer, and the Grid's second child is the page's main element: a PanelMul, a TabControl1
 * or a Border. A panel clone is built from XAML bytes by XamlReader, wrapped in a new PanelMul,
 * and added to the end of the source's parent Panel. The parent is then renumbered by
 * redrawNumbers and handlers and tab order are set. A deletion either removes panels from their
 * parent Panel or, for a lone panel, clears it. Tab deletions need confirmation through
 * engineLib.ask. On XML import, one template panel is cloned once per matching node and each copy
 * is then filled from its node; on save, writer helpers and per-page exclusion flags are used.
 */
using CommonLib.util;
using CommonWpfLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Xml;
using WpfFormsLib.classes;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.fake.boxes;
using WpfFormsLib.classes.nabivalka;

namespace WpfFormsLib.forms
{
    public abstract partial class FormProcGeneric
    {
        /// <summary>
        /// Rebuilds a tab page from the source TabControl1's Node and inserts it directly after the
        /// source in the same TabControl, e.g. a source at index 2 puts the clone at index 3. The
        /// clone is always marked included, whatever the source's state. The inner tab numbers and
        /// tab order are refreshed last, once the clone is in the tree.
        /// </summary>
        protected TabControl1 cloneTabControl1(TabItem tabItemSource, bool goToNew)
        {
            TabControl1 tc11 = getMainElementOfTabItemAsTabControl1(tabItemSource);
            TabItem tabItemClone = getTabItemFromRootNode(tc11.Node);
            TabControl1 tc12 = getMainElementOfTabItemAsTabControl1(tabItemClone);
            tc12.PanelFirst.IncrementInitialZ(1);
            createBarcodes(tc12);
            tc12.resetChildren();
            setHandlers(tabItemClone);
            // Each PanelMul inside the clone gets its click handler after the tab-level handlers
            // are set.
            processPanels(tc12, p =>
            {
                setClickHandler1(p);
            });
            TabControl tabCurr = tabItemSource.Parent as TabControl;
            int pos = tabCurr.Items.IndexOf(tabItemSource);
            tabCurr.Items.Insert(pos + 1, tabItemClone);
            if (goToNew)
                tabCurr.SelectedItem = tabItemClone;
            tc12.Excluded = false;
            updateTabsInnerNumbers();
            tc12.setTabOrders();
            return tc12;
        }

        /// <summary>
        /// Walks the descendants that CommonHelper.getAllChild returns for ui1 and calls the
        /// delegate for each PanelMul among them, in the order of that list.
        /// </summary>
        public void processPanels(UIElement ui1, Action<PanelMul> del)
        {
            List<UIElement> listavka = CommonWpfLib.utils.CommonHelper.getAllChild(ui1, true);
            foreach (UIElement uiCurr in listavka)
            {
                if (uiCurr is PanelMul)
                {
                    del(uiCurr as PanelMul);
                }
            }
        }

        /// <summary>
        /// Exact string comparison, so a null id matches only panels whose Id is also null.
        /// </summary>
        protected void processPanelsById(UIElement ui, String id, Action<PanelMul> act)
        {
            processPanels(ui, p =>
            {
                if (p.Id == id)
                {
                    act(p);
                }
            });
        }

        /// <summary>
        /// Two abonents count as the same when their Inn values are equal; subclasses may widen the
        /// comparison.
        /// </summary>
        public virtual bool compareAbonents(Abonent ab2, Abonent abCurr)
        {
            bool eq = ab2.Inn == abCurr.Inn;
            return eq;
        }

        public virtual bool NeedAbnInfoInXml
        {
            get { return true; }
        }

        public virtual string getFilterForImportFile(Abonent abn1)
        {
            return "Файлы XML|*.xml";
        }

        public void processPanels(Action<PanelMul> del)
        {
            processPanels(tab1, del);
        }
        /// <summary>
        /// With the default NeedAbnInfoInXml of true this always throws, so a form that needs
        /// abonent data from XML must override this method; a form that turns the flag off gets
        /// null.
        /// </summary>
        public virtual Abonent readAbonentDataFromXml(XmlDocument doc)
        {
            if (NeedAbnInfoInXml)
                throw new Exception("Проверка организации не реализована в "+this.GetType().Name);
            return null;
        }

        /// <summary>
        /// The default import checks return null; subclasses override them to inspect the document.
        /// </summary>
        public virtual string checkImportingVersFormat(XmlDocument doc)
        {
            return null;
        }

        public virtual List<ImportCheckItem> checkImportingFormat(XmlDocument doc)
        {
            return null;
        }
        
        /// <summary>
        /// Parses the XAML bytes into a new element tree. For a full clone, IsHasHandler is reset
        /// on each ButtonRef in the new tree.
        /// </summary>
        protected virtual UIElement getCloneOfElement(byte[] barr1, PanelMul panSource, bool isFull)
        {
            var mir1 = new MemoryStream(barr1);
            UIElement uiesResu1 = (UIElement)XamlReader.Load(mir1);
            if (isFull)
            {
                processElements(uiesResu1, (u) =>
                {
                    if (u is ButtonRef)
                    {
                        (u as ButtonRef).IsHasHandler = false;
                    }
                });
            }
            return uiesResu1;
        }

        /// <summary>
        /// Builds the clone's PanelMul. It is a plain PanelMul when PanelClass is blank, otherwise
        /// the class that getCustomPanelMul returns for it. The parsed tree is set as its Child,
        /// and Guid1, grid node, exchanged properties, checkers, checker and condition scripts and
        /// a non-blank NameRef are carried over from the source. Nested panels are matched to the
        /// source by Id to take their grid nodes. Every nested panel Id of the clone must exist in
        /// the source's Id map, otherwise the dictionary indexer throws KeyNotFoundException.
        /// </summary>
        PanelMul clonePure(byte[] barr1, PanelMul panSource, bool isFull)
        {
            OnTextChanging();
            UIElement uiesResu1 = getCloneOfElement(barr1, panSource, isFull);
            PanelMul pm2;
            if (string.IsNullOrWhiteSpace( panSource.PanelClass))
                pm2 = new PanelMul();
            else
            {
                pm2 = getCustomPanelMul(panSource.PanelClass);
            }
            pm2.Child = uiesResu1;
            pm2.afterSetChild();
            pm2.Guid1 = panSource.Guid1;
            pm2.setGridNode(panSource.getGridNode());
            
            GridSplittered2.ExchangePropsOfPanels(panSource, pm2);
            
            pm2.checkers = panSource.checkers;


            // Checkers and conditions are moved as their one-line script strings: read from the
            // source and written into the clone.
            string strChecksSaved = panSource.getListCheckersJSOneLine();
            string strCondisSaved = panSource.getListCondiJSOneLine();
            pm2.setListCheckersJSOneLine(strChecksSaved);
            pm2.setListCondiJSOneLine(strCondisSaved);

            pm2.refreshBorder();
            pm2.highlight(false);

            if (!string.IsNullOrWhiteSpace(panSource.NameRef))
            {
                pm2.NameRef = panSource.NameRef;
            }

            setClickHandler1(pm2);

            // Nested panels in the clone get click handlers too, not only the outer one.
            pm2.processPanels(p =>
            {
                setClickHandler1(p);
            });
            Dictionary<String, PanelMul> d1 = panSource.updatePanelsMapId();
            List<PanelMul> actuals = pm2.getChildPanels();
            // Pairs each nested clone panel with the source panel of the same Id, e.g. a child
            // with Id "row" takes the grid node of the source's "row" panel.
            for(int i=0;i<actuals.Count;i++)
            {
                PanelMul cl1 = d1[actuals[i].Id];
                XmlNode grid = cl1.getGridNode();
                actuals[i].setGridNode(grid);
            }
            // Text boxes are checked only after the child tree, handlers and grid nodes are all in
            // place.
            pm2.checkTextBoxes();
            return pm2;
        }
        
        /// <summary>
        /// Format "N" gives 32 hexadecimal digits with no hyphens.
        /// </summary>
        private String getGuid()
        {
            return Guid.NewGuid().ToString("N");
        }
        
        /// <summary>
        /// Null when the selected tab's content is not a ScrollViewer.
        /// </summary>
        public ScrollViewer getCurrentScroll()
        {
            return tab1.SelectedContent as ScrollViewer;
        }
        
        /// <summary>
        /// Unwraps an optional ScrollViewer. Returns null for a null tab or when the content, or
        /// the ScrollViewer's content, is not a Grid.
        /// </summary>
        public Grid getMainGridOfTab(TabItem ti)
        {
            if (ti==null)
                return null;
            Grid grid1;
            if (ti.Content is ScrollViewer) {
                ScrollViewer sv = ti.Content as ScrollViewer;
                grid1 = sv.Content as Grid;
            } else {
                grid1 = ti.Content as Grid;
            }
            return grid1;
        }

       

        /// <summary>
        /// Null when the page's main element is not a PanelMul, e.g. when it is a TabControl1.
        /// </summary>
        public PanelMul getParentalRootPanelMul(FrameworkElement fe)
        {
            TabItem ti = getParentalTabItem(fe);
            PanelMul pm = getMainPanelMulOfTabItem(ti);
            return pm;
        }

        public PanelMul getMainPanelMulOfTabItem(TabItem ti)
        {
            FrameworkElement fe = getMainElementOfTabItem(ti);
            return fe as PanelMul;
        }

        public FrameworkElement getMainElementOfTabItemFromElement( FrameworkElement fe)
        {
            TabItem ti = getTabItemByElement(fe);
            return getMainElementOfTabItem(ti);
        }


        /// <summary>
        /// The main element is always taken from index 1 of the page Grid's children, so the Grid
        /// must have at least two children or the collection indexer throws. Null only when no Grid
        /// is found.
        /// </summary>
        public virtual FrameworkElement getMainElementOfTabItem(TabItem ti)
        {
            Grid grid1 = getMainGridOfTab(ti);
            if (grid1 == null)
                return null;
            return grid1.Children[1] as FrameworkElement;
        }
        
        public TabControl1 getMainElementOfTabItemAsTabControl1(TabItem ti)
        {
            FrameworkElement fe = getMainElementOfTabItem(ti);
            return fe as TabControl1;
        }

        public PanelMul getMainElementOfTabItemAsPanel(TabItem ti)
        {
            FrameworkElement fe = getMainElementOfTabItem(ti);
            return fe as PanelMul;
        }

        public PanelMul getMainElementOfTabItemByIndexAsPanelMul(int x)
        {
            FrameworkElement fe = getMainElementOfTabItemByIndex(x);
            return fe as PanelMul;
        }
        
        public FrameworkElement getMainElementOfTabItemByIndex(int x)
        {
            return getMainElementOfTabItemByIndex(tab1, x);
        }
        
        /// <summary>
        /// Unlike the TabItem overload there is no null check here: x must be a valid index and
        /// that tab must resolve to a Grid.
        /// </summary>
        public FrameworkElement getMainElementOfTabItemByIndex(TabControl tabCurr, int x)
        {
            TabItem curr1 = tabCurr.Items[x] as TabItem;
            Grid grid1 = getMainGridOfTab(curr1);
            return grid1.Children[1] as FrameworkElement;
        }
        
        /// <summary>
        /// Follows a fixed nesting: the Border's Child is a Grid, its first child is a Border, and
        /// that Border's Child is the Panel returned.
        /// </summary>
        protected Panel getMainStackPanelOfTabItem(Border b)
        {
            Grid grid1 =b.Child as Grid;
            Border border = grid1.Children[0] as Border;
            Panel panel1 = border.Child as Panel;
            return panel1;
        }
        
        /// <summary>
        /// Null when the page's main element is not a Border.
        /// </summary>
        public Panel getMainStackPanelOfTabItem(TabItem ti)
        {
            Border b1  = getMainElementOfTabItem(ti) as Border;
            if (b1 == null)
                return null;
            return getMainStackPanelOfTabItem(b1);
        }
        
        /// <summary>
        /// Works on the selected tab only. Pages whose main element is a PanelMul with an Id go to
        /// deleteRazdel, TabControl1 pages go to deleteRazdelWithTabcontrol1, and anything else is
        /// refused with a message. True only when a tab was removed.
        /// </summary>
        public bool deleteTab(TabControl tabCurr)
        {
            TabItem tab; //текущая или выбранная вкладка
            tab = tabCurr.SelectedItem as TabItem;
            if (tab == null) {
                engineLib.tell("Не выбрана вкладка!");
                return false;
            }
            FrameworkElement fe = getMainElementOfTabItem(tab);
            bool can1 = fe is PanelMul || fe is TabControl1;
            if (!can1) {
                engineLib.tell("Вкладка не может быть удалена!");
                return false;
            }
            if (fe is PanelMul) {
                PanelMul pm = fe as PanelMul;
                if (pm.Id==null) {
                    engineLib.tell("Вкладка не может быть удалена (у панели отсутствует идентификатор), обратитесь к разработчику!");
                    return false;
                }
                return deleteRazdel(pm,tab);
            }
            TabControl1 tc1 = fe as TabControl1;
            return deleteRazdelWithTabcontrol1(tc1, tab);
        }

        /// <summary>
        /// Collects top-level tabs of tab1 whose Tag, read as a string, equals ti's Tag; two null
        /// or non-string Tags also match. ti itself is included when it belongs to tab1.
        /// </summary>
        public List<TabItem> getSameTabItems(TabItem ti)
        {
            List<TabItem> list = new List<TabItem>();
            foreach (TabItem curr in tab1.Items) {
                string id1 = curr.Tag as string;
                string id2 = ti.Tag as string;
                if (id1 == id2) {
                    list.Add(curr);
                }
            }
            return list;
        }

        
        /// <summary>
        /// Refuses when ti is the only tab with its Tag, then asks before removing. The tab is
        /// removed directly rather than through deleteTabPure, so afterDeleteTab is not called on
        /// this path.
        /// </summary>
        private bool deleteRazdelWithTabcontrol1(TabControl1 tc1, TabItem ti)
        {
            List<TabItem> tis = getSameTabItems(ti);
            if (tis.Count == 1)
            {
                engineLib.tell(CANT_DELETE_LAST);
                return false;
            }
            if (!engineLib.ask("Удалить раздел?"))
                return false;
            TabControl parentalTabControl = ti.Parent as TabControl;
            parentalTabControl.Items.Remove(ti);
            updateTabsInnerNumbers();
            return true;
        }

        /// <summary>
        /// Returns the refusal text, or null to allow. By default only the last section with a
        /// given Id is protected.
        /// </summary>
        protected virtual string isRazdelCanBeDeleted(PanelMul pm, PanelMul[] razdels)
        {
            if (razdels.Length == 1) {
                return CANT_DELETE_LAST;
            }
            return null;
        }

        protected virtual string getExtraStringToAskDeleteRazdel(PanelMul p)
        {
            return "";
        }

        /// <summary>
        /// Counts sections with the same Id in the parent TabControl, lets isRazdelCanBeDeleted
        /// veto, asks for confirmation, then removes the tab and renumbers that TabControl's tabs.
        /// </summary>
        protected virtual bool deleteRazdel(PanelMul pm, TabItem ti)
        {
            TabControl parentalTabControl = ti.Parent as TabControl;
            PanelMul[] razdels = getRazdelsById(parentalTabControl, pm.Id);
            string strc1 = isRazdelCanBeDeleted(pm, razdels);
            if (strc1 != null) {
                engineLib.tell(strc1);
                return false;
            }
            string extraMessage = getExtraStringToAskDeleteRazdel(pm);
            // Non-blank extra text that does not start with a space is wrapped in " (…)", e.g. "3
            // rows" gives "Удалить раздел (3 rows)?". Text starting with a space is inserted as it
            // is, and "" gives "Удалить раздел?".
            if (!string.IsNullOrWhiteSpace(extraMessage)&&!extraMessage.StartsWith(" "))
                extraMessage = " (" + extraMessage + ")";
            if (!engineLib.ask("Удалить раздел" + extraMessage + "?")) {
                return false;
            }
            deleteTabPure(ti);
            updateTabsNumbers(parentalTabControl);
            return true;
        }

        protected void deleteTabByElement(FrameworkElement f)
        {
            TabItem tabCurr = getTabItemByElement(f);
            deleteTabPure(tabCurr);
        }

        /// <summary>
        /// Removes without asking, then calls the afterDeleteTab hook with the detached tab.
        /// </summary>
        protected virtual void deleteTabPure(TabItem ti)
        {
            TabControl parentalTabControl = ti.Parent as TabControl;
            parentalTabControl.Items.Remove(ti);
            afterDeleteTab(ti);
        }

        protected virtual void afterDeleteTab(TabItem ti)
        {
        }

        protected virtual void afterDeletePanel(Panel par, PanelMul pm)
        {
            
        }

        public virtual string askBeforeDelPanel(List<PanelMul> list)
        {
            return "Удалить блок?";
        }
        /// <summary>
        /// The distinct Ids in order of first appearance; a null Id counts as one value.
        /// </summary>
        public static string[] getDistinctIds(List<PanelMul> list)
        {
            var strs = list.Select(l => l.Id).Distinct().ToArray();
            return strs;
        }
        
        /// <summary>
        /// All panels must share one Id, otherwise this throws before anything changes. A single
        /// panel that is its parent's only child is cleared, not removed; it is marked excluded
        /// when excludable, and 1 is returned. Otherwise each panel is checked and removed on its
        /// own, with errors collected so one failure does not stop the rest. Example: three panels
        /// with one refused returns 2 and reports one error.
        /// </summary>
        public int deletePanels(List<PanelMul> list, bool isCheck = true)
        {
            string[] strClasses1 = getDistinctIds(list);
            if (strClasses1.Length > 1) {
                throw new Exception(DIF_TYPES_BLOCK_MESSAGE);
            }
            if (list.Count == 1 && (list[0].Parent as Panel).Children.Count == 1) {
                PanelMul pm1 = list[0];
                beforeClearPanelSingle(pm1);
                list[0].clearTextBoxes();
                afterDeletePanel1(pm1.Parent as Panel, pm1);
                if (pm1.IsExcludable)
                    pm1.Excluded = true;
                redrawNumbers(pm1.Parent as Panel);
                return 1;
            }
            // One entry per removed panel, so a parent shared by several removed panels is
            // renumbered once per removal.
            List<Panel> ParentalPanels = new List<Panel>();
            List<Exception> exs = new List<Exception>();
            int deleted1 = 0;
            for (int j = 0; j < list.Count; j++) {
                try {
                    if (isCheck)
                        checkPanel(list[j]);
                    string per = isPanelCanBeDeleted(list[j]);
                    if (per != null) {
                        exs.Add(new Exception(per));
                        continue;
                    }
                    Panel par = list[j].Parent as Panel;
                    ParentalPanels.Add(par);
                    par.Children.Remove(list[j]);
                    afterDeletePanel1(par, list[j]);
                    deleted1++;
                } catch (Exception es) {
                    exs.Add(es);
                }
            }
            foreach (Panel p in ParentalPanels) {
                redrawNumbers(p);
            }
            // All collected errors, including refusal texts, are shown together in one message.
            if (exs.Count > 0) {
                string[] strs1 = exs.Select(e => e.ToString()).ToArray();
                string message1 = "При удалении одной или нескольких панелей возникли ошибки:\r\n";
                message1 += string.Join("\r\n", strs1);
                engineLib.tell(message1);
            }
            return deleted1;
        }

        /// <summary>
        /// Runs the afterDeletePanel hook, then has the PanelNabivalka reselect the page's main
        /// PanelMul. The tab is found from the parent, which stays in the tree after the panel
        /// itself is removed. Nothing is reselected when the page's main element is not a PanelMul.
        /// </summary>
        void afterDeletePanel1(Panel par, PanelMul panelMul)
        {
            afterDeletePanel(par, panelMul);
            TabItem ti = getTabItemByElement(par);
            PanelMul pm3 = getMainElementOfTabItemAsPanel(ti);
            if (pm3!=null)
            {
                PanelNabivalka pn = engineLib.getPanelNabivalka(pm3);
                pn.selectMainMul(pm3);
            }
        }
        
        protected virtual void beforeClearPanelSingle(PanelMul panelMul)
        {
            
        }

        protected void log(string s)
        {
            logTaged(null, s);
        }
        /// <summary>
        /// Prefixes the class name and an optional bracketed tag, with no space after the tag: tag
        /// "imp" and text "done" in class X give "[X] [imp]done", and no tag gives "[X] done".
        /// </summary>
        protected void logTaged(string tag, string s)
        {
            string taged = "";
            if (!string.IsNullOrWhiteSpace(tag))
                taged = "[" + tag + "]";
            engineLib.log("[" + this.GetType().Name + "] " + taged + s, false);
        }

        /// <summary>
        /// Shared precondition for cloning and deleting: the panel must exist and sit directly
        /// inside a Panel, since both operations change that Panel's Children.
        /// </summary>
        void checkPanel(PanelMul currPan1)
        {
            if (currPan1 == null) {
                throw new Exception("Не выбрана панель");
            }
            if (currPan1.Parent == null) {
                throw new Exception("Отсутствует родительский элемент у панели!");
            }
            if (!(currPan1.Parent is Panel)) {
                throw new Exception(string.Format("родителем для выбранного элемента является не Panel, а [{0}], Если вы хотите клонировать страницу, нажмите соотв. кнопку", currPan1.Parent.GetType().Name));
            }
        }

        public virtual string isPanelCanBeDeleted(PanelMul pm)
        {
            return null;
        }

        /// <summary>
        /// Full clone without explanation, built from the panel's initial XAML.
        /// </summary>
        public PanelMul clonePanelPure(PanelMul p)
        {
            PanelMul pn = clonePanel(p,
                                     true,
                                     false, () =>
                                         {
                                             return p.getXamlInitial(this);
                                         });
            return pn;
        }
        
        public PanelMul clonePanel(PanelMul currPan1, bool full, bool explain, Func<byte[]> getXaml)
        {
            // While a document is loading, the clone is silent, so the isPanelCanBeCloned check is
            // skipped.
            bool silent = isLoadingDoc;
            return clonePanel(currPan1, silent, full, explain, getXaml);
        }

        /// <summary>
        /// Returns null when the clone is refused; with explain set, the reason is shown through
        /// ExplainNoClone. The order matters: the clone is placed in the parent and numbered before
        /// auto-clone, handlers, the afterPanelClone hook, tab order and afterAddOrClone run on it.
        /// </summary>
        public PanelMul clonePanel(PanelMul currPan1, bool silent, bool full, bool explain, Func<byte[]> getXaml)
        {
            checkPanel(currPan1);
            if (!silent) {
                string strc1 = isPanelCanBeCloned(currPan1);
                if (strc1 != null) {
                    if (explain)
                        ExplainNoClone(false, strc1);
                    return null;
                }
            }

            byte[] barr1 = getXaml();

            PanelMul pm2 = clonePure(barr1, currPan1, full);
            Panel par1 = (Panel)currPan1.Parent;
            // Appended at the end of the parent, not next to the source, so after renumbering it
            // gets the last number.
            par1.Children.Add(pm2);
            redrawNumbers(par1);
            processAutoClone(pm2);
            setHandlers(pm2);
            afterPanelClone(currPan1, pm2);
            setTabOrder(pm2);
            pm2.afterAddOrClone(currPan1, full);
            return pm2;
        }

        /// <summary>
        /// The index counts every child, not just PanelMul ones, so a PanelMul at index 2 gets
        /// getNumber(2) and IncrementInitialZ(2) even if a non-panel sits before it.
        /// </summary>
        protected void redrawNumbers(Panel parentalElement)
        {
            for (int i = 0; i < parentalElement.Children.Count; i++) {
                if (parentalElement.Children[i] is PanelMul) {
                    PanelMul curr1 = parentalElement.Children[i] as PanelMul;
                    curr1.Number = curr1.getNumber(i);
                    curr1.updateNumber();
                    curr1.IncrementInitialZ(i);
                }
            }
        }

        protected virtual void processAutoClone1(PanelMul pan){}
        
        List<FrameworkElement> sortAttribsAndBlocks(System.Collections.IList list1)
        {
            List<FrameworkElement> list3 = new List<FrameworkElement>();
            // The typed foreach casts each item, so an item that is not a FrameworkElement throws
            // InvalidCastException.
            foreach (FrameworkElement fe in list1) {
                list3.Add(fe);
            }
            list3.Sort((a, b) =>
            {
                // Attributes are placed before blocks, and the relative order within each group is
                // not guaranteed. Items of the same group compare as equal.
                bool aIsAttrib = a is ITagableAttrib;
                bool bIsAttrib = b is ITagableAttrib;
                if (aIsAttrib == bIsAttrib)
                    return 0;
                if (aIsAttrib)
                    return -1;
                return 1;

            });
            return list3;
        }

        /// <summary>
        /// Selects the nodes, with the namespace manager when one is given. With no nodes it throws
        /// when req is set and otherwise returns null. Else the first panel with the given id is
        /// cloned until there is one per node: 4 nodes give the template plus 3 clones. At least
        /// one panel with that id must exist.
        /// </summary>
        protected XmlNodeList xmlCreateMultyOnlyCopy(XmlNode s, string xpath, string id, bool req, XmlNamespaceManager nsm = null)
        {
            XmlNodeList xnl2;
            if (nsm == null)
                xnl2 = s.SelectNodes(xpath);
            else
            {
                xnl2 = s.SelectNodes(xpath, nsm);

            }
            if (xnl2.Count == 0) {
                if (req)
                {
                    throw new Exception("Не найдено узлов по пути " + xpath);
                }
                
                return null;
            }
            PanelMul pm = findPanelMulById(id)[0];
            xmlClonePanelsFromNodesList(pm, xnl2);
            return xnl2;
        }
        /// <summary>
        /// Pairs panel i with node i, so the list must have at least as many nodes as there are
        /// panels.
        /// </summary>
        protected void xmlLoadDataToEachPanel(List<PanelMul> pans1, XmlNodeList list)
        {
            for (int i = 0; i < pans1.Count; i++) {
                pans1[i].setValsWithStates(list[i], setValueAndStateToAtrib);
            }
        }
        /// <summary>
        /// The template panel itself is the first entry and clones start at index 1, so n nodes
        /// yield n panels, and an empty node list still returns the template.
        /// </summary>
        protected List<PanelMul> xmlClonePanelsFromNodesList(PanelMul pm, XmlNodeList stavkas)
        {
            List<PanelMul> listResu = new List<PanelMul>();

            listResu.Add(pm);
            for (int i = 1; i < stavkas.Count; i++) {
                PanelMul pm2 = clonePanelPure(pm);
                listResu.Add(pm2);
            }
            return listResu;
        }

        /// <summary>
        /// Prefixes every path step with "a:", e.g. "root/row" becomes "a:root/a:row". The
        /// namespace manager used with it must define the prefix "a".
        /// </summary>
        protected string getSpaced1(string s)
        {
            string[] sarr1 = s.Split('/');
            for (int i = 0; i < sarr1.Length; i++)
            {
                sarr1[i] = "a:" + sarr1[i];
            }
            return string.Join("/", sarr1);
        }
        /// <summary>
        /// After cloning, all panels with the id are counted again and must match the node count. A
        /// mismatch is recorded as a load error with the xml count and the form count; otherwise
        /// panel i takes node i's values. Example: 3 nodes and one panel on the form give 2 clones,
        /// 3 panels, and values are loaded.
        /// </summary>
        protected void xmlCreateMulty(XmlNode s, String xpath, String id, bool req, XmlNamespaceManager nsm = null)
        {
            if (nsm!=null)
                xpath = getSpaced1(xpath);
            XmlNodeList xnl2 = xmlCreateMultyOnlyCopy(s, xpath, id, req, nsm);
            if (xnl2 == null)
                return;
            PanelMul[] pms2 = findPanelMulById(id);
            if (pms2.Length!= xnl2.Count) {
                xmlLoadErrorsAdd("Не совпадает количество в xml и на форме в {0} ({1}/{2})", 
                    id, xnl2.Count, pms2.Length);
            } else {
                for (int i = 0; i < pms2.Length; i++)
                {
                    setSameAtribs( pms2[i], xnl2[i]);
                }
            }
        }
        /// <summary>
        /// Fills every tagged attribute control in the panel from the node, except TextBlock1
        /// controls.
        /// </summary>
        protected void setSameAtribs(PanelMul pm, XmlNode stavkaNode)
        {
            processAll<ITagableAttrib>(pm, t =>
            {
                if (t is TextBlock1)
                    return;
                setValueAndStateToAtrib(t, stavkaNode);
            });
        }
        public void setAcIfNeeded(IEditableAtrib t, XmlNode stavkaNode)
        {
            setAcIfNeeded(t as FrameworkElement, t.TagName, stavkaNode);
        }
        /// <summary>
        /// Does nothing for a null node. In database mode setAcIfNeeded runs first, even when no
        /// value is found. The value comes from the attribute named TagName. If there is none, an
        /// IsInnerText control may instead take the text of a node named TagName with a single text
        /// child, e.g. &lt;sum&gt;12&lt;/sum&gt; gives "12". Otherwise the control is left as it
        /// is.
        /// </summary>
        protected void setValueAndStateToAtrib(ITagableAttrib t, XmlNode stavkaNode)
        {
            if (stavkaNode == null)
                return;
            XmlAttribute xa1 = stavkaNode.Attributes[t.TagName];
            FrameworkElement fe1 = t as FrameworkElement;
            if (IsDatabaseSaveLoad)
            {
                setAcIfNeeded(fe1, t.TagName, stavkaNode);
            }
            string s1;
            if (xa1 == null) {
                if (t.IsInnerText && stavkaNode.Name == t.TagName && stavkaNode.ChildNodes.Count == 1 && stavkaNode.ChildNodes[0].NodeType == XmlNodeType.Text)
                {
                    s1 = stavkaNode.InnerText;
                }
                else 
                    return;
            } else {
                s1 = xa1.Value;
            }
            setCustomToConcrete(fe1, s1);
        }
        
        /// <summary>
        /// Writes a complete element with text content, e.g. &lt;tag&gt;val&lt;/tag&gt;.
        /// </summary>
        protected void startEnd(XmlTextWriter w, string tag, string val)
        {
            start(w, tag);
            w.WriteString(val);
            end(w);
        }

        /// <summary>
        /// atribs are name/value pairs, and a pair whose value is null is skipped, e.g.
        /// ("id","5","x",null) writes &lt;row id="5"&gt;. An odd count throws after the start
        /// element has already been written.
        /// </summary>
        protected void start(XmlTextWriter w, string s, params string[] atribs)
        {
            w.WriteStartElement(s);
            if (atribs != null && atribs.Length != 0) {
                int mod1 = atribs.Length % 2;
                if (mod1 != 0)
                    throw new Exception("Количество атрибутов и значений должно быть четным!");
                for (int i = 0; i < atribs.Length; i += 2)
                {
                    if (atribs[i + 1] == null)
                    { 
                        continue;
                    }
                    w.WriteAttributeString(atribs[i], atribs[i + 1]);

                }
            }
        }

        protected void attr(XmlTextWriter w, string name, string val)
        {
            w.WriteAttributeString(name, val);
        }
        
        protected void end(XmlTextWriter w)
        {
            w.WriteEndElement();
        }
        
        /// <summary>
        /// Empty hooks that subclasses override to add their own parts to the output.
        /// </summary>
        public virtual void beginInfo(XmlTextWriter w)
        {
            
        }
        public virtual void endInfo(XmlTextWriter w) { }
        public virtual void writeRootAttribs(XmlTextWriter w) 
        {
        }

        /// <summary>
        /// Writes nothing when no panel under uiBase has the tag name.
        /// </summary>
        protected void writePanelByTagName(UIElement uiBase, string tagName, XmlTextWriter w)
        {
            PanelMul pmRoot = findFirstPanelMulByTagname(uiBase, tagName);
            if (pmRoot!=null)
            { 
                processTags(w, pmRoot);
            }
        }

        public virtual string getRootTagName()
        {
            return "root_node";
        }
        protected virtual string getResName()
        {
            return "";
        }

        /// <summary>
        /// Returns the filename field, not the result of getFilename().
        /// </summary>
        public String getTemplateFilenameToInitTab()
        {
            return filename;
        }

        public virtual String getFilename()
        {
            return "simple_filename.xml";
        }
        
        public Abonent getAbn()
        {
            Abonent abn1 = this.abn;
            return abn1;
        }

        public virtual bool IsActive()
        {
            return true;
        }

        /// <summary>
        /// Takes the first IsMainPanel panel under pMul and acts only when SelectOnePanel is set. A
        /// blank Id gives a message and null, and a non-selectable panel throws. The panel is
        /// selected only when its Id is unique under pMul and pMul is not excluded; otherwise every
        /// panel with that Id is unhighlighted and null is returned.
        /// </summary>
        public PanelMul selectMainMulpanelIfExists(PanelMul pMul)
        {
            PanelMul p1 = null;
            processPanels(pMul, p =>
            {
                if (p.IsMainPanel && p1 == null)
                    p1 = p;
            });
            if (p1 != null && SelectOnePanel != null)
            {
                if (string.IsNullOrWhiteSpace(p1.Id))
                {
                    engineLib.tell("На странице имеется главная, автовыделяемая панель, но ей не задан Id!");
                    return null;
                }
                PanelMul[] pm = findPanelMulById(pMul, p1.Id);
                if (!p1.IsSelectable)
                    throw new Exception(String.Format("Панель [{0}] помечена главной для выделения, но защищена от выделения", p1.Id));// сообщение выводим для распознавания проблемы в будущем
                if (pm.Length == 1 && !pMul.Excluded)
                {
                    SelectOnePanel(p1);
                    return p1;
                }
                else
                {
                    foreach (var p2 in pm)
                        p2.highlight(false);
                }
            }
            return null;
        }

        public List<ErrorItem> xmlGetErrorsList()
        {
            return xmlListOfErrors;
        }

        public virtual string[] filterRef(string[] sarr1, TextBox1 cbr)
        {
            return sarr1;
        }

        public AfterRefPressedDel getAfterRefPressedDel()
        {
            return afterRefPressed;
        }

        public virtual void processCellAfterTableClone(FrameworkElement fe, int i) { }

        /// <summary>
        /// Null when no tab is selected or its main element is not a PanelMul.
        /// </summary>
        public PanelMul getMainPanelOfCurrentPage()
        {
            TabItem t = tab1.SelectedItem as TabItem;
            return getMainPanelOfCurrentPage(t);
        }

        public PanelMul getMainPanelOfCurrentPage(TabItem t) 
        {
            PanelMul pm = null;
            FrameworkElement fe = getMainElementOfTabItem(t);
            pm = fe as PanelMul;
            return pm;
        }


        /// <summary>
        /// Applies each top-level page's exclusion state to its PanelMul or TabControl1 main
        /// element; other pages are skipped.
        /// </summary>
        public void showExcludedPages()
        {
            foreach (TabItem ti in tab1.Items)
            {
                FrameworkElement fe = getMainElementOfTabItem(ti);
                if (fe is PanelMul)
                    (fe as PanelMul).setExclude();
                if (fe is TabControl1)
                {
                    (fe as TabControl1).setExclude();
                }
            }
        }
        
        /// <summary>
        /// Despite the called method's name, each tab passed in is examined, not just the selected
        /// one; pages without a PanelMul main element are skipped.
        /// </summary>
        private void processPanelsMain(TabControl tabCurr, Action<PanelMul> act) 
        {
            foreach(TabItem t  in tabCurr.Items) {
                PanelMul pm = getMainPanelOfCurrentPage(t);
                if (pm!=null) {
                    act(pm);
                }
            }
        }
        
        protected virtual void writeExtraInfo(XmlTextWriter w)
        {
            excludedPagesSave(w);
        }
        
        /// <summary>
        /// Writes one flag per page with a PanelMul main element, in tab order. For example,
        /// included, excluded, included gives "0,1,0" inside the EXCLU element, and TabControl1
        /// pages add no entry.
        /// </summary>
        public void writeTopPagesExcluding(XmlTextWriter w, TabControl tab)
        {
            List<string> l1 = new List<string>();
            processPanelsMain(tab, p =>
            {
                string str = "0";
                if (p.Excluded)
                    str = "1";
                l1.Add(str);
            });
            w.WriteStartElement(EXCLU);
            string valSav = string.Join(",", l1.ToArray());
            w.WriteString(valSav);
            w.WriteEndElement();
        }
        
        /// <summary>
        /// The top-level flags are always written. The inner wrapper element is added only when the
        /// form has at least one TabControl1, with each one writing its own exclusion info inside
        /// it.
        /// </summary>
        void excludedPagesSave(XmlTextWriter w)
        {
            writeTopPagesExcluding(w, tab1);
            if (isFormHasTabControls1)
            {
                w.WriteStartElement(EXCLU_TABCONTROLS_INNER);
                List<TabControl1> tabs1 = getTabControls1();
                foreach (TabControl1 tc1 in tabs1)
                {
                    tc1.writeExcludeInfo(w);
                }
                w.WriteEndElement();
            }
        }

        /// <summary>
        /// Rescans every section on each read and does not stop at the first TabControl1 found.
        /// </summary>
        bool isFormHasTabControls1
        {
            get
            {
                bool has = false;
                processRazdelsAll(f =>
                {
                    if (f is TabControl1)
                    {
                        has = true;
                    }
                });
                return has;
            }
        }
	
		/// <summary>
		/// Path relative to the document element; subclasses override this where the saved node is
		/// found differently.
		/// </summary>
		protected virtual XmlNode getNodeViaNsm(XmlDocument doc)
		{
		    string path = "extra_node_rennefen_uchet/excludedPages";
			XmlNode xn2 = doc.DocumentElement.SelectSingleNode(path);
			return xn2;
		}
		
        /// <summary>
        /// Top-level flags are loaded and then shown. Inner TabControl1 info is applied by position
        /// only when the number of "tab" nodes equals the number of TabControl1s on the form;
        /// otherwise it is ignored without a message.
        /// </summary>
        public virtual void loadExcludedPagesInfo(XmlDocument doc1)
        {
            XmlNode xn1 = getNodeViaNsm(doc1);
            if(xn1!=null)
            {
                loadExclPages(xn1, tab1);
                showExcludedPages();
            }
            XmlNode xn2 = doc1.DocumentElement.SelectSingleNode("extra_node_rennefen_uchet/excludedTabsInner");
            if (xn2 != null)
            {
                List<TabControl1> tabs = this.getTabControls1();
                XmlNodeList xnl2 = xn2.SelectNodes("tab");
                if(xnl2.Count == tabs.Count)
                {
                    for(int i=0;i<xnl2.Count;i++)
                    {
                        tabs[i].loadExcludeInfo(xnl2[i]);
                    }
                }
            }

        }
    }
}
