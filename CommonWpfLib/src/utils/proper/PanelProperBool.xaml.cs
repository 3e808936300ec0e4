/*
 * Edits one bool property across a group of objects through a checkbox. setTitleAndValue stores
 * the property, the change callback and the first object, and shows that object's value.
 * addListener adds further objects of the same runtime type. A click writes the checkbox state to
 * every stored object and then runs the callback. setTitleAndValue must run before any click,
 * since pi and actOnChange stay null until then.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CommonWpfLib.utils.proper
{
    public partial class PanelProperBool : UserControl, IProper
    {
        private Action actOnChange;
        private List<Object> elems = new List<Object>();
        private PropertyInfo pi;

        public PanelProperBool(string tip)
        {
            InitializeComponent();
            if (tip != null) tbTitle.ToolTip = tip;
        }
        public void addListener(Object o)
        {
            if (elems.Count == 0)
                elems.Add(o);
            else
            {
                // Objects of another runtime type, subclasses included, are silently ignored,
                // because one PropertyInfo is set on all of them.
                Type t1 = o.GetType();
                // The last object's type equals the first one's, because only matching types are
                // ever appended.
                Type t2 = elems.Last().GetType();
                if (t1 == t2)
                {
                    elems.Add(o);
                }
            }
        }
        public void setTitleAndValue(string s, Object elem1, PropertyInfo pi1, Action actOnChange1)
        {
            this.actOnChange = actOnChange1;
            elems.Add(elem1); pi = pi1;
            // Throws unless the property holds a bool.
            bool b = (bool)pi1.GetValue(elem1, null);
            tbTitle.Text = s;
            cbValue.IsChecked = b;
        }
        private void cbValue_Click(object sender, RoutedEventArgs e)
        {
            foreach (Object o in elems)
                pi.SetValue(o, cbValue.IsChecked.GetValueOrDefault() && cbValue.IsChecked.HasValue, null);
            actOnChange();
        }
    }
}
