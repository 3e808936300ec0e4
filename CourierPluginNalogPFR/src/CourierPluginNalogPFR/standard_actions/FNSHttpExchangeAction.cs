/*
 * Sends and receives documents through an HTTP portal with one shared SOEDHttpPortalClient.
 * initExchangeEngine takes the host from the domain of the account's mail server address and
 * resolves the portal URL. setHttpClientSettings copies the URL, account email, password and chunk
 * size into the client before each send or receive. Sending reads each document's stored .zip and
 * posts it, stopping at the first rejection. Receiving either reads only the mailbox statistics or
 * downloads every listed message, stores it as a new document and then marks it read. Derived
 * actions change the settings section, abonent type and server abonent.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using MelveLin.engine;
using MelveLin.network;
using MelveLin.transport;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.standard_actions;

namespace CourierPluginNalogPFR.standard_actions
{
    /// <summary>
    /// Обмен сообщениями с ФНС через HTTP-портал оператора (СОЭД): отправка зашифрованных документов
    /// в почтовый ящик получателя на портале, прием входящих из ящика учетной записи.
    /// Адрес портала - настройка [getSettingsSection()]/SOEDHTTPPortalURL, иначе http://домен_почтового_сервера/SOEDHttpPortal.
    /// </summary>
    [Plugin]
    public class FNSHttpExchangeAction : StandardExchangeAction
    {
        /// <summary>
        /// One client serves both sending and receiving, and setHttpClientSettings reapplies its
        /// settings at the start of each. The host field is filled by initExchangeEngine or
        /// generateXmlConfig before getPortalUrl reads it.
        /// </summary>
        protected SOEDHttpPortalClient client = new SOEDHttpPortalClient();
        protected string portalUrl = "";
        protected string host = "";

        /// <summary>
        /// Раздел настроек с адресом портала и размером части передачи
        /// </summary>
        protected virtual string getSettingsSection()
        {
            return "MailServer";
        }

        protected override string getLocalAbonentType()
        {
            return CourierAbonent.ABN_TYPE_NP;
        }

        protected virtual string getExchServerDescription()
        {
            return "ФНС";
        }

        protected virtual string getPortalUrl()
        {
            string url = engine.getSetting(getSettingsSection(), "SOEDHTTPPortalURL", "").Trim();
            // A blank setting falls back to the default portal path on the host, so this returns a
            // usable URL only after host has been set.
            return (url == "") ? "http://" + host + "/SOEDHttpPortal" : url;
        }

        protected override bool initExchangeEngine()
        {
            bool res = base.initExchangeEngine();

            ExchServerDescription = getExchServerDescription();
            // Хост портала - домен почтового сервера учетной записи
            string serverEmail = getMailServerAbn().email ?? "";
            // Everything after the first '@' becomes the host. With no '@', IndexOf returns -1 and
            // adding 1 keeps the whole string; a null email becomes an empty host.
            host = serverEmail.Substring(serverEmail.IndexOf('@') + 1);
            portalUrl = getPortalUrl();

            // With an empty description the server name is just "Портал " followed by the URL.
            ExchangeServerName = "Портал " + portalUrl
                + (String.IsNullOrEmpty(ExchServerDescription) ? "" : " (" + ExchServerDescription + ")");
            return res;
        }

        protected override void initAbonentAuthData()
        {
            base.initAbonentAuthData();
            // An account is appended only when the caller has prepared checkMailConfigXml. In this
            // document, FNSEGRNExchangeAction creates it for the GENERATEAUTOCHECKXML parameter
            // and writes the file after the base run.
            if (generateConfigOnly && checkMailConfigXml != null)
            {
                generateXmlConfig();
            }
        }

        protected virtual CourierAbonent getMailServerAbn()
        {
            return CourierAbonent.getMailServer(currentAccount);
        }

        protected virtual void setHttpClientSettings()
        {
            client.Url = portalUrl;
            client.Email = currentAccount.email;
            client.Password = currentAccount.getExtProperty("Пароль");
            // The chunk size defaults to 65536 bytes when the section has no MaxChunkSize setting.
            client.MaxChunkSize = engine.getIntSetting(getSettingsSection(), "MaxChunkSize", 65536);
        }

        /// <summary>
        /// Учетная запись для утилиты мониторинга почты (config/AutoMailCheck.xml)
        /// </summary>
        protected virtual void generateXmlConfig()
        {
            // Each call appends one Account element under the root, so the config document must
            // already have a root element.
            XmlNode account = checkMailConfigXml.CreateElement("Account");
            checkMailConfigXml.DocumentElement.AppendChild(account);
            XmlUtil.setAttrValue(account, "Name", currentAccount.Name + "(" + currentAccount.type + ")");
            // host is set by initExchangeEngine only after this runs (from initAbonentAuthData)
            string serverEmail = getMailServerAbn().email ?? "";
            host = serverEmail.Substring(serverEmail.IndexOf('@') + 1);
            // The Host attribute holds the full portal URL from getPortalUrl, not the bare domain.
            XmlUtil.setAttrValue(account, "Host", getPortalUrl());
            XmlUtil.setAttrValue(account, "Email", currentAccount.email);
            XmlUtil.setAttrValue(account, "Pwd", Courier.NET.DBLoginForm.func1(currentAccount.getExtProperty("Пароль")));
        }

        protected virtual string getRecipientEmail(CourierDocument doc)
        {
            return doc.recipient.email;
        }

        protected virtual string generateSubject(string attName)
        {
            try
            {
                // Any parse failure falls back to the attachment name as the subject, so an
                // unrecognized file name never stops sending or receiving.
                Filename534Parser p = getFilenameParser(attName);
                return p.Prefix + " " + p.ExchangeTypeCode + "/" + p.TransactionTypeCode;
            }
            catch (Exception)
            {
                return attName;
            }
        }

        protected virtual Filename534Parser getFilenameParser(string filename)
        {
            Filename534Parser p = new Filename534Parser();
            p.parse(filename);
            return p;
        }

        protected override long getCurrentMessageSize()
        {
            return client.currentMsgSize;
        }

        protected override bool transferOutcomingDocuments(List<CourierDocument> docsToSend)
        {
            setHttpClientSettings();
            client.OnTransferProgress = new SOEDHttpPortalClient.OnTransferProgressEvent(UpdateTransferProgress);
            setCurrentState("Отправка " + docsToSend.Count + " сообщений [" + client.Email + "]");

            bool res = true;
            int i = 0;
            foreach (CourierDocument doc in docsToSend)
            {
                // Progress is the share of messages already sent: with 4 messages, the fourth
                // starts at 100*3/4 = 75.
                updateCurrentState("Отправка сообщения " + (i + 1) + " из " + docsToSend.Count, 0, 100 * i / docsToSend.Count);
                IExchangeDocPlugin plugin = engine.PluginsManager.getExchangeDocPlugin(doc);
                byte[] content = engine.getFileStore().readFile(doc.Id, doc.filename + ".zip", true);
                // This exception leaves both the loop and the method, so later documents in the
                // batch are not sent.
                if (content.Length == 0) throw new Exception("Попытка отправки пустого вложения!");

                string attName = plugin.generateAttachmentName(doc);
                string subject = generateSubject(attName);
                string warning;
                XmlDocument resp = client.PostMessage(attName, doc.GUID, getRecipientEmail(doc), content, out warning, 0, subject);
                if (!String.IsNullOrEmpty(warning))
                {
                    // The warning goes into the document history as ERROR when the portal rejected
                    // the message, and as WARN when the portal accepted it with a warning.
                    doc.addDocHistoryItem(resp == null ? "ERROR" : "WARN", "MAIL", warning);
                }
                if (resp == null)
                {
                    writeToLog("Сообщение " + attName + " не принято порталом: " + warning, ICON_ERROR);
                    res = false;
                    // The first rejection ends the batch. Documents already sent keep their
                    // updated state and the rest are left untouched.
                    break;
                }
                // A document is marked sent and its subject recorded only after the portal returns
                // a response.
                updateSentDocumentState(doc, attName);
                sentMsgSubjects.Add(subject + " (" + doc.description + ")");
                i++;
            }
            return res;
        }

        protected override bool receiveMail()
        {
            setHttpClientSettings();
            client.OnTransferProgress = new SOEDHttpPortalClient.OnTransferProgressEvent(UpdateTransferProgress);

            // Автопроверка только читает статистику ящика
            if (checkMailboxOnly)
            {
                int count;
                long size;
                client.GetMessageStat(out count, out size);
                // In mailbox-check mode nothing is downloaded; only the message count and total
                // size are reported.
                return fillAutocheckResInfo(size, count);
            }

            setCurrentState("Получение списка входящих сообщений");
            List<HttpMsgInfo> messages = client.GetMessageList(false);
            int i = 0;
            foreach (HttpMsgInfo info in messages)
            {
                updateCurrentState("Получение сообщения " + (i + 1) + " из " + messages.Count, 0, 100 * i / messages.Count);
                byte[] data = client.getMessage(info.Id, info.Filename, 0);

                // The sender is looked up by the message's From address, and its data is then
                // refreshed through updateSenderInfo.
                CourierAbonent sender = updateSenderInfo(findSender(info.Filename, info.From));
                CourierDocument doc = initIncomingDocument(sender, info.Filename);
                string subject = generateSubject(info.Filename);
                doc.description = subject;
                doc.GUID = info.ExchangeId;
                // The insert comes before writeFile, which stores the archive under doc.Id.
                doc.insert();
                engine.getFileStore().writeFile(doc.Id, doc.filename + ".zip", data);
                createTextContentFromMsg(doc, "", subject);

                // Сообщение помечается прочитанным только после сохранения в БД
                client.MarkMessageRead(info.Id, info.Filename);
                receivedMsgSubjects.Add(subject);
                receivedDocuments.Add(doc);
                i++;
            }
            return true;
        }

        /// <summary>
        /// Отправитель - абонент с email отправителя, иначе почтовый сервер учетной записи
        /// </summary>
        protected virtual CourierAbonent findSender(string attName, string from)
        {
            // Only abonents not marked deleted can match. When none has this email, the account's
            // mail server abonent becomes the sender.
            CourierAbonent sender = CourierAbonent.get<CourierAbonent>("ABN_EMAIL=@param1 AND ABN_DELETED=0", from);
            return sender ?? getMailServerAbn();
        }
    }
}
