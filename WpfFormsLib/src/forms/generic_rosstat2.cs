/*
 * Builds an editable statistical report form from an XML template, and saves or reloads its data
 * as XML. load reads the template, registers its dictionaries and controls, then calls
 * reloadMarkup. reloadMarkup fills tab1 with a title tab at index 0, then one tab per template
 * section, each holding a grid of rows and cells. Dropdown cells take their choices from the
 * dictionaries in mapRefs, and may filter them by a value typed in another section. write,
 * getRazdels and writeFromTab serialize the section tabs from index 1 onward, and loadSaved
 * rebuilds the markup and fills it from a saved file.
 */
using CommonLib;
using CommonWpfLib;
using CommonWpfLib.forms;
using CommonWpfLib.utils;
using Jint.Native;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using System.Xml;
using WpfFormsLib.classes;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.forms.rosstat2;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using Panel = System.Windows.Controls.Panel;
using TabControl = System.Windows.Controls.TabControl;
using MessageBox = System.Windows.MessageBox;
using Orientation = System.Windows.Controls.Orientation;
using UserControl = System.Windows.Controls.UserControl;

namespace WpfFormsLib.forms
{
    public class generic_rosstat2 : FormProcGeneric
    {
        /// <summary>
        /// Root attributes of the template, refreshed by every reloadMarkup. IDP (the idp
        /// attribute) steers period selection in getRsStyledPeriodFromRef, and shifr, form, version
        /// and code are written as attributes of the report element by write.
        /// </summary>
        private string IDP;
        private string shifr;
        private string form;
        private string version;
        private string code;

        /// <summary>
        /// inputType value that addRow treats as blocked for input: such cells get a read-only box
        /// showing their default.
        /// </summary>
        const string IT_ZAPR_DLA_VVODA = "0";
        /// <summary>
        /// One RsControlHelper3 per controls/control node of the template, rebuilt by loadControls
        /// and exposed through getControls.
        /// </summary>
        private List<RsControlHelper> listControls = new List<RsControlHelper>();

        /// <summary>
        /// Stays null until load succeeds; reloadMarkup does nothing while it is null.
        /// </summary>
        private XmlDocument docTemplate=null;
        /// <summary>
        /// Editable title boxes other than the organisation name, in template order. write emits
        /// them as title items, checkTitle requires each to be filled, and getTextBoxByField
        /// searches them.
        /// </summary>
        private List<TextBoxRS> listTitles = new List<TextBoxRS>();
        /// <summary>
        /// Positional list: write reads index 0 as the period, 1 as the year and 2 as the
        /// organisation name, so fillTitul must add the boxes in exactly that order.
        /// </summary>
        private List<TextBoxRS> list3Upper = new List<TextBoxRS>();
        /// <summary>
        /// Dictionaries keyed by their template id. Period lookup, dropdown cells and vldType 4
        /// filtering all read from here.
        /// </summary>
        private Dictionary<string, DicHelper> mapRefs = new Dictionary<string, DicHelper>();
        private Brush brGray = Brushes.LightGray;
        const string responsible_post = "responsible_post";
        private int x = 0;
        /// <summary>
        /// Creates a fresh tab control, swaps the last two characters of the given path for "xml"
        /// and loads that file as the template.
        /// </summary>
        public override void init(string s, Abonent abn1)
        {
            abn = abn1;
            
            tab1 = new TabControl();

            // For example, "form.js" becomes "form." and then "form.xml".
            s = s.Substring(0, s.Length - 2);
                s += "xml";
            
            load(s);
        }

        public override void setFirstTextBoxesRefs()
        {
           
        }

        public override FrameworkElement getMainElementOfTabItem(TabItem ti)
        {
            FrameworkElement fe = ti.Content as FrameworkElement;
            return fe;
        }

        /// <summary>
        /// Exposes the live list, so callers see the result of the latest loadControls.
        /// </summary>
        public List<RsControlHelper> getControls() => listControls;

        /// <summary>
        /// Passed to each RsControlHelper3 as its period argument.
        /// </summary>
        string getPerExtended() => "1";

        /// <summary>
        /// Clears listControls and builds one helper per controls/control node. Each helper gets
        /// its own set from generic_rosstat.getParticularControls.
        /// </summary>
        private void loadControls(XmlDocument doc)
        {
            listControls.Clear();
            XmlNodeList nl = doc.DocumentElement.SelectNodes("controls/control");
            foreach (XmlNode n in nl)
            {
                var pcontrols = generic_rosstat.getParticularControls();

                RsControlHelper c = new RsControlHelper3(pcontrols, n,null,null, getPerExtended(), null);
                listControls.Add(c);
            }
        }

        /// <summary>
        /// Copies of root template attributes set by load. OkudTempate is shown in the OKUD box on
        /// the title tab.
        /// </summary>
        public string OkudTempate { get; set; }
        public string IdfTemplate { get; set; }
        public string IdpTemplate { get; set; }
        public string Version { get; set; }

        /// <summary>
        /// Reads the template and builds the whole form. Dictionaries must be registered before
        /// reloadMarkup runs, because building the title tab looks up the "s_mes" dictionary and
        /// dropdown cells bind to mapRefs entries.
        /// </summary>
        public void load(string fnRosstatXmlTemplate)
        {
            docTemplate = new XmlDocument();
            // With no resolver, external DTDs or entities referenced by the template are not
            // fetched.
            docTemplate.XmlResolver = null;
            docTemplate.Load(fnRosstatXmlTemplate);

            OkudTempate = getAtr(docTemplate.DocumentElement, "OKUD");
            IdfTemplate = getAtr(docTemplate.DocumentElement, "idf");
            IdpTemplate = getAtr(docTemplate.DocumentElement, "idp");
            Version = getAtr(docTemplate.DocumentElement, "version");

         

            loadDics(docTemplate);
            loadControls(docTemplate);
            reloadMarkup();

        }

