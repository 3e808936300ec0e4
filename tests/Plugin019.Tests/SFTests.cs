using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Courier.NET.DB;
using Courier.NET.engine;
using SFService;
using Xunit;

namespace Plugin019.Tests
{
    /// <summary>The SF service stand-in on 127.0.0.1 with two organisations, A (the local one) and B.</summary>
    public class SFServiceFixture : IDisposable
    {
        /// <summary>
        /// The server on port 18391. It is created in the constructor and disposed once, after the
        /// last test of the "sf" collection.
        /// </summary>
        public SfdoServiceServer Server;
        /// <summary>
        /// The server's working folder. Tests drop files into it, such as portal certificates under
        /// certs/&lt;org id&gt;.
        /// </summary>
        public string Dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sfservice");
        /// <summary>
        /// The local abonent registered with the same id, INN, KPP, login and password as the
        /// server's organisation "a", so the plugin's logins as the local organisation match the
        /// server.
        /// </summary>
        public CourierAbonent A;

        public SFServiceFixture()
        {
            if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
            Server = new SfdoServiceServer(Dir, 18391, new List<SfdoServiceServer.Org> {
                new SfdoServiceServer.Org { Login = "a", Password = "pa", Id = "2AE-A-0001", Inn = "7701000001", Kpp = "770101001", Name = "ООО Альфа" },
                new SfdoServiceServer.Org { Login = "b", Password = "pb", Id = "2AE-B-0002", Inn = "7702000002", Kpp = "770201001", Name = "ООО Бета" } });
            CourierEngine engine = Host.Engine;
            A = Host.Abonent("КлиентСФ", "ООО Альфа", "2AE-A-0001", "7701000001", "Логин", "a", "Пароль", "pa", "КПП", "770101001");
            engine.setLocalOrganization(A);
        }

        /// <summary>SFServiceUtil of the plugin, as its callers make it (URL from SF/ServiceURL), logged in as login.</summary>
        public dynamic Util(string login, string password)
        {
            // The type is looked up by name in the loaded plugin, so the result is dynamic. Every
            // later member access is resolved at run time, and a renamed member fails only when
            // the test runs.
            dynamic util = Host.Create("CourierPluginSF.standard_plugins.sf.SFServiceUtil", Host.Engine);
            util.ServiceURL = Server.Url;
            util.login = login;
            util.password = password;
            return util;
        }

        public void Dispose() { Server.Dispose(); }
    }

    /// <summary>
    /// One SFServiceFixture is shared by all classes in the "sf" collection, so they share one
    /// server on one port and xUnit does not run them in parallel.
    /// </summary>
    [CollectionDefinition("sf")]
    public class SFServiceCollection : ICollectionFixture<SFServiceFixture> { }

    [Collection("sf")]
    public class SFTests
    {
        private readonly SFServiceFixture f;

        public SFTests(SFServiceFixture f) { this.f = f; }

        [Fact]
        public void HostLoadsThePluginsAndCardsOfSF()
        {
            CourierPluginsManager pm = Host.Engine.PluginsManager;
            // The plugin is chosen by document type and code: the invoice code and the
            // corrected-invoice code map to different import plugins.
            Assert.Equal("ImportSFDocPlugin", pm.getImportDocPlugin("СФ", "ON_SFAKT", "").GetType().Name);
            Assert.Equal("ImportKSFDocPlugin", pm.getImportDocPlugin("СФ", "ON_KORSFAKT", "").GetType().Name);
            Assert.Equal("EditSFDocPlugin", pm.getEditDocPlugin("СФ", "ON_SFAKT", "").GetType().Name);
            Assert.NotNull(pm.getColumnFormatterPlugin("VerboseSFExtDocStatePlugin"));
            Assert.NotNull(pm.getActionPlugin("CourierPluginSF.standard_plugins.sf.SFWebExchangeAction"));
            // Each pair is an abonent type and the card form class expected for it. The forms are
            // disposed right after the name check.
            foreach (var card in new[] { new[] { "КлиентСФ", "SFClientEditForm" }, new[] { "КонтрагентСФ", "SFContragentEditForm" } })
                using (var form = (System.Windows.Forms.Form)pm.getAbonentEditFormPlugin(new CourierAbonent { type = card[0] }))
                    Assert.Equal(card[1], form.GetType().Name);
        }

