using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.network;
using SOEDHttpPortal;
using Xunit;

namespace Plugin017.Tests
{
    /// <summary>
    /// Mail exchange of a Sverka client over the SOED HTTP portal (the stand-in of stubs/SOEDHttpPortal on 127.0.0.1),
    /// by the host's MAIL tag.
    /// </summary>
    [Collection("host")]
    public class ExchangeTests
    {
        private const string Me = "SV7705000005000000000", Partner = "SV7702000002770201001", Domain = "@post-server.example";

        private static int freePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void MailExchange_SendsTheInvitationToThePartnersMailbox_ReceivesThePartnersMessage()
        {
            CourierEngine engine = Host.Engine;
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "plugin017-portal-" + Guid.NewGuid().ToString("N"))).FullName;
            var users = new Dictionary<string, string> { { Me + Domain, "pwd" }, { Partner + Domain, "x" } };
            CourierAbonent org = engine.LocalOrganization;
            string type = org.type, code = org.code, id = org.subjectIdentifier, ext = org.extendedInfo;
            using (SOEDHttpPortalServer portal = new SOEDHttpPortalServer(root, freePort(), users))
            try
            {
                engine.setSetting("SverkaParams", "SOEDHTTPPortalURL", portal.Url);
                org.type = "СверкаКлиент";
                org.code = "7705000005";
                org.subjectIdentifier = Me;
                org.extendedInfo = "<extInfo><Пароль>pwd</Пароль></extInfo>";
                org.update();
                new CourierAbonent(engine.getDBConnection()) { Name = "Сервер Сверки", type = "СверкаСервер", code = "SVERKA", email = "sverka" + Domain, subjectIdentifier = "SVERKA", extendedInfo = "<extInfo/>" }.insert();
                CourierAbonent partner = new CourierAbonent(engine.getDBConnection()) { Name = "ООО Контрагент", type = "СверкаКонтрагент", code = "7702000002", email = "", subjectIdentifier = Partner, extendedInfo = "<extInfo/>" };
                partner.insert();
                CourierEngine.setContragentInfoUpdateTime(partner); // its registration data were fetched from the portal just now

                CourierDocument inv = new CourierDocument(engine.getDBConnection(), engine);
                inv.init("Сверка", "Приглашение", "1.0", "SVERKA_INVITATION_mail.xml", "Приглашение", org.Id, partner.Id, "CRYPTED");
                inv.GUID = "0a1b2c3d4e5f";
                inv.insert();
                byte[] container = Encoding.ASCII.GetBytes("encrypted container");
                engine.getFileStore().writeFile(inv.Id, inv.filename + ".zip", container);

                string incoming = "SVERKA_" + Partner + "_" + Me + "_77aa_51_04_05.zip";
                string warning;
                new SOEDHttpPortalClient { Url = portal.Url, Email = Partner + Domain, Password = "x" }
                    .PostMessage(incoming, "0a1b2c3d4e5f", Me + Domain, Encoding.ASCII.GetBytes("agreement container"), out warning);

                Courier.NET.GUI.CourierGUI.Instance.selectFolder("DRAFT");
                using (User user = new User())
                    Assert.True(engine.performAction("MAIL"));

                string sent = Directory.GetDirectories(Path.Combine(root, Partner.ToLowerInvariant() + Domain)).Single(m => File.Exists(Path.Combine(m, "meta.xml")));
                Assert.Equal(container, File.ReadAllBytes(Path.Combine(sent, "SVERKA_" + Me + "_" + Partner + "_0a1b2c3d4e5f_51_01_01.zip")));
                Assert.Contains("Subject=\"SVERKA-приглашение-ПриглашениеИС\"", File.ReadAllText(Path.Combine(sent, "meta.xml")));
                CourierDocument got = CourierDocument.get<CourierDocument>("DOC_FILENAME=@param1", incoming);
                Assert.Equal(partner.Id, got.senderAbnId);
                Assert.Equal("Согласие", got.Code);
            }
            finally
            {
                org.type = type; org.code = code; org.subjectIdentifier = id; org.extendedInfo = ext;
                org.update();
            }
        }
    }
}
