/*
 * Adjusts base taxpayer and signer nodes for one document type. A 12-character taxpayer gets
 * ОГРНИП when a value is stored, while an organisation node loses an ОГРН that is blank. The
 * signer gets contact data when no separate signer entry exists, and an СвПред block for a
 * representative. Its ПрПодп is chosen from the lengths of the local organisation code and of the
 * representative code.
 */
using System;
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
    class Generator_UVTORGSBSN : UTFormatXMLGenerator
    {
        public Generator_UVTORGSBSN(CourierExtDocForm form, CourierDocument document)
            : base(form, document)
        {
        }

        protected override XmlNode generateNPNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
        {
            XmlNode np = base.generateNPNode(form, xml, npAbn);
            if (npAbn.code.Length == 12)
            {
                XmlNode refl = np.SelectSingleNode("НПФЛ");
                string ogrnip = npAbn.getExtProperty("ExtInfo/OGRN").Trim();
                // ОГРНИП is set only when the trimmed OGRN property is non-blank.
                if (!String.IsNullOrWhiteSpace(ogrnip))
                {
                    XmlUtil.setAttrValue(refl, "ОГРНИП", ogrnip);
                }
            }
            
            else
            {
                XmlNode refl = np.SelectSingleNode("НПЮЛ");
                // Every code length other than 12 lands here. ОГРН is removed only when it is
                // present and blank or whitespace; a filled value stays.
                if (refl.Attributes["ОГРН"] != null && String.IsNullOrWhiteSpace(XmlUtil.getAttrValue(refl,"ОГРН")))
                {
                    refl.Attributes.RemoveNamedItem("ОГРН");
                }

            }
            
            return np;
        }

        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode XRS = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry); 
            // Phone and e-mail are taken from the sender only when no signer entry is given.
            if (podpisAbnEntry == null)
            {
                XmlUtil.setAttrValueIfNull(XRS, "Тлф", senderAbn.getExtProperty("ExtInfo/PhoneNumber").Trim());
                XmlUtil.setAttrValueIfNull(XRS, "E-mail", senderAbn.getExtProperty("ExtInfo/additionalEmail").Trim());
            }
            bool isWarr = CourierAbonentNP.isAddOwnWarrantNeeded(CourierEngine.Instance.LocalOrganization, podpisAbnEntry);
            bool isSP = (form.npComboBox.SelectedIndex > 0) | isWarr;
            int id = 0;
            CourierAbonent sp = null;
            if (isSP)
            {
                // A non-first combo selection parses the item value as an int and loads that
                // abonent. Otherwise the representative is the local organisation itself.
                if (form.npComboBox.SelectedIndex > 0)
                {
                    id = int.Parse((form.npComboBox.SelectedItem as TextAndValueItem).value);
                    sp = AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", id);
                }
                else
                    sp = CourierEngine.Instance.LocalOrganization;
                XmlElement SP = XmlUtil.AppendNode(XRS,"СвПред",null);
                XmlUtil.setAttrValue(SP, "НаимДок", "Доверенность");
                // НаимОрг always names the local organisation whichever abonent was loaded; the
                // loaded abonent only feeds the ПрПодп choice below.
                XmlUtil.setAttrValue(SP, "НаимОрг", CourierEngine.Instance.LocalOrganization.Name);
            }
            
            // For a 12-character local code, ПрПодп is "1" without a representative, "4" for a
            // 10-character representative and "2" otherwise. For any other local code, it is "3"
            // without a representative, "2" for a 12-character representative and "4" otherwise.
            // Example: a 10-character local organisation acting through itself gives "4".
            if (CourierEngine.Instance.LocalOrganization.code.Length == 12)
            {
                if (isSP)
                {
                    XmlUtil.setAttrValueIfNull(XRS, "ПрПодп", (sp.code.Length == 10) ? "4" : "2");
                }
                else
                    XmlUtil.setAttrValueIfNull(XRS, "ПрПодп", "1");

            }
            else
            {
                if (isSP)
                {
                    XmlUtil.setAttrValueIfNull(XRS, "ПрПодп", (sp.code.Length == 12) ? "2" : "4");
                }
                else
                    XmlUtil.setAttrValueIfNull(XRS, "ПрПодп", "3");
            }
            return XRS;


            }
    }
}
