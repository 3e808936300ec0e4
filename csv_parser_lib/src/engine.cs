/*
 * Static helpers shared by the application: message boxes, error reporting to both the user and
 * the log, and XML writer setup. They also build paths under a config folder beside the
 * executable, check command-line flags and open a file in Notepad++. Dev mode lives in a static
 * flag that reads false until setDevMode scans the command line, so setDevMode must run before
 * isDevMode is consulted.
 */
using csv_parser_lib.classes;
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;

namespace csv_parser_lib
{
    public static class engine
    {
        /// <summary>
        /// Profile identifiers compared by verboseProfileType. Only the purchase book and sales
        /// book ones get a readable name there.
        /// </summary>
        public const string PROF_NDS8_покупок = "NDS_8_profile";
        public const string PROF_NDS81_Доплист_покупок = "NDS_81_profile";
        public const string PROF_NDS9 = "NDS_9_profile";
        public const string PROF_NDS9_2018 = "NDS_9_profile_2018";
        public const string PROF_NDS91_доплист_продаж = "NDS_91_profile";
        public const string PROF_NDS91_доплист_продаж_2018 = "NDS_91_profile_2018";
        public const string PROF_NDS10_выставл1 = "NDS_10_profile";
        public const string PROF_NDS11_получ2 = "NDS_11_profile";
        public const string PROF_10_11_журнал_отдельно = "NDS_10_11_guch";
        public static void tell(string s)
        {
            MessageBox.Show(s, "Сообщение");
        }
        /// <summary>
        /// Leaves the document and root element open. The caller writes the content and must close
        /// both, for example with WriteEndDocument.
        /// </summary>
        public static void fillXmlTextWriter(XmlTextWriter w, string rootName)
        {
            w.Indentation = 1;
            w.IndentChar = '\t';
            w.Formatting = Formatting.Indented;
            w.WriteStartDocument();
            w.WriteStartElement(rootName);
        }
        public static string FILE_LAST_FULL_NAME
        {
            get
            {
                return getPathToFile("lastOpenedBook.txt");
            }
        }
        /// <summary>
        /// Shows the user only the message but logs the full exception text, including the stack
        /// trace.
        /// </summary>
        public static void runEx(Exception ex)
        {
            tell(ex.Message);
            RennefenLogger1.info(ex.ToString());
        }
        public static string getPathToFile(string fn)
        {
            return Path.Combine(APP_FOLDER_FULL, fn);
        }
        /// <summary>
        /// Combines the startup folder with APP_FOLDER_NAME. For example,
        /// getPathToFile("lastOpenedBook.txt") gives
        /// StartupPath\csv_parser_config\lastOpenedBook.txt.
        /// </summary>
        public static string APP_FOLDER_FULL
        {
            get
            {
                return Path.Combine(
                            Application.StartupPath,
                            APP_FOLDER_NAME
                            );
            }
        }
        /// <summary>
        /// Any value other than the two matched constants, including null and the 2018 variants,
        /// yields the default text.
        /// </summary>
        public static string verboseProfileType(string s)
        {
            string r = "неизвестный тип вложения";

            if (s == PROF_NDS8_покупок)
            {
                r = "Книга покупок";
            }
            else if (s == PROF_NDS9)
            {
                r = "Книга продаж";
            }
            return r;
        }//end func
        /// <summary>
        /// Compares whole trimmed arguments exactly and case-sensitively. The first element of
        /// GetCommandLineArgs is the executable path, so it is compared as well.
        /// </summary>
        public static bool isHasArgument(string ss)
        {
            string[] args = Environment.GetCommandLineArgs();
            bool has = false;
            foreach (string item in args)
            {
                if (item.Trim() == ss)
                {
                    has = true;
                    break;
                }
            }
            return has;
        }
        /// <summary>
        /// Static and writable, so changing it redirects every path that APP_FOLDER_FULL and
        /// getPathToFile build afterwards.
        /// </summary>
        public static string APP_FOLDER_NAME = "csv_parser_config";
        static bool dm;

        /// <summary>
        /// запускать с аргументом dev в процесс разработки
        /// </summary>
        public static bool isDevMode
        {
            get
            {
                return dm;
            }
        }

        /// <summary>
        /// Returns the first of two fixed install paths that exists, otherwise "no_exe".
        /// Process.Start cannot launch "no_exe", so openInNotepad falls into its catch and shows
        /// the error.
        /// </summary>
        static string getExistFn()
        {
            string f1 = @"c:\Program Files (x86)\Notepad++\notepad++.exe";
            string f2 = @"e:\progs\Notepad++\notepad++.exe";

            if (File.Exists(f1)) return f1;
            else if (File.Exists(f2)) return f2;
            else return "no_exe";
        }

        public static void openInNotepad(string fn)
        {
            try
            {
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = getExistFn();
                process.StartInfo.Arguments = fn;
                process.Start();
            }
            catch (Exception ex)
            {
                tell(ex.ToString());
            }
        }

        /// <summary>
        /// Performs the same scan as isHasArgument("dev"). The result is cached in dm and is not
        /// refreshed later.
        /// </summary>
        public static void setDevMode()
        {

            string[] args = Environment.GetCommandLineArgs();

            bool has = false;
            foreach (string item in args)
            {
                if (item.Trim() == "dev")
                {
                    has = true;
                    break;
                }
            }

            dm = has;
        }
    }//class engine
}
