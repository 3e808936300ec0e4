/*
 * Runtime tab control of a filled-in form, in which each tab is expected to hold a ScrollViewer
 * wrapping a Grid whose second child is a PanelMul page. Template parts are looked up in
 * OnApplyTemplate. The form processor must be supplied through setProc or afterTabsLoad before any
 * button, selection or exclusion handler runs, because all of them call into it. Exclusion flows
 * two ways: the tab-level Excluded flag greys and marks every page, while the per-page checkbox
 * updates one page and can exclude the whole enclosing tab. Writing and exclusion-info methods
 * then read those page flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using WpfFormsEditor.classes;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml;
using WpfFormsLib.forms;
using CommonWpfLib.utils;
using WpfFormsLib.classes.editor;
using CommonLib.util;
using System.Xml.Schema;
using CommonLib;

namespace WpfFormsLib.classes.fake
{
    public class TabControl1 : TabControl, ITabInner
    {
        protected StackPanel stackRight;
        protected System.Windows.Controls.ToolBar toolBar1;
        protected Grid gridBottom;
        DockPanel dockPanel1;
        Button btnAdd, btnCopy,btnDelete;
        protected CheckBox cbExclude;

        /// <summary>
        /// XML node this control was built from, handed over by TabControlFake.getElement through
        /// setNode and exposed read-only by Node.
        /// </summary>
        XmlNode nn;
        protected FormProcGeneric proc;
        public TabControl1()
        {
            // The handler uses the buttons and checkbox assigned in OnApplyTemplate, so the
            // template has to be applied before selection changes are processed.
            SelectionChanged += new SelectionChangedEventHandler(TabControl1_SelectionChanged);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template must define every named part looked up here; a missing one leaves the
            // field null and the following event subscription throws.
            btnAdd = GetTemplateChild("btnAdd") as Button;
            btnAdd.Click += new RoutedEventHandler(btnAdd_Click);

            cbExclude = GetTemplateChild("cbExclude") as CheckBox;
            cbExclude.Click += new RoutedEventHandler(cbExclude_Click);

            btnCopy = GetTemplateChild("btnCopy") as Button;
            btnCopy.Click +=new RoutedEventHandler(btnCopy_Click);

            btnDelete = GetTemplateChild("btnDelete") as Button;
            btnDelete.Click += new RoutedEventHandler(btnDelete_Click);

            toolBar1 = GetTemplateChild("toolBar1") as ToolBar;
            dockPanel1 = GetTemplateChild("dockPanel1") as DockPanel;
            gridBottom = GetTemplateChild("gridBottom") as Grid;
            stackRight = GetTemplateChild("stackRight") as StackPanel;
        }

        public bool IsClonable { get; set; }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                delete();
            }
            catch (Exception ex)
            {
                engineLib.runEx(ex);
            }
        }

        /// <summary>
        /// Virtual so subclasses can change deletion; the result is whatever the processor reports
        /// for removing this tab.
        /// </summary>
        protected virtual bool delete()
        {
           return proc.deleteTab(this);
        }

        /// <summary>
        /// Passed as a callback to clonePageByScroll: counts the pages in this control that share
        /// the given page's tag name and lets the processor format that count in brackets for the
        /// new tab.
        /// </summary>
        string getCount(PanelMul p)
        {
            PanelMul[] panels = proc.getRazdelsByTagName(this,p.TagName);
            string cnt = proc.getCounteredInBrackets1(panels.Length);
            return cnt;
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            addOrCopyPage(false);
        }

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            addOrCopyPage(true);
        }

        public static void setCustomTemplate(TabItem t)
        {
            t.Template = TabControlFake.getTemplateForTabItem();
        }

        /// <summary>
        /// Clones the page shown in the selected tab, whose content is its ScrollViewer; isCopy
        /// tells the processor whether to copy the entered data or add a fresh page. Any exception
        /// is reported through engineLib.runEx and null is returned.
        /// </summary>
        protected virtual TabItem addOrCopyPage(bool isCopy)
        {
            try
            {
                ScrollViewer sc = this.SelectedContent as ScrollViewer;
                TabItem newItem = proc.clonePageByScroll(sc, isCopy,getCount, true);
                return newItem;
            }
            catch (Exception ex)
            {
                engineLib.runEx(ex);
                return null;
            }

        }

        private void cbExclude_Click(object sender, RoutedEventArgs e)
        {
            exclude1();
        }

        /// <summary>
        /// Applies the checkbox state to the selected page: grey background when excluded, white
        /// otherwise, then the page flag, then the processor notification.
        /// </summary>
        protected virtual void exclude1()
        {
            PanelMul p = getPanelFromTab(tabItemCurr);
            bool excl = cbExclude.IsChecked == true;

            ScrollViewer sc = tabItemCurr.Content as ScrollViewer;
            if (excl) sc.Background = PanelMul.getLightGrey();
            else sc.Background = Brushes.White;
            p.Excluded = excl;
            proc.OnPanelExcluding(p);

            // Counts over all pages, so it can be compared directly with Items.Count.
            int cntEx = getExcludedCount();

           

            // When every page is now excluded and the tab is not required, the enclosing filling
            // panel excludes its own current tab; for example 3 pages with 3 excluded triggers
            // this, while 2 of 3 does not.
            if (cntEx == Items.Count && !Required)
            {
                PanelNabivalka nab = PanelNabivalka.getPanelAsParent(this);
                nab.ExcludeCurrentTabItem();
            }
        }

        private int getExcludedCount()
        {
            int x = 0;
            processPanels((p,i) =>
                              {
                                  if (p.Excluded)
                                  {
                                      x++;
                                  }
                              });
            return x;
        }

        /// <summary>
        /// Null when nothing is selected or the selected item is not a TabItem.
        /// </summary>
        TabItem tabItemCurr
        {
            get { return SelectedItem as TabItem; }
        }

        void TabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabItemCurr == null) //kogda occures skakachka tabov
                return;
            PanelMul p = getPanelFromTab(tabItemCurr);
            // Add, copy and delete are enabled only for clonable pages; setExclude runs before
            // IsExcludable and Excluded are read so the checkbox shows the page's refreshed state.
            btnAdd.IsEnabled = btnCopy.IsEnabled = p.IsClonable;
            btnDelete.IsEnabled = p.IsClonable;
            p.setExclude();
            cbExclude.IsEnabled = p.IsExcludable;
            cbExclude.IsChecked = p.Excluded;
            if (proc.Nabivalka!=null) proc.Nabivalka.turnOffRazdelButts();
         
        }

        /// <summary>
        /// Links every later page to the first one: the first page gets a new GUID as NameRef, and
        /// each following page gets that GUID as Ref plus a rising ZIndex. With three pages the
        /// second gets "100" and the third "200"; the first page keeps its ZIndex because the loop
        /// starts at 1.
        /// </summary>
        internal void resetChildren() {
            PanelMul main = getPanelFirst();
            string nr = Guid.NewGuid().ToString();
            main.NameRef = nr;
            List<PanelMul> list = getPanels();
            int zIndex = 100;
            for (int i = 1; i < list.Count; i++)
            {
                PanelMul p = list[i];
                p.ZIndex = zIndex.ToString();
                zIndex += 100;
                p.Ref =  nr;
            }
        }

        public bool IsExcludable
        {
            get; set;
        }

        public List<PanelMul> getPanels()
        {
            return getPanels(false);
        }

        /// <summary>
        /// With onlyActive false every page is returned in tab order; with true, excluded pages are
        /// skipped.
        /// </summary>
        public List<PanelMul> getPanels(bool onlyActive) {
            List<PanelMul> list = new List<PanelMul>();
            for (int i = 0; i < this.Items.Count; i++) {
                TabItem ti = Items[i] as TabItem;
                PanelMul p = getPanelFromTab(ti);
                if (!p.Excluded || !onlyActive) list.Add(p);
            }
            return list;
        }

        /// <summary>
        /// Follows the layout made by TabControlFake.getGridForPage, where a Border is child 0 and
        /// the page is child 1; a tab with other content makes one of these casts yield null.
        /// </summary>
        protected PanelMul getPanelFromTab(TabItem t)
        {
            ScrollViewer scroll = t.Content as ScrollViewer;
            Grid g = scroll.Content as Grid;
            PanelMul p = g.Children[1] as PanelMul;
            return p;
        }

        /// <summary>
        /// Null when every page is excluded or there are no tabs.
        /// </summary>
        public PanelMul PanelLastIncluded
        {
            get
            {
                List<PanelMul> list = getPanels(true);
                if (list.Count == 0) return null;
                else return list.Last();
            }
        }

        /// <summary>
        /// Reads the page of the last tab whatever its exclusion state.
        /// </summary>
        public PanelMul PanelLast
        {
            get
            {
                return getPanelFromTab(Items[Items.Count - 1] as TabItem);
            }
        }

        /// <summary>
        /// Null when every page is excluded or there are no tabs.
        /// </summary>
        public PanelMul PanelFirstIncluded
        {
            get { List<PanelMul> list = getPanels(true);
                if (list.Count == 0) return null;
                else return list.First();
            }
        }

        public PanelMul PanelFirst
        {
            get
            {
                return getPanelFirst();
            }
        }

        public PanelMul getPanelFirst()
        {
            // Returns null when there are no tabs instead of indexing into an empty collection.
            if (Items.Count == 0) return null;
            else return getPanelFromTab(Items[0] as TabItem);
        }

        public XmlNode Node
        {
            get { return nn; }
        }

        internal void setNode(XmlNode nodeInit)
        {
            nn = nodeInit;
        }

        public bool IsHasUnion
        {
            // True only when Union holds some non-whitespace text.
            get { return !string.IsNullOrWhiteSpace(Union); }
        }

        public string Union
        {
            get; set;
        }

        /// <summary>
        /// Tab-level exclusion flag; its setter also disables the dock panel from the template and
        /// pushes the state to the pages.
        /// </summary>
        bool excl;
        public bool Excluded
        {
            get
            {
                return excl;
            }
            set
            {
                excl = value;
                dockPanel1.IsEnabled = !excl;
                setExclude();
            }
        }

        /// <summary>
        /// Marks the enclosing TabItem, if this control sits inside one, as active or inactive.
        /// Then every page is first greyed; when the tab is excluded each page is marked excluded,
        /// otherwise pages not initially excluded are re-included through the virtual hook and
        /// turned white again, while initially excluded pages stay grey. Finally the checkbox is
        /// synced to the tab flag.
        /// </summary>
        public void setExclude()
        {
            var a = CommonHelper.getAncestor(typeof(TabItem),this);
            if (a != null)
            {
                TabItem ti = a as TabItem;
                FormProcGeneric.setActivityToTab(ti, excl);
            }

            // Index i matches the Items index because processPanels walks all pages in tab order.
            processPanels((p,i) => {
                ((Items[i] as TabItem).Content as ScrollViewer).Background = PanelMul.getLightGrey();
                    if (excl)
                    {
                        p.Excluded = true;
                    }
                    else
                    {
                        if (!p.IsInitiallyExcluded)
                        {
                            setExcludeToChildPanel(p);
                            ((Items[i] as TabItem).Content as ScrollViewer).Background = Brushes.White;
                        }
                    }
                });
            cbExclude.IsChecked = excl;
        }

        /// <summary>
        /// Hook for re-including a page when its tab is re-included; subclasses may do more than
        /// clear the flag.
        /// </summary>
        protected virtual void setExcludeToChildPanel(PanelMul p)
        {
            p.Excluded = false;
        }

        /// <summary>
        /// Writes each page's tags unless the page has a Ref, which ties it to the first page, or
        /// unless it is excluded outside database save/load mode; for example an excluded page is
        /// still written when IsDatabaseSaveLoad is true.
        /// </summary>
        public virtual void write(XmlTextWriter w, FormProcGeneric proc, System.Text.StringBuilder sb)
        {
            foreach (TabItem ti in this.Items)
            {
                PanelMul p = getPanelFromTab(ti);
                if ((p.Excluded && !proc.IsDatabaseSaveLoad) || !string.IsNullOrWhiteSpace(p.Ref))
                {
                }else p.procTags(w, proc,sb,"");
            }
        }

        public void setProc(FormProcGeneric formProcGeneric)
        {
            this.proc = formProcGeneric;
        }

        /// <summary>
        /// Runs the action on every page, excluded or not, passing its position among the tabs.
        /// </summary>
        protected void processPanels(Action<PanelMul,int> act)
        {
            List<PanelMul> list = getPanels();
            for (int i=0;i<list.Count;i++) {
                act(list[i],i);
            }
        }

        public void setTabHeadersStates()
        {
            processPanels((p,i) =>
                              {
                                    excludeTab(p);
                              });
        }

        /// <summary>
        /// Finds the TabItem holding the page and sets that header's activity from the page's
        /// Excluded flag.
        /// </summary>
        void excludeTab(PanelMul p)
        {
            TabItem ti = FormProcGeneric.getTabItemByElement(p);
            FormProcGeneric.setActivityToTab(ti,p.Excluded);
        }

        public static TabControl getNearestTab(FrameworkElement tb)
        {
            var tab = CommonHelper.getAncestor(typeof(TabControl), tb);
            if (tab == null) return null;
            else return tab as TabControl;
        }

        /// <summary>
        /// In database save/load mode the tab is always written; otherwise it is written only if at
        /// least one page has text, so a tab whose pages are all empty, or that has no pages, gives
        /// false.
        /// </summary>
        internal bool IsGoodToWrite()
        {
            if (proc.IsDatabaseSaveLoad) return true;

            bool hasText = false;
            processPanels((p,i) => { if (!p.IsEmptyText) hasText = true; });
            return hasText;
        }

        /// <summary>
        /// Reads what writeExcludeInfo produced: the required "excl" attribute, parsed from the
        /// "True" or "False" that bool.ToString writes. Setting Excluded first applies the
        /// tab-level state to all pages, and only then does the processor load per-page exclusion
        /// from the "excludedPages" child.
        /// </summary>
        public void loadExcludeInfo(XmlNode n)
        {
           XmlAttribute attr = n.Attributes["excl"];
           Excluded = bool.Parse(attr.Value);
           XmlNode nn = n.SelectSingleNode("excludedPages");
           proc.loadExclPages(nn, this);
        }

        /// <summary>
        /// Writes a "tab" element with the tab flag and, as "descr", the Tag of the enclosing
        /// TabItem, which TabControlFake.getElement sets to the header text; the processor writes
        /// the page exclusions inside it.
        /// </summary>
        internal void writeExcludeInfo(XmlTextWriter w)
        {
            w.WriteStartElement("tab");
            w.WriteAttributeString("excl", Excluded.ToString());
            TabItem ti = FormProcGeneric.getTabItemByElement(this);
            w.WriteAttributeString("descr", ti.Tag as string);
            proc.writeTopPagesExcluding(w, this);
            w.WriteEndElement();
        }

        internal void includeAllPages()
        {
            processPanels((p, i) => { p.Excluded = false; });
        }

        public void setTabOrders()
        {
            foreach (TabItem ti1 in Items)
            {
                proc.setTabOrder(ti1);
            }
        }

        /// <summary>
        /// False here; subclasses can override it to opt out of the automatic XML load.
        /// </summary>
        public virtual bool IsPassAutoXmlLoad
        {
            get { return false; }
        }

        public virtual void afterXmlLoad(XmlNode nMain, FormProcGeneric proc)
        {
         
        }

        /// <summary>
        /// Called by TabControlFake.getElement once all tabs are added, so the processor is
        /// available to the handlers.
        /// </summary>
        public virtual void afterTabsLoad(FormProcGeneric proc1)
        {
            this.proc = proc1;
        }

        public PanelMul getPanelByTagName(string tagName)
        {
            List<PanelMul> list = getPanelsByTagName(tagName);
            if (list == null || list.Count == 0) return null;
            else return list[0];
        }

        /// <summary>
        /// Returns null rather than an empty list when no page has the tag; getPanelByTagName
        /// handles both cases.
        /// </summary>
        public List<PanelMul> getPanelsByTagName(string tagName)
        {
            List<PanelMul> list = getPanels();
            List<PanelMul> f = list.Where(a => a.TagName == tagName).ToList();
            if (f.Count > 0) return f;
            else return null;
        }

        public bool Required { get; set; }

        /// <summary>
        /// Lets each excluded page reapply its own exclusion; included pages are left untouched.
        /// </summary>
        internal void resetExclude()
        {
            processPanels((p, i) =>
            {
                if (p.Excluded) {
                    p.setExclude();
                  
                }
            });
        }
    }
}
