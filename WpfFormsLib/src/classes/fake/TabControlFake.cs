using System;
using System.Collections.Generic;
using WpfFormsEditor.classes;
using System.Windows.Controls;
using System.Windows;
using CommonLib.util;
using WpfFormsLib.classes.editor;
using System.Windows.Media;
using System.Xml;
using WpfFormsLib.forms;
using CommonWpfLib.utils;

namespace WpfFormsLib.classes.fake
{
    public class TabControlFake : TabControl, IFake, IElement, ITabInner
    {
        /// <summary>
        /// Raised with true whenever the union text or any of the checkboxes changes, letting
        /// listeners mark the document modified.
        /// </summary>
        public event Action<bool> setMody1 = null;
        public TextBox tbUnion;
        CheckBox cbExcludable, cbExcluded, cbIsClonable,cbReq;

        /// <summary>
        /// ApplyTemplate runs OnApplyTemplate right away, so the checkbox fields exist before the
        /// flag properties are set, for example by initFromXml.
        /// </summary>
        public TabControlFake()
        {
            ControlTemplate t = engineLib.getControlTEmplate("TabControlFakeTemplate");
            if (t != null) Template = t;
            ApplyTemplate();
        }

        public string MyType
        {
            get { return GetType().Name; }
        }

        XmlNode nodeInit;
        /// <summary>
        /// Same result as PanelFirst: the grid inside the first tab's wrapper. Both require at
        /// least one tab.
        /// </summary>
        public GridSplittered2 getPanelFirst()
        {
            StackPanel sp = engineEdit.getMainElementOfTab(Items[0] as TabItem) as StackPanel;
            GridWrapper gr =  sp.Children[0] as GridWrapper;
            return gr.getTable();
        }
        public GridSplittered2 PanelFirst
        {
            get {
                TabItem ti = Items[0] as TabItem;

                FrameworkElement el = engineEdit.getMainElementOfTab(ti);
                StackPanel sp = el as StackPanel;
                GridWrapper gr = sp.Children[0] as GridWrapper;
                GridSplittered2 g = gr.getTable();
                return g;



            }
        }

        /// <summary>
        /// Style table used by initFromXml to set grid paddings, so it has to be supplied before
        /// loading.
        /// </summary>
        Dictionary<string, StyleInfo> mapStyles;
        public void setMapStyles(Dictionary<string, StyleInfo> mapStyles1)
        {
            mapStyles = mapStyles1;
        }

         public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Each named part must exist in the template; the flag properties below read and write
            // these checkboxes directly.
            tbUnion = GetTemplateChild("tbTagUnion") as TextBox;
            tbUnion.TextChanged += new TextChangedEventHandler(tbUnion_TextChanged);
            cbExcludable = GetTemplateChild("cbExcludable") as CheckBox;
            cbExcludable.Click += new RoutedEventHandler(cbExcludable_Click);
            cbExcluded = GetTemplateChild("cbExcluded") as CheckBox;
            // All four checkboxes share one handler because every click only needs to signal a
            // modification.
            cbExcluded.Click += new RoutedEventHandler(cbExcludable_Click);
            cbIsClonable = GetTemplateChild("cbIsClonable") as CheckBox;
            cbIsClonable.Click += new RoutedEventHandler(cbExcludable_Click);
            cbReq = GetTemplateChild("cbRequired") as CheckBox;
            cbReq.Click += new RoutedEventHandler(cbExcludable_Click);
        }

         void tbUnion_TextChanged(object sender, TextChangedEventArgs e)
         {
             setMody();
         }

        private void cbExcludable_Click(object sender, RoutedEventArgs e)
        {
            setMody();
        }

        public bool IsExcludable
        {
            // A null IsChecked state counts as false.
            get { return cbExcludable.IsChecked == true; }
            set { cbExcludable.IsChecked = value; }
        }

        public bool IsClonable
        {
            get { return cbIsClonable.IsChecked == true; }
            set { cbIsClonable.IsChecked = value; }
        }

        public bool Excluded
        {
            get { return cbExcluded.IsChecked == true; }
            set { cbExcluded.IsChecked = value; }
        }

        public bool Required
        {
            get { return cbReq.IsChecked == true; }
            set { cbReq.IsChecked = value; }
        }
        void setMody()
        {
            if (setMody1!=null) setMody1(true);
        }


