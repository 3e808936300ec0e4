/*
 * Extends the base taxpayer XML generator for one document type by reshaping the taxpayer and
 * signer nodes. generateNPNode delegates to the base for organisations and for 10-character codes,
 * then drops a blank ОГРН; otherwise it builds СвНП with НПФЛ by hand from the abonent's extended
 * properties. Both branches stamp ПрЗаяв from prz. generateSignerNode lets the base build the
 * signer, then overwrites ПрПодп from taxpayer kind and representative choice and adds phone,
 * personal ИНН and e-mail. The caller must set Email to a non-null string before generation, since
 * its Length is read directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Courier.NET.VisualComponents;
using MelveLin.util;
using Courier.NET.engine;
using System.Windows.Forms;
using Courier.NET.DB;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginNalogPFR.standard_plugins.nalog534.ION;
using CourierPluginNalogPFR.standard_plugins;

namespace CourierPluginCustomForms.generators
{
    class Generator_SBSCH : UTFLFormatXMLGenerator
    {
        public Generator_SBSCH(CourierExtDocForm form, CourierDocument document)
            : base(form, document)
        {
            // Set in the constructor so the base signer builder sees the flag on every generation
            // call.
            isSignerNaimDocNodeNeeded = true;
        }

        /// <summary>
        /// Written as-is into ПрЗаяв on the СвНП node in both branches of generateNPNode.
        /// </summary>
        public string prz { get; set; }
        /// <summary>
        /// Copied into the signer's E-mail attribute only when non-empty.
        /// </summary>
        public string Email { get; set; }

        void log(string s)
        {
        }

        protected override XmlNode generateNPNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
        {
            UTFormatXMLGenerator.AbnExtData aed = new UTFormatXMLGenerator.AbnExtData(npAbn);
            // The hand-built branch runs only when IsTaxpayerFL is true and the code is not 10
            // characters long. For example, a 12-character code with IsTaxpayerFL true goes to the
            // else branch, while a 10-character code always uses the base node.
            if (!IsTaxpayerFL || (npAbn.code.Length == 10))
            {
                XmlNode np = base.generateNPNode(form, xml, npAbn);
                
                np.Attributes.Append(Utils.getAttr(np.OwnerDocument, "ПрЗаяв", prz));
                log("работаем ЮРИКА");
                XmlNode npyl = np.SelectSingleNode("НПЮЛ");
                XmlAttribute ogrnAttr = npyl.Attributes["ОГРН"];
                if (ogrnAttr != null)
                {
                    log(string.Format("aed.Ogrn=", aed.Ogrn));
                    // An ОГРН attribute that the base emitted is removed when the abonent's own
                    // ОГРН data is null, empty or whitespace, so no empty value reaches the
                    // output.
                    if (string.IsNullOrWhiteSpace(aed.Ogrn))
                    {
                        log("прибиваем атрибут ОГРН");
                        npyl.Attributes.Remove(ogrnAttr);
                        log("успешно прибили атрибут ОГРН");
                    }
                }
                else
                {
                    log("в теге НПЮЛ не найден атрибут ОГРН!");
                }
                return np;
            }
            else
            {
                // Builds СвНП from scratch instead of calling the base. НПФЛ carries the code as
                // ИННФЛ, ОГРНИП only when the stored value is non-empty, and an ФИО child.
                XmlNode np = xml.CreateElement("СвНП");
                np.Attributes.Append(Utils.getAttr(np.OwnerDocument, "ПрЗаяв", prz));

                XmlElement npfl = XmlUtil.AppendNode(np, "НПФЛ", null);
                XmlUtil.setAttrValue(npfl, "ИННФЛ", npAbn.code);
                if (aed.Ogrn.Length > 0)
                    XmlUtil.setAttrValue(npfl, "ОГРНИП", aed.Ogrn);
                XmlElement fio = XmlUtil.AppendNode(npfl, "ФИО", null);

                XmlUtil.setAttrValue(fio, "Фамилия", npAbn.getExtProperty("ExtInfo/LastName1").Trim());
                XmlUtil.setAttrValue(fio, "Имя", npAbn.getExtProperty("ExtInfo/FirstName1").Trim());
                // The patronymic is optional: Отчество is written only when the trimmed value is
                // non-empty, whereas Фамилия and Имя are always set.
                string fat = npAbn.getExtProperty("ExtInfo/MiddleName1").Trim();

                if (!string.IsNullOrEmpty(fat)){
                    XmlUtil.setAttrValue(fio, "Отчество", fat);
                }
                
                // The address is appended under СвНП as a sibling after НПФЛ, and only when the
                // base-class flag asks for it.
                if (isNPAddressNeeded)
                    np.AppendChild(SetAddress(xml, npAbn,"АдрРФ"));

                return np;
            }
        }

       

        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
          
          

            XmlNode sgnr = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);

            // A representative is assumed when any combo-box entry after the first is chosen, or
            // when the signer entry calls for attaching a warrant.
            bool isWarr = form.npComboBox.SelectedIndex > 0 || FNSFormatXMLGenerator.isAddWarrantToMyDocs(podpisAbnEntry);
            // For a taxpayer person, ПрПодп is "1", or "2" with a representative; otherwise it is
            // "3", or "4" with a representative. Example: IsTaxpayerFL false and combo index 2
            // yield "4".
            string prPodp = (IsTaxpayerFL) ? (isWarr ? "2" : "1") : (isWarr ? "4" : "3");

            XmlUtil.setAttrValue(sgnr, "ПрПодп", prPodp);

            string prPodpStr = sgnr.Attributes["ПрПодп"].Value.Trim();
            // With "1", the ФИО child created by the base is removed from the signer.
            if (prPodp.Equals("1"))
            {
                XmlNode naimDocNode = sgnr.SelectSingleNode("ФИО");
                if (naimDocNode != null)
                    sgnr.RemoveChild(naimDocNode);
            }

            UTFormatXMLGenerator.AbnExtData aed;

            // Contact data comes from the chosen signer entry when there is one, and from the
            // sender abonent otherwise.
            if (podpisAbnEntry == null)
                aed = new UTFormatXMLGenerator.AbnExtData(senderAbn);
            else
                aed = new UTFormatXMLGenerator.AbnExtData(podpisAbnEntry);

            if (aed.Phone.Length > 0)
                sgnr.Attributes.Append(Utils.getAttr(xml, "Тлф", aed.Phone));

            ComitaLogger.info("");

            // ИННФЛ is written for every ПрПодп other than "1", and only if the same source that
            // supplied the phone has a non-empty value.
            if (!prPodpStr.Equals("1"))
            {
                if (aed.InnFl.Length > 0)
                    XmlUtil.setAttrValue(sgnr, "ИННФЛ", aed.InnFl);
            }

            if (Email.Length > 0)
                XmlUtil.setAttrValue(sgnr, "E-mail", Email);

            return sgnr;

        }
    }
}
