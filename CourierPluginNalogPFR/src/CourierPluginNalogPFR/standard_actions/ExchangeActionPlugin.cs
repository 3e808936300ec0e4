/*
 * Runs a document exchange by choosing the exchange plugin that fits the local organization and
 * delegating to it. StandardExchangeAction.IsExchangeActive serves as a shared busy flag, so only
 * one exchange runs at a time. While the flag is set, CHECKMAIL and CHECKMAILBOX requests return
 * at once without a message, and other requests show a warning. PFR abonents and the Респондент
 * type choose between an HTTP portal plugin and a CSCP plugin by setting, КлиентФСС prefers EDO
 * when its portal URL is set, and unlisted types fall back to SoedAdminMailAction. The flag is
 * cleared in a finally block after the chosen plugin runs.
 */
using System;
using Courier.NET.engine;
using MelveLin.engine;
using Courier.NET.DB;
using MelveLin.util;
using Courier.NET.standard_actions;
using DotRas;
using Courier.NET.GUI;
using MelveLin.GUI;

namespace CourierPluginNalogPFR.standard_actions
{
    [PluginAttribute]
    public class ExchangeActionPlugin : IActionPluginExt
    {
        /// <summary>
        /// Casts with as, so an engine that is not a CourierEngine reaches the typed overload as
        /// null.
        /// </summary>
        public bool execute(GenericArmEngine engine, string parameter)
        {
            return execute(engine as CourierEngine, parameter);
        }

        /// <summary>
        /// Выполнить действие "Обмен документов"
        /// </summary>
        /// <param name="courierEngine"></param>
        /// <returns></returns>
        public bool execute(CourierEngine engine, string parameter)
        {
            IActionPlugin p = null;

            if(StandardExchangeAction.IsExchangeActive) {
                if(parameter != null) {
                    if(parameter.Equals("CHECKMAIL") || parameter.Equals("CHECKMAILBOX")) {
                        // A mailbox check that finds an exchange already running returns success
                        // quietly, without a warning.
                        return true;
                    }
                }
                ((GenericArmGUI)CourierGUI.Instance).showWarningMessage("В настоящий момент уже производится обмен с сервером (например, автопроверка почтового ящика в фоновом режиме).\r\nПожалуйста, дождитесь его окончания!");
                // Returns true although nothing ran, after telling the user to wait.
                return true;
            }
            // Set before the plugin is chosen; cleared either on the Нотариат branch or in the
            // finally block below.
            StandardExchangeAction.IsExchangeActive = true;

            // The PFR abonent check comes before the type comparisons, so it wins whatever the
            // type string says.
            if (engine.LocalOrganization.isPFRAbonent())
            {
                RennefenLogger.info("HttpPortal=" + engine.getSetting("PFRParams", "HttpPortal"));

                // The raw value is logged above; here it is read as a flag that defaults to false,
                // and false chooses CSCP.
                bool isHttp = engine.getBoolSetting("PFRParams", "HttpPortal", false);

                if (isHttp)
                {
                    p = engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.PFRHttpExchangeAction");
                }
                else
                {

                    p = engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.PfrCscpExchangeAction");
                }

            }
            else if (engine.LocalOrganization.type == "НП")
            {
                p = engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.FNSEGRNExchangeAction");
            }
            else if (engine.LocalOrganization.type == "СверкаКлиент")
            {
                p = engine.PluginsManager.getActionPlugin("CourierPluginSverka.actions.SverkaHttpExchangeAction");
            }
            else if (engine.LocalOrganization.type == "КлиентЦЗН")
            {
                p = engine.PluginsManager.getActionPlugin("CourierPluginCZN.actions.CZNHttpPortalExchangeAction");
            }
            else if (engine.LocalOrganization.type == "ЦЗН")
            {
                p = engine.PluginsManager.getActionPlugin("CourierPluginCZN.actions.CZNFileExchangeAction");
            }
            else if (engine.LocalOrganization.type == "АлкоКлиент")
            {
                p = engine.PluginsManager.getActionPlugin("CourierPluginEGAIS.actions.EGAISExchangeAction");
            }
            else if (engine.LocalOrganization.type == "Респондент")
            {
                RennefenLogger.info("HttpPortal=" + engine.getSetting("RSParams", "HttpPortal"));

                bool isHttp = engine.getBoolSetting("RSParams", "HttpPortal", false);

                if (isHttp)
                {
                    p = engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.RosstatHttpPortalExchangeAction");
                }
                else
                {
                    p = engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.RosstatCscpExchangeAction");
                }
            }
            else if (engine.LocalOrganization.type == "КлиентСФ")
            {
                p = engine.PluginsManager.getActionPlugin("CourierPluginSF.standard_plugins.sf.SFWebExchangeAction");
            }
            else if (engine.LocalOrganization.type == "КлиентФСС")
            {
                // A non-blank EDO portal URL takes precedence over the HttpPortal flag, which is
                // read only when the URL is blank.
                bool isEDO = !String.IsNullOrEmpty(engine.getSetting("FSS", "FSSEDOPortalURL").Trim());

                if (isEDO)
                {
                    p = engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.FSSEDOExchangeAction");
                }
                else
                {
                    bool isHttp = engine.getBoolSetting("FSS", "HttpPortal", false);

                    if (isHttp)
                    {
                        p = engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.FSSHttpExchangeAction");
                    }
                    else
                    {
                        p = engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.FSSExchangeAction");
                    }
                }
            }
            else if (engine.LocalOrganization.type == "ФТСКлиент")
            {
                p = engine.PluginsManager.getActionPlugin("CourierPluginBank.actions.FTSArjExchangeAction");
            }
            else if (engine.LocalOrganization.type == "Нотариат") {
                // "Нотариат" has no exchange; it returns before any plugin is looked up or run,
                // clearing the flag set above, since no exchange runs.
                StandardExchangeAction.IsExchangeActive = false;
                return true;
            }
            else
            {
                // Any other organization type uses this plugin.
                p = engine.PluginsManager.getActionPlugin("CourierPluginSoedReport.SoedAdminMailAction");
            }
            bool result = false;
            try
            {
                // Anything thrown here, whether by the lookup result or by the chosen plugin,
                // still clears the busy flag through finally and then reaches the caller.
                RennefenLogger.info("Выбранный плагин обмена: " + p.GetType().FullName);
            
                result = p.execute(engine, parameter);
            }
            finally
            {
                StandardExchangeAction.IsExchangeActive = false;
            }
            return result;
        }

        /// <summary>
        /// Получить индикатор доступности действия в текущем режиме
        /// </summary>
        /// <returns></returns>
        public bool isAvailableInCurrentMode()
        {
            CourierEngine engine = CourierEngine.Instance;

            // Hidden only for Нотариат, matching the branch above that runs no exchange.
            return engine.LocalOrganization.type != "Нотариат";
        }
    }
}
