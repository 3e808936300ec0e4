/*
 * Runs MNSFileParser on files made from a known-valid purchase book. Single edits then break
 * either the XSD or a script rule, and a separate file has an unknown type. Each case expects
 * exactly one error with its XML line and description.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using com.rennefen.mns.formatchecker.intf;
using MelveLin.mns;
using Xunit;

namespace Mns.Tests
{
    public class MnsFileParserTests
    {
        /// <summary>
        /// The checker is given this file name as well as the text, and the name follows the
        /// tax-office naming pattern.
        /// </summary>
        const string Name = "NO_NDS.8_7701_7701_7707083893770701001_20260101_1.xml";

        /// <summary>
        /// Test data and the XDesc folder are looked for beside the test assembly.
        /// </summary>
        static string Data(string name) => Path.Combine(Path.GetDirectoryName(typeof(MnsFileParserTests).Assembly.Location), "data", name);

        static System.Collections.Generic.List<IMNSFormatError> Check(string text, string name = Name)
        {
            // Each check uses a new folder, so files from different checks never collide.
            string dir = Path.Combine(Path.GetTempPath(), "mns-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, name);
            // The text is written in code page 1251, the encoding its declaration names.
            File.WriteAllBytes(file, Encoding.GetEncoding(1251).GetBytes(text));
            var parser = new MNSFileParser(Path.Combine(Path.GetDirectoryName(typeof(MnsFileParserTests).Assembly.Location), "XDesc"));
            // checkXMLFile runs asynchronously. The loop polls CheckCompleted every 20 ms, and
            // Errors is read only after it turns true.
            parser.checkXMLFile(file, null);
            while (!parser.CheckCompleted)
                Thread.Sleep(20);
            return parser.Errors;
        }

        static string Valid => Encoding.GetEncoding(1251).GetString(File.ReadAllBytes(Data(Name)));

        [Fact]
        public void ValidPurchaseBookPasses()
        {
            Assert.Empty(Check(Valid));
        }

        [Fact]
        public void XsdErrorIsReportedWithItsLine()
        {
            // A date in ISO format does not match the schema's dd.MM.yyyy form. The error is
            // reported on the XML line of that attribute, 5.
            var errors = Check(Valid.Replace("ДатаСчФПрод=\"10.03.2025\"", "ДатаСчФПрод=\"2025-03-10\""));
            var e = Assert.Single(errors);
            Assert.Equal(5, e.getErrorLine());
            Assert.Contains("ДатаСчФПрод", e.getErrorDesc());
        }

        [Fact]
        public void ScriptRuleErrorIsReportedWithItsLine()
        {
            // Changing the INN's last digit breaks its checksum. The script rule reports it on the
            // XML line where the INN appears, 9.
            var errors = Check(Valid.Replace("7707083893\" КПП", "7707083894\" КПП"));
            var e = Assert.Single(errors);
            Assert.Equal(9, e.getErrorLine());
            Assert.Contains("7707083894", e.getErrorDesc());
        }

        [Fact]
        public void UnknownFileTypeIsReported()
        {
            // A root element and file name that match no known type give a single error saying no
            // XSD schema could be loaded.
            var e = Assert.Single(Check("<?xml version=\"1.0\" encoding=\"windows-1251\"?>\n<Отчет ВерсФорм=\"1.00\"/>", "report.xml"));
            Assert.Equal("Не удалось определить тип файла и загрузить соответствующую ему XSD-схему.", e.getErrorDesc());
        }
    }
}
