/*
 * Sales-book document plugin for reconciliation, mirroring the purchase-book plugin. The
 * contragent is read from the buyer headers, so the vendor is resolved as the local participant
 * and the buyer as the contragent, whose local role is "Продавец". Editing and format checking are
 * turned off.
 */
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginSverka.util;
using CourierPluginSverka.documents;

namespace CourierPluginSverka.plugins
{
    /// <summary>Книга продажи при типе сверки Сверка</summary>
    [CourierDocPlugin]
    public class SverkaKnigaProdazhPlugin : SverkaKnigaDocPlugin
    {
        protected override void init()
        {
            docType = SVERKA_DOC_TYPE;
			code = SVERKA_KNIGA_PRODAZH_CODE;

			// The buyer fields of the book identify the contragent, because the local side is the
			// seller.
			innContragentHeader = "ИННПокуп";
			kppContragentHeader = "КПППокуп";
			nameContragentHeader = "НаимПокуп";

			isEditApplicable = false;
			isFormatCheckApplicable = false;
        }

		protected override KnigaSaxParser getParser() 
		{
			return new KnigaProdazhSaxParser();
		}

		/// <summary>
		/// The seller of a sales book is the local participant.
		/// </summary>
		protected override CourierPluginNalogPFR.standard_plugins.nalog534.Documents.AbonentInfo findVendor(string inn, string kpp)
		{
			return findLocalParticipant(inn, kpp);
		}

		/// <summary>
		/// The buyer of a sales book is the counterparty.
		/// </summary>
		protected override CourierPluginNalogPFR.standard_plugins.nalog534.Documents.AbonentInfo findBuyer(string inn, string kpp)
		{
			return findContragent(inn, kpp);
		}

		protected override string getLocalParticipantRole()
		{
			return "Продавец";
		}
    }
}
