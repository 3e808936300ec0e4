/*
 * A WPF panel for building an encoded restriction string for an XSD simple type, and for turning
 * such strings back into control settings. The encoded string is a list of "code☻value" pairs
 * joined by '☺'. Each code is the facet's index in the static listRestr, and the base type always
 * takes code -1. refreshRes rebuilds the string from the controls after almost every edit and
 * writes it to tbRes. parse reads a string back through mapSetters. Only length, max length,
 * pattern, total digits and fraction digits can be restored. The static helpers build and decode
 * the same format from XmlSchemaFacet lists without any UI.
 */
using CommonLib;
using CommonLib.XSD;
using CommonWpfLib.forms;
using CommonLib.util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Schema;
using CommonWpfLib.utils;
using System.Diagnostics.Contracts;

namespace CommonWpfLib.XSD
{
    /// <summary>
    /// Interaction logic for panelcreaterestrict.xaml
    /// </summary>
    public partial class PanelCreateRestrict : UserControl
    {
        /// <summary>
        /// The position of each name is its numeric code in encoded strings, so reordering would
        /// change the meaning of strings already stored. For example, XmlSchemaLengthFacet is 1,
        /// XmlSchemaMaxLengthFacet is 3, XmlSchemaPatternFacet is 4, XmlSchemaTotalDigitsFacet is
        /// 10 and XmlSchemaFractionDigitsFacet is 11. The list is static and shared by all panels,
        /// and addCustomFacets appends further names after these 13.
        /// </summary>
        public static List<string> listRestr = new List<string>(new string[]{"XmlSchemaNumericFacet",
 "XmlSchemaLengthFacet",
 "XmlSchemaMinLengthFacet",
 "XmlSchemaMaxLengthFacet",
 "XmlSchemaPatternFacet",
 "XmlSchemaEnumerationFacet",
 "XmlSchemaMinExclusiveFacet",
 "XmlSchemaMinInclusiveFacet",
 "XmlSchemaMaxExclusiveFacet",
 "XmlSchemaMaxInclusiveFacet",
 "XmlSchemaTotalDigitsFacet",
 "XmlSchemaFractionDigitsFacet",
 "XmlSchemaWhiteSpaceFacet"});

        public PanelCreateRestrict()
        {
            InitializeComponent();
            // Custom facet names are registered before the first refreshRes, so their codes
            // already exist when the string is built.
            addCustomFacets();
            refreshRes();
        }

        public PanelCreateRestrict(string restr)
            : this()
        {
            // The error text is hidden before parse, which may show it again.
            tbErrorParse.Visibility = Visibility.Collapsed;
            if (!string.IsNullOrWhiteSpace(restr))
            {
                parse(restr);
            }
        }

        /// <summary>
        /// задать базовый тип, обрабатывает только радиоаттрибуты
        /// </summary>
        /// <param name="t"></param>
        public void setBase(XsdBaseTypes t)
        {
            // rbIntPos is never selected here; any value other than dec or int1 selects the string
            // radio button.
            if (t == XsdBaseTypes.dec)
                rbDec.IsChecked = true;
            else if (t == XsdBaseTypes.int1)
                rbInt.IsChecked = true;
            else
                rbStr.IsChecked = true;
            refreshRes();
        }

        /// <summary>
        /// десятичный формат
        /// </summary>
        /// <param name="s"></param>
        public void setReal(string s)
        {
            cbReal.IsChecked = true;
            tbReal.Text = s;
            tbReal.IsEnabled = true;
            refreshRes();
        }
        /// <summary>
        /// длина
        /// </summary>
        /// <param name="s"></param>
        public void setLength(string s)
        {
            tbLen.IsEnabled = (true);
            tbLen.Text = (s);
            refreshRes();
        }
        /// <summary>
        /// макс длина
        /// </summary>
        /// <param name="s"></param>
        public void setMaxLength(string s)
        {
            tbMaxLen.IsEnabled = (true);
            tbMaxLen.Text = s;
            refreshRes();
        }
        /// <summary>
        /// разбирает входящую строку как список
        /// </summary>
        /// <param name="s"></param>
        public void parse(string s)
        {
            parse(s, null);
        }

