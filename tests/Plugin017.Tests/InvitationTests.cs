/*
 * Runs the Sverka plugin's actions on invitation documents inside the started host. Each test
 * switches the local organization into a Sverka client account for its duration, inserts a partner
 * abonent and stores invitation documents. It then calls a document plugin's performAction while a
 * User answers the dialogs that action opens. Results are checked by reading document rows back
 * from the database and parsing the related documents the actions created with the plugin's own
 * XML classes. All tests share one host and one database through the "host" collection, so they
 * run one after another, and each test inserts a partner with its own code.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginSverka.documents;
using CourierPluginSverka.plugins;
using CourierPluginSverka.util;
using MelveLin.DB;
using Xunit;

namespace Plugin017.Tests
{
    /// <summary>Actions on an invitation a partner sent, through the document plugin the host registers for it</summary>
    [Collection("host")]
    public class InvitationTests
    {
        /// <summary>
        /// Builds an incoming invitation from the partner to the local organization, with the
        /// partner as vendor and us as buyer. generateXml runs before idFile is read to form the
        /// file name. The row is inserted as PROCESSED with a fresh GUID. The content is written to
        /// the file store only after insert, because the store is keyed by inv.Id, which insert
        /// assigns.
        /// </summary>
        private static CourierDocument Invitation(CourierEngine engine, CourierAbonent partner)
        {
            InvitationXmlDocument content = new InvitationXmlDocument { Sender = partner.getAbonentInfo(), Recipient = engine.LocalOrganization.getAbonentInfo(),
                Vendor = partner.getAbonentInfo(), Buyer = engine.LocalOrganization.getAbonentInfo(), periodEnd = new DateTime(2026, 6, 30) };
            content.generateXml();
            CourierDocument inv = new CourierDocument(engine.getDBConnection(), engine);
            inv.init("Сверка", "Приглашение", "1.0", content.idFile + ".xml", "Приглашение к сверке", partner.Id, engine.LocalOrganization.Id, "PROCESSED");
            inv.isIncoming = true;
            inv.GUID = Guid.NewGuid().ToString("N");
            inv.insert();
            engine.getFileStore().writeFile(inv.Id, inv.filename, content.getXmlContent());
            return inv;
        }

        [Fact]
        public void Accept_AnswersWithAnAgreement_Decline_RejectsWithTheReason()
        {
            CourierEngine engine = Host.Engine;
            using (Host.AsSverkaClient())
            {
                CourierAbonent partner = new CourierAbonent(engine.getDBConnection()) { Name = "ООО Приглашающий", type = "СверкаКонтрагент", code = "7704000021", email = "", subjectIdentifier = "SV7704000021770401001", extendedInfo = "<extInfo/>" };
                partner.insert();
                CourierDocument accepted = Invitation(engine, partner), declined = Invitation(engine, partner);

                // The accept action asks for a comment in a SimpleEnterTextForm. The act fills
                // that form's first text box and closes it with OK, while every other dialog is
                // answered Нет (or No).
                using (new User("Нет", "SimpleEnterTextForm", f => { Host.All<TextBox>(f).First().Text = "Иванов, тел. 123"; f.DialogResult = DialogResult.OK; }))
                    Assert.True(engine.PluginsManager.getDocPlugin(accepted).performAction("SVERKA_ACCEPT_INVITATION", ""));
                // Accepting sets the invitation to ACCEPTED and creates an agreement related to
                // it. The query takes the row whose DOC_REL_DOC_ID is the invitation's Id but
                // whose own Id is different, which excludes the invitation itself.
                Assert.Equal("ACCEPTED", accepted.extState);
                CourierDocument agreement = AGenericDBRecord.get<CourierDocument>("DOC_REL_DOC_ID=@param1 AND DOC_ID<>@param1", accepted.Id);
                SverkaAgreementXmlDocument parsed = new SverkaAgreementXmlDocument();
                parsed.parse(agreement.getDocContent());
                // The agreement must carry the typed comment, and its recipient INN must be the
                // partner's code.
                Assert.Equal(new[] { "Иванов, тел. 123", partner.code }, new[] { parsed.Comment, parsed.Recipient.inn });

                // The decline action's reason dialog is matched by the bare type name "Form", so
                // the act only fires on a form whose runtime type is exactly Form.
                using (new User("Нет", "Form", f => { Host.All<TextBox>(f).First().Text = "Нет такой книги"; f.DialogResult = DialogResult.OK; }))
                    Assert.True(engine.PluginsManager.getDocPlugin(declined).performAction("SVERKA_DECLINE_INVITATION", ""));
                // Declining sets REJECTED and creates a denial, found by the same related-document
                // query, whose Comment is the reason that was typed.
                Assert.Equal("REJECTED", declined.extState);
                SverkaDenialXmlDocument denial = new SverkaDenialXmlDocument();
                denial.parse(AGenericDBRecord.get<CourierDocument>("DOC_REL_DOC_ID=@param1 AND DOC_ID<>@param1", declined.Id).getDocContent());
                Assert.Equal("Нет такой книги", denial.Comment);
            }
        }

        [Fact]
        public void DeletingTheAgreement_ReturnsTheInvitationToItsStateBefore_FindBookSelectsTheBook()
        {
            CourierEngine engine = Host.Engine;
            using (Host.AsSverkaClient())
            {
                CourierAbonent partner = new CourierAbonent(engine.getDBConnection()) { Name = "ООО Передумавший", type = "СверкаКонтрагент", code = "7704000022", email = "", subjectIdentifier = "SV7704000022770401001", extendedInfo = "<extInfo/>" };
                partner.insert();
                CourierDocument inv = Invitation(engine, partner);
                // The invitation is accepted first so that an agreement exists to be deleted.
                using (new User("Нет", "SimpleEnterTextForm", f => { Host.All<TextBox>(f).First().Text = "Петров"; f.DialogResult = DialogResult.OK; }))
                    Assert.True(engine.PluginsManager.getDocPlugin(inv).performAction("SVERKA_ACCEPT_INVITATION", ""));
                CourierDocument agreement = AGenericDBRecord.get<CourierDocument>("DOC_REL_DOC_ID=@param1 AND DOC_ID<>@param1", inv.Id);

                // With no answer given, User finds no button to press and closes each dialog with
                // OK, which confirms the deletion.
                using (new User())
                    Assert.True(engine.PluginsManager.getDocPlugin(agreement).performAction("DELETE", ""));
                // Both rows are read again by Id. The invitation's extState must be back to the
                // empty value it had before accepting, and the agreement row must still exist but
                // be marked purged.
                Assert.Equal("", AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", inv.Id).extState);
                Assert.True(AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", agreement.Id).isPurged);

                // A sales book (its name does not start with NO_NDS.8) is stored, its file name is
                // written into the invitation's ИмяКниги header, and the header is saved.
                // SVERKA_FIND_BOOK must then leave the book's Id as the GUI's last selected
                // document.
                CourierDocument book = JobTests.Book(engine, "NO_NDS.9_find.xml", "2-2026");
                System.Xml.XmlNode headers = inv.getDocumentXmlNode();
                inv.addXmlDocHeader(headers, "ИмяКниги", book.filename, true);
                inv.updateDocContentXML(headers.OwnerDocument);
                Assert.True(engine.PluginsManager.getDocPlugin(inv).performAction("SVERKA_FIND_BOOK", ""));
                Assert.Equal(book.Id, Courier.NET.GUI.CourierGUI.Instance.lastSelectedDocId);
            }
        }

        [Fact]
        public void PartnersExtract_MatchingOurs_IsProcessedIntoASuccessfulResult()
        {
            CourierEngine engine = Host.Engine;
            using (Host.AsSverkaClient())
            {
                // The key is INN and KPP joined by an underscore, the same form used as the key
                // into the parser's vypiski dictionary.
                const string vendor = "7702000031_770201001";
                CourierAbonent partner = new CourierAbonent(engine.getDBConnection()) { Name = "ООО Поставщик", type = "СверкаКонтрагент", code = "7702000031", email = "", subjectIdentifier = "SV7702000031770201001", extendedInfo = "<extInfo/>" };
                partner.insert();
                var keys = new System.Collections.Generic.HashSet<string> { vendor };
                string[] rows = { vendor + ";1;10.04.2026;100.00;18.00", vendor + ";2;12.05.2026;50.00;9.00" };
                // Parsing the same rows twice gives two separate extracts with equal content. Ours
                // is attached to the invitation, theirs arrives as the partner's reply, so
                // processing finds nothing to report.
                VypiskaXmlDocument ours = ((KnigaSaxParser)RuleTests.Parse(keys, rows)).vypiski[vendor], theirs = ((KnigaSaxParser)RuleTests.Parse(keys, rows)).vypiski[vendor];
                ours.generateXml();
                theirs.generateXml();

                // the invitation as the book's CREATE_INVITE_TO_SVERKA makes it: with our extract attached
                var create = (CreateInvitationDocPlugin)engine.PluginsManager.getCreateDocPlugin("Сверка", "Приглашение", "1.0");
                InvitationXmlDocument invitation = new InvitationXmlDocument { Sender = engine.LocalOrganization.getAbonentInfo(), Recipient = partner.getAbonentInfo(),
                    Buyer = engine.LocalOrganization.getAbonentInfo(), Vendor = partner.getAbonentInfo(), periodEnd = ours.periodEnd, Role = "Покупатель" };
                invitation.generateXml();
                // The create plugin is filled through its fields, and createDoc returns the new
                // document's Id, which is then used to read the row from the database.
                create.Recipient = create.Contragent = partner;
                create.Taxpayer = engine.LocalOrganization;
                create.invitation = invitation;
                create.vypiska = ours;
                CourierDocument inv = AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", create.createDoc());

                // The partner's extract is stored as an incoming document, with both relatedDocId
                // and relatedOriginalDocId pointing at the invitation so that processing can reach
                // it.
                CourierDocument extract = new CourierDocument(engine.getDBConnection(), engine);
                extract.init("Сверка", "Выписка", "", theirs.idFile + ".xml", "Выписка", partner.Id, engine.LocalOrganization.Id, "PROCESSED");
                extract.isIncoming = true;
                extract.relatedDocId = extract.relatedOriginalDocId = inv.Id;
                extract.insert();
                engine.getFileStore().writeFile(extract.Id, extract.filename, theirs.getXmlContent());

                // Processing the extract must set the invitation to EOD_OK. It must also create a
                // result document, with a file name starting SVERKA_RESULT and related to the
                // extract, whose error list is empty because the two extracts match.
                using (new User())
                    Assert.True(engine.PluginsManager.getDocPlugin(extract).performAction("SVERKA_PROCESS", ""));
                Assert.Equal("EOD_OK", AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", inv.Id).extState);
                CourierDocument result = AGenericDBRecord.get<CourierDocument>("DOC_FILENAME LIKE 'SVERKA_RESULT%' AND DOC_REL_DOC_ID=@param1", extract.Id);
                SverkaResultXmlDocument parsed = new SverkaResultXmlDocument();
                parsed.parse(result.getDocContent());
                Assert.Empty(parsed.errors);
            }
        }
    }
}
