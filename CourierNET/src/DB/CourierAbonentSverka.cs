/*
 * Extends the abonent for Сверка. Contragents are non-deleted rows of both Сверка types, blocked
 * ones included. The mail server is looked up only when the abonent's subject identifier is long
 * enough.
 */
using System;
using System.Data.Common;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Collections.Generic;

using MelveLin.util;
using Courier.NET.engine;

namespace Courier.NET.DB {
	/// <summary>
	/// Расширение Абонента для Сверки
	/// </summary>
	public class CourierAbonentSverka : CourierAbonent {

		public CourierAbonentSverka(DbConnection connection) : base(connection) {
		}

		public override List<CourierAbonent> getAvailableContragents() {
			return getAll<CourierAbonent>(@"(ABN_TYPE IN ('СверкаКонтрагент', 'СверкаСервер')) AND ABN_DELETED=0", CourierAbonent.ABN_CODE);
		}

		public static CourierAbonent getMailServer(CourierAbonent abn) {
			CourierAbonent localOrg = abn;
			// Выбираем почтовый сервер по Сверкам по наличию 5и символов в ИД
			CourierAbonent mailServer = null;
			// The identifier must have at least five characters. For example, "12345" runs the
			// query, while "1234" leaves the server null and leads to the same exception as a
			// missing row.
			if (localOrg.subjectIdentifier.Length > 4) {
				mailServer = CourierAbonent.get<CourierAbonent>("ABN_TYPE='СверкаСервер' AND ABN_DELETED=0 AND ABN_BLOCKED=0 ");
			}
			if (mailServer == null) {
				throw new Exception("Отсутствует почтовый сервер, предназначенный для обмена документами по Сверке (обратитесь в Службу поддержки).");
			}
			return mailServer;
		}
	}
}
