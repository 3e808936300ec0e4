using System.Data.Common;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using MelveLin.util;
using MelveLin.DB;

using Courier.NET.engine;

namespace Courier.NET.DB {
	/// <summary>
	/// Компонент базы данных Courier.NET.
	/// </summary>
	public class CourierDB {
		private CourierEngine engine;
		/// <summary>Список ролей из БД</summary>
		private CourierUserRole rolesDAO;
		/// <summary>Список сертификатов ЭП из БД</summary>
		private CourierCert certDAO;

		/// <summary>Компонент для работы с БД Courier.NET.</summary>
		/// <param name="engine">Ссылка на ЯДРО Курьера.</param>
		public CourierDB(CourierEngine engine) {
			this.engine = engine;
			rolesDAO = new CourierUserRole(engine.getDBConnection());
			certDAO = new CourierCert(engine.getDBConnection());
		}


		/// <summary>Получить весь список ролей пользователей из базы данных.</summary>
		/// <returns>Список ролей.</returns>
		public List<CourierUserRole> getAllUserRoles() {
			List<CourierUserRole> roles = new List<CourierUserRole>();
			// Each row gets a new role object on the engine connection; the reader is closed when
			// the list is returned.
			using (DbDataReader rs = rolesDAO.getAll("", "")) {
				while (rs.Read()) {
					CourierUserRole cur = new CourierUserRole(this.engine.getDBConnection());
					cur.read(rs);
					roles.Add(cur);
				}
				return roles;
			}
		}

		/// <summary>Получить список сертификатов ЭП пользователя из базы данных.</summary>
		/// <returns>Список сертификатов.</returns>
		public List<CourierCert> getUserCertificates(int userId) {
			List<CourierCert> certs = new List<CourierCert>();
			// The user id is an int, so putting it straight into the filter yields only a number.
			using (DbDataReader rs = certDAO.getAll("CERT_USER_ID=" + userId, "")) {
				while (rs.Read()) {
					CourierCert c = new CourierCert(this.engine.getDBConnection());
					c.read(rs);
					certs.Add(c);
				}
				return certs;
			}
		}

		/// <summary>Получить количество пользователей, имеющих определенную роль.</summary>
		/// <param name="roleId">ИД роли.</param>
		/// <returns>Количество строк таблицы.</returns>
		public int getRoleUserCount(int roleId) {
			// A new command is created on the shared connection on each call; COUNT(*) returns an
			// int in SQL Server Compact.
			System.Data.Common.DbConnection conn = this.engine.getDBConnection();
			DbCommand command = conn.CreateCommand();
			command.CommandText = "select count(*) from USERS where USER_ROLE_ID = @roleId";
			DBHelper.addWithValue(command, "roleId", roleId);
			return (int)command.ExecuteScalar();
		}
	}
}
