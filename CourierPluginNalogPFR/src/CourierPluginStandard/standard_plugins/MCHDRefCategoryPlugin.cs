/*
 * Puts one toolbar button on a reference form that lets the user pick an MCHD XML file, imports it
 * through MCHDUtil and then reloads the form's list.
 */
using MelveLin.GUI;
using CourierNETLib.Utils;
using Courier.NET.engine;
using Courier.NET;

namespace CourierPluginStandard.standard_plugins
{
    /*Плагин импорта МЧД*/
    [MelveLin.engine.Plugin]
    public class MCHDRefCategoryPlugin : ReferencePluginBase
    {
        public override void init(ReferenceForm form)
        {
            base.init(form);
            ReferenceToolbarButton btn = new ReferenceToolbarButton()
            {
                ButtonAction = ImportMCHD,
                Title = "Импорт МЧД",
                iconName = "compfile.png"
            };
            // Clearing first makes the import button the only custom button, even if init runs
            // again.
            CustomButtons.Clear();
            CustomButtons.Add(btn);
        }

        private void ImportMCHD()
        {
            string fileName = GenericArmGUI.showOpenFileDlg("Выберите файл МЧД", "Файлы МЧД|ON_EMCHD_*.xml;poa_*.xml;Доверенность*.xml");
            // An empty or null name, as from a cancelled dialog, skips both import and reload.
            if (string.IsNullOrEmpty(fileName))
                return;
            MCHDUtil.importMCHDFile(fileName);
            // Reloading after the import lets the list show the imported entry.
            this.form.loadItems();
        }
    }
}
