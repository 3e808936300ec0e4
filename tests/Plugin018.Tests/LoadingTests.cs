/*
 * Checks that plugins from the Plugins folder reach the host's PluginsManager. An action plugin
 * found by its full name must come from CourierPluginNalogPFR.dll, and a column formatter is found
 * by its short name.
 */
using System.IO;
using Courier.NET.engine;
using MelveLin.engine;
using Xunit;

namespace Plugin018.Tests
{
    [Collection("host")]
    public class LoadingTests
    {
        [Fact]
        public void HostRegistersThePluginsOfPluginsFolderByAttribute()
        {
            CourierEngine engine = Host.Engine;
            IActionPlugin archive = engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.AutoArchiveAction");
            Assert.NotNull(archive);
            Assert.Equal("CourierPluginNalogPFR.dll", Path.GetFileName(archive.GetType().Assembly.Location));
            Assert.NotNull(engine.PluginsManager.getColumnFormatterPlugin("VerboseExtDocStatePlugin"));
        }
    }
}
