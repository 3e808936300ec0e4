/*
 * Handles an incoming clarification request as a service message that always gets a receipt notice
 * coded DP_IZVPOL_DP_UVUTOCH; unlike the confirmation plugins, it is not linked to a sent
 * document.
 */
using Courier.NET.engine;
using MelveLin.transport;

namespace CourierPluginSF.standard_plugins.sf
{
    public class ExchangeSFPDUTOCHDocPlugin : ExchangeSFDocPlugin
    {
        protected override void init()
        {
            this.docType = "СФ";
            this.code = "DP_UVUTOCH";
            this.DocDesc = "Требование об уточнении";
            this.confirmationTypeCode = "DP_IZVPOL_DP_UVUTOCH";
        }

        protected override bool isServiceMessage(UniFormatContainer container)
        {
            return true;
        }

        protected override bool isConfirmNeeded(UniFormatContainer container)
        {
            return true;
        }
    }
}
