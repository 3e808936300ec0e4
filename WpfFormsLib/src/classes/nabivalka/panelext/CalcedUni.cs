/*
 * Turns a formula written against a tree of form panels into expression text with the referenced
 * field values written in, ready to be evaluated or checked elsewhere. getOpenFormula stores the
 * formula, source element, tab panel and processor in fields, strips flag keywords and fills in
 * VALUE. It then expands function calls in checkFunctions and sum( calls in checkSums, and
 * resolves each bracketed reference through getMapAtribs, getSourcePanel and the getOneOfParental
 * walkers. Each resolved reference becomes its escaped value in the text read through OpenFormula
 * and a fresh GUID in the text read through FormulaGuided. The private helpers read the fields
 * formula, src, panelVkladka, proc2018 and proc, so they work only after getOpenFormula or
 * getMapAtribsExt has set them.
 */
using MelveLin;
using System;
using System.Text;
using CommonLib;

using System.Collections.Generic;
using System.Linq;
using WpfFormsLib.forms;
using System.Xml;
using WpfFormsLib.uc;
using System.Reflection;


namespace WpfFormsLib.classes.nabivalka.panelext
{
    /// <summary>
    /// Some state set by one getOpenFormula call is not reset by the next call on the same
    /// instance: allowEmpty stays true once set, WrapMinus stays false once cleared, and
    /// sumCounter, calcRefCount and guidsInclude keep growing.
    /// </summary>
    public class CalcedUni
    {
        /// <summary>
        /// When true, the sum placeholders get no "L" suffix, so integer fields are not written as
        /// long literals in check and condition formulas.
        /// </summary>
        private bool isJavaScript;
        Abonent abn;
        CalcType2018 calcType;
        /// <summary>
        /// Appended to the open text of a condition formula when a referenced field sits under an
        /// excluded panel and no other referenced field keeps a panel of the same group included.
        /// </summary>
        public const string COMMENT_EXCLUDED_PARENT = " /*hasExcludedParent*/";

        IProc2018 proc2018;
        PanelLight panelVkladka;
        string formula;
        /// <summary>
        /// Set to true before references are filled in; it turns false only in calc mode with empty
        /// members passed and every resolved field blank, and then the open text is "".
        /// </summary>
        public bool hasValue = false;
        /// <summary>
        /// Counts the resolved fields that carry a non-blank formula of their own. The count is
        /// added to on every getOpenFormula call and never cleared.
        /// </summary>
        int calcRefCount = 0;
        /// <summary>
        /// Collects the GUID given to each resolved field, in the order the fields are filled in;
        /// entries from earlier calls stay in the list.
        /// </summary>
        public List<string> guidsInclude = new List<string>();

        /// <summary>
        /// Function prefixes found with Contains and IndexOf. The argument of each call ends at the
        /// first ")" after the prefix, so an argument cannot itself hold a closing parenthesis.
        /// </summary>
        private const string F_SUM = "sum(";
        private const string F_SEQ = "seq(";
        private const string F_COUNT = "count(";
        private const string F_MIN_DATE = "minDate(";
        private const string F_MAX_DATE = "maxDate(";
        private const string F_GET_REF_VALUES = "getRefValues(";
        private const string F_INCLUDED = "INCLUDED(";

        /// <summary>
        /// unique( and uniqueSnils( are matched only at the start of the formula; notunique( also
        /// contains "unique(", which is why checkFunctions tests it first.
        /// </summary>
        private string F_UNIQUE = "unique(";
        private string F_NOTUNIQUE = "notunique(";
        private string F_UNIQUE_SNILS = "uniqueSnils(";

        /// <summary>
        /// Maps each reference text to its resolved field, or to null when ALLOW_EMPTY let it stay
        /// unresolved; after getOpenFormula it also holds the -sN- sum placeholders.
        /// </summary>
        public Dictionary<string, PanelAtrib> mapAtribs;
        /// <summary>
        /// Numbers the sum placeholders. Because it is never reset, two sums over 2 and 3 rows on
        /// one instance give -s0- to -s4- and no key repeats in mapAtribs.
        /// </summary>
        int sumCounter = 0;

        ICondiReq src;
        bool allowEmpty = false;

        /// <summary>
        /// Result of the last getOpenFormula or custom check; null until one of them sets it.
        /// </summary>
        string open = null;
        /// <summary>
        /// Same formula as the open text, but with each reference replaced by its field's GUID; set
        /// only when getOpenFormula runs to its end.
        /// </summary>
        string formulaGuided = null;

        private const string IS_EMPTY_ARRAY = "is_empty_array(";
        private const string IS_EMPTY_FIELD = "is_empty_field(";

        private const string LESSER_OR_EQUAL_THAN = "LESSER_OR_EQUAL_THAN(";
        private const string GREATER_OR_EQUAL_THAN = "GREATER_OR_EQUAL_THAN(";
        private const string LESSER_THAN = "LESSER_THAN(";
        private const string GREATER_THAN = "GREATER_THAN(";

        private const string COUNT_RAZDEL = "countRazdel(";

        /// <summary>
        /// In calc mode a negative value is wrapped in parentheses, so "10-[a]" with a = "-5"
        /// becomes "10-(-5)" and not "10--5". The NOT_WRAP_MINUS keyword clears it.
        /// </summary>
        bool wrmin = true;

        /// <summary>
        /// Entities that stand in for characters of a written-in value, so quotes, backslashes and
        /// square brackets in user data neither break the expression's quoting nor read as new
        /// references; replaceSlashes turns them back.
        /// </summary>
        public const string QUOT = "&quot;"; //апостроф с обычными скобками
        public const string APOS = "&apos;"; //простой апостроф
        public const string SLASH = "&slash;"; //слэш для замещения
        public const string BR_1 = "&bracet1;"; //выделение аргумента - left bracet - [
        public const string BR_2 = "&bracet2;"; //выделение аргумента - right bracet - ]

        /// <summary>
        /// Defaults to the non-JavaScript form, where integer summands in check and condition
        /// formulas get the "L" suffix.
        /// </summary>
        public CalcedUni(Abonent abn1)
            : this(abn1, false)
        {
        }

        public const string NEW_JS = "/*newjs*/";

        /// <summary>
        /// The same object as proc2018 when that is a FormProcGeneric, otherwise null; field
        /// lookups pass it on, and the count and previous-period functions cast it to
        /// proc2018_hierar.
        /// </summary>
        WpfFormsLib.forms.FormProcGeneric proc;

