/*
 * Imports any file as an unstructured document. The subject, number, text, type and counterparty
 * come from an edit dialog instead of from parsing the file. A duplicate-name check runs before
 * the dialog. After the user confirms, the document record, a small header XML with the number and
 * text, and the raw file bytes are stored. A document selected in the main window is offered as
 * parent and, when the user asks for a link, its relations are copied.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.standard_plugins.pfr;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;

namespace CourierPluginSF.standard_plugins.sf {
  [CourierDocPlugin]
  public class ImportSFOfficeDocPlugin : DefaultImportDocPlugin {

    /// <summary>
    /// Описание документа
    /// </summary>
    protected string description;
    protected List<CourierAbonent> contragents = new List<CourierAbonent>();


    protected override void init() {
      docType = "СФ";
      code = "UNFORMALIZEDDOC";
    }

    /// <summary>
    /// Returns false on cancel, on a duplicate name or when storing the XML content fails.
    /// </summary>
    public override bool import(string filename) {

      silentMode = engine.getSetting("Debug", "SilentImport").Equals("true", StringComparison.OrdinalIgnoreCase);

      // internalName is set from this file before the duplicate-name check runs.
      internalName = Path.GetFileName(filename);
      // This check is the inherited one; ImportCancelException ends the import quietly.
      try {
        checkImportAvailability();
      } catch (ImportCancelException) {
        return false;
      }
      GenericArmGUI.hideProgressForm();
      checkRecipientEmailDomain = false;

      var form = new SFDocEditForm();
      try {
        form.FullFileName = filename;
        internalName = Path.GetFileName(filename);
        // The document selected in the main window becomes the dialog's parent candidate.
        var selectedDoc = GenericArmGUI.getInstance().getSelectedDocument();
        if (selectedDoc != null) form.ParentDoc = selectedDoc as CourierDocument;

        // No format check runs here, so errors is cleared before it decides between
        // CHECKED and DRAFT.
        errors = null;
        content = File.ReadAllBytes(filename);

        if (form.ShowDialog() != DialogResult.OK) {
          return false;
        }

        var checkOk = errors == null || errors.Count == 0;

        document = new CourierDocument(engine.getDBConnection(), engine);
        // Index 0 gives ACT, 1 gives NOTE and 2 gives UNFORMALIZEDDOC; any other index keeps the
        // code already set.
        switch (form.DocTypeBox.SelectedIndex) {
          case 0: code = "ACT";
            break;
          case 1: code = "NOTE";
            break;
          case 2: code = "UNFORMALIZEDDOC";
            break;
        }
        // The receiver is the counterparty chosen in the dialog.
        document.init(docType, code, version, internalName, form.SubjectEdit.Text, engine.LocalOrganization.Id, form.Contragent.Id, checkOk ? "CHECKED" : "DRAFT");
        document.description = form.SubjectEdit.Text.Trim();
        document.GUID = TextUtils.getGUIDNoDashes();
        // Relations are copied only when the user ticked the link box and a document was selected.
        if (selectedDoc != null && form.CreateDocLinkBox.Checked)
        {
            document.relatedDocId = selectedDoc.relatedDocId;
            document.relatedOriginalDocId = selectedDoc.relatedOriginalDocId;
        }

        document.insert();
        var xml = generateXmlContent(form);
        var parentNode = document.getDocumentXmlNode(xml);
        // By this point the record is already inserted; a failure here only returns false.
        if (!document.insertDocContentXML(xml)) return false;

        document.update();
        document.addDocHistoryItem("INFO", "IMPORT", "Документ импортирован из файла " + filename);
        if (!checkOk)
          document.addDocHistoryItem("WARN", "CHECK", "Импортированный документ не прошел форматно-логический контроль!");

        var fs = CourierEngine.Instance.getFileStore();
        engine.getGUI().MainFoldersTree.refreshHotCount(new string[] { "DRAFT", "DRAFT_ALL" });
        engine.getGUI().lastSelectedDocId = document.Id;

        fs.writeFile(document.Id, internalName, content);
        return true;
      } finally {
        if (form != null)
          form.Dispose();
      }

    }

    /// <summary>
    /// Writes the dialog's number and text onto the document's root node before the subclass hook.
    /// </summary>
    protected virtual XmlDocument generateXmlContent(SFDocEditForm cdf) {
      XmlDocument xml = document.generateXmlHeaders();
      var root = document.getDocumentXmlNode(xml);

      XmlUtil.setAttrValue(root, "Номер", cdf.NumEdit.Text);
      XmlUtil.setAttrValue(root, "Текст", cdf.MsgTextEdit.Text);

      return addExtraHeaders(xml);
    }

    protected virtual XmlDocument addExtraHeaders(XmlDocument xml) {
      return xml;
    }

    /// <summary>
    /// Any file type is accepted.
    /// </summary>
    public override string getFileDialogFilter() {
      return "Неформализованные документы|*.*";
    }

    public override string getXmlContent() {
      return "";
    }

    public override bool isAvailableForAbonent(CourierAbonent abn, out string errorMessage) {
      errorMessage = "";
      return abn.type.Equals("КлиентСФ");
    }

    protected override string getTargetAbonentsQuery() {
      return "ABN_TYPE='КонтрагентСФ' AND ABN_DELETED=" + engine.dbAdapter.SQLFALSE + " AND ABN_BLOCKED=" + engine.dbAdapter.SQLFALSE;
    }

    /// <summary>
    /// Проверяет правильность типов приложенных вложений, сгенерированных при выгрузке передаточного документа.
    /// </summary>
    /// <param name="types"></param>
    protected virtual void checkAttTypes(Dictionary<string, int> types, string first) {
    }

    /// <summary>
    /// Генерирует комментарий по умолчанию для неформализованного документа.
    /// </summary>
    /// <returns></returns>
    protected virtual string generateDescription() {
      return "Неформализованный документ СФ ";
    }

    protected override void chooseDefaultRecipient(ComboBox combo) {
      if (rcpts.Count > 0) combo.SelectedIndex = 0;
    }

  }
}
