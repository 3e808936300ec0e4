/*
 * Gives a sortable grid domain-specific ordering and a live text filter, and provides a
 * header-configurable list column and a small hint icon. GridSort2 asks its DirGeneric which
 * columns get custom comparers and which are searchable. When the header row is added, the
 * searchable header names become column positions. reloadListFast then snapshots those cells as
 * lowercase text per data row. search matches the filter boxes against that snapshot and shows
 * only matching rows. The last filter texts are kept in engineLib.listFindLast so a rebuilt filter
 * panel restores them, and HelperFake1 turns hint text with [b] and [br] markup into a XAML
 * tooltip.
 */
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using CommonWpfLib.components.gridsort;
using WpfFormsLib.classes.nabivalka.dirs;
using CommonWpfLib.utils;
using System;
using System.Windows.Markup;
using System.Windows.Documents;
using System.Windows.Shapes;
using WpfFormsLib.forms;
using System.Windows.Input;
using System.Text;

namespace WpfFormsLib.classes
{

    

    /// <summary>
    /// Grid whose header addValues call must come before FillPanelWithFilterItems, because only
    /// that call fills headers2Filter and indices; sort and reloadListFast keep the search snapshot
    /// aligned with the current row order.
    /// </summary>
    public class GridSort2 : GridSort
    {

        /// <summary>
        /// фасттаблица строк из грида с заголовками визуалиями _HDR : или @HF:(через двоеточие) 
        /// </summary>
        private List<string[]> listFast = new List<string[]>();

        /// <summary>
        /// индексы нужных нам колонок
        /// </summary>
        private List<int> indices = new List<int>();

        /// <summary>
        /// Header texts from the header row, searched by findIndexByHeaderName.
        /// </summary>
        private string[] hdr;

        /// <summary>
        /// колонки, которые могут содержать фильтрацию
        /// </summary>
        List<string> headers2Filter=null;

        /// <summary>
        /// панель со строчками поиска
        /// </summary>
        List<TextBox> boxes = new List<TextBox>();

        /// <summary>
        /// чтобы включать и выключать кнопки над гридом
        /// </summary>
        private Action<bool> toolBarEnab;

        public GridSort2(string[] s, DirGeneric dg1)
        {
            // Dir is assigned before init(s) because the overrides in this class (sortComparer,
            // addValues) read Dir and must find it set if init reaches them.
            Dir = dg1;
            init(s);
        }

        /// <summary>
        /// метод обертки для установки всплывающих подсказок
        /// </summary>
        /// <param name="s"></param>
        /// <param name="brText"></param>
        /// <returns></returns>
        protected override FrameworkElement getTextBlock(string s, Brush brText)
        {
            // The `as` cast keeps the base element when it is a TextBlock and yields null for any
            // other element type.
            var j = base.getTextBlock(s,brText) as TextBlock;
            return j;
        }

        

        /// <summary>
        /// вернем индекс строки по комбобоксу в клеточке
        /// </summary>
        /// <param name="cb"></param>
        /// <returns></returns>
        public int getRowIndByCombo(ComboBox cb)
        {
            var chain = CommonHelper.getParentalsChain(cb);
            // Expects the combo inside a panel that sits in a Border cell; the Border carries the
            // Grid row, with 0 being the header row.
            var parB = (cb.Parent as FrameworkElement).Parent as Border;
            int r = Grid.GetRow(parB);
            return r;
        }

        /// <summary>
        /// выберем комбобокс (если он есть в строчке)
        /// </summary>
        /// <returns></returns>
        public ComboBox GetCombo()
        {
            // Uses the currently selected row.
            return GetCombo(RowCurrent);
        }

        /// <summary>
        /// корректировка для строки под курсором
        /// </summary>
        /// <returns></returns>
        public int getCorrFromRow(int r)
        {
            // The row must contain a combo; GetCombo returns null otherwise and the value is read
            // from it directly.
            var c = GetCombo(r);
            int j=getCorrFromCombo(c);
            return j;
        }

        /// <summary>
        /// получим корректировку из комбобокса
        /// </summary>
        /// <param name="comb"></param>
        /// <returns></returns>
        private int getCorrFromCombo(ComboBox comb)
        {
            // "Первичный" gives 0; "2-я корректировка" is cut to "2" and parsed as 2; a text
            // without that suffix becomes "0". A prefix that is not an integer makes int.Parse
            // throw.
            var j0 = comb.SelectedValue as string;
            if (j0 == "Первичный") return 0;
            j0 = getCorrOnlyDigit(j0);
            int k = int.Parse(j0);
            return k;
        }



