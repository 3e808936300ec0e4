/*
 * Packs a courier document into an exchange container for sending, and unpacks a received
 * container into the current document. On the outgoing path, prepareToSend calls prepareContainer.
 * That method compresses and encrypts the main file, with its signatures, and each attachment for
 * the recipient's certificates, and the result is stored as a zip in the filestore. On the
 * incoming path, processIncoming links the message to an earlier document by exchange id and
 * clears old attachments and signatures. It then decrypts, decompresses, deploys and
 * signature-checks each contained document, and may answer with a signed, encrypted confirmation
 * before updating states. Fields such as originalDocId, originalDocument, certsToDecrypt,
 * mainDocContent and the main-document flag are filled early in processIncoming and read by later
 * steps, so the call order matters.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Security.Cryptography.Pkcs;

using Courier.NET.DB;
using MelveLin.util;
using MelveLin.mns.Format534;
using MelveLin.transport;
using MelveLin;
using Courier.NET.GUI;
using MelveLin.engine;
using System.Linq;
using MelveLin.GUI;

namespace Courier.NET.engine {
    /// <summary>
    /// Default policy for the exchange; most steps are protected virtual hooks so that a subclass
    /// can change confirmation, service-message, signer and unknown-certificate handling without
    /// rewriting the processing flow.
    /// </summary>
    public class DefaultExchangeDocPlugin : GenericExchangeDocPlugin {
        public const string TRANSTYPE_PROTOCOL = "протокол";
        public const string TRANSTYPE_TRANS_KVIT = "транспортнаяКвитанция";
        public const string TRANSTYPE_CONFIRMATION = "подтверждениеПолучения";
        /// <summary>
        /// Appended to the incoming transaction type to form the confirmation's code, e.g.
        /// "протокол" becomes "протоколКвитанция".
        /// </summary>
        public const string TRANSTYPE_ACK_SUFFIX = "Квитанция";
        public const string TRANSTYPE_ERROR = "уведомлениеОбОшибке";	   

        /// <summary>
        /// Passed to createContainer in prepareToSend only when addPackDescSignature is set;
        /// otherwise null is passed.
        /// </summary>
        protected X509Certificate2 userCryptCert;

        /// <summary>
        /// Decompressed bytes of the incoming main document, set in the processIncoming loop and
        /// parsed later as XML by addExchangeIdAttribute and updateOriginalDocState.
        /// </summary>
        protected byte[] mainDocContent;
        protected UniFormDocument mainUniDocument;
        /// <summary>
        /// Id of the earlier document in the same exchange, found by exchange id; null when no
        /// chain was found, with a lookup result of 0 also mapped to null.
        /// </summary>
        protected int? originalDocId = null;
        protected CourierDocument originalDocument;
        /// <summary>
        /// Starts true and is changed only by updateOriginalDocState, where it chooses between INFO
        /// and WARN for the history entry on the original document.
        /// </summary>
        protected bool isMsgPositive = true;
        protected string defaultSignatureRole = "абонент";
        public bool addPackDescSignature = false;
        protected CourierAbonent remoteAbn;

        /// <summary>
        /// Decryption certificates gathered on the first encrypted document and reused for the
        /// later documents handled by this instance.
        /// </summary>
        protected X509Certificate2Collection certsToDecrypt = null;
        /// <summary>
        /// When true, the incoming container's documents are copied into the confirmation without
        /// their signatures, so that they are signed again in the reply.
        /// </summary>
        protected bool IsContrSignatureInConfNeeded = true;
        protected string mainDocGuessedName = "";
        /// <summary>
        /// Maps each deployed incoming attachment to its attachment id; a repeated key is ignored,
        /// so the first id stays.
        /// </summary>
        protected Dictionary<UniFormDocument, int> AttDocMap = new Dictionary<UniFormDocument, int>();


        /// <summary>
        /// Sender and recipient are identified only by subject identifier, and the document GUID
        /// becomes the exchange id. The special operator is set only when the local mail server's
        /// identifier is exactly three characters long.
        /// </summary>
        public virtual UniFormatContainer prepareContainer(X509Certificate2Collection rcptCerts) {
            var sender = new UniFormatAbonent();
            sender.subjectIdentifier = document.getSender().subjectIdentifier;
            var receiver = new UniFormatAbonent();
            receiver.subjectIdentifier = document.getRecipient().subjectIdentifier;
            var container = new UniFormatContainer(sender, receiver, document.GUID, "", "");
            var specOp = CourierAbonent.getMailServer(engine.LocalOrganization);
            if(specOp != null && specOp.subjectIdentifier.Length == 3) {
                container.SpecOperator = new UniFormatAbonent(specOp.subjectIdentifier, "спецоператор");
            }
            var mainDoc = new UniFormDocument();
            // DocFileName and DocGUID come from two separate GUID calls, so the container entry
            // name is unrelated to the document GUID.
            mainDoc.DocFileName = TextUtils.getGUIDNoDashes() + ".bin";
            mainDoc.OriginalDocFileName = document.filename;
            mainDoc.DocContent = document.getFile();
            mainDoc.DocType = document.docType;
            mainDoc.DocGUID = TextUtils.getGUIDNoDashes();
			// Every stored signature travels with the main file; attachments receive none.
			foreach(CourierSignature sign in document.getSignatures()) {
				mainDoc.appendSignature(sign.File, "");
			}
			// Compression comes before encryption, so the encrypted payload holds the compressed
			// bytes.
			mainDoc.compress();
            mainDoc.encrypt(rcptCerts);
            container.addDocument(mainDoc);
            // Each attachment gets its own fresh GUID and entry name, its content type is guessed
            // from the file name, and it is compressed and encrypted with the same certificates as
            // the main document.
            foreach(CourierAttachment attach  in document.getAttachments()) {
                var attachDoc = new UniFormDocument();
                attachDoc.OriginalDocFileName = attach.FileName;
                attachDoc.DocGUID = TextUtils.getGUIDNoDashes();
                attachDoc.DocType = "Вложение";
                attachDoc.setDocContentTypeByFilename(attach.FileName);
                attachDoc.DocFileName = TextUtils.getGUIDNoDashes() + ".bin";
                attachDoc.DocContent = attach.getFile();
				attachDoc.compress();
                attachDoc.encrypt(rcptCerts);
                container.addDocument(attachDoc);
            }
            return container;
        }

        /// <summary>
        /// Сертификаты шифрования получателя документа (содержимое для выбора не нужно).
        /// </summary>
        public override X509Certificate2Collection getRecipientCerts(byte[] content) {
            return calcRecipientCerts(false);
        }

        /// <summary>
        /// Fails fast with an exception when no recipient certificate is given, before any
        /// container is built. A null container from an overriding prepareContainer yields false
        /// with nothing written.
        /// </summary>
        public override bool prepareToSend(X509Certificate2Collection rcptCerts) {

			if(rcptCerts.Count == 0) {
				throw new Exception("Не найдено ни одного действующего сертификата шифрования для получателя!");
			}
			
            var container = prepareContainer(rcptCerts);
            if(container == null) {
                return false;
            }
			ICourierFilestore filestore = CourierEngine.Instance.getFileStore();
			byte[] containerContents = container.createContainer(addPackDescSignature ? userCryptCert : null);
			// The progress form appears only for containers over 10 × 1024 × 1024 = 10,485,760
			// bytes; an 11 MB container shows it, a 9 MB one does not.
			bool useProgressForm = containerContents.Length > 10 * 1024 * 1024;
			if(useProgressForm) {
				GenericArmGUI.showProgressForm("Сохранение в БД транспортного контейнера", -1);			
			}
			// Stored under the document's file name plus ".zip", e.g. "report.xml" becomes
			// "report.xml.zip".
			filestore.writeFile(document.Id, document.filename + ".zip", containerContents);
			if(useProgressForm) {
				GenericArmGUI.hideProgressForm();
			}
            document.addDocHistoryItem("INFO", "CRYPT", "Документ подготовлен к отправке");
            return true;
        }

        /// <summary>
        /// The file is written under the container's original name, or under a guessed name when
        /// none was sent. The document record's filename changes only when a non-empty original
        /// name differs from it, so a guessed name never replaces the stored filename.
        /// </summary>
        protected virtual void deployMainDocument(UniFormDocument uniDoc) {
			mainDocGuessedName = string.IsNullOrEmpty(uniDoc.OriginalDocFileName) ? uniDoc.guessOriginalFileName() : uniDoc.OriginalDocFileName;
			engine.Filestore.writeFile(document.Id, mainDocGuessedName, uniDoc.DocContent);
            if(document.filename != uniDoc.OriginalDocFileName && !string.IsNullOrEmpty(uniDoc.OriginalDocFileName)) {
                document.filename = uniDoc.OriginalDocFileName;
                document.update();
            }
        }
        /// <summary>
        /// When the container carries no name, the attachment is named by a new GUID plus an
        /// extension guessed from its content type. An attachment without content returns null and
        /// stores nothing.
        /// </summary>
        protected virtual int? deployAttachment(UniFormDocument attDoc) {
            var attFilename = attDoc.OriginalDocFileName;
            if(string.IsNullOrEmpty(attFilename)) {
                attFilename = TextUtils.getGUIDNoDashes() + "." + attDoc.guessFileExtByContentType();
            }
			attFilename = fixLongAttName(attFilename);
            if(attDoc.DocContent == null) {
                return null;
            }
			int attId = 0;
			try {
				attId = document.attachFile(attFilename, attDoc.DocContent, attDoc.DocType, attDoc.DocGUID, isDocShownAsAttachment(attDoc));
			} catch(Exception attacheE) {
					// A duplicate attachment is detected only by this message text. The user is
					// warned, and the name is retried with a dash and four GUID characters before
					// the extension, e.g. "act.pdf" becomes "act-1a2b.pdf". A failure on the retry
					// propagates unwrapped.
					if(attacheE.Message.Contains("Вы не можете повторно добавить вложение")) {
						GenericArmGUI.getInstance().showWarningMessage("Произошла ошибка при добавлении вложения из входящего сообщения:\r\n"	   
							+ attacheE.Message + "\r\nОбычно это связано с дубликатами вложений, что является ошибкой ОТПРАВЛЯЮЩЕЙ СТОРОНЫ.\r\nПроблемному документу будет сгенерировано новое уникальное имя.");
						var newAttName = Path.GetFileNameWithoutExtension(attFilename) + "-" + TextUtils.getGUIDNoDashes().Substring(0, 4) + Path.GetExtension(attFilename);
						attId = document.attachFile(newAttName, attDoc.DocContent, attDoc.DocType, attDoc.DocGUID, isDocShownAsAttachment(attDoc));
					} else {
						// Any other attach error is wrapped with the file name so that
						// processIncoming can report which attachment failed.
						throw new Exception("Ошибка добавления вложения " + attFilename, attacheE);
					}
			}
			
			try {
				AttDocMap.Add(attDoc, attId);
			} catch(Exception) {
				// this is not time critical
			}
            return attId;
		}

        public static string fixLongAttName(string attname) {
            if(attname != null && attname.Length > 150) {	 
                GenericArmGUI.getInstance().showWarningMessage("Имя вложения " + attname + " может превысить возможности файловой системы и будет усечено до разумной длины");
                attname = Path.GetFileNameWithoutExtension(attname).Substring(0, 145) + Path.GetExtension(attname);
            }
            return attname;
        }
        /// <summary>
        /// Only documents of type "описание" (compared ignoring case) are stored as hidden rather
        /// than shown as attachments.
        /// </summary>
        protected virtual bool isDocShownAsAttachment(UniFormDocument attDoc) {
            return !attDoc.DocType.Equals("описание", StringComparison.OrdinalIgnoreCase) ;
        }

        /// <summary>
        /// Binds the signature row to the current document, and to the attachment and related
        /// document when given; for the main document both ids are null.
        /// </summary>
        public virtual void deploySignature(CourierSignature signature, int? attId, int? relDocId) {
            signature.DocId = document.Id;
            signature.AttId = attId;
            signature.RelatedDocId = relDocId;
            signature.insert();
        }

        /// <summary>
        /// When the container holds no content, checkSignature reads it from the related document's
        /// filestore, by GUID if no original name was sent and by name otherwise. relatedDocId must
        /// already be set, which processIncoming does before its loop.
        /// </summary>
        public virtual CourierSignature checkSignature(UniFormDocument uniDoc, DigitalSignInfo signInfo) {
            byte[] content = null;
            if(uniDoc.DocContent == null) {
                if(string.IsNullOrEmpty(uniDoc.OriginalDocFileName)) {
                    content = engine.Filestore.readFile((int)document.relatedDocId, uniDoc.DocGUID, true);
                } else {
                    content = engine.Filestore.readFile((int)document.relatedDocId, uniDoc.OriginalDocFileName, true);
                }
            } else {
                content = uniDoc.DocContent;
            }
            if(content == null) {
                throw new Exception("Не удалось обнаружить содержимое документа " + uniDoc.OriginalDocFileName + " " + uniDoc.DocGUID + " для его сверки с ЭП!");
            }
		    ContentInfo contentInfo = new ContentInfo(content);
		    // Passing true makes the CMS detached, so the content is supplied here and the
		    // signature bytes alone are decoded. CheckSignature(true) verifies only the signature
		    // and not the certificate chain.
		    SignedCms cms = new SignedCms(contentInfo, true);
		    cms.Decode(signInfo.SignData);
		    cms.CheckSignature(true);

		    // Only the first signer's certificate is used for identification; its thumbprint is
		    // uppercased before the database lookup.
		    X509Certificate2 cert = cms.SignerInfos[0].Certificate;
		    string cn = cert.Subject;
		    string thumb = cert.Thumbprint.ToUpper();

		    CourierAbonent signerAbn = getSignerAbnForIncomingDocument(uniDoc);
		    CourierCert dbCert = signerAbn.getCertificateByThumbprint(thumb);
		    CourierSignature dbSign = new CourierSignature(engine.getDBConnection());
		
		    // A certificate unknown for this abonent goes to the handleUnknownCertificate hook
		    // first. If it is still unknown, the signature is accepted with a warning, zero rights
		    // and the certificate's common name as the signer.
		    if(dbCert == null) {
                dbCert = handleUnknownCertificate(cert, signerAbn);
            }
		    if(dbCert == null) {	
			    document.addDocHistoryItem("WARN", "MAIL", "Сертификат ЭП " + thumb + " под файлом " + uniDoc.OriginalDocFileName + " не зарегистрирован за контрагентом " 
                    + signerAbn.Name + " <" + signerAbn.email + "> [" + signerAbn
                    .subjectIdentifier + "]!");
			    if(!engine.checkCertificate(cert, true)) {
				    document.addDocHistoryItem("WARN", "MAIL", "Сертификат ЭП " + thumb + " под файлом " + uniDoc.OriginalDocFileName + " просрочен, данный факт игнорирован пользователем!");
			    }
			    dbSign.Flags = 0;
			    dbSign.FIO = CryptUtils.getCommonName(cert);
		    } else {
			    // A revoked registered certificate rejects the whole document, while an expired
			    // one is only noted in the history.
			    if(dbCert.IsRevoked) {
				    throw new Exception("Сертификат " + thumb + " более не числится за организацией (отозван)");
			    }
			    if(!engine.checkCertificate(dbCert, true)) {
				    document.addDocHistoryItem("WARN", "MAIL", "Сертификат ЭП " + thumb + " под файлом " 
                        + uniDoc.OriginalDocFileName + " просрочен, данный факт игнорирован пользователем!");
			    }
			    // Rights are OR-ed across all signatures on the document, e.g. rights 1 and 4 give
			    // 5. The total stays 0 only when every signer is unregistered or has no rights,
			    // which checkSignFlags later rejects.
			    uniDoc.SignRightFlags |= dbCert.SignRights;
			    dbSign.Flags = dbCert.SignRights;
			    dbSign.FIO = dbCert.OwnerFIO;	
		    }
		    dbSign.CertThumbprint = thumb;
		    dbSign.File = signInfo.SignData;
		    return dbSign;
	    }

        /// <summary>
        /// The default returns null, so unregistered certificates always take the warning branch
        /// with zero rights.
        /// </summary>
        protected virtual CourierCert handleUnknownCertificate(X509Certificate2 cert, CourierAbonent sender) {
            return null;
        }

        /// <summary>
        /// The default signer is the message sender; a subclass may name another abonent whose
        /// registered certificates are searched.
        /// </summary>
        protected virtual CourierAbonent getSignerAbnForIncomingDocument(UniFormDocument uniDoc) {
            return document.getSender();
         }


        protected virtual string generateConfirmationDescription() {
            return "Квитанция на входящее сообщение " + document.filename;
        }

        protected virtual bool isConfMarkedAsServiceMsg() {
            return true;
        }

        /// <summary>
        /// Builds a reply with swapped sender and recipient and the code "&lt;transaction
        /// type&gt;Квитанция". It inserts the reply as a new document, signs its container with the
        /// user's encryption key, encrypts it for the incoming sender and stores it as a zip.
        /// History is written on the original document when one exists, otherwise on the incoming
        /// one.
        /// </summary>
        protected virtual void createConfirmation(UniFormatContainer container) {
            RennefenLogger.info("Подготавливаем квитанцию на входящее сообщение...");

            var origDoc = originalDocument == null ? document : originalDocument;

            var confDoc = new CourierDocument(engine.getDBConnection(), engine);
            confDoc.init(container.ExchangeType, container.TransactionType + TRANSTYPE_ACK_SUFFIX, "",
                "confirmation.xml", generateConfirmationDescription(), document.receiverAbnId, document.senderAbnId, "CHECKED");
            // The sender's encryption certificates are checked before the insert, so a missing
            // certificate stops the method before any confirmation record exists.
            var rcptCerts = document.getSender().getX509CertificatesForCrypting();
            if(rcptCerts == null || rcptCerts.Count == 0) {
                throw new Exception("Не найдено валидных сертификатов шифрования у контрагента для отправки квитанции!");
            }
            XmlUtil.setAttrValue(confDoc.getDocumentXmlNode(), "идентификаторДокументооборота", container.ExchangeId);
            confDoc.GUID = TextUtils.getGUIDNoDashes();
            confDoc.isServiceMessage = true;
            confDoc.relatedDocId = document.Id;
            confDoc.relatedOriginalDocId = document.relatedOriginalDocId;
            confDoc.isServiceMessage = isConfMarkedAsServiceMsg();
            confDoc.insert();

            // The exchange id is written both to the stored XML node and to the freshly generated
            // headers, which then become the confirmation's content.
            var docXml = confDoc.generateXmlHeaders();
            XmlUtil.setAttrValue(confDoc.getDocumentXmlNode(docXml), "идентификаторДокументооборота", container.ExchangeId);

            confDoc.insertDocContentXML(docXml);

            var confContainer = createConfirmationContainer(container, confDoc);

            if(IsContrSignatureInConfNeeded) {
                addOrigDocsToConfirmation(container, confContainer);
            }

            // The database record supplies the thumbprint, but signing needs the certificate from
            // the current user's personal store; a missing encryption certificate on the user
            // throws.
            var cryptCert = engine.User.getCryptCert();
            if(cryptCert == null)
                throw new Exception("Этот пользователь не имеет ключа шифрования!");
            var x509Cert = CryptUtils.getCertFromStore(cryptCert.Thumbprint, System.Security.Cryptography.X509Certificates.StoreName.My,
                System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser);

            addExtraDocsToConfirmation(confContainer);
            // Signing must precede addConfirmationSignaturesToDB, which reads the first signature
            // of each document.
            confContainer.signAllDocs(x509Cert, defaultSignatureRole);
            addConfirmationSignaturesToDB(confDoc, confContainer, cryptCert);
            confContainer.compressAllDocs();
            // Only documents that were actually compressed and have zipped content are encrypted.
            foreach(UniFormDocument doc in confContainer.Docs) {
                if(doc.Compressed && doc.DocZippedContent != null) {
                    doc.encrypt(rcptCerts);
                }
            }
            byte[] container2 = confContainer.createContainer(addPackDescSignature ? x509Cert : null);
            engine.Filestore.writeFile(confDoc.Id, confDoc.filename + ".zip", container2);
            document.extState = "CONFIRMED";
            document.update();
            confDoc.updateDocState("CRYPTED");
            origDoc.addDocHistoryItem("INFO", "MAIL", "Сформирована квитанция: " + confDoc.filename, confDoc.Id);
        }

        /// <summary>
        /// One signature row is stored per container document, using its first signature. The
        /// copied originals are linked to the incoming document and to the attachment with the same
        /// GUID (null if none), and the confirmation document's own signature gets neither link.
        /// </summary>
        protected virtual void addConfirmationSignaturesToDB(CourierDocument confirmation, UniFormatContainer cont, CourierCert cryptCert) {
            CourierSignature signature;
            foreach(UniFormDocument doc in cont.Docs) {
                signature = new CourierSignature(engine.getDBConnection());
                if(doc.DocType != TRANSTYPE_CONFIRMATION) { //оригинальный документ + подпись
                    //раз подписей уже нет, чтобы не загружать заново в сертификат в БД
                    doc.DocFileName = "";
                    doc.DocContent = null;
                    signature.init(confirmation.Id, document.Id, 
                        getAttIdByGUID(doc.DocGUID, document.Id), //если в поиске нет, то null
                        cryptCert, doc.SignList[0].SignData);
                } else { //собственно, подпись
                    signature.init(confirmation.Id, null, null, cryptCert, doc.SignList[0].SignData);
                }
                signature.insert();
            }
        }

        /// <summary>
        /// Only documents with a non-empty DocFileName are copied. Their signature lists are
        /// cleared in place, so the incoming container's documents lose their signatures as well.
        /// </summary>
        public static void addOrigDocsToConfirmation(UniFormatContainer origContainer, UniFormatContainer confContainer) {
            foreach(UniFormDocument origDoc in origContainer.Docs) {
                if(!string.IsNullOrEmpty(origDoc.DocFileName)) { //факт реальной приложенности
                    origDoc.SignList.Clear();
                    confContainer.Docs.Add(origDoc);
                }
            }
        }
        /// <summary>
        /// Empty hook run after the original documents are added and before signing, so anything
        /// added here is signed too.
        /// </summary>
        protected virtual void addExtraDocsToConfirmation(UniFormatContainer cont) {

        }

        /// <summary>
        /// Sender and recipient are swapped and the confirmation's code becomes the transaction
        /// type. The special-operator rule matches prepareContainer.
        /// </summary>
        public virtual UniFormatContainer createConfirmationContainer(UniFormatContainer container, CourierDocument confirmation) {
            var confContainer = new UniFormatContainer(container.Recipient, container.Sender, container.ExchangeId,
                    container.ExchangeType, confirmation.Code);
            var specOp = CourierAbonent.getMailServer(engine.LocalOrganization);
            if(specOp != null && specOp.subjectIdentifier.Length == 3) {
                confContainer.SpecOperator = new UniFormatAbonent(specOp.subjectIdentifier, "спецоператор");
            }
            return confContainer;
        }






        /// <summary>
        /// The container is parsed with the document's file name, and all processing is delegated
        /// to the container overload.
        /// </summary>
        public override bool processIncoming(byte[] content) {
            var container = new UniFormatContainer(document.filename, content);
            return processIncoming(container);
        }

        /// <summary>
        /// Only the first call on an instance returns true, so the first document the loop meets is
        /// treated as the main one.
        /// </summary>
        private bool isIncomingMainDoc = true;
        protected virtual bool isMainIncomingDocument(UniFormDocument uniDoc) {
            if(isIncomingMainDoc) {
                isIncomingMainDoc = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Confirmations and protocols answer an earlier message, so they expect a document chain
        /// to exist.
        /// </summary>
        protected virtual bool isOrigDocNeeded(UniFormatContainer container) {
            return container.TransactionType.Equals(TRANSTYPE_CONFIRMATION) || container.TransactionType.Equals(TRANSTYPE_PROTOCOL);
        }
        /// <summary>
        /// Collects error texts from the last processIncoming call, one per line; it is reset at
        /// the start of each call.
        /// </summary>
        public string errorMsgForIncoming = "";

        /// <summary>
        /// Returns false after recording PROCESSING_ERROR and the message when any step throws. A
        /// failed confirmation, however, only adds a warning and still lets the message be
        /// accepted.
        /// </summary>
        public virtual bool processIncoming(UniFormatContainer container) {
            errorMsgForIncoming = "";
            try {
                bool isOrigDocNeeded = this.isOrigDocNeeded(container);

                RennefenLogger.info("Пытаемся найти исходный по ид-ру " + container.ExchangeId);
                // The first lookup uses both flags set; if it finds nothing, or returns 0, a
                // second lookup with both flags cleared is tried.
                originalDocId = getRelatedDocIdByGUID(container.ExchangeId, true, true);
                if(originalDocId == 0 && originalDocId != null) {
                    originalDocId = null;
                }
                if(originalDocId == null) {
                    originalDocId = getRelatedDocIdByGUID(container.ExchangeId, false, false); /*for extended tranports.*/
                }

                if(originalDocId != null) {
                    RennefenLogger.info("OriginalDocId=" + originalDocId);
                    originalDocument = new CourierDocument(engine.getDBConnection(), engine);
                    originalDocument.getById(originalDocId.Value);
                }
                // When a chain is expected but missing, the user may continue anyway; declining
                // throws and the message is marked as a processing error.
                if(isOrigDocNeeded && originalDocId == null && !CourierGUI.Instance.showWarningDlg(
                        "Не удалось установить цепочку документооборота для входящего сообщения " + container.FileName + "\r\n"
                        + "Обычно это бывает, если исходный документ был отправлен из другого АРМа, либо ПО переустанавливалось (исходные документы отсутствуют).\r\n"
                        + "Вы можете игнорировать эту ошибку и продолжить обработку сообщения - но в случае, если оно содержит ответные ЭЦП приемного комплекса, то их проверка даст ошибку.")) {
                    throw new Exception("Не удалось установить цепочку документооборота для входящего сообщения по идентификатору ДО " + container.ExchangeId + " для контейнера " + container.FileName);
                }
                // Without an original, the document becomes its own chain root, so checkSignature
                // reads missing content from this document's own filestore.
                if(originalDocument != null) {
                    document.relatedDocId = originalDocument.Id;
                    document.relatedOriginalDocId = originalDocument.relatedOriginalDocId;
                } else {
                    document.relatedDocId = document.Id;
                    document.relatedOriginalDocId = document.Id;
                }

                remoteAbn = AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", document.senderAbnId);
                document.isServiceMessage = isServiceMessage(container);

                // Existing attachments and signatures are removed first, so reprocessing the same
                // message does not duplicate them.
                document.deleteAllAttachments();
                document.deleteAllSignatures();

	            foreach(UniFormDocument uniDoc in container.Docs) {		
                    bool isMainDoc = false;
                    try {
                        isMainDoc = isMainIncomingDocument(uniDoc);
                        processIncomingUniDoc(uniDoc, isMainDoc);
                        if(isMainDoc) {
                            mainUniDocument = uniDoc;
                            mainDocContent = uniDoc.DocContent;
                        }
                        isMainDoc = false;
                    } catch(Exception procUniDocExc) {
                        document.state = "PROCESSING_ERROR";
                        engine.getGUI().showErrorMessage("Ошибка при приеме сообщения", procUniDocExc);
                        throw new Exception("Ошибка при приеме сообщения " + container.FileName + ": " + procUniDocExc.Message, procUniDocExc);
                    }
                }

                document.state = "PROCESSED";          
                if(isConfirmNeeded(container)) {
                    try {
                        createConfirmation(container);
                        document.state = "ANSWERED";
                    } catch(Exception confE) {
                        document.addDocHistoryItem("WARN", "MAIL", "Не удалось сформировать квитанцию: " + confE.Message);
						errorMsgForIncoming += "Не удалось сформировать квитанцию/извещение: " + confE.Message + "\r\n";
						RennefenLogger.error("Ошибка формирования квитанции/извещения", confE);
                    }
                }

                document.description = generateDescriptionForIncoming(container);
                // This must run after the loop, because it parses mainDocContent, which only the
                // loop sets.
                addExchangeIdAttribute(container);
                document.update();
                document.updateDocState("PROCESSED", "UNREAD");
				
				
				document.addDocHistoryItem("INFO", "MAIL", "Сообщение принято");

                // The original's state is left alone when the chain points back to this same
                // document.
                if(originalDocument != null && originalDocId != document.Id) {
                    updateOriginalDocState();
                }
                return true;
            } catch(Exception e) {
                document.updateDocState("PROCESSING_ERROR");
                document.addDocHistoryItem("ERROR", "MAIL", e.Message);
                errorMsgForIncoming += e.Message + "\r\n";
                RennefenLogger.error("Ошибка обработки сообщения", e);
            }
            return false;
        }

        /// <summary>
        /// Sets the exchange id on the document's XML node, then embeds the main document's XML
        /// into that node and sets the attribute again before saving.
        /// </summary>
        public virtual void addExchangeIdAttribute(UniFormatContainer container) {
            XmlUtil.setAttrValue(document.getDocumentXmlNode(), "идентификаторДокументооборота", container.ExchangeId);
            updateDocumentXMLContent(mainDocContent, (XmlNode docNode) => {
                XmlUtil.setAttrValue(docNode, "идентификаторДокументооборота", container.ExchangeId);
            });
        }

        /// <summary>
        /// The main content must be well-formed XML, or Load throws. ImportNode is needed because a
        /// node parsed into another XmlDocument cannot be appended directly. The callback runs
        /// after the import, so it sees the merged node.
        /// </summary>
        protected virtual void updateDocumentXMLContent(byte[] mainDocContent, Action<System.Xml.XmlNode> extraFunc) {
            var docNode = document.getDocumentXmlNode();
            var oDoc = docNode.OwnerDocument;
            var parsedMainDocNode = new XmlDocument();
            parsedMainDocNode.Load(new MemoryStream(mainDocContent));
            docNode.AppendChild(oDoc.ImportNode(parsedMainDocNode.DocumentElement, true));
            extraFunc(docNode);
            document.updateDocContentXML(oDoc);
        }

        /// <summary>
        /// By default only protocol messages are answered with a confirmation.
        /// </summary>
        protected virtual bool isConfirmNeeded(UniFormatContainer container) {
            return container.TransactionType.Equals(TRANSTYPE_PROTOCOL);
        }

        /// <summary>
        /// For example, exchange type "A" and transaction type "протокол" give "A протокол".
        /// </summary>
        protected virtual string generateDescriptionForIncoming(UniFormatContainer container) {
            return container.ExchangeType + " " + container.TransactionType;
        }

        /// <summary>
        /// Chooses the original's external state by this document's code. A confirmation gives
        /// DELIVERED unless the original is already ACCEPTED or REJECTED. A protocol gives ACCEPTED
        /// or REJECTED from its content. An error notice gives ERROR. Any other code changes no
        /// state but still writes history and updates.
        /// </summary>
        protected virtual void updateOriginalDocState() {
            if(originalDocument == null) {
                return;
            }
            if(document.Code.Equals(TRANSTYPE_CONFIRMATION)) {
                if(originalDocument.extState != "ACCEPTED" && originalDocument.extState != "REJECTED") {
                    originalDocument.extState = "DELIVERED";
                    originalDocument.confirmDate = DateTime.Now;
                } else {
                    originalDocument.addDocHistoryItem("INFO", "MAIL", "Статус не будет изменен, т.к. имеющийся статус имеет более высокий приоритет");
                }
            } else if(document.Code.Equals(TRANSTYPE_PROTOCOL)) {
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(new MemoryStream(mainDocContent));
                // Only the first "являетсяПоложительным" element counts; its text must be "true"
                // ignoring case for ACCEPTED, and a missing element counts as REJECTED.
                var protFlagEl = xDoc.GetElementsByTagName("являетсяПоложительным");
                if(protFlagEl.Count == 0)
                    isMsgPositive = false;
                else
                    isMsgPositive = protFlagEl[0].InnerText.Equals("true", StringComparison.OrdinalIgnoreCase);
                originalDocument.extState = isMsgPositive ? "ACCEPTED" : "REJECTED";
            } else if(document.Code.Equals(TRANSTYPE_ERROR)) {
                isMsgPositive = false;
                originalDocument.extState = "ERROR";
            }
            originalDocument.addDocHistoryItem(isMsgPositive ? "INFO" : "WARN", "MAIL", "Получено ответное сообщение: " + document.description, document.Id);
            originalDocument.update();

        }

        /// <summary>
        /// By default every incoming message is stored as a service message.
        /// </summary>
        protected virtual bool isServiceMessage(UniFormatContainer container) {
            return true;
        }

        protected virtual void processIncomingUniDoc(UniFormDocument uniDoc, bool isMainDoc) {



            // Without encryption certificates, the user may fall back to signing certificates.
            // Each certificate chosen must be in the current user's personal store, and only those
            // with a private key are kept. The collection is built once per instance and reused.
            if(uniDoc.Crypted) {
                var certsToChooseFrom = engine.User.getCertificatesForCrypting();
                if(certsToChooseFrom.Count == 0) {
                    if(GenericArmGUI.getInstance().showWarningDlg("У текущего пользователя нет ни одного сертификата, отмеченного флагом шифрования (используется для расшифровки входящих и технической подписи ответных извещений).\r\n"
                        + "Рекомендуем установить этот флажок в настройках. Попытаться использовать при обработке текущего документа для (де)шифрования сертификаты подписи (обычно работает, если сертификат один)?")) {

                        certsToChooseFrom = engine.User.getAbonent().getCertificatesForSigning();
                    }
                    if(certsToChooseFrom.Count == 0) {
                        throw new Exception534("Не обнаружено ни одного валидного сертификата шифрования у текущего пользователя!", "0100000000");
                    }
                }
                if(certsToDecrypt == null) {
                    var collection = new X509Certificate2Collection();
                    foreach(CourierCert c in certsToChooseFrom) {
                        var x509Cert = CryptUtils.getCertFromStore(c.Thumbprint, System.Security.Cryptography.X509Certificates.StoreName.My,
                            System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser);
                        if(x509Cert == null) {
                            throw new Exception534(string.Format("Не удалось найти сертификат \"{0} ({1})\" в хранилище сертификатов \"Личные\" текущего пользователя.",
                                    c.OwnerFIO, c.Thumbprint), "0100000000");
                        }
                        if(x509Cert.HasPrivateKey) {
                            collection.Add(x509Cert);
                        }
                    }
                    if(collection.Count == 0) {
                        throw new Exception534("Не обнаружено ни одного валидного сертификата шифрования с привязкой к ключевому носителю!", "0100000000");
                    }
                    certsToDecrypt = collection;
                }

                uniDoc.decrypt(certsToDecrypt);
            }
            // Decompression follows decryption, the reverse of the order used in prepareContainer.
            if(uniDoc.Compressed) {
                uniDoc.decompress();
            }
            int? attId = null;
            int? relDocId = null;
            if(isMainDoc) {
                processMainDoc(uniDoc);
            } else {
                // An attachment with content is stored. One without content is taken from the
                // original document only when a distinct original exists, and relDocId then links
                // its signatures to that original.
                if(uniDoc.DocContent != null) {
                    attId = deployAttachment(uniDoc);
                } else if(uniDoc.DocContent == null && originalDocId != null && originalDocId != document.Id) {
                    //сбоим вложение отсутствует, т.к. пересылается в подтверждении только его ЭЦП
                    byte[] conts = getContentOfRelatedDoc(uniDoc, ref attId);
                    if(conts == null) {
                        throw new Exception534("Не удалось обнаружить содержимое исходного документа в локальном файловом архиве для проверки ЭП по GUID " + uniDoc.DocGUID + " и имени файла " + uniDoc.OriginalDocFileName, "0100100000");
                    }
                    uniDoc.DocContent = conts;
                    relDocId = originalDocId;
                }
            }
            // Each signature is verified and stored; the first failure aborts, wrapped with the
            // file, GUID, signature file and role.
            foreach(DigitalSignInfo digSign in uniDoc.SignList) {
                try {
                    CourierSignature signature = checkSignature(uniDoc, digSign);
                    deploySignature(signature, attId, relDocId);
                } catch(Exception e) {
                    throw new Exception534("Ошибка проверки ЭП под файлом " + uniDoc.DocFileName + " GUID=" + uniDoc.DocGUID + ": " + digSign.FileName + " (роль " + digSign.Role + "): " + e.Message, "0100100000", e);
                }
            }
            checkSignFlags(uniDoc, isMainDoc);
        }

        /// <summary>
        /// Needs a non-null originalDocId, which the caller ensures. It looks the file up on the
        /// original as an attachment first, then through findRelatedDocExtra, then as the
        /// original's main file with a matching GUID, and throws if none is found.
        /// </summary>
        protected virtual byte[] getContentOfRelatedDoc(UniFormDocument uniDoc, ref int? attId) {
            RennefenLogger.info("Пытаемся найти исходное содержимое документа для проверки ответной ЭЦП. Файл " + uniDoc.OriginalDocFileName + ", GUID " + uniDoc.DocGUID);

            if(!string.IsNullOrEmpty(uniDoc.OriginalDocFileName)) {
                attId = getAttIdByFileName(uniDoc.OriginalDocFileName, originalDocId.Value);
            } else {
                attId = getAttIdByGUID(uniDoc.DocGUID, originalDocId.Value);
            }
            // attId ends up holding the GUID match on the original. When one is found, the stored
            // attachment file name replaces the name from the container.
            attId = getAttIdByGUID(uniDoc.DocGUID, originalDocId.Value);
            var filename = uniDoc.OriginalDocFileName;
            if(attId != null) {
                filename = DBHelper.executeScalar<string>("SELECT ATT_FILENAME FROM DOC_ATTACHMENTS WHERE ATT_ID=@param1", attId);
                RennefenLogger.info("Обнаружили вложение attId=" + attId + " " + filename);
            }
            if(string.IsNullOrEmpty(filename)) {
                filename = findRelatedDocExtra(uniDoc, attId);
            }
            if(string.IsNullOrEmpty(filename)) {
                filename = DBHelper.executeScalar<string>("SELECT DOC_FILENAME FROM DOCS WHERE DOC_ID=@param1 AND DOC_GUID=@param2", originalDocId, uniDoc.DocGUID);
                if(string.IsNullOrEmpty(filename)) {
                    throw new Exception534("Не удалось обнаружить исходный документ для ЭП по GUID " + uniDoc.DocGUID, "0100100000");
                }
                RennefenLogger.info("Обнаружили основной исходный документ " + filename);
            }
            return engine.Filestore.readFile((int)originalDocId, filename, false);
        }

        /// <summary>
        /// Returning empty lets getContentOfRelatedDoc fall through to the main-document lookup.
        /// </summary>
        protected virtual string findRelatedDocExtra(UniFormDocument uniDoc, int? attId) {
            return "";
        }

        /// <summary>
        /// When an original name was sent, it is written into the ИмяФайла attribute of
        /// /Сообщение/Инфо; this element and attribute must already exist in the document XML.
        /// </summary>
        protected virtual void processMainDoc(UniFormDocument uniDoc) {
            if(!string.IsNullOrEmpty(uniDoc.OriginalDocFileName)) {
                XmlDocument xDoc = new XmlDocument();
                xDoc.LoadXml(document.getDocContentXML());
                var fileEl = xDoc.SelectSingleNode("/Сообщение/Инфо");
                fileEl.Attributes["ИмяФайла"].Value = uniDoc.OriginalDocFileName;
                document.updateDocContentXML(xDoc);
            }

            deployMainDocument(uniDoc);
        }

        /// <summary>
        /// A result of 0 is turned into null, so callers test only for null; top(1) keeps the first
        /// match when a GUID repeats.
        /// </summary>
        protected int? getAttIdByGUID(string guid, int docId) {
            int? ret = DBHelper.executeScalar<int?>(@"select top(1) ATT_ID from DOC_ATTACHMENTS
                where ATT_DOC_ID=@param1 AND ATT_GUID=@param2", docId, guid);
            return ret == 0 ? null : ret;
        }
        protected int? getAttIdByFileName(string filename, int docId) {
            int? ret = DBHelper.executeScalar<int?>(@"select top(1) ATT_ID from DOC_ATTACHMENTS
                where ATT_DOC_ID=@param1 AND ATT_FILENAME=@param2", docId, filename);
            return ret == 0 ? null : ret;
        }

        /// <summary>
        /// Error notices and "описание" documents skip the check; here the type is compared
        /// case-sensitively, unlike in isDocShownAsAttachment. Any other document whose summed
        /// rights are 0, including one with no signatures, throws with code "0100100008".
        /// </summary>
        protected virtual void checkSignFlags(UniFormDocument uniDoc, bool isMainDoc) {
            if(document.Code.Equals(TRANSTYPE_ERROR)) { //уведомление об ошибке без подписей
                return;
            }

            if(uniDoc.DocType == "описание") {
                return;
            }
            if(uniDoc.SignRightFlags == 0) {
                throw new Exception534("Полномочий ЭП (флаги " + uniDoc.SignRightFlags + ") под документом " + uniDoc.guessOriginalFileName() + " GUID=" + uniDoc.DocGUID + " недостаточно!", "0100100008");
            }
        }
        /// <summary>
        /// The subject is a fixed prefix followed by the document's file name.
        /// </summary>
        public override string generateMsgSubject() {
            return "ФНС: " + document.filename;
        }
    }
}
