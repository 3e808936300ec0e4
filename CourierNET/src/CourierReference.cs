/*
 * Reads and writes entries of the REFERENCE table, where each row is identified by a category and
 * a key and carries up to four string values. Queries go through the engine's database connection
 * and the DBHelper command helpers. read turns a result row into a CourierRefEntry that keeps a
 * back-reference to this object, and those entries save themselves through getEngine.
 * importFromFile and exportToFile move one category between the table and a semicolon-separated
 * text file in code page 1251, showing progress in the shared GUI progress form and hiding it when
 * done.
 */
using Courier.NET.engine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelveLin.util;
using System.IO;
using MelveLin.GUI;
using System.Data.Common;

namespace Courier.NET
{
    /// <summary>
    /// Класс для доступа к справочникам. 
    /// </summary>
    public class CourierReference
    {
        /// <summary>
        /// REF_CATEGORY, REF_KEY and the REF_VAL constants serve both as column names when reading
        /// rows and as parameter names in the queries here and in CourierRefEntry.
        /// </summary>
        public const String TABLE_NAME = "REFERENCE";
        public const String PK = "REF_ID";
        public const String REF_CATEGORY = "REF_CATEGORY";
        public const String REF_KEY = "REF_KEY";
        public const String REF_VALUE = "REF_VALUE";
        public const String REF_VAL2 = "REF_VAL2";
        public const String REF_VAL3 = "REF_VAL3";
        public const String REF_VAL4 = "REF_VAL4";


        public const String ABN_TYPE_CATEGORY_NAME = "ABN_TYPE";

        /// <summary>
        /// Supplies the database connection for every query here; entries created by read reach the
        /// same engine through getEngine.
        /// </summary>
        protected CourierEngine engine;

        public CourierReference(CourierEngine engine)
        {
            this.engine = engine;
        }

        public CourierEngine getEngine()
        {
            return engine;
        }

        /**
        * Возвращает список категорий
        */

        public List<String> getCategories()
        {
            // Returns each distinct category once, sorted. Every value is cast straight to String,
            // so a NULL category in any row would make the cast throw.
            var q = "SELECT DISTINCT REF_CATEGORY FROM REFERENCE ORDER BY REF_CATEGORY";
            var conn = engine.getDBConnection();
            var com = DBHelper.createCommand(q, conn);

            var res = new List<String>();
            using (var reader = com.ExecuteReader())
            {

                while (reader.Read())
                {
                    res.Add((String)reader[REF_CATEGORY]);
                }
                reader.Close();
            }
            return res;
        }


        /// <summary>
        /// Shorthand for an unfiltered read of one category, ordered by key.
        /// </summary>
        public List<DB.CourierRefEntry> getAllEntries(String category)
        {
            return getAllEntries(category, "");
        }

        public List<DB.CourierRefEntry> getAllEntries(String category, String filter)
        {
            return getAllEntries(category, filter, REF_KEY);
        }

        /// <summary>
        /// filter is raw SQL text wrapped in parentheses and appended after the category condition,
        /// and orderBy is placed after ORDER BY as is, so both must be valid SQL for this table;
        /// only category is bound as a parameter.
        /// </summary>
        public List<DB.CourierRefEntry> getAllEntries(String category, String filter, String orderBy)
        {
            if (filter == null) filter = "";
            if (filter.Length > 0)
            {
                // Example: filter "REF_VALUE LIKE 'A%'" with the default order gives "... WHERE
                // (REF_CATEGORY=@category) AND (REF_VALUE LIKE 'A%') ORDER BY REF_KEY"; a null or
                // empty filter adds nothing.
                filter = " AND (" + filter + ")";
            }

            String q = "SELECT * FROM REFERENCE WHERE (REF_CATEGORY=@category)" + filter + " ORDER BY "+orderBy;
            var conn = engine.getDBConnection();



            var res = new List<DB.CourierRefEntry>();
            using (var com = DBHelper.createCommand(q, conn))
            {
                DBHelper.addWithValue(com, "category", category);
                DbDataReader reader = com.ExecuteReader();
                
                    while (reader.Read())
                    {
                        // Each row is mapped by read, so category and key must be non-NULL, while
                        // the four value columns may be NULL and arrive as "".
                        DB.CourierRefEntry entry = read(reader);
                        res.Add(entry);

                    }

                    reader.Close();
                





            }


            return res;
        }

        /// <summary>
        /// NULL and DBNull become "" so entries read from the database never hold null values; any
        /// non-string value in the column makes the cast throw. Being virtual, it can be overridden
        /// to change this conversion.
        /// </summary>
        public virtual String getNullableStrValue(DbDataReader reader, String fieldName)
        {
            var val = reader[fieldName];
            if(val == null || val is DBNull)return "";
            return (String)val;
        }



        /// <summary>
        /// Category and key are cast directly and must be non-NULL; the value columns go through
        /// getNullableStrValue. The entry receives this object as its reference, so its insert,
        /// update and delete run on the same engine.
        /// </summary>
        Courier.NET.DB.CourierRefEntry read(DbDataReader reader)
        {
            return new DB.CourierRefEntry(this)
            {
                category = (String)reader[REF_CATEGORY],
                Key = (String)reader[REF_KEY],
                Value = getNullableStrValue(reader, REF_VALUE),
                Val2 = getNullableStrValue(reader, REF_VAL2),
                Val3 = getNullableStrValue(reader, REF_VAL3),
                Val4 = getNullableStrValue(reader, REF_VAL4)
            };

        }