        /// <summary>
        /// разбирает входящую строку как список
        /// </summary>
        /// <param name="s"></param>
        /// <param name="xsd1">имя физ файла схемы, чтобы обращаться из кнопки на грузку док из клипборда</param>
        public void parse(string s, string xsd1)
        {
            // The schema path is stored even when s is empty, so Button_Click_2 can still use it.
            xsd = xsd1;
            if (string.IsNullOrWhiteSpace(s)) return;

            // если не берут даже на расщепление, то дальше и не смотрим

            if (!s.Contains(PanelCreateRestrict.CHAR_EQUAL_DIVIDER))
            {
                tbErrorParse.Text = "Входящая строка не имеет ни одного символа разделения значений: " + s + ", разбор невозможен!";
                tbErrorParse.Visibility = (Visibility.Visible);
                return;
            }

            tbSource.Text = "Входящая строка: " + s;
            tbSource.Visibility = (Visibility.Visible);

            // The first segment holds the base type, and each later segment is one "code☻value"
            // facet pair.
            string[] arr = s.Split(CHAR_RESTR_DIVIDER);

            // Substring(3) assumes the first segment starts with the three-character "-1☻" prefix
            // that getRestr writes for the base type, e.g. "-1☻decimal" gives "decimal".
            string sBase = arr[0].Substring(3).Trim();
            RadioButton rb = getRadioByName(sBase);
            if (rb != null) rb.IsChecked = true;
            else
            {
                // No radio button has this label, so the custom base is used. CheckBox_Click is
                // called directly because setting IsChecked in code does not raise Click, and that
                // handler clears the radio buttons.
                cbSpecialBase.IsChecked = true;
                CheckBox_Click(cbSpecialBase, null);
                tbSpecialBase.Text = sBase;
            }
            // Setters are rebuilt before the facet loop on every parse call.
            setRestrMap();
            bool unknown = false;
            for (int i = 1; i < arr.Length; i++)
            {
                var rs = arr[i];
                var arr1 = rs.Split(CHAR_EQUAL_DIVIDER);
                if (arr1.Length > 1 && mapSetters.ContainsKey(arr1[0]))
                    mapSetters[arr1[0]].Invoke(arr1[1]);
                else
                {
                    unknown = true;
                    // One message is appended per code without a setter, with no separator between
                    // messages. This covers codes such as "2" (min length) as well as malformed
                    // segments.
                    tbErrorParse.Text += "не найден парсер для кода " + arr1[0];
                }
            }
            if (unknown)
            {
                tbErrorParse.Visibility = (Visibility.Visible);
            }
        }

        /// <summary>
        /// Maps a facet code, as text, to an action that fills the matching controls with the
        /// value.
        /// </summary>
        Dictionary<string, Action<string>> mapSetters = new Dictionary<string, Action<string>>();
        string xsd = null;
        private void setRestrMap()
        {
            // Clear is needed because Dictionary.Add throws on a duplicate key and parse can run
            // more than once.
            mapSetters.Clear();
            mapSetters.Add("1", s => { cbLen.IsChecked = true; tbLen.IsEnabled = true; tbLen.Text = s.Trim(); });
            mapSetters.Add("3", s => { cbMaxLen.IsChecked = true; tbMaxLen.IsEnabled = true; tbMaxLen.Text = s.Trim(); });
            mapSetters.Add("4", s => { addTextBoxWithPattern(s); });
            // Code "10" writes the total digits plus a trailing dot, and "11" appends the
            // fraction. So "10☻5☺11☻2" gives "5.2", which relies on 10 coming before 11, the order
            // refreshRes writes them in.
            mapSetters.Add("10", s => { cbReal.IsChecked = true; tbReal.IsEnabled = true; tbReal.Text = s.Trim() + "."; });
            mapSetters.Add("11", s => { tbReal.Text += s.Trim(); });
        }

        /// <summary>
        /// Returns the first radio button in stackRadio whose trimmed label equals s, or null when
        /// none matches.
        /// </summary>
        private RadioButton getRadioByName(string s)
        {
            foreach (RadioButton rb in stackRadio.Children)
            {
                var s1 = rb.Content as string;
                if (s1.Trim() == s) return rb;
            }
            return null;
        }

