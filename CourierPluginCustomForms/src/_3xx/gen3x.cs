/*
 * Builds the transport XML for a 3XX document. A superRoot element wraps a gr group holding the
 * taxpayer's name as НаимНП and the taxpayer's code as ИНН, and then the form is handed superRoot
 * to add its own content. The document file name is taken from the inherited idFile.
 */
using Courier.NET.DB;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using System.Xml;
using Courier.NET.VisualComponents;
using System.Windows.Forms;
using MelveLin.util;

namespace CourierPluginCustomForms._3xx
{
    public class gen3x : FNSFormatXMLGenerator
    {
        public gen3x(CourierExtDocForm form, CourierDocument document)
            : base(form, document)
        {

        }

        protected override XmlDocument generateXMLForTransport1(CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlDocument xml = new XmlDocument();
            XmlNode superGroup = xml.CreateElement("superRoot");
            xml.AppendChild(superGroup);
            XmlElement group = xml.CreateElement("gr");

            // НаимНП is placed before ИНН inside gr because the children are appended in this
            // order.
            XmlNode npNode = generateNPNode(form, xml, npAbn);
            XmlNode innNode = getInn(xml, npAbn);

            group.AppendChild(npNode);
            group.AppendChild(innNode);
            superGroup.AppendChild(group);

            // gr is attached to superRoot before this call, so the taxpayer data is already
            // present when the form writes into superRoot.
            form.generateXMLForTransport(superGroup);

            // The file name is idFile with an .xml extension: an idFile of ABC gives ABC.xml.
            document.filename = idFile + ".xml";

            return xml;
        }

        XmlNode getInn(XmlDocument xml, CourierAbonent npAbn)
        {
            XmlElement res = xml.CreateElement("ИНН");
            res.InnerText = npAbn.code;
            return res;
        }

        protected override XmlNode generateNPNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
        {
            XmlElement NPL_ORG_FL = xml.CreateElement("НаимНП");
            NPL_ORG_FL.InnerText = npAbn.Name;
            return NPL_ORG_FL;
        }
    }
}
