/*
 * Reuses the XmlGeneratorEnvd2 output unchanged, except that the signer node gains an E-mail
 * attribute from the Email property when it is non-empty. Email must be assigned a non-null value
 * before generation, since its Length is read directly.
 */
using System.Xml;
using Courier.NET.VisualComponents;
using MelveLin.util;
using Courier.NET.engine;
using System.Windows.Forms;
using Courier.NET.DB;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginNalogPFR.standard_plugins.nalog534.ION;
using CourierPluginCustomForms.UT_ENVD;
using CourierPluginNalogPFR.standard_plugins;

namespace CourierPluginCustomForms.generators
{
    public class Generator_USNPT : XmlGeneratorEnvd2
    {
        public Generator_USNPT(CourierExtDocForm form, CourierDocument document) : base(form, document)
        {
        }

        public string Email { get; set; }

        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode sgnr = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);
            if (Email.Length > 0)
                XmlUtil.setAttrValue(sgnr, "E-mail", Email);
            return sgnr;
        }
    }
}
