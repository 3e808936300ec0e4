/*
 * Create plugin for 2019 bank guarantee documents: init sets the version after base setup, and
 * createGenerator pairs the given form with this plugin's document in a 2019 XML generator.
 */
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginBank.forms;
using CourierPluginBank.util;

namespace CourierPluginBank.plugins
{
    [CourierDocPluginAttribute]
    public class CreateFTSBG2019DocPlugin : CreateFTSBGDocPlugin
    {
        protected override void init()
        {
            base.init();
            version = "2019";
        }

        protected override BankGarantXmlGenerator createGenerator(FTSBGForm form)
        {
            return new BankGarant2019XmlGenerator(form, document);
        }
    }
}
