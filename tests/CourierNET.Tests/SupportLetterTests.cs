using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Courier.NET;
using Courier.NET.engine;
using SOEDHttpPortal;
using Xunit;

namespace CourierNET.Tests
{
    /// <summary>Сообщение об ошибке в Службу Поддержки через портал оператора (замена портала на 127.0.0.1).</summary>
    [Collection("start")]
    public class SupportLetterTests
    {
        private CourierStartFixture f;

        public SupportLetterTests(CourierStartFixture f)
        {
            this.f = f;
        }

        [Fact]
        public void CrashReport_SentToTheSupportMailbox()
        {
            CourierEngine engine = CourierEngine.Instance;
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string root = Path.Combine(f.Dir, "portal");
            if (Directory.Exists(root)) Directory.Delete(root, true);
            string page = Path.Combine(f.Dir, "error_test.htm");
            File.WriteAllText(page, "<html><body>NullReferenceException</body></html>");
            string oldEmail = engine.LocalOrganization.email;
            using (SOEDHttpPortalServer portal = new SOEDHttpPortalServer(root, port, new Dictionary<string, string> { { "org@portal.test", "secret" }, { "support@portal.test", "s" } }))
                try
                {
                    engine.setSetting("MailServer", "SOEDHTTPPortalURL", portal.Url);
                    engine.setSetting("MailServer", "SOEDHTTPPortalSupportEmail", "support@portal.test");
                    engine.LocalOrganization.email = "org@portal.test";
                    engine.LocalOrganization.setExtInfoProperty("Пароль", "secret", true);
                    CourierStartFixture.Answer = d =>
                    {
                        if (!(d is SendDiagInfoForm)) return null;
                        ((SendDiagInfoForm)d).okButton.PerformClick();
                        return DialogResult.OK;
                    };
                    Assert.True(engine.sendLetterToSupport(page, null));
                }
                finally
                {
                    CourierStartFixture.Answer = null;
                    engine.setSetting("MailServer", "SOEDHTTPPortalSupportEmail", "");
                    engine.LocalOrganization.email = oldEmail;
                }
            string[] sent = Directory.GetFiles(Path.Combine(root, "support@portal.test"), "diag_*.zip", SearchOption.AllDirectories);
            Assert.Single(sent);
        }
    }
}
