/*
 * Exchanges documents with the HTTP portal on behalf of the current account. Initialisation
 * resolves the portal URL and the account's login and password. Before any transfer, the client
 * gets the URL, an email built from the identifier and domain setting, the password and the chunk
 * size. Outgoing documents are read from the file store as zip archives and posted one by one,
 * stopping at the first failure. Incoming messages are listed, downloaded and stored as documents
 * by processIncoming. That method finds the sender from the attachment name and builds the
 * document type from the parsed container, then marks each message read. When only a config is
 * generated, each account is appended as an Account element instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Forms;

using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.standard_actions;
using Courier.NET.updates;

using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.network;
using MelveLin.transport;
using MelveLin.util;
using CourierPluginCZN.plugins;
using CourierPluginCZN.util;
using CourierPluginNalogPFR.standard_plugins.rosstat;


namespace CourierPluginCZN.actions
{
    using Filename534Parser = MelveLin.transport.Filename534Parser;
    /**
     * Действие обмена сообщениями с порталом.
     */
    public class CZNHttpPortalExchangeAction : RSMailExchangeAction
    {
        /// <summary>
        /// Used by every portal call in this class; subclasses cannot reach it, so they keep their
        /// own client.
        /// </summary>
        private SOEDHttpPortalClient client = new SOEDHttpPortalClient();
        private String portalUrl;

        protected override void initAbonentAuthData()
        {
            base.initAbonentAuthData();

            // The account's subject identifier doubles as the portal login, and the password is
            // kept in the account's "Пароль" extended property.
            this.login = currentAccount.subjectIdentifier;
            this.password = currentAccount.getExtProperty("Пароль");

            RennefenLogger.infoDevMode("Логин: " + this.login);
            // In config-only mode, each processed account adds its own Account element to the
            // shared config document.
            if (this.generateConfigOnly && this.checkMailConfigXml != null)
            {
                RennefenLogger.infoDevMode("Добавляем в файл конфигурации данные по аккаунту " + this.currentAccount.Name);
                this.generateXmlConfig();
            }
        }

        protected override bool initExchangeEngine()
        {
            this.portalUrl = this.engine.getSetting("CZNParams", "SOEDHTTPPortalURL").Trim();
            this.portalUrl = this.portalUrl == "" ? "http://" + host + "/SOEDHttpPortal" : this.portalUrl;

            bool isok = base.initExchangeEngineBase();

            // The optional server description is appended in parentheses only when it is
            // non-empty.
            this.ExchangeServerName = "Портал на " + this.portalUrl + (String.IsNullOrEmpty(this.ExchServerDescription) ? "" : " (" + this.ExchServerDescription + ")");
            return isok;
        }

        /**
         * Создает клиент для работы с порталом.
         */
        protected virtual IPortalClient createPortalClient()
        {
            return new SOEDHttpPortalClient();
        }

        protected override String getLocalAbonentType()
        {
            return "КлиентЦЗН";
        }

        protected override CourierAbonent getMailServerAbn()
        {
            return getCZNServer(this.currentAccount);
        }

        public static CourierAbonent getCZNServer(CourierAbonent currentAccount)
        {
            // Takes the single matching abonent: type "Сервер CSCP", a name containing ЦЗН,
            // neither deleted nor blocked. It is looked up independently of the account passed in,
            // which is used only for the error text.
            CourierAbonent server = CourierAbonent.get<CourierAbonent>("ABN_TYPE='Сервер CSCP' AND ABN_NAME LIKE '%ЦЗН%' AND ABN_DELETED=0 AND ABN_BLOCKED=0 ");
            if (server == null)
            {
                throw new Exception("Для абонента \"" + currentAccount.subjectIdentifier + "\" отсутствует транспортный сервер.");
            }
            return server;
        }

        protected override bool transferOutcomingDocuments(List<CourierDocument> docsToSend)
        {
            // Proxy settings, the progress callback and the client settings are applied before the
            // loop, because every PostMessage call relies on them.
            UpdatesLoader.setProxySettings();

            client.OnTransferProgress = new SOEDHttpPortalClient.OnTransferProgressEvent(this.UpdateTransferProgress);

            this.setHttpClientSettings();
            this.setCurrentState("Отправка " + docsToSend.Count + " сообщений [" + this.login + "]");

            int i = 0;
            foreach (CourierDocument doc in docsToSend)
            {
                // Progress is computed before each send, so with four documents it reads 0, 25, 50
                // and 75 percent. An empty list skips the loop and never divides by zero.
                this.updateCurrentState("Отправка сообщения " + i + " из " + docsToSend.Count, 0, 100 * i / docsToSend.Count);
                bool sent = this.sendDocument(doc);
                if (!sent)
                {
                    RennefenLogger.warn("Прерываем отправку!");
                    break;
                }
                i++;
            }

            // Returns true even when the batch was cut short by a failed send.
            return true;
        }

        protected override String getExtraFilterForOutcomingDocs()
        {
            // Appended to the outgoing-document query, this limits sending to document types whose
            // DT_TYPE starts with the CZN prefix.
            return " AND DOC_TYPE_ID IN (SELECT DT_ID FROM DOC_TYPES WHERE DT_TYPE LIKE '" + CZNDocPlugin.CZN_TYPE_PREFIX + "%')";
        }

        protected override long getCurrentMessageSize()
        {
            // Reports the client's size for the message currently being transferred.
            return client.currentMsgSize;
        }

        protected virtual void setHttpClientSettings()
        {
            this.client.Url = this.portalUrl;
            // For example, identifier "1234" with PostServerDomain set to "d" gives the email
            // "1234@d".
            this.client.Email = this.currentAccount.subjectIdentifier + "@" + getPostServerDomain();
            this.client.Password = this.password;
            // Messages are transferred in chunks of at most this many bytes, 65536 by default.
            this.client.MaxChunkSize = this.engine.getIntSetting("CZNParams", "MaxChunkSize",  65536);
        }

        protected override void generateXmlConfig()
        {
            XmlNode subjectXml = checkMailConfigXml.CreateElement("Account");
            checkMailConfigXml.DocumentElement.AppendChild(subjectXml);
            XmlUtil.setAttrValue(subjectXml, "Name", currentAccount.Name + "(" + currentAccount.type + ")");
            // Host is the raw setting, without the default URL that initExchangeEngine builds when
            // the setting is empty.
            String mailserverUrl = this.engine.getSetting("CZNParams", "SOEDHTTPPortalURL").Trim();
            XmlUtil.setAttrValue(subjectXml, "Host", mailserverUrl);
            XmlUtil.setAttrValue(subjectXml, "Email", currentAccount.subjectIdentifier + "@" + getPostServerDomain());
            // The password is written in the form produced by DBLoginForm.encodePassword, not as
            // plain text.
            XmlUtil.setAttrValue(subjectXml, "Pwd", DBLoginForm.encodePassword(password));
        }

        public static String getPostServerDomain()
        {
            return CourierEngine.Instance.getSetting("CZNParams", "PostServerDomain", "rennefen.ru");
        }

        protected virtual bool sendDocument(CourierDocument doc)
        {
            try
            {
                // The document's exchange plugin supplies the attachment name and the
                // X-Message-ID. The ID comes from the document GUID, and the plugin is used as a
                // GenericExchangeDocPlugin to obtain it.
                IExchangeDocPlugin plugin = engine.PluginsManager.getExchangeDocPlugin(doc);
                RennefenLogger.info("При генерации сообщения используем плагин " + plugin.GetType().FullName + ". Тип документа " + doc.docType + " Код " + doc.Code);

                byte[] docContent = CourierEngine.Instance.getFileStore().readFile(doc.Id, doc.filename + ".zip", true);
                if (docContent.Length == 0) throw new Exception("Попытка отправки пустого вложения!");

                String attName = plugin.generateAttachmentName(doc);
                String exchangeServerResponse = "";

                String xMessageId = (plugin as GenericExchangeDocPlugin).setXMessageId(doc.GUID);

                RennefenLogger.info("X-Message-ID=" + xMessageId + " Email=" + doc.recipient.email + " Filename=" + attName);
                // A non-empty server response is recorded as a warning in the document history
                // whether or not the post succeeded.
                XmlDocument resp = this.client.PostMessage(attName, xMessageId, doc.recipient.email, docContent, out exchangeServerResponse);
                if (!String.IsNullOrEmpty(exchangeServerResponse))
                {
                    doc.addDocHistoryItem("WARN", "MAIL", exchangeServerResponse);
                }

                if (resp != null)
                {
                    // Only a non-null response counts as sent; then the document state is updated
                    // and the subject is collected for the summary.
                    this.updateSentDocumentState(doc, attName);
                    this.sentMsgSubjects.Add(RosstatReferences.getSubjectRS(attName, false) + " (" + doc.description + ")");

                    return true;
                }
                else
                {
                    RennefenLogger.warn("Документ не отправлен, причина должна уже быть в логах.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown to the user and turned into false, which stops the
                // caller's batch.
                CourierGUI.Instance.showErrorMessage("Ошибка отправки документа " + doc.filename + " на сервер", ex);
                return false;
            }
        }

        /**
         * Получает сообщения с портала.
         */
        protected override bool receiveMail()
        {
            // The client is configured first because both the statistics call and the list and
            // download calls use it.
            this.setHttpClientSettings();
            UpdatesLoader.setProxySettings();

            client.OnTransferProgress = new SOEDHttpPortalClient.OnTransferProgressEvent(this.UpdateTransferProgress);

            if (checkMailboxOnly)
            {
                long size = 0;
                int count = 0;
                // In mailbox-only mode just the message count and total size are fetched, and
                // nothing is downloaded.
                client.GetMessageStat(out count, out size);
                return this.fillAutocheckResInfo(size, count);
            }

            this.setCurrentState("Получение списка входящих сообщений...");
            List<HttpMsgInfo> messages = this.client.GetMessageList(false);
            int i = 0;
            foreach (HttpMsgInfo info in messages)
            {
                this.updateCurrentState("Получение сообщения " + i + " из " + messages.Count, 0, 100 * i / messages.Count);
                byte[] messageData = client.getMessage(info.Id, info.Filename, 0);

                String exchangeId = this.fixXMessageId(info.ExchangeId);
                // Each message is processed before it is marked read, so a failure while storing
                // it leaves it on the portal and aborts the loop.
                this.processIncoming(info.From, info.Filename, exchangeId, messageData, "");


                this.client.MarkMessageRead(info.Id, info.Filename);
                i++;
            }

            return true;
        }

        private String fixXMessageId(String exchangeId)
        {
            // Strips the angle brackets and the "@CZN" suffix, ignoring case. For example,
            // "<abc@czn>" (9 characters) becomes Substring(1, 3), which is "abc". The 6 equals the
            // 2 brackets plus the 4 characters of "@CZN".
            if (exchangeId.StartsWith("<") && exchangeId.ToUpper().EndsWith("@CZN>"))
            {
                return exchangeId.Substring(1, exchangeId.Length - 6);
            }
            return exchangeId;
        }

        protected virtual void processIncoming(String from, String attName, String xMessageId, byte[] attBytes, String body)
        {
            String subject = CZNReferences.getSubject(attName, true);

            ICourierFilestore fs = this.engine.getFileStore();


            // An ID ending in "@STAT" keeps only the part before the first "@", without angle
            // brackets; for example, "<abc@STAT" becomes "abc".
            if (xMessageId.EndsWith("@STAT")) xMessageId = xMessageId.Substring(0, xMessageId.IndexOf("@")).Replace("<", "").Replace(">", "");
            CourierAbonent fromAbn = this.findSender(from, attName);

            CourierDocument doc = this.initIncomingDocument(fromAbn, attName, attBytes);
            doc.description = subject;
            doc.GUID = xMessageId;

            // The document is inserted before its file is written, and the file is then stored
            // under doc.Id as filename plus ".zip".
            if (attBytes != null)
            {
                doc.insert();
                fs.writeFile(doc.Id, doc.filename + ".zip", attBytes);
                this.createTextContentFromMsg(doc, "", subject);
            }
            else
            {
                doc.docType = "PLAINTEXT";
                doc.typeId = doc.getDocType(doc.docType, "", "");
                doc.insert();

                // When the body contains five question marks after its first character, the raw
                // message source is used instead. It is cut after the first blank line, which
                // separates mail headers from the body.
                if (body.IndexOf("?????") > 0)
                {
                    body = this.currentMsgSource;
                    int pos = body.IndexOf("\r\n\r\n");
                    if (pos > 0) body = body.Substring(pos + 4);
                }
                // The plain-text body is stored encoded as Windows-1251 under the same ".zip" file
                // name as attachments.
                fs.writeFile(doc.Id, doc.filename + ".zip", Encoding.GetEncoding(1251).GetBytes(body));
                this.createTextContentFromMsg(doc, body, subject);
            }

            XmlDocument docXml = new XmlDocument();
            docXml.LoadXml(doc.getDocContentXML());
            // The original attachment name is recorded as the MailAttachmentName header in the
            // document's content XML.
            doc.addXmlDocHeader(doc.getDocumentXmlNode(docXml), "MailAttachmentName", attName, true);
            doc.updateDocContentXML(docXml);

            receivedMsgSubjects.Add(subject);
            receivedDocuments.Add(doc);
        }

        protected override CourierAbonent updateSenderInfo(CourierAbonent sender)
        {
            currentAccount.updateContragentInfo(client, sender);
            return sender;
        }

        protected CourierAbonent findSender(String from, String attName)
        {
            // The sender identifier is the second underscore-separated part of the attachment
            // name, so "A_123_X.zip" gives "123". A name without an underscore throws
            // IndexOutOfRangeException.
            String exchangeId = attName.Split("_".ToCharArray())[1];

            List<CourierAbonent> senders;
            // A КлиентЦЗН account matches senders by ABN_CODE among servers and ЦЗН abonents. Any
            // other account matches by ABN_IDENTIFIER among servers and КлиентЦЗН abonents.
            if (currentAccount.type == "КлиентЦЗН")
            {
                senders = CourierAbonent.getAll<CourierAbonent>(String.Format("ABN_CODE=@param1 AND ABN_DELETED=0 AND ABN_TYPE IN ('{0}', '{1}')", "Сервер CSCP", "ЦЗН"), "", exchangeId);
            }
            else
            {
                senders = CourierAbonent.getAll<CourierAbonent>(String.Format("ABN_IDENTIFIER=@param1 AND ABN_DELETED=0 AND ABN_TYPE IN ('{0}', '{1}')", "Сервер CSCP", "КлиентЦЗН"), "", exchangeId);
            }

            if (senders.Count == 0)
            {
                throw new Exception("Не удалось найти абонента с идентификатором " + exchangeId);
            }
            // When several abonents match, the first one returned is used.
            return senders[0];
        }

        protected override Filename534Parser createFilenameParser()
        {
            return new CZNFilenameParser();
        }

        protected CourierDocument initIncomingDocument(CourierAbonent sender, String filename, byte[] attBytes)
        {
            try
            {
                RSUniContainer container = new RSUniContainer(filename, attBytes);
                CourierDocument document = new CourierDocument(this.engine.getDBConnection(), this.engine);
                // The document type is built from the container's exchange type, so exchange type
                // "X" gives the CZN prefix followed by "_X_IN". The status starts as RECEIVED.
                document.init(CZNDocPlugin.CZN_TYPE_PREFIX + "_" + container.ExchangeType + "_IN", container.TransactionType, "", filename, "", sender.Id, this.currentAccount.Id, "RECEIVED");

                document.isIncoming = true;
                // An incoming document counts as transferred at the moment it was created.
                document.transferDate = document.createDate;

                return document;
            }
            catch (Exception ex)
            {
                // Any parse or initialisation error is rethrown as a fatal error, with the
                // original exception kept as the inner exception.
                throw new Exception("Фатальная ошибка приема и внесения в БД сообщения ввиду невозможности разбора!\r\nПри необходимости, запросите копию в Центре поддержки клиентов!", ex);
            }
        }
    }
}
