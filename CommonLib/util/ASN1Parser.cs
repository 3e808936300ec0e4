using System.Collections.Generic;
using System.Text;

namespace CommonLib.util
{
    /// <summary>
    /// Разбор строки X.500 (Subject сертификата) на пары ключ=значение.
    /// </summary>
    public static class ASN1Parser
    {
        /// <summary>
        /// "CN=Иванов, O=\"ООО, Ромашка\"" - {CN: Иванов, O: ООО, Ромашка}; ключи в верхнем регистре.
        /// </summary>
        public static Dictionary<string, string> parse(string subject)
        {
            var res = new Dictionary<string, string>();
            var parts = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (char c in subject ?? "")
            {
                if (c == '"') quoted = !quoted;
                else if ((c == ',' || c == '+') && !quoted) { parts.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(c);
            }
            parts.Add(sb.ToString());
            foreach (string p in parts)
            {
                int i = p.IndexOf('=');
                if (i <= 0) continue;
                string key = p.Substring(0, i).Trim().ToUpper();
                if (!res.ContainsKey(key)) res[key] = p.Substring(i + 1).Trim();
            }
            return res;
        }

        /// <summary>
        /// ФИО: фамилия (SN) и имя-отчество (G), если есть, иначе CN.
        /// </summary>
        public static string getName(Dictionary<string, string> d)
        {
            string sn, g, cn;
            d.TryGetValue("SN", out sn);
            d.TryGetValue("G", out g);
            if (!string.IsNullOrWhiteSpace(sn)) return string.IsNullOrWhiteSpace(g) ? sn : sn + " " + g;
            return d.TryGetValue("CN", out cn) ? cn : "";
        }
    }
}
