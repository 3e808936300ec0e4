/*
 * Runs the buyer check of a sales book against a local FNSNDSServer that answers from a
 * semicolon-separated register file. The test finds a free loopback port and starts the server on
 * it. It points the Settings node OnlineService/FNSNDSUrl at the server and restores the old URL
 * in finally. check wraps buyer elements in a one-line sales book with a fixed invoice date, and
 * the register rows decide which buyers pass on that date.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using Courier.NET.engine;
using Courier.NET.Utils;
using FNSNDSService;
using Xunit;

namespace CourierNET.Tests
{
    /// <summary>Проверка контрагентов книги (FnsNboChecker) через службу ФНС (замена на 127.0.0.1).</summary>
    [Collection("start")]
    public class FnsNdsCheckTests
    {
        private CourierStartFixture f;

        public FnsNdsCheckTests(CourierStartFixture f)
        {
            this.f = f;
        }

        /// <summary>
        /// Builds the book in memory and calls checkContragents. It requires that no fatal error
        /// occurred, and returns the pass flag with the count of buyers checked.
        /// </summary>
        private static bool check(string counterparties, out int count)
        {
            bool fatal;
            string book = "<Файл><Документ><КнигаПрод><КнПродСтр ДатаСчФПрод=\"01.02.2024\"><СвПокуп>" + counterparties
                + "</СвПокуп></КнПродСтр></КнигаПрод></Документ></Файл>";
            bool ok = FnsNboChecker.checkContragents(new MemoryStream(Encoding.UTF8.GetBytes(book)), "book.xml", out fatal, out count);
            Assert.False(fatal);
            return ok;
        }

        [Fact]
        public void CounterpartyCheck_PassesOnlyTaxpayersActiveOnTheInvoiceDate()
        {
            string register = Path.Combine(f.Dir, "register.txt");
            // Rows are INN;KPP;start;end, and an empty end keeps the taxpayer active. The second
            // row ends before the invoice date.
            File.WriteAllLines(register, new[] { "7701234567;770101001;01.01.2010;", "7707654321;770701001;01.01.2010;01.01.2023", "500100732259;;01.01.2015;" });
            // Port 0 lets the system choose a free port. The listener is stopped at once so the
            // server can bind that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            XmlNode url = CourierEngine.Instance.Settings.SelectSingleNode("Settings/OnlineService/FNSNDSUrl");
            string oldUrl = url.InnerText;
            using (FNSNDSServer service = new FNSNDSServer(register, port))
                try
                {
                    url.InnerText = service.Url;
                    int count;
                    // Three buyer elements give a count of 2. The repeated legal entity is counted
                    // once, plus the individual.
                    Assert.True(check("<СведЮЛ ИННЮЛ=\"7701234567\" КПП=\"770101001\"/><СведЮЛ ИННЮЛ=\"7701234567\" КПП=\"770101001\"/><СведФЛ ИННФЛ=\"500100732259\"/>", out count));
                    Assert.Equal(2, count);
                    // closed before the invoice date
                    Assert.False(check("<СведЮЛ ИННЮЛ=\"7707654321\" КПП=\"770701001\"/>", out count));
                }
                finally
                {
                    // Restored in finally, because the shared Settings serve every later test.
                    url.InnerText = oldUrl;
                }
        }
    }
}
