/*
 * Builds a user from a row map, keeping the numeric id and the role name that decides whether the
 * user is a system administrator.
 */
using System.Collections.Generic;

namespace WpfFormsLib.classes.abn
{
    public class UserCU
    {
        string roleName = null;

        /// <summary>
        /// Both keys must be present, and USR_ID must box an int, or the cast throws.
        /// </summary>
        public UserCU(Dictionary<string, object> map)
        {
            Id = (int)map["USR_ID"];
            roleName = map["ROLE_NAME"].ToString();
        }

        public bool IsSysAdmin
        {
            get { return roleName == "Сисадмин"; }
        }

        public int Id { get; set; }
    }
}
