/*
 * Packs a "Сверка" document into a transport container. prepareContainer fills in the sender and
 * recipient, the exchange id and the transaction and exchange type codes. It then adds the main
 * document first, followed by each selected attachment. Each of these is compressed, encrypted for
 * the recipient certificates and given its own signatures. Static tables map document kinds to
 * two-digit codes and incoming code pairs to document codes. The tables are built on the first
 * getIncomingDocCode call, which init makes. Subclasses change behaviour through the protected
 * fields and the virtual prepare and filter methods.
 */
using System;
using System.Collections.Generic;
using Courier.NET.engine;
using Courier.NET.DB;

using MelveLin.util;
using MelveLin.transport;
using MelveLin.GUI;
using MelveLin.engine;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using CourierPluginSverka.util;

namespace CourierPluginSverka.plugins.exchange
{
    public class SverkaExchangeDocPlugin : DefaultExchangeDocPlugin
    {
        
        /// <summary>
        /// Null until getIncomingDocCode first runs; the prepare methods index into it, so init
        /// must have run before a container is built.
        /// </summary>
        public static Dictionary<string, string> docTypeCodes = null;
        /// <summary>
        /// Keys are two two-digit codes joined by "_", e.g. "05_09" maps to "Выписка".
        /// </summary>
        public static Dictionary<string, string> incomingDoctypes = null;

        /// <summary>
        /// The defaults describe an invitation; mainDocType must be a key of docTypeCodes.
        /// </summary>
        protected string mainDocType = "приглашение";
        protected string mainDocTypeCode = "01";
        protected string mainDocContentType = "xml";
        protected string exchangeType = "СверкаСКонтрагентом";
        protected string exchangeTypeCode = SverkaConsts.EXCH_SVERKA_CODE;
        protected string transactionType = "ПриглашениеИС";
        protected string transactionTypeCode = "01";
        protected override void init()
        {
            base.init();
            docType = "Сверка";
            getIncomingDocCode(null);
        }