        /// <summary>
        /// Число из корректировки
        /// </summary>
        /// <returns></returns>
        public static string getCorrOnlyDigit(string s)
        {
            // Returns everything before the suffix, e.g. "3-я корректировка" gives "3"; no check
            // is made that the prefix is numeric.
            int k = s.IndexOf("-я корректировка");
            if (k == -1) return "0";
            s = s.Substring(0, k);
            return s;
        }
        /// <summary>
        /// выберем комбобокс (если он есть в строчке)
        /// </summary>
        /// <returns></returns>
        public ComboBox GetCombo(int rrr)
        {
            ComboBox cb = null;
            // Visits every cell and looks only at the first child of the cell's panel; if a row
            // holds several combos, the last cell visited wins. Every cell is expected to hold a
            // Panel with at least one child.
            processElems((b, r, c) =>
            {
                if (r == rrr && ((b.Child as System.Windows.Controls.Panel).Children[0] is ComboBox))
                {
                    cb = (b.Child as System.Windows.Controls.Panel).Children[0] as ComboBox;
                }
            });
            return cb;
        }

        /// <summary>
        /// доменный объект
        /// </summary>
        public DirGeneric Dir { get; set; }

        protected override int sortComparer(ItemForSort s1, ItemForSort s2)
        {
            // Each custom comparer's result is multiplied by ord, the value getOrd gives for this
            // column, so ord's sign decides the direction.
            int ord = getOrd(s1.Col);
            string hdr = getHeaderNameByIndex(s1.Col);
            if (hdr == Dir.HDR_SROK_DEY)
            {
                return ord*Dir.compareSrokDeystvia(s1,s2);
            }
            if (hdr == Dir.HDR_DATA_RASCHETA)
            {
                return ord * Dir.compareDataRastch(s1, s2);
            }
            if (hdr == Dir.HDR_PRIM)
            {
                return ord * Dir.comparePrim(s1, s2);
            }
            if (hdr == Dir.HDR_PRIKAZ)
            {
                return ord * Dir.comparePrikaz(s1, s2);
            }

            // Cells whose main child is not a TextBlock, such as combo cells, all compare equal,
            // so the base text comparison never sees them.
            if(!(s1.ChildMain is TextBlock)) return 0;
            return base.sortComparer(s1, s2);
        }

        /// <summary>
        /// Linear scan of hdr; returns -1 when no header text equals p.
        /// </summary>
        private int findIndexByHeaderName(string p)
        {
            for (int j = 0; j < hdr.Length; j++)
            {
                if (hdr[j] == p) return j;
            }
            return -1;
        }

        /// <summary>
        /// переопределяем добавление в грид, чтобы могли установить обработчики в клеточках со стилем обычным, и 
        /// установить списке списки значений, по которым мы ищем на панели фильтрации
        /// </summary>
        /// <param name="sarr"></param>
        /// <param name="brText"></param>
        public override void addValues(string[] sarr, Brush brText,bool isHeader=false)
        {
            // The base call goes first so the row is already in the grid. Example: header
            // ["A","B","C"] with searchable headers ["C","A"] yields indices [2,0].
            base.addValues(sarr, brText,isHeader);
            if (isHeader)
            {
                //индексы того, чем мы будем фильтровать
                this.hdr = sarr;
                headers2Filter = Dir.getHeadersToSearch();
                for (int j = 0; j < headers2Filter.Count; j++)
                {
                    int index = findIndexByHeaderName(headers2Filter[j]);
                    indices.Add(index);
                }
            }
        }

        /// <summary>
        /// перезагрузка списка для быстрого поиска
        /// </summary>
        public void reloadListFast()
        {
            // With no searchable columns the snapshot is left as it was.
            if (indices != null && indices.Count > 0)
            {
                listFast.Clear();
                var m = CommonHelper.getMapOfRows(this);
                // Starts at 1 to skip the header row, so listFast[j-1] mirrors grid row j.
                for (int j = 1; j < m.Count; j++)
                {
                    var lis = CommonHelper.getCellsSorted(m[j]);
                    var list = new List<string>();
                    for (int ll = 0; ll < indices.Count; ll++)
                    {
                        var cell = lis[indices[ll]];
                        // Each cell is expected to be a Border holding a Panel whose first child
                        // is a TextBlock; text is lowercased so search is case-insensitive.
                        string s = (((cell as Border).Child as System.Windows.Controls.Panel).Children[0] as TextBlock).Text;
                        list.Add(s.ToLower());
                    }
                    listFast.Add(list.ToArray());
                }
            }
        }

