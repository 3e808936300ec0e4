/*
 * Base class for reference-selection plugins. Subclasses supply the rows and headers; the base
 * supplies default hooks and the logic that copies a chosen row or object into other fields of a
 * proc2018_hierar form. The text in parentheses in the reference name reaches Params through
 * setParamsToPluginIfNeeded. afterAllExt1 reads Params as comma-separated 'path=index' pairs and
 * writes resArr entries into the target elements. afterAllExt2 handles Params that start with
 * OBJECT_MODE and reads named properties from the selected object instead. In both modes a leading
 * '?' only displays the values that are available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka.abn;
using WpfFormsLib.forms;
using WpfFormsLib.uc;
using System.Windows;

namespace WpfFormsLib.classes.refplugins
{
    public abstract class RefPluginGeneric : IRefPlugin
    {
        /// <summary>
        /// Params prefix that switches from index-based row mapping in afterAllExt1 to
        /// property-based mapping in afterAllExt2.
        /// </summary>
        private const String OBJECT_MODE = "OBJECT_MODE";

        /// <summary>
        /// Text between the parentheses of the reference name, without the parentheses; null when
        /// setParams was never called.
        /// </summary>
        protected string Params=null;

        protected System.Windows.Controls.Button btn;

        public abstract List<string[]> getList(FormProcGeneric proc);

        public abstract string[] getHeaders();

        public virtual Action<WinRefSelectExt, FormProcGeneric, string> getActionForAdd()
        {
            return null;
        }

        public virtual void clearMultiFields(proc2018_hierar p, System.Windows.Controls.Button b)
        {
            
        }
        /// <summary>
        /// Does nothing when editAbn returns null. Otherwise the new abonent replaces
        /// engineLib.abnCurr and the form's abonent before w.init re-reads the list, so the window
        /// shows the edited data.
        /// </summary>
        protected void editSprav(WinRefSelectExt w, FormProcGeneric proc1, string debugInfo, string tabName1)
        {
            Abonent abn = proc1.getAbn();
            Abonent newAbn = WinOrganiz.editAbn(abn, proc1.FormInfo.Sql, w,null,tabName1);
            if (newAbn == null) return;
            engineLib.abnCurr  = newAbn;
            proc1.setAbonent(newAbn);
            w.init(this, proc1, debugInfo);
        }
        public virtual string getResultValue(string[] sarr, FormProcGeneric proc, System.Windows.Controls.Button btn)
        {
            return String.Join(" ", sarr);
        }
        public virtual int[] getWides()
        {
            return null;
        }
        public virtual void afterAll(TextBox1 tbTarget)
        {
            
        }

        /// <summary>
        /// By default this goes straight to afterAllExt1; RefPluginAddress calls it first and then
        /// adds its own step.
        /// </summary>
        public  virtual void afterAllExt(classes.fake.boxes.RefButton refButton1, FormProcGeneric proc, string[] resArr)
        {
            afterAllExt1(refButton1, proc, resArr);


        }
        /// <summary>
        /// Only proc2018_hierar forms are handled; for any other form the method returns without
        /// doing anything.
        /// </summary>
        public void afterAllExt1(DependencyObject refButton1, FormProcGeneric proc, string[] resArr)
        {
            proc2018_hierar php = proc as proc2018_hierar;
            if (php != null)
            {
                // A proc2018_hierar form must come with parameters, so a missing parameter string
                // throws instead of being skipped.
                if (Params == null)
                    throw new NotImplementedException("в proc2018_hierar для плагина в скобках должны быть параметры вида путь_относительно_верхней\\PanelMul=индексВвернувшемсяСтроковомМассиве");
                // In '?' mode the method only shows each index=value pair of the returned row,
                // which helps find the indices to put in Params.
                if (Params.Trim().StartsWith("?"))
                {
                    List<string> l = new List<string>();
                    for (int i=0;i<resArr.Length;i++)
                    {
                        l.Add(i + "=" + resArr[i]);
                    }
                    engineLib.tell("вернувшийся из плагина массив строк для этой записи:\r\n" + String.Join("; ", l));
                }
                else
                {
                    // Object mode is left to afterAllExt2, so nothing is written here.
                    if (Params.StartsWith(OBJECT_MODE))
                    {
                        return;
                    }
                    // Example: "..\A=0, ..\B=2|CLEAR_AC" gives two entries. The first sets A to
                    // resArr[0]; the second sets B to resArr[2] and turns off B's AC.
                    string [] xps = Params.Split(',');
                    List<DependencyObject> ancs = CommonWpfLib.utils.CommonHelper.getAncestors(refButton1);
                    foreach (var xp in xps)
                    {
                        string xpToExtractTo = xp.Trim();
                        // Entries without '=' are skipped silently.
                        if (!xpToExtractTo.Contains("=")) continue;
                        // Each path must begin with ..\ because it is resolved upward through the
                        // button's ancestors.
                        if (!xpToExtractTo.StartsWith("..\\")) throw new Exception("Ссылка на элемент должна начинаться с двоеточия: " + xpToExtractTo);
                        bool IsClearAc = false;
                        // The |CLEAR_AC flag is removed before any further parsing, so its '|' is
                        // not mistaken for the two-field form below.
                        if (xpToExtractTo.Contains("|CLEAR_AC"))
                        {
                            xpToExtractTo = xpToExtractTo.Replace("|CLEAR_AC", "");
                            IsClearAc = true;
                        }
                        if (xpToExtractTo.Contains("|"))
                        {// это случай тройного атрибута, как legEntFIO        GetMol
                            string[] xpParts = xpToExtractTo.Split('|');
                            string[] splParts = xpParts[0].Split('=');
                            string val = resArr[Int32.Parse( splParts[1])];
                            string xpFam = splParts[0];
                            splParts = xpParts[1].Split('=');
                            string xpFi = splParts[0];

                            String[] spl;
                            // A null value writes empty text into both fields.
                            if (val == null) spl = new String[] { "", "" };
                            else spl = getCutByLastSpace(val);

                            setVal(refButton1, xpFam, spl[0], ancs,IsClearAc,proc);
                            setVal(refButton1, xpFi, spl[1], ancs, IsClearAc, proc);
                        }
                        else
                        {
                            // Single-field form; Int32.Parse throws on a non-numeric index, and an
                            // index beyond resArr throws as well.
                            string[] xpprts = xpToExtractTo.Split('=');
                            string xp1 = xpprts[0];
                            string val = resArr[Int32.Parse(xpprts[1])];
                            setVal(refButton1, xp1, val,ancs,IsClearAc,proc);
                        }

                    
                    }
                }
            }
        }
        /// <summary>
        /// Splits at the last space: "X Y Z" gives {"X Y","Z"}, and a value with no space gives
        /// {value, ""}.
        /// </summary>
        private string[] getCutByLastSpace(string val)
        {
            int i = val.LastIndexOf(' ');
            if (i == -1) return new string[] { val, "" };
            string part1 = val.Substring(0, i);
            string part2 = val.Substring(i + 1);
            return new string[] { part1, part2 };
        }
        /// <summary>
        /// Resolves the path to a PanelMul plus the rest of the path, then looks up the element.
        /// Only IEditableAtrib targets receive text; missing targets and other element types are
        /// ignored.
        /// </summary>
        private void setVal(DependencyObject refButton1, string xp, string val, List<DependencyObject> ancs, bool isClearAc, FormProcGeneric proc)
        {

            string remXp;
            PanelMul ptarget = PanelMul.getParentByPoints(refButton1, ancs, xp, out remXp);
            object target = ptarget.getElementByXpath(remXp, proc);
            if (target != null)
            {
                if (target is nabivalka.IEditableAtrib)
                {
                    (target as nabivalka.IEditableAtrib).setText(val);
                    if (isClearAc)
                        (target as nabivalka.IEditableAtrib).AC = false;
                }
            }
        }

        /// <summary>
        /// Object counterpart of afterAllExt1. It acts only for proc2018_hierar forms whose trimmed
        /// Params starts with OBJECT_MODE, and in every other case returns quietly.
        /// </summary>
        public virtual void afterAllExt2(classes.fake.boxes.RefButton refButton, FormProcGeneric proc, Object o)
        {
            proc2018_hierar php = proc as proc2018_hierar;
            if (php != null)
            {
                if (Params == null) return;
                if (!Params.Trim().StartsWith(OBJECT_MODE))
                {
                    return;
                }
                //часть, касающаяся сохранения в поля объекта
                if (Params.Trim().StartsWith("OBJECT_MODE?"))
                {
                    var props = o.GetType().GetProperties();
                    List<string> l = new List<string>();
                    foreach (var pi in props)
                    {
                        object oo = pi.GetValue(o, null);
                        string so = oo==null?"":oo.ToString();
                        l.Add(pi.Name+"="+so);
                    }
                    engineLib.tell("вернувшийся из плагина объект для этой записи:\r\n" + String.Join("\r\n", l));
                }
                else
                {
                    // The prefix is removed from a local copy, so Params keeps OBJECT_MODE for
                    // later calls on the same plugin.
                    string pars = Params.Trim().Substring(OBJECT_MODE.Length).Trim();
                    // A '?' separated from the prefix by spaces, as in "OBJECT_MODE ?", is dropped
                    // here, and mapping still runs over whatever follows.
                    if (pars.StartsWith("?"))
                        pars = pars.Substring(1).Trim();
                    // Example: "OBJECT_MODE ..\Addr=full|CLEAR_AC" sets the Addr element to the
                    // object's 'full' property and turns off its AC.
                    string[] xps = pars.Split(',');
                    List<DependencyObject> ancs = CommonWpfLib.utils.CommonHelper.getAncestors(refButton);
                    foreach (var xp in xps)
                    {
                        string xpToExtractTo = xp.Trim();
                        if (!xpToExtractTo.Contains("=")) continue;
                        string[] parts = xpToExtractTo.Split('=');
                        string remXp;
                        PanelMul ptarget = PanelMul.getParentByPoints(refButton, ancs, parts[0], out remXp);
                        object target = ptarget.getElementByXpath(remXp, proc);
                        if (target != null)
                        {
                            if (target is nabivalka.IEditableAtrib)
                            {
                                string pval = parts[1].Trim();
                                // In object mode the CLEAR_AC flag goes in the value half, and AC
                                // is cleared before the text is set.
                                if (pval.Contains("|CLEAR_AC"))
                                {
                                    pval = pval.Replace("|CLEAR_AC", "").Trim();
                                    (target as nabivalka.IEditableAtrib).AC = false;
                                }
                                // An unknown property or a null value becomes "";
                                // processObjectValue then lets subclasses reshape the text.
                                string val = getPropValue(o, pval);
                                val = processObjectValue(pval, val);
                                (target as nabivalka.IEditableAtrib).setText(val);
                            }

                        }
                    }
                }
            }

        }

        /// <summary>
        /// Hook that receives the property name and its text; the default returns the text
        /// unchanged.
        /// </summary>
        protected virtual string processObjectValue(string propName, string val)
        {
            return val;
        }

        /// <summary>
        /// Reads a public property by name through reflection and returns "" when the property is
        /// missing or its value is null.
        /// </summary>
        private string getPropValue( Object o, string propname)
        {
            var prop = o.GetType().GetProperty(propname);
            if (prop == null)
                return "";
            object oo = prop.GetValue(o,null);
            if (oo == null)
            {
                return "";
            }
            else
                return oo.ToString();
        }

        public virtual FrameworkElement getExtraElement(WinRefSelectExt w, string debugInfo1, FormProcGeneric proc1)
        {
            return null;
        }

        /// <summary>
        /// The default leaves p untouched and returns false; RefPluginStandardKbk overrides it.
        /// </summary>
        public virtual bool processTextItemsBeforeAdd(string[] p)
        {
            return false;
        }

        public virtual void processSelectedListViewItem(System.Windows.Controls.ListViewItem lvi)
        {
        }

        internal void setParams(string Params1)
        {
            this.Params = Params1;
        }
        /// <summary>
        /// Takes everything from the first '(' onward and drops its first and last characters:
        /// "Name(..\A=0)" gives "..\A=0". Text with no '(' leaves Params unchanged.
        /// </summary>
        public static void setParamsToPluginIfNeeded(RefPluginGeneric customRefPlugin1, string RefText1)
        {
            if (RefText1 == null) return;
            if (RefText1.Contains("("))
            {
                int i = RefText1.IndexOf("(");
                string Params = RefText1.Substring(i);
                Params = Params.Substring(1, Params.Length - 2);
                customRefPlugin1.setParams(Params);
            }
        }

        /// <summary>
        /// Keeps the button so subclasses can reach it through the btn field.
        /// </summary>
        internal void setButton(System.Windows.Controls.Button btn1)
        {
            btn = btn1;
        }

        public virtual double getWidthForRefWindow()
        {
            return -1;
        }


        public virtual string getTitleForWindow()
        {
            return null;
        }

        public virtual string getDescr()
        {
            return "";
        }

        public virtual List<object> getListExt(FormProcGeneric proc1)
        {
            return null;
        }
    }
}
