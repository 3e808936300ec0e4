/*
 * Builds on SRgenerator2, so ПрНП is still omitted, and moves the phone from the taxpayer node to
 * the signer node. setPhone is emptied, while generateSignerNode adds Тлф from the signer's data.
 * When IsKill_Inn_Kpp is set, generateNPNode also removes the legal entity's ИННЮЛ and КПП after
 * the inherited hooks have run.
 */
using System.Collections.Generic;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using Courier.NET.VisualComponents;
using Courier.NET.DB;
using System.Xml;
using MelveLin.util;

namespace CourierPluginCustomForms.SR
{
    public class SRgenerator3 : SRgenerator2
    {
        public SRgenerator3(CourierExtDocForm form, CourierDocument document)
            : base(form, document)
        { }

        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode node = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);
            CourierPluginCustomForms.AbnExtData podpdata;

            // With no signer entry, the phone is taken from the sender abonent instead; a blank
            // phone adds no attribute.
            if (podpisAbnEntry == null)
            podpdata = new CourierPluginCustomForms.AbnExtData(senderAbn);
            else
            podpdata = new CourierPluginCustomForms.AbnExtData(podpisAbnEntry);

            string tel = podpdata.Phone;
            if (!string.IsNullOrWhiteSpace(tel))
                XmlUtil.setAttrValue(node, "Тлф", tel);
            return node;
        }

        public bool IsKill_Inn_Kpp
        {
            get;
            set;
        }

        protected override XmlNode generateNPNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
        {
            XmlNode np = base.generateNPNode(form, xml, npAbn);
            // Runs after the base call, so it strips attributes from the finished НПЮЛ child; a
            // missing node or missing attributes are skipped.
            if (IsKill_Inn_Kpp)
            {
                XmlNode npul = np.SelectSingleNode("НПЮЛ");
                if (npul != null)
                {
                    XmlAttribute attrInn = npul.Attributes["ИННЮЛ"];
                    XmlAttribute attrKpp = npul.Attributes["КПП"];
                    if (attrInn != null) npul.Attributes.Remove(attrInn);
                    if (attrKpp != null) npul.Attributes.Remove(attrKpp);
                }
            }
            return np;

        }

        protected override void setPhone(XmlNode np, CourierAbonent npAbn)
        {
        }
    }
}
