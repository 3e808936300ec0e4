/*
 * Applies a one-off setting from SetDealerCode.txt. The file is read as properties keyed by
 * abonent identifier. The value for the first active abonent found in it is stored as
 * OnlineService/ReissueCertPartner. The file is deleted only after a match, so a file without one
 * stays for the next call.
 */
using Courier.NET.engine;
using System.Collections.Generic;
using System.IO;
using MelveLin.util;

namespace Courier.NET.Utils
{
    public static class SetDealerCodeUtil
    {
        public static bool setDealerCode()
        {
            // A relative path, so it is resolved against the process's current working directory.
            const string path = "SetDealerCode.txt";
            var result = false;
            if (File.Exists(path))
            {
                result = setDealerCode(path);
                if (result)
                {
                    File.Delete(path);
                }
            }

            return result;
        }

        private static bool setDealerCode(string fname)
        {
            // Selects identifiers of abonents of the three listed types, filtered on the blocked
            // and deleted flags.
            var list = DB.AGenericDBRecord.select<MelveLin.DB.GenericDBRecord>("SELECT ABN_IDENTIFIER FROM ABONENTS WHERE " +
            "(ABN_TYPE=@param2 OR ABN_TYPE=@param3 OR ABN_TYPE=@param4) AND ABN_BLOCKED=@param1 AND ABN_DELETED=@param1",
            false, "НП", "ПФР", "Респондент");
            var dict = SimplePropertiesReader.readProperties(fname);

            foreach (var dbRec in list)
            {
                var field = ((Dictionary<string, object>)((DB.AGenericDBRecord)dbRec).dbFields)["ABN_IDENTIFIER"];
                var abnIdentifier = field.ToString();
                // The first matching identifier wins; the query has no ORDER BY, so with several
                // matches the chosen value depends on row order.
                if (dict.ContainsKey(abnIdentifier))
                {
                    CourierEngine.Instance.setSetting("OnlineService", "ReissueCertPartner",
                        dict[abnIdentifier]);
                    CourierEngine.Instance.saveSettings();
                    return true;
                }
            }

            // No match leaves the settings and the file untouched.
            return false;
        }
    }
}
