/*
 * Builds a welcome page from a Windows-1251 template by filling placeholders with an introductory
 * text and the product name and version. It writes the result to page.htm in the temp folder, the
 * same file UserRolesPagePlugin writes, and opens it in the GUI. The generic execute casts the
 * engine to CourierEngine and hands over to the typed overload.
 */
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET;
using Courier.NET.engine;
using Courier.NET.GUI;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace CourierPluginMaintaince
{
    [PluginAttribute]
    public class WelcomeNewUserPlugin : IActionPlugin
    {
        public bool execute(GenericArmEngine engine, String parameter)
        {
            return execute(engine as CourierEngine, parameter);
        }

        /// <summary>
        /// Protected, so a derived class can point the same page logic at another template.
        /// </summary>
        protected string pagename = "welcome.htm";

        public bool execute(CourierEngine engine, String parameter)
        {
            // шаблонный файл страницы
            String fname = engine.getAbnTypeRelatedFileName(Application.StartupPath + "/html/" + pagename);
            
            StreamReader sr = new StreamReader(fname, Encoding.GetEncoding(1251));

            // считываем страницу и заменяем определенные выражения в ней 
            StringBuilder str = new StringBuilder(sr.ReadToEnd());
            // An empty local organization code selects the text for a newly created account; any
            // other code selects the text about adding a further account.
            str.Replace("###new_user###", HTMLHelper.filterHTML(
                string.IsNullOrEmpty(engine.LocalOrganization.code)
                ? "Программа определила, что Вы зашли под вновь созданной учетной записью. Нижеперечисленные пункты помогут настроить ее."
                : "Вы находитесь под уже созданной учетной записью. Нижеперечисленные пункты помогут Вам создать и сконфигурировать новую учетную запись в дополнение к уже существующим."

                
                , false));
            // Product name and version are HTML-filtered before insertion, like the intro text.
            str.Replace("###appname###", HTMLHelper.filterHTML(GenericArmEngine.ProductName, false));
            str.Replace("###appversion###", HTMLHelper.filterHTML(GenericArmEngine.ProductVersion, false));
            String page = str.ToString();
            sr.Close();

            // временный файл для страницы чтобы не править frames.htm
            StreamWriter sw = new StreamWriter(GenericArmEngine.TempPath + "/page.htm", false, Encoding.GetEncoding(1251));
            sw.Write(page);
            sw.Close();
            GenericArmGUI.getInstance().openUrl(GenericArmEngine.TempPath + "/page.htm");

            return true;
        }
    }
}
