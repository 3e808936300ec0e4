/*
 * Maps a DOC_HISTORY row onto a record for the ACourierDBRecord base. The row is an event entry on
 * a document, with an optional related document, a type, an alert level, a comment and a user.
 * read first copies the row into dbFields, then resolves the user through a static cache keyed by
 * user id and shared by every instance. fillInsertParameters supplies values for the generated
 * insert and trims overlong comments. DH_DATE is read back but is not among the inserted or
 * updated columns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelveLin.util;
using System.Data.Common;

namespace Courier.NET.DB
{
    public class CourierDocHistory : ACourierDBRecord
    {
        protected static string insertQuery = null;
        protected static string updateQuery = null;

        public const string TABLE_NAME = "DOC_HISTORY";

        public const string PK = "DH_ID";
        public const string DH_DOC_ID = "DH_DOC_ID" ;
        public const string DH_REL_DOC_ID = "DH_REL_DOC_ID" ;
        public const string DH_DATE = "DH_DATE" ;
        public const string DH_TYPE = "DH_TYPE" ;
        public const string DH_COMMENT = "DH_COMMENT";
        public const string DH_ALERT_LEVEL = "DH_ALERT_LEVEL";
        public const string DH_USER_ID = "DH_USER_ID";

        public const int MAX_COMMENT_LEN = 4000;

        public int docId;
        public int? relDocId;
        public DateTime date;
        public string type;
        public string comment;
        public string alertLevel;
        /// <summary>
        /// Because this cache is static, a CourierUser loaded once is reused by every history
        /// record in the process with the same user id and is never reloaded.
        /// </summary>
        protected static Dictionary<int, CourierUser> users = new Dictionary<int, CourierUser>();
        public int userId;
        public CourierUser user;

        public const string ALERT_LEVEL_INFO = "INFO";
        public const string ALERT_LEVEL_WARNING = "WARN";
        public const string ALERT_LEVEL_ERROR = "ERROR";

        public CourierDocHistory() : base() { }
        public CourierDocHistory(DbConnection connection) : base(connection) { }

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
            if (insertQuery == null)
            {
                // These six columns match, in order, the parameters added by fillInsertParameters,
                // and the key is left out.
                return generateInsertStatement(DH_DOC_ID + "," + DH_REL_DOC_ID + "," + DH_TYPE + "," + DH_ALERT_LEVEL + "," + DH_COMMENT+","+DH_USER_ID);
            }
            return insertQuery;
        }

        public override String getUpdateQuery()
        {
            if (updateQuery == null)
            {
                return generateUpdateStatement(DH_DOC_ID + "," + DH_REL_DOC_ID + "," + DH_TYPE + "," + DH_ALERT_LEVEL + "," + DH_COMMENT+","+DH_USER_ID);
            }
            return updateQuery;
        }

        public override void read(DbDataReader reader)
        {
            dbFields = new Dictionary<string, object>();
            // Only relDocId goes through getNullableIntValue. Every other column is cast directly,
            // so a NULL there makes the cast throw.
            recordToHashMap(reader, dbFields);

            id = (int)dbFields[PK];
            docId = (int)dbFields[DH_DOC_ID];
            relDocId = getNullableIntValue(dbFields, DH_REL_DOC_ID);
            date = (DateTime)dbFields[DH_DATE];
            type = (string)dbFields[DH_TYPE];
            alertLevel = (string)dbFields[DH_ALERT_LEVEL];
            comment = (string)dbFields[DH_COMMENT];
            userId = (int)dbFields[DH_USER_ID ];
            user = null;
            // On a cache miss, a new CourierUser is read from the same reader row and stored under
            // userId. On a hit, the cached object is used and the row's user columns are not read.
            if (!users.TryGetValue(userId, out user))
            {
                user = new CourierUser(connection);
                user.read(reader);

                users.Add(userId, user);
            }

            
        }

        protected override void fillInsertParameters(DbCommand cmd)
        {
            DBHelper.addWithValue(cmd, DH_DOC_ID, docId);
            // relDocId is an int? and may be null when the entry has no related document.
            DBHelper.addWithValue(cmd, DH_REL_DOC_ID, relDocId);
            DBHelper.addWithValue(cmd, DH_TYPE, type);
            DBHelper.addWithValue(cmd, DH_ALERT_LEVEL, alertLevel);
            // The trimmed text replaces comment on the object itself. A 5000-character comment
            // stays at its first 4000 characters once the insert parameters are filled.
            if (comment != null && comment.Length > MAX_COMMENT_LEN)
            {
                comment = comment.Substring(0, MAX_COMMENT_LEN);
            }
            DBHelper.addWithValue(cmd, DH_COMMENT, comment);
            DBHelper.addWithValue(cmd, DH_USER_ID, userId);
        }
    }
}
