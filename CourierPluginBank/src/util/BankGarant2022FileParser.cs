/*
 * Parser for the 2022 variant, differing from its base only in the schema file name.
 */
namespace CourierPluginBank.util
{
    public class BankGarant2022FileParser : BankGarantFileParser
    {
        public BankGarant2022FileParser()
        {
            xsdName = "БанкГарантия_v2022_Schema.xsd";
        }
    }
}
