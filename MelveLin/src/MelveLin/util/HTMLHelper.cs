using System.Net;
using System.Text;

namespace MelveLin.util
{
    public static class HTMLHelper
    {
        /// <summary>
        /// Экранирует текст для вставки в HTML-страницу (&lt; &gt; &amp; кавычки)
        /// </summary>
        public static string filterHTML(this string text)
        {
            return text == null ? "" : WebUtility.HtmlEncode(text);
        }

        /// <summary>
        /// То же, и переводы строк - в &lt;br/&gt; (когда convertNewLines)
        /// </summary>
        public static string filterHTML(string text, bool convertNewLines)
        {
            return filterHTML(text, convertNewLines, false);
        }

        /// <summary>
        /// То же, и пробелы - в &amp;nbsp; (когда convertSpaces), чтобы текст не переносился и не сжимался
        /// </summary>
        public static string filterHTML(string text, bool convertNewLines, bool convertSpaces)
        {
            string s = filterHTML(text);
            if (convertNewLines)
                s = s.Replace("\r\n", "\n").Replace("\n", "<br/>");
            if (convertSpaces)
                s = s.Replace(" ", "&nbsp;");
            return s;
        }

        /// <summary>
        /// Кодирует строку для параметра URL в заданной кодировке (например, "Windows-1251"): латинские буквы, цифры
        /// и -_.~ остаются как есть, пробел - "+", прочие байты - %XX
        /// </summary>
        public static string escapeURLString(string text, string encoding)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in Encoding.GetEncoding(encoding).GetBytes(text ?? ""))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '~')
                    sb.Append(c);
                else if (c == ' ')
                    sb.Append('+');
                else
                    sb.Append('%').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
