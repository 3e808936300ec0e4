/*
 * Maps form codes to readable names, loaded once from "./ref/AlcoDoctypes.txt" relative to the
 * working directory on first use. Lookups upper-case the code. An unknown code gives "Форма " plus
 * the code as passed, so "ab" is looked up as "AB" and otherwise shown as "Форма ab".
 */
using System.Collections.Generic;

using MelveLin.util;

namespace CourierPluginEGAIS.util
{
    public class AlcoReference
    {
        protected static Dictionary<string,string> descriptions = null;
        private static object mutex = new object();

        public static string getDescription(string code)
        {
            if (descriptions == null)
            {
                loadReference();
            }

            var name = "";
            var ncode = code.ToUpper();
            if (descriptions.ContainsKey(ncode))
                name = descriptions[ncode];
            else
                name = "Форма " + code;

            return name;
        }

        private static void loadReference()
        {
            lock (mutex)
            {
                // Only the assignment is done under the lock; the null check in getDescription is
                // made outside it.
                descriptions = SimplePropertiesReader.readProperties("./ref/AlcoDoctypes.txt");
            }
        }
    }
}
