/*
 * Handles an incoming error message in the Сверка exchange. init marks it as a service message
 * that needs no confirmation and no original document. parseMainDocument copies the error text and
 * code into headers of the internal document and embeds the whole error XML.
 * updateOriginalDocState then adds that text to errorMsgForIncoming and, when an original document
 * is linked, writes an ERROR history entry naming the file found by getErrorFileName.
 */
using System;
using Courier.NET.engine;
using Courier.NET.DB;
using MelveLin.transport;
using System.IO;
using System.Xml;
using MelveLin.util;
using MelveLin.engine;

namespace CourierPluginSverka.plugins.exchange
{
    [CourierDocPlugin]
    public class ExchangeErrorDocPlugin : SverkaExchangeIncomingDocPlugin
    {
        /// <summary>
        /// Set by parseMainDocument and read by updateOriginalDocState, so it stays empty if the
        /// latter runs first.
        /// </summary>
        protected string errorDescription = "";

        protected override void init() {
            base.init();
            code = "Ошибка";
            mainDocType = "сообщениеОбОшибке";
            isServiceMsg = true;
            isConfirmationNeeded = false;
            exchangeTypeCode = "07";
            transactionType = "СообщениеОбОшибке";
            transactionTypeCode = "01";
            mainDocTypeCode = "01";
            originalDocNeeded = false;
        }

        /// <summary>
        /// Returns the исходноеИмяФайла attribute of the first документ element in the attached
        /// описаниеОшибочногоПакета document. When that document or element is absent, the
        /// placeholder is returned. Any exception, such as a missing attribute or unreadable XML,
        /// is logged as a warning and also yields the placeholder.
        /// </summary>
        protected string getErrorFileName(UniFormatContainer container) {
            string result = "[Не определено]";
            try {
                container.decompressAllDocs();
                IUniFormDocument descDoc = container.getDocByType("описаниеОшибочногоПакета");
                if (descDoc != null) {
                    XmlDocument descXml = new XmlDocument();
                    descXml.Load(new MemoryStream(descDoc.DocContent));
                    XmlNodeList docList = descXml.GetElementsByTagName("документ");
                    if (docList.Count > 0) {
                        result = docList[0].Attributes["исходноеИмяФайла"].Value;
                        ComitaLogger.info("Считаем исходным именем файла первое упомянутое в описании ошибочного пакета: " + result);
                    }
                }
            }catch(Exception e) {
                ComitaLogger.warn("Ошибка при попытке более точного связывания с исходным файлом по приложенному описанию исходного пакета: " + e.Message);
            }
            return result;
        }

        protected override void parseMainDocument() {
            XmlDocument mainXml = XmlUtil.loadFromBytes(mainUniDocument.DocContent);
            string docXml = document.getDocContentXML();
            XmlDocument internalXml = new XmlDocument();
            internalXml.LoadXml(docXml);
            XmlNode docXmlNode = document.getDocumentXmlNode(internalXml);
            ComitaLogger.info("Содержимое сообщения об ошибке:\r\n" + mainXml.OuterXml);
            XmlNode descNode = mainXml.SelectSingleNode("/ошибка/описание");
            errorDescription = descNode.InnerText;
            document.addXmlDocHeader(docXmlNode, "описание", descNode.InnerText, true);
            descNode = mainXml.SelectSingleNode("/ошибка/кодОшибки");
            document.addXmlDocHeader(docXmlNode, "кодОшибки", descNode.InnerText, true);
            XmlNode container = XmlUtil.AppendNode(docXmlNode, "Содержимое", "");
            // The whole error XML is copied in as markup, so the internal document keeps the full
            // message next to the extracted headers.
            container.InnerXml = mainXml.DocumentElement.OuterXml;
            document.updateDocContentXML(internalXml);
        }

        protected override bool isMainDoc(UniFormDocument uniDoc) {
            return uniDoc.DocType == "сообщениеОбОшибке";
        }

        protected override void updateOriginalDocState() {
            errorMsgForIncoming += @"Принято сообщение об ошибке (см. связанные): " + errorDescription + @"
";
            // errorMsgForIncoming is extended even when no original document is linked; only the
            // history entry needs one.
            if (originalDocument == null)
                return;
            originalDocument.addDocHistoryItem("ERROR", "MAIL", "Отправленный документ '" + getErrorFileName(incomingContainer) + "' отвергнут получателем!");
        }

        public override bool processIncoming(MelveLin.transport.UniFormatContainer container) {
            return base.processIncoming(container);
        }

        /// <summary>
        /// Overridden with an empty body, so signature flags of the incoming parts are not checked
        /// for error messages.
        /// </summary>
        protected override void checkSignFlags(UniFormDocument uniDoc, bool isMainDoc) {
            return;
        }
    }
}
