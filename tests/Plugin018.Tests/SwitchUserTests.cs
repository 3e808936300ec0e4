/*
 * Runs RELOGIN while the User helper logs in as sa, then checks the message announcing sa and that
 * the engine's current user is now sa.
 */
using Courier.NET.engine;
using Xunit;

namespace Plugin018.Tests
{
    [Collection("host")]
    public class SwitchUserTests
    {
        [Fact]
        public void ReloginSwitchesToTheChosenUserAndOrganization()
        {
            CourierEngine engine = Host.Engine;
            using (User user = new User())
            {
                Assert.True(engine.performAction("RELOGIN"), user.All);
                Assert.Contains("Активный пользователь: [sa]", user.All);
            }
            Assert.Equal("sa", engine.User.login);
        }
    }
}
