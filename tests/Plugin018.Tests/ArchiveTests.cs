using System;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.util;
using Xunit;

namespace Plugin018.Tests
{
    [Collection("host")]
    public class ArchiveTests
    {
        private static CourierDocument newDoc(CourierEngine engine, string type, string state, DateTime created)
        {
            CourierDocument doc = new CourierDocument(engine.getDBConnection(), engine);
            doc.init(type, "", "", type + "_" + Guid.NewGuid().ToString("N") + ".xml", "", engine.LocalOrganization.Id, engine.LocalOrganization.Id, state);
            doc.createDate = created;
            doc.insert();
            return doc;
        }

        [Fact]
        public void AutoArchiveMarksOnlyDocumentsOlderThanTheGivenDays()
        {
            CourierEngine engine = Host.Engine;
            CourierDocument oldDoc = newDoc(engine, "PLAINTEXT", "SENT", DateTime.Now.AddDays(-40));
            CourierDocument newOne = newDoc(engine, "PLAINTEXT", "SENT", DateTime.Now.AddDays(-5));

            using (User user = new User())
            {
                Assert.True(engine.performAction("ARCHIVE_AUTO 30"));
                Assert.Contains("старше 30 дней", user.All);
            }
            Assert.True(DBHelper.executeScalar<bool>("SELECT DOC_ARCHIVED FROM DOCS WHERE DOC_ID=@param1", oldDoc.Id));
            Assert.False(DBHelper.executeScalar<bool>("SELECT DOC_ARCHIVED FROM DOCS WHERE DOC_ID=@param1", newOne.Id));
        }
    }
}
