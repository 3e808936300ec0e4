/*
 * Covers the employment-centre letter plugin piece by piece. It checks which classes the host
 * resolves for letters and cards, creates and edits a letter through its form, and packs an
 * encrypted container for a centre. It shows service documents and confirmations as HTML pages and
 * decides when REPLY is offered. It also parses exchange file names and subjects, and lists, reads
 * and removes messages through a folder client. Most documents come from the letter helper, which
 * addresses a letter from and to the local organisation in a given state and direction.
 */
using System;
using System.IO;
using System.Linq;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.util;
using Plugin019.Tests;
using Xunit;

namespace Plugin025.Tests
{
    public class CZNTests
    {
        private static CourierDocument letter(bool incoming, string state)
        {
            CourierEngine engine = Host.Engine;
            var doc = new CourierDocument(engine.getDBConnection(), engine);
            // A GUID file name keeps letters from different tests apart in the shared file store.
            doc.init("ЦЗН_письмо", "письмо", "", TextUtils.getGUIDNoDashes() + ".txt", "Письмо", engine.LocalOrganization.Id, engine.LocalOrganization.Id, state);
            doc.isIncoming = incoming;
            doc.insert();
            return doc;
        }

        [Fact]
        public void HostLoadsTheLetterPluginsAndTheCards()
        {
            CourierPluginsManager pm = Host.Engine.PluginsManager;
            CourierDocument doc = letter(false, "DRAFT");
            Assert.Equal("CZNLetterDocPlugin", pm.getDocPlugin(doc).GetType().Name);
            Assert.Equal("CZNSignDocPlugin", pm.getSignDocPlugin(doc).GetType().Name);
            Assert.Equal("CZNCheckLetterDocPlugin", pm.getCheckDocPlugin(doc).GetType().Name);
            Assert.NotNull(pm.getActionPlugin("CourierPluginCZN.actions.CZNHttpPortalExchangeAction"));
            Assert.NotNull(pm.getActionPlugin("CourierPluginCZN.actions.CZNFileExchangeAction"));
            foreach (var card in new[] { new[] { "ЦЗН", "CZNForm" }, new[] { "КлиентЦЗН", "CZNClientForm" } })
                using (var form = (System.Windows.Forms.Form)pm.getAbonentEditFormPlugin(new CourierAbonent { type = card[0] }))
                    Assert.Equal(card[1], form.GetType().Name);
        }

        [Fact]
        public void Letter_CreatedFromTheFormAndEdited()
        {
            CourierEngine engine = Host.Engine;
            Host.Abonent("ЦЗН", "ЦЗН округа", "CZN05", "CZN05");
            ICreateDocPlugin create = engine.PluginsManager.getCreateDocPlugin("ЦЗН_письмо", "письмо", "");
            int? id;
            // The form callback picks the first recipient, sets subject and text, and sets
            // DialogResult OK to close the form as if confirmed. The recipient must come out as a
            // ЦЗН, like the abonent added just above.
            using (new User(f => { dynamic form = f; form.RcptBox.SelectedIndex = 0; form.SubjectBox.Text = "Вакансии"; form.MsgTextBox.Text = "Список вакансий"; f.DialogResult = System.Windows.Forms.DialogResult.OK; }))
                id = create.createDoc("ЦЗН_письмо", "письмо", "", null);
            CourierDocument doc = CourierDocument.get<CourierDocument>("DOC_ID=@param1", id.Value);
            Assert.Equal("CHECKED|Вакансии|ЦЗН", doc.state + "|" + doc.description + "|" + doc.getRecipient().type);
            // The letter text is stored in Windows-1251, so it is decoded with code page 1251 to
            // compare.
            Assert.Equal("Список вакансий", System.Text.Encoding.GetEncoding(1251).GetString(doc.getFile()));
            // The subject also goes into the letter's XML content as a тема element.
            Assert.Contains("<тема>Вакансии</тема>", doc.getDocContentXML());

            IEditDocPlugin edit = engine.PluginsManager.getEditDocPlugin(doc);
            // Editing changes only the subject. The new subject becomes the document's
            // description.
            using (new User(f => { dynamic form = f; form.SubjectBox.Text = "Вакансии на май"; f.DialogResult = System.Windows.Forms.DialogResult.OK; }))
                Assert.True(edit.edit());
            Assert.Equal("Вакансии на май", CourierDocument.get<CourierDocument>("DOC_ID=@param1", doc.Id).description);
        }

