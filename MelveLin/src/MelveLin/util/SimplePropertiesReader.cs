using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MelveLin.util
{
    /// <summary>
    /// Чтение простых файлов свойств "ключ=значение" (ini, справочники ref/*.txt) в кодировке windows-1251.
    /// Пустые строки, строки комментариев (#, ;) и заголовки секций [..] пропускаются.
    /// </summary>
    public static class SimplePropertiesReader
    {
        public static Dictionary<string, string> readProperties(string filename)
        {
            return readProperties(filename, new Dictionary<string, string>());
        }

        /// <summary>
        /// Дополняет props значениями из файла; значения из файла замещают имеющиеся
        /// </summary>
        public static Dictionary<string, string> readProperties(string filename, Dictionary<string, string> props)
        {
            foreach (string line in File.ReadAllLines(filename, Encoding.GetEncoding(1251)))
            {
                string s = line.Trim();
                if (s.Length == 0 || s.StartsWith("#") || s.StartsWith(";") || s.StartsWith("[")) continue;
                int eq = s.IndexOf('=');
                if (eq <= 0) continue;
                props[s.Substring(0, eq).Trim()] = s.Substring(eq + 1).Trim();
            }
            return props;
        }

        public static string getValue(Dictionary<string, string> props, string key)
        {
            string value;
            return props.TryGetValue(key, out value) ? value : "";
        }
    }
}
