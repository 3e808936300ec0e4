/*
 * Renders a stored XML declaration to an HTML file through the viewer, with the XDesc folder next
 * to the test assembly. It then checks the page for a row of three amounts and for the text of
 * operation code 01.
 */
using System.IO;
using MelveLin.mns;
using Xunit;

namespace Mns.Tests
{
    public class ViewerAndXsltTests
    {
        [Fact]
        public void PurchaseBookViewCallsXsltExtensionFunctions()
        {
            string dir = Path.GetDirectoryName(typeof(ViewerAndXsltTests).Assembly.Location);
            MNSFileViewerUtil.XDescFolder = Path.Combine(dir, "XDesc");
            string html = MNSFileViewerUtil.viewXMLMNSFileOnlyHtml(Path.Combine(dir, "data", "NO_NDS.8_7701_7701_7707083893770701001_20260101_1.xml"), null, "0000080", "5.04", "1", false);
            string text = File.ReadAllText(html);
            // Newlines and spaces are removed first, so the three cells match however the
            // transform indents the table.
            Assert.Contains("<td>1180.00</td><td>1000.00</td><td>180.00</td>", text.Replace("\n", "").Replace(" ", ""));
            Assert.Contains("01 Отгрузка (передача) или приобретение товаров, работ, услуг", text);
        }
    }
}