        /// <summary>
        /// A null argument only builds the tables and returns "". A known pair returns its document
        /// code, e.g. "06_08" gives "Результат". An unknown pair is returned unchanged, e.g.
        /// "07_01" gives "07_01".
        /// </summary>
        public static string getIncomingDocCode(string codes534)
        {
            if (docTypeCodes == null)
            {
                docTypeCodes = new Dictionary<string, string>();
                docTypeCodes["приглашение"] = "01";
                docTypeCodes["описание"] = "02";
                docTypeCodes["приложение"] = "03";
                docTypeCodes["подтверждениеДатыОтправки"] = "04";
                docTypeCodes["уведомлениеОСогласии"] = "05";
                docTypeCodes["уведомлениеОбОтказе"] = "06";
                docTypeCodes["извещениеОПолучении"] = "07";
                docTypeCodes["результатСверки"] = "08";                
                docTypeCodes["выписка"] = "09";

                incomingDoctypes = new Dictionary<string, string>();
                incomingDoctypes["01_01"] = "Приглашение";
                incomingDoctypes["02_04"] = "ПДО";
                incomingDoctypes["03_07"] = "Извещение";
                incomingDoctypes["04_05"] = "Согласие";
                incomingDoctypes["04_06"] = "Отказ";
                incomingDoctypes["05_09"] = "Выписка";
                incomingDoctypes["06_08"] = "Результат";
            }
            if (codes534 == null)
                return "";
            if (incomingDoctypes.ContainsKey(codes534))
                return incomingDoctypes[codes534];
            else
                return codes534;
        }

        
        public override UniFormatContainer prepareContainer(X509Certificate2Collection rcptCerts)
        {
            // This check runs before anything else is built, so a missing subject identifier stops
            // the whole send.
            if (String.IsNullOrEmpty(engine.LocalOrganization.subjectIdentifier))
            {
                throw new Exception("У этой организации не заполнен Идентификатор Субъекта." +
                    "\r\nВы не сможете корректно производить документооборот, пока не заполните его (если Вы не знаете свой Идентификатор Субъекта, узнайте его в Службе Поддержки).");
            }
            try
            {
                var sender = new UniFormatAbonent();
                string _senderIdentifier = document.getSender().subjectIdentifier;
                sender.subjectIdentifier = _senderIdentifier;
                sender.subjectType = "абонент";
                var recipient = new UniFormatAbonent();
                // The recipient is identified by its code field, while the sender is identified by
                // its subjectIdentifier.
                recipient.subjectIdentifier = document.getRecipient().code;
                recipient.subjectType = "абонент";

                // A static value, rewritten on every call.
                UniFormatContainer.ProgramVersionLocal = GenericArmEngine.ProductName + " " + GenericArmEngine.ProductVersion;

                // The exchange id is this document's GUID, or the original document's GUID for a
                // reply. Replies copy the GUID of the
                // document they answer, so the whole exchange shares one id.
                string exchangeId = document.GUID;
                if( document.relatedOriginalDocId != document.Id)
                {
                    var origDoc = CourierDocument.get<CourierDocument>("DOC_ID=@param1", document.relatedOriginalDocId);
                    exchangeId = origDoc.GUID;
                }
                var container = new SverkaUniContainer()
                {
                    ExchangeId = exchangeId,
                    FileName = document.filename,
                    TransactionType = transactionType,
                    TransactionTypeCode = transactionTypeCode,
                    ExchangeType = exchangeType,
                    ExchangeTypeCode = exchangeTypeCode,
                    Sender = sender,
                    Recipient = recipient
                };
                // Order in the container: main document first, then attachments in the order
                // getAttachments returns them.
                container.addDocument(prepareMainDocument(rcptCerts));
                foreach (UniFormDocument attDoc in prepareAttachments(rcptCerts))
                    container.addDocument(attDoc);
                return container;
            }
            catch(Exception e)
            {
                // The error is logged with the file name and then rethrown with its original
                // stack.
                ComitaLogger.error("Ошибка при формировании транспортного контейнера " + document.filename, e);
                throw;
            }    
}

        protected virtual UniFormDocument prepareMainDocument(X509Certificate2Collection rcptCerts)
        {
            var uniformDoc = new UniFormDocument();
            // The transport name is a fresh GUID with ".bin"; the real name travels in
            // OriginalDocFileName.
            string fileName = TextUtils.getGUIDNoDashes();
            uniformDoc.DocFileName = fileName + ".bin";
            uniformDoc.UseOriginalFileName = true;
            uniformDoc.OriginalDocFileName = document.filename;
            uniformDoc.DocContent = document.getFile();
            uniformDoc.DocType = mainDocType;
            // Throws KeyNotFoundException if mainDocType is not one of the table's keys.
            uniformDoc.DocTypeCode = docTypeCodes[uniformDoc.DocType];
            uniformDoc.DocContentType = mainDocContentType;
            // With the default "xml" this fallback is skipped; it applies only when a subclass
            // leaves the content type empty.
            if (String.IsNullOrEmpty(uniformDoc.DocContentType))
                uniformDoc.setDocContentTypeByFilename(document.filename);

            uniformDoc.DocGUID = document.GUID;
            // Only signatures with no AttId, i.e. not tied to an attachment, are put on the main
            // document, each with the role "УчастникСверки".
            foreach (CourierSignature sign in document.getSignatures(false, false))
            {
                if(sign.AttId == null)
                    uniformDoc.appendSignature(sign.File, "УчастникСверки");
            }
            // Compression comes before encryption, in the same order used for attachments.
            uniformDoc.compress();
            uniformDoc.encrypt(rcptCerts);
            return uniformDoc;
        }

