/*
 * Creation plugin for the 2022 variant: it inherits CreateFTSBGDocPlugin, sets the version label,
 * and builds the 2022 generator from the form and the inherited document.
 */
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginBank.forms;
using CourierPluginBank.util;

namespace CourierPluginBank.plugins
{
    [CourierDocPluginAttribute]
    public class CreateFTSBG2022DocPlugin : CreateFTSBGDocPlugin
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
