using MelveLin.engine;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginNalogPFR.standard_plugins.nalog534.fz229;
using System.Windows.Forms;

namespace CourierPluginCustomForms.autoscript.FZ229
{
    [PluginAttribute]
    public class OpisAutoImportAction : IActionPluginExt
    {
        /// <summary>
        /// Loads the demand named by parameter (or selected) and opens the inventory import dialog for it.
        /// </summary>
        public bool execute(GenericArmEngine engine, string parameter) {
            // The parameter is the demand's numeric document id; without one (the Сервис menu item)
            // the demand selected in the document list is taken.
            CourierDocument trebDoc = string.IsNullOrEmpty(parameter) ? MelveLin.GUI.GenericArmGUI.getInstance().getSelectedDocument() as CourierDocument
                : AGenericDBRecord.getById<CourierDocument>(int.Parse(parameter));
            string curFormatVer;
            // The returned plugin is told which demand it answers.
            ICreateDocPlugin opisPlugin = FZ229DocPlugin534.getCreateOpisPlugin(trebDoc, out curFormatVer);
            (opisPlugin as DefaultCreateDocPlugin).originalDocument = trebDoc;
            using (OpisAutoImportForm opisAutoImportForm = new OpisAutoImportForm() {
                opisKND = "1184002",
                opisFormatVersion = curFormatVer,
                trebDoc = trebDoc
            }) {
                // The dialog is modal, so the form is disposed only after it closes.
                opisAutoImportForm.ShowDialog();
            }
            // Reports success whatever the dialog's outcome.
            return true;
        }

        public bool isAvailableInCurrentMode() {
            return true;
        }
    }
}
