// Stand-in for System.Data.SqlServerCe (SQL Server Compact 4.0), which can't be had here: command parameters (@name),
// handed to SQLite when the command runs.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeParameter : DbParameter
    {
        private DbType dbType = DbType.String;
        private SqlDbType sqlDbType = SqlDbType.NVarChar;
        internal bool dbTypeSet;

        public SqlCeParameter() { }
        public SqlCeParameter(string name, object value) { ParameterName = name; Value = value; }
        public SqlCeParameter(string name, SqlDbType type) { ParameterName = name; SqlDbType = type; }
        public SqlCeParameter(string name, SqlDbType type, int size) : this(name, type) { Size = size; }

        /// <summary>
        /// Setting DbType here leaves SqlDbType as it was, unlike SQL Server Compact, where the two
        /// are linked and setting DbType also sets a matching SqlDbType.
        /// </summary>
        public override DbType DbType { get { return dbType; } set { dbType = value; dbTypeSet = true; } }

        public SqlDbType SqlDbType
        {
            get { return sqlDbType; }
            set
            {
                sqlDbType = value;
                switch (value)
                {
                    case SqlDbType.Int: DbType = DbType.Int32; break;
                    case SqlDbType.BigInt: DbType = DbType.Int64; break;
                    case SqlDbType.SmallInt: DbType = DbType.Int16; break;
                    case SqlDbType.TinyInt: DbType = DbType.Byte; break;
                    case SqlDbType.Bit: DbType = DbType.Boolean; break;
                    case SqlDbType.DateTime: DbType = DbType.DateTime; break;
                    case SqlDbType.Float: DbType = DbType.Double; break;
                    case SqlDbType.Real: DbType = DbType.Single; break;
                    case SqlDbType.Decimal: case SqlDbType.Money: DbType = DbType.Decimal; break;
                    case SqlDbType.UniqueIdentifier: DbType = DbType.Guid; break;
                    case SqlDbType.Image: case SqlDbType.VarBinary: case SqlDbType.Binary: DbType = DbType.Binary; break;
                    default: DbType = DbType.String; break;
                }
            }
        }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; } = "";
        public override int Size { get; set; }
        public override string SourceColumn { get; set; } = "";
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }

        public override void ResetDbType() { dbType = DbType.String; sqlDbType = SqlDbType.NVarChar; dbTypeSet = false; }
    }

    public sealed class SqlCeParameterCollection : DbParameterCollection
    {
        private readonly List<SqlCeParameter> items = new List<SqlCeParameter>();

        public SqlCeParameter Add(SqlCeParameter value) { items.Add(value); return value; }
        public SqlCeParameter Add(string name, object value) { return Add(new SqlCeParameter(name, value)); }
        public SqlCeParameter Add(string name, SqlDbType type) { return Add(new SqlCeParameter(name, type)); }
        public SqlCeParameter Add(string name, SqlDbType type, int size) { return Add(new SqlCeParameter(name, type, size)); }
        public SqlCeParameter AddWithValue(string name, object value) { return Add(new SqlCeParameter(name, value)); }

        public new SqlCeParameter this[int index] { get { return items[index]; } set { items[index] = value; } }
        public new SqlCeParameter this[string name] { get { return items[IndexOf(name)]; } set { items[IndexOf(name)] = value; } }

        public override int Count { get { return items.Count; } }
        public override object SyncRoot { get { return ((ICollection)items).SyncRoot; } }
        public override bool IsFixedSize { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool IsSynchronized { get { return false; } }

        public override int Add(object value) { items.Add((SqlCeParameter)value); return items.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return items.Contains((SqlCeParameter)value); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override int IndexOf(object value) { return items.IndexOf((SqlCeParameter)value); }

        public override int IndexOf(string parameterName)
        {
            string bare = parameterName.TrimStart('@');
            return items.FindIndex(p => string.Equals(p.ParameterName.TrimStart('@'), bare, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value) { items.Insert(index, (SqlCeParameter)value); }
        public override void Remove(object value) { items.Remove((SqlCeParameter)value); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (SqlCeParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = (SqlCeParameter)value; }
    }
}