        protected virtual List<UniFormDocument> prepareAttachments(X509Certificate2Collection rcptCerts)
        {
            var attachments = new List<UniFormDocument>();
            foreach (CourierAttachment att in document.getAttachments())
            {
                // Hook for subclasses; the base version keeps every attachment.
                if (!isAttachmentNeeded(att))
                    continue;
                var attachmentDoc = new UniFormDocument();
                attachmentDoc.UseOriginalFileName = true;
                attachmentDoc.OriginalDocFileName = att.FileName;
                attachmentDoc.DocGUID = att.GUID;
                attachmentDoc.DocType = att.attDocType;
                attachmentDoc.setDocContentTypeByFilename(att.FileName);
                // An attachment kind missing from docTypeCodes leaves DocTypeCode unset, and the
                // lookup error is swallowed.
                try
                {
                    attachmentDoc.DocTypeCode = docTypeCodes[att.attDocType];
                }
                catch
                { }
                attachmentDoc.DocFileName = TextUtils.getGUIDNoDashes() + ".bin";

                //compress attachments
                bool fromMemory = att.Size <= engine.getIntSetting("Debug", "StreamMemoryLimit", 10485760);
                if (fromMemory)
                {
                    attachmentDoc.DocContent = att.getFile();
                    attachmentDoc.compress();
                }
                else
                {
                    // Larger files are compressed from a stream behind a progress form with no
                    // known length (-1).
                    GenericArmGUI.showProgressForm("Сжатие вложения " + att.FileName, -1);
                    using (var attStream = att.getFileStream())
                    {
                        attachmentDoc.compressFromStream(attStream, att.FileName, att.Size);
                    }
                    GenericArmGUI.hideProgressForm();
                }
                // Encryption of in-memory attachments runs on a worker thread while the UI thread
                // pumps messages until Crypted becomes true or encryption fails.
                if (fromMemory)
                {
                    GenericArmGUI.showProgressForm("Шифрование вложения " + att.FileName, -1);
                    Exception cryptError = null;
                    ParameterizedThreadStart thread = delegate(object p)
                    {
                        try
                        {
                            attachmentDoc.encrypt(rcptCerts);
                        }
                        catch (Exception ex)
                        {
                            cryptError = ex;
                        }
                    };
                    Thread T = new Thread(thread);
                    T.Start();
                    // Each pass pumps messages and sleeps 200 ms, so completion is noticed up to
                    // that much later; an exception caught on the worker is rethrown here on the
                    // calling thread.
                    while (!attachmentDoc.Crypted && cryptError == null)
                    {
                        Application.DoEvents();
                        Thread.Sleep(200);
                    }
                    GenericArmGUI.hideProgressForm();
                    if (cryptError != null)
                        throw cryptError;
                }
                else
                    attachmentDoc.encrypt(rcptCerts);

                attachments.Add(attachmentDoc);
                // Signatures are appended after encryption, and only those whose AttId equals this
                // attachment's Id.
                foreach (CourierSignature sign in att.getSignatures())
                    if (sign.AttId == att.Id)
                        attachmentDoc.appendSignature(sign.File, "УчастникСверки");
            }
            return attachments;
        }

        /// <summary>
        /// Override to leave some attachments out of the container.
        /// </summary>
        protected virtual bool isAttachmentNeeded(CourierAttachment attachment)
        {
            return true;
        }

        protected virtual string getMainDocType()
        {
            return mainDocType;
        }

        public override string generateAttachmentName(CourierDocument doc)
        {
            var sender = doc.getSender();
            var rcpt = doc.getRecipient();
            // Example: SVERKA_<sender id>_<recipient id>_<GUID>_<exchange code>_01_01.zip with the
            // default codes; the GUID is taken from the plugin's current document, not from doc.
            return "SVERKA_" + getAbonentIdentifier(sender) + "_" + getAbonentIdentifier(rcpt) +
                   "_" + document.GUID + "_" + exchangeTypeCode + "_" + transactionTypeCode + "_" + mainDocTypeCode + ".zip";
        }

        protected string getAbonentIdentifier(CourierAbonent abn)
        {
            // Used for both parts of the attachment name; an empty identifier leaves an empty
            // segment between the underscores.
            return abn.subjectIdentifier;
        }
    }
}