        /// <summary>
        /// Stacks the bold section name, the "раздел" caption and the column header grid. A hidden
        /// ScrollViewer is docked on the right of them.
        /// </summary>
        private FrameworkElement getHeader(XmlNode nSection, string secCode, string secName)
        {
            Grid g = getSectionHeader(nSection, secCode);

            StackPanel sp = new StackPanel();
            sp.Children.Add(new TextBlock() { Text = secName, TextWrapping = TextWrapping.Wrap, FontWeight = FontWeights.Bold });
            sp.Children.Add(new TextBlock() { Text = $"раздел {secCode}", TextWrapping = TextWrapping.Wrap });
            sp.Children.Add(g);

            // Hidden still takes layout space, so this empty ScrollViewer reserves room on the
            // right. That roughly matches the body's always-visible vertical scrollbar and keeps
            // header columns in line with the cells below.
            ScrollViewer sv = new ScrollViewer();
            sv.Visibility = Visibility.Hidden;

            DockPanel dp = new DockPanel();
            dp.Children.Add(sv);
            dp.Children.Add(sp);
            DockPanel.SetDock(sv, Dock.Right);

            return dp;
        }

        /// <summary>
        /// Returns "NULL" when the dictionary lookup fails. Otherwise the text is built from the
        /// form's period category and number by getPeriodExtended1.
        /// </summary>
        private string getPeriodExtended()
        {
            var s = getRsStyledPeriodFromRef(); if (s == null) return "NULL";
            var ss = getPeriodExtended1(FormInfo.PeriodOnForm, s);
            return ss;
        }

        /// <summary>
        /// Maps a period category to a numeric code; categories not listed give "-1".
        /// </summary>
        private string getPeriodCategoryNumber(PerCat cat)
        {
            switch (cat)
            {
                case PerCat.year:
                    return "1";
                case PerCat.yearHalf:
                    return "2";
                case PerCat.kvartal:
                    return "4";
                case PerCat.month:
                    return "12";
                case PerCat.decade:
                    return "36";
                case PerCat.week:
                    return "56";
                default:
                    return "-1";
            }
        }

        /// <summary>
        /// Concatenates the category code and the period number, each left-padded to two digits. A
        /// month with Num 3 gives "12" + "03" = "1203", and a year with Num 1 gives "0101".
        /// </summary>
        private string getPeriodExtended1(PeriodInfo pi, string defau)
        {
            string sCat = getPeriodCategoryNumber(pi.Period.Cat).PadLeft(2, '0');
            string sNum = pi.Period.Num.ToString().PadLeft(2, '0');
            return sCat + sNum;
        }

