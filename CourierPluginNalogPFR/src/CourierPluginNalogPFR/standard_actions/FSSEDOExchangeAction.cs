/*
 * Exchanges with the FSS over an HTTP portal using the inherited send and receive logic. Settings
 * come from the FSS section, and the action uses the FSS client abonent type and that client's
 * mail server.
 */
using System;
using Courier.NET.DB;
using MelveLin.engine;

namespace CourierPluginNalogPFR.standard_actions
{
    /// <summary>
    /// Обмен с ФСС через портал ЭДО: адрес - настройка FSS/FSSEDOPortalURL (при ней ExchangeActionPlugin выбирает это действие).
    /// </summary>
    [Plugin]
    public class FSSEDOExchangeAction : FNSHttpExchangeAction
    {
        protected override string getSettingsSection()
        {
            return "FSS";
        }

        protected override string getLocalAbonentType()
        {
            return CourierAbonent.ABN_TYPE_FSS_CLIENT;
        }

        /// <summary>
        /// The setting name is a separate hook, so a subclass can read a different key in the FSS
        /// section while keeping the same fallback chain.
        /// </summary>
        protected virtual string getPortalUrlSetting()
        {
            return "FSSEDOPortalURL";
        }

        protected override string getExchServerDescription()
        {
            return "ФСС";
        }

        protected override string getPortalUrl()
        {
            string url = engine.getSetting("FSS", getPortalUrlSetting(), "").Trim();
            return url != "" ? url : base.getPortalUrl();
        }

        protected override CourierAbonent getMailServerAbn()
        {
            return CourierAbonentFSSClient.getMailServer(currentAccount);
        }
    }
}
