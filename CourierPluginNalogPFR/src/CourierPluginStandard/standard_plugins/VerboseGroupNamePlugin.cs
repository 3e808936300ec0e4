/*
 * Column showing a document's group as returned by UserGroupsUtils.getGroupName for its groupId;
 * it is visible only when the engine allows user-group mode.
 */
using MelveLin.engine;
using Courier.NET.engine;
using Courier.NET.DB;
using CourierNETLib.Utils;

namespace CourierPluginStandard.standard_plugins
{
    /// <summary>
    /// плагин колонки, которая выводит группы (либо название, либо код) документов
    /// </summary>
    [ColumnPluginAttribute]
    public class VerboseGroupNamePlugin : AbstractColumnPlugin
    {
        public override string formatLine(object val, IGenericArmDocument doc)
        {
            // The cast assumes the row is a CourierDocument.
            return UserGroupsUtils.getGroupName((doc as CourierDocument).groupId);
        }

        public override bool isVisibleInCurrentMode()
        {
            return CourierEngine.Instance.isUserGroupModeAllowed();
        }
    }
}
