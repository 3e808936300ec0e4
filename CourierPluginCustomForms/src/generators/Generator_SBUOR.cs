/*
 * Adjusts the base generator output for one document type. The signer node gets a recomputed
 * ПрПодп, phone, personal ИНН, e-mail and, when a representative applies, a СвПред block. A
 * taxpayer person node gets ОГРНИП. getPrPodp is a virtual hook, so subclasses can replace only
 * the ПрПодп rule while reusing the rest of generateSignerNode. Email must be non-null before the
 * signer is generated.
 */
using System;
using System.Linq;
using System.Xml;
using Courier.NET.VisualComponents;
using MelveLin.util;
using Courier.NET.engine;
using System.Windows.Forms;
using Courier.NET.DB;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginNalogPFR.standard_plugins;

namespace CourierPluginCustomForms.generators
{
    public class Generator_SBUOR : UTFormatXMLGenerator
    {
        public Generator_SBUOR(CourierExtDocForm form, CourierDocument document)
            : base(form, document)
        {
        }

        public string Email { get; set; }
        protected void info(string s)
        {
        }
        /// <summary>
        /// Derives ПрПодп from the sender code length and the representative choice. A 12-character
        /// code gives "1", or "2" with a representative; any other length gives "3", or "4" with a
        /// representative. Example: a 10-character sender with combo index 0 and no warrant yields
        /// "3".
        /// </summary>
        protected virtual string getPrPodp(CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            info(String.Format("senderAbn.code.Length={0}, form.npComboBox.SelectedIndex={1}",senderAbn.code.Length, form.npComboBox.SelectedIndex));
            bool isWarr = (form.npComboBox.SelectedIndex > 0) || FNSFormatXMLGenerator.isAddWarrantToMyDocs(podpisAbnEntry);
            string prPodp = (senderAbn.code.Length == 12) ? (isWarr ? "2" : "1") :
                (isWarr ? "4" : "3");
            
            return prPodp;
        }
        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode sgnr = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);
            string prPodp = getPrPodp(senderAbn, podpisAbnEntry);
            XmlUtil.setAttrValue(sgnr, "ПрПодп", prPodp);

            string prPodpStr = sgnr.Attributes["ПрПодп"].Value.Trim();
            // ФИО is dropped only for document code 1110010 with ПрПодп "1"; other document codes
            // keep it.
            if (form.DocCode.Equals("1110010") && prPodp.Equals("1"))
            {
                XmlNode naimDocNode = sgnr.SelectSingleNode("ФИО");
                if (naimDocNode != null)
                    sgnr.RemoveChild(naimDocNode);
            }

            UTFormatXMLGenerator.AbnExtData aed;

            // Phone and personal ИНН come from the chosen signer entry if present, and from the
            // sender otherwise.
            if (podpisAbnEntry == null)
                aed = new UTFormatXMLGenerator.AbnExtData(senderAbn);
            else
                aed = new UTFormatXMLGenerator.AbnExtData(podpisAbnEntry);

            if (aed.Phone.Length > 0)
                sgnr.Attributes.Append(Utils.getAttr(xml, "Тлф", aed.Phone));

            // ИННФЛ is written for any ПрПодп except "1", and only when non-empty.
            if (!prPodpStr.Equals("1"))
            {
                if (aed.InnFl.Length > 0)
                    XmlUtil.setAttrValue(sgnr, "ИННФЛ", aed.InnFl);
            }

            if (Email.Length > 0)
                XmlUtil.setAttrValue(sgnr, "E-mail", Email);

            // When isUP reports a representative, an СвПред child with the fixed НаимДок text is
            // appended after the other signer data.
            if (FNSFormatXMLGenerator.isUP(form, podpisAbnEntry))
            {
                XmlNode sp = XmlUtil.AppendNode(sgnr, "СвПред", null);
                XmlUtil.setAttrValue(sp, "НаимДок", "Доверенность");
            }
            return sgnr;
        }

        protected override XmlNode generateNPNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
        {
            XmlNode np = base.generateNPNode(form, xml, npAbn);
            // A taxpayer without an НПФЛ child is returned unchanged. For a person, ОГРНИП is
            // appended from the trimmed OGRN property with no emptiness check.
            XmlNode fl = np.SelectSingleNode("НПФЛ");
            if (fl == null)
                return np;

            fl.Attributes.Append(Utils.getAttr(xml, "ОГРНИП", npAbn.getExtProperty("ExtInfo/OGRN").Trim()));

            return np;
        }
    }   //    class
}   //    namespace
