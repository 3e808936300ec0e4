/*
 * Sets only this document's knd, version, node name and file-name prefix; all XML building and
 * parsing come from SverkaXmlDocBase.
 */
using MelveLin.util;

namespace CourierPluginSverka.documents {
    public class SverkaAgreementXmlDocument: SverkaXmlDocBase {
        
        public SverkaAgreementXmlDocument() {
            this.knd = "9000004";
            this.formatVersion = "1.00";
            this.sverkaNodeName = "СогласиеНаСверку";            
            prefix = "SVERKA_ACCEPT";
        }
        
    }
}
