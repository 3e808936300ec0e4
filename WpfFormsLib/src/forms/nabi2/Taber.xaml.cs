/*
 * Builds a tab strip from XML, with one button per tab element; clicking a button shows that tab's
 * content in border1. If the tab's first child is a GridSplittered2 element, a grid is built from
 * it. Any other child becomes a nested Taber, so tabs nest recursively. init opens the first tab
 * by calling the click handler directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace WpfFormsLib.forms.nabi2
{
    public partial class Taber : UserControl
    {
        FormProcGeneric proc;

        public Taber()
        {
            InitializeComponent();
        }

        public void init(System.Xml.XmlNode n1, FormProcGeneric proc1)
        {
            proc = proc1;
            System.Xml.XmlNodeList l = n1.SelectNodes("tab");

            foreach (System.Xml.XmlNode n in l)
            {
                // Tabs without a text attribute get the caption unknown.
                string tabText = CommonLib.XmlUtils.ReadAttr(n, "text", "unknown");

                Button2 b = new Button2();
                // The node is kept on the button because b_Click rebuilds the content from it on
                // every click.
                b.setNode(n);
                b.Click += new RoutedEventHandler(b_Click);
                b.Content = tabText;
                wrap1.Children.Add(b);
            }

            if (wrap1.Children.Count == 0)
                return;

            Button2 b1 = wrap1.Children[0] as Button2;
            // Passing null for the event args works because b_Click never reads them.
            b_Click(b1, null);

        }

        void b_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button2 b = sender as Button2;
                System.Xml.XmlNode nButt = b.getNode();
                // Only the first child counts. A tab element with no children fails here, and the
                // exception is shown in the message box.
                System.Xml.XmlNode n = nButt.ChildNodes[0];
                if (n.Name.Equals("GridSplittered2"))
                {
                    excludeScroll(false);
                    WpfFormsLib.classes.fake.GridSplittered2 g2 = new WpfFormsLib.classes.fake.GridSplittered2();
                    g2.initFromXml(n);
                    FrameworkElement f = g2.getElement(proc);
                    border1.Child = f;
                    // Fixed width for grid content; the nested-tab branch leaves the width as it
                    // was.
                    border1.Width = 800;
                }
                else
                {
                    // The outer scroll viewer is disabled and the nested one enabled, so only the
                    // innermost Taber scrolls.
                    excludeScroll(true);
                    Taber tbtTab1 = new Taber();
                    tbtTab1.init(n, proc);
                    tbtTab1.excludeScroll(false);
                    border1.Child = tbtTab1;
                }
            }
            catch (Exception x)
            {
                MessageBox.Show(x.ToString());
            }
        }

        /// <summary>
        /// true disables both scrollbars. false always shows the vertical bar and shows the
        /// horizontal one only when needed.
        /// </summary>
        private void excludeScroll(bool excl)
        {
            if(excl)
            {
                scroll1.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                scroll1.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
            else
            {
                scroll1.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                scroll1.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
        }
    }
}
