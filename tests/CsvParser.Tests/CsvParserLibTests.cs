/*
 * Runs csv_parser_lib importers through one path: a book from Books is read with runCsv,
 * recalculated with recalcAndShowFirstStringValues and written by Export, and the XML is loaded
 * and checked. The theory pairs twelve importer types with form versions and file prefixes. The
 * facts cover a repeated recalculation, a row with a bad operation code, and ReestrKonverter
 * turning a comma-separated registry into KO_RROBNL XML.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using csv_parser_lib;
using csv_parser_lib.classes;
using csv_parser_lib.classes.v505;
using csv_parser_lib.classes.v506;
using csv_parser_lib.classes.v508;
using csv_parser_lib.classes.v511;
using csv_parser_lib.classes.v512;
using csv_parser_lib.classes.y2018;
using csv_parser_lib.reestr;
using Xunit;

namespace CsvParser.Tests
{
    /// <summary>
    /// csv_parser_lib (002): each book kind in two format versions, read as the form reads it
    /// (runCsv, recalc with the preview), then exported to the tax-office XML.
    /// </summary>
    public class CsvParserLibTests
    {
        [Theory]
        [InlineData(typeof(NdsImporterKnigaPokup), "5.04", "NO_NDS.8")]
        [InlineData(typeof(ImporterPokupok8_512), "5.12", "NO_NDS.8")]
        [InlineData(typeof(NdsDoplistPokupok_81_505), "5.05", "NO_NDS.81")]
        [InlineData(typeof(ImporterPokupok81_512), "5.12", "NO_NDS.81")]
        [InlineData(typeof(NdsKnigaProdag_9_2018), "5.05", "NO_NDS.9")]
        [InlineData(typeof(ImporterProdag9_511), "5.11", "NO_NDS.9")]
        [InlineData(typeof(NdsDoplistProdag_91_506), "5.06", "NO_NDS.91")]
        [InlineData(typeof(ImporterProdag91_512), "5.12", "NO_NDS.91")]
        [InlineData(typeof(Nds10Выставленных_505), "5.05", "NO_NDS.10")]
        [InlineData(typeof(Importer_10_выст_512), "5.12", "NO_NDS.10")]
        [InlineData(typeof(Nds11Полученных), "5.04", "NO_NDS.11")]
        [InlineData(typeof(Importer_11_полученных_508), "5.08", "NO_NDS.11")]
        public void ImportsBookAndExportsXml(Type kind, string vers, string pref)
        {
            string dir = Books.Dir();
            // Each type is built through a constructor taking a Profiler and a bool; the cast null
            // lets Activator match that constructor.
            var nds = (NdsImporterGeneric)Activator.CreateInstance(kind, (Profiler)null, true);
            // The version set here is expected back as the root's ВерсФорм attribute.
            nds.versForm = vers;
            string csv = Books.Csv(dir, "book", Books.Rows(nds, nds.ColCount, 3));

            nds.runCsv(csv, new ProgressBar());
            Assert.True(nds.hasFirstLine);
            Assert.Equal("3", nds.FirstLineIndex);
            Assert.Equal("5", nds.LastLineIndex);
            nds.recalcAndShowFirstStringValues(nds.FirstLineIndex, nds.LastLineIndex, new WebBrowser());
            Assert.False(nds.hasErrors);

            // Export takes the 1-based line range 3 to 5 and returns the written file's path. Its
            // name joins the prefix, both tax codes, and the INN followed by the KPP.
            string xml = nds.Export(3, 5, 0, "7701", "7702", "7701234567", "770101001", null, dir);
            Assert.StartsWith(pref + "_7701_7702_7701234567770101001_", Path.GetFileName(xml));
            XmlDocument doc = Books.Load(xml);
            Assert.Equal(vers, doc.DocumentElement.GetAttribute("ВерсФорм"));
            Assert.Equal(3, doc.SelectNodes("//*[@НомерПор]").Count);
        }

        [Fact]
        public void SecondRecalcKeepsTotalsOf7And5Percent()
        {
            string dir = Books.Dir();
            var nds = new ImporterProdag91_512(null, true);
            nds.versForm = "5.12";
            nds.runCsv(Books.Csv(dir, "book", Books.Rows(nds, nds.ColCount, 3)), new ProgressBar());
            // The second pass over the same lines is the case under test; the export afterwards
            // must still carry the rate totals.
            nds.recalcAndShowFirstStringValues("3", "5", new WebBrowser());
            nds.recalcAndShowFirstStringValues("3", "5", new WebBrowser());
            var totals = (XmlElement)Books.Load(nds.Export(3, 5, 0, "7701", "7702", "7701234567", "770101001", null, dir)).SelectSingleNode("//*[@ИтСтПродКПр7]");
            // Every amount cell holds 100,50, so the 7 and 5 totals are expected to equal the 10
            // total.
            Assert.Equal(totals.GetAttribute("ИтСтПродКПр10"), totals.GetAttribute("ИтСтПродКПр7"));
            Assert.Equal(totals.GetAttribute("ИтСтПродКПр10"), totals.GetAttribute("ИтСтПродКПр5"));
        }

        [Fact]
        public void RowWithUnknownOperationCodeIsAFormatError()
        {
            string dir = Books.Dir();
            var nds = new ImporterPokupok8_512(null, true);
            var rows = Books.Rows(nds, nds.ColCount, 3);
            rows[3][1] = "77";
            nds.runCsv(Books.Csv(dir, "book", rows), new ProgressBar());
            nds.recalcAndShowFirstStringValues("2", "5", new WebBrowser());
            Assert.Equal(1, nds.ErrorFormatCount);
            Assert.Equal(1, nds.ErrorCountCount);
        }

        [Fact]
        public void RegistryConvertsToKoRrobnl()
        {
            string dir = Books.Dir();
            string fn = Path.Combine(dir, "reestr.csv");
            // A cp1251 file with comma separators and amounts such as "1,000.00" in quotes. It
            // holds a title, a line of column numbers, and a row opening code 1010811. A
            // continuation row with three empty leading fields follows, for a counterparty with a
            // 12-digit INN and KPP "-". The "Всего по коду:" totals row closes the file.
            File.WriteAllLines(fn, new[] {
                "Реестр документов",
                "1,2,3,4,5,6,7,8,9,10",
                "1010811 освобождение,1010811,\"1,000.00\",ООО Ромашка,7701234567,770101001,Договор,15,01.02.2021,\"1,000.00\"",
                ",,,Иванов Иван Иванович,770123456789,-,Счет-фактура,16,02.02.2021,500.00",
                "Всего по коду:,,\"1,000.00\",,,,,,,\"1,500.00\"" }, System.Text.Encoding.GetEncoding(1251));

            var rk = new ReestrKonverter(fn);
            // bad holds rows the converter rejected; none are expected.
            Assert.Empty(rk.bad);
            string xml = rk.export(new FormInfo { taxcode1 = "7701", taxcode2 = "7702", inn = "7701234567", kpp = "770101001", naimorg = "ООО Тест",
                year = "2021", period = "21", filetreb = "ON_TREB", prizn = "1", podpfam = "Петров", podpima = "Петр", nomcorr = "0" }, dir);

            Assert.StartsWith("KO_RROBNL_7701_7702_7701234567770101001_", Path.GetFileName(xml));
            XmlDocument doc = Books.Load(xml);
            XmlElement r = (XmlElement)doc.SelectSingleNode("/Файл/Документ/РеестрДокПОбНЛ");
            Assert.Equal("1010811", r.GetAttribute("КодОпер"));
            // 1500.00 is the sum of 1,000.00 and 500.00, matching the last field of the totals
            // row.
            Assert.Equal("1500.00", r.GetAttribute("ОбщСтТовВс"));
            Assert.Equal(2, doc.SelectNodes("//ДокПОбНЛ").Count);
            // The continuation row's counterparty is expected under СведФЛ, with the first word of
            // the name as Фамилия.
            Assert.Equal("Иванов", ((XmlElement)doc.SelectSingleNode("//СведФЛ/ФИО")).GetAttribute("Фамилия"));
        }

        [Fact]
        public void RegistryKeepsRowsWithDateRangeOrDash()
        {
            string dir = Books.Dir();
            string fn = Path.Combine(dir, "reestr.csv");
            // Same registry, but the first date is a range and the second row's date is only "-".
            File.WriteAllLines(fn, new[] {
                "Реестр документов",
                "1,2,3,4,5,6,7,8,9,10",
                "1010811 освобождение,1010811,\"1,000.00\",ООО Ромашка,7701234567,770101001,Договор,15,1.2.2021-5.2.2021,\"1,000.00\"",
                ",,,ООО Ромашка,7701234567,770101001,Счет-фактура,16,-,500.00",
                "Всего по коду:,,\"1,000.00\",,,,,,,\"1,500.00\"" }, System.Text.Encoding.GetEncoding(1251));

            var rk = new ReestrKonverter(fn);
            Assert.Empty(rk.bad);
            string xml = rk.export(new FormInfo { taxcode1 = "7701", taxcode2 = "7702", inn = "7701234567", kpp = "770101001", naimorg = "ООО Тест",
                year = "2021", period = "21", filetreb = "ON_TREB", prizn = "1", podpfam = "Петров", podpima = "Петр", nomcorr = "0" }, dir);
            XmlNodeList docs = Books.Load(xml).SelectNodes("//ДокПОбНЛ");
            Assert.Equal(2, docs.Count);
            // The start of the range is expected, compared in the current culture's short date
            // format.
            Assert.Equal(DateTime.Parse("1.2.2021").ToShortDateString(), ((XmlElement)docs[0]).GetAttribute("ДатаДок"));
        }
    }
}
