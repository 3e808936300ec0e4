using Courier.NET.engine;

namespace CourierPluginSF.standard_plugins.sf {
  /// <summary>
  /// Импорт документа АКТ - соответствует аналогичному простому документу СФ, но с измененными кодами формата!
  /// </summary>
  [CourierDocPlugin]
  public class ImportSFActDocPlugin : ImportSFDocPlugin {


    protected override void init() {
      docType = "СФ";
      // The code stays ON_AKT, while the dialog filter below looks for file names starting ON_ACT.
      code = "ON_AKT";
    }

    public override string getFileDialogFilter() {
      return "Файлы Актов|ON_ACT_*_" + engine.LocalOrganization.subjectIdentifier + "_*.xml";
    }

  }
}
