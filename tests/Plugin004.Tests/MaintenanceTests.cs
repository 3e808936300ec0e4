/*
 * Drives the host's maintenance actions end to end: the user roles page, document export, the SQL
 * console, the subscription page, refreshing organization data from an HTTP portal, and migration
 * to MS SQL. Each test runs an action through the engine or a plugin, with User answering dialogs
 * or running a callback on one named form type. It then checks the page written to the temp
 * folder, the exported index, the grid, the database or the log. The host and database are shared,
 * so the organization data taxpayer saves stays for later tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.DB;
using MelveLin.engine;
using MelveLin.util;
using SOEDHttpPortal;
using Xunit;

namespace Plugin004.Tests
{
    [Collection("host")]
    public class MaintenanceTests
    {
        [Fact]
        public void UserRolesPage_ListsTheUsersGrantedActions()
        {
            CourierEngine engine = Host.Engine;
            // The role's action list is rewritten, so the page must list EXPORT_BANK_ANALITIKA and
            // not HELP.
            MelveLin.util.DBHelper.executeQuery("UPDATE USER_ROLES SET ROLE_ACTIONS=@param1 WHERE ROLE_ID=@param2", "ADMIN,USERS,EXPORT_BANK_ANALITIKA", engine.User.getUserRole().Id);
            Assert.True(engine.performAction("USERS"));
            // The page is read as Windows-1251.
            string page = File.ReadAllText(GenericArmEngine.TempPath + "/page.htm", Encoding.GetEncoding(1251));
            // The user name goes through the same HTML filter helper before the comparison.
            Assert.Contains("Пользователь: " + MelveLin.util.HTMLHelper.filterHTML(engine.User.name, false), page);
            Assert.Contains("<li><span>&nbsp;EXPORT_BANK_ANALITIKA</span></li>", page);
            Assert.DoesNotContain("HELP", page);
        }

        [Fact]
        public void ExportDocuments_WritesTheIndexWithTheOrganization()
        {
            CourierEngine engine = Host.Engine;
            string dir = Path.Combine(Path.GetTempPath(), "export" + DateTime.Now.Ticks);
            bool started = false;
            using (new User(formType: "ExportDocsForm", act: f =>
            {
                // User's timer fires every 100 ms while the form is open, so started keeps act to
                // its first call.
                if (started) return;
                started = true;
                Host.Field<TextBox>(f, "ExportDirEdit").Text = dir;
                // pressed after this tick, so the message at the end is answered by the next ones
                f.BeginInvoke(new Action(() => { Host.Field<Button>(f, "StartBtn").PerformClick(); f.DialogResult = DialogResult.Cancel; }));
            }))
                engine.performAction("EXPORT_BANK_ANALITIKA");
            XmlDocument index = new XmlDocument();
            // Single requires exactly one ExportDocs_*.xml index in the fresh folder.
            index.Load(Directory.GetFiles(dir, "ExportDocs_*.xml").Single());
            Assert.Equal("ImportAbnDocuments", index.DocumentElement.Name);
            Assert.Equal(engine.LocalOrganization.code, index.DocumentElement.GetAttribute("AbnCode"));
        }

        [Fact]
        public void SqlConsole_RunsAQueryOnTheDatabase()
        {
            CourierEngine engine = Host.Engine;
            int rows = -1;
            using (new User(formType: "SQLUtilForm", act: f =>
            {
                Host.Field<TextBox>(f, "sqlBox").Text = "SELECT ABN_NAME FROM ABONENTS";
                Host.Field<Button>(f, "runButton").PerformClick();
                // The grid row count is read right after the click, before Cancel closes the form.
                rows = Host.Field<DataGridView>(f, "grid").Rows.Count;
                f.DialogResult = DialogResult.Cancel;
            }))
                Assert.True(engine.PluginsManager.getActionPlugin("CourierPluginMaintaince.standart_plugins.SQLUtilPlugin").execute(engine, ""));
            Assert.True(rows > 0);
        }
    
        /// <summary>The local organization a taxpayer account of the portal (password pwd) until disposed</summary>
        private static void taxpayer(CourierEngine engine)
        {
            // The changes are saved with update. The password pwd and the bot name are read from
            // extendedInfo.
            CourierAbonent org = engine.LocalOrganization;
            org.type = "НП";
            org.code = "7701234567";
            org.subjectIdentifier = "7701234567770101001";
            org.email = "np7701234567@portal.example";
            org.CardId = "CARD-1";
            org.extendedInfo = "<extInfo><Пароль>pwd</Пароль><TelegramBot>courier_bot</TelegramBot></extInfo>";
            org.update();
        }

        [Fact]
        public void SubscribePage_GivesTheHourlyCodeOfTheAccount_OnlyForTaxpayerInsurerRespondent()
        {
            CourierEngine engine = Host.Engine;
            taxpayer(engine);
            // The expected code depends on the UTC hour, taken here just before the action runs.
            string hour = DateTime.UtcNow.ToString("yyyy-MM-dd HH");
            Assert.True(engine.performAction("SUBSCRIBE"));
            string page = File.ReadAllText(GenericArmEngine.TempPath + "/page.htm", Encoding.GetEncoding(1251));
            // The code is six characters of the lower-case MD5 hex, starting at index 16. The hash
            // is taken over the ASCII text of the hour, INN, subject identifier and password, in
            // that order.
            string code = CryptUtils.calcMD5(Encoding.ASCII.GetBytes(hour + "7701234567" + "7701234567770101001" + "pwd")).ToLower().Substring(16, 6);
            Assert.Contains("<b>7701234567770101001 " + code + "</b>", page);
            Assert.Contains("@courier_bot", page);

            IActionPluginExt plugin = (IActionPluginExt)engine.PluginsManager.getActionPlugin("CourierPluginMaintaince.standart_plugins.SubscribePagePlugin");
            // type is changed in memory only, without update. That is enough for the plugin to
            // report itself unavailable.
            engine.LocalOrganization.type = "АлкоКлиент";
            Assert.False(plugin.isAvailableInCurrentMode());
        }

        [Fact]
        public void RefreshFromPortal_OneAccount_AndAllOnTheCard()
        {
            CourierEngine engine = Host.Engine;
            taxpayer(engine);
            // A unique folder per run is the portal's root. reginfo/np.xml is the registration
            // record the portal serves for the account.
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "plugin004-portal-" + Guid.NewGuid().ToString("N"))).FullName;
            Directory.CreateDirectory(Path.Combine(root, "reginfo"));
            File.WriteAllText(Path.Combine(root, "reginfo", "np.xml"), "<REGINFO ABN_CODE=\"7701234567\" ABN_NAME=\"ООО Ромашка (с портала)\" ABN_SUBJECT_IDENTIFIER=\"7701234567770101001\" ABN_MAIL=\"np7701234567@portal.example\" ABN_KPP=\"770101001\"><CERTIFICATES /></REGINFO>");
            // Port 0 lets the system pick a free port. The listener is stopped at once so the
            // portal server can take that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // The portal knows a single account: the organization's e-mail with password pwd.
            using (SOEDHttpPortalServer portal = new SOEDHttpPortalServer(root, port, new Dictionary<string, string> { { "np7701234567@portal.example", "pwd" } }))
            {
                engine.setSetting("MailServer", "SOEDHTTPPortalURL", portal.Url);
                engine.setSetting("MailServer", "HttpPortalMailDomain", "portal.example");
                using (User user = new User())
                    Assert.True(engine.performAction("UPDATE_ABONENT_INFO"), string.Join(" | ", user.Shown));
                Assert.Equal("ООО Ромашка (с портала)", AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", engine.LocalOrganization.Id).Name);

                // The name in the record is changed, so the second refresh has a visible effect.
                File.WriteAllText(Path.Combine(root, "reginfo", "np.xml"), File.ReadAllText(Path.Combine(root, "reginfo", "np.xml")).Replace("(с портала)", "(еще раз)"));
                using (User user = new User())
                {
                    Assert.True(engine.performAction("UPDATE_ORGANIZATION_INFO"));
                    // The message is expected to report one refreshed account.
                    Assert.Contains("(всего 1)", string.Join(" ", user.Shown));
                }
                Assert.Equal("ООО Ромашка (еще раз)", AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", engine.LocalOrganization.Id).Name);
            }
        }

        [Fact]
        public void MigrationToMsSql_GoesAsFarAsTheServerConnection()
        {
            CourierEngine engine = Host.Engine;
            string log = Path.Combine(RennefenLogger.LogsDir, RennefenLogger.logFileName);
            // The log's current length is kept, so only text written during the migration is
            // searched.
            int logged = File.Exists(log) ? File.ReadAllText(log).Length : 0;
            bool started = false;
            using (new User(formType: "SQLMigrationForm", act: f =>
            {
                if (started) return;
                started = true;
                // Port 1 on the loopback address with a two-second timeout makes the connection
                // fail quickly.
                Host.Field<TextBox>(f, "connStringBox").Text = "Data Source=127.0.0.1,1;Connect Timeout=2;";
                Host.Field<CheckBox>(f, "SkipIntegrityCheckBox").Checked = true;
                Host.Field<CheckBox>(f, "CreateDBBox").Checked = true;
                // The click is posted to run after this tick. Cancel is set once the click has
                // been handled, so the form closes.
                f.BeginInvoke(new Action(() => { Host.Field<Button>(f, "startBtn").PerformClick(); f.DialogResult = DialogResult.Cancel; }));
            }))
                Assert.True(engine.performAction("MIGRATE_TO_MSSQL"));
            // started shows the migration form was shown and filled.
            Assert.True(started);
            // the error box of the refused connection (logged as it is shown)
            Assert.Contains("Ошибка создания базы данных, миграция произведена не будет!", File.ReadAllText(log).Substring(logged));
        }
    }
}
