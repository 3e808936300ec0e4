using System.Collections.Generic;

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
            return MelveLin.util.ASN1Parser.parse(subject);
        }

        /// <summary>
        /// ФИО: фамилия (SN) и имя-отчество (G), если есть, иначе CN.
        /// </summary>
        public static string getName(Dictionary<string, string> d)
        {
            return MelveLin.util.ASN1Parser.getName(d);
        }
    }
}
