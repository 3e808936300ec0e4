/*
 * Extracts header data from a SAX stream of bank guarantee documents. processExtraStartElement
 * receives element names and attributes and fills the inherited sender, inn, kpp, signer and payer
 * fields, plus the three number fields declared here. Period handling comes from
 * MNSXMLHeaderReaderNoPeriod.
 */
using com.rennefen.mns.formatchecker;
using org.xml.sax;

namespace com.rennefen.mns.xmlchecker
{
	public class BankGarantHeaderReader : MNSXMLHeaderReaderNoPeriod
	{
		public BankGarantHeaderReader(MNSFormatCache formatCache) : base(formatCache)
		{
			NumDogovorGarant = "";
			NumGarant = "";
			NumUved = "";
		}

		public string NumDogovorGarant;
		public string NumGarant;
		public string NumUved;

		protected internal override void processExtraStartElement(string sName, Attributes attrs)
		{
			stopTag = "СвБанк";

			if (sName == "СвБанк")
			{
				senderINN = MNSXMLHeaderReader.getAttrValue(attrs, "ИННБанк");
				inn = senderINN;
				kpp = MNSXMLHeaderReader.getAttrValue(attrs, "КППБанк");
			}
			else if (sName == "УведПравОсв")
			{
				NumGarant = MNSXMLHeaderReader.getAttrValue(attrs, "НомГар");
				NumDogovorGarant = MNSXMLHeaderReader.getAttrValue(attrs, "НомДогГар");
				NumUved = MNSXMLHeaderReader.getAttrValue(attrs, "НомУвед");
			}
			else if (sName == "ФИОРукБанк" || sName == "ФИООтвБанк")
			{
				// The signer name is taken only when the element sits directly under "Подписант".
				// The three parts are joined with commas in the order Фамилия, Имя, Отчество.
				if (getParent() == "Подписант")
				{
					signerFIO = MNSXMLHeaderReader.getAttrValue(attrs, "Фамилия") + "," + MNSXMLHeaderReader.getAttrValue(attrs, "Имя") + "," + MNSXMLHeaderReader.getAttrValue(attrs, "Отчество");
				}
			}
			else if (sName == "НПЮЛ")
			{
				payerName = MNSXMLHeaderReader.getAttrValue(attrs, "НаимЮЛ");
			}
		}
	}
}
