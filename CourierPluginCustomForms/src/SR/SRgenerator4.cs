/*
 * Variant of SRgenerator1 that drops ПрНП and the taxpayer phone. Instead it puts the tel
 * property, set by the caller, on the signer node.
 */
using System.Xml;
using Courier.NET.DB;
using Courier.NET.VisualComponents;
using MelveLin.util;

namespace CourierPluginCustomForms.SR
{
    public class SRgenerator4 : SRgenerator1
    {
        public SRgenerator4(CourierExtDocForm form, CourierDocument document)
            : base(form, document)
        { }

        public string tel
        {
            get;
            set;
        }

        protected override void setPrNp(XmlNode np)
        {

        }
        protected override void setPhone(XmlNode np, CourierAbonent npAbn)
        {
        }


        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode node = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);
            // Unlike SRgenerator1, the phone here comes from the tel property rather than from
            // abonent data.
            XmlUtil.setAttrValueIfNull(node, "Тлф", tel);
            return node;
        }


    }


}
