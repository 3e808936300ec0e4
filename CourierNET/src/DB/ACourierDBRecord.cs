/*
 * Base for database records that get their connection from the engine singleton and load a data
 * row as a name-to-value map.
 */
using System.Collections.Generic;
using System.Data.Common;
using Courier.NET.engine;

namespace Courier.NET.DB
{
    public abstract class ACourierDBRecord : AGenericDBRecord
    {
        public ACourierDBRecord()
        {
            // With no engine instance the connection is left unset rather than failing.
            if ( CourierEngine.Instance == null )
                return;
            connection = CourierEngine.Instance.getDBConnection();
        }

        public override void read( DbDataReader reader )
        {
            // Each read starts a new map, so values from an earlier row do not carry over.
            dbFields = new Dictionary<string, object>();
            recordToHashMap( reader, dbFields );
        }

        public ACourierDBRecord( DbConnection conn )
        {
            connection = conn;
        }

        protected DbConnection getDbConnection()
        {
            return CourierEngine.Instance.getDBConnection();
        }

        protected ICourierDBAdapter getDbAdapter()
        {
            return CourierEngine.Instance.dbAdapter;
        }
    }
}
