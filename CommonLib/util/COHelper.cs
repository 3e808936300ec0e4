using System;
using System.IO;
using System.Xml;

namespace CommonLib.util
{
    /// <summary>
    /// Настройки установленного рядом Courier.NET (config\settings.xml).
    /// </summary>
    public static class COHelper
    {
        public static string getSettingsFilename()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config\\settings.xml");
        }

        /// <summary>
        /// Строка соединения первого тега DataBase; isServerDb - DBProvider="SQL". Нет файла или тега - null.
        /// </summary>
        public static string getConnString(out bool isServerDb)
        {
            isServerDb = false;
            string fn = getSettingsFilename();
            if (!File.Exists(fn)) return null;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fn);
            XmlNode n = doc.DocumentElement.SelectSingleNode("DataBase");
            if (n == null) return null;
            isServerDb = XmlUtils.ReadAttr(n, "DBProvider") == "SQL";
            return XmlUtils.ReadAttr(n, "ConnectionString", true);
        }
    }
}
