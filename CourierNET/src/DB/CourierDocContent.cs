using System;
using System.Data.Common;
using System.Xml.Linq;
using MelveLin.util;
using Courier.NET.engine;

namespace Courier.NET.DB {
	/// <summary>
	/// Содержимое документа СЭД.
	/// </summary>
	class CourierDocContent : ACourierDBRecord {
		/// <summary>Название таблицы.</summary>
		public const String TABLE_NAME = "DOC_CONTENT";
		/// <summary>Получить или установить первичный ключ.</summary>
		public const String PK = "DC_ID";
		/// <summary>Поле таблицы для ссылки на документ-владелец.</summary>
		public const String DC_DOC_ID = "DC_DOC_ID";
		/// <summary>Поле таблицы со всем XML-содержимым.</summary>
		public const String DC_XML = "DC_XML";

		/// <value>Получить или установить ID документа-владельца.</value>
		private int docId;
		/// <value>Получить или установить полный XML-текст документа.</value>
		private string xml;

		/// <summary>INSERT-запрос по таблице.</summary>
		protected static string insertQuery;
		/// <summary>UPDATE-запрос по таблице.</summary>
		protected static string updateQuery;

		/// <summary>Конструктор</summary>
		public CourierDocContent(DbConnection connection) : base(connection) {}

		// Методы

		/// <value>Получить или установить ID документа-владельца.</value>
		public int DocId {
			get { return this.docId; }
			set { this.docId = value; }
		}

		/// <value>Получить или установить полный XML-текст документа.</value>
		public String Xml {
			get { return this.xml; }
			set { this.xml = value; }
		}

		/// <summary>Имя таблицы для записей такого класса.</summary>
		public override String getTableName() { return TABLE_NAME; }
	
		/// <summary>Имя первичного ключа. Формат может быть любым: X,A+B,A+B+C, однако, в конце должен быть первичный и уникальный идентификатор.</summary>
		public override string getPKName() { return PK; }
	
		/// <summary>Запрос INSERT для записей такого класса.</summary>
		public override String getInsertQuery() {
			if (insertQuery == null) {
				return generateInsertStatement(DC_DOC_ID +"," +DC_XML);
			}
			return insertQuery;
		}
	
		/// <summary>Запрос UPDATE для записей такого класса.</summary>
		public override String getUpdateQuery() {
			if (updateQuery == null) {
				return generateUpdateStatement(DC_DOC_ID + "," + DC_XML);
			}
			return updateQuery;
		}
	
		/// <summary>Запись Resultset'а данного типа в поля данного объекта.</summary>
		/// <param name="reader">Объект чтения данных из БД.</param>
		public override void read(DbDataReader reader) {
			this.id = (int) reader[PK];
			this.docId = (int) reader[DC_DOC_ID];
			// A NULL DC_XML fails this cast.
			this.xml = (String) reader[DC_XML];
		}
	
		/// <summary>Заполнить все параметры команды для создания данной записи в БД.</summary>
		/// <param name="cmd">Команда для работы с БД.</param>
		protected override void fillInsertParameters(DbCommand cmd) {
			DBHelper.addWithValue(cmd, DC_DOC_ID, this.docId);
			DBHelper.addWithValue(cmd, DC_XML, this.xml);
		}

		/// <summary>
		/// Lets the caller set the primary key directly, for example to update an existing row
		/// without reading it first.
		/// </summary>
		public void setId(int id) {
			this.id = id;
		}
	}
}
