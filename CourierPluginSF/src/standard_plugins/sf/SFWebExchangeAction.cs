/*
 * Sends outgoing documents to the invoice portal's web service and pulls incoming changes from it,
 * using SFServiceUtil for every service call. transferOutcomingDocuments uploads each signed
 * document, as raw or formalized, links it to its related document, sends it, then marks it SENT.
 * receiveMail reads the account's sync marker from the reference table and asks the service for
 * the changes since that marker. It passes each change to receiveDocument, which updates existing
 * documents or creates new incoming ones with their content and signatures zipped into the file
 * store. The new marker is saved only after the change loop ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using Courier.NET.standard_actions;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.standard_plugins;

using CourierPluginSF.SFService;

using MelveLin.util;
using MelveLin.engine;
using MelveLin.GUI;

namespace CourierPluginSF.standard_plugins.sf {

    /// <summary>
    /// Обработчик обмена для портала СЭД СФ
    /// </summary>
    public class SFWebExchangeAction : StandardExchangeAction {

        /// <summary>
        /// Appended to the base query for outgoing documents, so only documents whose type has
        /// DT_TYPE 'СФ' are sent; this is the same code that initIncomingDocument passes to
        /// doc.init for received documents.
        /// </summary>
        protected override string getExtraFilterForOutcomingDocs() {
            return " AND DOC_TYPE_ID IN (SELECT DT_ID FROM DOC_TYPES WHERE DT_TYPE='СФ')";
        }

        /// <summary>
        /// ExchangeServerName is set before the base initialisation runs, so the base code already
        /// sees the portal-specific name.
        /// </summary>
        protected override bool initExchangeEngine() {
            // Переопределяем имя сервера из-за того,
            // что порталов несколько.
            ExchangeServerName = "Портал Счетов-Фактур";
            return base.initExchangeEngine();
        }

        /// <summary>
        /// Пересылка на сервер обменщика по webservice
        /// </summary>
        protected override bool transferOutcomingDocuments(List<CourierDocument> docsToSend) {
            // One service helper serves the whole batch; ServiceURL must be set before openClient
            // is called.
            var util = new SFServiceUtil(engine);
            util.ServiceURL = engine.getSetting("SF", "ServiceURL");
            util.openClient();

            ICourierFilestore fileStore = engine.getFileStore();

            //по-одному документу(сообщению) на отправку на сервер
            for (int i = 0; i < docsToSend.Count; i++) {
                // The counter shows i + 1, so with 3 documents the first step reads "1 из 3".
                updateCurrentState("Отправка сообщения " + (i + 1) + " из " + docsToSend.Count, i, docsToSend.Count);
                CourierDocument doc = docsToSend[i];

                RennefenLogger.info("Отправка файла на портал СЭД СФ " + util.ServiceURL);
                try {
                    try {
                        byte[] bytes = doc.getFile();

                        List<CourierSignature> signatures = doc.getSignatures();
                        // A document without signatures is only warned about; continue leaves its
                        // state untouched, and the finally block below still runs.
                        if( signatures.Count < 1) {
                            GenericArmGUI.getInstance().showWarningMessage("Для документа " + doc.filename + " не обнаружено ни одной ЭП!");
                            continue;
                        }

                        String guid = "";
                        // A document counts as unformalized when its docType is UNFORMALIZEDDOC or
                        // its name doesn't end in ".xml" (any case), e.g. "act.PDF" goes to
                        // createRawDoc. Both branches upload only the first signature.
                        if (doc.docType == "UNFORMALIZEDDOC" || !doc.filename.ToLower().EndsWith(".xml")) {
                            RennefenLogger.info("Неформализованный, тип: " + doc.Code + ", Номер: " + doc.getHeader("Номер") + ", Тема: " + doc.description);
                            // createDate.Value throws if createDate is null; that exception is
                            // handled by the outer catch like any upload error.
                            guid = util.createRawDoc(doc.recipient.subjectIdentifier, doc.filename, doc.getHeader("Номер"),
                                doc.createDate.Value, doc.description, doc.getHeader("Текст"),
                                doc.Code, bytes, signatures[0].File);
                        } else {
                            // Stays empty unless the document points to another document (not
                            // itself) and its description starts with "Уточнение"; in that case
                            // the portal GUID of the earlier document is passed to createDoc.
                            String relatedOriginalID = "";
                            if (doc.relatedDocId != null && doc.relatedDocId != doc.Id && doc.description.StartsWith("Уточнение")) {
                                CourierDocument mainSFdoc = new CourierDocument();
                                mainSFdoc.getById(doc.relatedDocId.Value);
                                relatedOriginalID = mainSFdoc.GUID;
                            }
                            guid = util.createDoc(bytes, signatures[0].File, relatedOriginalID);
                        }
                        RennefenLogger.info("Файл загружен на СЭД, присвоен идентификатор: " + guid);
                        // The GUID is kept on the object here and saved with the update() call at
                        // the end of this block.
                        doc.GUID = guid;

                        //Если документ связанныый, то передаем связь
                        try {
                            // Links are created only for related documents that are neither
                            // service messages nor files named "DP_…"; link errors are only
                            // logged, so the document is still sent.
                            if (doc.relatedDocId != null && doc.relatedDocId != doc.Id && !doc.isServiceMessage && !doc.filename.StartsWith("DP_")) {
                                CourierDocument mainSFdoc = new CourierDocument();
                                mainSFdoc.getById(doc.relatedDocId.Value);
                                util.createLinks(mainSFdoc.GUID, new string[] { guid });
                                RennefenLogger.info("Добавили связь с документом: " + mainSFdoc.filename + " " + mainSFdoc.GUID);
                            }
                        } catch (Exception ex) {
                            RennefenLogger.warn("Ошибка связывания на сервере: " + ex.Message);
                        }

                        // Documents whose Code starts with "DP_" are uploaded but sendDoc is not
                        // called for them.
                        if (!doc.Code.StartsWith("DP_"))
                            util.sendDoc(guid);
                        sentMsgSubjects.Add(doc.filename);

                        doc.addDocHistoryItem("INFO", "MAIL", "Документ отправлен, присвоен идентификатор: " + guid);
                        doc.transferDate = DateTime.Now;
                        // State SENT and transferDate are saved together by the update() on the
                        // next line.
                        doc.state = "SENT";
                        doc.update();
                    } catch (Exception ex) {
                        // The progress form is hidden before the modal error and confirm dialogs
                        // are shown.
                        GenericArmGUI.hideProgressForm();
                        GenericArmGUI.getInstance().showErrorMessage("Ошибка отправки через портал СЭД " + util.ServiceURL +" файла " + doc.filename, ex);
                        doc.addDocHistoryItem("ERROR", "MAIL", "Ошибка отправки через портал (попробуйте позже): " + ex.Message);

                        // Answering no ends the batch with false; documents already handled keep
                        // their SENT state. Answering yes moves on to the next document.
                        if (!GenericArmGUI.getInstance().showConfirmDlg("Попытаться продолжить для остальных (имеет смысл лишь в редких случаях, когда проблемы вызывает ровно один документ)?"))
                            return false;
                    }

                } finally {
                    // Errors while closing the channel are only logged, so they never replace the
                    // outcome of the send.
                    try {
                        util.closeClient();
                    } catch (Exception ex) {
                        RennefenLogger.warn("Ошибка закрытия канала: " + ex.Message);
                    }
                }
            }
            // True is returned even when some documents were skipped or failed and the user chose
            // to continue.
            return true;
        }

        /// <summary>
        /// Обработка при получении списка почты для моего адреса
        /// </summary>
        protected override bool receiveMail() {
            // Created outside the try so that the finally block can close its channel.
            SFServiceUtil util = new SFServiceUtil(engine);
            try {
                util.ServiceURL = engine.getSetting("SF", "ServiceURL");
                util.openClient();

                // The marker is stored under category "SyncId", keyed by the current account's
                // subject identifier. On the first run an entry with an empty value is inserted,
                // so the first request passes "" as the marker.
                CourierRefEntry syncIdRef = engine.Reference.get(currentAccount.subjectIdentifier, "SyncId");
                if (syncIdRef == null) {
                    syncIdRef = new CourierRefEntry(engine.Reference);
                    syncIdRef.category = "SyncId";
                    syncIdRef.Key = currentAccount.subjectIdentifier;
                    syncIdRef.Value = "";
                    syncIdRef.insert();
                }
                RennefenLogger.info("Текущий идентификатор сессии: " + syncIdRef.Value);
                string syncIdNew;
                receiveMail(util, syncIdRef.Value, out syncIdNew);
                RennefenLogger.info("Новый идентификатор сессии: " + syncIdNew);

                // The marker is saved only after every change has been handled. If the user stops
                // part way, the previous marker is kept, so the remaining changes are fetched again.
                syncIdRef.Value = syncIdNew;
                syncIdRef.update();
                return true;
            } catch (Exception ex) {
                // Any exception, including one thrown from the overload, returns false before the
                // marker update above runs, so the stored marker stays unchanged.
                writeToLog("Ошибка получения почты с сервера: " + ex.Message, "no");
                RennefenLogger.error("Ошибка получения почты с сервера", ex);
                return false;
            } finally {
                try {
                    util.closeClient();
                } catch (Exception ex) {
                    RennefenLogger.warn("Ошибка закрытия канала: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Получение почты с сервера 
        /// </summary>
        /// <param name="util">Объект для доступа к сервису СЭД</param>
        /// <param name="syncId">Метка поледнего обмена</param>
        /// <param name="syncIdNew">Новая метка последнего обмена</param>
        protected void receiveMail(SFServiceUtil util, string syncId, out string syncIdNew) {
            // Shown before the change list is requested.
            updateCurrentState("Получение списка изменений с сервера...", -1, 1);
            // The service fills syncIdNew with the new marker. A null array means there are no
            // changes, and the method returns with syncIdNew as the call set it.
            changeType[] changes = util.receiveDocList(syncId, false, out syncIdNew);
            if (changes == null) {
                RennefenLogger.info("Нет изменений");
                return;
            } else {
                // i only drives the progress display. Each change is wrapped in its own try, so
                // one failing change ends the loop only if the user declines to continue.
                int i = 0;
                foreach (changeType change in changes) {
                    updateCurrentState("Получение изменения " + (i + 1) + " из " + changes.Length, i, changes.Length);
                    i++;
                    try {
                        receiveDocument(util, change);
                    } catch (Exception ex) {
                        if (!GenericArmGUI.getInstance().showErrorDlg("В ходе получения сообщения произошла ошибка:\r\n" +
                            ex.Message + "\r\nПопытаться продолжить прием (используйте лишь в случае .когда прием ошибочного документа блокирует получение следующих)?")) {
                            // Resetting the marker makes the caller store the old one, so every
                            // change in this list is fetched again next time. Created documents
                            // that were already stored are then skipped by the DOC_GUID check in
                            // receiveDocument.
                            syncIdNew = syncId;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Прием на локальную базу с сервера(считается, что на сервере он уже помечен принятым.
        /// </summary>
        /// <param name="util">Объект для доступа к сервису СЭД</param>
        /// <param name="change">Изменение, полученное с сервера</param>
        /// <returns></returns>
        protected CourierDocument receiveDocument(SFServiceUtil util, changeType change) {

            ICourierFilestore fileStore = engine.getFileStore();
            String guid = change.docId;

            RennefenLogger.info("[MAIL]DocChange=" + change.changeType1 + " GUID=" + change.docId);

            // The local copy is looked up by its portal GUID (DOC_GUID); null means this GUID is
            // not yet in the database.
            CourierDocument currDoc = AGenericDBRecord.get<CourierDocument>("DOC_GUID=@param1", new object[] { guid });
            //пометка об удалении
            if ( change.changeType1 == changeType1Enum.deleted ) {
                if (currDoc != null) {
                    RennefenLogger.info("Документ помечен как удаленный:" + guid);
                    currDoc.addDocHistoryItem("WARN", "MAIL", "Документ помечен как удаленный!");
                }
            }

            //пометка об изменении состояния
            docInfo docInfo = util.getDocInfo(guid);
            // getDocInfo runs for every change type. Null info throws, which the caller turns into
            // the continue-or-stop dialog.
            if (docInfo == null)
                throw new Exception("Не удалось получить информацию о документе " + guid);

            // The portal's state string becomes the document's extState;
            // VerboseSFExtDocStatePlugin maps it to display text.
            if ( change.changeType1 == changeType1Enum.stateChanged) {
                RennefenLogger.info("Изменение статуса документа:" + docInfo.fileName + " Статус (" + docInfo.state + ") - " + docInfo.stateComment);
                 if (currDoc != null) {
                     currDoc.updateDocExtState(docInfo.state);
                     currDoc.addDocHistoryItem("INFO", "MAIL", "Новый статус: [" + docInfo.state + "] " + docInfo.stateComment);
                }
            }

            // Only created changes go past this point.
            if (change.changeType1 != changeType1Enum.created)
                return null;

            // Prevents a second copy when the same created change arrives again, e.g. after the
            // marker was reset.
            if( currDoc != null ) {
                RennefenLogger.info("Документ уже есть в БД! Пропускаем...");
                return null;
            }

            //Создание
            string senderId = docInfo.senderId;
            // The name is split on '_'. For "A_B_C_D_E.xml", part [3] "D" is the sender fallback
            // and "A_B" becomes the doc type. A name with fewer than four parts makes the fallback
            // index throw.
            string[] fileNameComps = docInfo.fileName.Split("_".ToCharArray());
            if (string.IsNullOrEmpty(senderId)) {                
                RennefenLogger.warn("В полученной информации о документе " + docInfo.fileName + " отсутствует идентификатор отправителя - пытаемся извлечь из имени!");
                senderId = fileNameComps[3];
            }

            // The document's own uploads come back in the change list; they are skipped by a
            // case-insensitive match with the account's identifier.
            if (senderId.Equals(currentAccount.subjectIdentifier, StringComparison.OrdinalIgnoreCase)) {
                RennefenLogger.info("Пропускаем свой собственный документ " + docInfo.fileName);
                return null;
            }

            //у неформализованных документов есть описание, тема, дата
            string subject = "";
            string text = "";
            string number = "";
            DateTime docDate = DateTime.Now;
            bool rawInfo = false;
            // Raw details are used only when the raw flag is set and rawInfo is present. docDate
            // stays DateTime.Now unless docDateSpecified is true.
            if (docInfo.raw && docInfo.rawInfo != null) {
                if (docInfo.rawInfo.docDateSpecified)
                    docDate = docInfo.rawInfo.docDate;
                subject =  docInfo.rawInfo.subject;
                text =  docInfo.rawInfo.text;
                number = docInfo.rawInfo.number;
                rawInfo = true;
            }

            RennefenLogger.info("Получаем документ " + docInfo.fileName + " от " + senderId);
            // A null content is not logged, but processing continues.
            byte[] docContent = util.getDocContent(guid);
            if (docContent != null)
                RennefenLogger.info("Получили содержимое документа, длина " + docContent.Length);

            byte[][] docSign = util.getDocSignatures(guid);
            RennefenLogger.info("Получили ЭП: " + docSign.Length);

            //Переносим информацию об отправителе
            RennefenLogger.info("Запрос информации по контрагенту " + senderId);
            // Sender identifiers of three characters or fewer are resolved with getSEDServer,
            // longer ones with updateContragentInfoFromServer. For example "ABC" goes to the first
            // and "ABCD" to the second.
            CourierAbonent abonent = senderId.Length <= 3 ? util.getSEDServer(senderId) : util.updateContragentInfoFromServer(senderId);
            if (abonent == null)
                throw new Exception("Не удалось обнаружить Контрагента по идентификатору отправителя " + senderId);

            RennefenLogger.info("Отправитель: " + abonent.Name + " " + abonent.subjectIdentifier);

            //продолжаем создание
            String filename = docInfo.fileName;
            // A name without a dot gets ".xml", e.g. "ABC" becomes "ABC.xml", and is then treated
            // as formalized below.
            if (!filename.Contains(".")) filename += ".xml";

            CourierDocument doc = initIncomingDocument(abonent, filename);
            if (rawInfo) {
                doc.description = subject;
                doc.createDate = docDate;
            }

            String docType = "";
            // An .xml name with more than two '_' parts takes its first two parts, e.g.
            // "A_B_C.xml" gives "A_B"; one with fewer parts leaves the type "". Any other
            // extension gives UNFORMALIZEDDOC, the value transferOutcomingDocuments checks for
            // when sending.
            if (filename.ToLower().EndsWith(".xml")) {
                if (fileNameComps.Length > 2)
                    docType = fileNameComps[0] + "_" + fileNameComps[1];
            } else
                docType = "UNFORMALIZEDDOC";

            // This check is case-sensitive, so "dp_x.xml" or "DP_x.XML" is not flagged.
            doc.isServiceMessage = filename.StartsWith("DP_") && filename.EndsWith(".xml");
            doc.GUID = guid;
            doc.setDocType(doc.docType, docType);
            // This overwrites the description set from rawInfo above. It uses the number and
            // subject read from rawInfo earlier.
            doc.description = (docInfo.raw ? "Документ №"+number+": " +subject : "Формализованный документ") +
                (string.IsNullOrEmpty(docInfo.parent) ? "" : " Идентификатор исходного: "+docInfo.parent);
            // The insert must come before the header, link and file-store steps, because they use
            // doc.Id.
            doc.insert();

            // "Текст" and "Номер" are the same headers that transferOutcomingDocuments reads with
            // getHeader when it sends a raw document.
            if (rawInfo) {
                XmlNode rootNode = doc.getDocumentXmlNode();
                doc.addXmlDocHeader(rootNode, "Текст", text, false);
                doc.addXmlDocHeader(rootNode, "Номер", number, true);
                doc.updateDocContentXML(rootNode.OwnerDocument);
            }

            doc.addDocHistoryItem("INFO", "MAIL", "Статус на сервере: " + docInfo.state + ", " + docInfo.stateComment);
            doc.addDocHistoryItem("INFO", "MAIL", "Тип документа: " + docInfo.type);

            // If the parent is not found locally, only a warning is shown and the document stays
            // unlinked but saved. If it is found, the document takes the parent's id and copies
            // its relatedOriginalDocId.
            if (!String.IsNullOrEmpty(docInfo.parent)) {
                 //В  DocInfo parent может содержать пустое значение!
                 currDoc = AGenericDBRecord.get<CourierDocument>("DOC_GUID=@param1", new object[] { docInfo.parent });
                 if (currDoc == null) {
                     GenericArmGUI.getInstance().showWarningMessage("Не найден исходный документ для пришедшего связанного " + docInfo.fileName);
                 } else {
                     RennefenLogger.info("Привязываем к исходному: " + currDoc.filename);
                     
                     doc.relatedDocId = currDoc.Id;
                     doc.relatedOriginalDocId = currDoc.relatedOriginalDocId;
                     doc.update();
                     currDoc.addDocHistoryItem("INFO", "MAIL", "Получен связанный документ: " + doc.filename , doc.Id);
                 }
            }

            //сохранение на локальном хранилище
            //сложим файлы в стандартный архив: основной документ + все его подписи
            List<MemoryFile> parts = new List<MemoryFile>() { new MemoryFile(doc.filename, docContent) };
            // Signatures are numbered from 1, so "x.pdf" is archived with "x.pdf.sgn1",
            // "x.pdf.sgn2" and so on. The archive is compressed at level 5 and stored under doc.Id
            // as "x.pdf.zip".
            int sgnIdx = 1;

            foreach (byte[] sgn in docSign)
                parts.Add(new MemoryFile(doc.filename + ".sgn" + sgnIdx++, sgn));

            fileStore.writeFile(doc.Id, doc.filename + ".zip", ZipUtils.zipToMemory(parts, 5));

            // Recorded in the collections of received subjects and documents, and written to the
            // log as received.
            receivedMsgSubjects.Add(doc.filename);
            receivedDocuments.Add(doc);
            writeToLog("Получен документ: " + doc.filename, "documentinfo");

            return doc;
        }

        /// <summary>
        /// Инициализация нового входящего сообщения
        /// </summary>
        /// <returns></returns>
        protected override CourierDocument initIncomingDocument(CourierAbonent sender, String filename) {
            // The document is created with type code "СФ", the sender and the current account, and
            // state RECEIVED.
            CourierDocument doc = new CourierDocument(engine.getDBConnection(), engine);
            doc.init("СФ", "", "", filename, "", sender.Id, currentAccount.Id, "RECEIVED");
            doc.isIncoming = true;
            doc.transferDate = doc.createDate; // transferDate = дата сервера, createDate = дата документа
            return doc;
        }


        /// <summary>
        /// Plugin errors are not thrown on. The document gets state PROCESSING_ERROR and an error
        /// history entry instead.
        /// </summary>
        protected override void processIncomingMessage(CourierDocument doc, byte[] containerBytes) {
            try {
                IExchangeDocPlugin plugin = engine.PluginsManager.getExchangeDocPlugin(doc);
                plugin.processIncoming(containerBytes);
            } catch (Exception ex) {
                doc.updateDocState("PROCESSING_ERROR");                
                doc.addDocHistoryItem("ERROR", "PROCESS", "Ошибка обработки входящего: " + ex.Message);
            }
        }

    }

   

}
