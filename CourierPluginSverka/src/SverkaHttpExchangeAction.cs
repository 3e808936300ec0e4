using System;
using System.Linq;
using MelveLin.transport;
using Courier.NET.standard_actions;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.util;
using MelveLin.engine;
using CourierPluginSverka.plugins.exchange;
using CourierPluginSverka.util;

namespace CourierPluginSverka.actions
{
    /// <summary>
    /// Действие обменав по HTTP для Сверки
    /// </summary>
    [Plugin]
    public class SverkaHttpExchangeAction : CourierPluginNalogPFR.standard_actions.FNSHttpExchangeAction
    {


        /// <summary>
        /// Считываем конфигурацию подключения
        /// </summary>
        /// <returns></returns>
        protected override bool initExchangeEngine()
        {
            // The base initialisation runs first and its result is returned unchanged; only the
            // description, URL and server name are replaced afterwards.
            bool res = base.initExchangeEngine();

            ExchServerDescription = "Сверки с контрагентами";
            portalUrl = engine.getSetting("SverkaParams", "SOEDHTTPPortalURL").Trim();
            portalUrl = (portalUrl == "") ? "http://" + host + "/SOEDHttpPortal" : portalUrl;


            // The description was just set, so the bracketed suffix is always appended here.
            ExchangeServerName = "Портал " + portalUrl
                + (String.IsNullOrEmpty(ExchServerDescription) ? "" : " (" + ExchServerDescription + ")");
            return res;
        }

        protected override string getLocalAbonentType()
        {
            return "СверкаКлиент";
        }


        protected override void setHttpClientSettings()
        {

            client.Url = this.portalUrl;
            // With subject identifier "SV123" and no domain setting this gives
            // "SV123@post-server.example".
            client.Email = currentAccount.subjectIdentifier + "@" + this.getPostServerDomain();
            // The password is the "Пароль" property that CreateSverkaAccountAction stores when it
            // creates the account.
            client.Password = (currentAccount.getExtProperty("Пароль"));
            client.MaxChunkSize = engine.getIntSetting("SverkaParams", "MaxChunkSize", 65536);
        }



        /// <summary>
        /// Генерация файлика конфигурации для HTTP-клиента
        /// </summary>
        protected override void generateXmlConfig()
        {
            System.Xml.XmlNode account = checkMailConfigXml.CreateElement("Account");
            checkMailConfigXml.DocumentElement.AppendChild(account);
            XmlUtil.setAttrValue(account, "Name",
                currentAccount.Name +
                "(" + currentAccount.type + ")");
            // This reads the raw setting and applies the same host fallback used in initExchangeEngine;
            // host is not set yet when this runs, so it is taken from the mail server's address.
            string portalUrl = engine.getSetting("SverkaParams", "SOEDHTTPPortalURL").Trim();
            if (portalUrl == "")
            {
                string serverEmail = getMailServerAbn().email ?? "";
                portalUrl = "http://" + serverEmail.Substring(serverEmail.IndexOf('@') + 1) + "/SOEDHttpPortal";
            }

            XmlUtil.setAttrValue(account, "Host", portalUrl);
            XmlUtil.setAttrValue(account, "Email", currentAccount.subjectIdentifier + "@" + this.getPostServerDomain());
            XmlUtil.setAttrValue(account, "Pwd", Courier.NET.DBLoginForm.func1(currentAccount.getExtProperty("Пароль")));
        }

        /// <summary>
        /// Возвращает домен, используемый для текущего подключения
        /// </summary>
        private string getPostServerDomain()
        {
            // "post-server.example" is passed as the fallback when the setting is absent.
            return engine.getSetting("SverkaParams", "PostServerDomain", "post-server.example");
        }

        protected override String getRecipientEmail(Courier.NET.DB.CourierDocument doc)
        {
            // Recipient addresses use the same identifier@domain form as the login e-mail.
            return doc.recipient.subjectIdentifier + "@" + this.getPostServerDomain();
        }


        protected override String generateSubject(String attName)
        {
            return SverkaReference.getSubject(attName);
        }

