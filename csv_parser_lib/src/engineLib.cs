/*
 * Static helpers for logging, plain message boxes and command-line checks. abnCurr is a shared
 * current Abonent that stays null until assigned.
 */
using csv_parser_lib.classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace csv_parser_lib
{
    public static class engineLib
    {
        public static Abonent abnCurr;
        public static void log(string s)
        {
            RennefenLogger1.info(s);
        }
        public static void tell(string s)
        {
            MessageBox.Show(s);
        }
        /// <summary>
        /// Unlike engine.isHasArgument, this does not trim arguments before the exact comparison.
        /// </summary>
        public static bool isComArgHasValue(string p)
        {
            string[] args = Environment.GetCommandLineArgs();
            List<string> larg = new List<string>(args);
            return larg.Contains(p);
        }
    }//class
}
