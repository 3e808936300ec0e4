using System;
using System.Data;
using System.Data.Common;
using System.Security.Cryptography.X509Certificates;
using MelveLin.util;
using MelveLin.DB;

using Courier.NET.engine;

namespace Courier.NET.DB {
	/// <summary>
	/// Описывает сертификат ЭП в таблице [CERTIFICATES]:
	/// <list type="table">
	/// <listheader>
	///		<term></term>
	///		<description>Поле и описание</description>
	/// </listheader>
	/// <item>
	///		<term>[CERT_ID]</term>
	///		<description>Первичный ключ таблицы сертификатов ЭП.</description>
	/// </item>
	/// <item>
	///		<term>[CERT_USER_ID]</term>
	///		<description>Ссылка на последнего модифицировавщего данную запись человека в таблице пользователей.</description>
	/// </item>
	/// <item>
	///		<term>[CERT_SIGN_STAMP]</term>
	///		<description>Отпечаток сертификата (Thumbprint, для поиска в VIPNet CSP).</description>
	/// </item>
	/// <item>
	///		<term>[CERT_CRYPT_FLAG]</term>
	///		<description>Флаг сертификата, используемого для зашифровки.</description>
	/// </item>
	/// <item>
	///		<term>[CERT_SIGN_RIGHTS]</term>
	///		<description>Права сертификата (битовая маска, напр.AllRights | CommitRights | ImmediateRights | OnSpotRights).</description>
	/// </item>
	/// <item>
	///		<term>[CERT_SIGN_FIO]</term>
	///		<description>Имя владельца сертификата.</description>
	/// </item>
	/// <item>
	///		<term>[CERT_START_DATE]</term>
	///		<description>Начало срока действия сертификата.</description>
	/// </item>
	/// <item>
	///		<term>[CERT_END_DATE]</term>
	///		<description>Окончание срока действия сертификата.</description>
	/// </item>
	/// <item>
	///		<term>[CERT_REVOKE_DATE]</term>
	///		<description>Дата отзыва сертификата.</description>
	/// </item>
	/// </list>
	/// </summary>
	public class CourierCert : ACourierDBRecord {
		/// <summary>Название таблицы.</summary>
		public const String TABLE_NAME = "CERTIFICATES";
		/// <summary>Получить или установить первичный ключ.</summary>
		public const String PK = "CERT_ID";

		/// <summary>Поле таблицы для ссылки на идентификатор пользователя, последним модифицировавшего запись.</summary>
		public const String CERT_USER_ID = "CERT_USER_ID";
		/// <summary>Поле таблицы для отпечатка сертификата (thumbprint).</summary>
		public const String CERT_SIGN_STAMP = "CERT_SIGN_STAMP";
		/// <summary>Поле таблицы для флага сертификата, используемого для зашифровки сообщений.</summary>
		public const String CERT_CRYPT_FLAG = "CERT_CRYPT_FLAG";
		/// <summary>Поле таблицы для прав сертификата (битовая маска).</summary>
		public const String CERT_SIGN_RIGHTS = "CERT_SIGN_RIGHTS";
		/// <summary>Поле таблицы для ФИО владельца сертификата.</summary>
		public const String CERT_SIGN_FIO = "CERT_SIGN_FIO";
		/// <summary>Поле таблицы для даты начала действия сертификата.</summary>
		public const String CERT_START_DATE = "CERT_START_DATE";
		/// <summary>Поле таблицы для даты окончания действия сертификата.</summary>
		public const String CERT_END_DATE = "CERT_END_DATE";
		/// <summary>Поле таблицы для организации владельца сертификата.</summary>
		public const String CERT_COMPANY = "CERT_COMPANY";
		/// <summary>Поле таблицы для почты владельца сертификата.</summary>
		public const String CERT_EMAIL = "CERT_EMAIL";
		/// <summary>Поле таблицы для должности владельца сертификата.</summary>
		public const String CERT_POSITION = "CERT_POSITION";
		/// <summary>Поле таблицы для самого сертификата в двоичном формате.</summary>
		public const String CERT_FILE = "CERT_FILE";
		/// <summary>Поле таблицы для даты отзыва сертификата.</summary>
		public const String CERT_REVOKE_DATE = "CERT_REVOKE_DATE";

