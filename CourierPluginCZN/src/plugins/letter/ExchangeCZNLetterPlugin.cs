/*
 * Handles CZN letters on top of ExchangeCZNDocPlugin. Outgoing, it adds a windows-1251 description
 * document holding the subject and, for replies, the GUID of the original letter. Incoming, it
 * reads that description to take the subject and to link the letter to a sent document with the
 * same GUID. Unlike the base class, letters need confirmation, are not service messages, and keep
 * their message id unchanged.
 */
using MelveLin.util;
using Courier.NET.engine;
using Courier.NET.DB;
using System;
using System.Collections.Generic;
using System.IO;
using MelveLin.transport;
using System.Xml;
using CourierPluginNalogPFR.standard_plugins.rosstat.Documents;
using System.Security.Cryptography.X509Certificates;
using Courier.NET.Utils;
using System.Text;

namespace CourierPluginCZN.plugins.letter
{
    /// <summary>
    /// Плагин для работы с входящим письмом ЦЗН
    /// </summary>
    [CourierDocPlugin()]
    public class ExchangeCZNLetterPlugin : ExchangeCZNDocPlugin
    {
        /// <summary>
        /// Тема письма
        /// </summary>
        private String description = "Входящее письмо";

        protected override void init()
        {
            docType = CZNDocPlugin.CZN_TYPE_PREFIX + "_письмо";
            code = "письмо";
            mainDocType = "письмо";
            mainDocContentType = "plain1251";
            exchangeType = "письмо";
            exchangeTypeCode = "1";
            transactionType = "письмо";
            transactionTypeCode = "1";
            // prepareContainer resets this to false, so container building there never uses the
            // true value.
            addPackDescSignature = true;
        }
        
        protected override string generateDescriptionForIncoming(UniFormatContainer container)
        {
            return description;
        }


        /// <summary>
        /// Заводит сопроводищло для трёпа
        /// Записка: числимся ответом на указанный адресатом DOC_GUID из раздела ответНа для того чтобы он не потерялся .
        /// </summary>
        /// <returns></returns>
        protected override UniFormDocument addDescriptionFile(UniFormatContainer container)
        {
            string xresolAddendum = "";
            // Получим исходный ДОК ID
            if (document.relatedOriginalDocId != null && document.relatedOriginalDocId != document.Id)
            {
                var orgDoc = CourierDocument.get<CourierDocument>("DOC_ID=@param1", document.relatedOriginalDocId);
                xresolAddendum = " <ответНа>" + orgDoc.GUID + "</ответНа>\r\n";
            }
            // The encoding declared here, windows-1251, matches the code page 1251 bytes produced
            // below. The subject is XML-escaped before insertion.
            string content=
"<?xml version=\"1.0\" encoding=\"windows-1251\"?>\r\n<описание>\r\n" + xresolAddendum +
" <тема>" + MelveLin.util.XmlUtil.escapeXml(document.description) + "</тема>\r\n"+
"</описание>";
            // Запись в пакет
            var descriptionDoc = new RSUniDocument
            {
                DocContent = Encoding.GetEncoding(1251).GetBytes(content),
                DocGUID = TextUtils.getGUIDNoDashes(),
                DocFileName = TextUtils.getGUIDNoDashes() + ".bin",
                UseOriginalFileName = false,
                DocContentType = "xml",
                DocType = "описаниеПисьма",
            };

            // After this returns, prepareContainer compresses the document if it is not yet
            // compressed.
            container.addDocument(descriptionDoc);
            return descriptionDoc;
        }


        protected override string getMainDocType()
        {
            return "письмо";
        }


        public override string generateMsgSubject()
        {
            return "czn-unformal";
        }


        protected override bool isConfirmNeeded(UniFormatContainer container)
        {
            // Every incoming letter asks for a confirmation, unlike the base class, which uses the
            // isConfirmationNeeded field.
            return true;
        }

        protected override bool isServiceMessage(UniFormatContainer container)
        {
            // Letters are never service messages, whatever the isServiceMsg field holds.
            return false;
        }

        /// <summary>
        /// Определяет, что формат id='' сообщения у ЦЗН (спецификации нет, расчёт сложен) отличен от стандартного
        /// для это переопределим простовидный алиас
        /// </summary>
        /// <param name="messageId"></param>
        /// <returns></returns>
        public override String setXMessageId(String messageId)
        {
            return messageId;
        }
        
        public override List<string> getPluginAliasTypes()
        {
            List<string> ret = new List<string>();
            ret.Add(docType + "_IN");
            return ret;
        }

        /**
         * Анализирует значимые документы, вытаскивая из них значимую для отображения и поиска информацию
         */

        protected override void processIncomingUniDoc(UniFormDocument uniDoc, bool isMainDoc)
        {
            // Base processing runs first. After that, only the letter description document is
            // parsed, for its subject and an optional reply GUID.
            base.processIncomingUniDoc(uniDoc, isMainDoc);
            if (uniDoc.DocType == "описаниеПисьма")
            {
                // This local XmlDocument hides the document field, which is why the field is
                // reached as this.document further down.
                XmlDocument document = new XmlDocument();
                document.Load(new MemoryStream(uniDoc.DocContent));
                // A missing тема element leaves index 0 null, and reading InnerText then throws.
                description = document.GetElementsByTagName("тема")[0].InnerText;
                // Теперь нужно прочесать DOC_XMLDOCHEADERS для того чтобы привязать ответ на письмо

                ComitaLogger.info("Тема письма: " + description);
                XmlNodeList xmlList = document.GetElementsByTagName("ответНа");
                if (xmlList.Count > 0)
                {
                    string xresolInnerGuid = xmlList[0].InnerText;

                    // Only outgoing, sent documents with that GUID match, and the one with the
                    // highest DOC_ID comes first. Its relatedOriginalDocId, not its own id, is
                    // copied to the incoming letter.
                    var relatedDocs = CourierDocument.getAll<CourierDocument>("DOC_GUID=@param1 AND DOC_INCOMING=0 AND DOC_STATE='SENT'", "DOC_ID DESC", xresolInnerGuid);
                    if (relatedDocs.Count > 0)
                    {
                        this.document.relatedOriginalDocId = relatedDocs[0].relatedOriginalDocId;
                        ComitaLogger.info("Привязали ответ на " + xresolInnerGuid);
                    } else
                    {
                        ComitaLogger.info("Не обнаружили исходное письмо " + xresolInnerGuid);
                    }
                }
            }
        }

    }
}
