/*
 * Builds the explanation form with Host.Form, leaves it unfilled, and checks the file id prefix
 * and КНД in its generated transport XML.
 */
using System.Xml;
using Xunit;

namespace Plugin012.Tests
{
    public class NdsExplanationsTests
    {
        [Fact]
        public void NdsExplanationsFormWritesItsFileAndDocument()
        {
            dynamic f = Host.Form("Courier.NET.VisualComponents.Form1160200", "UT229", "1160200", "5.04");
            XmlDocument xml = Host.Xml(f);

            Assert.StartsWith("ON_OTTRNDS_7701_7701_7701234567770101001_", Host.Attr(xml, "/Файл/@ИдФайл"));
            Assert.Equal("1160200", Host.Attr(xml, "/Файл/Документ/@КНД"));
        }
    }
}
