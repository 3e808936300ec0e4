// Stand-in for System.Data.SqlServerCe (SQL Server Compact 4.0), which can't be had here: a connection to an .sdf
// database file, kept as an SQLite database (Mono.Data.Sqlite) under the same file name.
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private string connectionString = "";
        internal SqliteConnection inner;

        // SQL CE compares text case-insensitively (its default collation), Cyrillic too; SQLite folds only ASCII in LIKE
        // and nothing in =. Text columns get the collation CI (MapSql), LIKE the function below, on every connection.
        static SqlCeConnection()
        {
            SqliteFunction.RegisterFunction(typeof(CaseInsensitiveCollation));
            SqliteFunction.RegisterFunction(typeof(CaseInsensitiveLike));
        }

        [SqliteFunction(Name = "CI", FuncType = FunctionType.Collation)]
        private sealed class CaseInsensitiveCollation : SqliteFunction
        {
            /// <summary>
            /// Compares by code point after case folding, so sort order can differ from SQL CE's
            /// culture-aware default collation.
            /// </summary>
            public override int Compare(string param1, string param2) { return string.Compare(param1, param2, StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>x LIKE pattern (SQLite calls like(pattern, x)): % any text, _ one character, case-insensitive.</summary>
        [SqliteFunction(Name = "like", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class CaseInsensitiveLike : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] is DBNull || args[1] is DBNull) return null;
                // Regex.Escape leaves % and _ as they are but escapes [, so a bracketed set such
                // as [a-c] is matched literally here, whereas SQL CE's LIKE reads it as a
                // character set.
                string pattern = "^" + Regex.Escape(Convert.ToString(args[0])).Replace("%", ".*").Replace("_", ".") + "$";
                return Regex.IsMatch(Convert.ToString(args[1]), pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Singleline) ? 1L : 0L;
            }
        }

        public SqlCeConnection() { }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? ""; }
        }

        /// <summary>The database file named by "Data Source" (|DataDirectory| resolved).</summary>
        public override string DataSource { get { return FilePath(connectionString); } }
        public override string Database { get { return DataSource; } }
        /// <summary>
        /// This is a fixed string here; the real property reports the version of the loaded SQL CE
        /// engine.
        /// </summary>
        public override string ServerVersion { get { return "4.0.8876.1"; } }

        public override ConnectionState State
        {
            get { return inner == null ? ConnectionState.Closed : inner.State; }
        }

        internal static string FilePath(string connectionString)
        {
            DbConnectionStringBuilder b = new DbConnectionStringBuilder();
            b.ConnectionString = connectionString ?? "";
            object path;
            if (!b.TryGetValue("Data Source", out path) && !b.TryGetValue("DataSource", out path))
                return "";
            string dataDir = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
            return ((string)path).Trim().Replace("|DataDirectory|", dataDir.TrimEnd('/', '\\') + Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// The database password of a connection string ("Password"/"Pwd") as kept in the file: the first four bytes of
        /// its SHA-256 in SQLite's application_id; 0 = no password.
        /// </summary>
        internal static int PasswordHash(string connectionString)
        {
            DbConnectionStringBuilder b = new DbConnectionStringBuilder();
            b.ConnectionString = connectionString ?? "";
            object pwd;
            if ((!b.TryGetValue("Password", out pwd) && !b.TryGetValue("Pwd", out pwd)) || string.IsNullOrEmpty((string)pwd))
                return 0;
            byte[] hash = System.Security.Cryptography.SHA256.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes((string)pwd));
            // Setting the low bit keeps a non-empty password from hashing to 0, the no-password
            // value.
            return BitConverter.ToInt32(hash, 0) | 1;
        }

        internal static int StoredPasswordHash(SqliteConnection conn)
        {
            using (SqliteCommand cmd = new SqliteCommand("PRAGMA application_id", conn))
                return Convert.ToInt32(cmd.ExecuteScalar());
        }

        internal static SqliteConnection OpenFile(string path, bool readOnly)
        {
            // SQL CE opens only an existing database file; CreateDatabase makes new ones.
            if (!File.Exists(path))
                throw new SqlCeException("The database file cannot be found. Check the path to the database. [ Data Source = " + path + " ]");
            SqliteConnection conn = new SqliteConnection("Data Source=" + path + (readOnly ? ";Read Only=True" : ""));
            try
            {
                conn.Open();
                using (SqliteCommand cmd = new SqliteCommand("PRAGMA foreign_keys = ON", conn))
                    cmd.ExecuteNonQuery();
            }
            catch (SqliteException ex)
            {
                conn.Dispose();
                throw new SqlCeException(ex.Message, ex);
            }
            return conn;
        }

        public override void Open()
        {
            if (inner != null)
                throw new InvalidOperationException("The connection is already open.");
            DbConnectionStringBuilder b = new DbConnectionStringBuilder();
            b.ConnectionString = connectionString;
            object mode;
            bool readOnly = (b.TryGetValue("Mode", out mode) || b.TryGetValue("File Mode", out mode))
                && ((string)mode).Trim().Equals("Read Only", StringComparison.OrdinalIgnoreCase);
            SqliteConnection conn = OpenFile(DataSource, readOnly);
            // SQL CE refuses a connection whose password is not the one the database was created with.
            if (StoredPasswordHash(conn) != PasswordHash(connectionString))
            {
                conn.Dispose();
                throw new SqlCeException("The specified password does not match the database password. [ Data Source = " + DataSource + " ]");
            }
            inner = conn;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        public override void Close()
        {
            if (inner == null) return;
            inner.Dispose();
            inner = null;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        public override void ChangeDatabase(string databaseName)
        {
            bool wasOpen = inner != null;
            Close();
            // The new connection string carries only Data Source, so a Password or Mode given
            // before is dropped, and a password-protected database then fails the check in Open.
            connectionString = "Data Source=" + databaseName;
            if (wasOpen) Open();
        }

        public new SqlCeTransaction BeginTransaction()
        {
            return BeginTransaction(IsolationLevel.Unspecified);
        }

        public new SqlCeTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            if (inner == null)
                throw new InvalidOperationException("The connection is not open.");
            // The isolation level is ignored here and a plain SQLite transaction is begun; the
            // real class runs at the requested level, ReadCommitted when unspecified.
            return new SqlCeTransaction(this, inner.BeginTransaction());
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return BeginTransaction(isolationLevel);
        }

        public new SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(null, this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }
}
