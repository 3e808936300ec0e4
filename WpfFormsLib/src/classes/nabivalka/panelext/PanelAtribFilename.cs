/*
 * Text field whose stream value comes from FormattedFilnameWithExt, with directory and extension
 * stripped, rather than from the typed text.
 */
using System.Xml;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.nabivalka.panelext {
    public class PanelAtribFilename : PanelAtribText {

        /// <summary>
        /// The default "-1" has no extension, so ValueForStream yields "-1" until this is assigned.
        /// </summary>
        public string FormattedFilnameWithExt = "-1";

        public PanelAtribFilename(IEditableAtrib a, FormProcGeneric p1) : base(a, p1) {

        }
        public PanelAtribFilename(XmlNode a, FormProcGeneric p1) : base(a, p1) {

        }



        public override string ValueForStream {
            get {
                return System.IO.Path.GetFileNameWithoutExtension(FormattedFilnameWithExt);
            }
        }



    }
}
