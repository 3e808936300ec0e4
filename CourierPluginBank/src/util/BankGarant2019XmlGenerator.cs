/*
 * XML generator for the 2019 variant: it keeps all of the base behaviour and only replaces the
 * namespace used for the main document.
 */
using CourierPluginBank.forms;
using Courier.NET.DB;
using MelveLin.util;

namespace CourierPluginBank.util
{
	public class BankGarant2019XmlGenerator : BankGarantXmlGenerator
    {
		public BankGarant2019XmlGenerator(FTSBGForm form, CourierDocument document) : base(form, document) 
		{
            mainDocNamespace = "urn:cbr-bankgarant:bankgar:v2..3"; //ns="urn:cbr-bankgarant:bankgar:v2..3"
		}
	}
}
