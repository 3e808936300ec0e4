/*
 * Checks whether a non-deleted ABONENTS row already holds a value in a named column, optionally
 * limited to one abonent type and excluding the abonent being edited. The email, identifier, code
 * and domain checks all reuse one counting query, which returns true when the count is above zero.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MelveLin.util;
using MelveLin.GUI;

namespace Courier.NET.DB
{
    public class CheckAbonentDublicate
    {
        public static bool CheckForDuplicate(long? abnId, string val, String fieldName,string abnType)
        {
            var sql = "SELECT COUNT(*) FROM ABONENTS WHERE ABN_DELETED=CAST(0 as bit) AND " + fieldName + "=@param1";
            var parameters = new List<object> { val };
            // Single quotes are removed from the type first; if nothing is left, no type filter is
            // added.
            if (abnType != null)
                abnType = abnType.Replace("'", "");
            if (!String.IsNullOrEmpty(abnType))
            {
                parameters.Add(abnType);
                // The placeholder number is the list length, so with both a type and an id the
                // type becomes @param2 and the id @param3.
                sql += " AND ABN_TYPE=@param" + parameters.Count;
            }

            if (abnId.HasValue)
            {
                parameters.Add(abnId);
                // Leaving out the abonent's own ID stops a record being edited from matching
                // itself.
                sql += " AND ABN_ID!=@param" + parameters.Count;
            }
            return DBHelper.executeScalar<int>(sql, parameters.ToArray()) > 0;
        }

        public static bool CheckForDuplicateInDomain(long? abnId, string val, String fieldName, string abnType,string email)
        {
            // Without an '@' there is no domain, so the plain check runs instead.
            if (!email.Contains('@'))
                return CheckForDuplicate(abnId,val,fieldName,abnType);

            var domain = email.Split(new char[] { '@' }).Last();
            var sql = "SELECT COUNT(*) FROM ABONENTS WHERE ABN_DELETED=CAST(0 as bit) AND " + fieldName + "=@param1 AND ABN_EMAIL LIKE @param2";
            var parameters = new List<object> { val, "%@" + domain };
            if (abnType != null)
                abnType = abnType.Replace("'", "");
            if (!String.IsNullOrEmpty(abnType))
            {
                parameters.Add(abnType);
                // The value and the pattern already take 1 and 2, so the type becomes @param3
                // here.
                sql += " AND ABN_TYPE=@param" + parameters.Count;
            }

            if (abnId.HasValue)
            {
                parameters.Add(abnId);
                sql += " AND ABN_ID!=@param" + parameters.Count;
            }
            return DBHelper.executeScalar<int>(sql, parameters.ToArray()) > 0;
        }

        public static bool CheckAbnCode(long? abnId, string val, string abnType, string fieldTitle = "",bool showWarning = true)
        {
            if (val.Equals("000000000000")) return false;

            var dublicate = CheckForDuplicate(abnId, val, "ABN_CODE",abnType);

            if (String.IsNullOrEmpty(fieldTitle))
                fieldTitle="идентификатором (ИНН, Рег.номер, Email и т.д.)";

            if (dublicate)
                if (val.Length == 10 || val.Length == 12 || val.Length==4)
                {
                    if (!showWarning) return true;

                    // The dialog's result is negated, so a true return makes this method report no
                    // duplicate.
                    return !GenericArmGUI.getInstance().showWarningDlg("В БД уже существуют абоненты с "+fieldTitle+" " + val + ".\r\nДубли допустимы в некоторых случаях (филиалы, УП/Удостоверители и т.д.), но чаще являются ошибкой.\r\nВы уверены в корректности ввода?");
                }

            return dublicate;
        }

        public static bool CheckAbnEMail(long? abnId, string val)
        {
            return CheckForDuplicate(abnId, val, "ABN_EMAIL",null);
        }


        public static bool CheckAbnIdentifier(long? abnId,string val,string abnType)
        {
            return CheckForDuplicate(abnId, val,"ABN_IDENTIFIER",abnType);
        }
    }
}
