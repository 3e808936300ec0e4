/*
 * Maintains the local SQL Server Compact database file named by DbName: zipped backups into a
 * backup folder, integrity checks, repair and compaction, each shown behind a progress form and
 * user messages. compactDB and repairDB verify first and offer a backup before changing the file.
 * checkDBSQLCE ties these together. It verifies the database, saves the corrupted file and the
 * last good backup under fixed prefixes, then repairs without asking again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MelveLin.util;
using MelveLin.GUI;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using Courier.NET.engine;
using Courier.NET.GUI;

namespace Courier.NET.DB
{
    public class SQLCEDBUtils
    {
        /// <summary>
        /// Database file name used in every connection string here and in backup archive names.
        /// </summary>
        public static string DbName = "courier6.sdf";
        #region backup
        public static bool backupDB(bool uniqueName)
        {
            return backupDB(uniqueName, false, "");
        }

        public static bool backupDB(bool uniqueName, bool silent, string prefix)
        {
            CourierGUI gui = CourierEngine.Instance.getGUI();
            GenericArmGUI.showProgressForm("Резервное копирование БД...", -1);
            bool result = false;
            try
            {
                Directory.CreateDirectory("backup");

                // A unique name has the form courier6_yy-MM-dd_HH-mm-ss.sdf, so each call makes a
                // new archive. Otherwise the archive is always backup/courier6.sdf.zip,
                // overwritten each time, which checkDBSQLCE later copies as the last good backup.
                // The prefix goes in front of either name.
                string newName = uniqueName ? Path.GetFileNameWithoutExtension(DbName)+"_"+DateTime.Now.ToString("yy-MM-dd_HH-mm-ss") + ".sdf" : DbName;
                List<string> srcFilenames = new List<string>();
                srcFilenames.Add(DbName);
                ZipUtils.zip(Application.StartupPath + "/backup/"+prefix + newName + ".zip", srcFilenames, 4);

                if (!silent)
                    gui.showMessage("Создана резервная копия БД с именем " + newName);
                result = true;
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user and reported as false rather than thrown. The
                // progress form is hidden on both paths.
                gui.showErrorMessage("Ошибка создания резервной копии БД", ex);
            }


            GenericArmGUI.hideProgressForm();
            return result;   
        }
        #endregion backup
        public static void compactDB()
        {
            CourierGUI gui = CourierEngine.Instance.getGUI();
            // Compaction is refused on a database that fails the silent check.
            if (!verifyDB(true))
            {
                gui.showWarningMessage("База данных содержит ошибки нуждается в восстановлении!\r\nДо устранения ошибок ее оптимизация невозможна.");
                return;
            }
            if (gui.showConfirmDlg("Рекомендуется создать резервную копию БД перед оптимизацией!"))
            {
                backupDB(true);
            }
            GenericArmGUI.showProgressForm("Сжатие и оптимизация БД...", -1);            
            SqlCeEngine engine = new SqlCeEngine("Data Source = " + DbName);
            // Compact with the same data source rewrites the database in place.
            engine.Compact("Data Source = " + DbName);
            
            GenericArmGUI.hideProgressForm();
            gui.showMessage("База данных успешно оптимизирована!");
        }

        #region repairdb
        public static bool repairDB()
        {
            return repairDB(true, true);
        }

        public static bool repairDB(bool verifyBeforeRepair, bool askForBackup)
        {
            bool result = false;
            CourierGUI gui = CourierEngine.Instance.getGUI();
            // A database that passes the check is reported as healthy and counts as success,
            // without any repair.
            if(verifyBeforeRepair && verifyDB(true))
            {
                gui.showMessage("База данных не нуждается в восстановлении!");
                return true;
            }
            if (askForBackup && gui.showConfirmDlg("Рекомендуется создать резервную копию БД перед восстановлением!"))
            {
                backupDB(true);
            }
            GenericArmGUI.showProgressForm("Восстановление БД...", -1);
            SqlCeEngine engine = new SqlCeEngine("Data Source = " + DbName);
            try
            {
                // The first attempt recovers all rows it can. A second repair with
                // RecoverCorruptedRows runs only if this throws and showErrorDlg returns false,
                // and its prompt warns that some data may be lost or damaged.
                engine.Repair("Data Source = courier6.sdf", RepairOption.RecoverAllPossibleRows);
                gui.showMessage("База данных успешно восстановлена!");
                result = true;
            }
            catch (Exception ex)
            {
                if(!gui.showErrorDlg("Ошибка восстановления базы данных: " + ex.Message
                    +"\r\nПроизвести восстановление БД с возможной потерей/порчей некоторой части данных?"
                    +"\r\n(В качестве альтернативы - Вы можете попытаться восстановить из каталога backup наиболее свежую резервную копию БД с именем recentCorrect_courier6.sdf.zip)."))
                {
                    try
                    {
                        engine.Repair("Data Source = " + DbName, RepairOption.RecoverCorruptedRows);
                        gui.showMessage("База данных восстановлена (возможна незначительная потеря данных)!");
                        result = true;
                    }
                    catch (Exception ex2)
                    {
                        // A failure of the second repair is only shown to the user, and the method
                        // then returns false.
                        gui.showErrorMessage("Восстановление завершилось ошибкой: " + ex2.Message + "\r\nОбратитесь в Службу Поддержки!");
                    }
                }
            }
            GenericArmGUI.hideProgressForm();
            return result;
        }
        #endregion repair
        #region verifyDB

        public static bool verifyDB(bool silent)
        {
            CourierGUI gui = CourierEngine.Instance.getGUI();
            GenericArmGUI.showProgressForm("Проверка целостности БД...", -1);
            SqlCeEngine engine = new SqlCeEngine("Data Source = " + DbName);
            
            // Runs enhanced verification. In silent mode the result is returned with no messages,
            // which is how compactDB and repairDB use it.
            bool bRes = engine.Verify(VerifyOption.Enhanced);
            GenericArmGUI.hideProgressForm();
            if (silent) return bRes;
            if (!bRes)
            {
                gui.showWarningMessage("Вероятно, база данных повреждена и нуждается в восстановлении!");
            }
            else
            {
                gui.showMessage("Проверка базы данных успешно завершена! Ошибок не обнаружено!");
            }
            return bRes;
        }

        #endregion verifyDB

        public static bool checkDBSQLCE()
        {
            // This verification shows its result to the user.
            bool result = verifyDB(false);
            if (!result)
            {
                CourierGUI.Instance.showWarningMessage("ПОЖАЛУЙСТА, ПРОЧИТАЙТЕ ВНИМАТЕЛЬНО список типичных причин, которые могут приводить к нарушению целостности БД, и постарайтесь не допускать их впредь:"
                    + "\r\n- внезапное отключение питания (используйте источники бесперебойного питания)"
                    + "\r\n- зависание операционной системы (\"синий экран\" и т.д.) - старайтесь поддерживать ОС в стабильном состоянии, устанавливайте сервис-паки и патчи"
                    + "\r\n- аппаратные проблемы с жестким диском (время от времени сканируйте его на наличие ошибок, отслеживайте статус SMART)"
                    + "\r\n- снятие АРМ через Диспечтер Задач в момент активного обмена данными с БД (постарайтесь никогда этого не делать без крайней необходимости)"
                    + "\r\n- сетевая работа с базой SQLCE, особенно при неполадках в сети (для сетевой многопользовательской работы, используйте БД MSSQL Server, версия Express которой бесплатна).");
                // Saves the damaged file under a unique name with the corruptedBeforeRepair_
                // prefix, so it cannot overwrite the plain backup copied next.
                SQLCEDBUtils.backupDB(true, true, "corruptedBeforeRepair_");
                try
                {
                    // The plain archive from the last non-unique backup becomes the recentCorrect_
                    // copy. When it is missing or the copy fails, the error is ignored and repair
                    // continues.
                    File.Copy("backup/" + DbName + ".zip", "backup/recentCorrect_" + DbName + ".zip", true);
                }
                catch (Exception)
                {
                }
                CourierGUI.Instance.showWarningMessage(
                    "Сейчас будет произведена попытка восстановления БД.\r\nЕе текущая копия будет сохранена в каталоег backup с именем corruptedBeforeRepair_*.zip, а последняя корректная копия - с именем recentCorrect_" + DbName + ".zip");
                // The database is already known to be damaged and has been backed up, so repair
                // skips both its own check and its backup prompt.
                return SQLCEDBUtils.repairDB(false, false);
            }
            return true;
        }
    }
}
