/*
 * Reference plugins that list the current abonent's addresses in a selection window and put the
 * chosen address back into the form. getList turns each AddrItem into a row of strings, leaving
 * out the properties named by getExceptProps. It also stores each row, joined with ';', as a
 * MyClazz object that getListExt later returns, so getListExt reflects the most recent getList
 * call. After a selection, afterAllExt rebuilds an AddrItem from the chosen row and passes it to
 * the form together with the nearest enclosing PanelMul. The Guided variant passes null as the
 * exclusion list, and the RS variant returns the row joined with commas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka.abn;
using WpfFormsLib.forms;
using WpfFormsLib.uc;

namespace WpfFormsLib.classes.refplugins
{
    public class RefPluginAddress : RefPluginGeneric
    {
        /// <summary>
        /// Filled as a side effect of getList, which rebuilds it from scratch on each call.
        /// </summary>
        private List<object> listObjects = new List<object>();
        /// <summary>
        /// Holds one row as a single string in 'full', which is the shape getListExt hands rows out
        /// in.
        /// </summary>
        public class MyClazz {
            public string full { get; set; }
        }

        public override Action<WinRefSelectExt, FormProcGeneric,string > getActionForAdd()
        {
            return adding;
        }
        private void adding(WinRefSelectExt w, FormProcGeneric proc1, string debugInfo)
        {
            editSprav(w,proc1,debugInfo, "tabAddresses");
        }


        /// <summary>
        /// The rows and listObjects are filled in the same loop, so index i of the result matches
        /// index i of listObjects.
        /// </summary>
        public override List<string[]> getList(FormProcGeneric proc)
        {
            Abonent a = proc.getAbn();
            List<AddrItem> l = a.getAddresses();
            List<string[]> res = new List<string[]>();
            listObjects.Clear();
            foreach (AddrItem mol in l)
            {
                
                // Only the properties not named in getExceptProps become columns, so the row order
                // matches the headers from getHeaders.
                string[] sarr = mol.getValuesAsStringArray(getExceptProps());
                res.Add(sarr);
                string full =  String.Join(";", sarr);
                MyClazz obj = new MyClazz() { full = full };
                listObjects.Add(obj);
            }
            return res; 

        }

        /// <summary>
        /// Comma-separated property names left out of both the rows and the headers; getList and
        /// getHeaders read the same value, which keeps the columns aligned.
        /// </summary>
        protected virtual string getExceptProps()
        {
            return "PlaniStru,StroeLiter,guid";
        }

        public override string[] getHeaders()
        {
            AddrItem mol = new AddrItem();
            string s = getExceptProps();
            string[] headers = mol.getHeaders(s);
            return headers;
        }

        public override void afterAllExt(classes.fake.boxes.RefButton b, FormProcGeneric proc, string[] resArr)
        {
            base.afterAllExt(b, proc, resArr);
            PanelMul pmu = PanelMul.getFirstParentPanelMul(b);
            // The chosen row is turned back into an AddrItem, so resArr must follow the same
            // column order that getList produced.
            AddrItem ai = new AddrItem(resArr);
            proc.setAddressToFields(ai,pmu);
        }
        public override List<object> getListExt(FormProcGeneric proc1)
        {
            return listObjects;
        }

    }
    public class RefPluginAddressGuided : RefPluginAddress
    {
        /// <summary>
        /// Returns null instead of the base exclusion list, and both getList and getHeaders pass
        /// that null on to AddrItem.
        /// </summary>
        protected override string getExceptProps()
        {
            string s = base.getExceptProps();
            return null;
        }
    }
    public class RefPluginAddressRS : RefPluginAddress
    {
        public override string getResultValue(string[] sarr, FormProcGeneric proc, System.Windows.Controls.Button btn)
        {
            return String.Join(",", sarr);
        }
        public override void afterAll(TextBox1 tbTarget)
        {
            // Only sets AC to false on the target box; the base afterAll hook does nothing.
            tbTarget.AC = false;
        }

    }
}
