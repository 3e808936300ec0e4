/*
 * Checks digit-only strings for the tax-number, SNILS, OKPO and OGRN validators, and opens a file
 * in Notepad.
 */
using System.Diagnostics;

namespace CommonLib
{
    public static class TextUtils
    {
        /// <summary>
        /// Непустая строка из одних цифр 0-9.
        /// </summary>
        public static bool IsDigitString(string s)
        {
            if (string.IsNullOrEmpty(s)) return false;
            // Only ASCII 0-9 pass; other Unicode digits fail, unlike char.IsDigit.
            foreach (char c in s) if (c < '0' || c > '9') return false;
            return true;
        }

        public static void openInNotepad(string fileName)
        {
            // Quotes keep a path with spaces as one argument.
            Process.Start("notepad.exe", "\"" + fileName + "\"");
        }
    }
}
