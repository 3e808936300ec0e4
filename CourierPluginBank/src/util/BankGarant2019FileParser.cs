/*
 * Parser for the 2019 variant, differing from its base only in the schema file name.
 */
namespace CourierPluginBank.util
{
    public class BankGarant2019FileParser : BankGarantFileParser
    {
        public BankGarant2019FileParser()
        {
            xsdName = "БанкГарантия_v2019_Schema.xsd";
        }
    }
}
