using System.IO;
using System.Text;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.util;
using Xunit;

namespace Plugin018.Tests
{
    /// <summary>
    /// The html pages the plugin writes from the templates in html/ beside the program (TempPath/page.htm, Windows-1251).
    /// The runner runs from the test folder (run-tests.sh), which is the program's folder here.
    /// </summary>
    [Collection("host")]
    public class PageTests
    {
        private static string page()
        {
            return File.ReadAllText(Path.Combine(GenericArmEngine.TempPath, "page.htm"), Encoding.GetEncoding(1251));
        }

        [Fact]
        public void OrganisationsPageListsTheUsersOrganisations()
        {
            CourierEngine engine = Host.Engine;
            using (User user = new User())
                Assert.True(engine.performAction("ABONENTS_INFO"), user.All);
            Assert.Contains("#cc_switch_user_sa_" + engine.LocalOrganization.Id, page());
            Assert.DoesNotContain("###", page());
        }

        [Fact]
        public void DocumentsPageCarriesTheOrganisationAndUser()
        {
            CourierEngine engine = Host.Engine;
            using (User user = new User())
                Assert.True(engine.PluginsManager.getActionPlugin("Courier.NET.standard_actions.DocMainPagePlugin").execute(engine, ""), user.All);
            Assert.Contains(HTMLHelper.filterHTML(engine.User.name), page());
            Assert.DoesNotContain("###", page());
        }

        /// <summary>The journal with no period shows the latest 100 history entries, their comments as text.</summary>
        [Fact]
        public void JournalShowsTheLatestEntriesWithTheirCommentsAsText()
        {
            CourierEngine engine = Host.Engine;
            CourierDocument doc = ArchiveTests.newDoc(engine, "PLAINTEXT", "SENT", System.DateTime.Now.AddDays(-20));
            for (int i = 0; i < 100; i++)
                DBHelper.execute("INSERT INTO DOC_HISTORY (DH_DOC_ID, DH_DATE, DH_TYPE, DH_ALERT_LEVEL, DH_COMMENT) VALUES (@param1, @param2, 'MAIL', 'INFO', 'Отправлен')", doc.Id, System.DateTime.Now.AddMinutes(-1));
            doc.addDocHistoryItem("ERROR", "MAIL", "Server error: \"no route\" <b>");
            using (User user = new User())
                Assert.True(engine.performWebAction("#cc_action_DAILY_JOURNAL"), user.All);
            Assert.Contains("Server error: &quot;no route&quot; &lt;b&gt;", page());
        }
    }
}
