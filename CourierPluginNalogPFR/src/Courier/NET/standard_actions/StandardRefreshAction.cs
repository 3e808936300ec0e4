/*
 * Reloads the document list and the main folder tree's hot counts, and returns true. It is offered
 * only when the database adapter is multi-user.
 */
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.GUI;

namespace Courier.NET.standard_actions
{
  [Plugin]
  public class StandardRefreshAction : IActionPluginExt
  {
    #region IActionPlugin Members

    public bool execute(GenericArmEngine engine, string parameter)
    {
      return execute(engine as CourierEngine, parameter);
    }

    public bool execute(CourierEngine engine, string parameter)
    {
      engine.getGUI().refreshDocList1();
      GenericArmGUI.getInstance().MainFoldersTree.refreshHotCount();
      return true;
    }

    #endregion

    public bool isAvailableInCurrentMode()
    {
      CourierEngine eng = (CourierEngine)CourierEngine.Instance;
      return (eng.dbAdapter.isMultiUser);
    }
  }
}