        /// <summary>
        /// Picks the display name of the form's period from the "s_mes" dictionary. It returns "-1"
        /// when that dictionary is empty and "per_not_found" when no row is chosen. Any exception,
        /// such as a missing dictionary, a null FormInfo or a period name without a second part, is
        /// caught and gives null.
        /// </summary>
        public string getRsStyledPeriodFromRef()
        {
            try
            {
                DicHelper d = mapRefs["s_mes"];
                var list = d.createList(null, null);
                if (list.Count == 0) return "-1";
                string styledDefPeriod = "per_not_found";

                string[] rows = list.ToArray();
                string s = FormInfo.PeriodOnForm.Period.Name;
                // The period name is split on underscores, and the part after the first underscore
                // selects the period.
                string[] ss = s.Split('_');
                // With idp "12" and fewer than 12 dictionary rows, the raw suffix is used as is,
                // instead of being looked up.
                if (IDP == "12" && rows.Length < 12)
                {
                    styledDefPeriod = ss[1];
                }
                else
                {
                    if (ss.Length > 1 && Char.IsDigit(ss[1], 0))
                    {
                        // A numeric suffix is one-based. For "x_3", i is 2 and the third
                        // dictionary row supplies the name.
                        int i = int.Parse(ss[1]) - 1;
                        // A single-row dictionary asked for period 4 falls back to its only row.
                        if (rows.Length == 1 && i == 3) i = 0;
                        if (i <= rows.Length - 1)
                        {
                            string row = rows[i];
                            string name;
                            string value;
                            bool q3 = getValuesFromReference(row, out name, out value);
                            if (q3)
                            {
                                styledDefPeriod = name;
                            }
                        }
                    }
                }

                return styledDefPeriod;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the title tab. A fixed block shows OKUD, period, year and organisation name.
        /// Below it sits one labelled box per title/item node of the template, except the item
        /// whose field is "name".
        /// </summary>
        private void fillTitul(TabItem t)
        {
            ScrollViewer sv1 = new ScrollViewer();
            t.Content = sv1;

            StackPanel sp = new StackPanel() { Background = Brushes.White };
            sv1.Content = sp;




            var nodes = docTemplate.DocumentElement.SelectNodes("title/item");
            XmlAttribute nameRep = docTemplate.DocumentElement.Attributes["name"];

          

            // The topmost text shows the engineLib.IsDevMode flag.
            sp.Children.Add(new TextBlock() { Text = engineLib.IsDevMode.ToString() });

            if (nameRep != null)
            {
                TextBlock tb = new TextBlock();
                tb.TextWrapping = TextWrapping.Wrap;
                tb.Margin = new Thickness() { Left = 50, Right = 50 };
                tb.FontSize = 16;
                tb.FontWeight = FontWeights.Bold;
                tb.HorizontalAlignment = HorizontalAlignment.Center;
                tb.TextAlignment = TextAlignment.Center;
                tb.Text = nameRep.Value;
                sp.Children.Add(tb);
            }

            StackPanel sp1 = new StackPanel { Background = System.Windows.Media.Brushes.Wheat };
            double m = 200;
            sp1.Margin = new Thickness() { Left = m, Right = m };


            // The OKUD box is display-only and is not kept in list3Upper, so write does not output
            // it.
            TextBoxRS t3 = new TextBoxRS();
            t3.IsEnabled = false;
            t3.Text = OkudTempate;
            sp1.Children.Add(getGrid2("Код по ОКУД", t3));

            // Period box, list3Upper[0]; its text comes from getPeriodExtended.
            t3 = new TextBoxRS();
            t3.IsEnabled = false;
            list3Upper.Add(t3);
            t3.Text = getPeriodExtended();
            sp1.Children.Add(getGrid2("Отчетный период", t3));

            // Year box, list3Upper[1]; it stays empty when FormInfo is null.
            t3 = new TextBoxRS();
            t3.IsEnabled = false;
            if (FormInfo!=null)
            t3.Text = FormInfo.PeriodOnForm.Year.ToString();
            list3Upper.Add(t3);
            sp1.Children.Add(getGrid2("Год", t3));

            // Organisation name box, list3Upper[2]. It is left editable, and write outputs it as
            // the title item named "name".
            t3 = new TextBoxRS();
            list3Upper.Add(t3);
            if (abn != null) t3.Text = abn.getNaimOrgOrFio();
            sp1.Children.Add(getGrid2("Наименование предприятия", t3));




            sp.Children.Add(sp1);
            

            sp1 = new StackPanel();
            sp1.Background = System.Windows.Media.Brushes.AliceBlue;
            m = 100;
            sp1.Margin = new Thickness() { Left = m, Right = m, Top = 20 };


            // Cleared because reloadMarkup can rebuild the title tab more than once.
            listTitles.Clear();

           string el= XmlUtils.ReadAttr(docTemplate.DocumentElement, "obj");
            if (el == null) { el = "okpo"; }
            foreach (XmlNode n in nodes)
            {

                string field = XmlUtils.ReadAttr(n, "field");

                // The "name" item is skipped here, because the organisation name box above already
                // covers it and write adds it separately.
                if (field.Equals("name"))
                {
                    continue;
                }
                TextBoxRS t1 = new TextBoxRS();
                t1.setProc(this);
                // Responsible person boxes get a custom employee reference plugin through RefText.
                if (field.Equals("responsible_fio"))
                { 
                    t1.RefText = "custom:RefPluginEmplo";
                }
                // The identifying field defaults to "okpo" unless the template's obj attribute
                // names another. Its value is read from abn only when abn is set, like the phone
                // field.
                if(field.Equals(el))
                {
                    t1.RefText = "custom:RefPluginObosobRS";
                    if (abn != null) t1.Text = abn.Okpo;
                }

                // The leader box is prefilled from the director's name parts in abn.
                if (field.Equals("leader_fio"))
                {
                    t1.Text = getFioRuk();
                }
                if (field.Equals("phone")&&abn!=null)
                {
                    t1.Text = abn.Phone;
                }

                // Each box is registered with its field name. write uses that name as the item
                // name, and setDolgnost finds the "responsible_post" box by it.
                listTitles.Add(t1);

                t1.FieldTitle = field;
                sp1.Children.Add(getGrid2(XmlUtils.ReadAttr(n, "name"), t1));
            }


            sp.Children.Add(sp1);

           
        }



        /// <summary>
        /// Two-column grid with grid lines, holding two plain texts side by side.
        /// </summary>
        private Grid getGrid1(string s1, string s2)
        {
            Grid g = new Grid();
            g.ShowGridLines = true;
            g.ColumnDefinitions.Add(new ColumnDefinition());
            g.ColumnDefinitions.Add(new ColumnDefinition());

            TextBlock t1 = new TextBlock();
            t1.Text = s1;
            g.Children.Add(t1);

            TextBlock t2 = new TextBlock();
            t2.Text = s2;
            g.Children.Add(t2); Grid.SetColumn(t2, 1);

            return g;
        }

        /// <summary>
        /// Joins the name parts with spaces, so ["A", "B", "C"] gives "A B C". It is empty when abn
        /// or its director name is null.
        /// </summary>
        private string getFioRuk()
        {
            if (abn == null) return "";
            string[] s = abn.getFioGendir();
            if (s == null) return "";
            return  string.Join(" ", s);
        }

        /// <summary>
        /// Two-column grid with grid lines: the label in column 0 and the given box in column 1.
        /// </summary>
        private Grid getGrid2(string s1, TextBoxRS t2)
        {
            Grid g = new Grid();
            g.ShowGridLines = true;
            g.ColumnDefinitions.Add(new ColumnDefinition());
            g.ColumnDefinitions.Add(new ColumnDefinition());

            TextBlock t1 = new TextBlock();
            t1.Text = s1;
            g.Children.Add(t1);

            

            g.Children.Add(t2); Grid.SetColumn(t2, 1);

            return g;
        }



        /// <summary>
        /// Rebuilds every tab from the template, which throws away all entered data and any rows
        /// added with "+".
        /// </summary>
        public void reloadMarkup()
        {
            if (docTemplate == null) return;

            shifr = XmlUtils.ReadAttr(docTemplate.DocumentElement, "shifr");
            form = XmlUtils.ReadAttr(docTemplate.DocumentElement, "idf");
            version = XmlUtils.ReadAttr(docTemplate.DocumentElement, "version");
            code = XmlUtils.ReadAttr(docTemplate.DocumentElement, "code");
            // IDP is read before fillTitul runs, because the period lookup there depends on it.
            IDP = XmlUtils.ReadAttr(docTemplate.DocumentElement, "idp");

            XmlNodeList nl = docTemplate.DocumentElement.SelectNodes("sections/section");

            // The title tab is always at index 0. procTabs, getRazdels, write and
            // getTabBySectionCode skip that index and treat the rest as sections.
            tab1.Items.Clear();

            TabItem t = new TabItem { Header = "Титул" };
            tab1.Items.Add(t);
            fillTitul(t);

            foreach (XmlNode n in nl)
            {
                var secCode = getAtr(n, "code");
                var secName = getAtr(n, "name");
                // Tab captions of 25 or more characters are cut to 22 characters plus "...". A
                // 30-character name therefore becomes a 25-character caption.
                int num_subtitle_width = 25;
                var s = secName.Length < num_subtitle_width ? secName : secName.Substring(0, num_subtitle_width - 3) + "...";
                t = new TabItem { Header = $"[{secCode}] {s}" };
                // The section code stored here is what saved data, filters and writers use to find
                // this tab.
                t.Tag = new TabInfo() { SecNum = secCode };

                ScrollViewer sv = new ScrollViewer();
                sv.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                sv.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;

                Border sv1 = new Border();
                sv1.Background = Brushes.White;
                Grid gsec = getSection(n, secCode);
                

                FrameworkElement fehdr = getHeader(n, secCode, secName);

                // Row 0 (auto height) holds the header, and row 1 fills the remaining height with
                // the scrolling cell grid.
                Grid g2 = new Grid();
                g2.RowDefinitions.Add(new RowDefinition() { Height =new GridLength(1, GridUnitType.Auto)   });
                g2.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(3, GridUnitType.Star)});

                // The ScrollViewer is added first on purpose. getMainWorkGrid reaches the section
                // grid through Children[0], then Content, Child and Children[0], so this nesting
                // and order must not change.
                g2.Children.Add(sv);
                g2.Children.Add(fehdr);
                Grid.SetRow(sv, 1);

                t.Content = g2;



                sv.Content = sv1;
                

                StackPanel sp = new StackPanel();
                
                
                sp.Children.Add(gsec);
                
                sv1.Child = sp;


                tab1.Items.Add(t);
            }

            tab1.SelectedIndex = 0;
        }

