/*
 * Produces the same output as SRgenerator1 except that no ПрНП attribute is ever added, because
 * setPrNp is overridden with an empty body.
 */
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;
using Courier.NET.VisualComponents;
using Courier.NET.DB;
using System.Xml;
using MelveLin.util;

namespace CourierPluginCustomForms.SR
{
    public class SRgenerator2 : SRgenerator1
    { 
        public SRgenerator2(CourierExtDocForm form, CourierDocument document)
            : base(form, document)
        { }
        protected override void setPrNp(XmlNode np)
        {

        }

    }
}
