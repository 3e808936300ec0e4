/*
 * Sales-book variant of KnigaSaxParser. It sets the sales-book row, sum, NDS and buyer-block
 * names, adds a second NDS attribute into each row's NDS, and makes the local organization the
 * vendor and the contragent the buyer in generated extracts.
 */
using MelveLin.util;
using MelveLin.engine;

using CourierPluginSverka.plugins;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using CourierPluginSverka.documents;
using MelveLin.GUI;
using System.Xml;
using System.Xml.XPath;
using Courier.NET.engine;
using Courier.NET.DB;
using CourierPluginNalogPFR;

namespace CourierPluginSverka.util
{
    public class KnigaProdazhSaxParser : KnigaSaxParser
    {
        public KnigaProdazhSaxParser()
            : base()
        {
            KnigaStrTagName = "КнПродСтр";
            NdsTagName = "СумНДССФ18";
            SumTagName = "СтоимПродСФ";
            InnerSvedTagName = "СвПокуп";
        }

        /// <summary>
        /// parse calls this before updating its totals, so the added amount also reaches TotalNDS.
        /// For example, 180.00 plus 10.00 gives an NDS of 190.00, and a missing attribute adds 0.
        /// </summary>
        protected override void extractMoreData(XmlReader reader, ref KnigaDigestEntry entry)
        {
            // + СумНДССФ10
            entry.NDS += parseDecimalValueSafe(reader.GetAttribute("СумНДССФ10"));
            RennefenLogger.infoDevMode("СумНДССФ10=" + reader.GetAttribute("СумНДССФ10"));
        }

        protected override void setBuyerAndVendor(VypiskaXmlDocument doc, AbonentInfo contragent)
        {
            doc.Buyer = contragent;
            doc.Vendor = (AbonentInfo)this.LocalParticipant.getAbonentInfo();
            doc.Role = "Продавец";
        }

    }
}
