/*
 * Inherits all of SverkaIzvXmlDocument's receipt-date, file-list and file-name logic and replaces
 * only its constants, including the prefix that opens idFile.
 */
using MelveLin.util;

namespace CourierPluginSverka.documents {
    public class SverkaPDOXmlDocument : SverkaIzvXmlDocument {
        public SverkaPDOXmlDocument() {
            this.knd = "9000002";
            this.formatVersion = "1.00";
            this.sverkaNodeName = "ПодтверждениеДатыОтправки";            
            prefix = "SVERKA_PDO";
            isPeriodNeeded = false;
        }
    }
}
