using System;
using System.IO;
using System.Linq;

namespace MelveLin.util
{
    /// <summary>
    /// Проверки файлов, открываемых или пересылаемых через оболочку ОС.
    /// </summary>
    public static class ShellUtils
    {
        /// <summary>Расширения исполняемых и сценарных файлов, которые оболочка запускает при открытии.</summary>
        private static readonly string[] DangerousExtensions =
        {
            ".exe", ".com", ".bat", ".cmd", ".pif", ".scr", ".msi", ".msp", ".cpl", ".dll", ".sys", ".lnk", ".url", ".reg",
            ".vbs", ".vbe", ".js", ".jse", ".wsf", ".wsh", ".hta", ".ps1", ".jar", ".inf", ".chm", ".gadget"
        };

        /// <summary>Файл опасен по своему расширению (запускается оболочкой как программа или сценарий).</summary>
        public static bool isFileExtDangerous(string fileName)
        {
            string ext = Path.GetExtension(fileName ?? "").ToLowerInvariant();
            return DangerousExtensions.Contains(ext);
        }
    }
}