        public override void sort(SortOrder so, int col)
        {
            // Sorting moves rows, so the snapshot is rebuilt; otherwise listFast positions would
            // point at the old order and search would show the wrong rows.
            base.sort(so, col);
            reloadListFast();
        }

        public void search()
        {
            var poss = new List<int>();
            var rr = rowCurr;
            // The box texts are saved first so FillPanelWithFilterItems can restore them after the
            // panel is rebuilt.
            engineLib.listFindLast.Clear();
            for (int j = 0; j < boxes.Count; j++)
            {
                engineLib.listFindLast.Add(boxes[j].Text);
            }
            // A row is kept only if every non-blank box text, lowercased, is a substring of its
            // column value; with all boxes blank every row is kept. Example: boxes ["Ab",""] and
            // listFast[2] = ["cabin","x"] keep grid row 3.
            for (int j = 0; j < listFast.Count; j++)
            {
                bool ins = true;
                for (int k = 0; k < boxes.Count; k++)
                {
                    if (string.IsNullOrWhiteSpace(boxes[k].Text)) continue;
                    string fast = listFast[j][k];
                    if (!fast.Contains(boxes[k].Text.ToLower()))
                    {
                        ins = false;
                    }

                }

                if (ins)
                    poss.Add(j + 1);
            }
            // If the selected row is not among the matches, the selection is cleared and the
            // toolbar is disabled so its actions cannot target a hidden row.
            if (!poss.Contains(rowCurr))
            {
               
                clearRowCurrent();
                if (toolBarEnab != null) toolBarEnab(false);
            }
            // Passes the matching grid row numbers to hideRows.
            hideRows(poss.ToArray());
        }

       

        

        /// <summary>
        /// Rebuilds the filter panel: a label, text box and clear button for each searchable
        /// header, in headers2Filter order. Saved texts are then restored by position and applied
        /// by search. headers2Filter must already be set by a header addValues call.
        /// </summary>
        public void FillPanelWithFilterItems(WrapPanel panelFilter,Func<Style> getStyle,Action<bool> toolBarEnab1)
        {
            this.toolBarEnab = toolBarEnab1;
            panelFilter.Children.Clear();
            boxes.Clear();
            // w is the clear button's side length and w2 the icon size inside it.
            double w = 20, w2 = 14;
            for (int j = 0; j < headers2Filter.Count; j++)
            {
                TextBlock tb = new TextBlock();
                tb.Text = headers2Filter[j];
                tb.Style=getStyle();
                panelFilter.Children.Add(tb);
                TextBox t4 = new TextBox();
                t4.Width = 100;
                panelFilter.Children.Add(t4);
                t4.KeyUp += new System.Windows.Input.KeyEventHandler(tb_KeyUp);
                t4.Style = getStyle();
                boxes.Add(t4);
                Button b = new Button();
                var im = PanelNabivalka.getImagePng("cancel");
                im.HorizontalAlignment = HorizontalAlignment.Center;
                im.VerticalAlignment = VerticalAlignment.Center;
                b.Margin = new Thickness(0, 0, 10, 0);
                b.Height = w;
                b.Width = w;
                b.Padding = new Thickness(0);
                im.Margin = new Thickness(0);
                im.Width = im.Height = w2;
                b.Content = im;
                // The Tag links the button to its box; the click handler uses the captured t4
                // directly.
                b.Tag = t4;
                panelFilter.Children.Add(b);
                // Empties this box and re-filters with the remaining boxes.
                b.Click += new RoutedEventHandler((s, e) =>
                {
                    t4.Text = "";
                    search();
                });
            }

            for (int j = 0; j < boxes.Count; j++)
            {
                // Skips boxes that have no saved text, e.g. when more searchable columns exist
                // than were saved last time.
                if (j > engineLib.listFindLast.Count - 1) continue;
                boxes[j].Text = engineLib.listFindLast[j];
            }
            // Applies the restored texts at once and saves them back into listFindLast.
            search();
        }

