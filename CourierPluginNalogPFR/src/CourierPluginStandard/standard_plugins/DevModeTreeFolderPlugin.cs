/*
 * Tree folder that is visible only when GenericArmEngine.devMode is set; everything else comes
 * from DefaultTreeFolderPlugin.
 */
using Courier.NET.engine;
using MelveLin.engine;
using Courier.NET.GUI;
using System.Windows.Forms;
using MelveLin.util;

namespace CourierPluginStandard.standard_plugins
{
  [TreeFolderPlugin]
  public class DevModeTreeFolderPlugin : DefaultTreeFolderPlugin
  {
    public override bool isVisibleInCurrentMode()
    {
      return MelveLin.engine.GenericArmEngine.devMode;
    }
  }
}
