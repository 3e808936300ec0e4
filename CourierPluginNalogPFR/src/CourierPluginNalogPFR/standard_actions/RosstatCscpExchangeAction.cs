using MelveLin.engine;
using CourierPluginNalogPFR.standard_plugins.rosstat;

namespace CourierPluginNalogPFR.standard_actions
{
    /// <summary>
    /// Обмен респондента с Росстатом через транспортный сервер CSCP (RSParams/HttpPortal=false).
    /// </summary>
    [Plugin]
    public class RosstatCscpExchangeAction : RSMailExchangeAction
    {
    }
}
