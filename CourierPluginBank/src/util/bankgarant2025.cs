/*
 * Supplies 2025 variants of the bank guarantee XML generator and file parser. Each constructor
 * runs its base constructor first, then overrides a single inherited field: the namespace or the
 * schema file name.
 */
using Courier.NET.DB;
using CourierPluginBank.forms;

namespace CourierPluginBank.util
{
    public class BankGarant2025XmlGenerator : BankGarantXmlGenerator
    {
        public BankGarant2025XmlGenerator (FTSBGForm form, CourierDocument document) : base (form, document) {
            mainDocNamespace = "urn:cbr-bankgarant:bankgar:v4..3";
        }
    }


    public class BankGarant2025FileParser : BankGarantFileParser
    {
        public BankGarant2025FileParser () : base () {
            xsdName = "БанкГарантия_v2025_Schema.xsd";
        }
    }

}
