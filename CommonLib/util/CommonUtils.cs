using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;

namespace CommonLib.util
{
    /// <summary>
    /// Числа в любой культуре, проверки ИНН и ОКПО, сертификаты.
    /// </summary>
    public static class CommonUtils
    {
        /// <summary>
        /// Число с точкой или запятой; пустая или неверная строка - null.
        /// </summary>
        public static double? getDoubleOrNull(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            double d;
            if (double.TryParse(s.Trim().Replace(" ", "").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
            return null;
        }

        public static double? getDoubleFromAnyCultureOrNull(string s)
        {
            return getDoubleOrNull(s);
        }

        /// <summary>
        /// Число с точкой или запятой; неверная строка - FormatException.
        /// </summary>
        public static double getDoubleFromAnyCulture(string s)
        {
            double? d = getDoubleOrNull(s);
            if (d == null) throw new FormatException("не число: " + s);
            return d.Value;
        }

        public static double getDouble(string s, bool zeroInsteadException)
        {
            double? d = getDoubleOrNull(s);
            if (d != null) return d.Value;
            if (zeroInsteadException) return 0;
            throw new FormatException("не число: " + s);
        }

        /// <summary>
        /// Заменяет точку и запятую разделителем дробной части текущей культуры.
        /// </summary>
        public static string getStringWithCultureSeparator(string s)
        {
            if (s == null) return null;
            string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            return s.Replace(".", sep).Replace(",", sep);
        }

        /// <summary>
        /// Число без экспоненты, в текущей культуре.
        /// </summary>
        public static string ToLongString(double d)
        {
            return d.ToString("0.###################", CultureInfo.CurrentCulture);
        }

        public static bool isDigitString(string s)
        {
            return TextUtils.IsDigitString(s);
        }

        /// <summary>
        /// Все вхождения open...close (вместе с open и close), по порядку; formula не меняется.
        /// </summary>
        public static List<string> getSpecialTags(ref string formula, string open, string close)
        {
            var res = new List<string>();
            int i = 0;
            while ((i = formula.IndexOf(open, i, StringComparison.Ordinal)) >= 0)
            {
                int j = formula.IndexOf(close, i + open.Length, StringComparison.Ordinal);
                if (j < 0) break;
                res.Add(formula.Substring(i, j + close.Length - i));
                i = j + close.Length;
            }
            return res;
        }

        static int[] digits(string s)
        {
            int[] d = new int[s.Length];
            for (int i = 0; i < s.Length; i++) d[i] = s[i] - '0';
            return d;
        }

        /// <summary>
        /// ИНН юрлица (10 знаков) или физлица (12 знаков); null - ИНН верен, иначе текст ошибки.
        /// </summary>
        public static string checkINN(string s)
        {
            return s != null && s.StartsWith("00") ? "ИНН не может начинаться с 00" : MelveLin.util.TextUtils.nullIfEmpty(MelveLin.util.TaxHelper.checkINN(s));
        }

        public static string checkINN_UL(string s)
        {
            return s == null || s.Length != 10 ? "ИНН юридического лица должен содержать 10 цифр" : checkINN(s);
        }

        public static string checkINN_FL(string s)
        {
            return s == null || s.Length != 12 ? "ИНН физического лица должен содержать 12 цифр" : checkINN(s);
        }

        /// <summary>
        /// ОКПО: 8 или 10 цифр с контрольным числом (у 14-значного проверяются первые 8); null - верен.
        /// </summary>
        public static string checkOKPO(string s)
        {
            if (s == null || !TextUtils.IsDigitString(s) || (s.Length != 8 && s.Length != 10 && s.Length != 14))
                return "ОКПО должен содержать 8, 10 или 14 цифр";
            string code = s.Length == 14 ? s.Substring(0, 8) : s;
            int[] d = digits(code);
            int n = code.Length - 1;
            int sum = 0;
            for (int i = 0; i < n; i++) sum += d[i] * (i % 10 + 1);
            int k = sum % 11;
            if (k == 10)
            {
                sum = 0;
                for (int i = 0; i < n; i++) sum += d[i] * ((i + 2) % 10 + 1);
                k = sum % 11 % 10;
            }
            if (k != d[n]) return "неверное контрольное число ОКПО";
            return null;
        }

        /// <summary>
        /// ОГРН (13 цифр) или ОГРНИП (15 цифр) с контрольным числом; null - верен.
        /// </summary>
        public static string checkOGRN(string s)
        {
            if (s == null || !TextUtils.IsDigitString(s) || (s.Length != 13 && s.Length != 15))
                return "ОГРН должен содержать 13 цифр (ОГРНИП - 15)";
            int mod = s.Length == 13 ? 11 : 13;
            long body = long.Parse(s.Substring(0, s.Length - 1));
            if (body % mod % 10 != s[s.Length - 1] - '0') return "неверное контрольное число ОГРН";
            return null;
        }

        /// <summary>
        /// КПП: 4 цифры, 2 цифры или заглавные латинские буквы, 3 цифры; null - верен.
        /// </summary>
        public static string checkKPP(string s)
        {
            return MelveLin.util.TextUtils.nullIfEmpty(MelveLin.util.TaxHelper.checkKPP(s, false));
        }

        public static List<X509Certificate2> getCertificates(StoreName storeName, StoreLocation location)
        {
            var res = new List<X509Certificate2>();
            X509Store store = new X509Store(storeName, location);
            store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
            try
            {
                foreach (X509Certificate2 c in store.Certificates) res.Add(c);
            }
            finally
            {
                store.Close();
            }
            return res;
        }
    }
}
