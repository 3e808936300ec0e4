/*
 * Handles invoice-exchange documents: it defines the type, code and extended-state constants, and
 * adds the invoice-specific actions. Signing moves a document straight to CRYPTED. Two actions
 * launch the import of a repeat or corrected invoice with the current document as parent. A third
 * builds a refinement notice (DP_UVUTOCH) for an incoming invoice and sends it back to that
 * invoice's sender. isActionEnabled decides when each custom action applies, and
 * isActionAdvertised shows them only when enabled.
 */
using System;
using System.Text;
using System.Xml;
using Courier.NET.engine;
using Courier.NET.DB;
using MelveLin.util;
using Courier.NET.standard_actions;
using System.IO;
using MelveLin.GUI;

namespace CourierPluginSF.standard_plugins.sf {
  [CourierDocPlugin]
  public class SFDocPlugin : DefaultDocumentPlugin {

    // Коды типов документов
    public const string SF_DOC_TYPE = "СФ";

    // Входящие и исходящие документы со СФ
    public const string SF_UNFORMALIZEDDOC = "UNFORMALIZEDDOC";
    /// <summary>
    /// Document codes; the import plugins set the same values in their init.
    /// </summary>
    public const string SF_ONSFAKT = "ON_SFAKT";
    public const string SF_ACT = "ON_AKT";
    public const string SF_ONKORSFAKT = "ON_KORSFAKT";
    public const string SF_PDOTPR = "DP_PDOTPR";
    public const string SF_PDPOL = "DP_PDPOL";
    public const string SF_DP_UVUTOCH = "DP_UVUTOCH";

    public const string SF_DP_IZVPOL_DP_PDPOL = "DP_IZVPOL_DP_PDPOL";
    public const string DP_IZVPOL_DP_PDOTPR = "DP_IZVPOL_DP_PDOTPR";
    public const string SF_IZVPOL = "DP_IZVPOL_ON_SFAKT";
    public const string SF_DP_IZVPOL_DP_UVUTOCH = "DP_IZVPOL_DP_UVUTOCH";

    // Состояния документов (doc_ext_state)
    public const string DOCSTATE_SF_CREATED = "created";
    /// <summary>
    /// Extended-state values stored in doc_ext_state.
    /// </summary>
    public const string DOCSTATE_SF_TOSEND = "toSend";
    public const string DOCSTATE_SF_TOSEND_ERR = "toSend_err";
    public const string DOCSTATE_SF_DELIVERED = "delivered";
    public const string DOCSTATE_SF_ACCEPTEDEPET = "acceptedepet";
    public const string DOCSTATE_SF_REPEAT = "repeat";

    public const string DOCSTATE_SF_NEED_REPEATREPET = "need_repeatrepet";
    public const string DOCSTATE_SF_NEED_REPEATREPET_OK = "need_repeatrepet_ok";
    public const string DOCSTATE_SF_PROCESSING = "processing";
    public const string DOCSTATE_SF_REJECTED_NFD = "rejected_nfd";

    public const string DOCSTATE_SF_RECEIVED_POL = "received_pol";

    public const string DOCSTATE_SF_ACCEPTED_POL = "accepted_pol";
    public const string DOCSTATE_SF_NEED_REPEAT_POL = "need_repeat_pol";
    public const string DOCSTATE_SF_REPEAT_POL = "repeat_pol";
    public const string DOCSTATE_SF_PROCESSING_POL = "processing_pol";

    public const string DOCSTATE_SF_RECEIVED_POL_NFD = "received_pol_nfd";

    public const string DOCSTATE_SF_ACCEPTED_POL_NFD = "accepted_pol_nfd";
    public const string DOCSTATE_SF_REJECTED_POL_NFD = "rejected_pol_nfd";

    /// <summary>
    /// Only the first signature flag is allowed, and the documents can't be edited.
    /// </summary>
    protected override void init() {
      this.docType = SF_DOC_TYPE;
      permittedSignFlags = AttrParam.FLAG_SIGNED1;
      isEditApplicable = false;
    }

    /// <summary>
    /// After signing succeeds, the state moves straight to CRYPTED, the affected folder counters
    /// refresh, and the view moves to that folder.
    /// </summary>
    protected override bool performSignDoc() {
      if (!base.performSignDoc()) return false;
      document.updateDocState("CRYPTED");
      base.setHotCountFoldersToRefresh("DRAFT", "EDITING", "SIGNING", "SIGNED", "CRYPTED", "DRAFT_ALL");
      GoToFolder = "CRYPTED";
      return true;
    }

    private bool performCryptDoc() {
      document.updateDocState("CRYPTED");
      return true;
    }

    public override bool isActionEnabled(string actionName) {
      if (actionName.Equals("SF_REPEATREPET")) {
        // A repeat is allowed only for a sent document whose extended state asks for one.
        return document.docType == SF_DOC_TYPE && document.state == "SENT" && document.extState == SFDocPlugin.DOCSTATE_SF_NEED_REPEATREPET;
      } else if (actionName.Equals("SF_IMPORTKORR")) {
        return document.docType == SF_DOC_TYPE && document.state == "SENT";
      } else if (actionName.Equals("SF_REQUEST_REPEAT")) {
        // A refinement request applies only to incoming invoices or corrected invoices that are
        // PROCESSED or ANSWERED.
        if (document.docType == SF_DOC_TYPE && document.isIncoming)
          if (document.Code == SF_ONSFAKT || document.Code == SF_ONKORSFAKT) {
            return document.state == "PROCESSED" || document.state == "ANSWERED";
          }
        return false;
      } else
        return base.isActionEnabled(actionName);
    }

