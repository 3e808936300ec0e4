/*
 * Abstract contract for a form item that is resolved, calculated, checked and tested for
 * conditional requirement, each step returning an ErrorItem or null, plus a development-mode log.
 */
using CommonLib;
using CommonLib.forms;
using WpfFormsLib.classes.nabivalka;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using WpfFormsLib.classes;
using System.Security;
using System.Text;

namespace WpfFormsLib.forms
{
    public abstract class CalcedItemGeneric
    {
        public abstract bool Calced { get; }


        public abstract bool Resolved { get; }

        public abstract ErrorItem updateResolve();

        public abstract ErrorItem calc();
        public abstract bool Checked { get; }
        public abstract ErrorItem check();

        public abstract bool CondiReqed { get; }
        public abstract ErrorItem condiReqRes();



        



       StringBuilder sbLog = new StringBuilder();



        public CalcedItemGeneric()
        {

        }


        public CalcedItemGeneric(IEditableAtrib t1, FrameworkElement feRoot1, FormProcGeneric proc){

        



        }

        protected void setInitialCalced(TextBox1 t)
        {
            // Only a textbox that has a formula and AC set starts as not yet calculated; all
            // others count as calculated.
            t.Calced = !t.IsHasFormula || !t.AC;
        }





        

        protected void logToInner(string s)
        {
            // Outside dev mode nothing is recorded, so LastLog stays empty.
            if (engineLib.IsDevMode)
                sbLog.AppendLine(s);
        }

        public string LastLog { get { return sbLog.ToString(); } }



    }

}
