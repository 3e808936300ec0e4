/*
 * Checks validation in three tax forms opened through Host.Form. A form is refused while the
 * stored OGRN is too short. An address index needs six digits. An inventory attachment is refused
 * when its name differs from its ИдФайл. Message boxes shown during a check are collected by User
 * and searched through user.All.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using Xunit;

namespace Plugin012.Tests
{
    public class CheckTests
    {
        [Fact]
        public void FormIsRefusedWhileTheTaxpayerHasNoOgrn()
        {
            dynamic f = Host.Form("CourierPluginCustomForms.form1111047_502", "UT229", "1111047", "5.02");
            Host.Field(f, "ПрРеш").SelectedIndex = 1;
            Host.Field(f, "courierTextBox1").Text = "СБРОР";
            CourierAbonent org = CourierEngine.Instance.LocalOrganization;
            // The OGRN in the organization's extendedInfo is shortened to five digits and saved,
            // so the check reads the short value.
            org.extendedInfo = org.extendedInfo.Replace("<OGRN>1027700000001</OGRN>", "<OGRN>10277</OGRN>");
            org.update();
            using (User user = new User())
            {
                string msg;
                Assert.False(f.checkAndShowErrors(out msg));
                Assert.Contains("ОГРН", user.All);
            }
        }

        [Fact]
        public void AddressIndexMustHaveSixDigits()
        {
            dynamic f = Host.Form("CourierPluginCustomForms.UT_ENVD.envd1_1111022_502", "UT229", "1111022", "5.02");
            dynamic addr = Host.Field(Host.Field(f, "courierCloneTabControl1").TabPages[0].Controls[0], "address1");
            dynamic index = Host.Field(addr, "box").Controls["adrИндекс"];
            string msg;
            // Five digits fail the check and six pass.
            index.Text = "10100";
            Assert.False(index.check(out msg));
            index.Text = "101000";
            Assert.True(index.check(out msg));
        }
    
        [Fact]
        public void InventoryTakesOnlyFnsFilesNamedByTheirFileId()
        {
            dynamic f = Host.Form("CourierPluginCustomForms.Form1165034_503", "UT229", "1165034", "5.03");
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "NO_NDS_1.xml");
            // The file is named NO_NDS_1 but its ИдФайл is NO_NDS_2. attachFile must refuse it and
            // leave the document name empty.
            System.IO.File.WriteAllText(file, "<Файл ИдФайл=\"NO_NDS_2\"><Документ КНД=\"1151001\" /></Файл>", System.Text.Encoding.GetEncoding(1251));
            using (User user = new User())
            {
                Assert.False(f.uc1165034_502_frm1.attachFile(file));
                Assert.Contains("ИдФайл", user.All);
            }
            Assert.Equal("", f.uc1165034_502_frm1.docNameFRM.getValue());
        }
}
}
