/*
 * Purchase-book document plugin for reconciliation. The contragent is read from the seller
 * headers, so the vendor is resolved as the contragent and the buyer as the local participant,
 * whose role is "Покупатель". Editing and format checking are turned off for these documents.
 */
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierNETLib;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using CourierPluginSverka.util;
using CourierPluginSverka.documents;

namespace CourierPluginSverka.plugins
{
    [CourierDocPlugin]
    public class SverkaKnigaPokupokPlugin : SverkaKnigaDocPlugin
    {
        protected override void init()
        {
            docType = SVERKA_DOC_TYPE;
			code = SVERKA_KNIGA_POKUPOK_CODE;

			// The seller fields of the book identify the contragent, because the local side is the
			// buyer.
			innContragentHeader = "ИННПрод";
			kppContragentHeader = "КПППрод";
			nameContragentHeader = "НаимПрод";

			isEditApplicable = false;
			isFormatCheckApplicable = false;
        }

		protected override KnigaSaxParser getParser()
		{
			return new KnigaPokupokSaxParser();
		}

		/// <summary>
		/// The seller of a purchase book is the counterparty.
		/// </summary>
		protected override CourierPluginNalogPFR.standard_plugins.nalog534.Documents.AbonentInfo findVendor(string inn, string kpp)
		{
			return findContragent(inn, kpp);
		}

		/// <summary>
		/// The buyer of a purchase book is the local participant.
		/// </summary>
		protected override CourierPluginNalogPFR.standard_plugins.nalog534.Documents.AbonentInfo findBuyer(string inn, string kpp)
		{
			return findLocalParticipant(inn, kpp);
		}

		protected override string getLocalParticipantRole()
		{
			return "Покупатель";
		}
    }
}
