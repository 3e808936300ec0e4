/*
 * Runs SQL against the connection supplied by the shared GenericArmEngine in DBEngine. Each query
 * path builds a command with createCommand, binds parameters with addParams and then executes it.
 * addParams binds header values for @hdrN tokens first, then positional arguments as
 * @param1..@paramN. Failures are logged, and raiseExceptionOnErrors decides whether they are
 * rethrown or turned into a fallback result. DBEngine must be set before the engine-based query
 * methods run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Courier.NET.DB;
using MelveLin.engine;

namespace MelveLin.util
{
    /// <summary>
    /// Запросы к БД текущего соединения движка; позиционные параметры передаются как @param1..@paramN.
    /// </summary>
    public static class DBHelper
    {
        public static GenericArmEngine DBEngine;
        public static string ConnectionString;
        /// <summary>
        /// When false, execute returns -1, executeScalar returns default(T), and executeQuery
        /// returns the rows read so far instead of rethrowing.
        /// </summary>
        public static bool raiseExceptionOnErrors = true;

        public static DbProviderFactory dbFactory
        {
            get
            {
                DbConnection conn = DBEngine == null ? null : DBEngine.getDBConnection();
                // Null when no engine is set or the engine has no connection; otherwise it is the
                // provider factory that matches that connection.
                return conn == null ? null : DbProviderFactories.GetFactory(conn);
            }
        }

        public static DbCommand createCommand(string sql, DbConnection conn)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            return cmd;
        }

        public static void addWithValue(DbCommand cmd, string name, object value)
        {
            DbParameter p = cmd.CreateParameter();
            // The name always gets a leading '@', so "param1" and "@param1" bind the same
            // placeholder. A null value is stored as DBNull.Value so that it reaches the database
            // as NULL.
            p.ParameterName = name.StartsWith("@") ? name : "@" + name;
            p.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(p);
        }

        public static void addParams(DbCommand cmd, object[] args)
        {
            // Each @hdrN token in the SQL is bound to the entry at index N of
            // CourierDBAdapter.headerNames, read under a lock on that object. A token repeated in
            // the text is bound only once. For example, "WHERE a=@hdr3" adds @hdr3 with the value
            // of headerNames[3].
            lock (CourierDBAdapter.headerNames)
                foreach (Match m in Regex.Matches(cmd.CommandText, @"@hdr(\d+)\b"))
                    if (!cmd.Parameters.Contains(m.Value)) addWithValue(cmd, m.Value, CourierDBAdapter.headerNames[int.Parse(m.Groups[1].Value)]);
            if (args == null) return;
            // Positional arguments are numbered from 1, so args {5, "x"} become @param1=5 and
            // @param2="x".
            for (int i = 0; i < args.Length; i++) addWithValue(cmd, "param" + (i + 1), args[i]);
        }

        private static DbCommand prepare(string sql, object[] args)
        {
            // Always uses the engine's current connection with no transaction; the transactional
            // overload below takes both explicitly.
            DbCommand cmd = createCommand(sql, DBEngine.getDBConnection());
            addParams(cmd, args);
            return cmd;
        }

        public static int execute(string sql, params object[] args)
        {
            try
            {
                return prepare(sql, args).ExecuteNonQuery();
            }
            catch (Exception e)
            {
                RennefenLogger.error("Ошибка выполнения запроса " + sql, e);
                if (raiseExceptionOnErrors) throw;
                return -1;
            }
        }

        public static object executeScalar(string sql, params object[] args)
        {
            return executeScalar<object>(sql, args);
        }

        public static T executeScalar<T>(string sql, params object[] args)
        {
            try
            {
                object o = prepare(sql, args).ExecuteScalar();
                // No row and a NULL column both yield default(T), for example 0 for int, so
                // neither can be told apart from a stored zero.
                if (o == null || o == DBNull.Value) return default(T);
                if (o is T) return (T)o;
                // Only a value of a different type is converted. For example, a long 42 read by
                // executeScalar<int> becomes the int 42. A conversion that cannot be done throws
                // and is handled like a query error.
                return (T)Convert.ChangeType(o, typeof(T));
            }
            catch (Exception e)
            {
                RennefenLogger.error("Ошибка выполнения запроса " + sql, e);
                if (raiseExceptionOnErrors) throw;
                return default(T);
            }
        }

        /// <summary>
        /// Unlike the other query methods, this overload neither logs nor checks
        /// raiseExceptionOnErrors, so every failure propagates to the caller that supplied the
        /// connection and transaction.
        /// </summary>
        public static T executeScalar<T>(DbConnection conn, DbTransaction tran, string sql, params object[] args)
        {
            DbCommand cmd = createCommand(sql, conn);
            cmd.Transaction = tran;
            addParams(cmd, args);
            object o = cmd.ExecuteScalar();
            if (o == null || o == DBNull.Value) return default(T);
            if (o is T) return (T)o;
            return (T)Convert.ChangeType(o, typeof(T));
        }

        public static List<Dictionary<string, object>> executeQuery(string sql, params object[] args)
        {
            List<Dictionary<string, object>> res = new List<Dictionary<string, object>>();
            try
            {
                using (DbDataReader reader = prepare(sql, args).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Dictionary<string, object> row = new Dictionary<string, object>();
                        for (int i = 0; i < reader.FieldCount; i++)
                            row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        res.Add(row);
                    }
                }
            }
            catch (Exception e)
            {
                RennefenLogger.error("Ошибка выполнения запроса " + sql, e);
                // With raising turned off, the returned list may hold the rows that were read
                // before the failure.
                if (raiseExceptionOnErrors) throw;
            }
            return res;
        }
    }
}
