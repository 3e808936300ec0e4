/*
 * Talks to the invoice exchange web service through a WCF client and keeps local counterparty
 * records in step with it. The constructor takes login and password from the local organization's
 * extended properties. Each service method first calls openClient, which reuses an opened client
 * or builds a new one from ServiceURL, the credentials and the first encryption certificate, and
 * then stores a fresh channel in service. Every request then goes through that channel. ServiceURL
 * is not set here, so callers must assign it before the first request. findContragentInDB and
 * getSEDServer only read the local database, while updateContragentInfoFromServer combines a
 * server lookup with an insert or update of the local record.
 */
using CourierPluginSF.SFService;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.DB;
using MelveLin.util;
using System.Security.Cryptography.X509Certificates;
using MelveLin.engine;
using System.ServiceModel;
using System.Xml;
using System;
using System.Collections.Generic;

namespace CourierPluginSF.standard_plugins.sf {

    /// <summary>
    /// Базовый класс с функциями, общими для импорта и экспорта
    /// </summary>
    public class SFServiceUtil {

        public const int CHANGETYPE_ADDED = 0;

        public const int CHANGETYPE_STATECHANGED = 1;

        public const int CHANGETYPE_DELETED = 2;

        protected CourierEngine engine;

        protected CourierGUI gui;

        /// <summary>
        /// Passed as the endpoint address whenever a new client is built; a change takes effect
        /// only when openClient builds a new client.
        /// </summary>
        public string ServiceURL;
        
        /// <summary>
        /// Filled by the constructor and copied into the client's user name credentials each time a
        /// new client is built.
        /// </summary>
        public string login;
        
        public string password;

        /// <summary>
        /// Приватные данные
        /// </summary>
        private SfdoServiceClient _client;

        /// <summary>
        /// Channel created from the client's ChannelFactory; all requests go through it rather than
        /// through the client object.
        /// </summary>
        private SfdoService _service;



        /// <summary>
        /// установить или получить ссылку на WCF-клиент
        /// </summary>
        public SfdoServiceClient client { get => _client; set => _client = value; }

        /// <summary>
        /// установить или получить ссылку на WCF-сервис
        /// </summary>
        public SfdoService service { get => _service; set => _service = value; }

        public SFServiceUtil(CourierEngine engine)
        {
            this.engine = engine;
            this.gui = engine.getGUI();

            CourierAbonent localOrg = engine.LocalOrganization;

            login = localOrg.getExtProperty("Логин");
            password = localOrg.getExtProperty("Пароль");
        }

        public CourierAbonent findContragentInDB(string inn, string kpp)
        {
            // Only non-blocked, non-deleted КонтрагентСФ records whose ABN_CODE equals the given
            // INN are loaded; the KPP is matched afterwards in memory.
            List<CourierAbonent> values = AGenericDBRecord.getAll<CourierAbonent>("ABN_CODE=@param1 AND ABN_BLOCKED=0 AND ABN_DELETED=0 AND ABN_TYPE='КонтрагентСФ'", "ABN_CODE", inn);
            CourierAbonent result = null;

            foreach (var item in values)
            {
                // The first record whose КПП property equals kpp wins; when none matches, the
                // method returns null.
                if (item.getExtProperty("КПП") == kpp) { result = item; break; }
            }

            return result;
        }

        /// <summary>
        /// Accepts the server certificate only when there are no SSL policy errors; it is kept
        /// static so the same delegate instance is assigned on every call.
        /// </summary>
        private static System.Net.Security.RemoteCertificateValidationCallback DelegateValidation = (object sender, X509Certificate cert, X509Chain chain, System.Net.Security.SslPolicyErrors error) => { return error == System.Net.Security.SslPolicyErrors.None; };

        /// <summary>
        /// Открыть WCF клиент для общения
        /// </summary>
        public SfdoServiceClient openClient()
        {
            // Only an Opened client is reused; a client in any other state, such as Created or
            // Faulted, is replaced by a new one.
            if ((client != null) && (client.State == CommunicationState.Opened))
                return client;
            client = new SfdoServiceClient("SfdoServiceImplPort", ServiceURL);
            // The setting defaults to true. When it is false, the callback is installed on
            // ServicePointManager, which affects the whole process and stays in place after this
            // client.
            if (!engine.getBoolSetting("SF", "ValidateServerCert", true))
            {
                RennefenLogger.warn("Отключили валидацию серверного сертификата - не использовать в продакшене!!!");
                System.Net.ServicePointManager.ServerCertificateValidationCallback = DelegateValidation;
            }

            CourierAbonent ourOrg = engine.LocalOrganization;
            List<CourierCert> certs = ourOrg.getCertificatesForCrypting();
            // This check runs before credentials are set, so a missing certificate stops the
            // request with no call to the server.
            if (certs.Count == 0)
                throw new Exception("Не найдено ни одного сертификата шифрования!\r\nЭтот флаг можно выставить в Настройках Организации.");

            client.ClientCredentials.UserName.UserName = login;
            client.ClientCredentials.UserName.Password = password;
            // The certificate is looked up by thumbprint in the current user's personal store; if
            // the lookup fails, the error is swallowed and the client goes on without a client
            // certificate.
            try
            {
                client.ClientCredentials.ClientCertificate.SetCertificate
                    (StoreLocation.CurrentUser, StoreName.My, X509FindType.FindByThumbprint, certs[0].Thumbprint);
            } catch {
            }

            // A new channel is made only when a new client is built; the replaced client is not
            // closed here.
            service = client.ChannelFactory.CreateChannel();
            return client;
        }

