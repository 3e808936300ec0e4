/*
 * Builds the XML for the envd4 form: createGenerator passes the form and its document to
 * XmlGeneratorEnvd2, whose base UTFLFormatXMLGenerator builds each node before the two overrides
 * edit it. The signer override sets ПрПодп and phone and, for a representative, adds СвПред. The
 * taxpayer override adds ОГРНИП to the НПФЛ child from the taxpayer's ExtInfo/OGRN property.
 */
using System;
using Courier.NET.VisualComponents;
using Courier.NET.engine;
using Courier.NET.DB;
using Courier.NET.GUI;
using MelveLin;
using System.Xml;
using MelveLin.util;
using System.Xml.Schema;
using System.Windows.Forms;
using CourierPluginNalogPFR.standard_plugins.nalog534;

namespace CourierPluginCustomForms.UT_ENVD
{
    public partial class envd4_1112017_503 : CourierExtDocForm
    {
        public override IFormatXMLGenerator createGenerator()
        {
            return new XmlGeneratorEnvd2(this, docPlugin.getDocument() as CourierDocument);
        }
    }

    public class XmlGeneratorEnvd2 : CourierPluginNalogPFR.standard_plugins.nalog534.UTFLFormatXMLGenerator
    {
        public XmlGeneratorEnvd2(CourierExtDocForm form, CourierDocument document)
            : base(form, document)
        {

        }

        protected override System.Xml.XmlNode generateSignerNode(CourierExtDocForm form, System.Xml.XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode ret = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);

            UTFormatXMLGenerator.AbnExtData podpisAbn = (podpisAbnEntry == null) ? new UTFormatXMLGenerator.AbnExtData(senderAbn) : new UTFormatXMLGenerator.AbnExtData(podpisAbnEntry);

            // This is the same representative test as the envd3 generator, but the codes written
            // here are "2" and "1".
            bool isCopy = ((form.npComboBox.SelectedIndex > 0) ||
                (FNSFormatXMLGenerator.isAddWarrantToMyDocs(podpisAbnEntry)));

            XmlUtil.setAttrValue(ret, "ПрПодп", isCopy ? "2" : "1");

            // The phone is added only when non-empty; a whitespace-only value still counts as
            // present.
            if (podpisAbn.Phone.Length > 0)
                ret.Attributes.Append(Utils.getAttr(xml, "Тлф", podpisAbn.Phone));

            if (isCopy)
            {
                XmlNode auth = XmlUtil.AppendNode(ret, "СвПред", null);
                XmlUtil.setAttrValue(auth, "НаимДок", "Доверенность");
                // ИННФЛ goes on СвПред rather than the signer node, so it is written only when a
                // representative signs.
                if (podpisAbn.InnFl.Length > 0)
                    XmlUtil.setAttrValue(auth, "ИННФЛ", podpisAbn.InnFl);
            }

            return ret;
        }

        protected override XmlNode generateNPNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
        {
            XmlNode ret = base.generateNPNode(form, xml,  npAbn);

            // Without an НПФЛ child the base node is returned as built.
            XmlNode npNode = ret.SelectSingleNode("НПФЛ");
            if (npNode == null)
                return ret;

            // The trimmed value is added even when it is empty.
            npNode.Attributes.Append(Utils.getAttr(xml, "ОГРНИП", npAbn.getExtProperty("ExtInfo/OGRN").Trim()));

            return ret;
        }
    }
}
