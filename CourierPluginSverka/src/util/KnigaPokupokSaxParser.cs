/*
 * Configures the shared ledger parser for purchase-ledger rows, reading deductible VAT and
 * purchase cost, with the partner as seller and the local organization as buyer.
 */
using MelveLin.util;
using MelveLin.engine;

using CourierPluginSverka.plugins;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using CourierPluginSverka.documents;
using MelveLin.GUI;
using System.Xml.XPath;
using Courier.NET.engine;
using Courier.NET.DB;
using CourierPluginNalogPFR;

namespace CourierPluginSverka.util
{
    /// <summary>
    /// Purchase-ledger parser: rows are КнПокСтр, the partner is the seller and the local
    /// organization the buyer.
    /// </summary>
    public class KnigaPokupokSaxParser : KnigaSaxParser
    {
        public KnigaPokupokSaxParser()
            : base()
        {
            KnigaStrTagName = "КнПокСтр";
            // No second VAT attribute is added here, since extractMoreData is not overridden.
            NdsTagName = "СумНДСВыч";
            SumTagName = "СтоимПокупВ";
            // Partner INN and KPP are taken only inside this seller block.
            InnerSvedTagName = "СвПрод";
        }

        protected override void setBuyerAndVendor(VypiskaXmlDocument doc, AbonentInfo contragent)
        {
            doc.Buyer = (AbonentInfo)this.LocalParticipant.getAbonentInfo();
            doc.Vendor = contragent;
            doc.Role = "Покупатель";
        }

    }
}
