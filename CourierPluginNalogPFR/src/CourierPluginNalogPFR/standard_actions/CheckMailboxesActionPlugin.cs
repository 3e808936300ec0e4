using System;
using Courier.NET.GUI;
using MelveLin.engine;
using MelveLin.util;
using Courier.NET.engine;
using Courier.NET.standard_actions;


namespace CourierPluginNalogPFR.standard_actions
{
    /// <summary>
    /// Проверяет почтовые ящики всех систем обмена.
    /// </summary>
    [Plugin]
    public class CheckMailboxesActionPlugin : IActionPluginExt
    {
        /// <summary>
        /// Выполнение действия
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool execute(GenericArmEngine engine, string parameter)
        {
            return execute(engine as CourierEngine, parameter);
        }

        /// <summary>
        /// Выполняет действие, последовательно проверяя почту во всех системах
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool execute(CourierEngine engine, string parameter)
        {
            StandardExchangeAction action = null;

            // A re-entry guard: when an exchange is already running or the GUI is closing, it
            // returns at once without checking anything.
            if (StandardExchangeAction.IsExchangeActive || CourierGUI.isShuttingDown) return true;

            // An early return on shutdown below leaves this flag set; it is cleared only when the
            // method reaches the end.
            StandardExchangeAction.IsExchangeActive = true;

            string msg = "";
            bool returned = true;
            
            //цикл последовательно опрашиваемых систем
            //Сначала ФНС

            action = (StandardExchangeAction)engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.FNSHttpExchangeAction");
            // The modem is kept up between systems, because several exchanges run in a row.
            action.dontHangUpModem = true;

            returned &= action.execute(engine, "CHECKMAIL");
            if (!string.IsNullOrEmpty(action.checkMailBoxResultMsg))
            {
                msg = msg + action.checkMailBoxResultMsg + "\r\n";
            }
            if (CourierGUI.isShuttingDown) return false;

            //потом сверка
            action = (StandardExchangeAction)engine.PluginsManager.getActionPlugin("CourierPluginSverka.actions.SverkaHttpExchangeAction");
            if (action != null)
            {
            action.dontHangUpModem = true;
            // The result of this exchange is not added to returned, so its failure does not turn
            // the tray message into an error.
            action.execute(engine, "CHECKMAIL");
            if (!string.IsNullOrEmpty(action.checkMailBoxResultMsg))
            {
                msg = msg + action.checkMailBoxResultMsg + "\r\n";
            }
            }

            if (CourierGUI.isShuttingDown) return false;

            //проверка нотификаций и входящих в HTTP для РОССТАТ
            bool i = engine.getBoolSetting("RSParams", "HttpPortal", false);
            // Rosstat mail is checked only when its HTTP portal setting is on.
            if (i)
            {
                action = (StandardExchangeAction)engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.RosstatHttpPortalExchangeAction");
                returned &= action.execute(engine, "CHECKMAIL");
                if (!string.IsNullOrEmpty(action.checkMailBoxResultMsg))
                {
                    msg = msg + action.checkMailBoxResultMsg + "\r\n";
                }
            }
            if (CourierGUI.isShuttingDown) return false;

            //затем - ФСС по HTTP
            bool fss_http = !(string.IsNullOrEmpty(engine.getSetting("FSS", "FSSEDOPortalURL").Trim()));
            if (fss_http)
            {
                action = (StandardExchangeAction)engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.FSSEDOExchangeAction");
                returned &= action.execute(engine, "CHECKMAIL");
                if (!string.IsNullOrEmpty(action.checkMailBoxResultMsg))
                {
                    msg = msg + action.checkMailBoxResultMsg + "\r\n";
                }
            }

            if (CourierGUI.isShuttingDown) return false;

            //последним по очереди (т.к. он блокирующий) - ПФР CSCP, если это не HTTP, в противном случае работает HTTP
            i = engine.getBoolSetting("PFRParams", "HttpPortal", false);
            // PFR runs last because it blocks. Either branch only picks the action; the shared
            // call after the if/else runs it once.
            if (i)
            {
                action = (StandardExchangeAction)engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.PFRHttpExchangeAction");
            }
            else
            {
                action = (StandardExchangeAction)engine.PluginsManager.getActionPlugin("CourierPluginNalogPFR.standard_actions.PfrCscpExchangeAction");
            }
            // This runs for both branches, so the CSCP action also gets the modem flag and a
            // CHECKMAIL call.
            action.dontHangUpModem = true;
            returned &= action.execute(engine, "CHECKMAIL");
            if (!string.IsNullOrEmpty(action.checkMailBoxResultMsg))
            {
                msg = msg + action.checkMailBoxResultMsg + "\r\n";
            }

            StandardExchangeAction.IsExchangeActive = false;

            if (CourierGUI.isShuttingDown) return false;

            if (!string.IsNullOrEmpty(msg))
            {
                // The tray message is shown as an error when any counted exchange returned false.
                StandardExchangeAction.showTrayIconInfo(msg, !returned);
            }

		    return true;
        }
		
		/// <summary>
		/// Может отображаться в любом режиме
		/// </summary>
		/// <returns></returns>
		public bool isAvailableInCurrentMode()
		{
		    return true;
		}
    }
}
