/*
 * Exchanges between a respondent and Rosstat through the inherited HTTP-portal logic, with
 * settings from RSParams and the Rosstat client abonent type.
 */
using Courier.NET.DB;
using MelveLin.engine;

namespace CourierPluginNalogPFR.standard_actions
{
    /// <summary>
    /// Обмен респондента с Росстатом через HTTP-портал (RSParams/HttpPortal=true); сервер - транспортный сервер ОГС.
    /// </summary>
    [Plugin]
    public class RosstatHttpPortalExchangeAction : FNSHttpExchangeAction
    {
        protected override string getSettingsSection()
        {
            return "RSParams";
        }

        protected override string getLocalAbonentType()
        {
            return CourierAbonent.ABN_TYPE_RS_CLIENT;
        }

        protected override string getExchServerDescription()
        {
            return "Росстат";
        }

        protected override CourierAbonent getMailServerAbn()
        {
            // The domain of the respondent's mail server abonent is used as the default portal
            // host when RSParams has no portal URL.
            return CourierAbonentRespondent.getMailServer(currentAccount);
        }
    }
}
