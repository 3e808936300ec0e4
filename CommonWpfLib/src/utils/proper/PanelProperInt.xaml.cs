/*
 * Integer editor panel. setTitleAndValue stores the property, the first target object and the
 * change callback, then shows the current value. From then on, every text change parses the text,
 * writes it to each registered object through reflection and calls the callback once. addListener
 * lets one panel edit the same property on several objects of one runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace CommonWpfLib.utils.proper
{
    /// <summary>
    /// Interaction logic for PanelProperInt.xaml
    /// </summary>
    public partial class PanelProperInt : UserControl,IProper
    {
        System.Reflection.PropertyInfo pi;
        Action actOnChange;
        /// <summary>
        /// Stays true until setTitleAndValue finishes, so the TextChanged raised by setting
        /// tbValue.Text does not write back.
        /// </summary>
        bool isstarting = true;
        public PanelProperInt(string t)
        {
            InitializeComponent();
            if (t != null) tbTitle.ToolTip = t;
        }
        List<object> elems = new List<object>();

        public void addListener(object o)
        {
            // An object is accepted only if its runtime type equals that of the last stored
            // object. Any other object is dropped without notice.
            if (elems.Count == 0) elems.Add(o);
            else
            {
                Type currType = o.GetType();
                Type elemType = elems.Last().GetType();
                if (currType == elemType)
                {
                    elems.Add(o);
                }
            }
        }







        public void setTitleAndValue(string s, object elem1, System.Reflection.PropertyInfo pi1, Action actOnChange1)
        {
            actOnChange = actOnChange1;
            pi = pi1;
            elems.Add(elem1);
            object pv = pi1.GetValue(elem1, null);
            tbTitle.Text = s;
            tbValue.Text = pv.ToString();
            isstarting = false;
        }

        private void tbValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isstarting) return;
            foreach (var item in elems)
            {
                int rez = 0;
                // TryParse leaves 0 when parsing fails, so empty or non-numeric text such as "12a"
                // writes 0 to every object.
                int.TryParse(tbValue.Text, out rez);
                pi.SetValue(item, rez, null);
            }
            // The callback runs once, after all objects are updated.
            actOnChange();
        }



        public void clearElements()
        {
            elems.Clear();
        }
    }
}