        /// <summary>
        /// Registers a DicHelper for each dics/dic node. Nodes with a blank id are skipped, and the
        /// first node with a given id wins over later duplicates.
        /// </summary>
        private void loadDics(XmlDocument doc)
        {
            XmlNodeList nl = doc.DocumentElement.SelectNodes("dics/dic");
            foreach (XmlNode n in nl)
            {
                var id = getAtr(n, "id");
                if (string.IsNullOrWhiteSpace(id)) continue;
                if (mapRefs.ContainsKey(id)) continue;
                DicHelper z = new DicHelper(n, id);
                mapRefs.Add(id, z);
            }



        }

        /// <summary>
        /// Tag of each section tab, carrying its section code.
        /// </summary>
        private class TabInfo{ public string SecNum { get; set; } }
        /// <summary>
        /// Tag of each section grid, mapping trimmed row codes to the template rows built for them.
        /// </summary>
        private class GridInfo { public Dictionary<string, RowInfo> mapRows { get; set; } }
        /// <summary>
        /// Adds one more grid column than the template has columns: a 30-pixel leading column for
        /// the +/- buttons. After it come a 1* name column, a 0.25* code column and default 1*
        /// columns. Five template columns thus give six grid columns.
        /// </summary>
        private XmlNodeList setColumnsWides(Grid g, XmlNode n)
        {
            XmlNodeList cols = n.SelectNodes("columns/column");

            g.VerticalAlignment = VerticalAlignment.Top;
            for (int i = -1; i < cols.Count; i++)
            {
                var c = new ColumnDefinition();
                if (i == -1) { c.Width = new GridLength(30, GridUnitType.Pixel); }
                if (i == 0) c.Width = new GridLength(1, GridUnitType.Star);
                if (i == 1) c.Width = new GridLength(0.25, GridUnitType.Star);
                g.ColumnDefinitions.Add(c);
            }

            return cols;
        }

        /// <summary>
        /// Builds the two-row header grid, with names in row 0 and codes in row 1. Template column
        /// i lands in grid column i + 1, and the button column gets empty headers.
        /// </summary>
        private Grid getSectionHeader(XmlNode n, string sectionCode)
        {
            Grid g = new Grid();
            XmlNodeList cols = setColumnsWides(g, n);

            g.RowDefinitions.Add(new RowDefinition());
            g.RowDefinitions.Add(new RowDefinition());

            // fill header
            for (int i = -1; i < cols.Count; i++)
            {
                string name = "";
                string code = "";

                if (i >= 0)
                {
                    XmlAttribute atr = cols[i].Attributes["name"];
                    if (atr != null) name = atr.Value;
                    atr = cols[i].Attributes["code"];
                    if (atr != null) code = atr.Value;
                }

                var t1 = getTextBlock(name, 0, i + 1);
                // The code row is treated as last, so it gets no bottom border.
                var t2 = getTextBlock(code, 1, i + 1, true);
                setPropsForHeaderTexts(t1);
                setPropsForHeaderTexts(t2);

                g.Children.Add(t1);
                g.Children.Add(t2);
            }

            return g;
        }

        /// <summary>
        /// Gives a header cell the gray background and centered bold text.
        /// </summary>
        private void setPropsForHeaderTexts(Border t)
        {
            
            t.Background = brGray;

            TextBlock tb = t.Child as TextBlock;
            tb.HorizontalAlignment = HorizontalAlignment.Center;
            tb.FontWeight = FontWeights.Bold;
            tb.TextAlignment = TextAlignment.Center;
        }

        /// <summary>
        /// Builds the section's cell grid, one grid row per rows/row node, and records each row
        /// under its code in the grid's GridInfo tag.
        /// </summary>
        private Grid getSection(XmlNode n, string sectionCode)
        {
            Grid g = new Grid();

            
            XmlNodeList cols=setColumnsWides(g, n);

            Dictionary<string, RowInfo> mrows = new Dictionary<string, RowInfo>();

            
            // fill rows
            XmlNodeList rowsList = n.SelectNodes("rows/row");

            foreach (XmlNode nRow in rowsList)
            {
                g.RowDefinitions.Add(new RowDefinition());
                int r = g.RowDefinitions.Count - 1;

                RowInfo ri = addRow(g, r, nRow, rowsList, cols);
                string rowCode = getAtr(nRow, "code");
                // Leading zeros are dropped, so "010" is keyed as "10". Codes that become blank,
                // such as "" or "000", are not recorded and cannot be loaded by loadSaved.
                rowCode = rowCode.TrimStart('0');
                if (!string.IsNullOrWhiteSpace(rowCode))
                {
                    if (mrows.ContainsKey(rowCode))
                    {
                        // Two rows with the same trimmed code, such as "010" and "10", abort the
                        // whole build.
                        throw new Exception($"повторяется код ряда {rowCode} в секции с кодом {sectionCode}");
                    }
                    mrows.Add(rowCode, ri);
                }


            }

            g.Tag = new GridInfo() { mapRows = mrows };
           

            return g;
        }

