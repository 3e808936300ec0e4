using System;
using System.Data.Common;
using MelveLin.util;
using MelveLin.DB;

using Courier.NET.engine;
using System.Collections.Generic;
using System.IO;

namespace Courier.NET.DB {
	/// <summary>
	/// Описывает вложенный документ в составе СЭД. Основные поля этого класса испонены в соответствии с таблицей [DOC_ATTACHMENTS]:
	/// <list type="table">
	/// <listheader>
	///		<term></term>
	///		<description>Поле и описание</description>
	/// </listheader>
	/// <item>
	///		<term>[ATT_ID]</term>
	///		<description>Первичный ключ в таблице вложенных документов.</description>
	/// </item>
	/// <item>
	///		<term>[ATT_DOC_ID]</term>
	///		<description>Ссылка на идентификатор документа в таблице [DOCUMENTS] (документ-владелец).</description>
	/// </item>
	/// <item>
	///		<term>[ATT_FILENAME]</term>
	///		<description>Наименование файла вложения (включая расширение).</description>
	/// </item>
	/// <item>
	///		<term>[ATT_SIZE]</term>
	///		<description>Размер файла вложения (в байтах).</description>
	/// </item>
	/// <item>
	///		<term>[ATT_GUID]</term>
	///		<description>GUID файла прикрепления.</description>
	/// </item>
	/// </list>
	/// </summary>
	public class CourierAttachment : ACourierDBRecord {
		/// <summary>Название таблицы.</summary>
		public const String TABLE_NAME = "DOC_ATTACHMENTS";
		/// <summary>Получить или установить первичный ключ+.</summary>
		public const String PK = "ATT_ID";

		/// <summary>Поле таблицы для ссылки на документ-владелец.</summary>
		public const String ATT_DOC_ID = "ATT_DOC_ID";
		/// <summary>Поле таблицы для имени файла вложения.</summary>
		public const String ATT_FILENAME = "ATT_FILENAME";
		/// <summary>Поле таблицы для размера файла вложения.</summary>
		public const String ATT_SIZE = "ATT_SIZE";
		/// <summary>Поле таблицы для GUID'а файла вложения.</summary>
		public const String ATT_GUID = "ATT_GUID";
		/// <summary>Поле таблицы для Типа файла вложения.</summary>
		public const String ATT_DOC_TYPE = "ATT_DOC_TYPE";
		/// <summary>Тип файла вложения по умолчанию.</summary>
		public const String DEFAULT_ATT_TYPE = "Вложение";

		/// <summary>Получить или установить ИД владельца документа.</summary>
		public int DocId { get; set; }
		/// <summary>Файл вложения.</summary>
		public String FileName { get; set; }
		/// <summary>ТипФайлаВложения(Печатная форма/Вложение).</summary>
		public String attDocType { get; set; }
		/// <summary>Размер файла вложенного документа.</summary>
		public long Size { get; set; }
		/// <summary>GUID файла вложения.</summary>
		public String GUID { get; set; }
		/// <summary>Конструктор по умолчанию выполняет инстанциирование экземпляра вложенного документа.</summary>
		public CourierAttachment() {
			// Генерируем GUID автоматически
			this.GUID = TextUtils.getGUIDNoDashes();
			// New attachments start with the default type, "Вложение".
			this.attDocType = CourierAttachment.DEFAULT_ATT_TYPE;
		}

		/// <summary>Конструктор выполняет инстанциирование экземпляра вложенного документа.</summary>
		/// <param name="conn">Подключение к БД.</param>
		public CourierAttachment(DbConnection conn) {
			this.connection = conn;
			// Генерируем GUID автоматически
			this.GUID = TextUtils.getGUIDNoDashes();
			this.attDocType = CourierAttachment.DEFAULT_ATT_TYPE;
		}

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
			return generateInsertStatement(ATT_DOC_ID + "," + ATT_FILENAME + "," + ATT_SIZE + ","
					+ ATT_GUID + "," + ATT_DOC_TYPE);
		}
	
		/// <summary>Запрос UPDATE для записей такого класса.</summary>
		public override string getUpdateQuery() {
			return generateUpdateStatement(ATT_DOC_ID + "," + ATT_FILENAME + "," + ATT_SIZE + ","
					+ ATT_GUID + "," + ATT_DOC_TYPE);
		}
	
		/// <summary>Запись Resultset'а данного типа в поля данного объекта.</summary>
		/// <param name="reader">Объект чтения данных из БД.</param>
		public override void read(DbDataReader reader) {
			base.id = (int)reader[PK];
			this.DocId = (int)reader[ATT_DOC_ID];
			this.FileName = reader[ATT_FILENAME].ToString();
			// ATT_SIZE may come back as bigint or int, so the long cast falls back to an int cast.
			try {
				this.Size = (long)reader[ATT_SIZE];
			} catch {
				this.Size = (int)reader[ATT_SIZE];
			}
			this.GUID = reader[ATT_GUID].ToString();
			this.attDocType = reader[ATT_DOC_TYPE].ToString();
		}
	
