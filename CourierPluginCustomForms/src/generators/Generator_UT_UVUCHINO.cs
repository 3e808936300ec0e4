/*
 * Extends XmlGeneratorEnvd2 for one document type by adding a taxpayer kind flag, signer contact
 * data and an optional correction number. corrNum is a public field the caller sets before
 * generation. The base builds each node, and these overrides only add or remove attributes on it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Courier.NET.VisualComponents;
using MelveLin.util;
using CourierPluginNalogPFR.standard_plugins.nalog534.ION;

using Courier.NET.DB;
using Courier.NET.engine;
using System.Windows.Forms;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginNalogPFR.standard_plugins;
using CourierPluginCustomForms.UT_ENVD;


namespace CourierPluginCustomForms.generators
{
    class Generator_UT_UVUCHINO : XmlGeneratorEnvd2
    {
        public string corrNum;

        public Generator_UT_UVUCHINO(CourierExtDocForm form, CourierDocument document)
            : base(form, document)
        {
        }

        protected override XmlNode generateNPNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
        {
            XmlNode np = base.generateNPNode(form, xml, npAbn);

            // ПрНП is "1" for a 10-character code and "2" otherwise. A 10-character taxpayer whose
            // RegionCode property is not "643" gets "3" instead. Example: a 12-character code
            // yields "2" whatever its region.
            string prNp = (npAbn.code.Length == 10) ? "1" : "2";
            if (prNp == "1")
            {
                if (npAbn.getExtProperty("ExtInfo/Address/RegionCode") != "643")
                    prNp = "3";
            }
            XmlUtil.setAttrValue(np, "ПрНП", prNp);
            return np;
        }

        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode srs = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);

            // The signer's ИНН comes from the ИНН column of the chosen signer entry, or from the
            // sender code when there is no entry. It is written as ИННФЛ only when it is 12
            // characters long.
            string nol = "";
            if (podpisAbnEntry == null)
                nol = senderAbn.code;
            else
                nol = podpisAbnEntry.getColumnValue("ИНН");

            // The e-mail always comes from the sender abonent, even when a separate signer entry
            // is used.
            string mail = senderAbn.getExtProperty("ExtInfo/additionalEmail");
            if (!String.IsNullOrEmpty(mail))
                XmlUtil.setAttrValue(srs, "Email", mail);

            if (nol.Length == 12)
                XmlUtil.setAttrValue(srs, "ИННФЛ", nol);

            UTFormatXMLGenerator.AbnExtData aed = new UTFormatXMLGenerator.AbnExtData(senderAbn);
            // When the base produced СвПред and the sender has non-empty personal ИНН data, ИННФЛ
            // is removed from the СвПред node.
            if (srs.SelectSingleNode("./СвПред") != null && aed.InnFl.Length>0)
            {
                XmlNode svPred = srs.SelectSingleNode("./СвПред");
                svPred.Attributes.Remove(svPred.Attributes["ИННФЛ"]);                
            }
            return srs;
            }

        protected override XmlNode generateDocNode(XmlDocument xml)
        {
            
            XmlNode doc = base.generateDocNode(xml);
            // НомКорр is written only when corrNum is non-null and non-empty.
            if (!String.IsNullOrEmpty(corrNum))
                XmlUtil.setAttrValue(doc, "НомКорр", corrNum);
            return doc;
        }
    }
}
