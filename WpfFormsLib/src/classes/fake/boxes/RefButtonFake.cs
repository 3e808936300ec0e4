/*
 * Editor placeholder for RefButton. It is labelled "..." and drawn orange when inactive, and it
 * copies Descr into the created button so that button's prefix dispatch works.
 */
using System.Windows;
using System.Windows.Controls;
using WpfFormsLib.classes.fake;
using WpfFormsEditor.classes;
using System.Windows.Media;
using WpfFormsLib.forms;
using WpfFormsLib.classes.evaluator;
using CommonLib;
using WpfFormsLib.classes.nabivalka;
using CommonLib.util;
using CommonWpfLib.utils;

namespace WpfFormsLib.classes.fake.boxes {
    public class RefButtonFake : AttribFakeGeneric {

        protected override FrameworkElement getElem(FormProcGeneric proc) {
            RefButton hh = new RefButton();
            hh.Descr = Descr;
            return hh;
        }

        protected override string getTextovkaForFakeAtrib() {
            return "...";
        }

        protected override Brush getInactiveBrush() {
            return Brushes.Orange;
        }

    }
}
