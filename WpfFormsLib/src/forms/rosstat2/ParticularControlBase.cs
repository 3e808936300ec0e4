/*
 * Base class and several particular-control handlers for textual rule expressions over form
 * matrices. Each handler's isMatch recognises one rule shape, and its getResult evaluates the rule
 * with Matr3 data built from the RsControlHelper3. The base class supplies the shared parsing
 * helpers. PartEqualLinesAndSums compares rows against summed blocks by row code.
 * PartOrAtRightSide checks row codes against two alternatives, and PartSumMinus checks a
 * difference against grouped sums.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WpfFormsLib.classes.editor;

namespace WpfFormsLib.forms.rosstat2
{
    public class PartEqualLinesAndSums : ParticularControlBase
    {
        /// <summary>
        /// Matches a scalar condition and a single "=" comparison whose left side contains "[*]"
        /// and whose right side contains "[*][*]", "sum{" and "+".
        /// </summary>
        public override bool isMatch(RsControlHelper3 c)
        {
            bool b = isScalarCondi(c);
            if (!b) return false;
            List<string> lstParsed = CompareItem.getPairsOfExpression(c.Rule);
            if (lstParsed.Count > 1) return false;
            string sgn;
            string[] sarr = generic_rosstat.getBreakedExpr(lstParsed[0], out sgn);
            if (sgn != "=") return false;
            if (!sarr[0].Contains("[*]")) return false;
            if (!sarr[1].Contains("[*][*]")) return false;
            if (!sarr[1].Contains("sum{")) return false;
            if (!sarr[1].Contains("+")) return false;
            return true;
        }

        /// <summary>
        /// Sums column 1 per row code (column 0) over every "+" term, counting blanks as 0, then
        /// compares each coded left row after rounding both sides to c.precision away from zero. A
        /// left code with no sum passes only if its value is blank or "0". Sums 1.004 and 2 for
        /// code "10" give 3.004, which equals a left "3" at precision 2.
        /// </summary>
        public override bool getResult(RsControlHelper3 c)
        {
            List<string> lstpairs = CompareItem.getPairsOfExpression(c.Rule);
            string sgn;
            string[] sarr = generic_rosstat.getBreakedExpr(lstpairs[0], out sgn);

            string sleft = sarr[0];
            string sright = sarr[1];
            var mLeft = new Matr3(c);
            mLeft.setOtherSideString(sright);
            mLeft.MatrInit(c.listMatr, c.listMatrOld, sleft, null);
            string[] sarrplus = sright.Split('+');

            Dictionary<string, double> dicLeft = new Dictionary<string, double>();
            foreach (string s in sarrplus)
            {
                // Removes the first three characters, which are the "sum" prefix when the term
                // starts with it, so MatrInit gets the braced expression.
                string ssum = s.Substring("sum".Length);
                var mSum = new Matr3(c);
                mSum.setOtherSideString(sleft);
                mSum.MatrInit(c.listMatr, c.listMatrOld, ssum, null);
                var listSum = mSum.listRows;
                foreach (var l in listSum)
                {
                    string code = l[0];
                    if (String.IsNullOrWhiteSpace(code)) continue;
                    double v = l[1].Trim() == "" ? 0 : CommonLib.util.CommonUtils.getDoubleFromAnyCulture(l[1].Trim());
                    if (dicLeft.ContainsKey(code))
                    {
                        dicLeft[code] += v;
                    }
                    else
                    {
                        dicLeft.Add(code, v);
                    }
                }
            }

            if (dicLeft.Count == 0) return true; //если сумму не нашли - не с чем сравнивать - оставляем контрол как есть

            foreach (var lr in mLeft.listRows)
            {
                string sCodeRight = lr[0];
                if (String.IsNullOrWhiteSpace(sCodeRight)) continue;
                else
                {
                    if (!dicLeft.ContainsKey(sCodeRight))
                    {
                        if(String.IsNullOrWhiteSpace(lr[1])||lr[1].Trim()=="0")
                        {
                            continue;
                        }
                        else
                        return false;
                    }
                    double vRight = lr[1].Trim() == "" ? 0 : CommonLib.util.CommonUtils.getDoubleFromAnyCulture(lr[1].Trim());
                    double vLeft = dicLeft[sCodeRight];
                    double v1 = Math.Round(vRight, (int)c.precision, MidpointRounding.AwayFromZero);
                    double v2 = Math.Round(vLeft, (int)c.precision, MidpointRounding.AwayFromZero);
                    if (v1 != v2)
                        return false;
                }
            }
            return true;
        }
    }

    public abstract class ParticularControlBase : IParticularControl
    {
        public abstract bool isMatch(RsControlHelper3 c);
        public abstract bool getResult(RsControlHelper3 c);
        /// <summary>
        /// True when the expression parses into more than one comparison pair.
        /// </summary>
        protected bool isDouble(string ru)
        {
            List<string> lst = CompareItem.getPairsOfExpression(ru);
            return lst.Count > 1;
        }

        protected LeftRight getLeftRight(string s)
        {
            string sgn;
            string[] arr = generic_rosstat.getBreakedExpr(s, out sgn);
            LeftRight lr = new LeftRight() { left = arr[0], right = arr[1], sgn = sgn };
            return lr;
        }

        /// <summary>
        /// Counts '[' characters; "{a[*][*]}" gives 2.
        /// </summary>
        protected int getCoordsCount(string s)
        {
            string[] arr = s.Split('[');
            return arr.Length - 1;
        }

        /// <summary>
        /// A blank condition counts as scalar. Otherwise it must be a single comparison whose sides
        /// each contain at most three '[' (Split length of 4 or less).
        /// </summary>
        protected bool isScalarCondi(RsControlHelper3 c)
        {
            if (String.IsNullOrWhiteSpace(c.Condition)) return true;
            List<string> lstParse1 = CompareItem.getPairsOfExpression(c.Condition);
            if (lstParse1.Count > 1) return false;
            string sgn;
            string[] arr = generic_rosstat.getBreakedExpr(lstParse1[0], out sgn);
            int coordReft = arr[0].Split('[').Length;
            int coordRight = arr[1].Split('[').Length;
            if (coordReft <= 4 && coordRight <= 4) return true;
            return false;
        }
    }

    /// <summary>
    /// Sides and operator of one comparison, as split by getBreakedExpr.
    /// </summary>
    public class LeftRight
    {
        public string left;
        public string right;
        public string sgn;
    }

    public class PartOrAtRightSide : ParticularControlBase
    {
        /// <summary>
        /// Splits the right side at the first " or " (found case-insensitively) into two codes.
        /// Every row code in column 0, trimmed and stripped of leading zeros, must equal one of
        /// them; an empty matrix fails. The two codes are not trimmed.
        /// </summary>
        public override bool getResult(RsControlHelper3 c)
        {
            string sgn;
            string[] sarr = generic_rosstat.getBreakedExpr(c.Rule, out sgn);
            string sleft = sarr[0];
            string sright = sarr[1];
            var m = new Matr3(c);
            m.MatrInit(c.listMatr, c.listMatrOld, sleft, null);
            int index1 = sright.ToLower().IndexOf(" or ");
            string scodeleft = sright.Substring(0, index1);
            string scoderight = sright.Substring(index1 + " or ".Length);
            if (m.listRows.Count == 0)
            {
                return false;
            }
            foreach (var l in m.listRows)
            {
                // " 0012" becomes "12" before the comparison.
                string scodefromcol = l[0].Trim().TrimStart('0');
                if (scodefromcol != scodeleft && scodefromcol != scoderight)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Matches only with no condition, a single two-sided comparison, " or " on the right, and
        /// a left side ending in "[*][*]}".
        /// </summary>
        public override bool isMatch(RsControlHelper3 c)
        {
            if (!String.IsNullOrWhiteSpace(c.Condition)) return false;
            List<string> lstParsed = CompareItem.getPairsOfExpression(c.Rule);
            if (lstParsed.Count > 1) return false;

            string sgn;
            string[] sarr = generic_rosstat.getBreakedExpr(lstParsed[0], out sgn);
            if (sarr.Length != 2) return false;
            if (!sarr[1].ToLower().Contains(" or "))
            {
                return false;
            }
            if (!sarr[0].EndsWith("[*][*]}"))
            {
                return false;
            }
            return true;
        }
    }

    public class PartSumMinus : ParticularControlBase
    {
        /// <summary>
        /// Needs a scalar condition and a single "=" rule whose braced left side has exactly five
        /// '[' including "[*][*]". The right side must start with "sum", contain "-" and
        /// "[*][*][*]", and have exactly ten '['.
        /// </summary>
        public override bool isMatch(RsControlHelper3 c)
        {
            bool b = isScalarCondi(c);
            if (!b) return false;
            if (isDouble(c.Rule)) return false;
            LeftRight lr = getLeftRight(c.Rule);
            if (lr.sgn != "=") return false;
            int n = getCoordsCount(lr.left);
            if (n != 5) return false;
            int m = getCoordsCount(lr.right);
            if (m != 10) return false;
            if (!lr.right.Contains("sum")) return false;
            if (!lr.right.Contains("-")) return false;
            if (!lr.left.StartsWith("{") || !lr.left.EndsWith("}")) return false;
            if (!lr.right.StartsWith("sum")) return false;
            if (!lr.right.Contains("[*][*][*]")) return false;
            if (!lr.left.Contains("[*][*]")) return false;
            return true;
        }

        /// <summary>
        /// Builds the left matrix with all specifics (no rows passes) and takes the right data name
        /// from between "sum" and the first "-". It groups the right matrix by column 0 after
        /// dropping column 1 from both sides. Every left code must be a key; the right group minus
        /// the left values must equal the left values.
        /// </summary>
        public override bool getResult(RsControlHelper3 c)
        {
            c.logger.Add("начали считать контроль " + c.Id);
            LeftRight lr = getLeftRight(c.Rule);
            Matr3 mLeft1 = new Matr3(c);
            mLeft1.isAllSpecifics = true;
            mLeft1.MatrInit(c, lr.left);
            if (mLeft1.listRows.Count == 0)
            {
                c.logger.Add("не нашлось условных итоговых строк 101.аг, так что не с чем сравнивать ихние втомчислешные");
                return true;
            }
            c.logger.Add("левая матрица:\r\n" + mLeft1.AValues);
            mLeft1.deleteColumn(1);
            string sDataName = lr.right.Split('-')[0].Substring("sum".Length);

            //запрос может вернуть данные в разной последовательности, а по окпо в паре исключение
            Matr3 mRight1 = Matr3.createWithAllSpecifics(c, sDataName);

            c.logger.Add("правая матрица перед схлопыванием:\r\n" + mRight1.AValues);
            mRight1.deleteColumn(1);

            Dictionary<string, List<string>> dicRight = mRight1.sumViaGrouping(0, c);

            c.logger.Add("начинаем вычитание и сравнение");
            foreach (var l in mLeft1.listRows)
            {
                string code = l[0];
                if (!dicRight.ContainsKey(code))
                {
                    c.logger.Add("в схлопнутом словаре не найден ключ (условный окпо): " + code);
                    return false;
                }
                // Copies the row without its code so the values line up with the grouped list from
                // dicRight.
                List<string> lst1 = new List<string>(l);
                lst1.RemoveAt(0);
                List<string> lst2 = dicRight[code];
                List<string> lstDiff = Matr3.minusLists(lst2, lst1,c);
                c.logger.Add(" левые цифры: " + String.Join("; ", lst1));
                c.logger.Add("правые цифры: " + String.Join("; ", lst2));
                c.logger.Add("     разница: " + String.Join("; ", lstDiff));
                bool eq = Matr3.compareLists(lstDiff, lst1, true);
                c.logger.Add("совпадение разницы с левыми цифрами: " + eq.ToString());
                if (!eq) return false;
            }
            return true;
        }
    }
}
