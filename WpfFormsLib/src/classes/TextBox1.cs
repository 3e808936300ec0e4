using System;
using System.Collections.Generic;
using System.Linq;
using WpfFormsLib.classes.nabivalka;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using WpfFormsLib.classes.fake.boxes;
using CommonWpfLib.XSD;
using System.Xml;
using System.Xml.Schema;
using CommonLib.util;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using Microsoft.WindowsAPICodePack.Dialogs;
using CommonLib.XSD;
using CommonWpfLib.utils;
using CommonWpfLib.utils.check;
using WpfFormsLib.forms;
using WpfFormsLib.classes.nabivalka.panelext;

namespace WpfFormsLib.classes
{
    /// <summary>
    /// Apart from Text, the field keeps its state in the private fields below and in
    /// auto-properties. Validation depends on listFacets and restrBaseType, and listFacets is
    /// assigned only in decodeRestrictions.
    /// </summary>
    public class TextBox1 : TextBox, IEditableAtrib, ITagableAttrib, IElement,

        ICheckAttrib
    {
        public string Descr2;
        /// <summary>
        /// The spin buttons are taken from the template only when upDownInc differs from its -1
        /// sentinel, so they stay null otherwise.
        /// </summary>
        private RepeatButton btnUp;
        private RepeatButton btnDown;
        /// <summary>
        /// Backing store for HelpText. A non-blank value becomes the tooltip of the template's
        /// ellipse marker.
        /// </summary>
        string ht;
        /// <summary>
        /// Template part "ellipse1". It stays null until OnApplyTemplate runs, so HelpText touches
        /// it only when it is non-null.
        /// </summary>
        FrameworkElement ellipse;
        string ln;
        string rei; // regExpInfo
        /// <summary>
        /// Pseudo facet name that procFacetString reports for a negative facet index, so callers
        /// can tell the base type apart from real facets.
        /// </summary>
        public const string BASE_TYPE = "baseType";
        string rt;
        public List<string> checkList = new List<string>();
        /// <summary>
        /// Stays null until a non-blank, non-"#" restriction is decoded. getCheck passes it through
        /// as is, and getFractionFacet treats null as having no facets.
        /// </summary>
        private List<XmlSchemaFacet> listFacets = null;
        public event Func<string, string> actCheck = null;
        public string Ht { get; set; }

        /// <summary>
        /// Virtual hook for extra per-field data. The base implementation has none and returns
        /// null.
        /// </summary>
        public virtual object getExtraData()
        {
            return null;
        }

        /// <summary>
        /// Counterpart of getExtraData. The base implementation ignores the value.
        /// </summary>
        public virtual void setExtraData(object o)
        {

        }



        public bool PassExceptDB { get; set; }
        public string TagNameCondi { get; set; }
        public string ReplaceValue { get; set; }
        public string Chain { get; set; }
        public string listCheckers { get; set; }
        public string listCondiJSOneLine { get; set; }
        public string listCheckersJS { get; set; }
        
        /// <summary>
        /// Copies the formula text of each entry in atribLight's checker and condition lists into
        /// ea's one-line string properties, joined by '♥'. For example, formulas "a&gt;0" and
        /// "b&lt;5" become "a&gt;0♥b&lt;5". A null list leaves the matching property on ea
        /// untouched, while an empty list writes an empty string.
        /// </summary>
        public static void saveScriptsFromLightToHard(IEditableAtrib ea, PanelAtrib atribLight)
        {
            if (atribLight.listCheckersJS != null)
            {
                var arr = from aaa in atribLight.listCheckersJS
                          select aaa.formula;
                ea.listCheckersJS = string.Join('♥'.ToString(), arr.ToArray());

            }
            if (atribLight.listCondiJS != null)
            {
                var arr = from aaa in atribLight.listCondiJS
                          select aaa.formula;
                ea.listCondiJSOneLine = string.Join('♥'.ToString(), arr.ToArray());
            }
        }

        /// <summary>
        /// DefaultEmptyValue starts as "0". Foreground is saved in foreNorm before any error
        /// colouring can change it. Validation on edit is not wired here: setKeyUp must be called
        /// for that.
        /// </summary>
        public TextBox1()
        {
            DefaultEmptyValue = "0";
            IsInnerText = false;
            foreNorm = Foreground;
            this.SnapsToDevicePixels = true;
            GotFocus += TextBox1_GotFocus;
        }



        /// <summary>
        /// Resolves template parts. HelpText may have been set before the template existed, so the
        /// ellipse is refreshed here. The spin grid is shown only if upDownInc was set away from -1
        /// before the template applied. When spinning is enabled, the template must contain
        /// gridUpDown, btnUp and btnDown.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ellipse = GetTemplateChild("ellipse1") as FrameworkElement;
            if (!string.IsNullOrWhiteSpace(ht)) setEllipse();
            Grid gridUpDown = GetTemplateChild("gridUpDown") as Grid;
            if (upDownInc != -1)
            {
                gridUpDown.Visibility = Visibility.Visible;
                btnUp = GetTemplateChild("btnUp") as RepeatButton;
                btnDown = GetTemplateChild("btnDown") as RepeatButton;
                btnUp.Click += new RoutedEventHandler(btnUp_Click);
                btnDown.Click += new RoutedEventHandler(btnDown_Click);
            }
        }
        /// <summary>
        /// Steps the numeric value by upDownInc times x (+1 or -1). Blank or unparsable text counts
        /// as 0. The result is clamped to UpDownMin..UpDownMax and written back with a '.'
        /// separator, then left-padded if padding is set. Example: Text "7", step 1, x = -1, Min 0,
        /// Max 12 gives "6", which becomes "06" with pad char "0" and total 2. Min and Max both
        /// default to 0, so every click yields 0 until they are set.
        /// </summary>
        private void incValue(int x)
        {
            double d;
            if (string.IsNullOrWhiteSpace(Text))
            {
                d = 0;
            }
            else
            {
                string s0 = CommonUtils.getStringWithCultureSeparator(Text);
                if (!double.TryParse(s0, out d))
                {
                    d = 0;
                }
            }
            d = d + upDownInc * x;
            if (d < UpDownMin) d = UpDownMin;
            if (d > UpDownMax) d = UpDownMax;
            // double.ToString follows the current culture, so a comma separator is swapped for '.'
            // to keep the stored text in one format.
            Text = d.ToString().Replace(",", ".");
            // Padding applies only when both a pad character and a non-zero width are set. Only
            // the first character of UpDownPadChar is used, and PadLeft leaves text that is
            // already long enough unchanged.
            if (!string.IsNullOrWhiteSpace(UpDownPadChar) && UpDownPadTotal != 0)
            {
                Text = Text.PadLeft(UpDownPadTotal, UpDownPadChar[0]);
            }
        }

        public string UpDownPadChar { get; set; }
        public int UpDownPadTotal { get; set; }
        public int UpDownMin { get; set; }
        public int UpDownMax { get; set; }

        void btnDown_Click(object sender, RoutedEventArgs e)
        {
            incValue(-1);
        }

        void btnUp_Click(object sender, RoutedEventArgs e)
        {
            incValue(1);
        }
        /// <summary>
        /// -1 is the "no spin buttons" sentinel that OnApplyTemplate checks.
        /// </summary>
        private double udi = -1;
        public double upDownInc
        {
            get
            {
                return udi;
            }
            set
            {
                udi = value;
            }
        }
        /// <summary>
        /// When CommonUtils.getDoubleOrNull yields null for s, the step falls back to 1. That still
        /// enables the spin buttons if it happens before the template is applied.
        /// </summary>
        public void setUpDownInc(string s)
        {
            double? d = CommonUtils.getDoubleOrNull(s);
            if (d == null) upDownInc = 1; else upDownInc = d.Value;
        }

        /// <summary>
        /// If the template is already applied, the marker updates at once. Otherwise
        /// OnApplyTemplate applies the value later.
        /// </summary>
        public string HelpText
        {
            get
            {
                return ht;
            }
            set
            {
                ht = value;
                if (ellipse != null) setEllipse();
            }
        }

        /// <summary>
        /// Requires ellipse to be non-null. Blank help text hides the marker with Hidden, which
        /// keeps its layout space, instead of Collapsed.
        /// </summary>
        private void setEllipse()
        {
            if (string.IsNullOrWhiteSpace(ht)) ellipse.Visibility = Visibility.Hidden;
            else
            {
                ellipse.Visibility = Visibility.Visible;
                ellipse.ToolTip = ht;
            }
        }

