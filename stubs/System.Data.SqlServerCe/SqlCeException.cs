// Stand-in for System.Data.SqlServerCe (SQL Server Compact 4.0), which can't be had here: its error type, carrying the SQLite error underneath.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    [Serializable]
    public class SqlCeException : DbException
    {
        public SqlCeException(string message) : base(message) { }

        public SqlCeException(string message, Exception inner) : base(message, inner) { }

        public int NativeError
        {
            get { return InnerException is Mono.Data.Sqlite.SqliteException se ? (int)se.ErrorCode : 0; }
        }
    }
}
