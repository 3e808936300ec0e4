/*
 * Sets only its constants (knd, version, sverka node name, prefix) and relies on SverkaXmlDocBase
 * for all reading and writing.
 */
using MelveLin.util;

namespace CourierPluginSverka.documents {
    public class SverkaBookExtrCmpXmlDocument: SverkaXmlDocBase {
        public SverkaBookExtrCmpXmlDocument() {
            this.knd = "9000011";
            this.formatVersion = "1.00";
            this.sverkaNodeName = "ПротоколСравненияКнигиСВыписками";            
            prefix = "SVERKA_COMPAREEXTRACTS";
        }
    }
}
