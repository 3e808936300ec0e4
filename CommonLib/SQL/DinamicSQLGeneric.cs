using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using FirebirdSql.Data.FirebirdClient;

namespace CommonLib.SQL
{
    /// <summary>
    /// Доступ к базе учета: SQL CE (файл .sdf) или MS SQL. Каждый запрос открывает свое соединение.
    /// Параметры команд - @par1..@parN по порядку, null передается как NULL.
    /// </summary>
    public class DinamicSQLGeneric
    {
        protected string connStr;
        protected MyDBType dbType;

        /// <summary>
        /// Строка с ".sdf" - SQL CE, иначе MS SQL.
        /// </summary>
        public DinamicSQLGeneric(string connStr)
            : this(connStr, connStr.ToLower().Contains(".sdf") ? MyDBType.SQL_CE : MyDBType.MsSql)
        {
        }

        protected DinamicSQLGeneric(string connStr, MyDBType dbType)
        {
            this.connStr = connStr;
            this.dbType = dbType;
        }

        public bool IsMSSQL { get { return dbType == MyDBType.MsSql; } }

        /// <summary>
        /// Идентификатор, выданный базой последней вставкой (@@IDENTITY после последнего ExecuteNonQuery).
        /// </summary>
        public object Identity { get; protected set; }

        public string getConnStr()
        {
            return connStr;
        }

        internal static DbConnection createConnection(MyDBType t, string cs)
        {
            switch (t)
            {
                case MyDBType.SQL_CE: return new SqlCeConnection(cs);
                case MyDBType.FIREBIRD: return new FbConnection(cs);
                default: return new SqlConnection(cs);
            }
        }

        /// <summary>
        /// Новое, еще не открытое соединение.
        /// </summary>
        public DbConnection getConnection()
        {
            return createConnection(dbType, connStr);
        }

        public void testConnection()
        {
            using (DbConnection c = getConnection())
            {
                c.Open();
            }
        }

        DbCommand createCommand(DbConnection c, string sql, object[] pars)
        {
            DbCommand cmd = c.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; pars != null && i < pars.Length; i++)
            {
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = "@par" + (i + 1);
                p.Value = pars[i] ?? DBNull.Value;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        /// <summary>
        /// Выполняет команду, pars - значения @par1..@parN; возвращает число затронутых строк.
        /// </summary>
        public int ExecuteNonQuery(string sql, params object[] pars)
        {
            using (DbConnection c = getConnection())
            {
                c.Open();
                int n = createCommand(c, sql, pars).ExecuteNonQuery();
                if (dbType != MyDBType.FIREBIRD)
                {
                    object id = createCommand(c, "SELECT @@IDENTITY", null).ExecuteScalar();
                    Identity = id is DBNull ? null : id;
                }
                return n;
            }
        }

        /// <summary>
        /// Строки запроса: ключи - имена колонок в верхнем регистре, NULL - null.
        /// </summary>
        public List<Dictionary<string, object>> ExecuteQuery(string sql)
        {
            var res = new List<Dictionary<string, object>>();
            using (DbConnection c = getConnection())
            {
                c.Open();
                using (DbDataReader r = createCommand(c, sql, null).ExecuteReader())
                {
                    while (r.Read())
                    {
                        var row = new Dictionary<string, object>();
                        for (int i = 0; i < r.FieldCount; i++)
                        {
                            object v = r.GetValue(i);
                            row[r.GetName(i).ToUpper()] = v is DBNull ? null : v;
                        }
                        res.Add(row);
                    }
                }
            }
            return res;
        }
    }
}
