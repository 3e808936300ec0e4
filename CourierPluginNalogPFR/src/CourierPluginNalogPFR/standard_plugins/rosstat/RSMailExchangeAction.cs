/*
 * Runs one account's exchange with a CSCP server. Opening a session only dials RAS, and the cscp
 * getter connects and logs in lazily on first use. Sending uploads each document's stored zip
 * under /login/out/, and receiving lists /login/in, downloads every entry and stores it as a new
 * incoming document. login and password must be filled by initAbonentAuthData before the first
 * transfer, and host is read again from the mail server abonent on each use. closeExchangeSession
 * logs out, drops the protocol and closes RAS, so the next session connects afresh.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CSCPClient;
using MelveLin.engine;
using MelveLin.transport;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.standard_actions;

namespace CourierPluginNalogPFR.standard_plugins.rosstat
{
    /// <summary>
    /// Обмен респондента с транспортным сервером Росстата по протоколу CSCP: исходящие кладутся в
    /// /логин/out/ сервера, входящие забираются (и удаляются на сервере) из /логин/in.
    /// Сервер - абонент "Сервер CSCP": адрес "хост[:порт]" из его свойства Host (иначе домен его email),
    /// порт по умолчанию - настройка [getSettingsSection()]/CSCPPort.
    /// </summary>
    [Plugin]
    public class RSMailExchangeAction : StandardExchangeAction
    {
        /// <summary>
        /// Account code, used both as the CSCP login and as the top folder of every server path;
        /// set in initAbonentAuthData.
        /// </summary>
        protected string login = "";
        protected string password = "";
        /// <summary>
        /// Open CSCP session, or null when none is open; it is created only by the cscp getter and
        /// reset to null by closeExchangeSession.
        /// </summary>
        protected ICSCPProtocol protocol;

        protected virtual string getSettingsSection()
        {
            return "RSParams";
        }

        /// <summary>
        /// Адрес сервера обмена учетной записи: хост[:порт]
        /// </summary>
        protected string host
        {
            get
            {
                // Recomputed on every read. The Host property wins; otherwise everything after the
                // first '@' of the email is used, e.g. "login@host1:7001" gives "host1:7001". With
                // no '@', IndexOf gives -1, so the whole email is taken, and a null email yields
                // an empty string.
                CourierAbonent server = getMailServerAbn();
                string h = server.getExtProperty("Host");
                if (string.IsNullOrEmpty(h))
                {
                    string email = server.email ?? "";
                    h = email.Substring(email.IndexOf('@') + 1);
                }
                return h;
            }
        }

        protected override string getLocalAbonentType()
        {
            return CourierAbonent.ABN_TYPE_RS_CLIENT;
        }

        protected virtual CourierAbonent getMailServerAbn()
        {
            return CourierAbonentRespondent.getMailServer(currentAccount);
        }

        protected override void initAbonentAuthData()
        {
            base.initAbonentAuthData();
            // Both values must be set before the cscp getter first runs, since Login and the
            // server paths use them.
            login = currentAccount.code;
            password = currentAccount.getExtProperty("Пароль");
            // The config XML entry is built only in config-generation mode, and only when a target
            // document exists.
            if (generateConfigOnly && checkMailConfigXml != null)
            {
                generateXmlConfig();
            }
        }

        protected virtual string getExchServerDescription()
        {
            return "Росстат";
        }

        protected override bool initExchangeEngine()
        {
            // The server name is built after the base init from host and the description, e.g.
            // "Сервер CSCP host1:7001 (Росстат)".
            bool res = initExchangeEngineBase();
            ExchServerDescription = getExchServerDescription();
            ExchangeServerName = "Сервер CSCP " + host + " (" + ExchServerDescription + ")";
            return res;
        }

        protected bool initExchangeEngineBase()
        {
            // The RAS entry comes from the Connection section, empty by default, and is assigned
            // before the base engine init runs.
            RASEntryName = engine.getSetting("Connection", "RASEntry", "");
            return base.initExchangeEngine();
        }

        protected virtual void generateXmlConfig()
        {
            XmlNode account = checkMailConfigXml.CreateElement("Account");
            checkMailConfigXml.DocumentElement.AppendChild(account);
            XmlUtil.setAttrValue(account, "Name", currentAccount.Name + "(" + currentAccount.type + ")");
            XmlUtil.setAttrValue(account, "Host", host);
            XmlUtil.setAttrValue(account, "Login", login);
            XmlUtil.setAttrValue(account, "Pwd", Courier.NET.DBLoginForm.func1(password));
        }

        protected virtual Filename534Parser createFilenameParser()
        {
            return new Filename534Parser();
        }

        protected override bool openExchangeSession()
        {
            // Only the dial-up link is opened here; a session that never touches cscp never
            // connects to the server.
            openRASConnection();
            return true;
        }

        /// <summary>
        /// Сессия CSCP: соединение и вход на сервер при первом обращении обмена через CSCP (наследники, которые
        /// отправляют и принимают иначе, ее не открывают).
        /// </summary>
        protected ICSCPProtocol cscp
        {
            get
            {
                // The cached session is reused for every transfer of the same exchange.
                if (protocol != null) return protocol;
                string h = host;
                string port = engine.getSetting(getSettingsSection(), "CSCPPort", "7000");
                // The port defaults to the setting, or 7000, unless host carries its own after the
                // last ':'. For example, "host1:7001" gives host "host1" and port "7001", while a
                // ':' at position 0 is not split.
                int pos = h.LastIndexOf(':');
                if (pos > 0)
                {
                    port = h.Substring(pos + 1);
                    h = h.Substring(0, pos);
                }
                setCurrentState("Соединение с сервером " + h);
                // The field is assigned before Connect and Login. If either throws, protocol stays
                // set and later reads return that same object, which closeExchangeSession then
                // tries to close.
                protocol = new CSCPProtocol();
                protocol.Connect(h, port);
                protocol.Login(login, password);
                return protocol;
            }
        }

        protected override void closeExchangeSession()
        {
            if (protocol != null)
            {
                // Logout and Disconnect failures are only logged, so the field is still cleared
                // and RAS is still closed.
                try
                {
                    protocol.Logout();
                    protocol.Disconnect();
                }
                catch (Exception ex)
                {
                    RennefenLogger.warn("Ошибка закрытия сессии CSCP: " + ex.Message);
                }
                protocol = null;
            }
            closeRASConnection();
        }

        protected override bool transferOutcomingDocuments(List<CourierDocument> docsToSend)
        {
            int i = 0;
            foreach (CourierDocument doc in docsToSend)
            {
                // Progress counts documents already sent, so with 4 documents it shows 0, 25, 50
                // and 75.
                updateCurrentState("Отправка сообщения " + (i + 1) + " из " + docsToSend.Count, 0, 100 * i / docsToSend.Count);
                IExchangeDocPlugin plugin = engine.PluginsManager.getExchangeDocPlugin(doc);
                byte[] content = engine.getFileStore().readFile(doc.Id, doc.filename + ".zip", true);
                // An empty stored zip throws and ends the loop: earlier documents stay sent and
                // later ones are not tried.
                if (content.Length == 0) throw new Exception("Попытка отправки пустого вложения!");

                string attName = plugin.generateAttachmentName(doc);
                // The name comes from the document's exchange plugin and is reused for the sent
                // state and the subject line.
                cscp.SendFile(content, "/" + login + "/out/" + attName);
                updateSentDocumentState(doc, attName);
                sentMsgSubjects.Add(RosstatReferences.getSubjectRS(attName, false) + " (" + doc.description + ")");
                i++;
            }
            return true;
        }

        protected override bool receiveMail()
        {
            setCurrentState("Получение списка входящих сообщений");
            List<CSCPFileEntry> files = cscp.ListFiles("/" + login + "/in");
            // Check-only mode sums the listed sizes and reports the total with the file count,
            // without downloading anything.
            if (checkMailboxOnly)
            {
                long size = 0;
                foreach (CSCPFileEntry f in files) size += f.size;
                return fillAutocheckResInfo(size, files.Count);
            }

            int i = 0;
            foreach (CSCPFileEntry f in files)
            {
                updateCurrentState("Получение сообщения " + (i + 1) + " из " + files.Count, 0, 100 * i / files.Count);
                currentMsgSize = f.size;
                byte[] data = cscp.ReceiveFile(f.filename);

                string subject = RosstatReferences.getSubjectRS(f.filename, true);
                CourierAbonent sender = updateSenderInfo(findSender(f.filename));
                CourierDocument doc = initIncomingDocument(sender, f.filename);
                doc.description = subject;
                // The record is inserted first, then its content is written under doc.Id with the
                // same filename + ".zip" name the sending path reads.
                doc.insert();
                engine.getFileStore().writeFile(doc.Id, doc.filename + ".zip", data);
                createTextContentFromMsg(doc, "", subject);
                receivedMsgSubjects.Add(subject);
                receivedDocuments.Add(doc);
                i++;
            }
            return true;
        }

        /// <summary>
        /// Отправитель - абонент с кодом отправителя из имени файла, иначе сервер обмена
        /// </summary>
        protected virtual CourierAbonent findSender(string filename)
        {
            CourierAbonent sender = null;
            try
            {
                // The parsed SenderId is looked up as the code of a non-deleted abonent. A parse
                // or query exception is logged, and a null result falls back to the mail server
                // abonent.
                Filename534Parser p = createFilenameParser();
                p.parse(filename);
                sender = CourierAbonent.get<CourierAbonent>("ABN_CODE=@param1 AND ABN_DELETED=0", p.SenderId);
            }
            catch (Exception ex)
            {
                RennefenLogger.warn("Отправитель не определен по имени файла " + filename + ": " + ex.Message);
            }
            return sender ?? getMailServerAbn();
        }

        protected override UniFormatContainer createIncomingContainer(string filename, byte[] containerBytes)
        {
            return new RSUniContainer(filename, containerBytes);
        }
    }
}
