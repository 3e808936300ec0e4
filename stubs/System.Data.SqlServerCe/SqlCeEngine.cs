// Stand-in for System.Data.SqlServerCe (SQL Server Compact 4.0), which can't be had here: the database file's
// maintenance (create, verify, compact, repair, upgrade), done on the SQLite file by SQLite.
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeEngine : IDisposable
    {
        public SqlCeEngine() { }
        public SqlCeEngine(string connectionString) { LocalConnectionString = connectionString; }

        public string LocalConnectionString { get; set; }

        private string path { get { return SqlCeConnection.FilePath(LocalConnectionString); } }

        /// <summary>The file a destination connection string names; none (or the same file) means in place.</summary>
        private string destination(string connectionString)
        {
            string dest = string.IsNullOrEmpty(connectionString) ? "" : SqlCeConnection.FilePath(connectionString);
            return dest == "" ? path : dest;
        }

        private static void execute(SqliteConnection conn, string sql, params object[] values)
        {
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            {
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.Add(new SqliteParameter("@p" + i) { Value = values[i] });
                cmd.ExecuteNonQuery();
            }
        }

        public void CreateDatabase()
        {
            if (File.Exists(path))
                throw new SqlCeException("The database file already exists. [ " + path + " ]");
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + path))
            {
                conn.Open();
                execute(conn, "PRAGMA application_id = " + SqlCeConnection.PasswordHash(LocalConnectionString));
                execute(conn, "VACUUM");
            }
        }

        public bool Verify() { return Verify(VerifyOption.Default); }

        /// <summary>True when SQLite finds the file sound (Enhanced: full integrity check, else the quick one).</summary>
        public bool Verify(VerifyOption option)
        {
            using (SqliteConnection conn = SqlCeConnection.OpenFile(path, true))
                try
                {
                    using (SqliteCommand cmd = new SqliteCommand(option == VerifyOption.Enhanced ? "PRAGMA integrity_check" : "PRAGMA quick_check", conn))
                        return "ok".Equals(Convert.ToString(cmd.ExecuteScalar()));
                }
                catch (SqliteException)
                {
                    return false;
                }
        }

        /// <summary>Rewrites the database without free space, in place or into the destination's file.</summary>
        public void Compact(string connectionString)
        {
            string dest = destination(connectionString);
            bool inPlace = Path.GetFullPath(dest) == Path.GetFullPath(path);
            if (!inPlace && File.Exists(dest))
                throw new SqlCeException("The database file already exists. [ " + dest + " ]");
            using (SqliteConnection conn = SqlCeConnection.OpenFile(path, false))
                try
                {
                    if (inPlace) execute(conn, "VACUUM");
                    else execute(conn, "VACUUM INTO @p0", Path.GetFullPath(dest));
                }
                catch (SqliteException ex) { throw new SqlCeException(ex.Message, ex); }
        }

        /// <summary>A 3.5 database is upgraded to 4.0; the stand-in's files are of one format, so the file is
        /// only checked to be a database (and written to the destination, when one is named).</summary>
        public void Upgrade() { Upgrade(null); }

        public void Upgrade(string connectionString)
        {
            if (Path.GetFullPath(destination(connectionString)) != Path.GetFullPath(path))
            {
                Compact(connectionString);
                return;
            }
            using (SqliteConnection conn = SqlCeConnection.OpenFile(path, false))
                try { execute(conn, "PRAGMA schema_version"); }
                catch (SqliteException ex) { throw new SqlCeException(ex.Message, ex); }
        }

        /// <summary>
        /// Builds the database anew from what can be read of it. RecoverAllPossibleRows gives up (SqlCeException) when a
        /// row can't be read; RecoverCorruptedRows and DeleteCorruptedRows drop the rows that can't be read.
        /// </summary>
        public void Repair(string connectionString, RepairOption option)
        {
            bool dropUnreadable = option != RepairOption.RecoverAllPossibleRows;
            string dest = destination(connectionString);
            string tmp = dest + ".repair";
            File.Delete(tmp);
            if (!File.Exists(path))
                throw new SqlCeException("The database file cannot be found. Check the path to the database. [ Data Source = " + path + " ]");
            try
            {
                using (SqliteConnection conn = new SqliteConnection("Data Source=" + tmp))
                {
                    conn.Open();
                    // The new file is a scratch copy until it is complete: no syncing to disk per row.
                    execute(conn, "PRAGMA synchronous = OFF");
                    execute(conn, "ATTACH DATABASE @p0 AS src", Path.GetFullPath(path));
                    List<string[]> objects = new List<string[]>();
                    using (SqliteCommand cmd = new SqliteCommand("SELECT type, name, sql FROM src.sqlite_master WHERE sql IS NOT NULL AND name NOT LIKE 'sqlite_%' ORDER BY type = 'table' DESC", conn))
                    using (SqliteDataReader r = cmd.ExecuteReader())
                        while (r.Read())
                            objects.Add(new string[] { r.GetString(0), r.GetString(1), r.GetString(2) });

                    foreach (string[] o in objects)
                        if (o[0] == "table") execute(conn, o[2]);
                    foreach (string[] o in objects)
                        if (o[0] == "table") copyRows(conn, o[1], dropUnreadable);
                    foreach (string[] o in objects)
                        if (o[0] != "table") execute(conn, o[2]);
                    using (SqliteCommand cmd = new SqliteCommand("PRAGMA src.application_id", conn))
                        execute(conn, "PRAGMA main.application_id = " + Convert.ToInt32(cmd.ExecuteScalar()));
                    execute(conn, "DETACH DATABASE src");
                }
                File.Copy(tmp, dest, true);
            }
            catch (SqliteException ex)
            {
                throw new SqlCeException("The database can't be repaired: " + ex.Message, ex);
            }
            finally
            {
                File.Delete(tmp);
            }
        }

        private static void copyRows(SqliteConnection conn, string table, bool dropUnreadable)
        {
            string t = "[" + table.Replace("]", "]]") + "]";
            try
            {
                execute(conn, "INSERT INTO main." + t + " SELECT * FROM src." + t);
                return;
            }
            catch (SqliteException)
            {
                if (!dropUnreadable) throw;
            }
            // Row by row: the rowids readable from either end of the table, each row copied if it can be read.
            execute(conn, "DELETE FROM main." + t);
            List<long> ids = new List<long>();
            foreach (string order in new[] { "ASC", "DESC" })
                try
                {
                    using (SqliteCommand cmd = new SqliteCommand("SELECT rowid FROM src." + t + " ORDER BY rowid " + order, conn))
                    using (SqliteDataReader r = cmd.ExecuteReader())
                        while (r.Read()) ids.Add(r.GetInt64(0));
                }
                catch (SqliteException) { }
            foreach (long id in ids)
                try { execute(conn, "INSERT OR IGNORE INTO main." + t + " SELECT * FROM src." + t + " WHERE rowid = @p0", id); }
                catch (SqliteException) { }
        }

        public void Dispose() { }
    }
}
