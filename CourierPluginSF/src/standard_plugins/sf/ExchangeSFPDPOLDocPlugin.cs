/*
 * Handles a receipt confirmation like the sending-date confirmation, linking included, but with
 * its own document and notice codes.
 */
using Courier.NET.engine;
using Courier.NET.DB;

namespace CourierPluginSF.standard_plugins.sf
{
    public class ExchangeSFPDPOLDocPlugin : ExchangeSFPDOPlugin
    {
        protected override void init()
        {
            this.docType = "СФ";
            this.code = "DP_PDPOL";
            this.DocDesc = "Подтверждение получения";
            this.confirmationTypeCode = "DP_IZVPOL_DP_PDPOL";
        }
    }
}
