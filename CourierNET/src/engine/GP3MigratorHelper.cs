using System;
using Courier.NET.DB;
using MelveLin.util;

namespace Courier.NET.engine
{
    /// <summary>
    /// Учетные записи ГП3: ящики в почтовом домене настройки GP3/DomainName. Старая учетная запись
    /// организации и ее запись ГП3 совпадают по коду и типу абонента.
    /// </summary>
    public class GP3MigratorHelper
    {
        private CourierEngine engine;

        public GP3MigratorHelper(CourierEngine engine)
        {
            this.engine = engine;
        }

        private static string domain
        {
            get { return CourierEngine.Instance == null ? "" : CourierEngine.Instance.getSetting("GP3", "DomainName").Trim(); }
        }

        /// <summary>Ящик принадлежит домену ГП3.</summary>
        public static bool isNewGP3Account(string email)
        {
            string d = domain;
            return d != "" && email != null && email.EndsWith("@" + d, StringComparison.OrdinalIgnoreCase);
        }

        public bool isNewGP3Account(CourierAbonent abn)
        {
            return isNewGP3Account(abn.email);
        }

        /// <summary>Действующая запись ГП3 для старой учетной записи; null - нет.</summary>
        public int? findGP3AccountForOldAbn(CourierAbonent abn)
        {
            string d = domain;
            if (d == "") return null;
            int id = DBHelper.executeScalar<int>("SELECT ABN_ID FROM ABONENTS WHERE ABN_CODE=@param1 AND ABN_TYPE=@param2 AND ABN_DELETED=0 AND ABN_EMAIL LIKE @param3", abn.code, abn.type, "%@" + d);
            return id > 0 ? (int?)id : null;
        }

        /// <summary>Запись ГП3 нужна, если у организации есть документы, которыми она обменивалась с ящиками домена ГП3.</summary>
        public bool isGP3AccountNeeded(CourierAbonent abn)
        {
            string d = domain;
            if (d == "") return false;
            return DBHelper.executeScalar<int>("SELECT COUNT(*) FROM DOCS D JOIN ABONENTS A ON (A.ABN_ID=D.DOC_SENDER_ABN_ID OR A.ABN_ID=D.DOC_RECIPIENT_ABN_ID) "
                + "WHERE (D.DOC_SENDER_ABN_ID=@param1 OR D.DOC_RECIPIENT_ABN_ID=@param1) AND A.ABN_ID<>@param1 AND A.ABN_EMAIL LIKE @param2", abn.Id, "%@" + d) > 0;
        }
    }
}
