/*
 * Evaluates a form field whose value is an arithmetic formula over other text boxes. The
 * constructor parses the formula once into an ordered list of operands and operator runs, and it
 * resolves each bracketed id to a text box under the root element. updateResolve marks the item
 * resolved once every referenced box is calced. calc then puts in the current texts, evaluates the
 * expression through engineLib, rounds the result to the target box's restrictions and writes it
 * into that box. Marking the target box calced in turn lets items that reference it resolve.
 */
using CommonLib;
using Jint.Parser.Ast;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka;

namespace WpfFormsLib.forms
{

    /// <summary>
    /// Only resolution and calculation carry logic; the validation members always pass.
    /// </summary>
    public class CalcedItem : CalcedItemGeneric
    {
        /// <summary>
        /// Root element searched when resolving bracketed ids in the formula.
        /// </summary>
        private FrameworkElement feRoot;
        /// <summary>
        /// Delimiters around a referenced text box id, as in "[a]+[b]".
        /// </summary>
        public const string SCOBA_1 = "[";
        public const string SCOBA_2 = "]";

        /// <summary>
        /// Target text box that receives the computed result; calc reads its type restrictions for
        /// rounding.
        /// </summary>
        public TextBox1 tb { get; set; }

        public bool Processed { get; set; }

        public string Formula1 { get; set; }

        public override string ToString()
        {
            return string.Format("Id:{0},F:{1},CalcRes:{2}, Resolved:{3}",
                tb.Id, Formula1, calcRes, Resolved);
        }

        public override bool Resolved { get { return resolved; } }
        public override bool Calced { get { return calced; } }

        /// <summary>
        /// Marks both this item and its target box calced; setting tb.Calced is what lets other
        /// items referencing this box pass updateResolve.
        /// </summary>
        private void finishCalced()
        {
            calced = true;
            tb.Calced = true;
        }

        /// <summary>
        /// True when every referenced box is blank and every string is a single operator character,
        /// so a formula over only empty inputs yields no result rather than zero; any literal
        /// operand such as "2" makes it false.
        /// </summary>
        private bool isOnlyEmptiness()
        {
            foreach (object o in list1)
            {
                if (o is TextBox1)
                {
                    TextBox1 tb = o as TextBox1;
                    string x = tb.getText().Trim();
                    if (!String.IsNullOrWhiteSpace(x))
                        return false;
                }
                else if (o is string)
                {
                    string s = (string)o;
                    if (s.Length>1)
                        return false;
                    char c = s[0];
                    if (!signsGlobal1.Contains(c))
                        return false;
                }
            }
            return true;
        }

        bool resolved = false;
        bool calced = false;
        string calcRes = "";
        /// <summary>
        /// Parsed formula in order: TextBox1 references, literal operand strings and operator runs.
        /// For "[a]+[b]*2" it holds box a, "+", box b, "*", "2".
        /// </summary>
        List<object> list1 = new List<object>();
        /// <summary>
        /// Operator characters used both to split the formula into operands and to collect operator
        /// runs.
        /// </summary>
        string signsGlobal1 = "+-/*";

