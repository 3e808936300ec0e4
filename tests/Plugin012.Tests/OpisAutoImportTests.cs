/*
 * Tests of the IMPORT_JE action and the inventory form. The first test builds a folder tree with
 * one scan, runs the import for a stored requirement, and drives OpisAutoImportForm once the first
 * DialogForm is cancelled. It then checks the inventory created in relation to the requirement and
 * that the folder was removed. The second runs the action with no id and expects the selected list
 * item to be used. The third checks the label the PDF block shows for a document code.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using MelveLin.GUI;
using Xunit;

namespace Plugin012.Tests
{
    public class OpisAutoImportTests
    {
        [Fact]
        public void AutomaticImportMakesAnInventoryOfEachFolderAnsweringTheRequirement()
        {
            string dir = Path.Combine(Path.GetTempPath(), "plugin012_opis_import");
            // Leftovers from an earlier run are deleted so they cannot add folders to this import.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            string group = Directory.CreateDirectory(Path.Combine(dir, "Опись 1", "ScanDocs", "DocGroup_9998_1.01")).FullName;
            File.WriteAllBytes(Path.Combine(group, "скан.pdf"), new byte[] { 7, 8, 9 });
            CourierDocument treb = NdsRowEditorTests.Incoming("ON_DOCNPNO_7701234567770101001_7701_20261201_2.xml", "1184002",
                "<?xml version=\"1.0\" encoding=\"windows-1251\"?><Файл><Документ КНД=\"1184002\"><СвОтпрДок><ОтпрНО КодНО=\"7701\" /></СвОтпрДок></Документ></Файл>",
                "1165013_7701_7701234567770101001_00002.xml", "<?xml version=\"1.0\" encoding=\"windows-1251\"?><Файл><Документ КНД=\"1165013\" /></Файл>");

            // The requirement id is passed in the command, so the import opens for it.
            NdsRowEditorTests.Answering(() => Assert.True(Host.Engine.performAction("IMPORT_JE " + treb.Id)),
                NdsRowEditorTests.On("DialogForm", d =>
                {
                    // Setting DialogResult closes the DialogForm. OpisAutoImportForm is already
                    // open behind it.
                    d.DialogResult = DialogResult.Cancel;
                    Form o = Application.OpenForms.Cast<Form>().First(x => x.GetType().Name == "OpisAutoImportForm");
                    // The fields are set on OpisAutoImportForm's own message loop after this
                    // handler returns.
                    o.BeginInvoke(new System.Action(() =>
                    {
                        // These controls are not public, so they are reached through Host.Field.
                        Host.Field(o, "ImportDirEdit").Text = dir;
                        Host.Field(o, "ImportOpisCheckbox").Checked = true;
                        Host.Field(o, "OKBtn").PerformClick();
                        o.Close();
                    }));
                }));

            // The query excludes the requirement itself and matches only documents related to it.
            CourierDocument opis = AGenericDBRecord.get<CourierDocument>("DOC_REL_DOC_ID=@param1 AND DOC_ID<>@param1", treb.Id);
            Assert.Equal("1184002", opis.Code);
            Assert.Equal("5.02", opis.version);
            XmlDocument xml = new XmlDocument();
            string text = Encoding.GetEncoding(1251).GetString(opis.getDocContent());
            xml.LoadXml(text.Substring(text.IndexOf('<')));
            Assert.Equal("1165013_7701_7701234567770101001_00002", xml.SelectSingleNode("//ИдФайлОсн").InnerText);
            Assert.Equal("7701", Host.Attr(xml, "//СвПолДок/ОтпрНО/@КодНО"));
            Assert.Equal("9998", Host.Attr(xml, "//ДокНеФорм/@КодДок"));
            Assert.Equal("1.01", Host.Attr(xml, "//ДокНеФорм/@ПорНомДок"));
            Assert.Equal(new byte[] { 7, 8, 9 }, opis.getAttachments("приложение").Single().getFile());
            // The import removes the imported folder.
            Assert.False(Directory.Exists(Path.Combine(dir, "Опись 1")));
        }

        /// <summary>Сервис - "Импорт файлов JE" (IMPORT_JE, no id) with a requirement selected in the list: its import opens for it.</summary>
        [Fact]
        public void ImportFromTheServiceMenuOpensForTheRequirementSelectedInTheList()
        {
            CourierDocument treb = NdsRowEditorTests.Incoming("ON_DOCNPNO_7701234567770101001_7701_20261201_3.xml", "1184002",
                "<?xml version=\"1.0\" encoding=\"windows-1251\"?><Файл><Документ КНД=\"1184002\"><СвОтпрДок><ОтпрНО КодНО=\"7701\" /></СвОтпрДок></Документ></Файл>");
            // The requirement is marked incoming and UNREAD so that it appears in the
            // UNREAD_MESSAGES folder.
            treb.isIncoming = true;
            treb.extState = "UNREAD";
            treb.update();
            GenericArmGUI.getInstance().selectFolder("UNREAD_MESSAGES");
            // Only the requirement's item is selected, so the action has exactly one selection to
            // use.
            foreach (ListViewItem i in GenericArmGUI.DocList.Items)
                i.Selected = ((CourierDocument)i.Tag).Id == treb.Id;
            int? opened = null;
            NdsRowEditorTests.Answering(() => Assert.True(Host.Engine.performAction("IMPORT_JE")),
                NdsRowEditorTests.On("DialogForm", d =>
                {
                    d.DialogResult = DialogResult.Cancel;
                    dynamic o = Application.OpenForms.Cast<Form>().First(x => x.GetType().Name == "OpisAutoImportForm");
                    // trebDoc holds the requirement the form opened for. It is read before the
                    // form is closed.
                    opened = o.trebDoc.Id;
                    o.Close();
                }));
            Assert.Equal(treb.Id, opened);
        }

        [Fact]
        public void PdfDocumentOfTheInventoryIsNamedByItsKnd()
        {
            dynamic f = Host.Form("CourierPluginCustomForms.Form_1184002_502", "UT229", "1184002", "5.02");
            object pdf = ((TabPage)f.pdfCloneTab.TabPages[0]).Controls[0];
            // Setting the code updates DocTypeLabel.
            Host.Field(pdf, "KodDocEdit").setValue("1114308");
            Assert.Equal("Уведомление о выдаче банковских гарантий", ((Label)Host.Field(pdf, "DocTypeLabel")).Text);
            Host.Field(pdf, "KodDocEdit").setValue("9998");
            // A code the form does not know gives "Неизвестный код".
            Assert.Equal("Неизвестный код", ((Label)Host.Field(pdf, "DocTypeLabel")).Text);
        }
    }
}
