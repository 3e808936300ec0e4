using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.DB;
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
            engine.LocalOrganization.code = "7701234567";
            engine.LocalOrganization.update();
            // the tag checkForSverkaAccount performs when the user agrees
            using (new User())
                Assert.True(engine.performAction("SVERKA_CREATE_ACCOUNT CURRENT"));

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
            Book(engine, "NO_NDS.8_q2.xml", "2-2026");
            Book(engine, "NO_NDS.8_q1.xml", "1-2026");
            Book(engine, "NO_NDS.9_q2.xml", "2-2026");
            List<string> listed = null;
            using (new User(formType: "CreateSverkaInvForm", act: f =>
            {
                ((ComboBox)f.GetType().GetField("BookTypeCombo").GetValue(f)).SelectedIndex = 0;
                ((ComboBox)f.GetType().GetField("QuaterComboBox").GetValue(f)).SelectedIndex = 1;
                ((ComboBox)f.GetType().GetField("YearTextBox").GetValue(f)).Text = "2026";
                listed = All<ListView>(f).Single().Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
                f.DialogResult = DialogResult.Cancel;
            }))
                Assert.False(engine.performAction("CREATE_INVITE_TO_SVERKA"));
            Assert.Equal(new[] { "NO_NDS.8_q2.xml" }, listed);
        }

        /// <summary>A purchase/sales book stored for the run, with its quarter header</summary>
        private static CourierDocument Book(CourierEngine engine, string filename, string quater)
        {
            CourierDocument book = new CourierDocument(engine.getDBConnection(), engine);
            book.init("Сверка", filename.StartsWith("NO_NDS.8") ? "КнигаПокупок" : "КнигаПродаж", "", filename, "Книга", engine.LocalOrganization.Id, engine.LocalOrganization.Id, "STORED");
            book.insert();
            XmlDocument headers = book.generateXmlHeaders();
            book.addXmlDocHeader(book.getDocumentXmlNode(headers), "Квартал", quater, true);
            book.updateDocContentXML(headers);
            return book;
        }

        private static IEnumerable<T> All<T>(Control c) where T : Control
        {
            return c.Controls.OfType<T>().Concat(c.Controls.Cast<Control>().SelectMany(All<T>));
        }
    }
}