         public string Id
        {
            get;  set;
        }

        public string TagName
        {
            get;
            set;
        }

        public bool Pass
        {
            get;

            set;
        }

        public bool Invisible
        {
            get;
            set;
        }

        public string Ref
        {
            get;
            set;
        }

        public void light(bool en) { }

        /// <summary>
        /// Fills the control from XML: the union attribute goes into the text box, the ITabInner
        /// properties are read by PropHelper, and each "tab/GridSplittered2" child becomes a tab.
        /// For example a node with two "tab" children named A and B yields tabs A and B, each
        /// wrapping its own grid.
        /// </summary>
        public void initFromXml(System.Xml.XmlNode n) {
            XmlAttribute unionAtt = n.Attributes["union"];
            if (unionAtt != null && tbUnion != null)
            {
                tbUnion.Text = unionAtt.Value;
            }
            PropHelper.initFromXmlNode(typeof(ITabInner), this, n);

            XmlNodeList nodes1 = n.SelectNodes("tab/GridSplittered2");
            foreach (XmlNode n1 in nodes1)
            {
                TabItem tabItem = new TabItem();
                
                // The parent "tab" element must carry a "name" attribute; it becomes the editable
                // header.
                tabItem.Header = PanelEditTabHeader.createTabHeader(n1.ParentNode.Attributes["name"].Value);

                ScrollViewer scroll = new ScrollViewer();
                StackPanel sp = new StackPanel();
                GridSplittered2 gr = new GridSplittered2();
                gr.initFromXml(n1);
                gr.setPaddingsFromStyles(mapStyles);
                
                tabItem.Content = scroll;
                scroll.Content = sp;
                GridWrapper gw = new GridWrapper(gr);
                sp.Children.Add(gw);
                Items.Add(tabItem);
            };
            // Kept so getElement can hand the source node to the runtime control.
            nodeInit = n;
        }

