using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.network;
using MelveLin.transport;
using MelveLin.util;
using Plugin019.Tests;
using SOEDHttpPortal;
using Xunit;

namespace Plugin025.Tests
{
    /// <summary>
    /// The employer's exchange with the employment centre over the SOED portal (CZNHttpPortalExchangeAction, the MAIL action
    /// of a КлиентЦЗН, run by the host's MAIL tag) against the portal stand-in on 127.0.0.1.
    /// </summary>
    public class CZNPortalTests
    {
        /// <summary>The host's MAIL tag run with the account as the local organisation.</summary>
        internal static void Mail(CourierAbonent account)
        {
            // Mail switches the local organisation to the given account for the duration of the
            // run.
            CourierEngine engine = Host.Engine;
            CourierAbonent org = engine.LocalOrganization;
            // Mail restores the previous local organisation in finally, even when the assertion
            // fails, so later tests keep their own local organisation.
            engine.setLocalOrganization(account);
            try
            {
                using (var user = new User())
                    Assert.True(engine.performAction("MAIL"), user.All);
            }
            finally { engine.setLocalOrganization(org); }
        }

        [Fact]
        public void LetterGoesOutThroughPortalAndAnswerComesBack()
        {
            CourierEngine engine = Host.Engine;
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "soedportal");
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            using (var portal = new SOEDHttpPortalServer(dir, 18389, new Dictionary<string, string> { { "1027700000001@rennefen.ru", "p1" }, { "czn77@rennefen.ru", "p2" } }))
            {
                CourierAbonent account = Host.Abonent("КлиентЦЗН", "ООО Работодатель", "1027700000001", "7701000001", "Пароль", "p1");
                CourierAbonent czn = Host.Abonent("ЦЗН", "ЦЗН района", "CZN77", "CZN77");
                // The centre's e-mail is its portal mailbox, the address the outgoing letter is
                // posted to.
                DBHelper.execute("UPDATE ABONENTS SET ABN_EMAIL='czn77@rennefen.ru' WHERE ABN_ID=@param1", czn.Id);
                Host.Abonent("Сервер CSCP", "Сервер ЦЗН", "SRV", "SRV");

                var letter = new CourierDocument(engine.getDBConnection(), engine);
                letter.init("ЦЗН_письмо", "письмо", "", "l1.txt", "Вакансии", account.Id, czn.Id, "CRYPTED");
                letter.GUID = TextUtils.getGUIDNoDashes();
                letter.insert();
                // The store holds the packed letter as filename + ".zip". These bytes {1,2,3} are
                // what the centre must later receive.
                engine.getFileStore().writeFile(letter.Id, letter.filename + ".zip", new byte[] { 1, 2, 3 });

                // the centre has answered already (the answer names the letter's exchange id)
                var centre = new SOEDHttpPortalClient { Url = portal.Url, Email = "czn77@rennefen.ru", Password = "p2" };
                var answer = new RSUniContainer(new UniFormatAbonent("CZN77", "ЦЗН"), new UniFormatAbonent("1027700000001", "работодатель"), letter.GUID, "письмо", "письмо");
                string warn;
                // The answer's file name runs from centre to employer
                // (CZN_CZN77_1027700000001_<guid>_1_1.zip) and carries the letter's GUID as
                // exchange id, so the single MAIL run both sends and receives.
                centre.PostMessage("CZN_CZN77_1027700000001_" + letter.GUID + "_1_1.zip", letter.GUID, "1027700000001@rennefen.ru", answer.createContainer(), out warn);

                Mail(account);
                Assert.Equal("SENT", CourierDocument.get<CourierDocument>("DOC_ID=@param1", letter.Id).state);
                HttpMsgInfo got = centre.GetMessageList(false).Single();
                // The outgoing name puts the employer first and the centre second, with the same
                // GUID and codes as the answer.
                Assert.Equal("CZN_1027700000001_CZN77_" + letter.GUID + "_1_1.zip", got.Filename);
                Assert.Equal(new byte[] { 1, 2, 3 }, centre.getMessage(got.Id, got.Filename, 0));
                // The answer must be stored as an incoming document. Its description is built from
                // the sender part of the file name, and its type is the letter type with _IN.
                CourierDocument reply = CourierDocument.get<CourierDocument>("DOC_INCOMING=1 AND DOC_FILENAME LIKE 'CZN_CZN77_%'");
                Assert.Equal("ЦЗН: Письмо от CZN77", reply.description);
                Assert.Equal("ЦЗН_письмо_IN", reply.docType);
                Assert.Equal(czn.Id, reply.senderAbnId);
            }
        }
    }
}