        [Fact]
        public void WebExchange_DocumentSentToServiceIsReadBackByRecipient()
        {
            byte[] content = Encoding.UTF8.GetBytes("акт выполненных работ"), sign = { 1, 2, 3 };
            dynamic a = f.Util("a", "pa"), b = f.Util("b", "pb");
            string syncId, aSyncId;
            // An empty sync id asks for the full list. Here only the returned sync id matters: it
            // marks where each side starts, so later calls see only changes made after this point.
            b.receiveDocList("", false, out syncId);
            a.receiveDocList("", false, out aSyncId);
            // The first argument is B's organisation id on the server, which addresses the
            // document to B. The returned guid is the document's id on the service.
            string guid = a.createRawDoc("2AE-B-0002", "act.txt", "15", new DateTime(2026, 12, 1), "Акт", "Текст акта", "ACT", content, sign);
            a.sendDoc(guid);
            a.closeClient();

            // Each call passes the previous sync id and replaces it with a new one. The new
            // document shows up as a change of type 0.
            dynamic changes = b.receiveDocList(syncId, false, out syncId);
            Assert.Equal(guid, changes[0].docId);
            Assert.Equal(0, changes[0].changeType1);
            dynamic info = b.getDocInfo(guid);
            Assert.Equal("2AE-A-0001", info.senderId);
            Assert.Equal("Акт", info.rawInfo.subject);
            Assert.Equal(new DateTime(2026, 12, 1), info.rawInfo.docDate);
            Assert.Equal(content, (byte[])b.getDocContent(guid));
            Assert.Equal(sign, (byte[])b.getDocSignatures(guid)[0]);
            // Once B has read up to the new sync id, nothing is left and the call returns null
            // rather than an empty list.
            Assert.Null(b.receiveDocList(syncId, false, out syncId));
            // the sender gets the delivery as a change of state
            Assert.Equal(1, a.receiveDocList(aSyncId, false, out syncId)[0].changeType1);
        }

        [Fact]
        public void ClientCard_SettingsAndCertificatesTakenFromThePortal()
        {
            X509Certificate2 portalCert = Host.MakeCert("CN=Альфа на портале");
            Directory.CreateDirectory(Path.Combine(f.Dir, "certs", "2AE-A-0001"));
            File.WriteAllBytes(Path.Combine(f.Dir, "certs", "2AE-A-0001", "a.cer"), portalCert.RawData);
            using (var card = (System.Windows.Forms.Form)Host.Engine.PluginsManager.getAbonentEditFormPlugin(f.A))
            {
                dynamic c = card;
                // the card of an organisation not filled in yet: what the service fills stays on it
                CourierAbonent blank = CourierAbonent.get<CourierAbonent>("ABN_ID=@param1", f.A.Id);
                // Clearing code, name and identifier, and resetting extendedInfo to an empty
                // element, makes the card look like an organisation not filled in yet. Whatever
                // appears afterwards must come from the service.
                blank.code = blank.Name = blank.subjectIdentifier = "";
                blank.extendedInfo = "<extInfo/>";
                c.Abonent = blank;
                c.LoginBox.Text = "a";
                c.PasswordTextBox.Text = "pa";
                using (new User())
                    card.GetType().GetMethod("button1_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(card, new object[] { null, EventArgs.Empty });
                // The four fields are joined into one string so that a single assertion shows
                // every mismatch at once.
                Assert.Equal("2AE-A-0001|7701000001|770101001|ООО Альфа", c.identifierTextBox.Text + "|" + c.codeTextBox.Text + "|" + c.KPPEditBox.Text + "|" + c.nameTextBox.Text);
            }
            Assert.Equal(new[] { portalCert.Thumbprint }, f.A.getActiveCertificates().Select(x => x.Thumbprint).ToArray());
            // Removes the portal certificate from the current user's personal store, so it does
            // not remain there after the test.
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Remove(portalCert);
            store.Close();
        }

        [Fact]
        public void WebExchange_ErrorAnswerOfServiceReachesCallerWithItsText()
        {
            dynamic a = f.Util("a", "pa");
            // The file names 2AE-C-0003 as sender, but the utility is logged in as A (2AE-A-0001).
            // The service rejects it, and its Russian error text must reach the caller unchanged
            // as the exception message.
            byte[] xml = Encoding.UTF8.GetBytes("<Файл ИдФайл=\"ON_SFAKT_2AE-B-0002_2AE-C-0003_1\"><СвУчДокОбор ИдОтпр=\"2AE-C-0003\" ИдПок=\"2AE-B-0002\"/></Файл>");
            Exception ex = Assert.ThrowsAny<Exception>(() => a.createDoc(xml, new byte[] { 1 }, ""));
            Assert.Equal("Идентификатор отправителя 2AE-C-0003 не совпадает с идентификатором организации 2AE-A-0001", ex.Message);
        }
    }
}
