/*
 * Tests of the inventory forms. The first test creates a document through Host.CreateDoc while the
 * simulated user fills the dialog, then reads the stored content and attachments back from the
 * database. The second builds a form with Host.Form and checks only the transport XML the form
 * generates. Both write input files to the temp folder, and the forms attach those files.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Courier.NET.DB;
using Xunit;

namespace Plugin012.Tests
{
    public class InventoryTests
    {
        /// <summary>A formal document of the inventory: an FNS file whose ИдФайл is its name.</summary>
        private static string FnsFile(string id, string knd)
        {
            string file = Path.Combine(Path.GetTempPath(), id + ".xml");
            // The bytes are windows-1251, matching the encoding the declaration names.
            File.WriteAllBytes(file, Encoding.GetEncoding(1251).GetBytes("<?xml version=\"1.0\" encoding=\"windows-1251\"?><Файл ИдФайл=\"" + id + "\"><Документ КНД=\"" + knd + "\" /></Файл>"));
            return file;
        }

        [Fact]
        public void InventoryInAnswerToARequirementListsItsDocumentsAndCarriesThemAsAttachments()
        {
            string formal = FnsFile("NO_NDS_7701_7701_7701234567770101001_20261201_1", "1151001");
            string scan = Path.Combine(Path.GetTempPath(), "скан договора.pdf");
            File.WriteAllBytes(scan, new byte[] { 1, 2, 3 });

            // The lambda runs once the form is visible. Host has already put the organisation and
            // signer in the lists; after the lambda returns, Host presses OK and the document is
            // created.
            CourierDocument doc = Host.CreateDoc("UT229", "1165034", "5.03", f =>
            {
                f.TrebFileNameEdit.setValue("1165013_7701_7701234567770101001_00001.xml");
                f.uc1165034_502_frm1.attachFile(formal);
                f.uc1165034_502_nfd1.kodDocRefPicker.setValue("0924");
                f.uc1165034_502_nfd1.addRow(scan);
            });

            Assert.Equal("CHECKED", doc.state);
            Assert.StartsWith("ON_OPDOCNO_", doc.filename);
            XmlDocument xml = new XmlDocument();
            // The stored content can start with bytes before the first '<', so parsing begins at
            // that character.
            xml.LoadXml(Encoding.GetEncoding(1251).GetString(doc.getDocContent()).Substring(Encoding.GetEncoding(1251).GetString(doc.getDocContent()).IndexOf('<')));
            XmlNode d = xml.SelectSingleNode("/Файл/Документ");
            Assert.Equal("1165034", Host.Attr(xml, "/Файл/Документ/@КНД"));
            Assert.Equal("7701", Host.Attr(xml, "/Файл/Документ/СвПолуч/@КодНО"));
            Assert.Equal("1165013_7701_7701234567770101001_00001", d.SelectSingleNode("ИдФайлОсн").InnerText);
            Assert.Equal("NO_NDS_7701_7701_7701234567770101001_20261201_1", Host.Attr(xml, "/Файл/Документ/ДокПредст/ДокФорм/@ИдФайл"));
            Assert.Equal("1151001", Host.Attr(xml, "/Файл/Документ/ДокПредст/ДокФорм/@КНД"));
            Assert.Equal("0924", Host.Attr(xml, "/Файл/Документ/ДокПредст/ДокНеФорм/@КодДок"));
            string scanName = Host.Attr(xml, "/Файл/Документ/ДокПредст/ДокНеФорм/СвФайл/@ИмяФайл");
            Assert.StartsWith("0924_7701234567770101001_7701_", scanName);
            // The count is 2: the one formal file plus the one scan.
            Assert.Equal("2", Host.Attr(xml, "/Файл/Документ/ДокПредст/@КолФайл"));
            Assert.Equal("Подписант", d.LastChild.Name);

            var atts = doc.getAttachments("приложение");
            // The formal file comes first and keeps its own name. The scan is stored under the
            // generated name read from the XML, not as "скан договора.pdf".
            Assert.Equal(new[] { "NO_NDS_7701_7701_7701234567770101001_20261201_1.xml", scanName }, atts.Select(a => a.FileName).ToArray());
            Assert.Equal(new byte[] { 1, 2, 3 }, atts[1].getFile());
        }
    
        [Fact]
        public void TaxpayerInventoryAnswersARequirementWithNumberedDocuments()
        {
            string scan = Path.Combine(Path.GetTempPath(), "акт.pdf");
            File.WriteAllBytes(scan, new byte[] { 4, 5 });
            // The form is built directly, with no dialog, so values are set on it and nothing is
            // stored.
            dynamic f = Host.Form("CourierPluginCustomForms.form1184002_501", "UT229", "1184002", "5.01");
            f.TrebFileNameEdit.setValue("1165013_7701_7701234567770101001_00002.xml");
            // The first page of the clone tab holds the first non-formal document block.
            dynamic nfd = f.nfmCloneTab.TabPages[0].Controls[0];
            nfd.kodDocRefPicker.setValue("0924");
            nfd.addRow(scan);
            string msg;
            Assert.False(nfd.serialDocNumNFD.check(out msg)); // the serial number is required for an answer to 1165013
            nfd.serialDocNumNFD.setValue("1.01");
            // Host.Xml calls generateXMLForTransport and parses from the first '<'.
            XmlDocument xml = Host.Xml(f);

            Assert.Equal("1184002", Host.Attr(xml, "/Файл/Документ/@КНД"));
            Assert.Equal("7701", Host.Attr(xml, "//СвПолДок/ОтпрНО/@КодНО"));
            Assert.Equal("1165013_7701_7701234567770101001_00002", xml.SelectSingleNode("//ДокПредстНО/ИдФайлОсн").InnerText);
            Assert.Equal("1.01", Host.Attr(xml, "//ДокПредстНО/ДокНеФорм/@ПорНомДок"));
            // The original file name is kept in ИмяФайлИсх.
            Assert.Equal("акт.pdf", Host.Attr(xml, "//ДокПредстНО/ДокНеФорм/СвФайл/@ИмяФайлИсх"));
            Assert.Equal("1", Host.Attr(xml, "//ДокПредстНО/@КолФайл"));
        }
}
}