        /// <summary>
        /// Same as setSimpleRestrYear, except that the custom year facet receives min as its Value
        /// before it is added. CalcMember "1" makes IsCalcMember true for this field.
        /// </summary>
        public static void setSimpleRestrYearMin(TextBox1 t, string min)
        {
            t.CalcMember = "1";
            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();
            setYearFacets(lxsf, delegate (XmlSchemaFacetCustomYear f)
            {
                f.Value = min;
            });

            setSimpleRestriction(t, XsdBaseTypes.@int, lxsf, "Значение должно быть четырехзначным числом");
        }

        /// <summary>
        /// Marks the field as a calc member and applies the int base type with the three year
        /// facets and a four-digit error message.
        /// </summary>
        public static void setSimpleRestrYear(TextBox1 t)
        {
            t.CalcMember = "1";
            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();
            setYearFacets(lxsf);

            setSimpleRestriction(t, XsdBaseTypes.@int, lxsf, "Значение должно быть четырехзначным числом");
        }

        public static void setYearFacets(List<XmlSchemaFacet> list)
        {
            setYearFacets(list, null);
        }

        /// <summary>
        /// Adds three facets in this order: the custom year facet, which act may configure before
        /// it is added, then length 4, then pattern [0-9]{4}. For example, "2024" has length 4 and
        /// matches the pattern.
        /// </summary>
        public static void setYearFacets(List<XmlSchemaFacet> list, Action<XmlSchemaFacetCustomYear> act)
        {

            XmlSchemaFacetCustomYear f1 = new XmlSchemaFacetCustomYear();
            if (act != null) act(f1);
            list.Add(f1);

            XmlSchemaFacet f2 = new XmlSchemaLengthFacet() { Value = "4" };
            list.Add(f2);
            XmlSchemaFacet f3 = new XmlSchemaPatternFacet() { Value = "[0-9]{4}" };
            list.Add(f3);
        }

        public void addCheck(string s)
        {
            checkList.Add(s);
        }

        public string CondiReq { get; set; }
        public string Check { get; set; }

        /// <summary>
        /// Selecting all text on focus makes the first keystroke replace the whole value.
        /// </summary>
        void TextBox1_GotFocus(object sender, RoutedEventArgs e)
        {
            SelectAll();
            runShowJsCheckers(sender);
        }

        /// <summary>
        /// Runs only in engineLib.IsDevMode. In that mode the sender must sit inside a
        /// PanelNabivalka, which then shows the field's JavaScript.
        /// </summary>
        public static void runShowJsCheckers(Object sender)
        {
            if (engineLib.IsDevMode)
            {
                ITagableAttrib t = sender as ITagableAttrib;
                PanelNabivalka p = PanelNabivalka.getPanelNabivalka(sender as UIElement);
                int n = 1;
                p.showAtribJavaScript(t);
            }
        }


        /// <summary>
        /// Looks at the nearest Grid ancestor only. A button is returned only when that grid has
        /// exactly two children, the second child is a Button, and engineLib.isRefButton accepts
        /// it. In every other case the result is null.
        /// </summary>
        public System.Windows.Controls.Button getRefButt()
        {
            Grid g = CommonHelper.getFirstParentByType(this, typeof(Grid)) as Grid;
            if (g == null)
            {
                return null;
            }
            if (g.Children.Count == 2 && g.Children[1] is Button)
            {
                Button b = g.Children[1] as Button;
                if (engineLib.isRefButton(b)) return b;
            }

            return null;
        }

        /// <summary>
        /// Recomputed on every read by walking the parent chain through getRefButt.
        /// </summary>
        public bool IsHasButton
        {
            get
            {
                Button b = getRefButt();
                return b != null;
            }
        }

        public bool IsInnerWrap { get; set; }
        public string DefaultEmptyValue { get; set; }

        /// <summary>
        /// Set through setParentsList. Only its first entry is used, as the parental panel.
        /// </summary>
        private List<PanelMul> listParents = null;

        public void setParentsList(List<PanelMul> list1)
        {
            listParents = list1;
        }
        public List<PanelMul> getParentsList()
        {
            return listParents;
        }

        /// <summary>
        /// A formula starting with "//" counts as no formula, so "//a+b" gives false while "a+b"
        /// gives true.
        /// </summary>
        public bool IsHasFormula
        {
            get
            {
                bool b = !string.IsNullOrWhiteSpace(Formula) &&
                    !Formula.StartsWith("//");
                return b;
            }
        }
        public bool Calced { get; set; }

        /// <summary>
        /// Goes through setText so that the empty-string branch also resets the background and
        /// removes the error tooltip.
        /// </summary>
        public void clearValue()
        {
            setText("");
        }

        public string Formula { get; set; }
        public string CalcMember { get; set; }
        /// <summary>
        /// Any non-blank CalcMember counts, for example the "1" set by the year restriction
        /// helpers.
        /// </summary>
        public bool IsCalcMember
        {
            get
            {
                return !string.IsNullOrWhiteSpace(CalcMember);
            }
        }

