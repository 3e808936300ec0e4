/*
 * Registers a document plugin that keeps the inherited create behaviour but labels it version
 * "2025" and builds XML with the 2025 generator.
 */
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginBank.forms;
using CourierPluginBank.util;

namespace CourierPluginBank.plugins
{
  [CourierDocPlugin]
  public class CreateFTSBG2025DocPlugin : CreateFTSBGDocPlugin
  {

    protected override void init ()
    {
      base.init ();

      version = "2025";

    }

    protected override BankGarantXmlGenerator createGenerator (FTSBGForm form)
    {

      // The generator receives both the form and this plugin's current document.
      return new BankGarant2025XmlGenerator (form, document);

    }

  }
}
