using System.IO;
using System.Text;
using Courier.NET.DB;
using Courier.NET.engine;
using Xunit;

namespace Plugin012.Tests
{
    public class PluginsTests
    {
        private const string FVBG = "<?xml version=\"1.0\" encoding=\"windows-1251\"?><Файл ИдФайл=\"{0}\" ВерсФорм=\"5.02\"><Документ КНД=\"1114308\" КодНО=\"7701\" /></Файл>";

        [Fact]
        public void BankGuaranteeNoticeIsImportedForTheTaxOfficeOfItsFile()
        {
            CourierEngine engine = Host.Engine;
            string id = "VO_FVBG_7701_7701_7701234567770101001_20260302_0a1b2c3d-0000-0000-0000-000000000001";
            string file = Path.Combine(Path.GetTempPath(), id + ".xml");
            File.WriteAllBytes(file, Encoding.GetEncoding(1251).GetBytes(string.Format(FVBG, id)));
            IImportDocPlugin plugin = engine.PluginsManager.getImportDocPlugin("UT229", "1114308", "");

            Assert.True(plugin.import(file));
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
            string file = Path.Combine(Path.GetTempPath(), "VO_FVBG_7701.xml");
            File.WriteAllBytes(file, Encoding.GetEncoding(1251).GetBytes(string.Format(FVBG, "VO_FVBG_7701")));
            using (User user = new User())
            {
                Assert.False(engine.PluginsManager.getImportDocPlugin("UT229", "1114308", "").import(file));
                Assert.Null(AGenericDBRecord.get<CourierDocument>("DOC_FILENAME=@param1", "VO_FVBG_7701.xml"));
            }
        }
    }
}