        protected override Filename534Parser getFilenameParser(String filename)
        {
            return new SverkaFilenameParser(filename);
        }



        /// <summary>
        /// Every abonent is accepted for exchange.
        /// </summary>
        protected override bool isAbonentSuitable(CourierAbonent abn)
        {
            return true;
        }


        protected override CourierAbonent getMailServerAbn()
        {
            CourierAbonent acc = this.currentAccount;
            CourierAbonent svrAbn=null;
            // The server is looked up only when the account's subject identifier is longer than 4
            // characters; otherwise svrAbn stays null and the exception below is thrown.
            if (acc.subjectIdentifier.Length > 4)
            {
                // Any abonent of type СверкаСервер that is neither deleted nor blocked matches;
                // when there are several, get decides which one is returned.
                svrAbn = CourierAbonent.get<CourierAbonent>("ABN_TYPE='СверкаСервер' AND ABN_DELETED=0 "
                + "AND ABN_BLOCKED=0 ");
            }
            if (svrAbn == null)
            {
                throw new Exception("Отсутствует почтовый сервер, предназначенный для обмена документами по "
                    + "Сверке (обратитесь в Службу поддержки).");
            }
            return svrAbn;
        }

        protected override CourierAbonent updateSenderInfo(CourierAbonent sender)
        {
            // The sender is returned as is, with no update.
            return sender;
        }


        /// <summary>
        /// проинициализировать экземпляр CourierDocument.
        /// </summary>
        protected override CourierDocument initIncomingDocument(CourierAbonent sender, String filename)
        {
            Filename534Parser p = new SverkaFilenameParser(filename);
            CourierDocument document = new CourierDocument(engine.getDBConnection(), engine);
            // The subtype comes from the transaction type and document type codes joined by "_".
            String subtypeCode = SverkaExchangeDocPlugin.getIncomingDocCode(p.TransactionTypeCode + "_"
                + p.DocTypeCode);

            // Exchange type "07" overrides that subtype with "Ошибка".
            if (p.ExchangeTypeCode == "07")
            {
                subtypeCode = "Ошибка";
            }
            document.init("Сверка", subtypeCode, "",
                filename,
                "",
                (int)sender.Id, (int)currentAccount.Id,
                "RECEIVED");
            document.isIncoming = true;
            // The transfer date is set equal to the creation date.
            document.transferDate = document.createDate;

            return document;
        }


        protected override CourierAbonent findSender(string attName, string from)
        {
            string[] fileNameParts = attName.Split("_".ToCharArray());

            // The default sender id is the part of From before '@'. Without '@', Math.Max clamps
            // the length to 0 and the id is empty.
            string senderId = from.Substring(0, Math.Max(0, from.IndexOf("@")));

            // A file name with more than three "_" parts takes precedence: for "A_B_C_D" the
            // sender id is "B".
            if (fileNameParts.Length > 3)
            {
                senderId = fileNameParts[1];
            }
            CourierAbonent sender = CourierAbonent.get<CourierAbonent>("ABN_IDENTIFIER=@param1 AND ABN_DELETED=0 AND ABN_TYPE IN ('СверкаКонтрагент', 'СверкаСервер')",
                    senderId);
            // Only an unknown id of at least 10 characters is added as a new СверкаКонтрагент; a
            // shorter unknown id throws.
            if (sender == null && senderId.Length >= 10)
            {
                sender = CourierAbonent.addOrUpdateAbonent(client,
                    senderId, "УчастникСверки",
                    "СверкаКонтрагент");
            }
            else if (sender == null)
            {
                throw new Exception("Не удалось обнаружить абонента-отправителя по идентификатору " + senderId);
            }
            bool senderUnregistered = false;

            if (sender.type == "СверкаКонтрагент")
            {
                // A null result from the update keeps the existing sender record.
                sender = CourierAbonent.updateContragentInfoIfNecessary(client, sender, 
                    "УчастникСверки", 
                    out senderUnregistered) ?? sender;
            }
            return sender;            
        }
    }
}
