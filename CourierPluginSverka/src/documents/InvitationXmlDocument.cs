/*
 * Invitation document built on SverkaXmlDocBase. The constructor sets its type constants, and the
 * fill and parse overrides extend the base sverka node handling with one "Роль" attribute held in
 * Role.
 */
using MelveLin.util;

namespace CourierPluginSverka.documents {
    public class InvitationXmlDocument: SverkaXmlDocBase {
        public const string ROLE_BUYER = "Покупатель";
        public const string ROLE_VENDOR = "Продавец";

        public string Role;
        
        public InvitationXmlDocument() {
            knd = "9000000";
            formatVersion = "1.00";
            sverkaNodeName = "ПриглашениеКСверке";            
            prefix = "SVERKA_INVITATION";
            
        }
        
        protected override void fillSverkaNode() {

            // The base attributes and children are written first, and the role attribute is then
            // added to the same node.
            base.fillSverkaNode();
            XmlUtil.setAttrValue(sverkaNode, "Роль", Role);
        }

        protected override void parseSverkaNode() {
            base.parseSverkaNode();
            Role = XmlUtil.getAttrValue(sverkaNode, "Роль");
        }
        
    }
}
