/*
 * Maps one row of the DOC_TYPES table onto four string fields for the ACourierDBRecord base. The
 * base builds the insert and update statements from the column lists returned here and binds them
 * through fillInsertParameters. read takes the integer primary key into id and reads the text
 * columns through getNullableStrValue.
 */
using System;
using MelveLin.util;
using System.Data.Common;

namespace Courier.NET.DB
{
    public class CourierDocumentType : ACourierDBRecord
    {
        public const String TABLE_NAME = "DOC_TYPES";
        public const String PK = "DT_ID";
        public const String TYPE = "DT_TYPE";
        public const String DESCRIPTION = "DT_DESCRIPTION";
        public const String CODE = "DT_CODE";
        public const String VERSION = "DT_VERSION";

        public String DocType;
        public String Description;
        public String Code;
        public String Version;

        public CourierDocumentType(DbConnection conn)
        {
            connection = conn;
        }

        public override String getTableName()
        {
            return TABLE_NAME;
        }

        public override String getPKName()
        {
            return PK;
        }

        public override String getInsertQuery()
        {
            // The same four columns appear in getUpdateQuery and are bound by name in
            // fillInsertParameters, so a column added here must be added in all three places.
            return generateInsertStatement(TYPE+","+DESCRIPTION+","+CODE+","+VERSION);
        }

        public override String getUpdateQuery()
        {
            return generateUpdateStatement(TYPE + "," + DESCRIPTION + "," + CODE + "," + VERSION);
        }

        public override void read(DbDataReader reader)
        {
            // The key column is cast to Int32, so it must hold a non-NULL integer.
            id = (Int32)reader[PK];
            DocType = getNullableStrValue(reader, TYPE);
            Description = getNullableStrValue(reader, DESCRIPTION);
            Code = getNullableStrValue(reader, CODE);
            Version = getNullableStrValue(reader, VERSION);          
        }

        protected override void fillInsertParameters(DbCommand cmd)
        {
            DBHelper.addWithValue(cmd, TYPE, DocType);
            DBHelper.addWithValue(cmd, DESCRIPTION, Description);
            DBHelper.addWithValue(cmd, CODE, Code);
            DBHelper.addWithValue(cmd, VERSION, Version);  
        }
       
      
    }
}
