using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.util;
using Xunit;

namespace Plugin018.Tests
{
    [Collection("host")]
    public class LicenceTests
    {
        [Fact]
        public void WithoutLicenceFileCreateRefusesAndImportIsNotOffered()
        {
            CourierEngine engine = Host.Engine;
            int docs = DBHelper.executeScalar<int>("SELECT COUNT(*) FROM DOCS");

            using (User user = new User())
            {
                Assert.False(engine.performAction("CREATEDOCNP NALOGLetter"));
                Assert.Contains("отсутствия или просроченности лицензии", user.All);
            }
            Assert.Equal(docs, DBHelper.executeScalar<int>("SELECT COUNT(*) FROM DOCS"));

            IActionPluginExt import = (IActionPluginExt)engine.PluginsManager.getActionPlugin("Courier.NET.standard_actions.StandardImportDocAction");
            using (new User())
                Assert.False(import.isAvailableInCurrentMode());
        }

        [Fact]
        public void HelpShowsThatNoLicenceIsFound()
        {
            using (User user = new User())
            {
                Host.Engine.performAction("HELP LICENSE");
                Assert.Contains("Лицензии не обнаружено!", user.All);
            }
        }
    }
}
