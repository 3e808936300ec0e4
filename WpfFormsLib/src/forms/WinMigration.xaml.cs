/*
 * Copies the data of the current database into a newly created SQL Server database, then points
 * the program's saved connection string at it; the user enters the server, login, password and
 * database name. startMigration_Click checks the connection, creates the database, and runs
 * migration.sql from the program folder to build the structure. It then calls transferTable for
 * four tables in a fixed order. transferTable streams each source table row by row into the target
 * with identity values kept, adding a USER row per ABONENT row and a FILESTORE row per non-deleted
 * HISTORY row. All work runs on the UI thread and reports into logBox and pb1.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using CommonLib.SQL;
using CommonLib.util;
using CommonWpfLib;
using WpfFormsLib.classes.nabivalka;
using System.Windows.Threading;
using System.Xml;
using WpfFormsLib.classes;

namespace WpfFormsLib.forms {
	/// <summary>миграция данных из текущей базы imhp в ту что выберет пользователь</summary>
	public partial class WinMigration : Window {
		// подключение к базе, из которой перетаскиваем (исходная)
		public WinMigration(DinamicSQLGeneric sqlLocal1) {
			InitializeComponent();
			Title += " (" + engineLib.getProgName().Trim() + ")";
			// Source connection; transferTable reads every table through it.
			sqlLocal = sqlLocal1;

			if (Environment.MachineName.ToLower() == "devstation") {
				tbPass.Password = "PASSWORD_PLACEHOLDER";
			}
		}
		DinamicSQLGeneric sqlLocal = null;
		/// <summary>
		/// Created in startMigration_Click before the first transferTable call, which builds its
		/// target commands through it, so it is null until then.
		/// </summary>
		CourierMSSQLDBAdapter adapter = null;

		/// <summary> имя базы в квадратных скобках для подстановки в SQL </summary>
		static string quoteName(string name) {
			// Trims, doubles every closing bracket and wraps the result in brackets, so " my]db "
			// becomes [my]]db]; null gives [].
			return "[" + (name ?? "").Trim().Replace("]", "]]") + "]";
		}

		/// <summary> строка подключения без пароля - для журнала </summary>
		static string hidePassword(string connStr) {
			try {
				// Parses the string into key/value pairs; builder keys match case-insensitively,
				// so Password or PWD spelled in any case also get the value ***.
				var builder = new System.Data.Common.DbConnectionStringBuilder();
				builder.ConnectionString = connStr;
				foreach (string key in new[] { "password", "pwd" }) {
					if (builder.ContainsKey(key)) builder[key] = "***";
				}
				return builder.ConnectionString;
			} catch (ArgumentException) {
				// A string the builder cannot parse is logged as empty, so nothing from it reaches
				// the log.
				return "";
			}
		}

		/// <summary> запуск переноса данных </summary>
		void startMigration_Click(object sender, RoutedEventArgs e) {
			// The script is looked up in the sql folder under the program's path; without it
			// nothing is created or changed.
			string pathUtils = engineLib.getFull_CU_pathOnly() + "\\sql\\migration.sql";
			if (!File.Exists(pathUtils)) {
				engineLib.tell("Не найден файл " + pathUtils);
				return;
			}
			string sqlUtils = File.ReadAllText(pathUtils, System.Text.Encoding.UTF8);
			// Every ###base_name### token in the script is replaced by the trimmed database name
			// before the script runs.
			sqlUtils = sqlUtils.Replace("###base_name###", tbDBname.Text.Trim());


			DinamicSQLGeneric sqlMigrateTarget = null;
			// tbServer must hold the server part of a connection string; the login and password
			// are appended to it as user id and password keys.
			string connString = tbServer.Text + String.Format(";user id={0}; password={1}", tbLogin.Text, tbPass.Password);
			sqlMigrateTarget = new DinamicSQLGeneric(connString);  // подключение к той базе, которую создаем (заполняем)
			try {
				// Disabled for the whole run and re-enabled only in the catch, so a finished
				// migration cannot be started again from this window.
				btnStart.IsEnabled = false;
				logBox.AppendText("Проверка соединения...\r\n");
				sqlMigrateTarget.testConnection();
				logBox.AppendText("ОК.\r\n");

				logBox.AppendText("Создаем базу...\r\n");
				// The name is bracket-quoted by quoteName; the collation is fixed to
				// Cyrillic_General_CI_AS.
				string sql1 = "create database " + quoteName(tbDBname.Text) + " COLLATE Cyrillic_General_CI_AS";
				int rows = sqlMigrateTarget.ExecuteNonQuery(sql1);
				logBox.AppendText("ОК.\r\n");

				logBox.AppendText("Инициализируем структуру данных...\r\n");
				rows = sqlMigrateTarget.ExecuteNonQuery(sqlUtils);
				logBox.AppendText("Структура данных инициализирована.\r\n");

				
				// Must exist before the transfers, because transferTable and createUser build
				// their target commands through it.
				adapter = new CourierMSSQLDBAdapter();

				// Tables move one after another in this order, each completely before the next;
				// the second argument is the column the source rows are sorted by. An error in any
				// table stops the run, and the tables already copied stay in the new database.
				transferTable("ABONENT", "ABN_ID", sqlMigrateTarget);
				transferTable("FORM", "FORM_ID", sqlMigrateTarget);
				transferTable("HISTORY", "FH_ID", sqlMigrateTarget);
				transferTable("LASTCORR", "CORR_ID", sqlMigrateTarget);

				pb1.Value = 0;
				pb1.Maximum = 100;
				
				// The previous connection string is logged with its password masked by
				// hidePassword.
				engineLib.log("миграция успешно завершена. старая строка подключения: " + hidePassword(engineLib.ConnStr));

				// теперь далаем подменю строки подключения
				engineLib.ConnStr = tbServer.Text + ";Initial Catalog=" + tbDBname.Text;
				engineLib.settHelper.save();

				logBox.AppendText("Миграция успешно завершена.");
				engineLib.tell("Миграция успешно завершена. Перезапустите программу и авторизуйтесь под учетной записью администратора");
			} catch (Exception exc) {
				// Re-enables the start button and passes the exception to engineLib.runEx; the
				// database and any rows created so far are left as they are.
				btnStart.IsEnabled = true;
				engineLib.runEx(exc);
			}
		}

		/// <summary> создаем первичного пользователя (abn_id он же usr_id) - admin </summary>
		public static void createUser(CourierMSSQLDBAdapter adapter, System.Data.Common.DbConnection connBig, int abn_id, string lo) {
			// A null adapter is replaced by a fresh one. The new USER row gets role id 1, the
			// given ABONENT id, the given login and a fixed display name; the connection is opened
			// if closed and left open.
			if (adapter == null) adapter = new CourierMSSQLDBAdapter();
			System.Data.Common.DbCommand sqlCreateAdmin = adapter.createCommand(connBig, "INSERT INTO [USER] (usr_name, usr_abn_id, usr_role_id,usr_login) VALUES (@name, @abnid, @roleid, @login)");
			adapter.addParameter(sqlCreateAdmin, "name", "Первичный пользователь");
			adapter.addParameter(sqlCreateAdmin, "abnid", abn_id);
			adapter.addParameter(sqlCreateAdmin, "roleid", 1);
			adapter.addParameter(sqlCreateAdmin, "login", lo);
			if (sqlCreateAdmin.Connection.State == ConnectionState.Closed) sqlCreateAdmin.Connection.Open();
			sqlCreateAdmin.ExecuteNonQuery();
		}

		/// <summary>
		/// транспортировка таблицы
		/// </summary>
		/// <param name="order">поле по которому сортировать исходный набор - обязательно</param>
		/// <param name="sqlMigrateTarget1">сквл объект, в который нужно где и что вставить</param>
		private void transferTable(string tableName, string order, DinamicSQLGeneric sqlMigrateTarget1) {
			// Holds the first-column value of the latest row where that value was an int, 0 if
			// none; the final catch reports it to show where the transfer stopped.
			int lastId = 0;
			try {
				logBox.AppendText("Переносим таблицу " + tableName + "...\r\n");
				// The row count goes through DBUtils, set up on the source connection string; the
				// rows themselves are read through sqlLocal's connection.
				DBUtils.InitFactory(0);
				DBUtils.ConnectionString = sqlLocal.getConnStr();
				int rows1 = DBUtils.executeScalar<int>("select count(*) from " + tableName);
				System.Data.Common.DbConnection connSmall = sqlLocal.getConnection();
				if (connSmall.State == ConnectionState.Closed) connSmall.Open();
				var cmd = DBUtils.createCommand("SELECT * FROM " + tableName + " order by " + order, connSmall);
				System.Data.Common.DbDataReader smallDbReader = cmd.ExecuteReader();
				ArrayList columnNames = new ArrayList();
				string fieldsStr = "";
				string fieldSQLStr = "";
				int rowCount = 0;
				// Builds the column list and the matching parameter list from the reader's
				// columns, e.g. ABN_ID and ABN_NAME give "ABN_ID,ABN_NAME," and
				// "@ABN_ID,@ABN_NAME,"; the trailing comma is cut off below.
				for (int ki = 0; ki < smallDbReader.FieldCount; ki++) {
					columnNames.Add(smallDbReader.GetName(ki));
					fieldsStr += smallDbReader.GetName(ki) + ",";
					fieldSQLStr += "@" + smallDbReader.GetName(ki) + ",";
				}
				// One command switches to the target database, allows explicit identity values,
				// inserts one row and turns identity insert off again, so source IDs are kept.
				string sqlInsert = "use " + quoteName(tbDBname.Text) + "; SET IDENTITY_INSERT " + tableName + " ON;INSERT INTO " + tableName +
				                   " (" + fieldsStr.Substring(0, fieldsStr.Length - 1) + ") VALUES (" + fieldSQLStr.Substring(0, fieldSQLStr.Length - 1) + 
				                   ");SET IDENTITY_INSERT " + tableName + " OFF";
				System.Data.Common.DbConnection connBig = sqlMigrateTarget1.getConnection();
				System.Data.Common.DbCommand insertCmd = adapter.createCommand(connBig, sqlInsert);
				if (insertCmd.Connection.State == ConnectionState.Closed) insertCmd.Connection.Open();
				
				pb1.Minimum = 0;
				pb1.Value = 0;
				// With n source rows the bar runs from 0 to n-1.
				pb1.Maximum = (double) (rows1 - 1);

				// Holds a single root element; setting its InnerXml only tests whether an XML
				// column parses.
				XmlDocument xmlCheck = new XmlDocument();
				XmlElement xmlRoot = xmlCheck.CreateElement("root");
				xmlCheck.AppendChild(xmlRoot);

				while (smallDbReader.Read()) {
					// The same command serves every row, so the previous row's parameters are
					// removed first.
					insertCmd.Parameters.Clear();
					foreach (string fieldName in columnNames) {
						string fname = fieldName.ToUpper();
						// The parent link is always written as NULL, whatever the source row
						// holds.
						if (fname.Equals("ABN_PARENT_ABN_ID")) {
							adapter.addParameter(insertCmd, fieldName, DBNull.Value );
							continue;
						}
						// For XML columns holding a string, text up to and including the first
						// "?>" found after position 0 is dropped, e.g. "<?xml version='1.0'?><a/>"
						// becomes "<a/>". If the rest does not parse as content of the root
						// element, NULL is written and the error is logged with the ID from the
						// column named by the prefix plus _ID, e.g. DC_ID for DC_XML.
						if ((fname.Equals("DC_XML") || fname.Equals("ABN_EXT_INFO")) && smallDbReader[fieldName] is string) {
							string xstr = smallDbReader[fieldName] as string;
							int i = xstr.IndexOf("?>");
							if (i > 0) xstr = xstr.Substring(i + 2);
							try {
								xmlRoot.InnerXml = xstr;
								adapter.addParameter(insertCmd, fieldName, xstr);
							} catch (Exception e) {
								adapter.addParameter(insertCmd, fieldName, DBNull.Value);
								string[] fn = fname.Split("_".ToArray());
								logBox.AppendText("Не удалось разобрать XML для ID=" + smallDbReader[fn[0] + "_ID"]?.ToString() + ": " + e.Message);
							}
							continue;
						}

						adapter.addParameter(insertCmd, fieldName, smallDbReader[fieldName]);
						try {
							// Only the first column's value is remembered, and only when it
							// unboxes to int; any other value is ignored.
							if (fieldName.Equals(smallDbReader.GetName(0), StringComparison.OrdinalIgnoreCase)) lastId = (int)smallDbReader[fieldName];
						} catch { }
					}
					// добавлен парметр из набора
					try {
						insertCmd.ExecuteNonQuery();
					} catch (Exception e) {
						// Wrapped and rethrown, which ends this table and, through the outer
						// catch, the whole migration.
						throw new Exception("Ошибка переноса строки данных", e);
					}

					if (tableName == "ABONENT") {
						// создаем первичного пользователя, который одновременно и администратор
						object objabnid = insertCmd.Parameters["ABN_ID"].Value;
						int abnid = (int)objabnid;
						createUser(adapter, connBig, abnid, tbLogin.Text.Trim());
					}

					// после вставки строки из формы в целевую базу пробуем перегнать в базу родных бинарных данных
					// проверить наличие прикрепленного блоба, подготовить и сделать сразу инсерт
					if (tableName.ToUpper() == "HISTORY") {
						object fh_form_code = smallDbReader["FH_FORM_CODE"];
						object ddel = smallDbReader["FH_DATE_DELETE"];

						// Rows with a non-null FH_DATE_DELETE are skipped. FH_FORM_CODE must parse
						// as int; it is the code looked up in the file store and the FS_ID of the
						// new FILESTORE row, and the row's size is the byte length of the archived
						// content.
						if (ddel == null || ddel is DBNull) {  // пока только неудаленный отчет конвертируем
							int codeint = int.Parse(fh_form_code.ToString());
							string path = FilestoreHelper.getFileByCode1(codeint);
							if (path == null) {
								// A missing file is only logged; the HISTORY row itself stays
								// migrated.
								logBox.AppendText("Не найден файл в файловом хранилище с кодом " + codeint + "\r\n");
							} else {
								byte[] bt = FormInfo.getArhivedBlob(path);
								System.Data.Common.DbCommand bigCmd = adapter.createCommand(connBig, "use " + quoteName(tbDBname.Text) + "; SET IDENTITY_INSERT FILESTORE ON;INSERT INTO FILESTORE (FS_ID, FS_BODY, FS_SIZE) VALUES (@id, @content, @size);SET IDENTITY_INSERT FILESTORE OFF;");
								adapter.addParameter(bigCmd, "id", codeint);
								adapter.addParameter(bigCmd, "content", bt);
								adapter.addParameter(bigCmd, "size", bt.Length);
								bigCmd.ExecuteNonQuery();
							}
						}
					}

					rowCount++;
					if (rowCount < pb1.Maximum) pb1.Value = rowCount;
					// Runs the dispatcher queue down to Background priority with an empty
					// delegate, so the log and progress bar repaint while this loop holds the UI
					// thread.
					this.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
				}
				smallDbReader.Close();
				if (connSmall.State == ConnectionState.Open) connSmall.Close();
				logBox.AppendText("Перенесено " + rowCount + " записей\r\n");
			} catch (Exception exc) {
				// не удалось перенести текущую строку - инфо о проблемных строках
				string msg = "Ошибка переноса таблицы " + tableName + " строка ID=" + lastId + ": " + exc.Message;
				logBox.AppendText(msg);
				throw new Exception(msg, exc);
			}
		}

		/// <summary> обертка для параметра команды SQL - ее необходимо будет перепроопределить для других субд</summary>
		public class CourierMSSQLDBAdapter {  // здесь создаются команды - их будем исключать для других субд
			/// <summary>
			/// Zero, the starting value, keeps SqlCommand's own default timeout; only positive
			/// values override it.
			/// </summary>
			public int CommandTimeout = 0;
			public System.Data.Common.DbCommand createCommand(System.Data.Common.DbConnection conn, string query) {
				var sqc = new System.Data.SqlClient.SqlCommand(query, conn as System.Data.SqlClient.SqlConnection);
				if (this.CommandTimeout > 0) sqc.CommandTimeout = this.CommandTimeout;
				return sqc;
			}

			/// <summary>
			/// Parameters are added by value, so SqlClient infers the SQL type from the .NET value,
			/// e.g. byte[] for the file body.
			/// </summary>
			public void addParameter(System.Data.Common.DbCommand cmd, string name, object value) {
				(cmd as System.Data.SqlClient.SqlCommand).Parameters.AddWithValue(name, value);
			}
		}
	}
}
