/*
 * Handles the incoming consent ("Согласие") to a reconciliation invitation, with transaction code
 * "04" and main document type "уведомлениеОСогласии" (code "05"). processMainDoc parses the
 * consent into izv. updateOriginalDocState then reads izv, so it depends on processMainDoc having
 * run first. It logs the consent comment in the original document's history, raises that
 * document's external state to ACCEPTED and copies the consent headers into this document's XML.
 */
using System.Xml;
using System.Windows.Forms;
using MelveLin.engine;
using MelveLin.util;
using MelveLin.GUI;
using MelveLin.mns;
using MelveLin.transport;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using CourierNETLib;
using CourierPluginSverka.documents;
using CourierPluginSverka.util;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;

namespace CourierPluginSverka.plugins.exchange
{
    [CourierDocPlugin]
    public class SverkaAgreementExchangePlugin : SverkaExchangeIncomingDocPlugin
    {
        protected override void init()
        {
            base.init();

            code = "Согласие";
            transactionType = "РезультатПриемаПриглашениеУС";
			transactionTypeCode = "04";

            mainDocType = "уведомлениеОСогласии";
            mainDocTypeCode = "05";
        }

        /// <summary>
        /// Set by processMainDoc and read by updateOriginalDocState; it stays null until a main
        /// document has been processed.
        /// </summary>
        protected SverkaAgreementXmlDocument izv = null;

        protected override void processMainDoc(UniFormDocument uniDoc)
        {
            base.processMainDoc(uniDoc);

            izv = new SverkaAgreementXmlDocument();
            ComitaLogger.info("Обрабатываем согласие на сверку...");
            izv.parse(uniDoc.DocContent);
        }

        protected override void updateOriginalDocState()
        {
            originalDocument.addDocHistoryItem("INFO", "MAIL", "Получено согласие на сверку. " + izv.Comment);
            // The state is passed together with SverkaDocPlugin.getStatePriority as the priority
            // function.
            originalDocument.updateExtStateByPriority("ACCEPTED", SverkaDocPlugin.getStatePriority, true);

            XmlNode documentXmlNode = document.getDocumentXmlNode();
            // Headers are written into the document node, then its owning XmlDocument is saved
            // back as the new content.
            izv.addXmlHeaders(document, documentXmlNode);
            document.updateDocContentXML(documentXmlNode.OwnerDocument);

        }
    }
}
