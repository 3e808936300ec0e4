/*
 * Extends the abonent for the ФСС portal client. Both the contragent list and the mail server come
 * from ФСС-type rows, and the server lookup reads no property of the abonent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.Common;
using MelveLin.util;

using Courier.NET.engine;

namespace Courier.NET.DB {
	/// <summary>
	/// Расширение Абонента для РФ ФСС.
	/// </summary>
	public class CourierAbonentFSSClient : CourierAbonent {

		public CourierAbonentFSSClient(DbConnection connection) : base(connection) {
		}

		public override List<CourierAbonent> getAvailableContragents() {
			return getAll<CourierAbonent>("ABN_TYPE='ФСС' AND ABN_DELETED=0", CourierAbonent.ABN_CODE);
		}

		/// <summary>
		/// The check is case-insensitive, so "TRUE" or "True" in "РежимУП" also count; any other
		/// text gives false.
		/// </summary>
		public static bool isAccRepresantative(CourierAbonent abn) {
			// Проверяем признак представителя УП
			return abn.getExtProperty("РежимУП").Equals("true", StringComparison.OrdinalIgnoreCase);
		}

		public static CourierAbonent getMailServer(CourierAbonent abn) {
			// Выбираем почтовый сервер для Портала ФСС
			CourierAbonent mailServer = CourierAbonent.get<CourierAbonent>("ABN_TYPE='ФСС' AND ABN_DELETED=0 AND ABN_BLOCKED=0 ");
			// With no non-deleted, unblocked ФСС row, an exception is thrown rather than null
			// returned.
			if (mailServer == null) {
				throw new Exception("В БД отсутствует Портал ФСС!");
			}
			return mailServer;
		}

	}
}