        public bool DescrExists
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Descr);
            }
        }

        public override string ToString()
        {
            return string.Format("{0}, Text: {1}, TagName: {2}, Id: {3}, Calced:{4}, Blocked: {5}", GetType().Name, Text,
                TagName, Id, Calced, Blocked);
        }
        public string RowNodeName { get; set; } // для поиска по строке
        public bool IsDup { get; set; }
        public string Descr { get; set; }

        public bool FullCell { get; set; }
        public string LblName { get { return ln; } set { ln = value; } }

        public bool Invisible { get; set; }

        /// <summary>
        /// Only null and "" are ignored once a message exists. A whitespace-only value such as " "
        /// still replaces it. The three-argument setSimpleRestriction passes "", so it keeps an
        /// earlier message.
        /// </summary>
        public string regExpInfo
        {
            get
            {
                return rei;
            }
            set
            {
                if
                (
                    !string.IsNullOrWhiteSpace(rei) &&
                    (value == null || value == "")
                )
                {
                    /* не перезаписываем непустой regExpInfo
                        пустым. Например, справочник Наименование банка для полей Расчетный счет и Корреспондентский счет.
                     
                        */
                    return;
                }
                if (TagName == "OKVED_P")
                {
                }
                rei = value;
            }
        }


        public string Ref { get; set; }
        public string RefErrTxt { get; set; }
        public string RefErrDescr { get; set; }

        public string Id1 { get; set; } // id в XSD file, возможно это не нужно
        public string RefErrKod { get; set; }
        /// <summary>
        /// Does nothing when no parents list is set or the list is empty.
        /// </summary>
        public void processParentalPanel(Action<PanelMul> act)
        {
            PanelMul p = getParentalPanel();
            if (p != null)
            {
                act(p);
            }
        }

        public PanelMul getParentalPanel()
        {
            if (listParents != null && listParents.Count > 0) return listParents[0];
            else return null;
        }

        /// <summary>
        /// Assigning Text fires TextChanged, which validates only if setKeyUp hooked it. An empty
        /// string also resets the background through light(false) and removes the error tooltip.
        /// </summary>
        public virtual void setText(string s)
        {
            if (Id != null && Id == "010" && TagName == "ДохРеал")
            {
            }
            Text = s;
            if (s == "abc")
            {
            }
            if (s == "")
            {
                light(false);
                setErrorTooltip(this, null);
            }
        }

        public string ValueDefault { get; set; }
        /// <summary>
        /// The value is applied only while the field is in auto-calculation mode.
        /// </summary>
        public void setCustomValue(Object s)
        {
            if (AC) Text = s.ToString();
        }
        /// <summary>
        /// Attaches the KeyUp and TextChanged validation handlers. Each call adds them again, so
        /// calling it twice makes every change validate twice.
        /// </summary>
        public void setKeyUp()
        {

            if (Id == "СуммаВыплат100")
            {
            }
            KeyUp += TextBox1_KeyUp;
            TextChanged += new TextChangedEventHandler(TextBox1_TextChanged);
        }
        /// <summary>
        /// Backing for UseCheck. When it is false, TextChanged skips validation, but KeyUp still
        /// validates.
        /// </summary>
        bool useCheck = true;
        /// <summary>
        /// Reuses the KeyUp logic with null event args, so changes made in code through Text or
        /// setText are validated the same way as typing.
        /// </summary>
        void TextBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!UseCheck) return;
            TextBox1_KeyUp(sender, null);
        }
        /// <summary>
        /// Splits an encoded restriction string into one part per facet on
        /// engineLib.CHAR_RESTR_DIVIDER.
        /// </summary>
        public static string[] getBreakedEncodedRestricts(string restr1)
        {
            return restr1.Split(new char[] { engineLib.CHAR_RESTR_DIVIDER });
        }
        /// <summary>
        /// Joins the decoded "facet=value" pairs with CRLF, one pair per line.
        /// </summary>
        public static string getDecodedFacetsAsString(string s)
        {
            List<string> list = getDecodedFacets(s);
            string s2 = string.Join("\r\n", list);
            return s2;
        }
        /// <summary>
        /// Collects each decoded pair as "facet=value", for example "baseType=decimal".
        /// </summary>
        public static List<string> getDecodedFacets(string s)
        {
            List<string> res = new List<string>();
            procFacetString(s, delegate (string fac, string val)
            {
                res.Add(fac + "=" + val);
            });
            return res;
        }

        /// <summary>
        /// Returns without calling act when the string has no equal divider. Otherwise each part is
        /// split into a numeric index and a value. Index -1 reports (BASE_TYPE, value), and index n
        /// reports (engineLib.listRestr[n], value). For example, a part of "-1", divider, "decimal"
        /// calls act("baseType", "decimal"). A non-numeric index makes int.Parse throw, and a part
        /// with no divider throws when ar1[1] is read.
        /// </summary>
        public static void procFacetString(string restr1, Action<string, string> act)
        {
            if (!restr1.Contains(engineLib.CHAR_EQUAL_DIVIDER))
                return;
            string[] arr = getBreakedEncodedRestricts(restr1);

            foreach (string str in arr)
            {
                string[] ar1 = str.Split(new char[] { engineLib.CHAR_EQUAL_DIVIDER });
                int whatFacet = int.Parse(ar1[0]);  // индекс в списке всех возможных фасетов или -1 для baseType
                string value = ar1[1];
                if (value == "mamas")
                {
                }
                string facet;
                if (whatFacet < 0) facet = BASE_TYPE; else
                    facet = engineLib.listRestr[whatFacet];
                act(facet, value);
            }
        }
        /// <summary>
        /// Base type name taken from the decoded restriction, and "" when the encoded string had
        /// none. The type predicates below compare it as an exact string.
        /// </summary>
        string restrBaseType;
        public string RestrBaseType
        {
            get
            {
                return restrBaseType;
            }
            set
            {
                restrBaseType = value;
            }
        }
        private string restr1;
        /// <summary>
        /// Blank input returns without clearing the current facets, and "#"-prefixed input also
        /// leaves them as they are. "custom:" input goes through setCustomRestrict, which calls
        /// setSimpleRestriction. That replaces restr with the encoded facet string, so restr no
        /// longer holds the "custom:" name afterwards.
        /// </summary>
        public void decodeRestrictions()
        {
            if (string.IsNullOrWhiteSpace(restr)) return;
            if (restr.StartsWith("#"))
            {
            }
            else if (restr.StartsWith("custom:"))
            {
                setCustomRestrict(restr, this);
            }
            else
                // если object, DateTime, bool, nonNegativeInt, например:
                //@"2☻maxInclusive☺4☻2☻minLength☺3☻11☻maxLength☺4☻0☻pattern☺[0-9]{4}
                listFacets = getListFacets1(this, restr, out restrBaseType);
        }
        /// <summary>
        /// Every facet name except baseType is resolved to a System.Xml.Schema class by its
        /// assembly-qualified name. If that fails, engineLib.getTypeOfCustomFacet is tried, and if
        /// both fail an exception is thrown. The facet is created through its parameterless
        /// constructor and gets val as its Value. The base type is returned through the out
        /// parameter, or "" if absent. The facet list is passed to
        /// XsdNodeInfoWpf.setStartRestrictsToTextBox before it is returned.
        /// </summary>
        public static List<XmlSchemaFacet> getListFacets1(System.Windows.Controls.TextBox tbb, string restr, out string restrBaseType1)
        {
            if (restr == "-1☻decimal☺10☻15☺11☻1")
            {

            }
            List<XmlSchemaFacet> listFacets1 = new List<XmlSchemaFacet>();
            string restrBaseType2 = "";
            procFacetString(restr, delegate (string fac, string val)
            {
                if (fac == BASE_TYPE)
                {
                    restrBaseType2 = val;
                }
                else
                {

                    // Facet names are therefore expected to be class names such as
                    // XmlSchemaMaxLengthFacet. Type.GetType returns null for names that are not
                    // found, which sends the lookup to the custom facet fallback.
                    string fullName = string.Format("System.Xml.Schema.{0}, System.Xml, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089", fac);
                    Type ttt = Type.GetType(fullName);
                    if (ttt == null)
                    {
                        ttt = engineLib.getTypeOfCustomFacet(fac);
                        if (ttt == null) throw new Exception("Не удалось создать тип по полному имени:\r\n" + fullName);
                    }
                    // Whichever type is resolved must derive from XmlSchemaFacet, or the cast
                    // throws.
                    XmlSchemaFacet xsf = (XmlSchemaFacet)Activator.CreateInstance(ttt);
                    xsf.Value = val;
                    listFacets1.Add(xsf);
                }
            });
            restrBaseType1 = restrBaseType2;
            XsdNodeInfoWpf.setStartRestrictsToTextBox(tbb, listFacets1);


            return listFacets1;
        }

        /// <summary>
        /// Backing for AC. It is also read by the Blocked setter to decide IsTabStop.
        /// </summary>
        bool ac = false;
        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrWhiteSpace(Text);
            }
        }
        public bool IsNonEmpty
        {
            get
            {
                return !IsEmpty;
            }
        }

        /// <summary>
        /// Parses with long.TryParse, so "12" is true, while "12.0" and blank text are false.
        /// </summary>
        public bool IsInteger
        {
            get
            {
                long i;
                bool b = long.TryParse(Text, out i);
                return b;
            }
        }

        /// <summary>
        /// Uses Required, except for fields whose Id starts with "nalpualter", which are always
        /// checked as optional.
        /// </summary>
        public string check()
        {
            bool req = Required;
            if (Id != null && Id.StartsWith("nalpualter")) req = false; // <---- Hard

            return getCheck(req);
        }

        /// <summary>
        /// Validates as if the field were optional, whatever Required says.
        /// </summary>
        public string getCheckAnyway()
        {
            return getCheck(false);
        }


        /// <summary>
        /// All rules are delegated to XsdNodeInfo.checkViaFacets: the text, the facets (possibly
        /// null), the required flag, the base type and regExpInfo as the message. checkAndLight
        /// treats a non-null result as an error message.
        /// </summary>
        public string getCheck(bool req)
        {
            if (Text == "abcxyz")
            {
            }
            if (TagName == "ИННЮЛ" && Text.StartsWith("0"))
            {

            }
            if (!string.IsNullOrWhiteSpace(regExpInfo))
            {

            }
            string err3 = XsdNodeInfo.checkViaFacets(Text, listFacets, req, restrBaseType, regExpInfo);
            if (err3 == "обязательно к заполнению")
            {
            }
            return err3;
        }
        /// <summary>
        /// Returns the first fraction-digits facet, or null when there are no facets or none of
        /// that kind. getRestrictedValue uses it for rounding.
        /// </summary>
        public XmlSchemaFractionDigitsFacet getFractionFacet()
        {
            if (listFacets == null || listFacets.Count == 0) return null;
            foreach (XmlSchemaFacet f in listFacets)
            {
                if (f is XmlSchemaFractionDigitsFacet) return f as XmlSchemaFractionDigitsFacet;
            }
            return null;
        }

        /// <summary>
        /// Returns the same list instance that the field validates with, so changing it changes
        /// later checks, and clearRestrictions empties it in place.
        /// </summary>
        public List<XmlSchemaFacet> getListFacets()
        {
            return listFacets;
        }

        /// <summary>
        /// Each assignment decodes at once, even when the value is unchanged.
        /// </summary>
        public string restr
        {
            get
            {
                return restr1;
            }
            set
            {
                restr1 = value;
                decodeRestrictions();
            }
        }

        /// <summary>
        /// Key into engineLib.mapRefsCount, used by setFirstRefValue1. A non-blank RefText also
        /// excludes the field from clearing in isNeedToBeClearAtCalc.
        /// </summary>
        public string RefText
        {
            get
            {
                return rt;
            }
            set
            {
                rt = value;
                if (rt == "ОКТМОabn")
                {
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison, so only "integer" counts.
        /// </summary>
        public bool IsNonEmptyIntegerBase
        {
            get
            {
                bool b = !string.IsNullOrWhiteSpace(RestrBaseType) && RestrBaseType == "integer";
                return b;
            }
        }

        /// <summary>
        /// True only for the exact names "string" or "normalizedString".
        /// </summary>
        public bool getIsStringOrNormalizedBaseType()
        {
            bool b = !string.IsNullOrWhiteSpace(RestrBaseType) &&
                (RestrBaseType == "string" || RestrBaseType == "normalizedString");
            return b;
        }

        public bool IsStringOrNormalizedBaseType
        {

            get
            {
                return getIsStringOrNormalizedBaseType();
            }
        }
        public bool IsNonEmptyDEcimalBase
        {
            get
            {
                bool b = !string.IsNullOrWhiteSpace(RestrBaseType) && RestrBaseType == "decimal";
                return b;
            }
        }
        /// <summary>
        /// Controls comma-to-dot replacement in TextBox1_KeyUp.
        /// </summary>
        public bool IsNonEmptyDecimalOrIntegerBase
        {
            get
            {
                bool b = !string.IsNullOrWhiteSpace(RestrBaseType) &&
                    (
                    RestrBaseType == "decimal" || RestrBaseType == "integer"
                    );
                return b;
            }
        }

        #region pattern Регулярные выражения XML для проверки
        public string pattern { get; set; }
        #endregion
        public bool Pass { get; set; }

        public bool Required { get; set; }


        public string Id { get; set; }
        /// <summary>
        /// Virtual, so subclasses can supply another value. getDouble and IsDouble read through it.
        /// </summary>
        public virtual string getText()
        {
            return Text;
        }
        public bool IsInnerText { get; set; }
        public string TagName { get; set; }
        bool blo;

        /// <summary>
        /// Compares the exact runtime type, so an instance of a subclass of t is skipped.
        /// </summary>
        FrameworkElement getFirst(List<object> a, Type t)
        {
            foreach (object o in a)
            {
                if (o.GetType() == t)
                {
                    return o as FrameworkElement;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the field's cell from its ancestors. The row comes from the nearest Border's Grid
        /// row. The column is the Border's column minus one, used as an index into ListCells. The
        /// tab is the nearest TabControl's SelectedIndex, and the rows are those of the nearest
        /// PanelMul's Grid. For example, tab 1, row 3 and grid column 2 give
        /// listRows2[3].ListCells[1] and the key "1,&lt;rowCode&gt;,&lt;colName&gt;". The field
        /// must have a Border, a TabControl and a PanelMul whose Child is a Grid among its
        /// ancestors. Grid row numbers must also match indices in listRows2.
        /// </summary>
        public void DependsReset(generic_rosstat proc)
        {
            List<object> a = CommonHelper.getParentalsChain(this, true);

            int numRow = -1;
            int numCol = -1;
            int numTabPage = -1;
            Border border = getFirst(a, typeof(Border)) as Border;
            numRow = Grid.GetRow(border);
            numCol = Grid.GetColumn(border) - 1;
            TabControl tabControl = getFirst(a, typeof(TabControl)) as TabControl;
            numTabPage = tabControl.SelectedIndex;


            PanelMul p1 = getFirst(a, typeof(PanelMul)) as PanelMul;
            Grid gr = p1.Child as Grid;
            string sHelp1;
            List<RowRosstat> listRows2 = generic_rosstat.getRosstatRows1(gr, out sHelp1, true);
            RowRosstat r = listRows2[numRow];
            string rowCode = r.getRowCode();
            string colName = r.ListCells[numCol].ColName;
            string key = string.Format("{0},{1},{2}",
                numTabPage,
                rowCode, colName);
            // A row with buttons resets each Grid-type cell individually and then calls
            // setSubscribes(false). Any other row is reset in one call by its coordinates.
            if (r.HasButtons)
            {

                for (int i = 0; i < r.ListCells.Count; i++)
                {
                    RSCell c = r.ListCells[i];
                    if (c.type == typeof(Grid))
                    {

                        proc.resetOneTextBoxIfNeeded(c.elem as TextBox1, key);

                    }
                }
                proc.setSubscribes(false);
            }
            else proc.resetAllTextByCoords(key);





        }
        #region Helpers for Blocked
        /// <summary>
        /// The field leaves the tab order when it is blocked or in AC mode. setAC sets IsTabStop
        /// from ac alone, so whichever of the two setters runs last decides the final value.
        /// </summary>
        public bool Blocked
        {
            get
            {
                return blo;
            }
            set
            {
                blo = value;
                IsTabStop = !blo && !ac;
                if (TagName == "ВыручОп302Ит")
                {
                    if (blo)
                    {
                    }
                    else
                    {
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Uses p as a builder: it clears the panel, sets the base type and max length, adds the
        /// pattern, and reads back the encoded string. A caller's panel loses its previous fields.
        /// The pattern is trimmed and anchored, so "[0-9]{2}" becomes "^[0-9]{2}$". A pattern that
        /// already has "^" or "$" is not anchored twice.
        /// </summary>
        public static string getRestrFull(PanelCreateRestrict p, XsdBaseTypes tp, string pattern,
            int max)
        {
            if (p == null) p = new PanelCreateRestrict();
            p.clearFields();
            p.setBase(tp);
            p.setMaxLength(max.ToString());
            pattern = pattern.Trim();
            if (!pattern.StartsWith("^")) pattern = "^" + pattern;
            if (!pattern.EndsWith("$")) pattern = pattern + "$";

            p.addTextBoxWithPattern(pattern);


            p.refreshRes();
            string restrFull = p.getRes();
            return restrFull;

        }





        /// <summary>
        /// Builds the encoded restriction string and applies it with descr as the error message.
        /// </summary>
        public static void setREstr(TextBox t, PanelCreateRestrict p, XsdBaseTypes tp, string pattern,
            int max, string descr)
        {
            string restrFull = getRestrFull(p, tp, pattern, max);
            setRestrFromString(t, restrFull, descr);




        }


        /// <summary>
        /// Any TextBox that is not a TextBoxCheckGeneric is left unchanged. Otherwise the string is
        /// decoded into facets and a base type and handed to setRestricts together with descr.
        /// </summary>
        public static void setRestrFromString(TextBox t, string restrFull, string descr)
        {
            TextBoxCheckGeneric tbcg = t as TextBoxCheckGeneric;
            if (tbcg == null) return;
            string b;
            List<XmlSchemaFacet> list2 = getListFacets1(t, restrFull, out b);
            tbcg.setRestricts(list2, b, descr);
        }

        /// <summary>
        /// KPP: a string base of at most 9 characters with the anchored pattern, using DESCR_KPP as
        /// the message.
        /// </summary>
        public static void setRestrKPP(TextBox t, PanelCreateRestrict p)
        {
            setREstr(t, p, XsdBaseTypes.@string, @"([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})([0-9]{2})([0-9A-F]{2})([0-9]{3})", 9, DESCR_KPP);
        }

        public const string DESCR_KPP = "КПП должен состоять из 9 знаков с цифрами от 0 до 9 на всех разрядах, кроме 5 и 6, где могут быть также латинские буквы от A до F";

        /// <summary>
        /// OGRN uses 13 as its maximum length, while setRestrOgrnIp uses 15.
        /// </summary>
        public static void setRestrOgrn(TextBox tbKpp, PanelCreateRestrict panRestr)
        {
            ogrnCommon(tbKpp, panRestr, 13);
        }
        /// <summary>
        /// Builds a restriction from the custom INN facet type name with maximum length 12.
        /// panRestr must be non-null here, because unlike setRestrCommon this method does not
        /// create one.
        /// </summary>
        public static void setRestrInn(TextBox textBox, PanelCreateRestrict panRestr)
        {
            string s = typeof(XmlSchemaFacetInn).Name;
            panRestr.clearFields();
            panRestr.setMaxLength("12");
            panRestr.refreshRes(s, "1");
            string r = panRestr.getRes();
            setRestrFromString(textBox, r, null);

        }
        /// <summary>
        /// Same scheme as setRestrInn with the SNILS facet and maximum length 14.
        /// </summary>
        public static void setRestrSnils(TextBox textBox, PanelCreateRestrict panRestr)
        {
            string s = typeof(XmlSchemaFacetSnils).Name;
            panRestr.clearFields();
            panRestr.setMaxLength("14");
            panRestr.refreshRes(s, "1");
            string r = panRestr.getRes();
            setRestrFromString(textBox, r, null);
        }
        /// <summary>
        /// Generic form of the custom-facet helpers. It creates a panel when none is passed, adds
        /// the facet named by tt.Name with value "1", and sets the maximum length.
        /// </summary>
        public static void setRestrCommon(TextBox textBox, PanelCreateRestrict panRestr, Type tt,
            int maxLen)
        {
            if (panRestr == null) panRestr = new PanelCreateRestrict();
            string s = tt.Name;
            panRestr.clearFields();
            panRestr.setMaxLength(maxLen.ToString());
            panRestr.refreshRes(s, "1");
            string r = panRestr.getRes();
            setRestrFromString(textBox, r, null);
        }



        public static void setRestrOkved(TextBox1 t, PanelCreateRestrict panRestr)
        {
            setREstr(t, panRestr, XsdBaseTypes.@string, @"[0-9]{2}", 2, DESCR_OKVED);
        }
        const string DESCR_OKVED = "Код ОКВЭД должен содержать только цифры и точки, от 2 до 8 знаков, в формате xx.xx.xx";



        /// <summary>
        /// OKPO custom facet with maximum length 14.
        /// </summary>
        public static void setRestrOkpo(TextBox textBox, PanelCreateRestrict panRestr)
        {

            setRestrCommon(textBox, panRestr, typeof(XmlSchemaFacetOkpo), 14);
        }

        public static void setRestrOgrnIp(TextBox tbKpp, PanelCreateRestrict p)
        {
            ogrnCommon(tbKpp, p, 15);
        }

        /// <summary>
        /// Shared by both OGRN helpers. panRestr must be non-null. Only the length differs between
        /// the callers.
        /// </summary>
        static void ogrnCommon(TextBox tbKpp, PanelCreateRestrict panRestr, int digs)
        {
            string s = typeof(XmlSchemaFacetOgrn).Name;
            panRestr.clearFields();
            panRestr.setMaxLength(digs.ToString());
            panRestr.refreshRes(s, "1");
            string r = panRestr.getRes();
            setRestrFromString(tbKpp, r, null);
        }

        public string VldInfo { get; set; }

        /// <summary>
        /// Base type shared by all INN restriction helpers.
        /// </summary>
        static XsdBaseTypes baseTypeInn = XsdBaseTypes.@string;

        /// <summary>
        /// Creates one pattern facet per string, in the order given.
        /// </summary>
        public static List<XmlSchemaFacet> getPatternsFacets(string[] sarr)
        {
            List<XmlSchemaFacet> list = new List<XmlSchemaFacet>();
            foreach (string s in sarr)
            {
                list.Add(new XmlSchemaPatternFacet() { Value = s });
            }
            return list;
        }

        /// <summary>
        /// Six pattern facets plus length bounds 2..8 on a string base, for example "01", "01.1" or
        /// "01.11.11".
        /// </summary>
        public static void setSimpleRestrOkved(TextBox1 t)
        {
            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();
            var list = getPatternsFacets(new string[] { @"[0-9]{2}\.[0-9]{2}\.[0-9]{2}", @"[0-9]{2}", @"[0-9]{2}\.[0-9]{1}"
                , @"[0-9]{2}\.[0-9]{2}", @"[0-9]{2}\.[0-9]{2}\.[0-9]{1}", @"[0-9]{2}\.[0-9]{2}\.[0-9]{2}"});
            lxsf.AddRange(list);
            lxsf.Add(new XmlSchemaMinLengthFacet() { Value = "2" });
            lxsf.Add(new XmlSchemaMaxLengthFacet() { Value = "8" });
            setSimpleRestriction(t, XsdBaseTypes.@string, lxsf, DESCR_OKVED);
        }

        /// <summary>
        /// OKFS needs exactly 2 characters. The p parameter is not read.
        /// </summary>
        public static void setSimpleRestrOKFS(TextBox1 t, PanelCreateRestrict p = null)
        {
            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();

            lxsf.Add(new XmlSchemaLengthFacet() { Value = "2" });

            setSimpleRestriction(t, XsdBaseTypes.@string, lxsf, DESCR_OKFS);

        }
        const string DESCR_OKFS = "Значение должно соответствовать формату ОКФС";

        /// <summary>
        /// OKPO custom facet with maximum length 14.
        /// </summary>
        public static void setSimpleRestrOKPO(TextBox1 t,PanelCreateRestrict p=null)
        {
            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();

            lxsf.Add(new XmlSchemaFacetOkpo());
            lxsf.Add(new XmlSchemaMaxLengthFacet { Value = "14" });

            setSimpleRestriction(t, XsdBaseTypes.@string, lxsf, DESCR_OKPO);

        }
        const string DESCR_OKPO = "Значение должно соответствовать формату ОКПО";

        /// <summary>
        /// Only a minimum length of 25 characters is enforced.
        /// </summary>
        public static void setSimpleRestrOKTMO2(TextBox1 t)
        {
            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();
            lxsf.Add(new XmlSchemaMinLengthFacet() { Value = "25" });
            setSimpleRestriction(t, XsdBaseTypes.@string, lxsf, DESCR_OKTMO25);
        }

        const string DESCR_OKTMO25 = "Значение должно соответствовать формату ОКТМО 25";



        /// <summary>
        /// OKTMO accepts 8 to 11 characters and carries patterns for 8 and 11 digits.
        /// </summary>
        public static void setSimpleRestrOKTMO(TextBox1 t)
        {
            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();
            lxsf.Add(new XmlSchemaMinLengthFacet() { Value = "8" });
            lxsf.Add(new XmlSchemaMaxLengthFacet() { Value = "11" });
            lxsf.Add(new XmlSchemaPatternFacet() { Value = "[0-9]{8}" });
            lxsf.Add(new XmlSchemaPatternFacet() { Value = "[0-9]{11}" });
            setSimpleRestriction(t, XsdBaseTypes.@string, lxsf, DESCR_OKTMO);
        }
        const string DESCR_OKTMO = "Значение должно соответствовать формату ОКТМО";

        /// <summary>
        /// OKATO allows at most 11 digits, and the pattern also admits fewer digits.
        /// </summary>
        public static void setSimpleRestrOKATO(TextBox1 t, PanelCreateRestrict p = null)
        {
            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();
            lxsf.Add(new XmlSchemaMaxLengthFacet() { Value = "11" });
            lxsf.Add(new XmlSchemaPatternFacet() { Value = "[0-9]{0,11}" });

            setSimpleRestriction(t, XsdBaseTypes.@string, lxsf, DESCR_OKATO);
        }
        const string DESCR_OKATO = "Значение должно соответствовать формату ОКАТО (не более 11 цифр)";

        public bool IsManuallyAllowRosstat { get; set; } // вручную, редактор XML, показывать или нет кнопку "
        // Заполнить РосСтат"

        public bool IsAlwaysAC { get; set; }

        /// <summary>
        /// Names accepted after the "custom:" prefix in restr. Each maps to the helper that applies
        /// the restriction and a length string. getCustomsRestricts lists these keys.
        /// </summary>
        public static Dictionary<string, CustomRestrHolder> mapCustoms =
            new Dictionary<string, CustomRestrHolder>()
        {
            { "year", new CustomRestrHolder(setSimpleRestrYear,"4") },
            {"snils", new CustomRestrHolder(setSimpleRestrSnils,"14") },
            { "inn_UL", new CustomRestrHolder(setSimpleRestrInnUL,"10") },
            {"inn_FL", new CustomRestrHolder(setSimpleRestrInnFL,"12") },
            {"inn_FL_zero",new CustomRestrHolder(setSimpleRestrInnFLZero,"12") },
            {"okved", new CustomRestrHolder(setSimpleRestrOkved,"8") },
            {"inn_BOTH", new CustomRestrHolder(setSimpleRestrInn,"12") },
            {"PfrRegNom", new CustomRestrHolder(setSimpleRestrPfrRegNom,"14") },
            { "Kpp",new CustomRestrHolder(setSimpleRestrKpp,"9")},
            { "Kpp50",new CustomRestrHolder(setSimpleRestrKpp50,"9") },
            { "KppPfr",new CustomRestrHolder(setSimpleRestrKppPfr,"9") }
        };

        static Dictionary<string, Action<TextBox1>> mapCustomsOld = new Dictionary<string, Action<TextBox1>>()
        {
            { "year", setSimpleRestrYear },
            {"snils", setSimpleRestrSnils },
            { "inn_UL", setSimpleRestrInnUL },
            {"inn_FL", setSimpleRestrInnFL },
            {"inn_FL_zero",setSimpleRestrInnFLZero },
            {"okved", setSimpleRestrOkved },
            {"inn_BOTH", setSimpleRestrInn },
            {"PfrRegNom", setSimpleRestrPfrRegNom },
            { "Kpp",setSimpleRestrKpp},
            { "Kpp50",setSimpleRestrKpp50 },
            { "KppPfr",setSimpleRestrKppPfr }
        };

        /// <summary>
        /// Pairs a custom restriction helper with its length text.
        /// </summary>
        public class CustomRestrHolder
        {
            public Action<TextBox1> action;
            public string length;
            public CustomRestrHolder(Action<TextBox1> act, string le)
            {
                action = act;
                length = le;
            }
        }

        /// <summary>
        /// Copies the mapCustoms keys into a new list.
        /// </summary>
        public static List<string> getCustomsRestricts()
        {
            List<string> list = new List<string>();
            foreach (string s in mapCustoms.Keys)
            {
                list.Add(s);
            }
            return list;
        }

        /// <summary>
        /// Removes the first seven characters, so s must start with "custom:". An exact key runs
        /// its helper. Otherwise "year" followed by four characters is read as a minimum year, for
        /// example "custom:year1990" becomes "year1990", which calls setSimpleRestrYearMin(t,
        /// "1990"). Any other name throws. Plain "year" matches the dictionary first.
        /// </summary>
        public static void setCustomRestrict(string s, TextBox1 t)
        {
            s = s.Remove(0, "custom:".Length);
            if (mapCustoms.ContainsKey(s))
            {
                var act = mapCustoms[s].action;
                act(t);
            }
            else if (s.StartsWith("year") && s.Length == 8)
            {
                string s1 = s.Substring(4);
                setSimpleRestrYearMin(t, s1);
            }

            else throw new Exception("не найден кастомный обработчик " + s);
        }

        /// <summary>
        /// SNILS custom facet with maximum length 14. The null message leaves any earlier
        /// regExpInfo in place.
        /// </summary>
        public static void setSimpleRestrSnils(TextBox1 t)
        {
            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();
            lxsf.Add(new XmlSchemaFacetSnils());
            lxsf.Add(new XmlSchemaMaxLengthFacet() { Value = "14" });
            setSimpleRestriction(t, XsdBaseTypes.@string, lxsf, null);
        }
        /// <summary>
        /// Requires exactly 14 characters matching ddd-ddd-dddddd (3+1+3+1+6 = 14), for example
        /// "123-456-789012".
        /// </summary>
        public static void setSimpleRestrPfrRegNom(TextBox1 t)
        {
            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();
            lxsf.Add(new XmlSchemaLengthFacet { Value = "14" });
            lxsf.Add(new XmlSchemaPatternFacet { Value = @"\d{3}-\d{3}-\d{6}" });
            setSimpleRestriction(t, XsdBaseTypes.@string, lxsf, @"Значение должно быть строкой чисел вида ХХХ-ХХХ-ХХХХХХ");
        }
        /// <summary>
        /// INN of a natural person: at most 12 characters, checked by the custom facet.
        /// </summary>
        public static void setSimpleRestrInnFL(TextBox1 t)
        {
            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();
            lxsf.Add(new XmlSchemaMaxLengthFacet() { Value = "12" });
            lxsf.Add(new XmlSchemaFacetInnFL());
            setSimpleRestriction(t, baseTypeInn, lxsf);
        }
        /// <summary>
        /// Same as setSimpleRestrInnFL with the InnFLZero facet.
        /// </summary>
        public static void setSimpleRestrInnFLZero(TextBox1 t)
        {
            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();
            lxsf.Add(new XmlSchemaMaxLengthFacet() { Value = "12" });
            lxsf.Add(new XmlSchemaFacetInnFLZero());
            setSimpleRestriction(t, baseTypeInn, lxsf);
        }
        /// <summary>
        /// INN of a legal entity: at most 10 characters.
        /// </summary>
        public static void setSimpleRestrInnUL(TextBox1 t)
        {
            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();
            lxsf.Add(new XmlSchemaMaxLengthFacet() { Value = "10" });
            lxsf.Add(new XmlSchemaFacetInnUL());
            setSimpleRestriction(t, baseTypeInn, lxsf);
        }
        /// <summary>
        /// The three KPP variants share the 9-character maximum and differ only in the custom facet
        /// they use.
        /// </summary>
        public static void setSimpleRestrKppPfr(TextBox1 t)
        {

            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();
            lxsf.Add(new XmlSchemaMaxLengthFacet() { Value = "9" });
            lxsf.Add(new XmlSchemaFacetKppPfr()); // UL
            setSimpleRestriction(t, XsdBaseTypes.@string, lxsf);
        }
        public static void setSimpleRestrKpp(TextBox1 t)
        {

            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();
            lxsf.Add(new XmlSchemaMaxLengthFacet() { Value = "9" });
            lxsf.Add(new XmlSchemaFacetKpp()); // UL
            setSimpleRestriction(t, XsdBaseTypes.@string, lxsf);
        }
        public static void setSimpleRestrKpp50(TextBox1 t)
        {

            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();
            lxsf.Add(new XmlSchemaMaxLengthFacet() { Value = "9" });
            lxsf.Add(new XmlSchemaFacetKpp50()); // LICVKPP
            setSimpleRestriction(t, XsdBaseTypes.@string, lxsf);
        }
        /// <summary>
        /// Either INN form, allowing up to 12 characters.
        /// </summary>
        public static void setSimpleRestrInn(TextBox1 t)
        {

            List<XmlSchemaFacet> lxsf = new List<XmlSchemaFacet>();
            lxsf.Add(new XmlSchemaMaxLengthFacet() { Value = "12" });
            lxsf.Add(new XmlSchemaFacetInn());
            setSimpleRestriction(t, baseTypeInn, lxsf);
        }

        /// <summary>
        /// Passes "" as the message, which the regExpInfo setter ignores once a message exists.
        /// </summary>
        public static void setSimpleRestriction(TextBox1 t, XsdBaseTypes baseType1, List<XmlSchemaFacet> list)
        {
            setSimpleRestriction(t, baseType1, list, "");
        }





        /// <summary>
        /// Encodes the facets with PanelCreateRestrict.getWhole and assigns the result to restr,
        /// whose setter already decodes it. The explicit decodeRestrictions call then decodes it a
        /// second time. The message is set last.
        /// </summary>
        public static void setSimpleRestriction(TextBox1 t, XsdBaseTypes baseType1, List<XmlSchemaFacet> list,
            string descrForRefExp
            )
        {
            string s = PanelCreateRestrict.getWhole(list, baseType1);

            t.restr = s;
            t.decodeRestrictions();
            t.regExpInfo = descrForRefExp;



        }

        /// <summary>
        /// Writes the reference value unconditionally, without the AC gate.
        /// </summary>
        public bool setFirstRefValue(bool onlyIfSingle)
        {
            return setFirstRefValue1(onlyIfSingle, false);
        }

        /// <summary>
        /// Uses engineLib.mapRefsCount[RefText]. Val1 is written when the reference has exactly one
        /// entry or when onlyIfSingle is false. With passIfNotAC, the value is written only in AC
        /// mode, but the method still returns true even if nothing was written. Blank or unknown
        /// RefText returns false.
        /// </summary>
        public bool setFirstRefValue1(bool onlyIfSingle, bool passIfNotAC)
        {
            if (string.IsNullOrWhiteSpace(RefText)) return false;
            if (engineLib.mapRefsCount.ContainsKey(RefText))
            {
                RefInfo info = engineLib.mapRefsCount[RefText];
                if (info.Count == 1 || !onlyIfSingle)
                {
                    if (passIfNotAC) setTextIfAC(info.Val1);
                    else setText(info.Val1);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the attribute named TagName + "_AC_", for example "Sum_AC_" for TagName "Sum", and
        /// parses it with bool.TryParse. A missing or unparsable attribute leaves AC unchanged.
        /// </summary>
        public void restoreAC(XmlNode n)
        {
            if (!string.IsNullOrWhiteSpace(TagName))
            {
                string attrName = TagName + "_AC_";
                XmlAttribute attr = n.Attributes[attrName];
                bool b;
                if (attr != null && bool.TryParse(attr.Value, out b))
                {
                    AC = b;
                }
            }
        }

        /// <summary>
        /// Leaves manual values alone: the text changes only in AC mode.
        /// </summary>
        public void setTextIfAC(string p)
        {
            if (AC) setText(p);
        }

        /// <summary>
        /// An AC field currently showing the red error foreground is cleared, except for the Ids
        /// "lblOktmo" and "tbOktmo1". Otherwise only calc members without a RefText qualify, and
        /// only when they are in AC mode. For example, a non-AC calc member with no reference
        /// returns false.
        /// </summary>
        public bool isNeedToBeClearAtCalc()
        {
            if (AC && Foreground == Brushes.Red)
            {
                if (Id == "lblOktmo" || Id == "tbOktmo1") return false;
                return true;
            }
            if (!IsCalcMember) return false;
            if (!string.IsNullOrWhiteSpace(RefText)) return false;
            return AC;
        }

        /// <summary>
        /// Call this only when IsDouble is true. A null result from getDoubleOrNull makes .Value
        /// throw.
        /// </summary>
        public double getDouble()
        {
            string s = getText();
            return CommonUtils.getDoubleOrNull(s).Value;
        }

        /// <summary>
        /// Blank text is false before any parsing is attempted.
        /// </summary>
        public bool IsDouble
        {
            get
            {
                string s = getText();
                if (string.IsNullOrWhiteSpace(s)) return false;
                return CommonUtils.getDoubleOrNull(s).HasValue;
            }
        }

        /// <summary>
        /// Blank input gives "" and non-numeric input is returned unchanged. With the "integer"
        /// base, the value is rounded half away from zero, so 2.5 becomes "3" and -2.5 becomes
        /// "-3". Values outside the int range are returned as the rounded double's string. With the
        /// "decimal" base and a fraction-digits facet of 2, 3.14159 becomes "3.14". Any other base
        /// returns p unchanged.
        /// </summary>
        public string getRestrictedValue(string p)
        {
            if (string.IsNullOrWhiteSpace(p)) return "";
            double? d = CommonUtils.getDoubleOrNull(p);
            if (d == null) return p;
            if (IsNonEmptyIntegerBase)
            {
                double rounded = Math.Round(d.Value, 0, MidpointRounding.AwayFromZero);
                // The range check comes before the int cast so that large values are not cast into
                // the int range.
                if (d > int.MaxValue || d < int.MinValue) return rounded.ToString();
                return ((int)rounded).ToString();
            }
            if (IsNonEmptyDEcimalBase)
            {
                XmlSchemaFractionDigitsFacet f = getFractionFacet();
                if (f == null) return p;
                int digits = int.Parse(f.Value);
                double rounded = Math.Round(d.Value, digits, MidpointRounding.AwayFromZero);
                return rounded.ToString().Replace(",", ".");
            }
            return p;
        }

        /// <summary>
        /// Setting restr to "" returns early in decodeRestrictions, so the facets and base type are
        /// cleared explicitly here. The list is cleared in place.
        /// </summary>
        public void clearRestrictions()
        {
            restr = "";
            if (listFacets != null) listFacets.Clear();
            RestrBaseType = "";
        }

        public void parseNode(XmlNode title)
        {
            parseNode(title, TagName);
        }

        /// <summary>
        /// Reads the value from the attribute named TagName1 and AC from TagName1 + "_AC_". A
        /// missing attribute leaves the current value unchanged. Setting Text fires TextChanged,
        /// which validates if setKeyUp has been called.
        /// </summary>
        public void parseNode(XmlNode title, string TagName1)
        {
            if (string.IsNullOrWhiteSpace(TagName1)) return;
            XmlAttribute attrText = title.Attributes[TagName1];
            XmlAttribute attrAC = title.Attributes[TagName1 + "_AC_"];
            if (attrText != null) Text = attrText.Value;
            bool b;
            if (attrAC != null && bool.TryParse(attrAC.Value, out b))
            {
                AC = b;
            }
        }

        public bool isModuleCalc { get; set; }

        /// <summary>
        /// CanAC is set before the menu is rebuilt, so that the toggle item is included or left out
        /// accordingly.
        /// </summary>
        public void CanACandCreateContext(bool p)
        {
            CanAC = p;
            createContextMenu();
        }

        public string Z { get; set; }

        public bool UseCheck
        {
            get
            {
                return useCheck;
            }
            set
            {
                useCheck = value;
            }
        }

        /// <summary>
        /// Each assignment reapplies the read-only look and rebuilds the context menu, so the
        /// toggle header always matches the current state.
        /// </summary>
        public bool AC
        {
            get
            {
                return ac;
            }
            set
            {
                ac = value;
                if (TagName == "КодНО") {
                        }
                setAC();

                createContextMenu();
            }
        }

        /// <summary>
        /// AC mode means a grey background, read-only and no tab stop. Leaving AC mode restores a
        /// white, editable field.
        /// </summary>
        public void setAC()
        {
            if (ac)
            {
                Background = brushReadonlyGray;
                IsReadOnly = true;
            }
            else
            {
                Background = Brushes.White;
                IsReadOnly = false;
            }
            IsTabStop = !ac;
        }
        System.Windows.Media.Brush brushReadonlyGray = PanelMul.getLightGrey();

        const string OTKLU = "Отключить";
        const string VKLU = "Включить";
        const string CLEAR_TEXT = "Очистить";
        /// <summary>
        /// The header names the action the click will perform: "Отключить" while AC is on,
        /// "Включить" while it is off.
        /// </summary>
        void setHeader(MenuItem m)
        {
            string s = AC ? OTKLU : VKLU;
            m.Header = s + " авторасчет";
        }

        /// <summary>
        /// Holds one handler only, because setOnAutocalcChangeEvent replaces it instead of adding
        /// to it.
        /// </summary>
        private event Action<TextBox1> OnAutoChange = null;

        public void setOnAutocalcChangeEvent(Action<TextBox1> a)
        {
            OnAutoChange = a;
        }

        /// <summary>
        /// Builds a new menu on every call. With CanAC, the auto-calculation toggle comes first and
        /// is followed by the common items. Without it, only the common items are added.
        /// </summary>
        public void createContextMenu()
        {

            ContextMenu = null;
            if (CanAC)
            {
                ContextMenu cont = new ContextMenu();
                cont.Opened += cont_Opened;

                MenuItem m = new MenuItem();

                setHeader(m);

                // Ignored while the field is blocked. The handler flips AC, notifies the listener
                // and removes the error display. When AC is turned on, it saves Text and
                // recalculates each PanelNabivalka that CommonHelper.processParents visits. A
                // failed calculation switches AC back off and restores the saved text.
                m.Click += delegate (Object s, RoutedEventArgs e)
                {
                    if (Blocked) return;
                    MenuItem mi = s as MenuItem;

                    AC = !AC;
                    if (OnAutoChange != null) OnAutoChange(this);
                    setHeader(mi);
                    freeCheck(this);
                    if (AC)
                    {
                        string oldText = Text;
                        bool goodCalc = true;

                        CommonHelper.processParents(this, delegate (Object ob)
                        {
                            if (ob is PanelNabivalka)
                            {
                                FormProcGeneric f = (ob as PanelNabivalka).getProc();
                                (ob as PanelNabivalka).setMody(true);
                                if (f is IProc2018)
                                {
                                    List<PanelError> list = (ob as PanelNabivalka).calcAndShow2018(f as IProc2018);
                                    // For IProc2018 forms, a null error list counts as success.
                                    // The runCalc branch below instead treats a null list as
                                    // failure.
                                    goodCalc = list == null || list.Count == 0;
                                }
                                else
                                {
                                    List<ErrorItem> list = (ob as PanelNabivalka).runCalc();
                                    goodCalc = list != null && list.Count == 0;
                                }
                            }
                        });
                        if (!goodCalc)
                        {
                            AC = false;
                            Text = oldText;
                        }
                    }
                };
                cont.Items.Add(m);

                addCommonItems(cont);
                ContextMenu = cont;
            }
            else
            {
                ContextMenu cont = new ContextMenu();
                addCommonItems(cont);
                ContextMenu = cont;

            }
        }

        /// <summary>
        /// Adds Cut, Copy and Paste command items. A clear item is added only when IsHasButton is
        /// true at build time. In dev mode, tool items tagged "dev" are added, and cont_Opened
        /// leaves those untouched.
        /// </summary>
        private void addCommonItems(ContextMenu cont)
        {
            MenuItem m;
            m = new MenuItem() { Command = ApplicationCommands.Cut };
            cont.Items.Add(m);

            m = new MenuItem() { Command = ApplicationCommands.Copy };
            cont.Items.Add(m);
            m = new MenuItem() { Command = ApplicationCommands.Paste };
            cont.Items.Add(m);
            if (IsHasButton)
            {
                MenuItem me = new MenuItem();
                me.Header = CLEAR_TEXT;
                cont.Items.Add(me);
                // Clearing needs a PanelNabivalka ancestor, which is then marked as modified.
                me.Click += delegate (Object s, RoutedEventArgs e)
                {
                    Text = "";
                    PanelNabivalka p = PanelNabivalka.getPanelNabivalka(this);
                    p.setMody(true);
                };
            }
            if (engineLib.IsDevMode)
            {
                MenuItem mDevMode = new MenuItem();
                mDevMode.Tag = "dev";
                mDevMode.Header = "Проверить";
                cont.Items.Add(mDevMode);
                mDevMode.Click += delegate (Object s, RoutedEventArgs e)
                {
                    checkThisField();
                };

                mDevMode = new MenuItem();
                mDevMode.Tag = "dev";
                mDevMode.Header = "Сосчитать";
                cont.Items.Add(mDevMode);
                mDevMode.Click += delegate (Object s, RoutedEventArgs e)
                {
                    calcThisField();
                };

                mDevMode = new MenuItem();
                mDevMode.Tag = "dev";
                mDevMode.Header = "CondiReq";
                cont.Items.Add(mDevMode);
                mDevMode.Click += delegate (Object s, RoutedEventArgs e)
                {
                    condiReqThisField();
                };

                mDevMode = new MenuItem();
                mDevMode.Tag = "dev";
                mDevMode.Header = "Вывести инфо";
                cont.Items.Add(mDevMode);
                mDevMode.Click += delegate (Object s, RoutedEventArgs e)
                {
                    CalcedItem2.showInfo(this);
                };

                mDevMode = new MenuItem();
                mDevMode.Tag = "dev";
                mDevMode.Header = "Показать все справочники";
                cont.Items.Add(mDevMode);
                mDevMode.Click += delegate (Object s, RoutedEventArgs e)
                {
                    CalcedItem2.showAllRefs(this);
                };



                mDevMode = new MenuItem();
                mDevMode.Tag = "dev";
                mDevMode.Header = "Показать справочники формы";
                cont.Items.Add(mDevMode);
                mDevMode.Click += delegate (Object s, RoutedEventArgs e)
                {
                    CalcedItem2.showRefsOfForms(this);
                };

                mDevMode = new MenuItem();
                mDevMode.Tag = "dev";
                mDevMode.Header = "Показать зависимости";
                cont.Items.Add(mDevMode);
                mDevMode.Click += delegate (Object s, RoutedEventArgs e)
                {
                    CalcedItem2.showDependsOfCalc(this);
                };
            }
        }

        /// <summary>
        /// Each of these three helpers sends one script of the field, CondiReq, Check or Formula,
        /// to CalcedItem2.checkOrCalcThisField under the matching CalcType.
        /// </summary>
        private void condiReqThisField()
        {
            CalcedItem2.checkOrCalcThisField(CalcType.CONDIREQ, this, null, null, CondiReq);
        }

        private void checkThisField()
        {
            CalcedItem2.checkOrCalcThisField(CalcType.CHECK, this, Check, null, null);
        }

        private void calcThisField()
        {
            CalcedItem2.checkOrCalcThisField(CalcType.CALC, this, null, Formula, null);
        }

        /// <summary>
        /// The first pass looks for the "Отключить" header, which means AC is on. The second pass
        /// hides the remaining non-dev items while AC is on, but the clear item, the toggle and any
        /// item whose header contains "Копировать" stay visible. When AC is off, everything is
        /// shown again.
        /// </summary>
        void cont_Opened(object sender, RoutedEventArgs e)
        {
            ContextMenu c = sender as ContextMenu;
            bool isAC = false;
            Visibility vis = Visibility.Visible;
            processContItems(c, delegate (MenuItem m, string s)
            {
                if (s.Contains(OTKLU)) vis = Visibility.Collapsed;
            });
            processContItems(c, delegate (MenuItem m, string s)
            {
                if (m.Tag != null && (string)m.Tag == "dev") return;
                if (s.Contains(CLEAR_TEXT))
                {

                }
                else   if (!s.Contains(OTKLU) && !s.Contains(VKLU))
                {
                    if (!s.Contains("Копировать")) m.Visibility = vis;

                }
            });

        }

        /// <summary>
        /// Every menu item must be a MenuItem with a string header for the callbacks to work.
        /// </summary>
        void processContItems(ContextMenu c, Action<MenuItem, string> act)
        {
            for (int i = 0; i < c.Items.Count; i++)
            {
                MenuItem m = c.Items[i] as MenuItem;
                string s = m.Header as string;
                act(m, s);

            }
        }

        public bool CanAC { get; set; }
        public string StyleName { get; set; }

        /// <summary>
        /// Highlighting paints the background pink. Removing the highlight restores grey for AC or
        /// blocked fields and the window brush for all others.
        /// </summary>
        public void light(bool isHighLight)
        {
            if (isHighLight)
            {
                Background = engineLib.brushPink;
            }
            else
            {
                if (AC || Blocked)
                {
                    Background = brushReadonlyGray;
                }
                else
                {
                    Background = engineLib.brushWindow;
                }
            }
        }
        public void checkAndRed()
        {
            checkAndLight(this);
        }

        /// <summary>
        /// Works for any ITagableAttrib that is also a Control. The result of its check() decides
        /// the error display.
        /// </summary>
        public static void checkAndLight(ITagableAttrib aa)
        {
            if (aa.getText() == "abc")
            {
            }
            string w = aa.check();
            Control c = aa as Control;
            setErrorTooltip(c, w);
        }

        public static void freeCheck(Control c)
        {
            setErrorTooltip(c, null);
        }
        public void clearRed()
        {
            freeCheck(this);
        }

        /// <summary>
        /// Removes both the error text colour and any highlight background.
        /// </summary>
        public void clearRedWithBackground()
        {
            freeCheck(this);
            light(false);
        }

        /// <summary>
        /// Any non-null message, including "", turns the foreground red and shows a ToolTip2 with
        /// that message. Only null resets the foreground to black and removes the tooltip.
        /// </summary>
        public static void setErrorTooltip(Control c, string s)
        {
            if (s != null)
            {
                c.Foreground = Brushes.Red;
                c.ToolTip = new ToolTip2()
                {
                    Content = s
                };
            }
            else
            {
                c.Foreground = Brushes.Black;
                c.ToolTip = null;
            }
        }
        Brush foreNorm;
        /// <summary>
        /// Does nothing while the field is blocked. For decimal or integer bases it replaces commas
        /// with dots and moves the caret to the end, so "1,5" becomes "1.5". That assignment fires
        /// TextChanged, which runs this handler again, but the nested run finds no comma. The field
        /// is then validated and coloured.
        /// </summary>
        private void TextBox1_KeyUp(object sender, KeyEventArgs e)
        {
            if (Blocked) return;
            light(false);
            string s = Text;
            if (IsNonEmptyDecimalOrIntegerBase && Text.Contains(","))
            {
                Text = Text.Replace(",", ".");
                CaretIndex = Text.Length;
            }
            checkAndLight(this);
        }
    }
}
