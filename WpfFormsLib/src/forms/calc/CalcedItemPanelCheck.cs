/*
 * Evaluates a formula passed in at construction against a PanelMul panel. Because getFormulaText
 * is overridden, the inherited init parses this string instead of the panel's CondiReq.
 */
using CommonWpfLib.utils;
using System.Windows;
using System.Windows.Controls;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.fake;
using WpfFormsLib.forms.rosstat2;

namespace WpfFormsLib.forms.calc
{
    public class CalcedItemPanelCheck : CalcedItemPanel
    {
        private string form;

        public CalcedItemPanelCheck(PanelMul t1, FrameworkElement feRoot1, FormProcGeneric proc1, TabControl tabMain1, string formula1)
            : base(t1, feRoot1, proc1, tabMain1)
        {
            // Stored after the base constructor has run; init reads it later, so it is in place by
            // then.
            this.form = formula1;


        }

        protected override string getFormulaText()
        {
            return form;
        }


    }
}
