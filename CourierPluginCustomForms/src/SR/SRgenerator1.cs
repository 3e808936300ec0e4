/*
 * Patches the XML that the UTFormatXMLGenerator base builds, adjusting the signer node and the
 * taxpayer node after the base methods have produced them. generateNPNode runs three virtual hooks
 * in a fixed order: setPrNp, then setPhone, then setOgrn. Subclasses change the output by
 * overriding one hook, often with an empty body. setPrNp copies PrNp as it stands at generation
 * time, so the property has to be assigned first.
 */
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System.Windows.Forms;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.VisualComponents;
using CourierPluginNalogPFR.standard_plugins.nalog534;

namespace CourierPluginCustomForms.SR
{
    public class SRgenerator1 : UTFormatXMLGenerator
    {
        public string PrNp
        {
            get;
            set;
        }
        public SRgenerator1(CourierExtDocForm form, CourierDocument document)
            : base(form, document)
        { }

        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode podpisNode = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);
            // ПрПодп becomes "2" when the taxpayer combo has an entry past the first one selected
            // (index 1 or more), or when a warrant is to be added for the signer entry. Index 0 or
            // -1 with no warrant gives "1".
            string value = (form.npComboBox.SelectedIndex > 0 || isAddWarrantToMyDocs(podpisAbnEntry)) ? "2" : "1";
            XmlUtil.setAttrValue(podpisNode, "ПрПодп", value);
            // Only the "2" case gets a СвПред child, whose НаимДок names the warrant.
            if (value == "2")
            {
                XmlElement warr = xml.CreateElement("СвПред");
                XmlAttribute attrWarr = xml.CreateAttribute("НаимДок");
                attrWarr.Value = "доверенность";
                warr.Attributes.Append(attrWarr);
                podpisNode.AppendChild(warr);
            }
            return podpisNode;
        }

        protected override XmlNode generateNPNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
        {
            XmlNode np = base.generateNPNode(form, xml, npAbn);
            setPrNp(np);
            setPhone(np, npAbn);
            setOgrn(np);
            return np;
        }



        protected virtual void setPhone(XmlNode np, CourierAbonent npAbn)
        {
            AbnExtData abnExtData = new AbnExtData(npAbn);
            // An empty or whitespace-only phone leaves the node without a Тлф attribute.
            if (!string.IsNullOrWhiteSpace(abnExtData.Phone))
                XmlUtil.setAttrValue(np, "Тлф", abnExtData.Phone);
        }

        protected virtual void setOgrn(XmlNode np)
        {
            // ОГРН is stripped from the НПЮЛ child when it is present; a node without НПЮЛ, or
            // without that attribute, is left unchanged.
            XmlNode npul = np.SelectSingleNode("НПЮЛ");
            if (npul != null && npul.Attributes["ОГРН"] != null)
            {
                npul.Attributes.Remove(npul.Attributes["ОГРН"]);
            }
        }

        protected virtual void setPrNp(XmlNode np)
        {
            XmlDocument xml = np.OwnerDocument;
            XmlAttribute attrPrNP = xml.CreateAttribute("ПрНП");
            attrPrNP.Value = PrNp;
            np.Attributes.Append(attrPrNP);
        }
    }

}
