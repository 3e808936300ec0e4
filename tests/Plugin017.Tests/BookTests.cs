/*
 * Runs the reconciliation plugin's purchase-book features end to end. One helper writes a
 * windows-1251 book file from compact row strings, and another imports that file through the
 * registered import plugin. Each test then calls one document action (compare books, report,
 * finish, invite, or compare with extracts) and parses the protocol or report it stores. Dialogs
 * opened by the actions are handled by User objects, which are given a reply, and sometimes a
 * callback that fills the named form and closes it. The book file names are randomized, so records
 * found by name or by relation stay apart across the tests of the shared host collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginSverka;
using CourierPluginSverka.documents;
using CourierPluginSverka.util;
using MelveLin.DB;
using Xunit;

namespace Plugin017.Tests
{
    /// <summary>Purchase books made for the run, imported and worked on through the plugins the host registers</summary>
    [Collection("host")]
    public class BookTests
    {
        /// <summary>
        /// A vendor key is an INN and a KPP joined by an underscore. BookFile and Invitation split
        /// keys on that underscore, and the invitation form tags its list items with the same
        /// string.
        /// </summary>
        private const string Vendor1 = "7702000011_770201001", Vendor2 = "7703000012_770301001";

        /// <summary>A purchase book file (NO_NDS.8): rows of vendor key, invoice number, date, cost and VAT</summary>
        private static string BookFile(params string[] rows)
        {
            // Eight random hex characters make each book's name unique, so an import never
            // collides with an earlier book of the same run.
            string name = "NO_NDS.8_7705_7705_7705000002770501001_" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".xml";
            StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"windows-1251\"?><Файл ИдФайл=\"" + Path.GetFileNameWithoutExtension(name)
                + "\" ВерсПрог=\"test\" ВерсФорм=\"5.04\"><Документ Индекс=\"0000080\" НомКорр=\"0\"><КнигаПокуп>");
            foreach (string row in rows)
            {
                // Each row must have five fields: vendor key, invoice number, date, cost and VAT.
                // For example, a Vendor1 row for invoice 1 with cost 100.00 and VAT 18.00 yields
                // ИННЮЛ 7702000011 and КПП 770201001 in СведЮЛ.
                string[] r = row.Split(';');
                string[] innKpp = r[0].Split('_');
                sb.Append("<КнПокСтр НомСчФПрод=\"" + r[1] + "\" ДатаСчФПрод=\"" + r[2] + "\" СтоимПокупВ=\"" + r[3] + "\" СумНДСВыч=\"" + r[4] + "\">"
                    + "<КодВидОпер>01</КодВидОпер><СвПрод><СведЮЛ ИННЮЛ=\"" + innKpp[0] + "\" КПП=\"" + innKpp[1] + "\"/></СвПрод></КнПокСтр>");
            }
            // With no rows, the book still closes with an empty КнигаПокуп element.
            sb.Append("</КнигаПокуп></Документ></Файл>");
            string file = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllBytes(file, Encoding.GetEncoding(1251).GetBytes(sb.ToString()));
            return file;
        }

        /// <summary>The book imported by the import plugin of IMPORTSVERKA Сверка КнигаПокупок (behind the action's licence check)</summary>
        private static CourierDocument Import(string file, string answer = null)
        {
            // The cast to DefaultImportDocPlugin is needed to reach getDocument, which returns the
            // record the import just created.
            var ip = (DefaultImportDocPlugin)Host.Engine.PluginsManager.getImportDocPlugin("Сверка", "КнигаПокупок", "1.0");
            // The optional answer goes to User for the dialogs shown during the import. The tests
            // pass Да or Нет only when they import a second book.
            using (new User(answer))
                Assert.True(ip.import(file));
            return (CourierDocument)ip.getDocument();
        }

        [Fact]
        public void FileChoice_ShowsTheBooksCorrectionNumberInItsColumn()
        {
            Assert.NotNull(Host.Engine);
            var filter = new CourierPluginSverka.plugins.KnigaPokupokParsingFilter();
            Assert.True(filter.parse(BookFile(Vendor1 + ";1;10.01.2026;100.00;18.00")));
            // Extra column index 3 is expected to hold the НомКорр value, which BookFile always
            // writes as 0.
            Assert.Equal("0", filter.getHeaders()[filter.getExtraColumnNames()[3]]);
        }

        [Fact]
        public void Import_StoresTheBookWithItsTotals_ANewVersionIsComparedWithTheEarlierOne()
        {
            using (Host.AsSverkaClient())
            {
                CourierDocument first = Import(BookFile(Vendor1 + ";1;10.07.2026;100.00;18.00", Vendor2 + ";3;15.08.2026;200.00;36.00"));
                Assert.Equal(new[] { "STORED", "КнигаПокупок" }, new[] { first.state, first.Code });
                XmlNode headers = first.getDocumentXmlNode();
                // The totals trace from the two rows: 2 deals, cost 100.00 + 200.00 = 300.00, VAT
                // 18.00 + 36.00 = 54.00, and two distinct vendors. The quarter header comes from
                // the invoice dates.
                Assert.Equal(new[] { "3-2026", "2", "300.00", "2", "54.00" }, new[] { "Квартал", "ВсегоСделок", "ВсегоСумма", "ВсегоКонтрагентов", "ВсегоНДС" }
                    .Select(h => first.getXmlDocHeader(headers, h)));

                // Only Vendor2's cost changes, to 210.00. With the answer Да, the new book is
                // expected to relate to the first one and to get an import protocol linked to it.
                CourierDocument second = Import(BookFile(Vendor1 + ";1;10.07.2026;100.00;18.00", Vendor2 + ";3;15.08.2026;210.00;36.00"), "Да");
                Assert.Equal(first.Id, second.relatedDocId);
                CourierDocument protocol = AGenericDBRecord.get<CourierDocument>("DOC_FILENAME LIKE 'SVERKA_IMPORTLOG%' AND DOC_REL_DOC_ID=@param1", second.Id);
                SverkaImportProtocolXmlDocument parsed = new SverkaImportProtocolXmlDocument();
                parsed.parse(protocol.getDocContent());
                // Two differences are expected: the book total of 100.00 + 210.00 = 310.00 against
                // 300.00, and Vendor2's own total of 210.00 against 200.00. Vendor1 is unchanged
                // and yields none.
                Assert.Equal(new[] { "Расхождение в значении 'Общая сумма сделок': 310.00 против 300.00",
                    "Расхождение значения 'Общая сумма сделок ': 210.00 против 200.00 по контрагенту ИНН 7703000012 КПП 770301001" },
                    parsed.getSverkaNode().SelectNodes("Книга/Различие").Cast<XmlNode>().Select(n => n.InnerText));
            }
        }

        [Fact]
        public void CompareBooks_ShowsTheProtocolOfTheirDifferences_AndSavesIt()
        {
            using (Host.AsSverkaClient())
            {
                CourierDocument first = Import(BookFile(Vendor1 + ";1;10.01.2026;100.00;18.00"));
                // The second book differs from the first only in the cost of invoice 1, which is
                // 120.00 instead of 100.00.
                CourierDocument second = Import(BookFile(Vendor1 + ";1;10.01.2026;120.00;18.00"), "Нет");
                // The compare action shows SelectBookForm, whose single list view must contain the
                // first book. That book is selected before OK closes the form, and Да is the reply
                // User gives to the action's other dialogs.
                using (new User("Да", "SelectBookForm", f =>
                {
                    Host.All<ListView>(f).Single().Items.Cast<ListViewItem>().Single(i => ((CourierDocument)i.Tag).Id == first.Id).Selected = true;
                    f.DialogResult = DialogResult.OK;
                }))
                    Assert.True(Host.Engine.PluginsManager.getDocPlugin(second).performAction("SVERKA_COMPARE_BOOKS", ""));
                // The protocol is found by its file name prefix and by its relation to the second
                // book, the one the action ran on.
                CourierDocument protocol = AGenericDBRecord.get<CourierDocument>("DOC_FILENAME LIKE 'SVERKA_COMPAREBOOKS%' AND DOC_REL_DOC_ID=@param1", second.Id);
                SverkaBooksCmpXmlDocument parsed = new SverkaBooksCmpXmlDocument();
                parsed.parse(protocol.getDocContent());
                Assert.Contains("120.00 против 100.00", parsed.getSverkaNode().SelectSingleNode("Книга/Расхождение").InnerText);
            }
        }

        /// <summary>An invitation to the vendor by this book, in the given state</summary>
        private static CourierDocument Invitation(CourierDocument book, string vendor, string name, string extState)
        {
            CourierEngine engine = Host.Engine;
            CourierDocument inv = new CourierDocument(engine.getDBConnection(), engine);
            // Invitations get a random file name and start in state SENT. Their headers and
            // external state are written afterwards.
            inv.init("Сверка", "Приглашение", "1.0", "SVERKA_INVITATION_" + Guid.NewGuid().ToString("N") + ".xml", "Приглашение", engine.LocalOrganization.Id, engine.LocalOrganization.Id, "SENT");
            inv.insert();
            XmlDocument headers = inv.generateXmlHeaders();
            XmlNode node = inv.getDocumentXmlNode(headers);
            // ИмяКниги ties the invitation to the book by file name. The vendor's INN and KPP,
            // split from the vendor key, and its name are stored alongside it.
            inv.addXmlDocHeader(node, "ИмяКниги", book.filename, true);
            inv.addXmlDocHeader(node, "ИННПрод", vendor.Split('_')[0], true);
            inv.addXmlDocHeader(node, "КПППрод", vendor.Split('_')[1], true);
            inv.addXmlDocHeader(node, "НаимПрод", name, true);
            // The headers exist only in the XmlDocument until updateDocContentXML writes it back
            // to the record.
            inv.updateDocContentXML(headers);
            inv.updateDocExtState(extState);
            return inv;
        }

        [Fact]
        public void BookReport_ListsTheCounterpartiesOfTheQuarterWithTheirInvitations()
        {
            using (Host.AsSverkaClient())
            {
                CourierDocument book = Import(BookFile(Vendor1 + ";1;10.04.2026;100.00;18.00", Vendor1 + ";2;12.05.2026;50.00;9.00", Vendor2 + ";3;15.05.2026;200.00;36.00"));
                Invitation(book, Vendor1, "ООО Первый", "EOD_OK");
                // Each call runs the report generator once, with a fresh User that picks the given
                // report type index and period index 2 in the params form. It returns the Период
                // node of the result.
                Func<int, XmlNode> report = type =>
                {
                    KnigaReportCreator rc = new KnigaReportCreator { innContragentHeader = "ИННПрод", kppContragentHeader = "КПППрод", nameContragentHeader = "НаимПрод", parser = new KnigaPokupokSaxParser() };
                    using (new User(formType: "KnigaReportParamsForm", act: f =>
                    {
                        ((KnigaReportParamsForm)f).ReportTypeBox.SelectedIndex = type;
                        ((KnigaReportParamsForm)f).periodComboBox.SelectedIndex = 2;
                        f.DialogResult = DialogResult.OK;
                    }))
                        return rc.generateReport(book).getSverkaNode().SelectSingleNode("Период");
                };

                XmlElement held = (XmlElement)report(0).SelectSingleNode("Контрагент");
                // Vendor1 has two invoices totalling 100.00 + 50.00 = 150.00, and its EOD_OK
                // invitation is expected to appear under the status text asserted here.
                Assert.Equal(new[] { "7702000011", "ООО Первый", "2", "150.00", "СВЕРКА ПРОЙДЕНА УСПЕШНО" }, new[] { held.GetAttribute("ИНН"), held.GetAttribute("Наим"),
                    held.GetAttribute("КолСделок"), held.GetAttribute("Сумма"), ((XmlElement)held.SelectSingleNode("Приглашение")).GetAttribute("Статус") });
                // Report type 0 lists only Vendor1, the counterparty with an invitation. Type 5
                // lists only Vendor2, which has none.
                Assert.Equal(1, report(0).SelectNodes("Контрагент").Count);
                Assert.Equal(new[] { "7703000012" }, report(5).SelectNodes("Контрагент").Cast<XmlElement>().Select(c => c.GetAttribute("ИНН")));
            }
        }

        [Fact]
        public void FinishingTheBook_CancelsItsOpenInvitations()
        {
            using (Host.AsSverkaClient())
            {
                CourierDocument book = Import(BookFile(Vendor1 + ";1;10.04.2026;100.00;18.00"));
                // One invitation is ACCEPTED and one is already EOD_OK, so the test can check that
                // finishing changes only the open one.
                CourierDocument open = Invitation(book, Vendor1, "ООО Первый", "ACCEPTED"), done = Invitation(book, Vendor2, "ООО Второй", "EOD_OK");
                using (new User())
                    Assert.True(Host.Engine.PluginsManager.getDocPlugin(book).performAction("SVERKA_BOOK_FINISH", ""));
                // Each record is fetched again by id so that its state comes from the database,
                // not from the objects built before the action. The book becomes FINISHED, the
                // ACCEPTED invitation becomes CANCELLED, and the EOD_OK one stays as it was.
                Assert.Equal(new[] { "FINISHED", "CANCELLED", "EOD_OK" }, new[] { book, open, done }.Select(d => AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", d.Id).extState));
            }
        }

        [Fact]
        public void Invite_ChosenCounterpartyGetsAnInvitationWithItsExtractFromTheBook()
        {
            CourierEngine engine = Host.Engine;
            using (Host.AsSverkaClient())
            {
                // The counterparty abonent is the recipient the invitation is later found by. Its
                // KPP sits in extendedInfo, and its identifier is SV followed by the INN and KPP.
                CourierAbonent partner = new CourierAbonent(engine.getDBConnection()) { Name = "ООО Первый", type = "СверкаКонтрагент", code = "7702000011", email = "", subjectIdentifier = "SV7702000011770201001", extendedInfo = "<extInfo><КПП>770201001</КПП></extInfo>" };
                partner.insert();
                CourierEngine.setContragentInfoUpdateTime(partner);
                CourierDocument book = Import(BookFile(Vendor1 + ";1;10.10.2026;100.00;18.00", Vendor1 + ";2;12.11.2026;50.00;9.00", Vendor2 + ";3;15.11.2026;200.00;36.00"));

                using (new User(formType: "GenerateSverkaInvitationForm", act: f =>
                {
                    // The checkbox list is tagged with vendor keys, and only Vendor1 is checked,
                    // so Vendor2 gets no invitation.
                    foreach (ListViewItem item in Host.All<ListView>(f).Single(l => l.CheckBoxes).Items)
                        item.Checked = (string)item.Tag == Vendor1;
                    f.DialogResult = DialogResult.OK;
                }))
                    Assert.True(engine.PluginsManager.getDocPlugin(book).performAction("CREATE_INVITE_TO_SVERKA", "4-2026"));

                CourierDocument inv = AGenericDBRecord.get<CourierDocument>("DOC_RECIPIENT_ABN_ID=@param1 AND DOC_FILENAME LIKE 'SVERKA_INVITATION%'", partner.Id);
                Assert.Equal(book.filename, inv.getXmlDocHeader(inv.getDocumentXmlNode(), "ИмяКниги"));
                VypiskaXmlDocument extract = new VypiskaXmlDocument();
                extract.parse(inv.getAttachments().Single().getFile());
                // The attached extract holds only Vendor1's two invoices, summing to 150.00. The
                // invariant culture keeps the decimal separator a dot whatever the machine's
                // locale.
                Assert.Equal(new[] { "150.00", "2" }, new[] { extract.Sum.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), extract.sdelkiList.Count.ToString() });
            }
        }

        [Fact]
        public void CompareBookWithExtracts_ReportsTheInvoiceChangedSinceTheInvitationsExtract_AndSavesTheProtocol()
        {
            CourierEngine engine = Host.Engine;
            using (Host.AsSverkaClient())
            {
                CourierAbonent partner = new CourierAbonent(engine.getDBConnection()) { Name = "ООО Второй", type = "СверкаКонтрагент", code = "7703000012", email = "", subjectIdentifier = "SV7703000012770301001", extendedInfo = "<extInfo><КПП>770301001</КПП></extInfo>" };
                partner.insert();
                CourierEngine.setContragentInfoUpdateTime(partner);
                // The book has a single invoice 7 from Vendor2 at 100.00, and the invitation made
                // from it carries an extract with that value.
                CourierDocument book = Import(BookFile(Vendor2 + ";7;10.02.2027;100.00;18.00"));
                using (new User(formType: "GenerateSverkaInvitationForm", act: f =>
                {
                    foreach (ListViewItem item in Host.All<ListView>(f).Single(l => l.CheckBoxes).Items) item.Checked = (string)item.Tag == Vendor2;
                    f.DialogResult = DialogResult.OK;
                }))
                    Assert.True(engine.PluginsManager.getDocPlugin(book).performAction("CREATE_INVITE_TO_SVERKA", "1-2027"));
                CourierDocument inv = AGenericDBRecord.get<CourierDocument>("DOC_RECIPIENT_ABN_ID=@param1 AND DOC_FILENAME LIKE 'SVERKA_INVITATION%'", partner.Id);
                // The later book raises invoice 7 to 130.00, so comparing it with the invitation's
                // extract should find exactly that change.
                CourierDocument changed = Import(BookFile(Vendor2 + ";7;10.02.2027;130.00;18.00"), "Нет");

                using (new User("Да", "SelectInvitationForm", f =>
                {
                    // Both Selected and Checked are set on the invitation made above and cleared
                    // on every other item.
                    foreach (ListViewItem item in Host.All<ListView>(f).Single().Items) item.Selected = item.Checked = ((CourierDocument)item.Tag).Id == inv.Id;
                    f.DialogResult = DialogResult.OK;
                }))
                    Assert.True(engine.PluginsManager.getDocPlugin(changed).performAction("SVERKA_COMPARE_BOOK_WITH_EXTRACTS", ""));
                CourierDocument protocol = AGenericDBRecord.get<CourierDocument>("DOC_FILENAME LIKE 'SVERKA_COMPAREEXTRACTS%' AND DOC_REL_DOC_ID=@param1", changed.Id);
                SverkaBookExtrCmpXmlDocument parsed = new SverkaBookExtrCmpXmlDocument();
                parsed.parse(protocol.getDocContent());
                XmlElement compared = (XmlElement)parsed.getSverkaNode().SelectSingleNode("Приглашение");
                Assert.Equal("Найдены различия", compared.GetAttribute("Результат"));
                // The protocol's invitation entry should report that differences were found and
                // quote the new cost against the extract's, 130.00 against 100.00.
                Assert.Contains("130.00 против 100.00", compared.SelectSingleNode("СписокРасхождений").InnerText);
            }
        }
    }
}