        /// <summary>
        /// Fills grid row r from a template row. Column 0 holds +/- buttons for type "M" rows and
        /// is blank otherwise, column 1 the name and column 2 the row code, then one cell per
        /// remaining template column. It returns the RowInfo holding these cells.
        /// </summary>
        private RowInfo addRow(Grid g, int r, XmlNode nRow, XmlNodeList rowsList, XmlNodeList cols)
        {
            string name = getAtr(nRow, "name");
            string code = getAtr(nRow, "code");
            string type = getAtr(nRow, "type");
            
            
            RowInfo rowInfo = new RowInfo(type, r, nRow, g, rowsList,cols);

            if (type == "M")
            {
                Panel p = getButtons(r, nRow, g, rowsList, cols);
                g.Children.Add(p);
                rowInfo.setPanelButts(p);
            }
            else
            {
                addTextBlock(g, "", r, 0);
            }

            // Template columns 0 and 1 are covered by the name and code cells, which is why the
            // cell loop below starts at template column 2.
            var bordStack = addStackPanel(g, name, r, 1);
            var bordCode = addTextBlock(g, code, r, 2);

            var tb = bordCode.Child as TextBlock;
            tb.HorizontalAlignment = HorizontalAlignment.Center;


            bordStack.Background = brGray;

            rowInfo.AddBorder(bordStack);
            rowInfo.AddBorder(bordCode);


            // Template column i goes to grid column i + 1 because of the leading button column, so
            // template column 2 lands in grid column 3.
            for (int i = 2; i < cols.Count; i++)
            {
                int j = i + 1;
                

                FrameworkElement fe1 = null;

                string cellType = getAtr(cols[i], "type");
                string colCode = getAtr(cols[i], "code");
                string atrSpecName = getAtr(cols[i], "fld");

                // Cell settings come from the column's default-cell, and the row's own cell node
                // for that column code overrides them attribute by attribute.
                var def = cols[i].SelectSingleNode("default-cell");
                var exact = nRow.SelectSingleNode($"cell[@column='{colCode}']");

                string inputType = getValFromTwoCellNodes("inputType", def, exact);
                string dic = getValFromTwoCellNodes("dic", def, exact);
                string vldType = getValFromTwoCellNodes("vldType", def, exact);
                string vld = getValFromTwoCellNodes("vld", def, exact);
                // When the row has its own cell node, this is that node's column attribute, which
                // equals colCode. Otherwise it falls back to the default-cell's value or "".
                string order = getValFromTwoCellNodes("column", def, exact);
                string dflt = getValFromTwoCellNodes("default", def, exact);

                // vldType 1, 3, 4 and 5 make a dropdown cell whose choices are picked with the
                // "..." button.
                if (vldType == "1" || vldType=="4" || vldType=="5" || vldType=="3")
                {
                    

                    fe1 = getVypadalka( rowInfo, r, j, vldType, vld, dic, dflt);
                }
                else
                {




                    // Rows without a code and rows of type "C" are never editable.
                    bool zapret = (string.IsNullOrWhiteSpace(code)) || type == "C";
                    if (cellType == "Z" | zapret || inputType == IT_ZAPR_DLA_VVODA)
                    {
                        // A type "Z" column alone shows its default but stays editable. Blocking
                        // only comes from inputType "0" or from the row rules above.
                        bool isBlocked = (inputType == IT_ZAPR_DLA_VVODA) | zapret;
                        fe1 = getTextBox(r, j, isBlocked, dflt);
                    }
                    else
                    {
                        fe1 = getTextBox(r, j, false, null);
                    }
                }
                
                // The tag carries the column's fld name and column code, which later code can read
                // to identify the cell.
                CellInfo ci1 = new CellInfo();
                ci1.SpecName = atrSpecName;
                ci1.Column = order;
                fe1.Tag = ci1;
                
                g.Children.Add(fe1);

                rowInfo.AddBorder(fe1 as Border);



            }

            

            return rowInfo;

        }

        
        /// <summary>
        /// Builds another copy of a template row directly below the row whose "+" button was
        /// pressed, after making room for it with CommonHelper.addRowInGrid. The copy is not added
        /// to the grid's GridInfo map.
        /// </summary>
        private RowInfo addRowPure(Button b, XmlNode nRow, Grid gridPar, XmlNodeList rowsList, XmlNodeList cols)
        {
            Panel pNext = b.Parent as Panel;
            int r = Grid.GetRow(pNext);
            CommonHelper.addRowInGrid(gridPar, r + 1, new RowDefinition());
            RowInfo ri = addRow(gridPar, r + 1, nRow, rowsList, cols);
            return ri;
        }

        /// <summary>
        /// Creates the "+"/"-" pair placed in column 0 of row r of the section grid. "+" adds a
        /// copy of the same template row below this one.
        /// </summary>
        private Panel getButtons(int r, XmlNode nRow, Grid gridPar, XmlNodeList rowsList, XmlNodeList cols)
        {
            Grid g = new Grid();
            g.ColumnDefinitions.Add(new ColumnDefinition());
            g.ColumnDefinitions.Add(new ColumnDefinition());

            Button bPlus = new Button() { Content = "+" };
            Button bRemove = new Button() { Content = "-" };

            g.Children.Add(bPlus);
            g.Children.Add(bRemove);

            Grid.SetColumn(bRemove, 1);

            Grid.SetColumn(g, 0);
            Grid.SetRow(g, r);

            bPlus.Click += (s, e) => { addRowPure(bPlus, nRow, gridPar, rowsList, cols); };
            return g;
        }

