/*
 * Sets its constants and clears isPeriodNeeded, so the period, end date and quarter are neither
 * written, read nor put into headers.
 */
using MelveLin.util;

namespace CourierPluginSverka.documents {
    public class SverkaImportProtocolXmlDocument : SverkaXmlDocBase {
        public SverkaImportProtocolXmlDocument() {
            this.knd = "9000010";
            this.formatVersion = "1.00";
            this.sverkaNodeName = "ПротоколИмпортаКниги";
            prefix = "SVERKA_IMPORTLOG";
            isPeriodNeeded = false;
        }
        
    }
}
