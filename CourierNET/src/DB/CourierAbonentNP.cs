using System;
using System.Xml;
using System.Data.Common;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Collections.Generic;

using MelveLin.util;
using Courier.NET.engine;

namespace Courier.NET.DB {
	/// <summary>
	/// Расширение Абонента для инстанции НО.
	/// </summary>
	public class CourierAbonentNP : CourierAbonent {

		public CourierAbonentNP() {
		}

		public CourierAbonentNP(DbConnection connection) : base(connection) {
		}

		/// <summary>
		/// The default list includes the mail server when it can be found.
		/// </summary>
		public override List<CourierAbonent> getAvailableContragents() {
			return getAvailableContragents(true);
		}

		/// <summary>Получить полный список возможных получателей для этого абонента (с учётом направлений представления</summary>
		public List<CourierAbonent> getAvailableContragents(bool withMailServer) {
			List<CourierAbonent> abons = new List<CourierAbonent>();

			// Выбираем Территориальный орган (по коду НО)
			CourierAbonent localOrg = CourierEngine.Instance.LocalOrganization;

			// Выбираем почтовый сервер для инстанции
			CourierAbonent mailServer;
			// A missing email skips the lookup, and a failed lookup is only logged, so the list is
			// still built without the server.
			if (withMailServer) {
				mailServer = null;
				try {
					if (!string.IsNullOrEmpty(localOrg.email)) {
						mailServer = getMailServer(localOrg);
					}
				} catch (Exception e) {
					ComitaLogger.warn("Не удалось обнаружить почтовый сервер для абонента по Email <" + localOrg.email + ">: " + e.Message);
				}
				if (mailServer != null) {
					abons.Add(mailServer);
				}
			}

			string localOrgCode = localOrg.getExtProperty("КодНО");
			CourierAbonent insp = CourierAbonent.get<CourierAbonent>("ABN_TYPE='НО' AND ABN_CODE=@param1 AND ABN_DELETED=0 AND ABN_BLOCKED=0", localOrgCode);
			// The УП-representative flag is read from this abonent, while the codes and email
			// domain come from the local organization.
			bool accRepr = isAccRepresantative(this);

			if (insp != null) {
				abons.Add(insp);
			}
			// Добавляем других участников в список
			try {
				string extendedInfo = localOrg.extendedInfo;
				// Any XML or lookup error below is swallowed, leaving only the server and the own
				// inspection in the list.
				if (!string.IsNullOrEmpty(extendedInfo)) {
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(extendedInfo);
					XmlNode routesNode = doc.GetElementsByTagName("МаршрутыПредставления")[0];
					List<string> taxRFCodes = readTaxCodes(routesNode);
					List<CourierAbonent> abns = CourierAbonent.getAll<CourierAbonent>("ABN_TYPE='НО' AND ABN_DELETED=0 AND ABN_BLOCKED=0", ABN_CODE);
					foreach (CourierAbonent abn in abns) {
						// A tax office is added only when its email domain matches this abonent's;
						// a representative skips the route-code check.
						if (TextUtils.isEmailDomainMatches(email, abn.email)) {
							// Если совпадает домен (+1 участник) и выполняются условия:
							//  - отправитель входит в состав участников отчета или
							//  - является представителем УП (нет ограничений)
							if ( accRepr || taxRFCodes.Contains(abn.code) ) {
								abons.Add(abn);
							}
						}
					}
				}
			} catch (Exception) {
			}
			return abons;
		}

		public static bool isAccRepresantative(CourierAbonent abn) {
			// Проверяем признак представителя УП
			return abn.getExtProperty("РежимУП").Equals("true", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// К документам организации прикладывается ее собственная доверенность (признак "ДоверНаСвоюНБО",
		/// как в письме): подписант действует как представитель, кем бы он ни был выбран (podpisAbnEntry).
		/// </summary>
		public static bool isAddOwnWarrantNeeded(CourierAbonent abn, CourierRefEntry podpisAbnEntry) {
			return abn.getExtProperty("ДоверНаСвоюНБО").Equals("true", StringComparison.OrdinalIgnoreCase);
		}

		public static String getDirectorFIO(CourierAbonent abn) {
			// The last name is not trimmed, unlike the first and middle names; the outer Trim
			// removes spaces left by empty parts.
			return (abn.getExtProperty("ExtInfo/LastName1") + " " + abn.getExtProperty("ExtInfo/FirstName1").Trim() + " " + abn.getExtProperty("ExtInfo/MiddleName1").Trim()).Trim();
		}

		/// <summary>
		/// Spaces inside the first and middle names become underscores so that each stays one
		/// token.
		/// </summary>
		public static String getDirectorFIOWithUnderscores(CourierAbonent abn) {
			return (abn.getExtProperty("ExtInfo/LastName1") + " " + abn.getExtProperty("ExtInfo/FirstName1").Trim().Replace(" ","_") + " " + abn.getExtProperty("ExtInfo/MiddleName1").Trim().Replace(" ","_")).Trim();
		}


		/// <summary>
		/// Takes the text of the first Cell of each Row as a tax office code.
		/// </summary>
		protected List<string> readTaxCodes(XmlNode node) {
			List<string> taxCodes = new List<string>();
			foreach (XmlNode row in node.SelectNodes("Row")) {
				taxCodes.Add(row.SelectNodes("Cell")[0].InnerText);
			}
			return taxCodes;
		}
	}
}
