/*
 * Imports invoice, act and free-form document files through the import plugins that the engine's
 * plugin manager returns for the "СФ" group and a document code. It then reads the stored
 * CourierDocument back by its file name and checks its code, description, recipient and headers.
 * Dialogs raised during import are answered by a User scope, which fills in fields and confirms
 * with OK. The free-form test creates the "КонтрагентСФ" counterparty abonent when it is missing,
 * with the buyer's identifier and INN from Invoice.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using Xunit;

namespace Plugin019.Tests
{
    /// <summary>Import of an invoice file (IMPORTSF СФ ON_SFAKT) with the counterparty checked on the SF service.</summary>
    [Collection("sf")]
    public class SFImportTests
    {
        private readonly SFServiceFixture f;

        /// <summary>
        /// xUnit passes in the shared fixture because the class belongs to the "sf" collection.
        /// </summary>
        public SFImportTests(SFServiceFixture f) { this.f = f; }

        /// <summary>
        /// Builds a windows-1251 ON_SFAKT invoice; only the seller's INN varies, while the buyer
        /// stays "ООО Бета", the name the import test expects as recipient.
        /// </summary>
        public static string Invoice(string sellerInn)
        {
            return "<?xml version=\"1.0\" encoding=\"windows-1251\"?>\r\n<Файл ИдФайл=\"ON_SFAKT_2AE-B-0002_2AE-A-0001_20261201_1\" ВерсФорм=\"5.01\" ВерсПрог=\"1.0\">" +
                "<СвУчДокОбор ИдОтпр=\"2AE-A-0001\" ИдПок=\"2AE-B-0002\" /><Документ КНД=\"1115101\"><СвСчФакт НомерСчФ=\"15\" ДатаСчФ=\"01.12.2026\" КодОКВ=\"643\">" +
                "<СвПрод><ИдСв><СвЮЛ НаимОрг=\"ООО Альфа\" ИННЮЛ=\"" + sellerInn + "\" КПП=\"770101001\" /></ИдСв></СвПрод>" +
                "<СвПокуп><ИдСв><СвЮЛ НаимОрг=\"ООО Бета\" ИННЮЛ=\"7702000002\" КПП=\"770201001\" /></ИдСв></СвПокуп></СвСчФакт></Документ></Файл>";
        }

        [Fact]
        public void InvoiceImportedForTheCounterpartyOfTheService()
        {
            // The file name repeats the ИдФайл attribute of Invoice and is later used to find the
            // stored document.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ON_SFAKT_2AE-B-0002_2AE-A-0001_20261201_1.xml");
            // The text is encoded in code page 1251 to match the encoding its XML declaration
            // names.
            File.WriteAllBytes(file, Encoding.GetEncoding(1251).GetBytes(Invoice("7701000001")));
            IImportDocPlugin import = Host.Engine.PluginsManager.getImportDocPlugin("СФ", "ON_SFAKT", "");
            // If the import fails, user.All becomes the assertion's failure message.
            using (var user = new User(d => d.DialogResult = DialogResult.OK))
                Assert.True(import.import(file), user.All);
            CourierDocument doc = CourierDocument.get<CourierDocument>("DOC_FILENAME=@param1", Path.GetFileName(file));
            // The recipient is the buyer (СвПокуп), not the seller whose INN was passed in.
            Assert.Equal("ON_SFAKT|Счета-фактуры|ООО Бета", doc.Code + "|" + doc.description + "|" + doc.getRecipient().Name);
            Assert.Equal("15", doc.getHeader("НомерСчФ"));
        }

        [Fact]
        public void ActImportFilterShowsTheActFilesOfTheLocalOrganisation()
        {
            // The act goes into its own "acts" folder, so the filter's file listing sees just this
            // file.
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "acts"), act = Path.Combine(dir, "ON_AKT_2AE-B-0002_2AE-A-0001_20261201_1.xml");
            Directory.CreateDirectory(dir);
            // Only the name matters for the filter, so the file is left empty.
            File.WriteAllText(act, "");
            IImportDocPlugin import = Host.Engine.PluginsManager.getImportDocPlugin("СФ", "ON_AKT", "");
            Assert.Equal("ImportSFActDocPlugin", import.GetType().Name);
            // Assert.Single fails unless the mask built from the plugin's dialog filter matches
            // exactly one file, the ON_AKT one.
            Assert.Equal(act, Assert.Single(Directory.GetFiles(dir, MelveLin.util.FileUtils.getMaskFromFilter(import.getFileDialogFilter()))));
        }

        [Fact]
        public void FreeFormDocumentImportedWithItsKindNumberAndSubject()
        {
            // The abonent is created only when missing, so repeated runs do not add duplicates.
            if (CourierAbonent.get<CourierAbonent>("ABN_IDENTIFIER='2AE-B-0002' AND ABN_TYPE='КонтрагентСФ'") == null)
                Host.Abonent("КонтрагентСФ", "ООО Бета", "2AE-B-0002", "7702000002");
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "akt_sverki.pdf");
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            IImportDocPlugin import = Host.Engine.PluginsManager.getImportDocPlugin("СФ", "UNFORMALIZEDDOC", "");
            // The dialog's fields are reached through dynamic; index 0 of DocTypeBox is the kind
            // stored as code "ACT", number 7 becomes the "Номер" header and the subject becomes
            // the description.
            using (new User(d => { dynamic form = d; form.DocTypeBox.SelectedIndex = 0; form.NumEdit.Text = "7"; form.SubjectEdit.Text = "Акт сверки"; d.DialogResult = DialogResult.OK; }))
                Assert.True(import.import(file));
            CourierDocument doc = CourierDocument.get<CourierDocument>("DOC_FILENAME='akt_sverki.pdf'");
            Assert.Equal("ACT|Акт сверки|ООО Бета|7", doc.Code + "|" + doc.description + "|" + doc.getRecipient().Name + "|" + doc.getHeader("Номер"));
            // The stored file must keep the three written bytes unchanged.
            Assert.Equal(new byte[] { 1, 2, 3 }, doc.getFile());
        }
    }
}
