/*
 * Tests the invoice (СФ) document plugin against the shared SF service fixture. The tests cover
 * the actions offered by state and direction, the plugins chosen for an invoice, a clarification
 * request, processing a signed incoming invoice, and a round trip by MAIL with the counterparty.
 * invoice() inserts a document between the fixture's organisation f.A and counterparty 2AE-B-0002
 * directly into the database and file store. Answer documents are then found through
 * DOC_REL_DOC_ID pointing at the invoice. Dialogs are filled through User's onDialog callback.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.util;
using Xunit;

namespace Plugin019.Tests
{
    /// <summary>The invoice document's actions (SF_REQUEST_REPEAT, SF_REPEATREPET, SF_IMPORTKORR) and its format check.</summary>
    [Collection("sf")]
    public class SFDocTests
    {
        private readonly SFServiceFixture f;

        public SFDocTests(SFServiceFixture f) { this.f = f; }

        /// <summary>
        /// Builds an invoice in the given state, with the direction decided by incoming and its
        /// file content written to the store.
        /// </summary>
        private CourierDocument invoice(bool incoming, string state, string extState)
        {
            CourierEngine engine = Host.Engine;
            // Looks the counterparty up first, because Host.Abonent inserts new rows on every call
            // and the tests share one database.
            CourierAbonent b = CourierAbonent.get<CourierAbonent>("ABN_IDENTIFIER='2AE-B-0002' AND ABN_TYPE='КонтрагентСФ'") ?? Host.Abonent("КонтрагентСФ", "ООО Бета", "2AE-B-0002", "7702000002");
            var doc = new CourierDocument(engine.getDBConnection(), engine);
            // The GUID in the file name keeps every invoice's file distinct. For incoming, the
            // counterparty is the sender and A the receiver; for outgoing it is the other way
            // round.
            doc.init("СФ", "ON_SFAKT", "", "ON_SFAKT_" + TextUtils.getGUIDNoDashes() + ".xml", "Счет-фактура 15", incoming ? b.Id : f.A.Id, incoming ? f.A.Id : b.Id, state);
            doc.isIncoming = incoming;
            doc.insert();
            // A null extState leaves the extended state untouched.
            if (extState != null) doc.updateDocExtState(extState);
            engine.getFileStore().writeFile(doc.Id, doc.filename, Encoding.GetEncoding(1251).GetBytes(SFImportTests.Invoice("7702000002")));
            // Re-read so the test works with the fields as stored, including the extended state.
            return CourierDocument.get<CourierDocument>("DOC_ID=@param1", doc.Id);
        }

        [Fact]
        public void ActionsOfferedByStateAndDirection()
        {
            CourierPluginsManager pm = Host.Engine.PluginsManager;
            // SF_REQUEST_REPEAT is offered for a processed invoice only when it is incoming.
            Assert.True(pm.getDocPlugin(invoice(true, "PROCESSED", null)).isActionEnabled("SF_REQUEST_REPEAT"));
            Assert.False(pm.getDocPlugin(invoice(false, "PROCESSED", null)).isActionEnabled("SF_REQUEST_REPEAT"));
            // A sent invoice offers SF_REPEATREPET and SF_IMPORTKORR when its extended state is
            // need_repeatrepet, but not when it is delivered.
            IGenericArmDocumentPlugin sent = pm.getDocPlugin(invoice(false, "SENT", "need_repeatrepet"));
            Assert.True(sent.isActionEnabled("SF_REPEATREPET") && sent.isActionEnabled("SF_IMPORTKORR"));
            Assert.False(pm.getDocPlugin(invoice(false, "SENT", "delivered")).isActionEnabled("SF_REPEATREPET"));
            CourierDocument doc = invoice(true, "RECEIVED", null);
            // The three class names are joined so that one assert reports all of them.
            Assert.Equal("SFDocPlugin|CheckSFDocPlugin|SFSignDocPlugin", pm.getDocPlugin(doc).GetType().Name + "|" + pm.getCheckDocPlugin(doc).GetType().Name + "|" + pm.getSignDocPlugin(doc).GetType().Name);
        }

        [Fact]
        public void ClarificationRequestedForIncomingInvoice()
        {
            CourierDocument doc = invoice(true, "PROCESSED", null);
            // The dialog's first text box takes the reason, and OK confirms it.
            using (new User(d => { d.Controls.OfType<TextBox>().First().Text = "Неверная сумма"; d.DialogResult = DialogResult.OK; }))
                Assert.True(Host.Engine.PluginsManager.getDocPlugin(doc).performAction("SF_REQUEST_REPEAT"));
            // The new document is found by its link to the invoice; DOC_ID<> leaves out the
            // invoice itself.
            CourierDocument notice = CourierDocument.get<CourierDocument>("DOC_REL_DOC_ID=@param1 AND DOC_ID<>@param1", doc.Id);
            // The clarification notice goes back to the invoice's sender.
            Assert.Equal("DP_UVUTOCH|" + doc.senderAbnId, notice.Code + "|" + notice.receiverAbnId);
            string xml = Encoding.GetEncoding(1251).GetString(Host.Engine.getFileStore().readFile(notice.Id, notice.filename, true));
            Assert.Contains("Неверная сумма", xml);
            // The notice carries the invoice number from the invoice's content.
            Assert.Contains("НомСФ=\"15\"", xml);
        }

        [Fact]
        public void IncomingInvoiceProcessedWithItsSignatureCheckedAndReceiptWritten()
        {
            CourierEngine engine = Host.Engine;
            CourierDocument doc = invoice(true, "RECEIVED", null);
            byte[] content = Encoding.GetEncoding(1251).GetBytes(SFImportTests.Invoice("7702000002"));
            var cert = Host.MakeCert("CN=Петров Петр");
            // signFile is called by reflection with the content and the fresh certificate.
            byte[] sign = (byte[])Host.Call(engine.PluginsManager.getSignDocPlugin(doc), "signFile", content, cert);
            // The package holds the file and its signature, named with the .sgn1 suffix the plugin
            // reads.
            byte[] zip = ZipUtils.zipToMemory(new System.Collections.Generic.List<MemoryFile> { new MemoryFile(doc.filename, content), new MemoryFile(doc.filename + ".sgn1", sign) }, 5);

            using (var user = new User())
                Assert.True(engine.PluginsManager.getExchangeDocPlugin(doc).processIncoming(zip), user.All);
            doc = CourierDocument.get<CourierDocument>("DOC_ID=@param1", doc.Id);
            // The one signature stored is the one made with this certificate.
            Assert.Equal(cert.Thumbprint, doc.getSignatures().Single().CertThumbprint);
            CourierDocument receipt = CourierDocument.get<CourierDocument>("DOC_REL_DOC_ID=@param1 AND DOC_ID<>@param1", doc.Id);
            // The receipt is addressed to the invoice's sender.
            Assert.Equal("DP_IZVPOL_ON_SFAKT|" + doc.senderAbnId, receipt.Code + "|" + receipt.receiverAbnId);
            string xml = Encoding.GetEncoding(1251).GetString(engine.getFileStore().readFile(receipt.Id, receipt.filename, true));
            Assert.Contains("НомДок=\"15\"", xml);
            // the receipt is signed with the user's own key; the test user has none, so the invoice stays PROCESSED
            Assert.Equal("PROCESSED", doc.state);
        }

        [Fact]
        public void InvoicesByMail_RecipientInIdPol_ReceiptAndClarificationLinkedToThePartnersInvoice()
        {
            CourierEngine engine = Host.Engine;
            // The file name uses the IDPOL form for the invoice A imports and sends.
            string syncId, file = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "ON_SFAKT_IDPOL_2AE-A-0001_20261202_2.xml");
            // A dynamic helper acting on the service for counterparty 2AE-B-0002.
            dynamic b = f.Util("b", "pb");
            System.IO.File.WriteAllBytes(file, Encoding.GetEncoding(1251).GetBytes(SFImportTests.Invoice("7701000001")));
            // Import dialogs are confirmed with OK.
            using (var user = new User(d => d.DialogResult = DialogResult.OK))
                Assert.True(engine.PluginsManager.getImportDocPlugin("СФ", "ON_SFAKT", "").import(file), user.All);
            // The imported invoice is stored under a file name built from its content's sender and
            // recipient.
            CourierDocument sent = CourierDocument.get<CourierDocument>("DOC_FILENAME='ON_SFAKT_2AE-B-0002_2AE-A-0001_20261202_2.xml'");
            // the partner's invoice names its recipient in ИдПол (the later formats' name); MAIL receives and processes it (its receipt written)
            string xml = SFImportTests.Invoice("7702000002").Replace("ИдОтпр=\"2AE-A-0001\" ИдПок=\"2AE-B-0002\"", "ИдОтпр=\"2AE-B-0002\" ИдПол=\"2AE-A-0001\"");
            // Gives the partner's invoice its own file identifier, so it is not mistaken for A's.
            string guid = b.createDoc(Encoding.GetEncoding(1251).GetBytes(xml.Replace("2AE-B-0002_2AE-A-0001_20261201_1", "2AE-A-0001_2AE-B-0002_20261203_3")), new byte[] { 1 }, "");
            b.sendDoc(guid);
            using (var user = new User())
                Assert.True(engine.performAction("MAIL"), user.All);
            // This call only yields the sync point, so the later call returns just what arrives
            // after it.
            b.receiveDocList("", false, out syncId);
            CourierDocument doc = CourierDocument.get<CourierDocument>("DOC_GUID=@param1", guid);
            using (new User(d => { d.Controls.OfType<TextBox>().First().Text = "Неверная сумма"; d.DialogResult = DialogResult.OK; }))
                Assert.True(engine.PluginsManager.getDocPlugin(doc).performAction("SF_REQUEST_REPEAT"));
            // Ordered by DOC_ID: the receipt and the clarification linked to the received invoice.
            var answers = CourierDocument.getAll<CourierDocument>("DOC_REL_DOC_ID=@param1 AND DOC_ID<>@param1", "DOC_ID", doc.Id);
            // signed (the test user has no key of its own) and encrypted, as MAIL takes them
            foreach (CourierDocument d in answers.Concat(new[] { sent }))
            {
                DBHelper.execute("INSERT INTO DOC_SIGNATURES (DS_DOC_ID, DS_CERT_THUMB, DS_FLAGS, DS_FILE) VALUES (@param1, 'A1', 1024, @param2)", d.Id, new byte[] { 5, 6 });
                // CRYPTED is the state in which MAIL picks the documents up.
                d.updateDocState("CRYPTED");
            }

            using (var user = new User())
                Assert.True(engine.performAction("MAIL"), user.All);
            // the partner gets the receipt and the clarification with its invoice as their parent
            var got = ((System.Collections.IEnumerable)b.receiveDocList(syncId, false, out syncId)).Cast<dynamic>().Select(c => b.getDocInfo(c.docId)).Select(i => (string)(i.fileName + ".xml " + i.parent));
            // A's own invoice has no parent, and both answers name the partner's invoice GUID.
            // Both sides are sorted so order does not matter.
            Assert.Equal(new[] { sent.filename + " " }.Concat(answers.Select(d => d.filename + " " + guid)).OrderBy(n => n), got.OrderBy(n => n));
        }
    }
}
