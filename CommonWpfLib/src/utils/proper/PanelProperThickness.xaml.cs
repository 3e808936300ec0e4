/*
 * Thickness editor panel. setTitleAndValue binds one property, a target object and a change
 * callback, and shows the current value. Text edits are converted with ThicknessConverter. Valid
 * text is written to every registered object, while invalid text turns the box red and leaves the
 * objects unchanged. The callback runs after every edit either way, and addListener adds more
 * objects only when their runtime type matches the last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace CommonWpfLib.utils.proper
{
    /// <summary>
    /// Interaction logic for PanelProperThickness.xaml
    /// </summary>
    public partial class PanelProperThickness : UserControl,IProper
    {
        public PanelProperThickness(string t)
        {
            InitializeComponent();
            if (t != null) tbTitle.ToolTip = t;
        }

        System.Reflection.PropertyInfo pi;
        Action actOnChange;


        List<object> elems = new List<object>();

        public void addListener(object o)
        {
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


        /// <summary>
        /// Blocks write-back while setTitleAndValue fills in the initial text.
        /// </summary>
        bool isstarting = true;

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
            // The colour is reset first, so an earlier error colour clears as soon as the text
            // parses again.
            tbValue.Foreground = Brushes.Black;
            foreach (var item in elems)
            {
                var tc = new ThicknessConverter();
                try
                {
                    // Commas become spaces, so "1,2,3,4" and "1 2 3 4" are read the same. One
                    // value gives a uniform thickness, two give left/right and top/bottom, and
                    // four give each side.
                    string s = tbValue.Text.Replace(","," ");
                    object o = tc.ConvertFromString(s);
                    if (o != null)
                    {
                        Thickness rez = (Thickness)o;
                        pi.SetValue(item, rez, null);
                    }
                }catch (Exception)
                {
                    // Any conversion error marks the text red. The same text fails for every
                    // object, so none of them is written.
                    tbValue.Foreground = Brushes.Red;
                }

            }
            // The callback runs even when the text failed to parse.
            actOnChange();
        }


    }
}
