/*
 * Reports the versions of two installed cryptographic providers by reading values under
 * HKEY_LOCAL_MACHINE, with a file-version fallback for the first provider. Registry errors are
 * logged and treated as absent values. Callers therefore get a marker instead of an exception:
 * NOT_FOUND from the first method and an empty string from the second.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using MelveLin.util;

namespace MelveLin.engine
{
    /// <summary>
    /// Установленные криптопровайдеры: версии КриптоПро CSP и ViPNet CSP по реестру (КриптоПро - также по файлу cpcspi.dll).
    /// </summary>
    public static class CSPInfoUtil
    {
        public const string NOT_FOUND = "Файлы не обнаружены";

        private static string registryValue(string key, string name)
        {
            try
            {
                using (RegistryKey k = Registry.LocalMachine.OpenSubKey(key))
                {
                    // A missing key leaves k null, and the result is then null, the same as a
                    // missing value.
                    object v = k == null ? null : k.GetValue(name);
                    return v == null ? null : v.ToString();
                }
            }
            catch (Exception e)
            {
                RennefenLogger.warn("Ошибка чтения реестра " + key + ": " + e.Message);
                return null;
            }
        }

        /// <summary>Версия КриптоПро CSP или NOT_FOUND.</summary>
        public static string getCryptoProVersionFromRegistry()
        {
            string v = registryValue(@"SOFTWARE\Crypto Pro\Settings", "Version");
            if (!string.IsNullOrEmpty(v)) return v;
            // When the registry gives no version, the file version of cpcspi.dll in the system
            // folder is returned instead.
            string csp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "cpcspi.dll");
            return File.Exists(csp) ? FileVersionInfo.GetVersionInfo(csp).FileVersion : NOT_FOUND;
        }

        /// <summary>Версия ViPNet CSP; "" - не установлен.</summary>
        public static string getVipNetVersion()
        {
            // Both a missing key and a read error end up as an empty string.
            return registryValue(@"SOFTWARE\InfoTeCS\ViPNet CSP", "Version") ?? "";
        }
    }
}