    public override bool isActionAdvertised(string actionName) {
      // Each custom action is listed only when isActionEnabled allows it.
      if (actionName.Equals("SF_REPEATREPET") || actionName.Equals("SF_REQUEST_REPEAT") || actionName.Equals("SF_IMPORTKORR")) {
        return isActionEnabled(actionName);
      } else
        return base.isActionAdvertised(actionName);
    }

    public override bool performAction(string actionName, string parameter, params object[] targets) {
      if (actionName.Equals("SF_REPEATREPET")) {
        var action = new StandardImportDocAction();
        action.parentDoc = document;
        // The type and code string picks the import plugin with matching docType and code, with
        // the current document as parent.
        return action.execute(engine, "СФ ON_SFAKT");
      } else if (actionName.Equals("SF_IMPORTKORR")) {
        var action = new StandardImportDocAction();
        action.parentDoc = document;
        return action.execute(engine, "СФ ON_KORSFAKT");
      } else if (actionName.Equals("SF_REQUEST_REPEAT")) {
        return createDPUtoch();
      } else
        return base.performAction(actionName, parameter, targets);
    }

    /// <summary>
    /// Создает Уведомление об уточнении (УВУТОЧ) для текущего документа, возвращает признак успеха.
    /// </summary>
    protected bool createDPUtoch() {
     // Builds the notice XML, creates a CHECKED document that goes from this document's receiver
     // to its sender, and stores the XML in the file store. It returns false only when the user
     // enters no text.
     var doc = new CourierDocument(engine.getDBConnection(), engine);
      var locGuid = generateDPUtochName();
      var spdp = new CourierPluginSF.standard_plugins.sf.doc.SFDPUtochDocument();

      var resolution = GenericArmGUI.getSimpleTextInputFromUser("Введите текст Уведомления об уточнении (суть претензии)", "", "");
      // Nothing is created when the text is empty or the prompt is cancelled.
      if (String.IsNullOrEmpty(resolution)) return false;

      spdp.RequestMessage = resolution;
      spdp.ReceivedDocName = document.description;
      spdp.Recipient = ExchangeSFDocPlugin.fillSFUchastEDOInfo(engine.LocalOrganization);
      spdp.Sender = ExchangeSFDocPlugin.fillSFAbonentInfo(document.sender);
      // A sender of type СерверСФ is marked as the EDO operator in the notice.
      if (document.sender.type.Equals("СерверСФ"))
        spdp.Sender.IsOperEDO = true;
      ExchangeSFDocPlugin.fillSignerInfo(spdp);
      fillExtraIvzInfo(spdp);
      spdp.receivedFileName = Path.GetFileNameWithoutExtension(document.filename);
      // The notice's file id is the generated name without .xml.
      spdp.idFile = Path.GetFileNameWithoutExtension(locGuid);

      // заполняем список ЭП-подписей
      var signs = document.getSignatures();
      foreach (var sign in signs) {
        spdp.receivedSignatures.Add(sign.File);
      }

      var xml = spdp.generateXml();

      // Sender and receiver are swapped relative to the received document, so the notice goes back
      // to its sender.
      doc.init(SF_DOC_TYPE, SF_DP_UVUTOCH, "", locGuid, "Уведомление об уточнении", document.receiverAbnId, document.senderAbnId, "CHECKED");
      doc.relatedDocId = document.Id;
      doc.relatedOriginalDocId = document.relatedOriginalDocId;
      doc.insert();

      var xmlH = doc.generateXmlHeaders();

      // The database content holds only the headers; the full notice XML goes to the file store as
      // Windows-1251 bytes.
      doc.insertDocContentXML(xmlH);
      engine.Filestore.writeFile(doc.Id, locGuid, XmlUtil.getXmlByteArray(xml, Encoding.GetEncoding(1251), false));
      return true;
    }

    private string generateDPUtochName() {
      // Builds DP_UVUTOCH_<sender id>_<local id>_<yyyyMMdd>_<guid>.xml; the GUID keeps names
      // unique within a day.
      return "DP_UVUTOCH_" + document.sender.subjectIdentifier + "_" + engine.LocalOrganization.subjectIdentifier + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + Guid.NewGuid().ToString()+ ".xml";
    }

    /// <summary>
    /// Parses the stored content of the current document as an invoice and copies its number, date
    /// and correction number and date into the notice.
    /// </summary>
    protected virtual void fillExtraIvzInfo(CourierPluginSF.standard_plugins.sf.doc.SFIzvPolDocument izv) {
      var fa = new CourierPluginSF.standard_plugins.sf.doc.SFAKTDocument();

      var xml = new XmlDocument();
      xml.Load(new MemoryStream(document.getDocContent()));

      fa.parse(xml);

      izv.SFNum = fa.SFNum;
      izv.SFDate = fa.SFDate;
      izv.SFNumCorr = fa.SFNumCorr;
      izv.SFDateCorr = fa.SFDateCorr;

    }


  }
}
