using System.Collections.Generic;

namespace MelveLin.util
{
    public static class CollectionUtils
    {
        /// <summary>
        /// Значение по ключу, либо пустая строка, если ключа нет
        /// </summary>
        public static string getMapValue(Dictionary<string, string> map, string key)
        {
            string value;
            return map != null && map.TryGetValue(key, out value) && value != null ? value : "";
        }
    }
}
