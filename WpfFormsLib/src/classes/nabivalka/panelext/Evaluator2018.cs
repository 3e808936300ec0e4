/*
 * Turns form formulas into C# source text and applies the results of running the compiled code.
 * Each addExpression2018 method wraps an expression as a public method named "f" plus the counter
 * cnt. It records that name against its target in one of three maps and appends the text to list.
 * runViaObject then calls every recorded method by name through reflection on the compiled
 * instance: calc results become attribute values, condition results set Required, and false checks
 * become PanelError entries. getExtraFunctions adds helper functions and constants taken from proc
 * when the source is generated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CommonWpfLib.compiler;
using System.Reflection;
using WpfFormsLib.classes;
using WpfFormsLib.forms;
using WpfFormsLib.classes.editor;

namespace WpfFormsLib.classes.nabivalka.panelext
{
    public class Evaluator2018 : Evaluator1
    {
        FormProcGeneric proc;
        List<PanelError> listErrors;
        /// <summary>
        /// Maps a generated method name to the attribute whose Value takes its result.
        /// </summary>
        Dictionary<string, PanelAtrib> mapCalc = new Dictionary<string, PanelAtrib>();
        /// <summary>
        /// Maps a generated method name to the element whose Required flag follows its bool result.
        /// </summary>
        Dictionary<string, ICondiReq> mapCondiReq = new Dictionary<string, ICondiReq>();
        /// <summary>
        /// Maps a generated method name to the check that is reported when its result is false.
        /// </summary>
        Dictionary<string, CheckInfo> mapCheck = new Dictionary<string, CheckInfo>();
        /// <summary>
        /// Separate text, filled by addBeginCalcInit, then addExpression2018forCalcExt for each
        /// attribute, then addEndCalcInit.
        /// </summary>
        List<string> listGuided = new List<string>();
        bool wasChange = false;
        public Evaluator2018( FormProcGeneric a1)
        {
            proc = a1;
        }
            /// <summary>
            /// Only this constructor sets listErrors, the list that runViaObject adds failed checks
            /// to.
            /// </summary>
            public Evaluator2018(List<PanelError> res1, FormProcGeneric a1):this(a1)
        {
            this.listErrors = res1;           
            

        }

        /// <summary>
        /// Opens a Field class, a fields list and an Evaluate block; addEndCalcInit closes the
        /// block.
        /// </summary>
        public void addBeginCalcInit()
        {
            listGuided.Add("class Field { public string Included { get; set; } public string Guid { get; set; } public string Value { get; set; } public string Formula { get; set; } public bool Calced { get; set; } }\r\n");
            listGuided.Add("List<Field> fields = new List<Field>();\r\n");
            listGuided.Add("public Evaluate(){\r\n");
        }

        public void addEndCalcInit()
        {
            listGuided.Add("}\r\n");
        }
        /// <summary>
        /// cnt also advances here although no method is named after it, so later f-numbers skip a
        /// value.
        /// </summary>
        public void addExpression2018forCalcExt(PanelAtrib atrib)
        {
            // The value and formula are escaped because they land inside a C# string literal. The
            // guid fields are inserted as they are.
            string res = string.Format("fields.Add(new Field() {{ Formula=\"{0}\", Guid=\"{1}\" , Value=\"{2}\" , Included=\"{3}\" }});", escapeLiteral(atrib.FormulaGuided), atrib.GuidForCalc, escapeLiteral(atrib.Value), atrib.GuidsIncluded);
            listGuided.Add(res);
            cnt++;
        }

         
        /// <summary>
        /// With cnt at 3 this emits "public object f3() { return exp ; }" and maps "f3" to atrib.
        /// Dictionary.Add throws on a repeated key, so cnt must not produce a name twice.
        /// </summary>
        public void addExpression2018forCalc(PanelAtrib atrib , string exp )
        {
            string s1 = "f" + cnt.ToString();
            mapCalc.Add(s1, atrib);
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("public object {0}()\r\n", s1);
            sb.AppendLine("{ return "  );
            sb.AppendLine(exp );
            sb.AppendLine(" ; }");
            list.Add(sb.ToString());
            cnt++;
        }

        /// <summary>
        /// The header comment shows the element's tag name and type in the generated source. The
        /// expression must yield a bool, because runViaObject casts the result.
        /// </summary>
        public void addExpression2018CR(ICondiReq t, string exp)
        {
            string s1 = "f" + cnt.ToString();
            mapCondiReq.Add(s1, t);
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("/*CondiReq tagname={0} type={1} */ public object {2}()\r\n", t.TagName, t.GetType().Name, s1);
            sb.AppendLine("{ return ");
            sb.AppendLine(exp);
            sb.AppendLine(" ; } ");
            list.Add(sb.ToString());
            cnt++;
        }

        public void addExpression2018Check(CheckInfo pa)
        {
            string exp;
            // LESSER_CURRENT is replaced by a test that the date is empty or earlier than now. The
            // attribute's current value V is put into the text: "V"=="" || DateTime.Parse("V") <
            // DateTime.Now.
            if (pa.formula != null && pa.formula.Contains("LESSER_CURRENT"))
            {
                bool hasComment = pa.formula.Contains("/*==");
                string comm = "";
                if (hasComment)
                {
                    comm = pa.formula.Replace("LESSER_CURRENT", "").Trim();
                }

                // This branch expects a PanelAtribDate, and its value is fixed into the expression
                // when the source is generated.
                string v_old = (pa.atrib as PanelAtribDate).Value;
                pa.formula = "\"VALUE\"==\"\" || DateTime.Parse(\"VALUE\") < DateTime.Now";
                pa.formula = pa.formula.Replace("VALUE", escapeLiteral(v_old));
                if (!hasComment)
                    pa.formula += " /*==Дата должна быть меньше текущей==*/";
                else
                {
                    pa.formula += comm;
                }
            }
            // pa.formula has been rewritten in place, so the rewritten text with its comment is
            // what later reaches getCheckDescr1.
            exp = pa.formula;
            string s1 = "f" + cnt.ToString();
            mapCheck.Add(s1, pa);
            StringBuilder sb = new StringBuilder();
            // Stays "???" when the check's atrib is not a PanelAtrib.
            string tagname = "???";
            if (pa.atrib is PanelAtrib) tagname = (pa.atrib as PanelAtrib).TagName;
            sb.AppendFormat("/*Check TagName: {0}*/", tagname);
            sb.AppendFormat("public object {0}()\r\n", s1);
            sb.AppendLine("{ return ");
            sb.AppendLine(exp);
            sb.AppendLine(" ; }");
            list.Add(sb.ToString());
            cnt++;
        }

        /// <summary>
        /// True after runViaObject if any calc value changed; each run resets it first.
        /// </summary>
        public bool WasChange
        {
            get
            {
                return wasChange;
            }
        }
        public override void runViaObject(object ob )
        {
            string s = base.CodeOfProgram;
            wasChange = false;
            foreach (var kvp in mapCalc)
            {
                // Each result is turned to text and written only when it differs, so a run that
                // reproduces the same values leaves WasChange false.
                object res1 =  ob.GetType().InvokeMember(kvp.Key, BindingFlags.InvokeMethod, null, ob, new object[] { });
                var ss = res1.ToString();
                if (kvp.Value.Value != ss)
                {
                    kvp.Value.Value = ss;
                    wasChange = true;
                }
            }

            foreach (var kvp in mapCondiReq)
            {
                object res2 = ob.GetType().InvokeMember(kvp.Key, BindingFlags.InvokeMethod, null, ob, new object[] { });
                // A PanelLight also gets CondiReqNeed set to the same value.
                bool res = (bool)res2;
                kvp.Value.Required = res;
                if (kvp.Value is PanelLight)
                {
                    (kvp.Value as PanelLight).CondiReqNeed = res;
                }
            }

            foreach (var kvp in mapCheck)
            {
                try
                {
                    object res2 = ob.GetType().InvokeMember(kvp.Key, BindingFlags.InvokeMethod, null, ob, new object[] { });

                    bool b = (bool)res2;
                    // Only a false result is reported; a true result adds nothing.
                    if (!b)
                    {
                        var pp = kvp.Value;
                        PanelError pe = new PanelError(pp);
                        bool severity;
                        string descr =  CalcedItem2.getCheckDescr1(pp.formula,  out severity);
                        pe.addObjects(new object[] {pp.atrib, descr});
                        // The severity flag from getCheckDescr1 downgrades the error to a warning.
                        if (severity) pe.ErrType = ErrorType.warn;
                        listErrors.Add(pe);
                    }
                }
                catch (Exception)
                {
                    // Any failure in a check, including a result that is not a bool, surfaces as a
                    // new exception that names the attribute and its formula.
                    throw new Exception("ошибка расчета выражения в атрибуте " + kvp.Value.atrib.TagName + ": " + kvp.Value.formula);
                }
            }
        }

        bool moreEqual1(string s, int i)
        {
            int i1;
            if (!int.TryParse(s, out i1))
                return false;
            return i1 >= i;

        }

        public object f9()
        {
            return true;

        }

        static string escapeLiteral(string s)
        {
            if (s == null)
                return s;
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                if (c == '\\') sb.Append("\\\\");
                else if (c == '"') sb.Append("\\\"");
                else if (char.IsControl(c) || c == '\u2028' || c == '\u2029')
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Replaces quote, backslash, apostrophe and both brackets with tokens such as &amp;quot;
        /// and &amp;apos;, so none of them reach the generated literal; for example, a'b becomes
        /// a&amp;apos;b.
        /// </summary>
        string q(string s)
        {
            if (s.Contains("\""))
                s = s.Replace("\"", "&quot;");
            if (s.Contains("\\"))
                s = s.Replace("\\", "&slash;");
            if (s.Contains("'"))
                s = s.Replace("'", "&apos;");
            if (s.Contains("["))
                s = s.Replace("[", "&bracet1;");
            if (s.Contains("]"))
                s = s.Replace("]", "&bracet2;");
            return s;
        }

        /// <summary>
        /// within2 is true when any trimmed item of the second list equals an item of the first.
        /// Items of the first list are not trimmed, so within2("a, b", "b") is false.
        /// </summary>
        string withinFunctionString2 = @"

bool within2(string first, string second)
        {
            //истина, если в первом списке есть строка, упомянутая во второй
            first = first.Trim();
            if (string.IsNullOrWhiteSpace(first))
                return false;
            string[] arrFirst = first.Split(',');
            List<string> list = new List<string>(arrFirst);

            string[] seconds = second.Split(',');
            for (int i = 0; i < seconds.Length; i++)
            {
                if (list.Contains(seconds[i].Trim()))
                    return true;
            }

            return false;
        }

";
        /// <summary>
        /// within("x", "a, x") is true; both sides are trimmed before they are compared.
        /// </summary>
        string withinFunctionString = @"

bool within(string s, string s2)
        {
//во втором аргументе через запятую значения. истина вернется если первый аргумент перечислен во втором
            s = s.Trim();
            string[] sarr = s2.Split(',');
            for (int i = 0; i < sarr.Length; i++)
            {
                if (sarr[i].Trim() == s)
                    return true;
            }

            return false;
        }

";
        /// <summary>
        /// Text that is not an integer makes moreEqual false.
        /// </summary>
        string moreEqual = @"
bool moreEqual(string s, int i)
        {
            int x;
            if (!int.TryParse(s, out x))
                return false;
            return x >= i;
        }

";
        /// <summary>
        /// Text that is not a number on either side makes isLesserOrEqual true, so an empty field
        /// passes; for example, isLesserOrEqual("", "5") is true.
        /// </summary>
        string sLesseEq = @"

bool isLesserOrEqual(string s, string s1)
        {
            double d,d1;
            if (!double.TryParse(s, out d))
                return true;
            if (!double.TryParse(s1, out d1))
                return true;
            return d <= d1;

        }

";
        /// <summary>
        /// The signer, abonent, year and correction values are fixed into the source as constants
        /// from proc's state at generation time.
        /// </summary>
        protected override string getExtraFunctions()
        {
            string s = base.getExtraFunctions();
            s += withinFunctionString;
            s += withinFunctionString2;
            s += moreEqual;
            s += sLesseEq;
            var info = proc.getPodpisantInfoPublic();
            s += string.Format(@"
 string getPodpisantFam(){{ return ""{0}""; }} 
", q(info.f));
            s += string.Format(@"
 string getPodpisantName(){{ return ""{0}""; }} 
", q(info.i));
            s += string.Format(@"
 string getPodpisantOtch(){{ return ""{0}""; }} 
", q(info.o));
            s += string.Format(@"
 string getNaimOrg(){{ return ""{0}""; }} 
", q(info.org));
            s += string.Format(@"
 string getNaimDoc(){{ return ""{0}""; }} 
", q(info.doc));
            // bool.ToString gives "True" or "False", and ToLower turns these into the C# literals
            // true and false.
            s += string.Format(@"
 bool isAbnUl(){{ return {0}; }} 
", proc.getAbn().isUl().ToString().ToLower() );
            // True unless the abonent is in UP mode with a representative who is not a legal
            // entity; for example, isUP true and isPredstUL false give false.
            s += string.Format(@"
 bool isNotUpOrJurik(){{ return {0}; }} 
", (!(proc.getAbn().isUP  && !proc.getAbn().isPredstUL)).ToString().ToLower());
            s += string.Format(@"
 bool isAbnUpUl(){{ return {0}; }} 
", (proc.getAbn().isUP && proc.getAbn().isPredstUL ).ToString().ToLower() );
            s += string.Format(@"
 bool isAbnUpAndFL(){{ return {0}; }} 
", (proc.getAbn().isUP && !proc.getAbn().isPredstUL ).ToString().ToLower() );
            s += string.Format(@"
 string getTitleYear(){{ return ""{0}""; }} 
", proc.FormInfo.PeriodOnForm.Year);
            s += string.Format(@"
 int getZeroOneOfPair(string s1, string s2){{ string ss = s1 + s2;  return string.IsNullOrEmpty(ss)?0:1; }} 
");
            s += proc.getExtraFunctionsForEvaluator2018();
            s += string.Format(@"
 int getNomCorr(){{ return {0}; }} 
", proc.FormInfo.Corr.ToString());
            s += @"
 bool isDigit(string s) { for (int i = 0; i < s.Length; i++) if (!Char.IsDigit(s, i)) return false; return true; } 
";
            s += string.Format(@"
 bool isAbnUp(){{ return {0}; }} 
", proc.getAbn().isUP.ToString().ToLower());

            // When the text lacks the current culture's decimal separator, the other separator is
            // swapped in; under ",", "1.5" becomes "1,5" before it is parsed.
            s += @"
public double double1(string s)
{
    string sep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

string sep2 = (sep == ""."") ? "","" : ""."";
            if (!s.Contains(sep))
            {
                s = s.Replace(sep2, sep);
            }

    double d = double.Parse(s);
    return d;
}
";

            // Blank or whitespace text counts as zero; other text goes straight to long.Parse.
            s += @"
public long long_zero(string s)
{
    if (string.IsNullOrWhiteSpace(s)) s = ""0"";
    return long.Parse(s);
}
";
            return s;
        }

        /// <summary>
        /// Help entries, a name with a description, for functions that formulas can call.
        /// </summary>
        public static List<WpfFormsLib.classes.editor.help.FunctionInformer> functionsList = new List<classes.editor.help.FunctionInformer>() {
            new classes.editor.help.FunctionInformer(){funcName="isAbnUl()", descr="является ли абонент юридическим лицом"} ,
            new classes.editor.help.FunctionInformer(){funcName="isAbnUp()", descr="в режиме ли УП абонент"} ,
            new classes.editor.help.FunctionInformer(){ funcName="[int] getZeroOneOfPair(string s1, string s2)", descr = "Если одна или обе входящие строки содержат значение (даже пробелы), то вернется 1, иначе вернется 0. Пример (Check): getZeroOneOfPair(\"[..\\@atr1]\",\"[..\\@atr2]\") != 0" },
            new classes.editor.help.FunctionInformer(){funcName="getTitleYear()", descr="год с главного окна программы"} ,
            new classes.editor.help.FunctionInformer(){funcName="[INT] getNomCorr()", descr="текущая корректировка"} ,
            new classes.editor.help.FunctionInformer(){funcName="[bool] isDigit(string s)", descr="состоит ли строка только из цифр"} ,
            new classes.editor.help.FunctionInformer(){funcName="getPodpisantNaimDoc()", descr="наименование документа, подтверждающего полномочия представителя"} ,
            new classes.editor.help.FunctionInformer(){funcName="getPodpisantNaimOrg()", descr="наименование организации - представителя налогоплательщика"} ,
            new classes.editor.help.FunctionInformer(){funcName="getPodpisantFam()", descr="фамилия подписанта"} ,
            new classes.editor.help.FunctionInformer(){funcName="getPodpisantName()", descr="имя подписанта"} ,
            new classes.editor.help.FunctionInformer(){funcName="getPodpisantOtch()", descr="отчество подписанта"} ,
            new classes.editor.help.FunctionInformer(){funcName="isAbnUpUl()", descr="абонент в режиме УП и представитель-юрик"} ,
              new classes.editor.help.FunctionInformer(){funcName="isAbnUpAndFL()", descr="абонент в режиме УП и представитель-физик"} ,
              new classes.editor.help.FunctionInformer(){funcName="isNotUpOrJurik()", descr="абонент не УП или УП и представитель-юрик"} ,
        };
        
    }
}
