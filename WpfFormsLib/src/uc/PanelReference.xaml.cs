/*
 * Shows a reference list of code and value lines in a two-column grid, lets the user search it and
 * reports clicked rows, while static helpers parse the same lines into codes and values. Text is
 * split into lines, and each line is split at its first hyphen or, if it has none, its first
 * space; a line with neither is shown in red. A row click stores the code column in res and all
 * cell texts in allValues before raising OnRowClick. Enter in the search box finds the next
 * matching row and wraps to the top once, and any text change restarts the search from the top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WpfFormsLib.uc
{
    /// <summary>
    /// Логика взаимодействия для PanelReference.xaml
    /// </summary>

    public partial class PanelReference : UserControl
    {
        private Grid22 grid;
        /// <summary>
        /// Marker written in a code where a literal hyphen is meant, because a plain hyphen would
        /// be taken as the separator.
        /// </summary>
        public const string MINUS = "#MINUS#";
        public PanelReference()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Takes the whole reference as one multi-line string.
        /// </summary>
        public PanelReference(string s) : this()
        {
            init(s);
        }

        public PanelReference(string[] s):this()
        {
            init(s);
        }

        /// <summary>
        /// Code column of the last clicked row; null if that row had no column-0 cell.
        /// </summary>
        string res;
        /// <summary>
        /// Texts of every cell in the last clicked row.
        /// </summary>
        string[] allValues;

        /// <summary>
        /// Row index where a search starts from the top.
        /// </summary>
        const int curr0 = 0;

        public string[] getAllVAl()
        {
            return allValues;
        }

        public string getRes()
        {
            return res;
        }

        /// <summary>
        /// Looks the name up in engineLib.mapRefsLocal and splits its text into lines; returns null
        /// for an unknown name or blank text.
        /// </summary>
        public static string[] getLinesByRefName(string s)
        {
            if (!WpfFormsLib.engineLib.mapRefsLocal.ContainsKey(s)) return null;

            string s1 = WpfFormsLib.engineLib.mapRefsLocal[s];
            string[] res = getLinesFromOneStringRef(s1);
            return res;
        }

        public static string[] getLinesFromOneStringRef(string s)
        {

            if (string.IsNullOrWhiteSpace(s)) return null;
            // Splits on CR and LF separately and drops empty entries, so "a\r\n\r\nb" gives "a"
            // and "b" and blank lines vanish.
            string[] res = s.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            return res;
        }

        private void init(string s) {
            string[] res = getLinesFromOneStringRef(s);
            // Null from blank text becomes an empty array, which gives an empty grid.
            init(res ?? new string[0]);
        }

        private void init(string[] sarr) {
            grid = new Grid22(new string[] { "Код", "Значение" });
            grid.MouseDoubleClick += grid_MouseDoubleClick;
            // The code column takes 0.2 star of the width, capped at 100 pixels.
            grid.setColumnWidth(new GridLength(0.2, GridUnitType.Star), 0);
            grid.ColumnDefinitions[0].MaxWidth = 100;
            grid.VerticalAlignment = VerticalAlignment.Top;
            

            grid.OnRowClick += g_OnRowClick;

            foreach (string elem in sarr)
            {
                string a1; string a2;
                
                bool toAdd = getValuesOfOneRefString(elem, out a1, out a2);
                if (!toAdd) {
                    // A line without a separator is still shown, in red, with "-1" as its code and
                    // the error text as its value.
                    grid.addValues(new string[] { a1, a2 }, Brushes.Red, false); 
                } else {
                    grid.addValues(new string[] { a1, a2 }, false);
                }               
            }

            border1.Child = grid;
            
            tbCounter.Text = "Записей: " + (grid.RowDefinitions.Count - 1);
        }

        /// <summary>
        /// Characters stripped from both ends of each part: space and en dash.
        /// </summary>
        public static string toTrim = " –";

        /// <summary>
        /// Splits one reference line into code a1 and value a2 and returns false when there is no
        /// separator. Example: in "01 - Sales" the hyphen is at index 3, so trimming gives a1 "01"
        /// and a2 "Sales"; "#MINUS#5 - Loss" gives a1 "-5".
        /// </summary>
        public static bool getValuesOfOneRefString(string valueToSplit, out string a1, out string a2) {
            if (valueToSplit.Contains("27")) {

            }

            // En dashes are turned into hyphens first, so either dash works as the separator.
            valueToSplit = valueToSplit.Replace("–", "-");
            int index = valueToSplit.IndexOf("–");
            if (index == -1) index = valueToSplit.IndexOf("-");
            if (index == -1) index = valueToSplit.IndexOf(" ");

            if (index == -1) {
                a1 = "-1";
                a2 = "не найдено разделителя: " + valueToSplit;
                return false;
            }

            if (valueToSplit == "--") {

            }

            a1 = valueToSplit.Substring(0, index);
            a1 = a1.Trim(toTrim.ToCharArray());
            // Everything after the first separator belongs to the value, further hyphens included.
            a2 = valueToSplit.Substring(index + 1);
            a2 = a2.Trim(toTrim.ToCharArray());

            if (a1.Contains(MINUS)) a1 = a1.Replace(MINUS, "-");

            return true;
        }

        public event Action<int> MouseDoubleClick = null;
        public event Action<string> OnRowClick = null;

        /// <summary>
        /// Forwards the grid's double-clicked row index to subscribers.
        /// </summary>
        private void grid_MouseDoubleClick(int obj)
        {
            if (MouseDoubleClick != null)
            {
                MouseDoubleClick(obj);
            }
        }

        /// <summary>
        /// Reads every cell of the clicked row; each cell is expected to be a Border holding a
        /// TextBlock. Both fields are reset first, so a row without a column-0 cell leaves res
        /// null.
        /// </summary>
        private void g_OnRowClick(int obj)
        {
            var pack = grid.getElemsFromRow(obj);
            res = null;
            allValues = null;
            List<string> list = new List<string>();
            foreach (Border b in pack)
            {
                string val = (b.Child as TextBlock).Text;
                list.Add(val);
                if (Grid.GetColumn(b) == 0)
                {
                    res = val;
                }
            }
            allValues = list.ToArray();
            if (OnRowClick != null) OnRowClick(res);

        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private int currIndToSearch = curr0;
        /// <summary>
        /// Enter runs the search and is marked handled so it goes no further.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                TextBox tb = sender as TextBox;
                string s = tb.Text;


                find1(s);

                e.Handled = true;
            }
        }

        /// <summary>
        /// Searches from currIndToSearch; a hit moves the start past the found row, so the next
        /// Enter finds the following match. A miss from a later start retries once from the top,
        /// and that retry cannot recurse again because it starts from curr0.
        /// </summary>
        private void find1(string text)
        {
            bool b1 = grid.selectRowByText1(text, currIndToSearch);
            if (b1)
            {
                int currRow = grid.RowCurrent;
                showFound("Найдено в строке " + currRow, true);
                currIndToSearch = currRow + 1;
            }
            else
            {
                if (currIndToSearch == curr0)
                {
                    showFound("Не найдено", false);
                }
                else
                {
                    currIndToSearch = curr0;
                    find1(text);
                }
            }
        }

        private void showFound(string s, bool good)
        {
            if (good) tbFounded.Foreground = Brushes.Green;
            else tbFounded.Foreground = Brushes.Red;
            tbFounded.Text = s;
        }

        public static Dictionary<string, string> getMapFromRefName(string refName) {
            string[] res = getLinesByRefName(refName);
            if (res == null) return null;

            return getMapFromRefArray(res);
        }

        /// <summary>
        /// Builds a code-to-value map, skipping lines without a separator; when a code repeats, its
        /// first value is kept.
        /// </summary>
        public static Dictionary<string, string> getMapFromRefArray(string[] sarr) {
            Dictionary<string, string> dictRef = new Dictionary<string, string>();
            foreach (string elem in sarr)
            {
                string a1; string a2;
                if (getValuesOfOneRefString(elem, out a1, out a2))
                {
                    if (!dictRef.ContainsKey(a1))
                    {
                        dictRef.Add(a1, a2);
                    }
                }
            }
            return dictRef;
        }

        /// <summary>
        /// Returns the code part; for a line without a separator this is "-1".
        /// </summary>
        public static string getFirstValue(string p)
        {
            string a1, a2;
            bool b = PanelReference.getValuesOfOneRefString(p, out a1, out a2);
            return a1;
        }

        public static List<string> getFirstValues(string[] sarr)
        {
            var res = new List<string>();
            foreach (string elem in sarr)
            {
                string a = getFirstValue(elem);
                res.Add(a);
            }
            return res;
        }

        /// <summary>
        /// Any edit makes the next search start from the top.
        /// </summary>
        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            currIndToSearch = curr0;
        }
    }
}