        /// <summary>
        /// Builds a dropdown cell: a green reference box with a "..." button docked on its right.
        /// The box is bound to the row and, when the dictionary named by dic exists, to that
        /// DicHelper. A non-blank default is shown at start.
        /// </summary>
        private FrameworkElement getVypadalka(RowInfo rowInfo1, int r, int c, string vldType, string vld, string dic,  string def1)
        {
            var b = getBorder(r, c);

            DockPanel dp = new DockPanel();
            
            Button butt = new Button() { Content = "..." };

            TextBoxRS tt = getTextBoxSimple(false);
            tt.isRef = true;
            tt.rowInfo = rowInfo1;
            if (mapRefs.ContainsKey(dic)) tt.dicHelper = mapRefs[dic];
            if (!string.IsNullOrWhiteSpace(def1)) tt.Text = def1;

            DockPanel.SetDock(butt, Dock.Right);
            dp.Children.Add(butt);
            dp.Children.Add(tt);
            
            b.Child = dp;

            // Each click works out the choice list from vldType, shows it in a selection dialog
            // and writes the chosen value back. Any exception is reported in a message box rather
            // than thrown.
            butt.Click += (s, e) => {

                try
                {
                    List<string> list = null;

                    // vldType 3 lists the comma-separated values of vld and needs no dictionary.
                    if (vldType == "3")
                    {
                        list = new List<string>(vld.Split(','));
                    }
                    else if (mapRefs.ContainsKey(dic))
                    {

                        DicHelper dh = mapRefs[dic];
                        string atrName;
                        string value;
                        if (vldType == "5")
                        {
                            // vldType 5 filters the dictionary by an attribute whose value is read
                            // from another cell of the form, as described in vld.
                            getFilterValue(vld, out atrName, out value);
                            list = dh.createList(atrName, value);
                        }
                        else if (vldType == "4")
                        {
                            // vldType 4 filters this dictionary by the fill list of a second
                            // dictionary whose id is vld.
                            if (!mapRefs.ContainsKey(vld))
                                throw new Exception("Не найден справочник, по которому нужно было бы фильтровать при vld=4: " + vld);
                            var refF = mapRefs[vld];
                            var listF = refF.createListFill();
                            list = dh.createListByVld4(listF);


                        }
                        else list = dh.createList(null,null);

                       
                    }
                    else
                    {
                        // Any other vldType with an unknown dictionary only reports it and opens
                        // no dialog.
                        engineLib.tell($"не найден справочник " + dic);
                        return;
                    }

                    var nearestWindow = findNearestWindow(butt);

                    // The dialog is owned by the window that contains the button, and its title
                    // shows the number of choices.
                    CommonWpfLib.forms.WindowSelectFromList w = new CommonWpfLib.forms.WindowSelectFromList(list, null);
                    w.Title = "Элементов: " + list.Count.ToString();
                    w.Owner = nearestWindow;
                    var res = w.ShowDialog();
                    if (res == true)
                    {

                        var res1 = w.getSelectedEnumerables();
                        string s1 = res1[0] as string;

                        // Only the text before the first hyphen is kept, so a choice "05-Some
                        // name" stores "05". The row's subscriptions are then refreshed.
                        tt.Text = s1.Split('-').First();
                        rowInfo1.setSubscribesForRow();
                    }
                }
                catch (Exception ef)
                {
                    tell("Ошибка:\r\n" + ef.Message);
                }
            };

            return b;
        }

        private void tell(string s)
        {
            MessageBox.Show(s);
        }

        /// <summary>
        /// Parses vld, such as "kod=x2,010,3", into the attribute name "kod" and a section, row and
        /// column reference. It skips the equals sign and the one character after it, and drops
        /// leading zeros, giving ["2", "10", "3"]. It throws when vld has no equals sign.
        /// </summary>
        private void getFilterValue(string vld, out string atrName, out string value)
        {
            if (!vld.Contains("="))
                throw new Exception($"vld должно содержать знак равенства, если vldType=5:{vld}");

            int sepPos = vld.IndexOf("=");
            atrName = vld.Substring(0, sepPos);
            string sSecRowCol = vld.Remove(0, sepPos + 2);
            var sarr = sSecRowCol.Split(',');
            sarr = sarr.Select(a => a.TrimStart('0')).ToArray();

            string value1 = null;

            // The section code is compared as stored in TabInfo, while the row code is matched
            // against RosstatRow2.RowCode.
            procTabs((i, ti) =>
            {


                if (i.SecNum == sarr[0])
                {
                    var grid = getMainWorkGrid(ti);
                    var mapRows = CommonHelper.getMapOfRowsSorted(grid);

                    for (int j = 0; j < mapRows.Count; j++)
                    {
                        var row = mapRows[j];

                        RosstatRow2 rr = new RosstatRow2(row);

                        // When several rows match, the last one scanned wins.
                        if (rr.RowCode.Equals(sarr[1]))
                        {
                            var ci = rr.getCellByColName(sarr[2]);
                            value1 = ci.Text;
                        }
                    }
                }
            });

            // value stays null when no section or row matched.
            value = value1;
        }

        /// <summary>
        /// Calls the action for each section tab in order, skipping the title tab at index 0.
        /// </summary>
        private void procTabs(Action<TabInfo, TabItem> act)
        {
            for (int i = 1; i < tab1.Items.Count; i++)
            {
                TabItem ti = tab1.Items[i] as TabItem;
                TabInfo tib = ti.Tag as TabInfo;
                act.Invoke(tib, ti);
            }
        }

        /// <summary>
        /// Returns the first Window among the button's ancestors, or the application's main window
        /// when there is none.
        /// </summary>
        private Window findNearestWindow(Button butt)
        {
            List<DependencyObject> llp = CommonWpfLib.utils.CommonHelper.getAncestors(butt);

            for (int i = 0; i < llp.Count; i++)
                if (llp[i] is Window) return llp[i] as Window;

            return System.Windows.Application.Current.MainWindow;

        }

        /// <summary>
        /// Returns the row cell's attribute when present, else the default-cell's, else "".
        /// </summary>
        private string getValFromTwoCellNodes(string name, XmlNode nDef, XmlNode nInner)
        {
            string s = "";

            if (nDef != null && nDef.Attributes[name] != null) s = nDef.Attributes[name].Value;
            if (nInner != null && nInner.Attributes[name] != null) s = nInner.Attributes[name].Value;

            return s;
        }

        /// <summary>
        /// Puts the row name in a bordered StackPanel at (r, c), with a second collapsed TextBlock
        /// holding "1" beneath it.
        /// </summary>
        private Border addStackPanel(Grid g, string s, int r, int c)
        {
            Border sp0 = getBorder(r, c);
            TextBlock tb = new TextBlock();
            initTextBlock(tb, s);
            
            StackPanel sp = new StackPanel();
            sp.Children.Add(tb);

            sp0.Child = sp;

            TextBlock tb1 = new TextBlock();
            initTextBlock(tb1, "1");
            sp.Children.Add(tb1);
            tb1.Visibility = Visibility.Collapsed;




            g.Children.Add(sp0);

            return sp0;
        }

