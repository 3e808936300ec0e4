/*
 * Works the customs application form through the Plugin012 host. One test creates a document,
 * checks its recipient, transport file name and XML, then edits it twice. The second edit shows
 * that each edit reloads what the previous one saved. The other two use an unsaved form and check
 * how seller country code 156 and a seller tax number affect the earlier-application section.
 */
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Xunit;

namespace Plugin012.Tests
{
    public class CustomsApplicationTests
    {
        [Fact]
        public void CustomsApplicationIsCreatedAndEditedWithItsTransportFileForTheTaxOffice()
        {
            // CreateDoc fills the form through the callback and stores the document. Fields are
            // reached by their control names.
            CourierDocument doc = Host.CreateDoc("TCZAYAV534", "1110017", "5.08", f =>
            {
                Host.Field(f, "courierLabeledEditDocNumNp").setValue("17");
                Host.Field(f, "courierLabeledEditSellerCountryCode").setValue("112");
                Control goods = Host.Field(f, "courierCloneTabControl1").TabPages[0];
                goods.Controls.Find("courierLabeledEdittovarName", true)[0].Text = "Станок токарный";
            });

            Assert.Equal("7701", doc.getRecipient().code);
            // The file name starts with ON_ZVLRPOK, two tax office codes and the sender's INN
            // followed by KPP.
            Assert.StartsWith("ON_ZVLRPOK_7701_7701_7701234567770101001_", doc.filename);
            XmlDocument xml = new XmlDocument();
            xml.Load(new System.IO.MemoryStream(doc.getDocContent()));
            Assert.Equal("1110017", Host.Attr(xml, "/Файл/Документ/@КНД"));
            // There is no СвНП block; the sender's INN is written under СвОтпр instead.
            Assert.Null(xml.SelectSingleNode("/Файл/Документ/СвНП"));
            Assert.Equal("7701234567", Host.Attr(xml, "/Файл/Документ/СвОтпр/ОтпрЮЛ/@ИННЮЛ"));
            Assert.Equal("17", Host.Attr(xml, "/Файл/Документ/СвЗвл/@НомерДокНП"));
            // The buyer number in the contract section repeats the organization's INN.
            Assert.Equal("7701234567", Host.Attr(xml, "//СвЗвл/СвКонтракт1/@ИдНомПокР1"));
            Assert.Equal("112", Host.Attr(xml, "//СвЗвл/СвКонтракт1/@КодСтранПродР1"));
            Assert.Equal("Станок токарный", Host.Attr(xml, "/Файл/Документ/СвЗвл/СвТовар/@НаимТов"));

            Host.EditDoc(doc, f => Host.Field(f, "courierLabeledEditDocNumNp").setValue("18"));
            // refresh rereads the record, so getDocContent returns what the edit saved.
            doc.refresh();
            xml.Load(new System.IO.MemoryStream(doc.getDocContent()));
            Assert.Equal("18", Host.Attr(xml, "/Файл/Документ/СвЗвл/@НомерДокНП"));
            // The seller country set at creation must survive an edit that did not touch it.
            Assert.Equal("112", Host.Attr(xml, "//СвЗвл/СвКонтракт1/@КодСтранПродР1"));
            // the next edit loads what the last one saved
            Host.EditDoc(doc, f => { });
            doc.refresh();
            xml.Load(new System.IO.MemoryStream(doc.getDocContent()));
            Assert.Equal("18", Host.Attr(xml, "/Файл/Документ/СвЗвл/@НомерДокНП"));
        }

        [Fact]
        public void SellerOutsideTheUnionNeedsTheEarlierApplication()
        {
            dynamic f = Host.Form("CourierPluginCustomForms.form1110017_508", "TCZAYAV534", "1110017", "5.08");
            Host.Field(f, "courierLabeledEditSellerCountryCode").setValue("156");
            using (User user = new User())
            {
                object form = f;
                // customCheck is non-public, so it is invoked through reflection on the form
                // object.
                Assert.False((bool)form.GetType().GetMethod("customCheck", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null));
                Assert.Contains("сведениях о ранее предствленном заявлении", user.All);
            }
        }

        [Fact]
        public void SellerTaxNumberLeavesTheEarlierApplicationOfASellerOutsideTheUnionOn()
        {
            dynamic f = Host.Form("CourierPluginCustomForms.form1110017_508", "TCZAYAV534", "1110017", "5.08");
            Host.Field(f, "courierLabeledEditSellerCountryCode").setValue("156");
            Host.Field(f, "courierLabeledEditinnSeller1").setValue("91310000123456789X");
            // Entering a seller tax number must leave the earlier-application checkbox checked.
            Assert.True(Host.Field(f, "activateSvedContr3CheckBox").Checked);
        }
    }
}
