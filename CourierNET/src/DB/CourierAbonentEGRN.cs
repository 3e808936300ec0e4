/*
 * Extends the abonent for the ЕГРН instance with a contragent list and a transport-server lookup.
 * Contragents are found through the local organization's "КодУчасткаПФР" property. The server is
 * found through the "EGRN_SOS" property of the abonent that is passed in.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.Common;
using MelveLin.util;

using Courier.NET.engine;

namespace Courier.NET.DB {
	/// <summary>
	/// Расширение Абонента для инстанции ЕГРН.
	/// </summary>
	public class CourierAbonentEGRN : CourierAbonent {

		public CourierAbonentEGRN(DbConnection connection) : base(connection) {
		}

		public override List<CourierAbonent> getAvailableContragents() {
			CourierAbonent localOrg = CourierEngine.Instance.LocalOrganization;
			string uProvCode = localOrg.getExtProperty("КодУчасткаПФР");

			// Returns every non-deleted УДЦ abonent plus the abonent whose code equals the section
			// code; blocked rows are not excluded here.
			return getAll<CourierAbonent>("(ABN_TYPE='УДЦ' OR ABN_CODE=@param1) AND ABN_DELETED=0", CourierAbonent.ABN_CODE, uProvCode);
		}

		public static CourierAbonent getMailServer(CourierAbonent abn) {
			CourierAbonent localOrg = abn;
			// Выбираем почтовый сервер для УПФР/УДЦ с этим кодом участка
			CourierAbonent mailServer = CourierAbonent.get<CourierAbonent>("ABN_CODE=@param1 and ABN_TYPE='ЕГРН' AND ABN_DELETED=0 AND ABN_BLOCKED=0 "
					, localOrg.getExtProperty("EGRN_SOS"));
			// If no non-deleted, unblocked ЕГРН row has the "EGRN_SOS" code, an exception naming
			// the subject identifier is thrown instead of returning null.
			if (mailServer == null) {
				throw new Exception("Для абонента \"" + localOrg.subjectIdentifier + "\" отсутствует транспортный сервер ЕГРН.");
			}
			return mailServer;
		}
	}
}
