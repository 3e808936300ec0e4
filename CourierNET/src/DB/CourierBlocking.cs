using System;
using System.Data.Common;
using MelveLin.DB;
using MelveLin.util;

namespace Courier.NET.DB {
	/// <summary>
	/// Описывает блокировку документа в таблице [DOC_BLOCKINGS]:
	/// <list type="table">
	/// <listheader>
	///		<term></term>
	///		<description>Поле и описание</description>
	/// </listheader>
	/// <item>
	///		<term>[BLK_ID]</term>
	///		<description>Первичный ключ блокстанции.</description>
	/// </item>
	/// <item>
	///		<term>[BLK_DOC_ID]</term>
	///		<description>Ссылка на идентификатор документа в таблице [DOCUMENTS].</description>
	/// </item>
	/// <item>
	///		<term>[BLK_USER_ID]</term>
	///		<description>Ссылка на идентификатор пользователя в таблице [USERS].</description>
	/// </item>
	/// <item>
	///		<term>[BLK_TIME]</term>
	///		<description>Время создания данной блокстанции.</description>
	/// </item>
	/// <item>
	///		<term>[BLK_OPERATION]</term>
	///		<description>Действие оператора над документом (блокстанция), длиной не более 64 символов.</description>
	/// </item>
	/// </list>
	/// </summary>
	public class CourierBlocking : ACourierDBRecord, IGenericDocBlocking {
		/// <summary>Название таблицы.</summary>
		public const String TABLE_NAME = "DOC_BLOCKINGS";
		/// <summary>Получить или установить первичный ключ.</summary>
		public const String PK = "BLK_ID";

		/// <summary>Поле таблицы для ссылки на идентификатор документа.</summary>
		public const String BLK_DOC_ID = "BLK_DOC_ID";
		/// <summary>Поле таблицы для ссылки на идентификатор пользователя.</summary>
		public const String BLK_USER_ID = "BLK_USER_ID";
		/// <summary>Поле таблицы для времени блокстанции.</summary>
		public const String BLK_TIME = "BLK_TIME";
		/// <summary>Поле таблицы для действия по блокстанции.</summary>
		public const String BLK_OPERATION = "BLK_OPERATION";

		/// <summary>INSERT-запрос по таблице.</summary>
		protected static String insertQuery;
		/// <summary>UPDATE-запрос по таблице.</summary>
		protected static String updateQuery;

		/// <summary>Конструктор по умолчанию для блокировки документа.</summary>
		public CourierBlocking(DbConnection connection) : base(connection) {
		}

		/// <summary>Конструктор по умолчанию для блокировки документа.</summary>
		public CourierBlocking() {
		}

		#region Совместимость с IGenericDocBlocking

		/// <value>Получить ИД блокстанции</value>
		public int Id { get { return (int) base.id; } set { base.id = value; } }
		/// <value>Получить ИД документа</value>
		public int docId { get; set; }
		/// <value>Получить ИД пользователя, заблокировавшего документ</value>
		public int userId { get; set; }
		/// <value>Получить логин пользователя, заблокировавшего документ</value>
		public String userLogin { get; set; }
		/// <value>Получить имя пользователя, заблокировавшего документ</value>
		public String userName { get; set; }
		/// <value>Получить время, в которое был заблокирован документ</value>
		public DateTime time { get; set; }
		/// <value>Получить последнюю операцию над документом</value>
		public String operation { get; set; }


		#endregion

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
			// insertQuery is never assigned here, so the statement is generated on every call.
			if (insertQuery == null) {
				return generateInsertStatement(BLK_DOC_ID + "," + BLK_USER_ID + "," + BLK_TIME + "," + BLK_OPERATION);
			}
			return insertQuery;
		}

		/// <summary>Запрос UPDATE для записей такого класса.</summary>
		public override String getUpdateQuery() {
			if (updateQuery == null) {
				return generateUpdateStatement(BLK_DOC_ID + "," + BLK_USER_ID + "," + BLK_TIME + "," + BLK_OPERATION);
			}
			return updateQuery;
		}

		/// <summary>Запись Resultset'а данного типа в поля данного объекта.</summary>
		/// <param name="reader">Объект чтения данных из БД.</param>
		public override void read(DbDataReader reader) {
            // Copies the row into dbFields before the typed fields are read from it.
            this.dbFields = new System.Collections.Generic.Dictionary<String, object>();
            this.recordToHashMap(reader, (System.Collections.Generic.Dictionary<String, object>) this.dbFields);

			base.id = (int) reader[PK];
			this.docId = (int) ((System.Collections.Generic.Dictionary<String, object>) this.dbFields)[BLK_DOC_ID];
			this.userId = (int) ((System.Collections.Generic.Dictionary<String, object>) this.dbFields)[BLK_USER_ID];
			// BLK_TIME and BLK_OPERATION are cast directly, so a NULL in either column throws.
			this.time = (DateTime) ((System.Collections.Generic.Dictionary<String, object>) this.dbFields)[BLK_TIME];
			this.operation = (String) ((System.Collections.Generic.Dictionary<String, object>) this.dbFields)[BLK_OPERATION];

			// Т.к. нас интересуют свойства пользователя - позаботимся
			CourierUser u = CourierUser.get<CourierUser>("USER_ID=@param1", this.userId);
			this.userLogin = u.login;
			this.userName = u.name;
		}

		/// <summary>Заполнить все параметры команды для создания данной записи в БД.</summary>
		/// <param name="cmd">Команда для работы с БД.</param>
		protected override void fillInsertParameters(DbCommand cmd) {
			DBHelper.addWithValue(cmd, BLK_DOC_ID, this.docId);
			DBHelper.addWithValue(cmd, BLK_USER_ID, this.userId);
			DBHelper.addWithValue(cmd, BLK_TIME, this.time);
			DBHelper.addWithValue(cmd, BLK_OPERATION, this.operation);
		}
	}
}
