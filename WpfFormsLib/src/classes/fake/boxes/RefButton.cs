/*
 * A "..." button whose click handler, showDialog, acts on prefixes in Descr. invoke: calls a named
 * method on the form's proc, and invoke2: does the same but also passes the button. simple:
 * evaluates an expression and hands the result to a default plugin. Otherwise RefText names a
 * reference plugin, with optional parameters in parentheses, whose selection window is shown
 * modally, and the confirmed choice is passed back to the plugin. Most members are plain
 * properties required by the implemented interfaces; the text and check members do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WpfFormsLib.classes.fake;
using WpfFormsEditor.classes;
using WpfFormsLib.forms;
using WpfFormsLib.classes.nabivalka.panelext;
using CommonWpfLib.utils;
using CommonLib.util;
using WpfFormsLib.classes.refplugins;

namespace WpfFormsLib.classes.fake.boxes {
    public class RefButton : ButtonRef, ITagableAttrib, IElement, ICheckAttrib {


        /// <summary>
        /// Checked before PREFIX_INVOKE2, which begins differently, so the order of the checks does
        /// not matter for these two.
        /// </summary>
        public const string PREFIX_INVOKE = "invoke:";
        public const string PREFIX_INVOKE2 = "invoke2:";

        public RefButton() {
            this.Content = "...";
            HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
        }

        public string Ht {
            get;
            set;
        }

        public bool PassExceptDB {
            get;
            set;
        }

        public string Z {
            get;
            set;
        }



        /// <summary>
        /// Быть ли обертке?
        /// </summary>
        public bool IsInnerWrap {
            get;
            set;
        }

        public string CondiReq {
            get;
            set;
        }

        public string Check {
            get;
            set;
        }

        /// <summary>
        /// The button holds no text: getText returns "", setText ignores its input, check reports
        /// no error and light does nothing.
        /// </summary>
        public string getText() {
            return "";
        }

        public string Chain {
            get;
            set;
        }

        public void setText(string s) {
        }

        public string check() {
            return null;
        }

        public void light(bool en) {
            return;
        }

        public string Id
        { get; set; }

        public string TagName
        { get; set; }

        public bool Required
        { get; set; }

        public bool Pass
        { get; set; }

        public string Ref
        { get; set; }

        public string Formula
        { get; set; }

        public string CalcMember
        {get;set;}

        public string RowNodeName
        { get; set; }

        public string pattern
        { get; set; }

        public string LblName
        { get; set; }

        public string StyleName
        { get; set; }

        public string RefText
        { get; set; }

        public string Descr
        { get; set; }

        public bool IsInnerText
        { get; set; }

        public bool FullCell
        { get; set; }

        public string restr { get; set; }
        /// <summary>
        /// Автокалькуляция
        /// </summary>
        public bool AC { get; set; }
        /// <summary>
        /// разрешена ли автокалькуляция?
        /// </summary>
        public bool CanAC { get; set; }
        public string ValueDefault { get; set; }

        public string RefErrTxt
        { get; set; }
        public string RefErrKod
        { get; set; }
        public string RefErrDescr
        { get; set; }
        public bool Invisible
        { get; set; }

        public bool IsDup{ get; set; }

        public string regExpInfo
        { get; set; }



        public void showDialog() {
            // Everything after the prefix is passed as the method name, untrimmed.
            if (!string.IsNullOrWhiteSpace(Descr) && Descr.StartsWith(PREFIX_INVOKE)) {
                string meth = Descr.Substring(PREFIX_INVOKE.Length);
                PanelNabivalka nabi = engineLib.getPanelNabivalka(this);
                FormProcGeneric proc = nabi.getProc();
                proc.invokeMethod(meth);
                return;
            }

            if (!string.IsNullOrWhiteSpace(Descr) && Descr.StartsWith(PREFIX_INVOKE2)) {
                string meth = Descr.Substring(PREFIX_INVOKE2.Length);
                PanelNabivalka nabi = engineLib.getPanelNabivalka(this);
                FormProcGeneric proc = nabi.getProc();
                proc.invokeMethod2(meth,this);
                return;
            }

            if (!string.IsNullOrWhiteSpace(Descr) && Descr.StartsWith("simple:")) {
                try {
                    // For example, "simple:[X]=a+b" gives left "X" and right "a+b". Split keeps
                    // only the first and last pieces, so "[A]=B=C" gives "A" and "C".
                    string descrParam = Descr.Substring("simple:".Length);
                    string leftV = descrParam.Split('=').First();
                    leftV = leftV.Trim("[]".ToCharArray());
                    string rightV = descrParam.Split('=').Last();
                    PanelNabivalka nabi = engineLib.getPanelNabivalka(this);
                    FormProcGeneric proc = nabi.getProc();
                    // Only a proc2018_hierar supplies createPrev, so other procs get a message and
                    // nothing happens.
                    if (!(proc is proc2018_hierar)) {
                        engineLib.tell("simple в Descr поддерживается только в proc2018_hierar");
                        return;
                    }
                    var pp = (proc as proc2018_hierar);
                    string prev = pp.createPrev();
                    // The text from createPrev is placed before the expression, and the combined
                    // string is evaluated by engineLib.calcString.
                    var cal = engineLib.calcString(prev + rightV, "err eval");
                    RefPluginGenericDef rd = new RefPluginGenericDef();
                    string[] ans = { cal };
                    // The one-element answer is applied by a plugin configured only with the
                    // target name and "=0".
                    rd.setParams(leftV + "=0");
                    rd.afterAllExt1(this, pp, ans);
                } catch (Exception ex) {
                    // Any failure in parsing, evaluating or applying is passed to engineLib.runEx,
                    // and the method still returns.
                    engineLib.runEx(ex);
                }
                return;
            }
           

            #region плагины
            {
                string withParams = RefText;
                string paramsOnly = null;
                // "Name(a,b)" gives the plugin name "Name" and parameters "a,b". The last
                // character is dropped on the assumption that it is ')'.
                if(withParams!=null && withParams.Contains("(")) {
                    paramsOnly = withParams.Substring(withParams.IndexOf("("));
                    paramsOnly = paramsOnly.Substring(1, paramsOnly.Length-2);
                    withParams = withParams.Substring(0,withParams.IndexOf("("));
                
                }
                RefPluginGeneric rp = engineLib.getCustomRefPlugin(withParams);
                // An unknown or missing plugin name stops here with a message.
                if(rp==null) {
                    engineLib.tell("не задан спра");
                    return;
                }
                if(paramsOnly!=null) rp.setParams(paramsOnly);
                PanelNabivalka nabi1 = PanelNabivalka.getPanelAsAncestor(this);
                Window parWnd = CommonHelper.getParentalWindow(this);
                FormProcGeneric proc1 = nabi1.getProc();
                if (rp != null) {
                    WinRefSelectExt win1 = new WinRefSelectExt(rp, proc1);
                    win1.Owner = parWnd;
                    // Only a confirmed dialog passes anything on; the plugin gets the selected
                    // sub-items first, then the selected object.
                    if(win1.ShowDialog()==true) {
                        string[] subIts = win1.getSubItems();
                        object obj = win1.getCurObject();
                        rp.afterAllExt(this, proc1, subIts);
                        rp.afterAllExt2(this, proc1, obj);
                    }
                }

            }
            #endregion

        }

        /// <summary>
        /// Both parameters are unused; the call clears the text boxes of the nearest PanelMul
        /// ancestor.
        /// </summary>
        public void clearMultyFields(PanelNabivalka nabi,TextBox1 t) {
            var mul = PanelMul.getFirstParentPanelMul(this);
            mul.clearTextBoxes();
           
           
            return;
        }


        /// <summary>
        /// A plugin with no list and no headers, used by the simple: branch only to apply a
        /// computed answer.
        /// </summary>
        public class RefPluginGenericDef : RefPluginGeneric {
            public override List<string[]> getList(FormProcGeneric proc1) {
                return null;
            }

            public override string[] getHeaders() {
                return null;
            }
        }
    }
}
