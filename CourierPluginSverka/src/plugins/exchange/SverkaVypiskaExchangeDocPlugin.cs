/*
 * Handles an incoming выписка in the Сверка exchange. processMainDoc parses it into a
 * VypiskaXmlDocument and writes its headers into the internal document. updateOriginalDocState
 * adds an INFO history entry to the original document and applies the VYPISKA_RCVD state through
 * the priority-based update.
 */
using Courier.NET.DB;
using MelveLin.transport;
using Courier.NET.engine;
using CourierPluginSverka.util;
using CourierPluginSverka.documents;
using MelveLin.util;
using System.Xml;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using MelveLin.engine;

namespace CourierPluginSverka.plugins.exchange {
    [CourierDocPlugin]
    public class SverkaVypiskaExchangeDocPlugin : SverkaExchangeIncomingDocPlugin {

        private VypiskaXmlDocument vyp;

        protected override void init()
        {
            base.init();
            code = "Выписка";
            transactionType = "РезультатОбработкиПриглашениеУС";
            transactionTypeCode = "05";
            mainDocType = "выписка";
            mainDocTypeCode = "09";
        }

        /// <summary>
        /// Here the выписка itself is the main document and is recognised by DocType alone, unlike
        /// the invitation plugin, where it is an attachment.
        /// </summary>
        protected override bool isMainDoc(UniFormDocument uniDoc) {
            return uniDoc.DocType == "выписка";
        }

        /// <summary>
        /// base.processMainDoc runs first; the document node is then read afresh from document
        /// before the headers are added and saved.
        /// </summary>
        protected override void processMainDoc(UniFormDocument uniDoc) {
            base.processMainDoc(uniDoc);
            ComitaLogger.info("Обрабатываем полученную выписку...");
            vyp = new VypiskaXmlDocument();
            vyp.parse(uniDoc.DocContent);
            XmlNode internalDocXmlNode = document.getDocumentXmlNode();
            vyp.addXmlHeaders(document, internalDocXmlNode);
            document.updateDocContentXML(internalDocXmlNode.OwnerDocument);
        }

        protected override void updateOriginalDocState() {
            originalDocument.addDocHistoryItem("INFO", "MAIL", "Получена выписка");
            originalDocument.updateExtStateByPriority("VYPISKA_RCVD", SverkaDocPlugin.getStatePriority, true);
        }
    }
}