        /// <summary>
        /// Every key release in any filter box re-runs the whole filter.
        /// </summary>
        void tb_KeyUp(object sender, KeyEventArgs e)
        {
            var box=sender as TextBox;
            search();
        }

        protected override double getMinWidth()
        {
            // Columns here cannot shrink below 50.
            return 50;
        }

        


    }

    /// <summary>
    /// колонка со стилем и предварительным добавлением стиля в собственность
    /// </summary>
    public class GridViewColumn1 : GridViewColumn
    {
        public GridViewColumn1(string hdr,Binding bi,ListVewWpfExt listView2 )
        {
            test(hdr, bi,listView2);
        }

        private void test(string hdr, Binding bi,ListVewWpfExt listView2)
        {
            var ggg = new GridViewColumnHeader();
            var s1 = hdr;
           // A header such as "Name|120" shows "Name" and sets the column width to 120; the width
           // part is read with double.Parse under the current culture and throws if it is not a
           // number.
           if(s1.Contains("|"))
            {
                var jj=s1.Split('|');
                s1 = jj[0];
                  this.Width = double.Parse(jj[1]);
            }
            ggg.Content =  s1 ;
            // Clicks on this header go to the handler supplied by the list view.
            ggg.Click += listView2.getColClickHandler();
            this.Header = ggg;
            // Cell text comes from this binding.
            DisplayMemberBinding = bi;
            
            DataTemplate cellTemplate = new DataTemplate();
            FrameworkElementFactory factory =
                new FrameworkElementFactory(typeof(TextBlock));
            factory.SetBinding(TextBlock.TextProperty, bi);
            factory.SetBinding(TextBlock.ForegroundProperty, new Binding("ForegroundBrush"));
            cellTemplate.VisualTree = factory;
        }
    }


    /// <summary>
    /// объект-обертка для кнопочки с картинкой
    /// </summary>
    public class HelperFake1 : Border, ITagableAttrib, IElement, ICheckAttrib
    {
        /// <summary>
        /// Backing value for Text1.
        /// </summary>
        private string txt = null;

        public const string DEF_HINT = "Текст подсказки по умолчанию";



        /// <summary>
        /// Has no effect; the tooltip text is supplied through Text1.
        /// </summary>
        public void setText(string s)
        {
        }

        /// <summary>
        /// значение какого-нибудь атрибута (HT)
        /// </summary>
        public string Ht{ get; set; }



        /// <summary>
        /// Builds a 16x16 icon; a corner radius of 8, half the size, makes it round.
        /// </summary>
        public HelperFake1()
        {
            Width = 16;
            Height = 16;
            this.Background = System.Windows.Media.Brushes.DarkCyan;
            this.Margin = new Thickness(3, 0, 0, 0);
            this.Padding = new Thickness(2);
            this.BorderBrush = System.Windows.Media.Brushes.Black;
            this.BorderThickness = new Thickness(1);
            this.CornerRadius = new CornerRadius(8);

            // The question-mark shape comes from the shared dictionary entry and is stretched to
            // fill the border; the `as` cast gives null if the entry is not a Geometry.
            var gg = engineLib.dicCommon["questionStyle0"] as Geometry;
            System.Windows.Shapes.Path p = new System.Windows.Shapes.Path()
            {
                Data = gg,
                Stretch=Stretch.Fill,
                Fill=Brushes.Yellow
            };
            this.Child = p;
         

            
        }


       
            #region ITag_Members

       
            /// <summary>
            /// НЕ ДОБАВЛЯТЬ В ШТАТНУЮ ФОРМУ ВИДЖЕТА - ИНАЧЕ ЦИПИТ ВИЗУАЛИЗАЦИЯ
            /// </summary>
            public bool PassExceptDB { get; set; }

            /// <summary>
            /// НЕ ДОБАВЛЯТЬ В ШТАТНУЮ ФОРМУ ВИДЖЕТА - ИНАЧЕ ЦИПИТ ВИЗУАЛИЗАЦИЯ
            /// </summary>
            public string Chain { get; set; }


            /// <summary>
            /// НЕ ДОБАВЛЯТЬ В ШТАТНУЮ ФОРМУ ВИДЖЕТА - ИНАЧЕ ЦИПИТ ВИЗУАЛИЗАЦИЯ
            /// </summary>
            public string Z { get; set; }

