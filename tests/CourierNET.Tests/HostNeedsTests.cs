/*
 * Checks host members that plugin code builds on, all against the shared started program. These
 * cover how an account is turned into its type's class and how accounts of a type are listed with
 * per-folder document counts. They also cover how a letter document renders its XML and how form
 * controls keep text and value apart. Further tests check plugin lookup by class name, tab
 * cloning, extra fields in an abonent card, and required-field checks across cloned tabs. Most
 * tests write rows to the shared database and leave them in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierNETLib.Utils;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using MelveLin.util;
using Xunit;

namespace CourierNET.Tests
{
    /// <summary>
    /// Host members the plugins' jobs rest on: the exchange takes each account as its type's class,
    /// the organisations page lists the user's accounts of a type with their documents counted per folder.
    /// </summary>
    [Collection("start")]
    public class HostNeedsTests
    {
        private CourierEngine engine { get { return CourierEngine.Instance; } }

        public HostNeedsTests(CourierStartFixture f) { }

        [Fact]
        public void Exchange_AccountTakenAsItsTypeClass()
        {
            // Reloads the local organisation from ABONENTS by its Id.
            CourierAbonent np = AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", engine.LocalOrganization.Id);
            CourierAbonent special = CourierAbonent.createSpecialAbonent(np);
            // For this organisation's type the call returns a CourierAbonentNP that carries the
            // same Id and Name.
            Assert.IsType<CourierAbonentNP>(special);
            Assert.Equal(np.Id, special.Id);
            Assert.Equal(np.Name, special.Name);
            CourierAbonent taxOffice = new CourierAbonent { type = CourierAbonent.ABN_TYPE_NO };
            // For the ABN_TYPE_NO type the very same object is returned, not a copy.
            Assert.Same(taxOffice, CourierAbonent.createSpecialAbonent(taxOffice));
        }

        [Fact]
        public void OrganisationsPage_DocumentsCountedPerOrganisation()
        {
            // A client account of the RS type. insert() assigns abn.Id, which the rows below use.
            CourierAbonent abn = new CourierAbonent { Name = "Респондент", email = "", code = "12345678", type = CourierAbonent.ABN_TYPE_RS_CLIENT, extendedInfo = "<extInfo/>" };
            abn.insert();
            // Links the login "sa" to this account, so the organisation list for "sa" includes it.
            DBHelper.execute("INSERT INTO USERS (USER_LOGIN, USER_NAME, USER_POSITION, USER_DELETED, USER_ABN_ID, USER_ROLE_ID) VALUES ('sa', 'Администратор', '', 0, @param1, 1)", abn.Id);
            DBHelper.execute("INSERT INTO DOC_TYPES (DT_TYPE, DT_CODE, DT_VERSION) VALUES ('HOSTNEEDS', '', '')");
            int typeId = DBHelper.executeScalar<int>("SELECT DT_ID FROM DOC_TYPES WHERE DT_TYPE='HOSTNEEDS'");
            // Three documents in states DRAFT, CHECKED and SENT, all of them the account's own.
            foreach (string state in new[] { "DRAFT", "CHECKED", "SENT" })
                DBHelper.execute("INSERT INTO DOCS (DOC_FILENAME, DOC_CREATE_DATE, DOC_SENDER_ABN_ID, DOC_RECIPIENT_ABN_ID, DOC_STATE, DOC_TYPE_ID) "
                    + "VALUES ('rs.xml', GETDATE(), @param1, @param1, @param2, @param3)", abn.Id, state, typeId);

            List<Dictionary<string, object>> orgs = ChooseOrgLoginForm.getLocalOrganizationsList("sa", CourierAbonent.ABN_TYPE_RS_CLIENT);
            Assert.Contains(orgs, r => Convert.ToInt32(r["ABN_ID"]) == abn.Id && (string)r["USER_LOGIN"] == "sa");
            // Counts are keyed "folder#accountId". DRAFT is expected to count 2, which means DRAFT
            // and CHECKED both fall in that folder.
            Dictionary<string, int> counts = CourierFoldersUtil.calcHotCountInfoForAll(CourierFoldersUtil.getCourierFolders(CourierAbonent.ABN_TYPE_RS_CLIENT));
            Assert.Equal(2, counts["DRAFT#" + abn.Id]);
            // A folder with no documents of the account is expected to have no key at all.
            Assert.False(counts.ContainsKey("CRYPTED#" + abn.Id));
        }

        [Fact]
        public void Letter_TaxpayerAppealXml()
        {
            // TaxCode becomes the Документ КодНО attribute, and the subclass renders form version
            // 5.03.
            PismoNP534Doc letter = new PismoNP534Doc_503 { idFile = "IU_OBRNP_7701_7701_7701000001770101001_20260101_1", TaxCode = "7701", LetterText = "Текст" };
            letter.attachments.Add("a.pdf");
            letter.payerInfo = new AbonentInfo("ООО Тест", "7701000001", "770101001") { address = new AbonentInfo.Address { postIndex = "101000" } };
            // signType 2 appears as ПрПодп, and the third word of the signer's full name becomes
            // Отчество.
            letter.signerInfo = new AbonentInfo("Иванов Иван Иванович", "000000000000", "") { signerExtraInfo = new AbonentInfo.SignerExtraInfo { signType = 2 } };
            System.Xml.XmlNode doc = letter.generateXml().SelectSingleNode("Файл[@ВерсФорм='5.03']/Документ[@КодНО='7701']");
            Assert.Equal("7701000001", doc.SelectSingleNode("СвНП/НПЮЛ/@ИННЮЛ").Value);
            Assert.Equal("101000", doc.SelectSingleNode("СвНП/НПЮЛ/АдрРФ/@Индекс").Value);
            Assert.Equal("2", doc.SelectSingleNode("Подписант/@ПрПодп").Value);
            Assert.Equal("Иванович", doc.SelectSingleNode("Подписант/ФИО/@Отчество").Value);
            Assert.Equal("Текст", doc.SelectSingleNode("Обращение/ТекстОбр").InnerText);
            Assert.Equal("a.pdf", doc.SelectSingleNode("Обращение/ПрилФайл/@ИмяФайла").Value);
        }

        [Fact]
        public void ComboBox_ItemTextAndValueGivenInForm()
        {
            using (Courier.NET.VisualComponents.CourierComboBox cb = new Courier.NET.VisualComponents.CourierComboBox())
            {
                // Items are "text|value". setValue selects by the part after '|', and GetItemText
                // shows the part before it.
                cb.Items.AddRange(new object[] { "О реорганизации|1", "О ликвидации|2" });
                cb.setValue("2");
                Assert.Equal("2", cb.getValue());
                Assert.Equal("О ликвидации", cb.GetItemText(cb.SelectedItem));
            }
        }

        [Fact]
        public void DocumentForm_CurrentOrganisationAndDirectorFirst()
        {
            using (Courier.NET.VisualComponents.CourierExtDocForm f = new Courier.NET.VisualComponents.CourierExtDocForm())
            {
                f.init(engine);
                // The current organisation is listed first with its Id as the value, and is
                // selected.
                Assert.Equal(engine.LocalOrganization.Id.ToString(), ((TextAndValueItem)f.npComboBox.Items[0]).value);
                Assert.EndsWith("(руководитель текущей организации)", f.signerComboBox.Items[0].ToString());
                Assert.Equal(0, f.signerComboBox.SelectedIndex);
                Assert.Equal(0, f.npComboBox.SelectedIndex);
            }
        }

        [Fact]
        public void ActionWithoutOwnPluginAttribute_FoundByClassName()
        {
            // the exchange asks for the plugins' exchange actions by name; they inherit [Plugin] from their base
            Assert.IsType<AbsentActionPlugin>(engine.PluginsManager.getActionPlugin("Courier.NET.engine.AbsentActionPlugin"));
            // An unknown class name gives null, unlike an unknown action tag.
            Assert.Null(engine.PluginsManager.getActionPlugin("Courier.NET.engine.NoSuchAction"));
        }

        /// <summary>
        /// Its constructor adds one TextBox. A clone that also copied the children would hold two,
        /// and the test expects one.
        /// </summary>
        public class PageControl : System.Windows.Forms.UserControl
        {
            public PageControl() { Controls.Add(new System.Windows.Forms.TextBox()); }
        }

        [Fact]
        public void ClonedPage_UserControlBuiltOnce()
        {
            using (Courier.NET.VisualComponents.CourierMultitabControls bar = new Courier.NET.VisualComponents.CourierMultitabControls())
            {
                bar.ClonedTabControl = new Courier.NET.VisualComponents.CourierCloneTabControl();
                bar.ClonedTabControl.TabPages.Add(new System.Windows.Forms.TabPage());
                bar.ClonedTabControl.TabPages[0].Controls.Add(new PageControl());
                // addNewTab returns the new page's control, built once, and the control ends up
                // with two pages.
                PageControl added = bar.addNewTab() as PageControl;
                Assert.NotNull(added);
                Assert.Single(added.Controls.Cast<System.Windows.Forms.Control>());
                Assert.Equal(2, bar.ClonedTabControl.TabPages.Count);
            }
        }

        /// <summary>
        /// Extends the abonent card with a field tagged Url on the main tab. load fills the form
        /// from the abonent, and save writes the settings back.
        /// </summary>
        public class UrlCard : EditAbonentForm
        {
            public Courier.NET.VisualComponents.CourierTextBox UrlBox = new Courier.NET.VisualComponents.CourierTextBox { XmlTagName = "Url" };
            public UrlCard() { tabPageMain.Controls.Add(UrlBox); }
            public void load(CourierAbonent abn) { Abonent = abn; fillForm(); }
            public void save() { updateAbonentSettings(); }
        }

        [Fact]
        public void AbonentCard_OwnFieldsKeptInExtendedInfo()
        {
            // extendedInfo already holds a Url element, which fillForm must show.
            CourierAbonent abn = new CourierAbonent { Name = "Портал", email = "", code = "1", type = "АлкоСервер", extendedInfo = "<extInfo><Url>http://old</Url></extInfo>" };
            abn.insert();
            using (UrlCard card = new UrlCard())
            {
                card.load(abn);
                Assert.Equal("http://old", card.UrlBox.Text);
                card.UrlBox.Text = "http://127.0.0.1:1/portal";
                card.save();
            }
            // Re-read from the database, so the new value must be stored in the record's extended
            // XML.
            Assert.Equal("http://127.0.0.1:1/portal", AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", abn.Id).getExtProperty("Url"));
        }

        [Fact]
        public void CloneTabs_FieldsOnPagesChecked()
        {
            using (Courier.NET.VisualComponents.CourierCloneTabControl tabs = new Courier.NET.VisualComponents.CourierCloneTabControl())
            {
                tabs.TabPages.Add(new System.Windows.Forms.TabPage());
                // A required field that is empty fails the check on its page, and once text is
                // entered the check passes.
                Courier.NET.VisualComponents.CourierTextBox field = new Courier.NET.VisualComponents.CourierTextBox { Required = true, Description = "Номер" };
                tabs.TabPages[0].Controls.Add(field);
                string msg;
                Assert.False(tabs.check(out msg));
                field.Text = "1";
                Assert.True(tabs.check(out msg));
            }
        }
    }
}
