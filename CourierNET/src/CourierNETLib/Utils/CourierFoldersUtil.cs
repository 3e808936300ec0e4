using System.Collections.Generic;
using System.IO;
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.util;

namespace CourierNETLib.Utils
{
    /// <summary>
    /// Папки АРМ для типа организации (config/folders_ТИП.xml, если есть, иначе config/folders.xml - как
    /// CourierEngine.getAbnTypeRelatedFileName) и счетчики их документов по всем организациям сразу.
    /// </summary>
    public static class CourierFoldersUtil
    {
        public static CourierFolders getCourierFolders(string abnType)
        {
            string file = "./config/folders_" + abnType + ".xml";
            if (!File.Exists(file))
                file = "./config/folders.xml";
            CourierFolders folders = new CourierFolders(CourierEngine.Instance);
            folders.loadFromXML(file);
            return folders;
        }

        /// <summary>
        /// Число документов каждой папки со счетчиком для каждой организации (отправителя или получателя):
        /// ключ "ИмяПапки#ABN_ID"; организации без документов в папке не попадают.
        /// </summary>
        public static Dictionary<string, int> calcHotCountInfoForAll(CourierFolders folders)
        {
            Dictionary<string, int> res = new Dictionary<string, int>();
            foreach (GenericArmFolder folder in folders.Folders)
            {
                if (string.IsNullOrEmpty(folder.sqlQueryHotCount))
                    continue;
                try
                {
                    string sql = "SELECT ABN_ID, COUNT(*) AS CNT FROM (" + folder.sqlQueryHotCount + ") HC JOIN ABONENTS ON (HC.DOC_SENDER_ABN_ID=ABN_ID OR HC.DOC_RECIPIENT_ABN_ID=ABN_ID) GROUP BY ABN_ID";
                    foreach (Dictionary<string, object> row in DBHelper.executeQuery(sql))
                        res[folder.name + "#" + row["ABN_ID"]] = System.Convert.ToInt32(row["CNT"]);
                }
                catch (System.Exception e)
                {
                    RennefenLogger.warn("Ошибка подсчета документов папки " + folder.name + ": " + e.Message);
                }
            }
            return res;
        }
    }
}