            /// <summary>
            /// НЕ ДОБАВЛЯТЬ В ШТАТНУЮ ФОРМУ ВИДЖЕТА - ИНАЧЕ ЦИПИТ ВИЗУАЛИЗАЦИЯ
            /// True, если это не внешняя обертка HW, а то, что внутри HW
            /// </summary>
            public bool IsInnerWrap { get; set; }

            public string CondiReq { get; set; }


            /// <summary>
            /// FormulaCheck в терминах L1
            /// НЕ ДОБАВЛЯТЬ В ШТАТНУЮ ФОРМУ ВИДЖЕТА - ИНАЧЕ ЦИПИТ ВИЗУАЛИЗАЦИЯ
            ///  </summary>
            public string Check { get; set; }

            #endregion

        /// <summary>
        /// getText, check and light do nothing here: no text, no validation error (null) and no
        /// highlighting.
        /// </summary>
        public string getText()
        {
            return "";
        }

        public  string check()
        {
            return null;
        }

        public  void light(bool en)
        {
        }


        public bool IsInnerText { get; set; }

        #region ITagableAttrib_members

        public string TagName { get; set; }
        public string Id { get; set; }
        public string pattern  { get; set; }
        public bool Required { get; set; }
        public string Formula { get; set; }
        public string CalcMember { get; set; }
        public string RowNodeName { get; set; }
        public bool Pass { get; set; }
        public string RefErrDescr { get; set; }
        public bool IsDup { get; set; }
        public bool FullCell { get; set; }
        public string LblName { get; set; }
        public bool Invisible { get; set; }
        public string RefErrTxt { get; set; }
        public string Ref { get; set; }
        public string Id1 { get; set; }
        public string regExpInfo { get; set; }
        public string RefErrKod { get; set; }
        public string ValueDefault { get; set; }
        public string Descr { get; set; }
        public string restr { get; set; }
        public bool AC { get; set; }
        public bool CanAC { get; set; }
        public string RefText { get; set; }
        public string StyleName { get; set; }

        #endregion

        /// <summary>
        /// Converts hint markup into a XAML paragraph: [b] and [/b] become Bold, CRLF and [br]
        /// become LineBreak. xml:space preserve keeps spaces. Example: "A[br][b]B[/b]" becomes
        /// "A&lt;LineBreak /&gt;&lt;Bold&gt;B&lt;/Bold&gt;". Any other markup characters pass
        /// through, so the text must be valid XAML content or XamlReader.Load fails.
        /// </summary>
        private UIElement getFlowDoc(string s1)
        {
            //подсказки нетривиальные могут быть 
            var fd = new FlowDocument();
            StringBuilder sb = new StringBuilder();
            sb.Append(@" <Paragraph FontSize='12' FontFamily='Arial' xml:space=""preserve"" 
            xmlns = ""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" ><Span>");
            s1 = s1.Replace("[b]", "<Bold>");
            s1 = s1.Replace("[/b]", "</Bold>");
            s1 = s1.Replace("\r\n", "<LineBreak />");
            s1 = s1.Replace("[br]", "<LineBreak />");
            sb.Append(s1);
            sb.Append("</Span></Paragraph>");
            byte[] byteArray = Encoding.UTF8.GetBytes(sb.ToString());
            MemoryStream stream = new MemoryStream(byteArray);
            // Parsing goes through a UTF-8 byte stream so non-Latin hint text keeps its
            // characters.
            var g2 = XamlReader.Load(stream) as Paragraph;
            fd.Blocks.Add(g2);

            // Long hints scroll vertically inside the viewer.
            FlowDocumentScrollViewer v1 = new FlowDocumentScrollViewer();
            v1.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            v1.Document = fd;
            return v1;
        }

        /// <summary>
        /// Applies the same markup conversion as getFlowDoc and returns the same kind of scrolling
        /// viewer.
        /// </summary>
        private UIElement getTextBlock(string s1)
        {
            //подсказки нетривиальные могут быть 
            var fd = new FlowDocument();
            StringBuilder sb = new StringBuilder();
            sb.Append(@" <Paragraph FontSize='12' FontFamily='Arial' xml:space=""preserve"" 
            xmlns = ""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" ><Span>");
            s1 = s1.Replace("[b]", "<Bold>");
            s1 = s1.Replace("[/b]", "</Bold>");
            s1 = s1.Replace("\r\n", "<LineBreak />");
            s1 = s1.Replace("[br]", "<LineBreak />");
            sb.Append(s1);
            sb.Append("</Span></Paragraph>");
            byte[] byteArray = Encoding.UTF8.GetBytes(sb.ToString());
            MemoryStream stream = new MemoryStream(byteArray);
            var g2 = XamlReader.Load(stream) as Paragraph;
            fd.Blocks.Add(g2);

            FlowDocumentScrollViewer v1 = new FlowDocumentScrollViewer();
            v1.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            v1.Document = fd;

            return v1;
        }



        
   

