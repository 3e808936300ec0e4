/*
 * Builds the online services HTML page. It reads a Windows-1251 template picked for the local
 * organization's type and fills its placeholders with the FAQ, forum and help links. It also
 * inserts a table of bookmark rows taken from the settings XML, then writes the result to page.htm
 * in the temp directory. The generic execute overload casts the engine and delegates to the
 * Courier overload, which ignores its arguments.
 */
#region Using directives

using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.engine;
using Courier.NET.GUI;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Text;
using System;

#endregion

namespace CourierPluginNalogPFR.standard_actions
{
    [PluginAttribute]
    public class OnlineServicePlugin : IActionPlugin
    {
        public bool execute(GenericArmEngine engine, string parameter)
        {
            // The as cast gives null for a non-Courier engine, but the overload below never reads
            // the engine, so the page is still built.
            return this.execute(engine as CourierEngine, parameter);
        }

        public bool execute(CourierEngine engine, string parameter)
        {
            showOnlineServicePage();
            return true;
        }

        /// <summary>
        /// Формирует страницу с информацией об онлайн-сервисах.
        /// </summary>
        private void showOnlineServicePage()
        {
            var courierGUI = GenericArmGUI.getInstance() as CourierGUI;
            String fileName =
                CourierEngine.Instance.getAbnTypeRelatedFileName(Application.StartupPath + "/html/onlineservices.htm");

            // The template is read and later written as code page 1251, so its Cyrillic text
            // round-trips unchanged.
            StreamReader srp = new StreamReader(fileName, Encoding.GetEncoding(1251));
            StringBuilder htmlfile = new StringBuilder(srp.ReadToEnd());
            var bookmarks = getBookmarks();

            htmlfile.Replace("###onlinefaq###", GenericArmEngine.SupportFAQ);
            htmlfile.Replace("###forum###", GenericArmEngine.SupportForum);
            htmlfile.Replace("###onlinehelp###", CourierEngine.Instance.getSetting("OnlineService", "HelpURL"));
            // With no matching bookmarks the placeholder becomes an empty string, leaving an empty
            // table.
            htmlfile.Replace("###urls###", bookmarks);

            String str = htmlfile.ToString();
            srp.Close();
            // Any earlier page.htm in the temp directory is overwritten.
            File.WriteAllBytes(GenericArmEngine.TempPath + "/page.htm", Encoding.GetEncoding(1251).GetBytes(str));

        }

        private String getBookmarks()
        {
            
            String abnType = CourierEngine.Instance.LocalOrganization.type;
            StringBuilder sb = new StringBuilder();

            XmlNodeList list = CourierEngine.Instance.Settings.GetElementsByTagName("URL");
            foreach (XmlNode node in list)
            {
                // Only URL elements whose direct parent is OnlineService count, so URL tags
                // elsewhere in the settings are skipped.
                if (node.ParentNode.Name != "OnlineService")
                    continue;

                String nodeAbnType = XmlUtil.getAttrValue(node, "AbnType");
                // An empty AbnType makes the entry apply to every organization type; otherwise it
                // must match exactly.
                if (nodeAbnType != "" && nodeAbnType != abnType)
                    continue;

                String nodeType = XmlUtil.getAttrValue(node, "Type");
                if (nodeType != "Bookmark")
                    continue;

                String img = "../images/32x32/web.png";
                String desc = XmlUtil.getAttrValue(node, "Desc");
                if (desc != "")
                    desc = "<p class='small'>"+desc+"</p>";
                // The same opening tag wraps both the icon and the name, so either one opens the
                // URL in a new window.
                String link = "<a href='"+XmlUtil.getAttrValue(node, "URL")+"' style='vertical-align:middle' target='_blank'>";
                sb.AppendLine("<tr><td width='5%'>" + link + "<img src='" + img + "' border=0 width=32 hight=32/></a></td>" +
                              "<td>" + link + XmlUtil.getAttrValue(node, "Name") + "</a>"+desc+"</td></tr>");
            }

            return sb.ToString();
        }
    }
}
