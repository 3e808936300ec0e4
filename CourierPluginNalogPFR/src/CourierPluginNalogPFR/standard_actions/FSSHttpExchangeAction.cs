using MelveLin.engine;

namespace CourierPluginNalogPFR.standard_actions
{
    /// <summary>
    /// Обмен с ФСС через HTTP-портал (FSS/HttpPortal=true без портала ЭДО): адрес - настройка FSS/FSSSite.
    /// </summary>
    [Plugin]
    public class FSSHttpExchangeAction : FSSEDOExchangeAction
    {
        protected override string getPortalUrlSetting()
        {
            return "FSSSite";
        }
    }
}
