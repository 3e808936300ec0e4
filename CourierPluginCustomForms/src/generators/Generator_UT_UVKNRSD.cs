/*
 * Copies form-supplied values into the base-generated document, taxpayer and signer nodes for one
 * document type. The caller sets the string properties before generation, and they pass through
 * setAttrValueIfNull. generateNPNode reshapes the taxpayer by code length. A 10-character code
 * loses ОГРН and may gain a reorganisation block. A 12-character code moves ИННФЛ from an
 * attribute to a child element and gains an identity-document block. generateSignerNode overwrites
 * ПрПодп and, for a representative, adds СвПред filled from the selected abonent record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Courier.NET.VisualComponents;
using MelveLin.util;
using CourierPluginNalogPFR.standard_plugins.nalog534.ION;
using Courier.NET.DB;
using Courier.NET.engine;
using System.Windows.Forms;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginNalogPFR.standard_plugins;

namespace CourierPluginCustomForms.generators
{
    class Generator_UT_UVKNRSD : UTFormatXMLGenerator
    {
        public Generator_UT_UVKNRSD(CourierExtDocForm form, CourierDocument document)
            : base(form, document)
        {
        }

        public string corrNumber { get; set; }

        public string otchYear { get; set; }

        public string toPlace { get; set; }

        public string reorgCode { get; set; }

        public string burthPlace { get; set; }

        public string docDate { get; set; }

        public string okato { get; set; }

        public string okved { get; set; }

        public bool isNpFlINNNeeded { get; set; }
        public string burthDate { get; set; }
        public string ReorgINN { get; set; }
        public string ReorgKPP { get; set; }

        /// <summary>
        /// Adds correction number, reporting year, place code and document date on top of the base
        /// document node.
        /// </summary>
        protected override XmlNode generateDocNode(XmlDocument xml)
        {
            XmlNode Doc = base.generateDocNode(xml);
            XmlUtil.setAttrValueIfNull(Doc, "НомКорр", corrNumber);
            XmlUtil.setAttrValueIfNull(Doc, "ОтчетГод", otchYear);
            XmlUtil.setAttrValueIfNull(Doc, "ПоМесту", toPlace);
            XmlUtil.setAttrValueIfNull(Doc, "ДатаДок", docDate);
            return Doc;
        }

        protected override XmlNode generateNPNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
        {
            XmlNode np = base.generateNPNode(form, xml, npAbn);
            // E-mail and phone come from the abonent's extended properties, while ОКВЭД and ОКАТО
            // come from the properties set by the caller.
            XmlUtil.setAttrValueIfNull(np, "E-mail", npAbn.getExtProperty("ExtInfo/additionalEmail"));
            XmlUtil.setAttrValueIfNull(np, "ОКВЭД", okved);
            XmlUtil.setAttrValueIfNull(np, "Тлф", npAbn.getExtProperty("ExtInfo/PhoneNumber"));
            XmlUtil.setAttrValueIfNull(np, "ОКАТО", okato);
            XmlNode ul;
            // Codes of length 10 and 12 get separate handling below; any other length leaves the
            // node with only the attributes added above.
            if (npAbn.code.Length == 10)
            {
                ul = np.SelectSingleNode("НПЮЛ");
                ul.Attributes.Remove(ul.Attributes.GetNamedItem("ОГРН") as XmlAttribute);
                // The СвРеоргЮЛ child is added only when reorgCode is non-blank, and it carries
                // ReorgINN, ReorgKPP and reorgCode.
                if (!String.IsNullOrWhiteSpace(reorgCode))
                {
                    XmlNode reorgUL = ul.OwnerDocument.CreateElement("СвРеоргЮЛ");
                    XmlUtil.setAttrValueIfNull(reorgUL, "ИННЮЛ", ReorgINN); 
                    XmlUtil.setAttrValueIfNull(reorgUL, "КПП", ReorgKPP);
                    XmlUtil.setAttrValueIfNull(reorgUL, "ФормРеорг", reorgCode);
                    ul.AppendChild(reorgUL);
                }
            }
            if (npAbn.code.Length == 12)
            {
                ul = null;
                ul = np.SelectSingleNode("НПФЛ");
                // ИННФЛ is removed as an attribute and re-added as a child element holding the
                // code, so the value appears only in element form.
                ul.Attributes.RemoveNamedItem("ИННФЛ");
                XmlUtil.AppendNode(ul, "ИННФЛ", npAbn.code);
                string code = String.Empty;
                if (npAbn.code.Length == 12 && String.IsNullOrWhiteSpace(npAbn.getExtProperty("ExtInfo/OGRN"))) code = "1";
                if (npAbn.code.Length == 12 && !String.IsNullOrWhiteSpace(npAbn.getExtProperty("ExtInfo/OGRN"))) code = "2";
                // УдЛичнФЛ is built from the УЛ extended properties. ВыдДок joins the issuer code
                // and issuer name with no separator; for example "770-001" and "Dept" give
                // "770-001Dept".
                XmlNode udLich = ul.OwnerDocument.CreateElement("УдЛичнФЛ");
                XmlUtil.setAttrValueIfNull(udLich, "КодВидДок", npAbn.getExtProperty("ExtInfo/УЛ/КодВидДок"));
                XmlUtil.setAttrValueIfNull(udLich, "СерНомДок", npAbn.getExtProperty("ExtInfo/УЛ/СерНом").Trim());
                XmlUtil.setAttrValueIfNull(udLich, "ВыдДок", npAbn.getExtProperty("ExtInfo/УЛ/КодВыдДок") + npAbn.getExtProperty("ExtInfo/УЛ/ВыдДок"));
                XmlUtil.setAttrValueIfNull(udLich, "ДатаДок", npAbn.getExtProperty("ExtInfo/УЛ/ДатаВыдачи").Trim());
                ul.AppendChild(udLich);
                XmlNode adrRF = ul.OwnerDocument.CreateElement("СвАдрРФ");
                XmlUtil.setAttrValueIfNull(adrRF, "ПрАдр", "1");
                XmlNode adr = ul.OwnerDocument.CreateElement("АдрРФ");
                XmlUtil.setAttrValueIfNull(adr, "КодРегион", npAbn.getExtProperty("ExtInfo/Address/RegionCode"));
                adrRF.AppendChild(adr);
            }
            return np;
        }

        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode XRS = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);
            // A representative is assumed when a non-first combo entry is chosen or the local
            // organisation needs its own warrant for this signer.
            bool isWarr = CourierAbonentNP.isAddOwnWarrantNeeded(CourierEngine.Instance.LocalOrganization, podpisAbnEntry);
            // The non-short-circuit | evaluates both operands but gives the same result as ||. The
            // next line overwrites ПрПодп with "2" for a representative and "1" otherwise, so the
            // base node must already carry that attribute.
            bool isSP = (form.npComboBox.SelectedIndex > 0) | isWarr;
            (XRS.Attributes.GetNamedItem("ПрПодп")).Value = isSP ? "2" : "1";

            if (isSP)
            {
                XmlNode SP = XRS.OwnerDocument.CreateElement("СвПред");
                XmlUtil.setAttrValue(SP, "НаимДок", "Доверенность");
                // The selected item's value is parsed as an int first. If that throws, the first
                // space-separated token is parsed as a long, so "42 Name" yields 42. A failure in
                // the fallback parse propagates to the caller.
                long id = 0;
                try {
                    id = int.Parse((form.npComboBox.SelectedItem as TextAndValueItem).value); 
                }catch (Exception){            	
                    string fId = (form.npComboBox.SelectedItem as TextAndValueItem).value.Split(' ').First();
                    id = long.Parse(fId);
                }                
                
                // Lookup errors are swallowed, so the СвПред block is still appended, with only
                // the fixed НаимДок, when the record cannot be read.
                try
                {
                    CourierAbonent sp = AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", id);
                    XmlUtil.setAttrValueIfNull(SP, "НаимДок", sp.getExtProperty("value"));
                    XmlUtil.setAttrValueIfNull(SP, "НаимОрг", sp.Name);
                }
                catch (Exception) { }
                XRS.AppendChild(SP);
            }
            return XRS;
        }
    }
}
