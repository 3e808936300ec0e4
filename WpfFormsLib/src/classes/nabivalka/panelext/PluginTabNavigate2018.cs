/*
 * Turns the children of a panel into a one-column reference list. The constructor puts each
 * child's title, from proc2018_generic.getTitleOfRadio, into list1 and the child itself into list2
 * at the same index, so row i belongs to child i. getList and getListExt return these same two
 * lists whatever proc is passed.
 */
using System.Collections.Generic;

namespace WpfFormsLib.classes.nabivalka.panelext
{
    public class PluginTabNavigate2018 : WpfFormsLib.classes.refplugins.RefPluginGeneric
    {
        private List<string[]> list1;
        private List<object> list2 = new List<object>();

        public PluginTabNavigate2018(System.Windows.Controls.Panel pan)
        {
            list1 = new List<string[]>();
            for(int g = 0; g < pan.Children.Count; g++)
            {
                // A child that is not a RadioButton is passed on as null and stored as null in
                // list2.
                System.Windows.Controls.RadioButton rab = pan.Children[g] as System.Windows.Controls.RadioButton;
                string z = WpfFormsLib.forms.proc2018_generic.getTitleOfRadio(rab);
                list1.Add(new string[] { z });
                list2.Add(rab);
            }
        }

        public override string[] getHeaders()
        {
            return new string[] { "заголовок" };
        }

        public override List<string[]> getList(WpfFormsLib.forms.FormProcGeneric proc)
        {
            // The same list instance is returned on every call, built once in the constructor.
            return list1;
        }

        public override List<object> getListExt(WpfFormsLib.forms.FormProcGeneric proc1)
        {
            return list2;
        }
    }
}
