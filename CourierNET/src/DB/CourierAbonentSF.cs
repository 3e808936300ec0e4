/*
 * Extends the abonent for ГУ-СФ. It offers no contragents, and its mail server is the non-deleted,
 * unblocked СерверСФ row; if none exists, an exception is thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.Common;
using MelveLin.util;

using Courier.NET.engine;

namespace Courier.NET.DB {
	/// <summary>
	/// Расширение Абонента для РФ ГУ-СФ.
	/// </summary>
	public class CourierAbonentSF : CourierAbonent {

		public CourierAbonentSF(DbConnection connection) : base(connection) {
		}

		public override List<CourierAbonent> getAvailableContragents() {
			// A new empty list is built on every call.
			List<CourierAbonent> abons = new List<CourierAbonent>();
			return abons;
		}

		public static CourierAbonent getMailServer(CourierAbonent abn) {
			// Выбираем почтовый сервер для СерверСФ
			CourierAbonent mailServer = CourierAbonent.get<CourierAbonent>("ABN_TYPE='СерверСФ' AND ABN_DELETED=0 AND ABN_BLOCKED=0 ");
			if (mailServer == null) {
				throw new Exception("В БД отсутствует Сервер СФ!");
			}
			return mailServer;
		}
	}
}
