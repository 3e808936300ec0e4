/*
 * Editor placeholder for a reference box. It creates a TextBox1 and uses a fixed translucent
 * colour when inactive. Its XML reading and writing go only to the base class.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using WpfFormsLib.forms;
using System.Xml;
using System.Dynamic;
using WpfFormsEditor.classes;

namespace WpfFormsLib.classes.fake.boxes {
    public class RefBoxFake : AttribFakeGeneric {
        
        protected override Brush getInactiveBrush() {
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#880000FF"));
        }

        protected override System.Windows.FrameworkElement getElem(FormProcGeneric proc) {
            TextBox1 tb1 = new WpfFormsLib.classes.TextBox1();
            return tb1;
        }

        protected override void writeInnerContent(XmlTextWriter w) {
            base.writeInnerContent(w);
        }

        protected override void loadInnerContent(XmlNode n) {
            base.loadInnerContent(n);
        }
    }
}