        /// <summary>
        /// Bordered, gray-backed text cell added straight into the grid.
        /// </summary>
        private Border addTextBlock(Grid g, string s, int r, int c)
        {
            Border tb = getTextBlock(s, r, c);
            g.Children.Add(tb);
            tb.Background = brGray;
            return tb;
        }

        /// <summary>
        /// Returns "" instead of null for a missing attribute, so callers can compare and measure
        /// the result directly.
        /// </summary>
        private string getAtr(XmlNode n, string name)
        {
            XmlAttribute a = n.Attributes[name];
            if (a == null) return "";
            return a.Value;
        }


        private Border getBorder(int r, int c) => getBorder(r, c, false);
            

        /// <summary>
        /// Draws left and top edges only on column 0 and row 0, so neighbouring cells never double
        /// a line. Cell (0, 0) gets thickness (1, 1, 1, 1), and cell (2, 3) gets (0, 0, 1, 1).
        /// lastRow removes the bottom edge.
        /// </summary>
        private Border getBorder(int r, int c, bool lastRow)
        {
            
            Border b = new Border();
            b.BorderBrush = Brushes.Gray;
            b.SnapsToDevicePixels = true;

            double le = 0;
            double up = 0;

            if (c == 0) le = 1;
            if (r == 0) up = 1;

            double down = 1;

            if (lastRow) down = 0;

            b.BorderThickness = new Thickness(le, up, 1, down);


            Grid.SetColumn(b, c);
            Grid.SetRow(b, r);

            return b;

        }

        /// <summary>
        /// Borderless light-green box used for all input cells; getTextBox recolours blocked ones.
        /// </summary>
        private TextBoxRS getTextBoxSimple(bool zapret)
        {
            TextBoxRS t = new TextBoxRS();
            t.BorderThickness = new Thickness(0);
            t.BorderBrush = Brushes.Transparent;
            t.Background = Brushes.LightGreen;



            if (!zapret)
            {
                x++;
            }

            return t;
        }

        /// <summary>
        /// Bordered text cell at (r, c). A blocked cell is read-only and wheat-coloured, and any
        /// non-blank default is shown.
        /// </summary>
        private FrameworkElement getTextBox(int r, int c, bool zapret, string default1)
        {
            Border b = getBorder(r, c);
            
            TextBoxRS t = getTextBoxSimple(zapret);
            if (!string.IsNullOrWhiteSpace(default1))
            {
                t.Text = default1;
            }
            if (zapret)
            {
                t.Background = Brushes.Wheat;
                t.IsReadOnly = true;
            }
            
            b.Child = t;
            return b;
        }

        private void initTextBlock(TextBlock t, string s)
        {
            
            t.TextWrapping = TextWrapping.Wrap;
            t.Text = s;
            



        }

        private Border getTextBlock(string s, int r, int c) => getTextBlock(s, r, c, false);
    

        private Border getTextBlock(string s, int r, int c, bool lastRow)
        {
            Border b = getBorder(r, c, lastRow);
            TextBlock t = new TextBlock();
            initTextBlock(t, s);
            b.Child = t;
            return b;
            
        }

        private Encoding getEncoUtf8()
        {
            return Encoding.UTF8;
        }

        /// <summary>
        /// Walks the nesting built by reloadMarkup down to the section grid. It only works for
        /// section tabs, since the title tab's content is a ScrollViewer rather than a Grid.
        /// </summary>
        private Grid getMainWorkGrid(TabItem t)
        {
            Grid g1 = t.Content as Grid;
            ScrollViewer sv = g1.Children[0] as ScrollViewer;
            Border b = sv.Content as Border;
            StackPanel sp = b.Child as StackPanel;
            
            Grid g = sp.Children[0] as Grid;

            return g;
        }

        /// <summary>
        /// Writes a single section as a complete UTF-8 XML document into the stream.
        /// </summary>
        public void writeFromTab(Stream stream, TabItem ti, bool isBase)
        {
            using (XmlTextWriter w = new XmlTextWriter(stream, getEncoUtf8()))
            {
                XmlUtils.setStandardIndents(w);
                w.WriteStartDocument();

                writeFromTab(ti, w, isBase);

                w.WriteEndDocument();


                w.Flush();
                w.Close();
            }
        }

        /// <summary>
        /// Emits a section element carrying the tab's code, then lets RosstatRow2 write each grid
        /// row in the order given by CommonHelper.getMapOfRowsSorted.
        /// </summary>
        private void writeFromTab(TabItem ti, XmlTextWriter w, bool isBase)
        {
            TabInfo tib = ti.Tag as TabInfo;
            Grid g = getMainWorkGrid(ti);
            Dictionary<int, List<UIElement>> map = CommonHelper.getMapOfRowsSorted(g);

            w.WriteStartElement("section");

            w.WriteAttributeString("code", tib.SecNum);

            for (int i = 0; i < map.Count; i++)
            {
                var row = map[i];


                RosstatRow2 rr = new RosstatRow2(row);
                rr.write(w, isBase);
                
            }
            w.WriteEndElement();
        }

        /// <summary>
        /// Serializes each section tab separately through a windows-1251 buffer, decodes it with
        /// the same encoding and parses it into its own document. The list follows tab order.
        /// </summary>
        public List<System.Xml.XmlDocument> getRazdels(bool isBase)
        {
            Encoding coder = Encoding.GetEncoding(1251);
            List<XmlDocument> ll = new List<XmlDocument>();
            for (int i = 1; i < tab1.Items.Count; i++)
            {
                TabItem ti = tab1.Items[i] as TabItem;
                MemoryStream ms1 = new MemoryStream();
                // No WriteStartDocument is called here, so each buffer holds a bare section
                // element with no XML declaration.
                XmlTextWriter w = new XmlTextWriter(ms1, coder);
                XmlUtils.setStandardIndents(w);

                writeFromTab(ti, w, isBase);

                w.Flush();
                w.Close();
                string sdoc = coder.GetString(ms1.ToArray());
                
                XmlDocument1 doc = new XmlDocument1();
                doc.LoadXml(sdoc);
                ll.Add(doc);


            }

            return ll;
        }

        /// <summary>
        /// Writes the whole report, passing IsDatabaseSaveLoad as the isBase flag given to every
        /// row writer.
        /// </summary>
        public override void createRes1(Stream targetStream, bool p)
        {
            
            write(targetStream, IsDatabaseSaveLoad);
        }

