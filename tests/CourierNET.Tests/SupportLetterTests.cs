/*
 * Sends the same error page to support twice through a local SOEDHttpPortalServer: first with a
 * wrong portal password, then with the right one. The engine's portal URL, support address and
 * organization email are pointed at that server. The fixture's Answer hook drives the dialogs: it
 * records error-box text and presses OK on the diagnostics form. Settings are restored in finally
 * before the asserts. A refusal message, one failed and one successful send, and a single diag zip
 * in the support mailbox are expected.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Courier.NET;
using Courier.NET.engine;
using MelveLin.GUI;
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
        public void CrashReport_RefusedByThePortalSaysSo_SentToTheSupportMailbox()
        {
            CourierEngine engine = CourierEngine.Instance;
            // Binding to port 0 lets the OS pick a free port; the listener is stopped at once so
            // the portal can take that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string root = Path.Combine(f.Dir, "portal");
            // Removing files from earlier runs keeps the single-zip check at the end limited to
            // this run.
            if (Directory.Exists(root)) Directory.Delete(root, true);
            string page = Path.Combine(f.Dir, "error_test.htm");
            File.WriteAllText(page, "<html><body>NullReferenceException</body></html>");
            string oldEmail = engine.LocalOrganization.email, shown = "";
            bool sent, refusedSent;
            using (SOEDHttpPortalServer portal = new SOEDHttpPortalServer(root, port, new Dictionary<string, string> { { "org@portal.test", "secret" }, { "support@portal.test", "s" } }))
                try
                {
                    engine.setSetting("MailServer", "SOEDHTTPPortalURL", portal.Url);
                    engine.setSetting("MailServer", "SOEDHTTPPortalSupportEmail", "support@portal.test");
                    engine.LocalOrganization.email = "org@portal.test";
                    bool clicked = false;
                    CourierStartFixture.Answer = d =>
                    {
                        if (d is ErrorBox)
                        {
                            shown += d.Controls.OfType<Label>().First().Text;
                            return DialogResult.OK;
                        }
                        if (!(d is SendDiagInfoForm)) return null;
                        // pressed outside the responder's tick: the refusal shows a dialog of its own
                        if (!clicked) d.BeginInvoke((System.Action)((SendDiagInfoForm)d).okButton.PerformClick);
                        // Only the form's first appearance per send queues a click; the flag is
                        // cleared before the second send so that form is pressed too.
                        clicked = true;
                        return DialogResult.None;
                    };
                    engine.LocalOrganization.setExtInfoProperty("Пароль", "wrong", true);
                    refusedSent = engine.sendLetterToSupport(page, null);
                    clicked = false;
                    engine.LocalOrganization.setExtInfoProperty("Пароль", "secret", true);
                    sent = engine.sendLetterToSupport(page, null);
                }
                finally
                {
                    CourierStartFixture.Answer = null;
                    engine.setSetting("MailServer", "SOEDHTTPPortalSupportEmail", "");
                    engine.LocalOrganization.email = oldEmail;
                }
            Assert.False(refusedSent);
            Assert.Contains("Неверный email или пароль", shown);
            Assert.True(sent);
            // Sent files are looked for below a folder named after the support address inside the
            // portal root.
            string[] files = Directory.GetFiles(Path.Combine(root, "support@portal.test"), "diag_*.zip", SearchOption.AllDirectories);
            Assert.Single(files);
        }
    }
}
