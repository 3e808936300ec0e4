using System;
using Courier.NET.engine;

namespace CourierNETLib.Utils
{
    /// <summary>
    /// Переход учетных записей НП на новый сервер обмена (БИН): абонентский идентификатор начинается с
    /// префикса сервера; старый префикс - BINMigration/OldPrefix, новый - BINMigration/NewPrefix настроек.
    /// Без обоих префиксов переход не ведется.
    /// </summary>
    public static class BINMigrationHelper
    {
        public static string OldPrefix
        {
            get { return getPrefix("OldPrefix"); }
        }

        public static string NewPrefix
        {
            get { return getPrefix("NewPrefix"); }
        }

        private static string getPrefix(string key)
        {
            return CourierEngine.Instance == null ? "" : CourierEngine.Instance.getSetting("BINMigration", key, "").Trim().ToUpper();
        }

        public static bool isBINMode()
        {
            return OldPrefix != "" && NewPrefix != "";
        }

        /// <summary>Учетная запись на старом сервере (идентификатор со старым префиксом).</summary>
        public static bool isOldBINAccount(string identifier)
        {
            return isBINMode() && identifier != null && identifier.ToUpper().StartsWith(OldPrefix);
        }

        /// <summary>Идентификатор той же учетной записи на новом сервере: старый префикс заменен новым.</summary>
        public static string getNewBINSubjIdentifier(string identifier)
        {
            if (!isOldBINAccount(identifier))
                return identifier;
            return NewPrefix + identifier.Substring(OldPrefix.Length);
        }
    }
}
