/*
 * SverkaAgreementXmlDocument's constructor runs first, and this constructor then overwrites every
 * constant it set, leaving only the base behaviour.
 */
using MelveLin.util;

namespace CourierPluginSverka.documents {
    public class SverkaDenialXmlDocument: SverkaAgreementXmlDocument {
        
        public SverkaDenialXmlDocument() {
            this.knd = "9000005";
            this.formatVersion = "1.00";
            this.sverkaNodeName = "ОтказОтСверки";            
            prefix = "SVERKA_DENIAL";
        }
        
        
    }
}
