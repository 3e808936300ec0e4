/*
 * Imports an invoice XML file as an outgoing document, finding its recipient on the invoice
 * service from the file name or the buyer's tax numbers. import() drives the flow: it parses the
 * file, resolves the counterparty, runs the format check, rewrites the file's IDs for the chosen
 * recipient and shows the import dialog. It then stores the document record, its header XML and
 * the file bytes. The fields hr, recipient, content and origSFDoc are set along the way and read
 * by the later steps, so those steps must keep their order. When parentDocId is set, the import
 * becomes a refinement of that earlier document, which adds a receiver check and an "Уточнение"
 * header.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.standard_plugins;
using Courier.NET.standard_plugins.pfr;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.sf;
using MelveLin.util;
using MelveLin.mns;

namespace CourierPluginSF.standard_plugins.sf
{
  /// <summary>
  /// Плагин импорта документа Счет-Фактура из файла.
  /// </summary>
  [CourierDocPlugin]
  public class ImportSFDocPlugin : DefaultImportDocPlugin {

    /// <summary>
    /// Parser of the current input file, set by parseInputFile; the recipient lookup and
    /// generateXmlContent read its sender, recipient, number and date fields.
    /// </summary>
    protected SFFileParser hr;
    /// <summary>
    /// Collects every counterparty found on the server for the buyer's INN/KPP; with more than one,
    /// the user must pick.
    /// </summary>
    protected List<CourierAbonent> contragents = new List<CourierAbonent>();

    /// <summary>
    /// Описание документа
    /// </summary>
    protected string description;

    protected bool fixSFFileNeeded = false;

    /// <summary>
    /// Признак того, что просмотр формы нужно блокировать
    /// </summary>
    protected bool isPreviewDocEnabled = true;

    /// <summary>
    /// Set only when parentDocId is given; its receiver, relations and file name drive the
    /// refinement rules.
    /// </summary>
    private CourierDocument origSFDoc = null;

    protected override void init() {
      docType = "СФ";
      code = "ON_SFAKT";
    }

    /// <summary>
    /// Returns false when the user cancels or no recipients fit. Errors in lookup, parsing or the
    /// format check are thrown instead.
    /// </summary>
    public override bool import(string filename) {
      silentMode = engine.getSetting("Debug", "SilentImport").Equals("true", StringComparison.OrdinalIgnoreCase);
      noFLKMode = engine.getSetting("Debug", "NoFLC").Equals("true", StringComparison.OrdinalIgnoreCase);

      GenericArmGUI.showProgressForm("Проверка документов", -1);
      GenericArmGUI.hideProgressForm();

      checkRecipientEmailDomain = false;

      // A parent id makes this import a refinement of an existing document, loaded here so later
      // steps can compare against it.
      if (parentDocId != null) {
        origSFDoc = new CourierDocument();
        origSFDoc.getById(parentDocId.Value);
      }

      using (var form = new DefaultImportDocForm()) {
        docstr = null;
        form.plugin = this;
        form.MsgTextBox.BackColor = System.Drawing.Color.BlanchedAlmond;
        form.Text = "Импорт файлов Счетов-Фактур";
        form.SetEnableViewFormLink = isPreviewDocEnabled;


        // The raw bytes stay in the content field; generateInternalFileName later replaces them
        // with the rewritten XML that is previewed and stored.
        content = File.ReadAllBytes(filename);

        // Must run before the lookup below, which reads hr.Recipient.
        parseInputFile(filename, content);

        // контроль контрагента входного документа на сервере СФ (по ИДПОЛ/ИДОТПР и др. данным)
        var sfSu = new SFServiceUtil(engine);
        sfSu.ServiceURL = engine.getSetting("SF", "ServiceURL");

        // The third "_" part of the file name is the recipient's subject id, or the IDPOL
        // placeholder when only the buyer's INN/KPP is known. For a name like
        // ON_SFAKT_IDPOL_A_B.xml, fname[2] is "IDPOL".
        var fname = Path.GetFileNameWithoutExtension(filename).Split("_".ToCharArray());
        var subjIdentifier = fname[2];
        if (subjIdentifier == "IDPOL") {
          var contrAbns = sfSu.findContragentOnServer(hr.Recipient.INN, hr.Recipient.KPP);
          // The INN-only retry happens only when INN+KPP finds nothing and the file has a KPP. The
          // user is warned because an INN alone can match other branches.
          if ((contrAbns == null || contrAbns.Length == 0) && !string.IsNullOrEmpty(hr.Recipient.KPP)) {
            GenericArmGUI.getInstance().showWarningMessage("Не удалось найти организацию на сервере СЭД СФ по ИНН и КПП, пытаемся найти только по ИНН (обязательно проконтролируйте выбранного контрагента-получателя)!");
            contrAbns = sfSu.findContragentOnServer(hr.Recipient.INN, "");
          }

          if (contrAbns == null || contrAbns.Length == 0)
            throw new Exception("Не удалось найти абонента для указанных в файле ИНН и КПП контрагента!");
          if (contrAbns.Length > 1) {
            // Вычислили две и более организаций на сервере СЭД СФ... 
            GenericArmGUI.getInstance().showWarningMessage("Найдено более одного контрагента-получателя по реквизитам ИНН/КПП!\r\nОбязательно проконтролируйте, что в списке получателей выбран нужный!");
          }

          // Each server id is refreshed into a local abonent; any id that can't be resolved aborts
          // the whole import.
          foreach (var abnid in contrAbns) {
            recipient = sfSu.updateContragentInfoFromServer(abnid);
            if (recipient == null) throw new Exception("Не найден абонент по идентификатору " + abnid);
            contragents.Add(recipient);
          }
          // The first match is the default and stays the recipient when it is the only one.
          recipient = contragents[0];
          fixSFFileNeeded = true;
        } else {
          // With a real subject id in the name, exactly one abonent is looked up and no choice is
          // offered.
          recipient = sfSu.updateContragentInfoFromServer(subjIdentifier);
          if (recipient == null) throw new Exception("Не найден абонент по идентификатору " + subjIdentifier);
        }

        // Only the IDPOL branch can fill contragents, so only that path can ask the user to
        // choose.
        if (contragents.Count > 1) {
          recipient = selectContragent();
          if (recipient == null) throw new Exception("Вы не указали контрагента!");
        }

        sfSu.openClient();
        var rcpts = fillRecipientsList(form.RcptBox);
        if (rcpts.Count == 0) {
          engine.getGUI().showErrorMessage("Не найдено абонентов для такого типа сообщений!");
          return false;
        }

        // FLC
        if (!checkFormat(filename, content))
          throw new Exception("Файл не прошел форматно-логический контроль!");

        // Needs the final recipient, because the IDPOL placeholder in the name and the XML IDs are
        // replaced with its subject id.
        internalName = generateInternalFileName(filename);
        form.FileNameBox.Text = internalName;
        // Decoded as Windows-1251 from the rewritten bytes, so the preview shows the XML that will
        // be stored.
        if (docstr == null) docstr = Encoding.GetEncoding(1251).GetString(content);
        // A text longer than 4096 chars is cut; for example, 10000 chars show the first 4096 plus
        // a note.
        form.MsgTextBox.Text = (docstr.Length > 4096) ? docstr.Substring(0, 4096) + "\r\n[Выведены первые 4кб файла]" : docstr;
        form.SubjectBox.Text = generateDescription();

        if (form.ShowDialog() != DialogResult.OK) {
          return false;
        }

        // Errors come from runChecker; with NoFLC set, the check is skipped and errors is not set
        // here.
        var checkOk = errors == null || errors.Count == 0;

        document = new CourierDocument(engine.getDBConnection(), engine);
        // The stored code comes from the first two name parts, e.g. ON_KORSFAKT_... gives
        // "ON_KORSFAKT", so the subclasses' file names set it.
        code = fname[0] + "_" + fname[1];
        // The receiver is whatever entry is selected in the dialog's recipient box, not
        // necessarily the recipient field.
        document.init(docType, code, version, internalName, form.SubjectBox.Text, engine.LocalOrganization.Id, rcpts[form.RcptBox.SelectedIndex].Id, checkOk ? "CHECKED" : "DRAFT");
        // если импортируем документ-уточнение СФ, то ему проставлялось связанный документ на основной СФ, но для связанного документа...
        // то что связанный - было отражено другим документом-претензией на УСФ, поэтому поставить Related = Исходный
        if (origSFDoc != null) {
          // A refinement takes over the original's relation links instead of pointing at the
          // original itself.
          document.relatedDocId = origSFDoc.relatedDocId;
          document.relatedOriginalDocId = origSFDoc.relatedOriginalDocId;
        }
        document.description = form.SubjectBox.Text.Trim();
        document.GUID = TextUtils.getGUIDNoDashes();

        // Проверка, что документ с таким именем файла еще не импортирован
        try {
          // Runs after init so document.receiverAbnId is known for the refinement check, and
          // before insert so nothing is saved when a duplicate is found.
          checkImportAvailability();
        } catch (ImportCancelException) {
          return false;
        }

        // The record is inserted first; the XML content is then built from it and attached.
        document.insert();
        var xml = generateXmlContent();
        var parentNode = document.getDocumentXmlNode(xml);
        if (!document.insertDocContentXML(xml)) return false;

        document.update();
        document.addDocHistoryItem("INFO", "IMPORT", "Документ импортирован из файла " + filename);
        if (!checkOk)
          document.addDocHistoryItem("WARN", "CHECK", "Импортированный документ не прошел форматно-логический контроль!");
        if (origSFDoc != null) {
          document.addDocHistoryItem("INFO", "IMPORT", "Документ является уточнением к " + origSFDoc.filename);
        }


        var fs = CourierEngine.Instance.getFileStore();
        engine.getGUI().MainFoldersTree.refreshHotCount(new string[] { "DRAFT", "DRAFT_ALL" });
        engine.getGUI().lastSelectedDocId = document.Id;

        // Writes the rewritten bytes under the new document id, using the internal file name.
        fs.writeFile(document.Id, internalName, content);
        return true;
      }

    }

    public override void showPrintForm(string filename, byte[] content) {
      try {
        MNSFileViewerUtil.viewXMLMNSFile(internalName, content, true);
      } catch (Exception e) {
        GenericArmGUI.getInstance().showErrorMessage("Ошибка просмотра печатной формы", e);
      }
    }


    /// <summary>
    /// Открывает окно для выбора контрагента из списка и возвращает его, если процедура выбора была выполнена успешно.
    /// </summary>
    /// <returns></returns>
    private CourierAbonent selectContragent() {
      // Shows code, KPP, name and subject id for each candidate. The abonent travels in the item's
      // Tag, and a null result (nothing picked) makes import throw.
      using (var form = new SelectListItemForm()) {
        form.fillColumns(new string[] { "ИНН", "КПП", "Наименование", "Ид-р субъекта" });

        foreach (CourierAbonent abn in contragents) {
          var li = new ListViewItem(abn.code);
          li.SubItems.Add(abn.getExtProperty("КПП"));
          li.SubItems.Add(abn.Name);
          li.SubItems.Add(abn.subjectIdentifier);
          li.Tag = abn;
          form.list.Items.Add(li);
        }

        return form.selectItem() as CourierAbonent;
      }
    }

    /// <summary>
    /// Copies the parsed header fields onto the document's root node; addExtraHeaders is the hook
    /// for subclasses to add more.
    /// </summary>
    protected override XmlDocument generateXmlContent() {
      XmlDocument xml = document.generateXmlHeaders();
      var root = document.getDocumentXmlNode(xml);

      // Некоторые из этих аттрибутов заполняются при импорте здесь, связанные с требованиями
      // по отображению внутреннего представления с новым СФ
      // другие используются для поиска при выгрузке, возможно перечень этих аттрибутов будет изменен
      // после обновления функциональности выгрузки.
      XmlUtil.setAttrValue(root, "ИНННП", hr.Sender.INN);
      XmlUtil.setAttrValue(root, "КПП", hr.Sender.KPP);
      XmlUtil.setAttrValue(root, "КНД", hr.KND);
      XmlUtil.setAttrValue(root, "Версия", hr.Version);
      XmlUtil.setAttrValue(root, "НомерСчФ", hr.DocNumber);
      XmlUtil.setAttrValue(root, "НомерКСчФ", hr.KSFDocNumber);

      XmlUtil.setAttrValue(root, "ДатаСчФ", hr.DocDate);
      XmlUtil.setAttrValue(root, "ДатаКСчФ", hr.KSFDocDate);

      // Marks a refinement with the original document's file name.
      if (origSFDoc != null) {
        XmlUtil.setAttrValue(root, "Уточнение", origSFDoc.filename);
      }

      return addExtraHeaders(xml);
    }

    protected virtual XmlDocument addExtraHeaders(XmlDocument xml) {
      return xml;
    }

    /// <summary>
    /// A single-item list holding the recipient resolved during import.
    /// </summary>
    public override List<CourierAbonent> getAvailableRecipients() {
      return new List<CourierAbonent> { recipient };
    }

    /// <summary>
    /// Returns false only when errors were found and the user would not ignore them; with NoFLC set
    /// it always returns true.
    /// </summary>
    protected virtual bool checkFormat(string filename, byte[] content) {
      GenericArmGUI.showProgressForm("Проверка документа", -1);

      if (!noFLKMode) {

        runChecker(Path.GetFileName(filename), content);

        if (errors != null && errors.Count > 0)
          if (!askToIgnoreErrors(errors, content, "")) return false;
      }
      return true;
    }

    /// <summary>
    /// The checker runs asynchronously. The loop polls CheckCompleted every 50 ms and pumps UI
    /// messages with DoEvents so the window keeps responding.
    /// </summary>
    protected virtual void runChecker(string filename, byte[] content) {
      GenericArmGUI.showProgressForm("Чтение и проверка файла", -1);
      var parser = engine.getMNSFileParser();
      parser.checkXMLFile(filename, content, "", null);

      while (!parser.CheckCompleted) {
        Application.DoEvents();
        System.Threading.Thread.Sleep(50);
      }

      errors = parser.Errors;
      GenericArmGUI.hideProgressForm();
    }


    /// <summary>
    /// Генерирует имя документа, основанное на прочих атрибутах документа.
    /// </summary>
    /// <param name="filename">Имя входного файла</param>
    /// <returns></returns>
    protected override string generateInternalFileName(string filename) {

      // With recipient subject id R, "ON_SFAKT_IDPOL_A_B.xml" becomes "ON_SFAKT_R_A_B.xml"; a name
      // without IDPOL is kept.
      filename = Path.GetFileName(filename);

      filename = filename.Replace("IDPOL", recipient.subjectIdentifier);

      //Подменяем в XML-е ИдФайл и ИдПок, заменяя их из значений в имени файла!

      string s = Encoding.GetEncoding(1251).GetString(content);
      var doc = new XmlDocument();
      doc.LoadXml(s);

      // ИдФайл inside the XML is set to the new name without extension, so the file and its
      // content name agree.
      XmlUtil.setAttrValue(doc.GetElementsByTagName("Файл")[0], "ИдФайл", Path.GetFileNameWithoutExtension(filename));
      XmlUtil.setAttrValue(doc.GetElementsByTagName("СвУчДокОбор")[0], "ИдПок", recipient.subjectIdentifier);

      // Assigns the content field, not a local, so the rewritten bytes replace the ones read from
      // disk.
      content = XmlUtil.getXmlByteArray(doc, Encoding.GetEncoding(1251), false);
      return filename;
    }

    protected override void checkImportAvailability() {
      // Only purged rows are ignored, so a same-named document that is only in the recycle bin
      // still blocks the import.
      int c = DBHelper.executeScalar<int>("select count(*) from DOCS where DOC_FILENAME=@param1 and DOC_PURGED=CAST(0 as bit)", internalName);
      if (c > 0) {
        throw new Exception("Документ с таким именем файла уже импортирован в программу.\r\nВ случае, если уже импортированный файл еще не отправлен или не получен ответ - доведите документооборот до конца.\r\nЕсли он удален в корзину, чтобы импортировать новую версию - удалите его из корзины (невосстановимо)\r\nЕсли же файл был отвергнут в НО, то попытайтесь заново выгрузить его из программы подготовки - это приведет к генерации нового имени/ИдФайл.");
      }

      if (origSFDoc != null) {
        // A refinement must go to the same receiver as the document it refines.
        if (origSFDoc.receiverAbnId != document.receiverAbnId)
          throw new Exception("Несовпадение получателей Счета-Фактуры - уточнение всегда должно отправляться тому же получателю!");
      }
    }

    protected virtual void parseInputFile(string filename, byte[] content) {
            hr = new SFFileParser(filename, content);
      // The seller's INN in the file must equal the local organization's code, or parsing fails
      // the import.
      if (hr.Sender.INN != engine.LocalOrganization.code)
        throw new Exception("ИНН отправителя (продавца) в документе " + hr.Sender.INN + " не равен Вашему ИНН в настройках организации " + engine.LocalOrganization.code);
    }

    public override Type getFileParsingFilterType() {
      var parser = new SFParsingFilterPlugin();
      return parser.GetType();
    }

    public override string getFileDialogFilter() {
      return "Файлы Счетов-Фактур|ON_SFAKT_*_" + engine.LocalOrganization.subjectIdentifier + "_*.xml";
    }

    public override string getXmlContent() {
      return "";
    }

    /// <summary>
    /// Only abonents of type КлиентСФ can use this plugin.
    /// </summary>
    public override bool isAvailableForAbonent(CourierAbonent abn, out string errorMessage) {
      errorMessage = "";
      return abn.type.Equals("КлиентСФ");
    }

    /// <summary>
    /// Recipients are counterparties of type КонтрагентСФ that are neither deleted nor blocked.
    /// </summary>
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
    /// Генерирует комментарий по умолчанию с учетом того, что документ по СФ уточняющий или нет.
    /// </summary>
    /// <returns></returns>
    protected virtual string generateDescription() {
      // The default subject names the original file for a refinement.
      if (origSFDoc != null)
        return "Уточнение СФ на " + origSFDoc.filename;
      else
        return "Счета-фактуры";
    }

    /// <summary>
    /// The first recipient in the list is preselected when there is one.
    /// </summary>
    protected override void chooseDefaultRecipient(ComboBox combo) {
      if (rcpts.Count > 0) combo.SelectedIndex = 0;
    }

  }
}
