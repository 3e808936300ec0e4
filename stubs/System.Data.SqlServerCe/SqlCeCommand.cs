// Stand-in for System.Data.SqlServerCe (SQL Server Compact 4.0), which can't be had here: a command run by SQLite.
// The callers' T-SQL stays as written; what SQLite can't run as it stands is mapped here (MapSql).
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        private SqlCeConnection connection;
        private readonly SqlCeParameterCollection parameters = new SqlCeParameterCollection();

        public SqlCeCommand() { }
        public SqlCeCommand(string commandText) { CommandText = commandText; }
        public SqlCeCommand(string commandText, SqlCeConnection connection) { CommandText = commandText; this.connection = connection; }
        public SqlCeCommand(string commandText, SqlCeConnection connection, SqlCeTransaction transaction) : this(commandText, connection) { Transaction = transaction; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SqlCeConnection Connection { get { return connection; } set { connection = value; } }
        protected override DbConnection DbConnection { get { return connection; } set { connection = (SqlCeConnection)value; } }

        public new SqlCeTransaction Transaction { get; set; }
        protected override DbTransaction DbTransaction { get { return Transaction; } set { Transaction = (SqlCeTransaction)value; } }

        public new SqlCeParameterCollection Parameters { get { return parameters; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        public new SqlCeParameter CreateParameter() { return new SqlCeParameter(); }
        protected override DbParameter CreateDbParameter() { return CreateParameter(); }

        /// <summary>
        /// Cancel and Prepare do nothing in this stub; the real SqlCeCommand.Prepare compiles the
        /// command on the engine before it runs.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }

        private SqliteCommand build()
        {
            if (connection == null || connection.inner == null)
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
            // TableDirect becomes a SELECT of the whole table here, and all other text is
            // rewritten by MapSql for SQLite, whereas the real class hands T-SQL to the SQL CE
            // engine unchanged and opens TableDirect on the table itself.
            string text = CommandType == CommandType.TableDirect ? "SELECT * FROM [" + CommandText + "]" : MapSql(CommandText);
            SqliteCommand cmd = new SqliteCommand(text, connection.inner, Transaction == null ? null : Transaction.inner);
            foreach (SqlCeParameter p in parameters)
            {
                string name = p.ParameterName.StartsWith("@") ? p.ParameterName : "@" + p.ParameterName;
                SqliteParameter sp = new SqliteParameter(name);
                if (p.dbTypeSet) sp.DbType = p.DbType;
                sp.Value = p.Value ?? DBNull.Value;
                cmd.Parameters.Add(sp);
            }
            return cmd;
        }

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = build())
                try { return cmd.ExecuteNonQuery(); }
                catch (SqliteException ex) { throw new SqlCeException(ex.Message, ex); }
        }

        public override object ExecuteScalar()
        {
            using (SqliteCommand cmd = build())
                try
                {
                    object value = cmd.ExecuteScalar();
                    // SQL CE gives count(*) and other int expressions as Int32, SQLite as Int64.
                    if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue)
                        return (int)(long)value;
                    return value;
                }
                catch (SqliteException ex) { throw new SqlCeException(ex.Message, ex); }
        }

        public new SqlCeDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }

        public new SqlCeDataReader ExecuteReader(CommandBehavior behavior)
        {
            SqliteCommand cmd = build();
            try { return new SqlCeDataReader(cmd.ExecuteReader(behavior), cmd); }
            catch (SqliteException ex) { cmd.Dispose(); throw new SqlCeException(ex.Message, ex); }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return ExecuteReader(behavior); }

        private const RegexOptions I = RegexOptions.IgnoreCase;
        private const string Now = "(strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";
        private static readonly Dictionary<string, string> dateParts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            { "year", "%Y" }, { "yy", "%Y" }, { "month", "%m" }, { "mm", "%m" }, { "day", "%d" }, { "dd", "%d" },
            { "dayofyear", "%j" }, { "dy", "%j" }, { "hour", "%H" }, { "minute", "%M" }, { "second", "%S" }, { "weekday", "%w" } };

        /// <summary>
        /// T-SQL (SQL CE dialect) → SQLite: GETDATE() [± days or @parameter], @@IDENTITY, ISNULL, LEN, CONVERT, DATEPART, N'..',
        /// nvarchar(max), text columns COLLATE CI, int IDENTITY(1,1), TOP n / TOP(n), (SELECT ...) ORDER BY. String literals are left as they are.
        /// </summary>
        internal static string MapSql(string sql)
        {
            if (string.IsNullOrEmpty(sql)) return sql;
            List<string> literals = new List<string>();
            // String literals are swapped for numbered markers before any rewriting and put back
            // at the end, so GETDATE() or TOP inside quotes is left alone; for example, 'a''b'
            // becomes marker 0.
            string code = Regex.Replace(sql, "'(?:[^']|'')*'", m => { literals.Add(m.Value); return "\u0001" + (literals.Count - 1) + "\u0002"; });

            code = Regex.Replace(code, @"\bN(?=\u0001)", "");
            code = Regex.Replace(code, @"\bgetdate\s*\(\s*\)\s*([+-])\s*(\d+)\b", "(strftime('%Y-%m-%d %H:%M:%f','now','localtime','$1$2 days'))", I);
            code = Regex.Replace(code, @"\bgetdate\s*\(\s*\)\s*([+-])\s*(@\w+)", "(strftime('%Y-%m-%d %H:%M:%f','now','localtime','$1' || $2 || ' days'))", I);
            code = Regex.Replace(code, @"\bgetdate\s*\(\s*\)", Now, I);
            code = Regex.Replace(code, @"@@IDENTITY\b", "last_insert_rowid()", I);
            code = Regex.Replace(code, @"\bISNULL\s*\(", "IFNULL(", I);
            code = Regex.Replace(code, @"\bLEN\s*\(", "LENGTH(", I);
            code = Regex.Replace(code, @"\bCONVERT\s*\(\s*(\w+)(?:\s*\(\s*(?:\d+|max)\s*\))?\s*,\s*([^,()]+?)\s*(?:,\s*\d+\s*)?\)", "CAST($2 AS $1)", I);
            code = Regex.Replace(code, @"\bDATEPART\s*\(\s*(\w+)\s*,\s*([^()]+?)\s*\)", m => dateParts.ContainsKey(m.Groups[1].Value)
                ? "CAST(strftime('" + dateParts[m.Groups[1].Value] + "'," + m.Groups[2].Value + ") AS INTEGER)" : m.Value, I);
            code = Regex.Replace(code, @"\b((?:n?var)?char|varbinary)\s*\(\s*max\s*\)", "$1", I);

            if (Regex.IsMatch(code, @"^\s*(?:CREATE|ALTER)\s+TABLE\b", I))
                code = Regex.Replace(code, @"(?<=[\w\]]\s+)(?:n?(?:var)?char|n?text)\b(?:\s*\(\s*\d+\s*\))?", "$0 COLLATE CI", I);

            bool identity = false;
            // Both int and bigint IDENTITY columns become INTEGER PRIMARY KEY AUTOINCREMENT, so
            // SQLite's rowid holds them, and the two lines below drop any other primary key the
            // table names.
            code = Regex.Replace(code, @"\b(?:big)?int\b((?:\s+NOT\s+NULL)?)\s+IDENTITY\s*(?:\(\s*\d+\s*,\s*\d+\s*\))?",
                m => { identity = true; return "INTEGER" + m.Groups[1].Value + " PRIMARY KEY AUTOINCREMENT"; }, I);
            if (identity)
            {
                code = Regex.Replace(code, @"(AUTOINCREMENT[^,()]*?)\s+PRIMARY\s+KEY\b", "$1", I);
                code = Regex.Replace(code, @",\s*(?:CONSTRAINT\s+\S+\s+)?PRIMARY\s+KEY\s*(?:CLUSTERED\s*)?\([^)]*\)", "", I);
            }

            // SELECT TOP n ... → SELECT ... LIMIT n, the LIMIT closing that SELECT (its bracket or the statement's end).
            Match top;
            while ((top = Regex.Match(code, @"\bSELECT(\s+DISTINCT)?\s+TOP\s*(?:\(\s*(\d+)\s*\)|(\d+))\s*", I)).Success)
            {
                string n = top.Groups[2].Success ? top.Groups[2].Value : top.Groups[3].Value;
                code = code.Remove(top.Index, top.Length).Insert(top.Index, "SELECT" + top.Groups[1].Value + " ");
                int depth = 0, end = top.Index;
                for (; end < code.Length; end++)
                {
                    char c = code[end];
                    if (c == '(') depth++;
                    else if (c == ')' && depth-- == 0) break;
                    else if (c == ';' && depth == 0) break;
                }
                // Example: SELECT TOP 5 a FROM t WHERE b IN (SELECT c FROM d) becomes SELECT a
                // FROM t WHERE b IN (SELECT c FROM d) LIMIT 5, because the scan passes over the
                // bracket that opens and closes inside.
                code = code.Insert(end, " LIMIT " + n);
            }

            // (SELECT ...) ORDER BY ... → SELECT * FROM (SELECT ...) ORDER BY ... (SQLite takes no bracketed statement)
            Match open = Regex.Match(code, @"^\s*\(\s*SELECT\b", I);
            if (open.Success)
            {
                int depth = 0, end = code.IndexOf('(');
                for (; end < code.Length; end++)
                {
                    if (code[end] == '(') depth++;
                    else if (code[end] == ')' && --depth == 0) break;
                }
                if (end < code.Length && Regex.IsMatch(code.Substring(end + 1), @"^\s*ORDER\s+BY\b", I))
                    code = "SELECT * FROM " + code.TrimStart();
            }

            return Regex.Replace(code, "\u0001(\\d+)\u0002", m => literals[int.Parse(m.Groups[1].Value)]);
        }
    }
}
