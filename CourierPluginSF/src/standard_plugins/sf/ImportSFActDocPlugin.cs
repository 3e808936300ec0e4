using Courier.NET.engine;

namespace CourierPluginSF.standard_plugins.sf {
  /// <summary>
  /// Импорт документа АКТ - соответствует аналогичному простому документу СФ, но с измененными кодами формата!
  /// </summary>
  [CourierDocPlugin]
  public class ImportSFActDocPlugin : ImportSFDocPlugin {


    protected override void init() {
      docType = "СФ";
      // The dialog filter below looks for file names starting with this code, ON_AKT.
      code = "ON_AKT";
    }

    public override string getFileDialogFilter() {
      return "Файлы Актов|ON_AKT_*_" + engine.LocalOrganization.subjectIdentifier + "_*.xml";
    }

  }
}
