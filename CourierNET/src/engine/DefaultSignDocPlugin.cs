using System.Collections.Generic;
using MelveLin.engine;
using Courier.NET.GUI;
using System.Security.Cryptography.X509Certificates;
using Courier.NET.DB;
using System.IO;
using System;
using MelveLin.util;
using System.Security.Cryptography.Pkcs;
using MelveLin.GUI;
namespace Courier.NET.engine
{
    public partial class DefaultSignDocPlugin:GenericDocPlugin,ISignDocPlugin
    {       
        // полномочия сертификата, используемого для подписи
        public const int RUK_SIGN_FLAGS = 1;
        /// <summary>
        /// The rights are bit flags that are combined with OR, so each constant must be a distinct
        /// power of two.
        /// </summary>
        public const int BUH_SIGN_FLAGS = 2;
        public const int RESPONSIBLE_PERSON_SIGN_FLAGS = 4;

        // проставляется тогда, когда необходимо подписать вложения
        public const int RESPONDENT_FLAGS = 128;

        //проставляется тогда, когда Е-сообщение находится в контейнере СФ.
        public const int SF_FLAGS = 1024;

        // Обязательные полномочия для подписи данного документа - по умолчанию подпись "руководителя"
        public int DEFAULT_REQUIRED_SIGN_FLAGS = 1;

        // Имя файла, с которым работает подписание - FILENAME или NAME у документа. В процессе подписания может меняться
        protected string mainDocFileName;

        /// <summary>
        /// Битовые флаги, отражающие типы подписей, уже имеющиеся у данного документа (являются комбинацией констант
        /// XXX_SIGN_FLAGS)
        /// </summary>
        protected int docSignFlags;

        /// <summary>
        /// Признак, обозначающий, что в качестве тела документа надо использовать Doc_contentFilename. 
        /// Нужно в случае "разнесения" Doc_content - он содержит жалкое подобие содержимого файла, и можно подписать "временное" 
        /// содержимое Doc_contentFilename. Это применяется при подписании ЭТУЧРВ - чтобы подписать "внешний" вид, и не
        /// подписывать ноль-данные .
        /// </summary>
        protected bool signDocContentXmlAsMainDocContent = false;

        /// <summary>
        /// Установка основного файла документа, для которого создаются ЭП
        /// </summary>
        /// <param name="fname">полное имя файла</param>
        public void setMainFileName(string fname)
        {
            mainDocFileName = fname;
        }

        /// <summary>
        /// Проверяет достаточность подписей для документа - у всех ли необходимых лиц они есть. В случае недостаточности подписей
        /// можно прерывать свойства "Отправить"
        /// </summary>
        /// <returns>true - если документ подписан полностью, иначе - false</returns>
        public virtual bool checkSignaturesSet()
        {
            // This is true only when every required bit is present. For example, with required 3
            // (1|2) and existing 1, 3&1=1≠3 gives false.
            return (getRequiredSignRights() & getSignatureFlags()) == getRequiredSignRights();
        }

        /// <summary>
        /// Полномочия для подписи?
        /// </summary>
        /// <returns></returns>
        protected virtual int getRequiredSignRights()
        {
            return DEFAULT_REQUIRED_SIGN_FLAGS;
        }

        /// <summary>
        /// Актуальность подписей для документа
        /// </summary>
        /// <returns>строка с текстом о результатах проверки ЭП</returns>
        public virtual void checkSignatures()
        {
            List<CourierSignature> Signatures = document.getSignatures();
            Byte[] mainDocBytes = engine.Filestore.readFile(document.Id, document.filename, true);
            foreach (CourierSignature signature in Signatures)
            {
                checkSignature(mainDocBytes, signature); // хитроумный перегруженный метод
            }
        }

        /// <summary>
        /// Вычисляет битовые подписи из имеющихся
        /// </summary>
        public int getSignatureFlags()
        {
            List<CourierSignature> sigs = document.getSignatures();
            int mask = 0;
            foreach (CourierSignature sig in sigs)
            {
                // The mask combines the flags of every signature on the document, including
                // signatures on attachments.
                mask |= sig.Flags;
            }
            return mask;
        }

