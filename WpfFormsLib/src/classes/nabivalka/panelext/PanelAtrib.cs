/*
 * Holds the data and validation rules of one editable attribute shown on a form panel, filled from
 * an IEditableAtrib, from the attributes and child nodes of an XML node, or left blank. Every
 * constructor finishes with init, which turns the encoded restr string into XSD facets, a base
 * type and a MaxLength. restr comes in three shapes: values starting with '#' are handed to the
 * form processor, "custom:" values pick a preset that rebuilds restr, and anything else is parsed
 * as index/value pairs. Path helpers walk the PanelLight parent chain to build slash paths ending
 * in "@" plus the tag name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using CommonLib;
using CommonLib.util;
using CommonWpfLib.XSD;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.fake.boxes;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.nabivalka.panelext
{
    public abstract class PanelAtrib : ICondiReq
    {
        /// <summary>
        /// Used to look up the facet type by index.
        /// </summary>
        public const string CUSTOM_INNER_TEXT = "INNER_TEXT";
        /// <summary>
        /// Facet name that procFacetString reports for pairs with a negative index; getListFacets1
        /// stores their value as the base type instead of building a facet.
        /// </summary>
        public const string BASE_TYPE = "baseType";

        /// <summary>
        /// Opaque object carried for callers; this class only stores it and hands it back.
        /// </summary>
        private object extraData;
        protected FormProcGeneric proc;
        /// <summary>
        /// Base type name read from restr, such as "decimal" or "integer". It is null until a plain
        /// restriction is decoded, and "" when the string had no base-type pair.
        /// </summary>
        protected string restrBaseType;

        private string valueText;
        private string tagName;
        private string calcMember;
        private bool acFlag;

        /// <summary>
        /// Stays null when the XML node has no checkers/checker children, so callers must check for
        /// null before use.
        /// </summary>
        public List<ITextBoxChecker> listCheckers = null;

        public List<ITextBoxChecker> listCheckersJS { get; set; } = null;

        public List<ITextBoxChecker> listCondiJS { get; set; } = null;

        /// <summary>
        /// Set only by decodeRestrictions; getDigitType recomputes the same test from
        /// restrBaseType.
        /// </summary>
        protected bool isDigitType = false;
        /// <summary>
        /// Facets parsed from restr. The field stays null when restr is blank or starts with '#'.
        /// </summary>
        protected List<XmlSchemaFacet> listFacets = null;

        /// <summary>
        /// Starts at -1.
        /// </summary>
        private int indexToNavigate = -1;

        /// <summary>
        /// Only proc is set, so restr is null and init just resets MaxLength to int.MaxValue.
        /// </summary>
        public PanelAtrib(FormProcGeneric proc1)
        {
            proc = proc1;
            init();
        }

        /// <summary>
        /// Reads Z as an integer. A blank or non-numeric Z gives 0, so "12" gives 12 and "a" gives
        /// 0.
        /// </summary>
        public int ZInt
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Z))
                    return 0;
                int result;
                if (int.TryParse(Z, out result))
                    return result;
                return 0;
            }
        }

        /// <summary>
        /// Copies every setting from the source attribute. init runs last because it needs restr to
        /// be set already.
        /// </summary>
        public PanelAtrib(IEditableAtrib atrib, FormProcGeneric proc1)
        {
            proc = proc1;
            extraData = atrib.getExtraData();
            Value = atrib.getText();
            TagName = atrib.TagName;
            Required = atrib.Required;
            IsInnerText = atrib.IsInnerText;
            IsInnerWrap = atrib.IsInnerWrap;
            RefErrDescr = atrib.RefErrDescr;
            RefErrTxt = atrib.RefErrTxt;
            RefText = atrib.RefText;
            Formula = atrib.Formula;
            Check = atrib.Check;
            CondiReq = atrib.CondiReq;
            Descr = atrib.Descr;
            Chain = atrib.Chain;
            ReplaceValue = atrib.ReplaceValue;
            TagNameCondi = atrib.TagNameCondi;
            Invisible = atrib.Invisible;
            if (CondiReq != null && CondiReq.Contains("/*=="))
            {
                bool isCheck;
                RequireReason = CalcedItem2.getCheckDescr1(CondiReq, out isCheck);
            }
            restr = atrib.restr;
            regExpInfo = atrib.regExpInfo;
            ValueDefault = atrib.ValueDefault;
            Ref = atrib.Ref;
            Z = atrib.Z;
            Pass = atrib.Pass;
            PassExceptDB = atrib.PassExceptDB;
            Id = atrib.Id;
            AC = atrib.AC;
            CanAC = atrib.CanAC;
            init();
        }

        public void setExtraData(object o)
        {
            extraData = o;
        }

        public object getExtraData()
        {
            return extraData;
        }

        public bool IsAlwaysAC { get; set; }

        public bool IsHasGrayParents()
        {
            // The check is done by PanelLight.hasGrayParents2 on this attribute.
            return PanelLight.hasGrayParents2(this);
        }

        public string Id { get; set; }

        /// <summary>
        /// Reads each setting from an XML attribute of the same name. The exceptions are
        /// ReplaceValue, read from "repl", and IsAlwaysAC, read from "alw". The starting Value is
        /// the default value.
        /// </summary>
        public PanelAtrib(XmlNode nodeFake, FormProcGeneric proc1)
        {
            proc = proc1;
            TagName = XmlUtils.ReadAttr(nodeFake, "TagName");
            Required = XmlUtils.ReadAttrBool(nodeFake, "Required");
            RefErrDescr = XmlUtils.ReadAttr(nodeFake, "RefErrDescr");
            RefErrTxt = XmlUtils.ReadAttr(nodeFake, "RefErrTxt");
            RefText = XmlUtils.ReadAttr(nodeFake, "RefText");
            Check = XmlUtils.ReadAttr(nodeFake, "Check");
            CondiReq = XmlUtils.ReadAttr(nodeFake, "CondiReq");
            Chain = XmlUtils.ReadAttr(nodeFake, "Chain");
            XmlNodeList nodes;
            if (CondiReq != null && CondiReq.Contains("/*=="))
            {
                bool isCheck;
                RequireReason = CalcedItem2.getCheckDescr1(CondiReq, out isCheck);
            }
            Formula = XmlUtils.ReadAttr(nodeFake, "Formula");
            restr = XmlUtils.ReadAttr(nodeFake, "restr");
            regExpInfo = XmlUtils.ReadAttr(nodeFake, "regExpInfo");
            Id = XmlUtils.ReadAttr(nodeFake, "Id");
            ValueDefault = XmlUtils.ReadAttr(nodeFake, "ValueDefault");
            Value = ValueDefault;
            AC = XmlUtils.ReadAttrBool(nodeFake, "AC");
            IsInnerText = XmlUtils.ReadAttrBool(nodeFake, "IsInnerText");
            IsInnerWrap = XmlUtils.ReadAttrBool(nodeFake, "IsInnerWrap");
            Z = XmlUtils.ReadAttr(nodeFake, "Z");
            CanAC = XmlUtils.ReadAttrBool(nodeFake, "CanAC");
            Ref = XmlUtils.ReadAttr(nodeFake, "Ref");
            Pass = XmlUtils.ReadAttrBool(nodeFake, "Pass");
            PassExceptDB = XmlUtils.ReadAttrBool(nodeFake, "PassExceptDB");
            Invisible = XmlUtils.ReadAttrBool(nodeFake, "Invisible");
            ReplaceValue = XmlUtils.ReadAttr(nodeFake, "repl");
            TagNameCondi = XmlUtils.ReadAttr(nodeFake, "TagNameCondi");
            Descr = XmlUtils.ReadAttr(nodeFake, "Descr");
            IsAlwaysAC = XmlUtils.ReadAttrBool(nodeFake, "alw");

            // Each checker element must carry a formula attribute, because its value is read by
            // indexer without a null check. Plain checkers only store the formula text.
            nodes = nodeFake.SelectNodes("checkers/checker");
            if (nodes.Count > 0)
            {
                listCheckers = new List<ITextBoxChecker>();
                foreach (XmlNode node in nodes)
                {
                    TextBoxChecker checker = new TextBoxChecker();
                    checker.formula = node.Attributes["formula"].Value;
                    listCheckers.Add(checker);
                }
            }

            // JavaScript checkers are built by AttribFakeGeneric.getTextBoxChecker, not by
            // TextBoxChecker directly.
            nodes = nodeFake.SelectNodes("checkers_js/checker");
            if (nodes.Count > 0)
            {
                listCheckersJS = new List<ITextBoxChecker>();
                foreach (XmlNode node in nodes)
                {
                    ITextBoxChecker checker = AttribFakeGeneric.getTextBoxChecker(node.Attributes["formula"].Value);
                    listCheckersJS.Add(checker);
                }
            }

            // Conditional-requirement checkers come from "cr/j" elements and are built the same
            // way as the JavaScript checkers.
            nodes = nodeFake.SelectNodes("cr/j");
            if (nodes.Count > 0)
            {
                listCondiJS = new List<ITextBoxChecker>();
                foreach (XmlNode node in nodes)
                {
                    ITextBoxChecker checker = AttribFakeGeneric.getTextBoxChecker(node.Attributes["formula"].Value);
                    listCondiJS.Add(checker);
                }
            }

            init();
        }

        /// <summary>
        /// Resets MaxLength before decoding, so a limit from an earlier restriction never carries
        /// over.
        /// </summary>
        private void init()
        {
            MaxLength = int.MaxValue;
            // A restr starting with '#' must first be resolved by the form processor. If it
            // reports false, decoding is skipped. decodeRestrictions ignores values that still
            // start with '#', so it only has an effect if restrDecodedAtrib replaced restr.
            if (!string.IsNullOrWhiteSpace(restr) && restr.StartsWith("#"))
            {
                bool decoded = proc.restrDecodedAtrib(this);
                if (!decoded)
                    return;
            }
            decodeRestrictions();
        }

        public string getPath()
        {
            return getPath(true);
        }

        /// <summary>
        /// Like getPath without indexes, but it crosses into hierarchy parents and uses the
        /// condition-aware TagName rather than the raw tag.
        /// </summary>
        public string getPathFull()
        {
            if (Parent == null)
                return null;
            string path = getPath1Full(Parent);
            if (string.IsNullOrWhiteSpace(path))
                path = "@" + TagName;
            else
                path = path + "/@" + TagName;
            return path;
        }

        /// <summary>
        /// Returns null when the attribute has no Parent. The final step uses the raw tag name, so
        /// TagNameCondi never affects this path.
        /// </summary>
        public string getPath(bool withInd)
        {
            if (Parent == null)
                return null;
            string path = getPath1(Parent, withInd);
            if (string.IsNullOrWhiteSpace(path))
                path = "@" + getTagName(false);
            else
                path = path + "/@" + getTagName(false);
            return path;
        }

        public static string getPath1(PanelLight Parent)
        {
            return getPath1(Parent, true);
        }

        /// <summary>
        /// Collects tags from the nearest panel up to the root, then reverses them and drops the
        /// root. The chain R -&gt; A -&gt; B gives "A[1]/B[1]" when both child indexes are 0.
        /// Parent must not be null, because RemoveAt(0) on an empty list throws.
        /// </summary>
        public static string getPath1(PanelLight Parent, bool withIndexes)
        {
            List<string> parts = new List<string>();
            for (PanelLight panel = Parent; panel != null; panel = panel.Parent)
            {
                int index = getIndexOfPanel(panel);
                string part = panel.TagName;
                if (withIndexes)
                    part = part + "[" + (index + 1).ToString() + "]";
                parts.Add(part);
            }
            parts.Reverse();
            parts.RemoveAt(0);
            string path = string.Join("/", parts);
            return path;
        }

        /// <summary>
        /// Only the number of separators matters, not the text between them. "x" picks parents[0],
        /// the direct Parent, and "a/b" picks parents[1]. Asking for more levels than exist throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public PanelLight getParentByPoints(string points)
        {
            List<PanelLight> parents = getAllParentsFull();
            string[] steps;
            // A backslash anywhere makes backslash the only separator.
            if (points.Contains("\\"))
                steps = points.Split(new char[] { '\\' });
            else
                steps = points.Split(new char[] { '/' });
            int level = steps.Length - 1;
            PanelLight parent = parents[level];
            return parent;
        }

        /// <summary>
        /// Nearest first. When a panel has no Parent but its ParentHierar has one, the walk
        /// continues at that parent's Light panel, so it crosses hierarchy boundaries that
        /// getAllParents stops at.
        /// </summary>
        public List<PanelLight> getAllParentsFull()
        {
            List<PanelLight> parents = new List<PanelLight>();
            PanelLight panel = Parent;
            while (panel != null)
            {
                parents.Add(panel);
                if (panel.Parent == null && panel.ParentHierar != null && panel.ParentHierar.Parent != null)
                    panel = panel.ParentHierar.Parent.Light;
                else
                    panel = panel.Parent;
            }
            return parents;
        }

        /// <summary>
        /// Nearest first, following Parent only. Returns null rather than an empty list when there
        /// is no Parent.
        /// </summary>
        internal List<PanelLight> getAllParents()
        {
            if (Parent == null)
                return null;
            List<PanelLight> parents = new List<PanelLight>();
            for (PanelLight panel = Parent; panel != null; panel = panel.Parent)
                parents.Add(panel);
            return parents;
        }

        /// <summary>
        /// Uses the same hierarchy hop as getAllParentsFull and writes no indexes. The topmost
        /// panel is dropped, and Parent must not be null.
        /// </summary>
        public static string getPath1Full(PanelLight Parent)
        {
            List<string> parts = new List<string>();
            PanelLight panel = Parent;
            while (panel != null)
            {
                parts.Add(panel.TagName);
                if (panel.Parent == null && panel.ParentHierar != null && panel.ParentHierar.Parent != null)
                    panel = panel.ParentHierar.Parent.Light;
                else
                    panel = panel.Parent;
            }
            parts.Reverse();
            parts.RemoveAt(0);
            string path = string.Join("/", parts);
            return path;
        }

        private static int getIndexOfPanel(PanelLight par)
        {
            // A root panel gets 1. getPath1 drops the root's part anyway, so this value never
            // reaches a path.
            if (par.Parent == null)
                return 1;
            int index = par.Parent.getIndexOfChild(par);
            return index;
        }

        public static void setSimpleRestrPfrRegNom(PanelAtrib t)
        {
            List<XmlSchemaFacet> facets = new List<XmlSchemaFacet>();
            // The length 14 matches the pattern: 3 digits, a hyphen, 3 digits, a hyphen and 6
            // digits make 3+1+3+1+6 = 14.
            facets.Add(new XmlSchemaLengthFacet() { Value = "14" });
            facets.Add(new XmlSchemaPatternFacet() { Value = "\\d{3}-\\d{3}-\\d{6}" });
            setSimpleRestriction(t, XsdBaseTypes.String, facets, "Значение должно быть строкой чисел вида ХХХ-ХХХ-ХХХХХХ");
        }

        public static void setSimpleRestrOkved(PanelAtrib t)
        {
            List<XmlSchemaFacet> facets = new List<XmlSchemaFacet>();
            List<XmlSchemaFacet> patterns = TextBox1.getPatternsFacets(new string[] { "[0-9]{2}\\.[0-9]{2}\\.[0-9]{2}", "[0-9]{2}", "[0-9]{2}\\.[0-9]{1}", "[0-9]{2}\\.[0-9]{2}", "[0-9]{2}\\.[0-9]{2}\\.[0-9]{1}", "[0-9]{2}\\.[0-9]{2}\\.[0-9]{2}" });
            facets.AddRange(patterns);
            // The lengths bound the pattern forms: a bare two-digit code has 2 characters, and the
            // longest form, with three two-digit groups and two dots, has 8.
            facets.Add(new XmlSchemaMinLengthFacet() { Value = "2" });
            facets.Add(new XmlSchemaMaxLengthFacet() { Value = "8" });
            setSimpleRestriction(t, XsdBaseTypes.String, facets, "Код ОКВЭД должен содержать только цифры и точки, от 2 до 8 знаков, в формате xx.xx.xx");
        }

        public static void setSimpleRestrInnFL(PanelAtrib t)
        {
            List<XmlSchemaFacet> facets = new List<XmlSchemaFacet>();
            facets.Add(new XmlSchemaMaxLengthFacet() { Value = "12" });
            facets.Add(new CommonLib.XSD.XmlSchemaFacetInnFL());
            // The shared baseTypeInn is used as the base type. The description is passed as "",
            // which leaves regExpInfo empty.
            setSimpleRestriction(t, baseTypeInn, facets);
        }

        public static void setSimpleRestrInnFLZero(PanelAtrib t)
        {
            List<XmlSchemaFacet> facets = new List<XmlSchemaFacet>();
            facets.Add(new XmlSchemaMaxLengthFacet() { Value = "12" });
            facets.Add(new CommonLib.XSD.XmlSchemaFacetInnFLZero());
            setSimpleRestriction(t, baseTypeInn, facets);
        }

        public static void setSimpleRestrSnils(PanelAtrib t)
        {
            List<XmlSchemaFacet> facets = new List<XmlSchemaFacet>();
            facets.Add(new XmlSchemaMaxLengthFacet() { Value = "14" });
            facets.Add(new CommonLib.XSD.XmlSchemaFacetSnils());
            // Passes null, not "", so regExpInfo becomes null.
            setSimpleRestriction(t, XsdBaseTypes.String, facets, null);
        }

        public static void setSimpleRestrInnUL(PanelAtrib t)
        {
            List<XmlSchemaFacet> facets = new List<XmlSchemaFacet>();
            facets.Add(new XmlSchemaMaxLengthFacet() { Value = "10" });
            facets.Add(new CommonLib.XSD.XmlSchemaFacetInnUL());
            setSimpleRestriction(t, baseTypeInn, facets);
        }

        public static void setSimpleRestrKppPfr(PanelAtrib t)
        {
            List<XmlSchemaFacet> facets = new List<XmlSchemaFacet>();
            facets.Add(new XmlSchemaMaxLengthFacet() { Value = "9" });
            facets.Add(new CommonLib.XSD.XmlSchemaFacetKppPfr());
            setSimpleRestriction(t, XsdBaseTypes.String, facets);
        }

        public static void setSimpleRestrKpp(PanelAtrib t)
        {
            List<XmlSchemaFacet> facets = new List<XmlSchemaFacet>();
            facets.Add(new XmlSchemaMaxLengthFacet() { Value = "9" });
            facets.Add(new CommonLib.XSD.XmlSchemaFacetKpp());
            setSimpleRestriction(t, XsdBaseTypes.String, facets);
        }

        public static void setSimpleRestrKpp50(PanelAtrib t)
        {
            List<XmlSchemaFacet> facets = new List<XmlSchemaFacet>();
            facets.Add(new XmlSchemaMaxLengthFacet() { Value = "9" });
            facets.Add(new CommonLib.XSD.XmlSchemaFacetKpp50());
            setSimpleRestriction(t, XsdBaseTypes.String, facets);
        }

        public static void setSimpleRestrInn(PanelAtrib t)
        {
            List<XmlSchemaFacet> facets = new List<XmlSchemaFacet>();
            facets.Add(new XmlSchemaMaxLengthFacet() { Value = "12" });
            facets.Add(new CommonLib.XSD.XmlSchemaFacetInn());
            setSimpleRestriction(t, baseTypeInn, facets);
        }

        public static void setSimpleRestriction(PanelAtrib t, XsdBaseTypes baseType1, List<XmlSchemaFacet> list)
        {
            setSimpleRestriction(t, baseType1, list, "");
        }

        public static void setSimpleRestrYear(PanelAtrib t)
        {
            setSimpleRestrYear(t, null);
        }

        /// <summary>
        /// The optional callback can adjust the custom year facet that setYearFacets creates.
        /// setCustomRestrict uses it to set the facet's Value.
        /// </summary>
        public static void setSimpleRestrYear(PanelAtrib t, Action<CommonLib.XSD.XmlSchemaFacetCustomYear> act)
        {
            List<XmlSchemaFacet> facets = new List<XmlSchemaFacet>();
            TextBox1.setYearFacets(facets, act);
            setSimpleRestriction(t, XsdBaseTypes.Integer, facets, "Значение должно быть четырехзначным числом");
        }

        /// <summary>
        /// Round-trips through the encoded form. The facets are encoded into restr, and
        /// decodeRestrictions parses them back into listFacets, the base type and MaxLength.
        /// regExpInfo is set last, so it holds whatever description was passed, even null.
        /// </summary>
        public static void setSimpleRestriction(PanelAtrib t, XsdBaseTypes baseType1, List<XmlSchemaFacet> list, string descrForRefExp)
        {
            string whole = PanelCreateRestrict.getWhole(list, baseType1);
            t.restr = whole;
            t.decodeRestrictions();
            t.regExpInfo = descrForRefExp;
        }

        /// <summary>
        /// The "custom:" prefix is cut off by length without checking it, so s must start with it.
        /// The remainder is looked up in mapCustoms first, which means "year" on its own uses the
        /// preset.
        /// </summary>
        public static void setCustomRestrict(string s, PanelAtrib t)
        {
            s = s.Remove(0, "custom:".Length);
            if (mapCustoms.ContainsKey(s))
            {
                Action<PanelAtrib> action = mapCustoms[s];
                action(t);
            }
            else if (s.StartsWith("year") && s.Length == 8)
            {
                string sub = s.Substring(4);
                setSimpleRestrYear(t, f => { f.Value = sub; });
            }
            else
                throw new Exception("не найден кастомный обработчик " + s);
        }

        /// <summary>
        /// A blank restr leaves listFacets and the base type as they were.
        /// </summary>
        public void decodeRestrictions()
        {
            if (string.IsNullOrWhiteSpace(restr))
                return;
            if (restr.StartsWith("#"))
            {
            }
            else if (restr.StartsWith("custom:"))
            {
                // The preset setters call setSimpleRestriction, which overwrites restr with the
                // encoded form and re-enters this method. The second pass takes the plain branch
                // below.
                setCustomRestrict(restr, this);
            }
            else
            {
                listFacets = getListFacets1(this, restr, out restrBaseType);
                // Only "decimal", "integer" and "integerPositive" count as numeric, and the
                // comparison is case-sensitive.
                isDigitType = restrBaseType.Equals("decimal") || restrBaseType.Equals("integer") || restrBaseType.Equals("integerPositive");
            }
        }

        public bool isIntegerType()
        {
            if (restrBaseType == null)
                return false;
            return restrBaseType.Equals("integer") || restrBaseType.Equals("integerPositive");
        }

        public bool isDigitType1()
        {
            return isDigitType;
        }

        protected bool getDigitType()
        {
            if (restrBaseType == null)
                return false;
            bool isDigit = restrBaseType.Equals("decimal") || restrBaseType.Equals("integer") || restrBaseType.Equals("integerPositive");
            return isDigit;
        }

        /// <summary>
        /// procFacetString feeds each decoded name/value pair to the callback. The base-type pair
        /// is stored, and every other pair becomes a facet whose Value is the pair's text. If
        /// several base-type pairs appear, the last one wins. With none, restrBaseType1 is "". The
        /// parsed facets are applied to tbb's properties before the list is returned.
        /// </summary>
        public static List<XmlSchemaFacet> getListFacets1(PanelAtrib tbb, string restr, out string restrBaseType1)
        {
            List<XmlSchemaFacet> listFacets1 = new List<XmlSchemaFacet>();
            string restrBaseType = "";
            procFacetString(restr, (fac, val) =>
            {
                if (fac == BASE_TYPE)
                {
                    restrBaseType = val;
                }
                else
                {
                    // First tries the name as a type in the System.Xml.Schema namespace of the
                    // System.Xml assembly. If that fails, engineLib.getTypeOfCustomFacet is asked.
                    // If neither finds it, an exception is thrown.
                    string typeName = string.Format("System.Xml.Schema.{0}, System.Xml, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089", fac);
                    Type facetType = Type.GetType(typeName);
                    if (facetType == null)
                    {
                        facetType = engineLib.getTypeOfCustomFacet(fac);
                        if (facetType == null)
                            throw new Exception("Не удалось создать тип по полному имени:\r\n" + typeName);
                    }
                    XmlSchemaFacet facet = (XmlSchemaFacet)Activator.CreateInstance(facetType);
                    facet.Value = val;
                    listFacets1.Add(facet);
                }
            });
            restrBaseType1 = restrBaseType;
            setStartRestrictsToTextBox(tbb, listFacets1);
            return listFacets1;
        }

        /// <summary>
        /// The fraction check runs in its own first pass, so TotalDigits sees it whatever the order
        /// of the facets.
        /// </summary>
        public static void setStartRestrictsToTextBox(PanelAtrib tb, List<XmlSchemaFacet> listFacets1)
        {
            bool hasFraction = false;
            listFacets1.ForEach(f =>
            {
                if (f is XmlSchemaFractionDigitsFacet)
                    hasFraction = true;
            });
            listFacets1.ForEach(f =>
            {
                if (f is XmlSchemaNumericFacet)
                {
                    // Takes the property name from the facet type name. XmlSchemaMaxLengthFacet
                    // becomes "MaxLength", which is set by reflection on the runtime type of tb. A
                    // facet value that is not an integer makes int.Parse throw.
                    string propName = f.GetType().Name.Substring("XmlSchema".Length);
                    propName = propName.Substring(0, propName.Length - "Facet".Length);
                    PropertyInfo prop = tb.GetType().GetProperty(propName);
                    if (prop != null)
                    {
                        prop.SetValue(tb, int.Parse(f.Value), null);
                    }
                    else
                    {
                        // TotalDigits gets one extra character when fraction digits exist, so a
                        // totalDigits of 10 gives MaxLength 11. Other numeric facets with no
                        // matching property, such as MinLength here, are ignored.
                        if (propName == "TotalDigits")
                        {
                            int extra = 0;
                            if (hasFraction)
                                extra = 1;
                            tb.MaxLength = int.Parse(f.Value) + extra;
                        }
                        else if (propName == "Length")
                        {
                            tb.MaxLength = int.Parse(f.Value);
                        }
                    }
                }
            });
        }

        public int MaxLength { get; set; }

        public static string[] getBreakedEncodedRestricts(string restr1)
        {
            return restr1.Split(new char[] { engineLib.CHAR_RESTR_DIVIDER });
        }

        /// <summary>
        /// Does nothing if restr1 has no CHAR_EQUAL_DIVIDER. Otherwise each
        /// CHAR_RESTR_DIVIDER-separated piece must hold an integer index, the divider and a value.
        /// Only the part after the first divider is used as the value. An empty or non-numeric
        /// piece makes int.Parse throw.
        /// </summary>
        public static void procFacetString(string restr1, Action<string, string> act)
        {
            if (!restr1.Contains(engineLib.CHAR_EQUAL_DIVIDER))
                return;
            string[] restricts = getBreakedEncodedRestricts(restr1);
            foreach (string restrict in restricts)
            {
                string[] pair = restrict.Split(new char[] { engineLib.CHAR_EQUAL_DIVIDER });
                int index = int.Parse(pair[0]);
                string val = pair[1];
                string facetName;
                // Non-negative indexes name a facet through engineLib.listRestr. Any negative
                // index marks the base-type pair.
                if (index >= 0)
                    facetName = engineLib.listRestr[index];
                else
                    facetName = BASE_TYPE;
                act(facetName, val);
            }
        }

        public string restr { get; set; }

        public string Check { get; set; }

        /// <summary>
        /// The base version reports no errors. Subclasses return their own checks.
        /// </summary>
        public virtual List<PanelError> check(bool onlyCalc, PanelLight panelVkladka1)
        {
            return new List<PanelError>();
        }

        /// <summary>
        /// Attributes bound to a calculation member must be cleared before recalculation.
        /// </summary>
        public bool isNeedToBeClearAtCalc()
        {
            if (!string.IsNullOrWhiteSpace(CalcMember))
                return true;
            return false;
        }

        public override string ToString()
        {
            return string.Format(GetType().Name + "; TagName: {0}, Value: {1}, Req: {2}, GuidCalc: {3}", TagName, Value, Required, GuidForCalc);
        }

        public bool Required { get; set; }

        /// <summary>
        /// Subclasses can override this to write a value that differs from Value.
        /// </summary>
        public virtual string ValueForStream
        {
            get { return Value; }
        }

        public virtual string Value
        {
            get { return valueText; }
            set { valueText = value; }
        }

        public string TagNamePure
        {
            get { return tagName; }
        }

        /// <summary>
        /// TagNameCondi uses the form "LEN n alt". When Value has exactly n characters, alt is the
        /// tag, so "LEN 10 X" with a 10-character value gives "X". A blank rule or blank value
        /// keeps the raw tag. Any other non-blank rule throws NotSupportedException, but only when
        /// Value is not blank.
        /// </summary>
        public string getTagName(bool isUseCondi)
        {
            if (!isUseCondi)
                return tagName;
            else if (string.IsNullOrWhiteSpace(TagNameCondi))
                return tagName;
            else if (string.IsNullOrWhiteSpace(Value))
                return tagName;
            else if (TagNameCondi.StartsWith("LEN "))
            {
                string[] parts = TagNameCondi.Split(new char[] { ' ' });
                int len = int.Parse(parts[1]);
                if (len == Value.Length)
                    return parts[2];
                return tagName;
            }
            else
                throw new NotSupportedException();
        }

        /// <summary>
        /// Reading applies TagNameCondi, so it may not return the value just set. Use TagNamePure
        /// or getTagName(false) for the raw tag.
        /// </summary>
        public string TagName
        {
            get { return getTagName(true); }
            set { tagName = value; }
        }

        public bool IsNotEmpty
        {
            get { return !IsEmpty; }
        }

        /// <summary>
        /// Whitespace counts as non-empty here, while ValueToCalc treats whitespace as blank.
        /// </summary>
        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(Value); }
        }

        public PanelLight Parent { get; set; }

        public string CalcMember
        {
            get { return calcMember; }
            set { calcMember = value; }
        }

        public string regExpInfo { get; set; }

        /// <summary>
        /// The base version calculates nothing. It sets all three outputs to null and returns null.
        /// </summary>
        public virtual PanelError calc(IProc2018 proc, PanelLight p, out string formulaOpen1, out string formulaGuided1, out string guidIncluded1)
        {
            formulaOpen1 = null;
            formulaGuided1 = null;
            guidIncluded1 = null;
            return null;
        }

        public string Formula { get; set; }

        /// <summary>
        /// Blank or whitespace values become "0", so formulas always get a number to work with.
        /// </summary>
        public string ValueToCalc
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Value))
                    return "0";
                return Value;
            }
        }

        public bool AC
        {
            get { return acFlag; }
            set { acFlag = value; }
        }

        public bool CanAC { get; set; }

        public string RefErrDescr { get; set; }

        public bool IsInnerText { get; set; }

        public string ValueDefault { get; set; }

        public string RefErrTxt { get; set; }

        public string RequireReason { get; set; }

        public int IndexToNavigate
        {
            get { return indexToNavigate; }
            set { indexToNavigate = value; }
        }

        public string GuidForCalc { get; set; }

        public string FormulaOpen { get; set; }

        public string FormulaOpenCR { get; set; }

        public string CondiReq { get; set; }

        public string FormulaGuided { get; set; }

        public string GuidsIncluded { get; set; }

        public int CalcRefCount { get; set; }

        public bool Calced { get; set; }

        public string Ref { get; set; }

        public bool IsInnerWrap { get; set; }

        public string Z { get; set; }

        public bool Pass { get; set; }

        public string RefText { get; set; }

        public string Chain { get; set; }

        public string ReplaceValue { get; set; }

        /// <summary>
        /// ReplaceValue must have the form "old|new", and Value must not be null. Every occurrence
        /// is replaced, so ",|." turns "1,5" into "1.5". An empty old part makes string.Replace
        /// throw.
        /// </summary>
        internal string getReplacedRight()
        {
            string[] parts = ReplaceValue.Split(new char[] { '|' });
            string replaced = Value.Replace(parts[0], parts[1]);
            return replaced;
        }

        public string TagNameCondi { get; set; }

        public bool PassExceptDB { get; set; }

        /// <summary>
        /// Returns the first fraction-digits facet, or null when none was decoded.
        /// </summary>
        public XmlSchemaFractionDigitsFacet getFractionFacet()
        {
            if (listFacets == null || listFacets.Count == 0)
                return null;
            foreach (XmlSchemaFacet facet in listFacets)
            {
                if (facet is XmlSchemaFractionDigitsFacet)
                    return facet as XmlSchemaFractionDigitsFacet;
            }
            return null;
        }

        /// <summary>
        /// A null Descr gives false instead of throwing.
        /// </summary>
        public bool isDescrContains(string s)
        {
            if (Descr == null)
                return false;
            return Descr.Contains(s);
        }

        public string Descr { get; set; }

        public double getDouble()
        {
            return CommonUtils.getDoubleFromAnyCulture(Value);
        }

        /// <summary>
        /// True exactly when getDoubleFromAnyCultureOrNull returns a value for Value.
        /// </summary>
        public bool IsDouble
        {
            get
            {
                if (!CommonUtils.getDoubleFromAnyCultureOrNull(Value).HasValue)
                    return false;
                return true;
            }
        }

        public bool Invisible { get; set; }

        /// <summary>
        /// Maps the name after "custom:" to a preset. The "year" entry binds the one-parameter
        /// overload, so no callback changes the facet.
        /// </summary>
        private static Dictionary<string, Action<PanelAtrib>> mapCustoms = new Dictionary<string, Action<PanelAtrib>>()
        {
            { "year", setSimpleRestrYear },
            { "snils", setSimpleRestrSnils },
            { "inn_UL", setSimpleRestrInnUL },
            { "inn_FL", setSimpleRestrInnFL },
            { "inn_FL_zero", setSimpleRestrInnFLZero },
            { "okved", setSimpleRestrOkved },
            { "inn_BOTH", setSimpleRestrInn },
            { "PfrRegNom", setSimpleRestrPfrRegNom },
            { "Kpp", setSimpleRestrKpp },
            { "Kpp50", setSimpleRestrKpp50 },
            { "KppPfr", setSimpleRestrKppPfr }
        };

        /// <summary>
        /// One shared base type for all the inn presets.
        /// </summary>
        private static XsdBaseTypes baseTypeInn = XsdBaseTypes.String;
    }
}
