/*
 * Active-record base for database table rows: each instance holds all columns of its row in
 * dbFields and its key in id. The connection is taken lazily from the static DBEngine. Subclasses
 * supply the table and key names and may supply insert and update SQL with fillInsertParameters.
 * Static generic helpers create instances through Activator, so subclasses need a public
 * parameterless constructor, and fill them through fillList. After a successful insert or update,
 * the bound parameter values are copied back into dbFields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using MelveLin.engine;
using MelveLin.util;

namespace Courier.NET.DB
{
    /// <summary>
    /// Запись таблицы БД (active record): чтение по ключу и условию, вставка, изменение, удаление.
    /// Параметры условий передаются как @param1..@paramN.
    /// </summary>
    public abstract class AGenericDBRecord
    {
        /// <summary>
        /// Shared by every record type; getConnection returns null while it is unset.
        /// </summary>
        public static GenericArmEngine DBEngine;

        /// <summary>
        /// Static fields of this non-generic base are a single pair for all subclasses; a subclass
        /// needing its own SQL overrides getInsertQuery or getUpdateQuery.
        /// </summary>
        protected static string insertQuery = null;
        protected static string updateQuery = null;

        public DbConnection connection;
        /// <summary>
        /// Column name to raw value, including DBNull, from the last read. It is replaced on read
        /// and updated by keepFields and updateColumnValue.
        /// </summary>
        public Dictionary<string, object> dbFields;
        public int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public abstract string getTableName();
        public abstract string getPKName();
        public virtual string getInsertQuery() { return insertQuery; }
        public virtual string getUpdateQuery() { return updateQuery; }
        protected virtual void fillInsertParameters(DbCommand cmd) { }

        /// <summary>
        /// Replaces dbFields with a new map of every column of the current reader row.
        /// </summary>
        public virtual void read(DbDataReader reader)
        {
            dbFields = new Dictionary<string, object>();
            recordToHashMap(reader, dbFields);
        }

        /// <summary>
        /// The column names are ignored here; subclasses may override this to use the precomputed
        /// names that fillList passes.
        /// </summary>
        public virtual void read(DbDataReader reader, string[] columnNames)
        {
            read(reader);
        }

        protected DbConnection getConnection()
        {
            // The first connection obtained is cached on the instance and reused by every later
            // command of this record.
            if (connection == null && DBEngine != null) connection = DBEngine.getDBConnection();
            return connection;
        }

        /// <summary>Значение поля прочитанной записи строкой (как хранится; числа и даты - в инвариантной культуре); null - нет значения.</summary>
        public string getDBField(string name)
        {
            if (dbFields == null) return null;
            object o;
            // Example: a decimal 12.5 comes back as "12.5" in any UI culture, and a missing column
            // or DBNull gives null.
            return dbFields.TryGetValue(name, out o) && o != null && o != DBNull.Value ? Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture) : null;
        }

        #region Формирование запросов

        /// <summary>Ключ таблицы: последнее из имен, перечисленных через "+".</summary>
        protected string getPKColumn()
        {
            // Example: "A+B+ID" gives "ID"; a name without "+" is returned as is.
            string pk = getPKName();
            int i = pk.LastIndexOf('+');
            return i >= 0 ? pk.Substring(i + 1) : pk;
        }

        public string generateInsertStatement(string fields)
        {
            string[] names = splitFields(fields);
            // Example: " NAME, CODE ,," on table T gives "INSERT INTO T (NAME,CODE) VALUES
            // (@NAME,@CODE)", since splitFields drops empty and blank entries.
            return "INSERT INTO " + getTableName() + " (" + string.Join(",", names) + ") VALUES (" + string.Join(",", names.Select(n => "@" + n)) + ")";
        }

        public string generateUpdateStatement(string fields)
        {
            string[] names = splitFields(fields);
            // The key condition uses a parameter named after the key column, which update() binds
            // from id if fillInsertParameters did not.
            return "UPDATE " + getTableName() + " SET " + string.Join(",", names.Select(n => n + "=@" + n)) + " WHERE " + getPKColumn() + "=@" + getPKColumn();
        }

        private static string[] splitFields(string fields)
        {
            return fields.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
        }

        #endregion

        #region Чтение

        public static string[] getColumnNames(DbDataReader reader)
        {
            string[] res = new string[reader.FieldCount];
            for (int i = 0; i < res.Length; i++) res[i] = reader.GetName(i);
            return res;
        }

        public void recordToHashMap(DbDataReader reader, Dictionary<string, object> map)
        {
            recordToHashMap(reader, map, getColumnNames(reader));
        }

        public void recordToHashMap(DbDataReader reader, Dictionary<string, object> map, string[] columnNames)
        {
            for (int i = 0; i < columnNames.Length; i++)
            {
                // Values are taken by position, so columnNames must follow the reader's column
                // order.
                map[columnNames[i]] = reader.GetValue(i);
            }
        }

        public string getNullableStrValue(Dictionary<string, object> map, string name)
        {
            object o;
            // A missing name and DBNull both give null; Convert in the int and date versions
            // throws on values that cannot be converted.
            if (!map.TryGetValue(name, out o) || o == null || o == DBNull.Value) return null;
            return o.ToString();
        }

        public int? getNullableIntValue(Dictionary<string, object> map, string name)
        {
            object o;
            if (!map.TryGetValue(name, out o) || o == null || o == DBNull.Value) return null;
            return Convert.ToInt32(o);
        }

        public DateTime? getNullableDateTimeValue(Dictionary<string, object> map, string name)
        {
            object o;
            if (!map.TryGetValue(name, out o) || o == null || o == DBNull.Value) return null;
            return Convert.ToDateTime(o);
        }

        public string getNullableStrValue(DbDataReader reader, string name)
        {
            object o = reader[name];
            return (o == null || o == DBNull.Value) ? null : o.ToString();
        }

        public int? getNullableIntValue(DbDataReader reader, string name)
        {
            object o = reader[name];
            return (o == null || o == DBNull.Value) ? (int?)null : Convert.ToInt32(o);
        }

        public DateTime? getNullableDateTimeValue(DbDataReader reader, string name)
        {
            object o = reader[name];
            return (o == null || o == DBNull.Value) ? (DateTime?)null : Convert.ToDateTime(o);
        }

        public virtual bool getById(int id)
        {
            // id is set only when a row is found. On a miss, dbFields keeps its earlier contents,
            // which is also what refresh leaves behind when the row has gone.
            DbCommand cmd = DBHelper.createCommand("SELECT * FROM " + getTableName() + " WHERE " + getPKColumn() + "=@id", getConnection());
            DBHelper.addWithValue(cmd, "id", id);
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                if (!reader.Read()) return false;
                read(reader);
                this.id = id;
                return true;
            }
        }

        public virtual void refresh()
        {
            getById(id);
        }

        /// <summary>Читатель записей по условию (без "WHERE") с сортировкой; параметры - @param1..</summary>
        public DbDataReader getAll(string where)
        {
            return getAll(where, "");
        }

        public DbDataReader getAll(string where, string orderBy, params object[] args)
        {
            string sql = "SELECT * FROM " + getTableName();
            // The where and orderBy texts are pasted into the SQL as given; values should go
            // through args as parameters.
            if (!string.IsNullOrEmpty(where)) sql += " WHERE " + where;
            if (!string.IsNullOrEmpty(orderBy)) sql += " ORDER BY " + orderBy;
            DbCommand cmd = DBHelper.createCommand(sql, getConnection());
            DBHelper.addParams(cmd, args);
            return cmd.ExecuteReader();
        }

        /// <summary>Запись по ключу; null - нет такой.</summary>
        public static T getById<T>(int id) where T : AGenericDBRecord
        {
            T rec = Activator.CreateInstance<T>();
            return rec.getById(id) ? rec : null;
        }

        /// <summary>Первая запись произвольного запроса SELECT (параметры - @param1..); null - записей нет.</summary>
        public static T getFromQuery<T>(string sql, object[] args) where T : AGenericDBRecord
        {
            return select<T>(sql, args).FirstOrDefault();
        }

        public static T get<T>(string where, params object[] args) where T : AGenericDBRecord
        {
            // All matching rows are read and only the first is returned.
            List<T> list = getAll<T>(where, "", args);
            return list.Count > 0 ? list[0] : null;
        }

        public static List<T> getAll<T>(string where, string orderBy, params object[] args) where T : AGenericDBRecord
        {
            // The instance exists only to supply the table name and connection.
            T dummy = Activator.CreateInstance<T>();
            List<T> res = new List<T>();
            using (DbDataReader reader = dummy.getAll(where, orderBy, args))
            {
                fillList(reader, res);
            }
            return res;
        }

        public static List<T> getAll<T>(string where) where T : AGenericDBRecord
        {
            return getAll<T>(where, "");
        }

        /// <summary>Записи по произвольному запросу SELECT.</summary>
        public static List<T> select<T>(string sql, params object[] args) where T : AGenericDBRecord
        {
            T dummy = Activator.CreateInstance<T>();
            // Runs any SELECT on the connection of a throwaway instance; args bind in order as
            // @param1..@paramN.
            DbCommand cmd = DBHelper.createCommand(sql, dummy.getConnection());
            DBHelper.addParams(cmd, args);
            List<T> res = new List<T>();
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                fillList(reader, res);
            }
            return res;
        }

        public static List<T> getFromQuery<T>(DbCommand cmd, string[] columnNames) where T : AGenericDBRecord
        {
            List<T> res = new List<T>();
            // Runs a command the caller already built and disposes its reader.
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                fillList(reader, res);
            }
            return res;
        }

        private static void fillList<T>(DbDataReader reader, List<T> res) where T : AGenericDBRecord
        {
            string[] columns = null;
            while (reader.Read())
            {
                // Column names are read once, on the first row, and shared by every record.
                if (columns == null) columns = getColumnNames(reader);
                T rec = Activator.CreateInstance<T>();
                rec.read(reader, columns);
                // If read left id at 0, it is taken from the key column; a NULL or absent key
                // column leaves it at 0.
                if (rec.id == 0)
                {
                    int idx = Array.IndexOf(columns, rec.getPKColumn());
                    if (idx >= 0 && !reader.IsDBNull(idx)) rec.id = Convert.ToInt32(reader.GetValue(idx));
                }
                res.Add(rec);
            }
        }

        #endregion

        #region Изменение

        /// <summary>Вставка записи; возвращает ключ новой записи.</summary>
        public virtual int insert()
        {
            insertNoReturns();
            // Runs on the same cached connection right after the insert; a NULL result sets id to
            // 0.
            DbCommand cmd = DBHelper.createCommand("SELECT @@IDENTITY", getConnection());
            object o = cmd.ExecuteScalar();
            id = (o == null || o == DBNull.Value) ? 0 : Convert.ToInt32(o);
            return id;
        }

        public virtual bool insertNoReturns()
        {
            DbCommand cmd = DBHelper.createCommand(getInsertQuery(), getConnection());
            fillInsertParameters(cmd);
            // Returns whether any row was affected.
            return keepFields(cmd, cmd.ExecuteNonQuery() > 0);
        }

        public virtual bool update()
        {
            DbCommand cmd = DBHelper.createCommand(getUpdateQuery(), getConnection());
            fillInsertParameters(cmd);
            // This ensures the WHERE key of a generated update statement has a value.
            if (!cmd.Parameters.Contains("@" + getPKColumn())) DBHelper.addWithValue(cmd, getPKColumn(), id);
            return keepFields(cmd, cmd.ExecuteNonQuery() > 0);
        }

        /// <summary>Записанные значения - в поля записи (dbFields), как после чтения.</summary>
        private bool keepFields(DbCommand cmd, bool written)
        {
            // Nothing is copied back when no row was affected. Parameter names lose a leading "@"
            // so they match the column names of a read.
            if (written && dbFields == null) dbFields = new Dictionary<string, object>();
            if (written) foreach (DbParameter p in cmd.Parameters) dbFields[p.ParameterName.TrimStart('@')] = p.Value;
            return written;
        }

        public virtual bool delete()
        {
            DbCommand cmd = DBHelper.createCommand("DELETE FROM " + getTableName() + " WHERE " + getPKColumn() + "=@id", getConnection());
            DBHelper.addWithValue(cmd, "id", id);
            return cmd.ExecuteNonQuery() > 0;
        }

        public bool updateColumnValue(string column, object value)
        {
            // The column name is concatenated into the SQL, and only the value is a parameter.
            DbCommand cmd = DBHelper.createCommand("UPDATE " + getTableName() + " SET " + column + "=@val WHERE " + getPKColumn() + "=@id", getConnection());
            DBHelper.addWithValue(cmd, "val", value);
            DBHelper.addWithValue(cmd, "id", id);
            bool res = cmd.ExecuteNonQuery() > 0;
            // The cached value changes only when a row was actually updated and fields were
            // already read.
            if (res && dbFields != null) dbFields[column] = value;
            return res;
        }

        #endregion
    }
}
