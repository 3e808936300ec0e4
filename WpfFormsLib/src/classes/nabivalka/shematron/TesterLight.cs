/*
 * Evaluates a text validation rule against a PanelLight and the form process, returning null when
 * the rule holds or an operand is missing, and a PanelError when it fails or throws. run checks
 * the anywayBad flag, sends a leading usch:iif to processIIF, and otherwise resolves the innermost
 * bracket group again and again: a group with no name in front goes to runPure, while a named one
 * is invoked by reflection as substring or count. runPure splits on and/or, replaces each [link]
 * with its value through getReplaced and getValueByLink, judges each part with getLogical and
 * joins the results through engineLib.calcBool. Every step appends to one shared StringBuilder
 * log, which createError copies into each error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.nabivalka.shematron {
    /// <summary>
    /// Variant of Tester for PanelLight that records every evaluation step in a log attached to
    /// each error entry.
    /// </summary>
    public class TesterLight {
        /// <summary>
        /// getFunction finds the last of these tokens before a "(" and strips the first one the cut
        /// text starts with, so "&gt;=" comes before "=" in the list; for "1 = count([a])" the
        /// nearest token is "=" and the name left is "count".
        /// </summary>
        private List<string> startings = new List<string> { " and ", " or ", ">=", "<=", "!=", "=", "<", ">" };
        /// <summary>
        /// The log is never cleared, so it accumulates across every run on this instance.
        /// </summary>
        StringBuilder sb;
        /// <summary>
        /// Holds the num1 of the latest run that got past the anywayBad check.
        /// </summary>
        string num;
        /// <summary>
        /// The log buffer is created once, here, and is then shared by log, getLog and createError
        /// for the life of the instance.
        /// </summary>
        public TesterLight() {
            sb = new StringBuilder();
        }

        /// <summary>
        /// Once set, every later run fails without evaluating its rule.
        /// </summary>
        bool anywayBad = false;
        /// <summary>
        /// The change is one-way: no member shown sets anywayBad back to false.
        /// </summary>
        public void setBadAnyway() {
            anywayBad = true;
        }

        /// <summary>
        /// Trace for "count([a]) &gt; 0" where [a] holds "x": the first ")" is found, getFunction
        /// gives "count", count returns "1", the call text is replaced to give "1 &gt; 0", and
        /// runPure gives " true ", so createError returns null. erText reaches the error only
        /// through createError.
        /// </summary>
        public PanelError run(string num1, string testString, object[] erText, PanelLight panelMul1, FormProcGeneric proc) {
            // The flag is tested before num is stored or anything is logged, so a flagged instance
            // adds nothing to the log.
            if (anywayBad) {
                // Passing "false" makes createError build an error entry with the given texts.
                return createError("false", panelMul1, erText);
            }
            num = num1;
            try {
                testString = testString.Trim();
                log("вычисляем выражение " + testString);
                // A conditional is recognised only at the very start of the trimmed rule; an iif
                // placed after other text is parsed as an ordinary function name.
                if (testString.StartsWith("usch:iif ") || testString.StartsWith("usch:iif(")) return processIIF(num1, testString, erText, panelMul1, proc);

                // A rule without any ")" is judged in one runPure pass, with no group resolution.
                int indx = testString.IndexOf(")");
                if (indx < 0) {
                    string res = runPure(panelMul1, testString, proc);
                    return createError(res, panelMul1, erText);
                }
                do {
                    // Searching back from the first ")" gives the "(" that opens the innermost
                    // group; in "((a=1) or (b=2))" the first pass takes "(a=1)".
                    int p1 = testString.LastIndexOf("(", indx);
                    string testSubstring = testString.Substring(p1, indx - p1 + 1);
                    string function = getFunction(p1, testString);
                    string curSubs = testSubstring.Substring(1, testSubstring.Length - 2);
                    // An empty name means plain grouping brackets, whose content is judged as a
                    // logical expression.
                    if (string.IsNullOrWhiteSpace(function)) {
                        string res = runPure(panelMul1, curSubs, proc);
                        // A missing operand ends the rule as passed and returns null.
                        if (res.Equals(NO_OPERAND)) return null;
                        // Replace swaps every identical copy of the group, so repeated groups are
                        // resolved in a single pass.
                        testString = testString.Replace(testSubstring, res);
                    } else {
                        // Searching back from the "(" finds the function name, so the replaced
                        // text covers the whole call, name included.
                        int startF = testString.LastIndexOf(function, p1);
                        string funcSubstring = testString.Substring(startF, p1 - startF);
                        funcSubstring = funcSubstring + testSubstring;
                        log("вычисляем функцию " + funcSubstring);

                        // The called method is found by name among the public methods, so the name
                        // in the rule must match it exactly, including case.
                        MethodInfo info = this.GetType().GetMethod(function);
                        if (info == null) throw new Exception("не найден метод для схематрона: " + function);
                        // The argument array fixes the signature as (PanelLight, string,
                        // FormProcGeneric); a method with a different shape makes Invoke throw,
                        // and the catch turns that into an ERROR entry.
                        object res = info.Invoke(this, new object[] { panelMul1, curSubs, proc });
                        string res1 = res as string;
                        log("результат: " + res1);
                        if (res1.Equals(NO_OPERAND)) return null;
                        testString = testString.Replace(funcSubstring, res1);
                    }
                    indx = testString.IndexOf(")");
                } while (indx >= 0);
                log("runPure: " + testString);
                // Only text with no ")" left reaches this final evaluation.
                testString = runPure(panelMul1, testString, proc);
                log("runPure result: " + testString);
                return createError(testString, panelMul1, erText);
            } catch (Exception ee) {
                // Exceptions become an entry whose text starts with "ERROR " followed by the
                // message.
                PanelError err = new PanelError();
                err.Text = "ERROR " + ee.Message;
                return err;
            }
        }

        /// <summary>
        /// Resolves only the group that closes at p2 and returns the rewritten text, or null when
        /// an operand is missing.
        /// </summary>
        public string calc(string testString, int p2, PanelLight panelMul1, FormProcGeneric proc) {
            // Performs the same single step as one pass of run's loop, but does not log and does
            // not build an error; p2 must be the index of a ")" in testString.
            int p1 = testString.LastIndexOf("(", p2);
            string testSubstring = testString.Substring(p1, p2 - p1 + 1);
            string function = getFunction(p1, testString);
            string curSubs = testSubstring.Substring(1, testSubstring.Length - 2);
            if (string.IsNullOrWhiteSpace(function)) {
                string res = runPure(panelMul1, curSubs, proc);
                if (res.Equals(NO_OPERAND)) return null;
                testString = testString.Replace(testSubstring, res);
            } else {
                int startF = testString.LastIndexOf(function, p1);
                string funcSubstring = testString.Substring(startF, p1 - startF);
                funcSubstring = funcSubstring + testSubstring;
                MethodInfo info = this.GetType().GetMethod(function);
                if (info == null) throw new Exception("не найден метод для схематрона: " + function);
                object res = info.Invoke(this, new object[] { panelMul1, curSubs, proc });
                string res1 = res as string;
                if (res1.Equals(NO_OPERAND)) return null;
                testString = testString.Replace(funcSubstring, res1);
            }
            return testString;
        }


        /// <summary>
        /// For "usch:iif([a]=1, true, [b]=2)" this returns "[a]=1, true, [b]=2"; the outer brackets
        /// are dropped by position, whatever the name in front.
        /// </summary>
        private string clearIif(string s) {
            int indx1 = s.IndexOf("(");
            int indx2 = s.LastIndexOf(")");
            s = s.Substring(indx1 + 1, indx2 - indx1 - 1);
            return s;
        }

        /// <summary>
        /// count tracks bracket depth; for "substring([a],1,2)=x, true, false" the first two commas
        /// sit at depth one, so the result has three parts.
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

        /// <summary>
        /// The plain split is enough when only the two top-level commas exist; nested calls with
        /// commas, such as substring, need the depth-aware split. Each part goes back through run,
        /// which trims it again, rechecks anywayBad and may itself start with another iif.
        /// </summary>
        private PanelError processIIF(string num, string testString1, object[] erText, PanelLight p, FormProcGeneric proc) {
            string testString = clearIif(testString1);
            string[] arr1 = testString.Split(",".ToCharArray());
            if (arr1.Length != 3) {
                arr1 = getIifBreaked(testString);
            }
            log("=== начинаем IIF");
            // The same log receives the branch steps, since run adds to it and does not reset it.
            PanelError t1 = run(num, arr1[0], erText, p, proc);
            PanelError res;
            if (t1 == null) {
                log("IIF: THEN");
                res = run(num, arr1[1], erText, p, proc);
            } else {
                log("IIF: ELSE");
                res = run(num, arr1[2], erText, p, proc);
            }
            log("=== закончили IIF");
            return res;
        }

        /// <summary>
        /// The arguments are split on every comma, so the link in the first argument cannot contain
        /// one. int.Parse accepts the spaces left around " 2" and " 3". A missing value gives
        /// NO_OPERAND instead of an exception.
        /// </summary>
        public string substring(PanelLight p, string s, FormProcGeneric proc) {
            string[] arr = s.Split(",".ToCharArray());
            if (arr.Length != 3) {
                throw new Exception("для сабстринг нужны 3 аргумента: " + s);
            }
            object pan = getValueByLink(arr[0].Trim(), proc, p);
            if (pan == null) return NO_OPERAND;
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
                // Substring throws when ind is below 1 or ind-1+numbs runs past the end; for "abc"
                // with 3 and 2 the text is too short, and the message names all three values.
                res = st1.Substring(ind - 1, numbs);
            } catch (Exception) {
                throw new Exception(String.Format("неверные значения для вычисления подстроки: {0}, {1}, {2}", st1, ind, numbs));
            }
            return res;
        }

        /// <summary>
        /// Example results: a blank string gives "0"; a list of three PanelLight gives "3"; a list
        /// of one panel with blank full text gives "0".
        /// </summary>
        public string count(PanelLight p, string s, FormProcGeneric proc) {
            object pan = getValueByLink(s, proc, p);
            if (pan == null) return "0";
            if (pan is string) {
                string st1 = pan as string;
                if (string.IsNullOrWhiteSpace(st1)) return "0";
                return "1";
            } else if (pan is List<PanelLight>) {
                List<PanelLight> lst = pan as List<PanelLight>;
                if (lst.Count == 0) return "0";
                // More than one panel returns their number without checking their text; a single
                // panel counts only if it has text.
                if (lst.Count > 1) return lst.Count.ToString();
                string txt = lst[0].getFullText();
                return String.IsNullOrWhiteSpace(txt) ? "0" : "1";
            } else {
                throw new NotImplementedException("по пути вернулась не строка а " + pan.GetType().Name);
            }
        }

        private const string NO_OPERAND = "NO_OPERAND";
        private const char AND = '\u263A';
        private const char OR = '\u263B';

        /// <summary>
        /// Only NO_OPERAND or a result that trims to "true" passes, so " true " from runPure
        /// returns null.
        /// </summary>
        private PanelError createError(string res, PanelLight panelMul1, object[] erText) {
            if (res.Equals(NO_OPERAND)) return null;
            if (res.Trim().Equals("true")) return null;

            PanelError err = new PanelError();
            // A fixed text key; the rule's own texts go in through addObjects.
            err.Text = "осн_текст";
            err.addObjects(erText);
            // erText can mix plain texts and PanelAtrib objects; only the PanelAtrib ones are
            // collected here.
            List<PanelAtrib> pts = erText.Where(ee => ee is PanelAtrib).Select(ee => ee as PanelAtrib).ToList();
            if (pts.Count > 0) {
                // The field path is taken from the first PanelAtrib among the error texts, if
                // there is one.
                err.Path = pts[0].getPath();
            }
            // The whole log so far is attached, including steps from earlier rules evaluated by
            // this instance.
            err.setLog(getLog());
            return err;
        }

        /// <summary>
        /// Trace for "[a] = substring([b], 1, 2)" with p1 at the "(": the nearest token is "=" at
        /// index 4, so the cut text is "= substring"; the leading "=" is stripped and the spaces
        /// are removed, leaving "substring".
        /// </summary>
        private string getFunction(int p1, string s) {
            int max = 0;
            List<int> lst = new List<int>();
            foreach (string ss in startings) {
                lst.Add(s.LastIndexOf(ss, p1));
            }
            lst.Sort();
            max = lst.Last();

            // Every token search returned -1, so the name is cut from the start of the text.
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

        /// <summary>
        /// runPure returns text without any of these operators unchanged, which is how a bare
        /// result such as the "1" from count passes through.
        /// </summary>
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
        /// AppendLine keeps each evaluation step on its own line of the log.
        /// </summary>
        private void log(string s) {
            sb.AppendLine(s);
        }

        /// <summary>
        /// Returns a copy of everything logged so far as one string; later logging does not change
        /// a copy already handed out.
        /// </summary>
        public string getLog() {
            return sb.ToString();
        }

        /// <summary>
        /// Trace for "[a] = 1 and [b] &gt; 2" with values "1" and "0": getBreaked gives "[a] = 1"
        /// and "[b] &gt; 2" with divs AND; the links are replaced; getLogical gives true and false;
        /// calcBoolExpression evaluates " true &amp;&amp; false " and the result is " false ".
        /// </summary>
        private string runPure(PanelLight panelMul1, string testSubstring, FormProcGeneric proc) {
            string[] arr;
            string divs = null;
            if (testSubstring.Contains(" and ") || testSubstring.Contains(" or ")) {
                arr = getBreaked(testSubstring, out divs);
            } else {
                if (!isHasComareOperands(testSubstring)) {
                    return testSubstring;
                }
                arr = new string[] { testSubstring };
            }

            List<bool> res = new List<bool>();
            for (int i = 0; i < arr.Length; i++) {
                // Arithmetic is looked for in the rule outside its [links], before they are replaced
                // by field values, so a hyphen in a value (a date, a hyphenated text) or in a link's
                // path is not taken for a minus.
                string ruleOnly = System.Text.RegularExpressions.Regex.Replace(arr[i], @"\[[^\]]*\]", "");
                // The flag is computed per operand, so one part of an and/or chain can go to the
                // expression engine while another uses the plain operator checks.
                bool hasSlgebra = ruleOnly.Contains("+") || ruleOnly.Contains("-");
                // Each getReplaced call replaces one link; a link that resolves to null ends the
                // whole expression as NO_OPERAND.
                while (arr[i].Contains("[")) {
                    arr[i] = getReplaced(arr[i], panelMul1, proc);
                    if (arr[i].Equals(NO_OPERAND)) return NO_OPERAND;
                }
                log("getLogical: " + arr[i].Trim());
                bool noOperand;
                // The trimmed text must equal "true" or "false" exactly to take the shortcuts at
                // the top of getLogical.
                bool r = getLogical(arr[i].Trim(), hasSlgebra, out noOperand);
                log("getLogical res: " + r.ToString());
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
        /// For res [true, false, true] and divs AND then OR the built text is " true &amp;&amp;
        /// false || true "; which operator binds first is left to engineLib.calcBool.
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

        /// <summary>
        /// Non-numeric text such as "abc" makes int.Parse throw a FormatException, which run's
        /// catch turns into an ERROR entry.
        /// </summary>
        private int parse(string s) {
            if (string.IsNullOrWhiteSpace(s)) throw new NotImplementedException("число из пустой строки. проверить у схематрона может в таких случаях вообще не проверяется условие");
            return int.Parse(s.Trim());
        }

        /// <summary>
        /// Used to trim spaces and single quotes so that 'x' = x compares equal.
        /// </summary>
        private static char[] chArr = new char[] { ' ', '\'' };

        /// <summary>
        /// Example: "'x' = x" has no ordered operator and reaches the last branch, where quotes and
        /// spaces are trimmed and "x" equals "x". Example with arithmetic: "5 = 2 + 3" becomes "5
        /// == 2 + 3" and goes to the engine.
        /// </summary>
        private bool getLogical(string s, bool hasSlgebra, out bool noOperand) {
            noOperand = false;
            if (s.Equals("true")) return true;
            if (s.Equals("false")) return false;

            // A "+" or "-" in the rule itself sends the whole comparison to the expression engine.
            if (hasSlgebra) {
                string ss = s;
                // A lone "=" becomes "==" for the engine; ">=", "<=" and "!=" stay as they are.
                s = System.Text.RegularExpressions.Regex.Replace(s, "(?<![<>!=])=(?!=)", "==");
                object calc = engineLib.calcObject(s);
                if (calc == null) {
                    log("вычисление вернуло null:" + ss + "возвращаем true");
                    // A null result counts as passed.
                    return true;
                }
                if (calc is Boolean) return (Boolean)calc;
                // A non-boolean result falls back to the operator checks below, on the text with
                // "==".
                log(String.Format("вычисление {0} вернуло результат типа {1}, продолжаем стандартно", ss, calc.GetType().Name));
            }

            // The order of these checks matters, because "<" and ">" would also match inside "<="
            // and ">=".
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
                return !trx[0].Trim(chArr).Equals(trx[1].Trim(chArr));
            } else {
                string div = "=";
                // A single "=" splits "a = b" into "a " and " b"; both sides are trimmed with
                // chArr before they are compared as text.
                string[] trx = s.Split(div.ToCharArray());
                return trx[0].Trim(chArr).Equals(trx[1].Trim(chArr));
            }
        }

        /// <summary>
        /// For "10 &gt;= 5" the parts are "10 " and " 5"; parse trims them, and an empty side is
        /// reported by the caller as a missing operand.
        /// </summary>
        private string[] getSplit(string s, string div) {
            s = s.Replace(div, "♥");
            string[] arr = s.Split("♥".ToCharArray());
            return arr;
        }

        /// <summary>
        /// Example: "[a] &gt; 3" with [a] holding "5" becomes "5 &gt; 3". Replace swaps every copy
        /// of the same link, so a link used twice is looked up once.
        /// </summary>
        private string getReplaced(string s, PanelLight pan, FormProcGeneric proc) {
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
            } else if (varx is List<PanelLight>) {
                List<PanelLight> lst = varx as List<PanelLight>;
                string s1 = lst.Any(pl => !String.IsNullOrWhiteSpace(pl.getFullText())) ? "true" : "false";
                s = s.Replace(st, s1);
            } else throw new NotImplementedException(String.Format("путь {0} вернул тип {1}", st, varx.GetType().Name));
            return s;
        }

        /// <summary>
        /// Returns true at the first panel with text; an empty list gives false.
        /// </summary>
        private bool isPanelsHasData(List<PanelMul> lst) {
            foreach (PanelMul p in lst) {
                if (!p.IsEmptyText) return true;
            }
            return false;
        }

        /// <summary>
        /// A path starting "[/" is absolute and resolved through proc; any other path is resolved
        /// relative to the panel.
        /// </summary>
        public object getElementByLink(string sub, FormProcGeneric proc, PanelLight pan) {
            if (sub.StartsWith("[/")) {
                object elem1 = proc.findElementByXpath(sub);
                return elem1;
            }
            object elem = pan.findElementByLink(sub, proc);
            return elem;
        }

        /// <summary>
        /// A relative path returns whatever the panel lookup gives, which getReplaced and count
        /// then handle as a string or a list of panels.
        /// </summary>
        public object getValueByLink(string sub, FormProcGeneric proc, PanelLight pan) {
            if (sub.StartsWith("[/")) {
                // An absolute path must resolve to a PanelAtrib, whose value is returned; a missing
                // element gives null and any other result throws.
                object elem1 = pan.findObjectByXPath(sub, proc);
                if (elem1 == null) return null;
                if (elem1 is PanelAtrib) {
                    return (elem1 as PanelAtrib).Value;
                }
                throw new NotImplementedException();
            }
            object elem = pan.findValueByLink(sub, proc);
            return elem;
        }

        /// <summary>
        /// Example: "a and b or c" becomes "a☺b☻c", Split gives "a", "b" and "c", and the scan
        /// collects divs in order as AND then OR. The split runs before links are replaced, so "
        /// and " inside a field value is never treated as an operator.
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

        /// <summary>
        /// Lets other code inside the assembly add lines to this log.
        /// </summary>
        internal void addLog(string s) {
            log(s);
        }
    }
}
