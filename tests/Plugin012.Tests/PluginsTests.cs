/*
 * Drives the host engine's plugins along three paths: importing a bank guarantee notice from a
 * windows-1251 file, offering typical actions for a checked notice in the drafts list, and cloning
 * a notice for another inspection through a dialog that a timer answers. Each test builds its
 * data, either as a temp file or as a document inserted through the engine's connection. It then
 * runs the plugin call and reads the resulting record back from the database to check its codes,
 * recipient and stored bytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelveLin.GUI;
using MelveLin.util;
using System.Text;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using Xunit;

namespace Plugin012.Tests
{
    public class PluginsTests
    {
        /// <summary>
        /// Format template whose {0} is the ИдФайл value. Each import test fills it with the same
        /// name it gives the file, and the stored document is later expected to carry this КНД and
        /// version.
        /// </summary>
        private const string FVBG = "<?xml version=\"1.0\" encoding=\"windows-1251\"?><Файл ИдФайл=\"{0}\" ВерсФорм=\"5.02\"><Документ КНД=\"1114308\" КодНО=\"7701\" /></Файл>";

        [Fact]
        public void BankGuaranteeNoticeIsImportedForTheTaxOfficeOfItsFile()
        {
            CourierEngine engine = Host.Engine;
            // The recipient code 7701 expected below appears both in this name and in the КодНО
            // attribute of the template.
            string id = "VO_FVBG_7701_7701_7701234567770101001_20260302_0a1b2c3d-0000-0000-0000-000000000001";
            string file = Path.Combine(Path.GetTempPath(), id + ".xml");
            // The bytes are encoded in code page 1251 to match the encoding named in the XML
            // declaration. The last assertion compares the stored content with these exact bytes.
            File.WriteAllBytes(file, Encoding.GetEncoding(1251).GetBytes(string.Format(FVBG, id)));
            IImportDocPlugin plugin = engine.PluginsManager.getImportDocPlugin("UT229", "1114308", "");

            Assert.True(plugin.import(file));
            // The imported record is found by its file name, so the name written above must belong
            // to this test alone.
            CourierDocument doc = AGenericDBRecord.get<CourierDocument>("DOC_FILENAME=@param1", id + ".xml");
            Assert.Equal("1114308", doc.Code);
            Assert.Equal("5.02", doc.version);
            Assert.Equal("7701", doc.getRecipient().code);
            Assert.Equal(File.ReadAllBytes(file), doc.getDocContent());
        }

        [Fact]
        public void ImportRefusesAFileNamedOtherwise()
        {
            CourierEngine engine = Host.Engine;
            // The content and prefix are the same, but the name stops after the first code, so the
            // plugin is expected to refuse the file and store nothing under that name.
            string file = Path.Combine(Path.GetTempPath(), "VO_FVBG_7701.xml");
            File.WriteAllBytes(file, Encoding.GetEncoding(1251).GetBytes(string.Format(FVBG, "VO_FVBG_7701")));
            using (User user = new User())
            {
                Assert.False(engine.PluginsManager.getImportDocPlugin("UT229", "1114308", "").import(file));
                Assert.Null(AGenericDBRecord.get<CourierDocument>("DOC_FILENAME=@param1", "VO_FVBG_7701.xml"));
            }
        }
    

        /// <summary>"Типичные действия" of a checked bank guarantee notice (1114319) in the drafts: its inventory among them.</summary>
        [Fact]
        public void CheckedBankGuaranteeOffersItsInventoryAmongTheTypicalActions()
        {
            CourierEngine engine = Host.Engine;
            CourierDocument doc = new CourierDocument(engine.getDBConnection(), engine);
            // A random file name keeps each run's document apart, and the document is CHECKED from
            // the start with no import step.
            doc.init("UT229", "1114319", "5.01", "UT_BANKGAR_" + Guid.NewGuid().ToString("N") + ".xml", "Банковская гарантия", engine.LocalOrganization.Id, engine.LocalOrganization.Id, "CHECKED");
            doc.insert();
            GenericArmGUI.getInstance().selectFolder("DRAFT");
            try
            {
                // Selects only the new document and deselects anything left selected by other
                // tests, so the actions offered belong to it alone.
                foreach (ListViewItem i in GenericArmGUI.DocList.Items)
                    i.Selected = ((CourierDocument)i.Tag).Id == doc.Id;
                CourierNETMainForm main = (CourierNETMainForm)GenericArmGUI.mainForm;
                // Clicking the button fills previewHeadersPanel, whose items are matched by their
                // Tag rather than by their caption.
                main.AdvActionsBtn.PerformClick();
                Assert.Contains(main.previewHeadersPanel.Items.Cast<ToolStripItem>(), b => "CREATE_OPIS_FOR_BANK_GARANT".Equals(b.Tag));
            }
            // the list would select it again in the folders of the other tests
            finally { DBHelper.execute("UPDATE DOCS SET DOC_PURGED=1 WHERE DOC_ID=@param1", doc.Id); }
        }

        [Fact]
        public void NoticeIsClonedForTheInterDistrictInspectionTheUserNames()
        {
            CourierEngine engine = Host.Engine;
            // Inspection 7702 is added only when it is missing, so repeated runs against the same
            // database do not create duplicates.
            if (AGenericDBRecord.get<CourierAbonent>("ABN_TYPE='НО' AND ABN_CODE=@param1", "7702") == null)
                DBHelper.execute("INSERT INTO ABONENTS (ABN_NAME, ABN_EMAIL, ABN_IDENTIFIER, ABN_CODE, ABN_TYPE) VALUES ('МРИ 7702', 'no7702@gpk.test', 'no7702@gpk.test', '7702', 'НО')");
            CourierDocument doc = new CourierDocument(engine.getDBConnection(), engine);
            string name = "UT_UVUCH_" + Guid.NewGuid().ToString("N") + ".xml";
            doc.init("UT229", "1167008", "5.01", name, "Уведомление", engine.LocalOrganization.Id, engine.LocalOrganization.Id, "CHECKED");
            doc.insert();
            // The headers are generated and stored as the document's XML before the content file
            // is written under the same name.
            doc.insertDocContentXML(doc.generateXmlHeaders());
            byte[] content = Encoding.GetEncoding(1251).GetBytes("<?xml version=\"1.0\" encoding=\"windows-1251\"?><Файл><Документ КНД=\"1167008\"><СвНП><НПЮЛ ИННЮЛ=\"7701234567\" /></СвНП></Документ></Файл>");
            engine.getFileStore().writeFile(doc.Id, name, content);

            using (new User())
            using (Timer t = new Timer { Interval = 150 })
            {
                // A WinForms timer ticks on the UI thread, so it keeps firing while performAction
                // below holds a modal dialog open. Each tick looks for a visible form with a label
                // mentioning МРИ and does nothing until one appears.
                t.Tick += delegate
                {
                    Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.Controls.OfType<Label>().Any(l => l.Text.Contains("МРИ")));
                    if (f == null) return;
                    f.Controls.OfType<TextBox>().First().Text = "7702";
                    // Setting DialogResult closes the modal form, and the action then continues
                    // with the code typed in.
                    f.DialogResult = DialogResult.OK;
                };
                t.Start();
                Assert.True(doc.getDocPlugin().performAction("CLONE_FOR_MRI", ""));
            }

            // The clone shares the original's file name, so only its different id tells it apart.
            CourierDocument clone = AGenericDBRecord.get<CourierDocument>("DOC_FILENAME=@param1 AND DOC_ID<>@param2", name, doc.Id);
            Assert.Equal("7702", clone.getRecipient().code);
            Assert.Equal("DRAFT", clone.state);
            Assert.Equal("7702", clone.getXmlDocHeader(clone.getDocumentXmlNode(), "TaxAgency"));
            // The clone must carry the original content byte for byte, while its recipient and
            // TaxAgency header switch to 7702 and its state to DRAFT.
            Assert.Equal(content, clone.getDocContent());
        }
    }
}
