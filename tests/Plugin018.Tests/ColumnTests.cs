/*
 * Tests two kinds of plugin that the host's PluginsManager returns by name. The state column
 * formatters turn state codes into names looked up by document type, and fall back to a built-in
 * name when the type is unknown. The archive filter turns the state chosen in its combo box into
 * an SQL condition together with a named parameter.
 */
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.engine;
using System.Linq;
using System.Windows.Forms;
using MelveLin.util;
using Xunit;

namespace Plugin018.Tests
{
    [Collection("host")]
    public class ColumnTests
    {
        [Fact]
        public void StateColumnsNameStatesFromRefFiles()
        {
            CourierEngine engine = Host.Engine;
            IColumnPlugin state = engine.PluginsManager.getColumnFormatterPlugin("Courier.NET.standard_plugins.VerboseDocStatePlugin");
            IColumnPlugin ext = engine.PluginsManager.getColumnFormatterPlugin("CourierPluginNalogPFR.standard_plugins.VerboseExtDocStatePlugin");
            // The document is never inserted; the formatters read only its type and states.
            CourierDocument doc = new CourierDocument(engine.getDBConnection(), engine) { docType = "PLAINTEXT", state = "RECEIVED", extState = "REJECTED" };

            Assert.Equal("Получено письмо", state.formatLine(doc.state, doc));              // ref/states.txt: тип_состояние
            Assert.Equal("Письмо отвергнуто получателем", ext.formatLine(doc.extState, doc)); // ref/extStates.txt: тип_доп.состояние
            doc.docType = "UNKNOWN";
            // With the type changed to UNKNOWN, the type-specific entry no longer matches and the
            // generic name is returned.
            Assert.Equal("Отвергнут получателем", ext.formatLine(doc.extState, doc));       // built-in name
        }

        [Fact]
        public void ArchiveFilterTurnsTheChosenStateIntoTheListCondition()
        {
            CourierEngine engine = Host.Engine;
            DefaultFilterPlugin filter = (DefaultFilterPlugin)engine.PluginsManager.getFolderFilterPlugin("ArchiveFilterPlugin");
            // Find searches all child controls, because StateBox may sit inside nested containers.
            ComboBox states = (ComboBox)filter.Controls.Find("StateBox", true)[0];
            states.SelectedItem = states.Items.OfType<TextAndValueItem>().First(i => i.value == "SENT");

            // The condition holds only a placeholder, and the chosen value travels separately in
            // parameters under the key "state".
            Assert.Contains("DOC_STATE=@state", filter.getSQLFilterExpression());
            Assert.Equal("SENT", filter.parameters["state"]);
        }
    }
}