        /// <summary>
        /// Подпись документа (да, но только если она нужна)
        /// </summary>
        /// <returns>true, если подписание прошло успешно (досрочный выход может быть из-за ошибок или
        /// отказом пользователя)</returns>
        public virtual bool sign(CourierCert courierCert)
        {
            beforeDocSigning(); // обработка перед подписью - например, заполнение некоторых полей пакета
            // Выясняем имя основного файла документа (используется то, что задалось в setMainAndEnclosure)
            if (mainDocFileName == null)
            {
                // mainDocFileName falls back to the document's file name only if setMainFileName
                // was not called first.
                mainDocFileName = document.filename;
            }
            // Если документ т.е. не прошел ФЛК, предупредим об этом
            if (document.state.Equals("DRAFT"))
            {
                if (!engine.getGUI().showWarningDlg(getNoFLKWarningMsg()))
                {
                    return false;
                }
                document.addDocHistoryItem("WARN", "SIGN", "Подпись документа, не прошедшего ФЛК");
            }
            // Отправляем документ на утверждение, если он в непрошедших или неподписанных
            if (document.state.Equals("DRAFT") || document.state.Equals("CHECKED")) // не проверялся и проверялся
            {
                // Документ надо прибить как черновик или как проверенный на предмет привязки ложных ID-файлов 
                IExchangeDocPlugin exch = CourierEngine.Instance.PluginsManager.getExchangeDocPlugin(document);
                // A document in DRAFT or CHECKED state must pass the exchange plugin's preparation
                // first, and a failure stops signing before any signature is made.
                if (!exch.prepareToSign())
                {
                    return false;
                }
            }
            // Получаем строковое содержимое документа
            Byte[] docContent = getMainDocContent();
            X509Certificate2 cert = CryptUtils.getCertFromStore(courierCert.Thumbprint, StoreName.My, StoreLocation.CurrentUser);
            if (cert == null)
            {
                if (!engine.getGUI().showWarningDlg("Сертификат \"" + courierCert.OwnerFIO + ", отпечаток " + courierCert.Thumbprint
                    + " не установлен в хранилище \"Личные\".\r\n Установить его?"))
                    return false;
                try
                {
                    CryptUtils.addCertToX509StoreMY(CryptUtils.getCertFromBytes(courierCert.CertFile));
                }
                catch (Exception e)
                {
                    engine.getGUI().showErrorMessage("Ошибка добавления сертификата в хранилище", e);
                    return false;
                }
                // The store is searched again after install because the installed certificate has
                // to be found by thumbprint before it can be used.
                cert = CryptUtils.getCertFromStore(courierCert.Thumbprint, StoreName.My, StoreLocation.CurrentUser);
                if (cert == null)
                {
                    engine.getGUI().showErrorMessage(string.Format("Не найден сертификат {0}, {1} в личном хранилище.", courierCert.OwnerFIO, courierCert.Thumbprint));
                    return false;
                }
            }
            // Привязываем ключевой носитель
            if (!cert.HasPrivateKey)
                if (!CryptUtils.bindCertToKeyMedia(CryptUtils.getCertFromBytes(courierCert.CertFile)))
                {
                    engine.getGUI().showErrorMessage("Ошибка привязки ключевого носителя - убедитесь, что носитель вставлен (обратите внимание, есть ли признаки его активности в момент привязки)");
                    return false;
                }

            // Фильтрация сертификата (дата, полномочия и т.д.)
            if (!isCertSuitable(courierCert))
                return false;
            // Подписываем файл
            try
            {
                signFile(courierCert, cert, docContent,null);
                signAdditionalFiles(courierCert, cert); // подписываем вложения (или любые другие файлы документа)
            }
            catch (Exception e)
            {
                CourierGUI.Instance.showErrorMessage("Ошибка подписи", e);
                // If any file fails, every signature already stored for this document with this
                // certificate is removed, so no partial set is left behind.
                DBHelper.execute("DELETE FROM DOC_SIGNATURES WHERE DS_DOC_ID=@param1 AND DS_CERT_THUMB=@param2",
                    document.Id, cert.Thumbprint);
                return false;
            }
            document.addDocHistoryItem("INFO", "SIGN", "Подпись документа сертификатом " + courierCert.OwnerFIO + ", отпечаток " + cert.Thumbprint);
            
            return true;
        }
		
        /// <summary>
        /// Оброботка перед подписью документа.
        /// </summary>
        protected virtual void beforeDocSigning()
        {
        }

        /// <summary>
        /// Формирование текста сообщения "Документ не прошел ФЛК" на подписи сертификатом
        /// Если возвращается null - вопрос не заполняется!
        /// </summary>
        protected virtual String getNoFLKWarningMsg()
        {
            return "Документ " + document.filename + ", по всей видимости, не прошел ФЛК и имеет ошибки. Вы действительно хотите его подписать?";
        }

