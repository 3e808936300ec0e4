/*
 * Builds a tabbed on-screen preview of an XSLT stylesheet. readXslt loads the file, finds the root
 * template and walks it recursively through readOne. A "p" element opens a new tab page, a "table"
 * becomes a GridXsl, and spans become text Runs or TextBoxes that show a value-of path.
 * listContext acts as a stack of the enclosing for-each selects, so each TextBox shows the full
 * path. Clicking a grid highlights it and stores it in currGrid, which getGridXsl and the
 * show-XAML button read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using CommonWpfLib.components;
using System.Xml.Serialization;
using CommonWpfLib.forms;
using CommonWpfLib.utils;
using CommonLib;

namespace CommonWpfLib.xsl
{
    public partial class XslLoader : UserControl
    {
        /// <summary>
        /// Set only by bord_MouseDown, so it stays null until the user clicks a grid.
        /// </summary>
        private GridXsl currGrid = null;

        public XslLoader()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The result can be passed back to readXslt(file, index) to reopen the same page after a
        /// reload.
        /// </summary>
        public int getLastTabPage()
        {
            return tab1.SelectedIndex;
        }

        private void log(string s)
        {
        }

        /// <summary>
        /// возвращает все гриды из вкладок, порядок стандартный
        /// </summary>
        /// <returns></returns>
        public List<GridXsl> getAllGrids1()
        {
            var res = new List<GridXsl>();
            // Tabs are visited in order, so the list follows page order with at most one grid per
            // page.
            foreach (TabItem ti in tab1.Items)
            {
                var sv = ti.Content as ScrollViewer;
                var sp = sv.Content as StackPanel;
                // Each page built by getNewPAge holds a header StackPanel at index 0 and the
                // content panel at index 1; the first grid among its children is taken, and a
                // page without a grid adds nothing.
                var sp1 = sp.Children[1] as StackPanel;
                var g = sp1.Children.OfType<GridXsl>().FirstOrDefault();
                if (g != null) res.Add(g);
            }
            return res;
        }

        public GridXsl getGridXsl()
        {
            if (currGrid == null) return null;
            else return currGrid;
        }

        /// <summary>
        /// Читает Xsl-шаблон с последней открытой вкладки
        /// </summary>
        /// <param name="s"></param>
        public void readXslt(string s)
        {
            // Passing -1 leaves the first page selected.
            readXslt(s, -1);
        }


        /// <summary>
        /// читает xsl-шаблон
        /// </summary>
        /// <param name="xslFilename">имя файла с xsl-шаблоном</param>
        /// <param name="indexLast">индекс страницы, которая откроется</param>
        public void readXslt(string xslFilename, int indexLast)
        {
            try
            {
                log("открываем файл " + xslFilename);
                // Existing pages are removed first, so a reload replaces them and the "стр. N"
                // headers restart at 1.
                tab1.Items.Clear();
                XmlDocument doc = new XmlDocument();
                doc.Load(xslFilename);

                // The namespace manager lets the "xsl:" prefix in the query resolve to the XSLT
                // namespace whatever prefix the stylesheet itself uses.
                XmlNamespaceManager nsmanager = new XmlNamespaceManager(doc.NameTable);
                nsmanager.AddNamespace("xsl", "http://www.w3.org/1999/XSL/Transform");

                // Only the template matching "/" is walked. If there is none, node is null,
                // readOne throws, and runEx reports the error.
                XmlNode node = doc.DocumentElement.SelectSingleNode("xsl:template[@match='/']", nsmanager);
                List<string> listContext = new List<string>();
                readOne(node, null, listContext);
                if (tab1.Items.Count > 0) tab1.SelectedIndex = 0;


                tbFilename.Text = xslFilename;
                // A caller-supplied index overrides the default first page.
                if (indexLast != -1)
                    tab1.SelectedIndex = indexLast;
            }
            catch (Exception ex)
            {
                // Any failure during loading or parsing is shown as the full exception text, and
                // the pages already built stay on screen.
                runEx(ex);
            }
        }

        private void runEx(Exception ex)
        {
            MessageBox1.Show(ex.ToString(), 1);
        }

        /// <summary>
        /// Держит список всех вложенных элементов типа Grid из всех панелей
        /// Как следует из вики - вызывать только для всего приложения, иначе не определяется
        /// https://msdn.microsoft.com/en-us/library/system.windows.media.visualtreehelper.getchild.aspx
        /// </summary>
        /// <returns></returns>
        public List<GridXsl> getAllGrids()
        {
            var res = new List<GridXsl>();

            // Every GridXsl that CommonHelper.processAllChild reports under this control is
            // collected, in the order it reports them.
            CommonHelper.processAllChild<GridXsl>(this, g => res.Add(g), false);
            return res;
        }

        /// <summary>
        /// читает 1 узел узел
        /// </summary>
        /// <param name="currentPanel">панель, на которую добавятся новые контролы</param>
        private void readOne(XmlNode n1, Panel currentPanel, List<string> listContext)
        {
            // This is a separate if, not part of the chain below, so a "p" node also falls through
            // to the last branch and its children are read onto the new page.
            if (n1.Name == "p")
            {
                // новая вкладка
                currentPanel = getNewPAge();
            }
            if (n1.Name == "table")
            {
                // GridXsl receives readOne as a callback, so cell contents are read with the same
                // rules and the same listContext.
                var grid = new GridXsl(n1, listContext, readOne);

                grid.Background = Brushes.LightGray;
                // Every grid gets the click handler that makes it the current selection.
                grid.MouseDown += new MouseButtonEventHandler(bord_MouseDown);
                grid.Margin = new Thickness(10);

                // A table met before any "p" would have no panel, so a page is created for it
                // here; loose spans among children get the same fallback below, while a span node
                // read directly needs a panel already.
                if (currentPanel == null) currentPanel = getNewPAge();
                currentPanel.Children.Add(grid);
            }
            else if (n1.Name == "span")
            {
                // A span read directly becomes its own TextBlock if it is text, or is added as is
                // if it is a TextBox.
                var sp = getSpan(n1, listContext);
                if (sp is Inline)
                {
                    TextBlock tb1 = getBlockFromInlines(new List<Inline> { sp as Inline });
                    currentPanel.Children.Add(tb1);
                }
                else
                    currentPanel.Children.Add(sp as FrameworkElement);
            }
            else if (n1.Name == "xsl:apply-templates" && n1.Attributes.Count == 0)
            {
                // A bare apply-templates is shown as red placeholder text naming the element. One
                // with attributes falls through to the last branch instead.
                currentPanel.Children.Add(new TextBlock() { Text = n1.Name, Foreground = Brushes.Red });

            }
            else
            {
                // getChildren merges consecutive spans into WrapPanels and passes every other
                // child node through unchanged, keeping document order.
                var children = getChildren(n1, listContext);
                foreach (var nn1 in children)
                {
                    if (nn1 is WrapPanel)
                    {
                        if (currentPanel == null) currentPanel = getNewPAge();
                        currentPanel.Children.Add(nn1 as WrapPanel);
                    }
                    else
                    {
                        XmlNode nn = nn1 as XmlNode;

                        // A for-each select is pushed before descending and popped afterwards, so
                        // value-of paths inside it see the outer selects first. For example,
                        // for-each "a/b" containing for-each "c" containing value-of "d/e" gives
                        // the text a/b\c\d\e.
                        var folder1 = getForeachSelect(nn);

                        if (folder1 != null) { log("входим в шаблон " + folder1); listContext.Add(folder1); }
                        readOne(nn, currentPanel, listContext);
                        if (folder1 != null) listContext.RemoveAt(listContext.Count - 1);
                    }
                }
            }
        }

        private void bord_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var bord1 = sender as GridXsl;
            // Every GridXsl found is reset to gray first, so only the clicked one ends up green.
            var allBords = CommonHelper.getAllChild(this, false);
            foreach (var edx in allBords)
            {
                if (edx is GridXsl)
                {
                    (edx as GridXsl).Background = Brushes.LightGray;
                }
            }
            bord1.Background = Brushes.Green;
            currGrid = bord1;
            // Marking the event handled stops it bubbling further. An enclosing GridXsl's handler
            // therefore does not run and take the selection away from the inner grid.
            e.Handled = true;
        }

        private string getForeachSelect(XmlNode n)
        {
            if (n.Name == "xsl:for-each")
            {
                XmlAttribute attrSelect = n.Attributes["select"];
                // A select of "$XML" adds no level to the path.
                if (attrSelect.Value == "$XML") { return null; }
                else return attrSelect.Value;
            }
            else return null;
        }

        /// <summary>
        /// если длина inList>0, создается TextBlock и добавляется в wrap. Затем список очищается
        /// </summary>
        /// <param name="list"></param>
        /// <param name="wrap"></param>
        private void addInlinesIfNeeded(List<Inline> list, WrapPanel wrap)
        {
            if (list.Count > 0)
            {
                TextBlock tb1 = getBlockFromInlines(list);
                wrap.Children.Add(tb1);
                // The list is emptied after the flush, so the next text group starts fresh and
                // these inlines stay only in the new TextBlock.
                list.Clear();
            }
        }

        /// <summary>
        /// возвращает панели
        /// </summary>
        /// <param name="nn"></param>
        /// <param name="listContext"></param>
        private List<object> getChildren(XmlNode nn, List<string> listContext)
        {
            // For example, children text-span, text-span, br inside td, value-of span, table give:
            // two Runs and a LineBreak flushed into one TextBlock when the TextBox arrives, then
            // [WrapPanel(TextBlock, TextBox), table node].
            XmlNodeList children = nn.ChildNodes;
            var oList = new List<object>();
            if (children.Count == 0) return oList;

            WrapPanel wrap = new WrapPanel();
            List<Inline> inList = new List<Inline>();
            foreach (XmlNode n2 in children)
            {
                if (n2.Name == "span")
                {
                    object sp = getSpan(n2, listContext);
                    if (sp is Inline)
                    {
                        inList.Add(sp as Inline);
                    }
                    else
                    {
                        addInlinesIfNeeded(inList, wrap);

                        wrap.Children.Add(sp as FrameworkElement);
                    }
                }
                else if (nn.Name == "td" && n2.Name == "br")// это внутри td
                {
                    inList.Add(new LineBreak());
                }
                else
                {
                    addInlinesIfNeeded(inList, wrap);
                    // Only a non-empty wrap is emitted, and a fresh one is started so spans after
                    // this node stay after it on screen.
                    if (wrap.Children.Count > 0)
                    {
                        oList.Add(wrap);
                        wrap = new WrapPanel();
                    }
                    oList.Add(n2);
                }
            }
            // Any text still pending at the end is flushed, and a non-empty wrap is emitted last.
            addInlinesIfNeeded(inList, wrap);

            if (wrap.Children.Count > 0)
            {
                oList.Add(wrap);
                wrap = new WrapPanel();
            }
            return oList;
        }

        private TextBlock getBlockFromInlines(List<Inline> inList)
        {
            TextBlock tb1 = new TextBlock();
            foreach (Inline i1 in inList)
            {
                tb1.Inlines.Add(i1);
            }
            return tb1;
        }

        /// <summary>
        /// возвращает span
        /// внутри может быть либо текст (тогда возвращает текст)
        /// либо элемент value-of (тогда возвращает текстбокс с значением)
        /// </summary>
        /// <param name="n1"></param>
        /// <returns></returns>
        private object getSpan(XmlNode n1, List<string> listContext)
        {
            // Only the first child decides the result; any further children are ignored. An empty
            // span or an unknown first child throws, which ends the whole load in readXslt's
            // catch.
            if (n1.ChildNodes.Count > 0)
            {
                XmlNode n2 = n1.ChildNodes[0];
                if (n2.Name == "xsl:text")
                {
                    log("метка: " + n2.InnerText);
                    return new Run(n2.InnerText);
                }
                else if (n2.Name == "xsl:value-of")
                {
                    XmlAttribute attrSelect = n2.Attributes["select"];
                    if (attrSelect == null) throw new Exception(string.Format("в элементе {0} не обнаружен атрибут select", n2.Name));
                    var s = attrSelect.Value;
                    TextBox newtb = new TextBox() { Width = 200 };
                    // The context levels are joined with backslashes, and the select's slashes are
                    // also turned into backslashes. With no context, select "a/b" gives \a\b
                    // because of the leading separator.
                    var ss = String.Join(@"\", listContext.ToArray()) + @"\" + s.Replace("/", @"\");
                    newtb.Text = ss;

                    string ss0 = ss;
                    // The tooltip repeats the path so it can still be read when it is wider than
                    // the 200-unit box.
                    newtb.ToolTip = new ToolTip() { Content = ss0 };
                    return newtb;
                }
                else throw new Exception("неизвестный узел внутри спана: " + n2.Name);

            }
            throw new Exception("в спане нет потомков!");
        }

        /// <summary>
        /// возвращает новую панель, помещает ее на tabpage и на новый стэкпанел
        /// </summary>
        /// <returns></returns>
        private Panel getNewPAge()
        {
            // Each tab is laid out as ScrollViewer, then StackPanel, holding a header panel with a
            // placeholder TextBlock followed by the content panel. Only the content panel is
            // returned, and getAllGrids1 depends on this layout.
            TabItem ti = new TabItem();

            // The page number is one more than the current tab count, so the first page is "стр.
            // 1".
            string s1 = "стр. " + (tab1.Items.Count + 1).ToString();
            ti.Header = s1;
            log("добавили вкладку " + s1);
            tab1.Items.Add(ti);
            ScrollViewer sv = new ScrollViewer();
            ti.Content = sv;
            StackPanel sp = new StackPanel();
            sv.Content = sp;
            StackPanel sp1 = new StackPanel();
            TextBlock tb1 = new TextBlock() { Margin = new Thickness(5) };
            tb1.Text = "болванка для хедера";
            sp1.Children.Add(tb1);
            StackPanel newP = new StackPanel();

            sp.Children.Add(sp1);
            sp.Children.Add(newP);
            return newP;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens until a grid has been clicked. After that, the XAML of the selected
            // grid is shown through CommonHelper.showXaml.
            if (currGrid != null)
            {
                CommonHelper.showXaml(currGrid);
            }
        }
    }
}
