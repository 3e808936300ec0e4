/*
 * Reference plugin for choosing one of the current abonent's separate divisions, with the head
 * organization as the first row. getList builds rows from ListObosob after removing two columns.
 * getResultValue keeps the chosen row's name and tax code and returns column 1, which is KPP in
 * the headers. afterAll then writes the name and tax code into the form, so it relies on getList
 * and getResultValue having run first on the same instance. I_Nbo forms are updated through that
 * interface and other forms through the generic_nbo cast, while proc2018_hierar forms are left
 * alone. The Simple variant does nothing after a selection, and RS returns the last column.
 */
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka.abn;
using WpfFormsLib.forms;
using WpfFormsLib.uc;
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLib;
using System.Windows;

namespace WpfFormsLib.classes.refplugins
{
    public class RefPluginObosob : RefPluginGeneric
    {
        /// <summary>
        /// Name and tax code of the last chosen row; getResultValue sets them and afterAll reads
        /// them.
        /// </summary>
        String nm="", tax="";
        private FormProcGeneric proc;
        private Abonent aa;
        /// <summary>
        /// Set from the form in getList; null when the form is not a generic_nbo.
        /// </summary>
        protected generic_nbo procNbo;
        private List<string[]> listObosobkas;
        protected string[] sarrProcessed;

        public override Action<WinRefSelectExt, FormProcGeneric, string> getActionForAdd()
        {

            return adding;
        }

        private void adding(WinRefSelectExt w, FormProcGeneric proc1,string debugInfo)
        {
            editSprav(w, proc1, debugInfo, "tabObosob");
        }

        public override List<string[]> getList(FormProcGeneric proc1)
        {
            this.proc = proc1;
            this.procNbo = proc1 as generic_nbo;
            List<string[]> l = proc1.getAbn().ListObosob;
            listObosobkas = new List<string[]>();
            for (int i=0;i<l.Count;i++)
            {
                List<string> lstr = new List<string>(l[i]);
                // The second RemoveAt runs on the already shortened list, so the original columns
                // 1 and 3 are removed: {a,b,c,d,e,f} becomes {a,c,e,f}.
                lstr.RemoveAt(1);
                lstr.RemoveAt(2);
                listObosobkas.Add(lstr.ToArray());
            }

            aa = proc1.getAbn();
            // The head organization is always row 0, with an empty third column, in the header
            // order name, KPP, PFR number, tax office code, OKPO.
            listObosobkas.Insert(0, new string[] { aa.NaimOrg, aa.Kpp, "", aa.Taxcode1, aa.Okpo });

            return listObosobkas;
        }

        public override string[] getHeaders()
        {
            return "Наименование,КПП,Номер ОП в ПФР,КодНО,ОКПО".Split(new char[] {','});
        }

        public override string getResultValue(string[] sarr, FormProcGeneric proc, System.Windows.Controls.Button btn)
        {
            // Rows shorter than three entries return "" and leave nm and tax from the previous
            // selection.
            if (sarr.Length < 3) return "";
            nm = sarr[0];
            tax = sarr[3];
            sarrProcessed = sarr;
            return sarr[1];
        }

        public override void afterAll(TextBox1 tbTarget)
        {
            base.afterAll(tbTarget);
            // Beyond the base hook, nothing is written for proc2018_hierar forms.
            if (proc is proc2018_hierar)
            {

            }
            else
            {
                tbTarget.AC = false;
                if (proc is I_Nbo)
                {
                    (proc as I_Nbo).setNaimOrg(nm);
                }
                else
                {
                    // Non-I_Nbo forms are reached through procNbo, so these calls rely on getList
                    // having run with a generic_nbo form.
                    procNbo.setNaimOrg(nm, true);
                }
                // A blank tax code leaves the form's tax field as it was.
                if (!String.IsNullOrWhiteSpace(tax))
                {
                    if (proc is I_Nbo)
                    {
                        (proc as I_Nbo).setTaxCode(tax);
                    }
                    else
                    {
                        procNbo.setTaxCode(tax, true);
                        TextBox1 tb = procNbo.getTaxCodeField();
                        if (tb != null) tb.AC = false;
                    }
                }
                // For generic_nbo forms, AC is also turned off on the name field after it is
                // filled.
                if (!(proc is I_Nbo))
                {
                    var ck = procNbo.getNaimOrg();
                    if (ck != null) ck.AC = false;
                }
            }

        }

        public override string getDescr()
        {
            return "Выбор для расчета обособленного подразделения или возврат к реквизитам головной организации";

        }
    }
    public class RefPluginObosobSimple : RefPluginObosob
    {

        public override void afterAll(TextBox1 tbTarget)
        {
        }

        public override string getDescr()
        {
            return null;
        }
    }
    public class RefPluginObosobRS : RefPluginObosob
    {
        public override string getResultValue(string[] sarr, FormProcGeneric proc, System.Windows.Controls.Button btn)
        {
            try
            {
                // Returns the last column, which is OKPO in the headers; an empty row makes Last
                // throw, and "error" is returned instead.
                return sarr.Last();
            }
            catch (Exception ex)
            {
                return "error";
            }
        }
        public override void afterAll(TextBox1 tbTarget)
        {
            // Only sets AC to false on the target box and skips the form updates done by the base
            // class.
            tbTarget.AC = false;
        }

    }
}
