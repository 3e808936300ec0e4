/*
 * Processes an incoming reconciliation exchange container and keeps the local document chain and
 * reply messages in step with it. processIncoming links the stored message to the earliest local
 * document with the same exchange GUID, checks the package description and file name, runs every
 * contained document through processIncomingUniDoc, and marks the message PROCESSED only if no
 * document failed. After that it may build a signed receipt notification through
 * createConfirmation and update the original document. On any failure it records the error, sends
 * a critical-error answer through createCriticalErrorAnswer and withdraws the notification. The
 * fields incomingContainer, mainUniDocument, originalDocId and confirmationDoc are filled during
 * processIncoming and read by the later helpers, so those helpers depend on being called from
 * inside it. Subclasses set the protected fields in init and override the empty virtual hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Forms;

using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

using System.Security.Cryptography;
using System.IO;

using CourierPluginSverka.util;
using CourierPluginSverka.documents;

using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.DB;
using MelveLin.transport;
using MelveLin.util;
using MelveLin.mns.Format534;
using MelveLin.engine;
using MelveLin.GUI;

namespace CourierPluginSverka.plugins.exchange
{
    /// <summary>
    /// Генеральный класс, реализующий стандартную логику обработки входящих документов.
    /// Выделив некую часть своей логики в вызов других, перемещаемых в потомка, методов,
    /// появляется возможность делать отдельные плагины в подчиненных типовых.
    /// </summary>
    public class SverkaExchangeIncomingDocPlugin : SverkaExchangeDocPlugin
    {

        #region properties

        /// <summary>
        /// Входящий контейнер, обрабатываемый в данный момент
        /// </summary>
        protected UniFormatContainer incomingContainer;

        /// <summary>
        /// Имя xsd-схемы для проверки главного документа
        /// </summary>
        protected string mainIncomingDocXsdFileName;

        /// <summary>
        /// Является ли сообщение служебным
        /// </summary>
        protected bool isServiceMsg = false;

        /// <summary>
        /// Флаг, говорящий о том, что необходимо отсылать извещения.
        /// </summary>
        protected bool isConfirmationNeeded = false;

        /// <summary>
        /// Требуется ли наличие в базе исходного документа, к которому привязывается входящее сообщение
        /// </summary>
        protected bool originalDocNeeded = true;

        /// <summary>
        /// Созданное извещение
        /// </summary>
        protected CourierDocument confirmationDoc = null;


        /// <summary>
        /// Будет ли строгая проверка xml, при негативном исходе которой документ считается невалидным.
        /// В "Сверке" по умолчанию слабая
        /// </summary>
        protected bool strickXsdCheck = false;

        protected SverkaXmlDocBase mainDocXml = null;

        // ошибки при разборе xml (если таковые будут обнаружены)
        protected List<ErrorData534> foundErrors = new List<ErrorData534>();

        /// <summary>
        /// тип извещения
        /// </summary>
        protected string confirmationDocType = "извещениеОПолучении";

        /// <summary>
        /// код типа (кодификатор) извещения
        /// </summary>
        protected string confirmationDocTypeCode = "07";

        /// <summary>
        /// префикс имени файла извещения
        /// </summary>
        protected string izvFilePrefix = "IZ_";

        #endregion properties

        #region methods

        /// <summary>
        /// Calls the base initialization first and then turns receipt notifications off, so a
        /// subclass that needs them must set isConfirmationNeeded after calling this method.
        /// </summary>
        protected override void init()
        {
            base.init();
            isConfirmationNeeded = false;
        }

        /// <summary>
        /// Определяет по полям входящего контейнера, нужно ли формировать извещения о получении
        /// </summary>
        protected override bool isConfirmNeeded(UniFormatContainer container)
        {
            // The container is ignored; the answer comes only from the flag set during init.
            return isConfirmationNeeded;
        }


        /// <summary>
        /// Looks up a reference description in two steps: first by the exchange code, the
        /// transaction code and mainDocTypeCode, then, if that gives an empty string, by the type
        /// code of the container's first document. Any exception is swallowed, for example when
        /// Docs is empty, and the base description is used instead.
        /// </summary>
        protected override string generateDescriptionForIncoming(UniFormatContainer container)
        {
            string description = "";
            try
            {
                ComitaLogger.infoDevMode("Пытаемся получить описание для " + container.ExchangeTypeCode + container.TransactionTypeCode + mainDocTypeCode);
                description = SverkaReference.getDescription(container.ExchangeTypeCode, container.TransactionTypeCode, mainDocTypeCode);
                // Only an exact empty string triggers the second lookup. A null result skips it
                // and goes straight to the base fallback below.
                if (description == "")
                {
                    ComitaLogger.infoDevMode("Пытаемся получить описание для " + container.ExchangeTypeCode + container.TransactionTypeCode + container.Docs[0].DocTypeCode);
                    description = SverkaReference.getDescription(container.ExchangeTypeCode, container.TransactionTypeCode, container.Docs[0].DocTypeCode);
                }
            }
            catch { }
            if (!String.IsNullOrEmpty(description)) return description;
            else return base.generateDescriptionForIncoming(container);
        }

        /// <summary>
        /// Обработка входящего контейнера.
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public override bool processIncoming(UniFormatContainer container)
        {
            // Error fields are cleared so values left by an earlier call on this instance don't
            // carry into this result.
            errorMsgForIncoming = "";
            errorCodeForIncoming = "";
            errorException = null;
            try
            {
                incomingContainer = container;
                findOriginalDocId(container);
                // An id of 0 from the lookup is treated the same as "not found", so no original
                // document is loaded for it.
                if (originalDocId != null && originalDocId == 0)
                {
                    originalDocId = null;
                }
                if (originalDocId != null)
                {
                    originalDocument = new CourierDocument(engine.getDBConnection(), engine);
                    originalDocument.getById((int)originalDocId);
                }

                // When an original is required but missing, only developer mode lets the user
                // continue without a link. Otherwise the exception goes to the outer catch, which
                // marks the message PROCESSING_ERROR and sends an error answer.
                if (originalDocNeeded && originalDocId == null)
                {
                    if (GenericArmEngine.devMode && CourierGUI.Instance.showWarningDlg("Не удалось установить цепочку документооборота для входящего сообщения " + document.filename + ".\r\nТипичная причина этой проблемы - Вы отправляли исходный документ с другого рабочего места либо производили откат базы данных (например, в целях аварийного восстановления из резервной копии).\r\nПопытаться принять сообщение, НЕ ПРИВЯЗЫВАЯ его к исходному (который, видимо, отсутствует в базе)?"))
                    {
                        ComitaLogger.warn("Игнорируем отсутствие привязки, обновления статуса связанных документов произведено НЕ БУДЕТ!");
                    }
                    else
                    {
                        throw new Exception("Не удалось установить цепочку документооборота для входящего сообщения по идентификатору ДО " + container.ExchangeId + " для контейнера " + container.FileName);
                    }
                }
                if (originalDocId == null)
                {
                    // Without an original, the message becomes the root of its own chain: both
                    // related ids point to its own Id. The outer catch later uses this equality to
                    // skip writing history to the original.
                    document.relatedDocId = document.relatedOriginalDocId = document.Id;
                }
                else
                {
                    document.relatedDocId = (int?)originalDocId;
                    // With an original, the chain root is inherited from it, so the whole exchange
                    // shares one relatedOriginalDocId.
                    document.relatedOriginalDocId = originalDocument.relatedOriginalDocId;
                }
                // The GUID is set to the exchange id, which is the same key findOriginalDocId
                // searches by. Later messages in the same exchange can therefore find a document
                // in this chain.
                document.GUID = container.ExchangeId;
                ComitaLogger.info("Задали GUID входящего документа по идентификатору документооборота: " + document.GUID);
                document.update();

                // Schema errors in the package description are not fatal. They are logged and
                // appended to errorMsgForIncoming, and processing goes on. A mismatch found by
                // checkPackageDescription below does throw.
                try
                {
                    checkPackageDescriptionXml();
                }
                catch (Exception exPackDescXml)
                {
                    errorMsgForIncoming += exPackDescXml + "\r\n";
                    ComitaLogger.warn(exPackDescXml.Message);
                }
                checkPackageDescription(container);

                document.isServiceMessage = isServiceMessage(container);

                // если пакет перепринимается, следует очистить его от файлов
                if (document.state != "RECEIVED")
                {
                    // A message that is being received again has its stored attachments and
                    // signatures removed first, so files from the previous attempt are not
                    // duplicated.
                    document.deleteAllAttachments();
                    document.deleteAllSignatures();
                }

                mainUniDocument = null;
                // MainDocType может определяться базовым плагином, нужно чтоб он определялся здесь
                beforeProcessingDocs();
                // ведем список ошибок, если они будут среди документов, дабы потом выдать исключение ДО того, 
                // как будет проставлен статус входящего письма.
                string exMsg = null;
                // This is the default code for the final Exception534. It is replaced by the code
                // of the most recent Exception534 thrown by a document in the loop.
                string exCode = "0000000002";

                // A failing document does not stop the loop. Its message is collected and the
                // remaining documents are still processed, so one exception below reports every
                // failure at once.
                foreach (UniFormDocument uniDoc in container.Docs)
                {
                    bool isMainDoc = false;
                    try
                    {
                        // The main-document flag is computed before processing, so the catch block
                        // can tell whether the failure came from the main document.
                        isMainDoc = this.isMainDoc(uniDoc);
                        processIncomingUniDoc(uniDoc, isMainDoc);
                        // после того, как будет принят основной документ - запомнить контент главной xml.
                        if (isMainDoc)
                        {
                            mainUniDocument = uniDoc;
                            mainDocContent = uniDoc.DocContent;
                            // Schema checking runs after mainUniDocument and mainDocContent are
                            // recorded. A schema failure therefore still leaves them set, and the
                            // outer catch can use the original file name.
                            checkMainFileXml(uniDoc);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure in a non-main send-date confirmation document only produces a
                        // warning and a history entry. It is not added to exMsg, so the message
                        // can still be accepted.
                        if (!isMainDoc && uniDoc.DocType.Equals("подтверждениеДатыОтправки"))
                        {
                            CourierGUI.Instance.showWarningMessage("При обработке Подтверждения Даты Отправки (второстепенного документа, прикладываемого Спецоператором), произошла ошибка:\r\n" + ex.Message + "\r\nНаличие ошибки в ПДО не влияет на юрзначимость основного документа, поэтому обработка будет продолжена.\r\nВозможно, у Вас не поставлены необходимые обновления, включающие актуальные сертификаты Спецоператора.");
                            document.addDocHistoryItem("WARN", "MAIL", "Ошибка обработки ПДО (некритично): " + ex.Message);
                            continue;
                        }
                        document.state = "PROCESSING_ERROR";
                        // Messages are joined with CRLF. For example, two failures "A" and "B"
                        // give "A\r\nB".
                        exMsg = (exMsg == null ? "" : (exMsg + "\r\n")) + ex.Message;
                        // Если в пакете обнаружена ошибка 534 (например, QP_CorrectVer), сообщаем об этом
                        if ((ex as Exception534) != null)
                            exCode = (ex as Exception534).ErrorCode;
                        ComitaLogger.error("Ошибка приема сообщения, файл " + uniDoc.OriginalDocFileName, ex);
                        // Each failing document adds an ErrorData534 entry with its message, its
                        // code and its original file name.
                        foundErrors.Add(new ErrorData534(ex.Message, Exception534.getErrorCode(ex), uniDoc.OriginalDocFileName));
                    }
                }
                if (exMsg != null)
                {
                    // Thrown after the loop, before the state becomes PROCESSED, so a failed
                    // package never reaches that state.
                    throw new Exception534("Ошибка при приеме сообщения " + container.FileName + ": " + exMsg, exCode);
                }

                document.state = "PROCESSED";
                document.description = generateDescriptionForIncoming(container);
                document.update();
                // Service messages get an empty extended state and all others get UNREAD.
                document.updateDocExtState(isServiceMsg ? "" : "UNREAD");
                document.addDocHistoryItem("INFO", "MAIL", "Сообщение принято");

                // The parsing hook runs only when a main document was found, and only after the
                // message has been committed as PROCESSED.
                if (mainUniDocument != null)
                {
                    parseMainDocument();
                }

                // формирование Извещения о получении
                try
                {
                    // If creating the notification fails, its record and dependencies are removed
                    // and the exception is rethrown into the outer catch. The whole message then
                    // ends as a processing error.
                    if (isConfirmationNeeded)
                    {
                        createConfirmation();
                    }
                }
                catch
                {
                    if (confirmationDoc != null)
                    {
                        confirmationDoc.deleteWithDependencies();
                    }
                    throw;
                }
                // The original's state is updated only after this message and its notification
                // have succeeded.
                if (originalDocId != null)
                {
                    updateOriginalDocState();
                }

                // При успешном приеме устанавливаем имя исходного файла документа. 
                if (mainUniDocument != null && !String.IsNullOrEmpty(mainUniDocument.OriginalDocFileName))
                {
                    document.filename = mainUniDocument.OriginalDocFileName;
                    document.update();
                }

                return true;
            }
            catch (Exception ex)
            {
                // This catch handles every failure above. It marks the message as an error, notes
                // it in the original's history, sends an error answer and withdraws the
                // notification.
                ComitaLogger.error("Ошибка при обработке входящего сообщения " + document.filename, ex);
                document.updateDocState("PROCESSING_ERROR");
                document.addDocHistoryItem("ERROR", "MAIL", ex.Message);
                // The original gets a warning only when this message is not its own chain root,
                // meaning it was actually linked to another document.
                if (originalDocument != null && document.Id != document.relatedOriginalDocId)
                {
                    // вывести описание
                    string description = generateDescriptionForIncoming(incomingContainer);
                    originalDocument.addDocHistoryItem("WARN", "MAIL", "Связанный документ (" + description + ")" + document.filename + " принят с ошибкой: " + ex.Message, document.Id);
                }
                errorMsgForIncoming = ex.Message;
                try
                {
                    // The detailed text of the answer includes the stack trace. A failure to build
                    // the answer is only logged and does not replace the original error.
                    createCriticalErrorAnswer(errorMsgForIncoming, ex.Message + "\r\nТрейс:\r\n" + ex.StackTrace.ToString(), code);
                    if (originalDocument != null)
                    {
                        originalDocument.addDocHistoryItem("ERROR", "MAIL", "Входящее сообщение '" + document.description + "' обработано с ошибкой!");
                    }
                }
                catch (Exception exCreate)
                {
                    ComitaLogger.error("Не удалось сформировать сообщение о критической ошибке", exCreate);
                }
                // Extends the error text already set at the start of this catch, so it holds the
                // message followed by a summary line.
                errorMsgForIncoming += "\r\nНе удалось обработать входящее сообщение: " + ex.Message;

                // Удаляем Извещение
                if (confirmationDoc != null)
                {
                    // The notification record referenced by confirmationDoc is kept in the
                    // database but marked DELETED and purged.
                    confirmationDoc.updateDocState("DELETED");
                    confirmationDoc.isPurged = true;
                    confirmationDoc.update();
                    confirmationDoc.addDocHistoryItem("WARN", "MAIL", "Извещение удалено, так как произошла критическая ошибка обработки входящего требования.");
                }

                // Если главный документ был принят, устанавливаем имя документа.
                if (mainUniDocument != null && mainDocContent != null && !String.IsNullOrEmpty(mainUniDocument.OriginalDocFileName))
                {
                    document.filename = mainUniDocument.OriginalDocFileName;
                    document.update();
                }
                return false;
            }
        }

        /// <summary>
        /// Finds the earliest (lowest DOC_ID) document whose GUID equals the container's exchange
        /// id and whose sender or recipient is the local organization. The result is null when no
        /// row matches.
        /// </summary>
        protected virtual void findOriginalDocId(UniFormatContainer container)
        {
            // если контейнер - запрос чего-то от контрагента, то у него нет связанного документа
            originalDocId = DBHelper.executeScalar<int?>("select top(1) DOC_ID from DOCS \r\n                    where DOC_GUID=@param1 AND (DOC_SENDER_ABN_ID=@param2 OR DOC_RECIPIENT_ABN_ID=@param2) order by DOC_ID asc", container.ExchangeId, engine.LocalOrganization.Id);
        }
        /// <summary>
        /// Выполняется перед обработкой всех документов.
        /// Может содержать операции удаления вложений, определения типа главного документа и т.д.
        /// В базовом классе не выполняет никаких действий.
        /// </summary>
        protected virtual void beforeProcessingDocs()
        {

        }

        /// <summary>
        /// Проверка соответствия полей контейнера файлу архива
        /// </summary>
        /// <param name="container"></param>
        protected virtual void checkPackageDescription(UniFormatContainer container)
        {
            // The transaction type code and the exchange type code stated in the container must
            // match the ones parsed from the stored package file name. A mismatch throws
            // Exception534 with a fixed code.
            Filename534Parser pkgFilenameParser = new SverkaFilenameParser(document.filename);
            string str = container.TransactionTypeCode;
            if (!str.Equals(pkgFilenameParser.TransactionTypeCode)) throw new Exception534("Несовпадение кода типа транзакции " + str + " и " + pkgFilenameParser.TransactionTypeCode, "0300100005");
            str = container.ExchangeTypeCode;
            if (!str.Equals(pkgFilenameParser.ExchangeTypeCode)) throw new Exception534("Несовпадение кода типа документооборота " + str + " и " + pkgFilenameParser.ExchangeTypeCode, "0300100005");
        }

        /// <summary>
        /// Проверка описания "внешнего пакета" ("оболочки") по схеме
        /// </summary>
        protected virtual void checkPackageDescriptionXml()
        {
            // Validates the raw package description against a fixed schema file in the engine's
            // XSD folder. All errors are gathered into one message, one line each, prefixed with
            // "- ".
            var xmlErrors = XmlUtil.xsdCheck(incomingContainer.PackageDescription, Path.Combine(engine.XsdFolderPath, "TR_TRKON_SVERKA_01_01.xsd"));
            if (xmlErrors.Count > 0)
            {
                string errMsg = "Описание транспортного контейнера содержит ошибки:\r\n";
                foreach (string str in xmlErrors)
                    errMsg += "- " + str + "\r\n";
                throw new Exception534(errMsg, "0300100005");
            }
        }

        /// <summary>
        /// Skips the check when no schema name is set. In strict mode schema errors throw.
        /// Otherwise they are only logged.
        /// </summary>
        protected virtual void checkMainFileXml(UniFormDocument uniDoc)
        {
            if (String.IsNullOrEmpty(mainIncomingDocXsdFileName)) return;
            String localXsdName = mainIncomingDocXsdFileName;
            try
            {
                var xmlErrors = XmlUtil.xsdCheck(uniDoc.DocContent, Path.Combine(engine.XsdFolderPath, localXsdName));
                if (xmlErrors.Count > 0)
                {
                    string errMsg = "Файл \"" + uniDoc.OriginalDocFileName + "\" содержит ошибки:\r\n";
                    foreach (string str in xmlErrors)
                        errMsg += "- " + str + "\r\n";

                    if (strickXsdCheck)
                        throw new Exception534(errMsg, "0300100005");
                    else
                    {
                        ComitaLogger.warn("Ошибки при проверке документа по схеме " + localXsdName + "\r\n" + errMsg);
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch also receives the Exception534 thrown in strict mode above and
                // rethrows it with a "fatal error" prefix. In lenient mode any exception from the
                // check itself is swallowed.
                if (strickXsdCheck)
                    throw new Exception534("Фатальная ошибка проверки по схеме: " + ex.Message, "0300100005");
            }
        }

        /// <summary>
        /// The comparison is exact and case-sensitive against mainDocType. A subclass may set
        /// mainDocType in beforeProcessingDocs, which runs before this is called.
        /// </summary>
        protected virtual bool isMainDoc(UniFormDocument uniDoc)
        {
            return uniDoc.DocType.Equals(mainDocType);
        }

        protected override bool isServiceMessage(UniFormatContainer container)
        {
            return isServiceMsg;
        }

        /// <summary>
        /// Called only after the message is PROCESSED and only when a main document exists.
        /// mainUniDocument and mainDocContent are available here.
        /// </summary>
        protected virtual void parseMainDocument()
        {

        }

        /// <summary>
        /// Установка контейнеру перечня xml-документов, которые следует добавлять к контейнеру при генерации извещения о получении документа
        /// </summary>
        /// <param name="container">Контейнер к которому будут добавлены документы</param>
        protected virtual void addXmlHeaders(UniFormatContainer container)
        {

        }
        /// <summary>
        /// Дополнительная инициализация документа извещения
        /// </summary>
        /// <param name="confirmationDoc">Документ извещения</param>
        protected virtual void initConfirmationDoc(CourierDocument confirmationDoc)
        {

        }

        /// <summary>
        /// Hook for adjusting the notification container after its sender and recipient are set,
        /// and before the exchange id is assigned and the document is added.
        /// </summary>
        protected virtual void initConfirmationContainer(UniFormatContainer container)
        {

        }

        /// <summary>
        /// Builds the receipt notification as its own outgoing document. The order of steps
        /// matters: the record is initialized so sender and recipient are known to the file-name
        /// helpers, then inserted so it has an Id for the file store, then its XML, container and
        /// zip are written, and finally its state is set to CRYPTED.
        /// </summary>
        protected virtual void createConfirmation()
        {
            confirmationDoc = new CourierDocument();
            try
            {
                // Sender and recipient are swapped relative to the incoming message, so the
                // notification goes back to whoever sent it.
                confirmationDoc.init("Сверка", "Извещение", "", "", "", document.receiverAbnId, document.senderAbnId, "CHECKED");
                initConfirmationDoc(confirmationDoc);

                CourierDocument laddsDoc = new CourierDocument();
                // This record is loaded by the chain root id; its GUID is used only in the log
                // message below.
                laddsDoc.getById((int)document.relatedOriginalDocId);
                // The file name is generated after init because getConfirmationFilenameSenderId
                // reads this document's sender.
                confirmationDoc.filename = generateConfirmationDocFileName();
                IExchangeDocPlugin plugin = CourierEngine.Instance.PluginsManager.getExchangeDocPlugin(confirmationDoc);
                confirmationDoc.description = "Извещение о получении";
                confirmationDoc.isServiceMessage = true;
                confirmationDoc.relatedDocId = document.Id;
                confirmationDoc.relatedOriginalDocId = document.relatedOriginalDocId;
                confirmationDoc.isServiceMessage = true;
                confirmationDoc.insert();
                confirmationDoc.insertDocContentXML(confirmationDoc.generateXmlHeaders());

                SverkaIzvXmlDocument dom = generateGenericReceiveNotification();
                // The notification's file id is the incoming file name without its extension.
                dom.idFile = Path.GetFileNameWithoutExtension(document.filename);
                dom.Recipient = document.sender.getAbonentInfo();
                dom.Sender = document.recipient.getAbonentInfo();
                dom.receiveDate = DateTime.Now;
                // The prefix joins the first two underscore-separated parts of the incoming file
                // name. For example, "AA_BB_CC.zip" gives "AABB". A name with no underscore makes
                // the index fail.
                String[] fileElements = document.filename.Split('_');
                dom.OrigDocPrefix = fileElements[0] + fileElements[1];

                CourierDocHeaders headers = new CourierDocHeaders();
                
                // The notification XML is encoded in Windows-1251 before it is stored and signed.
                byte[] contByte = XmlUtil.saveIn1251(dom.generateXml());
                engine.getFileStore().writeFile(confirmationDoc.Id, confirmationDoc.filename, contByte);

                UniFormatContainer container = createConfirmationEmptyContainer("СверкаСКонтрагентом", SverkaConsts.EXCH_SVERKA_CODE, "ИзвещениеПриглашениеУС", "03", document.getSender());
                initConfirmationContainer(container);
                // The reply keeps the incoming exchange id, so it belongs to the same exchange as
                // the message it confirms.
                container.ExchangeId = incomingContainer.ExchangeId;
                ComitaLogger.info("Задали ответному контейнеру идентификатор документооборота " + laddsDoc.GUID);

                container.addDocument(createRecvNotificationUniDoc(contByte, confirmationDoc));

                // The packed container is stored beside the XML under the same name with ".zip"
                // appended.
                engine.getFileStore().writeFile(confirmationDoc.Id, confirmationDoc.filename + ".zip", container.createContainer());
                confirmationDoc.updateDocState("CRYPTED");
                confirmationDoc.addDocHistoryItem("INFO", "MAIL", "Документ подготовлен к отправке");
            }
            catch
            {
                // On failure the partly created record is deleted, with delete errors ignored, and
                // the original exception is rethrown to processIncoming.
                try
                {
                    confirmationDoc.delete();
                }
                catch { }
                throw;
            }
        }

        /// <summary>
        /// Uses the notification type and type code from the fields, which subclasses may override.
        /// </summary>
        public virtual UniFormDocument createRecvNotificationUniDoc(byte[] content, CourierDocument doc)
        {
            return createRecvNotificationUniDoc(content, doc, confirmationDocType, confirmationDocTypeCode);
        }

        /// <summary>
        /// Wraps the content in a container document, signs it with the local organization's
        /// crypting certificate, stores the signature in the database for doc, and attaches it to
        /// the document before compressing.
        /// </summary>
        public virtual UniFormDocument createRecvNotificationUniDoc(byte[] content, CourierDocument doc, string confirmationDocType, string confirmationDocTypeCode)
        {
            UniFormDocument confirmationUniDoc = new UniFormDocument()
            {
                DocContent = content,
                DocContentType = "xml",
                DocFileName = TextUtils.getGUIDNoDashes() + ".bin",
                DocGUID = TextUtils.getGUIDNoDashes(),
                DocType = confirmationDocType,
                DocTypeCode = confirmationDocTypeCode,
                OriginalDocFileName = doc.filename,
                UseOriginalFileName = true
            };
            ComitaLogger.info("Задали тип и код извещения как: " + confirmationDocType + " " + confirmationDocTypeCode);

            SignedCms cms = null;

            // Only crypting certificates registered for the local organization are candidates. An
            // empty list fails at once.
            var certs = engine.LocalOrganization.getX509CertificatesForCrypting();
            if (certs.Count == 0)
                throw new Exception("Не найдено действующих сертификатов (с установленным признаком шифрования) у текущего абонента.");
            X509Certificate2 orgCert = null;
            // Stops at the first certificate that is found in the current user's personal store
            // and has a private key. Each certificate that is skipped is logged with the reason.
            foreach (var cert in certs)
            {
                orgCert = CryptUtils.getCertFromStore(cert.Thumbprint, StoreName.My, StoreLocation.CurrentUser);
                if (orgCert != null && orgCert.HasPrivateKey)
                {
                    break;
                }
                ComitaLogger.warn("Сертификат шифрования " + cert.Thumbprint + " " + cert.FriendlyName + " пропущен, т.к. " + (orgCert == null ? "не найден в хранилище MY" : "не привязан к носителю!"));
            }
            if (orgCert == null)
                throw new Exception("Не задан или не обнаружен сертификат для технической подписи извещения о получении.\r\n(Возможно, он случайно удален из хранилища Личные)");

            // The signature covers the uncompressed content, because compress is called only after
            // the signature is attached.
            byte[] confMessageSigned = CryptUtils.sign(content, orgCert, out cms, true);

            // The stored signature record takes its details from the crypting certificate
            // that signed.
            var orgCrt = engine.LocalOrganization.getCertificatesForCrypting().First(c => String.Equals(c.Thumbprint, orgCert.Thumbprint, StringComparison.OrdinalIgnoreCase));
            // First throws if no registered crypting certificate has the signer's thumbprint. The
            // thumbprint comparison ignores case.
            new CourierSignature()
            {
                DocId = doc.Id,
                CertThumbprint = orgCrt.Thumbprint,
                Flags = orgCrt.SignRights,
                FIO = orgCrt.OwnerFIO,
                File = confMessageSigned
            }.insert();

            confirmationUniDoc.SignList.Add(new DigitalSignInfo()
            {
                FileName = TextUtils.getGUIDNoDashes() + ".bin",
                Role = "абонент",
                SignData = confMessageSigned
            });
            confirmationUniDoc.compress();

            return confirmationUniDoc;
        }

        /// <summary>
        /// генерит внутреннее имя файла (filename) извещения
        /// </summary>
        /// <returns>имя файла</returns>
        protected virtual string generateConfirmationDocFileName()
        {
            // Example: an id "IZ_AABB_..._<guid>" gives the file name "IZ_AABB_..._<guid>.xml".
            return generateConfirmationIdFile() + ".xml";
        }

        /// <summary>
        /// генерит внутренний идентификатор (ИдФайл) извещения
        /// </summary>
        /// <returns>идентификатор</returns>
        protected virtual string generateConfirmationIdFile()
        {
            // Takes the main document's file name, or the first container document's name when no
            // main document was found.
            UniFormDocument laddsUniDoc0 = mainUniDocument;
            if (laddsUniDoc0 == null) laddsUniDoc0 = incomingContainer.Docs[0];
            string filename = laddsUniDoc0.OriginalDocFileName;
            string[] filenameArray = filename.Split('_');
            // At least three underscore-separated parts are required. For example, "AA_BB_CC.xml"
            // passes and gives the prefix "AABB", while "AA_BB.xml" throws.
            if (filenameArray.Length < 3) // 2 + doc type
                throw new Exception("Имя присланного файла " + filename + " не позволяет сгенерировать имя/ИдФайл извещения о получении!");
            String docPrefix = filenameArray[0] + filenameArray[1];
            // Result layout: izvFilePrefix + prefix, "_", the incoming sender's code and KPP, "_",
            // the notification sender id, "_", today's date as yyyyMMdd, "_", a GUID without
            // dashes.
            return izvFilePrefix + docPrefix + "_" + document.sender.code + document.sender.getExtProperty("КПП") + "_" + getConfirmationFilenameSenderId() + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + TextUtils.getGUIDNoDashes();
        }

        /// <summary>
        /// Reads confirmationDoc, so it must be called only after confirmationDoc has been created
        /// and initialized. A sender code longer than four characters gets the KPP appended. For
        /// example, a ten-character code gives code+KPP, while a four-character code is returned
        /// alone.
        /// </summary>
        protected string getConfirmationFilenameSenderId()
        {
            if (confirmationDoc.getSender().code.Length > 4)
                return confirmationDoc.sender.code + confirmationDoc.sender.getExtProperty("КПП");
            return confirmationDoc.sender.code;
        }

        protected UniFormatContainer createConfirmationEmptyContainer(string exchType, string exchTypeCode, string transType, string transTypeCode, CourierAbonent recipientAbn)
        {
            // Sets a static property, so the program version applies to every UniFormatContainer,
            // not only this one.
            UniFormatContainer.ProgramVersionLocal = GenericArmEngine.ProductName + " " + GenericArmEngine.ProductVersion;
            UniFormatContainer container = new SverkaUniContainer()
            {
                ExchangeId = incomingContainer.ExchangeId,
                FileName = document.filename,
                ExchangeType = exchType,
                ExchangeTypeCode = exchTypeCode,
                TransactionType = transType,
                TransactionTypeCode = transTypeCode
            };

            UniFormatAbonent sender = new UniFormatAbonent()
            {
                subjectIdentifier = engine.LocalOrganization.subjectIdentifier,
                subjectType = "УчастникСверки"
            };
            container.Sender = sender;

            string subjectType = "УчастникСверки";
            // A recipient of type "СОЭД" is addressed as the special operator. Any other recipient
            // is addressed as a reconciliation participant.
            if (recipientAbn.type == "СОЭД")
                subjectType = "Спецоператор";
            UniFormatAbonent recipient = new UniFormatAbonent()
            {
                subjectIdentifier = getAbonentIdentifier(recipientAbn),
                subjectType = subjectType
            };
            container.Recipient = recipient;

            return container;
        }

        /// <summary>
        /// Base notification listing the incoming file name. createConfirmation overwrites its
        /// sender and recipient after calling this.
        /// </summary>
        protected virtual SverkaIzvXmlDocument generateGenericReceiveNotification()
        {
            return new SverkaIzvXmlDocument()
            {
                Recipient = document.sender.getAbonentInfo(),
                Sender = engine.LocalOrganization.getAbonentInfo(),
                receiveDate = DateTime.Now,
                ReceivedFileNames = { document.filename }
            };
        }

        protected virtual bool isDocSuitableForConfirmation(UniFormDocument doc)
        {
            // A document qualifies when its type is not "описание", compared case-insensitively,
            // and it carries at least one signature.
            return !doc.DocType.Equals("описание", StringComparison.OrdinalIgnoreCase) && doc.SignList.Count != 0;
        }

        protected void setOriginDocConfirmationDate(UniFormatContainer container, string docType)
        {
            IUniFormDocument uniDocument = container.getDocByType(docType);
            DateTime dt = DateTime.Now;
            // When the expected document is absent, the user is warned and the original document's
            // history records that the date was taken from the time the confirmation arrived. This
            // path needs originalDocument to be loaded.
            if (uniDocument == null)
            {
                GenericArmGUI.getInstance().showWarningMessage("Внутри подтверждения даты отправки/получения не обнаружен документ с ожидаемым типом " + docType + "\r\nДата представления будет проставлена по дате получения подтверждения (при необходимости, уточните реальную дату у своего спецоператора)!");
                originalDocument.addDocHistoryItem("WARN", "MAIL", "Дата представления проставлена по дате получения контейнера с подтверждением");
            }
            else
            {
                XmlDocument xmlDoc = XmlUtil.loadFromBytes(uniDocument.DocContent);
            }
        }

        /// <summary>
        /// Builds an outgoing error document addressed back to the sender. Its header holds the
        /// description and code, its stored XML holds the code, the description and the extra
        /// details, and its container carries that XML plus, when possible, the incoming package
        /// description. On failure the record is deleted and the exception is rethrown.
        /// </summary>
        protected virtual void createCriticalErrorAnswer(string errorMsg, string extraMsg, string ErrCode)
        {
            ComitaLogger.info("Генерируем критическую ошибку");
            CourierDocument laddsDoc = new CourierDocument();
            try
            {
                // Sender and recipient are swapped relative to the incoming message, as for the
                // receipt notification.
                laddsDoc.init("Сверка",
                    "Ошибка",
                    "", "", "", document.receiverAbnId, document.senderAbnId, "CHECKED");
                laddsDoc.filename = "TR_SOSH.xml";
                laddsDoc.description = "Сообщение о критической ошибке";
                laddsDoc.isServiceMessage = true;
                laddsDoc.relatedDocId = document.Id;
                laddsDoc.relatedOriginalDocId = document.relatedOriginalDocId;
                laddsDoc.isServiceMessage = true;
                laddsDoc.insert();

                // The generated header XML is inserted first and updated again after the
                // description and code headers are added.
                XmlDocument xmlDoc = laddsDoc.generateXmlHeaders();
                laddsDoc.insertDocContentXML(xmlDoc);
                XmlNode documentNode = laddsDoc.getDocumentXmlNode(xmlDoc);

                laddsDoc.addXmlDocHeader(documentNode, "описание", errorMsg, true);
                laddsDoc.addXmlDocHeader(documentNode, "кодОшибки", ErrCode, true);

                laddsDoc.updateDocContentXML(xmlDoc);


                XmlDocument xmlDocIzveshenie = new XmlDocument();
                
                XmlNode docNode = xmlDocIzveshenie.AppendNode("ошибка", null);

                // An empty or null code is replaced by a default code in the error XML only. The
                // header above keeps the value as passed.
                docNode.AppendNode("кодОшибки", string.IsNullOrEmpty(ErrCode) ? "00000001" : ErrCode);
                docNode.AppendNode("описание", errorMsg);
                docNode.AppendNode("ДопСв", extraMsg);
             

                // Encoded in Windows-1251 with the last argument false. The same bytes are stored
                // in the file store and placed into the container.
                byte[] content = XmlUtil.getXmlByteArray(xmlDocIzveshenie, Encoding.GetEncoding(1251),false);
                engine.getFileStore().writeFile(laddsDoc.Id, laddsDoc.filename, content);

                UniFormatContainer container = createConfirmationEmptyContainer("ОшибкаОбработкиПакета", "07", "СообщениеОбОшибке", "01", document.getSender());
                container.ExchangeType = "ОшибкаОбработкиПакета";
                container.ExchangeTypeCode = "07";
                container.TransactionType = "СообщениеОбОшибке";
                container.TransactionTypeCode = "01";

                // The answer keeps the incoming exchange id, so it belongs to the failed exchange.
                container.ExchangeId = incomingContainer.ExchangeId;
                // The log shows the exchange identifier assigned to the answer container.
                ComitaLogger.info("Задали ответному контейнеру идентификатор документооборота " + container.ExchangeId);

                UniFormDocument laddsUniDoc0 = new UniFormDocument()
                {
                    DocContent = content,
                    DocContentType = "xml",
                    DocFileName = TextUtils.getGUIDNoDashes() + ".bin",
                    DocGUID = TextUtils.getGUIDNoDashes(),
                    DocType = "сообщениеОбОшибке",
                    DocTypeCode = "01",
                    OriginalDocFileName = laddsDoc.filename,
                    UseOriginalFileName = true
                };
                container.addDocument(laddsUniDoc0);

                // Attaching the original package description is optional. If it fails, a warning
                // is logged and the answer is still sent with only the error document.
                try
                {
                    UniFormDocument laddsUniDocDocDescriptionXml = new UniFormDocument()
                    {
                        DocContent = incomingContainer.PackageDescription,
                        DocContentType = "xml",
                        DocFileName = TextUtils.getGUIDNoDashes() + ".bin",
                        DocGUID = TextUtils.getGUIDNoDashes(),
                        DocType = "описаниеОшибочногоПакета",
                        DocTypeCode = "02",
                        OriginalDocFileName = "packageDescription.xml",
                        UseOriginalFileName = true
                    };
                    container.addDocument(laddsUniDocDocDescriptionXml);
                }
                catch (Exception exDocDescriptionXml)
                {
                    ComitaLogger.warn("Не смогли приложить исходное описание контейнера к ошибке: " + exDocDescriptionXml.Message);
                }

                // The packed container is stored under the error file name with ".zip" appended,
                // and the record is then marked CRYPTED.
                engine.getFileStore().writeFile(laddsDoc.Id, laddsDoc.filename + ".zip", container.createContainer());
                laddsDoc.updateDocState("CRYPTED");
                laddsDoc.addDocHistoryItem("INFO", "MAIL", "Документ подготовлен к отправке");
            }
            catch
            {
                try
                {
                    laddsDoc.delete();
                }
                catch { }
                throw;
            }
        }

        /// <summary>
        /// Parses the stored file of the current document into an XmlDocument.
        /// </summary>
        protected XmlDocument loadMailXmlDocument()
        {
            return XmlUtil.loadFromBytes(document.getFile());
        }
        #endregion methods

        #region static vars
        // список кодовых таблиц
        protected static Dictionary<string, string> docDescByCodes = null;
        #endregion static vars


    }
}
