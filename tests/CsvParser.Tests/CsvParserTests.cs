/*
 * Tests the csv_parser importers on books from Books. importAndExport reads a file, checks the
 * detected line range, recalculates, and exports with fixed tax codes, INN and KPP. check runs
 * MNSFileParser over the written XML and collects error descriptions. purchaseRows supplies a
 * 23-column purchase book, used to seed a wrong INN, a merged number/date column split by a
 * Profiler, and a bad date that stops Export.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using csv_parser;
using csv_parser.classes;
using MelveLin.mns;
using Xunit;

namespace CsvParser.Tests
{
    /// <summary>
    /// csv_parser (014): each book kind read from csv and from xlsx (through the Excel stand-in),
    /// exported to NO_NDS 5.04, and the format check of the written file.
    /// </summary>
    public class CsvParserTests
    {
        [Theory]
        [InlineData(typeof(NdsImporterKnigaPokup), false, "NO_NDS.8")]
        [InlineData(typeof(NdsImporterKnigaPokup), true, "NO_NDS.8")]
        [InlineData(typeof(NdsKnigaProdag), false, "NO_NDS.9")]
        [InlineData(typeof(NdsKnigaProdag), true, "NO_NDS.9")]
        [InlineData(typeof(Nds10Выставленных), false, "NO_NDS.10")]
        [InlineData(typeof(Nds10Выставленных), true, "NO_NDS.10")]
        [InlineData(typeof(Nds11Полученных), false, "NO_NDS.11")]
        [InlineData(typeof(Nds11Полученных), true, "NO_NDS.11")]
        public void ImportsBookAndExportsXml(Type kind, bool xlsx, string pref)
        {
            string dir = Books.Dir();
            var nds = (NdsImporterGeneric)Activator.CreateInstance(kind, (Profiler)null, true);
            var rows = Books.Rows(nds, nds.ColCount, 3);
            // The xlsx variant feeds the same rows through the spreadsheet path, with numbers
            // stored as numeric cells.
            string fn = xlsx ? Books.Xlsx(dir, "book", rows) : Books.Csv(dir, "book", rows);

            string xml = importAndExport(nds, fn, dir);

            Assert.StartsWith(pref + "_7707_7708_7707083893770701001_", Path.GetFileName(xml));
            XmlDocument doc = Books.Load(xml);
            Assert.Equal("5.04", doc.DocumentElement.GetAttribute("ВерсФорм"));
            Assert.Equal(3, doc.SelectNodes("//*[@НомерПор]").Count);
        }

        static string importAndExport(NdsImporterGeneric nds, string fn, string dir)
        {
            nds.runCsv(fn, new ProgressBar());
            Assert.True(nds.hasFirstLine);
            Assert.Equal("3", nds.FirstLineIndex);
            Assert.Equal("5", nds.LastLineIndex);
            nds.recalcAndShowFirstStringValues(nds.FirstLineIndex, nds.LastLineIndex, new WebBrowser());
            Assert.False(nds.hasErrors);
            return nds.Export(3, 5, 0, "7707", "7708", "7707083893", "770701001", null, dir);
        }

        static List<string> check(string xml)
        {
            // The parser reads its format descriptions from the XDesc folder beside the test
            // binaries.
            var parser = new MNSFileParser(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XDesc"));
            // The check completes in the background; the loop below polls CheckCompleted every 50
            // ms with no time limit.
            parser.checkXMLFile(xml, null);
            while (!parser.CheckCompleted) Thread.Sleep(50);
            // A null Errors list counts as no errors.
            return parser.Errors == null ? new List<string>() : parser.Errors.Select(e => e.getErrorDesc()).ToList();
        }

        /// <summary>
        /// A purchase book as the user keeps it: three rows and the totals row.
        /// </summary>
        static List<string[]> purchaseRows()
        {
            var rows = new List<string[]> { new[] { "Книга покупок" }, new[] { "Номер", "Код" } };
            // Each data row has 23 cells: numbers 151 to 153 at index 2, dates at 3 and 12, INN
            // and KPP at 14 and 15, "1 180,00" at 21 and "180,00" at 22.
            for (int r = 1; r <= 3; r++)
                rows.Add(new[] { r.ToString(), "01", "15" + r, "01.02.2021", "", "", "", "", "", "", "", "", "01.02.2021", "ООО Ромашка",
                    "7707083893", "770701001", "", "", "", "", "", "1 180,00", "180,00" });
            // Only the last cell is filled; 540,00 is three times 180,00.
            rows.Add(new[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "540,00" });
            return rows;
        }

        [Fact]
        public void FormatCheckFindsSeededError()
        {
            string dir = Books.Dir();
            var rows = purchaseRows();
            string good = importAndExport(new NdsImporterKnigaPokup(null, true), Books.Csv(dir, "good", rows), dir);
            Assert.Empty(check(good));

            // The second data row gets a different INN; exactly one error quoting it is expected.
            rows[3][14] = "7707083894";
            string bad = importAndExport(new NdsImporterKnigaPokup(null, true), Books.Csv(dir, "bad", rows), dir);
            var errors = check(bad);
            Assert.Single(errors);
            Assert.Contains("7707083894", errors[0]);
        }

        [Fact]
        public void ProfileSplitsMergedColumnAndRejectsWrongDividers()
        {
            string dir = Books.Dir();
            // Rows of 23 cells (data and totals) get cells 2 and 3 joined with "/", for example
            // "151/01.02.2021", leaving 22 cells. The shorter header rows pass unchanged.
            var rows = purchaseRows().Select(r => r.Length < 23 ? r : r.Take(2).Concat(new[] { r[2] + "/" + r[3] }).Concat(r.Skip(4)).ToArray()).ToList();
            // The Profiler cuts column 2 at '/' back into two columns, with ';' as the field
            // separator.
            var profiler = new Profiler(new List<CutItem> { new CutItem { index = 2, symbol = '/' } }, ';');

            string xml = importAndExport(new NdsImporterKnigaPokup(profiler, true), Books.Csv(dir, "merged", rows), dir);
            XmlElement row = (XmlElement)Books.Load(xml).SelectSingleNode("//КнПокСтр");
            Assert.Equal("151", row.GetAttribute("НомСчФПрод"));
            Assert.Equal("01.02.2021", row.GetAttribute("ДатаСчФПрод"));

            // A second '/' in the merged cell makes runCsv throw ExceptionWrongDividers.
            rows[3][2] = "151/01/02.2021";
            Assert.Throws<ExceptionWrongDividers>(() => new NdsImporterKnigaPokup(profiler, true).runCsv(Books.Csv(dir, "wrong", rows), new ProgressBar()));
        }

        [Fact]
        public void ExportStopsAtBadRowAndListsTheBadRows()
        {
            string dir = Books.Dir();
            var rows = purchaseRows();
            // An unparseable date in the second data row; Xlsx stores it as an inline string.
            rows[3][3] = "2/1/20x1";
            var nds = new NdsImporterKnigaPokup(null, true);
            nds.runCsv(Books.Xlsx(dir, "book", rows), new ProgressBar());

            // Without a writer, Export throws at the bad row. Given a writer, the same call
            // returns and the bad value appears in brackets in the file.
            Assert.Throws<ExceptionExport>(() => nds.Export(3, 5, 0, "7707", "7708", "7707083893", "770701001", null, dir));
            string errors = Path.Combine(dir, "errors.txt");
            nds.Export(3, 5, 0, "7707", "7708", "7707083893", "770701001", new StreamWriter(errors), dir);
            Assert.Contains("[2/1/20x1]", File.ReadAllText(errors));
        }
    }
}
