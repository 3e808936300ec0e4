/*
 * Registers a document plugin that keeps the inherited check behaviour but labels it version
 * "2025" and supplies the 2025 file parser.
 */
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginBank.forms;
using CourierPluginBank.util;

namespace CourierPluginBank.plugins
{
  [CourierDocPlugin]
  public class CheckFTSBG2025DocPlugin : CheckFTSBGDocPlugin
  {

    protected override void init ()
    {
      base.init ();

      // Assigned after base.init () so this value replaces any set there.
      version = "2025";

    }

    protected override BankGarantFileParser createParser ()
    {
      return new BankGarant2025FileParser ();
    }

  }
}
