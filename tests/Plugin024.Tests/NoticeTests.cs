/*
 * Drives the customs bank-guarantee notice plugin through its forms in three layouts (2019, 2022
 * and 2025). A callback fills a form and presses OK; the tests then read the stored XML back
 * through parsers to confirm the entered values. The same created document is also checked,
 * regenerated by editing, validated with a required field removed, and exported with its signature
 * by the MAIL action. Every test runs in the "host" collection and shares Host.Engine.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.VisualComponents;
using CourierPluginBank.forms;
using CourierPluginBank.util;
using MelveLin.DB;
using Plugin004.Tests;
using Xunit;

namespace Plugin024.Tests
{
    [Collection("host")]
    public class NoticeTests
    {
        private static void set(Form f, string field, string value)
        {
            // Looks up a form's private field by name and sets its value through
            // ICourierVisualComponent, so the same helper works for edits, pickers and the
            // beneficiary field.
            Host.Field<ICourierVisualComponent>(f, field).setValue(value);
        }

        /// <summary>The user fills the 2022 notice (sum as given) and presses OK</summary>
        private static Action<Form> fill(string sum)
        {
            // The flag is captured per returned action. Only the first form the callback receives
            // is filled and confirmed; any later call does nothing.
            bool done = false;
            return f =>
            {
                if (done) return;
                done = true;
                set(f, "GarantNumEdit", "БГ-17");
                set(f, "GarantSumEdit", sum);
                set(f, "PrincNameEdit", "ООО Импорт");
                set(f, "PrincINNEdit", "7701234567");
                set(f, "Benefiziar", "10005000");
                set(f, "VidObyazPicker", "080300");
                // The end date is derived from the start date the form already shows, 13 months
                // later, so it is always after the start whatever today's date is.
                Host.Field<DateTimePicker>(f, "EndDate").Value = Host.Field<DateTimePicker>(f, "StartDate").Value.AddMonths(13);
                // The place of issue exists only on the 2022 and 2025 forms. The 2025 form also
                // gets a suretyship contract, numbered П-5, which Create2019And2025_InTheirFormats
                // reads back.
                if (f is FTSBG2022Form || f is FTSBG2025Form) set(f, "MestoVydachiEdit", "Москва");
                if (f is FTSBG2025Form)
                {
                    Host.Field<CheckBox>(f, "courierCheckBox3").Checked = true;
                    set(f, "courierLabeledEdit22", "Договор поручительства");
                    set(f, "courierLabeledEdit16", "П-5");
                }
                // The click is queued with BeginInvoke, so OK is pressed after the fill callback
                // returns, on the form's own message loop.
                f.BeginInvoke(new Action(() => ((CourierDocumentBaseForm)f).okButton.PerformClick()));
            };
        }

        private static CourierDocument create2022(CourierEngine engine)
        {
            return create(engine, "2022", "FTSBG2022Form");
        }

        private static CourierDocument create(CourierEngine engine, string version, string form)
        {
            int? id;
            // The User scope is given the expected form class and the fill action. If createDoc
            // returns no id, the assertion message lists the windows that were shown, to explain
            // why.
            using (User user = new User(formType: form, act: fill("150000.50")))
            {
                id = engine.PluginsManager.getCreateDocPlugin(FTSBGForm.DOC_TYPE, FTSBGForm.DOC_CODE, version).createDoc();
                Assert.True(id.HasValue, string.Join(" | ", user.Shown));
            }
            return AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", id);
        }

        private static Dictionary<string, string> fields(CourierEngine engine, CourierDocument doc)
        {
            // The 2022 parser returns a flat map from slash-separated element paths to values, as
            // the following assertions use it.
            return new BankGarant2022FileParser().parse(engine.getFileStore().readFile(doc.Id, doc.filename, true));
        }

        [Fact]
        public void Create2022_NoticeChecked_ItsXmlReadBackGivesTheFieldsEntered()
        {
            CourierEngine engine = Host.Engine;
            CourierDocument doc = create2022(engine);
            Assert.Equal("CHECKED", doc.state);
            Assert.EndsWith(".xml", doc.filename);
            Assert.True(engine.PluginsManager.getCheckDocPlugin(doc).check());

            Dictionary<string, string> f = fields(engine, doc);
            Assert.Equal("2022", f["ВерсФорм"]);
            Assert.Equal("БГ-17", f["СвГарантия/НомГар"]);
            Assert.Equal("150000.50", f["СвГарантия/СуммаГар"]);
            Assert.Equal("10005000", f["СвГарантия/КодТамОрг"]);
            Assert.Equal("Москва", f["СвГарантия/МестоВыдачи"]);
            Assert.Equal("7701234567", f["СвПринципал/ИННПринц"]);
            // The 2022 layout has no principal's account, so the parser returns no key for its
            // bank code.
            Assert.False(f.ContainsKey("СвТовары/СчетПринц/БИК")); // the 2022 form has no principal's account
        }

        [Theory]
        [InlineData("2019", "FTSBGForm", "urn:cbr-bankgarant:bankgar:v2..3")]
        [InlineData("2025", "FTSBG2025Form", "urn:cbr-bankgarant:bankgar:v4..3")]
        public void Create2019And2025_InTheirFormats(string version, string form, string ns)
        {
            CourierEngine engine = Host.Engine;
            CourierDocument doc = create(engine, version, form);
            Assert.Equal("CHECKED", doc.state);
            byte[] xml = engine.getFileStore().readFile(doc.Id, doc.filename, true);
            // Each version is told apart by its XML namespace. Both the 2019 and the 2025 file are
            // read with the 2025 parser.
            Assert.Contains("xmlns=\"" + ns + "\"", Encoding.UTF8.GetString(xml));
            Dictionary<string, string> f = new BankGarant2025FileParser().parse(xml);
            Assert.Equal(version, f["ВерсФорм"]);
            Assert.Equal("БГ-17", f["СвГарантия/НомГар"]);
            if (version == "2025")
                Assert.Equal("П-5", f["ДогПоручит/НомДог"]);
        }

        [Fact]
        public void Exchange_WritesTheNoticesWithTheirSignaturesToTheFolder()
        {
            CourierEngine engine = Host.Engine;
            CourierDocument doc = create2022(engine);
            string dir = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fts" + DateTime.Now.Ticks)).FullName;
            CourierAbonent org = engine.LocalOrganization;
            // The local organisation is turned into a ФТСКлиент with an export folder in its
            // extended info, which the MAIL action writes into.
            org.type = "ФТСКлиент";
            org.update();
            org.setExtInfoProperty("ftsExportDir", dir);
            // The signature bytes {1,2} are what must appear in the .sig file next to the exported
            // notice.
            new CourierSignature(engine.getDBConnection()) { DocId = doc.Id, CertThumbprint = "T", FIO = "Подписант", Flags = 1, File = new byte[] { 1, 2 } }.insert();
            // The document is put into the CRYPTED state before MAIL, which sends it and moves it
            // to SENT, as the last assertion checks.
            doc.updateDocState("CRYPTED");
            using (new User())
                Assert.True(engine.performAction("MAIL"));
            Assert.Equal(engine.getFileStore().readFile(doc.Id, doc.filename, true), System.IO.File.ReadAllBytes(System.IO.Path.Combine(dir, doc.filename)));
            Assert.Equal(new byte[] { 1, 2 }, System.IO.File.ReadAllBytes(System.IO.Path.Combine(dir, doc.filename + ".sig")));
            Assert.Equal("SENT", AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", doc.Id).state);
        }

        [Fact]
        public void Edit_RegeneratesTheNotice()
        {
            CourierEngine engine = Host.Engine;
            CourierDocument doc = create2022(engine);
            IEditDocPlugin edit = engine.PluginsManager.getEditDocPlugin(doc);
            // Editing reuses the fill callback with a new sum. The stored XML must then carry
            // 99.10 instead of 150000.50.
            using (new User(formType: "FTSBG2022Form", act: fill("99.10")))
                Assert.True(edit.edit());
            Assert.Equal("99.10", fields(engine, doc)["СвГарантия/СуммаГар"]);
        }

        [Fact]
        public void Check_CatchesAMissingRequiredField()
        {
            CourierEngine engine = Host.Engine;
            CourierDocument doc = create2022(engine);
            string xml = Encoding.UTF8.GetString(engine.getFileStore().readFile(doc.Id, doc.filename, true));
            ICheckDocPlugin check = engine.PluginsManager.getCheckDocPlugin(doc);
            // Removing the НомГар attribute from a valid notice must make the check fail, with the
            // first error naming that field.
            Assert.False(check.check(Encoding.UTF8.GetBytes(xml.Replace("НомГар=\"БГ-17\"", ""))));
            Assert.Contains("НомГар", check.getErrorList()[0].getErrorDesc());
        }
    }
}