        /// <summary>
        /// Mirrors initFromXml: the element is named after the runtime type, followed by the union
        /// attribute, the ITabInner properties, and one named "tab" element per tab wrapping its
        /// grid's XML.
        /// </summary>
        public void writeXml(System.Xml.XmlTextWriter w) {
            string t = GetType().Name;
            w.WriteStartElement(t);

            if (tbUnion != null) w.WriteAttributeString("union", tbUnion.Text);
            PropHelper.writePropsOfInterface(w, typeof(ITabInner), this);

            for (int i = 0; i < Items.Count; i++)
            {
              
                TabItem ti = Items[i] as TabItem;
                w.WriteStartElement("tab");
                string tabName;
                // A header may be a plain string or the editable header control, and both forms
                // give the tab name.
                if (ti.Header is string) tabName = ti.Header as string;
                else tabName = (ti.Header as PanelEditTabHeader).Text;
                w.WriteAttributeString("name", tabName);
                GridSplittered2 g = getGridFromTabItem(ti);
                g.writeXml(w);
                
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        Panel getPanelFromTabItem(TabItem ti)
        {
            ScrollViewer sc = ti.Content as ScrollViewer;
            Panel g = sc.Content as Panel;
            return g;
        }

        /// <summary>
        /// Relies on the grid wrapper being the first child of the tab's panel, as initFromXml
        /// builds it.
        /// </summary>
        GridSplittered2 getGridFromTabItem(TabItem ti)
        {
            Panel g = getPanelFromTabItem(ti);
            GridWrapper gw = g.Children[0] as GridWrapper;
            GridSplittered2 gs = gw.getTable();
            return gs;
        }

        /// <summary>
        /// Builds the page layout for a runtime tab: an auto-height row holding a Border and a
        /// second row holding the page. Because the Border is added first, the page is always child
        /// 1, which TabControl1.getPanelFromTab relies on. For DirFns and DirPfr directories a
        /// PanelMul page takes its width from the processor with 800 as the fallback, and a Border
        /// gets 800. Every element except a nested TabControl1 gets a white background.
        /// </summary>
        public static Grid getGridForPage(FrameworkElement el, FormProcGeneric proc)
        {
            Grid g = new Grid();
            g.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            g.RowDefinitions.Add(new RowDefinition());
            g.Children.Add(new Border());
            g.Children.Add(el);
            Grid.SetRow(el, 1);
      

            if (proc.Dir is WpfFormsLib.classes.nabivalka.dirs.DirFns || proc.Dir is WpfFormsLib.classes.nabivalka.dirs.DirPfr)
            {
                double x = 800;
                if (el is PanelMul)
                {
                    XmlNode nn = ((PanelMul)el).getGridNode();
                    x = proc.getPageWidthFromTab(nn, 800d);
                    g.Width = x;
                }
                else if (el is Border)
                {
                    g.Width = x;
                }
            }

            if (!(el is TabControl1)) g.Background = System.Windows.Media.Brushes.White;
           
            return g;
        }

        public static ControlTemplate getTemplateForTabItem()
        {
            ControlTemplate t = engineLib.getControlTEmplate("templTabControl1Item");
            return t;
        }

        public FrameworkElement getElement(FormProcGeneric proc)
        {
            FrameworkElement fe1 = proc.getElementFromIFake(this);
            TabControl1 tc ;
            if (fe1 == null) tc = new TabControl1();
            else tc = (TabControl1)fe1;
            ControlTemplate t = engineLib.getControlTEmplate("templTabControl1");
            tc.Template = t;
            // The template is applied before the properties are copied because TabControl1's
            // Excluded setter uses the dock panel and checkbox found in its template.
            tc.ApplyTemplate();

            List<string> l = PropHelper.GetAllPropsOfInterfaceAsStrings(typeof(ITabInner));
            AttribFakeGeneric.ExchangeProps(l, tc, this, false);
            tc.setNode(nodeInit);
            tc.Union = tbUnion.Text;
            for (int i = 0; i < Items.Count; i++)
            {
                TabItem ti = Items[i] as TabItem;
                GridSplittered2 g = getGridFromTabItem(ti);
                TabItem newTab = new TabItem();
                newTab.Template = getTemplateForTabItem();
                newTab.ApplyTemplate();
                string hdr;
                // Here the header has to be the editable header control; a plain string header
                // leaves hdr unread and throws.
                hdr = (ti.Header as PanelEditTabHeader).Text;
                newTab.Header = FormProcGeneric.createTabHeaderPanel(hdr);
                // The header text stored in Tag is later written by TabControl1.writeExcludeInfo
                // as "descr".
                newTab.Tag = hdr;

                FrameworkElement fronPanel = g.getElement(proc);
                ScrollViewer scroll = new ScrollViewer();
                scroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                scroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                // Pages start grey; TabControl1's exclusion logic turns included pages white.
                scroll.Background = PanelMul.getLightGrey();
                Grid gg = getGridForPage(fronPanel,proc);
                scroll.Content = gg;
                newTab.Content = scroll;
                newTab.IsSelected = false;
                tc.Items.Add(newTab);
            }
            tc.afterTabsLoad(proc);
            return tc;

        }

        /// <summary>
        /// Serializes to a string through the same writeXml used for saving.
        /// </summary>
        public string getSerialized()
        {
            string s = GridSplittered2.getSer(w => { writeXml(w); });
            return s;
        }

        /// <summary>
        /// Replaces everything on the selected tab's panel with the given wrapper, so that tab's
        /// grid becomes the wrapped one.
        /// </summary>
        public void ReplaceRootFromClipboard(GridWrapper wr)
        {
            TabItem tiFirst = SelectedItem as TabItem;
            Panel pan = getPanelFromTabItem(tiFirst);
            pan.Children.Clear();
            pan.Children.Add(wr);
        }

        /// <summary>
        /// Editor-side twin of TabControl1.resetChildren: the first tab's grid gets a new GUID as
        /// NameRef, and each later grid gets it as Ref with ZIndex "100", "200" and so on.
        /// </summary>
        public void resetPages()
        {
            string bindRef = Guid.NewGuid().ToString();
            GridSplittered2 grFirst = getGridFromTabItem(Items[0] as TabItem);
            grFirst.NameRef = bindRef;
            int zIndex = 100;;
            for (int i = 1; i < Items.Count; i++)
            {
                GridSplittered2 g1 = getGridFromTabItem(Items[i] as TabItem);
                g1.Ref = bindRef;
                g1.ZIndex = zIndex.ToString();
                zIndex += 100;
            }
        }
    }
}