        public string getRes()
        {
            return tbRes.Text;
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            // Selecting a standard base type turns off the custom base, so refreshRes reads the
            // radio buttons again.
            cbSpecialBase.IsChecked = false;
            refreshRes();
        }

        /// <summary>
        /// A name absent from listRestr gets code -1, which is how the base type is encoded.
        /// Example: ("XmlSchemaMaxLengthFacet", "20") gives "3☻20".
        /// </summary>
        public static string getRestr(string ResType,
            string ResVal)
        {
            string s1 = listRestr.IndexOf(ResType).ToString();
            return s1 + CHAR_EQUAL_DIVIDER.ToString() + ResVal;

        }

        private static string getBaseFromEnum(XsdBaseTypes s)
        {
            if (s == XsdBaseTypes.dec)
                return "decimal";
            else if (s == XsdBaseTypes.int1)
                return "integer";
            else if (s == XsdBaseTypes.str)
                return "string";
            // Any enum value other than dec, int1 or str throws.
            throw new ArgumentOutOfRangeException("s");
        }

        public static string getWhole(List<XmlSchemaFacet> list, XsdBaseTypes tt)
        {
            string s1 = getBaseFromEnum(tt);
            return getWhole(list, s1);
        }
        /// <summary>
        /// сплошной список с расшифровкой - выбирает данные из закодированной строки восстанавливая и по типу тоже
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static List<string> getDecodedFacets(string s)
        {
            var list1 = new List<string>();
            procFacetString(s, (fac, val) => { list1.Add(fac + "=" + val); });
            return list1;
        }

        const string BASE_TYPE = "baseType";

        /// <summary>
        /// обрабатывает строку из компонента функцию вызывает по очереди с каждой парой фасет-значение, начиная с базового
        /// </summary>
        /// <param name="restr1"></param>
        /// <param name="act"></param>
        private static void procFacetString(string restr1, Action<string, string> act)
        {
            // A string without any '☻' produces no calls. Otherwise every segment must be
            // "integer☻value", and int.Parse throws on anything else.
            if (!restr1.Contains(CHAR_EQUAL_DIVIDER)) return;
            var arr = restr1.Split(CHAR_RESTR_DIVIDER);

            foreach (var st in arr)
            {
                var pair = st.Split(CHAR_EQUAL_DIVIDER);
                int iFac = int.Parse(pair[0]);
                var val = pair[1];
                string fac;
                // Any negative code is reported as the base type.
                if (iFac >= 0)
                {
                    fac = listRestr[iFac];
                }
                else
                {// базовый тип данных в строке опускается
                    fac = BASE_TYPE;
                }

                act(fac, val);
            }
        }


        public static string getWhole(XsdNodeInfo node1)
        {
            // The base type is taken from the node's restriction BaseTypeName, and the facets from
            // getFacetsList.
            var list = node1.getFacetsList();
            return getWhole(list, node1.Restriction.BaseTypeName.Name);
        }
        /// <summary>
        /// форм-ет строку из параметров
        /// </summary>
        /// <param name="list"></param>
        /// <param name="sss1">базовый тип, которому соответствует строка без параметров, после обработки его префикс НСИ</param>
        public static string getWhole(List<XmlSchemaFacet> list, string sss1)
        {
            // The base comes first with code -1 (the name "abc" does not appear in listRestr).
            // After it comes one pair per facet in list order, coded by the facet's runtime class
            // name.
            var res = new List<string>();
            res.Add(getRestr("abc", sss1));
            list.ForEach(f =>
            {
                var s = PanelCreateRestrict.getRestr(f.GetType().Name, f.Value);
                res.Add(s);
            });
            return getRestrFull(res);
        }

        public static string getRestrFull(List<string> res)
        {
            // The pairs are joined with '☺' in the order given, with no dividers added before or
            // after.
            return String.Join(CHAR_RESTR_DIVIDER.ToString(), res.ToArray());
        }


        public const char CHAR_RESTR_DIVIDER = '☺';
        public const char CHAR_EQUAL_DIVIDER = '☻';

