/*
 * Builds the rows of a two-column code/value reference picker from an array of reference strings.
 * getList sends each string through addElement, which splits it with the form procedure when one
 * is given and with PanelReference otherwise. getResultValue returns the code of the chosen row.
 * RefPluginStandardWide only forwards its constructors.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using CommonLib.util;
using System.Windows;
using CommonLib;
using WpfFormsLib.classes.nabivalka.dirs;
using WpfFormsLib.forms;
using WpfFormsLib.uc;
using WpfFormsLib.classes.procInfos;


namespace WpfFormsLib.classes.refplugins
{
    public class RefPluginStandard : RefPluginGeneric
    {
        protected TextBox1 tb;
        string refName;
        protected string[] sarr;
        public RefPluginStandard(string[] sarr1)
        {
            sarr = sarr1;
        }
        public TextBox1 getTextBox1()
        {
            return tb;
        }
        /// <summary>
        /// The reference name is taken from the text box's RefText.
        /// </summary>
        public RefPluginStandard(string[] sarr1, TextBox1 tb1)
            : this(sarr1)
        {
            tb = tb1;
            refName = tb1.RefText;
        }

        public string RefName
        {
            get { return refName; }
        }


        public override string[] getHeaders()
        {
            return new string[] { "Код", "Значение" };
        }

        public override List<string[]> getList(FormProcGeneric proc)
        {
            List<string[]> la = new List<string[]>();
            for (int i = 0; i < sarr.Length; i++)
            {
                string s = sarr[i];
                addElement(s, la, proc);
            }
            return la;
        }

        /// <summary>
        /// Rows where both code and description are blank are dropped, so the list can be shorter
        /// than the source array.
        /// </summary>
        protected virtual void addElement(string sourceString, List<string[]> listAddTo, FormProcGeneric proc)
        {
            string code, descr;
            if (proc == null)
                PanelReference.getValuesOfOneRefString(sourceString, out code, out descr);
            else
                proc.getValuesFromReference(sourceString, out code, out descr);
            if (!string.IsNullOrWhiteSpace(code) || !string.IsNullOrWhiteSpace(descr))
            {
                string[] sarr = new string[] { code, descr };
                listAddTo.Add(sarr);
            }
        }

        /// <summary>
        /// Returns the first column, the code; a null or empty row gives the text "no value".
        /// </summary>
        public override string getResultValue(string[] sarr, FormProcGeneric proc, System.Windows.Controls.Button btn)
        {
            if (sarr == null || sarr.Length == 0)
                return "no value";
            return sarr[0];
        }

        /// <summary>
        /// Column widths, paired in order with the two headers.
        /// </summary>
        public override int[] getWides()
        {
            return new int[] { 100, 600 };
        }

        /// <summary>
        /// Replaces the source strings; the next getList call uses them.
        /// </summary>
        internal void setArray(string[] sarr1)
        {
            sarr = sarr1;
        }
    }
    public class RefPluginStandardWide : RefPluginStandard
    {
        public RefPluginStandardWide(string[] sarr1) : base(sarr1) { }
        public RefPluginStandardWide(string[] sarr1, TextBox1 tb1) : base(sarr1, tb1) { }
    }

}
