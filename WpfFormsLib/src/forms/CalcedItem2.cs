/*
 * Computes, checks and evaluates conditional-required formulas for single form fields. init picks
 * the formula text for the requested CalcType and strips its prefix flags. It also replaces
 * countPanels(...) calls with counts and collects the [bracketed] field references and sum(...)
 * references into mapTextBoxes and mapSums. calc, check and condiReqRes then copy the formula,
 * substitute current values through getResult and evaluate the result with engineLib; the outcome
 * is written into the field or turned into an ErrorItem. init must run first, because the other
 * entry points read the maps and flags it fills. Static helpers at the end run the same steps for
 * one field from a PanelNabivalka, with a separate proc2018_hierar path built on CalcedUni and
 * Evaluator2018.
 */
namespace WpfFormsLib.forms
{
    using CommonLib.util;
    using Jint;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using WpfFormsLib.classes;
    using WpfFormsLib.classes.fake;
    using WpfFormsLib.classes.nabivalka;
    using WpfFormsLib.classes.nabivalka.panelext;
    using WpfFormsLib.forms.calc;
    using WpfFormsLib.classes.fake.boxes;
    using CommonLib.forms;
    using Newtonsoft.Json.Linq;
    using System.Xml.XPath;
    using System.Windows.Documents;
    using System.Xml.Schema;
    using System.Windows.Ink;

    /// <summary>
    /// Each instance holds one formula for one field (tb), the controls that formula references,
    /// and the flags parsed from its prefixes. Calced, Resolved, Checked and CondiReqed report the
    /// progress of this instance only.
    /// </summary>
    public class CalcedItem2 : CalcedItemGeneric
    {
        /// <summary>
        /// Key is the text found inside sum(...) by getRefsOfSums; value is every TextBox1 whose
        /// values are added together for that key.
        /// </summary>
        protected Dictionary<string, List<TextBox1>> mapSums = new Dictionary<string, List<TextBox1>>();
        /// <summary>
        /// Key is the reference exactly as it appears in the formula, brackets and _DEF1/_MODULE
        /// markers included, so StringBuilder.Replace on the key puts the value straight into the
        /// formula copy.
        /// </summary>
        protected Dictionary<string, IEditableAtrib> mapTextBoxes = new Dictionary<string, IEditableAtrib>();
        /// <summary>
        /// Raw sum references in formula order, possibly with duplicates; getListOfListSums removes
        /// the duplicates when it builds mapSums.
        /// </summary>
        protected List<string> listRefsOfSums;
        /// <summary>
        /// When non-null, this is the context element for countPanels lookups and the starting
        /// point of the parent chain used for ".." paths; when null, getParentalFromComplexPath
        /// starts from tb instead.
        /// </summary>
        protected FrameworkElement panel = null;
        /// <summary>
        /// When true, isOnlyEmptiness returns false at once, so calc always evaluates the formula
        /// even if every reference is empty.
        /// </summary>
        protected bool isNotEmpty = false;
        /// <summary>
        /// Set by the "gz" prefix: calc replaces any negative result with symbolZero.
        /// </summary>
        private bool moreThanZero = false;
        /// <summary>
        /// Set by the "gez" prefix: calc replaces a negative result or an exact "0" with
        /// symbolZero.
        /// </summary>
        private bool moreOrEqualZero = false;
        protected bool calced = false;
        protected bool resolved = false;
        protected IEditableAtrib tb;
        protected TabControl tabMain;
        protected TabControl tabCurr;
        /// <summary>
        /// When true, empty referenced fields get default values ("0" for date pickers,
        /// DefaultEmptyValue for text boxes). When false, substitution stops and calc leaves the
        /// field unchanged.
        /// </summary>
        protected bool canCalcEmpty;
        protected FrameworkElement feRoot;
        protected FormProcGeneric proc;
        /// <summary>
        /// Working copy of the formula. init, javaReplace, getRefsOfSums and prepareFormulaToCheck
        /// all rewrite it in place, so its content depends on which of them have already run.
        /// </summary>
        protected string formula;
        /// <summary>
        /// Function-call prefix that javaReplace expands into a number before any references are
        /// collected.
        /// </summary>
        private const string COU = "countPanels(";
        const string SUM = "sum";
        private string calcRes;
        public const string WRONG_VALUE = "Неверное значение";

        private bool _checked = false;
        private bool _condiReqed = false;

        private bool isMoveAsIs = false;

        /// <summary>
        /// Text written instead of negative (or zero, for gez) results; taken from the character
        /// right after the gz/gez prefix.
        /// </summary>
        private string symbolZero = "0";
        /// <summary>
        /// JavaScript prelude that getResult places before every evaluated expression. getResult
        /// also appends an isAbnUL() definition to this field each time it runs.
        /// </summary>
        private string  prev = @"
function test(s)
{
return '-' + s+'-';
 
}

function nomore(p1,p2)
{
    if (p1>p2)
    {
        return p2;
    }
    else
    {
        return p1;
    }
}


";

        /// <summary>
        /// Set by the "z" prefix: when all references are empty, calc writes "0" without evaluating
        /// anything.
        /// </summary>
        private bool zeroIfAllEmpty = false;

        public static string TestString = "1{a10},{a20}2";

        public CalcedItem2()
        {
        }

        /// <summary>
        /// Stores the field, the root element used for plain-id lookups, the form processor and the
        /// main tab control. tabCurr becomes the tab nearest to the field, and relative paths are
        /// resolved against it.
        /// </summary>
        public CalcedItem2(IEditableAtrib t1, FrameworkElement feRoot1, FormProcGeneric proc1, TabControl tabMain1)
            : base(t1, feRoot1, proc1)
        {
            this.tabMain = tabMain1;
            this.tb = t1;
            this.feRoot = feRoot1;
            this.proc = proc1;
            
            this.tabCurr = TabControl1.getNearestTab(this.tb as FrameworkElement);
        }

        /// <summary>
        /// When true, a CALC init switches off AutoActive on the field's parent panel. calc
        /// switches it back on once a non-empty result is written.
        /// </summary>
        protected virtual bool IsClearAuto
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Virtual so that subclasses can supply the calculation formula from somewhere other than
        /// tb.Formula.
        /// </summary>
        protected virtual string getFormula1()
        {
            return this.tb.Formula.Trim();
        }

        public virtual ErrorItem init(CalcType ct)
        {
            return init(ct,-1);
        }

