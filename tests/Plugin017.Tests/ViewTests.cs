/*
 * Tests three things in the plugin's views. A reconciliation result document is generated to XML
 * and rendered to HTML. Its book-file fields survive a generateXml then parse round trip. A
 * purchase book is filtered through the NDS filter form before it is rendered. The rendering tests
 * assert on Host.Engine first, so they depend on the shared host collection having started the
 * engine. Each test builds its input in memory and reads the HTML back from the file path that the
 * viewer returns.
 */
using System;
using System.IO;
using System.Text;
using CourierPluginNalogPFR.standard_plugins.nalog534.Declaration;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using CourierPluginSverka.documents;
using MelveLin.mns;
using Xunit;

namespace Plugin017.Tests
{
    /// <summary>The views the plugin shows: a Sverka document through its XDesc view, a book filtered for VIEW_SPECIAL</summary>
    [Collection("host")]
    public class ViewTests
    {
        [Fact]
        public void ResultDocument_ShownThroughItsView_WithTheDifferences()
        {
            // Fails at once if the shared host did not start, rather than failing later inside the
            // viewer.
            Assert.NotNull(Host.Engine);
            SverkaResultXmlDocument result = new SverkaResultXmlDocument { Sender = new AbonentInfo("ООО Покупатель", "7705000002", "770501001"),
                Recipient = new AbonentInfo("ООО Продавец", "7702000011", "770201001"), periodEnd = new DateTime(2026, 6, 30) };
            // The difference text is added before generateXml so that it becomes part of the
            // generated content. The last assertion looks for its two amounts in the HTML.
            result.errors.Add("Расхождение значения 'Сумма': 50.00 против 55.00");
            // getXmlContent and idFile are read only after this call, so generation must come
            // first.
            result.generateXml();

            // The viewer takes a file name, the XML content, the knd and the format version, and
            // returns the path of the HTML file it wrote. The test reads that file.
            string html = File.ReadAllText(MNSFileViewerUtil.viewXMLMNSFileOnlyHtml(result.idFile + ".xml", result.getXmlContent(), result.knd, result.formatVersion, "", false));
            Assert.Contains("ООО Продавец", html);
            Assert.Contains("РезультатСверки", html);
            Assert.Contains("50.00 против 55.00", html);
        }

        [Fact]
        public void ResultDocument_CarriesTheBookFilesOfBothSides()
        {
            SverkaResultXmlDocument result = new SverkaResultXmlDocument { Sender = new AbonentInfo("ООО Покупатель", "7705000002", "770501001"),
                Recipient = new AbonentInfo("ООО Продавец", "7702000011", "770201001"), periodEnd = new DateTime(2026, 6, 30),
                BookFileNameBuyer = "NO_NDS.8_buyer.xml", BookFileDateBuyer = new DateTime(2026, 7, 1), BookFileNameVendor = "NO_NDS.9_vendor.xml", BookFileDateVendor = new DateTime(2026, 7, 2) };
            result.generateXml();

            SverkaResultXmlDocument parsed = new SverkaResultXmlDocument();
            parsed.parse(result.getXmlContent());
            // Packing both sides into object arrays checks all four values, in order, in one
            // assertion: buyer name, buyer date, vendor name, vendor date.
            Assert.Equal(new object[] { "NO_NDS.8_buyer.xml", new DateTime(2026, 7, 1), "NO_NDS.9_vendor.xml", new DateTime(2026, 7, 2) },
                new object[] { parsed.BookFileNameBuyer, parsed.BookFileDateBuyer, parsed.BookFileNameVendor, parsed.BookFileDateVendor });
        }

        [Fact]
        public void BookViewSpecial_ShowsTheRowsOfTheChosenCounterpartyAndQuarter()
        {
            Assert.NotNull(Host.Engine);
            // The book has three rows. Row 11 is from seller 7702000011 in April, row 12 is from
            // the same seller in July, and row 13 is from another seller in April. The filter must
            // keep only row 11.
            string book = "<Файл ИдФайл=\"NO_NDS.8_view\" ВерсФорм=\"5.04\"><Документ Индекс=\"0000080\"><КнигаПокуп>"
                + "<КнПокСтр НомСчФПрод=\"11\" ДатаСчФПрод=\"10.04.2026\" СтоимПокупВ=\"100.00\"><СвПрод><СведЮЛ ИННЮЛ=\"7702000011\" КПП=\"770201001\"/></СвПрод></КнПокСтр>"
                + "<КнПокСтр НомСчФПрод=\"12\" ДатаСчФПрод=\"10.07.2026\" СтоимПокупВ=\"200.00\"><СвПрод><СведЮЛ ИННЮЛ=\"7702000011\" КПП=\"770201001\"/></СвПрод></КнПокСтр>"
                + "<КнПокСтр НомСчФПрод=\"13\" ДатаСчФПрод=\"11.04.2026\" СтоимПокупВ=\"300.00\"><СвПрод><СведЮЛ ИННЮЛ=\"7703000012\" КПП=\"770301001\"/></СвПрод></КнПокСтр>"
                + "</КнигаПокуп></Документ></Файл>";
            // The form returned by getFilter11 is disposable and is released by the using block
            // after the filter has read its fields.
            using (NdsFilterForm form = EditNalogNDS_504_Plugin.getFilter11(true))
            {
                // Period 22 with year 2026 must keep the April row and drop the July one. The INN
                // then drops row 13 of the other seller.
                form.PeriodBox.Text = "22";
                form.YearBox.Text = "2026";
                form.InnBox.Text = "7702000011";
                int count;
                bool skipped;
                // filterize reports the number of rows it kept through count. Its result goes
                // where the first test passes a file name, with the content left null.
                string filtered = EditNalogNDS_504_Plugin.filterize(new MemoryStream(Encoding.UTF8.GetBytes(book)), form, "NO_NDS.8_view.xml", out count, out skipped);
                // The fifth argument, empty in the first test, is here the index that
                // getIndexByFilename derives from a NO_NDS.8 file name.
                string html = File.ReadAllText(MNSFileViewerUtil.viewXMLMNSFileOnlyHtml(filtered, null, "1151001", "5.04",
                    EditNalogNDS_504_Plugin.getIndexByFilename("NO_NDS.8_7705_7705_x.xml"), false));

                // A count of 1 means only row 11 passed both the period and the INN conditions.
                Assert.Equal(1, count);
                Assert.Contains("Книга покупок", html);
                Assert.Contains("НомСчФПрод: 11", html);
                Assert.DoesNotContain("НомСчФПрод: 12", html);
                Assert.DoesNotContain("НомСчФПрод: 13", html);
            }
        }
    }
}
