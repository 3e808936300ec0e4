/*
 * Checks one control rule read from an XML control node. getResult splits Rule by predicates and
 * may filter the run through a CondiHelper built from Condition, or hand the result to a matching
 * IParticularControl; otherwise it evaluates each comparison. Each side of a comparison is
 * resolved by ResolveOneExpr. It turns every brace group into a Matr3 stored under a key MATR0,
 * MATR1 and so on, applies functions such as sum, round, isnull and nullif from the innermost
 * parentheses outward, and joins what remains with + - * / in getConnected. The resulting numbers
 * or matrices go to CompareItem, and the per-element booleans are combined with the rule's
 * predicate. Static helpers read control nodes from template files and can merge every *.cu file
 * of a folder into one controls.xml, while all evaluation steps append to the shared logger list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Data;
using System.IO;
using WpfFormsLib.forms;
using WpfFormsLib.forms.rosstat2;
using CommonLib.util;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// Evaluates one control node through the matrix expression engine below, on top of the period,
    /// precision, fault and predicate support inherited from RsControlHelper.
    /// </summary>
    public class RsControlHelper3 : RsControlHelper
    {
        /// <summary>
        /// Name of the .cu file the control node came from, taken from the "file" attribute that
        /// createBigFileWithControls adds; it is "nofile" when the node has no such attribute.
        /// </summary>
        private string file;
        /// <summary>
        /// Special-case handlers tested in order; the first one whose isMatch accepts this helper
        /// decides the result in getResult. May be null, in which case no handler is consulted.
        /// </summary>
        private List<IParticularControl> listParticulars;
        /// <summary>
        /// Prefix of the keys under which getReplaced stores parsed matrices; getConnected and sum
        /// test operands against it to tell matrix keys from plain numbers.
        /// </summary>
        private const string MATR = "MATR";

        /// <summary>
        /// Condition results are always treated as true here, so condition filtering is done only
        /// through the CondiHelper built in getResult.
        /// </summary>
        protected override bool getCondiRes()
        {
            return true;
        }

        /// <summary>
        /// Parses a value and rounds it to the inherited precision, rounding midpoints away from
        /// zero; with precision 0, "2.5" gives 3 and "-2.5" gives -3.
        /// </summary>
        public double getRounded(string vLeft)
        {
            double leftd;
            // A blank or whitespace-only value counts as zero instead of being passed to the
            // parser.
            if (string.IsNullOrWhiteSpace(vLeft))
                leftd = 0;
            else
                leftd = CommonUtils.getDoubleFromAnyCulture(vLeft);
            // precision is cast to int, so any fractional part of it is dropped before it is used
            // as the number of decimal digits.
            double left = Math.Round(leftd, (int)precision, MidpointRounding.AwayFromZero);
            return left;
        }

        /// <summary>
        /// Builds a helper for the control with the given id attribute in a template file,
        /// attaching the two matrix document lists; it returns null when no control has that id.
        /// </summary>
        public static RsControlHelper3 create(string templFilename, string id, List<XmlDocument> matrix1, List<XmlDocument> matrix2)
        {
            // The filter is appended directly to the base path, giving
            // "rshelper/controls/control[@id='...']".
            XmlNodeList nodes = getNodesFromFile(templFilename, string.Format("[@id='{0}']", id));
            if (nodes.Count == 0)
                return null;
            // Only the first match is used; the helper gets no particular handlers, an empty
            // extended-period string and no column-name map.
            return new RsControlHelper3(null,
                nodes[0], matrix1, matrix2, "", null);
        }

        public string File
        {
            get { return file; }
        }

        /// <summary>
        /// Loads a combined file written by createBigFileWithControls and wraps every child of its
        /// root in a helper with no matrices attached, so the result suits inspection of rule text
        /// but not evaluation.
        /// </summary>
        public static List<RsControlHelper3> getAllControlsFromBigFile(string fn)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fn);
            XmlNodeList nodes = doc.DocumentElement.ChildNodes;
            var res = new List<RsControlHelper3>();
            foreach (XmlNode n in nodes)
            {
                RsControlHelper3 helper = new RsControlHelper3(null, n, null, null, "", null);
                res.Add(helper);
            }
            return res;
        }

        /// <summary>
        /// Adds an attribute to a node, creating it through the node's owner document so the node
        /// can be the one already imported into the target document.
        /// </summary>
        private static void appendAtr(XmlNode n, string name, string val)
        {
            var att = n.OwnerDocument.CreateAttribute(name);
            att.Value = val;
            n.Attributes.Append(att);
        }

        /// <summary>
        /// Collects the control nodes of every *.cu file directly in the folder into one document
        /// and writes it as controls.xml in that same folder, returning the full path of the
        /// written file.
        /// </summary>
        public static string createBigFileWithControls(string path)
        {
            // Subfolders are not searched, and a .cu file whose root element is not root117 makes
            // getNodesFromFile throw, which stops the whole merge.
            var names = Directory.GetFiles(path, "*.cu", SearchOption.TopDirectoryOnly);
            XmlDocument doc = new XmlDocument();
            // The declaration announces windows-1251, so Save writes the file in that encoding.
            XmlNode definition = doc.CreateXmlDeclaration("1.0", "windows-1251", null);
            doc.AppendChild(definition);
            XmlNode root = doc.CreateElement("root");
            doc.AppendChild(root);
            int counter = 0;
            foreach (var fileName in names)
            {
                // An empty filter selects every control node of the file.
                XmlNodeList nodes = getNodesFromFile(fileName, "");
                counter += nodes.Count;

                for (int i = 0; i < nodes.Count; i++)
                {
                    // ImportNode with deep copy is required because nodes from another XmlDocument
                    // cannot be appended directly; the copy also carries all child nodes of the
                    // control.
                    XmlNode n = doc.ImportNode(nodes[i], true);
                    // Records the source file name on each copied control, which the constructor
                    // later reads into the File property.
                    appendAtr(n, "file", Path.GetFileName(fileName));
                    doc.DocumentElement.AppendChild(n);
                }

            }
            // The root gets the total number of merged controls and the current local time as
            // text.
            appendAtr(doc.DocumentElement, "count", counter.ToString());
            appendAtr(doc.DocumentElement, "date", DateTime.Now.ToString());
            string outFile = Path.Combine(path, "controls.xml");
            // An existing controls.xml in the folder is overwritten.
            doc.Save(outFile);
            return outFile;
        }



        /// <summary>
        /// Loads an XML template and selects control nodes relative to its root element, appending
        /// xpathFilter to the base path; only documents whose root is named root117 are supported,
        /// and any other root raises NotImplementedException.
        /// </summary>
        public static XmlNodeList getNodesFromFile(string fn, string xpathFilter)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fn);
            string xpathBasic;
            if (doc.DocumentElement.Name == "root117")
            {
                xpathBasic = "rshelper/controls/control";
            }
            else
            {
                throw new NotImplementedException();
            }
            // A null filter is treated like an empty one, selecting every control.
            if (xpathFilter == null) xpathFilter = "";
            string xpath = xpathBasic + xpathFilter;
            XmlNodeList nodes = doc.DocumentElement.SelectNodes(xpath);
            return nodes;
        }

        /// <summary>
        /// Messages from every step of evaluation; getResult clears it at the start of each run,
        /// and it is also passed to CondiHelper and CompareItem so their messages land in the same
        /// list.
        /// </summary>
        public List<string> logger = new List<string>();

        public RsControlHelper3()
        {

        }

        /// <summary>
        /// Passes the node, matrix lists, extended period and column-name map to the base
        /// constructor and keeps the particular handlers for getResult.
        /// </summary>
        public RsControlHelper3(List<IParticularControl> listPart1, XmlNode n1, List<XmlDocument> matrix1, List<XmlDocument> matrix2, string perExtended1, Dictionary<string, string> mapColsNames1)
            : base(n1, matrix1, matrix2, perExtended1, mapColsNames1)
        {
            this.listParticulars = listPart1;

            // Falls back to "nofile" when the node has no "file" attribute.
            this.file = getAtr(n1, "file", "nofile");
            var s = Rule;

        }

        protected override string fix(string ru)
        {
            string res = base.fix(ru);
            if (!res.Contains("sum"))
                return res;
            return res;
        }

        #region старый код

        /// <summary>
        /// A string counts as numeric when CommonUtils can parse it into a double.
        /// </summary>
        bool isDouble(string s)
        {
            return CommonUtils.getDoubleOrNull(s) != null;
        }

        /// <summary>
        /// Callers first check isDouble, because casting the null returned for non-numeric text to
        /// double would throw.
        /// </summary>
        object getDoubleFromString(string s2)
        {
            return (double)CommonUtils.getDoubleOrNull(s2);
        }

        /// <summary>
        /// Evaluates a flat expression whose operands are matrix keys or numbers and whose
        /// operators are in sgns, one per gap between segs. It modifies the matrices in map in
        /// place and returns the matrix that holds the final result. Two numbers joined by an
        /// operator are rejected with an exception.
        /// </summary>
        Matr3 getConnected(List<string> segs, string sgns, Dictionary<string, Matr3> map)
        {
            string firstKey;
            // Special form "number - MATRn" when the first matrix in the map is a vertical
            // one-dimensional matrix: a matrix of the same row count filled with the number is
            // built and that first matrix is subtracted from it, so every row holds number minus
            // the value.
            if (segs.Count == 2 && sgns == "-" && isDouble(segs[0]) && segs[1].StartsWith(MATR) && map.First().Value.Dimension == Dimensions.Dim1Vert)
            {
                Matr3 res = new Matr3(this);

                List<List<string>> one_row = new List<List<string>>();

                // Each row holds the single value segs[0], so the new matrix is one column with
                // CountRows rows.
                for (int i = 0; i < map.First().Value.CountRows; i++)
                {
                    List<string> row = new List<string>() { segs[0] };
                    one_row.Add(row);
                }
                res.setRowsManually(one_row);
                res.minus(map.First().Value);

                var dim = res.getDimension();

                return res;
            }

            // With a single segment the loop below is skipped and this key is returned as is; for
            // "MATR0" the result is map["MATR0"].
            firstKey = segs[0];

            while (segs.Count > 1)
            {
                // The leftmost "*" or "/" is applied first. Otherwise the leftmost sign is applied, so "+"
                // and "-" are evaluated left to right after all multiplications and divisions.
                int left_num = sgns.IndexOfAny(new char[] { '*', '/' });
                if (left_num == -1)
                    left_num = sgns.IndexOf("/");
                if (left_num == -1)
                    left_num = 0;
                // The operator at index k joins segs[k] and segs[k + 1].
                int right_num = left_num + 1;
                // Index of the segment removed after the step; normally the right operand, so the
                // left matrix key remains in place of both.
                int start_order = right_num;
                string left = segs[left_num].Trim();
                string right = segs[right_num].Trim();
                if (!left.StartsWith(MATR) && !right.StartsWith(MATR))
                    throw new Exception(string.Format("В формуле не должно быть операций между простыми числами ({0}{1}{2})", left, sgns[0], right));
                // With a number on the left, the operands are swapped so that the matrix receives
                // the result, and the matrix's own segment is the one kept. For "-" and "/" the
                // operation is still computed as number op matrix.
                bool swapped = false;
                // For "2*MATR0+MATR1" the first step has left "2" and right "MATR0"; after
                // swapping, MATR0 is multiplied by 2 and segs[0] ("2") is removed, leaving
                // ["MATR0","MATR1"] with sign "+".
                if (isDouble(left) && right.StartsWith(MATR))
                {
                    swapped = true;
                    left = segs[right_num].Trim();
                    right = segs[left_num].Trim();
                    start_order = left_num;
                }

                object o2;
                // The left operand must now be a matrix key present in map, otherwise the
                // dictionary lookup throws.
                Matr3 m1 = map[left];
                if (right.StartsWith(MATR))
                {
                    o2 = map[right];
                }
                else if (isDouble(right))
                {
                    o2 = getDoubleFromString(right);
                }
                else
                    throw new Exception("неизвестный тип второго операнда: " + right);
                if (sgns[left_num] == '+')
                {
                    // A matrix without dimensions takes its shape and values from the other matrix
                    // instead of being summed with it.
                    if (m1.IsEmptyDim && o2 is Matr3)
                    {
                        m1.createFromAnotherMatrix(o2 as Matr3);
                    }
                    else
                        m1.sumWith(o2);
                }
                else if (sgns[left_num] == '-')
                {
                    m1.minus(o2);
                    // When swapped, the step computed matrix minus number; negating gives number
                    // minus matrix, so "10-MATR0" turns a cell holding 3 into 7.
                    if (swapped)
                        m1.mulWith(-1.0);
                }
                else if (sgns[left_num] == '*')
                {
                    m1.mulWith(o2);
                }
                else if (sgns[left_num] == '/')
                {
                    if (swapped)
                        m1.operateWith(o2, "1", (d1, d2) => d1 == 0 ? 0 : d2 / d1);
                    else
                        m1.divWith(o2);
                }
                else throw new NotImplementedException("не реализована операция по знаку " + sgns[left_num]);

                // Removing the applied sign and one segment keeps signs and segments aligned: for
                // segs ["MATR0","MATR1"] and signs "+", one step leaves ["MATR0"] and "".
                sgns = sgns.Remove(left_num, 1);
                segs.RemoveAt(start_order);
                // The key that received the result is remembered so it is returned when one
                // segment is left.
                firstKey = left;
            }

            // Segments may carry surrounding spaces, so the key is trimmed before lookup.
            Matr3 res1 = map[firstKey.Trim()];
            return res1;
        }

        /// <summary>
        /// Splits a flat expression at each of / + - * and returns the segments, with the signs
        /// collected in order of appearance in the out parameter; "MATR0+MATR1*2" gives segments
        /// ["MATR0","MATR1","2"] and signs "+*".
        /// </summary>
        List<string> getSegmentsToConnect(string s, out string signs)
        {
            string s2 = "/+-*";
            signs = "";
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (s2.Contains(ch))
                {
                    signs += ch;
                }
            }

            // Split uses the same four characters as the loop above, so there is one more segment
            // than signs, as getConnected expects.
            string[] segs = s.Split(s2.ToCharArray());
            var res = new List<string>(segs);
            return res;
        }

        /// <summary>
        /// Returns the first entry, in dictionary enumeration order, that is a one-dimensional
        /// matrix (horizontal or vertical), or also a scalar when allowScalar is set, skipping the
        /// entry named keyExclude; it returns null for a null map or when none qualifies.
        /// </summary>
        Matr3 findMatrix(Dictionary<string, Matr3> map, string keyExclude, bool allowScalar = false)
        {
            if (map == null)
                return null;
            Matr3 res = null;
            foreach (var it in map)
            {
                if (keyExclude != null && it.Key == keyExclude)
                    continue;
                bool ok;
                if (allowScalar)
                {
                    ok = it.Value.Dimension == Dimensions.Dim1Hor || it.Value.Dimension == Dimensions.Dim1Vert ||
                                                              it.Value.Dimension == Dimensions.Scalar;
                }
                else
                {
                    ok = it.Value.Dimension == Dimensions.Dim1Hor || it.Value.Dimension == Dimensions.Dim1Vert;
                }
                if (ok)
                {
                    res = it.Value;
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// Returns the value of the first entry in enumeration order, or null for an empty map.
        /// </summary>
        Matr3 getSingleElement(Dictionary<string, Matr3> map)
        {
            foreach (var it in map)
            {
                return it.Value;
            }
            return null;
        }

        /// <summary>
        /// Applies the sum function to the matrix named by the first argument, in place. How it
        /// sums depends on that matrix's dimension and on a reference matrix whose shape suggests
        /// the direction. The reference is looked for in the same expression, then in the other
        /// side of the comparison (scalars allowed), then in the condition matrices.
        /// </summary>
        Matr3 sum(string[] sarr, Dictionary<string, Matr3> map, Dictionary<string, Matr3> mapSec, Dictionary<string, Matr3> mapCondi)
        {
            string key = sarr[0];
            Matr3 res = map[key];
            // KeyName is set so runFunc can replace the whole call text with this key.
            res.KeyName = key;

            // The summed matrix itself is excluded, so the reference comes from another matrix of
            // the same expression.
            Matr3 matrLike1Res = findMatrix(map, res.KeyName);
            if (matrLike1Res == null)
            {
                // Matrices of the other side of the comparison are searched next, where a scalar
                // is also accepted as a reference.
                matrLike1Res = findMatrix(mapSec, null, true);
            }

            if (matrLike1Res == null)
                matrLike1Res = findMatrix(mapCondi, null);

            //если нет списка с другими матрицами
            if (matrLike1Res == null && mapCondi != null && mapCondi.Count == 1)
                matrLike1Res = getSingleElement(mapCondi);

            // A scalar needs no summing and is returned unchanged.
            if (res.Dimension == Dimensions.Scalar)
                return res;
            // A horizontal matrix with spec rows is summed only when the reference has the same
            // ChainRowsWithSpecs value; otherwise it is left as is and only the log shows it was
            // not summed.
            if (res.Dimension == Dimensions.Dim1Hor && res.HasSpec)
            {
                if (matrLike1Res != null && matrLike1Res.ChainRowsWithSpecs == res.ChainRowsWithSpecs)
                {
                    log("SumHorizontal_1");
                    res.SumHorizontal();
                    return res;
                }
                else
                {
                    log("не суммируем");
                    return res;
                }
            }

            // Without spec rows, a one-dimensional matrix is summed along its own direction.
            if (res.Dimension == Dimensions.Dim1Hor)
            {
                log("SumHorizontal");
                res.SumHorizontal();
            }
            else if (res.Dimension == Dimensions.Dim1Vert)
            {
                log("SumVertical");
                res.SumVertical();
            }
            else if (res.Dimension == Dimensions.Dim2)
            {
                // For a two-dimensional matrix the reference decides the collapse: none means
                // CollapseVer with spec rows or a full sum without them, a horizontal reference
                // means CollapseVer, and any other reference means CollapseHor.
                if (matrLike1Res == null)
                {
                    if (res.HasSpec)
                    {
                        log("CollapseVer");
                        res.CollapseVer();
                    }
                    else
                    {
                        log("SumAllDimensions");
                        res.SumAllDimensions();
                    }
                }
                else if (matrLike1Res.Dimension == Dimensions.Dim1Hor)
                {
                    log("CollapseVer");
                    res.CollapseVer();
                }
                else
                {
                    log("CollapseHor");
                    res.CollapseHor();
                }
            }
            return res;
        }

        /// <summary>
        /// Replaces each numeric cell of the matrix named by the first argument with its floor, in
        /// place; -2.5 becomes -3 and 2.7 becomes 2.
        /// </summary>
        Matr3 floor(string[] sarr, Dictionary<string, Matr3> map)
        {
            string key = sarr[0];
            Matr3 m = map[key];
            m.KeyName = key;
            m.processEveryElem((v, r, c) =>
            {
                // Empty and non-numeric cells are left untouched.
                if (string.IsNullOrWhiteSpace(v) || !Matr3.isDouble(v))
                    return;
                double d = Matr3.getDouble(v);
                double dFloor = Math.Floor(d);
                string s = Matr3.getStringFromDouble(dFloor);
                m.setValue(r, c, s);
            });
            return m;
        }

        /// <summary>
        /// Makes cell values non-negative by text alone: a leading "-" is removed, so "-3.5"
        /// becomes "3.5", and cells are never parsed as numbers.
        /// </summary>
        Matr3 abs(string[] sarr, Dictionary<string, Matr3> map)
        {
            string key = sarr[0];
            Matr3 m = map[key];
            m.KeyName = key;
            m.processEveryElem((v, r, c) =>
            {
                if (v.StartsWith("-"))
                    m.setValue(r, c, v.Remove(0, 1));
            });
            return m;
        }

        /// <summary>
        /// Returns the matrix named by the first argument unchanged, after checking that it exists;
        /// an unknown key raises an exception with the key in its message.
        /// </summary>
        Matr3 coalesce(string[] sarr, Dictionary<string, Matr3> map)
        {
            if (!map.ContainsKey(sarr[0]))
                throw new Exception("Не найдено в словаре значение " + sarr[0]);
            Matr3 m = map[sarr[0]];
            m.KeyName = sarr[0];
            return m;
        }

        /// <summary>
        /// Fills empty cells of the matrix named by the first argument with the second argument, in
        /// place; with isnull(MATR0, 0) cells "" and "4" become "0" and "4".
        /// </summary>
        Matr3 isnull(string[] sarr, Dictionary<string, Matr3> map)
        {


            string key = sarr[0];
            // Arguments come from splitting on ',' and may carry the space after the comma, so the
            // default value is trimmed.
            string defval = sarr[1].Trim();
            Matr3 m = map[key];
            m.KeyName = key;

            //для пустых матриц инициируем размерность
            if (m.IsEmptyDim)
            {
                // A matrix without dimensions first gets its rows and columns, so it has cells to
                // fill with the default.
                m.MatrInitFromRowsAndCols();
            }
            m.processEveryElem((v, r, c) =>
            {
                string val;
                if (string.IsNullOrWhiteSpace(v))
                    val = defval;
                else
                    val = v;
                m.setValue(r, c, val);
            });
            return m;
        }

        /// <summary>
        /// Blanks cells numerically equal to the given value; the matrix may be either argument and
        /// the other one is the value, so nullif(MATR0, 0) and nullif(0, MATR0) both turn "0" cells
        /// into "" and leave "3" unchanged.
        /// </summary>
        Matr3 nullif(string[] sarr, Dictionary<string, Matr3> map)
        {
            // Exactly two arguments are required; any other count throws before any lookup.
            if (sarr.Length != 2)
                throw new Exception(string.Format("Неверное количество операндов для функции nullif: {0}. Ожидалось: {1}", sarr.Length, 2));

            Matr3 m;
            double toCompare;
            if (map.ContainsKey(sarr[0]))
            {
                m = map[sarr[0]];
                toCompare = Matr3.getDouble(sarr[1]);
                m.KeyName = sarr[0];
            }
            else if (map.ContainsKey(sarr[1]))
            {
                // When the first argument is not a matrix key, the second must be one, otherwise
                // the operands cannot be told apart and an exception is thrown.
                m = map[sarr[1]];
                toCompare = Matr3.getDouble(sarr[0]);
                m.KeyName = sarr[1];
            }
            else
                throw new Exception(string.Format("Не удалось распознать типы операндов функции nullif: {0} и {1}", sarr[0], sarr[1]));

            m.processEveryElem((v, r, c) =>
            {
                if (string.IsNullOrWhiteSpace(v))
                    return;
                double d = Matr3.getDouble(v);
                // Equality is exact on doubles, so only cells whose parsed value equals the
                // compared value are blanked.
                if (d == toCompare)
                    m.setValue(r, c, "");
            });
            return m;
        }

        /// <summary>
        /// Replaces each brace group in s with "(MATRn)" and builds a Matr3 for it from the
        /// inherited matrix lists and column-name map. It processes the innermost group first: it
        /// takes the first "}" and the nearest "{" before it. For "sum({a})+{b}" the result is
        /// "sum((MATR0))+(MATR1)" with two matrices in map. The otherPart parameter is not read.
        /// </summary>
        string getReplaced(string s, string otherPart, out Dictionary<string, Matr3> map)
        {
            map = new Dictionary<string, Matr3>();
            // Despite the names, curl_open holds the position of the first closing brace and
            // curl_close the last opening brace before it.
            int curl_open = s.IndexOf("}");

            // Text without braces is returned unchanged with an empty map.
            if (curl_open == -1)
            {
                return s;
            }

            int curl_close = s.LastIndexOf("{", curl_open);

            int matrCount = 0;

            while (curl_open != -1)
            {
                // The group text includes both braces and is what MatrInit parses.
                string curl1 = s.Substring(curl_close, curl_open - curl_close + 1);



                StringBuilder sb = new StringBuilder(s.Substring(0, curl_close));
                // Keys are numbered from 0 within a single call, so separate calls reuse the same
                // keys for different matrices.
                string key = MATR + matrCount;
                matrCount++;
                Matr3 m = new Matr3(this);

                m.MatrInit(listMatr,listMatrOld, curl1, mapColsNames);
                logger.Add("матрица: " + m);
                map.Add(key, m);
                // Wrapping the key in parentheses lets runFunc later reduce "(MATR0)" to "MATR0"
                // through its empty-name branch.
                sb.Append("(" + key + ")");


                sb.Append(s.Substring(curl_open + 1));

                s = sb.ToString();
                // The search restarts on the rewritten string, so nested or following groups are
                // found in turn until no closing brace is left.
                curl_open = s.IndexOf("}");
                if (curl_open != -1)
                    curl_close = s.LastIndexOf("{", curl_open);
            }

            return s;
        }

        string getShort(string s)
        {
            return s;
        }

        /// <summary>
        /// Builds the matrices used by every pair of the condition into one map keyed "0", "1", …
        /// in order of appearance, so they can serve as reference shapes for sum. It returns null
        /// when there is no condition.
        /// </summary>
        Dictionary<string, Matr3> getMapOfMatrixFromCondition(CondiHelper condi)
        {
            if (condi == null)
                return null;
            var pairs = condi.getAllPairs();
            Dictionary<string, Matr3> mapAll = new Dictionary<string, Matr3>();
            int alter = 0;
            foreach (var pair in pairs)
            {
                Dictionary<string, Matr3> map1 = null;
                Dictionary<string, Matr3> map2 = null;
                // Only pair sides containing a brace are parsed; a second side is read only when
                // the pair has one.
                if (pair[0].Contains("{"))
                    getReplaced(pair[0], null, out map1);
                if (pair.Count > 1 && pair[1].Contains("{"))
                    getReplaced(pair[1], null, out map2);
                if (map1 != null)
                    foreach (var el in map1)
                    {
                        mapAll.Add(alter.ToString(), el.Value);
                        alter++;
                    }
                if (map2 != null)
                    foreach (var el in map2)
                    {
                        mapAll.Add(alter.ToString(), el.Value);
                        alter++;
                    }
            }
            return mapAll;


        }

        /// <summary>
        /// Resolves one side of a comparison to either a double, when the whole text is a number,
        /// or the Matr3 holding its result. secondOper is the other side; its matrices, like those
        /// of the condition, are parsed only so that sum can pick a summing direction from them.
        /// </summary>
        public object ResolveOneExpr(string s, string secondOper, CondiHelper condi)
        {
            log("разбираем выражение " + getShort(s));
            string baseStr = s;
            // A plain number skips matrix parsing entirely and is returned as a double.
            double? d = CommonUtils.getDoubleOrNull(s);
            if (d != null)
            {
                log("число");
                return (double)d;
            }
            Dictionary<string, Matr3> map;
            Dictionary<string, Matr3> mapSec;

            // Every brace group becomes a key, so from here on the expression text contains only
            // keys, numbers, operators, function names and parentheses.
            s = getReplaced(s, secondOper, out map);
            // The other side is parsed into separate, new matrices, so this side's calculations
            // never modify the matrices of that side.
            getReplaced(secondOper, baseStr, out mapSec);

            Dictionary<string, Matr3> mapCondi = getMapOfMatrixFromCondition(condi);

            Matr3 res = null;
            log("разрешаем выражение. исходное:");
            log(s);
            // Each runFunc call removes one innermost pair of parentheses, so the loop ends once
            // no ")" is left and the flat expression goes to connect.
            while (true)
            {


                if (s.Contains(")"))
                {
                    s = runFunc(s, map, mapSec, mapCondi);
                    log(s);
                }
                else
                {
                    res = connect(s, map);
                    break;
                }
            }

            return res;


        }

        /// <summary>
        /// Evaluates a flat expression without parentheses by splitting it into segments and signs
        /// and passing them to getConnected.
        /// </summary>
        Matr3 connect(string s, Dictionary<string, Matr3> map)
        {
            string signs;
            var segs = getSegmentsToConnect(s, out signs);
            Matr3 res = getConnected(segs, signs, map);

            return res;
        }

        /// <summary>
        /// Reads the function name written directly before the "(" at p1 by scanning backward until
        /// an operator, comma, "(" or the start of the string; "MATR0+sum(" gives "sum" and "(("
        /// gives "".
        /// </summary>
        string getFuncName(string s, int p1)
        {
            // Spaces are not in this set, so a name may include spaces before it; callers compare
            // the trimmed name.
            List<char> exclude = new List<char>("*,/+-(".ToCharArray());
            int startName = -1;
            for (int i = p1 - 1; i >= 0; i--)
            {
                char c = s[i];
                if (exclude.Contains(c))
                {
                    break;
                }
                startName = i;
            }

            string res;
            if (startName == -1)
                res = "";
            else
                res = s.Substring(startName, p1 - startName);
            return res;
        }

        /// <summary>
        /// Evaluates the innermost parenthesized call in s and returns s with that call replaced by
        /// the key of the resulting matrix. For "sum(MATR0)+MATR1" it sums MATR0 and returns
        /// "MATR0+MATR1". Plain parentheses have an empty name and just reduce "(MATR0)" to
        /// "MATR0".
        /// </summary>
        string runFunc(string s, Dictionary<string, Matr3> map, Dictionary<string, Matr3> mapSecond, Dictionary<string, Matr3> mapCondi)
        {
            try
            {
                // The first ")" and the last "(" before it always enclose a group with no
                // parentheses inside, so arguments never contain calls.
                int p1 = s.IndexOf(")");
                int p0 = s.LastIndexOf("(", p1);
                string subs = s.Substring(p0, p1 - p0 + 1);
                string funcName = getFuncName(s, p0);
                Matr3 res = null;
                // Arguments are split on commas without trimming, so later code trims where spaces
                // matter.
                string[] sarr = subs.Trim("()".ToCharArray()).Split(',');

                // An argument that is itself an expression, such as "MATR0*2", is evaluated first
                // and replaced by its matrix key.
                sarr = resolveIfNeeded(sarr, map);

                // Without a function name the group must hold a single matrix key, which becomes
                // the replacement.
                if (funcName.Trim() == "")
                {
                    string key = sarr[0];
                    if (!map.ContainsKey(key))
                        throw new Exception("в словаре матриц не найден ключ: " + key);
                    res = map[key];
                    res.KeyName = key;
                }
                else if (funcName.Trim() == "sum")
                {
                    // The matrix is looked up here only to log its values before summing; an
                    // unknown key throws at this point.
                    var origFunc1 = map[sarr[0]];
                    log("до суммирования: " + origFunc1.AValues);
                    res = sum(sarr, map, mapSecond, mapCondi);
                    log("после суммирования: " + res.AValues);
                }
                else if (funcName.Trim() == "round")
                {
                    res = round(sarr, map);
                }
                else if (funcName.Trim() == "isnull")
                {
                    res = isnull(sarr, map);
                }
                else if (funcName.Trim() == "nullif")
                {
                    res = nullif(sarr, map);
                }
                else if (funcName.Trim() == "coalesce")
                {
                    res = coalesce(sarr, map);
                }
                else if (funcName.Trim() == "abs")
                {
                    res = abs(sarr, map);
                }
                else if (funcName.Trim() == "flr")
                {
                    res = floor(sarr, map);
                }

                else throw new NotImplementedException("не реализована функция " + funcName.Trim());

                // The untrimmed name is used so the text matched is exactly what appears in s.
                string toReplace = funcName + subs;
                StringBuilder sb = new StringBuilder(s);
                // StringBuilder.Replace replaces every occurrence, so identical calls elsewhere in
                // s collapse to the same key at once.
                sb.Replace(toReplace, res.KeyName);
                string replaced = sb.ToString();
                return replaced;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Rounds each non-empty cell of the matrix named by the first argument, in place, to the
        /// number of digits given by the second argument, rounding midpoints away from zero; with 0
        /// digits 1.5 becomes 2 and -1.5 becomes -2.
        /// </summary>
        Matr3 round(string[] sarr, Dictionary<string, Matr3> map)
        {
            string key = sarr[0];
            Matr3 m = map[key];
            m.KeyName = key;
            // The digit count is parsed even in truncation mode, so a non-integer second argument
            // throws in both modes.
            int rounder = int.Parse(sarr[1]);
            // A third argument other than "0" switches to truncation toward zero, which ignores
            // the digit count: -2.7 becomes -2.
            if (sarr.Length == 3 && sarr[2] != "0")
            {
                //truncate
                m.processEveryElem((v, r, c) =>
                {
                    if (string.IsNullOrWhiteSpace(v))
                        return;
                    double d = Matr3.getDouble(v);
                    d = Math.Truncate(d);
                    m.setValue(r, c, Matr3.getStringFromDouble(d));
                });
                return m;
            }
            else
            {

                m.processEveryElem((v, r, c) =>
                {
                    if (string.IsNullOrWhiteSpace(v))
                        return;
                    double d = Matr3.getDouble(v);
                    d = Math.Round(d, rounder, MidpointRounding.AwayFromZero);
                    m.setValue(r, c, Matr3.getStringFromDouble(d));
                });
                return m;
            }
        }

        /// <summary>
        /// Evaluates arguments that contain an operator through connect and replaces each one with
        /// the key of its result matrix, which is stored back into map under that key.
        /// </summary>
        string[] resolveIfNeeded(string[] sarr, Dictionary<string, Matr3> map)
        {
            for (int i = 0; i < sarr.Length; i++)
            {
                // Arguments without any of + - / * are already keys or numbers and stay as they
                // are.
                if ((!sarr[i].Contains('+') && !sarr[i].Contains('-') && !sarr[i].Contains('/')) && !sarr[i].Contains('*'))
                    continue;
                // An argument that starts with a sign, such as "-1", is kept as literal text
                // rather than evaluated.
                if (sarr[i].Trim().StartsWith("-") || sarr[i].Trim().StartsWith("+"))
                    continue;
                Matr3 m = connect(sarr[i], map);
                string key = m.KeyName;
                map[key] = m;
                sarr[i] = key;
            }
            return sarr;


        }

        #endregion

        /// <summary>
        /// Splits a comparison at its sign through generic_rosstat.getBreakedExpr and resolves both
        /// sides, each with the other side passed as its reference for sum.
        /// </summary>
        public void resolvePair(string s, out object o1, out object o2, out string sgn, CondiHelper condi)
        {
            // Only the first two parts returned are used.
            string[] pair = generic_rosstat.getBreakedExpr(s, out sgn);
            string left = pair[0];
            string right = pair[1];
            o1 = ResolveOneExpr(left, right, condi);
            o2 = ResolveOneExpr(right, left, condi);
        }

        /// <summary>
        /// Evaluates a rule expression to one boolean. CompareItem.getPairsOfExpression may split
        /// it into two comparisons; in that case both must hold.
        /// </summary>
        public bool getOneExpressionResult(string s, CondiHelper condi)
        {
            var pairs = CompareItem.getPairsOfExpression(s);
            if (pairs.Count == 1)
            {
                bool res1 = getOneExpressionResultHalf(pairs[0], condi);
                return res1;
            }
            // With more than one pair only the first two are evaluated.
            string p1 = pairs[0];
            string p2 = pairs[1];
            bool b1 = getOneExpressionResultHalf(p1, condi);
            bool b2 = getOneExpressionResultHalf(p2, condi);
            bool res = b1 && b2;
            return res;

        }

        /// <summary>
        /// Element-wise form of getOneExpressionResult: returns one boolean per compared element,
        /// and with two comparisons ANDs them position by position.
        /// </summary>
        public List<bool> getOneExpressionResult2(string s, CondiHelper condi)
        {
            var pairs = CompareItem.getPairsOfExpression(s);
            if (pairs.Count == 1)
            {
                List<bool> res1 = getOneExpressionResultHalf2(pairs[0], condi);
                return res1;
            }
            string p1 = pairs[0];
            string p2 = pairs[1];
            List<bool> b1s = getOneExpressionResultHalf2(p1, condi);
            List<bool> b2s = getOneExpressionResultHalf2(p2, condi);
            List<bool> res = new List<bool>();
            // The length comes from the first list, so the second must have at least as many
            // entries.
            for (int i = 0; i < b1s.Count; i++)
            {
                res.Add(b1s[i] && b2s[i]);
            }
            return res;

        }


        /// <summary>
        /// Resolves both sides of one comparison and compares them with CompareItem using the
        /// inherited fault and precision.
        /// </summary>
        bool getOneExpressionResultHalf(string s, CondiHelper condi)
        {
            object o1, o2;
            string sgn;
            resolvePair(s, out o1, out o2, out sgn, condi);
            CompareItem c = new CompareItem(o1, o2, sgn, fault);
            var compareRes = c.compare(condi, precision, logger);
            // A comparison here must produce a single result dictionary; more than one raises an
            // exception.
            if (compareRes.Count > 1)
                throw new Exception("сравнение вернуло два результата");

            // The comparison holds when the result has no false key.
            bool res = !compareRes[0].ContainsKey(false);
            return res;
        }

        /// <summary>
        /// Same as getOneExpressionResultHalf, but returns the per-element results of
        /// CompareItem.compare2 unchanged.
        /// </summary>
        List<bool> getOneExpressionResultHalf2(string s, CondiHelper condi)
        {
            object o1, o2;
            string sgn;
            resolvePair(s, out o1, out o2, out sgn, condi);
            CompareItem c = new CompareItem(o1, o2, sgn, fault);
            var compareRes = c.compare2(condi, precision, logger);

            return compareRes;
        }

        /// <summary>
        /// Combines the results of several expressions through the inherited getBoolChain, using
        /// the predicate found between them and Rule1.
        /// </summary>
        bool getComplexResult(List<bool> list, string pred)
        {
            bool res = getBoolChain(list, pred, Rule1);
            return res;
        }

        /// <summary>
        /// Returns the collected messages as one text, one message per line separated by CRLF.
        /// </summary>
        public string getLog()
        {
            return string.Join("\r\n", logger.ToArray());
        }

        public override string getListLog()
        {
            return getLog();
        }

        /// <summary>
        /// Appends one message to the shared logger.
        /// </summary>
        void log(string s)
        {
            logger.Add(s);
        }

        /// <summary>
        /// Evaluates the control: true means no error is reported. Rules for periods that
        /// isGoodPeriod rejects, controls the condition excludes and controls handled by a
        /// particular are all decided before the rule itself is evaluated.
        /// </summary>
        public override bool getResult()
        {
            if (!isGoodPeriod())
            {
                //результаты таких сравнений не показываем
                return true;
            }

            // Clearing here keeps the log of a run limited to this evaluation.
            logger.Clear();

            string s = Rule;
            string cond = Condition;

            string pred;
            // pred receives the predicate joining the expressions; it is used only when there is
            // more than one expression.
            List<string> allExprs = breakByPredicates(Rule, out pred);
            log("разбили по предикатам: " + allExprs.Count);

            CondiHelper cond1 = null;

            // When a particular handler matches, the condition is neither built nor checked.
            bool prepos = isParticularBeforeCondition();
            if (!prepos)
            {

                if (!string.IsNullOrWhiteSpace(Condition))
                {
                    string pred2;
                    var predicats2 = breakByPredicates(Condition, out pred2);
                    log("предикатов в условии: " + predicats2.Count);
                    log("========= инициализация условий...");
                    // resolvePair is passed as a delegate so the condition's comparisons are
                    // resolved by the same expression engine as the rule.
                    cond1 = new CondiHelper(predicats2, pred2, fault, new ResolvePairDelegate(resolvePair));
                    log("инициализация условий закончена");
                }
                else
                    log("нет условия");
                if (cond1 != null)
                {
                    log("========= проверяем на входимость в условие");
                    // isCool returning true means the control does not apply here, which is
                    // treated as success.
                    bool pass = cond1.isCool(logger, precision);
                    if (pass)
                    {
                        //не прошли - не ошибка
                        log("не прошли по условию, выходим");
                        return true;
                    }
                    else
                        log("условие сработало");

                }
            }

            log("========= начинаем правила");

            // The first particular that matches replaces the whole rule evaluation with its own
            // result.
            if (listParticulars != null)
            {
                foreach (var it in listParticulars)
                {
                    if (it.isMatch(this))
                    {
                        logger.Add("**** PARTICULAR ****\r\n" + it.GetType().Name + " нашлось соответствие для контроля " + Id);
                        var r = it.getResult(this);
                        return r;
                    }
                }
            }
            // This flag is always true, so the per-element branch below is the one that runs.
            bool list2Mode = true;
            if (list2Mode)
            {
                List<List<bool>> res2 = new List<List<bool>>();
                foreach (var it in allExprs)
                {
                    List<bool> r1 = getOneExpressionResult2(it, cond1);
                    res2.Add(r1);
                }

                // With one expression the control passes only when no element failed; an empty
                // list also passes.
                if (res2.Count == 1)
                {
                    List<bool> bools = res2[0];
                    // Collects the failed elements; the control passes only when there are none.
                    List<bool> list1 = bools.Where(a => a == false).ToList();
                    return list1.Count == 0;
                }
                else
                {
                    // Each element position is combined across all expressions with the predicate:
                    // for two expressions giving [true,false] and [true,true], position 1 passes
                    // [false,true] to getComplexResult. The first failing position ends the check
                    // with false.
                    for (int i = 0; i < res2[0].Count; i++)
                    {
                        List<bool> boolschain = new List<bool>();
                        for (int j = 0; j < res2.Count; j++)
                        {
                            boolschain.Add(res2[j][i]);
                        }
                        var cmr = getComplexResult(boolschain, pred);

                        if (!cmr)
                            return false;
                    }
                    return true;

                }



            }
            else
            {
                List<bool> res = new List<bool>();
                foreach (var it in allExprs)
                {
                    bool r1 = getOneExpressionResult(it, cond1);
                    res.Add(r1);
                }

                if (res.Count == 1)
                    return res[0];


                var res1 = getComplexResult(res, pred);
                return res1;
            }
        }

        /// <summary>
        /// Reports whether any particular handler accepts this control, logging the first match, so
        /// getResult can skip the condition for it.
        /// </summary>
        private bool isParticularBeforeCondition()
        {
            if (listParticulars != null)
            {
                foreach (var it in listParticulars)
                {
                    if (it.isMatch(this))
                    {
                        logger.Add(string.Format("****** PARTICULAR Before condition ******\r\n{0} нашлось соответствие для контроля {1}", it.GetType().Name, Id));

                        return true;
                    }
                }
            }
            return false;
        }


    }
}
