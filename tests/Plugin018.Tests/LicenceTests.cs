using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using Xunit;

namespace Plugin018.Tests
{
    [Collection("host")]
    public class LicenceTests
    {
        /// <summary>Without a licence the host refuses creating and importing on every route: menu tags, the create and import pages' links.</summary>
        [Fact]
        public void WithoutLicenceFileCreateAndImportAreRefusedOnEveryRoute()
        {
            CourierEngine engine = Host.Engine;
            int docs = DBHelper.executeScalar<int>("SELECT COUNT(*) FROM DOCS");

            IActionPluginExt import = (IActionPluginExt)engine.PluginsManager.getActionPlugin("Courier.NET.standard_actions.StandardImportDocAction");
            using (User user = new User())
            {
                Assert.False(import.isAvailableInCurrentMode());
                Assert.False(engine.performAction("CREATEDOCNP NALOGLetter"));
                Assert.False(engine.performAction("IMPORTFSS ФСС Форма4"));
                Assert.True(engine.performWebAction("#cc_action_IMPORTNP NALOGALL"));
                Assert.True(engine.performWebAction("#cc_action_IMPORT"));
                // refused as quietly as the greyed menu item: no dialog, a note in the status line
                Assert.Empty(user.Shown);
                Assert.Contains("недоступно", ((IGenericArmMainForm)GenericArmGUI.mainForm).getStateLabel().Text);
            }
            Assert.Equal(docs, DBHelper.executeScalar<int>("SELECT COUNT(*) FROM DOCS"));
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
