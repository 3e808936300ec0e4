/*
 * Static helpers over the Win32 registry: read one value under HKLM or HKCU, or list the subkey
 * names of a key. Each returns null when the key path is missing.
 */
using Microsoft.Win32;

namespace csv_parser_lib
{
    public class RegUtil
    {
        public static object getHKLMvalue(string nodeName, string valueNAme)
        {
            return getValue(Registry.LocalMachine, nodeName, valueNAme);
        }
        
        public static object getHKCUvalue(string nodeName, string valueNAme)
        {
            return getValue(Registry.CurrentUser, nodeName, valueNAme);

        }
        
        public static string[] getSubkeysList(RegistryKey src, string nodeName)
        {
            // using disposes the key once its names have been copied into the returned array.
            using (var key = src.OpenSubKey(nodeName))
            {
                if (key == null)
                    return null;
                return key.GetSubKeyNames();
            }
        }
        
        /// <summary>
        /// просто метод для уменьшения дублирования, см. <see cref="getHKLMvalue"/> и <see cref="getHKCUvalue"/>
        /// </summary>
        private static object getValue(RegistryKey source, string nodeName, string valueNAme)
        {
            object d;
            var key = source.OpenSubKey(nodeName);
            if (key == null)
                return null;

            // GetValue returns null when the value name is absent, so a null result means either a
            // missing key or a missing value.
            d = key.GetValue(valueNAme);

            key.Close();

            return d;
        }
    }
}
