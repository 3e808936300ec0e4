using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace csv_parser_lib.classes
{
    /// <summary>
    /// Класс-логгер, предназначенный для записи отладочных сообщений в log, и сообщений, которые выводятся в интерфейсе
    /// </summary>
    public class RennefenLogger1
    {
        // Трассировка — сообщения, описывающие последовательность действий в используемом сервисе. 
        // Отладка — более подробная трассировка, включая не только последовательность, но и значения локальных переменных. 
        // Информация. 
        // Предупреждения — сообщения о событиях, которые не нарушили работу компонента в целом, но могут содержать признаки проблем. 
        // Ошибки — сообщения об ошибках, не являющихся фатальными.
        // Критическая ошибка — сообщения о событиях, которые могут привести к полному отказу программного компонента и всей системы в целом. Это или невосстанавливаемые проблемы, приводящие к сбою или остановке приложения, 
        // или проблемы, для обработки которых отсутствует планируемый варианте 

        public const int TRACE = 1; // Трассировка — сообщения, описывающие последовательность действий в используемом сервисе.
        public const int DEBUG = 2;// Отладка — более подробная трассировка, включая не только последовательность, но и значения локальных переменных. 
        public const int INFO = 3; //Информация.
        public const int WARN = 4; //Предупреждения — сообщения о событиях, которые не нарушили работу компонента в целом, но могут содержать признаки проблем. 
        /// <summary>
        /// ERROR has the same value as WARN, so any AlertLevel that lets warnings through also lets
        /// errors through, and the reverse.
        /// </summary>
        public const int ERROR = 4;//Ошибки — сообщения об ошибках, не являющихся фатальными. 
        public const int FATAL = 5; //Критическая ошибка — сообщения о событиях, которые могут привести к полному отказу программного компонента и всей системы в целом. 

        // Эти сообщения должны позволить разработчику быстро локализовать проблемное место и тем самым сделать процесс исправления более быстрым.
        // Это или невосстанавливаемые проблемы, приводящие  к сбою или остановке приложения, или проблемы, для обработки которых отсутствует планируемый вариант 

        public static int AlertLevel = INFO; // уровень детальности сообщений в log-файле. Более высокое число дает меньше сообщений. чтобы ловить все - надо сделать 1

        /// <summary>
        /// Code page 1251 is used both for the log file and for reading it back, so Cyrillic
        /// messages stay readable.
        /// </summary>
        public static Encoding encoding = Encoding.GetEncoding(1251);
        public static string logFileName = "excel2csv.log";
        public static StreamWriter logfile = null;

        /// <summary>
        /// This holds an in-memory copy of the recent log. It is trimmed to about the last 50 KB
        /// once it grows past 100 KB.
        /// </summary>
        public static StringBuilder logBuilder = new StringBuilder();
        public static bool unseenWarningsFlag = false;
        public static bool collectUnseenWarnings = false;
        public static StringBuilder unseenWarningsBuilder = new StringBuilder();

        /// <summary>
        /// If the log file cannot be created, the message is silently dropped. Logging never throws
        /// out of this method.
        /// </summary>
        protected static void writeLine(string alertLevel, string msg)
        {
            try
            {
                if (logfile == null)
                    logfile = createNewLogFile();
            }
            catch (Exception)
            {
            }
            if (logfile == null)
                return;

            StringBuilder sb = new StringBuilder();
            sb.Append("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]" + "[" + alertLevel + "]" + msg);
            string a1 = sb.ToString();
            // The lock on the shared writer keeps the file write and the in-memory copy in the
            // same order across threads.
            lock (logfile)
            {
                logfile.WriteLine(a1);
                logBuilder.AppendLine(a1);
                // Once the copy passes 102400 chars, the oldest 51200 chars are removed. That can
                // cut a line in the middle.
                if (logBuilder.Length > 102400)
                    logBuilder.Remove(0, 51200);
                logfile.Flush();
            }
        }

        public static string getUnseenWarnings()
        {
            // This returns the collected warnings and clears them, so each warning is handed out
            // only once.
            unseenWarningsFlag = false;
            string s = unseenWarningsBuilder.ToString();
            unseenWarningsBuilder.Length = 0;
            return s;
        }

        /// <summary>
        /// создает новый файл для логгинга, при этом старый log переносится в файл-копию, если он больше MAX_LOG_LEN
        /// </summary>
        /// <returns></returns>
        private static StreamWriter createNewLogFile()
        {
            // The log lives in APP_FOLDER under the startup folder, and the folder is created if
            // it is missing.
            char sep = Path.DirectorySeparatorChar;
            string folder = Application.StartupPath + sep + APP_FOLDER + sep;
            System.IO.Directory.CreateDirectory(folder);

            string fullpath = folder + logFileName;
            if (File.Exists(fullpath))
            {
                FileInfo fi = new FileInfo(fullpath);
                // A log over MAX_LOG_LEN is moved to a dated backup before a new file is opened.
                // If the move fails, appending continues on the old file.
                if (fi.Length > MAX_LOG_LEN)
                {
                    {
                        // The backup name holds only the date. A second rotation on the same day
                        // finds the backup already there, the move fails, and the old file keeps
                        // growing.
                        string destpath = folder + "log-backup-" + DateTime.Now.ToString("yyyy-MM-dd") + ".log";
                        try
                        {
                            File.Move(fullpath, destpath);
                        }
                        catch
                        {
                            // иначе нельзя - займет 2 Гб
                        }
                    }
                }
            }
            // Append mode keeps the earlier content when the file was not rotated.
            logfile = new StreamWriter(fullpath, true, encoding);
            return logfile;
        }

        public const int MAX_LOG_LEN = 1048576; // 1 Mb
        public static string APP_FOLDER = "super_log";

        public static void trace(string msg)
        {
            // Messages are written only when AlertLevel is at or below the message's level.
            // Setting AlertLevel to 1 lets everything through.
            if (AlertLevel > TRACE)
                return;
            writeLine("[TRACE]", msg);
        }

        public static void debug(string msg)
        {
            if (AlertLevel > DEBUG)
                return;
            writeLine("DEBUG", msg);
        }

        public static void info(string msg)
        {
            if (AlertLevel > INFO)
                return;
            writeLine("INFO", msg);
        }

        /// <summary>
        /// A warning goes into the unseen list only if the caller asks for it and
        /// collectUnseenWarnings is on. A warning dropped by AlertLevel is never collected.
        /// </summary>
        public static void warn(string msg, bool addToUnseenWarnings)
        {
            if (AlertLevel > WARN)
                return;
            writeLine("WARN", msg);
            if (addToUnseenWarnings && collectUnseenWarnings)
            {
                unseenWarningsBuilder.AppendLine(msg);
                unseenWarningsFlag = true;
            }
        }

        public static void warn(string msg)
        {
            warn(msg, true);
        }

        public static void error(string msg)
        {
            if (AlertLevel > ERROR)
                return;
            writeLine("ERROR", msg);
        }

        /// <summary>
        /// This builds a trace with Russian-labelled lines that include line and column numbers
        /// when PDB data exists. If anything fails, it falls back to ex.StackTrace.
        /// </summary>
        public static string getStackTrace(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(ex, true);
                System.Diagnostics.StackFrame[] frames = st.GetFrames();
                foreach (System.Diagnostics.StackFrame fr in frames)
                {
                    System.Reflection.MethodBase mb = fr.GetMethod();
                    sb.Append("в " + mb.DeclaringType.ToString() + "." + mb.Name);
                    try
                    {
                        if (fr.GetFileLineNumber() > 0)
                            sb.Append(" стр." + fr.GetFileLineNumber());
                        if (fr.GetFileColumnNumber() > 0)
                            sb.Append(":" + fr.GetFileColumnNumber());
                    }
                    catch
                    {
                    }
                    sb.AppendLine();
                }
            }
            catch
            {
                return ex.StackTrace;
            }
            return sb.ToString();
        }
        public static void error(string msg, Exception ex)
        {
            if (AlertLevel > ERROR)
                return;
            writeLine("ERROR", msg + "\r\n" + ex.Message + "\r\n" + getStackTrace(ex));
            Exception innerException = ex.InnerException;
            // Each inner exception in the chain gets its own log entry.
            for (; innerException != null; innerException = innerException.InnerException)
            {
                writeLine("ERROR", "Внутренняя ошибка: " + innerException.Message + "\r\nв " + innerException.Source + "\r\n" + getStackTrace(innerException));
            }
        }

        /// <summary>
        /// FATAL is the highest level, so only an AlertLevel above 5 silences it.
        /// </summary>
        public static void fatal(string msg)
        {
            if (AlertLevel > FATAL)
                return;
            writeLine("FATAL", msg);
        }
        public static void fatal(string msg, Exception ex)
        {
            if (AlertLevel > FATAL)
                return;
            writeLine("FATAL", msg + "\r\n" + ex.Message + "\r\n" + ex.StackTrace);
            Exception innerException = ex.InnerException;
            for (; innerException != null; innerException = innerException.InnerException)
            {
                writeLine("FATAL", "Внутренняя ошибка: " + innerException.Message + "\r\nв " + innerException.Source + "\r\n" + innerException.StackTrace);
            }
        }
    }
}
