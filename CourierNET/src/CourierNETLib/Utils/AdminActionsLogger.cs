/*
 * Builds audit text for administrative changes to users, logins, roles and access groups, and
 * hands each entry to RennefenLogger.info. Every method first checks the shared
 * IsAdminAccessLogged switch, which starts false, so nothing is written until a caller turns it
 * on. The switch is a plain static property, so one setting applies to all callers. The
 * caller-supplied details always end the entry.
 */
using System.Linq;
using Courier.NET.DB;


using MelveLin.util;

using Courier.NET.Utils;

namespace CourierNETLib.Utils
{
    /// <summary>
    /// Each entry is one string passed to RennefenLogger.info. It starts with a bracketed category
    /// and the action, and each later field sits on its own line.
    /// </summary>
    public static class AdminActionsLogger
    {
        public static bool IsAdminAccessLogged { get; set; } = false;

        /// <summary>
        /// Carriage return, line feed and tab, so each field after the first appears on its own
        /// indented line.
        /// </summary>
        private static string LOG_SEPARATOR = "\r\n\t";

        public static void logUserChange(CourierUser user, string action, string details)
        {            
            if (!IsAdminAccessLogged)
                return;
            

            // Fetches the role, DB role and groups from the user each time this runs with logging
            // on, even though only names are printed; group names are joined by
            // TextUtils.getCommaSeparatedList.
            string logValue = string.Format("[ADMIN_USER][{0}]UserId: {1}{2}AbnId: {3}{4}Login: {5}",
                 action, user.Id, LOG_SEPARATOR,
                 user.abnId, LOG_SEPARATOR,
                 user.login) 
                +LOG_SEPARATOR+ "FIO: " + user.name +
                LOG_SEPARATOR + "Position: " + user.position +
                LOG_SEPARATOR + "Email: " + user.email +
                LOG_SEPARATOR + "Phone: " + user.phone +
                string.Format("{0}Role: {1}{2}DBRole: {3}{4}IsDeleted: {5}", LOG_SEPARATOR, user.getUserRole().Name, LOG_SEPARATOR, user.getUserDBRole(), LOG_SEPARATOR, user.isDeleted) +
                LOG_SEPARATOR + "Groups: "+TextUtils.getCommaSeparatedList((from p in user.getUserGroups() select p.Name).ToList(),false) +          
                LOG_SEPARATOR + details;

            RennefenLogger.info(logValue);
        }

        public static void logUserAuthChange(string login, string action, string details)
        {
            if (!IsAdminAccessLogged)
                return;

            // Takes only a login string, so an entry can be written without a CourierUser object.
            string logValue = "[ADMIN_USER_AUTH][" + action +
                 "]Login: " + login + LOG_SEPARATOR
                 + details;
            RennefenLogger.info(logValue);
        }

        public static void logRoleRightsChange(CourierUserRole role, string action, string details)
        {
            if (!IsAdminAccessLogged)
                return;

            // The format string ends with a separator, so the bracketed granted-action list starts
            // its own line, and details follow on the next.
            string logValue = string.Format("[ADMIN_ROLE][{0}]RoleId: {1}{2}Name: {3}{4}", action, role.Id, LOG_SEPARATOR, role.Name, LOG_SEPARATOR) +
                "Actions: [" + TextUtils.getCommaSeparatedList(role.grantedActions,false) + "]"+ LOG_SEPARATOR+details;
            RennefenLogger.info(logValue);
        }

        public static void logAccessGroupChange(CourierUserGroup group, string action, string details)
        {
            if (!IsAdminAccessLogged)
                return;

            // AbnType joins the header fields, and the allowed document types are bracketed like
            // the role's actions.
            string logValue = string.Format("[ADMIN_GROUP][{0}]GroupId: {1}{2}Name: {3}{4}AbnType: {5}{6}", action, group.Id, LOG_SEPARATOR, group.Name, LOG_SEPARATOR, group.AbnType, LOG_SEPARATOR) +
                "DocTypes: [" + TextUtils.getCommaSeparatedList(group.AllowedGroupDocTypes,false) + "]" + LOG_SEPARATOR + details;
            RennefenLogger.info(logValue);
        }

    }
}
