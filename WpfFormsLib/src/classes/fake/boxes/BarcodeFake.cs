using WpfFormsEditor.classes;
using System.Windows.Media;
using System.Windows;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.fake.boxes
{
    public class BarcodeFake :AttribFakeGeneric
    {
        /// <summary>
        /// Magenta marks an inactive barcode box in the designer.
        /// </summary>
        protected override Brush getInactiveBrush()
        {
            return Brushes.Magenta;
        }

        protected override System.Windows.FrameworkElement getElem(WpfFormsLib.forms.FormProcGeneric proc)
        {
            Barcode1 b = new Barcode1();
            // The barcode is created with Pass set to true.
            b.Pass = true;
            return b;
        }
    }
}
