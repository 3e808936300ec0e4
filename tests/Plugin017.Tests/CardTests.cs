using System.Windows.Forms;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginSverka;
using Xunit;

namespace Plugin017.Tests
{
    /// <summary>The abonent cards of the plugin, opened by the host for the abonent's type</summary>
    [Collection("host")]
    public class CardTests
    {
        [Fact]
        public void Cards_OpenedForTheSverkaTypes_ClientCardMakesTheIdentifierAndAddressFromTheInn()
        {
            CourierEngine engine = Host.Engine;
            Assert.IsType<SverkaContragentForm>(engine.PluginsManager.getAbonentEditFormPlugin(new CourierAbonent { type = "СверкаКонтрагент" }));
            Assert.IsType<SverkaServerForm>(engine.PluginsManager.getAbonentEditFormPlugin(new CourierAbonent { type = "СверкаСервер" }));

            CourierAbonent account = new CourierAbonent { type = "СверкаКлиент", code = "", Name = "Клиент", email = "", subjectIdentifier = "", extendedInfo = "<extInfo/>" };
            var card = (SverkaClientForm)engine.PluginsManager.getAbonentEditFormPlugin(account);
            card.init(engine);
            string[] made = null;
            using (new User(formType: "SverkaClientForm", act: f =>
            {
                card.codeTextBox.Text = "7705000002";
                made = new[] { card.identifierTextBox.Text, card.emailTextBox.Text, card.PasswordTextBox.Text };
                f.DialogResult = DialogResult.Cancel;
            }))
                Assert.False(card.edit(account));
            Assert.Equal(new[] { "SV7705000002000000000", "SV7705000002000000000@post-server.example" }, new[] { made[0], made[1] });
            Assert.Equal(8, made[2].Length);
        }
    }
}