        public CalcedUni(Abonent abn1,bool isJavaScript1){
            this.abn = abn1;
            isJavaScript = isJavaScript1;
        }
        /// <summary>
        /// Same as the full overload with compile set to true.
        /// </summary>
        public PanelError getOpenFormula(IProc2018 proc1, ICondiReq src1, string formula1,PanelLight panelVkladka1,CalcType2018 calcType)
        {
            return getOpenFormula(proc1, src1, formula1, panelVkladka1, calcType, true);
        }
        /// <summary>
        /// Reached by reflection from a check formula "custom:exclude_other(...)". A panel source
        /// or an empty field source gives "1==1". Otherwise the result is "1==0" as soon as any
        /// referenced field holds a value, so the check fails when this field and another one are
        /// both filled. It returns null on success and the exception message on failure.
        /// </summary>
        public string custom_exclude_other()
        {
            try
            {
                if (src is PanelLight)
                {
                    open = "1==1";
                    return null;
                }
                if ((src as PanelAtrib).IsEmpty){
                    open = "1==1";
                    return null;
                }
                int i1 = formula.IndexOf("(");
                int i2 = formula.IndexOf(")");
                int ii = i2 - i1 - 1;
                string s1 = formula.Substring(i1 + 1, ii);
                // Uses the formula, src and panelVkladka already stored by getOpenFormula, since
                // the custom check branch runs after they are set.
                var map = getMapAtribs(out PanelError perr, false);
                string s = "1==1";
                foreach (var kvp in map) {
                    if (kvp.Value == null) continue;
                    if (kvp.Value.IsNotEmpty) s = "1==0";
                }
                string s2 = "";
                int i = formula.IndexOf("/*==");
                if (i!=-1){
                    int ie = formula.IndexOf("==*/", i + 3);
                    s2 = formula.Substring(i, ie + "==*/".Length - i);
                }
                open = s + s2;
                return null;
            }
            catch (Exception ex)
            {
                engineLib.log(ex.ToString(), true);
                return ex.Message;
            }
        }
        /// <summary>
        /// "custom:foo(x)" becomes a call to the public method custom_foo with no arguments. A
        /// non-null string result is turned into a PanelError that holds the source and the
        /// message, placed in the tab's section. A name with no matching method, or any exception
        /// the method throws, ends in the catch as a PanelError with the message.
        /// </summary>
        private PanelError runCustomCheck()
        {
            try
            {
                string s0 = formula.Substring("custom:".Length);
                string s1 = "custom_" + s0.Substring(0, s0.IndexOf("("));
                var mi = this.GetType().GetMethod(s1);
                var res = mi.Invoke(this, null);
                if (res!=null){
                    string warn = res as string;
                    PanelError perr = new PanelError();
                    perr.addObjects(new object[] { src, warn });
                    perr.RazdelName = panelVkladka.ParentHierar.DisplayName;
                    perr.TreeViewItem = panelVkladka.ParentHierar.ParentTreeViewItem;
                    return perr;
                }
                return null;
            }
            catch (Exception ex)
            {
                PanelError perr = new PanelError(ex.Message);
                engineLib.log(ex.ToString(), true);
                return perr;
            }
        }
        /// <summary>
        /// Order matters: flags are stripped first, then VALUE is filled in, then functions, sums
        /// and #key# values are expanded, and only then are the remaining bracket references
        /// resolved and replaced. The result goes to open and formulaGuided; the return value is an
        /// error or null. Several early exits set open and return before formulaGuided is set.
        /// </summary>
        public PanelError getOpenFormula(IProc2018 proc1, ICondiReq src1, string fo2, PanelLight panelVkladka1,CalcType2018 calcType1,bool compile)
        {
            // Plain text replacement, so every occurrence of razdelName is swapped for the tab's
            // tag name, even inside a longer word.
            if (fo2.Contains("razdelName"))
            {
                fo2 = fo2.Replace("razdelName", panelVkladka1.TagName);
            }
            calcType = calcType1;

            formula = fo2;
            panelVkladka = panelVkladka1;
            this.proc2018 = proc1;
            this.proc = proc1 as WpfFormsLib.forms.FormProcGeneric;

            src = src1;

            // The custom branch runs only for checks and returns before any flag or reference
            // handling; open is set by the custom method.
            if (calcType1== CalcType2018.check && formula.Trim().StartsWith("custom:")) {
                return runCustomCheck();
            }
            // For a hierarchy built with total empty members, empty members are passed by default
            // unless the field's description contains PASS_EMPTY_MEMBERS; elsewhere the
            // EMPTY_MEMBERS keyword turns it on. Either way the keyword is removed from the text.
            bool pass_empty_members = false;
            if (calcType1 == CalcType2018.calc) {
                var proc2018h = proc1 as proc2018_hierar;
                if (proc2018h!=null && proc2018h.IsTotalEmptyMembers ){
                    pass_empty_members = true;
                    if (formula.Contains("EMPTY_MEMBERS"))
                        formula = formula.Replace("EMPTY_MEMBERS", "");
                    if (src1 is PanelAtrib && (src1 as PanelAtrib).Descr != null && (src1 as PanelAtrib).Descr.Contains("PASS_EMPTY_MEMBERS"))
                    {
                        pass_empty_members = false;
                    }
                }
                else {
                    if (formula.Contains("EMPTY_MEMBERS"))
                    {
                        formula = formula.Replace("EMPTY_MEMBERS", "");
                        pass_empty_members = true;
                    }
                }
                if (formula.Contains("NOT_WRAP_MINUS")) {
                    formula = formula.Replace("NOT_WRAP_MINUS", "");
                    wrmin = false;
                }
            }
            // ONLY_POSITIVES and ALLOW_SPACE act only in calc mode, and the keyword text is
            // removed only then; PASS_ZERO_FOR_CHECK is removed in every mode.
            bool only_positives = false;
            if (calcType1==CalcType2018.calc && formula.Contains("ONLY_POSITIVES")){
                formula = formula.Replace("ONLY_POSITIVES", "");
                only_positives = true;
            }
            bool allow_space = false;
            if (calcType1 == CalcType2018.calc && formula.Contains("ALLOW_SPACE")) {
                formula = formula.Replace("ALLOW_SPACE", "");
                allow_space = true;
            }
            bool pass_zero = false;
            if (formula.Contains("PASS_ZERO_FOR_CHECK")) {
                formula = formula.Replace("PASS_ZERO_FOR_CHECK", "");
                pass_zero = true;
            }
            // Once set, allowEmpty stays true for later calls on this instance, since nothing sets
            // it back.
            if (formula.Contains("/*ALLOW_EMPTY*/"))
            {
                formula = formula.Replace("/*ALLOW_EMPTY*/", "");
                allowEmpty = true;
            }
            // #abnul gives isUl() and #abnfl its negation, as "true" or "false".
            if (formula == "#abnul")
            {
                open = this.abn.isUl().ToString().ToLower();
                return null;
            }
            if (formula == "#abnfl")
            {
                open = (!this.abn.isUl()).ToString().ToLower();
                return null;
            }
            // VALUE_REAL has to go before VALUE, because "VALUE" is part of it; it writes in the
            // source field's raw value with no escaping, so the source must be a PanelAtrib.
            if (formula.Contains("VALUE_REAL"))
            {
                formula = formula.Replace("VALUE_REAL", (src1 as PanelAtrib).Value);
            }
            if (formula.Contains("VALUE"))
            {
                // A blank value is changed only when the field has a description: LEAVE_VALUE
                // keeps it, ZERO_FOR_CHECK outside calc mode gives "0", and anything else gives
                // "".
                string val = (src1 as PanelAtrib).Value;
                if (string.IsNullOrWhiteSpace(val))
                {
                    if (src1 is PanelAtrib && (src1 as PanelAtrib).Descr != null) {
                        var vbox = (src1 as PanelAtrib).Descr;
                        if (vbox.Contains("LEAVE_VALUE"))
                        {
                            //оставляем как есть
                        }
                        else if (vbox.Contains("ZERO_FOR_CHECK") && calcType != CalcType2018.calc)
                        {
                            val = "0";
                        }
                        else
                        {
                            val = "";
                        }
                    }
                }
                // Escaping the brackets keeps getTextBoxesStrings from taking user text as a
                // reference later on; for example a value a[1] is written in as
                // a&bracet1;1&bracet2;.
                val = val.Replace("\"", QUOT);
                val = val.Replace("\\", SLASH);
                val = val.Replace("'", APOS);
                val = val.Replace("[", BR_1);
                val = val.Replace("]", BR_2);

                formula = formula.Replace("VALUE", val);
            }
            // Functions are expanded before sums and reference resolution, so the numbers and
            // literals they produce are in place before the remaining brackets are collected.
            formula = checkFunctions(formula,out PanelError pe);
            if (pe != null) return pe;

            // Collects the -sN- placeholders made by sum( expansion with their fields; they are
            // merged into mapAtribs below and filled in like ordinary references.
            Dictionary<string, PanelAtrib> mapOfSlagaemoye = new Dictionary<string, PanelAtrib>();
            formula = checkSums(mapOfSlagaemoye,formula,out pe);

            if (pe != null) return pe;

            // #key# values from the hierarchy's stored results are copied in after the sums; this
            // needs proc2018 to be a proc2018_hierar whenever the formula contains "#".
            formula = substitute(formula);

            // Returns the whole formula as its single item when it contains "${abn."; that item is
            // later replaced by the named subscriber property.
            List<string> lstSubstrAbns = getAbnPropsStrings(formula);
            bool allowGrouped = false;
            if (src1 is PanelAtrib)
            {
                PanelAtrib pan1 = (src1 as PanelAtrib);
                if (pan1.Descr != null && pan1.Descr.Contains("ALLOW_GROUPED_EXCLUDED_BLOCK"))
                {
                    allowGrouped = true;
                }
            }

            // Reads the stored formula field, which by now holds the text after functions, sums
            // and #key# values have been expanded.
            mapAtribs = getMapAtribs(out PanelError perr, allowGrouped);

            if (perr != null) return perr;

            bool out_count_slag = false;

            // hasValue1 ends up true only when every summand is empty; with ALLOW_SPACE the whole
            // result is then the empty literal ''.
            if (mapOfSlagaemoye != null && mapOfSlagaemoye.Count > 0)
            {
                if (engineLib.isDevModeLikeKO)
                {
                    engineLib.log("количество слагаемых: " + mapOfSlagaemoye.Count, false);
                    out_count_slag = true;
                }
                bool hasValue1 = true;
                foreach (var kvp in mapOfSlagaemoye)
                {
                    if (kvp.Value.IsNotEmpty) hasValue1 = false;
                }
                if (allow_space & hasValue1)
                {
                    open = "''";
                    return null;
                }
                if (mapAtribs == null) mapAtribs = new Dictionary<string, PanelAtrib>();
                // Placeholder keys like -s0- contain no brackets, so they cannot clash with the
                // bracketed reference keys already in the map.
                foreach (var kv in mapOfSlagaemoye) mapAtribs.Add(kv.Key, kv.Value);
            }
            if (mapAtribs == null) {
                return perr;
            }
            StringBuilder sb = new StringBuilder(formula);
            var sb_guided = new StringBuilder(formula);
            hasValue = true;
            // With empty members passed in calc mode, a formula whose resolved fields are all
            // blank gives an empty open text and hasValue false; null entries are not counted as
            // values.
            if (((calcType1 == CalcType2018.calc && mapAtribs.Count > 0)) && pass_empty_members)
            {
                hasValue = false;
                foreach (var kvp in mapAtribs)
                {
                    if (kvp.Value != null)
                    {
                        if (!String.IsNullOrWhiteSpace(kvp.Value.Value))
                        {
                            hasValue = true;
                            break;
                        }
                    }
                        
                }
                if (!hasValue)
                {
                    open = "";
                    return null;
                }
            }

            bool has_grouped_excluded_parent = false;

            foreach (var kvp10 in mapAtribs)
            {
                // An unresolved reference kept by ALLOW_EMPTY becomes empty text in the open
                // formula, while the guided formula keeps the reference as written.
                if (kvp10.Value == null)
                {
                    sb.Replace(kvp10.Key, "");
                }
                else {
                    if (!String.IsNullOrWhiteSpace(kvp10.Value.Formula)) calcRefCount++;
                    // A new 32-digit hex GUID is given on each call, so the same field gets a
                    // different GUID every time a formula is opened.
                    kvp10.Value.GuidForCalc = Guid.NewGuid().ToString("N");

                    AtribHolder aho = new AtribHolder() { Atrib = kvp10.Value };
                    string s = kvp10.Value.Value;
                    string group;
                    // Each field with an excluded parent sets the flag anew rather than adding to
                    // it, so the last such field in dictionary order decides whether the
                    // excluded-parent comment is added. A grouped parent counts as excluded only
                    // when no other referenced field has an included panel of the same group.
                    bool hasExcludedParent = isHasExcludedParent(kvp10.Value,out group);
                    if (hasExcludedParent) {
                        if (!String.IsNullOrWhiteSpace(group)){
                            bool has_included = isHasIncludedFromOtherAtribs(mapAtribs, group, kvp10.Value);
                            has_grouped_excluded_parent = !has_included;
                        }
                        else {
                            has_grouped_excluded_parent = true; //если без группы - то тупо скипаем независимо от остальных
                        }
                    }
                    // & and | bind tighter than &&, so this reads calc && (blank | excluded
                    // parent): in calc mode a blank field or one under an excluded panel becomes
                    // "0". With ALLOW_SPACE the blank stays unless the formula holds the -s0-
                    // placeholder.
                    if (calcType1==CalcType2018.calc && String.IsNullOrWhiteSpace(s) | hasExcludedParent) {
                        if (!allow_space || formula.Contains("-s0-")) {
                            s = "0"; //вообще странно выходит - в прошлом РВ-5 не была написана даже формула ( - 39804-10534) а стали 0, когда ничего нет
                        }
                    }
                    // In checks and conditions, a blank field marked ZERO_FOR_CHECK becomes "0"
                    // unless the formula carried PASS_ZERO_FOR_CHECK.
                    if (kvp10.Value.Descr != null && kvp10.Value.Descr.Contains("ZERO_FOR_CHECK") && calcType1!=CalcType2018.calc && String.IsNullOrWhiteSpace(s)) {
                        if (!pass_zero) s = "0";
                    }
                    // Read as (calc & only_positives) && negative: with ONLY_POSITIVES a value
                    // such as "-3" is counted as "0".
                    if (calcType1 == CalcType2018.calc & only_positives && s.StartsWith("-")){
                        s = "0";
                    }
                    if (calcType1 == CalcType2018.calc && s.StartsWith("-") && WrapMinus) {
                        s = "(" + s + ")";
                    }
                        

                    // Same escaping as for VALUE, so the user text stays inside its quotes and
                    // adds no new brackets.
                    s = s.Replace("\"", QUOT);
                    s = s.Replace("'", APOS);
                    s = s.Replace("\\", SLASH);
                    s = s.Replace("[", BR_1);
                    s = s.Replace("]", BR_2);
                    if (compile && calcType1 !=CalcType2018.calc && s.Contains("\\")){
                        sb.Replace("\"" + kvp10.Key, "@\"" + s);
                    }
                    else {
                        // StringBuilder.Replace swaps every occurrence, so a reference used twice
                        // gets its value in both places; the map holds each reference only once.
                        sb.Replace(kvp10.Key, s);
                    }

                    sb_guided.Replace(kvp10.Key, kvp10.Value.GuidForCalc);
                    guidsInclude.Add(kvp10.Value.GuidForCalc);
                }
                
            }
            if (out_count_slag)
                engineLib.log("готовая формула: " + sb.ToString(), false);
            // The item is trimmed of quote, $, { and } and the text after its last dot names the
            // property, so "${abn.Inn}" reads the Inn property and is written as a quoted string
            // with inner quotes escaped by a backslash. The replacement matches only where the
            // text still contains the item as it was before references were filled in.
            if (lstSubstrAbns != null)
            {
                foreach (string item in lstSubstrAbns)
                {
                    string s = item.Trim("\"${}".ToCharArray());
                    string s1 = s.Split(new char[] { '.' }).Last();
                    PropertyInfo pi = this.abn.GetType().GetProperty(s1);
                    if (pi != null)
                    {
                        string s2 = pi.GetValue(this.abn, null).ToString();
                        s2 = s2.Replace("\"", "\\\"");
                        sb.Replace(item, "\"" + s2 + "\"");
                    }

                }
            }
            
            open = sb.ToString();
            // The excluded-parent marker is a trailing comment, so it leaves the condition
            // expression itself unchanged.
            if (calcType== CalcType2018.condi  && has_grouped_excluded_parent )
            {
                open += COMMENT_EXCLUDED_PARENT;
            }
            formulaGuided = sb_guided.ToString();
            return null;
        }

