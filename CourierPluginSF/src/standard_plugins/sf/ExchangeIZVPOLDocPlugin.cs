/*
 * Handles an incoming receipt notice for a sent invoice. It reuses the inherited lookup that links
 * it to the SENT document it names, parses it with SFIzvPolDocument, and never generates a notice
 * in reply.
 */
using Courier.NET.engine;
using CourierPluginSF.standard_plugins.sf.doc;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;

namespace CourierPluginSF.standard_plugins.sf
{
    [CourierDocPlugin]
    public class ExchangeIZVPOLDocPlugin : ExchangeSFPDOPlugin
    {
        protected override void init()
        {
            this.docType = "СФ";
            this.code = "DP_IZVPOL_ON_SFAKT";
            this.DocDesc = "извещение о получении";
        }

        protected override bool isConfirmNeeded(MelveLin.transport.UniFormatContainer container)
        {
            return false;
        }

        protected override Document534Base getXMLDocumentParser()
        {
            return new SFIzvPolDocument();
        }
    }
}
