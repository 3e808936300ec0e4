using Courier.NET.DB;
using Courier.NET.GUI;
using Courier.NET.VisualComponents;
using MelveLin.util;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace Courier.NET.engine
{
    /// <summary>
    /// Generic plugin для документа, предназначенного для обмена
    /// </summary>
    public abstract class GenericExchangeDocPlugin: GenericDocPlugin, IExchangeDocPlugin
    {
        /// <summary>
        /// Public error state set by subclasses while processing incoming documents. It is read
        /// through getErrorMessageForIncoming.
        /// </summary>
        public Exception errorException;
        public string errorMsgForIncoming = "";
        public string errorCodeForIncoming = "";
        /// <summary>
        /// Метод должен вернуть коллекцию сертификатов, для которых необходимо зашифровать данный документ
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        abstract public X509Certificate2Collection getRecipientCerts(byte[] content);

        /// <summary>
        /// Метод формирует тему письма для документа
        /// </summary>
        /// <returns></returns>
        abstract public string generateMsgSubject();

        public virtual X509Certificate2Collection calcRecipientCerts(bool addSenderCerts) {
            return calcRecipientCerts(addSenderCerts, document);
        }

        protected virtual X509Certificate2Collection calcRecipientCerts(bool addSenderCerts, CourierDocument document)
        {
            X509Certificate2Collection rcptCerts = new X509Certificate2Collection();

            // For incoming documents the sender's certificates are used, because a reply or
            // receipt is encrypted back to the sender.
            var terms = document.isIncoming
                ? document.getSender() : document.getRecipient();
            var bCerts = terms.getCertificatesForCrypting();
            foreach (CourierCert bCert in bCerts)
            {
                // Certificates that fail to parse are skipped silently, so the collection can be
                // smaller than the list in the database.
                X509Certificate2 rcpt = CryptUtils.getCertFromBytes(bCert.CertFile);
                if (rcpt != null)
                {
                    rcptCerts.Add(rcpt);
                }
            }

            if (addSenderCerts) {
                // The empty-recipient check runs only when sender certificates are requested.
                // Without that flag an empty collection is returned to the caller.
                if (rcptCerts.Count == 0)
                {
                    throw new Exception("Не найдено ни одного действующего сертификата шифрования получателя!");
                }

                //добавляем сертификат отправителя
                bCerts = document.getSender().getCertificatesForCrypting();
                foreach (CourierCert bCert in bCerts)
                {
                    // Sender certificates come from the CurrentUser\My store by thumbprint, not
                    // from the database bytes. Ones missing from the store are skipped, so the
                    // sender may be unable to decrypt their own copy.
                    X509Certificate2 sender = CryptUtils.getCertFromStore(bCert.Thumbprint, StoreName.My, StoreLocation.CurrentUser);
                    if (sender != null)
                    {
                        rcptCerts.Add(sender);
                    }
                }
            }
            return rcptCerts;
        }

        /// <summary>
        /// Метод отправляет документ на почтовый сервер
        /// </summary>
        /// <returns></returns>
        abstract public bool prepareToSend(X509Certificate2Collection rcptCerts);

        public String getErrorMessageForIncoming() {
            return errorMsgForIncoming;
        }

        /// <summary>
        /// Метод проводит обработку полученного почтой документа
        /// </summary>
        abstract public bool processIncoming(byte[] content);

        /// <summary>
        /// Метод начала наложения подписи перед отправкой. Возможно в будущем будет заменен на событие.
        /// Данный метод может быть переопределен в потомках, для запроса у пользователя истечения срока действия его сертификата
        /// и др. варианты.
        /// </summary>
        /// <returns></returns>
        public virtual bool prepareToSign() {
            return true;
        }
        /// <summary>
        /// Метод, определяющий, какие заголовки (headers) требуется сформировать для данного документа при подписании/шифровании.
        /// Заголовки добавляются в неподписанную/незашифрованную часть (в т.ч. к сообщению об отказе).
        /// </summary>
        /// <returns>Список заголовков письма</returns>
        public virtual List<String> generateHeaders()
        {
            //Список дополнительных заголовков письма к стандартным (подписанным с помощью CAdES-BES и зашифрованным с помощью CMS)
            List<String> extraHeaders = new List<String>();
            //Определение заголовка Message-ID. По умолчанию такой, как идентификатор документа. Для ответов и подтверждений, он определен в плагине
            //через метод setXMessageId(String messageId)
            String messageId = document.GUID;
            // Message-ID is always the document's own GUID. X-Message-ID can differ for documents
            // tied to an original.
            extraHeaders.Add("Message-ID: " + messageId);
            String xMessageId = setXMessageId(messageId);
            extraHeaders.Add("X-Message-ID: " + xMessageId);
            return extraHeaders;
        }

        /// <summary>
        /// Метод, устанавливающий Message-ID для ответов в соответствии с параметрами квитования. 
        /// Данный метод определяет Message-ID для ответов (отраженный вложенный документ). Он определен в классах IOResultPlugin и ErrorResultPlugin. 
        /// Для основного документа данный метод возвращает сам идентификатор документа, переданный параметром.
        /// Параметром передается первоначальный идентификатор документа.
        /// </summary>
        /// <param name="messageId"></param>
        /// <returns></returns>
        public virtual String setXMessageId(String messageId)
        {
            String xMessageId = messageId;
            int? relDocId = null;
            /*! Для квитирования документов ПЭК, ПСО или ПУО за текущий документ принимаем сопутствующий ему документ (с учетом того,
             * что ПЭК, ПСО или ПУО отправляются к документу, но само квитирование - только к ПЭК, ПСО или ПУО)*/
            if (document.Id != document.relatedOriginalDocId)
            {
                    if (document.relatedOriginalDocId != null)
                    {
                        relDocId = document.relatedOriginalDocId;
                    }
                }
            if (relDocId != null)
            {
                    CourierDocument relatedOriginalDoc = new CourierDocument(engine.getDBConnection(), engine);
                // The getById result is not checked. If the original is missing, the GUID of an
                // unloaded document is used.
                relatedOriginalDoc.getById(((int)relDocId));
                    xMessageId = relatedOriginalDoc.GUID;
                }
            return xMessageId;
        }
        /// <summary>
        /// Метод, возвращающий ID связанного документа по его GUID. По умолчанию производим поиск только первого, не отзыва. 
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="outcomingOnly"></param>
        /// <param name="firstOnly"></param>
        /// <returns></returns>
        public int? getRelatedDocIdByGUID(String guid, bool outcomingOnly = true, bool firstOnly = true)
        {
            String receiverCondition = "", firstCondition = "";
            // When outcomingOnly is false, documents received by the local organization also
            // match, not only those it sent.
            if (!outcomingOnly) { receiverCondition = " OR DOC_RECIPIENT_ABN_ID=@param2"; }
            // A first document is one that is its own original, so later documents derived from it
            // are excluded.
            if (firstOnly) { firstCondition = " AND DOC_ID=DOC_ORIG_REL_DOC_ID"; }
            // "top(1) ... order by DOC_ID asc" picks the oldest match among non-purged,
            // non-deleted documents. Null means no match.
            String sql = "select top(1) DOC_ID from DOCS where DOC_GUID=@param1 AND (DOC_SENDER_ABN_ID=@param2" + receiverCondition + ") " + firstCondition + " AND DOC_PURGED=0 AND DOC_STATE<>'DELETED' order by DOC_ID asc";
            return DBHelper.executeScalar<Int32?>(sql, guid, engine.LocalOrganization.Id);
        }
        /// <summary>
        /// Метод, возвращающий ID связанного документа по его GUID и отправителю для генерации XMessage-ID в ответах.
        /// Если оригинальное сообщение не будет найдено, то X-Message-ID будет сгенерирован с беспорядочным символьным набором
        /// </summary>
        /// <param name="originalRelatedDocId"></param>
        /// <param name="origPackageFilename"></param>
        /// <returns></returns>
        protected virtual int? getRelatedDocIdByGUIDAndPackageName(int originalRelatedDocId, String origPackageFilename)
        {
            String senderCondition = " DOC_INCOMING=0 AND DOC_SENDER_ABN_ID=@param3 ";
            // Matches only outgoing documents from the local organization whose MailAttachmentName
            // header equals the package file name.
            String sql = "select top(1) DOC_ID from DOCS INNER JOIN DOC_HEADERS ON DOC_ID=HEADER_DOC_ID where DOC_ORIG_REL_DOC_ID=@param1 AND HEADER_NAME='MailAttachmentName' AND HEADER_VALUE=@param2 AND " + senderCondition + " AND DOC_PURGED=0 AND DOC_STATE<>'DELETED' order by DOC_ID asc";
            return DBHelper.executeScalar<Int32?>(sql, originalRelatedDocId, origPackageFilename, engine.LocalOrganization.Id);
        }

        public CourierDocument getRelatedDocument()
        {
            if (document.relatedDocId == null) return null;

            var doc = new CourierDocument(engine.getDBConnection(), engine);
            // A dangling related id is returned as null, the same as having no related document.
            if (!doc.getById((int)document.relatedDocId))
            {
                return null;
            }

            return doc;
        }

        public CourierDocument getOrigRelatedDocument()
        {
            if (document.relatedOriginalDocId == null) return null;

            var doc = new CourierDocument(engine.getDBConnection(), engine);
            if (!doc.getById((int)document.relatedOriginalDocId))
            {
                return null;
            }

            return doc;
        }

        public virtual String generateAttachmentName(CourierDocument doc) {
            return doc.filename;
        }

        /// <summary>
        /// Метод, возвращающий квитанцию о включении документа в передающий электронный журнал
        /// </summary>
        /// <returns></returns>
        public virtual String getNoticeAfterExchange()
        {
            return "";
        }

        /// <summary>
        /// Вызывается обменом после отправки документа (документ уже в состоянии SENT); по умолчанию ничего не делает
        /// </summary>
        public virtual void afterDocumentSent()
        {
        }
    }
}
