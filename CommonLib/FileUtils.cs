using System.IO;
using System.Runtime.InteropServices;

namespace CommonLib
{
    public static class FileUtils
    {
        /// <summary>
        /// Размер файла словами: 100 байт, 123.4КБ, 321.5МБ, 432.1ГБ (MelveLin.util.TextUtils.verboseFileSize).
        /// </summary>
        public static string verboseFileSize(string fileName)
        {
            return verboseFileSize(new FileInfo(fileName).Length);
        }

        public static string verboseFileSize(long num)
        {
            return MelveLin.util.TextUtils.verboseFileSize(num);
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
