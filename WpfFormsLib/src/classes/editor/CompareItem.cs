/*
 * Holds one comparison of a matrix against a number or another matrix, or two such comparisons
 * that must both hold, and checks it cell by cell. The constructors pass each operand pair through
 * init, which moves a leading number to the right and mirrors the sign. compare and compare2 walk
 * each cell of the left matrix, optionally skipping cells a CondiHelper rejects. Each remaining
 * cell is paired with its right value by getSecondValue, blanks are normalized by
 * normalizeStrings, and compare1 decides after rounding and tolerance. compare counts true and
 * false results, compare2 lists them per cell, and isTrueByCoords answers for one cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLib.util;
using System.Windows;
using System.Reflection.Emit;
using WpfFormsLib.classes.fake.boxes;

namespace WpfFormsLib.classes.editor {
    public class CompareItem {

        public string sgn;
        /// <summary>
        /// Second-half sign; set only by the double constructor and left null otherwise.
        /// </summary>
        string sgn2;
        Matr3 m3=null; // первая матр всегда. первый эл формулы условия
        Matr3 m3_2=null; // только для двойного случая
        public object obj=null; // вторая матр. или число
        /// <summary>
        /// Right operand of the second half: a Matr3, a double, or null when the operand was
        /// neither.
        /// </summary>
        object obj2 = null;

        /// <summary>
        /// double условие.
        /// </summary>
        public CompareItem(object o1, object o2, string _sgn, object o3, object o4, string _sgn2, double fau) : this(o1,o2,_sgn,fau) {
            // The chained constructor has already set fault and the first half, so this only fills
            // the second half from o3 and o4.
            sgn2 = _sgn2;
            // Once set, compare, compare2 and isTrueByCoords also evaluate the second half.
            isDouble = true;
            init(ref m3_2, ref obj2, o3, o4, ref sgn2);
        }

        private bool isDouble = false;
        
        /// <summary>
        /// procFault uses this as the tolerance; zero gives an exact comparison.
        /// </summary>
        private double fault = 0; // стандартная погрешность или несходимость

        /// <summary>
        /// sgn is passed by reference so init can mirror it when the number stands on the left.
        /// </summary>
        public CompareItem(object o1, object o2,string _sgn, double fau) {
            fault = fau;
            sgn = _sgn;
            init(ref m3,ref obj,o1,o2,ref sgn);
            
        }

        /// <summary>
        /// запихнуть все в одну схему. 
        /// a<b = b>a
        /// o1<sgn>o2
        /// o1 как меньшее
        /// </summary>
        private void init(ref Matr3 _m3, ref object _obj,object o1, object o2,ref string _sgn) {
            // A number on the left is moved right and the sign mirrored, so 5 < M is stored as M >
            // 5.
            if(o2 is Matr3 && o1 is double) {
                _sgn = revertSgn(_sgn);
                _m3 = o2 as Matr3;
                _obj = (double)o1;
            }else if(o1 is Matr && o2 is double) {
                _m3 = o1 as Matr3;
                _obj = (double)o2;
            }else{
                _m3 = o1 as Matr3;
                _obj = o2 as Matr3;
            }
        }

        /// <summary>
        /// Mirrors an inequality so it still holds with the sides swapped; "=", "&lt;&gt;" and any
        /// other text come back unchanged.
        /// </summary>
        private string revertSgn(string s) {
            if (s == ">") return "<";
            else if (s == "<") return ">";
            else if (s == ">=") return "<=";
            else if (s == "<=") return ">=";
            return s;

        }

        /// <summary>
        /// Shows only the first half; obj.ToString() throws if the right operand is null.
        /// </summary>
        public override string ToString() {
            string m2 = string.Format("{0}, {1}, {2}", base.ToString(), this.m3.ToString(),obj.ToString());
            return m2;
        }

        private string getString(double d) {
            string m = d.ToString();
            return m;
        }

        /// <summary>
        /// A matrix right side gives the value at the same row and column. Any other value, such as
        /// a double, is returned for every cell, so one number is compared against each left cell.
        /// </summary>
        public object getSecondValue(int r,int c,object _obj) {
            object m;
            if(_obj is Matr3) {
                m = (_obj as Matr3).getOneValue(r, c);
            } else {
                m = _obj;
            }
            return m;
        }

        /// <summary>
        /// Returns one map per half. The true key counts satisfied cells and the false key counts
        /// failed ones, and a key is absent when no cell gave that result. The second map is added
        /// only in the double case.
        /// </summary>
        public List<Dictionary<bool, int>> compare(CondiHelper condi,byte prec, List<string> logger) {
            Dictionary<bool, int> map = compareHalf(condi, prec, logger, m3, obj, sgn);
            List<Dictionary<bool, int>> ans = new List<Dictionary<bool, int>>();
            ans.Add(map);
            if (!isDouble) return ans;
            var map2 = compareHalf(condi, prec, logger, m3_2, obj2, sgn2);
            ans.Add(map2);
            return ans;
        }

        /// <summary>
        /// Returns one entry per checked cell. In the double case the second half's results follow
        /// the first half's, and nothing marks where one half ends.
        /// </summary>
        public List<bool> compare2(CondiHelper condi, byte prec, List<string> logger) {
            List<bool> map = compareHalf2(condi, prec, logger, m3, obj, sgn);
            if (isDouble) map.AddRange(compareHalf2(condi, prec, logger, m3_2, obj2, sgn2));
            return map;
        }

        /// <summary>
        /// Empty or blank values on the right become "0", unless the left is also empty, in which
        /// case both stay "". An empty left becomes "0" unless the right ends up as "".
        /// </summary>
        public void normalizeStrings(string v,object secVal,out string s1, out object s2) {
            // For example, v "5" with secVal "  " gives "5" and "0"; v "" with secVal " " gives ""
            // and ""; v "" with a double secVal gives "0" and the unchanged double.
            s1 = v;
            s2 = secVal;
            if (secVal is string && string.IsNullOrWhiteSpace((string)secVal)) {
                if (v == "") s2 = ""; else s2 = "0";
            }
            bool isIt0 = s2 is string && (string)s2 == "";
            if (v == "" && !isIt0) {
                s1 = "0";
            }
        }

        /// <summary>
        /// сравниваем с листом bool
        /// </summary>
        /// <returns></returns>
        public List<bool> compareHalf2(CondiHelper condi, byte prec, List<string> logger,Matr3 _m3,object _obj,string _sgn) {
            List<bool> map = new List<bool>();
            // The left side has no dimension but the right is a real matrix. The half gives a
            // single true only when the right is empty or is the scalar "0".
            if (_m3.IsEmptyDim && _obj is Matr3 && !(_obj as Matr3).IsEmptyDim) {
                var m = _obj as Matr3;
                bool isNull = m.IsScalar && m.ScalarValue == "0";
                bool isIt = (m.IsEmpty | isNull) ? true : false;
                // смягчаем ошибку - сравнение 2хнемерного и одномерного
                map.Add(isIt);
                return map;
            } else if (_m3.IsEmptyDim && condi != null) {
                map.Add(false);
                return map;
            } else {
                // Logs how many rows the checked matrix has next to the row counts of each filter
                // condition, with -1 for a missing matrix.
                if (condi != null) {
                    int cnt = _m3.getRowsCount();
                    var rows1 = condi.getRowsCount1();
                    var rows2 = condi.getRowsCount2();
                    var l1 = rows1.Select(a =>{ int aa = a; return aa.ToString(); }).ToList();
                    var l2 = rows2.Select(a => { int aa = a; return aa.ToString(); } ).ToList();
                    logger.Add("==== ряды проверок и условий ===");
                    logger.Add("проверок: " + cnt);
                    logger.Add("условий1: " + string.Join("\r\n",l1));
                    logger.Add("условий2: " + string.Join("\r\n", l2));
                    logger.Add("================================");
                }
                // The callback gets the cell value, the row code, the row and column indexes and
                // the matrix, in that order.
                _m3.processEveryRow((v, rowCode, r, c, mm) => {
                    if (condi != null) {
                        // Cells the filter rejects add nothing, so the list can be shorter than
                        // the number of cells.
                        bool verdi = condi.isNeedToCheck(r, c, rowCode, logger, prec,mm);
                        if (!verdi) return;
                        logger.Add("сработало. проверяем");
                    }
                    var secVal = getSecondValue(r, c, _obj);
                    string s1;
                    object s2;
                    normalizeStrings(v, secVal, out s1, out s2);
                    // compare1 may throw from getDouble when a blank value cannot be parsed.
                    bool cmp = compare1(s1, s2, prec, logger, _sgn);

                    logger.Add(string.Format("{0},{1} res: {2}", (object)s1, s2, cmp));
                    map.Add(cmp);
                });
                return map;
            }
        }

        /// <summary>
        /// сравнивает каждый элемент с заданным.
        /// sec val может быть double или string
        /// </summary>
        public Dictionary<bool,int> compareHalf(CondiHelper condi, byte prec, List<string> logger, Matr3 _m3, object _obj, string _sgn) {
            // Same walk as compareHalf2, but results are tallied by value instead of listed.
            Dictionary<bool, int> map = new Dictionary<bool, int>();
            if (_m3.IsEmptyDim && _obj is Matr3 && !(_obj as Matr3).IsEmptyDim) {
                var m = _obj as Matr3;
                bool isNull = m.IsScalar && m.ScalarValue == "0";
                bool isIt = (m.IsEmpty | isNull) ? true : false;
                // смягчаем ошибку - сравнение 2хнемерного и одномерного
                map.Add(isIt,1);
                return map;
            } else if (_m3.IsEmptyDim && condi != null) {
                map.Add(false, 1);
                return map;
            } else {
                if (condi != null) {
                    int cnt = _m3.getRowsCount();
                    var rows1 = condi.getRowsCount1();
                    var rows2 = condi.getRowsCount2();
                    var l1 = rows1.Select(a => { int aa = a; return aa.ToString(); } ).ToList();
                    var l2 = rows2.Select(a => { int aa = a; return aa.ToString(); } ).ToList();
                    logger.Add("==== ряды проверок и условий ===");
                    logger.Add("проверок: " + cnt);
                    logger.Add("условий1: " + string.Join("\r\n", l1));
                    logger.Add("условий2: " + string.Join("\r\n", l2));
                    logger.Add("================================");
                }
                _m3.processEveryRow((v, rowCode, r, c, mm) => {
                    if (condi != null) {
                        bool verdi = condi.isNeedToCheck(r, c, rowCode, logger, prec,mm);
                        if (!verdi) return;
                        logger.Add("сработало. проверяем");
                    }
                    var secVal = getSecondValue(r, c, _obj);
                    string s1;
                    object s2;
                    normalizeStrings(v, secVal, out s1, out s2);
                    bool cmp = compare1(s1, s2, prec, logger, _sgn);

                    logger.Add(string.Format("{0},{1} res: {2}", (object)s1, s2, cmp));
                    // For example, three checked cells giving true, true, false produce {true: 2,
                    // false: 1}.
                    if (map.ContainsKey(cmp)) map[cmp] += 1; else map.Add(cmp, 1);
                });
                return map;
            }
        }

        /// <summary>
        /// Throws with the offending text whenever CommonUtils.getDoubleOrNull returns null.
        /// </summary>
        private double getDouble(string s) {
            var dd = CommonUtils.getDoubleOrNull(s);
            if (dd == null) throw new Exception("не удалось преобразовать в double значение " + s);
            return (double)dd;
        }

        /// <summary>
        /// Checks run in this order: both sides empty, non-numeric text on either side, then
        /// numeric comparison after rounding. A right value that is a double skips the text checks
        /// on that side.
        /// </summary>
        public bool compare1(string s,object secVal,byte prec,List<string> logger,string _sgn) {
            // Two empty values fail only the strict signs; "=", ">=", "<=" and also "<>" return
            // true.
            if(s=="" && (string)secVal == "") {
                if(_sgn == "<" || _sgn == ">") {
                    return false;
                } else {
                    logger.Add("обе строки пустые, возвращаем true при знаке сравнения " + _sgn);
                    return true;
                }
            }
            // Non-blank text that is not a number counts as satisfied, so text values are never
            // compared numerically.
            if(!string.IsNullOrWhiteSpace(s) && !Matr3.isDouble(s)) {
                return true;
            }
            double d1 = getDouble(s);
            double d2;
            if(secVal is double) d2 = (double)secVal;
            else {
                string secValStr = secVal as string;
                if (!string.IsNullOrWhiteSpace(secValStr) && !Matr3.isDouble(secValStr)) return true;
                d2 = getDouble(secValStr);
            }
            // Both sides are rounded to prec decimals away from zero before comparing; with prec
            // 1, 0.25 becomes 0.3 and -0.25 becomes -0.3.
            d1 = Math.Round(d1, prec, MidpointRounding.AwayFromZero);
            d2 = Math.Round(d2, prec, MidpointRounding.AwayFromZero);
            bool isIt;
            // Only ">", "<", "=", ">=", "<=" and "<>" are accepted; any other sign throws
            // NotImplementedException.
            if (_sgn == ">") isIt = procFault(d1, d2, fault, (dd1, dd2) => dd1 >dd2);
            else if(_sgn=="<") isIt = procFault(d1, d2, fault, (dd1, dd2) => { return dd1 < dd2; });
            else if(_sgn == "=") isIt = procFault(d1, d2, fault, (dd1, dd2) => dd1 == dd2);
            else if(_sgn == ">=") isIt = procFault(d1, d2, fault, (dd1, dd2) => dd1 >= dd2);
            else if(_sgn == "<=") isIt = procFault(d1, d2, fault, (dd1, dd2) => dd1 <= dd2);
            else if(_sgn == "<>") isIt = procFault(d1, d2, fault, (dd1, dd2) => dd1 != dd2);
            else throw new NotImplementedException("не реализовано сравнение по знаку " + _sgn);
            // The rounded operands and the verdict are logged only in dev mode.
            if(engineLib.IsDevMode) {
                string st = $"сравниваем {d1}{_sgn}{d2}={isIt}";
                logger.Add(st);
            }
            return isIt;
        }

        /// <summary>
        /// With a nonzero tolerance only three points are tried, d2-f, d2 and d2+f, not the whole
        /// interval. For example, f=0.5 and d2=10 tries 9.5, 10 and 10.5, so "=" with d1=10.5
        /// passes but with d1=10.2 fails.
        /// </summary>
        protected bool procFault(double d1,double d2,double f, Func<double, double, bool> act) {
            if (f == 0) {
                bool mm = act(d1, d2);
                return mm;
            }
            double[] items = new double[] { d2 - f, d2, d2 + f };
            for (int i = 0; i < items.Length; i++) {
                bool m = act(d1, items[i]);
                if (m) return true;
            }
            return false;
        }

        public bool isTrueByCoords(int r, int c,string rc, byte pre, List<string> logger,Matr3 mBase) {
            // The single & evaluates the second half even when the first is false, so both halves
            // always log.
            bool b= isTrueByCoordsHalf(m3, obj, sgn, r, c, rc, pre, logger,mBase);
            if(!isDouble) return b;
            bool b2 = isTrueByCoordsHalf(m3_2, obj2, sgn2, r, c, rc, pre, logger, mBase);
            return b & b2;
        }


        private bool isTrueByCoordsHalf(Matr3 _m3,object obj,string sgn,int r, int c, string rc, byte pre, List<string> logger,Matr3 mBase) {
            // With a scalar base matrix and a left side of larger DimValue, the cell coordinates
            // cannot map onto it. The half is then judged as a whole by isHot.
            if (mBase.Dimension == Dimensions.Scalar && _m3.DimValue > mBase.DimValue) {
                bool beHot = isHot(pre, logger);

                return beHot;
            }
            
            // A scalar left side is read at 0,0 whatever cell is asked for, and the reset
            // coordinates also apply to the right value.
            if(_m3.Dimension== Dimensions.Scalar) {
                r = 0;
                c = 0;
            }
            // When the row with this code holds exactly one value, that value is used whatever the
            // column; otherwise the value at r, c is read.
            MatrRow mr = _m3.getRowByCode(rc);
            string s1;
            if (mr != null && mr.getList().Count == 1) {
                s1 = mr.getList()[0];
            } else {
                s1 = _m3.getOneValue(r, c);
            }
            
            var secVal = getSecondValue(r, c, obj);
            string s2;
            object s3;
            normalizeStrings(s1, secVal, out s2, out s3);
            bool cmp = compare1(s2, s3,pre, logger, sgn);
            return cmp;
        }

        /// <summary>
        /// Lets CondiHelper inspect the dimension of the first left matrix.
        /// </summary>
        internal Matr getFirstMatr() {
            return m3;
        }


        /// <summary>
        /// Expects either three or at least five '|'-separated parts. Three parts form one
        /// comparison returned unchanged. Otherwise parts 0–2 and 2–4 form two comparisons sharing
        /// the middle operand, so "1|&lt;|X|&lt;|5" gives "1|&lt;|X" and "X|&lt;|5".
        /// </summary>
        public static List<string> getPairsOfExpression(string s) {
            List<string> ans = new List<string>();
            string[] par = s.Split('|');
            if(par.Length==3) {
                ans.Add(s);
            }else {
                string ss = par[0] + "|" + par[1] + "|" + par[2];
                string ss2 = par[2] + "|" + par[3] + "|" + par[4];
                ans.Add(ss);
                ans.Add(ss2);
            }
            return ans;
        }

        /// <summary>
        /// Runs compare without a filter and reports true when at least one cell satisfies each
        /// half.
        /// </summary>
        internal bool isHot(byte pre, List<string> logger) {
            List<Dictionary<bool, int>> wbCompare = compare(null, pre, logger);
            if (wbCompare.Count == 1) {
                if (wbCompare[0].ContainsKey(true)) return true;
            } else {
                if (wbCompare[0].ContainsKey(true) && wbCompare[1].ContainsKey(true)) return true;
            }
            return false;
        }

        /// <summary>
        /// Returns -1 when there is no first matrix.
        /// </summary>
        internal int getRowsCount1() {
            if (m3 == null) return -1;
            return m3.getRowsCount();
        }


        /// <summary>
        /// Returns -1 when there is no second-half matrix, which includes every single comparison.
        /// </summary>
        internal int getRowsCount2() {
            if (m3_2 == null) return -1;
            return m3_2.getRowsCount();
        }
    }
}
