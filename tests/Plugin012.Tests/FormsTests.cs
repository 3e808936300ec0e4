/*
 * Fills tax forms of the Plugin012 host through their named controls and checks the XML they
 * produce or the documents they store. Most tests open an unsaved form with Host.Form, set a few
 * fields and read the XML from Host.Xml. They then check file id, КНД, tax office code, and the
 * taxpayer and signer data drawn from the organization. Round-trip tests save one form into a bare
 * Документ element and load it into a second form, checking each value comes back in its own
 * field. CreateDoc and EditDoc tests check state, file names and the content after editing, with
 * fillDivision filling every division tab.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using MelveLin.GUI;
using Xunit;

namespace Plugin012.Tests
{
    public class FormsTests
    {
        [Fact]
        public void SbrorFormWritesTheReorganisationMessageWithTaxpayerAndSigner()
        {
            dynamic f = Host.Form("CourierPluginCustomForms.form1111047_502", "UT229", "1111047", "5.02");
            // Index 0 of ПрРеш is expected to be written as ПрРеш 1.
            Host.Field(f, "ПрРеш").SelectedIndex = 0;
            Host.Field(f, "ПрФРеорг").SelectedIndex = 0;
            Host.Field(f, "courierDatePicker1").Value = new DateTime(2026, 3, 2);
            // The e-mail is typed with spaces around it and is expected trimmed in the XML.
            Host.Field(f, "tbEmail").Text = " buh@romashka.test ";
            XmlDocument xml = Host.Xml(f);

            // The file id holds the form prefix, two tax office codes and INN followed by KPP; the
            // rest varies per file.
            Assert.StartsWith("UT_SBROR_7701_7701_7701234567770101001_", Host.Attr(xml, "/Файл/@ИдФайл"));
            Assert.Equal("1111047", Host.Attr(xml, "/Файл/Документ/@КНД"));
            Assert.Equal("7701", Host.Attr(xml, "/Файл/Документ/@КодНО"));
            Assert.Equal("7701234567", Host.Attr(xml, "//СвНП/НПЮЛ/@ИННЮЛ"));
            Assert.Equal("770101001", Host.Attr(xml, "//СвНП/НПЮЛ/@КПП"));
            Assert.Equal("1027700000001", Host.Attr(xml, "//СвНП/НПЮЛ/@ОГРН"));
            Assert.Equal("02.03.2026", Host.Attr(xml, "//СБРОР/@ДатаРеш"));
            Assert.Equal("1", Host.Attr(xml, "//СБРОР/@ПрРеш"));
            Assert.Equal("3", Host.Attr(xml, "//Подписант/@ПрПодп"));
            Assert.Equal("Иванов", Host.Attr(xml, "//Подписант/ФИО/@Фамилия"));
            Assert.Equal("buh@romashka.test", Host.Attr(xml, "//Подписант/@E-mail"));
            // The document file name is the file id plus .xml.
            Assert.Equal(Host.Attr(xml, "/Файл/@ИдФайл") + ".xml", ((CourierDocument)f.Document).filename);
        }

        [Fact]
        public void Envd1FormWritesTheActivityAddressAndOrganisationSign()
        {
            dynamic f = Host.Form("CourierPluginCustomForms.UT_ENVD.envd1_1111022_502", "UT229", "1111022", "5.02");
            Host.Field(f, "cbPrOrg").SelectedIndex = 0;
            Host.Field(f, "courierDatePicker1").Value = new DateTime(2026, 1, 11);
            // The address control sits on the first tab of the cloned tab control, and its inner
            // box holds the fields under Russian names.
            dynamic addr = Host.Field(Host.Field(f, "courierCloneTabControl1").TabPages[0].Controls[0], "address1");
            Host.Field(addr, "box").Controls["adrИндекс"].Text = "101000";
            Host.Field(addr, "box").Controls["adrКодРегион"].Text = "77";
            XmlDocument xml = Host.Xml(f);

            Assert.Equal("1111022", Host.Attr(xml, "/Файл/Документ/@КНД"));
            // Index 0 of cbPrOrg is expected to be written as ПризнОрг 1.
            Assert.Equal("1", Host.Attr(xml, "//НПЮЛ/@ПризнОрг"));
            Assert.Equal("11.01.2026", Host.Attr(xml, "//ЕНВД1/@ДатаНачЕНВД"));
            Assert.Equal("101000", Host.Attr(xml, "//ЕНВД1/СвПредДеят/АдрПредДеят/@Индекс"));
            Assert.Equal("77", Host.Attr(xml, "//ЕНВД1/СвПредДеят/АдрПредДеят/@КодРегион"));
        }
    

        [Fact]
        public void ElectronicBankGuaranteeWritesTheGuaranteeKindsAndTheSignerPhone()
        {
            dynamic f = Host.Form("CourierPluginCustomForms.Form1114319_501", "UT229", "1114319", "5.01");
            Host.Field(f, "NONPNameEdit").Text = "ИФНС России № 1 по г. Москве";
            // Here index 3 and index 1 are expected as ВидГар 4 and ЛимГар 2.
            Host.Field(f, "VidGarantBox").SelectedIndex = 3;
            Host.Field(f, "GaranttypeBox").SelectedIndex = 1;
            Host.Field(f, "telOtv").Text = "4950000000";
            // The tax office code typed here becomes the second code of the file id; the first
            // stays 7701.
            Host.Field(f, "TaxCodeNPEdit").Text = "7702";
            XmlDocument xml = Host.Xml(f);

            Assert.StartsWith("ON_SVBANKGAR_7701_7702_7701234567770101001_", Host.Attr(xml, "/Файл/@ИдФайл"));
            Assert.Equal("1114319", Host.Attr(xml, "/Файл/Документ/@КНД"));
            // The child order of Документ is checked: СвНО second, Подписант last.
            Assert.Equal("СвНО", xml.SelectSingleNode("/Файл/Документ").ChildNodes[1].Name);
            Assert.Equal("ИФНС России № 1 по г. Москве", Host.Attr(xml, "//СвНО/@НаимНО"));
            Assert.Equal("4", Host.Attr(xml, "//@ВидГар"));
            Assert.Equal("2", Host.Attr(xml, "//@ЛимГар"));
            Assert.Equal("Подписант", xml.SelectSingleNode("/Файл/Документ").LastChild.Name);
            Assert.Equal("1", Host.Attr(xml, "//Подписант/@ПрПодп"));
            Assert.Equal("4950000000", Host.Attr(xml, "//Подписант/@ТелОтв"));
            Assert.Equal("Иванов", Host.Attr(xml, "//Подписант/ФИО/@Фамилия"));
        }
    

        [Fact]
        public void ForeignParticipationNoticeWritesTheStructuresWithoutLegalEntity()
        {
            dynamic f = Host.Form("CourierPluginCustomForms.form1120411_501", "UT229", "1120411", "5.01");
            Host.Field(f, "corrNum").Text = "0";
            // The section control keeps its fields on tabPage1, and Controls.Find searches it
            // recursively by name.
            Control page = Host.Field(Host.Field(f, "uc_1120411_501_SVEDISBEZUL1"), "tabPage1");
            page.Controls.Find("НаимИС", true)[0].Text = "Фонд Альфа";
            page.Controls.Find("СтрРег", true)[0].Text = "196";
            XmlDocument xml = Host.Xml(f);

            Assert.StartsWith("UT_UVUCHINO_7701_7701_", Host.Attr(xml, "/Файл/@ИдФайл"));
            Assert.Equal("1120411", Host.Attr(xml, "/Файл/Документ/@КНД"));
            Assert.Equal("0", Host.Attr(xml, "/Файл/Документ/@НомКорр"));
            Assert.Equal("Фонд Альфа", Host.Attr(xml, "//СвИСБезОЮЛ/СведИС/@НаимИС"));
            Assert.Equal("196", Host.Attr(xml, "//СвИСБезОЮЛ/СведИС/@СтрРег"));
        }

        /// <summary>The notice (1120411) saved and opened again: the foreign and the Russian organisation each on its own tabs.</summary>
        [Fact]
        public void ForeignParticipationNoticeReopensWithTheForeignAndRussianOrganisationsApart()
        {
            dynamic f = Host.Form("CourierPluginCustomForms.form1120411_501", "UT229", "1120411", "5.01");
            Host.Field(Host.Field(f, "uc_1120411_501_INSVED1"), "orgNameLat").setValue("Alpha Ltd");
            Host.Field(Host.Field(f, "uc_1120411_501_RUSSVED1"), "orgName").setValue("ООО Бета");
            XmlDocument saved = new XmlDocument();
            saved.LoadXml("<Документ/>");
            // saveToXML writes into the element it is given, here a bare Документ, which the
            // second form reads back with loadFromXML.
            f.saveToXML(saved.DocumentElement);

            dynamic g = Host.Form("CourierPluginCustomForms.form1120411_501", "UT229", "1120411", "5.01");
            g.loadFromXML(saved.DocumentElement);
            // Each value is looked for on the first page of its own tab control, so a value loaded
            // onto the other control's tabs is not found.
            dynamic foreign = ((TabControl)Host.Field(g, "courierCloneTabControl1")).TabPages[0].Controls.Find("orgNameLat", true)[0];
            dynamic russian = ((TabControl)Host.Field(g, "courierCloneTabControl2")).TabPages[0].Controls.Find("orgName", true)[0];
            Assert.Equal("Alpha Ltd", foreign.getValue());
            Assert.Equal("ООО Бета", russian.getValue());
        }
    

        [Fact]
        public void ClosingOfDivisionsIsCreatedWithItsTransportFileForTheTaxOffice()
        {
            CourierDocument doc = Host.CreateDoc("UT229", "1111052", "5.01", f => fillDivision(f, "Склад"));

            // A division closing stored by CreateDoc is expected in state CHECKED.
            Assert.Equal("CHECKED", doc.state);
            Assert.Equal("7701", doc.getRecipient().code);
            Assert.StartsWith("UT_SBZAKR_7701_7701_7701234567770101001_", doc.filename);
            XmlDocument xml = new XmlDocument();
            xml.Load(new System.IO.MemoryStream(doc.getDocContent()));
            Assert.Equal("1111052", Host.Attr(xml, "/Файл/Документ/@КНД"));
            Assert.Equal("770145001", Host.Attr(xml, "//СведОП/@КПП"));
            Assert.Equal("77", Host.Attr(xml, "//СведОП/АдрОП/@КодРегион"));
            // КолОП must equal the number of СведОП elements, one per filled division tab.
            Assert.Equal(xml.SelectNodes("//СведОП").Count.ToString(), Host.Attr(xml, "//@КолОП"));
        }
    

        [Fact]
        public void BankGuaranteeNoticeWritesTheBankBeforeTheGuaranteeAndTheSigner()
        {
            dynamic f = Host.Form("CourierPluginCustomForms.Form1114308_502", "UT229", "1114308", "5.02");
            Host.Field(f, "TaxCodeNPEdit").Text = "7702";
            Host.Field(f, "courierTextBox13").Text = "БГ-17";
            Host.Field(f, "courierTextBox12").Text = "1500000.00";
            XmlDocument xml = Host.Xml(f);

            Assert.StartsWith("VO_FVBG_7702_7702_7701234567770101001_", Host.Attr(xml, "/Файл/@ИдФайл"));
            // Подписант is the second child of Документ, and the notice body starts with СвБанк.
            Assert.Equal("Подписант", xml.SelectSingleNode("/Файл/Документ").ChildNodes[1].Name);
            XmlNode uved = xml.SelectSingleNode("//УведПравОсв");
            Assert.Equal("СвБанк", uved.FirstChild.Name);
            Assert.Equal("044525000", Host.Attr(xml, "//УведПравОсв/СвБанк/@БИК"));
            Assert.Equal("770101001", Host.Attr(xml, "//УведПравОсв/СвБанк/@КППБанк"));
            Assert.Equal("БГ-17", Host.Attr(xml, "//УведПравОсв/@НомГар"));
            Assert.Equal("1500000.00", Host.Attr(xml, "//УведПравОсв/@СумГар"));
        }

        /// <summary>A bank guarantee (1114319) saved and opened again: ОГРНИП and ИНН ФЛ, the taxpayer and branch signs, each in its own field.</summary>
        [Fact]
        public void BankGuaranteeReopensWithEachFieldsOwnValue()
        {
            dynamic f = Host.Form("CourierPluginCustomForms.Form1114319_501", "UT229", "1114319", "5.01");
            Host.Field(f, "courierLabeledEdit23").setValue("304770000000001");
            Host.Field(f, "INNFLEdit").setValue("770100000001");
            Host.Field(f, "NPFLCheckBox").Checked = true;
            // One checkbox is expected true and the other false after reload, so a field that
            // loads a fixed state fails one of them.
            Host.Field(f, "courierCheckBox2").Checked = false;
            XmlDocument saved = new XmlDocument();
            saved.LoadXml("<Документ/>");
            f.saveToXML(saved.DocumentElement);

            dynamic g = Host.Form("CourierPluginCustomForms.Form1114319_501", "UT229", "1114319", "5.01");
            g.loadFromXML(saved.DocumentElement);
            Assert.Equal("304770000000001", Host.Field(g, "courierLabeledEdit23").getValue());
            Assert.Equal("770100000001", Host.Field(g, "INNFLEdit").getValue());
            Assert.True(Host.Field(g, "NPFLCheckBox").Checked);
            Assert.False(Host.Field(g, "courierCheckBox2").Checked);
        }

        [Fact]
        public void EditedDocumentGetsANewTransportFile()
        {
            CourierDocument doc = Host.CreateDoc("UT229", "1111052", "5.01", f => fillDivision(f, "Склад"));
            // The old name is kept to show that the edit produced a new transport file name.
            string oldName = doc.filename;
            Host.EditDoc(doc, f => fillDivision(f, "Офис"));

            doc.refresh();
            Assert.NotEqual(oldName, doc.filename);
            XmlDocument xml = new XmlDocument();
            xml.Load(new System.IO.MemoryStream(doc.getDocContent()));
            Assert.Equal("Офис", Host.Attr(xml, "//СведОП/@НаимОП"));
        }

        /// <summary>EDIT on the document selected in the list, as the menu runs it: the form, then the drafts folder (EDIT's goToFolder).</summary>
        [Fact]
        public void EditFromTheMenuReturnsToTheDraftsFolder()
        {
            CourierDocument doc = Host.CreateDoc("UT229", "1111052", "5.01", f => fillDivision(f, "Склад"));
            GenericArmGUI gui = GenericArmGUI.getInstance();
            gui.selectFolder("DRAFT_ALL");
            // The document is selected in the DRAFT_ALL list before EDIT runs, because the action
            // works on the selected document.
            GenericArmGUI.DocList.Items.Cast<ListViewItem>().Single(i => ((CourierDocument)i.Tag).Id == doc.Id).Selected = true;
            // WithForm is given the callback for the edit form and the action to run while it is
            // active.
            Host.WithForm(f => fillDivision(f, "Офис"), () => Assert.True(Host.Engine.performAction("EDIT")));
            // After the edit the GUI must show the DRAFT folder.
            Assert.Equal("DRAFT", gui.currentFolder.name);
        }

        /// <summary>
        /// Fills every division tab with the same KPP, name and region. SelectedIndex is set
        /// through reflection because pr is typed only as Control.
        /// </summary>
        private static void fillDivision(dynamic f, string name)
        {
            foreach (TabPage page in Host.Field(f, "courierCloneTabControl1").TabPages)
            {
                Control pr = page.Controls.Find("cbPrSoobsh", true)[0];
                pr.GetType().GetProperty("SelectedIndex").SetValue(pr, 0);
                page.Controls.Find("tbKpp", true)[0].Text = "770145001";
                page.Controls.Find("tbNaimOp", true)[0].Text = name;
                page.Controls.Find("adrКодРегион", true)[0].Text = "77";
            }
        }
    
        [Fact]
        public void ForeignAccountNoticeWritesTheAccountAndBankWithTheResidentSign()
        {
            dynamic f = Host.Form("CourierPluginCustomForms.form1120105_501", "UT229", "1120105", "5.01");
            Host.Field(f, "courierLabeledEdit1").setValue("40702810000000000001");
            Host.Field(f, "bankNameEdit1").setValue("Foreign Bank AG");
            Host.Field(f, "codeSwiftEdit1").setValue("FBAGDEFF");
            XmlDocument xml = Host.Xml(f);

            Assert.Equal("1120105", Host.Attr(xml, "/Файл/Документ/@КНД"));
            Assert.Equal("7701", Host.Attr(xml, "/Файл/Документ/@КодНО"));
            // ПризРез 1 and ПрПодп 5 are not set by this test; they are what the form writes on
            // its own.
            Assert.Equal("1", Host.Attr(xml, "//СвНП/@ПризРез"));
            Assert.Equal("40702810000000000001", Host.Attr(xml, "//УвСчетРазр/СвСчетИно/@НомСчет"));
            Assert.Equal("Foreign Bank AG", Host.Attr(xml, "//УвСчетРазр/СвБанкИно/@НаимБанкИно"));
            Assert.Equal("FBAGDEFF", Host.Attr(xml, "//УвСчетРазр/СвБанкИно/@CODE"));
            Assert.Equal("5", Host.Attr(xml, "//Подписант/@ПрПодп"));
        }
}
}
