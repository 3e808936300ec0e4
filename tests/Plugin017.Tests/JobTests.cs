/*
 * Exercises host-level Sverka behaviour: creating the client account, the create-invitations
 * dialog, the list column formatters, the folder filter, and the counterparty check of a book
 * against a local FNSNDSServer. Tests drive the host either with engine.performAction on a tag or
 * with a document plugin's performAction, while a User answers dialogs or acts on one chosen form.
 * Book is the shared helper that stores a purchase or sales book with its quarter header.
 * InvitationTests uses it as well.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.DB;
using MelveLin.engine;
using Xunit;

namespace Plugin017.Tests
{
    [Collection("host")]
    public class JobTests
    {
        [Fact]
        public void AccountCreation_CreatesSverkaClientWithPasswordAndUsers()
        {
            CourierEngine engine = Host.Engine;
            // The account's code and subject identifier are derived from the local organization's
            // code, so a known code is saved first. The expected identifier is "SV", then the
            // 10-digit code, then nine zeros, 21 characters in all.
            engine.LocalOrganization.code = "7701234567";
            engine.LocalOrganization.update();
            // the tag checkForSverkaAccount performs when the user agrees
            using (new User())
                Assert.True(engine.performAction("SVERKA_CREATE_ACCOUNT CURRENT"));

            // The created abonent must have type СверкаКлиент, an 8-character password in its
            // extended info, and as many users linked to it as the local organization has.
            CourierAbonent account = AGenericDBRecord.get<CourierAbonent>("ABN_TYPE='СверкаКлиент' AND ABN_CODE=@param1", "7701234567");
            Assert.Equal("SV7701234567000000000", account.subjectIdentifier);
            Assert.Equal(8, account.getExtProperty("Пароль").Length);
            Assert.Equal(AGenericDBRecord.getAll<CourierUser>("USER_ABN_ID=@param1", "", engine.LocalOrganization.Id).Count,
                AGenericDBRecord.getAll<CourierUser>("USER_ABN_ID=@param1", "", account.Id).Count);
        }
    

        [Fact]
        public void CreateInvitationsDialog_ListsTheStoredBooksOfTheChosenQuarter()
        {
            CourierEngine engine = Host.Engine;
            // The test stores three books: purchase books (NO_NDS.8) for quarters 2 and 1 of 2025
            // and a sales book (NO_NDS.9) for quarter 2. With the first book type, quarter index 1
            // and year 2025 chosen, only the quarter-2 purchase book is expected in the list.
            Book(engine, "NO_NDS.8_q2.xml", "2-2025");
            Book(engine, "NO_NDS.8_q1.xml", "1-2025");
            Book(engine, "NO_NDS.9_q2.xml", "2-2025");
            List<string> listed = null;
            using (new User(formType: "CreateSverkaInvForm", act: f =>
            {
                ((ComboBox)f.GetType().GetField("BookTypeCombo").GetValue(f)).SelectedIndex = 0;
                ((ComboBox)f.GetType().GetField("QuaterComboBox").GetValue(f)).SelectedIndex = 1;
                ((ComboBox)f.GetType().GetField("YearTextBox").GetValue(f)).Text = "2025";
                // The list is read inside the act while the dialog is still open. Closing the
                // dialog with Cancel makes the action return false.
                listed = Host.All<ListView>(f).Single().Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
                f.DialogResult = DialogResult.Cancel;
            }))
                Assert.False(engine.performAction("CREATE_INVITE_TO_SVERKA"));
            Assert.Equal(new[] { "NO_NDS.8_q2.xml" }, listed);
        }

        [Fact]
        public void ListColumnsAndFolderFilter_ShowTheSverkaStates_FilterByCounterpartyInn()
        {
            CourierEngine engine = Host.Engine;
            CourierAbonent ca = new CourierAbonent(engine.getDBConnection()) { Name = "ООО Поставщик", type = "СверкаКонтрагент", code = "7702000001", email = "", subjectIdentifier = "SV7702000001770201001", extendedInfo = "<extInfo/>" };
            ca.insert();
            CourierDocument inv = new CourierDocument(engine.getDBConnection(), engine);
            inv.init("Сверка", "Приглашение", "1.0", "SVERKA_INVITATION_filter.xml", "Приглашение", engine.LocalOrganization.Id, ca.Id, "SENT");
            inv.insert();
            // The state is changed through updateDocExtState. VerboseExtDocStatePlugin must show
            // EOD_UU as the discrepancies text. The extract column gives an icon for "true" and an
            // empty name for "false".
            inv.updateDocExtState("EOD_UU");

            Assert.Equal("ОБНАРУЖЕНЫ РАСХОЖДЕНИЯ", engine.PluginsManager.getColumnFormatterPlugin("CourierPluginSverka.plugins.VerboseExtDocStatePlugin").formatLine(inv.extState, inv));
            IColumnPlugin extract = engine.PluginsManager.getColumnFormatterPlugin("AddVypiskaColumnPlugin");
            Assert.Equal(new[] { "kformula_kfo.png", "" }, new[] { extract.getIconName("true", inv), extract.getIconName("false", inv) });

            IFilterPlugin filter = engine.PluginsManager.getFolderFilterPlugin("SverkaFilterPlugin");
            // The filter plugin is itself a control, so its INN text box is found among its
            // children. The query joins DOCS to ABONENTS on the recipient so the filter expression
            // can use abonent columns. Only the invitation, whose recipient is the counterparty,
            // must come back.
            Host.All<TextBox>((Control)filter).Single(t => t.Name == "ContragentINNEdit").Text = "7702000001";
            string query = "SELECT * FROM (SELECT * FROM DOCS JOIN ABONENTS ON DOC_RECIPIENT_ABN_ID=ABN_ID WHERE DOC_PURGED=0) AS t1 WHERE " + filter.getSQLFilterExpression();
            var rows = MelveLin.engine.GenericArmEngine.ListViews.getListView("DOCS").getDocuments(engine.getDBConnection(), query, filter.getSQLFilterParams());
            Assert.Equal(new[] { inv.Id }, rows.Select(r => ((CourierDocument)r.document).Id).ToArray());
        }

        [Fact]
        public void CounterpartyCheck_OfTheBook_ThroughTheTaxServiceReportsTheCheckedCounterparties()
        {
            CourierEngine engine = Host.Engine;
            // The register file gets a unique temporary name. It has two INN;KPP rows; only the
            // second fills the fourth field.
            string register = Path.Combine(Path.GetTempPath(), "plugin017-register-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(register, new[] { "7702000041;770201001;01.01.2010;", "7703000042;770301001;01.01.2010;01.01.2023" });
            CourierDocument book = Book(engine, "NO_NDS.8_check.xml", "2-2026");
            // The book's file is replaced with a minimal purchase book of two rows whose sellers
            // are the register's two INN/KPP pairs. The reply is then expected to say that part of
            // the 2 counterparties failed.
            engine.getFileStore().writeFile(book.Id, book.filename, Encoding.UTF8.GetBytes("<Файл><Документ><КнигаПокуп><КнПокСтр ДатаСчФПрод=\"10.04.2026\"><СвПрод>"
                + "<СведЮЛ ИННЮЛ=\"7702000041\" КПП=\"770201001\"/></СвПрод></КнПокСтр><КнПокСтр ДатаСчФПрод=\"11.04.2026\"><СвПрод>"
                + "<СведЮЛ ИННЮЛ=\"7703000042\" КПП=\"770301001\"/></СвПрод></КнПокСтр></КнигаПокуп></Документ></Файл>"));
            // The FNSNDSUrl setting is pointed at the local server and restored in finally, even
            // when an assert throws. The using blocks dispose the user and the server after that.
            XmlNode url = engine.Settings.SelectSingleNode("Settings/OnlineService/FNSNDSUrl");
            string oldUrl = url.InnerText;
            using (FNSNDSService.FNSNDSServer service = new FNSNDSService.FNSNDSServer(register, ExchangeTests.freePort()))
            using (User user = new User("Нет"))
            try
            {
                url.InnerText = service.Url;
                Assert.True(engine.PluginsManager.getDocPlugin(book).performAction("CHECK_NDS_CONTRAGENTS", ""));
                Assert.Contains("Часть контрагентов (из 2) не прошла проверку!", user.Shown);
            }
            finally
            {
                url.InnerText = oldUrl;
            }
        }

        /// <summary>A purchase/sales book stored for the run, with its quarter header</summary>
        internal static CourierDocument Book(CourierEngine engine, string filename, string quater)
        {
            // The document type is chosen by prefix: names starting NO_NDS.8 become КнигаПокупок,
            // everything else КнигаПродаж. The row is inserted as STORED before the headers are
            // generated. The Квартал header is stored exactly as passed, for example "2-2025".
            CourierDocument book = new CourierDocument(engine.getDBConnection(), engine);
            book.init("Сверка", filename.StartsWith("NO_NDS.8") ? "КнигаПокупок" : "КнигаПродаж", "", filename, "Книга", engine.LocalOrganization.Id, engine.LocalOrganization.Id, "STORED");
            book.insert();
            XmlDocument headers = book.generateXmlHeaders();
            book.addXmlDocHeader(book.getDocumentXmlNode(headers), "Квартал", quater, true);
            book.updateDocContentXML(headers);
            return book;
        }
    }
}
