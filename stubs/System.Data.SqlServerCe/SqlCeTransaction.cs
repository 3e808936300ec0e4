// Stand-in for System.Data.SqlServerCe (SQL Server Compact 4.0), which can't be had here: a transaction, kept by SQLite.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeTransaction : DbTransaction
    {
        internal readonly SqliteTransaction inner;
        private readonly SqlCeConnection connection;

        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            this.inner = inner;
        }

        public new SqlCeConnection Connection { get { return connection; } }
        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return inner.IsolationLevel; } }

        public override void Commit() { inner.Commit(); }
        /// <summary>
        /// The mode is ignored and SQLite commits the same way for both, whereas SQL Server Compact
        /// flushes to disk at once only with Immediate.
        /// </summary>
        public void Commit(CommitMode mode) { inner.Commit(); }
        public override void Rollback() { inner.Rollback(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
