/*
 * Keeps a named table layout: column widths as a semicolon-separated string, plus two margin
 * strings. It is read from and written to a style element. setToGrid applies the layout to a
 * GridSplittered2 by setting column widths and Margin1/Margin2. The static check methods validate
 * the text that TableStylePanel edits, and check() records the result in IsGood and LastError.
 * readDataFromPanel copies the panel's multi-line column text back into semicolon form.
 */
using CommonLib;
using CommonWpfLib;
using System;
using System.Globalization;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using WpfFormsEditor.classes;

namespace WpfFormsLib.classes.editor
{
    public class TableStyle
    {
        string cols;
        string m1;
        string m2;
        string name;
        XmlNode n;
        bool good;

        string le;

        public TableStyle(string n)
        {
            this.name = n;
        }

        public override string ToString()
        {
            return Name;
        }

        public TableStyle(XmlNode n1)
        {
            n = n1;

            name = atr(n, "name");
            cols = atr(n, "cols");
            m1 = atr(n, "m1");
            m2 = atr(n, "m2");
        }

        string atr(XmlNode n, string name)
        {
            var res = XmlUtils.ReadAttr(n, name);
            return res;
        }

        public void write(XmlTextWriter w)
        {
            w.WriteStartElement("style");

            w.WriteAttributeString("name", name);
            w.WriteAttributeString("cols", cols);
            w.WriteAttributeString("m1", m1);
            w.WriteAttributeString("m2", m2);

            w.WriteEndElement();
        }

        public string Name { get { return name; } }

        /// <summary>
        /// Accepts any text GridLengthConverter understands (for example "Auto", "2*" or "120") and
        /// returns null instead of throwing when parsing fails.
        /// </summary>
        public static GridLength? getOneColWidth(string s)
        {
            GridLengthConverter g1 = new GridLengthConverter();
            GridLength gg = new GridLength(1, GridUnitType.Star);
            object o;
            try
            {
                // Swaps ',' for '.' and parses with the invariant culture, so either separator works
                // on any machine.
                o = g1.ConvertFromString(null, CultureInfo.InvariantCulture, s.Replace(",", "."));
            }
            catch (Exception)
            {
                return null;
            }
            gg = (GridLength)o;
            return gg;

        }

        /// <summary>
        /// Blank entries are skipped but still use up their column index, so "*;;100" sets only
        /// columns 0 and 2. Entries beyond the grid's column count are ignored.
        /// </summary>
        public void setToGrid(WpfFormsLib.classes.fake.GridSplittered2 d)
        {
            if (!string.IsNullOrWhiteSpace(cols))
            {
                string[] arCols = cols.Split(';');
                for (int i = 0; i < arCols.Length; i++)
                {
                    if (string.IsNullOrWhiteSpace(arCols[i]))
                    {
                        continue;
                    }

                    arCols[i] = arCols[i].Trim("\r\n".ToCharArray());
                    var gg = getOneColWidth(arCols[i]);

                    if ((i > d.ColumnDefinitions.Count - 1))
                        break;
                    d.ColumnDefinitions[i].Width = gg.Value;
                }
            }

            if (!string.IsNullOrWhiteSpace(m1))
            {
                var th = getThi(m1);
                d.Margin1 = th;
            }

            if (!string.IsNullOrWhiteSpace(m2))
            {
                var th = getThi(m2);
                d.Margin2 = th;
            }
        }

        Thickness getThi(string s)
        {
            // Commas become spaces, so "1,2,3,4" is read as four thickness values.
            s = s.Replace(",", " ");
            ThicknessConverter t1 = new ThicknessConverter();
            var p = t1.ConvertFromString(s);
            return (Thickness)p;
        }


        /// <summary>
        /// An empty margin counts as valid, because setToGrid leaves the margin unchanged in that
        /// case.
        /// </summary>
        public static bool checkMarg(string s)
        {
            if (string.IsNullOrWhiteSpace(s))
                return true;
            var th = getThiNulled(s);
            return th != null;
        }

        static Thickness? getThiNulled(string s)
        {
            s = s.Replace(",", " ");

            ThicknessConverter t1 = new ThicknessConverter();
            object p;

            try
            {
                p = t1.ConvertFromString(s);
            }
            catch (Exception)
            {
                return null;
            }
            if (p == null)
            {
                return null;
            }

            return (Thickness)p;
        }

        /// <summary>
        /// Returns null on success and the exception text on failure. The panel's lines become
        /// semicolon-separated entries.
        /// </summary>
        public string readDataFromPanel(TableStylePanel p)
        {
            if (p == null)
                return null;
            try
            {

                var c = p.Cols.Trim("\r\n ".ToCharArray());
                c = c.Replace("\r\n", ";");

                cols = c;
                m1 = p.M1;
                m2 = p.M2;

                return null;
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }

        public bool IsGood
        {
            get
            {
                return good;
            }
        }

        public string LastError { get { return le; } }

        public static string getColsAsTableView(string s)
        {
            s = s.Trim("\r\n ".ToCharArray());
            s = s.Replace("\r\n", ";");
            return s;
        }

        /// <summary>
        /// Stricter than setToGrid: any blank entry fails, so a trailing ";" makes the whole string
        /// invalid.
        /// </summary>
        public static bool checkCols(string cols)
        {
            string[] arCols = cols.Split(';');
            for (int i = 0; i < arCols.Length; i++)
            {
                if (string.IsNullOrWhiteSpace(arCols[i]))
                    return false;

                var width = getOneColWidth(arCols[i]);
                if (width == null)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// good is reset before validation, so it stays false if checking throws; a null cols, for
        /// example, throws inside checkCols and its text goes to LastError.
        /// </summary>
        public void check()
        {
            good = false;

            try
            {
                var bCols = checkCols(cols);
                var bM1 = checkMarg(m1);
                var bM2 = checkMarg(m2);
                good = bCols && bM1 && bM2;

            }
            catch (Exception e)
            {
                le = e.ToString();
            }
        }

        internal string getColsText()
        {
            return cols;
        }

        internal string getM1()
        {
            return m1;
        }

        internal string getM2()
        {
            return m2;
        }


        public void setCols(string ss)
        {
            cols = ss;
        }
    }


}
