/*
 * Parses CSS text into a caller-owned dictionary from selector to "property:value" strings; a
 * repeated selector accumulates entries instead of replacing them.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CommonLib.sps
{
    /// <summary>
    /// Разбор стилей.
    /// </summary>
    public static class SpsParserGeneric
    {
        /// <summary>
        /// Правила css ".a1 { color:green; width:10px; }" в словарь: селектор - список "свойство:значение".
        /// </summary>
        public static void setCss1(string css, Dictionary<string, List<string>> dc)
        {
            // Strips comments first so that braces or semicolons inside them cannot split rules.
            css = Regex.Replace(css, @"/\*.*?\*/", "", RegexOptions.Singleline);
            foreach (Match m in Regex.Matches(css, @"([^{}]+)\{([^}]*)\}"))
            {
                var props = new List<string>();
                foreach (string d in m.Groups[2].Value.Split(';'))
                {
                    int i = d.IndexOf(':');
                    // Drops parts with no colon or a leading colon; "color : green" becomes
                    // "color:green".
                    if (i > 0) props.Add(d.Substring(0, i).Trim() + ":" + d.Substring(i + 1).Trim());
                }
                foreach (string sel in m.Groups[1].Value.Split(','))
                {
                    string key = sel.Trim();
                    if (!dc.ContainsKey(key)) dc[key] = new List<string>();
                    // Each comma-separated selector gets the same list, e.g. "h1, h2 {a:b}" adds
                    // "a:b" under both.
                    dc[key].AddRange(props);
                }
            }
        }
    }
}
