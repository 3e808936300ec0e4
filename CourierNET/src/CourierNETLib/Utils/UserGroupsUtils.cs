using MelveLin.util;

namespace CourierNETLib.Utils
{
    /// <summary>
    /// Группы пользователей (групповой режим): название группы по ее коду (USER_GROUPS).
    /// </summary>
    public static class UserGroupsUtils
    {
        /// <summary>Название группы; для группы без названия - ее код, для документа вне групп - "".</summary>
        public static string getGroupName(int? groupId)
        {
            if (!groupId.HasValue)
                return "";
            string name = DBHelper.executeScalar<string>("SELECT GROUP_NAME FROM USER_GROUPS WHERE GROUP_ID=@param1", groupId.Value);
            return string.IsNullOrEmpty(name) ? groupId.Value.ToString() : name;
        }
    }
}
