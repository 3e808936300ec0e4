/*
 * Checks the abonent edit forms that the plugin supplies to the host for its abonent types, and
 * account creation for the local organization against a local portal server. The first test fills
 * the client card through User's form callback and captures the values the card derives from the
 * INN. The second installs a certificate and points the settings at the portal. It then runs the
 * account action and reads the registered account back through the portal client, and finally
 * restores the organization's code and removes the certificate row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginSverka;
using MelveLin.DB;
using MelveLin.util;
using MelveLin.network;
using SOEDHttpPortal;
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
            // The plugin picks the form class from the abonent's type alone, so a bare abonent
            // with only the type set is enough.
            Assert.IsType<SverkaContragentForm>(engine.PluginsManager.getAbonentEditFormPlugin(new CourierAbonent { type = "СверкаКонтрагент" }));
            Assert.IsType<SverkaServerForm>(engine.PluginsManager.getAbonentEditFormPlugin(new CourierAbonent { type = "СверкаСервер" }));

            CourierAbonent account = new CourierAbonent { type = "СверкаКлиент", code = "", Name = "Клиент", email = "", subjectIdentifier = "", extendedInfo = "<extInfo/>" };
            var card = (SverkaClientForm)engine.PluginsManager.getAbonentEditFormPlugin(account);
            card.init(engine);
            string[] made = null;
            using (new User(formType: "SverkaClientForm", act: f =>
            {
                // Typing the INN makes the card fill in its other fields. They are captured inside
                // the callback, while the form is still open, before Cancel closes it.
                card.codeTextBox.Text = "7705000002";
                made = new[] { card.identifierTextBox.Text, card.emailTextBox.Text, card.PasswordTextBox.Text };
                f.DialogResult = DialogResult.Cancel;
            }))
                Assert.False(card.edit(account));
            // From INN 7705000002 the identifier becomes SV, then the INN, then nine zeros:
            // SV7705000002000000000. The email is that identifier at post-server.example.
            Assert.Equal(new[] { "SV7705000002000000000", "SV7705000002000000000@post-server.example" }, new[] { made[0], made[1] });
            // The password is generated, so only its length of 8 is fixed.
            Assert.Equal(8, made[2].Length);
        }

        [Fact]
        public void ClientCard_SavedAtAccountCreation_RegistersTheAccountOnThePortal_TheHostReadsItsRegInfoBack()
        {
            CourierEngine engine = Host.Engine;
            CourierAbonent org = engine.LocalOrganization;
            string code = org.code;
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "plugin017-reg-" + Guid.NewGuid().ToString("N"))).FullName;
            using (SignTests.StoreCert installed = new SignTests.StoreCert(1702, "plugin017 account"))
            using (SOEDHttpPortalServer portal = new SOEDHttpPortalServer(root, ExchangeTests.freePort(), new Dictionary<string, string>()))
            // the card saved as by its button, from the window's message loop (the dialogs it shows then are answered)
            using (User user = new User(formType: "SverkaClientForm", act: f => f.BeginInvoke((Action)Host.All<Button>(f).Single(b => b.Text == "Сохранить").PerformClick)))
            try
            {
                X509Certificate2 cert = installed.Cert;
                // the user's encryption certificate, copied to the account made for the organization
                DBHelper.execute("INSERT INTO CERTIFICATES (CERT_USER_ID, CERT_SIGN_STAMP, CERT_CRYPT_FLAG, CERT_SIGN_RIGHTS, CERT_SIGN_FIO, CERT_START_DATE, CERT_END_DATE, CERT_FILE) VALUES (@param1, @param2, 1, 3, 'Шифровальщик', @param3, @param4, @param5)",
                    engine.User.Id, cert.Thumbprint, cert.NotBefore, cert.NotAfter, cert.RawData);
                engine.setSetting("SverkaParams", "SOEDHTTPPortalURL", portal.Url);
                // The new organization code changes the account identifier to
                // SV7706000005000000000, as read back below. The finally block puts the old code
                // back.
                org.code = "7706000005";
                org.update();
                Assert.True(engine.performAction("SVERKA_CREATE_ACCOUNT CURRENT"));
                // Shown collects the messages User was shown, and the success message must be
                // among them.
                Assert.Contains("Создание/обновление учетной записи на портале прошло успешно!", user.Shown);

                CourierAbonent read = CourierAbonent.addOrUpdateAbonent(new SOEDHttpPortalClient { Url = portal.Url }, "SV7706000005000000000", "СверкаКлиент", "СверкаКонтрагент");
                Assert.Equal(new[] { "7706000005", org.Name }, new[] { read.code, read.Name });
                // The account read from the portal must carry the encryption certificate inserted
                // above, found by its thumbprint.
                Assert.NotNull(read.getCertificateByThumbprint(cert.Thumbprint));
            }
            finally
            {
                // Removes the certificate row by thumbprint, so later tests in the collection see
                // no extra encryption certificate.
                DBHelper.execute("DELETE FROM CERTIFICATES WHERE CERT_SIGN_STAMP=@param1", installed.Cert.Thumbprint);
                org.code = code;
                org.update();
            }
        }
    }
}
