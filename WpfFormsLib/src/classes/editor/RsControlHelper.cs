/*
 * Evaluates one control rule, read from an XML node, against report data held in two lists of XML
 * documents, and returns whether the data passes. The node constructor normalizes the rule and
 * condition text: it fixes spaces and case, rewrites function spellings and marks doubled braces.
 * getResult then checks the period clause and the condition, and only then evaluates the rule;
 * when either check fails, the rule counts as passed. Evaluation splits the text on logical words,
 * then on pipe-delimited comparison signs, and resolves each side into numbers or Matr objects
 * through nested functions and arithmetic. The two sides are then compared using the configured
 * precision and tolerance. Resolved operand pairs and a function trace build up in instance lists
 * that getOperands and getListLog report, and the document lists must be set before any coordinate
 * text is evaluated.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CommonLib;
using System.Text;
using System.Linq;
using forms = WpfFormsLib.forms;
using System.Xml;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// Instances are built empty, from two document lists, or from a rule XML node; only the node
    /// constructor fills the rule, condition and period text that getResult() relies on.
    /// </summary>
    public class RsControlHelper
    {
        /// <summary>
        /// Nested column-name map stored only through setColsNames2; the evaluation code in this
        /// class passes mapColsNames to Matr instead.
        /// </summary>
        public Dictionary<string, Dictionary<string, List<WpfFormsLib.forms.ColAndRowCode>>> mapColsNames2;
        /// <summary>
        /// Period value used three ways: it replaces "&amp;NP" in rule text, it replaces "np" in
        /// comparison period clauses, and it is matched as text against "in" lists.
        /// </summary>
        string perExtended;
        /// <summary>
        /// Both lists are handed to every Matr built from coordinate text here, listMatr first and
        /// listMatrOld second.
        /// </summary>
        public List<XmlDocument> listMatr, listMatrOld;
        /// <summary>
        /// Column-name map passed to Matr.MatrInit each time coordinate text is turned into a
        /// matrix.
        /// </summary>
        protected Dictionary<string, string> mapColsNames;
        /// <summary>
        /// Raw attribute text kept before fix() rewrites it, exposed through Rule1 and Condi1.
        /// </summary>
        string ruleOrig;
        string condiOrig;
        /// <summary>
        /// Decimal places used by Matr comparisons; the node constructor overwrites the default 2
        /// with the "precision" attribute.
        /// </summary>
        public byte precision = 2;
        /// <summary>
        /// Tolerance passed together with precision to every comparison in parseOneRule and
        /// getEqual.
        /// </summary>
        protected double fault = 0d;
        string rule;
        /// <summary>
        /// Set by the node constructor when the normalized text carries a doubled-brace marker.
        /// </summary>
        bool hasPrevPeriods = false;
        /// <summary>
        /// Cleared only when the node's "tip" attribute is "0"; ReqS turns it into display text.
        /// </summary>
        bool req = true;

        /// <summary>
        /// Этим символом заменяются двойные {{ }}
        // это нужно, так как двойной слеш используется для разделения матриц
        /// </summary>
        public const char RPL_DOUBLE = '◙';
        /// <summary>
        /// Этим символом заменяются * внутри скобок 
        /// (иначе не резолвится арифметическое действие со звездочкой)
        /// </summary>
        public const char RPL_STAR = '♥';
        /// <summary>
        /// Этим символом заменяются - внутри скобок
        /// (иначе не резолвится арифметическое действие с минусом)
        /// </summary>
        public const char RPL_MINUS = '♦';
        /// <summary>
        /// Этим символом заменяются запятые в параметрах скобок
        /// (запятая - это внутренний разделитель для каждой ячейки из отдельной матрицы,
        /// а не для параметров внутренних функций)
        /// </summary>
        public const char RPL_ZPT = '♣';

        /// <summary>
        /// Last resolved left and right operands from createMatrices, kept after the call returns.
        /// </summary>
        object o1 = null, o2 = null;
        /// <summary>
        /// ☺ — логическое И 
        /// </summary>
        const char FACE_AND = '☺';
        /// <summary>
        /// ☻ - логическое ИЛИ
        /// </summary>
        const char FACE_OR = '☻';

        /// <summary>
        /// createMatrices appends every resolved operand pair and nothing here clears the list, so
        /// entries build up over all evaluations made by one instance.
        /// </summary>
        List<object[]> listOperands = new List<object[]>();

        string f1, f2;
        /// <summary>
        /// Outcome of the last condition check; getOperands prints it first.
        /// </summary>
        private bool condiProc = false;
        /// <summary>
        /// Text of the "periodClause" attribute; when it is empty or blank, the rule has no period
        /// restriction.
        /// </summary>
        string perCla;
        /// <summary>
        /// Current nesting depth of function calls, used to indent trace lines.
        /// </summary>
        private int lvl = 0;
        /// <summary>
        /// Trace lines written by log() and joined by getListLog.
        /// </summary>
        private List<string> listLog = new List<string>();

        public RsControlHelper() { }

        /// <summary>
        /// Only stores the document lists; no rule text is read, so evaluation has to go through
        /// getResult(string) with text that is already normalized.
        /// </summary>
        public RsControlHelper(List<XmlDocument> list1, List<XmlDocument> list2)
        {
            setMatrices(list1, list2);
        }

        /// <summary>
        /// Keeps the passed reference as it is.
        /// </summary>
        public void setColsNames2(Dictionary<string, Dictionary<string, List<WpfFormsLib.forms.ColAndRowCode>>> mapColsNAmes1)
        {
            this.mapColsNames2 = mapColsNAmes1;
        }

        /// <summary>
        /// Lists, in order, the number inside the first bracket of each brace block in the
        /// normalized rule. Splitting on "}" leaves one piece per block, so
        /// "{[1][2][3]}+{[4][5][6]}" gives the pieces "{[1][2][3]" and "+{[4][5][6]", and the
        /// method returns 1 and 4.
        /// </summary>
        public List<int> getIndicesOfRazdels()
        {
            List<int> indices = new List<int>();
            string ru = this.Rule;
            string[] parts = ru.Split("}".ToCharArray());
            foreach (string part in parts)
            {
                if (!part.Contains("[")) continue;
                int from = part.IndexOf("[");
                int to = part.IndexOf("]");
                // A piece that has "[" but no "]" is skipped, and so is a piece whose first
                // bracket does not hold an integer.
                if (to == -1) continue;
                string si = part.Substring(from + 1, to - from - 1);
                int ind;
                if (int.TryParse(si, out ind))
                {
                    indices.Add(ind);
                }
            }
            return indices;
        }

        public string Id { get; set; }
        protected XmlNode nodeControl;
        public string Rule1 { get { return this.ruleOrig; } }
        public string Condi1 { get { return this.condiOrig; } }
        string condi, nameRule;

        /// <summary>
        /// Reads all settings from the rule node after the chained constructor has stored the
        /// document lists. byte.Parse throws when the precision is not a number from 0 to 255. When
        /// the "rule" attribute is missing, Attributes["rule"] is null, so reading Value throws.
        /// </summary>
        public RsControlHelper(XmlNode n1, List<XmlDocument> matrix1, List<XmlDocument> matrix2,
            string perExtended1, Dictionary<string, string> mapColsNames1)
            : this(matrix1, matrix2)
        {
            this.mapColsNames = mapColsNames1;
            this.perExtended = perExtended1;
            this.nodeControl = n1;
            string sprec = forms.generic_rosstat.getAtr(this.nodeControl, "precision", "2");
            this.precision = byte.Parse(sprec);

            string sfault = forms.generic_rosstat.getAtr(this.nodeControl, "fault", "0");
            // Goes through Matr.getDouble, so the fault text follows that parser's rules.
            this.fault = this.getDouble(sfault);

            this.Id = getAtr(this.nodeControl, "id", "??");
            if (this.Id == "118")
            {
            }
            // Any value other than "0", including a missing attribute, leaves the rule required.
            string tip = getAtr(this.nodeControl, "tip", "1");
            if (tip == "0") this.req = false;
            this.perCla = getAtr(this.nodeControl, "periodClause", "");
            this.nameRule = getAtr(this.nodeControl, "name", "описание не найдено");
            this.condi = getAtr(this.nodeControl, "condition", "");
            this.condiOrig = this.condi;
            this.rule = nodeControl.Attributes["rule"].Value;
            this.ruleOrig = rule;

            // Both texts go through fix() before any evaluation, so "&NP" is substituted, spacing
            // and case are normalized, and doubled braces carry the RPL_DOUBLE marker.
            this.condi = fix(this.condi);
            this.rule = fix(this.rule);

            // After fix, "{{" reads as "{" followed by RPL_DOUBLE and "}}" as RPL_DOUBLE followed
            // by "}". The check uses the opening pattern on the condition and the closing pattern
            // on the rule.
            string spd = RPL_DOUBLE.ToString();
            string pd1 = "{" + spd;
            string pd2 = spd + "}";

            if (this.condi.Contains(pd1) || this.rule.Contains(pd2))
                this.hasPrevPeriods = true;
        }
        public bool HasPrevPeriods { get { return this.hasPrevPeriods; } }
        public string PeriodClause { get { return this.perCla; } }
        public string Condition { get { return this.condi; } }

        public string NameRule { get { return this.nameRule; } }
        /// <summary>
        /// Display text for Req, shown as yes or no.
        /// </summary>
        public string ReqS { get { if (this.Req) return "Да"; else return "Нет"; } }
        public bool Req { get { return this.req; } }

        public double Fault { get { return this.fault; } }

        /// <summary>
        /// Thin wrapper so this class and its subclasses read attributes with a default through
        /// generic_rosstat.getAtr.
        /// </summary>
        protected string getAtr(XmlNode n, string name, string defa = "")
        {
            return forms.generic_rosstat.getAtr(n, name, defa);
        }

        /// <summary>
        /// проверяет соотв.-е периода
        /// </summary>
        /// <exception cref="Exception"></exception>
        /// <returns></returns>
        private bool periodCheck()
        {
            // Parentheses are trimmed from both ends and case is folded, so "(NP in (1,3))"
            // becomes "np in (1,3" before the branches below run.
            string s = perCla;
            s = s.Trim("()".ToCharArray());
            s = s.ToLower();
            // исключаем дополнительный параметр периода - clear или addmod
            // так как период для вычислений значения не играет никакой роли
            s = s.Replace("&", "");

            // Membership form: the text after the first "(" is split on commas and trimmed. For
            // example, "np in (1,3" gives "1" and "3", and the period fits when perExtended equals
            // one of them exactly as text.
            if (s.Contains(" in ") || s.Contains(" in("))
            {
                int f = s.IndexOf("(");
                s = s.Substring(f + 1);
                string[] ss = s.Split(',');
                List<string> periods = ss.Select(ss1 => ss1.Trim()).ToList();
                bool res_in = periods.Contains(this.perExtended);
                return res_in;
            }
            else if (s.Contains("<") || s.Contains(">") || s.Contains("="))
            {
                // The comparison form is turned into C-style syntax by doubling every "=" and then
                // restoring the forms after "<" and ">". For example, "np>=3" passes through ">=="
                // and comes back as ">=".
                s = s.Replace("=", "==").Replace("<==", "<=").Replace(">==", ">=");
                if (s.Contains("and"))
                {
                    // Any "and" or "or" substring is replaced, so the clause must not contain
                    // those letters inside other words.
                    s = s.Replace("and", " && ");
                }
                if (s.Contains("or"))
                {
                    s = s.Replace("or", " || ");
                }
                // "np" becomes the period value only after the operators are rewritten. With
                // perExtended "4", "np>=3" becomes "4>=3", and engineLib.calcBool returns true.
                s = s.Replace("np", this.perExtended);
                bool res_logical = false;
                try
                {
                    res_logical = engineLib.calcBool(s);
                }
                catch (Exception)
                {
                    // Evaluator failures are rethrown with the rewritten text, so the message
                    // shows the expression that was actually evaluated.
                    throw new Exception("Ошибка вычисления логического значения выражения [" + s + "]");
                }
                return res_logical;
            }
            else throw new Exception("Неизвестный вариант описания периода: [" + s + "]");
        }
        /// <summary>
        /// When true, isGoodPeriod accepts every period without reading the clause.
        /// </summary>
        public bool IgnorePeriods { get; set; }
        protected bool isGoodPeriod()
        {
            // The result is true when periods are ignored or the clause is blank; otherwise it is
            // periodCheck's answer, and periodCheck throws for a clause it cannot read.
            bool goodPeriod = true;
            if (!this.IgnorePeriods)
            {
                if (!string.IsNullOrWhiteSpace(perCla))
                {
                    goodPeriod = this.periodCheck();
                }
            }
            return goodPeriod;
        }

        public virtual bool getResult()
        {
            // A rule outside its period, or with a false condition, counts as passed, so only
            // rules that apply can fail. The period is checked first, so the condition is never
            // evaluated for an excluded period.
            bool good_period = this.isGoodPeriod();
            if (!good_period) return true;
            bool good_condition = this.getCondiRes();
            if (!good_condition) return true;
            bool res_rule = getResult(this.Rule);
            return res_rule;
        }

        protected virtual bool getCondiRes()
        {
            // An empty condition counts as true; the outcome is saved in condiProc for
            // getOperands.
            bool res = true;
            if (!string.IsNullOrWhiteSpace(this.condi))
            {
                res = this.getResult(condi);
            }
            this.condiProc = res;
            return res;
        }

        /// <summary>
        /// Normalized rule produced by fix(); getResult() and getIndicesOfRazdels read this text,
        /// not the raw attribute.
        /// </summary>
        public string Rule { get { return this.rule; } }

        private string fixSumIsnull(string s)
        {
            // fix() removes all spaces before this runs unless the text contains " and " or " or
            // ", so "sum isnull" usually arrives as "sumisnull"; both spellings are unified first.
            if (s.Contains("sumisnull")) s = s.Replace("sumisnull", "sum isnull");


            if (s.Contains("sum isnull"))
            {
                // Each occurrence gets an opening parenthesis after "sum" and an extra ")" at the
                // first ")" after it. For example, "sum isnull({[1][2][*]},0)" becomes
                // "sum(isnull({[1][2][*]},0))". The loop ends because the rewritten text no longer
                // contains the pattern, and each occurrence needs a ")" after it for the split to
                // work.
                for (int ind = s.IndexOf("sum isnull"); ind != -1; ind = s.IndexOf("sum isnull"))
                {
                    int ind2 = s.IndexOf(")", ind + 1);
                    string part1 = s.Substring(0, ind2);
                    part1 = part1.Replace("sum isnull", "sum(isnull");
                    string part2 = s.Substring(ind2);
                    s = part1 + ")" + part2;
                }
                return s;
            }
            return s;
        }

        protected virtual string fix(string ru)
        {
            // Order matters here. "&NP" is matched while still in upper case. Spaces are handled
            // before lowercasing, because fixSpaces rejoins parts with an upper-case divider.
            // "floor" becomes "flr" because breakByPredicates splits on any "or" substring, which
            // would otherwise cut inside it. Doubled braces are marked last.
            ru = ru.Replace("&NP", this.perExtended);
            ru = this.fixSpaces(ru);
            ru = ru.ToLower();

            if (ru.Contains("floor")) ru = ru.Replace("floor", "flr");
            ru = this.fixSumIsnull(ru);
            string rpl = RPL_DOUBLE.ToString();
            ru = ru.Replace("{{", "{" + rpl).Replace("}}", rpl + "}");

            return ru;
        }

        private string fixSpaces(string ru)
        {
            // Spaces are removed inside each logical part, but the separating words keep their
            // spaces. When " and " is present, only it acts as a separator; " or " is used only
            // when no " and " occurs; otherwise every space goes.
            if (ru.ToLower().Contains(" and "))
            {
                string nr = this.fixSpacesInParts(ru, " and ");
                return nr;
            }
            else if (ru.ToLower().Contains(" or "))
            {
                string nr = this.fixSpacesInParts(ru, " or ");
                return nr;
            }
            else
            {
                ru = ru.Replace(" ", "");
                return ru;
            }
        }

        /// <summary>
        /// выбрасывает пробелы для всех правил в списке
        /// </summary>
        /// <param name="ru"></param>
        /// <returns></returns>
        private string fixSpacesInParts(string ru, string divider)
        {
            // Pieces between case-insensitive occurrences of divider lose their spaces and are
            // rejoined with the divider in upper case. For example, "{[1][1][3]} |=| 0 and
            // {[1][2][3]} |>| 5" becomes "{[1][1][3]}|=|0 AND {[1][2][3]}|>|5", and fix()
            // lowercases the result afterwards.
            int ind1 = 0;
            int ind2 = ru.IndexOf(divider, ind1, StringComparison.OrdinalIgnoreCase);
            List<string> parts = new List<string>();
            while (ind2 >= 0)
            {
                string part = ru.Substring(ind1, ind2 - ind1);
                parts.Add(part.Replace(" ", ""));
                ind1 = ind2 + divider.Length;
                ind2 = ru.IndexOf(divider, ind1, StringComparison.OrdinalIgnoreCase);
            }
            string last = ru.Substring(ind1);
            parts.Add(last.Replace(" ", ""));
            string ru2 = string.Join(divider.ToUpper(), parts);
            return ru2;
        }

        public bool getResult(string ru)
        {
            string per_ex = this.perExtended;
            // Does not run fix(), so the text must already be normalized; raw "floor", spaces or
            // "{{" reach the parser unchanged.
            bool res = getResult2(ru);
            return res;
        }

        /// <summary>
        /// Virtual hook, so a subclass can replace how a whole rule text is evaluated.
        /// </summary>
        protected virtual bool getResult2(string ru)
        {
            bool res = this.parseRule1(ru);
            return res;
        }

        public object calcExp(string s)
        {
            s = "{[1][02,03,04,05,06,07,08][*][спец]}";
            int from = s.IndexOf("{"); int to = s.IndexOf("}");
            string si = s.Substring(from + 1, to - from - 1);
            si = si.Trim();
            string[] parts = si.Split("[".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            List<string> lst = parts.Select(sr => sr.Trim("]".ToCharArray())).ToList();
            return null;
        }

        /// <summary>
        /// Splits on pairs of pipes: each "|sign|" yields the sign and ends the operand before it.
        /// For example, "A|&lt;|B|&lt;|C" gives operands A, B and C with signs "&lt;" and "&lt;".
        /// Text with fewer than two pipes comes back whole as one operand with no signs.
        /// </summary>
        public List<string>[] getRulesParts(string rule1)
        {
            int f = 0;
            string ru = rule1;

            List<string> parts = new List<string>();
            List<string> exps = new List<string>();
            string part, exp;
            int f1, f2;
            while (true)
            {
                // f stays 0 because ru itself is cut down to the text after each sign.
                f2 = ru.IndexOf("|", f);
                f1 = ru.IndexOf("|", f2 + 1);
                if (f2 == -1 || f1 == -1)
                {
                    parts.Add(ru);
                    break;
                }
                exp = ru.Substring(f2 + 1, f1 - f2 - 1);
                exps.Add(exp);
                part = ru.Substring(0, f2).Trim();
                parts.Add(part);
                ru = ru.Substring(f1 + 1).Trim();
            }

            List<string>[] res = new List<string>[2];
            res[0] = parts;
            res[1] = exps;

            return res;
        }

        private string transformStars(string s1)
        {
            // Replaces '*', '-' and ',' inside square brackets with RPL_STAR, RPL_MINUS and
            // RPL_ZPT, so that arithmetic detection and top-level comma splitting skip coordinate
            // lists. For example, "{[1][02,03][*]}" becomes "{[1][02♣03][♥]}". One flag is enough
            // because brackets do not nest.
            StringBuilder sb = new StringBuilder(s1);
            bool isInsideBrakets = false;
            for (int i = 0; i < sb.Length; i++)
            {
                char c = sb[i];
                if (c == '[')
                {
                    isInsideBrakets = true;
                }
                else if (c == ']')
                {
                    isInsideBrakets = false;
                }
                else
                {
                    if (isInsideBrakets && c == '*')
                    {
                        sb[i] = RPL_STAR;
                    }
                    if (isInsideBrakets && c == '-')
                    {
                        sb[i] = RPL_MINUS;
                    }
                    if (isInsideBrakets && c == ',')
                    {
                        sb[i] = RPL_ZPT;
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Virtual, so subclasses can widen what createMatrices treats as a missing operand.
        /// </summary>
        protected virtual bool isObjOrMatrNull(object o)
        {
            return o == null;
        }

        public virtual List<string> getOperands()
        {
            // Pairs come from listOperands, so the output covers every comparison this instance
            // has made, not only the last one.
            List<string> ops = new List<string>();
            ops.Add("\r\nусловие: " + this.condiProc.ToString());
            foreach (object[] os in listOperands)
            {
                string s0 = this.getStrFromObj(os[0]);
                string s1 = this.getStrFromObj(os[1]);
                ops.Add(s0 + "\r\n" + s1);
            }
            return ops;
        }
        public string getOperandsAsString()
        {
            List<string> ops = this.getOperands();
            string res = string.Join("\r\n", ops.ToArray());
            return res;
        }
        private string getStrFromObj(object o)
        {
            // Matrices print through verbValues, and null prints as "NULL".
            if (o == null) return "NULL";
            else if (o is Matr)
            {
                string res1 = (o as Matr).verbValues();
                return res1;
            }
            return o.ToString();
        }

        /// <summary>
        ///  получает две матрицы для сравнения
        /// </summary>
        /// <param name="rule1"></param>
        /// <param name="o1m">первый из операндов - матрица</param>
        /// <param name="o2m">второй из операндов - матрица</param>
        /// <param name="signs">знак отношения между этими матрицами</param>
        /// <returns>null - если всё верно, иначе - success!!</returns>
        protected bool? createMatrices(string rule1, out Matr o1m, out Matr o2m, out List<string> signs)
        {
            if (rule1 == "{[1][7][*]}+{[1][8][*]}+{[1][9][*]}|>|0")
            {
            }
            // Coordinate characters are masked before splitting, so only real operators count. The
            // rule text must hold one sign between two operands; more than two operands throws
            // NotImplementedException.
            rule1 = this.transformStars(rule1);
            List<string>[] pars = this.getRulesParts(rule1);

            List<string> operands = pars[0];
            if (operands.Count > 2) throw new NotImplementedException("не реализовано для количества операторов больше двух");
            bool hasArith1 = this.isHasArythmetics(operands[0]);
            bool hasArith2 = this.isHasArythmetics(operands[1]);

            Matr o1 = null, o2 = null;

            // A side with coordinates gets a context matrix. When the side has no arithmetic, the
            // whole side is used; when it has arithmetic, only the text up to its first "}" is
            // used.
            if (operands[0].Contains("["))
            {
                if (!hasArith1)
                    o1 = this.createFromComplexString(operands[0], this.listMatr, this.listMatrOld);
                else
                {
                    o1 = this.createFromComplexStringFirstAppear(operands[0], this.listMatr, this.listMatrOld);
                }
            }

            if (operands[1].Contains("["))
            {
                if (!hasArith2)
                    o2 = this.createFromComplexString(operands[1], this.listMatr, this.listMatrOld);
                else o2 = this.createFromComplexStringFirstAppear(operands[1], this.listMatr, this.listMatrOld);
            }

            string srr1 = operands[0];
            string srr2 = operands[1];
            // Each side is resolved with the opposite side's matrix as context. This lets
            // functions such as sum reduce along the rows or columns shared with the other
            // operand.
            this.o1 = this.resolveOper(srr1, o2);

            if (srr2 == "{[1][100♣130♣140♣180][6]}+{[1][100♣130♣140♣170][7]}")
            {
                // для карт ФСРАР в отчете №2
            }

            this.o2 = this.resolveOper(srr2, o1);

            // Pairs are recorded before the null checks, so getOperands also shows comparisons
            // where a side came out null.
            this.listOperands.Add(new object[] { this.o1, this.o2 });

            o1m = o2m = null;
            signs = null;

            // Both sides null counts as passing, and exactly one null counts as failing; these
            // values go straight back through parseOneRule. A null return means both sides exist
            // and all out values are filled.
            if (this.isObjOrMatrNull(this.o1) && this.isObjOrMatrNull(this.o2))
                return true;

            if (this.isObjOrMatrNull(this.o1) && !this.isObjOrMatrNull(this.o2)
                || this.isObjOrMatrNull(this.o2) && !this.isObjOrMatrNull(this.o1))
            {
                return false;
            }

            signs = pars[1];
            // One-value matrices become plain doubles first. getMatrFromObj then rewraps a double
            // using the other side: next to a matrix, it is built from that matrix's row list and
            // the number's text.
            this.o1 = this.getDoubleFromScalarMatrixIfNeeded(this.o1);
            this.o2 = this.getDoubleFromScalarMatrixIfNeeded(this.o2);

            o1m = this.getMatrFromObj(this.o1, this.o2);
            o2m = this.getMatrFromObj(this.o2, this.o1);

            return null;
        }

        public bool parseOneRule(string rule1)
        {
            // createMatrices either decides the outcome itself, for missing operands, or fills the
            // two matrices and the sign list.
            Matr o1m, o2m;
            List<string> signs;
            bool? exres = this.createMatrices(rule1, out o1m, out o2m, out signs);
            if (exres != null) return exres.Value;

            // Only the first sign is read; getBrakedByComparators has already reduced chained
            // comparisons to single ones. Every branch passes precision and fault, "<>" is the
            // negated equality, and any other sign throws.
            string cmp = signs[0];
            bool res;

            if (cmp == "=")
                res = o1m.Equals1(o2m, this.precision, fault);
            else if (cmp == "<>")
                res = !o1m.Equals1(o2m, this.precision, fault);
            else if (cmp == ">")
                res = o1m.Greater(o2m, this.precision, fault);
            else if (cmp == "<")
                res = o1m.Lesser(o2m, this.precision, fault);
            else if (cmp == ">=")
                res = o1m.GraterOrEqual(o2m, this.precision, fault);
            else if (cmp == "<=")
                res = o1m.LesserOrEqual(o2m, this.precision, fault);
            else
            {
                throw new Exception("сравнение выражений не реализовано для " + cmp);
            }
            return res;
        }

        protected virtual Matr getMatrFromObj(object o1, object o2)
        {
            // The result is a Matr for a Matr or a double, and any other type throws. A double
            // paired with a matrix is built from that matrix's rows and the number as text; paired
            // with anything else, it becomes a one-value matrix.
            if (o1 is Matr) return o1 as Matr;
            if (!(o1 is Double))
            {
                throw new Exception($"Сравниваемые значения должны быть типа double или Matr, а не {o1.GetType().Name}. Значение: {o1.ToString()}");
            }
            Matr m1;
            if (o2 is Matr)
            {
                Matr m2 = o2 as Matr;
                List<List<string>> ll = m2.getListRows();
                m1 = this.getMatr();
                m1.MatrInit(ll, "" + (double)o1);
            }
            else
            {
                m1 = this.getMatr(); m1.MatrInit((double)o1);
            }
            return m1;
        }

        private bool getEqual(object o1, object o2)
        {
            bool res;
            // Values of the same non-matrix type use Equals. Otherwise, whichever side is a Matr
            // makes the tolerant comparison, and two different non-matrix types throw the
            // exception built by getEx.
            if (o1.GetType() == o2.GetType())
            {
                if (o1 is Matr)
                    res = (o1 as Matr).Equals1(o2, this.precision, fault);
                else res = o1.Equals(o2);
            }
            else
            {
                if (o1 is Matr) res = (o1 as Matr).Equals1(o2, this.precision, fault);
                else if (o2 is Matr) res = (o2 as Matr).Equals1(o1, this.precision, fault);
                else
                {
                    throw this.getEx(o1, o2);
                }
            }
            return res;
        }

        private Exception getEx(object o1, object o2)
        {
            Exception ex = new Exception($"Объекты сопоставления разные ({o1.GetType().Name}, {o2.GetType().Name}), и ни один из них не является матрицей");
            return ex;
        }

        private void cutOperands(List<string> funcs, List<object> inners, string s, out string sgns1)
        {
            FuncsInfo fi = new FuncsInfo(s);
            funcs = fi.getFuncs();
            inners = fi.getInners();
            sgns1 = fi.sgns1;
        }

        private bool isHasArythmetics(string s)
        {
            // Any '+', '-', '*' or '/' counts, which is why transformStars masks these characters
            // inside coordinates first. A leading minus on a plain number also counts, and
            // isInnerComplex excludes that case.
            if (s.Contains("+") || s.Contains("-") || s.Contains("*") || s.Contains("/"))
            {
                return true;
            }
            return false;
        }

        private bool isInnerComplex(object o)
        {
            // True only for strings holding arithmetic that are not just a negative number:
            // "{[1][2][3]}+5" counts, "-5" does not.
            if (!(o is string)) return false;
            string si1 = o as string;

            if (Matr.IsSimplyNegativeDouble(si1)) return false;
            bool hasArith = this.isHasArythmetics(si1);
            if (hasArith)
            {
                return true;
            }
            return false;
        }

        public object resolveOper(object objInner, Matr another)
        {
            // Recursive core of operand evaluation. A string with no arithmetic, parentheses,
            // braces or brackets becomes a double when its digits, ignoring '.' and ',', form a
            // digit string; otherwise it is returned as text. Anything else is parsed by FuncsInfo
            // into parallel lists of function names and inner texts, plus the signs between them.
            // Inners with arithmetic are resolved first, then each function is applied, and
            // connect joins the results.
            string s00 = "";
            if (objInner is string)
            {
                string s0a = objInner as string;
                if (s0a == "{[1][100♣130♣140♣180][6]}+{[1][100♣130♣140♣170][7]}")
                {
                }

                bool hasArith = this.isHasArythmetics(s0a);
                bool hasFuncs = s0a.Contains("(") || s0a.Contains("{") || s0a.Contains("[");
                if (!hasArith && !hasFuncs)
                {
                    // The digit test ignores separators; getDouble decides how the separator is
                    // read.
                    string si = s0a.Replace(".", "").Replace(",", "");
                    bool isStringDigit = TextUtils.IsDigitString(si);
                    if (isStringDigit)
                    {
                        double d = this.getDouble(s0a);
                        return d;
                    }
                    return s0a;
                }
            }
            FuncsInfo fi = null;
            if (objInner is string)
            {
                string s00a = objInner as string;
                fi = new FuncsInfo(s00a);
                for (int i = 0; i < fi.Inners.Count; i++)
                {
                    if (s00a == "round({[1][1][11][♥]}/nullif({[1][1][7][♥]},0),1)")
                    {
                    }

                    // Inner text with its own arithmetic is resolved to values now. A one-element
                    // result is unwrapped, so later steps see the value itself instead of a
                    // one-item array.
                    bool isComplex = this.isInnerComplex(fi.Inners[i]);
                    if (isComplex)
                    {
                        string s01 = fi.Inners[i] as string;
                        object o = this.getArrOfObjects(s01, another);
                        if (o is object[] && (o as object[]).Length == 1)
                            o = (o as object[])[0];
                        fi.Inners[i] = o;
                    }
                }
            }

            List<object> funcResults = new List<object>();
            if (fi.Funcs.Count == 3)
            {
            }

            for (int i = 0; i < fi.Funcs.Count; i++)
            {
                string fn = fi.Funcs[i].Trim().ToLower();
                object inner1 = fi.Inners[i];
                Matr another1 = another;

                if (s00 == "coalesce({[1][1][5][00]},0)-coalesce({[3][1][3][00]},0)")
                {
                }

                // When no context matrix was passed in, the first other inner that yields a matrix
                // serves as context for this function.
                if (another1 == null)
                {
                    another1 = this.getMatrFromSomeInner(fi.Inners, i);
                }
                // A named function receives its argument list already split and resolved. An
                // unnamed entry keeps its string, and getFuncResult turns that string into a
                // matrix or a number.
                if (!string.IsNullOrWhiteSpace(fn) && inner1 is string)
                {
                    inner1 = this.getArrOfObjects(inner1 as string, another1);
                }

                // Depth rises around each call, so the lines of nested functions are indented
                // under their parent in the trace.
                this.lvl++;
                this.log("функция " + fn, this.lvl);
                this.log("на входе: " + this.strOrNull(inner1), this.lvl);
                object obj1 = this.getFuncResult(fn, inner1, another1);
                this.log($"результат ({fn}): " + this.strOrNull(obj1), this.lvl);
                this.lvl--;

                funcResults.Add(obj1);
            }

            // если во внутренних операндах есть пустой или NULL, то
            // значение всего поля нужно считать пустым или NULL
            foreach (object o in funcResults)
            {
                // A null from any part makes the whole operand null. When several parts are
                // combined, an all-empty matrix does too, so one missing part makes the expression
                // missing rather than zero.
                if (o == null) return null;
                if (funcResults.Count > 1)
                {
                    if (o is Matr)
                    {
                        Matr m = o as Matr;
                        bool allNull = m.isAllNull();
                        if (allNull) return null;
                    }
                }
            }

            if (objInner is string &&
                (objInner as string) == "{[1][100♣130♣140♣180][6]}+{[1][100♣130♣140♣170][7]}")
            {
            }
            // connect applies sgns1 between the function results; with a single result there are
            // no signs to apply and the value comes back unchanged.
            object obj = this.connect(funcResults.ToArray(), fi.sgns1);
            return obj;
        }

        private string strOrNull(object o)
        {
            if (o == null) return "NULL";
            return o.ToString();
        }

        private Matr getMatrFromSomeInner(List<object> inners, int excludeIndex)
        {
            // Skips excludeIndex and non-string inners, and returns null when no inner builds a
            // matrix.
            Matr m1 = null;
            for (int j = 0; j < inners.Count; j++)
            {
                if (j == excludeIndex)
                {
                    continue;
                }
                else if (inners[j] is string)
                {
                    string s = inners[j] as string;
                    m1 = this.createFromComplexString(s, this.listMatr, this.listMatrOld);
                    if (m1 != null)
                    {
                        break;
                    }
                }
            }
            return m1;
        }

        private Matr getMatrFromMatrOrDouble(object inner)
        {
            // Expects an object[] whose first element is a Matr or a double; any other first
            // element gives null, which most callers turn into 0.
            object o = (inner as object[])[0];
            Matr m = null;
            if (o is Matr) m = o as Matr;
            else if (o is double)
            {
                m = this.getMatr();
                m.MatrInit((double)o);
            }
            return m;
        }

        private object sum(object inner, Matr another)
        {
            // A plain number comes back unchanged. For an argument list, a first element equal to
            // 0 yields null; otherwise the first argument becomes a matrix and sum1 reduces it.
            Type tp = inner.GetType();
            if (inner is double) return (double)inner;

            Matr m;
            if (inner is Matr) m = inner as Matr;
            else
            {
                object o = (inner as object[])[0];
                if (o is double && (double)o == 0) return null;
                m = this.getMatrFromMatrOrDouble(inner);
            }
            object res = this.sum1(m, another);
            return res;
        }

        public object sum1(Matr m, Matr another)
        {
            // The reduction depends on the matrix's shape and on the context matrix. With no
            // context, rows [1,2] and [3,""] give row totals 3 and 3, and then a one-value matrix
            // holding 6.
            if (m == null) return 0d;
            if (m.isAllNull())
            {
                return null;
            }
            Dimensions dim = m.getDimension();

            // Two-dimensional or spec-linked matrices without context collapse to one total. With
            // context, they are reduced along the dimension shared with the other operand: rows
            // when the row chains match, columns when the column chains match, and a single total
            // when the matrix is linear. Any other shape throws.
            if (dim == Dimensions.Dim2 || m.LineDimWithSpec)
            {
                if (another == null && !m.LineDimWithSpec)
                {
                    List<string> lsau = new List<string>();
                    for (int i = 0; i < m.CountRows; i++)
                    {
                        List<string> ls = m.getHorValues(i);
                        this.calcList(lsau, ls);
                    }
                    Matr mx = this.getMatrWithSummedLine(lsau);
                    return mx;
                }

                if (this.Id == "125")
                {
                }
                if (another == null && m.LineDimWithSpec)
                {
                    Matr m1 = this.getLinearSummed(m);
                    return m1;
                }

                // One total per row, so the result lines up with the other operand's rows.
                if (m.ChainRowsWithSpecs == another.ChainRowsWithSpecs)
                {
                    List<string> linl = new List<string>();
                    for (int i = 0; i < m.CountRows; i++)
                    {
                        List<string> ls = m.getHorValues(i);
                        this.calcList(linl, ls);
                    }
                    Matr m11 = this.getMatr(); m11.MatrInit(linl, false);
                    return m11;
                }
                else if (m.ChainCols == another.ChainCols)
                {
                    // One total per column, lined up with the other operand's columns.
                    List<string> linl = new List<string>();
                    for (int i = 0; i < m.CountCols; i++)
                    {
                        List<string> ls = m.getVerticalValues(i);
                        this.calcList(linl, ls);
                    }
                    Matr m11 = this.getMatr(); m11.MatrInit(linl, true);
                    return m11;
                }
                else if (m.IsLinear)
                {
                    Matr m1 = this.getLinearSummed(m);
                    return m1;
                }
                else throw new Exception("У матриц разных операндов нет общих строк или столбцов ");
            }
            else if (dim == Dimensions.Scalar)
            {
                // A one-value matrix is already its own sum.
                return m;
            }
            else
            {
                // One-dimensional values are parsed with 2 decimals and added into a plain double,
                // skipping cells that are blank or do not parse; ["1","","2.5"] gives 3.5.
                List<string> l;
                if (m.Dimension == Dimensions.Dim1Hor) l = m.getHorValues(0);
                else l = m.getVerticalValues(0);
                double d = 0;
                foreach (string s in l)
                {
                    double? d1 = Matr.getDoubleWithPrecision(s, 2);
                    if (d1 != null)
                    {
                        d += d1.Value;
                    }
                }
                return d;
            }
        }

        private Matr getLinearSummed(Matr m)
        {
            // Reduces the matrix's first linear list to a single total.
            List<string> ls = m.getFirstLinear();
            // объединяем вертикальный массив в горизонтальный
            // проще этого не придумаешь..
            Matr m1 = this.getMatrWithSummedLine(ls);
            return m1;
        }

        private Matr getMatrWithSummedLine(List<string> ls)
        {
            // calcList appends exactly one entry, the total or "" when every value is blank, and
            // that entry becomes a one-value matrix.
            List<string> linl = new List<string>();
            this.calcList(linl, ls);
            Matr m11 = this.getMatr();
            m11.MatrInit(linl[0]);
            return m11;
        }

        public virtual string getListLog()
        {
            // Joins every trace line gathered so far under a separator line.
            string ss = string.Join("\r\n", this.listLog.ToArray());
            ss = "=======\r\n" + ss;
            return ss;
        }
        private void log(string s, int lvl = 0)
        {
            // Each level indents by three spaces, and negative levels are clamped to zero.
            if (lvl < 0) lvl = 0;
            string sm = new string(' ', lvl * 3);
            this.listLog.Add(sm + s);
        }

        private object getFuncResult(string fn, object inner1, Matr another)
        {
            // распознали вложенную функцию
            if (fn.Length == 0)
            {
                if (!(inner1 is string)) // string может быть для double или inner2
                {
                    return inner1;
                }
                else if (inner1 is string && (inner1 as string).Contains("["))
                {
                    Matr mr = null;
                    try
                    {
                        mr = this.getMatr();
                        mr.MatrInit(this.listMatr, this.listMatrOld, inner1 as string, this.getColsNames());
                        if (mr.CountRows == 0)
                        {
                            mr.MatrInitWithEmpty();
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("ошибка создания объекта матрицы из строки " + inner1 as string, ex);
                    }
                    return mr;
                }
                else
                {
                    double d;
                    try
                    {
                        d = this.getDouble(inner1 as string);
                    }
                    catch (Exception)
                    {
                        throw new Exception("ошибка преобразования значения в число: " + inner1 as string);
                    }
                    return d;
                }
            }

            object inner2;
            // A named function gets its arguments resolved into an object array unless they
            // arrived resolved already. A null argument set gives null, and an unknown name
            // throws.
            if (inner1 is string)
            {
                inner2 = this.getArrOfObjects(inner1 as string, another);
            }
            else inner2 = inner1; // что вернул метод getResult для Functions

            if (inner2 == null) return null;

            if (fn == "sum")
            {
                object obj3 = this.sum(inner2, another);
                return obj3;
            }
            else if (fn == "abs")
            {
                object obj1 = this.abs(inner2, another);
                return obj1;
            }
            else if (fn == "flr")
            {
                object obj1 = this.floor(inner2, another);
                return obj1;
            }
            else if (fn == "isnull")
            {
                object obj1 = this.isnull(inner2, another);
                return obj1;
            }
            else if (fn == "nullif")
            {
                object obj1 = this.nullif(inner2);
                return obj1;
            }
            else if (fn == "round")
            {
                object obj1 = this.round(inner2, another);
                return obj1;
            }
            else if (fn == "coalesce")
            {
                object obj1 = this.coalesce(inner2, another);
                return obj1;
            }
            throw new Exception("не реализована функция " + fn);
        }
        private object coalesce(object inner, Matr another)
        {
            // The first argument becomes a matrix, and the second is the fallback. A missing first
            // argument gives 0. A scalar gives its number, or the fallback when it does not parse.
            object[] os = inner as object[];
            Matr m = this.getMatrFromMatrOrDouble(inner);
            if (m == null) return 0d;
            if (m.Dimension == Dimensions.Scalar)
            {
                double? otv = Matr.getDoubleWithPrecision(m.ScalarValue, 2);
                if (otv == null)
                {
                    object o11 = os[1];
                    if (o11 != null)
                    {
                        Type t = o11.GetType();
                    }
                    return os[1];
                }
                return otv;
            }
            // A one-dimensional list gives its first value that is non-blank, not "0" and parses.
            // For example, ["", "0", "5"] with fallback 0 gives 5, and the fallback is used only
            // when no value fits. Two-dimensional input throws.
            List<string> ls;
            if (m.Dimension == Dimensions.Dim1Hor)
            {
                ls = m.getHorValues(0);
            }
            else if (m.Dimension == Dimensions.Dim1Vert)
            {
                ls = m.getVerticalValues(0);
            }
            else throw new Exception("Функция coalesce может работать только с одномерным массивом!");

            object o1 = null;
            ls.ForEach(s =>
            {
                if (string.IsNullOrWhiteSpace(s) == false
                    && s != "0"
                    && o1 == null)
                {
                    double? dbl2 = Matr.getDoubleWithPrecision(s);
                    if (dbl2 != null) o1 = dbl2;
                }
            });
            if (o1 == null) o1 = os[1];
            return o1;
        }

        // x = round(x, dimm); // dimm здесь приходит первым аргументом, задается функцией Round(X,dimm)
        private object round(object inner, Matr another)
        {
            // The arguments are the value and the number of digits; the digits must already be a
            // double, or the cast throws. A missing or all-empty value yields 0.
            object[] os = inner as object[];
            Matr m = this.getMatrFromMatrOrDouble(inner);
            if (m == null) return 0d;

            // inner содержит два элемента - значение, округление
            //   а здесь приходит этот каст к двум элементам!!
            double dim = (double)os[1];
            int xx = (int)dim;
            if (m.isAllNull()) return 0d;
            // Each cell that parses is rounded in place with Math.Round, which rounds halves to
            // even, so 2.5 with 0 digits gives 2.
            m.processEveryElemWithDoublePrecision(
                (s, r, c, d) =>
                {
                    if (d != null)
                    {
                        double dd = d.Value;
                        double dd2 = Math.Round(dd, xx);
                        m.setValue(r, c, dd2.ToString());
                    }
                }
                );
            return m;
        }
        private object abs(object inner, Matr another)
        {
            // Accepts a matrix directly or an argument list. Every cell that parses is replaced in
            // place by its absolute value, and a missing value yields 0.
            Matr m;
            if (inner is Matr)
            {
                m = inner as Matr;
            }
            else
            {
                m = this.getMatrFromMatrOrDouble(inner);
            }
            object obj;
            if (m == null)
            {
                obj = 0d;
            }
            else
            {
                try
                {
                    m.processEveryElemWithDoublePrecision(
                        (s, r, c, d) => {
                            if (d != null)
                            {
                                double dd = Math.Abs((double)d.Value);
                                m.setValue(r, c, dd.ToString());
                            }
                        });
                }
                catch (Exception ex)
                {
                    string z2 = m.verbValues();
                    throw;
                }
                obj = m;
            }

            return obj;
        }
        private object floor(object inner, Matr another)
        {
            // Null gives null; a type other than an argument list or a matrix throws. Each cell
            // that parses is floored in place, so -1.5 becomes -2.
            if (inner == null) return null;
            Matr m = null;
            if (inner is object[])
            {
                object[] os = inner as object[];
                m = this.getMatrFromMatrOrDouble(inner);
            }
            else if (inner is Matr)
            {
                m = inner as Matr;
            }
            else throw new Exception("Неизвестный тип на входе в функцию FLOOR: " + inner.GetType().Name);

            m.processEveryElem((s, r, c) =>
            {
                double? d = Matr.getDoubleWithPrecision(s);
                if (d != null)
                {
                    double d1 = Math.Floor((double)d.Value);
                    m.setValue(r, c, d1.ToString());
                }
            });
            return m;
        }

        private string[] cutStringToParameters(string s)
        {
            // Splits on commas outside parentheses and braces by pushing the expected closer for
            // each opener and popping it when that closer appears. For example, "round(x,1),2"
            // gives "round(x,1)" and "2". Square brackets are not tracked, so commas inside
            // coordinates must already be masked as RPL_ZPT.
            Stack<char> st = new Stack<char>();
            StringBuilder sb = new StringBuilder();
            List<string> res = new List<string>();
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (ch == '(') st.Push(')');
                if (ch == '{') st.Push('}');
                if (st.Count > 0 && ch == st.Peek()) st.Pop();
                if (ch == ',' && st.Count == 0)
                {
                    res.Add(sb.ToString());
                    sb.Clear();
                }
                else sb.Append(ch);
            }

            if (sb.Length > 0) res.Add(sb.ToString());
            return res.ToArray(); ;
        }

        private object[] getArrOfObjects(string p, Matr another)
        {
            // Each top-level argument is resolved with the same context matrix, so nested
            // functions recurse through resolveOper.
            string[] parts = this.cutStringToParameters(p);

            if (p == "[1][6][♥][♥]")
            {
            }

            List<object> objs = new List<object>();
            foreach (string s in parts)
            {
                object o = this.resolveOper(s, another);
                objs.Add(o);
            }
            object[] res = objs.ToArray();
            return res;

        }

        private void calcList(List<string> resDbl, List<string> list)
        {
            // Appends one entry: the sum of the non-blank values as text, or "" when every value
            // is blank, so an empty row stays empty instead of becoming 0. Non-blank text is
            // parsed by Matr.getDouble.
            double d0 = 0d;
            bool wasZero = false;
            list.ForEach(
                    s =>
                    {
                        if (string.IsNullOrWhiteSpace(s)) return;
                        double d = this.getDouble(s);
                        wasZero = true;
                        d0 += d;
                    }
                );
            if (wasZero)
                resDbl.Add(d0.ToString());
            else resDbl.Add("");
        }

        private object isnull(object inner, Matr another)
        {
            // Blank cells of the first argument are filled in place with the text of the second,
            // so isnull(x,0) turns empty cells into "0". A missing first argument gives 0.
            Matr m = this.getMatrFromMatrOrDouble(inner);

            if (m == null) return 0d;

            object[] os = inner as object[];
            string s1 = os[1].ToString();

            m.processEveryElem((s, r, c) =>
            {
                string s2 = s;
                if (string.IsNullOrWhiteSpace(s2)) m.setValue(r, c, s1);
            });

            return m;
        }

        /// <summary>
        /// обработка выражения NULLIF(x,y)
        /// х заменить y, если х равно y
        /// </summary>
        /// <param name="inner"></param>
        /// <returns></returns>
        private object nullif(object inner)
        {
            // Exactly two arguments are required. With a number first, the second must be a
            // one-value matrix, and the result is a one-value matrix that is empty when the two
            // are equal and 0 otherwise. With a matrix first, cells equal to the second argument,
            // which must be a double, are blanked in place.
            Matr m;
            object[] os = inner as object[];
            if (os.Length != 2) throw new Exception($"В функцию nullif должны приходить два параметра, а не {os.Length}");
            object o1 = os[0];
            object o2 = os[1];

            if (o1 is double)
            {
                if (!(o2 is Matr)) throw new Exception($"если первый параметр nullif число, то второй должен быть матрицей а не {o2.GetType().Name}");
                Matr m2 = o2 as Matr;
                if (!(m2.Dimension == Dimensions.Scalar)) throw new Exception($"если первый параметр nullif число, то второй должен быть матрицей скалярной а не {m2.Dimension.ToString()}");

                bool eq = this.getEqual(o1, o2);
                Matr m1 = new Matr(this);
                if (eq) m1.MatrInit("");
                else m1.MatrInit(0d);
                return m1;
            }


            m = o1 as Matr;
            m.processEveryElem((s, r, c) =>
            {
                double? d = Matr.getDoubleOrNull(s);
                double dd = (double)o2;
                if (d == dd)
                {
                    m.setValue(r, c, "");
                }
            });
            return m;
        }
        bool isHasInnerFuncs(string s)
        {
            // Any "sum" or "(" counts as a nested function.
            s = s.ToLower();
            if (s.Contains("sum") || s.Contains("(")) return true;
            return false;
        }

        /// <summary>
        /// Central number parser; zeroInsteadException is passed through to Matr.getDouble.
        /// </summary>
        private double getDouble(string s, bool zeroInsteadException = false)
        {
            return Matr.getDouble(s, zeroInsteadException);
        }
        private object getObjectFromStringOperand(string s)
        {
            double dd;
            // Coordinate text becomes a matrix, other text must parse as a double, and anything
            // else throws.
            if (s.Contains("["))
            {
                Matr m = this.getMatr();
                m.MatrInit(this.listMatr, this.listMatrOld, s, this.getColsNames());
                return m;
            }
            else if (double.TryParse(s, out dd)) return dd;
            else throw new Exception("Не удается привести строку ни к матрице, ни к числу: " + s);
        }

        private bool parseOneRuleComplex(string ruleComplex)
        {
            string brakt;
            // A chained comparison such as "a|<|b|<|c" is evaluated as "a|<|b" and "b|<|c" joined
            // by AND; a single comparison is evaluated alone.
            List<string> ll = this.getBrakedByComparators(ruleComplex, out brakt);

            List<bool> lBools = new List<bool>();
            foreach (string ruleBrakt in ll)
            {
                bool resBrakt = this.parseOneRule(ruleBrakt);
                lBools.Add(resBrakt);
            }

            bool res = RsControlHelper.getBoolChain(lBools, brakt, ruleComplex);
            return res;
        }

        private bool parseRule1(string ruleBigComplex)
        {
            string pred;
            // Each part between logical words is evaluated on its own, and getBoolChain combines
            // the booleans in the order the words appeared.
            List<string> ll = this.breakByPredicates(ruleBigComplex, out pred);

            List<bool> lBools = new List<bool>();
            foreach (string ruleExp in ll)
            {
                bool resExpr = this.parseOneRuleComplex(ruleExp);
                lBools.Add(resExpr);
            }

            bool res = RsControlHelper.getBoolChain(lBools, pred, ruleBigComplex);
            return res;
        }

        public static bool getBoolChain(List<bool> resBool, string pred, string origRule)
        {
            // A single value is returned directly, and a marker count other than the value count
            // minus one throws. Otherwise a text expression is built for engineLib.calcBool: the
            // values are joined with '-', each '-' is replaced by the next marker, markers become
            // && or ||, and the text is lowercased. For example, True, False, True with markers
            // AND then OR gives "true && false || true".
            if (resBool.Count == 1) return resBool[0];
            if (pred.Length != resBool.Count - 1) throw new Exception($"Количество логических операндов не соответствует количеству операторов ({resBool.Count} и {pred.Length}) в выражении [{origRule}]");
            string s = string.Join("-", resBool.ToArray());

            int newInd = s.IndexOf("-");
            int ind = 0;
            while (newInd != -1)
            {
                s = s.Substring(0, newInd) + " " + pred[ind].ToString() + " " + s.Substring(newInd + 1);
                ind++;
                newInd = s.IndexOf("-");
            }

            s = s.Replace(FACE_AND.ToString(), "&&").Replace(FACE_OR.ToString(), "||");
            s = s.ToLower();
            bool res = engineLib.calcBool(s);
            return res;
        }

        public List<string> breakByPredicates(string ruleFull, out string predicats)
        {
            // Every "and" and "or" substring, not only whole words, is replaced by a marker and
            // split on, and the markers are collected in order as predicats. Text with neither
            // word comes back as one part with empty predicats.
            predicats = "";
            List<string> ls;
            bool hasLogical = ruleFull.Contains("and") || ruleFull.Contains("or");

            if (hasLogical)
            {
                string ss = ruleFull.Replace("and", FACE_AND.ToString()).Replace("or", FACE_OR.ToString());
                string[] parts = ss.Split(new char[] { FACE_AND, FACE_OR });
                ls = new List<string>(parts);
                for (int i = 0; i < ss.Length; i++)
                {
                    if (ss[i] == FACE_AND) predicats += FACE_AND.ToString();
                    if (ss[i] == FACE_OR) predicats += FACE_OR.ToString();
                }
            }
            else
            {
                ls = new List<string>();
                ls.Add(ruleFull);
            }
            return ls;
        }

        /// <summary>
        /// способ засунуть в функцию только сравнения
        /// </summary>
        /// <param name="ruleFull"></param>
        /// <param name="predicats"></param>
        /// <returns></returns>
        protected List<string> getBrakedByComparators(string ruleFull, out string predicats)
        {
            // Only two or three operands are accepted. Three operands are split into two
            // overlapping comparisons that share the middle operand and are joined by an AND
            // marker, so "a|<|b|<=|c" gives "a|<|b" and "b|<=|c". Two operands keep the rule whole
            // with no marker.
            List<string> res = new List<string>();
            List<string>[] lll = this.getRulesParts(ruleFull);
            if (lll[0].Count < 2 || lll[0].Count > 3) throw new Exception($"Неестественный формат правила (должны быть два или три выражения, соединенных логическим оператором): {ruleFull}");
            if (lll[0].Count > 2)
            {
                List<string> ll = lll[0];
                List<string> ll2 = lll[1];
                string sFormat = "|{0}|";
                res.Add(ll[0] + string.Format(sFormat, ll2[0]) + ll[1]);
                res.Add(ll[1] + string.Format(sFormat, ll2[1]) + ll[2]);
                predicats = FACE_AND.ToString();
            }
            else
            {
                predicats = "";
                res.Add(ruleFull);
            }
            return res;
        }

        /// <summary>
        /// Pair of operands returned by normalize2DimMatrixIfNeeded.
        /// </summary>
        private class MatrCouple
        {
            public MatrCouple()
            {
            }
            public MatrCouple(object o1, object o2)
            {
                this.m1 = o1;
                this.m2 = o2;
            }
            public object m1 { get; set; }
            public object m2 { get; set; }
        }

        public override string ToString()
        {
            return string.Format("id:{0}, rule: {1}, cond:{2}, name:{3}", this.Id, this.rule, this.Condition, this.nameRule);
        }
        protected virtual Matr getMatr()
        {
            // Virtual factory, so subclasses can supply their own Matr type; every matrix built in
            // this class comes from here and receives this helper.
            return new Matr(this);
        }

        protected virtual object getDoubleFromScalarMatrixIfNeeded(object o)
        {
            // Virtual entry used by createMatrices; connect calls the private version directly.
            return this.getDoubleFromScalarMatrixIfNeeded1(o);
        }

        private object getDoubleFromScalarMatrixIfNeeded1(object o)
        {
            // A one-value matrix becomes its number, with a blank value read as 0, and any other
            // object passes through.
            if (o is Matr && (o as Matr).Dimension == Dimensions.Scalar)
            {
                string ss = (o as Matr).getOneValue(0, 0);
                if (string.IsNullOrWhiteSpace(ss)) ss = "0";
                double? dbl = Matr.getDoubleOrNull(ss);
                double dbl2 = (double)dbl.Value;
                return dbl2;
            }
            else return o;
        }
        private object mul(object o1, object o2)
        {
            // Two matrices delegate to mulWith. A matrix with a number uses only the matrix's
            // first cell, and an empty first cell gives null.
            if (o1 is Matr && o2 is Matr)
                return (o1 as Matr).mulWith(o2 as Matr);
            else if (o1 is Double && o2 is Double)
            {
                return (double)o1 * (double)o2;
            }
            else if (o1 is Matr && o2 is Double)
            {
                double? m1 = (o1 as Matr).getDoubleWithPrecision(0, 0);
                double m2 = (double)o2;
                double? mres = (m1 == null ? (double?)null : m1.Value * m2);
                return mres;
            }
            else if (o2 is Matr && o1 is Double)
            {
                double? m1 = (o2 as Matr).getDoubleWithPrecision(0, 0);
                double m2 = (double)o1;
                double? mres = (m1 == null ? (double?)null : m2 * m1.Value);
                return mres;
            }
            else throw new Exception("Несовместимые типы операндов: " + o1.GetType().Name + ", " + o2.GetType().Name);
        }
        private object sum(object o1, object o2)
        {
            // Two matrices delegate to sumWith. A matrix with a number adds the number to the
            // first cell, and an empty cell gives null.
            if (o1 is Matr && o2 is Matr)
                return (o1 as Matr).sumWith(o2 as Matr);
            else if (o1 is Double && o2 is Double)
            {
                return (double)o1 + (double)o2;
            }
            else if (o1 is Matr && o2 is Double)
            {
                double? m1 = (o1 as Matr).getDoubleWithPrecision(0, 0);
                double m2 = (double)o2;
                double? mres = (m1 == null ? (double?)null : m1.Value + m2);
                return mres;
            }
            else if (o2 is Matr && o1 is Double)
            {
                double? m1 = (o2 as Matr).getDoubleWithPrecision(0, 0);
                double m2 = (double)o1;
                double? mres = (m1 == null ? (double?)null : m2 + m1.Value);
                return mres;
            }
            else throw new Exception("Несовместимые типы операндов: " + o1.GetType().Name + ", " + o2.GetType().Name);
        }
        private object div(object o1, object o2)
        {
            // Two matrices delegate to divOn. Mixed cases divide using the matrix's first cell,
            // and an empty first cell throws.
            if (o1 is Matr && o2 is Matr)
                return (o1 as Matr).divOn(o2 as Matr);
            else if (o1 is Double && o2 is Double)
            {
                return (double)o1 / (double)o2; // последнее о2 не может быть нулём - выше это проверено
            }
            else if (o1 is Matr && o2 is Double)
            {
                double? m1 = (o1 as Matr).getDoubleWithPrecision(0, 0);
                if (m1 == null) throw new Exception("пустое значение вместо числа");
                return (double)m1.Value / (double)o2;
            }
            else if (o2 is Matr && o1 is Double)
            {
                double? m1 = (o2 as Matr).getDoubleWithPrecision(0, 0);
                if (m1 == null) throw new Exception("пустое значение вместо числа");
                return (double)o1 / (double)m1.Value;
            }
            else throw new Exception("Несовместимые типы операндов: " + o1.GetType().Name + ", " + o2.GetType().Name);
        }
        private object minus(object o1, object o2)
        {
            // Two matrices delegate to minusWith. Mixed cases subtract using the first cell, and
            // an empty first cell throws instead of giving null.
            if (o1 is Matr && o2 is Matr)
                return (o1 as Matr).minusWith(o2 as Matr);
            else if (o1 is Double && o2 is Double)
            {
                return (double)o1 - (double)o2;
            }
            else if (o1 is Matr && o2 is Double)
            {
                double? m1 = (o1 as Matr).getDoubleWithPrecision(0, 0);
                if (m1 == null) throw new Exception("пустое значение вместо числа");
                return (double)m1.Value - (double)o2;
            }
            else if (o2 is Matr && o1 is Double)
            {
                double? m1 = (o2 as Matr).getDoubleWithPrecision(0, 0);
                if (m1 == null) throw new Exception("пустое значение вместо числа");
                return (double)o1 - (double)m1.Value;
            }
            else throw new Exception("Несовместимые типы операндов: " + o1.GetType().Name + ", " + o2.GetType().Name);
        }
        private void compareObjects(object o1, object o2)
        {
            if (o1 is Double && o1 is Double) return;
            // A matrix paired with a non-matrix must be a one-value matrix, and two matrices must
            // share the same Dimension; otherwise the method throws with the NON_SOVP prefix.
            if (o1 is Matr && !(o2 is Matr))
            {
                Matr m1 = o1 as Matr;
                if (m1.Dimension != Dimensions.Scalar)
                    throw new Exception(NON_SOVP + m1.verboseDimension + ", " + o2.GetType().Name);
            }
            if (o2 is Matr && !(o1 is Matr))
            {
                Matr m2 = o2 as Matr;
                if (m2.Dimension != Dimensions.Scalar)
                    throw new Exception(NON_SOVP + m2.verboseDimension + ", " + o1.GetType().Name);
            }
            if (o1 is Matr && o2 is Matr)
            {
                Matr m1 = o1 as Matr;
                Matr m2 = o2 as Matr;
                if (m1.Dimension != m2.Dimension)
                    throw new Exception(string.Format("не совпадают размерности матриц: {0}, {1}", m1.Dimension, m2.Dimension));
            }
        }

        /// <summary>
        /// выполняет последовательно арифметические действия с учетом приоритетов
        /// </summary>
        public object connect1(object[] opers, string signs)
        {
            return this.connect(opers, signs);
        }
        /// <summary>
        /// Message prefix for operand dimension mismatches.
        /// </summary>
        const string NON_SOVP = "Не совпадают размерности операндов ";
        private MatrCouple normalize2DimMatrixIfNeeded(object o, object o1)
        {
            // Non-matrix pairs pass unchanged. When Matr.IsOneOfTwoMatrix2Dim reports a
            // two-dimensional case, the Dim2 side is reduced by RsControlHelper1.sum1 using the
            // other side as context, and the other side stays as it was, so arithmetic gets the
            // reduced form.
            Matr m0 = o as Matr;
            Matr m1 = o1 as Matr;
            if (m0 == null || m1 == null) return new MatrCouple(o, o1);
            if (!Matr.IsOneOfTwoMatrix2Dim(m0, m1)) return new MatrCouple(o, o1);
            MatrCouple mv = new MatrCouple();
            if (m0.Dimension == Dimensions.Dim2)
            {
                RsControlHelper1 ch = new RsControlHelper1();
                Matr1 mv1 = ch.sum1(m0, m1) as Matr1;
                mv = new MatrCouple(mv1, m1);
            }
            else
            {
                RsControlHelper1 ch = new RsControlHelper1();
                Matr1 mv1 = ch.sum1(m1, m0) as Matr1;
                mv = new MatrCouple(m0, mv1);
            }
            return mv;
        }
        private object connect(object[] opers, string signs)
        {
            if (signs != null && signs.Contains("*"))
            {
            }
            // Works on a copy of the operand list. Each pass handles one sign and shrinks both the
            // list and the sign string, until one value is left.
            List<object> list1 = new List<object>(opers);

            int lvl1 = 11;
            while (list1.Count > 1)
            {
                // '*' and '/' are evaluated left to right before '+' and '-'. After both are gone,
                // evaluation runs left to right.
                int ind = this.getInd(signs);
                // For example, [2, 3, 4] with signs "+*" gives index 1, so 3*4 is computed first
                // and then 2 is added to the result.
                object o1 = list1[ind];
                object o2 = list1[ind + 1];
                object o = 0;
                char sign = signs[ind];

                // этот метод проверяет - если матрица скалярная, то вернуть оттуда число
                o1 = this.getDoubleFromScalarMatrixIfNeeded1(o1);
                o2 = this.getDoubleFromScalarMatrixIfNeeded1(o2);

                // Both operands are converted to matrices before arithmetic, so numbers reaching
                // sum, mul, div and minus normally arrive wrapped in matrices.
                object m1 = this.getMatrFromObj(o1, o2);
                object m2 = this.getMatrFromObj(o2, o1);

                MatrCouple mc = this.normalize2DimMatrixIfNeeded(m1, m2);
                m1 = mc.m1;
                m2 = mc.m2;


                this.compareObjects(m1, m2);

                if (sign == '+')
                {
                    o = this.sum(m1, m2);
                }
                else if (sign == '/')
                {
                    Matr m = m2 as Matr;
                    // A one-value divisor whose text is exactly "0" makes the whole expression
                    // null instead of dividing.
                    if (m.Dimension == Dimensions.Scalar && m.ScalarValue == "0")
                    {
                        return null;
                    }
                    o = div(m1, m2);
                }
                else if (sign == '*')
                {
                    o = mul(m1, m2);
                }
                else if (sign == '-')
                {
                    o = minus(m1, m2);
                }
                else throw new Exception("неизвестный арифметический знак: " + sign);
                // Removing twice at ind drops both operands; the result goes back at ind and
                // becomes the left operand of the next sign.
                list1.RemoveAt(ind); list1.RemoveAt(ind);
                signs = this.killSign(signs, ind);
                list1.Insert(ind, o);
            }
            return list1[0];
        }

        private string killSign(string s, int i)
        {
            // Returns the signs without the character at i, keeping sign positions aligned with
            // the shortened operand list.
            List<char> ll = new List<char>(s.ToCharArray());
            ll.RemoveAt(i);
            s = new string(ll.ToArray());
            return s;
        }

        private int getInd(string s)
        {
            // "+*-" gives 1 and "+-" gives 0, so multiplication and division run first and the
            // rest runs left to right.
            int i1 = s.IndexOfAny("*/".ToCharArray());
            if (i1 != -1) return i1;
            return 0;
        }

        private Matr createFromComplexString(string s,
            List<XmlDocument> list1,
            List<XmlDocument> listOld)
        {
            // Takes the text from the first "{" to the last "}". Without braces, it takes the text
            // from the first "[" to the last "]" and wraps it in braces, so "sum([1][2][3])"
            // becomes "{[1][2][3]}". Text with neither pair yields null.
            int from = s.IndexOf("{"); int to = s.LastIndexOf("}");
            if (from == -1 || to == -1)
            {
                from = s.IndexOf("["); to = s.LastIndexOf("]");
                if (from == -1 || to == -1) return null;
            }
            string s1 = s.Substring(from, to - from + 1);

            if (s1.StartsWith("[") && s1.EndsWith("]")) s1 = "{" + s1 + "}";
            Matr m11 = this.getMatr();
            m11.MatrInit(list1, listOld, s1, this.getColsNames());
            return m11;
        }

        private Matr createFromComplexStringFirstAppear(string p, List<XmlDocument> listMatr, List<XmlDocument> listMatr2)
        {
            // Keeps only the text up to the first "}", so "{[1][7][♥]}+{[1][8][♥]}" builds a
            // matrix from the first block alone; text without "}" throws.
            int to = p.IndexOf("}");
            if (to == -1) throw new Exception("Не найден признак периода (}) в описании координат: " + p);
            p = p.Substring(0, to + 1);
            Matr m11 = this.createFromComplexString(p, listMatr, listMatr2);
            return m11;
        }

        private Dictionary<string, string> getColsNames()
        {
            // Map handed to every MatrInit call in this class.
            return this.mapColsNames;
        }

        public void setMatrices(List<XmlDocument> matr1, List<XmlDocument> matr2)
        {
            // Must run before evaluation, since every matrix built from coordinate text reads
            // these two lists.
            this.listMatr = matr1;
            this.listMatrOld = matr2;
        }
    }
}