        /// <summary>
        /// ind selects an entry of TextBox1.checkList for CHECK; -1 means tb.Check. Any exception
        /// during parsing is turned into an ErrorItem rather than thrown.
        /// </summary>
        public virtual ErrorItem init(CalcType ct, int ind)
        {
            try
            {
                // For CALC, custom: formulas are not parsed here; calc and updateResolve pass them
                // straight to proc.calcCustomFormula.
                if (ct == CalcType.CALC && tb.Formula.StartsWith("custom:"))
                {
                    return null;
                }

                logToInner("===== " + ct.ToString());

                // The field is emptied and marked uncalculated before parsing. If parsing or a
                // later evaluation stops early, the field stays empty rather than keeping an old
                // result.
                if (ct == CalcType.CALC)
                    tb.setText("");

                // The cast to TextBox1 assumes a CALC target is a TextBox1; getParentalPanel may
                // return null, and then nothing is switched off.
                if (ct == CalcType.CALC && IsClearAuto)
                {
                    PanelMul p = (tb as TextBox1).getParentalPanel();

                    if (p != null)
                    {
                        p.AutoActive = false;
                    }
                }

                if (ct == CalcType.CALC) tb.Calced = false;


                // CALC reads getFormula1, CHECK reads tb.Check or checkList[ind], and any other
                // type reads tb.CondiReq.
                if (ct == CalcType.CALC)
                {
                    formula = getFormula1();
                }

                else if (ct == CalcType.CHECK)
                {
                    if( ind==-1) formula = tb.Check.Trim();
                    else formula=(tb as TextBox1).checkList[ind];
                }
                else formula = tb.CondiReq.Trim();


                logToInner("formula: " + formula);

                // Prefixes are removed in a fixed order: gz or gez, then z, then e, then ~. For
                // example, "gz- [a]-[b]" sets moreThanZero, makes symbolZero "-" and leaves
                // "[a]-[b]".
                if (formula.StartsWith("gz"))
                {
                    moreThanZero = true;

                    symbolZero = formula[2].ToString().Trim();

                    formula = formula.Remove(0, 3).Trim();
                }

                // Example: "gez0 [a]-[b]" sets moreOrEqualZero and symbolZero "0", and removes
                // four characters, which leaves "[a]-[b]".
                if (formula.StartsWith("gez"))
                {
                    moreOrEqualZero = true;

                    symbolZero = formula[3].ToString().Trim();

                    formula = formula.Remove(0, 4).Trim();
                }


                // The z check runs after the gz/gez removal, so a formula such as "gz- z [a]" gets
                // both flags.
                if (formula.StartsWith("z"))
                {
                    zeroIfAllEmpty = true;
                    formula = formula.Remove(0, 1).Trim();
                }

                // Default rule: without * or /, an empty field can be replaced by its default
                // value. For example, "[a]+[b]" gives true and "[a]*[b]" gives false unless the e
                // prefix follows.
                canCalcEmpty = !formula.Contains("*") && !formula.Contains("/");

                // The "e" prefix forces empty values to be allowed even when the formula
                // multiplies or divides.
                if (formula.StartsWith("e"))
                {
                    canCalcEmpty = true;
                    formula = formula.Remove(0, 1).Trim();
                }

                // With "~", getResult returns the substituted text as it is, without JavaScript
                // evaluation, and calc writes that text into the field.
                if (formula.StartsWith("~"))
                {
                    isMoveAsIs = true;
                    formula = formula.Remove(0, 1).Trim();
                }

                // Check and conditional-required formulas always allow empty references, whatever
                // the prefixes say.
                if (ct != CalcType.CALC) canCalcEmpty = true;


                // countPanels expansion and the custom JavaScript step must run first, because
                // reference collection scans the rewritten formula text.
                javaReplace();

                List<string> list = getTextBoxesStrings(formula);

                // mapTextBoxes must be filled before mapSums, because getListOfListSums
                // substitutes bracketed references inside sum paths through replaceTextBoxes,
                // which reads mapTextBoxes.
                mapTextBoxes = getMapTextBoxes(list);

                logToInner("текстбоксов: " + mapTextBoxes.Count.ToString());

                // getRefsOfSums passes formula by ref to CommonUtils.getSpecialTags, so the
                // formula text after this call is whatever that helper leaves.
                listRefsOfSums = getRefsOfSums();

                mapSums = getListOfListSums(listRefsOfSums);

                logToInner("сумм: " + mapSums.Count.ToString());

                return null;
            }
            catch (Exception ex)
            {
                // The message carries the CalcType in square brackets and the exception text; the
                // exception itself is kept on the ErrorItem for later display.
                ErrorItem err = getErrorItem(ex, formula, ct);
                return err;
            }
        }


        /// <summary>
        /// A panel counts when getAllText returns anything other than whitespace. Three panels with
        /// one blank give "2", returned as text so it can be spliced into the formula.
        /// </summary>
        private string getCountOfNonEmptyPanels(List<PanelMul> list)
        {
            int count = 0;
            foreach (PanelMul item in list)
            {
                string s = item.getAllText();

                if (!string.IsNullOrWhiteSpace(s)) count++;
            }

            return count.ToString();
        }

        /// <summary>
        /// Collects every PanelMul child of p's parent Panel whose TagName equals p's, p itself
        /// included.
        /// </summary>
        private List<PanelMul> getPanelsByTagname(PanelMul p)
        {
            List<PanelMul> res = new List<PanelMul>();

            Panel par = p.Parent as Panel;

            foreach (var item in par.Children)
            {
                if ((item is PanelMul) && (item as PanelMul).TagName==p.TagName)
                {
                    res.Add(item as PanelMul);
                }
            }

            return res;
        }

        /// <summary>
        /// Each pass replaces the first countPanels(...) call with a number, until no call is left.
        /// For example, "countPanels(THIS)+1" with two non-empty sibling panels out of three
        /// becomes "2+1".
        /// </summary>
        protected void javaReplace()
        {
            while (formula.Contains(COU))
            {
                int startIndex = formula.IndexOf(COU, 0);

                int xpath1 = startIndex + COU.Length;

                // The argument ends at the first ")" after the call start, so an argument cannot
                // itself contain ")".
                int endIndex = formula.IndexOf(")", startIndex + 1);

                string xpath = formula.Substring(xpath1, endIndex - xpath1);
                
                
                object o;

                // THIS means the panels that share a TagName with panel. Any other argument goes
                // to proc.findObjectByXpathFromElement, and only a List<PanelMul> or null result
                // is accepted.
                if (xpath.Trim() == "THIS")
                {
                    List<PanelMul> listPnl = getPanelsByTagname(panel as PanelMul);
                    o = listPnl;
                }
                else
                {
                    o = proc.findObjectByXpathFromElement(xpath, panel);
                }
                

                // A null result counts as an empty list of panels, so the count is 0.
                if (o == null || o is List<PanelMul>)
                {

                    List<PanelMul> list = o as List<PanelMul>;

                    // The call and its parentheses are cut out, and the count is put in their
                    // place before the loop searches again.
                    string ss = list == null ? "0" : getCountOfNonEmptyPanels(list);

                    string b = formula.Substring(0, startIndex);
                    string e = formula.Substring(endIndex + 1);

                    formula = b + ss + e;
                }
                else
                {
                    throw new Exception(string.Format("ссылка ({0}) в аргументе функции {1} должна возвращать список панелей а не {2}",
                        xpath, COU, o.GetType().Name));
                }
            }

            // After expansion, the formula is passed to proc.getCustomJava as a builder, and
            // whatever the builder holds afterwards becomes the formula.
            StringBuilder sb = new StringBuilder(formula);

            proc.getCustomJava(sb);

            formula = sb.ToString();
        }


        public override string ToString()
        {
            return this.GetType().Name + "; " + formula;
        }

        /// <summary>
        /// Builds an error linked to tb, with the CalcType in brackets followed by the exception
        /// message.
        /// </summary>
        protected ErrorItem getErrorItem(Exception ex, string formula1, CalcType ct)
        {
            string s = ct.ToString();

            ErrorItem err = ErrorItem.create(tb as UIElement, "[" + s + "] ошибка разбора формулы : " + ex.Message);
            err.Exception = ex;

            return err;
        }

