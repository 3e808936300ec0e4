using System;
using System.Text;
using MelveLin.GUI;

namespace Courier.NET
{
    /// <summary>
    /// Вход в БД, а также хранение паролей (БД, прокси) в настройках: сохраненный пароль начинается
    /// с "`", за которым следует закодированное значение.
    /// </summary>
    public class DBLoginForm : GenericLoginForm
    {
        private const string PREFIX = "`";
        private static readonly byte[] KEY = Encoding.ASCII.GetBytes("Courier.NET");

        public DBLoginForm() : base("Вход в базу данных") { }

        private static byte[] mix(byte[] data)
        {
            byte[] r = new byte[data.Length];
            for (int i = 0; i < data.Length; i++) r[i] = (byte)(data[i] ^ KEY[i % KEY.Length] ^ (i * 31));
            return r;
        }

        public static string encodePassword(string plain)
        {
            if (string.IsNullOrEmpty(plain)) return "";
            return PREFIX + Convert.ToBase64String(mix(Encoding.UTF8.GetBytes(plain)));
        }

        /// <summary>Пароль из настроек: закодированный - раскодируется, иначе возвращается как есть.</summary>
        public static string getPassword(string stored)
        {
            if (string.IsNullOrEmpty(stored) || !stored.StartsWith(PREFIX)) return stored ?? "";
            try
            {
                return Encoding.UTF8.GetString(mix(Convert.FromBase64String(stored.Substring(PREFIX.Length))));
            }
            catch (FormatException)
            {
                return stored;
            }
        }

        /// <summary>Переключение вида пароля: закодированный раскодируется, открытый - кодируется.</summary>
        public static string func1(string value)
        {
            if (string.IsNullOrEmpty(value)) return "";
            return value.StartsWith(PREFIX) ? getPassword(value) : encodePassword(value);
        }

        public static string func2(string stored)
        {
            return getPassword(stored);
        }

        /// <summary>Забыть сохраненный пароль входа.</summary>
        public static void clearPasswordInSettings()
        {
            Properties.Settings.Default.DBPWD = "";
            Properties.Settings.Default.RememberPassword = false;
            Properties.Settings.Default.Save();
        }
    }
}