namespace Plugin025.Tests
{
    /// <summary>The centre's side: CZNFileExchangeAction (the MAIL action of a ЦЗН, run by the host's MAIL tag) exchanging through the folders CZNParams/OutDir and InDir.</summary>
    public class CZNFolderTests
    {
        [Fact]
        public void LetterWrittenToOutFolderAndAnswerReadFromInFolder()
        {
            CourierEngine engine = Host.Engine;
            // The relative folder czn is under the current directory. Clearing it makes the
            // out-file and empty-in assertions depend only on this run.
            if (Directory.Exists("czn")) Directory.Delete("czn", true);
            CourierAbonent centre = Host.Abonent("ЦЗН", "ЦЗН 9", "CZN09", "CZN09");
            CourierAbonent employer = Host.Abonent("КлиентЦЗН", "ООО Наниматель", "1027700000009", "7709000009");
            Host.Abonent("Сервер CSCP", "Сервер ЦЗН 9", "SRV9", "SRV9");
            // the first MAIL reads the installation's folder (config/settings.xml: InDir="CZNInDir"), empty yet
            engine.setSetting("CZNParams", "InDir", "CZNInDir");
            // After this first MAIL, the in-folder setting points at czn/in for the real exchange.
            CZNPortalTests.Mail(centre);
            engine.setSetting("CZNParams", "InDir", "czn/in");

            var letter = new CourierDocument(engine.getDBConnection(), engine);
            letter.init("ЦЗН_письмо", "письмо", "", "l9.txt", "Приглашение", centre.Id, employer.Id, "CRYPTED");
            letter.GUID = TextUtils.getGUIDNoDashes();
            letter.insert();
            engine.getFileStore().writeFile(letter.Id, letter.filename + ".zip", new byte[] { 9 });

            var answer = new RSUniContainer(new UniFormatAbonent("1027700000009", "работодатель"), new UniFormatAbonent("CZN09", "ЦЗН"), letter.GUID, "письмо", "письмо");
            Directory.CreateDirectory("czn/in");
            // The answer file goes from employer to centre (CZN_1027700000009_CZN09_...), the
            // reverse of the centre's outgoing letter.
            File.WriteAllBytes("czn/in/CZN_1027700000009_CZN09_" + letter.GUID + "_1_1.zip", answer.createContainer());

            CZNPortalTests.Mail(centre);
            // The letter's stored .zip bytes {9} must be written under the centre-to-employer name
            // in czn/out.
            Assert.Equal(new byte[] { 9 }, File.ReadAllBytes("czn/out/CZN_CZN09_1027700000009_" + letter.GUID + "_1_1.zip"));
            CourierDocument reply = CourierDocument.get<CourierDocument>("DOC_INCOMING=1 AND DOC_FILENAME LIKE 'CZN_1027700000009_%'");
            Assert.Equal("ЦЗН: Письмо от 1027700000009|" + employer.Id, reply.description + "|" + reply.senderAbnId);
            // Reading the answer removes it from the in-folder, so a later MAIL does not import it
            // twice.
            Assert.Empty(Directory.GetFiles("czn/in"));
        }
    }
}
