/*
 * Variant of SRgenerator1 that omits ПрНП and writes the caller-supplied tel onto the taxpayer
 * node. It also post-processes the whole transport document: generateXMLForTransport1 inspects the
 * ОргОП element under Документ/УведВыбНО, and the result depends on the tip property set
 * beforehand.
 */
using CourierPluginNalogPFR.standard_plugins.nalog534;
using Courier.NET.VisualComponents;
using System.Xml;
using Courier.NET.DB;
using MelveLin.util;
using CourierPluginCustomForms;

namespace CourierPluginCustomForms.SR
{
    public class SRgenerator5 : SRgenerator1
    {
        public SRgenerator5(CourierExtDocForm form, CourierDocument document)
            : base(form, document)
        { }

        protected override void setPrNp(XmlNode np)
        {

        }
        public string tel
        {
            get;
            set;
        }
        protected override void setPhone(XmlNode np, CourierAbonent npAbn)
        {
            XmlUtil.setAttrValueIfNull(np, "Тлф", tel);
        }
        public string tip
        {
            get;
            set;
        }


        protected override XmlDocument generateXMLForTransport1(CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlDocument doc = base.generateXMLForTransport1(npAbn, senderAbn, podpisAbnEntry);

            XmlNode org = doc.DocumentElement.SelectSingleNode("Документ/УведВыбНО/ОргОП");
            XmlNode uved = doc.DocumentElement.SelectSingleNode("Документ/УведВыбНО");

            // An ОргОП element with no children is removed only when tip is "3"; for any other tip
            // an empty ОргОП stays in the document.
            if (org.ChildNodes.Count == 0 && tip == "3")
                uved.RemoveChild(org);

            return doc;
        }
    }
}