        [Fact]
        public void Letter_PackedForTheCentreEncryptedWithItsDescription()
        {
            CourierEngine engine = Host.Engine;
            CourierAbonent czn = Host.Abonent("ЦЗН", "ЦЗН 6", "CZN06", "CZN06");
            Host.Abonent("Сервер CSCP", "Сервер ЦЗН 6", "SRV6", "SRV6");
            CourierDocument doc = letter(false, "SIGNED");
            doc.receiverAbnId = czn.Id;
            doc.description = "Вакансии";
            doc.GUID = TextUtils.getGUIDNoDashes();
            doc.update();
            engine.getFileStore().writeFile(doc.Id, doc.filename, System.Text.Encoding.GetEncoding(1251).GetBytes("Список вакансий"));

            var cert = Host.MakeCert("CN=ЦЗН 6");
            // The exchange plugin's prepareContainer is called with the centre's certificate,
            // which the container encrypts for.
            var container = (MelveLin.transport.UniFormatContainer)Host.Call(engine.PluginsManager.getExchangeDocPlugin(doc), "prepareContainer",
                new System.Security.Cryptography.X509Certificates.X509Certificate2Collection(cert));
            // The container is addressed to the centre's identifier, with exchange type письмо and
            // the letter's GUID as exchange id.
            Assert.Equal("CZN06|письмо|" + doc.GUID, container.Recipient.subjectIdentifier + "|" + container.ExchangeType + "|" + container.ExchangeId);
            MelveLin.transport.UniFormDocument main = container.Docs.Single(d => d.DocType == "письмо");
            Assert.True(main.Crypted);
            // The main document is decrypted first and then decompressed, which restores the
            // original 1251 text.
            main.decrypt(new System.Security.Cryptography.X509Certificates.X509Certificate2Collection(cert));
            main.decompress();
            Assert.Equal("Список вакансий", System.Text.Encoding.GetEncoding(1251).GetString(main.DocContent));
            // The container's other document is the description, holding the subject in 1251.
            Assert.Contains("<тема>Вакансии</тема>", System.Text.Encoding.GetEncoding(1251).GetString(container.Docs.Single(d => d.DocType != "письмо").DocContent));
        }

        [Fact]
        public void ServiceDocument_ShownThroughItsPrintForm()
        {
            CourierEngine engine = Host.Engine;
            var doc = new CourierDocument(engine.getDBConnection(), engine);
            string name = "err_" + TextUtils.getGUIDNoDashes();
            // Code 5_1 is an incoming service document. Viewing it must render its XML into an
            // HTML print form.
            doc.init("ЦЗН_письмо_IN", "5_1", "", name + ".xml", "Ошибка обработки", engine.LocalOrganization.Id, engine.LocalOrganization.Id, "RECEIVED");
            doc.insert();
            engine.getFileStore().writeFile(doc.Id, doc.filename, System.Text.Encoding.UTF8.GetBytes("<уведомлениеОбОшибке><описание>Пакет не расшифрован</описание></уведомлениеОбОшибке>"));
            IEditDocPlugin view = engine.PluginsManager.getEditDocPlugin(doc);
            Assert.Equal("CZNEditDocPlugin", view.GetType().Name);
            using (new User())
                view.view();
            string page = Directory.GetFiles(MelveLin.engine.GenericArmEngine.TempPath, name + "_*.htm").Single();
            Assert.Contains("Пакет не расшифрован", File.ReadAllText(page));
        }

        [Fact]
        public void Confirmation_ShownWhenItsOriginalIsMissing()
        {
            CourierEngine engine = Host.Engine;
            var doc = new CourierDocument(engine.getDBConnection(), engine);
            string name = "conf_" + TextUtils.getGUIDNoDashes();
            doc.init("ЦЗН_письмо_IN", "1_1", "", name + ".xml", "Подтверждение", engine.LocalOrganization.Id, engine.LocalOrganization.Id, "RECEIVED");
            // Both related ids point to 999999 instead of a document the test made, so the view
            // has to render the confirmation without its original.
            doc.relatedDocId = doc.relatedOriginalDocId = 999999;
            doc.insert();
            engine.getFileStore().writeFile(doc.Id, doc.filename, System.Text.Encoding.UTF8.GetBytes("<подтверждение><подтверждениеОператора>Пакет принят</подтверждениеОператора></подтверждение>"));
            using (new User())
                engine.PluginsManager.getEditDocPlugin(doc).view();
            Assert.Contains("Пакет принят", File.ReadAllText(Directory.GetFiles(MelveLin.engine.GenericArmEngine.TempPath, name + "_*.htm").Single()));
        }

