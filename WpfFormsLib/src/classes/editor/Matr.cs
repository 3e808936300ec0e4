/*
 * Builds and works on a grid of string cells read from XML section documents, addressed by a
 * coordinate such as [section][rows][cols] with up to three optional specific filters. The XML
 * MatrInit parses the coordinate, expands '*' and ranges against the section's row and col codes,
 * selects matching row elements and collects their col texts into MatrRow objects, then flattens
 * them into listRows. Every other member reads that grid. Other MatrInit overloads fill listRows
 * directly as a scalar, a line, or a blank copy of another shape. Comparisons and the sum, mul,
 * div and minus methods pair cells by position, parse them as doubles, and pick their path by the
 * shape that Dimension reports.
 */
using System;
using WpfFormsLib.forms;
using System.Xml;
using System.Collections.Generic;
using System.Linq;

using CommonLib.util;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Windows;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// Holds one grid of cell strings in listRows and the parsed coordinate parts in sarr.
    /// Comparison and arithmetic results are new instances made through
    /// Activator.CreateInstance(GetType()), so those paths need the runtime type to have a public
    /// parameterless constructor.
    /// </summary>
    public class Matr
    {
        /// <summary>
        /// When true, createMatrix puts the row's s1, s2 and s3 attribute values, where present, in
        /// front of its column values, so each row can grow by up to three cells.
        /// </summary>
        public bool isAllSpecifics = false;
        /// <summary>
        /// Set by MatrInit when the coordinate carries the '◙' marker; it makes listOld the source
        /// documents instead of list1.
        /// </summary>
        private bool lastPeriod = false;
        /// <summary>
        /// Coordinate text of the other operand, set through setOtherSideString; createMatrix
        /// checks it for "[*]".
        /// </summary>
        protected string otherPart;
        /// <summary>
        /// Supplies Id and mapColsNames2 for column fallbacks, and, when it is an RsControlHelper3,
        /// the logger used by setLog.
        /// </summary>
        protected RsControlHelper rs;
        /// <summary>
        /// Section documents read by createMatrix; normalizeCodes trims leading zeros of their row
        /// and col codes in place.
        /// </summary>
        private List<XmlDocument> list;
        private Dictionary<string, string> mapColsNames = null;
        /// <summary>
        /// Coordinate after symbol mapping and Trim but before braces and the marker are stripped;
        /// shown by ToString.
        /// </summary>
        protected string coordsInit;
        /// <summary>
        /// Positions, as "r,c" strings, of cells that setEmptyToZero turned into "0";
        /// restoreEmptyness reads them to blank those cells again.
        /// </summary>
        protected List<String> listReplaced = new List<string>();
        /// <summary>
        /// Rows collected by createMatrix, each tied to its source row node; correctRowsIfNeeded
        /// pads them before createSimpleListRows copies them into listRows.
        /// </summary>
        protected List<MatrRow> listRows1; 
        /// <summary>
        /// The grid all readers use: the outer list holds rows and each inner list holds cells.
        /// getDimension takes the column count from the first row only.
        /// </summary>
        public List<List<String>> listRows = null;
        /// <summary>
        /// True after MatrInitWithEmpty; ScalarAndEmpty combines it with a Scalar shape.
        /// </summary>
        private bool isWasntData = false;
        /// <summary>
        /// True when the parsed coordinate has four or more parts, that is, at least one specific
        /// filter.
        /// </summary>
        private bool hasSpec = false;
	/// <summary>
	/// Parsed coordinate parts: [0] section code, [1] comma-separated row codes, [2] column codes,
	/// [3] to [5] specific filters for attributes s1 to s3. It is null until the XML MatrInit or
	/// setSarr sets it, and ChainRows and ChainCols index it directly.
	/// </summary>
	private string[] sarr = null;
        /// <summary>
        /// Specific parts concatenated with no separator, so parts "a" and "b" give "ab";
        /// ChainRowsWithSpecs appends it.
        /// </summary>
        private string specString = "";
        const string NON_SOVP = "Не совпадают размерности операндов ";
        /// <summary>
        /// Keeps the helper; the grid stays null until one of the MatrInit overloads runs.
        /// </summary>
        public Matr(RsControlHelper rs1)
        {
            rs = rs1;
        }
        /// <summary>
        /// Must be called before the XML MatrInit for the "[*]" check in createMatrix to see the
        /// other side.
        /// </summary>
        public void setOtherSideString(string otherPart1)
        {
            otherPart = otherPart1;
        }
        /// <summary>
        /// Parses coordinate s against the section documents and fills listRows. The order of steps
        /// matters. Codes are normalized before parsing, so '*' expansion and the row and col XPath
        /// matches all see codes without leading zeros. Blanks become "0" only after the grid
        /// exists.
        /// </summary>
        public void MatrInit(List<XmlDocument> list1, List<XmlDocument> listOld, string s, Dictionary<string, string> mapColsNames1)
        {
            mapColsNames = mapColsNames1;

            // Maps the placeholder symbols back to '-', '*' and ',' before anything splits on
            // those characters, so a range, wildcard or list written with the symbols behaves like
            // the plain form.
            s = s.Replace('♦', '-');
            s = s.Replace('♥', '*');

            s = s.Replace('♣', ',');
              
            s = s.Trim();
            coordsInit = s;
            list = list1;
            if (s == "[1][1][1,2,3]")
            {
                if (engineLib.IsDevMode)
                {
                    string s2 = list1[0].DocumentElement.OuterXml;
                }
            }
            // The marker may sit anywhere in the string, but the Trim below removes it only from
            // the ends.
            if (s.Contains('◙'))
            {
                lastPeriod = true;
                if (listOld == null) throw new Exception("Не задан набор значений предыдущего периода!");
            }
            if (lastPeriod) list = listOld;
            // Mutates the chosen documents, so later readers of the same XmlDocument objects also
            // see trimmed codes.
            normalizeCodes();
            // Example: "{[1][1-3][*]}" becomes "[1][1-3][*]", which breakAndNormalize splits into
            // "1", "1-3" and "*".
            s = s.Trim('{', '}', '◙');
            var s1 = list[0].DocumentElement.OuterXml;
            // breakAndNormalize throws ExceptionNotEnough when no document's root code equals part
            // 0. It also indexes parts 1 and 2, so the coordinate needs at least three bracketed
            // parts.
            sarr = breakAndNormalize(s, list);
            hasSpec = (sarr.Length > 3);
            if (hasSpec)
            {
                specString += sarr[3];
                if (sarr.Length > 4) specString += sarr[4];
                if (sarr.Length > 5) specString += sarr[5];
            }
            // createMatrix leaves out rows that yield no cells, so listRows1 can hold fewer rows
            // than sarr[1] names, and rows may differ in length.
            listRows1 = createMatrix(list, sarr);
            // Padding is only attempted with two or more rows, since a single row has nothing to
            // be compared with.
            if (listRows1.Count > 1) correctRowsIfNeeded();
            createSimpleListRows();

            // Blank or non-numeric cells become "0" here and are recorded in listReplaced, so
            // restoreEmptyness can undo it.
            setZeroesToNulls();

        }

        // странный случай: приходит этот код [1][157,190][*][*] и листинг должен содержать три кэширования кол-с 157,158,159 но два исчезают хотя ряд 190 есть!
        private void correctRowsIfNeeded()
        {
            // Rows shorter than the longest are padded. The first full-length row's XML node is
            // the reference. For each requested column code that the reference row has but the
            // short row lacks, insertSpace is called at that column's position. pos counts only
            // columns the reference row has, so it equals the index the value holds in a full row.
            // Example: columns 1,2,3 with a short row lacking col 2 gives insertSpace(1).
            int numColsMax = 0;
            foreach (MatrRow row in listRows1)
            {
                if (row.getList().Count > numColsMax) numColsMax = row.getList().Count;
            }
            List<int> intsIncorrect = new List<int>();
            List<int> intsNormal = new List<int>();
            for (int i = 0; i < listRows1.Count; i++)
            {
                if (listRows1[i].getList().Count < numColsMax) intsIncorrect.Add(i); else intsNormal.Add(i);
            }
            // Some row always reaches the maximum, so intsNormal[0] exists once this check passes.
            if (intsIncorrect.Count == 0) return;
            // Without the reference row's node there is nothing to look codes up in, so the rows
            // stay as they are.
            if (listRows1[intsNormal[0]].NodeRow == null) return;
            foreach (int i in intsIncorrect)
            {
                XmlNode rowNormal = listRows1[intsNormal[0]].NodeRow;
                string[] cols = sarr[2].Split(',');
                XmlNode rowIncorrect = listRows1[i].NodeRow;
                int pos = 0;
                for (int j = 0; j < cols.Length; j++)
                {
                    string code = cols[j];
                    // Codes made only of zeros keep their form; others lose leading zeros, so "03"
                    // becomes "3" and matches the normalized attributes.
                    if (code.Replace("0", "").Length > 0) code = code.TrimStart(new char[] { '0' });
                    string xpathCol = string.Format("col[@code='{0}']", code);
                    if (rowNormal.SelectSingleNode(xpathCol) == null) continue;
                    XmlNode odin = rowIncorrect.SelectSingleNode(xpathCol);
                    if (odin == null)
                    {
                        MatrRow mr = listRows1[i];
                        listRows1[i].insertSpace(pos);
                    }
                    pos++;
                }
            }
            string s = listRows1[intsIncorrect[0]].NodeRow.OuterXml;
        }

        /// <summary>
        /// listRows ends with one inner list per MatrRow, in the same order.
        /// </summary>
        protected void createSimpleListRows()
        {
            listRows = listRows1.Select(a => a.getList()).ToList();
        }


        /// <summary>
        /// Loads the XML file at path s and wraps each sections/section element in its own
        /// XmlDocument whose root is that section. These are the documents the XML MatrInit
        /// searches by the root's code attribute. The list is empty when the file has no such
        /// elements.
        /// </summary>
        public static List<XmlDocument> getListOfRazdelsFromFile(string s)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(s);
            XmlNodeList nodesf = doc.DocumentElement.SelectNodes("sections/section");
            List<XmlDocument> list = new List<XmlDocument>();
            foreach (XmlNode node in nodesf)
            {
                XmlDocument doc1f = new XmlDocument();
                doc1f.LoadXml(node.OuterXml);
                list.Add(doc1f);
            }
            return list;
        }

        /// <summary>
        /// Walks every cell and calls setEmptyToZero for blank cells and for cells
        /// getDoubleWithPrecision cannot parse, so numeric readers see 0 there. It is virtual, so a
        /// subclass can change this final step of MatrInit.
        /// </summary>
        protected virtual void setZeroesToNulls()
        {
            processEveryElem((s1, r, c) =>
                   {
                       if (string.IsNullOrWhiteSpace(s1))
                       {
                           setEmptyToZero(r, c);
                       }
                       else
                       {
                           double? d = getDoubleWithPrecision(s1);
                           if (d == null)
                           {
                               setEmptyToZero(r, c);
                           }
                       }
                   });
        }

        /// <summary>
        /// True when no cell has visible text; a grid with zero rows also counts as empty. Cells
        /// that setZeroesToNulls turned into "0" count as non-empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                bool empty = true;
                processEveryElem((v, r, c) =>
                {
                    if (!string.IsNullOrWhiteSpace(v)) empty = false;
                });
                return empty;
            }
        }

        /// <summary>
        /// Sets each cell recorded in listReplaced back to "". The list is not cleared, so a later
        /// call blanks the same cells again.
        /// </summary>
        public void restoreEmptyness()
        {
            foreach (string s in listReplaced)
            {
                string[] arr = s.Split(',');
                try
                {
                    setValue(int.Parse(arr[0]), int.Parse(arr[1]), "");
                }
                catch (Exception)
                {
                    setValue(int.Parse(arr[0]), int.Parse(arr[1]), "");
                    throw;
                }
            }
        }
        /// <summary>
        /// Writes "0" at (r, c) and records the position, so row 2, column 0 is stored as "2,0".
        /// </summary>
        private void setEmptyToZero(int r, int c)
        {
            setValue(r, c, "0");
            listReplaced.Add(r.ToString() + "," + c.ToString());
        }

        /// <summary>
        /// Builds a new grid with the same row count and per-row lengths as listRows1, with every
        /// cell set to val. Only the source's shape is used, and sarr is left unchanged.
        /// </summary>
        public void MatrInit(List<List<string>> listRows1, string val)
        {
            listRows = new List<List<string>>();
            for (int i = 0; i < listRows1.Count; i++)
            {
                List<string> row = new List<string>();
                for (int j = 0; j < listRows1[i].Count; j++)
                {
                    row.Add(val);
                }
                listRows.Add(row);
            }
        }

        /// <summary>
        /// Debug text: the coordinate parts joined with "; ", or "no sarr" before any coordinate
        /// was parsed.
        /// </summary>
        public string ChainAll
        {
            get
            {
                if (sarr == null) return "no sarr";
                string s = String.Join("; ", sarr);
                return s;
            }
        }


        /// <summary>
        /// Makes a 1x1 grid from d.ToString(), which follows the current culture's decimal
        /// separator.
        /// </summary>
        public void MatrInit(double d)
        {
            createWithOneCell(d.ToString());
        }
        /// <summary>
        /// A 1x1 grid holding "" and flagged as having had no data, which IsWasntData and
        /// ScalarAndEmpty read.
        /// </summary>
        public void MatrInitWithEmpty()
        {
            MatrInit("");
            isWasntData = true;
        }


        public bool IsWasntData
        {
            get
            {
                return isWasntData;
            }

            set
            {
                isWasntData = value;
            }
        }



        /// <summary>
        /// Takes the current and previous-period section lists from the helper and passes no
        /// column-name map.
        /// </summary>
        public void MatrInit(RsControlHelper3 c, string s)
        {
            MatrInit(c.listMatr, c.listMatrOld, s, null);
        }
        public void MatrInit(string d)
        {
            createWithOneCell(d);
        }
        /// <summary>
        /// Replaces any previous grid with one row of one cell.
        /// </summary>
        private void createWithOneCell(string s)
        {
            listRows = new List<List<string>>();
            listRows.Add(new List<string>() { s });
        }



        /// <summary>
        /// Returns cell (0,0) through getOneValue, or the text "NULL" when that cell is blank or
        /// the grid has no rows.
        /// </summary>
        public string ScalarValue
        {
            get
            {
                string val = getOneValue(0, 0);
                if (string.IsNullOrWhiteSpace(val)) val = "NULL";
                return val;

            }
        }

        /// <summary>
        /// True for zero rows or when every cell is blank; cells holding "0" after setZeroesToNulls
        /// make it false.
        /// </summary>
        public virtual bool isAllNull()
        {
            if (listRows.Count == 0) return true;
            bool res = true;
            processEveryElem((s, r, c) =>
            {
                if (!string.IsNullOrWhiteSpace(s)) res = false;
            });
            return res;

        }

        /// <summary>
        /// With isRow true, list1 itself becomes the single row, so later setValue calls change the
        /// caller's list. With false, each element goes in its own one-cell row, giving a vertical
        /// line.
        /// </summary>
        public void MatrInit(List<string> list1, bool isRow)
        {

            listRows = new List<List<string>>();
            if (isRow)
            {
                listRows.Add(list1);
            }
            else
            {
                foreach (string s in list1)
                {
                    List<string> list2 = new List<string>();
                    list2.Add(s);
                    listRows.Add(list2);

                }
            }

        }

        /// <summary>
        /// Returns the coordinate in bracketed form after expansion, so "[1][1-3][2]" becomes
        /// "[1][1,2,3][2]". It throws the same exceptions as breakAndNormalize.
        /// </summary>
        public static string getPackedNormalized(string s, List<XmlDocument> list)
        {
            string[] arr = breakAndNormalize(s, list);
            List<string> listRows = new List<string>(arr);
            string[] arrn = listRows.Select(a1 => "[" + a1 + "]").ToArray();
            return String.Join("", arrn);
        }

        /// <summary>
        /// Splits on both bracket characters and drops empty pieces, so "[1][2,3][*]" gives three
        /// parts. It then expands ranges and wildcards against the matching section in list.
        /// </summary>
        public static string[] breakAndNormalize(string s, List<XmlDocument> list)
        {
            string[] sarr = s.Split("[]".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            sarr = getNormalizedIndices(sarr, list);
            return sarr;
        }

        private void processRow(List<string> listCells, Action<string, int> act)
        {
            for (int c = 0; c < listCells.Count; c++)
            {
                string cell = listCells[c];
                act(cell, c);
            }
        }

        /// <summary>
        /// Visits cells row by row and left to right, passing the value, row and column. It is
        /// virtual, so a subclass changes the traversal for every reader that goes through it.
        /// </summary>
        public virtual void processEveryElem(Action<string, int, int> act)
        {
            for (int rr = 0; rr < listRows.Count; rr++)
            {
                List<string> row = listRows[rr];
                processRow(row, (s, c) =>
                {
                    act(s, rr, c);
                });
            }
        }

        /// <summary>
        /// Same traversal, also passing the cell parsed and rounded to two decimals, or null when
        /// it does not parse.
        /// </summary>
        public void processEveryElemWithDoublePrecision(Action<string, int, int, double?> act)
        {
            processEveryElem((s, r, c) =>
            {
                double? d = getDoubleWithPrecision(s);
                act(s, r, c, d);
            });
        }

        /// <summary>
        /// Overwrites one cell; the list indexers throw ArgumentOutOfRangeException when r or c is
        /// outside the grid.
        /// </summary>
        public virtual void setValue(int r, int c, string val)
        {
            List<string> row = listRows[r];
            row[c] = val;
        }

        /// <summary>
        /// Collects column c from every row; a row with c or fewer cells throws.
        /// </summary>
        public List<string> getVerticalValues(int c)
        {
            List<string> list = new List<string>();
            foreach (List<string> listHor in listRows)
            {
                list.Add(listHor[c]);
            }
            return list;
        }
        /// <summary>
        /// Returns the row list itself, so changes to it change this grid.
        /// </summary>
        public List<string> getHorValues(int r)
        {
            List<string> list = listRows[r];
            return list;
        }
        /// <summary>
        /// Reads cell (0,0) directly, with none of getOneValue's bounds handling.
        /// </summary>
        public string getScalarValue()
        {
            string s = listRows[0][0];
            return s;
        }
        /// <summary>
        /// True when every position pair satisfies d1 &gt;= d2 within the tolerance applied by
        /// procFault. obj may be another Matr of the same Dimension, or a double that getMatrSecond
        /// spreads over this shape.
        /// </summary>
        public bool GraterOrEqual(object obj, byte pre, double fault1)
        {
            Matr m2 = getMatrSecond(obj);
            checkDimensions(m2);
            bool res = compare1(m2, pre,
                (s1, s2, d1, d2) =>
                {
                    double diff = d1 - d2 + fault1;
                    return procFault(d1, d2, fault1, (dd1, dd2) => dd1 >= dd2);
                });
            return res;
        }
        /// <summary>
        /// Applies a strict d1 &gt; d2 to every position pair after rounding both to pre decimals.
        /// </summary>
        public bool Greater(object obj, byte pre, double fault1)
        {
            Matr m2 = getMatrSecond(obj);
            checkDimensions(m2);
            bool res = compare1(m2, pre,
                (s1, s2, d1, d2) =>
                {
                    return d1 > d2;
                });
            return res;
        }
        /// <summary>
        /// Applies a strict d1 &lt; d2 to every position pair after rounding both to pre decimals.
        /// </summary>
        public bool Lesser(object obj, byte pre, double fault1)
        {
            Matr m2 = getMatrSecond(obj);
            checkDimensions(m2);
            bool res = compare1(m2, pre,
                (s1, s2, d1, d2) =>
                {
                    return d1 < d2;
                });
            return res;
        }

        /// <summary>
        /// With zero tolerance act runs once. Otherwise d1 is tested against d2 - f, d2 and d2 + f,
        /// and any success counts. For &gt;= this amounts to d1 &gt;= d2 - f: d1 9.5, d2 10, f 1
        /// gives 9.5 &gt;= 9, which is true. For &lt;= it amounts to d1 &lt;= d2 + f.
        /// </summary>
        protected bool procFault(double d1, double d2, double f, Func<double, double, bool> act)
        {
            if (f == 0)
            {
                bool b1 = act(d1, d2);
                return b1;
            }
            double[] arr = new double[] { d2 - f, d2, d2 + f };
            for (int i = 0; i < arr.Length; i++)
            {
                bool b2 = act(d1, arr[i]);
                if (b2) return true;
            }
            return false;
        }
        /// <summary>
        /// Every pair must satisfy d1 &lt;= d2 within tolerance fault1, through procFault.
        /// </summary>
        public bool LesserOrEqual(object obj, byte pre, double fault1)
        {
            Matr m2 = getMatrSecond(obj);
            checkDimensions(m2);
            bool res = compare1(m2, pre,
                (s1, s2, d1, d2) =>
                {
                    bool b = procFault(d1, d2, fault1, (dd1, dd2) =>
                    {
                        return dd1 <= dd2;
                    });
                    return b;

                });
            return res;
        }
        /// <summary>
        /// Exact equality of the rounded values: with pre 2, the values 1.001 and 1.004 both round
        /// to 1 and match.
        /// </summary>
        public bool Equals1(object obj, byte pre, double fault1)
        {
            Matr m2 = getMatrSecond(obj);
            checkDimensions(m2);
            bool res = compare1(m2, pre,
                (s1, s2, d1, d2) =>
                {
                    bool b = (d1 == d2);
                    return b;
                });
            return res;
        }
        //сюда заходим если размерности двух матриц одинаковы
        protected virtual bool compare1(Matr m2, byte pre1, Func<string, string, double, double, bool> compareStrings)
        {
            // Picks the cells to pair by shape. Dim1Hor uses the first row, Dim2 flattens all rows
            // in row order, and every other shape uses the first column. A pair fails when only
            // one side is blank, when either side does not parse, or when compareStrings returns
            // false. Any failure returns false at once, and two empty lists give true.
            List<string> list1 = null;
            List<string> list2 = null;

            if (Dimension == Dimensions.Dim1Hor)
            {
                list1 = getHorValues(0);
                list2 = m2.getHorValues(0);
            }
            else if (Dimension == Dimensions.Dim2)
            {
                list1 = listRows.SelectMany(a => a).ToList();
                list2 = m2.listRows.SelectMany(a => a).ToList();
            }
            else
            {
                list1 = getVerticalValues(0);
                list2 = m2.getVerticalValues(0);
            }
            // max is the larger count; for the shorter list getValByIndex supplies "" at the extra
            // positions, which fails the blank test unless the longer side is blank there too.
            int max;
            if (list1.Count > list2.Count) max = list1.Count;
            else if (list2.Count > list1.Count) max = list2.Count;
            else max = list1.Count;
            for (int i = 0; i < max; i++)
            {
                string s1 = getValByIndex(list1, i);
                string s2 = getValByIndex(list2, i);

                bool s1nw = string.IsNullOrWhiteSpace(s1);
                bool s2nw = string.IsNullOrWhiteSpace(s2);
                if ((s1nw && !s2nw) || s2nw && !s1nw)
                {
                    return false;

                }



                double? d1 = getDoubleWithPrecision(s1, pre1);
                double? d2 = getDoubleWithPrecision(s2, pre1);

                if ((!d1.HasValue && d2.HasValue) || (!d2.HasValue && d1.HasValue))
                {
                    return false;
                }


                // Reached when neither side parsed, for example two non-numeric texts; this also
                // counts as a mismatch.
                if (!d1.HasValue || !d2.HasValue) return false;
                bool res = compareStrings(s1, s2, d1.Value, d2.Value);
                if (!res)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// An out-of-range index gives "" instead of throwing, which lets compare1 walk lists of
        /// unequal length.
        /// </summary>
        protected string getValByIndex(List<string> list, int i)
        {
            if (i > list.Count - 1) return "";
            return list[i];
        }

        /// <summary>
        /// Reads with getOneValue's bounds rules and rounds to two decimals.
        /// </summary>
        public double? getDoubleWithPrecision(int r, int c)
        {
            string s = getOneValue(r, c);
            return getDoubleWithPrecision(s);
        }


        /// <summary>
        /// Requires a leading minus after trimming and a value that parses, so "-5" passes and "5"
        /// does not.
        /// </summary>
        public static bool IsSimplyNegativeDouble(string s)
        {
            s = s.Trim();
            if (!s.StartsWith("-")) return false;

            return getDoubleWithPrecision(s).HasValue;
        }

        /// <summary>
        /// Rounds with Math.Round's default to-even rule for midpoints, so 0.125 with pre 2 gives
        /// 0.12. Text that CommonUtils.getDoubleOrNull does not accept stays null.
        /// </summary>
        public static double? getDoubleWithPrecision(string s, byte pre = 2)
        {
            double? d = CommonUtils.getDoubleOrNull(s);
            if (d != null)
            {
                d = Math.Round(d.Value, pre);
            }
            return d;

        }


        private void getPairDouble(object obj, out double d1, out double d2)
        {
            if (Dimension != Dimensions.Scalar) throw new Exception(string.Format("Сравнивать объек типа double можно только со скалярной матрицей"));

            string s1 = getScalarValue();
            if (s1 == "") s1 = "0";//пусть так. тут думать нечего
            d1 = getDouble(s1, false);
            d2 = (double)obj;
        }
        /// <summary>
        /// Another Matr is used as it is. A double becomes a new instance of this runtime type with
        /// this grid's shape and every cell set to the double's text, so comparing a 2x3 grid with
        /// 5 builds a 2x3 grid of "5". Any other type throws.
        /// </summary>
        private Matr getMatrSecond(object obj)
        {
            if (obj is Matr)
                return obj as Matr;
            else if (obj is double)
            {
                Matr m = (Matr)Activator.CreateInstance(GetType());
                m.MatrInit(listRows, ((double)obj).ToString());
                return m;
            }
            else
            {
                throw new Exception(string.Format("Попытка сравнить объект {0} с несопоставимым объектом типа {1}", typeof(Matr).Name, obj.GetType().Name));
            }

        }

        /// <summary>
        /// True when exactly one of the two has shape Dim2; both Dim2, or neither, gives false.
        /// </summary>
        public static bool IsOneOfTwoMatrix2Dim(Matr m, Matr m1)
        {
            bool b1 = m.Dimension == Dimensions.Dim2 && m1.Dimension != Dimensions.Dim2;
            bool b2 = m1.Dimension == Dimensions.Dim2 && m.Dimension != Dimensions.Dim2;
            return b1 || b2;
        }

        /// <summary>
        /// Every comparison calls this first, so a vertical line compared with a scalar Matr throws
        /// instead of comparing.
        /// </summary>
        protected void checkDimensions(Matr m2)
        {
            if (Dimension != m2.Dimension)
                throw new Exception("нельзя сравнивать размерности " + Dimension.ToString() + " и " + m2.Dimension.ToString());
        }


        /// <summary>
        /// Debug summary. cols is the first row's length, and Scalar comes from getOneValue(0,0),
        /// which gives "" for an empty grid.
        /// </summary>
        public override string ToString()
        {
            int res = 0;
            if (listRows.Count > 0) res = listRows[0].Count;
            string chain = GetType().Name +
                string.Format(", Dims: {0}, rows: {1}, cols: {2}, Scalar: {3}, isConstant: {4}, AVal: {5}, coords:{6}", Dimension, listRows.Count, res,
                    getOneValue(0, 0), IsConstant, AValues, coordsInit);
            return chain;
        }

        public List<List<string>> getListRows()
        {
            return listRows;
        }

        public int CountRows
        {
            get
            {
                return listRows.Count;
            }
        }

        /// <summary>
        /// Length of the first row only, or 0 when there are no rows.
        /// </summary>
        public int CountCols
        {
            get
            {
                if (CountRows == 0) return 0;
                return listRows[0].Count;
            }
        }

        /// <summary>
        /// Set by MatrInit from the part count; the setter lets callers change what
        /// ChainRowsWithSpecs and LineDimWithSpec report.
        /// </summary>
        public bool HasSpec
        {
            get
            {
                return hasSpec;
            }

            set
            {
                hasSpec = value;
            }
        }

        /// <summary>
        /// True only for one-row or one-column grids built from a coordinate with specific filters.
        /// </summary>
        public bool LineDimWithSpec
        {
            get
            {
                if (Dimension == Dimensions.Dim1Hor || Dimension == Dimensions.Dim1Vert)
                {
                    return hasSpec;
                }
                return false;
            }
        }

        /// <summary>
        /// Derives the shape from the row count and the first row's length: 1x1 is Scalar, 1xN is
        /// Dim1Hor, Nx1 is Dim1Vert, larger is Dim2, and no rows is None. A first row with zero
        /// cells matches none of these and throws. The lengths of later rows are not checked.
        /// </summary>
        public virtual Dimensions getDimension()
        {
            if (listRows.Count == 0) return Dimensions.None;

            List<String> list = listRows[0];

            int cols = list.Count;
            int rows = listRows.Count;
            if (rows == 1 && cols == 1)
            {
                return Dimensions.Scalar;
            }
            else if (rows == 1 && cols > 1)
            {
                return Dimensions.Dim1Hor;
            }
            else if (rows > 1 && cols == 1)
                return Dimensions.Dim1Vert;
            else if (rows > 1 && cols > 1)
                return Dimensions.Dim2;

            throw new Exception("Невозможно определить размерность матрицы!");

        }

        /// <summary>
        /// Ranks shapes as 0 for None, 1 for Scalar, 2 for either line and 3 for Dim2.
        /// </summary>
        public int DimValue
        {
            get
            {
                if (Dimension == Dimensions.None) return 0;
                if (Dimension == Dimensions.Scalar) return 1;
                if (Dimension == Dimensions.Dim1Hor || Dimension == Dimensions.Dim1Vert) return 2;
                return 3;
            }
        }

        /// <summary>
        /// Recomputed on every read, so it follows any change to listRows.
        /// </summary>
        public Dimensions Dimension
        {
            get
            {
                return getDimension();
            }
        }

        public string[] getSarr()
        {
            return sarr;
        }

        /// <summary>
        /// Replaces the parts read by ChainRows, ChainCols, ChainRowsWithSpecs and ChainAll without
        /// rebuilding the grid.
        /// </summary>
        public void setSarr(string[] sarr1)
        {
            sarr = sarr1;
        }

        /// <summary>
        /// Bounds-tolerant read. A row past the end returns cell (0,0) for a Scalar grid and ""
        /// otherwise; a column past the end returns "". For a scalar "2", row 3, column 0 gives
        /// "2", but row 0, column 1 gives "". An empty grid gives "".
        /// </summary>
        public string getOneValue(int r, int c)
        {
            Matr m = this;
            if (r > listRows.Count - 1)
            {

                if (Dimension == Dimensions.Scalar)
                {
                    string res = listRows[0][0]; ;
                    return res;
                }
                else return "";
            }

            List<string> list = listRows[r];

            if (c > list.Count - 1) return "";

            string s = list[c];
            return s;
        }

        /// <summary>
        /// With sarr[1] "1,2" and specString "ab" this gives "1,2-ab"; without specifics it is just
        /// sarr[1].
        /// </summary>
        public string ChainRowsWithSpecs
        {
            get
            {
                if (!HasSpec) return ChainRows;
                return ChainRows + "-" + specString;
            }
        }


        /// <summary>
        /// Expanded row codes; throws when sarr is null.
        /// </summary>
        public string ChainRows
        {
            get
            {
                return sarr[1];

            }
        }

        /// <summary>
        /// Expanded column codes, such as "1,2,3" after a '*' or a range was expanded.
        /// </summary>
        public string ChainCols
        {
            get
            {
                return sarr[2];
                
            }
        }

        /// <summary>
        /// Text dump with each row's cells joined by "; " and rows separated by CRLF.
        /// </summary>
        public string verbValues()
        {
            List<string> listSections = new List<string>();
            for (int j = 0; j < listRows.Count; j++)
            {
                string s = string.Join("; ", listRows[j].ToArray());
                listSections.Add(s);
            }
            string s1 = String.Join("\r\n", listSections.ToArray());
            return s1;
        }


        /// <summary>
        /// Delegates to CommonUtils and passes zeroInsteadException through.
        /// </summary>
        public static double getDouble(string s, bool zeroInsteadException = false)
        {
            return CommonUtils.getDouble(s, zeroInsteadException);
        }
        public static double? getDoubleOrNull(string s)
        {
            return CommonUtils.getDoubleOrNull(s);
        }

        /// <summary>
        /// Combines the two (0,0) values. If neither parses, the result is a new instance with one
        /// blank cell. If exactly one fails, a bare double is returned, not a Matr: the parsed
        /// value when secondIfNull is true, else 0.0. If both parse, the result is a new 1x1
        /// instance with calcResult's text. So "" plus "5" gives 5.0, "" times "5" gives 0.0, and
        /// "2" plus "3" gives a Matr holding "5".
        /// </summary>
        protected object procScalar(Matr m, Func<double, double, double> calcResult, bool secondIfNull = true)
        {
            string s1 = getOneValue(0, 0);
            string s2 = m.getOneValue(0, 0);
            double? d1 = getDoubleOrNull(s1);
            double? d2 = getDoubleOrNull(s2);
            if (d1 == null && d2 == null)
            {
                Matr m1 = getMatrCurr();
                m1.MatrInit(listRows, "");
                m1.setValue(0, 0, "");
                return m1;
            }
            if (d1 == null)
            {
                if (secondIfNull) return d2.Value;
                return 0.0;
            }
            if (d2 == null)
            {
                if (secondIfNull) return d1.Value;
                return 0.0;
            }
            double d3 = calcResult(d1.Value, d2.Value);
            Matr m11 = getMatrCurr();
            m11.MatrInit(d3);
            return m11;
        }

        /// <summary>
        /// Needs a public parameterless constructor on the runtime type, as
        /// Activator.CreateInstance requires.
        /// </summary>
        private Matr getMatrCurr()
        {
            Matr m11 = (Matr)Activator.CreateInstance(GetType());
            return m11;
        }

        /// <summary>
        /// Returns object: procScalar's Matr or double when both are Scalar, otherwise a Matr from
        /// processNonScalar with this grid's shape.
        /// </summary>
        public object sumWith(Matr m)
        {
            if (Dimension == Dimensions.Scalar && m.Dimension == Dimensions.Scalar)
            {
                object o = procScalar(m, (da, db) =>
                {
                    return da + db;
                });
                return o;
            }
            else
            {
                Matr m1 = processNonScalar(m, (d1, d2) =>
                {
                    double d = d1 + d2;
                    return d;
                });
                return m1;
            }

        }

        /// <summary>
        /// Passes false to procScalar, so a blank scalar operand makes the product 0.0 instead of
        /// the other value.
        /// </summary>
        public object mulWith(Matr m)
        {
            if (Dimension == Dimensions.Scalar && m.Dimension == Dimensions.Scalar)
            {
                object o = procScalar(m, (da, db) =>
                {
                    return da * db;
                }, false);
                return o;
            }
            else
            {
                Matr m1 = processNonScalar(m, (d1, d2) =>
                {
                    double d = d1 * d2;
                    return d;
                });
                return m1;
            }

        }


        /// <summary>
        /// The scalar path divides directly, so a zero divisor yields infinity or NaN by double
        /// rules. The cell-wise path writes double.NaN's text for a zero divisor.
        /// </summary>
        public object divOn(Matr m)
        {
            if (Dimension == Dimensions.Scalar && m.Dimension == Dimensions.Scalar)
            {
                object o = procScalar(m, (da, db) =>
                {
                    return da / db;
                }, false);
                return o;
            }
            else
            {
                Matr m1 = processNonScalar(m, (d1, d2) =>
                {
                    if (d2 == 0) return double.NaN;
                    double d = d1 / d2;
                    return d;
                });
                return m1;
            }

        }


        /// <summary>
        /// A blank scalar operand returns the other value as it is, so "" minus "5" gives 5.0.
        /// </summary>
        public object minusWith(Matr m)
        {
            if (Dimension == Dimensions.Scalar && m.Dimension == Dimensions.Scalar)
            {
                object o = procScalar(m, (da, db) =>
                {
                    return da - db;
                });
                return o;
            }
            else
            {
                Matr m1 = processNonScalar(m, (d1, d2) =>
                {
                    double d = d1 - d2;
                    return d;
                });
                return m1;
            }

        }


        /// <summary>
        /// Starts from a copy of this grid's shape filled with "", walks this grid's cells, and
        /// reads m's cell at the same position through getOneValue. Positions where either side
        /// does not parse stay "", and the result's shape always follows this grid. Example: a 3x1
        /// grid of 1,2,3 plus a scalar 10 gives 11,12,13, because getOneValue repeats the scalar
        /// for rows past the first.
        /// </summary>
        protected virtual Matr processNonScalar(Matr m, Func<double, double, double> getTird)
        {
            Matr m3 = (Matr)Activator.CreateInstance(GetType());
            m3.MatrInit(listRows, "");
            List<List<string>> listSource = listRows;
            int pointer = 1;
            processEveryElem((s, r, c) =>
            {
                double? d1 = getDoubleOrNull(s);
                string s2 = m.getOneValue(r, c);
                double? d2 = getDoubleOrNull(s2);
                if ((!d1.HasValue || !d2.HasValue)) return;
                double d3 = getTird(d1.Value, d2.Value);
                int i = 1;
                m3.setValue(r, c, d3.ToString());
            });
            return m3;


        }

        private static bool IsDigitType(object o)
        {
            if (o is int) return true;
            if (o is double) return true;
            return false;
        }

        private static void compareObjects(object o1, object o2)
        {
            if (o1 is double && o2 is double) return;
            if (o1 is Matr && !(o2 is Matr))
            {
                Matr mat = o1 as Matr;
                if (mat.Dimension != Dimensions.Scalar) throw new Exception(NON_SOVP + mat.verboseDimension + ", " + o2.GetType().Name);
            }
            if (o2 is Matr && !(o1 is Matr))
            {
                Matr mat = o2 as Matr;
                if (mat.Dimension != Dimensions.Scalar) throw new Exception(NON_SOVP + mat.verboseDimension + ", " + o1.GetType().Name);
            }
            if (o1 is Matr && o2 is Matr)
            {
                Matr mat1 = o1 as Matr;
                Matr mat2 = o2 as Matr;
                if (mat1.Dimension != mat2.Dimension) throw new Exception(string.Format("не совпадают размерности матриц: {0}, {1}", mat1.Dimension, mat2.Dimension));
            }
        }



        /// <summary>
        /// Name of the current shape, as used in exception texts.
        /// </summary>
        public string verboseDimension
        {
            get
            {
                return Dimension.ToString();
            }
        }



        private static void testXpath()
        {
            string s = @"
<a>
<r b='1' />
<r b='2' c='1' />
<r b='2' c='2' />
<r b='2' c='3' />
<r b='3' />
<r x='test' />
<r y='test' />
</a>
";
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(s);
            XmlNodeList list = doc.DocumentElement.SelectNodes(@"r[@b='2'           and         (@c='2' or @c='3') ]");
            int count = list.Count;

        }

        private static string getSpecXpath(string s, int num)
        {
            if (s.Contains("-")) throw new Exception("Специфика не может содержать диапазона (это не числа а любые строки): " + s);
            s = s.Trim();
            if (s == "*") return "";
            string spec = "@s" + num.ToString();
            string[] arrIn = s.Split(',');
            string[] arrOut = arrIn.Select(sp => spec + "='" + sp + "'").ToArray();
            string s11 = string.Join(" or ", arrOut);
            string res1 = " and ( " + s11 + " ) ";
            return res1;
        }

        /// <summary>
        /// Normalizes each document in list, which is the set chosen after the previous-period
        /// switch.
        /// </summary>
        private void normalizeCodes()
        {
            foreach (XmlDocument doc in list)
            {
                normOneDoc(doc.DocumentElement);
            }
        }

        /// <summary>
        /// Trims leading zeros from the code attribute of every element child of the section and of
        /// each of their col children, changing the document in place. Row code "007" becomes "7"
        /// and "000" becomes "". Any such element without a code attribute throws. The section
        /// root's own code is left as it is.
        /// </summary>
        public static void normOneDoc(XmlNode nodeSec)
        {
            foreach (XmlNode nodeRow in nodeSec.ChildNodes)
            {
                if (nodeRow.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                substAtr(nodeRow);

                XmlNodeList cols = nodeRow.SelectNodes("col");
                foreach (XmlNode nodeCol in cols)
                {
                    if (nodeCol.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    substAtr(nodeCol);
                }
            }
        }

        /// <summary>
        /// The code attribute is required; a missing one stops normalization with an exception
        /// naming the element.
        /// </summary>
        private static void substAtr(XmlNode node1)
        {
            XmlAttribute att = node1.Attributes["code"];
            if (att == null) throw new Exception("в узле " + node1.Name + " не найден обязательный атрибут code!");
            att.Value = att.Value.TrimStart(new char[] { '0' });
        }

        private static XmlDocument getSpecificDoc()
        {
            string s = @"
<section code=""1"">

    <row code=""01test"">
        <col code=""1""></col>
        <col code=""2""></col>
        <col code=""3""></col>
        <col code=""4""></col>
    </row>

<row code=""02"">
    <col code=""1""></col>
    <col code=""2""></col>
    <col code=""3""></col>
    <col code=""4""></col>
</row>

<row code=""03"">
    <col code=""1""></col>
    <col code=""2""></col>
    <col code=""3""></col>
    <col code=""4""></col>
</row>



</section>";
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(s);
            return doc;
        }
        /// <summary>
        /// Expands each range a-b. The bounds are the text back to the previous comma and forward
        /// to the next comma, and the numbers strictly between them are written in between.
        /// "1,3-5,8" gives "1,3,4,5,8". The loop repeats until no minus sign remains, and both
        /// bounds must parse as int.
        /// </summary>
        private static string replaceMinus(string s)
        {
            for (int i = s.IndexOf("-"); i != -1; i = s.IndexOf("-"))
            {
                string spart = "";
                for (int j = i - 1; j > -1; j--)
                {
                    char cc = s[j];
                    if (cc == ',') break;
                    spart = cc + spart;
                }
                spart = spart.Trim();
                string spart1 = "";
                for (int j = i + 1; j < s.Length; j++)
                {
                    char cc = s[j];
                    if (cc == ',') break;
                    spart1 = spart1 + cc;
                }
                spart1 = spart1.Trim();
                int part = int.Parse(spart);
                int part1 = int.Parse(spart1);
                List<string> list = new List<string>();
                for (int l = part + 1; l < part1; l++)
                {
                    list.Add(l.ToString());
                }
                string startS = s.Substring(0, i);
                string endS = s.Substring(i + 1);
                s = startS + "," + String.Join(",", list.ToArray()) + "," + endS;

            }
            return s;
        }
        /// <summary>
        /// Returns the index of the first document whose root code equals s exactly, or -1. Codes
        /// are compared as text, so "01" does not match "1".
        /// </summary>
        private static int getIndexByRazdelNumber(string s, List<XmlDocument> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                XmlAttribute att = list[i].DocumentElement.Attributes["code"];
                if (att != null && att.Value==s) return i;
            }
            return -1;
        }
        /// <summary>
        /// Changes the array in place and returns it. After locating the section it expands ranges
        /// in the row and column parts. A row part of "*" becomes every row code in the section. A
        /// column part of exactly "*" becomes the union of col codes across rows, in first-seen
        /// order: cols 1,2 and 2,3 give "1,2,3". A missing section throws ExceptionNotEnough.
        /// </summary>
        private static string[] getNormalizedIndices(string[] sarr, List<XmlDocument> list)
        {
            int index = getIndexByRazdelNumber(sarr[0],list);
            if (index == -1) {
                throw new ExceptionNotEnough(); 
            }
            XmlDocument doc = list[index];

            if (sarr[1].Contains("-")) sarr[1] = replaceMinus(sarr[1]);
            if (sarr[2].Contains("-")) sarr[2] = replaceMinus(sarr[2]);
            // The row wildcard is compared after Trim and the column wildcard without it, so " * "
            // is expanded only in the row part.
            if (sarr[1].Trim() == "*")
            {
                XmlNodeList listRow = doc.DocumentElement.SelectNodes("row");
                if (listRow.Count == 0) throw new Exception("Не найдено ни одного ряда в разделе " + sarr[0]);
                List<string> list1 = getCodes(listRow);
                sarr[1] = string.Join(",", list1.ToArray());
            }

            if (sarr[2] == "*")
            {
                XmlNodeList rows = doc.DocumentElement.SelectNodes("row");
                if (rows.Count == 0) throw new Exception("нет ни одной строки в таблице");
                List<string> list1 = new List<string>();
                foreach (XmlNode row in rows)
                {
                    XmlNodeList listCol = row.SelectNodes("col");
                    if (engineLib.IsDevMode)
                    {
                        string s3 = row.OuterXml;
                    }
                    List<string> list11 = getCodes(listCol);
                    foreach (string s1 in list11)
                    {
                        if (!list1.Contains(s1)) list1.Add(s1);
                    }
                }
                sarr[2] = string.Join(",", list1.ToArray());
            }

            return sarr;
        }

        /// <summary>
        /// Returns distinct codes with leading zeros trimmed, in first-seen order; a node without a
        /// code attribute throws.
        /// </summary>
        private static List<string> getCodes(XmlNodeList nodes1)
        {
            List<string> list = new List<string>();
            foreach (XmlNode rowOrCol in nodes1)
            {
                XmlAttribute att = rowOrCol.Attributes["code"];
                if (att == null) throw new Exception("не найден атрибут code в узле " + rowOrCol.Name);
                string spart = att.Value.TrimStart(new char[] { '0' });
                if (!list.Contains(spart)) list.Add(spart);
            }
            return list;
        }


        /// <summary>
        /// Decides whether a row passes one specific filter. A null filter, or a row without the
        /// attribute, passes. "*" passes any attribute that is present, and a blank attribute fails
        /// every other filter. A filter containing "-" goes to generic_rosstat.checkRange.
        /// Otherwise the filter is split on commas and matched case-insensitively, so "a,B" matches
        /// "b". Items are not trimmed, so "a, b" does not match "b".
        /// </summary>
        private static bool isSpecMatch(string specToSearch, string specName, XmlNode nodeRow)
        {
            if (specToSearch != null)
            {

                if (nodeRow.Attributes[specName] != null)
                {

                    string s1 = nodeRow.Attributes[specName].Value;
                    if (specToSearch == "*") return true;
                    if (string.IsNullOrWhiteSpace(s1)) return false;
                    if(specToSearch.Contains("-")) {
                        bool b1 = generic_rosstat.checkRange(specToSearch, s1);
                        return b1;
                    }
                    string[] specs;
                    if (specToSearch.Contains(",")) {
                        specs = specToSearch.Split(',');
                    }
                    else specs = new string[] { specToSearch };
                    foreach (string sp in specs)
                    {
                        if (sp.ToUpper() == s1.ToUpper()) return true;
                    }
                    return false;
                }

            }
            return true;
        }
        /// <summary>
        /// Builds one MatrRow per matching row element. For each requested row code it takes every
        /// row element with that code, since rows can repeat with different specifics, and keeps
        /// those passing all three filters when any exist. Each kept row yields its s1 to s3 values
        /// when isAllSpecifics is set. Then, for each requested column, it adds the col's text or,
        /// when the row has no such col, a value from rs.mapColsNames2.
        /// </summary>
        public List<MatrRow> createMatrix(List<XmlDocument> listInner, string[] sarr1)
        {
            // When otherPart contains "[*]" and the coordinate's last specific is "*", the row's
            // last real specific is added before found column values.
            bool bIsProgList = otherPart != null && otherPart.Contains("[*]");
            List<MatrRow> res1 = new List<MatrRow>();
            // In MatrInit, breakAndNormalize has already found this section in the same list, so
            // index is not -1 there.
            int index = getIndexByRazdelNumber(sarr1[0], listInner);
            XmlDocument doc = listInner[index];
            string docString = "";
            if (engineLib.IsDevMode)
            {
                docString = doc.DocumentElement.OuterXml;
            }
            string[] rowNums = sarr1[1].Split(',');
            string[] colNums = sarr1[2].Split(',');
            string strRow = "";
            string spec = null, spec1 = null, spec2 = null;
            if (sarr1.Length > 3)
            {
                spec = sarr1[3];
            }
            if (sarr1.Length > 4)
            {
                spec1 = sarr1[4];
            }
            if (sarr1.Length > 5)
            {
                spec2 = sarr1[5];
            }


            if (rs.Id == "235")
            {
                string s2 = this.otherPart;
            }


            foreach (string rowNumRaw in rowNums)
            {
                // Row codes lose all leading zeros to match normalized attributes, so an all-zero
                // code becomes "" here.
                string rowNum = rowNumRaw.TrimStart(new char[] { '0' });

                string xpath = string.Format("row[@code='{0}']", rowNum);
                XmlNodeList listAll0 = doc.DocumentElement.SelectNodes(xpath);

                List<XmlNode> listAll = new List<XmlNode>();
                foreach (XmlNode node in listAll0)
                {
                    if (sarr1.Length > 3)
                    {
                        string ss1 = node.OuterXml;
                        bool bb1 = isSpecMatch(spec, "s1", node);

                        bool bb2 = isSpecMatch(spec1, "s2", node);

                        bool bb3 = isSpecMatch(spec2, "s3", node);
                        if (bb1 && bb2 && bb3)
                        {
                            listAll.Add(node);
                        }
                    }
                    else listAll.Add(node);
                }
                foreach (XmlNode node1 in listAll)
                {


                    List<string> listCol = new List<string>();

                    if (isAllSpecifics)
                    {
                        XmlAttribute att1 = node1.Attributes["s1"];
                        if (att1 != null)
                        {
                            listCol.Add(att1.Value);
                        }
                        att1 = node1.Attributes["s2"];
                        if (att1 != null)
                        {
                            listCol.Add(att1.Value);
                        }
                        att1 = node1.Attributes["s3"];
                        if (att1 != null)
                        {
                            listCol.Add(att1.Value);
                        }
                    }
                    if (engineLib.IsDevMode)
                    {
                        string s11 = node1.OuterXml;
                    }
                    foreach (string colNumRaw in colNums)
                    {
                        string colNum = colNumRaw;
                        // Same zero rule as in correctRowsIfNeeded: "03" becomes "3", while "0"
                        // stays.
                        if (colNum.Replace("0", "").Length > 0) colNum = colNum.TrimStart(new char[] { '0' });
                        string xpath1 = string.Format("col[@code='{0}']", colNum);
                        XmlNode node4 = node1.SelectSingleNode(xpath1);
                        if (rs.Id == "1007")
                        {
                            string[] sarr11 = sarr1;
                            var d = mapColsNames;
                        }
                        if (node4 != null)
                        {
                            // Runs for each found column, so with several columns the specific is
                            // added before each of them.
                            if (sarr1.Length > 3 && sarr1[sarr1.Length-1]=="*" && bIsProgList)
                            {
                                string lastSp = findLastRealSpecificFromRow(node1);
                                if (lastSp != null) listCol.Add(lastSp);
                            }
                            listCol.Add(node4.InnerText);
                        }
                        else
                        {
                            // The fallbacks below look up the map by sarr1[0] and compare each
                            // entry's row_code with sarr1[1], which is the whole row part as
                            // expanded, such as "1,2" for two rows. Each fallback takes the first
                            // entry with that row_code and non-blank cell_data, and adds nothing
                            // when none is found.
                            string form_code = sarr1[0];
                            string row_code = sarr1[1];
                            if (
                                sarr1.Length == 3 &&
                                node1.Attributes["s1"] != null &&
                                rs.mapColsNames2 != null &&
                                rs.mapColsNames2.ContainsKey(form_code) &&
                                rs.mapColsNames2[form_code].ContainsKey(sarr1[2])
                                )
                            {
                                // Case (A): a single column was requested, the row has an s1
                                // specific, and the map has an entry under that column name.
                                string colNameTrue = sarr1[2];


                                List<ColAndRowCode> list11 = rs.mapColsNames2[form_code][colNameTrue];
                                for (int i = 0; i < list11.Count; i++)
                                {
                                    if (list11[i].row_code == row_code && !string.IsNullOrWhiteSpace(list11[i].cell_data))
                                    {
                                        setLog("(А) поскольку в такой колонке только специфика то ищем в колонке с таким названием первое попавшееся не пустое значение (колонка " + colNameTrue + ")");
                                        string val = list11[i].cell_data;
                                        setLog("нашли значение: " + val);

                                        listCol.Add(val);
                                        break;
                                    }
                                }


                            }
                            else if (sarr1.Length == 3 && sarr1[2] == "1" &&
                                rs.mapColsNames2 != null &&
                                rs.mapColsNames2.ContainsKey(form_code) &&
                                rs.mapColsNames2[form_code].ContainsKey("1")
                                )
                            {


                                // Case (B): column "1" was requested; this branch does not require
                                // an s1 attribute.
                                List<ColAndRowCode> list11 = rs.mapColsNames2[form_code]["1"];
                                for (int i = 0; i < list11.Count; i++)
                                {
                                    if (list11[i].row_code == row_code && !string.IsNullOrWhiteSpace(list11[i].cell_data))
                                    {
                                        setLog("(Б) поскольку в такой колонке только специфика то ищем в колонке с таким названием первое попавшееся непустое ");
                                        listCol.Add(list11[i].cell_data);
                                        break;
                                    }
                                }
                            }
                            else if (
                                sarr1.Length == 3 &&
                                node1.Attributes["s1"] != null &&
                                rs.mapColsNames2 != null &&
                                rs.mapColsNames2.ContainsKey(form_code) &&
                                rs.mapColsNames2[form_code].Count>0
                                )
                            {

                                // Case (D): for a row with s1, the map's first column key is used,
                                // so the result depends on the dictionary's enumeration order.
                                string firstColInQuestion1 = rs.mapColsNames2[form_code].Keys.First();
                                List<ColAndRowCode> list11 = rs.mapColsNames2[form_code][firstColInQuestion1];
                                for (int i = 0; i < list11.Count; i++)
                                {
                                    if (list11[i].row_code == row_code && !string.IsNullOrWhiteSpace(list11[i].cell_data))
                                    {
                                        setLog("(Д) ищем в первой попавшейся колонке ");
                                        string val = list11[i].cell_data;
                                        setLog("нашли значение: " + val);

                                        listCol.Add(val);
                                        break;
                                    }
                                }


                            }


                        }
                    }
                    // Rows with no cells are skipped, so the grid can have fewer rows than
                    // requested; correctRowsIfNeeded pads only the rows that remain.
                    if (listCol.Count > 0)
                    {
                        XmlAttribute att = node1.Attributes["code"];
                        string s3 = att.Value;
                        // The MatrRow keeps the row's code attribute value and its node;
                        // correctRowsIfNeeded reads that node.
                        MatrRow list12 = new MatrRow(s3, listCol);
                        list12.setRowNode(node1);
                        res1.Add(list12);
                    }
                }

            }


            return res1;


        }

        /// <summary>
        /// Returns the highest-numbered specific attribute present: s3, else s2, else s1, else
        /// null.
        /// </summary>
        private string findLastRealSpecificFromRow(XmlNode nc)
        {//прорабатываем специфику с конца пока есть фиктивная специфика
            XmlAttribute att1 = nc.Attributes["s3"];
            if (att1 != null) return att1.Value;
            att1 = nc.Attributes["s2"];
            if (att1 != null) return att1.Value;
            att1 = nc.Attributes["s1"];
            if (att1 != null) return att1.Value;
            return null;
        }

        /// <summary>
        /// Messages are kept only when rs is an RsControlHelper3; otherwise they are dropped.
        /// </summary>
        private void setLog(string p)
        {
            if (rs is RsControlHelper3)
            {
                (rs as RsControlHelper3).logger.Add(p);
                
            }

        }

        /// <summary>
        /// Each row becomes "{a | b}" and rows are joined by CRLF; AValues and ToString show this
        /// text.
        /// </summary>
        public string getAllValues()
        {
            List<string> list1 = new List<string>();
            foreach (List<string> listv in listRows)
            {
                string s = String.Join(" | ", listv.ToArray());
                list1.Add("{" + s + "}");
            }
            string s1 = String.Join("\r\n", list1.ToArray());
            return s1;
        }

        public string AValues
        {
            get
            {
                return getAllValues();
            }
        }

        /// <summary>
        /// For a line, calls act once per cell with the value, its row, its column, its index along
        /// the line and the line length. For a 1x3 row the third cell gives (v, 0, 2, 2, 3); for a
        /// 3x1 column it gives (v, 2, 0, 2, 3). Any other shape goes through processEveryElem with
        /// -1 for index and length.
        /// </summary>
        protected void processArray(Action<string, int, int, int, int> act)
        {
            List<string> list;
            if (Dimension == Dimensions.Dim1Hor)
            {
                list = getHorValues(0);
            }
            else if (Dimension == Dimensions.Dim1Vert)
            {
                list = getVerticalValues(0);

            }
            else
            {
                processEveryElem((s, r, c) =>
                {
                    act(s, r, c, -1, -1);
                });
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                int toS = 0;
                int fromS = 0;
                if (Dimension == Dimensions.Dim1Hor)
                {
                    toS = i;
                }
                else
                    fromS = i;
                act(list[i], fromS, toS, i, list.Count);
            }
        }


        /// <summary>
        /// A plain flag with no logic in this class; ToString includes it.
        /// </summary>
        public bool IsConstant { get; set; }

        /// <summary>
        /// Any '[' marks a coordinate reference and returns false before parsing; otherwise the
        /// result is true when CommonUtils parses the text.
        /// </summary>
        public static bool IsSimpleDigit(string s1)
        {
            if (s1.Contains("[")) return false;

            return (CommonUtils.getDoubleOrNull(s1).HasValue);
        }

        /// <summary>
        /// True only for a 1x1 grid after MatrInitWithEmpty or after the IsWasntData setter was
        /// used.
        /// </summary>
        public bool ScalarAndEmpty
        {
            get
            {
                return Dimension == Dimensions.Scalar && IsWasntData;
            }
        }

        /// <summary>
        /// Makes a blank grid shaped like m when m is a row, a column or a scalar; no values are
        /// copied. Dim2 and None throw.
        /// </summary>
        public void MatrInit(Matr m)
        {
            if (m.Dimension == Dimensions.Dim1Hor)
            {
                List<string> list = m.getHorValues(0);
                List<string> list1 = new List<string>();
                for (int i = 0; i < list.Count; i++) list1.Add("");
                MatrInit(list1, true);
            }
            else if (m.Dimension == Dimensions.Dim1Vert)
            {
                List<string> list = m.getVerticalValues(0);
                List<string> list1 = new List<string>();
                for (int i = 0; i < list.Count; i++) list1.Add("");
                MatrInit(list1, false);
            }
            else if (m.Dimension == Dimensions.Scalar)
            {
                MatrInit("");
            }
            else throw new Exception("Создать вторую матрицу из первой нельзя если у нее размерность " + m.Dimension.ToString());

        }

        /// <summary>
        /// A 1x1 grid counts as Scalar, so it is not linear.
        /// </summary>
        public bool IsLinear
        {
            get
            {
                return Dimension == Dimensions.Dim1Hor || Dimension == Dimensions.Dim1Vert;
            }
        }

        /// <summary>
        /// Returns the first row for Dim1Hor, otherwise the first column: the one cell of a Scalar,
        /// or column 0 of every row of a Dim2.
        /// </summary>
        public List<string> getFirstLinear()
        {
            List<string> list;
            if (Dimension == Dimensions.Dim1Hor)
            {
                list = getHorValues(0);
            }
            else
            {
                list = getVerticalValues(0);
            }
            return list;
        }

        public string KeyName { get; set; }
    }
}
