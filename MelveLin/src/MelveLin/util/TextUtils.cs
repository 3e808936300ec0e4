using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using MelveLin;
using System.Net.Mail;
using System.Globalization;
using System.Security.Cryptography;

namespace MelveLin.util {
    /// <summary>
    /// Утилиты для работы с текстом - дата/время, количество строк, размера байт и т.д.
    /// </summary>
    public class TextUtils {
        public static CultureInfo provider = CultureInfo.GetCultureInfo("ru-RU");

        public static readonly string[] Months = { "Январь", "Февраль", "Март", "Апрель", "Май", "Июнь", "Июль", "Август",
                                                 "Сентябрь", "Октябрь", "Ноябрь", "Декабрь"};

        //Генерирует CHAR(32) идентификатор - GUID без тире
        public static string getGUIDNoDashes() {
            string guid = Guid.NewGuid().ToString();
            return guid.Replace("-", "");
        }
        public static string getGUIDNoDashes(string guidWithDashes) {
            if (guidWithDashes == null)
                return "";
            return guidWithDashes.Replace("-", "");
        }
        public static string getGUIDWithDases(string guid) {
            if (guid == null || guid.Length != 32)
                return guid;
            // Inserts dashes in the 8-4-4-4-12 layout; each offset counts the dashes already
            // added, giving positions 8, 13, 18, 23. Input that is not 32 characters is returned
            // unchanged.
            return guid.Insert(8, "-").Insert(13, "-").Insert(18, "-").Insert(23, "-");
        }

        /// <summary>
        /// Возвращает слово в склоняемом виде в зависимости от окончания числа n в заданном числе
        /// </summary>
        /// <param name="stem">Основа</param>
        /// <param name="nominalSingleEnding">Номинативное (именительное) окончание</param>
        /// <param name="generativeSingleEnding">Генетивное (родительное) окончание</param>
        /// <param name="pluralEnding">Множественное окончание</param>
        public static string getWordFlexyForNumber(int n, string stem, string nominalSingleEnding, string generativeSingleEnding, string pluralEnding) {
            string ending = pluralEnding;
            string sn = n.ToString();

            // Russian plural rule by last digits: 1 but not 11 takes the nominative singular, 12
            // to 14 the plural, 2 to 4 the genitive singular, everything else the plural. Example:
            // 21 файл, 22 файла, 12 файлов. A negative n is handled by its text form as well.
            if (!sn.EndsWith("11") && sn.EndsWith("1")) {
                ending = nominalSingleEnding;
            } else if (sn.EndsWith("12") || sn.EndsWith("13") || sn.EndsWith("14"))
                ending = pluralEnding;
            else if (sn.EndsWith("2") || sn.EndsWith("3") || sn.EndsWith("4"))
                ending = generativeSingleEnding;

            return stem + ending;
        }

        public static string verboseDocNum(int num) {
            return num + " " + getWordFlexyForNumber(num, "документ", "", "а", "ов");
        }

        public static string verboseFileNum(int num) {
            return num + " " + getWordFlexyForNumber(num, "файл", "", "а", "ов");
        }

        public static string verboseMsgNum(int num) {
            return num + " " + getWordFlexyForNumber(num, "сообщени", "е", "я", "й");
        }

        public static string verboseUpdateNum(int num) {
            return num + " " + getWordFlexyForNumber(num, "обновлени", "е", "я", "й");
        }

        /// <summary>
        /// Возвращает строку в виде: 100 байт или 123.4КБ или 321.5МБ или 432.1ГБ
        /// </summary>
        public static string verboseFileSize(long num) {
            long KB=1024;
            long MB=1024*KB;
            long GB=1024*MB;
            // Each unit starts at ten of the previous one, so 5000 shows "5000 байт" and 20480
            // shows "20КБ".
            if (num<10*KB) return num+" байт";
            else if (num<10*MB) return (num/1024.0).ToString("0.#")+"КБ";
            else if (num<10*GB) return (1.0*num/MB).ToString("0.#")+"МБ";
            else return (1.0*num/GB).ToString("0.#")+"ГБ";
        }

        /// <summary>
        /// Переводит строку в null если строка пустая
        /// </summary>
        public static string nullIfEmpty(string str) {
            return str == "" ? null : str;
        }

        /// <summary>
        /// Преобразовать строку типа "2AB7E6B4F1DA45EE8F6A07C7C2C5A3A5" в массив байт
        /// </summary>
        public static byte[] HexStringToByteArray(string strInput) {
            int numberChars = 0;

            StringBuilder sb = new StringBuilder(strInput.Length);
            // Non-hex characters are dropped before decoding, so dashes and spaces are allowed; an
            // odd trailing digit is ignored. Example: "2A-B7" gives 0x2A, 0xB7.
            strInput = strInput.ToUpper();
            for (int i = 0; i < strInput.Length; i++) {
                char c = strInput[i];
                if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'F'))
                    sb.Append(c);
            }

            strInput = sb.ToString();
            byte[] bytes = new byte[strInput.Length / 2];
            for (int i = 0; i < strInput.Length - 1; i += 2) {
                long num = Convert.ToInt32((strInput.Substring(i, 2)), 16);
                bytes[numberChars] = Convert.ToByte(num);
                numberChars++;
            }