        [Fact]
        public void Letter_ReplyOfferedOnlyForIncomingWithoutError()
        {
            CourierPluginsManager pm = Host.Engine.PluginsManager;
            // Only an incoming letter received without error offers REPLY. An incoming letter in
            // PROCESSING_ERROR and an outgoing sent letter do not.
            Assert.True(pm.getDocPlugin(letter(true, "RECEIVED")).isActionEnabled("REPLY"));
            Assert.False(pm.getDocPlugin(letter(true, "PROCESSING_ERROR")).isActionEnabled("REPLY"));
            Assert.False(pm.getDocPlugin(letter(false, "SENT")).isActionEnabled("REPLY"));
        }

        [Fact]
        public void FileName_PartsReadAndSubjectMadeFromThem()
        {
            dynamic p = Host.Create("CourierPluginCZN.util.CZNFilenameParser");
            // The name parts are prefix, sender, recipient, exchange id, exchange type code and
            // transaction type code, in that order.
            p.parse("CZN_1027700000001_CZN01_ab12cd_1_2.zip");
            Assert.Equal("1027700000001|CZN01|ab12cd|1|2", p.SenderId + "|" + p.RecipientId + "|" + p.ExchangeId + "|" + p.ExchangeTypeCode + "|" + p.TransactionTypeCode);
            // Names with another prefix, or with too few parts, are rejected with an exception.
            Assert.ThrowsAny<Exception>(() => p.parse("SVERKA_1_2_ab12cd_1_1.zip"));
            Assert.ThrowsAny<Exception>(() => p.parse("CZN_1_2_ab12cd_1.zip"));

            Type refs = Host.Engine.PluginsManager.findType("CourierPluginCZN.util.CZNReferences");
            // getSubject is static, so it is called by reflection on the type found in the plugin.
            // The second argument is the incoming flag.
            Func<string, bool, string> subject = (n, i) => (string)refs.GetMethod("getSubject").Invoke(null, new object[] { n, i });
            // Incoming transaction 1 yields a letter from the sender. Outgoing transaction 2
            // yields a receipt notice for the recipient. A name that does not parse keeps the name
            // without .zip.
            Assert.Equal("ЦЗН: Письмо от 1027700000001", subject("CZN_1027700000001_CZN01_ab12cd_1_1.zip", true));
            Assert.Equal("ЦЗН: Извещение о получении письма для CZN01", subject("CZN_1027700000001_CZN01_ab12cd_1_2.zip", false));
            Assert.Equal("ЦЗН: report", subject("report.zip", true));
        }

        [Fact]
        public void FolderExchange_MessagePostedIntoOneFolderIsListedReadAndRemovedFromTheOther()
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cznfolder");
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            dynamic client = Host.Create("CourierPluginCZN.util.CZNFileExchangeClient");
            // Out and In are the same folder, so a posted message is at once visible to the
            // listing side.
            client.OutDir = dir;
            client.InDir = dir;
            string warn;
            client.PostMessage("CZN_1027700000001_CZN01_ab12cd_1_1.zip", "ab12cd", "czn@localhost", new byte[] { 7, 8 }, out warn);
            // A .reg companion file and an unrelated other.zip are added beside the posted
            // message. Only the CZN name is listed.
            File.WriteAllText(Path.Combine(dir, "CZN_1027700000001_CZN01_ab12cd_1_1.zip.reg"), "<reg/>");
            File.WriteAllText(Path.Combine(dir, "other.zip"), "");

            dynamic list = client.GetMessageList(false);
            Assert.Equal(1, list.Count);
            // The listed Id is the sender part of the file name, 1027700000001.
            Assert.Equal("1027700000001", list[0].Id);
            Assert.Equal(new byte[] { 7, 8 }, (byte[])client.getMessage(list[0].Id, list[0].Filename, 0));
            Assert.NotNull(client.getRegistration(list[0].Id, list[0].Filename));
            client.MarkMessageRead(list[0].Id, list[0].Filename);
            // Marking the message read removes both the message and its .reg file, leaving only
            // other.zip.
            Assert.Equal(new[] { "other.zip" }, Directory.GetFiles(dir).Select(Path.GetFileName).ToArray());
        }
    }
}