        /// <summary>
        /// Получить запись по ключу
        /// </summary>
        /// <param name="key"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        public virtual DB.CourierRefEntry get(String key, String category)
        {
            
            // Looks up one row by category and key, with the column constants as parameter names.
            // If several rows match, only the first one returned is used; null means no match.
            var conn = engine.getDBConnection();
            var q = "SELECT * FROM REFERENCE WHERE REF_CATEGORY=@REF_CATEGORY AND REF_KEY=@REF_KEY";
            var com = DBHelper.createCommand(q, conn);
            DBHelper.addWithValue(com, REF_CATEGORY, category);

            DBHelper.addWithValue(com, REF_KEY, key);


            using (var reader = com.ExecuteReader())
            {
                if (reader.Read())
                {
                    return read(reader);

                }
                return null;


            }



        }
        /// <summary>
        /// Получить значение колонки для заданного справочника по его кодировке
        /// </summary>
        /// <param name="category"></param>
        /// <param name="key"></param>
        /// <param name="colName"></param>
        /// <returns></returns>
        public virtual String getColValueByCode(String category, String key, String colName)
        {
            // A missing entry gives null. Otherwise the entry resolves colName against its
            // category's column definitions.
            var res = this.get(key, category);
            if (res == null)
            {
                return null;
            }
            return res.getColumnValue(colName);
        }



        /// <summary>
        /// Each line is "key;value;val2;val3;val4", and only the key and value are needed. Each key
        /// is first looked up in the category, so a key already in the table is updated and a new
        /// key is inserted. A key repeated in the file is written twice, and the later line wins.
        /// </summary>
        public void importFromFile(String filename, String category)
        {
            String[] rows = File.ReadAllLines(filename, Encoding.GetEncoding(1251));

            var count = 0;
            GenericArmGUI.showProgressForm("Загрузка справочника", 0);

            try
            {
                foreach (var line in rows)
                {
                    // Example: "A1;Moscow;RU" splits into three parts, giving Value="Moscow" and
                    // Val2="RU". Val3 and Val4 keep their stored values for an existing entry or
                    // stay null for a new one.
                    var parts = line.Split(";".ToCharArray());
                    //первая пара - код, после ; - значение
                    String key = parts[0];

                    DB.CourierRefEntry entry = get(key, category);
                    var update = true;
                    if (entry == null)
                    {
                        entry = new DB.CourierRefEntry(this);
                        entry.Key = key;
                        entry.category = category;
                        update = false;
                    }
                    {
                        // A line without a semicolon throws at parts[1], and this catch swallows
                        // the error. The entry is still saved, keeping only its key and any old
                        // values.
                        try
                        {
                            entry.Value = parts[1];
                            if (parts.Length > 2)
                                entry.Val2 = parts[2];
                            if (parts.Length > 3)
                                entry.Val3 = parts[3];
                            if (parts.Length > 4)
                                entry.Val4 = parts[4];
                        }
                        catch (Exception) { }
                    }

                    if (update)
                    {
                        entry.update();
                    }
                    else entry.insert();
                    count++;

                    // Progress is refreshed every tenth row using integer math, e.g. 30 of 120
                    // rows gives 100*30/120 = 25.
                    if (count % 10 == 0)
                    {
                        GenericArmGUI.showProgressForm("Загрузка справочника: " + count + " строк", 100 * count / rows.Length);
                    }

                }
            }
            catch (Exception e)
            {
                // Any other failure stops the loop at that row. Rows already written stay in the
                // table, and the error is shown before the progress form is hidden.
                GenericArmGUI.getInstance().showErrorMessage("Ошибка загрузки справочника", e);
            }


            GenericArmGUI.hideProgressForm();
        }


        /// <summary>
        /// Writes every entry of the category, ordered by key, as "key;value;val2;val3;val4", the
        /// same layout importFromFile reads. Since read returns "" for NULL columns, empty fields
        /// appear as nothing between semicolons. For an empty category the loop never runs, so no
        /// division by zero occurs and an empty file is written.
        /// </summary>
        public void exportToFile(String filename, String category)
        {
            var count = 0;
            GenericArmGUI.showProgressForm("Выгрузка справочника", 0);
            try
            {
                var sb = new StringBuilder();
                var res = getAllEntries(category);
                foreach (var entry in res)
                {
                    sb.AppendLine(entry.Key + ";" + entry.Value + ";" + entry.Val2 + ";" + entry.Val3 + ";" + entry.Val4);
                    count++;

                    if (count % 10 == 0)
                    {
                        // Refreshed every tenth entry. res.Count is at least count here, so the
                        // percentage never exceeds 100.
                        GenericArmGUI.showProgressForm("Загрузка справочника: " + count + " строк", 100 * count / res.Count);
                    }
                }

                // The whole text is built in memory and written in one call, so a failure while
                // reading entries leaves the target file untouched.
                File.WriteAllText(filename, sb.ToString(), Encoding.GetEncoding(1251));
            }
            catch (Exception e)
            {
                GenericArmGUI.getInstance().showErrorMessage("Ошибка выгрузки справочника", e);
            }
            GenericArmGUI.hideProgressForm();
        }


    }
}
