using System;
using System.Windows.Forms;
using System.Data.Common;
using System.Collections.Generic;
using MelveLin.util;

using Courier.NET.engine;

namespace Courier.NET.DB {
	/// <summary>
	/// Расширение Абонента для инстанции ОГС (альтернативного участника).
	/// </summary>
	public class CourierAbonentRespondent : CourierAbonent {

		public CourierAbonentRespondent(DbConnection connection) : base(connection) {
		}

		/// <summary>
		/// Recipients are all non-deleted CSCP servers plus the Росстат office whose code equals
		/// РосстатКодОГС.
		/// </summary>
		public override List<CourierAbonent> getAvailableContragents() {
			// Выбираем территориальный орган Росстата (по коду ОГС из локальной организации)
			CourierAbonent localOrg = CourierEngine.Instance.LocalOrganization;
			string ogsCode = localOrg.getExtProperty("РосстатКодОГС");

			return getAll<CourierAbonent>("(ABN_TYPE='Сервер CSCP' OR ABN_CODE=@param1) AND ABN_DELETED=0", CourierAbonent.ABN_CODE, ogsCode);
		}

		public static CourierAbonent getMailServer(CourierAbonent abn) {
			CourierAbonent localOrg = abn;
			// The subject identifier must contain a dot; the part before it is the ОГС code, for
			// example "12.345 Name" gives "12".
			int pos = localOrg.subjectIdentifier.IndexOf(".");
			// Первая часть субъект идентификатора: "[код_участка].[код_организации] [полное_наименование]"
			string ogsCode = localOrg.subjectIdentifier.Substring(0, pos);
			// Выбираем почтовый сервер для ОГС с этим кодом (он может и в Тестах и в Реале находиться, другие фильтры здесь бесполезны)
			CourierAbonent mailServer = CourierAbonent.get<CourierAbonent>("ABN_CODE=@param1 and ABN_TYPE='Сервер CSCP' AND ABN_DELETED=0 AND ABN_BLOCKED=0 ",
				ogsCode);
			// Only the code and type select the server, so a missing server is reported with the
			// subject identifier.
			if (mailServer == null) {
				throw new Exception("Для абонента \"" + localOrg.subjectIdentifier + "\" отсутствует транспортный сервер Росстат.");
			}
			return mailServer;
		}
	}
}
