/*
 * Appends timestamped lines, tagged with their level, to one UTF-8 log file. The same writeLine
 * call also feeds two in-memory collections: a buffer of unseen warnings that getUnseenWarnings
 * drains, and the optional per-operation LocalWarningsAndErrors list. An operation starts
 * collecting by assigning a new list and ends by calling getLocalWarningsAndErrorsLog(true). File
 * writes and the unseen buffer share one lock, and any failure while logging is swallowed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MelveLin.engine;

namespace MelveLin.util
{
    /// <summary>
    /// Журнал программы: пишет сообщения в LogsDir/logFileName. Предупреждения и ошибки
    /// копятся: предупреждения - как "непросмотренные" (getUnseenWarnings), а при заданном LocalWarningsAndErrors -
    /// еще и в этот список (отчет по одной операции, getLocalWarningsAndErrorsLog).
    /// </summary>
    public static class RennefenLogger
    {
        /// <summary>Запись журнала для отчета по операции.</summary>
        public class LogEntry
        {
            public DateTime time;
            public string level;
            public string message;

            public override string ToString()
            {
                // Shows only the time of day, for example "[14:05:09][WARN] text".
                return "[" + time.ToString("HH:mm:ss") + "][" + level + "] " + message;
            }
        }

        public static string LogsDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");
        public static string logFileName = "courier.log";
        /// <summary>Каталог журнала можно задать частями: dirBegin/logsFolderPrefix+dirExtra.</summary>
        public static string dirBegin;
        public static string dirExtra;
        public static string logsFolderPrefix = "";
        /// <summary>
        /// Null means no operation is collecting; writeLine adds entries only while a list is
        /// assigned here.
        /// </summary>
        public static List<LogEntry> LocalWarningsAndErrors;
        private static readonly StringBuilder unseenWarnings = new StringBuilder();
        private static readonly object sync = new object();

        public static string full_fn
        {
            get
            {
                string dir = LogsDir;
                if (!string.IsNullOrEmpty(dirBegin)) dir = Path.Combine(dirBegin, logsFolderPrefix + (dirExtra ?? "logs"));
                return Path.Combine(dir, logFileName);
            }
        }

        private static void writeLine(string level, string msg)
        {
            try
            {
                lock (sync)
                {
                    string fn = full_fn;
                    // The path is recomputed and its directory created on every write, so changing
                    // dirBegin or LogsDir at run time redirects the very next line.
                    Directory.CreateDirectory(Path.GetDirectoryName(fn));
                    File.AppendAllText(fn,
                        "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "][" + level + "] " + msg + Environment.NewLine, Encoding.UTF8);
                    // INFO lines go only to the file. WARN also goes to the unseen buffer, and
                    // WARN, ERROR and FATAL all go to the operation list when one is set.
                    if (level != "INFO")
                    {
                        // the user is reminded of warnings (warnings panel); errors are shown where they occur
                        if (level == "WARN") unseenWarnings.AppendLine(msg);
                        if (LocalWarningsAndErrors != null)
                            LocalWarningsAndErrors.Add(new LogEntry { time = DateTime.Now, level = level, message = msg });
                    }
                }
            }
            catch (Exception)
            {
                // журнал никогда не прерывает работу программы
            }
        }

        private static string describe(string msg, Exception e)
        {
            StringBuilder sb = new StringBuilder(msg);
            // Walks the whole InnerException chain from the outermost exception inward, appending
            // the type name, message and stack trace of each.
            for (Exception ex = e; ex != null; ex = ex.InnerException)
                sb.Append(Environment.NewLine).Append(ex.GetType().Name).Append(": ").Append(ex.Message)
                  .Append(Environment.NewLine).Append(ex.StackTrace);
            return sb.ToString();
        }

        public static void info(string msg) { writeLine("INFO", msg); }
        /// <summary>
        /// Writes nothing unless GenericArmEngine.devMode is on.
        /// </summary>
        public static void infoDevMode(string msg) { if (GenericArmEngine.devMode) writeLine("INFO", msg); }
        public static void warn(string msg) { writeLine("WARN", msg); }
        public static void warn(string msg, Exception e) { writeLine("WARN", describe(msg, e)); }
        /// <summary>Предупреждение; unseen=false - только в журнал, без показа пользователю.</summary>
        public static void warn(string msg, bool unseen) { writeLine(unseen ? "WARN" : "INFO", msg); }
        public static void error(string msg) { writeLine("ERROR", msg); }
        public static void error(string msg, Exception e) { writeLine("ERROR", describe(msg, e)); }
        public static void fatal(string msg) { writeLine("FATAL", msg); }
        public static void fatal(string msg, Exception e) { writeLine("FATAL", describe(msg, e)); }

        public static bool hasUnseenWarnings
        {
            get { lock (sync) return unseenWarnings.Length > 0; }
        }

        /// <summary>Накопленные предупреждения; после вызова список очищается.</summary>
        public static string getUnseenWarnings()
        {
            lock (sync)
            {
                string s = unseenWarnings.ToString();
                // Reading drains the buffer, so a second call with no new warnings returns an
                // empty string and hasUnseenWarnings becomes false.
                unseenWarnings.Length = 0;
                return s;
            }
        }

        /// <summary>Отчет по предупреждениям текущей операции; clear - закончить сбор.</summary>
        public static string getLocalWarningsAndErrorsLog(bool clear)
        {
            if (LocalWarningsAndErrors == null) return "";
            StringBuilder sb = new StringBuilder();
            foreach (LogEntry e in LocalWarningsAndErrors) sb.AppendLine(e.ToString());
            // Setting the list to null also stops collection, because writeLine adds only while
            // the list is non-null. With clear set to false, the same entries appear again in the
            // next report, followed by any new ones.
            if (clear) LocalWarningsAndErrors = null;
            return sb.ToString();
        }
    }
}
