/*
 * Editing plugin for the 2022 variant: EditFTSBGDocPlugin does the work, and this class only fixes
 * the version label and the XML generator that is built from the form.
 */
using Courier.NET.engine;
using Courier.NET.DB;
using System.Windows.Forms;
using Courier.NET.VisualComponents;
using MelveLin.engine;
using Courier.NET.VisualComponents;
using Courier.NET;
using MelveLin.util;
using CourierPluginBank.forms;
using CourierPluginBank.util;

namespace CourierPluginBank.plugins
{
    [CourierDocPluginAttribute]
    public class EditFTSBG2022DocPlugin : EditFTSBGDocPlugin
    {
        protected override void init()
        {
            base.init();
            // Set after base.init() so this label overrides any version the base assigns.
            version = "2022";
        }

        protected override BankGarantXmlGenerator createGenerator(FTSBGForm form)
        {
            return new BankGarant2022XmlGenerator(form, document);
        }
    }
}
