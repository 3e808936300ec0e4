/*
 * Handles an incoming refusal of a reconciliation (code Отказ). processMainDoc parses the main
 * document into izv. updateOriginalDocState then logs izv.Comment in the original document's
 * history, applies the REJECTED external state through the priority-based update, and writes izv's
 * headers into the internal document.
 */
using Courier.NET.engine;
using Courier.NET.DB;
using MelveLin.transport;
using CourierPluginSverka.documents;
using MelveLin.util;
using System.Xml;

namespace CourierPluginSverka.plugins.exchange {
    [CourierDocPlugin]
    public class SverkaDenialExchangePlugin : SverkaExchangeIncomingDocPlugin {

        /// <summary>
        /// Set in processMainDoc and read in updateOriginalDocState, so a main document must be
        /// processed before the original's state is updated.
        /// </summary>
        protected SverkaDenialXmlDocument izv;

        protected override void init() {
            base.init();
            code = "Отказ";
            transactionType = "РезультатПриемаПриглашениеУС";
            transactionTypeCode = "04";
            mainDocType = "уведомлениеОбОтказе";
            mainDocTypeCode = "06";
        }

        protected override void processMainDoc(UniFormDocument uniDoc) {
            base.processMainDoc(uniDoc);
            ComitaLogger.info("Обрабатываем отказ от сверки...");
            izv = new SverkaDenialXmlDocument();
            izv.parse(uniDoc.DocContent);
        }

        protected override void updateOriginalDocState() {
            originalDocument.addDocHistoryItem("WARN", "MAIL", "Получен отказ от сверки. " + izv.Comment);
            originalDocument.updateExtStateByPriority("REJECTED", SverkaDocPlugin.getStatePriority, true);
            XmlNode internalDocXmlNode = document.getDocumentXmlNode();
            izv.addXmlHeaders(document, internalDocXmlNode);
            document.updateDocContentXML(internalDocXmlNode.OwnerDocument);
        }
    }
}
