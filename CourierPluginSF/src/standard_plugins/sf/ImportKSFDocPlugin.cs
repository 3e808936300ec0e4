using Courier.NET.engine;

namespace CourierPluginSF.standard_plugins.sf {
  /// <summary>
  /// Импорт документа ИКСФ (корректировочного) - соответствует импорту простого документа СФ, но с измененным разбором файла!
  /// </summary>
  [CourierDocPlugin]
  public class ImportKSFDocPlugin : ImportSFDocPlugin {


    protected override void init() {
      docType = "СФ";
      code = "ON_KORSFAKT";
    }

    public override string getFileDialogFilter() {
      return "Файлы КСФ|ON_KORSFAKT_*_" + engine.LocalOrganization.subjectIdentifier + "_*.xml";
    }

    protected override void checkImportAvailability() {
      // This adds nothing; it runs the same duplicate-name and receiver checks as the base invoice
      // import.
      base.checkImportAvailability();
    }

  }
}