            return bytes;
        }

        /// <summary>
        /// Сравнивает данные о домене без учета регистра
        /// </summary>
        public static bool isEmailDomainMatches(string email1, string email2) {
            if (String.IsNullOrEmpty(email1) || String.IsNullOrEmpty(email2))
                return false;

            //Удалить все до и включая первый символ @
            int p1 = email1.IndexOf('@');
            int p2 = email2.IndexOf('@');
            
            // Both addresses need at least one character before and after the first '@'; only the
            // part after it is compared.
            if (p1 < 1 || p2 < 1 || p1 == email1.Length - 1 || p2 == email2.Length - 1)
                return false;

            return email1.Substring(p1 + 1).Equals(email2.Substring(p2 + 1), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Если строка s задана и длина ее больше maxLenght, то часть строки до maxLenght-3 комбинируется с многоточием и возвращается
        /// В противном случае - возвращиется строка как есть
        /// </summary>
        public static string truncateWithEllipsis(string s, int maxLength) {
            // A maxLength of 3 or less leaves the string unchanged because there is no room for
            // text plus the ellipsis.
            if (s == null || s.Length <= maxLength || maxLength <= 3)
                return s;
            return s.Substring(0, maxLength - 3) + "...";
        }

        /// <summary>
        /// Обрезает строку до maxLength символов (null остается null)
        /// </summary>
        public static string truncate(string s, int maxLength) {
            if (s == null || s.Length <= maxLength)
                return s;
            return s.Substring(0, maxLength);
        }

        /// <summary>
        /// "Иванов Иван Иванович" -> "Иванов И.И."; строка не из нескольких слов возвращается как есть
        /// </summary>
        public static string abbreviateFIO(string fio) {
            if (string.IsNullOrEmpty(fio))
                return fio;
            string[] parts = fio.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2)
                return fio.Trim();
            string res = parts[0] + " ";
            for (int i = 1; i < parts.Length; i++)
                res += parts[i].Substring(0, 1) + ".";
            return res;
        }

        /// <summary>
        /// Если длина имени файла больше maxStrLength, то средняя часть име-файла заменяется на многоточие на усеченная
        /// строка возвращается. В противном случае - строка возвращается как есть.
        /// </summary>
        public static string truncateFileName(string filename, int maxStrLength = 32) {
            if (filename == null || filename == "")
                return "";

            String str = Path.GetFileName(filename);

            // The minimum is 10 so that the head (max-7) and the 7-character tail both fit.
            // Example: max 10 keeps the first 3 and last 7 characters around "...", giving 13
            // characters, longer than max.
            if (maxStrLength < 10)
                maxStrLength = 10;

            if (str.Length > maxStrLength)
                str = str.Substring(0, maxStrLength - 7) + "..." + str.Substring(str.Length - 7);

            return str;
        }

        /// <summary>
        /// Если ключ key найден в словаре dic, то возвращается соответствующее ему значение, в противном случае - возвращается defaultValue
        /// </summary>
        public static string getValue(Dictionary<string, string> dic, string key, string defaultValue = "") {
            if (dic.ContainsKey(key))
                return dic[key];

            return defaultValue;
        }

        /// <summary>
        /// Из списка строк формирует список, разделенный запятыми
        /// </summary>
        public static string getCommaSeparatedList(List<string> lst, bool withSpaces = false, string separator = ",") {
            if (lst == null)
                return "";

            StringBuilder sb = new StringBuilder();

            string strToJoinWith = separator + (withSpaces ? " " : "");
			
			for (int i=0; i<lst.Count; i++)
			{
				var s = lst[i];
				// Null entries are written as the text "null".
				sb.Append(s != null ? s : "null");
				if (i < lst.Count - 1)
					sb.Append(strToJoinWith);
			}

            return sb.ToString();
        }

        /// <summary>
        /// Сортирует список строк, разделенных separator
        /// </summary>
        public static string sortCommaSeparatedList(string list, string separator = ",") {
            var tmp = new List<string>(list.Split(separator.ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
            tmp.Sort();

            return getCommaSeparatedList(tmp, false, separator);
        }

        /// <summary>
        /// Генерирует пароль длиной до length. length должна быть от 1 до 10
        /// </summary>
        public static string generatePassword(int length=8) {
            // 10 random bytes give 16 Base64 characters before removal of '/', '+' and '=', so any
            // length above what remains yields a shorter password. Lowercasing narrows the
            // alphabet.
            byte[] randBytes = new byte[10];
            using (RNGCryptoServiceProvider rand = new RNGCryptoServiceProvider())
                rand.GetBytes(randBytes);
            string str = Convert.ToBase64String(randBytes).ToLower().Replace("/", "").Replace("+", "").Replace("=", "");
            if (str.Length > length)
                str = str.Substring(0, length);

            return str;
        }

        /// <summary>
        /// Удаляет ведущие нули у строки, представляющей число
        /// </summary>
        public static string removeLeadingZeros(string number) {
            // At least one character is kept, so "000" becomes "0".
            while (number.StartsWith("0") && number.Length > 1)
                number = number.Substring(1);

            return number;
        }

        /// <summary>
        /// Преобразует число num в строку и добавляет ведущие нули слева, чтобы длина получившейся строки была не меньше neededLength.
        /// Если исходная строка и так больше или равна neededLength, то она не изменяется
        /// </summary>
        public static string addLeadingZeros(int num, int neededLength) {
            // The minus sign of a negative number counts toward the length and zeros go before it,
            // so -5 with length 3 gives "0-5".
            string tmp = "" + num;
            while (tmp.Length < neededLength)
                tmp = "0" + tmp;

            return tmp;
        }
    }
}
