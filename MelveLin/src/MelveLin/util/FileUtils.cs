using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace MelveLin.util
{
    public static class FileUtils
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool SetDllDirectoryW(string lpPathName);

        /// <summary>
        /// Добавляет каталог к путям поиска неуправляемых DLL (x64-версии библиотек). Вне Windows ничего не делает.
        /// </summary>
        public static bool SetDllDirectory(string path)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return false;
            return SetDllDirectoryW(path);
        }

        /// <summary>
        /// Из фильтра диалога выбора файла ("Файлы XML|*.xml;*.zip|Все файлы|*.*") получает маски первой пары: "*.xml;*.zip"
        /// </summary>
        public static string getMaskFromFilter(string filter)
        {
            if (string.IsNullOrEmpty(filter)) return "*.*";
            string[] parts = filter.Split('|');
            return parts.Length > 1 ? parts[1] : parts[0];
        }

        /// <summary>
        /// Читает из потока не более maxBytes байт (весь поток, если он короче)
        /// </summary>
        public static byte[] ReadNoMoreThan(Stream stream, int maxBytes)
        {
            byte[] buf = new byte[maxBytes];
            int read = 0, n;
            while (read < maxBytes && (n = stream.Read(buf, read, maxBytes - read)) > 0) read += n;
            Array.Resize(ref buf, read);
            return buf;
        }

        /// <summary>
        /// Читает начало файла не короче minBytes байт: файл целиком, если он не больше minBytes,
        /// иначе первые minBytes байт, дочитывая до конца строки, чтобы не резать строку (и многобайтный символ) посередине
        /// </summary>
        public static byte[] ReadNoLessThan(string filename, int minBytes)
        {
            using (FileStream fs = File.OpenRead(filename))
            {
                var res = new List<byte>(minBytes + 256);
                int b;
                while ((b = fs.ReadByte()) != -1)
                {
                    res.Add((byte)b);
                    if (res.Count >= minBytes && b == '\n') break;
                }
                return res.ToArray();
            }
        }
    }
}
