using Courier.NET.DB;
using MelveLin.engine;
using CourierPluginNalogPFR.standard_plugins.rosstat;

namespace CourierPluginNalogPFR.standard_actions
{
    /// <summary>
    /// Обмен с ФСС через транспортный сервер CSCP, когда не задан ни портал ЭДО, ни HTTP-портал ФСС.
    /// </summary>
    [Plugin]
    public class FSSExchangeAction : RSMailExchangeAction
    {
        protected override string getSettingsSection()
        {
            return "FSS";
        }

        protected override string getLocalAbonentType()
        {
            return CourierAbonent.ABN_TYPE_FSS_CLIENT;
        }

        protected override CourierAbonent getMailServerAbn()
        {
            return CourierAbonentFSSClient.getMailServer(currentAccount);
        }

        protected override string getExchServerDescription()
        {
            return "ФСС";
        }
    }
}
