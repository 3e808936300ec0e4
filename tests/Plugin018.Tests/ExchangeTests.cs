/*
 * Runs the plugin's exchange commands (MAIL SEND, MAIL RECEIVE, the mailbox check, the monitor
 * configuration and MAIL itself) against an SOEDHttpPortalServer and a CSCPServer started on free
 * loopback ports, with their folders under a temp directory unique to the run. A test points the
 * engine settings at a server and adds the abonents it needs with abonent. It then makes the local
 * organization an account of one type with prepare and runs the action inside a User that answers
 * dialogs. Results are checked in the server's folders, in the document state read back from the
 * database, in the tray balloon or in the log. The "host" collection gives all tests one engine
 * and database, so settings and organization changes carry over from test to test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using com.rennefen.net.cscp.server;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.transport;
using SOEDHttpPortal;
using Xunit;

namespace Plugin018.Tests
{
    /// <summary>
    /// The exchange commands of the plugin against the stand-ins of the operator's servers on 127.0.0.1:
    /// the HTTP mail portal (stubs/SOEDHttpPortal) and the CSCP server (stubs/com.rennefen.net.cscp).
    /// </summary>
    [Collection("host")]
    public class ExchangeTests
    {
        /// <summary>
        /// Created once when the class is first used. Each test takes its own subfolder of it by a
        /// distinct name, so servers never share a folder.
        /// </summary>
        private static readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "plugin018-tests", Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// Binding to port 0 lets the system choose a free port; the listener is stopped at once so
        /// the server can bind that port.
        /// </summary>
        internal static int freePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        internal static CourierAbonent abonent(CourierEngine engine, string type, string code, string email, string ext = "<extInfo/>")
        {
            // The name is the type and code joined by a space, for example "ПФР 087001". The
            // subject identifier is the code itself.
            CourierAbonent a = new CourierAbonent(engine.getDBConnection()) { Name = type + " " + code, type = type, code = code, email = email, subjectIdentifier = code, extendedInfo = ext };
            a.insert();
            return a;
        }

        /// <summary>The local organization made an account of the given type; an encrypted document for the recipient.</summary>
        private static CourierDocument prepare(CourierEngine engine, string type, string code, string identifier, string email, CourierAbonent recipient, byte[] content)
        {
            // Rewrites the shared local organization and saves it. Each call sets every account
            // field again, so a test does not depend on what an earlier test left.
            CourierAbonent org = engine.LocalOrganization;
            org.type = type;
            org.code = code;
            org.subjectIdentifier = identifier;
            org.email = email;
            org.extendedInfo = "<extInfo><Пароль>pwd</Пароль></extInfo>";
            org.update();

            CourierDocument doc = new CourierDocument(engine.getDBConnection(), engine);
            // The short random part keeps file names distinct across calls. The state is CRYPTED,
            // with the organization as sender.
            doc.init("PLAINTEXT", "", "", "MSG_" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".xml", "Письмо", org.Id, recipient.Id, "CRYPTED");
            doc.insert();
            // The content is stored under the file name plus ".zip"; the send tests expect the
            // server to hold the same bytes under the bare file name.
            engine.getFileStore().writeFile(doc.Id, doc.filename + ".zip", content);
            return doc;
        }

        /// <summary>
        /// Reads the row again by id, so the result is what the action stored.
        /// </summary>
        private static string stateOf(CourierEngine engine, CourierDocument doc)
        {
            CourierDocument d = new CourierDocument(engine.getDBConnection(), engine);
            d.getById(doc.Id);
            return d.state;
        }

        [Fact]
        public void MailSendOfAnInsurerPostsTheDocumentToTheRecipientsMailboxOnThePortal()
        {
            CourierEngine engine = Host.Engine;
            string root = Directory.CreateDirectory(Path.Combine(dir, "portal")).FullName;
            // The sender's account, with the password set by prepare, and the recipient's mailbox.
            var users = new Dictionary<string, string> { { "insurer@pfr.test", "pwd" }, { "upfr@pfr.test", "x" } };
            using (SOEDHttpPortalServer portal = new SOEDHttpPortalServer(root, freePort(), users))
            {
                // Both values go under PFRParams: HttpPortal set to "true" and the portal's
                // address, so the insurer's mail goes to this portal.
                engine.setSetting("PFRParams", "HttpPortal", "true");
                engine.setSetting("PFRParams", "SOEDHTTPPortalURL", portal.Url);
                abonent(engine, "УДЦ", "UDC", "udc@pfr.test");
                byte[] content = Encoding.ASCII.GetBytes("encrypted container");
                CourierDocument doc = prepare(engine, "Страхователь", "087-001-000001", "087-001-000001", "insurer@pfr.test",
                    abonent(engine, "ПФР", "087001", "upfr@pfr.test"), content);

                // User answers any dialog the action opens; its collected texts become the failure
                // message.
                using (User user = new User())
                    Assert.True(engine.performAction("MAIL SEND"), user.All);

                // Single requires exactly one message folder in the recipient's mailbox.
                string message = Directory.GetDirectories(Path.Combine(root, "upfr@pfr.test")).Single();
                Assert.Equal(content, File.ReadAllBytes(Path.Combine(message, doc.filename)));
                Assert.Equal("SENT", stateOf(engine, doc));
            }
        }

        [Fact]
        public void MailSendOfARespondentGoesToTheCscpServerOfItsStatisticsOffice()
        {
            CourierEngine engine = Host.Engine;
            string root = Directory.CreateDirectory(Path.Combine(dir, "cscp")).FullName;
            using (CSCPServer server = new CSCPServer(root, freePort(), new Dictionary<string, string> { { "7701", "pwd" } }))
            {
                // With HttpPortal off for RSParams, the respondent's mail goes to the CSCP server
                // named in the office's Host element.
                engine.setSetting("RSParams", "HttpPortal", "false");
                CourierAbonent office = abonent(engine, "Сервер CSCP", "45", "cscp@rosstat.test", "<extInfo><Host>127.0.0.1:" + server.Port + "</Host></extInfo>");
                byte[] content = Encoding.ASCII.GetBytes("statistics report");
                // The respondent code 7701 is the server login with password "pwd"; no email is
                // set.
                CourierDocument doc = prepare(engine, "Респондент", "7701", "45.7701 Респондент", "", office, content);

                using (User user = new User())
                    Assert.True(engine.performAction("MAIL SEND"), user.All);

                Assert.Equal(content, File.ReadAllBytes(Path.Combine(root, "7701", "out", doc.filename)));
                Assert.Equal("SENT", stateOf(engine, doc));
            }
        }

        [Fact]
        public void MonitorConfigListsTheTaxpayerAccount()
        {
            CourierEngine engine = Host.Engine;
            abonent(engine, "СОЭД", "000", "postserver@gpk.test");
            // One zero byte is enough content: only the account fields matter for the
            // configuration.
            prepare(engine, "НП", "7701000001", "7701000001", "np@gpk.test", engine.LocalOrganization, new byte[1]);

            using (User user = new User())
                Assert.True(engine.performAction("GENERATEAUTOCHECKXML"), user.All);

            XmlDocument cfg = new XmlDocument();
            // A relative path, resolved against the runner's working folder.
            cfg.Load("config/AutoMailCheck.xml");
            Assert.Equal("np@gpk.test", cfg.SelectSingleNode("/AutoMailCheck/Account/@Email").Value);
        }

        [Fact]
        public void MailboxCheckReportsWaitingMailInTheTray()
        {
            CourierEngine engine = Host.Engine;
            string root = Directory.CreateDirectory(Path.Combine(dir, "check")).FullName;
            var users = new Dictionary<string, string> { { "np@gpk.test", "pwd" }, { "ifns@gpk.test", "x" } };
            using (SOEDHttpPortalServer portal = new SOEDHttpPortalServer(root, freePort(), users))
            {
                // The taxpayer's account reaches the portal through the MailServer setting.
                engine.setSetting("MailServer", "SOEDHTTPPortalURL", portal.Url);
                abonent(engine, "СОЭД", "000", "postserver@gpk.test");
                prepare(engine, "НП", "7701000001", "7701000001", "np@gpk.test", engine.LocalOrganization, new byte[1]);
                string warning;
                new MelveLin.network.SOEDHttpPortalClient { Url = portal.Url, Email = "ifns@gpk.test", Password = "x" }
                    .PostMessage("ON_TREB_7701000001_0001_x_01_01.zip", "x", "np@gpk.test", new byte[100], out warning);

                using (User user = new User())
                    Assert.True(engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.CheckMailboxesActionPlugin").execute(engine, "CHECKMAIL"), user.All);

                Assert.Contains("Неполученная почта: 1", ((Courier.NET.GUI.CourierGUI)MelveLin.GUI.GenericArmGUI.getInstance()).getTrayIcon().BalloonTipText);
            }
        }

        /// <summary>An insurer account on the PFR HTTP portal: the check asks the portal once (one entry in the log) and reports its mail.</summary>
        [Fact]
        public void MailboxCheckReportsWaitingPfrPortalMailOnce()
        {
            CourierEngine engine = Host.Engine;
            string root = Directory.CreateDirectory(Path.Combine(dir, "check-pfr")).FullName;
            var users = new Dictionary<string, string> { { "insurer@pfr.test", "pwd" }, { "upfr@pfr.test", "x" } };
            using (SOEDHttpPortalServer portal = new SOEDHttpPortalServer(root, freePort(), users))
            {
                engine.setSetting("PFRParams", "HttpPortal", "true");
                engine.setSetting("PFRParams", "SOEDHTTPPortalURL", portal.Url);
                abonent(engine, "УДЦ", "UDC", "udc@pfr.test");
                prepare(engine, "Страхователь", "087-001-000001", "087-001-000001", "insurer@pfr.test", engine.LocalOrganization, new byte[1]);
                string warning;
                new MelveLin.network.SOEDHttpPortalClient { Url = portal.Url, Email = "upfr@pfr.test", Password = "x" }
                    .PostMessage("087-001-000001_x.zip", "x", "insurer@pfr.test", new byte[100], out warning);
                // Splitting on the account's log marker gives one piece more than the number of
                // occurrences, for example two entries give three pieces; only the difference is
                // used.
                Func<int> checks = () => File.ReadAllText(MelveLin.util.RennefenLogger.full_fn)
                    .Split(new[] { "[AUTOMAILCHECK]" + engine.LocalOrganization.Name + "(Страхователь)" }, StringSplitOptions.None).Length;
                int before = checks();

                using (User user = new User())
                    Assert.True(engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.CheckMailboxesActionPlugin").execute(engine, "CHECKMAIL"), user.All);

                Assert.Contains("Неполученная почта: 1", ((Courier.NET.GUI.CourierGUI)MelveLin.GUI.GenericArmGUI.getInstance()).getTrayIcon().BalloonTipText);
                // The check must add exactly one entry for this account.
                Assert.Equal(before + 1, checks());
            }
        }

        /// <summary>A taxpayer account with a container from its inspection waiting on the portal; MAIL RECEIVE run.</summary>
        private static CourierDocument receive(CourierEngine engine, string name)
        {
            string root = Directory.CreateDirectory(Path.Combine(dir, name)).FullName;
            var users = new Dictionary<string, string> { { "np@gpk.test", "pwd" }, { "ifns@gpk.test", "x" } };
            using (SOEDHttpPortalServer portal = new SOEDHttpPortalServer(root, freePort(), users))
            {
                engine.setSetting("MailServer", "SOEDHTTPPortalURL", portal.Url);
                abonent(engine, "СОЭД", "000", "postserver@gpk.test");
                abonent(engine, "НО", "7701", "ifns@gpk.test");
                prepare(engine, "НП", "7701000001", "7701000001", "np@gpk.test", engine.LocalOrganization, new byte[1]);
                // A container from the inspection (НО 7701) to the taxpayer (НП 7701000001) with a
                // new exchange id and one letter in it.
                UniFormatContainer cont = new UniFormatContainer(new UniFormatAbonent { subjectIdentifier = "7701", subjectType = "НО" },
                    new UniFormatAbonent { subjectIdentifier = "7701000001", subjectType = "НП" }, Guid.NewGuid().ToString(), "ПисьмоНО", "письмо");
                cont.addDocument(new UniFormDocument { DocType = "письмо", DocFileName = "letter.txt", DocContent = Encoding.ASCII.GetBytes("letter") });
                // The GUID makes the attachment name unique, so the lookup by DOC_FILENAME below
                // finds this run's document.
                string attName = "IU_7701_7701000001_" + Guid.NewGuid().ToString("N") + "_01_01.zip", warning;
                new MelveLin.network.SOEDHttpPortalClient { Url = portal.Url, Email = "ifns@gpk.test", Password = "x" }
                    .PostMessage(attName, cont.ExchangeId, "np@gpk.test", cont.createContainer(), out warning);

                using (User user = new User())
                    Assert.True(engine.performAction("MAIL RECEIVE"), user.All);

                // Receiving must empty the taxpayer's mailbox on the portal.
                Assert.Empty(Directory.GetDirectories(Path.Combine(root, "np@gpk.test")));
                return CourierDocument.get<CourierDocument>("DOC_FILENAME=@param1", attName);
            }
        }

        [Fact]
        public void MailReceiveTakesTheWaitingContainerIntoTheDatabaseAndHandsItToProcessing()
        {
            CourierEngine engine = Host.Engine;
            // The setting is shared by all tests, so it is set explicitly before receiving.
            engine.setSetting("Mail", "SkipInboxProcessing", "false");
            CourierDocument doc = receive(engine, "receive");
            Assert.Equal("ПисьмоНО", doc.docType);
            // Processing moves the document on from RECEIVED.
            Assert.NotEqual("RECEIVED", doc.state);
        }

        [Fact]
        public void ReceivedDocumentsLeftUnprocessedAreProcessedOnRequest()
        {
            CourierEngine engine = Host.Engine;
            // With processing skipped, the received document stays RECEIVED until
            // ProcessIncomingAction runs.
            engine.setSetting("Mail", "SkipInboxProcessing", "true");
            CourierDocument doc = receive(engine, "skip");
            Assert.Equal("RECEIVED", doc.state);

            using (User user = new User())
                Assert.True(engine.PluginsManager.getActionPlugin("CourierPluginStandard.standard_actions.ProcessIncomingAction").execute(engine, ""), user.All);
            // Set back before the last check, so later tests see processing on again.
            engine.setSetting("Mail", "SkipInboxProcessing", "false");
            Assert.NotEqual("RECEIVED", stateOf(engine, doc));
        }

        [Fact]
        public void NotaryHasNoExchange()
        {
            CourierEngine engine = Host.Engine;
            // The type is changed only on the shared in-memory organization and restored in
            // finally.
            string type = engine.LocalOrganization.type;
            engine.LocalOrganization.type = "Нотариат";
            try
            {
                MelveLin.engine.IActionPluginExt mail = (MelveLin.engine.IActionPluginExt)engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.ExchangeActionPlugin");
                Assert.False(mail.isAvailableInCurrentMode());
                using (User user = new User())
                {
                    // MAIL is refused with no dialog shown.
                    Assert.False(engine.performAction("MAIL"));
                    Assert.Empty(user.Shown);
                }
                // no exchange is left marked as running
                Assert.False((bool)engine.PluginsManager.findType("Courier.NET.standard_actions.StandardExchangeAction").GetField("IsExchangeActive").GetValue(null));
            }
            finally
            {
                engine.LocalOrganization.type = type;
            }
        }

        /// <summary>An organisation type whose exchange plugin is not installed: MAIL fails, and no exchange is left marked as running.</summary>
        [Fact]
        public void FailedExchangeLeavesNoExchangeRunning()
        {
            CourierEngine engine = Host.Engine;
            string type = engine.LocalOrganization.type;
            // The saved type is restored in finally, as in the test above.
            engine.LocalOrganization.type = "Прочие";
            try
            {
                using (User user = new User())
                    Assert.False(engine.performAction("MAIL"));
                // The static flag IsExchangeActive is read by reflection through the type the
                // plugins manager found.
                Assert.False((bool)engine.PluginsManager.findType("Courier.NET.standard_actions.StandardExchangeAction").GetField("IsExchangeActive").GetValue(null));
            }
            finally
            {
                engine.LocalOrganization.type = type;
            }
        }
    }
}
