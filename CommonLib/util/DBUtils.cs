/*
 * Runs one-off SQL against the database given by the static ConnectionString and the type chosen
 * with InitFactory, opening a new connection per call. execute and executeScalar both go through
 * run. run adds the optional single parameter, invokes the command and applies the error policy.
 * This state is shared by all callers, so it must be set before the first call.
 */
using System;
using System.Data.Common;
using CommonLib.SQL;

namespace CommonLib.util
{
    /// <summary>
    /// Разовые команды по строке соединения ConnectionString (тип базы - InitFactory).
    /// </summary>
    public static class DBUtils
    {
        /// <summary>
        /// Used when InitFactory is never called.
        /// </summary>
        static MyDBType dbType = MyDBType.SQL_CE;

        public static string ConnectionString { get; set; }

        /// <summary>
        /// Ошибки бросаются; иначе пишутся в журнал, а execute/executeScalar возвращают значение по умолчанию.
        /// </summary>
        public static bool raiseExceptionOnErrors { get; set; }

        public static void InitFactory(MyDBType t)
        {
            dbType = t;
        }

        public static DbCommand createCommand(string sql, DbConnection conn)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            return cmd;
        }

        public static void execute(string sql)
        {
            run(sql, null, c => c.ExecuteNonQuery());
        }

        public static T executeScalar<T>(string sql)
        {
            return executeScalar<T>(sql, null);
        }

        /// <summary>
        /// p1 (если не null) передается параметром @param1.
        /// </summary>
        public static T executeScalar<T>(string sql, string p1)
        {
            object o = run(sql, p1, c => c.ExecuteScalar());
            // Null from a swallowed error or an empty result, and DBNull from a NULL column, both
            // give default(T), e.g. 0 for int. Otherwise ChangeType converts, e.g. a long count to
            // int.
            if (o == null || o is DBNull) return default(T);
            return (T)Convert.ChangeType(o, typeof(T));
        }

        static object run(string sql, string p1, Func<DbCommand, object> f)
        {
            try
            {
                using (DbConnection conn = DinamicSQLGeneric.createConnection(dbType, ConnectionString))
                {
                    conn.Open();
                    DbCommand cmd = createCommand(sql, conn);
                    // Only one parameter is supported, and the SQL must refer to it as @param1.
                    if (p1 != null)
                    {
                        DbParameter p = cmd.CreateParameter();
                        p.ParameterName = "@param1";
                        p.Value = p1;
                        cmd.Parameters.Add(p);
                    }
                    return f(cmd);
                }
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace.
                if (raiseExceptionOnErrors) throw;
                RennefenLogger.error(sql + ": " + ex);
                // Null makes execute a no-op and makes executeScalar return default(T).
                return null;
            }
        }
    }
}