        public const string XML_SchemaMaxLengthFacet = "XmlSchemaMaxLengthFacet";
        public const string XML_SchemaMinLengthFacet = "XmlSchemaMinLengthFacet";
        public const string XML_SchemaLengthFacet = "XmlSchemaLengthFacet";
        public const string XML_SchemaPatternFacet = "XmlSchemaPatternFacet";

        public void refreshRes()
        {
            refreshRes(null, null);
        }

        /// <summary>
        /// Entries are written in a fixed order: base, length, max length, total digits, fraction
        /// digits, patterns, then the optional custom pair. Example: decimal with real "10.2" gives
        /// "-1☻decimal☺10☻10☺11☻2".
        /// </summary>
        public void refreshRes(string customFacet
            , string customVal)
        {
            // The custom base text takes priority over the radio buttons when its checkbox is
            // ticked. Otherwise the first checked radio button is used, falling back to the string
            // one.
            string tag;
            if (cbSpecialBase.IsChecked ?? false)
            {
                tag = tbSpecialBase.Text.Trim();
            }
            else
            {
                RadioButton rbOK;
                if (rbDec.IsChecked ?? false)
                    rbOK = rbDec;
                else if (rbInt.IsChecked ?? false)
                    rbOK = rbInt;
                else if (rbIntPos.IsChecked ?? false)
                    rbOK = rbIntPos;
                else
                    rbOK = rbStr;
                tag = rbOK.Content as string;
            }
            var list = new List<string>();
            // "a" is not a listRestr name, so the base type gets code -1.
            list.Add(getRestr("a", tag)); // это базовый тип, он на дек есть в имени тэга, но лучше отдельно, чтобы понять
            // Inclusion is decided by IsEnabled, not by the checkbox. Text that is not an integer
            // is left out silently.
            if (tbLen.IsEnabled)
                if (checkInt(tbLen))
                    list.Add(getRestr(XML_SchemaLengthFacet, tbLen.Text));
            if (tbMaxLen.IsEnabled)
                if (checkInt(tbMaxLen))
                    list.Add(getRestr(XML_SchemaMaxLengthFacet, tbMaxLen.Text));
            if (tbReal.IsEnabled)
            {
                if (checDouble(tbReal))
                {
                    // Splits on comma or dot, e.g. "12,3" gives total 12 and fraction 3. For "12."
                    // the fraction is skipped because the second part is empty.
                    var arr = tbReal.Text.Split(",.".ToCharArray());
                    list.Add(getRestr(typeof(XmlSchemaTotalDigitsFacet).Name, arr[0]));
                    if (arr.Length == 2 && arr[1].Trim().Length > 0) list.Add(getRestr(typeof(XmlSchemaFractionDigitsFacet).Name, arr[1]));
                }
            }
            // Each non-empty pattern box adds its own pattern pair, using the untrimmed text.
            foreach (TextBox tbPatern in stackPatterns.Children)
            {
                if (tbPatern.Text.Trim().Length > 0)
                    list.Add(getRestr(XML_SchemaPatternFacet, tbPatern.Text));
            }

            // A custom pair is added only when both the name and the value are non-null.
            if (customFacet != null)
                if (customVal != null)
                {
                    list.Add(getRestr(customFacet, customVal));

                }
            var s = getRestrFull(list);
            tbRes.Text = s;
            // The decoded view is refreshed only when a decoder was set through setSecodeMethod.
            if (decode != null)
                tbDecoded.Text = decode(s);
        }

        private bool checkInt(TextBox tb)
        {
            int r;
            return int.TryParse(tb.Text, out r);
        }

        /// <summary>
        /// The text goes through CommonUtils.getStringWithCultureSeparator before double.TryParse,
        /// which uses the current culture.
        /// </summary>
        private bool checDouble(TextBox tb)
        {
            double r;
            string s = CommonUtils.getStringWithCultureSeparator(tb.Text);
            return double.TryParse(s, out r);
        }

        private void cbMaxLen_Click(object sender, RoutedEventArgs e)
        {
            // The checkbox state enables or disables its text box, which refreshRes uses to decide
            // whether the facet is included.
            tbMaxLen.IsEnabled = ((sender as CheckBox).IsChecked ?? false);
            refreshRes();
        }

        private void cbLen_Click(object sender, RoutedEventArgs e)
        {
            tbLen.IsEnabled = ((sender as CheckBox).IsChecked ?? false);
            refreshRes();
        }

