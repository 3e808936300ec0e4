using WpfFormsLib.classes.nabivalka.panelext;
using System.Windows.Controls;

namespace WpfFormsLib.forms {
    public struct CheckInfo {

        /// <summary>
        /// A panel whose tags and paths are used to build the check.
        /// </summary>
        public PanelLight pl;//<-- интересующая панелька, из которой берем тэги и пути

        public ICondiReq atrib {
            get;
            set;
        }

        public CodeType codeType {
            get;
            set;
        }

        /// <summary>
        /// заполняем сам. Требуется для закидывания ошибки, а также для построения пути
        /// </summary>
        public TreeViewItem TreeViewItem {
            get;
            set;
        }

        public string formula {
            get;
            set;
        }

        public string RazdelName {
            get;
            set;
        }

        public override string ToString() {

            // Throws when atrib is unset, which is the default for a new struct.
            return atrib.GetType().Name + "; Tag: " + atrib.TagName;
        }

    }
}
