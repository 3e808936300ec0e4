/*
 * Base processing for incoming invoice-exchange documents and for the receipt notices sent back
 * for them. processIncoming unpacks the received zip and stores the main file. It records every
 * other entry as a detached signature, checked against the main file's GOST hash. It then parses
 * XML content, fills headers, runs a subclass hook and marks the document PROCESSED. When the
 * subclass asks for it, it also builds, stores and signs a receipt notice before marking the
 * document ANSWERED. Subclasses set codes and descriptions in init and override the virtual hooks;
 * their notice-filling hooks read the parsed document kept in DocumentXML.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Courier.NET.engine;
using MelveLin.engine;
using System.Windows.Forms;
using Courier.NET.DB;
using MelveLin.util;
using MelveLin.GUI;
using System.Xml;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using MelveLin.transport;
using System.IO;
using CourierPluginSF.standard_plugins.sf.doc;
using Courier.NET;
using Courier.NET.GUI;

namespace CourierPluginSF.standard_plugins.sf
{
    [CourierDocPlugin]
    public class ExchangeSFDocPlugin : DefaultExchangeDocPlugin
    {
        /// <summary>
        /// Shown as the description of incoming documents and in log lines; subclasses replace it
        /// in init.
        /// </summary>
        protected string DocDesc = "Подтверждение даты отправки";
        /// <summary>
        /// Document code given to the generated receipt notice.
        /// </summary>
        protected string confirmationTypeCode = "DP_IZVPOL_ON_SFAKT";
        /// <summary>
        /// Set by processIncoming when the main file is .xml; stays null when getXMLDocumentParser
        /// gives no parser.
        /// </summary>
        protected Document534Base DocumentXML = null;

        protected override void init()
        {
            this.docType="СФ";
        }

        protected override bool isConfirmNeeded(UniFormatContainer container)
        {
            return false;
        }

        protected override bool isServiceMessage(UniFormatContainer container)
        {
            return false;
        }

        protected override string generateDescriptionForIncoming(UniFormatContainer container)
        {
            return DocDesc;
        }

        /// <summary>
        /// Asks the subclass for an empty parser and fills it from the XML; with no parser the
        /// result is null and nothing is parsed.
        /// </summary>
        protected virtual Document534Base parseDocumentXML(XmlDocument xml)
        {
            Document534Base doc534= getXMLDocumentParser();
            if (doc534 == null) return null;
            doc534.parse(xml);
            return doc534;
        }

        /// <summary>
        /// The default has no parser, so plugins that don't override this keep DocumentXML null.
        /// </summary>
        protected virtual Document534Base getXMLDocumentParser()
        {
            return null;
        }

        /// <summary>
        /// Returns true once the document is stored and marked PROCESSED, even if building the
        /// receipt notice fails; any earlier exception marks the document PROCESSING_ERROR and
        /// returns false.
        /// </summary>
        public override bool processIncoming(byte[] content)
        {
            try
            {
                List<MemoryFile> files = ZipUtils.unzipToMemory(new System.IO.MemoryStream(content));

                // получаем документ
                byte[] docContent = MemoryFile.readMemoryFile(document.filename, files);
                // Each detached signature below is verified against this hash of the main file.
                byte[] hash = GOST94Hash.CalcGOST94(docContent);

                // сохраняем файл в filestore
                ICourierFilestore filestore = engine.getFileStore();

                filestore.writeFile(document.Id, document.filename, docContent);

                // пишем подписи в БД
                foreach (MemoryFile file in files)
                {
                    // Every zip entry other than the main file, matched ignoring case, is treated
                    // as a signature over it.
                    if (file.FileName.Equals(document.filename, StringComparison.OrdinalIgnoreCase)) continue;
                    byte[] sdata = file.Content;
                    try
                    {
                        // Выполняем проверку подписи
                        string certsig = "[ОШИБКА РАЗБОРА ЭП]";
                        string fiosig = "[ОШИБКА РАЗБОРА ЭП]";
                        try
                        {
                            System.Security.Cryptography.Pkcs.SignedCms cms;
                            CryptUtils.checkDetachedSignature(hash, sdata, out cms);
                            // Only the first signer's certificate supplies the thumbprint and the
                            // signer name.
                            System.Security.Cryptography.X509Certificates.X509Certificate2 cert = cms.SignerInfos[0].Certificate;
                            certsig = cert.Thumbprint;
                            Dictionary<string, string> m = ASN1Parser.parse(cert.Subject);
                            fiosig = ASN1Parser.getName(m);
                        }
                        catch (Exception pex)
                        {
                            RennefenLogger.warn("Ошибка разбора/проверки ЭП (пока предупреждение): "+pex.Message);
                        }

                        CourierSignature cs = new CourierSignature()
                        {
                            DocId = document.Id,
                            CertThumbprint = certsig,
                            Flags = AttrParam.FLAG_SIGNED1,
                            FIO = fiosig,
                            File = sdata
                        };
                        cs.insert();
                    }
                    catch (Exception ex)
                    {
                        // A failure to store one signature only shows a GUI warning; the loop
                        // moves on to the next file and processing continues.
                        CourierGUI.Instance.showWarningMessage("Ошибка разбора-внесения ЭП под входящим документом:\r\n" + ex.Message);
                    }
                }
                if (document.filename.ToLower().EndsWith(".xml"))
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, DTDs and external entities referenced by the received file
                    // are not fetched while loading.
                    doc.XmlResolver = null;
                    doc.Load(new System.IO.MemoryStream(docContent));
                    DocumentXML = parseDocumentXML(doc);
                    // The as-cast yields null when the parsed document is not an SFAKTDocument;
                    // the default fillXMLDocHeaders ignores its argument.
                    fillXMLDocHeaders(DocumentXML as SFAKTDocument);
                }
                // This hook runs before PROCESSED is set and before the notice is built. Links it
                // sets on the document, as ExchangeSFPDOPlugin does, are therefore already in
                // place when the notice copies relatedOriginalDocId.
                makeExtraActions(docContent);
                document.updateDocState("PROCESSED");

                // No container is at hand here, so null is passed; the overrides shown ignore the
                // argument.
                if (isConfirmNeeded(null))
                {
                    // На входящие запускаем задачу генерации квитанции/извещения
                    try
                    {
                        createConfirmation();

                        // не заморачиваемся с ожиданием "ANSWERED"
                        document.updateDocState("ANSWERED");
                    }
                    catch (Exception ex)
                    {
                        // A failed notice leaves the document PROCESSED and records the reason in
                        // its history and in errorMsgForIncoming; processIncoming still reports
                        // success.
                        document.addDocHistoryItem("WARN", "MAIL",
                            "Не удалось сформировать квитанцию: " + ex.Message);
                        this.errorMsgForIncoming += "Не удалось сформировать квитанцию/извещение: " + ex.Message + "\r\n";

                        RennefenLogger.error("Ошибка формирования квитанции/извещения", ex);
                    }
                }
                document.addDocHistoryItem("INFO", "MAIL",
                    "Документ успешно принят");
                return true;
            }
            catch (Exception ex)
            {
                document.addDocHistoryItem("ERROR", "MAIL",
                    "Ошибка обработки: " + ex.Message);
                document.updateDocState("PROCESSING_ERROR");
                RennefenLogger.error("Ошибка обработки", ex);
                return false;
            }
        }

        /// <summary>
        /// The default leaves the stored XML unchanged.
        /// </summary>
        protected virtual void fillXMLDocHeaders(SFAKTDocument sfakt)
        {

        }

        /// <summary>
        /// Builds the receipt notice as a new service document linked to the incoming one. It fills
        /// the SFIzvPolDocument, generates its XML, inserts the record and headers, stores the XML,
        /// signs it and marks it CRYPTED. Any exception propagates to processIncoming, which logs
        /// it as a failed notice.
        /// </summary>
        private void createConfirmation()
        {
            RennefenLogger.info("Создаем уведомление на " + document.filename + " " + document.docType + " " + document.Code + " " + document.version);

            CourierDocument confirmation = new CourierDocument(engine.getDBConnection(), engine);
            String confirmationFile = generateConfirmationName();

            SFIzvPolDocument izv = new SFIzvPolDocument();
            // The local organization goes in as Recipient and the incoming document's sender as
            // Sender; a sender of type СерверСФ is flagged as an EDO operator.
            izv.Recipient = fillSFUchastEDOInfo(engine.LocalOrganization);
            izv.Sender = fillSFAbonentInfo(document.sender);
            if (document.sender.type.Equals("СерверСФ")) izv.Sender.IsOperEDO = true;

            fillSignerInfo(izv);
            // Runs after the common fields are set, so subclasses can add invoice numbers and
            // dates from DocumentXML.
            fillExtraIvzInfo(izv);

            // Both names are stored without extension, e.g. a confirmation named
            // DP_IZVPOL_A_B_<date>_<guid>.xml gives idFile DP_IZVPOL_A_B_<date>_<guid>.
            izv.receivedFileName=Path.GetFileNameWithoutExtension(document.filename);
            izv.idFile=Path.GetFileNameWithoutExtension(confirmationFile);
            List<CourierSignature> signs = document.getSignatures();
            foreach (CourierSignature sign in signs)
            {
                // The raw bytes of each signature returned for the incoming document are embedded
                // in the notice.
                izv.receivedSignatures.Add(sign.File);
            }

            XmlDocument xc=izv.generateXml();

            // Passes the incoming document's receiver and sender abonent ids in that order; the
            // notice gets confirmationTypeCode as its code and starts in state CHECKED.
            confirmation.init("СФ", confirmationTypeCode, "", confirmationFile, "Извещение о получении",
                document.receiverAbnId, document.senderAbnId, "CHECKED");
            // relatedDocId points at the incoming document, and relatedOriginalDocId is copied
            // from it, tying the notice into the same chain.
            confirmation.relatedDocId = document.Id;

            confirmation.relatedOriginalDocId = document.relatedOriginalDocId;
            confirmation.isServiceMessage = true;
            confirmation.insert();

            XmlDocument headers = confirmation.generateXmlHeaders();
            confirmation.insertDocContentXML(headers);

            // сохраняем в filestore
            engine.Filestore.writeFile(confirmation.Id, confirmationFile, XmlUtil.getXmlByteArray(xc, Encoding.GetEncoding(1251), false));

            // подписываем
            ISignDocPlugin plugin = engine.PluginsManager.getSignDocPlugin(confirmation);
            // The sign plugin is chosen for the confirmation document and signs with the current
            // user's crypt certificate; only after that is the state set to CRYPTED.
            plugin.sign(engine.User.getCryptCert());

            confirmation.updateDocState("CRYPTED");
        }

        /// <summary>
        /// The default adds nothing; invoice subclasses copy numbers and dates here.
        /// </summary>
        protected virtual void fillExtraIvzInfo(SFIzvPolDocument izv)
        {

        }

        /// <summary>
        /// Fills the notice's signer from the local organization: INN comes from its code, KPP from
        /// its extended property, and position and name from its first crypting certificate. With
        /// no such certificate the indexing throws to the caller.
        /// </summary>
        public static void fillSignerInfo(SFIzvPolDocument izv)
        {
            CourierAbonent abn = CourierEngine.Instance.LocalOrganization;
            izv.Signer = new SFAbonentInfo()
            {
                inn = abn.code,
                kpp = abn.getExtProperty("КПП")
            };

            izv.Signer.fio = new AbonentInfo.FIO();
            izv.Signer.signerExtraInfo = new AbonentInfo.SignerExtraInfo();

            AbonentInfo.SignerExtraInfo extra = izv.Signer.signerExtraInfo;
            CourierCert cert=abn.getCertificatesForCrypting()[0];

            extra.position = cert.OwnerPosition;
            // The owner name is split on space, semicolon or comma into at most three parts, with
            // the last part keeping the rest: "Ivanov Ivan Petrovich Jr" gives Ivanov, Ivan and
            // "Petrovich Jr". Adjacent separators yield empty parts, so "Ivanov, Ivan" gives
            // Ivanov, an empty string and Ivan.
            String[] fio=cert.OwnerFIO.Split(" ;,".ToCharArray(), 3);
            // With fewer than three parts, the out-of-range index is swallowed and the names
            // already set are kept; "Ivanov Ivan" leaves middleName unset.
            try
            {
                AbonentInfo.FIO fioo = izv.Signer.fio;
                fioo.lastName = fio[0];
                fioo.firstName = fio[1];
                fioo.middleName = fio[2];
            } catch {}
        }

        /// <summary>
        /// Describes an abonent as an EDO participant. A 10-character code is taken as an
        /// organization with KPP and name. Any other length, e.g. 12, is taken as a person whose
        /// Name is split into last, first and middle names by the same rules as the signer's.
        /// </summary>
        public static SFUchastEDOInfo fillSFUchastEDOInfo(CourierAbonent abn)
        {
            SFUchastEDOInfo con = new SFUchastEDOInfo();
            con.inn = abn.code;
            con.SubjectIdentifier = abn.subjectIdentifier;
            if (abn.code.Length == 10)
            {
                con.kpp = abn.getExtProperty("КПП");
                con.name = abn.Name;
            }
            else
            {
                String[] fio = abn.Name.Split(" ;,".ToCharArray(), 3);
                con.fio = new AbonentInfo.FIO();
                try
                {
                    AbonentInfo.FIO fioo = con.fio;
                    fioo.lastName = fio[0];
                    fioo.firstName = fio[1];
                    fioo.middleName = fio[2];
                }
                catch { }
            }
            return con;
        }

        /// <summary>
        /// Same rules as fillSFUchastEDOInfo, but produces the SFAbonentInfo type used for the
        /// notice's Sender.
        /// </summary>
        public static SFAbonentInfo fillSFAbonentInfo(CourierAbonent abn)
        {
            SFAbonentInfo con = new SFAbonentInfo();
            con.inn = abn.code;
            con.subjectIdentifier = abn.subjectIdentifier;
            if (abn.code.Length == 10)
            {
                con.kpp = abn.getExtProperty("КПП");
                con.name = abn.Name;
            }
            else
            {
                String[] fio = abn.Name.Split(" ;,".ToCharArray(), 3);
                con.fio = new AbonentInfo.FIO();
                try
                {
                    AbonentInfo.FIO fioo = con.fio;
                    fioo.lastName = fio[0];
                    fioo.firstName = fio[1];
                    fioo.middleName = fio[2];
                }
                catch { }
            }
            return con;
        }


        /// <summary>
        /// Hook run on the raw main file after parsing and before the document is marked PROCESSED;
        /// the default does nothing.
        /// </summary>
        protected virtual void makeExtraActions(byte[] docContent)
        {

        }

        /// <summary>
        /// Name pattern is DP_IZVPOL_&lt;sender subject id&gt;_&lt;local subject
        /// id&gt;_&lt;yyyyMMdd&gt;_&lt;guid&gt;.xml; the GUID keeps names distinct when several
        /// notices go to the same sender on one day.
        /// </summary>
        private String generateConfirmationName()
        {
            return "DP_IZVPOL_" + document.sender.subjectIdentifier + "_" + engine.LocalOrganization.subjectIdentifier + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + Guid.NewGuid().ToString() + ".xml";
        }

    }
}
