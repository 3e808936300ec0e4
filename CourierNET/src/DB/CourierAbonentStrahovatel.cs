using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.Common;
using MelveLin.util;

using Courier.NET.engine;

namespace Courier.NET.DB {
	/// <summary>
	/// Расширение Абонента для РФ ГУ-ПФР (страхователя).
	/// </summary>
	public class CourierAbonentStrahovatel : CourierAbonent {

		public CourierAbonentStrahovatel(DbConnection connection) : base(connection) {
		}

		public override List<CourierAbonent> getAvailableContragents() {
			// Выбираем территориальный орган (по коду УП из локальной организации)
			CourierAbonent localOrg = CourierEngine.Instance.LocalOrganization;
			string uProvCode = localOrg.getExtProperty("КодУчасткаПФР");
			// The section code is cut to its first 20 characters before it is used in the query.
			if (uProvCode.Length > 20) {
				uProvCode = uProvCode.Substring(0, 20);
			}

			return getAll<CourierAbonent>("(ABN_TYPE='УДЦ' OR ABN_CODE=@param1) AND ABN_DELETED=0", CourierAbonent.ABN_CODE, uProvCode);
		}

		/// <summary>
		/// Uses the UDC code from the PFRParams settings, defaulting to "UDC".
		/// </summary>
		public static CourierAbonent getUDCServer(CourierAbonent abn) {
			CourierAbonent localOrg = abn;
			// Выбирайем почтовый сервер для этого УПФР
			//  - по умолчанию, из настроек
			string udcCode = CourierEngine.Instance.getSetting("PFRParams", "UDCCode", "UDC");

			// ==== ВАЖНО! ====
			// Если мы конкретно взаимодействуем с УПФР (т.е. актор - не УДЦ, а отдел УП) - выбираем
			// почтовый сервер по коду участка!
			if (localOrg.code.StartsWith("041")) {
				udcCode = localOrg.getExtProperty("КодУчасткаПФР");
			}
			// Выбираем почтовый сервер для УПФР/УДЦ с этим кодом участка
			CourierAbonent mailServer = CourierAbonent.get<CourierAbonent>("ABN_TYPE='УДЦ' AND ABN_CODE=@param1 AND ABN_DELETED=0 AND ABN_BLOCKED=0 ", udcCode);
			if (mailServer == null) {
				throw new Exception("В БД отсутствует УДЦ ПФР с кодом " + udcCode);
			}
			return mailServer;
		}
	}
}
