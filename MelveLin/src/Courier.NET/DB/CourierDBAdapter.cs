/*
 * Supplies the SQL dialect pieces and connection strings for the two database engines, plus a
 * query wrapper that adds document header values as extra columns. An adapter is built from a base
 * connection string. updateConnStringForUser then derives the working string from it for the
 * logged-in user, and getDBConnection creates connections from that working string. The SQL CE
 * adapter also creates the database file from a schema script when the file named in the string is
 * missing. joinDocHeadersToQuery and headerParam share the static headerNames list, which fixes
 * the number of each @hdrN parameter.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.IO;
using System.Text;
using MelveLin.util;

namespace Courier.NET.DB
{
    /// <summary>
    /// Диалект и соединение конкретной СУБД (SQL Server или SQL CE).
    /// </summary>
    public interface ICourierDBAdapter
    {
        string SQLTRUE { get; }
        string SQLFALSE { get; }
        string SQLDATE { get; }
        bool isMultiUser { get; }
        Encoding XMLColumnEncoding { get; }
        string ConnectionString { get; }
        void updateConnStringForUser(string login, string password);
        DbConnection getDBConnection();
        string joinDocHeadersToQuery(string query, string[] headers);
    }

    /// <summary>
    /// Общая часть адаптеров: присоединение заголовков документа (DOC_HEADERS) колонками к запросу.
    /// </summary>
    public abstract class CourierDBAdapter : ICourierDBAdapter
    {
        /// <summary>
        /// The configured string without per-user credentials; connectionString is derived from it
        /// and is what getDBConnection uses.
        /// </summary>
        protected string baseConnectionString;
        protected string connectionString;

        /// <summary>
        /// Neither adapter below overrides these, so both get 1, 0 and GETDATE().
        /// </summary>
        public virtual string SQLTRUE { get { return "1"; } }
        public virtual string SQLFALSE { get { return "0"; } }
        public virtual string SQLDATE { get { return "GETDATE()"; } }
        public abstract bool isMultiUser { get; }
        /// <summary>
        /// Encoding.Unicode is UTF-16 little-endian.
        /// </summary>
        public virtual Encoding XMLColumnEncoding { get { return Encoding.Unicode; } }
        public string ConnectionString { get { return connectionString; } }

        public abstract void updateConnStringForUser(string login, string password);
        public abstract DbConnection getDBConnection();

        public string joinDocHeadersToQuery(string query, string[] headers)
        {
            StringBuilder sb = new StringBuilder("SELECT Q.*");
            foreach (string h in headers)
            {
                // Trimming makes " Num" and "Num" the same parameter, and removing ] keeps the
                // name from closing the bracketed alias early.
                string name = h.Trim().Replace("]", "");
                // MAX reduces several rows with the same header name to one value, and a document
                // without that header gets NULL in this column.
                sb.Append(", (SELECT MAX(HEADER_VALUE) FROM DOC_HEADERS WHERE HEADER_DOC_ID=Q.DOC_ID AND HEADER_NAME=")
                  .Append(headerParam(name)).Append(") AS [").Append(name).Append("]");
            }
            sb.Append(" FROM (").Append(query).Append(") Q");
            return sb.ToString();
        }

        /// <summary>
        /// Имена заголовков идут в запрос параметрами @hdrN (N - номер имени в headerNames);
        /// DBHelper.addParams привязывает их к команде вместе с @param1..@paramN вызывающего.
        /// </summary>
        internal static readonly List<string> headerNames = new List<string>();

        private static string headerParam(string name)
        {
            // The lock keeps concurrent callers from giving one index to two names or two indexes
            // to one name.
            lock (headerNames)
            {
                int i = headerNames.IndexOf(name);
                // A new name is appended and takes the next index, so a registered name keeps its
                // number: first "Num" gives @hdr0, then "Date" gives @hdr1, and "Num" again gives
                // @hdr0.
                if (i < 0) { i = headerNames.Count; headerNames.Add(name); }
                return "@hdr" + i;
            }
        }

        public DbCommand createCommand(DbConnection conn, string sql)
        {
            return DBHelper.createCommand(sql, conn);
        }

        public void addParameter(DbCommand cmd, string name, object value)
        {
            DBHelper.addWithValue(cmd, name, value);
        }
    }

    /// <summary>
    /// SQL CE: файл БД courier6.sdf в каталоге программы, один пользователь; пароль - пароль файла БД.
    /// Новый файл создается со схемой config/courier6.sql.
    /// </summary>
    public class CourierSQLCEDBAdapter : CourierDBAdapter
    {
        public const string SCHEMA_FILE = "./config/courier6.sql";

        public CourierSQLCEDBAdapter(string connString)
        {
            baseConnectionString = connString;
            connectionString = connString;
        }

        public override bool isMultiUser { get { return false; } }

        /// <summary>
        /// The login does not enter the string; only the password can change. The string is rebuilt
        /// from the base each time, so the Data Source always comes from the base string.
        /// </summary>
        public override void updateConnStringForUser(string login, string password)
        {
            DbConnectionStringBuilder b = new DbConnectionStringBuilder();
            b.ConnectionString = baseConnectionString;
            // the password is the database file's, not the user's: switching the user without one keeps it
            DbConnectionStringBuilder current = new DbConnectionStringBuilder();
            current.ConnectionString = connectionString ?? "";
            // Example: the working string holds Password=p1 and the call passes an empty password,
            // so p1 is carried over; passing p2 replaces it instead.
            if (string.IsNullOrEmpty(password) && current.ContainsKey("Password")) password = (string)current["Password"];
            if (!string.IsNullOrEmpty(password)) b["Password"] = password;
            connectionString = b.ConnectionString;
            object file;
            b.TryGetValue("Data Source", out file);
            // A missing Data Source file is created with the schema on first use; File.Exists
            // resolves a relative path against the current directory.
            if (file != null && !File.Exists((string)file)) createDatabase(connectionString, SCHEMA_FILE);
        }

        public override DbConnection getDBConnection()
        {
            // Each call returns a new, unopened connection that the caller opens and disposes.
            return new SqlCeConnection(connectionString);
        }

        /// <summary>
        /// Новая установка: создает файл БД и выполняет скрипт схемы (команды разделены строкой "GO").
        /// </summary>
        public static void createDatabase(string connString, string schemaFile)
        {
            RennefenLogger.info("Создание новой БД по схеме " + schemaFile);
            // CreateDatabase makes the .sdf file named in the string; the engine is disposed
            // before the schema connection opens.
            using (SqlCeEngine eng = new SqlCeEngine(connString))
            {
                eng.CreateDatabase();
            }
            using (SqlCeConnection conn = new SqlCeConnection(connString))
            {
                conn.Open();
                // Splitting on "\nGO" needs GO at the start of a line. With CRLF line ends a chunk
                // keeps a trailing \r and the next one begins with the rest of the GO line, which
                // Trim removes; blank chunks are skipped.
                foreach (string stmt in File.ReadAllText(schemaFile).Split(new[] { "\nGO" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (stmt.Trim().Length == 0) continue;
                    using (SqlCeCommand cmd = new SqlCeCommand(stmt.Trim(), conn))
                    {
                        // Statements run in file order on one connection, so a later statement can
                        // use objects that an earlier one created.
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }
    }

    /// <summary>
    /// SQL Server: логин и пароль пользователя АРМ - учетная запись SQL Server.
    /// </summary>
    public class CourierMSSQLDBAdapter : CourierDBAdapter
    {
        public CourierMSSQLDBAdapter() : this("", null, null) { }

        public CourierMSSQLDBAdapter(string connString) : this(connString, null, null) { }

        public CourierMSSQLDBAdapter(string connString, string login, string password)
        {
            baseConnectionString = connString;
            connectionString = connString;
            // Without a login the given string is used unchanged.
            if (login != null) updateConnStringForUser(login, password);
        }

        public override bool isMultiUser { get { return true; } }

        public override void updateConnStringForUser(string login, string password)
        {
            // Starting from the base string each time drops the previous user's credentials.
            SqlConnectionStringBuilder b = new SqlConnectionStringBuilder(baseConnectionString);
            // Switches to SQL Server authentication with the given login; a null password becomes
            // an empty one.
            b.IntegratedSecurity = false;
            b.UserID = login;
            b.Password = password ?? "";
            connectionString = b.ConnectionString;
        }

        public override DbConnection getDBConnection()
        {
            return new SqlConnection(connectionString);
        }
    }
}