        public string createDoc(byte[] content, byte[] signature, string parentId)
        {
            openClient();

            createDoc request = new createDoc(content, signature, parentId);
            createDocResponse response = service.createDoc(request);
            return response.@return;
        }

        public string createRawDoc(string recipientId, string filename, string number, System.DateTime docDate, string subject, string text, string type, byte[] docData, byte[] signature)
        {
            openClient();
            createRawDoc request = new createRawDoc(recipientId, filename, number, docDate, subject, text, type, docData, signature);


            createRawDocResponse response = service.createRawDoc(request);

            // The service returns both a document id and a file id; only the document id is
            // returned, and the file id appears only in this log line.
            RennefenLogger.info("Создание НФД через сервис, guid=" + response.@return.docId + ", fileId=" + response.@return.fileId);

            return response.@return.docId;
        }

        public void createLinks(string guid, string[] childDocGUIDs)
        {
            openClient();
            createLinks request = new createLinks(guid, childDocGUIDs);
            // The joined string is used only for logging; for children a and b it becomes "a;b;".
            string childGUIDs = "";
            foreach (var item in childDocGUIDs) childGUIDs += item + ";";

            RennefenLogger.info("Добавляем связь между " + guid + " и " + childGUIDs);

            service.createLinks(request);

        }

        public void sendDoc(string guid)
        {
            openClient();

            sendDocument request = new sendDocument(guid);
            service.sendDocument(request);
        }

        /// <summary>
        /// Запросить список изменений с сервера
        /// </summary>
        /// <param name="syncId">Точка синхронизации (устанавливается сервером)</param>
        /// <param name="mainOnly">Игнорировать подчиненные (счет-фактура по сравнению с документом счет-фактура)</param>
        /// <param name="syncIdNew">Новая точка синхронизации</param>
        /// <returns>Список изменений по документам</returns>
        public changeType[] receiveDocList(string syncId, bool mainOnly, out string syncIdNew)
        {
            openClient();

            requestChanges request = new requestChanges(syncId, mainOnly);
            requestChangesResponse response = service.requestChanges(request); 

            // The new sync point comes from the same response as the changes, so it matches
            // exactly the list that is returned.
            syncIdNew = response.@return.syncId;

            return response.@return.changes;
        }

        /// <summary>
        /// Загрузить контент документа по его идентификатору
        /// </summary>
        /// <param name="guid">Идентификатор документа</param>
        /// <returns>Тело документа</returns>
        public byte[] getDocContent(string guid)
        {
            openClient();

            getDocContent request = new getDocContent(guid);
            getDocContentResponse response = service.getDocContent(request);

            return response.@return;
        }

        /// <summary>
        /// Запросить всю необходимую информацию по документу
        /// </summary>
        /// <param name="guid">Идентификатор документа</param>
        /// <returns>Данные о документе</returns>
        public docInfo getDocInfo(string guid)
        {
            openClient();

            getDocInfo request = new getDocInfo(guid);
            getDocInfoResponse response = service.getDocInfo(request);

            return response.@return;
        }

        public byte[][] getDocSignatures(string guid)
        {
            openClient();

            getDocSignature request = new getDocSignature(guid);
            getDocSignatureResponse response = service.getDocSignature(request);

            return response.@return;
        }

        public string[] getDocReceipts(string guid)
        {
            openClient();

            getDocReceipts request = new getDocReceipts(guid);
            getDocReceiptsResponse response = service.getDocReceipts(request);

            return response.@return;
        }

        /// <summary>
        /// Закрыть соединение с сервером по протоколу WCF
        /// </summary>
        public void closeClient()
        {
            try
            {
                // Closed and Faulted clients are skipped. Any exception, including a null client,
                // is logged as a warning instead of being rethrown.
                if ((client.State == CommunicationState.Opened) || (client.State == CommunicationState.Opening)
                || (client.State == CommunicationState.Created))
                    client.Close();
            }
            catch (Exception e)
            {
                RennefenLogger.warn("Ошибка закрытия клиентского канала: " + e.Message);
            }
        }

        public String[] findContragentOnServer(string inn, string kpp)
        {
            openClient();

            findOrg request = new findOrg(inn, kpp);
            findOrgResponse response = service.findOrg(request);

            return response.@return;
        }

