/*
 * Builds and reads CZN letter containers. prepareContainer wraps the outgoing document and its
 * attachments into an RSUniContainer addressed from sender to recipient, with the CZN server as
 * sending system, and compresses and encrypts each payload to the recipient certificates.
 * processIncoming turns received bytes into a container, remembers the container and its receipt
 * date, and hands it to the base class, whose overridable steps this class supplies: main-document
 * detection, signature-flag checks, the XML preview and the original document's state.
 * createConfirmation stores a signed notice and its zipped container, then marks the incoming
 * document confirmed. The protected type fields are set in init by subclasses, so one code path
 * serves both letters and notices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;

using Courier.NET.engine;
using Courier.NET.DB;
using MelveLin.transport;
using MelveLin.util;
using System.Xml;
using CourierPluginNalogPFR.standard_plugins.rosstat.Documents;
using System.Runtime.InteropServices;
using CourierPluginCZN.actions;

namespace CourierPluginCZN.plugins
{
    [CourierDocPlugin]
    public class ExchangeCZNDocPlugin : DefaultExchangeDocPlugin
    {
        /// <summary>
        /// Set by both processIncoming overloads. createConfirmation builds the notice body from
        /// it, and updateDocumentXMLContent uses its first document when no main document was
        /// found.
        /// </summary>
        protected UniFormatContainer incomingContainer = null;
        /// <summary>
        /// Receipt date of the last processed container. While it is null, the preview XML gets no
        /// receipt-time header.
        /// </summary>
        protected DateTime? receiptDate;
        /// <summary>
        /// Returned by isConfirmNeeded, so this class asks for no confirmation unless a subclass
        /// overrides that method.
        /// </summary>
        protected bool isConfirmationNeeded = false;
        /// <summary>
        /// Returned by isServiceMessage for every container; ExchangeCZNLetterPlugin overrides that
        /// method to return false instead.
        /// </summary>
        protected bool isServiceMsg = true;
        /// <summary>
        /// Bit mask that every incoming non-description document must fully contain in its
        /// SignRightFlags, as tested in checkSignFlags.
        /// </summary>
        protected int requiredSignFlags = 1;
        /// <summary>
        /// Matched case-insensitively by isMainIncomingDocument, and returned by getMainDocType as
        /// the DocType of the outgoing main document.
        /// </summary>
        protected string mainDocType = "описаниеПисьма";
        /// <summary>
        /// Overwritten in updateDocumentXMLContent with the content type of the received main
        /// document.
        /// </summary>
        protected string mainDocContentType = "xml";
        /// <summary>
        /// The exchange and transaction names go into the outgoing container header. Their numeric
        /// codes form the last two parts of the name built by generateAttachmentName.
        /// </summary>
        protected string exchangeType = "письмо";
        protected string exchangeTypeCode = "1";
        protected string transactionType = "письмо";
        protected string transactionTypeCode = "1";
        /// <summary>
        /// Transaction type given to the container built by createConfirmationContainer.
        /// </summary>
        protected string confTransType = "извещение";
        protected string confTransTypeCode = "2";
        protected string confDocType = "извещениеОПолучении";

        protected override void init()
        {
            // The letter plugins below use the same docType. They differ only by the code and type
            // fields they set in their own init.
            docType = CZNDocPlugin.CZN_TYPE_PREFIX + "_письмо";
            addPackDescSignature = false; // Новыми требованиями доработка записки отменена
        }

        /// <summary>
        /// rcptCerts are the certificates that the main document and every attachment are encrypted
        /// to. The container's ExchangeId and the main document's DocGUID both equal the stored
        /// document's GUID.
        /// </summary>
        public override UniFormatContainer prepareContainer(X509Certificate2Collection rcptCerts)
        {
            // This forces false on every call, even for ExchangeCZNLetterPlugin, whose init sets
            // it to true.
            addPackDescSignature = false;
            // Подготовка обёртки для пересылки
            UniFormatAbonent s = new UniFormatAbonent();
            var sIdent = document.getSender().subjectIdentifier;
            s.subjectIdentifier = sIdent;
            s.subjectType = "работодатель";
            UniFormatAbonent r = new UniFormatAbonent();
            // Both the identifier and the type depend on the recipient abonent's type string; see
            // getSubjectIdentifier and getSubjectType below.
            r.subjectIdentifier = getSubjectIdentifier(document.getRecipient());
            r.subjectType = getSubjectType(document.getRecipient());
            UniFormatContainer container = new RSUniContainer(s,r, "", exchangeType, transactionType);
            container.ExchangeId = document.GUID;

            UniFormatAbonent ssys = new UniFormatAbonent();
            // The CZN server of the local organization is recorded as the sending system, separate
            // from the employer sender.
            ssys.subjectIdentifier = CZNHttpPortalExchangeAction.getCZNServer(engine.LocalOrganization).subjectIdentifier;
            ssys.subjectType = "оператор";
            container.SenderSystem = ssys;

            // Создаём новый docReal и кладём туда зашифрованные данные
            RSUniDocument docReal = new RSUniDocument()
            {
                DocFileName = TextUtils.getGUIDNoDashes() + ".bin",
                UseOriginalFileName = true,
                OriginalDocFileName = document.filename,
                DocContent = document.getFile(),
                DocType = getMainDocType(),
            };
            // The content type is derived from the original file name, while the stored name stays
            // the random .bin name set above.
            docReal.setDocContentTypeByFilename(document.filename);
            docReal.DocGUID = document.GUID;
            // Подписи по основному документу
            foreach (CourierSignature signOrg in document.getSignatures(false,false))
            {
                // Signatures with no AttId belong to the main document. Attachment signatures are
                // added later, in the attachment loop.
                if (signOrg.AttId == null)
                    docReal.appendSignature(signOrg.File,"работодатель");
            }
            // Compression runs before encryption, because ciphertext does not compress.
            docReal.compress();
            // Запишем перешифрованный файл в пакет
            docReal.encrypt(rcptCerts);
            container.addDocument(docReal);


            // The description document is returned null here. ExchangeCZNLetterPlugin supplies
            // one, already added to the container, and it is compressed here if it is not yet
            // compressed.
            UniFormDocument descriptionDoc = addDescriptionFile(container);
            if (descriptionDoc!=null && !descriptionDoc.Compressed)
                descriptionDoc.compress();

            // добавить прикреплённые файлы
            foreach (var attach in document.getAttachments())
            {
                // Each attachment keeps its original name, GUID and attachment type, but is stored
                // under a new random .bin name.
                RSUniDocument doc2 = new RSUniDocument()
                {
                    UseOriginalFileName = true,
                    OriginalDocFileName = attach.FileName,
                    DocGUID = attach.GUID,
                    DocType = attach.attDocType,
                };
                doc2.setDocContentTypeByFilename(attach.FileName);
                doc2.DocFileName = TextUtils.getGUIDNoDashes() + ".bin";
                doc2.DocContent = attach.getFile();
                // The same order as for the main document applies: compress, then encrypt to the
                // recipient certificates.
                doc2.compress();
                doc2.encrypt(rcptCerts);
                container.addDocument(doc2);

                // Signatures are appended after the attachment was encrypted and added. Only those
                // whose AttId equals this attachment's Id are taken.
                foreach (var sign in attach.getSignatures())
                {
                    if (sign.AttId == attach.Id)
                        doc2.appendSignature(sign.File,"работодатель");
                }
            }

            return container;
        }


        /// <summary>
        /// Переопределим метод определения, чтобы он включал СПЕЦ-вид служебки на случай попадания её в этот плагин для обработки. 
        /// ЕАСТД - это сообщение функционально, но это сообщение. 
        /// </summary>
        protected override bool isServiceMessage(UniFormatContainer container)
        {
            // The container is ignored; the result is the isServiceMsg field.
            return isServiceMsg;
        }




        /// <summary>
        /// This remembers the main incoming document and renames the stored container zip to match
        /// the document's original file name. It then saves the new name and writes the decrypted
        /// content through deployMainDocument.
        /// </summary>
        protected override void processMainDoc(UniFormDocument uniDoc)
        {
            // подцепим originalDocument
            mainUniDocument = uniDoc;
            string newFilename = uniDoc.guessOriginalFileName();
            // Переименуем zip с origdoc (который уже сохранили)
            try
            {
                // The zip was stored under the old filename. Reading it and writing a copy under
                // newFilename makes it reachable under the new name, and the old copy is not
                // removed here.
                byte[] zipContent = engine.Filestore.readFile(document.Id, document.filename + ".zip", true);
                engine.Filestore.writeFile(document.Id, newFilename + ".zip", zipContent);
            }
            catch (Exception)
            {
                ComitaLogger.warn("Не удалось переименовать исходный контейнер " + document.filename + ".zip=>"
                    + newFilename + ".zip");
            }
            // This runs whether or not the zip copy succeeded, because a copy failure is only
            // logged.
            document.filename = newFilename;
            document.update();
            // Запишем содержимо док-та в файл (после дешифровки)
            deployMainDocument(uniDoc);
        }

        /// <summary>
        /// This does nothing unless both the original outgoing document and the main incoming
        /// document are known.
        /// </summary>
        protected override void updateOriginalDocState()
        {
            if (originalDocument == null || mainUniDocument == null)
                return;
            // A received notice of receipt marks the original document ACCEPTED, adds a history
            // entry and saves the state. Every other main-document type is left to the base
            // implementation.
            if (mainUniDocument.DocType.Equals("извещениеОПолучении", StringComparison.OrdinalIgnoreCase))
            {
                originalDocument.extState = "ACCEPTED";
                originalDocument.addDocHistoryItem("INFO", "MAIL", "Получено извещение ЦЗН");
                originalDocument.updateDocExtState(originalDocument.extState);
            } else
                base.updateOriginalDocState();
        }


        protected override bool isMainIncomingDocument(UniFormDocument uniDoc)
        {
            // Subclasses change which document counts as main only by setting mainDocType in init.
            return uniDoc.DocType.Equals(mainDocType, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Функция заведения сопроводилова с траблами, если таковые есть (договорились не выполнять)
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        protected virtual UniFormDocument addDescriptionFile(UniFormatContainer container)
        {
            // prepareContainer checks for null and then adds no description document.
            return null;
        }


        /// <summary>
        /// Возвращает код системы-адресата. Для центра занятости необходимо возвращать код СОЭД или для службы
        /// нового типа - их id из реестра. 
        /// </summary>
        /// <param name="abn"></param>
        /// <returns></returns>
        public static string getSubjectIdentifier(CourierAbonent abn)
        {
            // Only the client type returns subjectIdentifier. The CZN type and every other type
            // return code. abn.type must not be null, since Equals is called on it.
            if (abn.type.Equals("ЦЗН", StringComparison.OrdinalIgnoreCase) )
                return abn.code;
            else if (abn.type.Equals("КлиентЦЗН", StringComparison.OrdinalIgnoreCase))
                return abn.subjectIdentifier;
            else 
                return abn.code;
        }
        
        /// <summary>
        /// Возвращает код системы-адресата. Для центра занятости необходимо возвращать код СОЭД или для службы
        /// нового типа - их id из реестра. 
        /// </summary>
        /// <param name="abn"></param>
        /// <returns></returns>
        public static string getSubjectType(CourierAbonent abn)
        {
            // Only the СОЭД type, compared ignoring case, maps to the operator type. Any other
            // type is reported as ЦЗН.
            if (abn.type.Equals("СОЭД", StringComparison.OrdinalIgnoreCase))
                return "оператор";
            else
                return "ЦЗН";
        }

        public override UniFormatContainer createConfirmationContainer(UniFormatContainer container, CourierDocument confirmation)
        {
            // Sender and recipient of the incoming container are swapped, and its ExchangeId and
            // ExchangeType are kept, so the notice stays in the same exchange.
            UniFormatContainer cont = new RSUniContainer(container.Recipient,
                container.Sender, container.ExchangeId, container.ExchangeType, confTransType);
            return cont;
        }



        /// <summary>
        /// Create and send confirmation if the original message was not erroneous.
        /// </summary>
        /// <param name="container"></param>
        protected override void createConfirmation(UniFormatContainer container)
        {
            // The notice is created as a new stored document from the incoming document's receiver
            // and sender ids, in that order. Its state starts as ERROR and changes to CRYPTED only
            // at the end, so a failure partway leaves ERROR.
            CourierDocument conf = new CourierDocument(engine.getDBConnection(), engine);
            conf.init(docType, "извещение", "", 
                TextUtils.getGUIDNoDashes() + ".xml", generateConfirmationDescription(), document.receiverAbnId, 
                document.senderAbnId, "ERROR");
            // The GUID is the random file name without .xml, which ties the database record to its
            // file.
            conf.GUID = Path.GetFileNameWithoutExtension(conf.filename);
            conf.relatedDocId = document.Id;
            conf.relatedOriginalDocId = document.relatedOriginalDocId;
            conf.isServiceMessage = true;

            // сохраним в базу записку
            conf.insert();
            // запишем в xml-док записки XML-заголовки для будущего прогона в резолюцию...
            conf.insertDocContentXML(conf.generateXmlHeaders());

            UniFormatContainer contConf = createConfirmationContainer(container, conf);
            // remoteAbn falls back to the incoming document's sender when it was not set earlier.
            if (remoteAbn == null)
                remoteAbn = document.sender;
            // The notice body is built from the incoming container. The as cast yields null when
            // that container is not an RSUniContainer.
            var cont = new RSIzvDocument(incomingContainer as RSUniContainer, remoteAbn);


            // The user's encryption certificate is required. Its thumbprint locates the matching
            // certificate in the current user's personal store, and that certificate is used for
            // signing.
            CourierCert signCert = engine.User.getCryptCert();
            if (signCert == null)
                throw new Exception("Этот пользователь не имеет ключа шифрования!");

            X509Certificate2 signX509Cert = CryptUtils.getCertFromStore(signCert.Thumbprint, StoreName.My, StoreLocation.CurrentUser);

            RSUniDocument docConf = new RSUniDocument();
            docConf.DocContentType = "xml";
            docConf.DocGUID = TextUtils.getGUIDNoDashes();
            docConf.DocFileName = TextUtils.getGUIDNoDashes() + ".bin";
            docConf.OriginalDocFileName = docConf.DocGUID + ".xml";
            docConf.DocType = "извещениеОПолучении";
            // The notice XML is serialized with code page 1251.
            docConf.DocContent = XmlUtil.getXmlByteArray(cont.getXml(), Encoding.GetEncoding(1251), false);

            // The unsigned notice XML is stored in the filestore under the notice's own file name.
            engine.Filestore.writeFile((int)conf.Id, conf.filename, docConf.DocContent);
            contConf.addDocument(docConf);
            // Добавим подпись
            docConf.signDoc(signX509Cert, "работодатель");
            CourierSignature signConf = new CourierSignature(engine.getDBConnection());
            signConf.init((int)conf.Id, null, null, signCert, docConf.SignList[0].SignData);
            signConf.insert();
            

            // The container bytes are stored as filename plus .zip, the same naming processMainDoc
            // reads stored containers by.
            byte[] bytes = contConf.createContainer();
            engine.Filestore.writeFile((int)conf.Id, conf.filename + ".zip", bytes);
            // States change last: the incoming document becomes CONFIRMED and the notice CRYPTED,
            // but only after all files and the signature are saved.
            document.extState = "CONFIRMED";
            document.update();
            conf.updateDocState("CRYPTED");
        }

        protected override string generateConfirmationDescription()
        {
            return "Извещение на входящее сообщение";
        }

        /// <summary>
        /// Возвращает ожидаемый тип основного документа.
        /// Метод вынесен, чтобы мог быть переопределен в плагинах,
        /// реализующих EAC-запросы, имеющие специфичский основной документ.
        /// </summary>
        /// <returns></returns>
        protected virtual string getMainDocType()
        {
            return mainDocType;
        }


        /// <summary>
        /// Обработка входящего контейнера данного типа
        /// Прочитаем документ, сохраним в локальное дерево и установим соответствующе статусы.
        /// В случае успешной доставки - создаем ИД-сообщение - подтверждение о получении.
        /// </summary>
        /// <param name="content"></param>
        public override bool processIncoming(byte[] content)
        {
            // The raw bytes are parsed with the document's file name. The container is stored
            // before the overload below runs, which stores it again.
            PFRUniContainer container = new RSUniContainer(document.filename, content);
            incomingContainer = container; // для доступа к документам
            ComitaLogger.info("Парсинг контейнера ЦЗН...");
            return processIncoming(container);
        }

        protected override bool isConfMarkedAsServiceMsg()
        {
            return false;
        }

        public override bool processIncoming(UniFormatContainer container)
        {
            // A container of another class is not rejected. Its ROOT_TAG is set to the package
            // tag, and the current stack trace is logged.
            if (!(container is RSUniContainer))
            {
                ComitaLogger.warn("Контейнер не определен как Росстатовский! Пытаемся поменять насильно...");
                ComitaLogger.info(Environment.StackTrace);
                container.ROOT_TAG = "пакет";
            }
            // An empty container is rejected before receiptDate or incomingContainer change.
            if (container.Docs.Count == 0)
                throw new Exception("Сообщение не соответствует ожидаемому формату.");
            // Запомним дату создания контейнера
            receiptDate = container.ReceiptDate;
            // Kept for createConfirmation and for the first-document fallback in
            // updateDocumentXMLContent.
            incomingContainer = container;
            return base.processIncoming(container);
        }


        /// <summary>
        /// Необходимость подтвержения сообщения
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        protected override bool isConfirmNeeded(UniFormatContainer container)
        {
            return isConfirmationNeeded;
        }

        protected override void checkSignFlags(UniFormDocument uniDoc, bool isMainDoc)
        {
            // Documents whose type starts with "описание" skip the check.
            if (uniDoc.DocType.StartsWith("описание"))
                return;
            // Every required bit must be set. With the mask 1, flags 5 pass (5 & 1 = 1), while
            // flags 4 fail (4 & 1 = 0) and throw with the flags, file name and GUID.
            if ((uniDoc.SignRightFlags & requiredSignFlags) != requiredSignFlags)
                throw new Exception("Полномочий ЭП (флаги "+uniDoc.SignRightFlags+") под документом " 
                    + uniDoc.guessOriginalFileName() + " GUID=" + uniDoc.DocGUID + " недостаточно!");
        }

        /// <summary>
        /// Обновляет содержимое XML-файла по факту поступления нового основного документа.
        /// Может переопределяться в наследниках, тогда extraFunc не вызывается
        /// </summary>
        /// <param name="mainDocContent"></param>
        /// <param name="extraFunc"></param>
        protected override void updateDocumentXMLContent(byte[] mainDocContent, Action<XmlNode> extraFunc)
        {
            // This starts from freshly generated headers and appends the main document's content
            // under the document node.
            XmlDocument xmlDocument = document.generateXmlHeaders();
            // The fallback takes the first document of incomingContainer, so one of the
            // processIncoming overloads must have run first.
            if (mainUniDocument == null)
            {
                ComitaLogger.warn("Не обнаружили ожидаемого главного документа в пакете, считаем таковым первый!");
                mainUniDocument = incomingContainer.Docs[0];
            }
            mainDocContentType = mainUniDocument.DocContentType;
            // Only "xml", in any case, is parsed as XML. Any other type, such as plain1251, is
            // shown as text.
            string contentType = mainDocContentType.Equals("xml",
                StringComparison.OrdinalIgnoreCase) ? "xml" : "txt";
            // For протокол documents, the file-name attribute under /Сообщение/Инфо becomes
            // protocol.xml or protocol.txt.
            if (document.Code == "протокол")
            {
                XmlNode info = xmlDocument.SelectSingleNode("/Сообщение/Инфо");
                info.Attributes["ИмяФайла"].Value = "protocol." + contentType;
            }
            XmlNode node = document.getDocumentXmlNode(xmlDocument);
            // Any failure while building the preview, such as invalid XML, is logged and ignored.
            // The XML is still saved with whatever was appended before the failure.
            try
            {
                XmlUtil.AppendNode(node, "Тип", mainUniDocument.DocType);
                if (contentType == "xml")
                {
                    var inner = new XmlDocument();
                    inner.Load(new MemoryStream(mainDocContent));
                    try
                    {
                        if (receiptDate != null)
                            document.addXmlDocHeader(node, "датаВремяПоступления", ((DateTime) receiptDate).ToString("dd.MM.yyyy HH:mm:ss"), true);
                    } catch (Exception)
                    {

                    }
                    // The parsed root element is imported whole into the header document, under
                    // the document node.
                    node.AppendChild(xmlDocument.ImportNode(inner.DocumentElement, true));
                }
                else
                {
                    // Non-XML content is decoded with code page 1251.
                    XmlUtil.AppendNode(node, "Текст", Encoding.GetEncoding(1251).GetString(mainDocContent));
                }
            } catch (Exception e)
            {
                ComitaLogger.error("Не удалось импортировать содержимое письма в предпросмотр!", e);
            }
            // This runs even when the import failed. extraFunc must not be null.
            extraFunc(node);
            // Записываем XML-файл в БД
            document.updateDocContentXML(xmlDocument);
        }

        public override string generateAttachmentName(CourierDocument doc)
        {
            CourierAbonent sender = doc.getSender();
            CourierAbonent recipient = doc.getRecipient();
            // For sender code A1, recipient code B2, GUID g and both codes 1, the name is
            // CZN_A1_B2_g_1_1.zip.
            return "CZN_" + getSubjectIdentifier(sender) + "_" + getSubjectIdentifier(recipient) + "_" +
                doc.GUID + "_" + exchangeTypeCode + "_" + transactionTypeCode + ".zip";
        }

        public override string generateMsgSubject()
        {
            return "czn-unformal";
        }

        public override List<string> getPluginAliasTypes()
        {
            List<string> ret = new List<string>();
            // The only alias is docType followed by _IN.
            ret.Add(docType + "_IN");
            return ret;
        }

        protected override string generateDescriptionForIncoming(UniFormatContainer container)
        {
            return "Входящее сообщение";
        }
    }
}
