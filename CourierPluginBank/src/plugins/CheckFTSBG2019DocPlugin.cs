/*
 * Checking plugin for the 2019 variant: it reuses CheckFTSBGDocPlugin and only changes the version
 * label and the parser it creates.
 */
using Courier.NET.engine;
using Courier.NET.DB;
using Courier.NET.VisualComponents;
using Courier.NET.engine;
using System.Windows.Forms;
using MelveLin.util;
using Courier.NET.VisualComponents;
using MelveLin.engine;
using CourierPluginBank.forms;
using CourierPluginBank.util;

namespace CourierPluginBank.plugins
{
    [CourierDocPluginAttribute]
    public class CheckFTSBG2019DocPlugin : CheckFTSBGDocPlugin
    {
        protected override void init()
        {
            base.init();
            // Set after base.init() so this label overrides any version the base assigns.
            version = "2019";
        }

        protected override BankGarantFileParser createParser()
        {
            return new BankGarant2019FileParser();
        }
    }
}