        /// <summary>
        /// Replaces every bracketed reference in sb1 with its current value. Returns false to stop
        /// the calculation when a required value is empty or a number cannot be parsed.
        /// StringBuilder.Replace replaces every occurrence of the key, so a repeated reference gets
        /// the same value.
        /// </summary>
        private bool replaceTextBoxes(StringBuilder sb1)
        {
            logToInner("обработка атрибутов...");

            foreach (KeyValuePair<string, IEditableAtrib> kvp in mapTextBoxes)
            {
                string val;

                // A date picker contributes "0" when empty and empty values are allowed; otherwise
                // it contributes its text.
                if (kvp.Value is DatePicker1)
                {
                    DatePicker1 dp1 = kvp.Value as DatePicker1;

                    if (dp1.IsEmpty)
                    {
                        if (canCalcEmpty)
                        {
                            val = "0";
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        val = dp1.getText();
                    }

                    sb1.Replace(kvp.Key, val);
                }
                else
                {

                    TextBox1 tb1 = kvp.Value as TextBox1;


                    // Blocked fields count as empty. DefaultEmptyValue is "1" for references
                    // marked _DEF1 in getMapTextBoxes.
                    if (tb1.Blocked || tb1.IsEmpty)
                    {
                        if (canCalcEmpty)
                        {
                            val = tb1.DefaultEmptyValue;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // String types, and fields without a restriction base type, are put in as
                        // trimmed text with no numeric parsing.
                        if (tb1.getIsStringOrNormalizedBaseType() || string.IsNullOrWhiteSpace(tb1.RestrBaseType))
                        {
                            val = tb1.getText().Trim();
                        }
                        else if (tb1.IsNonEmptyDEcimalBase)
                        {
                            // Decimal fields are parsed to double and written back with a dot. For
                            // example, "1,5" becomes 1.5, which is printed as "1.5" even under a
                            // culture that uses a comma.
                            string s2 = tb1.getText();
                            double? d = CommonUtils.getDoubleOrNull(s2);
                            if (d == null)
                                return false;
                            val = ((double)d.Value).ToString().Replace(",", ".");
                        }
                        else
                        {
                            string s2 = tb1.getText().Trim();

                            long i2;

                            try
                            {
                                // Any remaining base type must parse as long. A value such as
                                // "12.3" stops the calculation and logs the raw text.
                                if (!long.TryParse(s2, out i2))
                                {
                                    logToInner("НЕ УДЕТСЯ ПРИВЕСТИ К ТИПУ LONG(так определилось поле): " + s2);
                                    return false;
                                }
                            }
                            catch (Exception ex)
                            {
                                // The message names the field's TagName and the TagName of its
                                // tab's main panel, or "[border]" when that panel is not a
                                // PanelMul.
                                TabItem ti = FormProcGeneric.getTabItemByElement(tb as FrameworkElement);

                                FrameworkElement panelMain = proc.getMainElementOfTabItem(ti);

                                string mainStr = "[border]";

                                if (panelMain is PanelMul) mainStr = (panelMain as PanelMul).TagName;

                                throw new Exception("неверное значение: " + s2 + ", поле TagName: " + tb.TagName + "(" + mainStr + ")" + ", formula: " + tb.Formula, ex);
                            }

                            val = i2.ToString();
                        }

                        // For _MODULE references the sign is dropped, so "-7" is used as "7".
                        if (tb1.isModuleCalc)
                        {
                            if (val.StartsWith("-")) val = val.Remove(0, 1);
                        }

                        // Negative values are wrapped so that "10-[a]" with a = -3 becomes
                        // "10-(-3)" instead of "10--3".
                        if (val.StartsWith("-")) val = "(" + val + ")";
                    }

                    sb1.Replace(kvp.Key, val);
                }
            }

            return true;
        }


        /// <summary>
        /// Replaces each "sum(key)" in sb1 with the total of its boxes. It stops with err2 when a
        /// box's own check fails, and stops quietly, with the field marked calculated, when every
        /// box is empty and empty values are not allowed.
        /// </summary>
        private bool replaceSums(StringBuilder sb1, out ErrorItem err2)
        {
            err2 = null;

            if (mapSums.Count > 0) logToInner("обработка сумм...");


            foreach (KeyValuePair<string, List<TextBox1>> kvp in mapSums)
            {
                string sumRes;

                ErrorItem err = getSumFromList(kvp.Value, out sumRes);

                if (err != null)
                {
                    err2 = err;
                    return false;
                }


                // An empty sumRes comes only from getSumFromList when no box has a value and
                // canCalcEmpty is false.
                if (string.IsNullOrWhiteSpace(sumRes))
                {
                    finishCalced();
                    return false;
                }

                // Negative totals are wrapped in parentheses for the same reason as single values,
                // for example "5-(-2)".
                if (sumRes.StartsWith("-")) sumRes = "(" + sumRes + ")";

                string find = SUM + "(" + kvp.Key + ")";

                sb1.Replace(find, sumRes);
            }


            if (mapSums.Count > 0) logToInner("после обработки сумм: " + sb1.ToString());

            return true;
        }

        /// <summary>
        /// Builds the final expression from a copy of formula, so the parsed formula can be
        /// evaluated again. On success res2 holds either the substituted text (for ~) or the engine
        /// result.
        /// </summary>
        private bool getResult(out ErrorItem err2, out object res2)
        {
            res2 = null;
            err2 = null;


            StringBuilder sb1 = new StringBuilder(formula);

            logToInner("начальная формула: " + formula);

            // Sums are replaced before single references. A sum key can contain a bracketed
            // reference, and if that reference were replaced first, the "sum(key)" text would no
            // longer match.
            bool res = replaceSums(sb1, out err2);

            if (!res)
            {
                logToInner("обработка формулы прекращена");
                finishCalced();
                return false;
            }

            res = replaceTextBoxes(sb1);

            if (!res)
            {
                logToInner("обработка формулы прекращена");
                finishCalced();
                return false;
            }

            string res1 = sb1.ToString();

            logToInner("выражение к вычислению: " + res1);

            // With the ~ prefix the substituted text itself is the result; no JavaScript runs.
            if (isMoveAsIs)
            {
                res2 = res1;

                return true;
            }


            // isUl() is lowercased so that JavaScript sees true or false rather than True or
            // False.
            prev += $" function isAbnUL() {{ return {proc.getAbn().isUl().ToString().ToLower()}; }} ";

            res1 = prev + res1;

            // A null result from engineLib.calcObject counts as an evaluation failure; the error
            // carries the full expression, prelude included.
            object o = engineLib.calcObject(res1);

            if (o == null)
            {
                engineLib.log("результат: NULL", false);

                logToInner("результат: NULL");

                finishCalced();
                ErrorItem err = ErrorItem.create(tb as UIElement, "ошибка вычисления выражения " + res1);

                err2 = err;

                return false;
            }

            logToInner(string.Format("результат вычисления: {0} ({1})", o, o.GetType().Name));

            res2 = o;

            return true;
        }

        /// <summary>
        /// Flow: custom: formulas go to proc.calcCustomFormula. If every reference is empty, a
        /// fixed value may be written. Otherwise the result is evaluated, formatted to the field's
        /// type, clamped by gz/gez and written; a non-empty result also activates the parent
        /// panels.
        /// </summary>
        public override ErrorItem calc()
        {
            logToInner("calc...");

            // The custom result is written as returned, and the field is marked calculated only
            // when no error comes back.
            if (tb.Formula.StartsWith("custom:"))
            {
                ErrorItem err;
                string resCustom = proc.calcCustomFormula(tb, out err);

                if (err != null) return err;

                tb.setText(resCustom);

                finishCalced();
                return null;
            }

            TextBox1 t22 = tb as TextBox1;

            // This branch is taken only when references exist and all of them are empty with
            // default "0"; the field already holds "" from init.
            bool empt = isOnlyEmptiness();

            if (empt)
            {
                // Without the z prefix, a value is written only for a Required field whose first
                // parent panel is AutoActive or Required. That value is symbolZero for gz/gez, ""
                // for ~, and "0" otherwise.
                if (zeroIfAllEmpty)
                {
                    t22.setText("0");
                }
                else if (t22.Required)
                {
                    List<PanelMul> listPanels = t22.getParentsList();

                    if (listPanels.Count > 0 && (listPanels[0].AutoActive || listPanels[0].Required))
                    {
                        string val;
                        if (moreThanZero || moreOrEqualZero) val = symbolZero;
                        else
                        {
                            if (isMoveAsIs) val = "";
                            else val = "0";
                        }                        

                        t22.setText(val);
                    }
                }

                finishCalced();
                return null;
            }

            ErrorItem err2;
            object res2;

            bool res = getResult(out err2, out res2);

            if (res == false) return err2;

            engineLib.log(res2.ToString(), false);

            // Integer fields round with AwayFromZero: 2.5 gives "3" and -2.5 gives "-3", where the
            // default banker's rounding would give 2 and -2.
            if (t22.IsNonEmptyIntegerBase && res2 is double)
            {
                double d = (double)res2;

                double dRes = Math.Round(d, 0, MidpointRounding.AwayFromZero);//https://learn.microsoft.com/en-us/dotnet/api/system.math.round?view=net-8.0#system-math-round(system-double-system-int32-system-midpointrounding)

                calcRes = CommonUtils.ToLongString(dRes); ;
            }
            else
            {
                if (res2 is double)
                {
                    // For decimal results the field's fractionDigits facet, if there is one, sets
                    // the number of places. With 2 places, 3.14159 becomes "3.14" and 1.125
                    // becomes "1.13". Without a facet, the full value is printed with a dot.
                    XmlSchemaFractionDigitsFacet facet = t22.getFractionFacet();

                    if (facet == null)
                    {
                        calcRes = CommonUtils.ToLongString((double)res2).Replace(",", ".");
                    }
                    else
                    {
                        double value = (double)res2;

                        int decDigits = int.Parse(facet.Value);

                        double final = Math.Round(value, decDigits, MidpointRounding.AwayFromZero);

                        calcRes = CommonUtils.ToLongString(final).Replace(",", ".");
                    }
                }
                else calcRes = res2.ToString().Replace(",", ".");
            }

            // Clamping works on the formatted text, so "-5" becomes symbolZero under gz, and "-5"
            // or "0" becomes symbolZero under gez.
            if (moreThanZero && calcRes.StartsWith("-"))
            {
                calcRes = symbolZero;
            }

            if (moreOrEqualZero && (calcRes.StartsWith("-") || calcRes=="0"))
            {
                calcRes = symbolZero;
            }

            t22.setText(calcRes);

            // Only a non-empty result switches AutoActive on again for the parent panels, after
            // init switched it off.
            if (!string.IsNullOrWhiteSpace(calcRes))
            {
                (t22).processParentalPanel((p) =>
                {
                    p.AutoActive = true;
                });
            }

            finishCalced();
            return null;
        }

        public IEditableAtrib Tb
        {
            get
            {
                return tb;
            }
        }

        public Dictionary<string, IEditableAtrib> getMapTextBoxes()
        {
            return mapTextBoxes;
        }

        /// <summary>
        /// Resolves each distinct sum reference to its list of boxes. Duplicates in listRefsOfSums
        /// are skipped because the key is already present.
        /// </summary>
        protected Dictionary<string, List<TextBox1>> getListOfListSums(List<string> listRefsOfSums)
        {
            Dictionary<string, List<TextBox1>> mapResult = new Dictionary<string, List<TextBox1>>();

            foreach (string s in listRefsOfSums)
            {
                if (mapResult.ContainsKey(s)) continue;

                string s1 = s;

                // Bracketed parts of a sum path are replaced with current field values before
                // lookup, so a path can depend on a field's content. The result of
                // replaceTextBoxes is not checked here.
                if (s1.Contains("["))
                {
                    StringBuilder sb = new StringBuilder(s1);

                    replaceTextBoxes(sb);

                    s1 = sb.ToString();
                }

                // Each summed box gets setInitialCalced, just as single references do in
                // getMapTextBoxes.
                List<TextBox1> l = getArray(s1);

                for (int i = 0; i < l.Count; i++)
                {
                    setInitialCalced(l[i]);
                }

                mapResult.Add(s, l);
            }

            return mapResult;
        }


        /// <summary>
        /// Counts ".." segments anywhere in the split path; for example, "..\..\fld" gives 2.
        /// </summary>
        public static int getCountOfParents(string[] sarr)
        {
            string[] sarr1 = sarr.Where(a => a.Trim() == "..").ToArray();

            return sarr1.Length;
        }


        /// <summary>
        /// Turns a backslash path into the element or elements in which the last part is looked up,
        /// and returns that last part as restPath. It returns null only when a section or panel
        /// lookup finds nothing.
        /// </summary>
        private List<FrameworkElement> getParentalFromComplexPath(string s1, out string restPath)
        {
            TabControl tabCurr1 = tabCurr;

            // A leading backslash makes section lookups start from the main tab control rather
            // than the field's own tab.
            if (s1.StartsWith("\\"))
            {
                tabCurr1 = tabMain;
                s1 = s1.Remove(0,1);
            }


            FrameworkElement father;

            restPath = "";

            string[] sarr = s1.Split(new[] { '\\' });
            int cntParents = getCountOfParents(sarr);

            // ".." climbs the parent chain of panel, or of tb when panel is null. n levels pick
            // pp[n-1], and restPath is the path after the first n segments. For example,
            // "..\..\a\b" picks pp[1] with restPath "a\b".
            if (cntParents > 0)
            {
                List<PanelMul> pp;

                if (panel != null)
                {
                    pp = proc.getParentalsChain(null, panel,true);
                }
                else pp = proc.getParentalsChain(null, tb as FrameworkElement,true);

                // Climbing more levels than there are parent panels throws, and init reports that
                // as a parse error.
                if (cntParents > pp.Count) throw new Exception(string.Format("количество уровней вверх ({0}) в пути {1} не соответствует количеству родительских панелей ({2})", cntParents, s1, pp.Count));

                PanelMul fatherPanel = pp[cntParents - 1];

                father = fatherPanel;

                restPath = getRestOfPath(sarr, cntParents);

                List<FrameworkElement> r3 = new List<FrameworkElement>();

                r3.Add(father);

                return r3;
            }
            else
            {
                // titul, _tab_ and this each take the second segment as restPath and use, in that
                // order, proc.PageFirst, the current tab, and getPanelAsThisElement.
                if (sarr[0].Trim() == "titul")
                {
                    restPath = sarr[1];
                    father = proc.PageFirst;
                }
                else if (sarr[0].Trim() == "_tab_")
                {
                    restPath = sarr[1];
                    father = tabCurr;
                }
                else if (sarr[0].Trim() == "this")
                {
                    restPath = sarr[1];

                    father = getPanelAsThisElement();
                } else
                {
                    // Any other first segment is looked up as a section or panel under the chosen
                    // tab. All matches are returned at once, with the last segment as restPath.
                    List<PanelMul> l = proc.getRazdelOrPanelById(tabCurr1,sarr);

                    if (l==null || l.Count==0) return null;

                    restPath = sarr.Last();
                    
                    List < FrameworkElement > nr=new List<FrameworkElement>(l);

                    return nr;
                }
            }


            // A clonable panel stands for all of its copies, so the siblings with the same TagName
            // are returned and references fan out over every copy.
            if (!(father is PanelMul) || !((father as PanelMul).IsClonable))
            {
                List<FrameworkElement> r3 = new List<FrameworkElement>();

                r3.Add(father);

                return r3;
            }
            else
            {
                PanelMul fatherPanel = father as PanelMul;

                FrameworkElement father1;

                // Copies of a top-level panel are searched from the tab control; copies of a
                // nested panel are searched from its parent Panel.
                if (proc.IsPanelTopLevel(fatherPanel))
                {
                    father1 = FormProcGeneric.getTabControlByElement(fatherPanel);
                }
                else father1 = father.Parent as Panel;

                PanelMul[] pp = proc.findPanelMulByTagname1(father1,fatherPanel.TagName);

                List<FrameworkElement> r = pp.Select(p => (FrameworkElement)p).ToList();

                return r;
            }
        }


        /// <summary>
        /// Returns null here; subclasses can supply the panel that a "this\..." path refers to.
        /// </summary>
        protected virtual PanelMul getPanelAsThisElement()
        {
            return null;
        }

        /// <summary>
        /// Resolves each distinct bracketed reference to one control. A missing control throws, and
        /// init reports the exception as an ErrorItem.
        /// </summary>
        protected Dictionary<string, IEditableAtrib> getMapTextBoxes(List<string> listRefs)
        {
            Dictionary<string, IEditableAtrib> map = new Dictionary<string, IEditableAtrib>();

            foreach (string s in listRefs)
            {
                if (map.ContainsKey(s)) continue;

                string def1=null;

                bool calcModule=false;

                // Markers are removed from a copy of the key. For example, "[sec\fld_MODULE]" is
                // looked up as "sec\fld" with isModuleCalc set, while the map key stays
                // "[sec\fld_MODULE]".
                string s1 = s.Trim(new char[] { '[', ']' });

                s1 = s1.Trim();
                
                if (s1.Contains("_DEF1"))
                {
                    def1 = "1";
                    s1 = s1.Replace("_DEF1","");
                }

                if (s1.Contains("_MODULE"))
                {
                    calcModule = true;
                    s1 = s1.Replace("_MODULE", "");
                }


                IEditableAtrib tb1 = null;


                // A path with backslashes must resolve to exactly one parent, so a reference into
                // repeated panels is rejected. Plain ids are searched from feRoot.
                if (s1.Contains("\\"))
                {
                    string restPath;

                    List<FrameworkElement> fathers = getParentalFromComplexPath(s1, out restPath);


                    // The count is read without a null test; a failed section lookup ends in an
                    // exception that init catches.
                    if (fathers.Count>1)
                    {
                        throw new NotImplementedException("не предусмотрена работа со скалярными полями в множественных панелях: " + s1);
                    }


                    if (fathers[0] is PanelMul)
                    {
                        tb1 = (fathers[0] as PanelMul).findAtribById(restPath);
                    }
                    else
                    {
                        tb1 = proc.findAtribByIdFreeExt(fathers[0], restPath);
                    }
                }
                else
                {
                    tb1 = proc.findAtribByIdFreeExt(feRoot,s1);
                }


                if (tb1 == null)
                    throw new Exception(string.Format("не найден элемент {0}, на который есть ссылка в формуле", s1));

                // The _DEF1 and _MODULE settings are stored on the referenced TextBox1 itself.
                // isModuleCalc is overwritten on every resolution, including with false.
                if (tb1 is TextBox1)
                {
                    setInitialCalced(tb1 as TextBox1);

                    if (def1 != null) (tb1 as TextBox1).DefaultEmptyValue = "1";

                    (tb1 as TextBox1).isModuleCalc = calcModule;
                }

                // The original key, brackets and markers included, goes into the map so that
                // replaceTextBoxes can find it in the formula text.
                map.Add(s, tb1);
            }

            return map;
        }

        /// <summary>
        /// Joins the segments after the first cnt: ["..","..","a","b"] with cnt 2 gives "a\b".
        /// </summary>
        private string getRestOfPath(string[] sarr, int cnt)
        {
            List<string> l = new List<string>(sarr);

            l.RemoveRange(0, cnt);

            string newBuildPath = string.Join("\\", l.ToArray());

            return newBuildPath;
        }

        /// <summary>
        /// Drops the first cnt segments as getRestOfPath does, then looks the rest up as a text box
        /// id inside p.
        /// </summary>
        private TextBox1 getAtrAfterRemoving(PanelMul p, string[] sarr, int cnt)
        {
            List<string> l = new List<string>(sarr);
            l.RemoveRange(0, cnt);
            string newBuildPath = string.Join("\\", l.ToArray());

            TextBox1 tb1 = p.findTextBoxById(newBuildPath);

            return tb1;
        }

        /// <summary>
        /// Example: "sum(a\b)" gives "a\b", because the first four characters "sum(" and any
        /// trailing ")" are removed.
        /// </summary>
        protected List<string> getRefsOfSums()
        {
            if (!formula.Contains("sum(")) return new List<string>();

            List<string> l = CommonUtils.getSpecialTags(ref formula, SUM + "(", ")");

            // The slicing assumes each tag returned by getSpecialTags starts with "sum(".
            List<string> l1 = l.Select(b => b.Remove(0, 4).TrimEnd(new[] { ')' })).ToList();

            return l1;
        }

        /// <summary>
        /// Plain ids are searched under feRoot. A failed path gives an empty list, and a single
        /// non-panel parent is searched by id. Panel parents, which may be several copies of a
        /// clonable panel, each add their matching boxes.
        /// </summary>
        private List<TextBox1> getArray(string s)
        {
            if (s.Contains("\\"))
            {
                string restPath;

                List<FrameworkElement> fathers = getParentalFromComplexPath(s, out restPath);

                if (fathers == null)
                {
                    return new List<TextBox1>();
                }
                else if (fathers.Count == 1 && !(fathers[0] is PanelMul))
                {
                    List <TextBox1> qq = proc.findElementsById<TextBox1>(fathers[0], restPath);

                    return qq;
                }
                else
                {
                    List<TextBox1> l = new List<TextBox1>();

                    foreach (PanelMul item in fathers)
                    {
                        List<TextBox1> l1 = item.findTextBoxesById(restPath);

                        l.AddRange(l1);
                    }

                    return l;
                }
            }
            else
            {
                List<TextBox1> a = proc.findElementsById<TextBox1>(feRoot, s);

                return a;
            }
        }

        public void setGoodResolve()
        {
            resolved = true;
        }

        /// <summary>
        /// Sets Resolved to true only when every referenced field, scalar or summed, is blocked or
        /// already calculated; otherwise it returns with Resolved false.
        /// </summary>
        public override ErrorItem updateResolve()
        {
            // A custom: formula counts as resolved unless proc.calcCustomFormula returns the text
            // CALC_PASS; any error it reports is returned.
            if (tb != null && tb.Formula.StartsWith("custom:"))
            {
                ErrorItem err;
                string res = proc.calcCustomFormula(tb, out err);
                if (res == "CALC_PASS") resolved = false;
                else resolved = true;

                return err;
            }

            resolved = false;

            foreach (KeyValuePair<string, IEditableAtrib> kvp in mapTextBoxes)
            {
                if (!kvp.Value.Blocked && !kvp.Value.Calced)
                {
                    return null;
                }
            }

            foreach (KeyValuePair<string, List<TextBox1>> p in mapSums)
            {
                foreach (TextBox1 tb in p.Value)
                {
                    if (!tb.Blocked && !tb.Calced) return null;
                }
            }

            resolved = true;

            logToInner("все разрешилось");

            return null;
        }

        private string getInfo(IEditableAtrib tb)
        {
            return string.Format("[Id: {0}, TagName:  {1}]", tb.Id, tb.TagName);
        }

        /// <summary>
        /// Adds the non-empty, non-blocked boxes. If none remain, the total is "0" when empty
        /// values are allowed and "" otherwise, which makes replaceSums stop.
        /// </summary>
        private ErrorItem getSumFromList(List<TextBox1> list, out string sumRes)
        {
            List<TextBox1> l = list.Where(a => !a.IsEmpty && !a.Blocked).ToList();

            double sum;

            // The "" result is not an error; err stays null and the caller decides what an empty
            // sum means.
            if (l.Count == 0)
            {
                if (canCalcEmpty)
                {
                    sumRes = "0";
                    return null;
                }
                else
                {
                    sumRes = "";
                    return null;
                }
            }
            else
            {

                sum = 0;

                foreach (TextBox1 d in l)
                {
                    if (d.IsEmpty) continue;


                    // A box whose getCheckAnyway gives a message stops the sum, with an error
                    // linked to that box rather than to tb.
                    string checkWhenSum = d.getCheckAnyway();


                    if (checkWhenSum != null)
                    {
                        ErrorItem err = ErrorItem.create(d, checkWhenSum);
                        sumRes = "";
                        return err;
                    }


                    // Texts that do not parse count as zero; for example, "10" and "2.5" give
                    // 12.5, which proc.getStringFromDouble then formats.
                    double i1 = FormProcGeneric.getDoubleOrZero(d.getText());

                    sum += i1;
                }


                sumRes = proc.getStringFromDouble(sum);


                return null;
            }
        }

        /// <summary>
        /// Marks both this item and its field as calculated; subclasses can extend this.
        /// </summary>
        protected virtual void finishCalced()
        {
            calced = true;
            tb.Calced = true;
        }

        /// <summary>
        /// True only when the formula references something and every referenced value is empty with
        /// default "0". A _DEF1 reference (default "1") or any filled field makes it false, so the
        /// formula is evaluated.
        /// </summary>
        private bool isOnlyEmptiness()
        {
            if (isNotEmpty) return false;

            // Formulas with no references, such as constants, are never treated as empty.
            if (mapTextBoxes.Count == 0 && mapSums.Count == 0)
                return false;

            foreach (KeyValuePair<string, IEditableAtrib> kvp in mapTextBoxes)
            {
                // Only TextBox1 references are checked for their default; a date picker only has
                // to be empty.
                if (kvp.Value is TextBox1 && (kvp.Value as TextBox1).DefaultEmptyValue != "0") return false;

                if (!kvp.Value.IsEmpty) return false;
            }

            foreach (KeyValuePair<string, List<TextBox1>> kvp in mapSums)
            {
                foreach (TextBox1 tb in kvp.Value)
                {
                    if (!tb.IsEmpty || tb.DefaultEmptyValue != "0") return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        private string runExpr(string s)
        {
            return s;
        }


        /// <summary>
        /// True when s contains any listed name followed directly by "(".
        /// </summary>
        private bool isHasMethods(string s, List<string> list)
        {
            foreach (string item in  list)
            {
                if (s.Contains(item + "(")) return true;
            }

            return false;
        }

        public override bool Calced
        {
            get
            {
                return calced;
            }
        }

        public override bool Resolved
        {
            get
            {
                return resolved;
            }
        }

        /// <summary>
        /// Collects every [..] span, brackets included, in order and with duplicates: "[a]+[b\c]*2"
        /// gives "[a]" and "[b\c]". An unclosed final "[" is dropped, and a "[" inside a span does
        /// not start a new span.
        /// </summary>
        public static List<string> getTextBoxesStrings(string s)
        {
            List<string> l = new List<string>();

            bool onRef = false;

            StringBuilder sb=new StringBuilder();

            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '[') onRef = true;

                if (onRef) sb.Append(s[i]);

                if (s[i] == ']')
                {
                    onRef = false;
                    l.Add(sb.ToString());
                    sb.Clear();
                }
            }

            return l;
        }

        public override bool Checked
        {
            get
            {
                return _checked;
            }
        }

        /// <summary>
        /// Placeholder substitution: EMPTY and FULL become always-true or always-false comparisons,
        /// and VALUE becomes the field text (with a dot as the decimal separator for decimal
        /// fields), or 0 when the field is empty. Their order matters,
        /// because FULL is replaced after EMPTY. A token that contains another token would be
        /// rewritten twice.
        /// </summary>
        protected virtual void prepareFormulaToCheck()
        {
            formula = formula.Replace("EMPTY", tb.IsEmpty ? "1==1" : "1>1");
            formula = formula.Replace("FULL", tb.IsEmpty ? "1>1" : "1==1");
            formula = formula.Replace("VALUE", tb.IsEmpty ? "0" : ((tb is TextBox1 && (tb as TextBox1).IsNonEmptyDEcimalBase) ? tb.getText().Replace(",", ".") : tb.getText()));
        }

        /// <summary>
        /// A custom: check goes to proc.checkCustomFormula with the resolved maps. Otherwise the
        /// EMPTY, FULL and VALUE placeholders are filled in, and a boolean false becomes an error
        /// or a warning linked to getUiElementToLink.
        /// </summary>
        public override ErrorItem check()
        {
            // This tests the parsed formula, so init must run before check.
            if (formula.StartsWith("custom:"))
            {
                return proc.checkCustomFormula(tb,formula, mapSums, mapTextBoxes);
            }

            _checked = true;

            prepareFormulaToCheck();


            ErrorItem err;
            object res1;

            bool result2 = getResult(out err, out res1);

            if (err != null) return err;

            // A null result without an error means substitution stopped early (for example, an
            // unparsable number), and the check is treated as passed.
            if (res1 == null)
            {
                return null;
            }

            // Any non-boolean result, including a number or the raw text from a ~ formula, is
            // reported as a formula error.
            if (!(res1 is bool))
            {
                ErrorItem err1 = ErrorItem.create(tb as UIElement, "Ошибка формулы. Выражение должно возвращать результат типа Boolean: " + formula);
                return err1;
            }

            bool res = (bool)res1;

            if (!res)
            {
                bool isWarn;
                string s = getCheckDescr(formula,out isWarn);

                UIElement uie = getUiElementToLink();

                ErrorItem res78;

                if (isWarn)
                {
                    res78 = ErrorItem.createWarn(uie, s);
                }
                else res78 = ErrorItem.create(uie, s);

                return res78;
            }
            else return null;
        }

        public string getCheckDescr(string formula2, out bool warn)
        {
            return getCheckDescr1(formula2, out warn);
        }

        public static string getCheckDescr1(string formula2,out bool warn)
        {
            return getCheckDescr1(formula2, out warn,WRONG_VALUE);
        }


        public static string getCheckDescr1(string formula2, out bool warn,string textOnEmpty)
        {
            string s = textOnEmpty;

            int i = formula2.IndexOf("/*==");
            // The second search starts three characters after the opening marker, so the closing
            // "==" cannot overlap it.
            int i2 = formula2.IndexOf("==", i + 3);

            warn = false;

            if (i != -1 && i2 != -1)
            {
                s = formula2.Substring(i + "/*==".Length, i2 - i - 4);

                // "!WARN!" anywhere in the description turns the error into a warning and is
                // removed from the shown text.
                if (s.Contains("!WARN!"))
                {
                    s = s.Replace("!WARN!", "");
                    warn = true;
                }
            }

            return s;
        }

        /// <summary>
        /// Virtual so that subclasses can attach check errors to another element, such as a panel.
        /// </summary>
        protected virtual UIElement getUiElementToLink()
        {
            return tb as UIElement;
        }

        /// <summary>
        /// Runs the conditional-required formula through check. A null result means the condition
        /// held; an ErrorItem means it evaluated false or failed.
        /// </summary>
        public override ErrorItem condiReqRes()
        {
            _condiReqed = true;

            ErrorItem res;


            try
            {
                res = check();
            }
            catch (Exception)
            {
                throw;
            }


            if (res == null)
            {
                return null;
            }

            return res;
        }

        public override bool CondiReqed
        {
            get
            {
                return _condiReqed;
            }
        }

        public string Formula
        {
            get
            {
                return this.formula;
            }
        }


        /// <summary>
        /// Shows every entry of engineLib.mapRefsLocal as "key | value", with the value cut to its
        /// first 20 characters and line breaks turned into "; ".
        /// </summary>
        public static void showAllRefs(FrameworkElement u)
        {
            PanelNabivalka panelNabi = PanelNabivalka.getPanelNabivalka(u);

            if (panelNabi == null)
            {
                engineLib.tell("Не найдена панель-набивалка");
            }
            else
            {
                StringBuilder sb = new StringBuilder();

                foreach (KeyValuePair<string, string> kvp in engineLib.mapRefsLocal)
                {
                    string s1 = "";

                    if (!string.IsNullOrWhiteSpace(kvp.Value))
                    {
                        // Values are cut before line breaks are replaced, so a break near the
                        // 20-character limit can be cut in half.
                        if (kvp.Value.Length < 20)
                            s1 = kvp.Value;
                        else s1 = kvp.Value.Substring(0, 20);
                    }

                    s1 = s1.Replace("\r\n","; ");

                    sb.AppendLine(kvp.Key + " | " + s1);
                }

                panelNabi.showInfo(sb.ToString());
            }


        }

        /// <summary>
        /// Builds a fresh CalcedItem2 for the field and shows the references its CALC formula
        /// resolves to. As in any CALC init, the field's text is cleared and Calced is reset; the
        /// init error is ignored.
        /// </summary>
        public static void showDependsOfCalc(FrameworkElement u)
        {
            PanelNabivalka panelNabi = PanelNabivalka.getPanelNabivalka(u);

            FormProcGeneric proc = panelNabi.getProc();



            FrameworkElement panelMain = proc.getMainElementOfTabItemFromElement(u);

            CalcedItem2 calcItem = new CalcedItem2(u as TextBox1, panelMain, proc, proc.getTabControl());


            // If init fails part way, the map shown holds only what had been resolved before the
            // failure.
            ErrorItem err = calcItem.init(CalcType.CALC);

            Dictionary<string, IEditableAtrib> map = calcItem.getMapTextBoxes();

            StringBuilder sb = new StringBuilder();

            foreach (KeyValuePair<string, IEditableAtrib> kvp in map)
            {
                sb.AppendLine(kvp.Key + "; " + kvp.Value?.ToString());
            }

            panelNabi.showInfo(sb.ToString());
        }

        /// <summary>
        /// Shows engineLib.listNamesLocal, one name per line, in the PanelNabivalka.
        /// </summary>
        public static void showRefsOfForms(FrameworkElement u)
        {
            PanelNabivalka panelNabi = PanelNabivalka.getPanelNabivalka(u);

            if (panelNabi == null)
            {
                engineLib.tell("Не найдена панель-набивалка");
                return;
            }

            panelNabi.showInfo(string.Join("\r\n", engineLib.listNamesLocal));
        }

        /// <summary>
        /// Shows every IEditableAtrib property value of the element and, for a TextBox1, each
        /// checkList entry under its own header plus font size and style.
        /// </summary>
        public static void showInfo(FrameworkElement u)
        {
            PanelNabivalka panelNabi = PanelNabivalka.getPanelNabivalka(u);

            if (panelNabi==null)
            {
                engineLib.tell("Не найдена панель-набивалка");
                return;
            }

            if (u is IEditableAtrib)
            {
                List<string> l = PropHelper.getValuesOfAllPropsOfInterface(u, typeof(IEditableAtrib), true);

                if (u is TextBox1)
                {
                    TextBox1 tb11 = u as TextBox1;

                    if (tb11.checkList==null || tb11.checkList.Count == 0) l.Add("checkList=0");
                    else
                    {

                        for (int i = 0; i < tb11.checkList.Count; i++)
                        {
                            l.Add("");
                            l.Add($"============= checkList {i}:\r\n\r\n{tb11.checkList[i]}");
                        }

                    }
                    
                }

                if (u is TextBox1)
                {
                    TextBox1 tb11 = u as TextBox1;

                    l.Add("шрифт адский: " + tb11.FontSize.ToString());
                    l.Add("       стиль: " + tb11.StyleName);
                }

                string res = string.Join("\r\n", l);

                panelNabi.showInfo(res);
            }

            else panelNabi.showInfo("не реализовано пока для типа " + u.GetType().Name);
        }

        /// <summary>
        /// Handler for proc2018_hierar forms. CONDIREQ builds an open formula with CalcedUni and
        /// evaluates it, either directly with Jint or through Evaluator2018. CHECK and CALC go to
        /// runCheck2018 and runCalc2018, and other types only show a message.
        /// </summary>
        public static void checkOrCalcThisField2018(PanelNabivalka nabi, proc2018_hierar proc, CalcType ct, FrameworkElement u, string _Check, string _Formula,string _CondiReq)
        {
            if (ct == CalcType.CONDIREQ)
            {
                bool hasListJS = false;

                TextBox1 tb123 = u as TextBox1;

                // A TextBox1 with listCondiJSOneLine uses that text instead of _CondiReq and
                // switches evaluation to the Jint path.
                if (tb123!=null && !string.IsNullOrWhiteSpace(tb123.listCondiJSOneLine))
                {
                    _CondiReq = tb123.listCondiJSOneLine;

                    hasListJS = true;
                }

                if (string.IsNullOrWhiteSpace(_CondiReq))
                {
                    string tagName = "???";

                    if (u is PanelMul)
                    {
                        tagName = (u as PanelMul).TagName;
                    }else if (u is TextBox1)
                    {
                        TextBox1 t1 = u as TextBox1;
                        tagName = t1.TagName;
                    }

                    nabi.showInfo("У " + u.GetType().Name + " нет CondiReq (tagname: "+ tagName + ")");
                }
                else if (u is PanelMul)
                {
                    condireqPanelMul2018(u as PanelMul,proc,nabi,_CondiReq);
                }
                else
                {
                    string cr = _CondiReq;
                
                    PanelLight plight;
                    PanelAtrib atrib = proc.getAtribLightFromAtribHard(u as ITagableAttrib,out plight);

                    if (atrib == null)
                    {
                        nabi.showInfo("не найден соответствующий PanelAtrib");
                        return;
                    }


                    // "#name#" refers to an entry of proc.mapJava; "#abc#" looks up key "abc", and
                    // a missing key stops with a message.
                    if (cr.StartsWith("#") && cr.EndsWith("#"))
                    {
                        string cr1 = cr.Substring(1, cr.Length - 2);

                        if (proc.mapJava.ContainsKey(cr1))
                        {
                            cr = proc.mapJava[cr1];
                        }
                        else
                        {
                            nabi.showInfo("не нашли в словаре " + cr);
                            return;
                        }
                    }


                    CalcedUni eValuator=new CalcedUni(proc.getAbn(),hasListJS);


                    PanelError err;
            
                    try
                    {
                        // Exceptions from building the open formula are rethrown with the
                        // condition text and the atrib TagName attached.
                        err = eValuator.getOpenFormula(proc, atrib, cr, plight,CalcType2018.condi);
                    }catch(Exception ex)
                    {
                        throw new Exception($"ошибка в CondiReq ({cr}) атрибута [{atrib.TagName}]", ex);
                    }

                    if (err != null) 
                    {
                        nabi.showInfo("ОШИБКА!!!!!!!!!!!");
                        return;
                    }

                    // Required is reset before evaluation, so the value shown afterwards comes
                    // from this run only.
                    atrib.Required = false;
                    atrib.FormulaOpenCR = eValuator.OpenFormula;

                    StringBuilder sbuild=new StringBuilder();

                    sbuild.AppendLine("OpenFormula=" + eValuator.OpenFormula);

                    // In the Jint path, proc.createPrev output is prepended to the open formula.
                    // Its boolean result becomes Required directly, and an exception adds its
                    // message to the shown text instead of a Required line.
                    if (hasListJS)
                    {
                        try
                        {
                            string prev = proc.createPrev();


                            Jint.Engine eng = new Jint.Engine();

                            bool res = proc2018_hierar.getJintBool(eng, prev + atrib.FormulaOpenCR);
                            atrib.Required = res;

                            sbuild.AppendLine("Required=" + atrib.Required.ToString());
                        }
                        catch (Exception ex)
                        {
                            sbuild.AppendLine(ex.Message);
                        }


                        nabi.showInfo(sbuild.ToString());
                    }
                    else
                    {
                        // In the Evaluator2018 path, Required is shown only when the evaluator has
                        // at least one expression and run reports no errors.
                        Evaluator2018 eVal = new Evaluator2018(proc);

                        eVal.addExpression2018CR(atrib, atrib.FormulaOpenCR);


                        if (eVal.CountOfExpressions > 0)
                        { 
                            List<string> arr1 = eVal.run();

                            if (arr1 != null && arr1.Count > 0)
                            {
                                nabi.showInfo("есть ошибки при вычислении");
                            }
                            else
                            {
                                sbuild.AppendLine("Required=" + atrib.Required.ToString());
                                nabi.showInfo(sbuild.ToString());
                            }
                        }
                        else nabi.showInfo("ev.CountOfExpressions==0");
                    }

                }
            }
            else if (ct == CalcType.CHECK)
            {

                runCheck2018(nabi, proc, _Check, u);
            }
            else if (ct == CalcType.CALC)
            {
                runCalc2018(nabi, proc, _Formula, u);
            }
            else nabi.showInfo("не реализовано для " + ct.ToString());
        }




        /// <summary>
        /// Panel version of the 2018 conditional-required run. It resolves the panel's light
        /// counterpart, expands "#name#" macros, and always evaluates through Evaluator2018.
        /// </summary>
        private static void condireqPanelMul2018(PanelMul panelMul, proc2018_hierar proc, PanelNabivalka nabi,string cr)
        {
            PanelLight plight;
            PanelLight atrib = proc.getAtribLightFromAtribHard1(panelMul, out plight);



            if (cr.StartsWith("#") && cr.EndsWith("#"))
            {
                string cr1 = cr.Substring(1, cr.Length - 2);

                if (proc.mapJava.ContainsKey(cr1))
                {
                    cr = proc.mapJava[cr1];
                }
                else
                {
                    nabi.showInfo("не нашли в словаре " + cr);
                    return;
                }

            }


            CalcedUni eValuator = new CalcedUni(proc.getAbn());

            

            PanelError err;

            try
            {
                err = eValuator.getOpenFormula(proc, atrib, cr, plight,CalcType2018.condi);
            }
            catch (Exception ex)
            {
                throw new Exception($"ошибка в CondiReq ({cr}) атрибута [{atrib.TagName}]", ex);
            }

            if (err != null)
            {
                nabi.showInfo("ОШИБКА!!! " + err.Text);
                return;
            }
            atrib.Required = false;
            atrib.FormulaOpenCR = eValuator.OpenFormula;

            StringBuilder sbuild = new StringBuilder();

            sbuild.AppendLine("OpenFormula=" + eValuator.OpenFormula);
            Evaluator2018 eVal = new Evaluator2018(proc);

            eVal.addExpression2018CR(atrib, atrib.FormulaOpenCR);


            if (eVal.CountOfExpressions > 0)
            {
                List<string> arr1 = eVal.run();

                if (arr1 != null && arr1.Count > 0)
                {
                    nabi.showInfo("есть ошибки при вычислении");
                }
                else
                {
                    sbuild.AppendLine("Required=" + atrib.Required.ToString());
                    nabi.showInfo(sbuild.ToString());
                }
            }
            else nabi.showInfo("ev.CountOfExpressions==0");
        }


        /// <summary>
        /// Shows the open formula that CalcedUni builds for the field's CALC formula. Building
        /// errors are shown, and exceptions are rethrown with the formula and the TagName.
        /// </summary>
        private static void runCalc2018(PanelNabivalka nabi, proc2018_hierar proc, string formula, FrameworkElement u)
        {
            if (string.IsNullOrWhiteSpace(formula))
            {
                nabi.showInfo("У этого поля нет Formula");
                return;
            }

            PanelLight plight;
            PanelAtrib atrib = proc.getAtribLightFromAtribHard(u as ITagableAttrib, out plight);

            if (atrib == null)
            {
                nabi.showInfo("не найден соответствующий PanelAtrib");
                return;
            }

            CalcedUni c = new CalcedUni(proc.getAbn());

            PanelError err;

            string s = "";

            string js = proc.createPrev();


            try
            {
                err = c.getOpenFormula(proc, atrib, formula, plight,CalcType2018.calc);

                if (err != null)
                {
                    nabi.showInfo("ОШИБКА " + err.Text);
                    return;
                }

                s = s + "open formula:\r\n " + c.OpenFormula + "\r\n";

                Dictionary<string, PanelAtrib> map = c.mapAtribs;

                // Set when any referenced atrib is not yet calculated. Only if none is found is
                // the "open formula:" heading dropped and the open formula shown alone.
                bool calced1 = false;

                foreach (KeyValuePair<string, PanelAtrib> kvp in map)
                {
                    if (kvp.Value != null && !kvp.Value.Calced)
                    {
                        calced1 = true;
                        break;
                    }
                }

                if (!calced1)
                {
                    s = c.OpenFormula + "\r\n";
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ошибка в Formula ({0}) атрибута [{1}]", atrib.Formula, atrib.TagName), ex);
            }

            nabi.showInfo(s);
        }




        /// <summary>
        /// Builds and shows the open formula of every check on the field or panel. Checks come from
        /// Check, listCheckers and listCheckersJS for attributes, or from Check for panels, and the
        /// first building error stops the run.
        /// </summary>
        private static void runCheck2018(PanelNabivalka nabi, proc2018_hierar proc,string _Check, FrameworkElement u)
        {
            if (string.IsNullOrWhiteSpace(_Check))
            {
                if (u is TextBox1)
                {
                    TextBox1 t = u as TextBox1;

                    // A TextBox1 without Check continues when it has listCheckers or
                    // listCheckersJS; an element that is not a TextBox1 continues with no such
                    // test.
                    if (!string.IsNullOrWhiteSpace(t.listCheckers) || !string.IsNullOrWhiteSpace(t.listCheckersJS) )
                    {

                    }
                    else
                    {
                        nabi.showInfo("У этого поля нет Check");
                        return;
                    }
                }
            }

            nabi.showInfo("");

            // The output is cleared and the current page saved before any lookup; after that each
            // open formula is appended with showInfoAdd.
            proc.saveCurrentPage1();

            PanelLight plight = null;

            List<string> checks = new List<string>();

            ICondiReq form = null;


            if (u is ITagableAttrib)
            {
                PanelAtrib atrib = proc.getAtribLightFromAtribHard(u as ITagableAttrib, out plight);

                if (atrib == null)
                {
                    nabi.showInfo("не найден соответствующий PanelAtrib");
                    return;
                }

                form = atrib;

                if (!string.IsNullOrWhiteSpace(atrib.Check))
                {

                    // A macro check that decodeMacroIfNeeded returns as null is skipped.
                    string s1 = decodeMacroIfNeeded(proc, atrib.Check);

                    if (s1 != null) checks.Add(s1);
                }

                if (atrib.listCheckers != null && atrib.listCheckers.Count > 0)
                {
                    atrib.listCheckers.ForEach(ii =>
                    {
                        string s1 = decodeMacroIfNeeded(proc, ii.formula);

                        if (s1 != null) checks.Add(s1);
                    });
                }


                if (atrib.listCheckersJS != null && atrib.listCheckersJS.Count > 0)
                {
                    atrib.listCheckersJS.ForEach(ii =>
                    {
                        string s1 = decodeMacroIfNeeded(proc, ii.formula);

                        if (s1 != null) checks.Add(s1);
                    });
                }

            }
            else if (u is PanelMul)
            {
                PanelLight panelLight = proc.getPanelLightFromPanelHard(u as PanelMul, out plight);

                if (panelLight == null)
                {
                    nabi.showInfo("не найден соответствующий PanelLight");
                    return;
                }

                form = panelLight;

                // A panel contributes only its own Check formula, with no macro decoding.
                if (!string.IsNullOrWhiteSpace(panelLight.Check)) checks.Add(panelLight.Check);
            }



            // Each check gets a new CalcedUni, so state from one check does not carry into the
            // next.
            foreach (string s1 in checks)
            {

                CalcedUni c = new CalcedUni(proc.getAbn());
    
                PanelError err;
                try
                {
                    err = c.getOpenFormula(proc, form, s1, plight,CalcType2018.check);
                }
                catch (Exception ex)
                {
                    throw new Exception($"ошибка в CondiReq ({form.CondiReq}) атрибута [{form.TagName}]", ex);
                }
            


                if (err != null) 
                {
                    nabi.showInfo("ОШИБКА " + err.Text);
                    return;
                }

                nabi.showInfoAdd(c.OpenFormula);
            }
        }

        /// <summary>
        /// For "#name#" texts, returns the mapJava entry, or the text unchanged when there is no
        /// entry. Non-macro texts come back unchanged.
        /// </summary>
        private static string decodeMacroIfNeeded(proc2018_hierar proc, string check1)
        {

            if (check1.StartsWith("#") && check1.EndsWith("#") )
            {

                // While proc.IsCustomMacrosProcessing is true, macro checks return null so that
                // callers skip them.
                if (proc.IsCustomMacrosProcessing)
                {
                    return null;
                }
                
                
                
                string cr1 = check1.Substring(1, check1.Length - 2);

                if (proc.mapJava.ContainsKey(cr1))
                {
                    check1 = proc.mapJava[cr1];
                }
                else
                {
                    return check1;
                }
            }

            return check1;
        }

        /// <summary>
        /// Entry point for running one kind of formula on one field from its PanelNabivalka.
        /// proc2018_hierar forms use the 2018 path; otherwise the field's own CalcedItem2 runs, and
        /// its log is shown after a status header.
        /// </summary>
        public static void checkOrCalcThisField(CalcType ct, FrameworkElement u,string _Check,string _Formula, string _CondiReq)
        {

            PanelNabivalka panelNabi = PanelNabivalka.getPanelNabivalka(u);

            if (panelNabi == null)
            {
                engineLib.tell("Не найдена панель-набивалка");
                return;
            }


            FormProcGeneric proc = panelNabi.getProc();

            // The 2018 path returns before setCheckerPoint and before the presence tests below.
            if (proc is proc2018_hierar)
            {
                checkOrCalcThisField2018(panelNabi, proc as proc2018_hierar, ct, u, _Check, _Formula, _CondiReq);
                return;
            }


            // setCheckerPoint is called before the tests for a missing formula, so it runs even
            // when nothing is then evaluated.
            panelNabi.setCheckerPoint(ct, u, _Check, _Formula, _CondiReq);


            if (ct == CalcType.CHECK)
            {
                if (string.IsNullOrWhiteSpace(_Check))
                {
                    panelNabi.showInfo("У этого поля нет проверки");
                    return;
                }
            }
            else if (ct == CalcType.CALC)
            {
                if (string.IsNullOrWhiteSpace(_Formula))
                {
                    panelNabi.showInfo("У этого поля нет формулы");
                    return;
                }
            }
            else if (ct == CalcType.CONDIREQ)
            {
                if (string.IsNullOrWhiteSpace(_CondiReq))
                {
                    panelNabi.showInfo("У этого поля нет CondiReq");
                    return;
                }
            }


            // Walks the panels and clears calculated fields, then runs checkOnlyForCalc. The
            // single-field run happens only when that pass reports no errors, and nothing is shown
            // otherwise.
            List<ErrorItem> outER = proc.runThruPanels();
            proc.clearCalcedFields();

            List<ErrorItem> err = proc.checkOnlyForCalc();

            if (err.Count == 0)
            {
                TabItem tabb = FormProcGeneric.getTabItemByElement(u);

                FrameworkElement panelMain = proc.getMainElementOfTabItem(tabb);

                proc.refreshCustomMacros();

                CalcedItem2 calcItem;

                // A panel uses CalcedItemPanelCheck when it has a Check and CalcedItemPanel when
                // it only has a CondiReq; other elements use the calc item that
                // proc.getCalcItemPublic creates.
                if (u is PanelMul)
                {
                    if (!string.IsNullOrWhiteSpace(_Check))
                    {
                        calcItem = new CalcedItemPanelCheck(u as PanelMul,panelMain,proc,proc.getTabControl(),_Check);
                    }else if(!string.IsNullOrWhiteSpace(_CondiReq))
                    {
                        calcItem = new CalcedItemPanel(u as PanelMul, panelMain, proc, proc.getTabControl());
                    }
                    else throw new NotImplementedException("непонятно, что проверяем у панели");
                }
                else
                {
                    calcItem = (CalcedItem2)proc.getCalcItemPublic(u as IEditableAtrib, panelMain);
                }

                // The init error's Exception is read directly for display, which relies on
                // getErrorItem always attaching it.
                ErrorItem err1 = calcItem.init(ct);

                if (err1 == null)
                {
                    ErrorItem err123;

                    string s134 = "";

                    if (ct == CalcType.CHECK) err123 = calcItem.check();
                    else if (ct == CalcType.CALC)
                    {
                        err123 = calcItem.calc();
                    }
                    else if (ct == CalcType.CONDIREQ)
                    {
                        err123 = calcItem.condiReqRes();
                    }
                    else throw new NotImplementedException();

                    string s = calcItem.LastLog;

                    // For CONDIREQ, no error means the condition is true (required field) and an
                    // error means it is false. For CHECK and CALC, an error means a failed check.
                    if (ct == CalcType.CONDIREQ)
                    {
                        if (err123 == null)
                        {
                            s134 = "ОБЯЗАТЕЛЬНОЕ ПОЛЕ (условие истинно)\r\n\r\n";
                        }
                        else s134 = "НЕ обязательное поле (условие ложно)\r\n\r\n";
                    }
                    else
                    {
                        s134 = "OK\r\n";

                        if (err123 != null)
                            s134 = "ПРОВЕРКА НЕ ПРОЙДЕНА\r\n" + err123.ToString() + "\r\n\r\n";
                    }

                    panelNabi.showInfo(s134 + s);
                }
                else
                {
                    panelNabi.showInfo("ошибка инициализации\r\n" + err1.Exception.Message);
                }
            }
        }
    }
}