        private void tbLen_TextChanged(object sender, TextChangedEventArgs e)
        {
            refreshRes();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Adds an empty pattern box for the user to fill in.
            addTextBoxWithPattern(null);
        }

        public void addTextBoxWithPattern(string s)
        {
            var tb = new TextBox();
            // The handler is attached before Text is set, so an initial pattern also raises
            // TextChanged and refreshes the result.
            tb.TextChanged += new TextChangedEventHandler(fe_TextChanged);
            stackPatterns.Children.Add(tb);
            if (s != null)
                tb.Text = s;
        }

        void fe_TextChanged(object sender, TextChangedEventArgs e)
        {
            refreshRes();
        }

        private void cbReal_Click(object sender, RoutedEventArgs e)
        {
            tbReal.IsEnabled = ((sender as CheckBox).IsChecked ?? false);
            refreshRes();
        }

        public static void setRestrKpp(TextBox t)
        {

        }

        /// <summary>
        /// The click handlers are called directly because setting IsChecked in code does not raise
        /// Click; they disable the boxes and refresh the result. The base type selection is left as
        /// it is.
        /// </summary>
        public void clearFields()
        {
            stackPatterns.Children.Clear();
            cbLen.IsChecked = false;
            cbLen_Click(cbLen, null);
            cbMaxLen.IsChecked = false;
            cbMaxLen_Click(cbMaxLen, null);
            cbReal.IsChecked = false;
            cbReal_Click(cbReal, null);
        }

        public static void addCustomFacets()
        {
            var list1 = XsdNodeInfo.getCustomFacetsTypes();
            list1.ForEach(t =>
            {

                // The Contains check keeps each name once, even though every constructor runs
                // this. New names get the next codes, 13, 14 and so on, in order of first
                // registration.
                if (!listRestr.Contains(t.Name))
                {
                    listRestr.Add(t.Name);
                }
            });
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {


            // Needs the schema path passed to parse(s, xsd1); without it the handler shows a
            // message and stops.
            if (xsd == null)
            {
                MessageBox.Show("схема не задана");
                return;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(xsd);
                var x = xmlDoc.GetElementsByTagName("xs:attribute");
            }
            catch (Exception nException)
            {
                // Any load or parse failure is shown in a message box instead of being thrown.
                MessageBox.Show(nException.ToString());
            }


        }
        /// <summary>
        /// An optional converter from the encoded string to readable text; when null, tbDecoded is
        /// not updated.
        /// </summary>
        Func<string, string> decode = null;
        /// <summary>
        /// задать фунцию для вывода расшифровки strict-строки всегда (можно null)
        /// </summary>
        /// <param name="func"></param>
        public void setSecodeMethod(Func<string, string> func)
        {
            decode = func;
            // Refreshing at once makes tbDecoded reflect the new decoder straight away.
            refreshRes();
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            var win = new WinCreateFromXsd1();
            // Shown modally and owned by the panel's parent window; the encoded string is copied
            // to the clipboard only when the dialog returns true.
            win.Owner = this.getParentalWindow();
            var yes = win.ShowDialog();
            if (yes == true)
            {
                var s = win.getEncodedString();
                Clipboard.SetText(s);
            }
        }

        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            var text = Clipboard.GetText();
            try
            {
                string res, dec;
                // The result goes straight into tbRes and tbDecoded, bypassing refreshRes, so the
                // next edit that calls refreshRes replaces it with the form's own state.
                WinCreateFromXsd1.run(text, out res, out dec);
                tbRes.Text = res;
                tbDecoded.Text = dec;
            }
            catch (Exception exc)
            {
                MessageBox1.Show("Ошибка при преобразовании узла "
                    + text + "\r\n" + exc.ToString(), 1d);
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Only ticking the box clears the radio buttons. Unticking it leaves no radio
            // selected, so refreshRes falls back to the string base type.
            if (((CheckBox)sender).IsChecked == true)
            {
                foreach (RadioButton rb in stackRadio.Children)
                    rb.IsChecked = false;
                refreshRes();
            }
        }

        private void tbSpecialBase_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing a custom base name rebuilds the result immediately.
            refreshRes();
        }
    }
}