        /// <summary>
        /// Возвращает основное содержимое документа - как правило, из Doc_Content.
        /// </summary>
        /// <returns></returns>
        protected virtual Byte[] getMainDocContent()
        {
            ICourierFilestore fs = CourierEngine.Instance.getFileStore();
            Byte[] docContent = null;
            // если в качестве основного файла документа используется не имя документа, а какое-то другое
            // имя (например, так сделано в ЭТУЧРВ)
            // читаем сначала из Doc_Content, а при неудаче - также из файлового хранилища
            docContent = fs.readFile(document.Id, mainDocFileName, !signDocContentXmlAsMainDocContent);
            // Если в файлах нет "основного" файла, можно взять его из Doc_Content
            // следующий код кажется излишним, но в некоторых случаях может быть полезен - так поставщик
            // при добавлении ЭТУЧРВ использует только content документа, и файл можно получить только экспортом
            if (docContent == null)
            {
                if (signDocContentXmlAsMainDocContent)
                {
                    // Если нужно подписать содержимое, экспортируем документ "заново"
                    IExportDocPlugin epconv = engine.PluginsManager.getExportDocPlugin(document);
                    // The content is built by exporting again and is then encoded in the export
                    // plugin's external encoding, so the signed bytes match what gets exported.
                    String strContent = epconv.exportToExchangeFormat();
                    docContent = epconv.getExternalEncoding().GetBytes(strContent);
                    // Сохраняем сформировавшийся файл
                    fs.writeFile(document.Id, document.filename, docContent);
                }
                else
                {                    
                    throw new Exception("Не найден в файловом архиве основной документ пакета - " + mainDocFileName + "!\r\nОбычно это связано с ручной правкой БД или файлового хранилища. Если документ первичный - удалите его в корзину и пересоздайте с нуля.");
                }
            }
            return docContent;
        }

        /// <summary>
        /// Предварительная проверка сертификата на предмет соответствия документу
        /// </summary>
        /// <param name="courierCert"></param>
        /// <returns></returns>
        protected virtual bool isCertSuitable(CourierCert courierCert)
        {
            CourierGUI gui = engine.getGUI();
            // Если нет полномочий подписи
            if (courierCert.SignRights == 0)
            {
                gui.showWarningMessage("Сертификат " + courierCert.OwnerFIO + " не имеет полномочий подписи - "
                + "подписывать им документ бессмысленно.\r\nВозможно, Вы не задали полномочия ЭП для него: зайдите в Настройки->Мои данные (пользователь).");
                return false;
            }
            // Несоответствующие полномочия подписи
            if ((permittedSignFlags & courierCert.SignRights) == 0)
            {
                gui.showWarningMessage("Сертификат " + courierCert.OwnerFIO + " имеет флаги полномочий [" + gui.getSignRightsString(courierCert.SignRights)
                    + "], которые неприменимы для данного типа документа.\r\nОжидались ЭП с полномочиями"
                    + " [" + gui.getSignRightsString(permittedSignFlags) + "].");
                return false;
            }
            // Имеющиеся подписи
            docSignFlags = getSignatureFlags();
            // Если полномочия сертификата уже имеются в документе - выведем предупреждения
            if ((courierCert.SignRights | docSignFlags) == docSignFlags)
            {
                return gui.showWarningDlg("Сертификат " + courierCert.OwnerFIO + " имеет флаги полномочий [" + gui.getSignRightsString(courierCert.SignRights)
                    + "], которые уже имеются у данного документа.\r\nВы действительно хотите подписать им документ?");
            }
            return true;
        }

        /// <summary>
        /// Подписывает файл из потока байтов. Отдельное условие - выводит информацию о подписываемом сертификате, если
        /// так установлено в конфигурации.
        /// </summary>
        /// <param name="docContent"></param>
        /// <returns></returns>
        protected virtual Byte[] signFile(Byte[] docContent, X509Certificate2 cert)
        {
            SignedCms cms = null;
            if (engine.getBoolSetting("Cryptography", "AlertBeforeSign", false))
                CourierGUI.Instance.showMessage("Подпись сертификатом " + cert.FriendlyName + " " + cert.Thumbprint);
            // The signature is always detached, so it holds no document content and needs the
            // original bytes to be checked.
            return CryptUtils.sign(docContent, cert, out cms,true/*всегда detached*/);
        }