        public override ErrorItem calc()
        {
            bool onlyEmptiness = isOnlyEmptiness();
            if (onlyEmptiness)
            {
                finishCalced();
                return null;
            }
            StringBuilder sb = new StringBuilder();
            foreach (object o in list1)
            {
                if (o is TextBox1)
                {
                    TextBox1 tb = o as TextBox1;
                    string x = tb.getText().Trim();
                    // Blocked or blank inputs count as zero only when the formula has no "*" or
                    // "/" run, where zero would distort the result; otherwise the result stays
                    // blank and the item is still marked calced.
                    if (tb.Blocked || String.IsNullOrWhiteSpace(x))
                    {
                        if (canCalcEmpty)
                        {
                            x = "0";
                        }
                        else
                        {
                            finishCalced();
                            return null;
                        }
                    }
                    // A non-null check message stops the calculation with an error on that input
                    // box; the item is not marked calced on this path.
                    string needCheck = tb.getCheckAnyway();
                    if (needCheck != null)
                    {
                        ErrorItem ei1 = ErrorItem.create(tb, needCheck);
                        return ei1;
                    }

                    // Wrapping negatives keeps "5-" followed by "-3" from becoming "5--3"; the
                    // expression becomes "5-(-3)".
                    if (x.StartsWith("-"))
                        x = "(" + x + ")";
                    sb.Append(x);
                }
                else if (o is string)
                {
                    sb.Append(o as string);
                }
                else throw new Exception("в списке для расчета попался элемент неизвестного типа: " + o.GetType().Name);
            }
            string calcExp = sb.ToString();
            engineLib.log("начинаем вычислять выражение: " + calcExp, false);
            object o1 = engineLib.calcObject(calcExp);
            // A null result is reported against the target box, and the item is still marked
            // calced so resolution of dependants can proceed.
            if (o1 == null)
            {
                engineLib.log("результат: NULL", false);
                finishCalced();
                ErrorItem ei1 = ErrorItem.create(tb, "ошибка вычисления выражения " + calcExp);
                return ei1;
            }
            engineLib.log(o1.ToString(), false);
            Type type1 = o1.GetType();
            string restrType = tb.RestrBaseType;
            // возможны 2 кейса - когда в условиях задачи целочислен. положительные занчения и когда мат. проблемы	с вычислением (напр. -0,29999999997)
            if (tb.IsNonEmptyIntegerBase && o1 is double) // целые положительные числа округляем в обычную арифметику
            {
                // Rounds half away from zero: 2.5 becomes 3 and -0.29999999997 becomes 0.
                double d1 = (double)o1;
                int d2 = (int)Math.Round(d1, 0, MidpointRounding.AwayFromZero);
                calcRes = d2.ToString();
            }
            else
            {
                if (o1 is double)
                {
                    string str1 = tb.getRestrictedValue("");
                    System.Xml.Schema.XmlSchemaFractionDigitsFacet d2 = tb.getFractionFacet();
                    // Without a fraction digits facet the raw double text is used, with a comma
                    // decimal separator turned into a dot.
                    if (d2 == null)
                    {
                        calcRes = o1.ToString().Replace(",", ".");
                    }

                    else
                    {
                        // With a facet value of "2", 3.14159 rounds to 3.14; the facet value must
                        // parse as an integer or Int32.Parse throws.
                        double d3 = (double)o1;
                        int d4 = Int32.Parse(d2.Value);
                        double d5 = (double)Math.Round(d3, d4, MidpointRounding.AwayFromZero);

                        calcRes = d5.ToString().Replace(",", ".");
                    }
                }
                else calcRes = o1.ToString().Replace(",", ".");
            }
            // Formulas prefixed with "gz" clamp negative results: with a=2 and b=5, "gz[a]-[b]"
            // gives "0".
            if (moreThanZero && calcRes.StartsWith("-")) calcRes = "0";
            tb.setText(calcRes);
            finishCalced();
            return null;
        }

        /// <summary>
        /// Sets resolved only when every TextBox1 in the list is calced; literal strings never
        /// block it. The method returns null in every case.
        /// </summary>
        public override ErrorItem updateResolve()
        {
            resolved = false;
            bool isResolved = true;
            for (int i = 0; i < list1.Count; i++)
            {
                if (list1[i] is TextBox1 && !(list1[i] as TextBox1).Calced)
                {
                    return null;
                }
            }
            resolved = isResolved;
            return null;
        }

        /// <summary>
        /// Collects runs of consecutive operator characters in order, so "[a]+-[b]*2" gives "+-"
        /// and "*". It also sets canCalcEmpty, which is true only when no run is exactly "*" or
        /// "/".
        /// </summary>
        private string[] getSigns(string s, string glob)
        {
            List<char> ch1 = new List<char>(glob.ToCharArray());
            List<string> res1 = new List<string>();
            string tmp = "";
            for (int i = 0; i < s.Length; i++)
            {
                if (ch1.Contains(s[i]))
                    tmp += s[i].ToString();
                else if (tmp != "")
                {
                    res1.Add(tmp);
                    tmp = "";
                }
            }
            if (tmp != "")
                res1.Add(tmp);
            canCalcEmpty = !res1.Contains("*") && !res1.Contains("/");
            return res1.ToArray();
        }

