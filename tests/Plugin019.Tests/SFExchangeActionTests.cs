using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using ICSharpCode.SharpZipLib.Zip;
using MelveLin.util;
using Xunit;

namespace Plugin019.Tests
{
    /// <summary>
    /// The web exchange (SFWebExchangeAction, the MAIL action of a КлиентСФ) with its progress window, sending and
    /// receiving through the SF service stand-in.
    /// </summary>
    [Collection("sf")]
    public class SFExchangeActionTests
    {
        private readonly SFServiceFixture f;

        public SFExchangeActionTests(SFServiceFixture f) { this.f = f; }

        /// <summary>
        /// A new action, bound to the account and its own progress window, for every call.
        /// </summary>
        private static object exchangeAction(CourierAbonent account)
        {
            return Host.ExchangeAction("CourierPluginSF.standard_plugins.sf.SFWebExchangeAction", account);
        }

        private static object call(object o, string name, params object[] args)
        {
            return Host.Call(o, name, args);
        }

        /// <summary>
        /// Files ending in .xml become ON_SFAKT invoices and anything else an ACT. The header Номер
        /// and the signature row make the document ready to send.
        /// </summary>
        private CourierDocument outgoing(CourierAbonent recipient, string filename, byte[] content)
        {
            CourierEngine engine = Host.Engine;
            var doc = new CourierDocument(engine.getDBConnection(), engine);
            doc.init("СФ", filename.EndsWith(".xml") ? "ON_SFAKT" : "ACT", "", filename, "Акт сверки", f.A.Id, recipient.Id, "SIGNED");
            doc.insert();
            engine.getFileStore().writeFile(doc.Id, doc.filename, content);
            DBHelper.execute("INSERT INTO DOC_HEADERS (HEADER_DOC_ID, HEADER_NAME, HEADER_VALUE) VALUES (@param1, 'Номер', '15')", doc.Id);
            DBHelper.execute("INSERT INTO DOC_SIGNATURES (DS_DOC_ID, DS_CERT_THUMB, DS_FLAGS, DS_FILE) VALUES (@param1, 'A1', 1024, @param2)", doc.Id, new byte[] { 5, 6 });
            return doc;
        }

        /// <summary>
        /// All history comments of one document, joined by newlines, for Contains checks.
        /// </summary>
        private static string history(int docId)
        {
            return string.Join("\n", DBHelper.executeQuery("SELECT DH_COMMENT FROM DOC_HISTORY WHERE DH_DOC_ID=@param1", docId).Select(r => r["DH_COMMENT"].ToString()));
        }

        [Fact]
        public void DocumentSentToServiceAndAnswerReceivedWithItsSignature()
        {
            CourierEngine engine = Host.Engine;
            byte[] content = Encoding.UTF8.GetBytes("акт сверки взаиморасчетов");
            CourierAbonent b = Host.Abonent("КонтрагентСФ", "ООО Бета", "2AE-B-0002", "7702000002");
            CourierDocument doc = outgoing(b, "akt15.pdf", content);
            using (new User())
                Assert.True((bool)call(exchangeAction(f.A), "transferOutcomingDocuments", new List<CourierDocument> { doc }));
            doc = CourierDocument.get<CourierDocument>("DOC_ID=@param1", doc.Id);
            Assert.Equal("SENT", doc.state);

            // the counterparty reads it on the service and answers
            dynamic bUtil = f.Util("b", "pb");
            // The service holds exactly the bytes that were sent.
            Assert.Equal(content, (byte[])bUtil.getDocContent(doc.GUID));
            string answer = bUtil.createRawDoc("2AE-A-0001", "otvet.txt", "7", new DateTime(2026, 12, 2), "Ответ на акт", "Согласны", "NOTE", new byte[] { 1 }, new byte[] { 2 });
            bUtil.sendDoc(answer);

            using (new User())
                Assert.True((bool)call(exchangeAction(f.A), "receiveMail"));
            CourierDocument got = CourierDocument.get<CourierDocument>("DOC_GUID=@param1", answer);
            Assert.True(got.isIncoming);
            // The description combines the answer's number "7" and its title.
            Assert.Equal("Документ №7: Ответ на акт", got.description);
            Assert.Equal("ООО Бета", got.getSender().Name);
            // The received document is stored as a zip under its file name plus ".zip", holding
            // the content and its .sgn1 signature.
            var zip = new ZipFile(new MemoryStream(engine.getFileStore().readFile(got.Id, got.filename + ".zip", true)));
            Assert.Equal(new[] { "otvet.txt", "otvet.txt.sgn1" }, zip.Cast<ZipEntry>().Select(e => e.Name).ToArray());
        }

        [Fact]
        public void ErrorAnswerOfServiceGoesIntoDocumentHistory()
        {
            CourierAbonent b = CourierAbonent.get<CourierAbonent>("ABN_IDENTIFIER='2AE-B-0002' AND ABN_TYPE='КонтрагентСФ'") ?? Host.Abonent("КонтрагентСФ", "ООО Бета", "2AE-B-0002", "7702000002");
            // The content names 2AE-C-0003 as sender, not A's 2AE-A-0001, so the service refuses
            // it.
            byte[] xml = Encoding.UTF8.GetBytes("<Файл ИдФайл=\"ON_SFAKT_2AE-B-0002_2AE-C-0003_1\"><СвУчДокОбор ИдОтпр=\"2AE-C-0003\" ИдПок=\"2AE-B-0002\"/></Файл>");
            CourierDocument doc = outgoing(b, "ON_SFAKT_2AE-B-0002_2AE-C-0003_1.xml", xml);
            using (var user = new User())
                call(exchangeAction(f.A), "transferOutcomingDocuments", new List<CourierDocument> { doc });
            Assert.Contains("Ошибка отправки через портал (попробуйте позже): Идентификатор отправителя 2AE-C-0003 не совпадает с идентификатором организации 2AE-A-0001", history(doc.Id));
            // The document stays SIGNED, so a later exchange sends it again.
            Assert.Equal("SIGNED", CourierDocument.get<CourierDocument>("DOC_ID=@param1", doc.Id).state);
        }

        [Fact]
        public void DocumentNotReceivedWhenTheUserStopsIsReceivedNextTime()
        {
            dynamic bUtil = f.Util("b", "pb");
            string guid = bUtil.createRawDoc("2AE-A-0001", "akt16.txt", "16", new DateTime(2026, 12, 3), "Акт", "", "ACT", new byte[] { 1 }, new byte[] { 2 });
            bUtil.sendDoc(guid);
            // the service fails to give the content; the user answers the error without retrying
            string content = Path.Combine(f.Dir, "docs", guid, "content");
            // Moving the content file away makes the service fail to deliver it; it is laid out
            // under docs/<guid>/content in the fixture's folder.
            File.Move(content, content + ".off");
            using (var user = new User())
                call(exchangeAction(f.A), "receiveMail");
            // With the content back, the next run must pick up the document the stopped run left.
            File.Move(content + ".off", content);
            using (var user = new User())
                Assert.True((bool)call(exchangeAction(f.A), "receiveMail"), user.All);
            Assert.NotNull(CourierDocument.get<CourierDocument>("DOC_GUID=@param1", guid));
        }
    }
}