        protected virtual Byte[] signFile(String filename, X509Certificate2 cert)
        {
            if (engine.getBoolSetting("Cryptography", "AlertBeforeSign", false))
                CourierGUI.Instance.showMessage("Подпись сертификатом " + cert.FriendlyName + " " + cert.Thumbprint);

            return CryptUtils.signFile(filename, cert);
        }

        protected virtual Byte[] signFile(System.IO.Stream stream, X509Certificate2 cert)
        {

            if (engine.getBoolSetting("Cryptography", "AlertBeforeSign", false))
                CourierGUI.Instance.showMessage("Подпись сертификатом " + cert.FriendlyName + " " + cert.Thumbprint);

            return CryptUtils.signFile(stream, cert);
        }

        /// <summary>
        /// Создает подписи на byte[] и вставляетихвсписок документов
        /// </summary>
        /// <param name="courierCert"></param>
        /// <param name="signCert"></param>
        /// <param name="docContent"></param>
        /// <param name="attId">id вложения</param>
        protected virtual void signFile(CourierCert courierCert, X509Certificate2 cert, Byte[] docContent, int? attId)
        {
                byte[] signData = signFile(docContent, cert);
                addSignature(courierCert,signData,attId);
        }

        protected virtual void signFile(CourierCert courierCert, X509Certificate2 cert, Stream stream, int? attId)
        {
                byte[] signData = signFile(stream, cert);
                addSignature(courierCert, signData, attId);
        }

        /// <summary>
        /// Создает подписи на файл из строки и вставляетихвсписок документов
        /// </summary>
        /// <param name="courierCert"></param>
        /// <param name="signCert"></param>
        /// <param name="filename"></param>
        /// <param name="attId">id вложения</param>
        protected virtual void signFile(CourierCert courierCert, X509Certificate2 cert, String filename, int? attId)
        {
                byte[] signData = signFile(filename, cert);
                addSignature(courierCert, signData, attId);

        }

        // добавляет подпись в список подписей для документа
        protected virtual void addSignature(CourierCert courierCert, byte[] signData, Int32? attId)
        {
            CourierSignature signature = new CourierSignature(this.engine.getDBConnection()) { 
                Flags = courierCert.SignRights, 
                File = signData, 
                CertThumbprint = courierCert.Thumbprint, 
                DocId = document.Id,
                AttId = attId,
                FIO = courierCert.OwnerFIO
            };
            signature.insert();         
        }

        /// <summary>
        /// Подписание документу каких-то еще файлов - например, вложений.
        /// В дефолтной реализации ничего не делает
        /// </summary>
        /// <param name="courierCert"></param>
        /// <param name="cert"></param>
        protected virtual void signAdditionalFiles(CourierCert courierCert, X509Certificate2 cert)
        {

        }

        protected virtual void signAttachments(CourierCert courierCert, X509Certificate2 cert, List<CourierAttachment> attachments)
        {
            foreach (CourierAttachment attachment in attachments)
            {
                // The limit is read again for each attachment. The default of 10485760 bytes (10
                // MB) sets the point above which an attachment is signed as a stream and not
                // loaded into memory.
                int streamMemoryLimit = engine.getIntSetting("Debug", "StreamMemoryLimit", 10485760);
                if (attachment.Size>streamMemoryLimit) //Размер больше для вложений
                {
                    GenericArmGUI.showProgressForm("Подпись вложения " + attachment.FileName, -1);
                    Stream str = attachment.getFileStream();
                    try
                    {
                        RennefenLogger.info("Подписываем потоково файл " + attachment.FileName);
                        signFile(courierCert, cert, str, attachment.Id);
                    }
                    finally
                    {
                        if (str != null)
                        {
                            str.Dispose();
                        }
                    }
                    // The progress form is hidden only after a successful sign; if an exception is
                    // thrown it stays shown.
                    GenericArmGUI.hideProgressForm();
                }
                else
                {
                    signFile(courierCert, cert, attachment.getFile(), attachment.Id);
                }
            }
        }

        /// <summary>
        /// Отмена подписи документа
        /// </summary>
        /// <returns>true, если отмена подписания прошла успешно</returns>
        public bool unsign()
        {
            // Дефолтное поведение - удаляем все подписи, не занимаясь производными документами.
            DBHelper.execute("DELETE FROM DOC_SIGNATURES WHERE DS_DOC_ID=@param1", document.Id);
            return true;
        }
    }
}
