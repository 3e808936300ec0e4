/*
 * Renders a local HTML page for the current user into the temporary page.htm. A subclass names the
 * page. The template is read from the html folder, preferring a simple_ variant in simple mode,
 * and wrapped into layout.htm at ###PageBody### when a layout exists. ###...### placeholders are
 * then replaced with organization, user, product and chat values, and the result is written in
 * Windows-1251. The layout and the chat snippet are static and read at most once per process;
 * assembled templates are cached per instance. Subclasses add substitutions through addExtraInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using MelveLin.DB;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using CourierNETLib.Utils;

namespace CourierPluginStandard.standard_actions {
    /// <summary>
    /// отображение локальных страниц вида "hlp_xxx.htm"
    /// </summary>
    public abstract class ShowLocalPagePlugin : IActionPluginExt {

        /// <summary>
        /// Set at the start of execute; getPageTemplate and loadLayoutTemplate read it, so they
        /// work only after that assignment.
        /// </summary>
        protected CourierEngine engine;
        private static string layoutTemplate, kranikHtml;
        /// <summary>
        /// Assembled templates with the layout already merged, keyed by an optional simple_ prefix,
        /// the page name and the organization type; entries are never removed.
        /// </summary>
        private Dictionary<string, string> templates = new Dictionary<string, string>();

        protected abstract string getPageName();

        public bool execute(GenericArmEngine engine, string parameter) {
            return execute(engine as CourierEngine, parameter);
        }


        public virtual bool execute(CourierEngine engine, string parameter) {
            this.engine = engine;
            StringBuilder sb = new StringBuilder(getPageTemplate());

            string kranikUrl = engine.getSetting("GUI", "KranikUrl");
            if ( !string.IsNullOrEmpty(kranikUrl) ) {
                // The chat markup is inserted before ###kranikurl### is replaced, so any
                // ###kranikurl### inside that markup gets filled too. Without a KranikUrl setting,
                // the chat placeholder is simply removed.
                sb.Replace("###KranikChatWindow###", getKranikChatWindowHtml());
            } else {
                sb.Replace("###KranikChatWindow###", "");
            }
            sb.Replace("###kranikurl###", kranikUrl);


            sb.Replace("###orgname###", engine.User.getAbonent().Name.filterHTML());

            // An empty layoutTemplate, meaning no layout.htm was found, selects the older
            // placeholders ###inn### and ###togs###. Otherwise the code field label and the first
            // extra column come from the reference for the organization's type.
            if ( string.IsNullOrEmpty(layoutTemplate) ) {
                //для обратной совместимости
                sb.Replace("###inn###", engine.User.getAbonent().code.filterHTML());

                sb.Replace("###togs###", engine.User.getAbonent().getExtProperty("РосстатКодОГС").filterHTML());
            } else {
                AbnTypeReference atr = new AbnTypeReference(engine.LocalOrganization.type);
                sb.Replace("###codeField###", atr.codeFieldName.filterHTML());
                sb.Replace("###code###", engine.User.getAbonent().code.filterHTML());
                string extraText = "";
                if ( !string.IsNullOrEmpty(atr.extraColumns[0].colName) )
                    extraText = engine.User.getAbonent().getExtProperty(atr.extraColumns[0].colXPath);
                // The extra field and its label appear only when the first extra column has a name
                // and the abonent has a value at its XPath; otherwise both placeholders are
                // cleared.
                if ( !string.IsNullOrEmpty(extraText) ) {
                    sb.Replace("###extraFieldName###", (atr.extraColumns[0].colName + ":").filterHTML());
                    sb.Replace("###extraField###", extraText.filterHTML());
                } else {
                    sb.Replace("###extraFieldName###", "".filterHTML());
                    sb.Replace("###extraField###", "".filterHTML());
                }
            }
            sb.Replace("###username###", engine.User.name.filterHTML());
            sb.Replace("###appname###", GenericArmEngine.ProductName.filterHTML());
            sb.Replace("###appversion###", GenericArmEngine.ProductVersion.filterHTML());


            addExtraInfo(sb);

            string pageinfo = sb.ToString();
            // Written in Windows-1251, the same code page used to read the page templates.
            File.WriteAllBytes(getTmpPageFileName(), Encoding.GetEncoding(1251).GetBytes( pageinfo ));
            return true;
        }

        /// <summary>
        /// Шаблон с макетом страниц.
        /// Загружается только один раз и кэшируется.
        /// </summary>
        /// <returns></returns>
        private string loadLayoutTemplate() {
            // Once set, layoutTemplate stays cached even when it is an empty string, so a
            // layout.htm added later is not picked up while the process runs.
            lock ( templates ) {
                if ( layoutTemplate != null ) return layoutTemplate;
                string fname = engine.getAbnTypeRelatedFileName(Application.StartupPath + "/html/layout.htm");
                if ( File.Exists(fname) ) {
                    using ( var fs = new StreamReader(fname, Encoding.GetEncoding(1251)) )
                    {
                        layoutTemplate = fs.ReadToEnd();
                    }
                } else {
                    layoutTemplate = "";
                }

                return layoutTemplate;
            }

        }

        private string getPageTemplate() {
            string layout = loadLayoutTemplate();
            string pgname = getPageName();
            // For example, in simple mode a page named p.htm for organization type T gives the key
            // simple_p.htm_T; outside simple mode the key is p.htm_T.
            string prefix = (Courier.NET.engine.CourierEngine.Instance.IsSimpleMode ? "simple_" : "") + pgname + "_" + engine.LocalOrganization.type;
            string sb;

            if ( templates.TryGetValue(prefix, out sb) ) return sb;

            string fname = engine.getAbnTypeRelatedFileName(Application.StartupPath + "/html/" + pgname);
            // The simple_ file replaces the regular one only if it exists. If the regular file is
            // missing, StreamReader throws out of execute.
            if ( Courier.NET.engine.CourierEngine.Instance.IsSimpleMode ) {
                string simplename = engine.getAbnTypeRelatedFileName(Application.StartupPath + "/html/simple_" + pgname);
                if ( File.Exists(simplename) ) {
                    fname = simplename;
                }
            }

            using ( var fs = new StreamReader(fname, Encoding.GetEncoding(1251)) ) {
                sb = fs.ReadToEnd();
            }

            // The body is merged into the layout before caching, so a cache hit skips both file
            // reads.
            if ( !string.IsNullOrEmpty(layout) )
                sb = layout.Replace("###PageBody###", sb);

            lock ( templates ) {
                templates[prefix] = sb;
            }

            return sb;
        }

        protected string getTmpPageFileName() {
            return GenericArmEngine.TempPath + @"/page.htm";
        }

        private static string getKranikChatWindowHtml() {
            // A read failure caches an empty string, so the warning is logged once and later pages
            // get no chat window.
            if ( kranikHtml == null ) {
                string fname = Application.StartupPath + @"/html/kranik.htm";
                try {
                    kranikHtml = File.ReadAllText(fname);
                } catch ( Exception e ) {
                    kranikHtml = "";
                    ComitaLogger.warn("Не смогли считать kranik.htm: " + e.Message);
                }
            }
            return kranikHtml;
        }


        /// <summary>
        /// Перегружается в наследниках как место подстановки разных переменных
        /// </summary>
        /// <param name="sb"></param>
        protected virtual void addExtraInfo(StringBuilder sb) {
        }

        /// <summary>
        /// Always offered; subclasses can override this to hide the page.
        /// </summary>
        public virtual bool isAvailableInCurrentMode() {
            return true;
        }
    }
}
