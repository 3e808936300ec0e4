/*
 * Picks HiStyle for a FormInfo item whose property named PropToEval, read by reflection and
 * converted with ToString, equals PropValue exactly, and DefStyle otherwise. The comparison is
 * case-sensitive. A missing property, a null value or an item that is not a FormInfo makes the
 * lookup throw.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using WpfFormsLib.classes;

namespace WpfFormsLib.uc {
    public class SingleCriteriaSelector: StyleSelector {
        public Style DefStyle { get; set; }
        public Style HiStyle { get; set; }
        public string PropToEval { get; set; }
        public string PropValue { get; set; }

        public override Style SelectStyle(object item, DependencyObject container) {
            FormInfo fi = item as FormInfo;
            PropertyInfo pi = fi.GetType().GetProperty(PropToEval);
            var val = pi.GetValue(fi, null).ToString();

            if(val == PropValue) {
                return HiStyle;
            }
            else {
                return DefStyle;
            }
        }
    }//class SingleCriteriaSelector
}
