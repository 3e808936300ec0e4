/*
 * Exchanges documents through local folders rather than the HTTP portal. It reuses the portal
 * action's send and receive flow but routes every call through its own folder client, whose
 * inbound and outbound directories come from the CZNParams settings. Outgoing documents are sent
 * one at a time, and the first failure stops the batch. Each incoming message is read along with
 * its registration record. When the record exists and the sender identifier is long enough, the
 * record is stored as a КлиентЦЗН abonent before the message goes to processIncoming and is marked
 * as read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;

using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;

using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.network;
using MelveLin.transport;
using MelveLin.util;
using CourierPluginCZN.util;

namespace CourierPluginCZN.actions
{
    /**
     * Действие обмена сообщениями через файловые каталоги.
     */
    public class CZNFileExchangeAction : CZNHttpPortalExchangeAction
    {
        /// <summary>
        /// This field is separate from the base class's private portal client, and every client
        /// call made in this class goes through it.
        /// </summary>
        private IPortalClient client = new CZNFileExchangeClient();

        /// <summary>
        /// Left empty, so the base logic that takes login and password from the account and may
        /// append the account to the generated config does not run here.
        /// </summary>
        protected override void initAbonentAuthData()
        {
        }

        protected override bool initExchangeEngine()
        {
            bool isok = base.initExchangeEngineBase();

            // When the settings are missing, the directories fall back to the defaults given here.
            this.ExchangeServerName = "Файловый обмен";
            (this.client as CZNFileExchangeClient).InDir = this.engine.getSetting("CZNParams", "InDir", "c:/CZNInDir");
            (this.client as CZNFileExchangeClient).OutDir = this.engine.getSetting("CZNParams", "OutDir", "c:/CZNOutDir"); 
            
            return isok;
        }

        protected override String getLocalAbonentType()
        {
            return "ЦЗН";
        }

        protected override bool transferOutcomingDocuments(List<CourierDocument> docsToSend)
        {
            this.setCurrentState("Отправка " + docsToSend.Count + " сообщений [" + this.login + "]");

            int i = 0;
            foreach (CourierDocument doc in docsToSend)
            {
                // Progress is computed before the send, so three documents report 0, 33 and 66
                // percent. An empty list never enters the loop, so the division by Count is not
                // reached.
                this.updateCurrentState("Отправка сообщения " + i + " из " + docsToSend.Count, 0, 100 * i / docsToSend.Count);
                bool sent = this.sendDocument(doc);
                if (!sent)
                {
                    RennefenLogger.warn("Прерываем отправку!");
                    break;
                }
                i++;
            }

            // Returns true even when the loop stopped early; the failure shows only in the log and
            // the error dialog.
            return true;
        }


        protected override bool sendDocument(CourierDocument doc)
        {
            try
            {
                IExchangeDocPlugin plugin = engine.PluginsManager.getExchangeDocPlugin(doc);
                RennefenLogger.info("При генерации сообщения используем плагин " + plugin.GetType().FullName + ". Тип документа " + doc.docType + " Код " + doc.Code);

                byte[] docContent = CourierEngine.Instance.getFileStore().readFile(doc.Id, doc.filename + ".zip", true);
                // An empty archive is treated as an error, which the catch below turns into a
                // false return.
                if (docContent.Length == 0) throw new Exception("Попытка отправки пустого вложения!");

                String attName = plugin.generateAttachmentName(doc);
                String exchangeServerResponse = "";

                String xMessageId = (plugin as GenericExchangeDocPlugin).setXMessageId(doc.GUID);

                RennefenLogger.info("X-Message-ID=" + xMessageId + " Email=" + doc.recipient.email + " Filename=" + attName);
                XmlDocument resp = this.client.PostMessage(attName, xMessageId, doc.recipient.email, docContent, out exchangeServerResponse);
                if (!String.IsNullOrEmpty(exchangeServerResponse))
                {
                    doc.addDocHistoryItem("WARN", "MAIL", exchangeServerResponse);
                }

                if (resp != null)
                {
                    this.updateSentDocumentState(doc, attName);
                    // The subject comes from CZNReferences, while the base version uses the
                    // Rosstat subject builder.
                    this.sentMsgSubjects.Add(CZNReferences.getSubject(attName, false) + " (" + doc.description + ")");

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
                // Any failure is shown to the user and reported as false, which makes
                // transferOutcomingDocuments stop the batch.
                CourierGUI.Instance.showErrorMessage("Ошибка отправки документа " + doc.filename + " на сервер", ex);
                return false;
            }
        }

        protected override bool receiveMail()
        {
            // Unlike the base action, a mailbox-only check collects no statistics here and simply
            // returns false.
            if (checkMailboxOnly)
            {
                return false;
            }

            this.setCurrentState("Получение списка входящих сообщений...");
            List<HttpMsgInfo> messages = this.client.GetMessageList(false);
            int i = 0;
            foreach (HttpMsgInfo info in messages)
            {
                this.updateCurrentState("Получение сообщения " + i + " из " + messages.Count, 0, 100 * i / messages.Count);
                byte[] messageData = client.getMessage(info.Id, info.Filename, 0); 
                
                // тут нужно прочитать реестр и найти в нем идентификатор отправителя
                byte[] reg = (client as CZNFileExchangeClient).getRegistration(info.Id, info.Filename);
                RSUniContainer container = new RSUniContainer(info.Filename, messageData);

                // The abonent is registered only when a registration record was found and the
                // sender identifier is longer than 10 characters.
                if (reg != null && container.Sender.subjectIdentifier.Length > 10)
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external entities and DTDs referenced by the registration
                    // XML are not fetched while loading.
                    doc.XmlResolver = null;
                    doc.Load(new System.IO.MemoryStream(reg));

                    bool added;
                    CourierAbonent.addOrUpdateAbonent(doc, "КлиентЦЗН", out added);
                }

                // The exchange id is read from the parsed container instead of being taken from
                // the message info.
                this.processIncoming(info.From, info.Filename, container.ExchangeId, messageData, "");
                // The message is marked read only after processIncoming returns, so an exception
                // there leaves it unread and ends the loop.
                this.client.MarkMessageRead(info.Id, info.Filename);
                i++;
            }

            return true;
        }

    }
}
