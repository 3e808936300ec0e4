/*
 * Splits an arithmetic expression into its top-level operands, storing matching lists of function
 * names and operand texts plus the string of top-level signs between them. Parsing happens in the
 * constructor, so a malformed expression throws there. Operand text keeps nested calls and
 * brackets unparsed, leaving them to be processed later. MyExtraPropAttribute, the marker
 * ExtraProcessor looks for, is declared here as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CommonLib;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// Carries no data; ExtraProcessor selects the properties tagged with it for saving and
    /// loading.
    /// </summary>
    public class MyExtraPropAttribute : Attribute
    {

    }

    public class FuncsInfo
    {
        const String SGNS_BASE = "+-/*";
        private string orig;
        public string sgns1 { get; set; }

        private List<String> funcs = new List<String>();
        private List<Object> inners = new List<Object>();

        public FuncsInfo(String s)
        {
            init(s);
            cutOperands1(s, FuncsInfo.SGNS_BASE);
        }

        private void init(string s)
        {
            orig = s;
        }

        public string Original
        {
            get
            {
                return orig;
            }
        }

        void cutOperands1(String s, String signs)
        {
            s = s.Trim();

            // Such a number becomes one operand with an empty function name, so its leading minus
            // is not counted as a sign.
            if (Matr.IsSimplyNegativeDouble(s))
            {
                addInner(s);
                this.addFunc("");
            }
            else if (s.StartsWith("[") && s.EndsWith("]") && isSingleRef(s))
            {
                // A single reference such as "[1][7][3]" is kept whole as one operand.
                addInner(s);
                this.addFunc("");
            }
            else
            {
                 // Example "sum(a)+b": at '(' "sum" is added as a function name; at the matching
                 // ')' "a" becomes its operand; at '+' the sign is recorded with no pending text;
                 // at the end "b" is added with an empty name, giving funcs ["sum", ""], inners
                 // ["a", "b"] and sgns1 "+".
                 sgns1 = "";
                 String a = "";
                 Stack<char> st = new Stack<char>();
                 String girld = @"({";
                 String girrd = @")}";
                 for (int i = 0; i < s.Length; i++)
                 {
                     char c = s[i];
                     a += c;

                     if (girld.Contains(c))
                     {
                         if (st.Count == 0)
                         {
                             this.addFunc(a.Trim(c));
                             a = "";
                         }
                         // Each opener pushes the closer it expects, so only that closer can end
                         // the group.
                         if (c == '(') st.Push(')');
                         else st.Push('}');
                     }

                     // Nested groups stay in the text: for "f(g(x))" the inner ')' only pops a
                     // level, and the outer one stores "g(x)" as f's operand.
                     if (girrd.Contains(c) && st.Count > 0 && c == st.Peek())
                     {
                         st.Pop();
                         if (st.Count == 0)
                         {
                             String b = a.Trim();
                             String b1 = b.Substring(0, b.Length - 1);
                             this.addInner(b1);
                             a = "";
                         }
                     }


                     if (signs.Contains(c) && st.Count == 0)
                     {
                         sgns1 += c;
                         
                         // Trimming the sign off the accumulated text leaves the operand before
                         // it; it is empty right after a bracket group, whose operand was already
                         // stored.
                         String b1 = a.Trim(c).Trim();
                         if (!String.IsNullOrWhiteSpace(b1))
                         {
                             this.addFunc("");
                             this.addInner(b1);
                         }
                         a = "";
                     }
                 }

                 if (a.Trim().Length > 0)
                 {
                     this.addFunc("");
                     this.addInner(a.Trim());
                 }

                 if (funcs.Count != inners.Count) throw new Exception("Не совпадает количество функций и их параметров в выражении [" + s + "]");
                 // Top-level operands must number one more than the signs: "a*-b" gives two
                 // operands but the signs "*-", so it throws.
                 if (sgns1.Length != funcs.Count - 1) throw new Exception("Не соответствует число арифметических знаков верхнего уровня числу операндов в выражении [" + s + "]");
            }

        }

        public override string ToString()
        {
            return String.Format("{0}, Funcs: {1}, Inners:{2}, sgns: {3}", this.GetType().Name, funcs.Count, inners.Count, sgns1);
        }

        /// <summary>
        /// "[1]+[2]" returns false because the '+' lies at depth 0, so such a text goes through the
        /// general split instead.
        /// </summary>
        private static bool isSingleRef(string s)
        {
            // A reference such as "[1][7][3]" may hold signs inside its brackets; only a sign
            // outside them joins two references.
            int depth = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '[') depth++;
                else if (s[i] == ']') depth--;
                else if (depth == 0 && SGNS_BASE.IndexOf(s[i]) != -1) return false;
            }
            return true;
        }

        /// <summary>
        /// Joins the names with " | " for display; empty names show up as blank slots.
        /// </summary>
        public String Funcs1
        {
            get
            {
                String[] a = funcs.Select(f => f).ToArray();

                return String.Join(" | ", a);
            }

        }

        public String Inners1
        {
            get
            {
                String[] a = inners.Select(f => f.ToString()).ToArray();

                return String.Join(" | ", a);
            }

        }

        /// <summary>
        /// Returns the live list, just as getFuncs does, so callers that change it change this
        /// object.
        /// </summary>
        public List<string> Funcs
        {
            get
            {
                return funcs;
            }

            
        }

        public List<object> Inners
        {
            get
            {
                return inners;
            }
        }

        public List<String> getFuncs()
        {
            return funcs;
        }

        public List<Object> getInners()
        {
            return inners;
        }

        public void addFunc(String s)
        {
            funcs.Add(s);
        }

        /// <summary>
        /// Operands are stored as strings even though the list holds objects; Inners1 calls
        /// ToString on each one, so a null entry would make it throw.
        /// </summary>
        public void addInner(String s)
        {
            inners.Add(s);
        }
    }
}
