/*
 * Narrows abonent queries to undeleted, unblocked rows of a single server type. The override
 * returns every such row as the available contragents, and the static lookup returns just one of
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Courier.NET.DB
{
    public class CourierAbonentEGAIS : CourierAbonent
    {

        public CourierAbonentEGAIS(DbConnection connection)
            : base(connection)
        {
        }

        public override List<CourierAbonent> getAvailableContragents()
        {
            return getAll<CourierAbonent>("(ABN_TYPE IN ('АлкоСервер')) AND ABN_DELETED=0 AND ABN_BLOCKED=0", ABN_CODE);
        }

        public static CourierAbonent getMailServer(CourierAbonent abn)
        {
            CourierAbonent result =  get<CourierAbonent>(@"ABN_TYPE='АлкоСервер' AND ABN_DELETED=0 AND ABN_BLOCKED=0 ");
            // No matching row gives a null result, which is turned into an exception, so callers
            // never receive null.
            if (result == null)
                throw new Exception("В БД отсутствует Портал РосАлкоРегулирования!");
            return result;
        }
    }
}
