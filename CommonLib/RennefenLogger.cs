/*
 * Appends lines tagged with a timestamp and a level to one log file. The path is rebuilt from the
 * public static fields on every write, so changing those fields sends later lines elsewhere.
 */
using System;
using System.IO;
using System.Text;

namespace CommonLib
{
    /// <summary>
    /// Журнал: строки дописываются в файл dirBegin\(logsFolderPrefix+dirExtra)\logFileName.
    /// </summary>
    public static class RennefenLogger
    {
        public static string dirBegin = AppDomain.CurrentDomain.BaseDirectory;
        public static string dirExtra = "";
        public static string logsFolderPrefix = "";
        public static string logFileName = "log.txt";
        static readonly object sync = new object();

        public static string full_fn
        {
            // Null parts count as empty. Prefix and extra are joined into one folder name, e.g.
            // "logs" + "_2" gives folder logs_2.
            get { return Path.Combine(dirBegin ?? "", (logsFolderPrefix ?? "") + (dirExtra ?? ""), logFileName); }
        }

        public static void info(string s) { write("INFO", s); }

        public static void error(string s) { write("ERROR", s); }

        static void write(string level, string s)
        {
            try
            {
                // The lock makes writes from threads of this process run one at a time. The folder
                // is created first because AppendAllText does not create directories. Any failure
                // is swallowed, so logging never throws.
                lock (sync)
                {
                    string fn = full_fn;
                    Directory.CreateDirectory(Path.GetDirectoryName(fn));
                    File.AppendAllText(fn, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + level + "] " + s + Environment.NewLine, Encoding.UTF8);
                }
            }
            catch (Exception)
            {
                // журнал не прерывает работу программы
            }
        }
    }
}