		/// <value>Получить или установить идентификатор пользователя, последним модифицировавшего запись</value>
		private int userId;
		/// <value>Получить или установить отпечаток сертификата (thumbprint).</value>
		private string thumbprint;
		/// <value>Получить или установить флаг сертификата, используемого для зашифровки сообщений.</value>
		private bool isForEncryption;
		/// <value>Получить или установить права сертификата (битовая маска).</value>
		private int signRights;
		/// <value>Получить или установить ФИО владельца сертификата.</value>
		private string ownerFIO;
		/// <value>Получить или установить организацию владельца сертификата.</value>
		private string ownerCompany;
		/// <value>Получить или установить почту владельца сертификата.</value>
		private string ownerEmail;
		/// <value>Получить или установить должность владельца сертификата.</value>
		private string ownerPosition;
		/// <value>Получить или установить дату начала действия сертификата.</value>
		private DateTime? startDate;
		/// <value>Получить или установить дату окончания действия сертификата.</value>
		private DateTime? endDate;
		/// <value>Получить или установить дату отзыва сертификата. Если дата  определена - сертификат считается отозванным.</value>
		private DateTime? revokeDate;
		/// <value>Получить или установить сертификат в двоичном представлении.</value>
		private byte[] certFile;

		/// <summary>INSERT-запрос по таблице.</summary>
		protected static string insertQuery;
		/// <summary>UPDATE-запрос по таблице.</summary>
		protected static string updateQuery;

		/// <summary>Конструктор по умолчанию для сертификата.</summary>
		public CourierCert(DbConnection connection) : base(connection) {
		}


		/// <summary>Конструктор по умолчанию для сертификата.</summary>
		public CourierCert() {
		}

		#region Properties
		
		/// <value>Получить или установить идентификатор пользователя, последним модифицировавшего запись</value>
		public int UserId {
			get { return this.userId; }
			set { this.userId = value; }
		}

		/// <value>Получить или установить отпечаток сертификата (thumbprint).</value>
		public string Thumbprint {
			get { return this.thumbprint; }
			set { this.thumbprint = value; }
		}

		/// <value>Получить или установить флаг сертификата, используемого для зашифровки сообщений.</value>
		public bool IsForEncryption {
			get { return this.isForEncryption; }
			set { this.isForEncryption = value; }
		}

		/// <value>Получить или установить права сертификата (битовая маска).</value>
		public int SignRights {
			get { return this.signRights; }
			set { this.signRights = value; }
		}

		/// <value>Получить или установить ФИО владельца сертификата.</value>
		public string OwnerFIO {
			get { return this.ownerFIO; }
			set { this.ownerFIO = value; }
		}

		/// <value>Получить или установить организацию владельца сертификата.</value>
		public string OwnerCompany {
			get { return this.ownerCompany; }
			set { this.ownerCompany = value; }
		}

		/// <value>Получить или установить почту владельца сертификата.</value>
		public string OwnerEmail {
			get { return this.ownerEmail; }
			set { this.ownerEmail = value; }
		}

		/// <value>Получить или установить должность владельца сертификата.</value>
		public string OwnerPosition {
			get { return this.ownerPosition; }
			set { this.ownerPosition = value; }
		}

		/// <value>Получить или установить дату начала действия сертификата.</value>
		public DateTime? StartDate {
			get { return this.startDate; }
			set { this.startDate = value; }
		}

		/// <value>Получить или установить дату окончания действия сертификата.</value>
		public DateTime? EndDate {
			get { return this.endDate; }
			set { this.endDate = value; }
		}

		/// <value>Получить флаг, является ли сертификат отозванным.</value>
		public bool IsRevoked {
			get {
				// A revoke date in the future does not count yet; the certificate is revoked only
				// once that moment has passed.
				if (this.revokeDate.HasValue)
					return this.revokeDate.Value.CompareTo(DateTime.Now) <= 0;
				else
					return false;
			}
		}

		/// <value>Получить или установить дату отзыва сертификата. Если дата  определена - сертификат считается отозванным.</value>
		public DateTime? RevokeDate {
			get { return this.revokeDate; }
			set { this.revokeDate = value; }
		}

		/// <value>Получить или установить сертификат в двоичном представлении.</value>
		public byte[] CertFile {
			get { return this.certFile; }
			set { this.certFile = value; }
		}

		#endregion


		#region Database procedures

		/// <summary>Имя таблицы для записей такого класса.</summary>
		public override String getTableName() {
			return TABLE_NAME;
		}
	
		/// <summary>Имя первичного ключа. Формат может быть любым: X,A+B,A+B+C, однако, в конце должен быть первичный и уникальный идентификатор.</summary>
		public override string getPKName() {
			return PK;
		}

