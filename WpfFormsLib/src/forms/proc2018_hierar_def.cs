/*
 * Concrete, otherwise unchanged form of the abstract proc2018_hierar; both init overloads only
 * forward to the base class.
 */
using System.Xml;
using WpfFormsLib.classes;
using WpfFormsLib.forms;


namespace WpfFormsLib.forms {
    public class proc2018_hierar_def : proc2018_hierar {

        public override void init(string s, Abonent abn1) {
            base.init(s, abn1);
        }

        public override void init(XmlDocument doc) {
            base.init(doc);
        }

    }
}
