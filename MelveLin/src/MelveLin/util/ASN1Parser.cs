using System;
using System.Collections.Generic;
using System.Text;

namespace MelveLin.util
{
    /// <summary>
    /// Разбор имени субъекта сертификата (X509Certificate2.Subject) на поля: CN, SN, G, T, O, OU, E, STREET,
    /// ИНН, ИННЮЛ, ОГРН, ОГРНИП, СНИЛС. Поля, выводимые платформой как OID (OID.1.2.643...), приводятся к этим именам.
    /// </summary>
    public static class ASN1Parser
    {
        private static readonly Dictionary<string, string> names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "1.2.643.3.131.1.1", "ИНН" }, { "INN", "ИНН" },
            { "1.2.643.100.4", "ИННЮЛ" }, { "INNLE", "ИННЮЛ" }, { "ИНН ЮЛ", "ИННЮЛ" },
            { "1.2.643.100.1", "ОГРН" }, { "OGRN", "ОГРН" },
            { "1.2.643.100.5", "ОГРНИП" }, { "OGRNIP", "ОГРНИП" },
            { "1.2.643.100.3", "СНИЛС" }, { "SNILS", "СНИЛС" },
            { "1.2.840.113549.1.9.1", "E" }, { "EMAIL", "E" }, { "EMAILADDRESS", "E" },
            { "2.5.4.12", "T" }, { "TITLE", "T" },
            { "2.5.4.4", "SN" }, { "SURNAME", "SN" },
            { "2.5.4.42", "G" }, { "GIVENNAME", "G" },
            { "2.5.4.9", "STREET" }, { "2.5.4.8", "S" }, { "ST", "S" },
        };

        /// <summary>
        /// Разбирает строку вида "CN=Иванов Иван, O=\"ООО \"\"Ромашка\"\"\", OID.1.2.643.3.131.1.1=007707083893".
        /// Значения в кавычках могут содержать запятые; повторяющееся поле берется первым.
        /// </summary>
        public static Dictionary<string, string> parse(string subject)
        {
            var res = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(subject)) return res;
            int i = 0;
            while (i < subject.Length)
            {
                int eq = subject.IndexOf('=', i);
                if (eq < 0) break;
                string key = subject.Substring(i, eq - i).Trim().TrimStart(',', '+').Trim();
                var val = new StringBuilder();
                i = eq + 1;
                while (i < subject.Length && subject[i] == ' ') i++;
                if (i < subject.Length && subject[i] == '"')
                {
                    for (i++; i < subject.Length; i++)
                    {
                        if (subject[i] == '"')
                        {
                            if (i + 1 < subject.Length && subject[i + 1] == '"') { val.Append('"'); i++; }
                            else { i++; break; }
                        }
                        else val.Append(subject[i]);
                    }
                    while (i < subject.Length && subject[i] != ',' && subject[i] != '+') i++;
                }
                else
                {
                    for (; i < subject.Length && subject[i] != ',' && subject[i] != '+'; i++) val.Append(subject[i]);
                }
                i++;
                if (key.StartsWith("OID.", StringComparison.OrdinalIgnoreCase)) key = key.Substring(4);
                string canon;
                if (names.TryGetValue(key, out canon)) key = canon;
                if (key.Length > 0 && !res.ContainsKey(key)) res[key] = val.ToString().Trim();
            }
            return res;
        }

        private static string get(Dictionary<string, string> map, string key)
        {
            string v;
            return map != null && map.TryGetValue(key, out v) ? v : "";
        }

        /// <summary>ФИО владельца: фамилия (SN) и имя/отчество (G), а если их нет - CN</summary>
        public static string getName(Dictionary<string, string> map)
        {
            string fio = (get(map, "SN") + " " + get(map, "G")).Trim();
            return fio.Length > 0 ? fio : get(map, "CN");
        }

        public static string getCompany(Dictionary<string, string> map) { return get(map, "O"); }
        public static string getTitle(Dictionary<string, string> map) { return get(map, "T"); }
        public static string getEmail(Dictionary<string, string> map) { return get(map, "E"); }
        public static string getSnils(Dictionary<string, string> map) { return get(map, "СНИЛС"); }

        public static string getOgrn(Dictionary<string, string> map)
        {
            string ogrn = get(map, "ОГРН");
            return ogrn.Length > 0 ? ogrn : get(map, "ОГРНИП");
        }

        /// <summary>ИНН из сертификата как он записан (для организаций в старых сертификатах - 12 знаков с "00"), иначе ИНН ЮЛ</summary>
        public static string getINN(Dictionary<string, string> map)
        {
            string inn = get(map, "ИНН");
            return inn.Length > 0 ? inn : get(map, "ИННЮЛ");
        }

        /// <summary>ИНН владельца-физического лица: 12 знаков, не начинающиеся с "00" (иначе это ИНН организации)</summary>
        public static string getOwnerINNFL(Dictionary<string, string> map)
        {
            string inn = get(map, "ИНН");
            return inn.Length == 12 && !inn.StartsWith("00") ? inn : "";
        }

        /// <summary>Значение произвольного поля по имени (STREET, L, S ...) или OID</summary>
        public static string getCustomOidValue(Dictionary<string, string> map, string oid)
        {
            string canon;
            if (oid.StartsWith("OID.", StringComparison.OrdinalIgnoreCase)) oid = oid.Substring(4);
            return get(map, names.TryGetValue(oid, out canon) ? canon : oid);
        }
    }
}