        /// <summary>
        /// Resolves the hint text, then adds a close button at the top right. Blank Descr falls
        /// back to textDefault. A Descr starting with "#" is looked up in engineLib.mapHints
        /// without the "#". If the key is missing, the text keeps the "#".
        /// </summary>
        private FrameworkElement getHintElementByIdNew(HelperFake1 hf,string textDefault)
        {
            var id = hf.Id;
            string text;
            UIElement uie;

            if (string.IsNullOrWhiteSpace(hf.Descr))
            {
                text = textDefault;
                uie = getFlowDoc(text);
            }
            else
            {
                text = hf.Descr.Trim();
                if(text.StartsWith("#"))
                {
                    var k = text.Remove(0, 1);
                    if (engineLib.mapHints.ContainsKey(k)) text = engineLib.mapHints[k];
                }
                uie = getFlowDoc(text);
            }
            
            var brd = new Border();
            brd.BorderBrush = Brushes.Gray;
            brd.BorderThickness = new Thickness(1);
            brd.Background = Brushes.White;
            var grid = new Grid();

            (uie as FrameworkElement).Margin = new Thickness(0,50,0,0);
            grid.Children.Add(uie);

            var bbb = new Button();
            bbb.Content = "закрыть";
            bbb.HorizontalAlignment = HorizontalAlignment.Right;
            bbb.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            bbb.Click += new RoutedEventHandler((snd, o) =>
            {
                // The button must be hosted inside a Popup; closing goes through the first Popup
                // found above it.
                var ff=CommonHelper.getFirstParentByType(bbb, typeof(System.Windows.Controls.Primitives.Popup));
                (ff as System.Windows.Controls.Primitives.Popup).IsOpen = false;
            });
            grid.Children.Add(bbb);

            brd.Child = grid;
            return brd;
        }

        /// <summary>
        /// Same text resolution as getHintElementByIdNew but without a close button; this is the
        /// version setPopup shows.
        /// </summary>
        private FrameworkElement getHintElementById(HelperFake1 hf, string textDefault)
        {
            var id = hf.Id;

            string text;
            UIElement uie;

            if (string.IsNullOrWhiteSpace(hf.Descr))
            {
                text = textDefault;
                uie = getFlowDoc(text);
            }
            else
            {
                text = hf.Descr.Trim();
                if (text.StartsWith("#"))
                {
                    var k = text.Remove(0, 1);
                    if (engineLib.mapHints.ContainsKey(k)) text = engineLib.mapHints[k];
                }
                uie = getFlowDoc(text);
            }
            
            var brd = new Border();
            brd.BorderBrush = Brushes.Gray;
            brd.BorderThickness = new Thickness(1);
            brd.Background = Brushes.White;
            var grid = new Grid();
            grid.Children.Add(uie);
            brd.Child = grid;
            return brd;
        }

        public string Text1
        {
            get { return txt; }
            // Assigning null keeps whatever tooltip was built before.
            set
            {
                txt = value;
                if (txt != null)
                    setPopup(txt);
            }
        }


        private FrameworkElement getTool()
        {
            // A single fixed TextBlock inside a Grid.
            Grid g = new Grid();
            TextBlock tb= new TextBlock();
            tb.Text = "энто подсказка через текстблок";
            g.Children.Add(tb);
            return g;
        }

        public void setPopup(string txtDef1)
        {
                
            // 300000 ms keeps the hint open for five minutes so long texts can be read.
            ToolTipService.SetShowDuration(this, 300000);
            ToolTip v = new ToolTip();
            // The tooltip's own frame is hidden so only the gray-bordered white box from
            // getHintElementById shows.
            v.BorderThickness = new Thickness(0);
            v.Background = Brushes.Transparent;

            // txtDef1 is used only when Descr is blank; a non-blank Descr or its mapped "#" hint
            // takes precedence.
            v.Content = getHintElementById(this, txtDef1);
            this.ToolTip = v;
        }
    }
}
