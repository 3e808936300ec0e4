/*
 * Describes one schema attribute or element for value checking. The constructor records whether
 * the node is required and walks its simple type down the chain of restrictions, gathering every
 * facet. checkViaFacets then checks a string against a base type name and such a facet list,
 * including the XmlSchemaFacetCustom facets that check in code, which getCustomFacetsTypes finds
 * by reflection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Schema;
using CommonLib.util;
using CommonLib.XSD.forms;

namespace CommonLib.XSD
{
    /// <summary>
    /// Атрибут или элемент схемы: обязательность, ограничение простого типа и его фасеты.
    /// </summary>
    public class XsdNodeInfo
    {
        /// <summary>
        /// Returned by checkViaFacets for an empty value when req is set.
        /// </summary>
        public const string REQUIRED = "обязательно к заполнению";
        /// <summary>
        /// A type in this namespace is built in; the facet walk stops when it reaches one.
        /// </summary>
        const string XSD_NS = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// Filled in walk order: the facets of the outermost restriction first, then those of each
        /// base.
        /// </summary>
        protected List<XmlSchemaFacet> listFacets = new List<XmlSchemaFacet>();
        public string Path { get; protected set; }
        public bool IsElement { get; protected set; }
        public bool? ReqElement { get; protected set; }
        public XmlSchemaUse Use { get; protected set; }
        public XmlSchemaSimpleTypeRestriction Restriction { get; protected set; }

        public XsdNodeInfo(object o)
        {
            XmlSchemaSimpleType st = null;
            if (o is XmlSchemaAttribute)
            {
                var a = (XmlSchemaAttribute)o;
                Use = a.Use;
                // AttributeSchemaType is filled by compile; SchemaType covers an inline type on an
                // uncompiled attribute.
                st = a.AttributeSchemaType ?? a.SchemaType;
            }
            else if (o is XmlSchemaElement)
            {
                var e = (XmlSchemaElement)o;
                IsElement = true;
                ReqElement = e.MinOccurs > 0;
                // A complex element type, or an object that is neither an attribute nor an
                // element, leaves st null, so there are no facets and no Restriction.
                st = (e.ElementSchemaType ?? e.SchemaType) as XmlSchemaSimpleType;
            }
            // от внешнего ограничения к встроенному типу: фасеты всех уровней, Restriction - ближайшее к встроенному
            for (; st != null; st = st.BaseXmlSchemaType as XmlSchemaSimpleType)
            {
                var r = st.Content as XmlSchemaSimpleTypeRestriction;
                // Example: type A restricts B, and B restricts xs:string. A's facets are added,
                // then B's; Restriction ends as B's restriction, and the loop stops at xs:string.
                // List or union content also stops the walk.
                if (r == null || (st.QualifiedName.Namespace == XSD_NS)) break;
                Restriction = r;
                foreach (XmlSchemaObject f in r.Facets)
                    if (f is XmlSchemaFacet) listFacets.Add((XmlSchemaFacet)f);
            }
        }

        public XsdNodeInfo(object o, string path) : this(o)
        {
            Path = path;
        }

        /// <summary>
        /// Path here is the parser's schema file path, which is null for a parser built from a
        /// stream.
        /// </summary>
        public XsdNodeInfo(object o, Parser p) : this(o)
        {
            Path = p.Path;
        }

        /// <summary>
        /// Узел, выбранный в дереве схемы.
        /// </summary>
        public XsdNodeInfo(XsdTreeForm f) : this(f.SelectedNode.Tag)
        {
            // The chained constructor reads f.SelectedNode.Tag, so the form must have a selected
            // node.
            Path = f.FullPath;
        }

        public bool IsHasFacets { get { return listFacets.Count > 0; } }

        /// <summary>
        /// Use stays None for elements and ReqElement stays null for attributes, so each branch
        /// reads only the field its kind sets.
        /// </summary>
        public bool IsRequired { get { return IsElement ? ReqElement == true : Use == XmlSchemaUse.Required; } }

        public List<XmlSchemaFacet> getFacetsList()
        {
            return listFacets;
        }

        /// <summary>
        /// Свои фасеты с проверками (ИНН, КПП, СНИЛС ...).
        /// </summary>
        public static List<Type> getCustomFacetsTypes()
        {
            // Searches only the assembly that defines XmlSchemaFacetCustom and keeps its concrete
            // subclasses.
            return typeof(XmlSchemaFacetCustom).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(XmlSchemaFacetCustom)) && !t.IsAbstract).ToList();
        }

        static bool isNumber(string s, out decimal d)
        {
            // Commas become points first, so "12,5" parses as 12.5 and "1,234" as 1.234; thousands
            // separators are not recognized.
            return decimal.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }

        /// <summary>
        /// Проверка значения по базовому типу (decimal; integer, int, long, short; integerPositive, positiveInteger, nonNegativeInteger) и фасетам.
        /// null - значение верно, иначе текст первой ошибки; при неверном шаблоне - regExpInfo, если задан.
        /// </summary>
        public static string checkViaFacets(string value, List<XmlSchemaFacet> facets, bool req, string restrBaseType, string regExpInfo)
        {
            // Checks run in a fixed order and stop at the first failure: emptiness, base type,
            // patterns, enumerations, then every facet in list order. A base type name outside the
            // listed ones gets no type check.
            if (string.IsNullOrEmpty(value)) return req ? REQUIRED : null;
            decimal num;
            bool isNum = isNumber(value, out num);
            string bt = restrBaseType ?? "";
            if (bt == "decimal" && !isNum) return "значение должно быть числом";
            if ((bt == "integer" || bt == "int" || bt == "long" || bt == "short") && !Regex.IsMatch(value, @"^-?\d+$")) return "значение должно быть целым числом";
            if ((bt == "integerPositive" || bt == "positiveInteger" || bt == "nonNegativeInteger") && !TextUtils.IsDigitString(value)) return "значение должно быть целым неотрицательным числом";
            if (facets == null) return null;

            var patterns = facets.OfType<XmlSchemaPatternFacet>().Select(f => f.Value).ToList();
            // Patterns are alternatives, so one match is enough. Each is wrapped in ^(?:...)$
            // because an XSD pattern must match the whole value.
            if (patterns.Count > 0 && !patterns.Any(p => Regex.IsMatch(value, "^(?:" + p + ")$")))
                return string.IsNullOrWhiteSpace(regExpInfo) ? "значение не соответствует шаблону " + string.Join(" | ", patterns) : regExpInfo;
            var enums = facets.OfType<XmlSchemaEnumerationFacet>().Select(f => f.Value).ToList();
            if (enums.Count > 0 && !enums.Contains(value))
                return "допустимые значения: " + string.Join(", ", enums);

            // Example: "-007.50" gives digits "007.50" and fraction 2. For totalDigits, the
            // separators and leading zeros are dropped, leaving "750", which is 3 digits, so
            // trailing zeros do count.
            string digits = value.TrimStart('-', '+');
            int sep = digits.IndexOfAny(new[] { '.', ',' });
            int fraction = sep < 0 ? 0 : digits.Length - sep - 1;
            foreach (XmlSchemaFacet f in facets)
            {
                string err = null;
                int n;
                // A Value that is not an integer leaves n at 0.
                int.TryParse(f.Value, out n);
                decimal lim;
                // Custom facets are tested first; they check in code and carry their own message.
                if (f is XmlSchemaFacetCustom) err = ((XmlSchemaFacetCustom)f).check(value);
                else if (f is XmlSchemaLengthFacet && value.Length != n) err = "длина значения должна быть " + n;
                else if (f is XmlSchemaMinLengthFacet && value.Length < n) err = "длина значения не меньше " + n;
                else if (f is XmlSchemaMaxLengthFacet && value.Length > n) err = "длина значения не больше " + n;
                else if (f is XmlSchemaTotalDigitsFacet && digits.Replace(".", "").Replace(",", "").TrimStart('0').Length > n) err = "цифр не больше " + n;
                else if (f is XmlSchemaFractionDigitsFacet && fraction > n) err = "знаков после запятой не больше " + n;
                else if (isNum && isNumber(f.Value ?? "", out lim))
                {
                    if (f is XmlSchemaMinInclusiveFacet && num < lim) err = "значение не меньше " + f.Value;
                    else if (f is XmlSchemaMaxInclusiveFacet && num > lim) err = "значение не больше " + f.Value;
                    else if (f is XmlSchemaMinExclusiveFacet && num <= lim) err = "значение больше " + f.Value;
                    else if (f is XmlSchemaMaxExclusiveFacet && num >= lim) err = "значение меньше " + f.Value;
                }
                if (err != null) return err;
            }
            return null;
        }
    }
}
