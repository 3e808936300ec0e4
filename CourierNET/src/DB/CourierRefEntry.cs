/*
 * Holds one reference-table row, with its category, key and up to four values, and writes itself
 * back with INSERT, UPDATE or DELETE statements that find the row by category and key. It reaches
 * the database through the CourierReference it was created with. getColumnValue maps a column
 * title from the category definition in the engine's ReferenceCategories onto the key or one of
 * the four values.
 */
using Courier.NET.engine;
using System;

namespace Courier.NET.DB
{
    /** Структура записи в справочнике */
    public class CourierRefEntry
    {

        /// <summary>
        /// Source of the engine and connection for insert, update and delete.
        /// </summary>
        protected CourierReference reference;

        public CourierRefEntry(CourierReference reference)
        {
            this.reference = reference;
        }


        public String Key { get; set; }
        public String Value { get; set; }
        private String val2;
        public String Val2
        {
            get { return val2; }
            set { val2 = value; }
        }
        public String Val3 { get; set; }
        public String Val4 { get; set; }
        /// <summary>
        /// Together with Key it identifies the row. update and delete match on both, so changing
        /// either before update targets a different row.
        /// </summary>
        public String category;

        public String getColumnValue(String colName)
        {
            var cat = CourierEngine.Instance.ReferenceCategories.getCategory(category);
            // A title equal to the key column's title, compared case-sensitively here, returns
            // Key.
            if (colName.Equals(cat.Key.Title))
            {
                return Key;
            }

            // The values are joined with tabs and split again, so position 0 is Value, 1 is Val2
            // and so on, and null values become "". A value that itself contains a tab shifts the
            // later positions. Example: with columns [Name, Region], Value "X" and Val2 "Y",
            // colName "region" matches the second column in any letter case and returns "Y".
            var buf = Value + "\t" + val2+"\t"+Val3+"\t"+Val4;
            var columnValues = buf.Split("\t".ToCharArray());
            
            var colIndex = 0;
            foreach (var col in cat.Columns)
            {
                if (col.Title.Equals(colName,StringComparison.OrdinalIgnoreCase))
                {
                    // Titles whose position falls past the split values return "", and so do
                    // unknown titles.
                    if (colIndex >= columnValues.Length) return "";
                    return columnValues[colIndex];
                }
                colIndex++;
            }
            return "";
        }



        public Boolean insert()
        {
            var q = "INSERT INTO REFERENCE (REF_CATEGORY, REF_KEY, REF_VALUE, REF_VAL2, REF_VAL3, REF_VAL4) VALUES (@REF_CATEGORY, @REF_KEY, @REF_VALUE, @REF_VAL2, @REF_VAL3, @REF_VAL4)";
            var conn = reference.getEngine().getDBConnection();
            var com = MelveLin.util.DBHelper.createCommand(q, conn);
            MelveLin.util.DBHelper.addWithValue(com, CourierReference.REF_CATEGORY, category);
            MelveLin.util.DBHelper.addWithValue(com, CourierReference.REF_KEY, Key);
            MelveLin.util.DBHelper.addWithValue(com, CourierReference.REF_VALUE, Value);
            MelveLin.util.DBHelper.addWithValue(com, CourierReference.REF_VAL2, Val2);
            MelveLin.util.DBHelper.addWithValue(com, CourierReference.REF_VAL3, Val3);
            MelveLin.util.DBHelper.addWithValue(com, CourierReference.REF_VAL4, Val4);
           
            var count = com.ExecuteNonQuery();
            // True when at least one row was inserted.
            return count > 0;
          

        }

        /// <summary>
        /// Changes only the four values. It returns false when no row has this category and key, so
        /// new keys must be inserted instead, as importFromFile does.
        /// </summary>
        public Boolean update()
        {
            var q = "UPDATE REFERENCE SET REF_VALUE=@REF_VALUE, REF_VAL2=@REF_VAL2, REF_VAL3=@REF_VAL3, REF_VAL4=@REF_VAL4 WHERE REF_CATEGORY=@REF_CATEGORY AND REF_KEY=@REF_KEY";
            var conn = reference.getEngine().getDBConnection();
            var com = MelveLin.util.DBHelper.createCommand(q, conn);
            MelveLin.util.DBHelper.addWithValue(com, CourierReference.REF_VALUE, Value);
            MelveLin.util.DBHelper.addWithValue(com, CourierReference.REF_VAL2, Val2);
            MelveLin.util.DBHelper.addWithValue(com, CourierReference.REF_VAL3, Val3);
            MelveLin.util.DBHelper.addWithValue(com, CourierReference.REF_VAL4, Val4);
            MelveLin.util.DBHelper.addWithValue(com, CourierReference.REF_CATEGORY, category);
            MelveLin.util.DBHelper.addWithValue(com, CourierReference.REF_KEY, Key);
           
            return com.ExecuteNonQuery() > 0;
        }

        /// <summary>
        /// Removes every row with this category and key; true if any were removed.
        /// </summary>
        public Boolean delete()
        {
            var q = "DELETE FROM REFERENCE WHERE REF_CATEGORY=@REF_CATEGORY AND REF_KEY=@REF_KEY";
            var conn = reference.getEngine().getDBConnection();
            var com = MelveLin.util.DBHelper.createCommand(q, conn);
      
            MelveLin.util.DBHelper.addWithValue(com, CourierReference.REF_CATEGORY, category);
            MelveLin.util.DBHelper.addWithValue(com, CourierReference.REF_KEY, Key);
            
            return com.ExecuteNonQuery() > 0;
        }

    }
}
