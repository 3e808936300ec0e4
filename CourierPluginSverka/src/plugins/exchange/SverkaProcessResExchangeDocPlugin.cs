/*
 * Handles an incoming результатСверки, which requires confirmation. processMainDoc parses it into
 * vyp and copies its headers into the internal document. updateOriginalDocState then uses the
 * number of errors in vyp to choose both the history level and the external state of the original
 * document.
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
    public class SverkaProcessResExchangeDocPlugin : SverkaExchangeIncomingDocPlugin {

        /// <summary>
        /// Filled by processMainDoc; updateOriginalDocState reads vyp.errors, so it must be set
        /// first.
        /// </summary>
        private SverkaResultXmlDocument vyp;

        protected override void init() {
            base.init();
            code = "Результат";
            isConfirmationNeeded = true;
            transactionType = "РезультатСверкиИС";
            transactionTypeCode = "06";
            mainDocType = "результатСверки";
            mainDocTypeCode = "08";
        }

        protected override bool isMainDoc(UniFormDocument uniDoc) {
            return uniDoc.DocType == "результатСверки";
        }

        protected override void processMainDoc(UniFormDocument uniDoc) {
            base.processMainDoc(uniDoc);
            ComitaLogger.info("Обрабатываем полученную сверку...");
            vyp = new SverkaResultXmlDocument();
            vyp.parse(uniDoc.DocContent);
            XmlNode internalDocXmlNode = document.getDocumentXmlNode();
            vyp.addXmlHeaders(document, internalDocXmlNode);
            document.updateDocContentXML(internalDocXmlNode.OwnerDocument);
        }

        protected override void updateOriginalDocState() {
            bool errorsFree = vyp.errors.Count == 0;
            if(errorsFree) {
                originalDocument.addDocHistoryItem("INFO", "MAIL", "Получена сверка (нет расхождений)");
            }else {
                originalDocument.addDocHistoryItem("WARN", "MAIL", "Получена сверка (ЕСТЬ РАСХОЖДЕНИЯ)");
            }
            // An empty error list gives EOD_OK and any error gives EOD_UU. Either state is applied
            // through updateExtStateByPriority with SverkaDocPlugin.getStatePriority.
            originalDocument.updateExtStateByPriority(errorsFree ? "EOD_OK" : "EOD_UU", SverkaDocPlugin.getStatePriority, true);
        }
    }
}
