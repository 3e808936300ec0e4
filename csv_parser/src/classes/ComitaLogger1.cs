/*
 * Writes timestamped, level-tagged lines to a log file beside the application, opening it lazily
 * on the first message and moving it aside once it has grown past MAX_LOG_LEN. Each level method
 * compares its constant with AlertLevel and hands the message to writeLine, which also mirrors it
 * into logBuilder, an in-memory tail of recent output. Warnings can also be gathered in
 * unseenWarningsBuilder while collectUnseenWarnings is true, to be taken out by getUnseenWarnings.
 * All state is static and shared by every caller.
 */
using csv_parser;
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using System.Text;

namespace csv_parser.classes
{
    public class ComitaLogger1
    {
        public const int TRACE = 1;
        public const int DEBUG = 2;
        public const int INFO = 3;
        public const int WARN = 4;
        public const int ERROR = 4;
        public const int FATAL = 5;
        /// <summary>
        /// A message is written only when AlertLevel is at or below the method's constant; with
        /// INFO (3), debug (2) is dropped while info and warn pass.
        /// </summary>
        static public int AlertLevel = ComitaLogger1.INFO;

        public static Encoding encoding = Encoding.GetEncoding(1251);
        
        public const int MAX_LOG_LEN = 1048576; // 1MB

        public static string logFileName = "excel2csv.log";

        public static StreamWriter logfile = null;

        public static StringBuilder logBuilder = new StringBuilder();

        protected static void writeLine(string alertLevel, string msg)
        {
            try
            {
                // A failure to open the log is swallowed and logfile stays null, so the message is
                // lost and opening is retried on the next call.
                if (logfile == null)
                    logfile = createNewLogFile();
            }
            catch (Exception )
            {
            }
            
            if (logfile == null)
                return;

            string info = "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]" + "[" +
                alertLevel + "]" + msg;
            // Locking the writer keeps lines from different threads from interleaving and keeps
            // logBuilder from being changed concurrently.
            lock (logfile)
            {
                logfile.WriteLine(info);
                logBuilder.AppendLine(info);
                // Length counts characters: once it exceeds 102400, the oldest 51200 are dropped,
                // so 102500 becomes 51300, which can cut the first kept line in the middle.
                if (logBuilder.Length > 1024 * 100) //100kB
                    logBuilder.Remove(0, 1024*50);  //50kB удалить с начала

                // Flushing after each line keeps the file current if the process ends abruptly.
                logfile.Flush();
            }
        }

        public static bool unseenWarningsFlag = false;
        public static bool collectUnseenWarnings = false;
        public static StringBuilder unseenWarningsBuilder = new StringBuilder();

        /// <summary>
        /// Returns everything collected since the last call and clears both the text and the flag.
        /// </summary>
        public static string getUnseenWarnings()
        {
            unseenWarningsFlag = false;
            string s = unseenWarningsBuilder.ToString();
            unseenWarningsBuilder.Length = 0;
            return s;
        }

        public static string APP_FOLDER = "super_log";

        private static StreamWriter createNewLogFile()
        {
            char delimiter = Path.DirectorySeparatorChar;
            string folderPath = Application.StartupPath + delimiter + APP_FOLDER + delimiter;
            Directory.CreateDirectory(folderPath);
            string logFilePath = folderPath + logFileName;
            
            if (File.Exists(logFilePath))
            {
                FileInfo fileInfo = new FileInfo(logFilePath);
                
                // A log over 1048576 bytes is renamed to a backup named with the current date so a
                // new file starts empty; if the move fails, for instance because that day's backup
                // already exists, the exception is dropped and the old file keeps growing.
                if (fileInfo.Length > MAX_LOG_LEN) 
                {
                    //переименуем чтобы начать с нуля
                    string backupFile = folderPath + "log-backup-" + DateTime.Now.ToString("yyyy-MM-dd") + ".log";
                    try
                    {
                        File.Move(logFilePath, backupFile);
                    }
                    catch
                    {
                    }
                }
            }

            // Opened in append mode with code page 1251.
            logfile = new StreamWriter(logFilePath, true, encoding);
            return logfile;
        }

        public static void trace(string msg)
        {
            if (ComitaLogger1.AlertLevel > TRACE)
                return;
            writeLine("[TRACE]", msg);
        }

        public static void debug(string msg)
        {
            if (ComitaLogger1.AlertLevel > DEBUG)
                return;
            writeLine("DEBUG", msg);
        }

        public static void info(string msg)
        {
            if (ComitaLogger1.AlertLevel > INFO)
                return;
            writeLine("INFO", msg);
        }

        public static void warn(string msg, bool addToUnseenWarnings)
        {
            if (ComitaLogger1.AlertLevel > WARN)
                return;
            
            writeLine("WARN", msg);

            // Collected only when both the caller and the global switch allow it.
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
            if (ComitaLogger1.AlertLevel > ERROR)
                return;
            writeLine("ERROR", msg);
        }

        public static string getStackTrace(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            
            try
            {
                // Passing true asks for file and line information, which is present only when
                // symbols are available; zero values are left out of the output. If anything here
                // throws, for example when GetFrames returns null for an exception that was never
                // thrown, the plain StackTrace string is returned instead.
                System.Diagnostics.StackTrace st = new StackTrace(ex, true);
                StackFrame[] frames = st.GetFrames();

                foreach (System.Diagnostics.StackFrame frame in frames)
                {
                    MethodBase mi = frame.GetMethod();

                    sb.Append("в " + mi.DeclaringType.ToString() + "." + mi.Name);
                    try
                    {
                        if (frame.GetFileLineNumber() > 0)
                            sb.Append(" стр."+frame.GetFileLineNumber());
                        if (frame.GetFileColumnNumber() > 0)
                            sb.Append(":" + frame.GetFileColumnNumber());
                    }
                    catch { }
                    sb.AppendLine();
                }
            }
            catch {
              return ex.StackTrace;
            }

            return sb.ToString();
        }

        public static void error(string msg, Exception ex)
        {
            if (ComitaLogger1.AlertLevel > ERROR)
                return;
             
            writeLine("ERROR", msg + "\r\n" + ex.Message + "\r\n" + getStackTrace(ex));
            
            Exception inner = ex.InnerException;
            // Each inner exception in the chain becomes its own ERROR entry after the outer one.
            while(inner != null)
            {
              writeLine("ERROR", "Внутренняя ошибка: " + inner.Message + "\r\nв " + inner.Source + "\r\n" + getStackTrace(inner));
              inner = inner.InnerException;            
            }
        }

        public static void fatal(string msg)
        {
            if (ComitaLogger1.AlertLevel > FATAL)
                return;
            writeLine("FATAL", msg);
        }

        public static void fatal(string msg, Exception ex)
        {
            if (ComitaLogger1.AlertLevel > FATAL)
                return;

            // Unlike error, this uses the raw StackTrace string rather than getStackTrace.
            writeLine("FATAL", msg + "\r\n" + ex.Message + "\r\n" + ex.StackTrace);
            
            Exception inner = ex.InnerException;
            while(inner != null)
            {
              writeLine("FATAL", "Внутренняя ошибка: " + inner.Message + "\r\nв " + inner.Source + "\r\n" + inner.StackTrace);
              inner = inner.InnerException;            
            }

        }
    }
}
