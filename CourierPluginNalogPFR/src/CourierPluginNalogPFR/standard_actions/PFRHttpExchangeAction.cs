/*
 * Exchanges between an insurer and the PFR through the inherited HTTP-portal logic, reading the
 * URL and chunk size from the PFRParams section and using the PFR client abonent type.
 */
using Courier.NET.DB;
using MelveLin.engine;

namespace CourierPluginNalogPFR.standard_actions
{
    /// <summary>
    /// Обмен страхователя с ПФР через HTTP-портал (PFRParams/HttpPortal=true); сервер - УДЦ ПФР.
    /// </summary>
    [Plugin]
    public class PFRHttpExchangeAction : FNSHttpExchangeAction
    {
        protected override string getSettingsSection()
        {
            return "PFRParams";
        }

        protected override string getLocalAbonentType()
        {
            return CourierAbonent.ABN_TYPE_PFR_CLIENT;
        }

        protected override string getExchServerDescription()
        {
            return "ПФР";
        }

        protected override CourierAbonent getMailServerAbn()
        {
            // The email domain of the UDC server abonent becomes the default portal host when
            // PFRParams has no SOEDHTTPPortalURL.
            return CourierAbonentStrahovatel.getUDCServer(currentAccount);
        }
    }
}
