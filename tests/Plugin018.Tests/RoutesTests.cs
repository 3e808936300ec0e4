using System.IO;
using System.Text;
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.util;
using Xunit;

namespace Plugin018.Tests
{
    [Collection("host")]
    public class RoutesTests
    {
        private static string page()
        {
            return File.ReadAllText(Path.Combine(GenericArmEngine.TempPath, "page.htm"), Encoding.GetEncoding(1251));
        }

        /// <summary>Menu items and page links reach the classes that do their work (config/actions.xml).</summary>
        [Fact]
        public void MenuItemsAndPageLinksReachTheirScreens()
        {
            CourierEngine engine = Host.Engine;
            using (User user = new User())
            {
                Assert.True(engine.performAction("MY_RIGHTS"), user.All);
                Assert.Contains(HTMLHelper.filterHTML(engine.User.name, false), page());
                Assert.True(engine.performAction("EDIT_USER"));
                Assert.Contains("[Пользователь " + engine.User.login + "]", user.All);
                Assert.True(engine.performAction("DAILY_BLOG"), user.All);
                Assert.Contains("#cc_action_DAILY_BLOG ", page());
                Assert.True(engine.performWebAction("#cc_action_DAILY_JOURNAL"));
                Assert.Contains("#cc_action_DAILY_JOURNAL ", page());
                // the retroconversion replies are document actions: with no document selected nothing is done
                Assert.False(engine.performAction("REPLY_RETRO_YES"));
                Assert.False(engine.performAction("REPLY_RETRO_NO"));
                Assert.DoesNotContain("отсутствия в имеющихся плагинах", user.All);
                Assert.DoesNotContain("###", page());
            }
        }
    }
}
