/*
 * Maps one row of DOC_HEADERS, a name/value header tied to a document id, onto a record object for
 * the ACourierDBRecord base. The static column-name fields serve as both SQL column names and
 * parameter names, so the insert and update column lists, read and fillInsertParameters must stay
 * in agreement.
 */
using System;
using System.Data.Common;
using MelveLin.util;
using Courier.NET.engine;
namespace Courier.NET.DB
{
    public class CourierDocHeaders : ACourierDBRecord
    {

        protected static string insertQuery = null;
        protected static string updateQuery = null;

        public static string TABLE_NAME = "DOC_HEADERS" ;
        public static string PK = "HEADER_ID";
        public static string HEADER_DOC_ID = "HEADER_DOC_ID";
        public static string HEADER_NAME = "HEADER_NAME";
        public static string HEADER_VALUE = "HEADER_VALUE";
        public static int MAX_HEADER_VAL_LEN = 255;
            

        public int docId;
        public string headerName;
        public string headerValue;

        public CourierDocHeaders(DbConnection connection) : base(connection) { }
        /// <summary>
        /// Without an explicit connection, the record takes the one supplied by the CourierEngine
        /// singleton.
        /// </summary>
        public CourierDocHeaders() {
            connection = CourierEngine.Instance.getDBConnection();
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
            // While insertQuery is null, the statement is generated from the three non-key columns
            // on every call, and the primary key is left out of the list.
            if (insertQuery == null)
            {
                return generateInsertStatement(HEADER_DOC_ID + "," + HEADER_NAME + "," + HEADER_VALUE);
            }
            return insertQuery;
        }

        public override String getUpdateQuery()
        {
            if (updateQuery == null)
            {
                return generateUpdateStatement(HEADER_DOC_ID + "," + HEADER_NAME + "," + HEADER_VALUE);
            }
            return updateQuery;
        }

        public override void read(DbDataReader reader)
        {
            // These are direct casts, so a NULL in any of these columns throws instead of yielding
            // null or zero.
            id = (int)reader[PK]; ;
            docId = (int)reader[HEADER_DOC_ID];
            headerName = (string)reader[HEADER_NAME];
            headerValue = (string)reader[HEADER_VALUE];
        }

        protected override void fillInsertParameters(DbCommand cmd)
        {
            DBHelper.addWithValue(cmd, HEADER_DOC_ID, docId);
            DBHelper.addWithValue(cmd, HEADER_NAME, headerName);
            // The trimmed value replaces headerValue on the object itself. A 300-character value
            // leaves the field holding its first 255 characters once the insert parameters are
            // filled.
            if (headerValue != null && headerValue.Length > MAX_HEADER_VAL_LEN) {
                headerValue = headerValue.Substring(0, MAX_HEADER_VAL_LEN);
            }
            DBHelper.addWithValue(cmd, HEADER_VALUE, headerValue);
        }
    }
}
