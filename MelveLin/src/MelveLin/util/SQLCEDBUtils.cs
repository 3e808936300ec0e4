/*
 * Maintenance of the SQL Server Compact database file named by DbName: verification, reading its
 * format version from the file header, upgrading 3.5 files to 4.0, compacting, two-stage repair
 * and zipped backups in the backup folder. Compaction and the default repair verify silently,
 * offer a backup, set the progress bar to Marquee, run the SqlCeEngine operation and then hide the
 * bar. checkDBSQLCE chains verification with messages, a prefixed backup and a repair that skips
 * its own verification and backup prompt.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Data.SqlClient;
using System.IO;
using System.ServiceProcess;
using System.Security;
using System.Security.Cryptography;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;

namespace MelveLin.util {
	/// <summary>
	/// Утилиты работы с БД
	/// </summary>
	public class SQLCEDBUtils {
		public static string DbName = "courier6.sdf";

		public static bool verifyDB(bool silent) {
			SqlCeEngine eng = new SqlCeEngine("Data Source = " + DbName);
			// Enhanced is the more thorough verification mode. With silent set, only the result is
			// returned; otherwise the user is also told whether the file looks damaged.
			bool valid = eng.Verify(VerifyOption.Enhanced);
            if(silent)
                return valid;

            if (!valid)
                GUIUtils.showWarningMessage("Вероятно, база данных повреждена и нуждается в восстановлении!", MessageBoxButtons.OK);
            else
                GUIUtils.showMessage("Проверка базы данных успешно завершена! Ошибок не обнаружено!");

            return valid;
		}

		private enum SQLCEVersion { SQLCE20 = 0, SQLCE30 = 1, SQLCE35 = 2, SQLCE40 = 3 };
		/// <summary>
		/// Reads the little-endian 32-bit value at byte offset 16 of the file and looks it up in
		/// versionTable; a value missing from the table throws ApplicationException.
		/// </summary>
		private static SQLCEVersion DetermineVersion(string filename) {
			Dictionary<int, SQLCEVersion> versionTable = new Dictionary<int, SQLCEVersion>() {
					{ 1935762017, SQLCEVersion.SQLCE20 },
					{ 3004180, SQLCEVersion.SQLCE30 },
					{ 3505053, SQLCEVersion.SQLCE35 },
					{ 4000000, SQLCEVersion.SQLCE40 }
				};

			int versionbin = 0;
			try {
				// This FileStream constructor opens for both reading and writing, so a read-only
				// or write-locked file throws here, and the rethrow passes such errors to the
				// caller.
				using (FileStream fs = new FileStream(filename, FileMode.Open))
				{
					fs.Seek(16, SeekOrigin.Begin);
					using (BinaryReader br = new BinaryReader(fs))
						versionbin = br.ReadInt32();
				}
			}
			catch
			{
				throw;
			}

			if (versionTable.ContainsKey(versionbin))
			{
				return versionTable[versionbin];
			}
			else
			{
				throw new ApplicationException("Не удалось определить версию БД SQLCE, возможно, это не файл БД!");
			}
		}

		/// <summary>
		/// КОНВЕРТАЦИЯ ВЕРСИИ БД SQL CE ВВЕРХ, с 3.5 до 4.0
		/// Если файл БД имеет версию 3.5, то он обновляется до версии 4.0
		/// </summary>
		public static void UpgradeTo40IfNecessary(string sqlconn) {
			// The version is read from the DbName file, while the upgrade runs against sqlconn, so
			// both must name the same database. Only 3.5 is upgraded; 4.0, 3.0 and 2.0 files are
			// left as they are, and an unrecognised header throws before anything changes.
			var oldVersion = DetermineVersion(DbName);
			if (oldVersion == SQLCEVersion.SQLCE35) {
				GUIUtils.showMessage("Сейчас будет произведено обновление БД " + DbName +
					" до версии SQLCE 4.0.\r\nЭто очень ответственная операция, и она может занять какое-то время.\r\n" +
					"Пожалуйста, не прерывайте работу программы, не выключайте компьютер и т.д., пока данная операция не будет завершена, " +
					"иначе файл БД может быть испорчен!"
				);
				var engine = new SqlCeEngine(sqlconn);
				// Runs only after the modal notice above is dismissed.
				engine.Upgrade();
			}
		}

		/// <summary>
        /// Производит оптимизацию файла с БД и освобождение свободного пространства.
		/// Перед этим по желанию пользователя делает резервную копию БД
		/// </summary>
        public static void compactDB() {
            // Compaction is refused for a database that fails silent verification, before any
            // backup or progress is shown.
            if (!verifyDB(true)) {
                GUIUtils.showWarningMessage("База данных содержит ошибки нуждается в восстановлении!\r\nДо устранения ошибок ее оптимизация невозможна.", MessageBoxButtons.OK);
                return;
            }

            if (GUIUtils.showConfirmDlg("Рекомендуется создать резервную копию БД перед оптимизацией!"))
                backupDB(true);

            GUIUtils.showProgressForm("Сжатие и оптимизация БД...", -1);

            SqlCeEngine eng = new SqlCeEngine("Data Source = " + DbName);
            eng.Compact("Data Source = " + DbName);

            GUIUtils.hideProgressForm();

            GUIUtils.showMessage("База данных успешно оптимизирована!");
        }

        public static bool repairDB() {
            return repairDB(true, true);
        }

        /// <summary>
        /// Пытается восстановить базу данных, сначала без потерь, потом - с потерями (если первый вариант бы не удался).
        /// </summary>
        public static bool repairDB(bool verifyBeforeRepair, bool askForBackup) {
            bool repairWasSuccessful = false;

            // With verification on, a healthy database returns true without any repair.
            if (verifyBeforeRepair && verifyDB(true)) {
                GUIUtils.showMessage("База данных не нуждается в восстановлении!");
                return true;
            }

            if (askForBackup && GUIUtils.showConfirmDlg("Рекомендуется создать резервную копию БД перед восстановлением!"))
                backupDB(true);

            GUIUtils.showProgressForm("Восстановление БД...", -1);

            SqlCeEngine eng = new SqlCeEngine("Data Source = " + DbName);
            try {
                // The first attempt keeps every recoverable row. If it throws, the user is offered
                // the lossy mode, and declining leaves the result false.
                eng.Repair("Data Source = courier6.sdf", RepairOption.RecoverAllPossibleRows); //БЕЗ ПОТЕРЬ
                GUIUtils.showMessage("База данных успешно восстановлена!");

                repairWasSuccessful = true;
            } catch (Exception ex) {
                //пытаемся сделать тоже самое, но с потерями
                if (GUIUtils.showErrorDlg("Ошибка восстановления базы данных: " + ex.Message + "\r\n" +
                      "Произвести восстановление БД с возможной потерей/порчей некоторой части данных?\r\n" +
                      "(В качестве альтернативы - Вы можете попытаться восстановить из каталога backup наиболее свежую резервную копию БД с именем recentCorrect_courier6.sdf.zip)."
                      )) {
                    try {
                        // RecoverCorruptedRows may drop or damage data; a second failure is only
                        // reported, so the method still returns false.
                        eng.Repair("Data Source = " + DbName, RepairOption.RecoverCorruptedRows); //С ВОЗМОЖНОЙ ПОТЕРЕЙ
                        GUIUtils.showMessage("База данных восстановлена (возможна незначительная потеря данных)!");

                        repairWasSuccessful = true;
                    } catch (Exception ex1) {
                        GUIUtils.showErrorMessage("Восстановление завершилось ошибкой: " + ex1.Message + "\r\nОбратитесь в Центр поддержки клиентов!");
                    }
                }
            }

            GUIUtils.hideProgressForm();

            return repairWasSuccessful;
        }

		/// <summary>
		/// Резервное копирование БД. Если uniqueName true, то в имя файла добавляется текущее время
		/// </summary>
		public static bool backupDB(bool uniqueName)
		{
			return backupDB(uniqueName, false, "");
		}

		/// <summary>
		/// Резервное копирование БД. Если uniqueName true, то в имя файла добавляется текущее время
		/// </summary>
		public static bool backupDB(bool uniqueName, bool silent, string prefix)
		{
			GUIUtils.showProgressForm("Резервное копирование БД...", -1);

			bool backupWasSuccessful = false;

			try {
				Directory.CreateDirectory("backup");
				// A unique name has the form courier6_yy-MM-dd_HH-mm-ss.sdf with the current time
				// filled in; otherwise the plain DbName is used, so every non-unique backup gets
				// the same archive name.
				string name = uniqueName ? Path.GetFileNameWithoutExtension(DbName) + "_" + DateTime.Now.ToString("yy-MM-dd_HH-mm-ss") + ".sdf" : DbName;

				var fileNames = new List<string>();
				fileNames.Add(SQLCEDBUtils.DbName);
				// The archive holds only the database file, under backup with prefix and name plus
				// .zip, e.g. corruptedBeforeRepair_courier6_<time>.sdf.zip.
				ZipUtils.zip(Application.StartupPath + "/backup/" + prefix + name + ".zip", fileNames, 4);
				if (!silent) GUIUtils.showMessage("Создана резервная копия БД с именем " + name);

				backupWasSuccessful = true;
			} catch (Exception ex) {
		        // silent only hides the success notice; failures are still shown and make the
		        // method return false.
		        GUIUtils.showErrorMessage("Ошибка создания резервной копии БД", ex);
		    }

			GUIUtils.hideProgressForm();

			return backupWasSuccessful;
		}

		public static bool checkDBSQLCE()
		{
			bool result = verifyDB(false);
			if (!result)
			{
				GUIUtils.showWarningMessage("ПОЖАЛУЙСТА, ПРОЧИТАЙТЕ ВНИМАТЕЛЬНО список типичных причин, которые могут приводить к нарушению целостности БД, и постарайтесь не допускать их впредь:"
					+ "\r\n- внезапное отключение питания (используйте источники бесперебойного питания)"
					+ "\r\n- зависание операционной системы (\"синий экран\" и т.д.) - старайтесь поддерживать ОС в стабильном состоянии, устанавливайте сервис-паки и патчи"
					+ "\r\n- аппаратные проблемы с жестким диском (время от времени сканируйте его на наличие ошибок, отслеживайте статус SMART)"
					+ "\r\n- снятие АРМ через Диспечтер Задач в момент активного обмена данными с БД (постарайтесь никогда этого не делать без крайней необходимости)"
					+ "\r\n- сетевая работа с базой SQLCE, особенно при неполадках в сети (для сетевой многопользовательской работы, используйте БД MSSQL Server, версия Express которой бесплатна).");
				// Archives the damaged file under a unique, prefixed name before repair touches
				// it.
				backupDB(true, true, "corruptedBeforeRepair_");
				try
				{
					// Copies the fixed-name archive written by a non-unique backupDB call to
					// recentCorrect_ plus DbName plus .zip, replacing an older copy; if that
					// archive does not exist, the copy error is ignored.
					File.Copy("backup/" + DbName + ".zip", "backup/recentCorrect_" + DbName + ".zip", true);
				}
				catch (Exception)
				{
				}
				GUIUtils.showWarningMessage(
					"Сейчас будет произведена попытка восстановления БД.\r\nЕе текущая копия будет сохранена в каталоег backup с именем corruptedBeforeRepair_*.zip, а последняя корректная копия - с именем recentCorrect_" + DbName + ".zip");
				// Verification and the backup were already done above, so both are switched off
				// for this repair.
				return repairDB(false, false);
			}
			return true;
		}
	}
}