        /// <summary>
        /// True when some other resolved field has an ancestor panel in group gr that is not
        /// excluded; null entries and the field itself are skipped.
        /// </summary>
        private bool isHasIncludedFromOtherAtribs(Dictionary<string, PanelAtrib> mapAtribs, string gr, PanelAtrib atr)
        {
            foreach (string str in mapAtribs.Keys) {
                PanelAtrib atr1 = mapAtribs[str];
                if (atr1 == null || atr1== atr) {
                    continue;
                }
                List<PanelLight> parents = atr1.getAllParents();
                foreach (PanelLight ppp in parents) {
                    if (!String.IsNullOrWhiteSpace(ppp.group) && ppp.group == gr && !ppp.Excluded) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns at the first excluded ancestor in getAllParents order; group comes from that
        /// ancestor only and stays null when it has none.
        /// </summary>
        private bool isHasExcludedParent(PanelAtrib panelAtrib,out string group)
        {
            group = null;
            var allParents = panelAtrib.getAllParents();
            for (int i = 0; i < allParents.Count; i++)
            {
                if (allParents[i].Excluded)
                {
                    if (!String.IsNullOrWhiteSpace(allParents[i].group))
                    {
                        group = allParents[i].group;
                    }
                    return true;
                }
                    
            }
            return false;
        }

        /// <summary>
        /// Sets the same fields as getOpenFormula and resolves the formula's references without
        /// grouped lookup and without any substitution; allowEmpty keeps whatever an earlier call
        /// left.
        /// </summary>
        public Dictionary<string, PanelAtrib> getMapAtribsExt(string fo,ICondiReq src1 ,PanelLight panelVkladka1,IProc2018 proc1,out PanelError err)
        {
            formula = fo;
            src = src1;
            panelVkladka = panelVkladka1;
            proc2018 = proc1;
            this.proc = proc1 as WpfFormsLib.forms.FormProcGeneric;
            var ret = getMapAtribs(out err);
            return ret;
        }
        /// <summary>
        /// Collects the bracketed references of the stored formula and resolves them; the result is
        /// null when a reference cannot be found and ALLOW_EMPTY is off.
        /// </summary>
        private Dictionary<string, PanelAtrib> getMapAtribs(out PanelError err,bool allowGrouped=false)
        {
            List<string> listRefs = getTextBoxesStrings(formula);
            Dictionary<string, PanelAtrib> dicAtribs = getMapAtribsFromList(listRefs,out err, allowGrouped);
            return dicAtribs;
        }
        public int CalcRefCount {
            get {
                return calcRefCount;
            }
        }
        /// <summary>
        /// Can be named in a formula as "custom:foo1(...)"; it returns nothing, so runCustomCheck
        /// treats the check as passed.
        /// </summary>
        public static void custom_foo1() {
            
        }
        /// <summary>
        /// Replaces the product version token and then each #key# from the hierarchy's mapCalced,
        /// so "#T1#" with mapCalced["T1"] = "15" becomes "15".
        /// </summary>
        private string substitute(string formula)
        {
            if (formula.Contains("%VERSION_OF_PRODUCT%")){
                formula = formula.Replace("%VERSION_OF_PRODUCT%", engineLib.VerProg);
            }
            if (formula.Contains("#")) {
                foreach (var kv in (proc2018 as proc2018_hierar).mapCalced) {
                    string s = "#" + kv.Key + "#";
                    formula = formula.Replace(s, kv.Value); //копируем результаты запаянных формул расчётов таблиц кода в формулу, которая забиралась по параметрам... это, в общем, нормально... но считаем уже другую формулу... такое тоже может быть
                }
            }
            return formula;
        }
        /// <summary>
        /// Text between the first FUNC and the next ")", so getInner("1+countRazdel(R2)*2",
        /// "countRazdel(") gives "R2".
        /// </summary>
        private string getInner(string form,string FUNC)
        {
            int i1 = form.IndexOf(FUNC);
            int i2 = form.IndexOf(")", i1);
            string sinner = form.Substring(i1 + FUNC.Length, i2 - (i1 + FUNC.Length));
            return sinner;
        }
        /// <summary>
        /// Resolves the references as repeated fields and uses only the first one: its values
        /// across all matching blocks are made distinct. Values "a","a" give "true"; "a","b" give
        /// false with a description, and the whole formula is replaced either way.
        /// </summary>
        private string replaceNotUnique(string formula1,out PanelError pe)
        {
            var listRefs = getTextBoxesStrings(formula1);
            var mapAtribs = getMapAtribsFromListMulty(listRefs, out pe);
            if (pe != null) return null;

            var kvp0 = mapAtribs.First();
            var lst1 = kvp0.Value;
            var lst2 = new List<string>();
            foreach (var va in lst1) //уже есть коллекция всех добавок пользователя в раздел - все повторения в полученных значениях - всегда false
            {
                string val = (va.obj as PanelAtrib).Value;
                if (!lst2.Contains(val)) lst2.Add(val);
            }
            if (lst2.Count > 1)
            {
                formula1 = getFalseWithDescr(formula1);
            }
            else formula1 = "true";

            return formula1;
        }

        private string getFalseWithDescr(string formula1)
        {
            bool isWarn;
            string s = "НЕВЕРНОЕ ЗНАЧЕНИЕ";
            if (formula1.Contains("/*=="))
            {
                s = CalcedItem2.getCheckDescr1(formula1, out isWarn);
            }
            formula1 = "false /*==" + s + "==*/";
            return formula1;
        }

        private string replaceMinDates(string s)
        {
            s = replaceMinDates1(s,F_MIN_DATE);
            s = replaceMinDates1(s, F_MAX_DATE);
            return s;
        }
        /// <summary>
        /// Only arguments whose last segment starts with @ are handled. Every field of the tab with
        /// that tag whose full path ends with the argument is looked at, and its value is kept if
        /// it parses as a date. The call becomes the earliest or latest such date as a quoted short
        /// date string, or "" when none parse; parsing and formatting use the current culture.
        /// </summary>
        private string replaceMinDates1(string s,string PREF)
        {
            while (s.Contains(PREF))
            {
                int i1 = s.IndexOf(PREF);
                int i2 = s.IndexOf(")", i1 + 1);
                string inner = s.Substring(i1, i2 - i1 + 1);
                string sinner = s.Substring(i1 + PREF.Length, i2 - (i1 + PREF.Length));
                var arr = sinner.Split(new char[] { '\\' });
                string last = arr.Last().Trim();
                if (last.StartsWith("@"))
                {
                    //мин. дата и не выходит начинать с этого листа - ищем верхнюю активную дату в имени тэга (если МИН дата - то одной из верхних дат и нить уже нельзя)
                    List<DateTime> listAavaliableDates = new List<DateTime>();
                    List<PanelAtrib> lP = panelVkladka.getAllAtribsDeep(true);
                    foreach (PanelAtrib pa in lP)
                    {
                        if ("@" +  pa.TagName == last)
                        {
                            var path = pa.getPathFull().Replace("/", "\\");
                            if (path.EndsWith(sinner))
                            {
                                if (pa.IsNotEmpty)
                                {
                                    //подходит по тагу, и по тому, что завершает путь панели
                                    DateTime res;
                                    if (DateTime.TryParse(pa.Value, out res))
                                    {
                                        listAavaliableDates.Add(res);
                                    }
                                }
                                
                            }
                        }
                    }
                    if (listAavaliableDates.Count == 0)
                    {
                        s = s.Replace(inner, "\"\"");
                    }
                    else {
                        listAavaliableDates.Sort();
                        DateTime td;
                        if (PREF == F_MIN_DATE)
                            td = listAavaliableDates[0];
                        else
                            td = listAavaliableDates.Last();

                        s = s.Replace(inner, "\"" + td.ToShortDateString() + "\"");
                    }

                }
                else
                {
                    // Each occurrence is replaced in turn, so the loop ends only when no prefix of
                    // this kind is left.
                    throw new NotImplementedException();
                }
            }
            return s;
        }

        /// <summary>
        /// Replaces one sum( call per pass until none is left or a pass reports an error; on error
        /// the formula comes back with the failing call still in it.
        /// </summary>
        private string checkSums(Dictionary<string, PanelAtrib> map, string formula1, out PanelError pe)
        {
            if (engineLib.isDevModeLikeKO) engineLib.log("SUM формула " + formula1, false);

            if (formula1.Contains(F_SUM))
            {
                pe = null;

                int counter = 0;

                while (pe == null && formula1.Contains(F_SUM))
                {
                    formula1 = replaceSumOneExt(map, formula1, out pe);
                    counter++;
                }

                return formula1;
            }
            else
            {
                pe = null;
                return formula1;
            }

        }

        /// <summary>
        /// Replaces only the first getRefValues(...) call with a quoted, comma-separated list of
        /// the keys of the reference named by the source field's RefText, with spaces taken out of
        /// each key. checkFunctions calls itself again to handle the rest.
        /// </summary>
        private string replaceRefValues(string formula1, out PanelError pe)
        {
            pe = null;

            int ioff = formula1.IndexOf(F_GET_REF_VALUES);
            int i2 = formula1.IndexOf(")", ioff + 1);

            string inner = formula1.Substring(ioff, i2 - ioff + 1);

            StringBuilder preStr = new StringBuilder(formula1.Substring(0, ioff));
            StringBuilder postStr = new StringBuilder(formula1.Substring(i2 + 1));

            StringBuilder sb = new StringBuilder(preStr.ToString());

            //получение полей справочника из атрибута
            PanelAtrib at = src as PanelAtrib;
            var arr = PanelReference.getLinesByRefName(at.RefText);
            if (arr==null)
            {
                string msqg = "ОШИБКА! не удалось получить справочник по имени: " + at.RefText + ", источник: " + at.ToString();
                engineLib.log(msqg, false);
            }
            var map = PanelReference.getMapFromRefArray(arr);
            var list = new List<string>();
            foreach (var kvp in map)
            {
                list.Add(kvp.Key.Replace(" ", ""));
            }
            string atribs = String.Join(",", list);
            sb.AppendFormat("\"{0}\"", atribs);

            sb.Append(postStr.ToString());

            string res = sb.ToString();

            return res;
        }

        /// <summary>
        /// Replaces the first is_empty_field(...) call; on a lookup error the formula comes back
        /// unchanged and pe stops the loop in checkFunctions.
        /// </summary>
        private string replaceEmptyField(string formula1, out PanelError pe)
        {
            int ioff = formula1.IndexOf(IS_EMPTY_FIELD);
            int i2 = formula1.IndexOf(")", ioff + 1);

            string inner = formula1.Substring(ioff, i2 - ioff + 1);

            List<string> listRefs = getTextBoxesStrings(inner);
            Dictionary<string, PanelAtrib> mapAtribs = getMapAtribsFromList(listRefs, out pe, false);
            if (pe != null) return formula1;
            // Only the first resolved reference inside is_empty_field is checked; an empty field
            // gives "(1==1)", as does a missing one allowed by ALLOW_EMPTY.
            bool occuped = mapAtribs.First().Value?.IsNotEmpty == true ;
            string s = occuped ? "(1==0)" : "(1==1)";

            formula1 = formula1.Replace(inner, s) ;

            

            return formula1;
        }
        /// <summary>
        /// The source must be a date field. The call becomes a C# expression that is true when
        /// either date is empty, otherwise a comparison of both parsed dates. LESSER_THAN(D1) with
        /// value D2 gives "D1"=="" || "D2"=="" || DateTime.Parse("D2")&lt;DateTime.Parse("D1").
        /// </summary>
        private string replaceDateAll(string formula1,string PREF,string sign)
        {
            string val = (src as PanelAtribDate).Value; //дата atrib2
            int ioff = formula1.IndexOf(PREF);
            int i2 = formula1.IndexOf(")", ioff + 1);

            string inner = formula1.Substring(ioff, i2 - ioff + 1);
            string sinner = formula1.Substring(ioff + PREF.Length, i2 - (ioff + PREF.Length));

            string s = "\"" + sinner + "\"==\"\" || \"" + val + "\"==\"\" || DateTime.Parse(\"" + val + "\")" + sign+ "DateTime.Parse(\"" + sinner + "\")";
            
            

            formula1 = formula1.Replace(inner, s);

            return formula1;
        }
        private string replaceDateLesserOrEqualThan(string formula1)
        {
            return replaceDateAll(formula1,LESSER_OR_EQUAL_THAN, "<=");
        }
        private string replaceDateGreaterOrEqualThan(string formula1)
        {
            return replaceDateAll(formula1, GREATER_OR_EQUAL_THAN, ">=");
        }
        private string replaceDateLesserThan(string formula1)
        {
            return replaceDateAll(formula1, LESSER_THAN, "<");
        }
        private string replaceDateGreaterThan(string formula1)
        {
            return replaceDateAll(formula1, GREATER_THAN, ">");
            
        }


        /// <summary>
        /// A $ in the argument selects fields by description, otherwise the field is looked up in
        /// every sibling block. The call becomes (1==0) when any found field has a value and (1==1)
        /// when all are empty.
        /// </summary>
        private string replaceEmptyArray(string formula1, out PanelError pe)
        {
            int ioff = formula1.IndexOf(IS_EMPTY_ARRAY);
            int i2 = formula1.IndexOf(")", ioff + 1);

            string inner = formula1.Substring(ioff, i2 - ioff + 1);

            List<PanelAtrib> lst;
            if (inner.Contains("$")){
                lst = getMultiAtribsByDescr(inner, out pe);
            }
            else
            {
                lst = getMultiAtribs(inner, out pe, false);
            }
            if (pe != null) return formula1;


#pragma warning disable IDE0018 // Упрощение объявления переменной
            bool occuped = false;
#pragma warning restore IDE0018 // Упрощение объявления переменной
            lst.ForEach(atr => { if (atr.IsNotEmpty) occuped = true; });
            string s = occuped ? "(1==0)" : "(1==1)";

            formula1 = formula1.Replace(inner, s);



            return formula1;
        }
        /// <summary>
        /// countRazdel(R) is replaced by the number the hierarchy's countRazdel returns for R, for
        /// example 3; every identical call is replaced at once.
        /// </summary>
        private void replaceCountRazdel(ref string s)
        {
            string inner = getInner(s, COUNT_RAZDEL);
            string total = COUNT_RAZDEL + inner + ")";
            proc2018_hierar proc = this.proc as proc2018_hierar;
            int num = proc.countRazdel(inner);
            s = s.Replace(total,num.ToString());
        }

        /// <summary>
        /// Order of expansion: countRazdel, PREVCUR, PREV, the four date comparisons,
        /// is_empty_array and is_empty_field. After that only the first matching group runs and
        /// returns: INCLUDED, then minDate or maxDate, then getRefValues (which calls this method
        /// again). Only then come seq and one of notunique, unique or count. A formula with
        /// INCLUDED therefore has no count( expanded.
        /// </summary>
        private string checkFunctions(string formula1,out PanelError pe)
        {
            pe = null;

            while (formula1.Contains(COUNT_RAZDEL))
            {
                replaceCountRazdel(ref formula1);
            }

            // The previous document is loaded on first use and kept on the processor. The argument
            // is an XPath to an attribute, prefixed when the processor has a namespace manager. A
            // missing document, a missing attribute or a blank value gives "0", otherwise the
            // value is trimmed.
            while (formula1.Contains("PREVCUR("))
            {
                //PREVCUR(Документ\ДДС\ДДС_1.44\ДишПриб3СтоимИтог)
                proc2018_hierar proc = this.proc as proc2018_hierar;
                if (proc.DocPrev == null) proc.DocPrev = proc.DocPrevLoad();
                string inner = getInner(formula1, "PREVCUR(");
                string total = "PREVCUR(" + inner + ")";

                string val = "0";

                if (proc.DocPrev!=null){
                    XmlAttribute xa;
                    XmlNamespaceManager nsm1 = proc.getNsm();
                    if (nsm1==null){
                        xa = proc.DocPrev.DocumentElement.SelectSingleNode(inner) as XmlAttribute;
                    }
                    else {
                        string s1x = proc.getPathWithPrefix(inner);
                        xa = proc.DocPrev.DocumentElement.SelectSingleNode(s1x,nsm1) as XmlAttribute;
                    }
                    if (xa!=null && !string.IsNullOrWhiteSpace(xa.Value)){
                        val = xa.Value.Trim();
                    }
                }
                
                formula1 = formula1.Replace(total, val);
            }

            // PREV( values come from getPrevPeriodValue, which gives "0" where the previous
            // document has nothing.
            while (formula1.Contains("PREV("))
            {
                //PREV(Документ\ДДС\ДДС_1.44\ДишПриб3СтоимИтог)
                proc2018_hierar proc = this.proc as proc2018_hierar;
                if (proc.DocPrev == null) proc.DocPrev = proc.DocPrevLoad();
                //предыдущий документ
                string inner = getInner(formula1, "PREV(");

                string val = getPrevPeriodValue(proc.DocPrev,inner);
                string total = "PREV(" + inner + ")";
                formula1 = formula1.Replace(total, val);
                
            }
            while (formula1.Contains(LESSER_THAN))
            {
                formula1 = replaceDateLesserThan(formula1);
            }
            while (formula1.Contains(GREATER_THAN))
            {
                formula1 = replaceDateGreaterThan(formula1);
            }

            while (formula1.Contains(LESSER_OR_EQUAL_THAN))
            {
                formula1 = replaceDateLesserOrEqualThan(formula1);
            }
            while (formula1.Contains(GREATER_OR_EQUAL_THAN))
            {
                formula1 = replaceDateGreaterOrEqualThan(formula1);
            }
            while (pe == null && formula1.Contains(IS_EMPTY_ARRAY))
            {
                formula1 = replaceEmptyArray(formula1, out pe);
            }
            while (pe == null && formula1.Contains(IS_EMPTY_FIELD))
            {
                formula1 = replaceEmptyField(formula1, out pe);
            }
            if (pe != null) return formula1;
            // INCLUDED ends expansion here, so no function after it in this method is looked at.
            if (formula1.Contains(F_INCLUDED))
            {
                formula1 = replaceIncluded(formula1,out pe);
                return formula1;
            }
            if (formula1.Contains(F_MIN_DATE) || formula1.Contains(F_MAX_DATE))
            {
                string r0 = replaceMinDates(formula1);
                return r0;
            }

            if (formula1.Contains(F_GET_REF_VALUES))
            {
                formula1 = replaceRefValues(formula1, out pe);
                return checkFunctions(formula1, out pe);
            }

            if (formula1.Contains(F_SEQ))
            {
                while (pe == null && formula1.Contains(F_SEQ))
                {
                    formula1 = replaceSequence(formula1, out pe);
                }
                if (pe != null) return formula1;
                
            }

            // Tested before unique( because "notunique(" contains "unique("; the result replaces
            // the whole formula.
            if (formula1.Contains(F_NOTUNIQUE))
            {
                string r = this.replaceNotUnique(formula1, out pe);
                return r;
            }

            if (formula1.StartsWith(F_UNIQUE) || formula1.StartsWith(F_UNIQUE_SNILS))
            {
                return this.replaceUnique(formula1, out pe);
            }


            if (formula1.Contains(F_COUNT))
            {
                return this.replaceCount(formula1, out pe);
            }
            return formula1;


        }
        private string getPrevPeriodValue(XmlDocument doc, string inner)
        {
            if (doc == null) return "0";

            if (!(src is PanelAtrib))
            {
                return "0";
            }



#pragma warning disable IDE0018 // Упрощение объявления переменной
            string fullpath;
#pragma warning restore IDE0018 // Упрощение объявления переменной
#pragma warning disable IDE0018 // Упрощение объявления переменной
            XmlNode el;
#pragma warning restore IDE0018 // Упрощение объявления переменной

            if (string.IsNullOrWhiteSpace(inner) || inner.Contains(".."))
            {
                

                PanelAtrib atr = src as PanelAtrib;
                var arrP = atr.getAllParentsFull();
                var sar = new List<string>();
                foreach (var pp in arrP)
                {
                    string index = getIndex(pp);
                    sar.Add(pp.TagName + index);
                }
                // The parent list is reversed before joining, so the path starts from the last
                // parent getAllParentsFull returns.
                sar.Reverse();


                string s1 = "@";
                if (atr.IsInnerWrap) s1 = "";
                sar.Add(s1 + atr.TagName);
                fullpath = String.Join("/", sar);
                
                el = doc;
            }
            else
            {
                fullpath = inner.Trim();
                el = doc.DocumentElement;
            }

            
            var nsm = (proc2018 as proc2018_hierar).getNsm();
            string whole_path = (proc2018 as proc2018_hierar).getPathWithPrefix(fullpath);

            XmlNode node;
            if (nsm == null)
            {
                node = el.SelectSingleNode(whole_path);
            }
            else
            {
                node = el.SelectSingleNode(whole_path, nsm);
            }
            if (node == null) return "0";
            if (node is XmlElement)
            {
                // With "..", the argument is then evaluated again from the found element, and that
                // node's text or attribute value is returned.
                if (inner.Contains(".."))
                {
                    string whole_inner = (proc2018 as proc2018_hierar).getPathWithPrefix(inner);
                    if (nsm == null)
                    {
                        node = node.SelectSingleNode(whole_inner);
                    }
                    else
                    {
                        node = node.SelectSingleNode(whole_inner, nsm);
                    }
                    if (node == null) return "0";
                    if (node is XmlElement)
                        return String.IsNullOrWhiteSpace(node.InnerText) ? "0" : node.InnerText;
                    else
                    {
                        XmlAttribute xa1 = node as XmlAttribute;
                        return string.IsNullOrWhiteSpace(xa1.Value) ? "0" : xa1.Value;
                    }
                }
                else
                    return String.IsNullOrWhiteSpace(node.InnerText) ? "0" : node.InnerText;
            }
            
            XmlAttribute xa = node as XmlAttribute;
            if (inner.Contains(".."))
            {
                throw new NotImplementedException("нужен путь от атрибута наверх по точкам");
            }
            
            if (string.IsNullOrWhiteSpace(xa.Value)) {
                return "0";
            }
            return xa.Value;

        }
        /// <summary>
        /// Gives the 1-based XPath position of a panel among earlier siblings with the same tag.
        /// Among siblings X, Y, X with the panel as the next X, the count gives "[3]". A top panel
        /// of the root hierarchy is "[1]"; a top panel of a child hierarchy is counted among its
        /// parent hierarchy's children, any other panel among its parent's panels.
        /// </summary>
        private string getIndex(PanelLight pl)
        {
            int i = 1;
            if (pl.Parent==null && pl.ParentHierar.Parent==null)
            {//обычная ситуация - обычный Раздел 2
                return "[1]";
            }
            if (pl.Parent==null && pl.ParentHierar.Parent!=null)
            {//разделы без количестенного признака - вряд ли встречаются, дочерний раздел раздела без количестенного признака - таких нет
                for (int i1 = 0; i1 < pl.ParentHierar.Parent.listChildHierarhs.Count; i1++)
                {
                    PanelHierar child = pl.ParentHierar.Parent.listChildHierarhs[i1];
                    if (child.Light == pl) break;
                    if (child.Light.TagName == pl.TagName) i++;
                }
            }
            else
            {//панели внутри иерархий
                i = 1;
                int j;
                for (j = 0; j < pl.Parent.listPanels.Count; j++)
                {
                    PanelLight child = pl.Parent.listPanels[j];
                    if (child == pl) break;
                    if (child.TagName == pl.TagName) i++;

                }
            }

            string s1 = "[" + i + "]";
            return s1;
        }

        /// <summary>
        /// Replaces INCLUDED calls one at a time until none is left; the loop carries on after an
        /// error, and pe holds only the last call's result.
        /// </summary>
        private string replaceIncluded(string formula1, out PanelError pe)
        {
            pe = null;
            while(formula1.Contains(F_INCLUDED)){
                formula1 = replaceIncludedOne(formula1, out pe);
            }
            return formula1;

        }
        /// <summary>
        /// The argument may be this, the quoted "[..\]" which checks just the panel one level up,
        /// or a path. A path whose tail names blocks takes every block with that tag. The call
        /// becomes "1==1" when any chosen panel is not excluded and "1==2" otherwise. A path with
        /// no source panel gives "1==2" with an error, and a tail matching no block throws.
        /// </summary>
        private string replaceIncludedOne(string formula1,out PanelError pe)
        {
            pe = null;
            string INCL = F_INCLUDED;
            int i = formula1.IndexOf(INCL);
            int i2 = formula1.IndexOf(")", i);

            string sinner = formula1.Substring(i+INCL.Length, i2 - (i+INCL.Length));
            bool allowAll = false;
            if (sinner=="\"[..\\]\"")
            {
                allowAll = true;
            }

            bool canBeThis = false;
            if (sinner == "this"){
                canBeThis = true;
            }

            string whole = INCL + sinner + ")";

            sinner = sinner.Trim(" \"".ToCharArray());
            
            string rest;

            //itString sinner может содержать в себе тип панели, если его нет - значит включаем все панели
            List<PanelLight> lp = new List<PanelLight>();
            if (canBeThis)
            {
                lp.Add(src as PanelLight);
            }
            else
            {
                PanelLight pl1 = getSourcePanel(sinner, out rest,false);
                if (pl1 == null)
                {
                    formula1 = formula1.Replace(whole, "1==2");
                    pe = new PanelError("в INCLUDED по пути " + sinner + " не найдена панель-источник",panelVkladka);
                    return formula1;
                }
                if (allowAll)
                {
                    lp.Add(pl1);
                }
                else
                {
                    if (String.IsNullOrWhiteSpace(rest))
                    {
                        lp.Add(pl1);
                    }
                    else
                    {
                        var tt = pl1.getPanelsOwnByTagNameFull(rest);
                        if (tt.Count == 0) throw new Exception("не найден блок (раздел) для функции INCLUDED: " + sinner);
                        lp = tt;
                    }
                }
            }
            string text = "1==1";
            bool has_included = false;
            lp.ForEach(pp1=> {
                if (!pp1.Excluded) has_included = true;
            });
            if (!has_included) text = "1==2";

            formula1 = formula1.Replace(whole,text);
            return formula1;

        }
        /// <summary>
        /// For each bracketed reference the panel is resolved and all its fields matching the
        /// description in the rest of the path are added. A missing panel gives an error and null.
        /// </summary>
        private List<PanelAtrib> getMultiAtribsByDescr(string searchBlock,out PanelError pe)
        {
            List<PanelAtrib> listAtribs = new List<PanelAtrib>();
            List<string> textlistRefs = getTextBoxesStrings(searchBlock);
            pe = null;

            foreach (string item in textlistRefs)
            {
                PanelLight parent = getSourcePanel(item,out string rest);
                if (parent == null)
                {
#pragma warning disable IDE0017 // Упрощение инициализации объекта
                    pe = new PanelError()
#pragma warning restore IDE0017 // Упрощение инициализации объекта
                    {
                        Text = "не найдена панель по формуле " + searchBlock
                    };
                    return null;
                }
                List<PanelAtrib> lsome = parent.getAtribByDescr(rest);
                listAtribs.AddRange(lsome);
            }
            return listAtribs;
        }

        private List<PanelAtrib> getMultiAtribs(string searchBlock,out PanelError pe,bool allowGrouped)
        {
            List<string> listRefs = getTextBoxesStrings(searchBlock);
            Dictionary<string, PanelAtrib> mapAtribs = getMapAtribsFromList(listRefs, out pe, allowGrouped);
            if (mapAtribs==null || mapAtribs.Count == 0)
            {
                return null;
            }

            var listOfPaths = new List<string>();

            PanelLight rootBlock = mapAtribs.First().Value.Parent;
            if (!rootBlock.IsClonable)
            {
                var ii = mapAtribs.First().Value.getAllParentsFull();
                foreach (var pl in ii)
                {
                    if (pl.IsClonable)
                    {
                        rootBlock = pl;
                        break;
                    }
                    listOfPaths.Insert(0, pl.TagName);
                }

            }
            PanelLight parentBlock = rootBlock.Parent;
            if (parentBlock == null)
            {
                // A block with no parent panel belongs to a child hierarchy; its parent
                // hierarchy's panel holds the sibling blocks.
                parentBlock = rootBlock.ParentHierar.Parent.Light;
            }


            var lightLists = parentBlock.getPanelsOwnByTagName(rootBlock.TagName); //return all blocks w/name "strok1"
            if (lightLists.Count == 0) lightLists = parentBlock.getPanelsOwnByTagNameFull(rootBlock.TagName);


            List<PanelAtrib> listPanels = new List<PanelAtrib>();

            string path = null;
            if (listOfPaths.Count > 0)
                path = String.Join("\\",listOfPaths) + "\\@" + mapAtribs.First().Value.TagName;


            foreach (var light in lightLists)
            {
                if (light.Excluded) continue;
                PanelAtrib pp;
                if (path == null)
                    pp = light.getAtribByTagname(mapAtribs.First().Value.TagName);
                else
                {
                    object o = light.findObjectByXpathDeep(path);
                    if (o is PanelAtrib) pp = o as PanelAtrib;
                    else throw new NotImplementedException(); // в РСВ-3 так и не запустилось это
                }
                    
                listPanels.Add(pp);
            }
            return listPanels;
            
        }
        /// <summary>
        /// Like getMultiAtribs, but the field's own parent must be clonable, excluded blocks are
        /// not skipped, and only the values come back, one per block.
        /// </summary>
        private List<string> getMultiValues(string searchBlock, out PanelError pe)
        {
            List<string> listRefs = getTextBoxesStrings(searchBlock);
            Dictionary<string, PanelAtrib> mapAtribs = getMapAtribsFromList(listRefs, out pe, false);
            if (mapAtribs==null || mapAtribs.Count == 0)
            {
                return null;
            }

            PanelLight rootBlock = mapAtribs.First().Value.Parent;
            if (!rootBlock.IsClonable) throw new NotImplementedException("множественные значения можно получить только из атрибутов, у которых родительский блок - множественный");
            PanelLight parentBlock = rootBlock.Parent;
            if (parentBlock == null)
            {
                parentBlock = rootBlock.ParentHierar.Parent.Light;
            }
            var lightLists = parentBlock.getPanelsOwnByTagName(rootBlock.TagName); //return all blocks w/name "strok1"
            if (lightLists.Count==0) lightLists = parentBlock.getPanelsOwnByTagNameFull(rootBlock.TagName);
            var svalues = new List<string>();
            foreach (var light in lightLists)
            {
                var pp = light.getAtribValueByTagname(mapAtribs.First().Value.TagName);
                svalues.Add(pp);
            }
            return svalues;

        }
        
        
        /// <summary>
        /// Each field found for the first sum( call gets a placeholder -sN-, with "L" added for
        /// integer fields in checks and conditions outside JavaScript. The call is replaced by
        /// their bracketed sum, or by "0" when there are none. Over three rows from sumCounter 0
        /// this gives "(-s0- + -s1- + -s2-)". The closing dash keeps -s1- from matching inside
        /// -s11- when values are filled in later.
        /// </summary>
        private string replaceSumOneExt(Dictionary<string, PanelAtrib> map, string formula1, out PanelError pe)
        {
            pe = null;
            int i = formula1.IndexOf(F_SUM);
            int index = formula1.IndexOf(")", i + 1);

            string inner = formula1.Substring(i, index - i + 1);

            List<PanelAtrib> listAtribs;
            if (inner.Contains("$"))
            {
                listAtribs = getMultiAtribsByDescr(inner, out pe);
            }
            else
                listAtribs = getMultiAtribs(inner, out pe, true);
            if (pe != null) return formula1;

            List<string> ghost_adderss = new List<string>();

            foreach (var pan in listAtribs)
            {
                string word = "-s" + sumCounter + "-";
                sumCounter++;
                string s2 = "";
                if ((calcType == CalcType2018.check || calcType == CalcType2018.condi) && pan.isIntegerType() && !isJavaScript)
                {
                    s2 = "L";
                }
                ghost_adderss.Add(word + s2);
                map.Add(word,pan);
            }

            string ss = string.Format("({0})", String.Join(" + ", ghost_adderss));
            if (ghost_adderss.Count==0)
            {
                ss = "0";
            }
            StringBuilder preStr = new StringBuilder(formula1.Substring(0, i));
            StringBuilder postStr = new StringBuilder(formula1.Substring(index + 1));

            StringBuilder sb = new StringBuilder(preStr.ToString());

            sb.Append(ss);

            sb.Append(postStr.ToString());

            string res = sb.ToString();

            return res;

        }
        /// <summary>
        /// Replaces the first seq( call with the values of the field across its sibling blocks as
        /// one quoted, comma-joined, escaped string; values a and b give "a,b" in quotes.
        /// </summary>
        private string replaceSequenceOne(string formula1, out PanelError pe)
        {
            pe = null;
            int i = formula1.IndexOf(F_SEQ);
            int index = formula1.IndexOf(")", i + 1);

            string inner = formula1.Substring(i, index - i + 1);

            List<string> l1 = getMultiValues(inner, out pe);
            if (pe != null) return formula1;
            string v1 = String.Join(",", l1);
            v1 = v1.Replace("\"", QUOT).Replace("'", APOS).Replace("\\", SLASH).Replace("[", BR_1).Replace("]", BR_2);

            StringBuilder preStr = new StringBuilder(formula1.Substring(0, i));
            StringBuilder postStr = new StringBuilder(formula1.Substring(index + 1));

            StringBuilder sb1 = new StringBuilder(preStr.ToString());

            sb1.Append("\"");
            sb1.Append(v1);
            sb1.Append("\"");

            sb1.Append(postStr.ToString());

            string res = sb1.ToString();

            return res;

        }

        private string replaceSequence(string formula1, out PanelError pe)
        {
            return replaceSequenceOne(formula1, out pe);
        }

        /// <summary>
        /// Used when the source is a panel. The first argument must be ".."; the values at the
        /// other paths are joined into one key, for example "1" and "2" give "12". An empty own key
        /// passes. Otherwise the check fails when any other panel with the same tag under the
        /// parent has the same key, and the whole formula is replaced.
        /// </summary>
        private string replaceUniqueMulty(string formula1, out PanelError pe)
        {
            engineLib.log("*********** replaceUniqueMulty formula " + formula1, false);
            pe = null;
            string sinner = formula1.Substring(F_UNIQUE.Length);
            int index = sinner.IndexOf(")");
            sinner = sinner.Substring(0, index);
            var sar = sinner.Split(new char[] { ',' });

            PanelLight pl;
            if (sar[0].Trim() == "..")
                pl = (src as PanelLight).ParentAnyWay;
            else
            {
                pe = new PanelError() { Text = "Не реализован метод replaceUniqueMulty с первым параметром, не равном двум точкам" };
                return null;
            }

            string val = getComplexValue((PanelLight)src, sar);
            if (string.IsNullOrEmpty(val))
            {
                return "true";
                //пусто - ну валидируется на уровне формы - не validate б.требуются - не годится
            }
            var some = pl.getPanelsOwnByTagNameFull((src as PanelLight).TagName);
            var lst = new List<string>();
            foreach (var l in some)
            {
                if (l == src) continue;//себя вычитанием не провернуть 
                string s0 = getComplexValue(l, sar);
                if (!string.IsNullOrEmpty(s0)) lst.Add(s0);
            }
            if (lst.Contains(val))
            {
                formula1 = getFalseWithDescr(formula1);
            }
            else
            {
                formula1 = "true";
            }
            return formula1;

        }

        /// <summary>
        /// Starts at index 1 because the first argument is the ".." marker; a path that finds
        /// nothing throws, and SNILS-identified fields are normalized before joining.
        /// </summary>
        private string getComplexValue(PanelLight light, string[] sarr)
        {
            var sb1 = new StringBuilder();
            for (int i = 1; i < sarr.Length; i++)
            {
                string sf = sarr[i].Trim("[] ".ToCharArray());
                object obj = light.findObjectByXPath(sf, proc);
                if (obj == null) throw new Exception(String.Format("В панели {0} не найден элемент по пути {1}", light.TagName, sf));
                PanelAtrib pa = obj as PanelAtrib;
                string s1 = pa.Value;
                if (pa.Id == "СНИЛС")
                {
                    s1 = normalizeSnils(s1);
                }
                sb1.Append(s1);
            }
            return sb1.ToString();
        }

        /// <summary>
        /// Replaces count( calls until none is left; pe is reset on each pass.
        /// </summary>
        private string replaceCount(string formula1, out PanelError pe)
        {
            pe = null;
            while (formula1.Contains(F_COUNT))
            {
                formula1 = replaceCountOne(formula1, out pe);
            }
            return formula1;

        }
        /// <summary>
        /// count(this) gives "1" when the source panel's included text is not empty, else "0".
        /// count(path) counts the panels with the tail's tag under the resolved parent, by default
        /// only those not excluded and with text; ", calcEmpty=true" counts them all. For example
        /// three filled blocks and one empty one give "3", or "4" with calcEmpty. An unresolved
        /// parent gives "0".
        /// </summary>
        private string replaceCountOne(string formula1, out PanelError pe)
        {
            pe = null;
            int i = formula1.IndexOf(F_COUNT);
            int index = formula1.IndexOf(")", i);

            string sinner = formula1.Substring(i + F_COUNT.Length, index - (i + F_COUNT.Length));

            string whole = F_COUNT + sinner + ")";

            string rest;

            bool calcEmpty = false;
            string resString;
            if (sinner.Contains("calcEmpty") && sinner.Contains(","))
            {
                string[] arr = sinner.Split(new char[] { ',' });
                sinner = arr[0].Trim();
                if (arr[1].Trim().ToLower().Replace(" ", "") == "calcempty=true")
                    calcEmpty = true;
            }
            if (sinner=="this")
            {
                PanelLight selfPanel = src as PanelLight;
                string res1 = selfPanel.getFullTextFromOnlyIncluded(true);
                resString = String.IsNullOrEmpty(res1) ? "0" : "1";
            }
            else
            {
                PanelLight parent = getSourcePanel(sinner, out rest);
                if (parent == null)
                {
                    resString = "0";
                }
                else {
                    var lights = parent.getPanelsOwnByTagNameFull(rest);
                    List<PanelLight> lightsOk;
                    if (calcEmpty) lightsOk = lights;
                    else
                    {
                        lightsOk = lights.Where(a => !String.IsNullOrEmpty(a.getFullTextFromOnlyIncluded(true)) && !a.Excluded).ToList();
                    }
                    resString = lightsOk.Count.ToString();
                }
                
            }
            
            formula1 = formula1.Replace(whole, resString);
            return formula1;
        }


        /// <summary>
        /// For a field source, an empty value passes; otherwise its value is compared with the same
        /// field in every other block the first reference points to. Blocks with gray parents and
        /// the block holding the source are skipped. A repeat gives false with a description,
        /// prefixed !WARN! when the check is a warning. A formula naming Snils compares values with
        /// spaces turned into dashes.
        /// </summary>
        private string replaceUnique(string formula1,out PanelError pe)
        {
            engineLib.log("обрабатываем формулу с unique: " + formula1,false);
            if (src is PanelLight) //только для РСВ-3 - P7_P8 можно проверить только на панели атрибутов
            {
                return this.replaceUniqueMulty(formula1,out pe);
            }
            pe = null;

            PanelAtrib pan = src as PanelAtrib;
            if (pan.IsEmpty) return "true";
            string val = pan.Value;
            bool snils = false;
            //snils - если в формуле unique написало snils - сравниваем через снилс сравнивали
            if (formula1.Contains("Snils") || formula1.ToLower().Contains("снилс")) snils = true;
            if (snils){
                val = normalizeSnils(val);
                
            }
            List<string> listRefs = getTextBoxesStrings(formula1);
            engineLib.log("найдено ссылок в формуле: " + listRefs.Count, false);
            if (listRefs.Count==0)
            {
                engineLib.log("в формуле не найдено ссылок, возможно внутри скобок в unique нет квадратных скобок!", false);
                return formula1;
            }
            PanelLight consPanel = getPointedParentOfSrc(listRefs[0]);
            Dictionary<string, List<VkladkoAtrib>> mapAtribs = getMapAtribsFromListMulty(listRefs, out pe);
            if (pe != null) return null;

            var kvp0 = mapAtribs.First();
            var lst1 = kvp0.Value;
            var lst2 = new List<string>();
            foreach (var va in lst1) //уже есть коллекция всех добавок пользователя в раздел - все повторения в полученных значениях - всегда false
            {
                bool hasGrayParents = isAtribHasGrayParent(va.obj);
                if (hasGrayParents) continue;
                if (va.vkladka == consPanel) continue;
                string val2 = (va.obj as PanelAtrib).Value;
                if (snils) val2 = normalizeSnils(val2);
                lst2.Add(val2);
            }
            if (lst2.Contains(val)) //2.1 раздел
            { //тупо содержат и собственное значение и добавки который по факту явлыются собой же
                bool warn;
                string descr =  CalcedItem2.getCheckDescr1(formula1,out warn, "значение встретилось более одного раза");
                string sss1 = warn ? "!WARN!" : "";
                formula1 = "false /*=="+ sss1  +  descr + "==*/";
            }
            else
            {
                formula1 = "true";
            }

            return formula1;
        }

        private bool isAtribHasGrayParent(object obj)
        {
            if (!(obj is ICondiReq)) return false;
            bool hasGrayParents = PanelLight.hasGrayParents2(obj as ICondiReq);
            return hasGrayParents;
        }

        /// <summary>
        /// Counts the ".." segments: one or two give src.Parent, and more walk up one level fewer
        /// than the count. The added filler segment makes getOneOfParentalDotted stop after the
        /// last "..": with three dots the path becomes "..\..\" plus the filler, so it climbs two
        /// levels.
        /// </summary>
        PanelLight getPointedParentOfSrc(string p)
        {
            p = p.Trim("[]".ToCharArray());
            string[] ar1 = p.Split(new char[] { '\\' });
            var lst1 = ar1.Where(a => a == "..").ToList();
            if (lst1.Count == 1) return src.Parent;
            lst1.RemoveAt(0);
            string s = String.Join("\\", lst1) + "\\aaaaaaaa";

            PanelLight pp = getOneOfParentalDotted(s, out string rr);
            return pp;
        }

        /// <summary>
        /// Only spaces are changed, so "12 34" and "12-34" compare equal; null or blank text comes
        /// back as is.
        /// </summary>
        private string normalizeSnils(string val)
        {
            if (string.IsNullOrWhiteSpace(val)) return val;
            if (val.Contains(" ")) {
                val = val.Replace(" ", "-");
            }
            return val;
        }

        private List<string> getAbnPropsStrings(string f)
        {
            if (f.Contains("${abn."))
            {
                List<string> l1 = new List<string>();
                l1.Add(f);
                return l1;
            }
            return null;
        }

        /// <summary>
        /// Reference forms: "[*\a\b\c]" is looked up from the root hierarchy's panel, "[@..." is
        /// the source panel itself, "[..." goes through getOneOfParental, and "[this\..." is the
        /// source with "this\" removed from rest. Anything else is a path under the tab panel:
        /// "[A\B\C]" finds panel A\B and leaves "C" as rest, while a single segment returns the tab
        /// itself.
        /// </summary>
        private PanelLight getSourcePanel(string s, out string rest,bool allowGrouped=false){
            rest = s;
            PanelLight rs = null;
            if (s.StartsWith("[*")){
                var hr = getHierarRoot();
                s = s.Substring(3, s.Length - 4);
                var parts = s.Split(new char[] { '\\' });
                if (parts.Length==1)
                {
                    rest = parts[0];
                    return hr.Light;
                }

                List<string> partsLst = new List<string>(parts);
                rest = partsLst.Last();
                partsLst.RemoveAt(partsLst.Count - 1);

                rs = hr.Light.getPanelByXpath(hr.Light, partsLst);
            }
            else if (s.StartsWith("[@")){
                rs = src as PanelLight;
            }
            else if (s.StartsWith("[..")){
                rs = this.getOneOfParental(s, out rest,allowGrouped);
            }
            else if (s.StartsWith("[this\\")){
                rest = s.Replace("this\\", "");
                rs = src as PanelLight;
            }
            else{
                s = s.Substring(1, s.Length - 2);
                var parts = s.Split(new char[] { '\\' });
                if (parts.Length==1)
                {
                    rest = parts[0];
                    return panelVkladka;
                }
                List<string> partsLst = new List<string>(parts);
                rest = partsLst.Last();
                partsLst.RemoveAt(partsLst.Count - 1);
                rs = panelVkladka.getPanelByXpath(panelVkladka, partsLst);
                
            }
            return rs;

        }

        /// <summary>
        /// Climbs ParentHierar links from the tab's hierarchy to the one that has no parent.
        /// </summary>
        private PanelHierar getHierarRoot()
        {
            PanelHierar ph;
            if (panelVkladka.ParentHierar.Parent == null){
                ph = panelVkladka.ParentHierar;
            }
            else{
                ph = panelVkladka.ParentHierar.Parent;
                while (true){
                    PanelHierar parent = ph.Parent;
                    if (parent == null) {
                        break;
                    }
                    ph = parent;
                }
            }
            return ph;
        }

        /// <summary>
        /// listRefs - список ссылок в формуле - по ним определяем сначала панель - iterative to root, rest is path to atrib
        /// </summary>
        /// <param name="listRefs"></param>
        /// <returns></returns>
        private Dictionary<string, PanelAtrib> getMapAtribsFromList(List<string> listRefs,out PanelError err,bool allowGrouped=false)
        {
            err = null;
            // Each reference is resolved to a source panel and then to a field found by the rest
            // of the path. A missing panel or field ends the whole lookup with a PanelError placed
            // in the source's section, unless ALLOW_EMPTY keeps it as a null entry. A repeated
            // reference text is resolved only once.
            Dictionary<string, PanelAtrib> map = new Dictionary<string, PanelAtrib>();
            foreach (string item in listRefs)
            {
                string s = item.Trim();

                if (map.ContainsKey(s))
                {
                    
                    continue;
                }
                PanelLight source = getSourcePanel(s, out string rest,allowGrouped);

                PanelAtrib atr;
                if (source == null)
                {
                    if (allowEmpty)
                    {
                        map.Add(s, null);
                        continue;
                    }

                    PanelHierar phh = this.getParentLast();
                    PanelError pee = new PanelError();
                    pee.Text = getVerbosedTypeSrc() + " " + src.TagName + ": не найден элемент по пути" + s;
                    err = pee;
                    if (phh != null)
                    {
                        err.TreeViewItem = phh.ParentTreeViewItem;
                        err.RazdelName = phh.DisplayName;
                    }
                    return null;
                }

                atr = source.findAtrib(rest, proc);
                if (atr==null){
                    if (allowEmpty)
                    {
                        map.Add(s, null);
                        continue;
                    }
                    string path;
                    if (src is PanelLight)
                    {
                        path = PanelAtrib.getPath1(src as PanelLight);
                    }
                    else path = (src as PanelAtrib).getPath();
                    var hr = this.getParentLast();
                    err = new PanelError()
                    {
                        Text = String.Format("не найден атрибут {0} раздела {1}", s,panelVkladka),
                        Path = path
                    };
                    if (hr != null)
                    {
                        err.TreeViewItem = hr.ParentTreeViewItem;
                        err.RazdelName = hr.DisplayName;
                    }
                    return null;

                }
                map.Add(s, atr);
            }
            return map;
        }
        /// <summary>
        /// Pairs an object found in one repeated block with the block it came from, so unique
        /// checks can leave out the source's own block.
        /// </summary>
        class VkladkoAtrib
        {
            public object obj { get; set; }
            public PanelLight vkladka { get; set; }
        }
        private Dictionary<string, List<VkladkoAtrib>> getMapAtribsFromListMulty(List<string> listRefs, out PanelError err)
        {
            err = null;
            Dictionary<string, List<VkladkoAtrib>> map = new Dictionary<string, List<VkladkoAtrib>>();
            try
            {
                foreach (string item in listRefs)
                {
                    string s = item.Trim();

                    if (map.ContainsKey(s))
                    {

                        continue;
                    }

                    PanelLight source = getOneOfParentalDotted(s, out string rest);
                    var ppp = rest.Split(new char[] { '\\' });

                    var l1 = source.getPanelsOwnByTagNameFull(ppp[0]);

                    var arr2 = new string[ppp.Length - 1];
                    Array.Copy(ppp, 1, arr2, 0, arr2.Length);
                    string r1 = String.Join("\\", arr2);
                    var lst2 = new List<VkladkoAtrib>();
                    foreach (var l2 in l1)
                    {
                        object o = l2.findObjectByXpathDeep(r1);
                        lst2.Add(new VkladkoAtrib() { obj = o, vkladka = l2 });
                    }

                    map.Add(s, lst2);
                }
            }
            catch (Exception ex)
            {
                err = new PanelError();
                err.Text = "Ошибка при нахождении множественного атрибута: " + ex.Message;
                return null;
            }
            return map;
        }
        private string getVerbosedTypeSrc()
        {
            if (src is PanelLight) return "панель";
            return "атрибут";
        }
        private PanelHierar getParentLast()
        {
            return getParentLast(src);
        }
        /// <summary>
        /// For a field, starts from its parent panel and gives null when it has none; from there it
        /// climbs Parent links to the top panel and returns that panel's hierarchy.
        /// </summary>
        public static PanelHierar getParentLast(ICondiReq src)
        {
            PanelLight src2 = src as PanelLight;
            if (src is PanelAtrib)
            {
                PanelAtrib atr = src as PanelAtrib;
                if (atr.Parent == null) {
                    return null;
                }
                src2 = atr.Parent;
            }
            if (src2.Parent == null){
                return src2.ParentHierar;
            }
            PanelLight pp = src2.Parent;
            while (pp.Parent != null){
                pp = pp.Parent;
            }
            return pp.ParentHierar;
        }

        /// <summary>
        /// Walks up one level for each leading "..", stepping out to the parent hierarchy's panel
        /// when a top panel is left. It stops at the first other segment, which with the rest
        /// joined becomes rest, or at a lone @ segment. A two-segment path returns src.Parent at
        /// once with the second segment bracketed as rest.
        /// </summary>
        private PanelLight getOneOfParentalDotted(string s, out string rest)
        {

            rest = "";
            s = s.Trim("[]".ToCharArray());
            var sarr = s.Split("\\".ToCharArray());
            if (sarr.Length == 2)
            {
                rest = "[" + sarr[1] + "]";
                return src.Parent;
            }

            var lst = new List<string>(sarr);
#pragma warning disable IDE0018 // Упрощение объявления переменной
            ICondiReq ppr = src;
#pragma warning restore IDE0018 // Упрощение объявления переменной

            while (lst.Count > 0)
            {
                if (lst.Count == 1 && lst[0].Trim().StartsWith("@"))
                {
                    rest = lst[0];
                    break;
                }
                if (lst[0] == "..")
                {
                    if (ppr.Parent == null)
                    {//выскочили за пределы каркаса раздела - ищем выше - за пределы иерархии
                        PanelHierar ph = (ppr as PanelLight).ParentHierar;
                        ppr = ph.Parent.Light;
                    }
                    else
                        ppr = ppr.Parent;
                }
                else
                {
                    rest = String.Join("\\", lst);
                    return ppr as PanelLight;

                }
                lst.RemoveAt(0);

            }
            return ppr as PanelLight;

        }
        /// <summary>
        /// True when every segment is "..", including an empty array.
        /// </summary>
        private bool isOnlyDots(string[] sarr){
            var sa1 = sarr.Where(z => z != "..").ToList();
            return sa1.Count == 0;
        }
        /// <summary>
        /// Unlike getOneOfParentalDotted, empty segments are dropped and a last segment without @
        /// is taken as rest first. Dots walk up, out of the hierarchy when a top panel is left, and
        /// other middle segments walk down by tag; a missing one gives null. "[..\..\Blk\Fld]"
        /// climbs two levels, goes into Blk and leaves "Fld". Dots only, like "[..\..]", give the
        /// panel two levels up with empty rest.
        /// </summary>
        private PanelLight getOneOfParental(string s,out string rest,bool allowGrouped=false){//itString атрибут может строиться на данных трех панелей выше (!о возможны отклонения для особых панелей - типа Доп таблиц, группированных по 12шт - у них нет обычных групп иерархии)

            rest = "";
            s = s.Trim("[]".ToCharArray());
            var sarr = s.Split("\\".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
            bool onlyDots = isOnlyDots(sarr);
            if (sarr.Length==2 && !onlyDots)
            {
                rest = "[" + sarr[1] + "]";
                // A top panel with a parent hierarchy steps out to that hierarchy's panel, since
                // it has no parent panel of its own.
                if (src is PanelLight && src.Parent == null)
                {
                    PanelLight pl2 = src as PanelLight;
                    if (pl2.ParentHierar!=null && pl2.ParentHierar.Parent != null)
                    {
                        return pl2.ParentHierar.Parent.Light;
                    }
                }
                return src.Parent;
            }

            var lst = new List<string>(sarr);
            if (!lst.Last().Trim().StartsWith("@") && !onlyDots)
            {
                rest = lst.Last().Trim();
                lst.RemoveAt(lst.Count - 1);
            }
#pragma warning disable IDE0018 // Упрощение объявления переменной
            ICondiReq ppr = src;
#pragma warning restore IDE0018 // Упрощение объявления переменной


            while (lst.Count>0)
            {
                if (lst.Count==1 && lst[0].Trim().StartsWith("@")){
                    rest = lst[0];
                    break;
                }
                if (lst[0]=="..")
                {
                    if (ppr.Parent == null)
                    {//выскочили за пределы каркаса раздела - ищем выше - за пределы иерархии
                        PanelHierar ph = (ppr as PanelLight).ParentHierar;
                        ppr = ph.Parent.Light;
                    }
                    else
                        ppr = ppr.Parent;
                }
                else
                {
                    PanelLight pl = ppr as PanelLight;
                    var ppr2 = pl.getPanelByXpath(pl, lst[0],true,allowGrouped);
                    if (ppr2 == null)
                    {
                        return null;
                    }
                    ppr = ppr2;

                }
                lst.RemoveAt(0);

            }
            return ppr as PanelLight;

        }
        
        /// <summary>
        /// список групп из square brackets
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static List<string> getTextBoxesStrings(string s)
        {
            // Collects each "[...]" run including its brackets, closing at the first "]"; a run of
            // exactly three characters such as "[x]" is left out. "[a\b]+[c]" therefore gives only
            // "[a\b]".
            List<string> list = new List<string>();
            bool hold = false;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++){
                if (s[i] == "["[0]) hold = true;
                if (hold) sb.Append(s[i]);
                if (s[i] == "]"[0]){
                    hold = false;
                    string ss = sb.ToString();
                    if (ss.Length==3)
                    {//не ставлять сумм типа ([ВычетСумм])
                    }
                    else
                        list.Add(ss);
                    sb.Clear();
                }
            }
            return list;
        }

        /// <summary>
        /// Null before any call; "" when all members are blank with empty members passed; "''" for
        /// an all-empty sum with ALLOW_SPACE.
        /// </summary>
        public string OpenFormula {
            get {
                return open;
            }
        }
        /// <summary>
        /// Null, or left from an earlier call, when getOpenFormula returns early.
        /// </summary>
        public string FormulaGuided
        {
            get {
                return formulaGuided;
            }
        }

        /// <summary>
        /// Lets callers set the result text directly, skipping all substitution.
        /// </summary>
        internal void setOpenFormulaManually(string s)
        {
            open = s;
        }

        /// <summary>
        /// метод для вычисления в Раздел-приложениях к подстатьям - формулы формата текст: [1021сд]+[1022сд]+[1022acд].. - береться столбец с одинаковоам именем во всех панелях и вычисляется сумма
        /// </summary>
        /// <param name="proc"></param>
        /// <param name="formu"></param>
        /// <returns></returns>
        public static string getCalcedFromFormula(proc2018_hierar proc, string formu,out PanelError err)
        {
            // Builds a throwaway text field under the processor's first panel with the formula,
            // opens it in calc mode, and evaluates the result with the processor's previous-period
            // text put in front. An opening error gives a fixed error text, and a null evaluation
            // gives null.
            err = null;
            CalcedUni ci = new CalcedUni(proc.getAbn());
            PanelAtribText pat = new PanelAtribText(proc);
            var pl = proc.getFirstPanel();
            pat.Parent = pl;
            pat.Formula = formu;
            err = ci.getOpenFormula(proc, pat, pat.Formula, pl, CalcType2018.calc);
            if (err != null) return "была ошибка";
            string pre = proc.createPrev(); //вот тут если ставль ссылку на документ - то он если [\ДДС_2.9\ДДС_2.9.1] не разберётся из-за пространства имён
            object res1 = engineLib.calcObject(pre + ci.OpenFormula);
            if (res1==null){
                return null;
            }
            string resString = res1.ToString();
            return resString;

        }
        

        /// <summary>
        /// Read in calc mode when a negative value is written in; cleared by the NOT_WRAP_MINUS
        /// keyword.
        /// </summary>
        public bool WrapMinus {
            get {
                return wrmin;
            }
            set {
                wrmin = value;
            }
        }
        /// <summary>
        /// Undoes the escaping applied to written-in values, so "a&amp;slash;b" becomes "a\b" and
        /// the bracket entities become "[" and "]" again.
        /// </summary>
        public static string replaceSlashes(string s)
        {
            s = s.Replace(CalcedUni.SLASH, "\\").Replace(CalcedUni.QUOT, "\"").Replace(CalcedUni.APOS, "'")
                .Replace(CalcedUni.BR_1, "[").Replace(CalcedUni.BR_2, "]");
            return s;
        }
    }
}
