/*
 * Sets its type constants and turns off isPeriodNeeded, so the base writes and reads no period or
 * quarter attributes or headers.
 */
using MelveLin.util;

namespace CourierPluginSverka.documents {
    public class SverkaBookReportXmlDocument: SverkaXmlDocBase {
        public SverkaBookReportXmlDocument() {
            this.knd = "9000013";
            this.formatVersion = "1.00";
            this.sverkaNodeName = "ОтчетПоКниге";
            prefix = "SVERKA_BOOKREPORT";
            isPeriodNeeded = false;
        }
    }
}
