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
            var parser = new MNSFileParser(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XDesc"));
            parser.checkXMLFile(xml, null);
            while (!parser.CheckCompleted) Thread.Sleep(50);
            return parser.Errors == null ? new List<string>() : parser.Errors.Select(e => e.getErrorDesc()).ToList();
        }

        [Fact]
        public void FormatCheckFindsSeededError()
        {
            string dir = Books.Dir();
            var rows = new List<string[]> { new[] { "Книга покупок" } , new[] { "Номер", "Код" } };
            for (int r = 1; r <= 3; r++)
                rows.Add(new[] { r.ToString(), "01", "15" + r, "01.02.2021", "", "", "", "", "", "", "", "", "01.02.2021", "ООО Ромашка",
                    "7707083893", "770701001", "", "", "", "", "", "1 180,00", "180,00" });
            rows.Add(new[] { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "540,00" });

            string good = importAndExport(new NdsImporterKnigaPokup(null, true), Books.Csv(dir, "good", rows), dir);
            Assert.Empty(check(good));

            rows[3][14] = "7707083894";
            string bad = importAndExport(new NdsImporterKnigaPokup(null, true), Books.Csv(dir, "bad", rows), dir);
            var errors = check(bad);
            Assert.Single(errors);
            Assert.Contains("7707083894", errors[0]);
        }
    }
}
