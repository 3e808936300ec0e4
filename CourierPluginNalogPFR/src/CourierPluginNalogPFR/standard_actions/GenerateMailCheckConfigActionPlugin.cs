/*
 * Builds config/AutoMailCheck.xml by running several exchange plugins with the
 * GENERATEAUTOCHECKXML parameter. The FNS action runs first, and the file is then loaded from
 * disk. The resulting XmlDocument is handed in turn to Sverka when that plugin is found, and to
 * the Rosstat HTTP portal, PFR HTTP and FSS EDO plugins when their settings enable them. Each
 * plugin gets the document through checkMailConfigXml and passes it back the same way. The result
 * is written over the same file, and any failure is logged, shown as a warning and returned as
 * false.
 */
using System;
using Courier.NET.engine;
using MelveLin.engine;
using System.Data.SqlClient;
using System.Xml;
using MelveLin.util;
using Courier.NET.DB;
using MelveLin.GUI;
using Courier.NET.GUI;
using Courier.NET.standard_actions;
using System.IO;

namespace CourierPluginNalogPFR.standard_actions
{
    [PluginAttribute]
    public class GenerateMailCheckConfigActionPlugin : IActionPluginExt
    {
        public bool execute(GenericArmEngine engine, string parameter)
        {
            return execute(engine as CourierEngine, parameter);
        }

        /// <summary>
        /// Сформировать конфигурацию утилиты проверки почты
        /// </summary>
        /// <param name="courierEngine"></param>
        /// <returns></returns>
        public bool execute(CourierEngine engine, string parameter)
        {
            try
            {
                IActionPlugin fnsAction = engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.FNSEGRNExchangeAction");
                fnsAction.execute(engine, "GENERATEAUTOCHECKXML");
                XmlDocument autoCheckConfig = new XmlDocument();
                // Relative path, resolved against the process's current directory.
                autoCheckConfig.Load("config/AutoMailCheck.xml");

                StandardExchangeAction exchangeAction = (StandardExchangeAction)engine.PluginsManager.getActionPlugin("CourierPluginSverka.actions.SverkaHttpExchangeAction");
                // Skipped when the lookup yields null, so the document passes on unchanged.
                if (exchangeAction != null)
                {
                    exchangeAction.checkMailConfigXml = autoCheckConfig;
                    exchangeAction.execute(engine, "GENERATEAUTOCHECKXML");
                    // Taken back after each run because the plugin may hand back a different
                    // object; the next plugin receives whatever this one left.
                    autoCheckConfig = exchangeAction.checkMailConfigXml;
                }

                bool isHttp = engine.getBoolSetting("RSParams", "HttpPortal", false);
                if (isHttp)
                {
                    exchangeAction = (StandardExchangeAction)engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.RosstatHttpPortalExchangeAction");
                    exchangeAction.checkMailConfigXml = autoCheckConfig;
                    exchangeAction.execute(engine, "GENERATEAUTOCHECKXML");
                    autoCheckConfig = exchangeAction.checkMailConfigXml;
                }

                isHttp = engine.getBoolSetting("PFRParams", "HttpPortal", false);
                if (isHttp)
                {
                    exchangeAction = (StandardExchangeAction)engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.PFRHttpExchangeAction");
                    exchangeAction.checkMailConfigXml = autoCheckConfig;
                    exchangeAction.execute(engine, "GENERATEAUTOCHECKXML");
                    autoCheckConfig = exchangeAction.checkMailConfigXml;
                }

                // Same EDO test as in the exchange action: a portal URL that is non-blank after
                // trimming.
                bool isEDO = !String.IsNullOrEmpty(engine.getSetting("FSS", "FSSEDOPortalURL").Trim());
                if (isEDO)
                {
                    exchangeAction = (StandardExchangeAction)engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.FSSEDOExchangeAction");
                    exchangeAction.checkMailConfigXml = autoCheckConfig;
                    exchangeAction.execute(engine, "GENERATEAUTOCHECKXML");
                    autoCheckConfig = exchangeAction.checkMailConfigXml;
                }

                // Written only after every step has succeeded; an exception skips this write.
                File.WriteAllBytes("config/AutoMailCheck.xml", autoCheckConfig.saveIn1251());
                return true;
            }
            catch (Exception ex)
            {
                RennefenLogger.error("Ошибка генерации конфига утиля проверки почты", ex);
                ((GenericArmGUI)CourierGUI.Instance).showWarningMessage("Произошла ошибка при генерации AutoMailCheck.xml:\r\n" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Получить индикатор доступности действия в текущем режиме
        /// </summary>
        /// <returns></returns>
        public bool isAvailableInCurrentMode()
        {
            // Always offered, whatever the organization type.
            return true;
        }
    }
}