        /// <summary>
        /// Set by getSigns during construction; lets calc treat blank or blocked inputs as zero.
        /// </summary>
        bool canCalcEmpty = false;
        /// <summary>
        /// Set when the formula starts with "gz", which is stripped before parsing.
        /// </summary>
        bool moreThanZero = false;

        public CalcedItem(TextBox1 t1, FrameworkElement feRoot1, FormProcGeneric proc)
            : base(t1, feRoot1, proc)
        {
            tb = t1;
            tb.setText(""); // вычисляемые поля по-уполчанию пустые
            tb.Calced = false;
            Formula1 = t1.Formula;
            if (Formula1.StartsWith("gz"))
            {
                moreThanZero = true;
                Formula1 = Formula1.Remove(0, 2); // "gz";
            }
            feRoot = feRoot1;

            // Splitting on operator characters drops them and leaves the operands; the runs from
            // getSigns are re-inserted after each operand further down.
            string[] arr1 = Formula1.Split(signsGlobal1.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            string[] s1 = getSigns(Formula1, signsGlobal1);
            int ind1 = 0;
            foreach (string s in arr1)
            {
                string s2 = s.Trim();
                if (s2.Contains(SCOBA_1))
                {
                    // Text before "[" and after "]" is kept as literal strings around the
                    // referenced box, so "2[a]" adds "2" and then box a.
                    int ind_scoba1 = s2.IndexOf(SCOBA_1);
                    int ind_scoba2 = s2.IndexOf(SCOBA_2);

                    string s1_1 = s2.Substring(0, ind_scoba1);
                    string s1_2 = ""; // буквы или цифры ПОСЛЕ скобы
                    if (ind_scoba2 < s2.Length - 1) s1_2 = s2.Substring(ind_scoba2 + 1, s2.Length - ind_scoba2 - 1);
                    int l1 = ind_scoba2 - ind_scoba1 + 1;
                    string s1_ = s2.Substring(ind_scoba1 + 1, l1 - 2);

                    if (!String.IsNullOrWhiteSpace(s1_1)) list1.Add(s1_1);
                    FrameworkElement fe1 = feRoot;
                    if (s1_.Contains("\\"))
                    {
                        string[] s20 = s1_.Split(new char[] { '\\' });
                        PanelMul p1 = null;
                        if (p1 == null)
                            throw new Exception("не найдена панель по Id из пути " + s1_);
                        fe1 = p1;
                        s1_ = s20[1];
                    }
                    // An id that cannot be found throws here, so a formula with a bad reference
                    // fails when the item is built.
                    TextBox1 tb1 = proc.findTextBoxByIdFree(fe1, s1_);
                    if (tb1 != null)
                    {
                        setInitialCalced(tb1);
                        list1.Add(tb1);
                        if (s1_2 != "") list1.Add(s1_2);
                    }
                    else throw new Exception(String.Format("не найден элемент {0}, на который есть ссылка в формуле {1}",
                        s1_, Formula1));

                }
                else
                {
                    list1.Add(s2);
                }
                // Adds the operator run that follows this operand; the last operand has none left
                // to add.
                if (ind1 < s1.Length) list1.Add(s1[ind1]);
                ind1++;
            }
        }

        /// <summary>
        /// Calculated fields always count as checked and produce no check or conditional
        /// requirement errors.
        /// </summary>
        public override bool Checked
        {
            get
            {
                return true; // очевидно
            }
        }

        public override ErrorItem check()
        {
            return null;
        }

        public override ErrorItem condiReqRes()
        {

            return null;
        }

        public override bool CondiReqed { get { return true; } }

    }
}
