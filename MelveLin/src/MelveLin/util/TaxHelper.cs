using System;
using System.Text.RegularExpressions;

namespace MelveLin.util
{
    /// <summary>
    /// Проверки налоговых реквизитов: ИНН (контрольные разряды) и КПП (формат).
    /// Методы возвращают текст ошибки либо пустую строку, если значение верно.
    /// </summary>
    public static class TaxHelper
    {
        private static readonly int[] INN10 = { 2, 4, 10, 3, 5, 9, 4, 6, 8 };
        private static readonly int[] INN12_11 = { 7, 2, 4, 10, 3, 5, 9, 4, 6, 8 };
        private static readonly int[] INN12_12 = { 3, 7, 2, 4, 10, 3, 5, 9, 4, 6, 8 };

        private static int checkDigit(string inn, int[] weights)
        {
            int sum = 0;
            for (int i = 0; i < weights.Length; i++)
                sum += (inn[i] - '0') * weights[i];
            return sum % 11 % 10;
        }

        /// <summary>
        /// ИНН организации - 10 цифр, ИНН физического лица - 12 цифр; последние разряды - контрольные.
        /// </summary>
        public static string checkINN(string inn)
        {
            inn = inn == null ? "" : inn.Trim();
            if (!Regex.IsMatch(inn, "^(\\d{10}|\\d{12})$"))
                return "ИНН должен состоять из 10 (организация) или 12 (физическое лицо) цифр";
            if (inn.Length == 10)
            {
                if (checkDigit(inn, INN10) != inn[9] - '0')
                    return "Неверное контрольное число ИНН " + inn;
            }
            else if (checkDigit(inn, INN12_11) != inn[10] - '0' || checkDigit(inn, INN12_12) != inn[11] - '0')
                return "Неверное контрольное число ИНН " + inn;
            return "";
        }

        /// <summary>
        /// КПП - 9 знаков: код налогового органа (4 цифры), причина постановки на учет (2 знака: цифры или A-Z),
        /// порядковый номер (3 цифры). emptyAllowed - пустой КПП допустим (например, у физического лица).
        /// </summary>
        public static string checkKPP(string kpp, bool emptyAllowed)
        {
            kpp = kpp == null ? "" : kpp.Trim();
            if (kpp.Length == 0)
                return emptyAllowed ? "" : "КПП не заполнен";
            if (!Regex.IsMatch(kpp, "^\\d{4}[\\dA-Z]{2}\\d{3}$"))
                return "КПП должен состоять из 9 знаков: 4 цифры, 2 цифры или заглавные латинские буквы, 3 цифры";
            return "";
        }
    }
}
