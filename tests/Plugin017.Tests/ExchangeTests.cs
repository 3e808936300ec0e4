/*
 * Exercises the reconciliation client's mail exchange against a local SOED HTTP portal server,
 * with a fresh temp root and free port for each test. A typical test registers mailboxes for this
 * client and a partner, inserts the server abonent and the partner as a counterparty, and prepares
 * an invitation document. It then posts a partner's message directly to the portal with
 * SOEDHttpPortalClient and runs the MAIL action. Afterwards it checks the partner's mailbox folder
 * on disk and the documents created in the database. Other tests cover the mail check config
 * generated when no portal URL is set, and incoming agreement and error containers tied to the
 * invitation by exchange id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginSverka.documents;
using CourierPluginSverka.util;
using MelveLin.network;
using MelveLin.transport;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using SOEDHttpPortal;
using Xunit;

namespace Plugin017.Tests
{
    /// <summary>
    /// Mail exchange of a Sverka client over the SOED HTTP portal (the stand-in of stubs/SOEDHttpPortal on 127.0.0.1),
    /// by the host's MAIL tag.
    /// </summary>
    [Collection("host")]
    public class ExchangeTests
    {
        /// <summary>
        /// A mailbox address is an identifier plus Domain. The portal's user table, the message
        /// file names and the folder searched on disk are all built from these.
        /// </summary>
        private const string Me = Host.Me, Partner = "SV7702000002770201001", Domain = "@post-server.example";

        internal static int freePort()
        {
            // Port 0 lets the system choose a free loopback port, which is read back and released
            // so the portal server can bind it.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void MailExchange_SendsTheInvitationToThePartnersMailbox_ReceivesThePartnersMessage()
        {
            CourierEngine engine = Host.Engine;
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "plugin017-portal-" + Guid.NewGuid().ToString("N"))).FullName;
            // Portal accounts keyed by mailbox address, with their passwords. The partner's
            // account is used below to post a message as the partner.
            var users = new Dictionary<string, string> { { Me + Domain, "pwd" }, { Partner + Domain, "x" } };
            CourierAbonent org = engine.LocalOrganization;
            using (SOEDHttpPortalServer portal = new SOEDHttpPortalServer(root, freePort(), users))
            using (Host.AsSverkaClient())
            {
                engine.setSetting("SverkaParams", "SOEDHTTPPortalURL", portal.Url);
                // The server abonent's email lies in the same domain as the mailboxes registered
                // on the portal.
                new CourierAbonent(engine.getDBConnection()) { Name = "Сервер Сверки", type = "СверкаСервер", code = "SVERKA", email = "sverka" + Domain, subjectIdentifier = "SVERKA", extendedInfo = "<extInfo/>" }.insert();
                CourierAbonent partner = new CourierAbonent(engine.getDBConnection()) { Name = "ООО Контрагент", type = "СверкаКонтрагент", code = "7702000002", email = "", subjectIdentifier = Partner, extendedInfo = "<extInfo/>" };
                partner.insert();
                CourierEngine.setContragentInfoUpdateTime(partner); // its registration data were fetched from the portal just now

                CourierDocument inv = new CourierDocument(engine.getDBConnection(), engine);
                // An invitation from the organization to the partner in state CRYPTED. Its GUID
                // becomes the exchange id in the name of the file sent.
                inv.init("Сверка", "Приглашение", "1.0", "SVERKA_INVITATION_mail.xml", "Приглашение", org.Id, partner.Id, "CRYPTED");
                inv.GUID = "0a1b2c3d4e5f";
                inv.insert();
                byte[] container = Encoding.ASCII.GetBytes("encrypted container");
                // The file store entry named filename + .zip is what MAIL sends, and its bytes are
                // compared with the file found on the portal.
                engine.getFileStore().writeFile(inv.Id, inv.filename + ".zip", container);

                // The incoming name holds the prefix, sender, recipient and exchange id, then
                // three codes. In the container tests below, these codes match the exchange type,
                // transaction type and document type codes.
                string incoming = "SVERKA_" + Partner + "_" + Me + "_77aa_51_04_05.zip";
                string warning;
                // Posting as the partner puts a message in this client's mailbox before MAIL runs,
                // so one run both sends and receives.
                new SOEDHttpPortalClient { Url = portal.Url, Email = Partner + Domain, Password = "x" }
                    .PostMessage(incoming, "0a1b2c3d4e5f", Me + Domain, Encoding.ASCII.GetBytes("agreement container"), out warning);

                Courier.NET.GUI.CourierGUI.Instance.selectFolder("DRAFT");
                using (User user = new User())
                    Assert.True(engine.performAction("MAIL"));

                // The partner's mailbox folder is the lowercased identifier plus the domain. Among
                // its subfolders, the message folder is the one that holds meta.xml.
                string sent = Directory.GetDirectories(Path.Combine(root, Partner.ToLowerInvariant() + Domain)).Single(m => File.Exists(Path.Combine(m, "meta.xml")));
                // The sent name mirrors the incoming one, with sender and recipient swapped and
                // the invitation's GUID as the exchange id.
                Assert.Equal(container, File.ReadAllBytes(Path.Combine(sent, "SVERKA_" + Me + "_" + Partner + "_0a1b2c3d4e5f_51_01_01.zip")));
                Assert.Contains("Subject=\"SVERKA-приглашение-ПриглашениеИС\"", File.ReadAllText(Path.Combine(sent, "meta.xml")));
                CourierDocument got = CourierDocument.get<CourierDocument>("DOC_FILENAME=@param1", incoming);
                Assert.Equal(partner.Id, got.senderAbnId);
                // The received message is stored under its incoming name, with the partner as
                // sender and Согласие as its document code.
                Assert.Equal("Согласие", got.Code);
            }
        }

        [Fact]
        public void MailCheckConfig_WithNoPortalUrlSet_PointsAtThePortalOfTheMailServersHost()
        {
            CourierEngine engine = Host.Engine;
            // The current URL is kept so that the finally block can restore it for later tests.
            string url = engine.getSetting("SverkaParams", "SOEDHTTPPortalURL");
            using (Host.AsSverkaClient())
            {
                new CourierAbonent(engine.getDBConnection()) { Name = "Сервер Сверки", type = "СверкаСервер", code = "SVERKA", email = "sverka" + Domain, subjectIdentifier = "SVERKA", extendedInfo = "<extInfo/>" }.insert();
                engine.setSetting("SverkaParams", "SOEDHTTPPortalURL", "");
                try
                {
                    // The action plugin is looked up by class name and cast to
                    // StandardExchangeAction to reach its checkMailConfigXml document.
                    var action = (Courier.NET.standard_actions.StandardExchangeAction)engine.PluginsManager.getActionPlugin("CourierPluginSverka.actions.SverkaHttpExchangeAction");
                    action.checkMailConfigXml = new System.Xml.XmlDocument();
                    // Starting from an empty Accounts root leaves the Account that
                    // GENERATEAUTOCHECKXML adds as the only one to find.
                    action.checkMailConfigXml.LoadXml("<Accounts/>");
                    using (new User())
                        action.execute(engine, "GENERATEAUTOCHECKXML");
                    var account = (System.Xml.XmlElement)action.checkMailConfigXml.SelectSingleNode("/Accounts/Account[@Email='" + Me + Domain + "']");
                    Assert.Equal("http://post-server.example/SOEDHttpPortal", account.GetAttribute("Host"));
                }
                finally
                {
                    engine.setSetting("SverkaParams", "SOEDHTTPPortalURL", url);
                }
            }
        }

        /// <summary>A self-signed RSA certificate with its private key (the partner's signer)</summary>
        internal static X509Certificate2 makeCert(string subject)
        {
            var gen = new RsaKeyPairGenerator();
            gen.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            AsymmetricCipherKeyPair kp = gen.GenerateKeyPair();
            var cg = new X509V3CertificateGenerator();
            // The serial number comes from the current ticks, so certificates made in one run get
            // different serials.
            cg.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
            // Issuer and subject are the same name, and the certificate is signed with its own
            // private key, which makes it self-signed.
            cg.SetIssuerDN(new X509Name(subject));
            cg.SetSubjectDN(new X509Name(subject));
            // Validity starts a day back so the certificate is already valid when used, and it
            // ends thirty days ahead.
            cg.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            cg.SetNotAfter(DateTime.UtcNow.AddDays(30));
            cg.SetPublicKey(kp.Public);
            // Packing the key and certificate into a PKCS#12 store and loading it back yields an
            // X509Certificate2 that holds the private key. Exportable allows the key to be
            // exported again.
            var store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("k", new AsymmetricKeyEntry(kp.Private), new[] { new X509CertificateEntry(cg.Generate(new Asn1SignatureFactory("SHA256WITHRSA", kp.Private))) });
            var ms = new MemoryStream();
            store.Save(ms, "pw".ToCharArray(), new SecureRandom());
            return new X509Certificate2(ms.ToArray(), "pw", X509KeyStorageFlags.Exportable);
        }

        [Fact]
        public void ReceivedAgreementContainer_SignedByThePartner_ReachesItsPluginAndMovesTheInvitation()
        {
            CourierEngine engine = Host.Engine;
            const string partnerId = "SV7703000003770301001";
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "plugin017-portal-" + Guid.NewGuid().ToString("N"))).FullName;
            var users = new Dictionary<string, string> { { Me + Domain, "pwd" }, { partnerId + Domain, "x" } };
            using (SOEDHttpPortalServer portal = new SOEDHttpPortalServer(root, freePort(), users))
            using (Host.AsSverkaClient())
            {
                engine.setSetting("SverkaParams", "SOEDHTTPPortalURL", portal.Url);
                new CourierAbonent(engine.getDBConnection()) { Name = "Сервер Сверки", type = "СверкаСервер", code = "SVERKA", email = "sverka" + Domain, subjectIdentifier = "SVERKA", extendedInfo = "<extInfo/>" }.insert();
                CourierAbonent org = engine.LocalOrganization;
                CourierAbonent partner = new CourierAbonent(engine.getDBConnection()) { Name = "ООО Согласный", type = "СверкаКонтрагент", code = "7703000003", email = "", subjectIdentifier = partnerId, extendedInfo = "<extInfo/>" };
                partner.insert();
                CourierEngine.setContragentInfoUpdateTime(partner);
                X509Certificate2 cert = makeCert("CN=Петров Петр,O=Согласный");
                // The certificate is attached to the partner abonent, and the same certificate
                // signs the agreement below.
                partner.appendNewCert(cert, false, 1);
                string exchangeId = Guid.NewGuid().ToString("N");
                CourierDocument inv = new CourierDocument(engine.getDBConnection(), engine);
                inv.init("Сверка", "Приглашение", "1.0", "SVERKA_INVITATION_accept.xml", "Приглашение", org.Id, partner.Id, "SENT");
                inv.GUID = exchangeId;
                inv.insert();

                // The agreement XML is generated from the partner's and the organization's abonent
                // info, then wrapped as the main document named after its idFile.
                SverkaAgreementXmlDocument agreement = new SverkaAgreementXmlDocument { Sender = partner.getAbonentInfo(), Recipient = org.getAbonentInfo(), Comment = "Согласны" };
                agreement.generateXml();
                UniFormDocument main = new UniFormDocument { DocType = "уведомлениеОСогласии", DocTypeCode = "05", DocContent = agreement.getXmlContent(),
                    DocFileName = agreement.idFile + ".xml", OriginalDocFileName = agreement.idFile + ".xml" };
                // The main document is signed with the partner's certificate before it is added to
                // the container.
                main.signDoc(cert, "подписант");
                // The exchange id equals the invitation's GUID, which is what ties the received
                // container to that invitation.
                SverkaUniContainer container = new SverkaUniContainer { ExchangeId = exchangeId, ExchangeType = "СверкаСКонтрагентом", ExchangeTypeCode = "51",
                    TransactionType = "РезультатПриемаПриглашениеУС", TransactionTypeCode = "04",
                    Sender = new UniFormatAbonent(partnerId, "абонент"), Recipient = new UniFormatAbonent(org.code, "абонент") };
                container.addDocument(main);
                // Codes 51, 04 and 05 in the name repeat the container's exchange type,
                // transaction type and document type codes.
                string name = "SVERKA_" + partnerId + "_" + Me + "_" + exchangeId + "_51_04_05.zip";
                string warning;
                new SOEDHttpPortalClient { Url = portal.Url, Email = partnerId + Domain, Password = "x" }
                    .PostMessage(name, exchangeId, Me + Domain, container.createContainer(), out warning);

                engine.checkCertChain = false; // Cryptography/CheckCertChain: the partner's certificate is self-signed for the run
                try
                {
                    using (new User())
                        Assert.True(engine.performAction("MAIL"));
                }
                finally
                {
                    // The setting is restored even if MAIL throws, because the engine is shared
                    // across the collection.
                    engine.checkCertChain = true;
                }
                // The received document has the same GUID but a different id, and it must end up
                // PROCESSED. The invitation's external state must become ACCEPTED.
                Assert.Equal("PROCESSED", CourierDocument.get<CourierDocument>("DOC_GUID=@param1 AND DOC_ID<>@param2", exchangeId, inv.Id).state);
                Assert.Equal("ACCEPTED", CourierDocument.get<CourierDocument>("DOC_ID=@param1", inv.Id).extState);
            }
        }

        [Fact]
        public void ReceivedErrorContainer_IsKeptAsAnErrorDocument_AndTheInvitationSentIsMarkedRejected()
        {
            CourierEngine engine = Host.Engine;
            const string partnerId = "SV7703000004770301001";
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "plugin017-portal-" + Guid.NewGuid().ToString("N"))).FullName;
            var users = new Dictionary<string, string> { { Me + Domain, "pwd" }, { partnerId + Domain, "x" } };
            using (SOEDHttpPortalServer portal = new SOEDHttpPortalServer(root, freePort(), users))
            using (Host.AsSverkaClient())
            {
                engine.setSetting("SverkaParams", "SOEDHTTPPortalURL", portal.Url);
                new CourierAbonent(engine.getDBConnection()) { Name = "Сервер Сверки", type = "СверкаСервер", code = "SVERKA", email = "sverka" + Domain, subjectIdentifier = "SVERKA", extendedInfo = "<extInfo/>" }.insert();
                CourierAbonent partner = new CourierAbonent(engine.getDBConnection()) { Name = "ООО Ошибочный", type = "СверкаКонтрагент", code = "7703000004", email = "", subjectIdentifier = partnerId, extendedInfo = "<extInfo/>" };
                partner.insert();
                CourierEngine.setContragentInfoUpdateTime(partner);
                string exchangeId = Guid.NewGuid().ToString("N");
                CourierDocument inv = new CourierDocument(engine.getDBConnection(), engine);
                inv.init("Сверка", "Приглашение", "1.0", "SVERKA_INVITATION_error.xml", "Приглашение", engine.LocalOrganization.Id, partner.Id, "SENT");
                inv.GUID = exchangeId;
                inv.insert();

                // An error message is the container's only document, and its XML gives a
                // description and an error code.
                UniFormDocument main = new UniFormDocument { DocType = "сообщениеОбОшибке", DocTypeCode = "01", DocFileName = "error.xml", OriginalDocFileName = "error.xml",
                    DocContent = Encoding.UTF8.GetBytes("<ошибка><описание>Неверный формат приглашения</описание><кодОшибки>0100</кодОшибки></ошибка>") };
                SverkaUniContainer container = new SverkaUniContainer { ExchangeId = exchangeId, ExchangeType = "СообщениеОбОшибке", ExchangeTypeCode = "07",
                    TransactionType = "СообщениеОбОшибке", TransactionTypeCode = "01",
                    Sender = new UniFormatAbonent(partnerId, "абонент"), Recipient = new UniFormatAbonent(Me, "абонент") };
                container.addDocument(main);
                string warning;
                new SOEDHttpPortalClient { Url = portal.Url, Email = partnerId + Domain, Password = "x" }
                    .PostMessage("SVERKA_" + partnerId + "_" + Me + "_" + exchangeId + "_07_01_01.zip", exchangeId, Me + Domain, container.createContainer(), out warning);
                using (new User())
                    Assert.True(engine.performAction("MAIL"));

                CourierDocument error = CourierDocument.get<CourierDocument>("DOC_GUID=@param1 AND DOC_ID<>@param2", exchangeId, inv.Id);
                // The error is kept as a document coded Ошибка, with the text of the описание
                // element stored as a header.
                Assert.Equal(new[] { "Ошибка", "Неверный формат приглашения" }, new[] { error.Code, error.getXmlDocHeader(error.getDocumentXmlNode(), "описание") });
                // The invitation stays in place, and its history gains an ERROR entry stating that
                // the recipient rejected it.
                Assert.Contains(inv.getDocHistory(), h => h.alertLevel == "ERROR" && h.comment.Contains("отвергнут получателем"));
            }
        }
    }
}