        /// <summary>
        /// Найти абонента (сервера или контрагента) в базе обмениваемых данных на основе его идентификатора
        /// </summary>
        /// <param name="subjectIdentifier"></param>
        /// <returns></returns>
        public CourierAbonent getSEDServer(string subjectIdentifier)
        {
            // Only records of type СерверСФ are matched here, whatever kind of identifier is
            // passed.
            return AGenericDBRecord.get<CourierAbonent>("ABN_IDENTIFIER=@param1 AND ABN_TYPE='СерверСФ'", subjectIdentifier);
        }

        /// <summary>
        /// Получить информацию об абоненте по его идентификатору
        /// </summary>
        /// <param name="subjectIdentifier">Идентификатор абонента</param>
        /// <returns>Информация по организации или null - для несуществующего абонента</returns>
        public orgInfo getOrgInfo(string subjectIdentifier)
        {
            openClient();

            getOrgInfo request = new getOrgInfo(subjectIdentifier);
            getOrgInfoResponse response = service.getOrgInfo(request);

            return response.@return;
        }

        /// <summary>
        /// Получить информацию о стороне с сервера
        /// </summary>
        /// <param name="subjectIdentifiner">Идентификатор стороны с сервера</param>
        /// <returns>Информация о стороне, запрошенная у сервера</returns>
        public orgInfo getLocalOrgInfo(out String subjectIdentifiner)
        {
            openClient();

            getOrgId request = new getOrgId();
            getOrgIdResponse response = service.getOrgId(request);

            // Two round trips are made: the first element of the getOrgId answer becomes the
            // identifier, which is then used to request the organization info.
            subjectIdentifiner = response.@return[0];

            getOrgInfo request2 = new getOrgInfo(subjectIdentifiner);
            getOrgInfoResponse response2 = service.getOrgInfo(request2);
            return response2.@return;
        }

        /// <summary>
        /// Обновить информацию у контрагента
        /// </summary>
        /// <param name="subjectIdentifier">Идентификатор контрагента</param>
        /// <returns></returns>
        public CourierAbonent updateContragentInfoFromServer(string subjectIdentifier)
        {
            openClient();

            getOrgInfo request = new getOrgInfo(subjectIdentifier);
            getOrgInfoResponse response = service.getOrgInfo(request);
            orgInfo org = response.@return;

            if (org == null) return null;

            // The identifier length chooses the record type: "123" gives СерверСФ and "1234" gives
            // КонтрагентСФ.
            string abnType = subjectIdentifier.Length > 3 ? "КонтрагентСФ" : "СерверСФ";

            CourierAbonent contragent = AGenericDBRecord.get<CourierAbonent>(
                "ABN_IDENTIFIER=@param1 AND ABN_TYPE='" + abnType + "'", subjectIdentifier
            );

            XmlDocument extInfo = new XmlDocument();
            if (contragent == null)
            {
                // A new record is inserted first with placeholder fields so that the update at the
                // end has a row to write to.
                contragent = new CourierAbonent();
                contragent.Name = "";
                contragent.code = "";
                contragent.email = "";
                contragent.subjectIdentifier = subjectIdentifier;
                contragent.type = abnType;
                contragent.isBlocked = false;
                contragent.isDeleted = false;
                contragent.extendedInfo = extInfo.OuterXml;
                contragent.insert();
                // The root node is added after the insert, so the new record ends up with full
                // extended info only through the final update.
                MelveLin.util.XmlUtil.AppendNode(extInfo, "extInfo", null);
            }
            else
            {
                try
                {
                    // If the stored XML fails to load, the error is ignored and the existing
                    // extended info is replaced by a new root created below.
                    extInfo.LoadXml(contragent.extendedInfo); //проверка корректности - если ошибка, будет создана новая extInfo
                }
                catch { }
            }
            contragent.code = org.inn;
            //в случае ввода вручную - создаем расширенную информацию
            if (extInfo.DocumentElement == null) MelveLin.util.XmlUtil.AppendNode(extInfo, "extInfo", null);

            if (org.legalInfo != null)
            {
                MelveLin.util.XmlUtil.AppendNode(extInfo.DocumentElement, "КПП", org.legalInfo.kppReg);
                contragent.Name = org.legalInfo.name;
            }
            else
            {
                personalInfo pInfo = org.personalInfo;
                // Null parts become empty strings when concatenated and Trim removes the spaces,
                // so family X, name Y and a null second name give "X Y".
                contragent.Name = (pInfo.family + " " + pInfo.name + " " + pInfo.secondName).Trim();
            }
            // Only the legal-entity branch can leave Name null, when the server sends no name.
            if (contragent.Name == null) contragent.Name = "[Имя не задано]";
            if (contragent.code == null) contragent.code = "";

            // The record is unblocked and undeleted on every refresh, even if it had been blocked
            // or deleted locally.
            contragent.isBlocked = false;
            contragent.isDeleted = false;
            contragent.extendedInfo = extInfo.OuterXml;
            contragent.update();

            return contragent;
        }

    }
}