		/// <summary>Заполнить все параметры команды для создания данной записи в БД.</summary>
		/// <param name="cmd">Команда для работы с БД.</param>
		protected override void fillInsertParameters(DbCommand cmd) {
            DBHelper.addWithValue(cmd, ATT_DOC_ID, this.DocId);
            DBHelper.addWithValue(cmd, ATT_FILENAME, this.FileName);
			DBHelper.addWithValue(cmd, ATT_SIZE, this.Size);
			DBHelper.addWithValue(cmd, ATT_GUID, this.GUID);
			DBHelper.addWithValue(cmd, ATT_DOC_TYPE, this.attDocType);
		}

		/// <summary>Получить байты данного вложения.</summary>
		/// <return>Байты данного вложения.</return>
		public byte[] getFile() {
			ICourierFilestore fstore = CourierEngine.Instance.getFileStore();
			return fstore.readFile(this.DocId, this.FileName, true);
		}

		/// <summary>Сохранить данное вложение в файл с тем же именем в папку tmp и вернуть ИФ файла.</summary>
		public String getFileToTmp() {
			ICourierFilestore fstore = CourierEngine.Instance.getFileStore();
			return fstore.readFileToTmp(this.DocId, this.FileName, true);
		}

		/// <summary>Получить входной поток данного вложения.</summary>
		/// <return>Входной поток данного вложения.</return>
		public Stream getFileStream() {
			ICourierFilestore fstore = CourierEngine.Instance.getFileStore();
			return fstore.readStream(this.DocId, this.FileName, true);
		}

		/// <summary>Удалить вложение (включая файл). Тут заодно удалим и ЭП под ним.</summary>
		public override bool delete() {
			// Удаляем и все ЭП под этим аттачментом, иначе Foreign Key вступит в действие
			DBHelper.execute("DELETE FROM DOC_SIGNATURES WHERE DS_ATT_ID=@param1", Id);
			if (base.delete()) {
				// Также удаляем и сам файл из файловой структуры
				CourierEngine.Instance.Filestore.deleteFile(this.DocId, this.FileName);
				return true;
			}
			return false;
		}

		/// <summary>Вариант добавления вложения без вычисления ID + удаление старого аттачмента, если существует.</summary>
		public override bool insertNoReturns() {
			// Keeps one attachment per document and file name: an earlier one and its signatures
			// are dropped before the insert.
			deleteOldDuplicateAtt();
			return base.insertNoReturns();
		}

		/// <summary>Вариант добавления вложения с вычислением ID + удаление старого аттачмента, если существует.</summary>
		public override int insert() {
			deleteOldDuplicateAtt();
			return base.insert();
		}

		private void deleteOldDuplicateAtt() {
			int n = DBHelper.executeScalar<int>("SELECT COUNT(*) FROM " + TABLE_NAME + " WHERE ATT_DOC_ID=@param1 AND ATT_FILENAME=@param2", this.DocId, this.FileName);
			if (n > 0) {
				// Signatures are deleted before the attachment rows because of the foreign key.
				n = DBHelper.execute("DELETE FROM DOC_SIGNATURES WHERE DS_DOC_ID=@param1 AND DS_ATT_ID IN "
					+ "(SELECT ATT_ID FROM " + CourierAttachment.TABLE_NAME + " WHERE ATT_DOC_ID=@param1 AND ATT_FILENAME=@param2)"
					, this.DocId, this.FileName);
				ComitaLogger.info("Удалено старых ЭП под аттачментом " + this.FileName + ": " + n);
				n = DBHelper.execute("DELETE FROM " + TABLE_NAME + " WHERE ATT_DOC_ID=@param1 AND ATT_FILENAME=@param2", this.DocId, this.FileName);
				ComitaLogger.info("Удалено старых аттачментов с именем " + this.FileName + ": " + n);
			}
		}

		/// <summary>Получить полный список ЭП этого аттачмента.</summary>
		public List<CourierSignature> getSignatures() {
			// Lists the signatures whose DS_ATT_ID is this attachment's Id.
			return getAll<CourierSignature>("DS_ATT_ID=@param1", "", this.Id);
		}

		/// <summary>Вернуть весь объект документа-владельца (напрямую его не связываем для избежания большого objectGraph).</summary>
		public CourierDocument getDocument() {
			// Loads the owning document anew on each call instead of holding a reference.
			CourierDocument doc = new CourierDocument();
			doc.getById(this.DocId);
			return doc;
		}
	}
}
