/*
 * Checks a rule expression against a form panel and returns an ErrorItem when the rule does not
 * hold, or null when it holds or a referenced value is missing. run reduces the innermost
 * parenthesised group again and again until none are left. A plain group is evaluated by runPure,
 * and a named group is sent by reflection to a public method of this class (substring, count) with
 * the panel, the inner text and proc. runPure swaps bracketed links for looked-up values, compares
 * operands and joins the results through engineLib.calcBool. The NO_OPERAND marker passes up
 * through every level and makes run return null, so the check is skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.nabivalka.shematron {
    public class Tester {
        /// <summary>
        /// Tokens that can come just before a function name; getFunction uses the last one before a
        /// "(" to find where the name starts.
        /// </summary>
        private List<string> startings = new List<string> { " and ", " or ", ">=", "<=", "!=", "=", "<", ">" };

        /// <summary>
        /// Example: "count([a]) &gt;= 1" reduces "count([a])" to "1", then runPure turns "1 &gt;=
        /// 1" into " true ", and createError returns null.
        /// </summary>
        public ErrorItem run(string testString, object[] erText, PanelMul panelMul1, FormProcGeneric proc) {
            try {
                testString = testString.Trim();

                panelMul1.refreshOwnDescedants(proc);                
                // An iif is handled as a whole, with each of its three arguments evaluated by a
                // recursive run, so its commas are never seen by the group reduction below.
                if (testString.StartsWith("usch:iif ") || testString.StartsWith("usch:iif(")) return processIIF(testString, erText, panelMul1, proc);

                int indx = testString.IndexOf(")");
                if (indx < 0) {
                    string res = runPure(panelMul1, testString, proc);
                    return createError(res, panelMul1, erText);
                }
                do {
                    // The last "(" before the first ")" opens the innermost group; if there is
                    // none, p1 is -1, Substring throws, and the catch below turns that into an
                    // error item.
                    int p1 = testString.LastIndexOf("(", indx);
                    string testSubstring = testString.Substring(p1, indx - p1 + 1);
                    string function = getFunction(p1, testString);
                    string curSubs = testSubstring.Substring(1, testSubstring.Length - 2);
                    if (string.IsNullOrWhiteSpace(function)) {
                        string res = runPure(panelMul1, curSubs, proc);
                        if (res.Equals(NO_OPERAND)) return null;
                        // Replace swaps every occurrence of identical group text at once, so
                        // repeated groups are reduced in a single pass.
                        testString = testString.Replace(testSubstring, res);
                    } else {
                        // funcSubstring runs from the start of the name up to the "(", spaces
                        // included, so replacing funcSubstring plus the group removes the whole
                        // call text.
                        int startF = testString.LastIndexOf(function, p1);
                        string funcSubstring = testString.Substring(startF, p1 - startF);
                        funcSubstring = funcSubstring + testSubstring;
                        // GetMethod looks up public methods by exact, case-sensitive name, so only
                        // public members with the (PanelMul, string, FormProcGeneric) shape can be
                        // called as rule functions.
                        MethodInfo info = this.GetType().GetMethod(function);
                        if (info == null) throw new Exception("не найден метод для схематрона: " + function);
                        object res = info.Invoke(this, new object[] { panelMul1, curSubs, proc });
                        // A non-string result makes res1 null, and the Equals call then throws
                        // into the catch.
                        string res1 = res as string;
                        if (res1.Equals(NO_OPERAND)) return null;
                        testString = testString.Replace(funcSubstring, res1);
                    }
                    indx = testString.IndexOf(")");
                } while (indx >= 0);

                testString = runPure(panelMul1, testString, proc);
                return createError(testString, panelMul1, erText);
            } catch (Exception ee) {
                ErrorItem err = ErrorItem.create(panelMul1, new object[] { ee.Message });
                return err;
            }
        }

        /// <summary>
        /// Keeps the text between the first "(" and the last ")", e.g. "usch:iif(a, b, c)" gives
        /// "a, b, c".
        /// </summary>
        private string clearIif(string s) {
            int indx1 = s.IndexOf("(");
            int indx2 = s.LastIndexOf(")");
            s = s.Substring(indx1 + 1, indx2 - indx1 - 1);
            return s;
        }

        /// <summary>
        /// Splits on commas only at bracket depth zero, so "substring([y],1,2) = ab, true, false"
        /// gives three parts; the spaces around each part are left for run's Trim.
        /// </summary>
        private string[] getIifBreaked(string s) {
            List<string> lst = new List<string>();
            int count = 0;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++) {
                if (s[i].Equals('(')) count++;
                if (s[i].Equals(')')) count--;
                if (s[i].Equals(',') && count == 0) {
                    lst.Add(sb.ToString());
                    sb.Clear();
                } else sb.Append(s[i]);
            }
            lst.Add(sb.ToString());
            return lst.ToArray();
        }

        private ErrorItem processIIF(string testString1, object[] erText, PanelMul p, FormProcGeneric proc) {
            string testString = clearIif(testString1);
            // A plain comma split is tried first; if nested calls contain commas the count is not
            // three, and the depth-aware split is used.
            string[] arr1 = testString.Split(",".ToCharArray());
            if (arr1.Length != 3) {
                arr1 = getIifBreaked(testString);
            }
            // The condition counts as true when run returns null, which also happens when an
            // operand is missing, so a missing value selects the second argument.
            ErrorItem t1 = run(arr1[0], erText, p, proc);
            ErrorItem res;
            if (t1 == null) {
                res = run(arr1[1], erText, p, proc);
            } else {
                res = run(arr1[2], erText, p, proc);
            }
            return res;
        }

        /// <summary>
        /// Arguments are a link, a 1-based start and a length: with value "abcdef",
        /// "substring([a],2,3)" calls Substring(1,3) and gives "bcd".
        /// </summary>
        public string substring(PanelMul p, string s, FormProcGeneric proc) {
            string[] arr = s.Split(",".ToCharArray());
            if (arr.Length != 3) {
                throw new Exception("для сабстринг нужны 3 аргумента: " + s);
            }
            object pan = getValueByLink(arr[0].Trim(), proc, p);
            if (pan == null) return NO_OPERAND;
            // A non-string value gives null here, so it is handled like a blank value and yields
            // NO_OPERAND.
            string st1 = pan as string;
            if (string.IsNullOrWhiteSpace(st1)) return NO_OPERAND;
            int ind, numbs;
            try {
                ind = int.Parse(arr[1]);
                numbs = int.Parse(arr[2]);
            } catch (Exception) {
                throw new Exception("в аргументах сабстринг должны быть целые числа: " + s);
            }
            string res;
            try {
                res = st1.Substring(ind - 1, numbs);
            } catch (Exception) {
                throw new Exception(String.Format("неверные значения для вычисления подстроки: {0}, {1}, {2}", st1, ind, numbs));
            }
            return res;
        }

        /// <summary>
        /// Gives "1" for a non-blank string and "0" for null or blank; any other value type throws.
        /// </summary>
        public string count(PanelMul p, string s, FormProcGeneric proc) {
            object pan = getValueByLink(s, proc, p);
            if (pan == null) return "0";
            if (pan is string) {
                string st1 = pan as string;
                if (string.IsNullOrWhiteSpace(st1)) return "0";
                return "1";
            } else {
                throw new NotImplementedException("по пути вернулась не строка а " + pan.GetType().Name);
            }
        }

        private const string NO_OPERAND = "NO_OPERAND";
        /// <summary>
        /// These single characters stand in for " and " and " or " so that a char-based Split can
        /// break the expression apart.
        /// </summary>
        private const char AND = '\u263A';
        private const char OR = '\u263B';

        private ErrorItem createError(string res, PanelMul p, object[] erText) {
            if (res.Equals(NO_OPERAND)) return null;
            // Only a result that trims to exactly "true" passes; any other text, such as a
            // leftover operand with no comparison, yields the error built from erText.
            if (res.Trim().Equals("true")) return null;
            ErrorItem err = ErrorItem.create(p, erText);
            return err;
        }

        /// <summary>
        /// Example: for "a = 1 and count(" the last token before "(" is " and ", so "count" is
        /// returned after the token and any spaces are stripped.
        /// </summary>
        private string getFunction(int p1, string s) {
            int max = 0;
            List<int> lst = new List<int>();
            foreach (string ss in startings) {
                lst.Add(s.LastIndexOf(ss, p1));
            }
            lst.Sort();
            max = lst.Last();
            // Sorted LastIndexOf results end with -1 only when no token occurs, and then the name
            // is taken from the start of the string.
            if (max == -1) max = 0;
            string str = s.Substring(max, p1 - max);
            foreach (string ss in startings) {
                if (str.StartsWith(ss)) {
                    str = str.Substring(ss.Length);
                    break;
                }
            }
            str = str.Replace("(", "").Replace(")", "").Replace(" ", "");
            return str;
        }

        private bool isHasComareOperands(string s) {
            bool res =
                s.Contains("=")
                || s.Contains(">=")
                || s.Contains("<=")
                || s.Contains("!=")
                || s.Contains("<")
                || s.Contains(">");
            return res;
        }

        /// <summary>
        /// Results are padded with spaces so that, once put back into the outer text, a following "
        /// and " or " or " still matches.
        /// </summary>
        private string runPure(PanelMul panelMul1, string testSubstring, FormProcGeneric proc) {
            string[] arr;
            string divs = null;
            if (testSubstring.Contains(" and ") || testSubstring.Contains(" or ")) {
                arr = getBreaked(testSubstring, out divs);
            } else {
                // Text with no comparison or logical operator, such as a function result or a bare
                // "true", is returned unchanged.
                if (!isHasComareOperands(testSubstring)) {
                    return testSubstring;
                }
                arr = new string[] { testSubstring };
            }

            List<bool> res = new List<bool>();
            for (int i = 0; i < arr.Length; i++) {
                // Each pass resolves the first "[...]" link; a missing value stops the whole
                // expression with NO_OPERAND.
                while (arr[i].Contains("[")) {
                    arr[i] = getReplaced(arr[i], panelMul1, proc);
                    if (arr[i].Equals(NO_OPERAND)) return NO_OPERAND;
                }
                bool noOperand;
                bool r = getLogical(arr[i].Trim(), out noOperand);
                if (noOperand) {
                    return NO_OPERAND;
                }
                res.Add(r);
            }
            if (arr.Length == 1) {
                return " " + res[0].ToString().ToLower() + " ";
            }
            bool res1 = calcBoolExpression(res, divs);
            return " " + res1.ToString().ToLower() + " ";
        }

        /// <summary>
        /// divs holds one operator per gap, so res has divs.Length + 1 entries: [true, false] with
        /// one AND becomes " true &amp;&amp; false " for calcBool.
        /// </summary>
        private bool calcBoolExpression(List<bool> res, string divs) {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < divs.Length; i++) {
                sb.Append(" " + res[i].ToString().ToLower() + " ");
                sb.Append(divs[i]);
            }
            sb.Append(" " + res[res.Count - 1].ToString().ToLower() + " ");
            string s = sb.ToString().Replace(AND.ToString(), "&&").Replace(OR.ToString(), "||");
            bool res2 = engineLib.calcBool(s);
            return res2;
        }

        private int parse(string s) {
            // int.Parse throws on non-integer text, and run turns that into an error item.
            if (string.IsNullOrWhiteSpace(s)) throw new NotImplementedException("число из пустой строки. проверить у схематрона может в таких случаях вообще не проверяется условие");
            return int.Parse(s.Trim());
        }

        /// <summary>
        /// Two-character operators are tested before "&lt;" and "&gt;" so that "&gt;=" is not split
        /// at its first character; an empty side of an ordering comparison sets noOperand.
        /// </summary>
        private bool getLogical(string s, out bool noOperand) {
            noOperand = false;
            if (s.Equals("true")) return true;
            if (s.Equals("false")) return false;
            if (s.Contains(">=")) {
                string div = ">=";
                string[] trx = getSplit(s, div);
                if (string.IsNullOrWhiteSpace(trx[0]) || string.IsNullOrWhiteSpace(trx[1])) {
                    noOperand = true;
                    return false;
                }
                int one = parse(trx[0]);
                int two = parse(trx[1]);
                return one >= two;
            } else if (s.Contains("<=")) {
                string div = "<=";
                string[] trx = getSplit(s, div);
                if (string.IsNullOrWhiteSpace(trx[0]) || string.IsNullOrWhiteSpace(trx[1])) {
                    noOperand = true;
                    return false;
                }
                int one = parse(trx[0]);
                int two = parse(trx[1]);
                return one <= two;
            } else if (s.Contains("<")) {
                string div = "<";
                string[] trx = getSplit(s, div);
                if (string.IsNullOrWhiteSpace(trx[0]) || string.IsNullOrWhiteSpace(trx[1])) {
                    noOperand = true;
                    return false;
                }
                int one = parse(trx[0]);
                int two = parse(trx[1]);
                return one < two;
            } else if (s.Contains(">")) {
                string div = ">";
                string[] trx = getSplit(s, div);
                if (string.IsNullOrWhiteSpace(trx[0]) || string.IsNullOrWhiteSpace(trx[1])) {
                    noOperand = true;
                    return false;
                }
                int one = parse(trx[0]);
                int two = parse(trx[1]);
                return one > two;
            } else if (s.Contains("!=")) {
                string div = "!=";
                string[] trx = getSplit(s, div);
                // Inequality and equality compare trimmed text, not numbers, so "01" and "1" are
                // different.
                return !trx[0].Trim().Equals(trx[1].Trim());
            } else {
                string div = "=";
                // Splitting on '=' compares only the first two pieces; a string with no "=" leaves
                // trx with one element, and indexing trx[1] throws.
                string[] trx = s.Split(div.ToCharArray());
                return trx[0].Trim().Equals(trx[1].Trim());
            }
        }

        private string[] getSplit(string s, string div) {
            // The multi-character operator is replaced by one marker character so Split can work
            // on a char array.
            s = s.Replace(div, "♥");
            string[] arr = s.Split("♥".ToCharArray());
            return arr;
        }

        /// <summary>
        /// String values are put in as text, and a panel list becomes "true" if any panel has
        /// non-empty text; a missing "]" makes Substring throw.
        /// </summary>
        private string getReplaced(string s, PanelMul pan, FormProcGeneric proc) {
            int i1 = s.IndexOf("[");
            int i2 = s.IndexOf("]", i1 + 1);
            string st = s.Substring(i1, i2 - i1 + 1);
            object varx = getValueByLink(st, proc, pan);
            if (varx == null) return NO_OPERAND;
            if (varx is string) {
                string pn = varx as string;
                s = s.Replace(st, pn);
            } else if (varx is List<PanelMul>) {
                List<PanelMul> lst = varx as List<PanelMul>;
                string s1 = isPanelsHasData(lst) ? "true" : "false";
                s = s.Replace(st, s1);
            } else throw new NotImplementedException(String.Format("путь {0} вернул тип {1}", st, varx.GetType().Name));
            return s;
        }

        private bool isPanelsHasData(List<PanelMul> lst) {
            foreach (PanelMul p in lst) {
                if (!p.IsEmptyText) return true;
            }
            return false;
        }

        public object getElementByLink(string sub, FormProcGeneric proc, PanelMul pan) {
            // Links that start with "[/" are resolved from proc as absolute paths; all other links
            // are resolved relative to the given panel.
            if (sub.StartsWith("[/")) {
                object elem1 = proc.findElementByXpath(sub);
                return elem1;
            }
            object elem = pan.findElementByLink(sub, proc);
            return elem;
        }

        public object getValueByLink(string sub, FormProcGeneric proc, PanelMul pan) {
            if (sub.StartsWith("[/")) {
                object elem1 = proc.findObjectByXpath(sub);
                return elem1;
            }
            object elem = pan.findValueByLink(sub, proc);
            return elem;
        }

        /// <summary>
        /// Example: "a=1 and b=2 or c=3" gives operands ["a=1", "b=2", "c=3"] and divs holding AND
        /// then OR, in order.
        /// </summary>
        private string[] getBreaked(string s, out string divs) {
            s = s.Replace(" and ", AND.ToString());
            s = s.Replace(" or ", OR.ToString());
            string s1 = AND.ToString() + OR.ToString();
            string[] arr = s.Split(s1.ToCharArray());
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++) {
                if (s[i].Equals(AND)) sb.Append(AND.ToString());
                if (s[i].Equals(OR)) sb.Append(OR.ToString());
            }
            divs = sb.ToString();
            return arr;
        }
    }
}
