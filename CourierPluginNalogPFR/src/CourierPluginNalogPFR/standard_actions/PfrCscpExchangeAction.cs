/*
 * Exchanges between an insurer and the PFR through the inherited RSMailExchangeAction transport.
 * Only the settings section, abonent type, server abonent and the container class for incoming
 * files are changed.
 */
using Courier.NET.DB;
using MelveLin.engine;
using MelveLin.transport;
using CourierPluginNalogPFR.standard_plugins.rosstat;

namespace CourierPluginNalogPFR.standard_actions
{
    /// <summary>
    /// Обмен страхователя с ПФР через сервер CSCP УДЦ (PFRParams/HttpPortal=false); контейнеры - формата ПФР.
    /// </summary>
    [Plugin]
    public class PfrCscpExchangeAction : RSMailExchangeAction
    {
        protected override string getSettingsSection()
        {
            return "PFRParams";
        }

        protected override string getLocalAbonentType()
        {
            return CourierAbonent.ABN_TYPE_PFR_CLIENT;
        }

        protected override CourierAbonent getMailServerAbn()
        {
            return CourierAbonentStrahovatel.getUDCServer(currentAccount);
        }

        protected override string getExchServerDescription()
        {
            return "ПФР";
        }

        /// <summary>
        /// Incoming files are parsed as PFRUniContainer, built from the given file name and bytes,
        /// rather than as the inherited container type.
        /// </summary>
        protected override UniFormatContainer createIncomingContainer(string filename, byte[] containerBytes)
        {
            return new PFRUniContainer(filename, containerBytes);
        }
    }
}