		/// <summary>Запрос INSERT для записей такого класса.</summary>
		public override String getInsertQuery() {
			if (insertQuery == null) {
				return generateInsertStatement(CERT_USER_ID + "," + CERT_SIGN_STAMP + "," + CERT_CRYPT_FLAG + "," + CERT_SIGN_RIGHTS + "," + CERT_SIGN_FIO + "," + CERT_START_DATE + "," + CERT_END_DATE + "," + CERT_COMPANY + "," + CERT_EMAIL + "," + CERT_POSITION + "," + CERT_FILE + "," + CERT_REVOKE_DATE);
			}
			return insertQuery;
		}

		/// <summary>Запрос UPDATE для записей такого класса.</summary>
		public override String getUpdateQuery() {
			if (updateQuery == null) {
				return generateUpdateStatement(CERT_USER_ID + "," + CERT_SIGN_STAMP + "," + CERT_CRYPT_FLAG + "," + CERT_SIGN_RIGHTS + "," + CERT_SIGN_FIO + "," + CERT_START_DATE + "," + CERT_END_DATE + "," + CERT_COMPANY + "," + CERT_EMAIL + "," + CERT_POSITION + "," + CERT_FILE + "," + CERT_REVOKE_DATE);
			}
			return updateQuery;
		}

		/// <summary>Запись Resultset'а данного типа в поля данного объекта.</summary>
		/// <param name="reader">Объект чтения данных из БД.</param>
		public override void read(DbDataReader reader) {
            this.dbFields = new System.Collections.Generic.Dictionary<String, object>();
            System.Collections.Generic.Dictionary<String, object> fields = (System.Collections.Generic.Dictionary<String, object>) this.dbFields;
            this.recordToHashMap(reader, fields);

			base.id = (int) reader[PK];
			// A NULL user id depends on getNullableIntValue; the int cast expects a value.
			this.userId = (int) this.getNullableIntValue(fields, CERT_USER_ID);
			this.thumbprint = this.getNullableStrValue(fields, CERT_SIGN_STAMP);
			this.isForEncryption = (Boolean) fields[CERT_CRYPT_FLAG];
			this.signRights = (int) fields[CERT_SIGN_RIGHTS];
			this.ownerFIO = this.getNullableStrValue(fields, CERT_SIGN_FIO);
			// Start and end dates are cast without a null check, so a NULL in either throws.
			this.startDate = new DateTime?((DateTime) fields[CERT_START_DATE]);
			this.endDate = new DateTime?((DateTime) fields[CERT_END_DATE]);
			this.ownerCompany = this.getNullableStrValue(fields, CERT_COMPANY);
			this.ownerEmail = this.getNullableStrValue(fields, CERT_EMAIL);
			this.ownerPosition = this.getNullableStrValue(fields, CERT_POSITION);

			// Прочитаем сертификат целиком!
			byte[] buffer = new byte[16384];
			int fieldId = reader.GetOrdinal(CERT_FILE);
			this.certFile = null;
			if (!reader.IsDBNull(fieldId)) {
				long ln = reader.GetBytes(fieldId, 0, buffer, 0, 16384);
				this.certFile = new byte[ln];
				Array.Copy(buffer, this.certFile, ln);
			}
			this.revokeDate = this.getNullableDateTimeValue(reader, CERT_REVOKE_DATE);
		}

		/// <summary>Заполнить все параметры команды для создания данной записи в БД.</summary>
		/// <param name="cmd">Команда для работы с БД.</param>
		protected override void fillInsertParameters(System.Data.Common.DbCommand cmd) {
			DBHelper.addWithValue(cmd, CERT_USER_ID, this.userId);
			DBHelper.addWithValue(cmd, CERT_SIGN_STAMP, this.thumbprint);
			DBHelper.addWithValue(cmd, CERT_CRYPT_FLAG, this.isForEncryption);
			DBHelper.addWithValue(cmd, CERT_SIGN_RIGHTS, this.signRights);
			DBHelper.addWithValue(cmd, CERT_SIGN_FIO, this.ownerFIO);
			DBHelper.addWithValue(cmd, CERT_START_DATE, this.startDate);
			DBHelper.addWithValue(cmd, CERT_END_DATE, this.endDate);
			DBHelper.addWithValue(cmd, CERT_COMPANY, this.ownerCompany);
			DBHelper.addWithValue(cmd, CERT_EMAIL, this.ownerEmail);
			DBHelper.addWithValue(cmd, CERT_POSITION, this.ownerPosition);
			DBHelper.addWithValue(cmd, CERT_FILE, this.certFile);
			// A null revoke date is written explicitly as DBNull.
			if (this.revokeDate != null) {
				DBHelper.addWithValue(cmd, CERT_REVOKE_DATE, this.revokeDate);
			} else {
				DBHelper.addWithValue(cmd, CERT_REVOKE_DATE, DBNull.Value);
			}
		}

		#endregion

	}
}
