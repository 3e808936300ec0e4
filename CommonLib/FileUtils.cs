using System.IO;
using System.Runtime.InteropServices;

namespace CommonLib
{
    public static class FileUtils
    {
        /// <summary>
        /// Размер файла словами: 100 байт, 123.4КБ, 321.5МБ, 432.1ГБ (как MelveLin.util.TextUtils.verboseFileSize).
        /// </summary>
        public static string verboseFileSize(string fileName)
        {
            return verboseFileSize(new FileInfo(fileName).Length);
        }

        public static string verboseFileSize(long num)
        {
            long KB = 1024, MB = 1024 * KB, GB = 1024 * MB;
            if (num < 10 * KB) return num + " байт";
            else if (num < 10 * MB) return (num / 1024.0).ToString("0.#") + "КБ";
            else if (num < 10 * GB) return (1.0 * num / MB).ToString("0.#") + "МБ";
            else return (1.0 * num / GB).ToString("0.#") + "ГБ";
        }

        /// <summary>
        /// Папка поиска неуправляемых библиотек (kernel32); вне Windows ничего не делает.
        /// </summary>
        public static void SetDllDirectory(string path)
        {
            if (Path.DirectorySeparatorChar != '\\') return;
            SetDllDirectoryW(path);
        }

        [DllImport("kernel32.dll", EntryPoint = "SetDllDirectoryW", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool SetDllDirectoryW(string lpPathName);
    }
}
