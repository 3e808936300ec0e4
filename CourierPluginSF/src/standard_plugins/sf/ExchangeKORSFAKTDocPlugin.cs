/*
 * Handles an incoming corrective invoice the same way as a plain invoice, including the generated
 * receipt notice. The difference is that the notice also carries the corrective invoice's own
 * number and date pairs next to the base invoice fields.
 */
using Courier.NET.engine;
using CourierPluginSF.standard_plugins.sf.doc;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using MelveLin.util;

namespace CourierPluginSF.standard_plugins.sf
{
    [CourierDocPlugin]
    public class ExchangeKORSFAKTDocPlugin : ExchangeSFAKTDocPlugin
    {
        protected override void init()
        {
            this.docType = "СФ";
            this.code = "ON_KORSFAKT";
            this.DocDesc = "Корректирующий счет-фактура";
        }

        protected override void fillExtraIvzInfo(SFIzvPolDocument izv)
        {
            base.fillExtraIvzInfo(izv);
            SFAKTDocument akt = DocumentXML as SFAKTDocument;
            izv.KSFNum = akt.KSFNum;
            izv.KSFDate = akt.KSFDate;
            izv.KSFNumCorr = akt.KSFNumCorr;
            izv.KSFDateCorr = akt.KSFDateCorr;
        }
    }
}