        public override Encoding getEncoding()
        {
            return getEncoUtf8();
        }

        /// <summary>
        /// Writes a report element with period, year and template attributes. Inside it come a
        /// title element with all title items, then a sections element holding every section tab.
        /// loadSaved reads the sections part of this layout back.
        /// </summary>
        public void write(Stream stream, bool isBase)
        {
            using (XmlTextWriter w = new XmlTextWriter(stream, getEncoUtf8()))
            {
                XmlUtils.setStandardIndents(w);
                w.WriteStartDocument();



                w.WriteStartElement("report");
                // These indices depend on the order in which fillTitul fills list3Upper.
                w.WriteAttributeString("period", list3Upper[0].Text);
                w.WriteAttributeString("year", list3Upper[1].Text);
                w.WriteAttributeString("shifr", shifr);
                w.WriteAttributeString("form", form);
                w.WriteAttributeString("version", version);
                w.WriteAttributeString("code", code);

                w.WriteStartElement("title");
                foreach (TextBoxRS tb in listTitles)
                {
                    w.WriteStartElement("item");
                    w.WriteAttributeString("name", tb.FieldTitle);
                    w.WriteAttributeString("value", tb.Text);
                    w.WriteEndElement();
                }

                // The organisation name is written as the title item named "name", the item that
                // fillTitul skips.
                w.WriteStartElement("item");
                w.WriteAttributeString("name", "name");
                w.WriteAttributeString("value", list3Upper[2].Text); //имя организации
                w.WriteEndElement();

                w.WriteEndElement();


                w.WriteStartElement("sections");
                
                
                

                for (int i = 1; i < tab1.Items.Count; i++)
                {
                    TabItem ti = tab1.Items[i] as TabItem;
                    writeFromTab(ti, w, isBase);
                    
                }
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndDocument();


                w.Flush();
                w.Close();
            }
        }

        /// <summary>
        /// Returns the first section tab with the given code, or null when none matches; the title
        /// tab is never considered.
        /// </summary>
        private TabItem getTabBySectionCode(string s)
        {
            int i = 0;
            foreach (TabItem ti in tab1.Items)
            {
                if (i == 0) { i++; continue; }
                TabInfo tib = ti.Tag as TabInfo;
                if (tib.SecNum == s) return ti;
                i++;
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the form from the template and fills it from a file written by write. Only
        /// sections are read back, so the title tab keeps the values reloadMarkup gives it.
        /// </summary>
        public void loadSaved(string fn)
        {
            // Rebuilding first removes rows added earlier with "+", so repeated rows from the file
            // are not appended to stale ones.
            reloadMarkup();
            XmlDocument d = new XmlDocument();
            d.XmlResolver = null;
            d.Load(fn);
            XmlNodeList secs = d.DocumentElement.SelectNodes("sections/section");
            foreach (XmlNode nSec in secs)
            {
                // найдем подходящий таб

                string codeSec = getAtr(nSec, "code");
                TabItem ti = getTabBySectionCode(codeSec);
                Grid grid = getMainWorkGrid(ti);
                GridInfo gi = grid.Tag as GridInfo;

                foreach (KeyValuePair<string, RowInfo> kvp in gi.mapRows)
                {
                    // A multi-row code can occur several times in the file. The first occurrence
                    // fills the template row, and each further one adds a new row below the
                    // previous one and fills it.
                    if (kvp.Value.IsMul)
                    {
                        RowInfo r2 = kvp.Value;
                        string selStr = $"row[@code='{kvp.Key}']";
                        var rows = nSec.SelectNodes(selStr);

                        if (rows.Count>0)
                        {
                            r2.loadDataFromNode(rows[0]);
                            r2.setSubscribesForRow();
                            RowInfo lastRow = r2;
                            for (int i = 1; i < rows.Count; i++)
                            {

                                // Using the newest row's "+" button places each added row after
                                // the last one, which keeps file order.
                                var b1 = lastRow.getButt1();
                                var lastRow1 = addRowPure(b1, lastRow.nRow, lastRow.gridPar, lastRow.rowsList, lastRow.cols);
                                lastRow = lastRow1;
                                lastRow1.loadDataFromNode(rows[i]);
                                lastRow1.setSubscribesForRow();
                            }


                        }
                    }
                    else
                    {
                        // An ordinary row takes the first saved row with the same trimmed code.
                        string selStr = $"row[@code='{kvp.Key}']";
                        var row = nSec.SelectSingleNode(selStr);
                        kvp.Value.loadDataFromNode(row);
                    }
                }
            }
        }

        private void loadSubscribesForOneSection(Grid g)
        {
            CommonHelper.processChildren3(g, d => {
                if (d is TextBoxRS && (d as TextBoxRS).isRef == true)
                {
                    TextBoxRS t = d as TextBoxRS;
                    var q = t.Text;
                }
            });
        }

        /// <summary>
        /// Returns the first title box whose field name matches, or null.
        /// </summary>
        private TextBoxRS getTextBoxByField(string s)
        {
            foreach (TextBoxRS t in listTitles)
            {
                if (t.FieldTitle.Equals(s))
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the "responsible_post" title box when the template has one, and does nothing
        /// otherwise.
        /// </summary>
        internal void setDolgnost(string p)
        {
            var t1 = getTextBoxByField(responsible_post);
            if (t1 != null)
            {
                t1.setText(p);
            }

        }

        /// <summary>
        /// Adds an "обязательно к заполнению" error for each blank box in listTitles. The period,
        /// year and organisation name boxes are not checked here.
        /// </summary>
        private void checkTitle(List<ErrorItem> a)
        {

            foreach (TextBoxRS t in listTitles)
            {
                if (string.IsNullOrWhiteSpace(t.Text))
                {
                    addError(a, t, "обязательно к заполнению");
                }
            }
        }

        /// <summary>
        /// Runs the base checks first, then appends the title errors to the same list.
        /// </summary>
        public override List<ErrorItem> check()
        {
            List<ErrorItem> a = base.check();
            checkTitle(a);
            return a;
        }
    }
}
