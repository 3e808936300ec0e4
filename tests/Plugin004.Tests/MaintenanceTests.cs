using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.engine;
using MelveLin.engine;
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
            MelveLin.util.DBHelper.executeQuery("UPDATE USER_ROLES SET ROLE_ACTIONS=@param1 WHERE ROLE_ID=@param2", "ADMIN,USERS,EXPORT_BANK_ANALITIKA", engine.User.getUserRole().Id);
            Assert.True(engine.performAction("USERS"));
            string page = File.ReadAllText(GenericArmEngine.TempPath + "/page.htm", Encoding.GetEncoding(1251));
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
                if (started) return;
                started = true;
                Host.Field<TextBox>(f, "ExportDirEdit").Text = dir;
                // pressed after this tick, so the message at the end is answered by the next ones
                f.BeginInvoke(new Action(() => { Host.Field<Button>(f, "StartBtn").PerformClick(); f.DialogResult = DialogResult.Cancel; }));
            }))
                engine.performAction("EXPORT_BANK_ANALITIKA");
            XmlDocument index = new XmlDocument();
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
                rows = Host.Field<DataGridView>(f, "grid").Rows.Count;
                f.DialogResult = DialogResult.Cancel;
            }))
                Assert.True(engine.PluginsManager.getActionPlugin("CourierPluginMaintaince.standart_plugins.SQLUtilPlugin").execute(engine, ""));
            Assert.True(rows > 0);
        }
    }
}
