/*
 * Builds an editor control for one reflected property of an object, chosen by the property's exact
 * type. String, int, bool and Thickness each get their own IProper panel, bound through
 * setTitleAndValue with the change callback. Any other type gets a red label showing the property
 * name. A non-null tip becomes a tooltip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CommonWpfLib.utils.proper
{
    public class PanelProper
    {

        public static FrameworkElement getPanel(System.Reflection.PropertyInfo pi, object o, Action actOnChange)
        {
            return getPanel(pi, o, actOnChange, null);
        }
        public static FrameworkElement getPanel(System.Reflection.PropertyInfo pi, object o, Action actOnChange,string tip)
        {
            IProper p = null;
            // Types are compared exactly, so int? and other nullable types fall through to the red
            // label.
            if (pi.PropertyType == typeof(string))
            {
                p = new PanelProperString(tip);
            }

            if (pi.PropertyType == typeof(int))
            {
                p = new PanelProperInt(tip);
            }


            if (pi.PropertyType == typeof(bool))
            {
                p = new PanelProperBool(tip);
            }

            if (pi.PropertyType == typeof(Thickness))
            {
                p = new PanelProperThickness(tip);
            }

            if (p != null)
            {
                p.setTitleAndValue(pi.Name, o, pi,actOnChange);
                // The shown panels are UserControls, so the cast returns the panel itself.
                return p as FrameworkElement;
            }

            WrapPanel wp = new WrapPanel();
            TextBlock tb = new TextBlock();
            if(tip!=null) tb.ToolTip = tip;
            tb.Text = pi.Name;
            tb.Foreground = Brushes.Red;
            wp.Children.Add(tb);
            return wp;
        }
    }
}
