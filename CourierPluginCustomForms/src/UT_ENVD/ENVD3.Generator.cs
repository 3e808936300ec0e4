/*
 * Builds the XML for the envd3 form: createGenerator passes the form and its document to
 * XmlGeneratorEnvd1, whose base UTFormatXMLGenerator builds each node before the two overrides
 * edit it. The taxpayer override trims ОГРН and adds ПризнОрг from PrOrg, so PrOrg must be set
 * before generation runs. The signer override reads extra signer data from the signer reference,
 * or from the sender when there is none.
 */
using System.Windows.Forms;
using Courier.NET.VisualComponents;
using Courier.NET.engine;
using MelveLin.util;
using Courier.NET.DB;
using System.Xml;
using MelveLin;
using CourierPluginNalogPFR.standard_plugins.nalog534;

namespace CourierPluginCustomForms.UT_ENVD
{
    public partial class envd3_1112017_503 : CourierExtDocForm
    {
        public override IFormatXMLGenerator createGenerator()
        {
            return new XmlGeneratorEnvd1(this, docPlugin.getDocument() as CourierDocument);
        }
    }

    public class XmlGeneratorEnvd1 : CourierPluginNalogPFR.standard_plugins.nalog534.UTFormatXMLGenerator
    {
        public string PrOrg { get; set; }

        public XmlGeneratorEnvd1(CourierExtDocForm form, CourierDocument document)
            : base(form, document)
        {
            // Turns off a base-class flag at construction, so it holds for every node this
            // instance generates.
            this.isSignerNaimDocNodeNeeded = false;
        }

        protected override XmlNode generateNPNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
        {
            XmlNode ret = base.generateNPNode(form, xml, npAbn);

            // Edits apply only when the base output has an НПЮЛ child; otherwise the base node is
            // returned as built.
            XmlNode npNode = ret.SelectSingleNode("НПЮЛ");
            if (npNode == null)
                return ret;

            XmlAttribute attr;

            // ОГРН is removed when PrOrg is "2" or when the base wrote it blank.
            attr = npNode.Attributes["ОГРН"];
            if (attr != null)
                if (PrOrg == "2" || string.IsNullOrWhiteSpace(attr.Value))
                    npNode.Attributes.Remove(attr);

            // ПризнОрг is always added here, holding whatever PrOrg is at call time.
            attr = xml.CreateAttribute("ПризнОрг");
            attr.Value = PrOrg;
            npNode.Attributes.Append(attr);

            return ret;
        }

        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            CourierPluginCustomForms.AbnExtData podpisAbn = (podpisAbnEntry == null) ? new CourierPluginCustomForms.AbnExtData(senderAbn) : new CourierPluginCustomForms.AbnExtData(podpisAbnEntry);
            string phone = podpisAbn.Phone;
            string innFl = podpisAbn.InnFl;
            string naimDoc = podpisAbn.NaimDoc;
            XmlNode ret = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);
            // A representative signs when the taxpayer combo is past its first entry or the signer
            // reference carries the warrant flag; ПрПодп is then "4", otherwise "3".
            bool isCopy = ((form.npComboBox.SelectedIndex > 0) ||
                (FNSFormatXMLGenerator.isAddWarrantToMyDocs(podpisAbnEntry)));
            string _PrPodp = isCopy ? "4" : "3";
            XmlUtil.setAttrValue(ret, "ПрПодп", _PrPodp);
            // ИННФЛ and Тлф go on the signer node itself and are skipped when blank or whitespace.
            if (!string.IsNullOrWhiteSpace(innFl)) ret.Attributes.Append(Utils.getAttr(xml, "ИННФЛ", innFl));
            if (!string.IsNullOrWhiteSpace(phone)) ret.Attributes.Append(Utils.getAttr(xml, "Тлф", phone));
            if (isCopy)
            {
                XmlNode auth = XmlUtil.AppendNode(ret, "СвПред", null);
                XmlUtil.setAttrValue(auth, "НаимДок", "Доверенность");
            }

            return ret;
        }
    }
}
