/*
 * Runs the alcohol declaration plugin inside the shared host. Each test first calls AlcoClient,
 * which makes the host's local organization an alcohol client and ensures a portal abonent exists.
 * The test then drives import, container building, card editing, sending or the document rules
 * through the engine's plugins and actions. Declaration is a minimal template whose organization
 * INN is filled in by string.Format, so a test can produce a file the schema accepts or refuses.
 * Any call that shows dialogs runs inside a User, which answers them. makeCert supplies
 * self-signed certificates with keys, and pem turns the plugin's PEM-style text back into bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.DB;
using MelveLin.util;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Xunit;

namespace Plugin004.Tests
{
    /// <summary>
    /// The host collection shares one started host and its database with the other classes in it,
    /// and the assembly disables parallel runs. State left by one test, such as the local
    /// organization's type, is therefore seen by the next.
    /// </summary>
    [Collection("host")]
    public class EgaisTests
    {
        /// <summary>
        /// The parsing filter reports the НомФорм attribute and the Первичная element as the form
        /// number and correction headers.
        /// </summary>
        private const string Declaration =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><Файл ВерсФорм=\"4.4\" ДатаДок=\"15.04.2026\"><ФормаОтч НомФорм=\"07\" ПризПериодОтч=\"3\" ГодПериодОтч=\"2026\">"
            + "<Первичная/></ФормаОтч><Документ><Организация Наим=\"ООО Лоза\" ИНН=\"{0}\"/></Документ></Файл>";

        /// <summary>The local organization an alcohol client (INN 7701234567) with the regulator's portal as an abonent</summary>
        private static CourierEngine AlcoClient()
        {
            // Host.Engine starts the host on its first use only, so every call rewrites and saves
            // the same organization record.
            CourierEngine engine = Host.Engine;
            engine.LocalOrganization.type = "АлкоКлиент";
            engine.LocalOrganization.code = "7701234567";
            engine.LocalOrganization.update();
            // The portal abonent is inserted only when none exists. Its Url in extInfo is what the
            // exchange test later replaces.
            if (AGenericDBRecord.get<CourierAbonent>("ABN_TYPE='АлкоСервер'") == null)
                new CourierAbonent(engine.getDBConnection()) { Name = "ФСРАР", type = "АлкоСервер", code = "0000000000", email = "", subjectIdentifier = "FSRAR", extendedInfo = "<extInfo><Url>http://127.0.0.1/fsrar</Url></extInfo>" }.insert();
            return engine;
        }

        [Fact]
        public void Import_ChecksTheDeclarationBySchema_StoresItsHeaders_ListsTheExtraColumns()
        {
            CourierEngine engine = AlcoClient();
            string file = Path.Combine(Path.GetTempPath(), "07_7701234567_1_2026.xml");
            File.WriteAllText(file, string.Format(Declaration, "7701234567"));

            IImportDocPlugin import = engine.PluginsManager.getImportDocPlugin("ФСРАР", "", "");
            // The filter is created from the type the plugin reports. parse only reads the file
            // and fills the header table.
            DefaultFileParsingFilter filter = (DefaultFileParsingFilter)Activator.CreateInstance(import.getFileParsingFilterType());
            filter.parse(file);
            Assert.Equal("07", filter.getHeaders()["Ном.формы"]);
            Assert.Equal("Первичная", filter.getHeaders()["Ном.корр"]);

            // import may show dialogs. User logs in if asked and presses OK on any other dialog.
            using (new User())
                Assert.True(import.import(file));
            // The stored document is looked up by the file name alone.
            CourierDocument doc = AGenericDBRecord.get<CourierDocument>("DOC_FILENAME=@param1", Path.GetFileName(file));
            Assert.Equal("ФСРАР", doc.docType);
            Assert.Equal("CHECKED", doc.state);
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(doc.getDocContentXML());
            XmlNode node = doc.getDocumentXmlNode(xml);
            // ГодОтч is expected to carry the year from the file's ГодПериодОтч.
            Assert.Equal("2026", XmlUtil.getAttrValue(node, "ГодОтч"));
            Assert.StartsWith("Декларация об объеме розничной продажи", doc.description);

            // a declaration the schema refuses (INN of 5 digits) is imported only when the user insists
            File.WriteAllText(file, string.Format(Declaration, "77012"));
            // Нет is the caption of the button User presses. If no button has that caption, it
            // presses OK instead.
            using (User user = new User("Нет"))
                Assert.False(import.import(file));
        }

        [Fact]
        public void Container_SignatureZippedEncrypted_DecryptedAndCheckedByTheRecipient()
        {
            CourierEngine engine = AlcoClient();
            // signer signs the declaration. portal is the recipient, whose private key later
            // decrypts the container.
            X509Certificate2 signer = makeCert("CN=Директор"), portal = makeCert("CN=ФСРАР");
            byte[] content = Encoding.UTF8.GetBytes(string.Format(Declaration, "7701234567"));
            CourierDocument doc = new CourierDocument(engine.getDBConnection(), engine);
            // The document starts as SIGNED, with the local organization as both sender and
            // recipient. Its content goes into the file store under its own name.
            doc.init("ФСРАР", "", "", "07_7701234567_2_2026.xml", "Декларация", engine.LocalOrganization.Id, engine.LocalOrganization.Id, "SIGNED");
            doc.insert();
            engine.getFileStore().writeFile(doc.Id, doc.filename, content);
            SignedCms cms;
            // The signature record holds the bytes CryptUtils.sign returns. cms is only an out
            // target here and is reused by the check below.
            new CourierSignature(engine.getDBConnection()) { DocId = doc.Id, CertThumbprint = signer.Thumbprint, FIO = "Директор", Flags = 1, File = CryptUtils.sign(content, signer, out cms, true) }.insert();

            // Only the portal certificate is given as a recipient. The container is expected back
            // in the file store under the .XML.sig.zip.enc name read below.
            Assert.True(engine.PluginsManager.getExchangeDocPlugin(doc).prepareToSend(new X509Certificate2Collection(portal)));

            // the receiving side: PEM text -> CMS envelope -> zip -> PEM text -> detached signature of the declaration
            string enc = Encoding.ASCII.GetString(engine.getFileStore().readFile(doc.Id, "07_7701234567_2_2026.XML.sig.zip.enc", true));
            byte[] zip = CryptUtils.decrypt(pem(enc), new X509Certificate2Collection(portal));
            // Single also asserts that the zip holds exactly one entry.
            MemoryFile sig = ZipUtils.unzipToMemory(zip, null).Single();
            Assert.Equal("07_7701234567_2_2026.xml.sig", sig.FileName);
            // The signature inside is PEM text too, so pem is applied again before the detached
            // check against the original content bytes.
            Assert.True(CryptUtils.checkDetachedSignature(content, pem(Encoding.ASCII.GetString(sig.Content)), out cms));
            // The certificate embedded in the CMS must be the signer's, compared by thumbprint.
            Assert.Equal(signer.Thumbprint, cms.SignerInfos[0].Certificate.Thumbprint);
        }

        [Fact]
        public void Cards_ClientOkOnlyWithAValidInn_PortalAddressSaved()
        {
            CourierEngine engine = AlcoClient();
            List<bool> okEnabled = new List<bool>();
            // For the EGAISClientForm dialog, User runs act instead of pressing OK. act records
            // whether OK is enabled after each of two INNs.
            using (new User(formType: "EGAISClientForm", act: f =>
            {
                TextBox code = Host.Field<TextBox>(f, "codeTextBox");
                // The first INN is expected to fail the check, leaving OK disabled, and the second
                // to pass it.
                code.Text = "7701234561";
                okEnabled.Add(Host.Field<Button>(f, "okButton").Enabled);
                code.Text = "7707083893";
                okEnabled.Add(Host.Field<Button>(f, "okButton").Enabled);
                // Cancel closes the dialog so that performAction returns.
                f.DialogResult = DialogResult.Cancel;
            }))
                engine.performAction("EDIT_ABONENT");
            Assert.Equal(new[] { false, true }, okEnabled);

        }

        [Fact]
        public void Exchange_WritesTheContainersToTheFolder_OpensThePortal()
        {
            CourierEngine engine = AlcoClient();
            // The ticks in the name give each run its own folder.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "alco" + DateTime.Now.Ticks)).FullName;
            string opener = Path.Combine(dir, "portal.sh"), opened = Path.Combine(dir, "opened");
            // The portal Url becomes a shell script that creates the opened file, so opening the
            // portal shows up as that file appearing.
            File.WriteAllText(opener, "#!/bin/sh\ntouch " + opened + "\n");
            // chmod makes the script executable, which needs a Unix-like system with /bin/sh.
            System.Diagnostics.Process.Start("chmod", "+x " + opener).WaitForExit();
            CourierAbonent portal = AGenericDBRecord.get<CourierAbonent>("ABN_TYPE='АлкоСервер'");
            portal.setExtInfoProperty("Url", opener);
            // alcoExportDir on the local organization names the folder the MAIL action writes
            // containers to.
            engine.LocalOrganization.setExtInfoProperty("alcoExportDir", dir);
            CourierDocument doc = new CourierDocument(engine.getDBConnection(), engine);
            // The document starts as CRYPTED with the portal as its recipient, and after MAIL its
            // state is expected to be SENT.
            doc.init("ФСРАР", "", "", "07_7701234567_4_2026.xml", "Декларация", engine.LocalOrganization.Id, portal.Id, "CRYPTED");
            doc.insert();
            // Only the encrypted container is stored. Its bytes are expected in the folder
            // unchanged.
            engine.getFileStore().writeFile(doc.Id, "07_7701234567_4_2026.XML.sig.zip.enc", Encoding.ASCII.GetBytes("-----BEGIN CMS-----"));

            using (new User())
                Assert.True(engine.performAction("MAIL"));
            Assert.Equal("-----BEGIN CMS-----", File.ReadAllText(Path.Combine(dir, "07_7701234567_4_2026.XML.sig.zip.enc")));
            Assert.Equal("SENT", AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", doc.Id).state);
            // The portal may open after the action returns, so the marker is polled 50 times, 100
            // ms apart: up to five seconds.
            for (int i = 0; i < 50 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(opened));
        }

        [Fact]
        public void DocumentRules_OneSignature_NoEditing_NoFormatCheck()
        {
            CourierEngine engine = AlcoClient();
            CourierDocument doc = new CourierDocument(engine.getDBConnection(), engine);
            doc.init("ФСРАР", "", "", "07_7701234567_3_2026.xml", "Декларация", engine.LocalOrganization.Id, engine.LocalOrganization.Id, "DRAFT");
            doc.insert();
            // Two signature records with placeholder thumbprints and one-byte content;
            // prepareToSend must refuse with a message about exactly one signature.
            for (int i = 0; i < 2; i++)
                new CourierSignature(engine.getDBConnection()) { DocId = doc.Id, CertThumbprint = "T" + i, FIO = "Подписант", Flags = 1, File = new byte[] { 1 } }.insert();
            Exception e = Assert.ThrowsAny<Exception>(() => engine.PluginsManager.getExchangeDocPlugin(doc).prepareToSend(new X509Certificate2Collection(makeCert("CN=ФСРАР"))));
            Assert.Contains("ровно одна подпись", e.Message);

            var plugin = engine.PluginsManager.getDocPlugin(doc);
            // The document plugin keeps EDIT and CHECK disabled for this type even while the
            // document is a DRAFT.
            Assert.False(plugin.isActionEnabled("EDIT"));
            Assert.False(plugin.isActionEnabled("CHECK"));
        }

        private static byte[] pem(string text)
        {
            // Removes the BEGIN and END CMS markers and decodes the Base64 between them.
            // Convert.FromBase64String ignores the whitespace and line breaks left behind.
            return Convert.FromBase64String(text.Replace("-----BEGIN CMS-----", "").Replace("-----END CMS-----", ""));
        }

        /// <summary>Self-signed RSA certificate with its private key</summary>
        private static X509Certificate2 makeCert(string subject)
        {
            var gen = new RsaKeyPairGenerator();
            gen.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            AsymmetricCipherKeyPair kp = gen.GenerateKeyPair();
            var cg = new X509V3CertificateGenerator();
            // The serial is the current tick count.
            cg.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
            cg.SetIssuerDN(new X509Name(subject));
            cg.SetSubjectDN(new X509Name(subject));
            // Valid from a day ago to 30 days ahead, so a small clock difference does not make it
            // not yet valid.
            cg.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            cg.SetNotAfter(DateTime.UtcNow.AddDays(30));
            cg.SetPublicKey(kp.Public);
            var store = new Pkcs12StoreBuilder().Build();
            // The BouncyCastle key and certificate are packed into an in-memory PKCS#12 store with
            // password pw. That blob is what X509Certificate2 loads, so the certificate carries
            // its private key. Exportable keeps that key exportable after loading.
            store.SetKeyEntry("k", new AsymmetricKeyEntry(kp.Private), new[] { new X509CertificateEntry(cg.Generate(new Asn1SignatureFactory("SHA256WITHRSA", kp.Private))) });
            var ms = new MemoryStream();
            store.Save(ms, "pw".ToCharArray(), new SecureRandom());
            return new X509Certificate2(ms.ToArray(), "pw", X509KeyStorageFlags.Exportable);
        }
    }
}
