/*
 * Builds an HTML page with the current user's name and the titles of the non-public actions their
 * role grants. It fills placeholders in a Windows-1251 template picked by
 * getAbnTypeRelatedFileName, writes the result to page.htm in the temp folder and opens that file
 * in the application GUI. The generic execute entry point casts the engine to CourierEngine and
 * hands over to the typed overload.
 */
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET;
using Courier.NET.engine;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace CourierPluginMaintaince
{
    /// <summary>
    /// Плагин создания страницы с учетной записью пользователя
    /// </summary>
    [PluginAttribute]
    public class UserRolesPagePlugin : IActionPlugin
    {
        private const String PAGE_NAME = "user_roles.htm";

        public bool execute(GenericArmEngine engine, String parameter)
        {
            // The engine passed in must be a CourierEngine, because the as cast gives null for any
            // other engine.
            return execute(engine as CourierEngine, parameter);
        }

        public bool execute(CourierEngine engine, String parameter)
        {
            // шаблонный файл страницы
            String fname = engine.getAbnTypeRelatedFileName(Application.StartupPath + "/html/"+PAGE_NAME);
            StreamReader sr = new StreamReader(fname, Encoding.GetEncoding(1251));

            // считываем страницу и заменяем определенные выражения в ней 
            StringBuilder str = new StringBuilder(sr.ReadToEnd());
            // Only the user name is HTML-filtered; the rights list is inserted as ready markup.
            str.Replace("###user_name###", HTMLHelper.filterHTML(CourierEngine.Instance.User.name, false));
            str.Replace("###rights_list###", getHtmlUserRightsList());
            String page = str.ToString();
            sr.Close();

            // временный файл для страницы чтобы не править frames.htm
            StreamWriter sw = new StreamWriter(GenericArmEngine.TempPath + "/page.htm", false, Encoding.GetEncoding(1251));
            sw.Write(page);
            sw.Close();
            GenericArmGUI.getInstance().openUrl(GenericArmEngine.TempPath + "/page.htm");

            return true;
        }

        private string getHtmlUserRightsList()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<ul>");

            var role = CourierEngine.Instance.User.getUserRole();

            foreach (GenericArmAction action in GenericArmEngine.ActionList.Actions)
            {
                if (action.isPubliclyAvailable) // и не публичные действия
                    continue;

                // если данное действие разрешено 
                if (role.grantedActionsMap.ContainsKey(action.ActionTagName.ToUpper()))
                {
                    var actionhtml = "<li><span>&nbsp;" + action.ActionTitle + "</span></li>";
                    // Duplicates are found by searching the markup built so far for the title. If
                    // two granted tags share the title "Print", for example, only one list item is
                    // produced.
                    if (!sb.ToString().Contains(action.ActionTitle)) sb.Append(actionhtml);

                }

            }

            sb.Append("</ul>");

            return sb.ToString();

        }
    }
}
