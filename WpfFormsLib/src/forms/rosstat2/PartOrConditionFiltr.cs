/*
 * Particular control for conditions that mix "and" with at least two " or " occurrences. isMatch
 * recognises this shape, and getResult splits Condition into a bracketed first part and the part
 * after the next "and". It builds a CondiHelper for each part, then checks the rule row by row
 * over the left-side Matr3, only on rows where both helpers say a check is needed.
 */
using WpfFormsLib.classes;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.dirs;
using WpfFormsLib.classes.nabivalka.panelext;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace WpfFormsLib.forms.rosstat2
{
    public class PartWithOrAndAnd : ParticularControlBase
    {
        /// <summary>
        /// Requires a non-blank Condition but inspects Condi1, lower-cased so the test ignores
        /// case; exactly one " or " is rejected.
        /// </summary>
        public override bool isMatch(RsControlHelper3 c)
        {
            if (String.IsNullOrWhiteSpace(c.Condition)) return false;
            string s = c.Condi1.ToLower();
            bool b = s.Contains(" and ") && s.Contains(" or ");
            if (!b) return false;
            Regex r = new Regex(" or ");
            var mm = r.Matches(s);
            if (mm.Count == 1) return false;
            return true;
        }

        public override bool getResult(RsControlHelper3 c)
        {
            return runVariant1(c);
        }

        /// <summary>
        /// For "(a or b) and c or d", s0 is "a or b" after trimming brackets and spaces, and the
        /// rest " and c or d" becomes "c or d" past the "and". The "and" search here is
        /// case-sensitive.
        /// </summary>
        private bool runVariant1(RsControlHelper3 c)
        {
            int iFirstBracket = c.Condition.IndexOf(")");
            string s0 = c.Condition.Substring(0, iFirstBracket).Trim("() ".ToCharArray());
            string s = c.Condition.Substring(iFirstBracket + 1);
            int iSecondBracket = s.IndexOf("and");
            s = s.Substring(iSecondBracket + 3).Trim();
            string sgn1; var lst1 = c.breakByPredicates(s0, out sgn1);
            var helper1 = new CondiHelper(lst1, sgn1, c.Fault, c.resolvePair);

            string sgn2; var lst2 = c.breakByPredicates(s, out sgn2);
            var helper2 = new CondiHelper(lst2, sgn2, c.Fault, c.resolvePair);
            string ru = c.Rule;
            object oleft, oright; string sgn;
            c.resolvePair(ru, out oleft, out oright, out sgn, null);
            CompareItem compItem = new CompareItem(oleft, oright, sgn, c.Fault);
            var m = oleft as Matr3;
            // resFull starts true and any failing checked row clears it, so every row is visited;
            // if no row needs checking the result is true.
            bool resFull = true;
            m.processEveryRow((string v, string rowCode, int r, int c1, Matr3 mm)=>
            {
                bool b1 = helper1.isNeedToCheck(r, c1, rowCode, c.logger,c.precision, mm);
                bool b2 = helper2.isNeedToCheck(r, c1, rowCode, c.logger, c.precision, mm);
                if (b1 && b2)
                {
                    var f = compItem.getSecondValue(r, c1, compItem.obj);
                    string s1; object s2;
                    compItem.normalizeStrings(v, f, out s1, out s2);
                    bool rez = compItem.compare1(s1, s2, c.precision, c.logger, compItem.sgn);
                    if (!rez) resFull = false;

                }
            });
            return resFull;
        }
    }
}
