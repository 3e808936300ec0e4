/*
 * Stores a received requirement with Incoming, then creates an explanation answering it. Answering
 * lets a timer drive each form by its type name while the blocking creation call runs. One row is
 * changed in its row editor; the test checks that the result keeps the other row as it came, and
 * that an edit with no changes preserves the edited value. Incoming, Answering and On are reused
 * by the import tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using Xunit;

namespace Plugin012.Tests
{
    public class NdsRowEditorTests
    {
        /// <summary>A document received from tax office 7701 with the given attachments ("приложение").</summary>
        public static CourierDocument Incoming(string name, string code, string content, params string[] atts)
        {
            CourierEngine engine = Host.Engine;
            CourierDocument doc = new CourierDocument(engine.getDBConnection(), engine);
            CourierAbonent no = AGenericDBRecord.get<CourierAbonent>("ABN_TYPE='НО' AND ABN_CODE=@param1", "7701");
            // The tax office is the sender and the local organisation the receiver, with state
            // RECEIVED.
            doc.init("UT229", code, "5.01", name, "Требование", no.Id, engine.LocalOrganization.Id, "RECEIVED");
            doc.insert();
            doc.insertDocContentXML(doc.generateXmlHeaders());
            // The main file is written to the file store under the document id and its name.
            engine.getFileStore().writeFile(doc.Id, name, Encoding.GetEncoding(1251).GetBytes(content));
            // atts alternates name and content, e.g. (name, xml) gives one attachment, so callers
            // pass an even count.
            for (int i = 0; i < atts.Length; i += 2)
                doc.attachFile(atts[i], Encoding.GetEncoding(1251).GetBytes(atts[i + 1]));
            return doc;
        }

        /// <summary>Runs run while the user answers the forms of the named types (each once, in turn) and the message boxes.</summary>
        public static void Answering(Action run, params KeyValuePair<string, Action<dynamic>>[] forms)
        {
            // The timer fires repeatedly while a form stays open, so done ensures each open form
            // gets its handler only once.
            HashSet<Form> done = new HashSet<Form>();
            using (new User())
            using (Timer t = new Timer { Interval = 200 })
            {
                t.Tick += delegate
                {
                    // A snapshot list is taken because handlers can open and close forms while the
                    // loop runs.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Visible && !done.Contains(x)).ToList())
                        foreach (var h in forms.Where(h => h.Key == f.GetType().Name))
                        {
                            done.Add(f);
                            // Queuing the handler lets the tick return first, so a modal dialog
                            // the handler opens is not nested inside the tick.
                            f.BeginInvoke(new Action(() => h.Value(f)));
                        }
                };
                t.Start();
                // run blocks in the dialogs' modal loops, and both timers keep ticking inside
                // them.
                run();
            }
        }

        public static KeyValuePair<string, Action<dynamic>> On(string type, Action<dynamic> act)
        {
            return new KeyValuePair<string, Action<dynamic>>(type, act);
        }

        [Fact]
        public void ExplanationAnswersTheRequirementWithTheRowEditedInItsEditorAndTheOtherAsItWas()
        {
            CourierDocument treb = Incoming("ON_INFSOOB_7701234567770101001_7701234567770101001_7701_20261201_1.xml", "1184001", "<Файл/>",
                "1165050_7701_7701234567770101001_0001.xml",
                "<?xml version=\"1.0\" encoding=\"windows-1251\"?><Файл><Документ КНД=\"1165050\" ДатаДок=\"01.12.2026\"><Т1.1Стр НомерПор=\"7\" НомСчФПрод=\"15\" ДатаСчФПрод=\"01.10.2026\" СтоимПокупВ=\"1200.00\" СумНДСВыч=\"200.00\">" +
                "<СвПрод><СведЮЛ ИННЮЛ=\"7702000001\" КПП=\"770201001\"/></СвПрод></Т1.1Стр><Т1.1Стр НомерПор=\"8\" НомСчФПрод=\"16\" ДатаСчФПрод=\"02.10.2026\" СтоимПокупВ=\"600.00\" СумНДСВыч=\"100.00\">" +
                "<СвПрод><СведЮЛ ИННЮЛ=\"7702000003\" КПП=\"770201001\"/></СвПрод></Т1.1Стр></Документ></Файл>");
            // Setting originalDocument makes the new explanation answer treb. The cast is needed
            // to reach this field.
            DefaultCreateDocPlugin plugin = (DefaultCreateDocPlugin)Host.Engine.PluginsManager.getCreateDocPlugin("UT229", "1160200", "5.04");
            plugin.originalDocument = treb;
            int? id = null;

            Answering(() => id = plugin.createDoc("UT229", "1160200", "5.04", null),
                On("Form1160200", f =>
                {
                    // The grid on the first tab lists the requirement rows. Row 0 is the row
                    // numbered 7 (invoice 15, value 1200.00).
                    DataGridView grid = (DataGridView)((TabControl)f.courierTabControl1).TabPages[0].Controls[0].Controls[0];
                    grid.CurrentCell = grid.Rows[0].Cells[0];
                    ((Control)grid.Parent).Controls.OfType<Courier.NET.VisualComponents.CourierGridControls>().First().EditBtn.PerformClick();
                    // The EditBtn click returns only after the modal uc8_504 editor closes, so OK
                    // is pressed after the edit is applied.
                    f.okButton.PerformClick();
                }),
                On("uc8_504", e =>
                {
                    e.CorrectionBox.Checked = true;
                    // byingSummVal is read through Host.Field because it is not public; 1100.00
                    // replaces 1200.00.
                    Host.Field(e, "byingSummVal").setValue("1100.00");
                    e.okButton.PerformClick();
                }));

            CourierDocument doc = AGenericDBRecord.get<CourierDocument>("DOC_ID=@param1", id.Value);
            // The header keeps the requirement attachment's full name, with ".xml".
            Assert.Equal("1165050_7701_7701234567770101001_0001.xml", doc.getXmlDocHeader(doc.getDocumentXmlNode(), "ФайлТреб"));
            XmlDocument xml = Content(doc);
            Assert.Equal("7701", Host.Attr(xml, "/Файл/Документ/@КодНО"));
            // Расхожд keeps the original invoice number, while Пояснен carries the corrected
            // value.
            Assert.Equal("15", Host.Attr(xml, "//РасхСтр/Расхожд/КнПокСтр/@НомСчФПрод"));
            Assert.Equal("1100.00", Host.Attr(xml, "//РасхСтр/Пояснен/КнПокСтр/@СтоимПокупВ"));
            // the row left as it was: the requirement row whole, its seller too
            XmlElement kept = (XmlElement)xml.SelectSingleNode("//Т1.1Стр");
            Assert.Equal("НомерПор=8 НомСчФПрод=16 ДатаСчФПрод=02.10.2026 СтоимПокупВ=600.00 СумНДСВыч=100.00",
                string.Join(" ", kept.Attributes.Cast<XmlAttribute>().Select(a => a.Name + "=" + a.Value)));
            Assert.Equal("7702000003", Host.Attr(xml, "//Т1.1Стр/СвПрод/СведЮЛ/@ИННЮЛ"));

            // An empty fill just presses OK, which saves the document again; after refresh the
            // edited value must still be 1100.00.
            Host.EditDoc(doc, f => { });
            doc.refresh();
            Assert.Equal("1100.00", Host.Attr(Content(doc), "//РасхСтр/Пояснен/КнПокСтр/@СтоимПокупВ"));
        }

        private static XmlDocument Content(CourierDocument doc)
        {
            XmlDocument xml = new XmlDocument();
            string text = Encoding.GetEncoding(1251).GetString(doc.getDocContent());
            // The stored content can have bytes before the first '<', so parsing starts there.
            xml.LoadXml(text.Substring(text.IndexOf('<')));
            return xml;
        }
    }
}
