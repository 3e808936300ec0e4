/*
 * Editor placeholder for a file-name field. It creates a FileName1 control carrying the name
 * template and filter, and draws itself with a fixed translucent colour when inactive. It saves
 * and loads both values as the fn_templ and fn_filter XML attributes after the base content, and
 * lists them as extra editable properties.
 */
using System.Windows;
using System.Windows.Media;
using WpfFormsEditor.classes;
using WpfFormsLib.forms;
using System.Xml;

namespace WpfFormsLib.classes.fake.boxes {
    public class FileNameFake : AttribFakeGeneric {
        protected override FrameworkElement getElem(FormProcGeneric proc) {
            FileName1 fn = new FileName1();
            fn.Templ = Templ;
            fn.FnFilter = FnFilter;
            return fn;
        }

        protected override Brush getInactiveBrush() {
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#88c407d0"));
        }

        protected override void writeInnerContent(XmlTextWriter w) {
            base.writeInnerContent(w);
            // Written after the base attributes; a null value is passed to WriteAttributeString as
            // is.
            w.WriteAttributeString("fn_templ", this.Templ);
            w.WriteAttributeString("fn_filter", FnFilter);
        }

        protected override void loadInnerContent(XmlNode n) {
            base.loadInnerContent(n);
            // A missing attribute leaves the current property value untouched.
            XmlAttribute tt = n.Attributes["fn_templ"];
            if (tt != null) {
                this.Templ = tt.Value;
            }
            XmlAttribute sw = n.Attributes["fn_filter"];
            if (sw != null) {
                FnFilter = sw.Value;
            }
        }

        public string Templ { get; set; }
        public string FnFilter { get; set; }

        public override string getExtraPropsList() {
            string pep = base.getExtraPropsList();
            // Entries are comma-separated, and an entry may carry a hint after '|'.
            return pep + ",Templ|шаблон имени файла для выгрузки например: 1125315_O_P_N1_GGGGMMDD_N2,FnFilter";
        }
    }
}
