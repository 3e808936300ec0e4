/*
 * Tree folder that is visible only while the engine runs in corporate mode, otherwise behaving as
 * DefaultTreeFolderPlugin.
 */
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.GUI;

namespace CourierPluginStandard.standard_plugins
{
  [TreeFolderPlugin]
  public class CorporateModeTreeFolderPlugin : DefaultTreeFolderPlugin
  {
    public override bool isVisibleInCurrentMode()
    {
      return CourierEngine.CorporateMode;
    }
  }
}
