/*
 * Applies the shipped SQL CE script to a fresh temporary database and runs the application's own
 * statements against the resulting schema. script() locates the single deployed script, and
 * newDb() creates a uniquely named database and executes the script's commands one by one. The
 * tests then check three things: the stored version matches the script's file name, the abonent,
 * form, history, lastcorr and LOG statements run, and FormInfo.readHistory returns only the
 * primary's row when a correction exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CommonLib.SQL;
using WpfFormsLib.classes;
using Xunit;

namespace ValmeVex.Tests
{
    /// <summary>
    /// The database script sql/cu_db_N.sql that Window_Loaded compares with [ver] and runs through engineLib.updateDb.
    /// </summary>
    public class DatabaseScriptTests
    {
        static string script()
        {
            // Exactly one script must be deployed beside the tests; a second version in sql makes
            // Assert.Single fail.
            string[] files = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql"), "cu_db_*.sql");
            Assert.Single(files);
            return files[0];
        }

        /// <summary>
        /// A new SQL CE file with the script applied as the start makes it on a new installation (Window1.createDbIfAbsent:
        /// DinamicSQL.create, then engineLib.scriptExecute, one command per line or ';'; engineLib needs WPF).
        /// </summary>
        static DinamicSQL newDb(string fn)
        {
            // A new file name per call gives every test its own empty database, so row counts and
            // "[0]" lookups below see only that test's rows.
            string cs = "Max Database Size=400; Data Source=" + Path.Combine(Path.GetTempPath(), "valmevex-" + Guid.NewGuid().ToString("N") + ".sdf");
            DinamicSQL.create(cs);
            var sql = new DinamicSQL(cs, MyDBType.SQL_CE);
            // The script is split on every CR, LF and ';' character, so each command must fit on
            // one line and contain no ';' of its own.
            foreach (string cmd in File.ReadAllText(fn, Encoding.GetEncoding(1251)).Split("\r\n;".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                if (!string.IsNullOrWhiteSpace(cmd)) sql.ExecuteNonQuery(cmd.Trim());
            return sql;
        }

        [Fact]
        public void ScriptAppliesAndTheVersionCheckReadsItsVersion()
        {
            string fn = script();
            var sql = newDb(fn);
            var data1 = sql.ExecuteQuery("select ver_value from [ver]");
            Assert.Single(data1);
            // The version is the third '_' part of the file name: a script "cu_db_12.sql" gives
            // "12", which must equal the single [ver] row's text.
            Assert.Equal(Path.GetFileNameWithoutExtension(fn).Split('_')[2], (string)data1[0]["VER_VALUE"]);
        }

        [Fact]
        public void TheStatementsOfTheJobsRunOnTheSchema()
        {
            var sql = newDb(script());
            // Abonent.addToDb, WinAbnSelect delete and restore, engineLib.loadAbonentsToCombo
            sql.ExecuteNonQuery("insert into abonent (abn_name, abn_inn, abn_deleted,abn_suspended, abn_ext) values(@par1,@par2, NULL,NULL, @par3)", "ООО Ромашка", "7707083893", "<root/>");
            // Identity is read straight after the insert to get the new abn_id.
            int abnId = Convert.ToInt32(sql.Identity);
            sql.ExecuteQuery("update abonent set abn_deleted=getdate() where abn_id=" + abnId);
            // The database holds only this abonent, so soft-deleting it leaves no active rows.
            Assert.Empty(sql.ExecuteQuery("select * from [abonent]  where abn_deleted is null"));
            sql.ExecuteQuery("update abonent set abn_deleted=NULL where abn_id=" + abnId);
            // Clearing abn_deleted makes the same abn_id the only active row again.
            Assert.Equal(abnId, (int)sql.ExecuteQuery("select * from [abonent]  where abn_deleted is null")[0]["ABN_ID"]);
            // Window1.addFormToBase and loadFormsFromDB
            sql.ExecuteNonQuery("insert into [form] \r\n([form_NAME],[form_year],[form_direction],[form_create_date],[form_delete_date])\r\nvalues ('NoPrib508', NULL,  'DirFns', getdate(), NULL )");
            var form = sql.ExecuteQuery("select * from form where form_delete_date is null")[0];
            int formId = (int)form["FORM_ID"];
            // FormInfo saving a correction, SaveCorrLast; engineLib.addLogToDB
            sql.ExecuteNonQuery(string.Format("INSERT INTO [history] \r\n([fh_form_id],[fh_usr_id],[fh_abn_id], [fh_form_code],[fh_period],[fh_date],[fh_date_delete], [fh_corr])\r\nVALUES ({0} ,NULL,{1}, {2} , {3}, getdate(),NULL, {4})", formId, abnId, 1, "'kvartal_1-2024'", 0));
            sql.ExecuteNonQuery(string.Format("insert into lastcorr (corr_form_id, corr_abn_id, corr_usr_id, corr_period, corr_value) values ({0}, {1},NULL, {2}, {3})", formId, abnId, "'kvartal_1-2024'", 0));
            // The string "NULL" is formatted into the SQL, so LOG_USER_ID is stored as NULL.
            sql.ExecuteNonQuery(string.Format("insert into [LOG]([LOG_ABN_ID] ,[LOG_FORM_ID], [LOG_USER_ID] ,[LOG_ACTION] ,[LOG_DATE] ,[LOG_EXT]) values({0},{1}, {2}, '{3}', getdate(), '{4}')", abnId, formId, "NULL", "NEW", "Корр 0"));
            var history = sql.ExecuteQuery(string.Format("select * from history where {0} and fh_date_delete is null ", " fh_abn_id=" + abnId));
            Assert.Equal(formId, (int)history[0]["FH_FORM_ID"]);
            Assert.Equal(0, (int)sql.ExecuteQuery("select * from lastcorr where corr_abn_id=" + abnId)[0]["CORR_VALUE"]);
            // PanelJournal
            var journal = sql.ExecuteQuery("SELECT USR_NAME, ABN_NAME,LOG_DATE,LOG_ACTION, LOG_EXT FROM [LOG] left outer join [user] on LOG_USER_ID=USR_ID  left outer join abonent on abn_ID = log_abn_id where usr_deleted is null and LOG_FORM_ID=" + formId + " and ABN_ID=" + abnId);
            Assert.Equal("Корр 0", journal[0]["LOG_EXT"]);
            // Window1.killAllSaves_Click
            sql.ExecuteNonQuery("update history set fh_date_delete=getdate()");
            Assert.Empty(sql.ExecuteQuery("select * from history where  1=1  and fh_date_delete is null "));
        }

        /// <summary>
        /// Saving the primary form (FormInfo.InsertOrUpdate, getFileStream) updates the stored body of readHistory()[0]; with a
        /// correction saved for the period, only the primary's row may come back.
        /// </summary>
        [Fact]
        public void SavingThePrimaryFindsOnlyItsOwnHistoryRow()
        {
            var sql = newDb(script());
            sql.ExecuteNonQuery("insert into [form] ([form_NAME],[form_year],[form_direction],[form_create_date],[form_delete_date]) values ('NoPrib508', NULL, 'DirFns', getdate(), NULL)");
            int formId = (int)sql.ExecuteQuery("select * from form")[0]["FORM_ID"];
            // Both rows share abonent 7 and the period, and the correction (1) is inserted first.
            // A read that ignored fh_corr would therefore also return it. Each row's fh_form_code
            // equals its fh_corr.
            foreach (int corr in new[] { 1, 0 })
                sql.ExecuteNonQuery(string.Format("INSERT INTO [history] ([fh_form_id],[fh_usr_id],[fh_abn_id], [fh_form_code],[fh_period],[fh_date],[fh_date_delete], [fh_corr]) VALUES ({0}, NULL, 7, {1}, 'kvartal_1-2024', getdate(), NULL, {1})", formId, corr));
            // Called before PeriodInfo.parse and FormInfo are used.
            PeriodItem.createPeriods(); // as engineLib's start does
            var map = new Dictionary<string, object> { { "FORM_ID", formId } };
            // Abonent 7 matches the history rows inserted above.
            var fi = new FormInfo(map, sql, new List<Dictionary<string, object>>(), null, 7, PeriodInfo.parse("kvartal_1-2024"), true);
            fi.Corr = 0;
            // Exactly one row, with Corr 0, must come back.
            Assert.Equal(new[] { 0 }, fi.readHistory().Select(h => h.Corr));
        }
    }
}
