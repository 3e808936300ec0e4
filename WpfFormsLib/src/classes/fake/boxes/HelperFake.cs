/*
 * Editor placeholder for a help hint. It is labelled "?", creates a HelperFake1 control and is
 * orange when inactive. Its constructor sets a tooltip explaining where the hint text goes.
 */
using System.Windows.Media;
using System.Windows;
using WpfFormsLib.forms;
using WpfFormsEditor.classes;
using System.Windows.Controls;
using CommonLib;

namespace WpfFormsLib.classes.fake.boxes {
    public class HelperFake : AttribFakeGeneric {

        public HelperFake() {
            ToolTip = "Для небольшой подсказки вставьте ее текст в поле Descr. Для солидной в шаблоне в узле hints добавьте узел item с атрибутом name и этот нейм поставьте в дескр с решеткой";
        }

        protected override string getTextovkaForFakeAtrib() {
            return "?";
        }
        protected override FrameworkElement getElem(FormProcGeneric proc) {
            HelperFake1 hh = new HelperFake1();
            return hh;
        }


        protected override Brush getInactiveBrush() {
            return Brushes.Orange;
        }
    }
}
