using System;
using System.IO;
using System.Text;

namespace MelveLin.util
{
    /// <summary>
    /// Прежнее имя журнала программы: те же сообщения уходят в RennefenLogger (один файл журнала на программу).
    /// logBuilder хранит последние ~100 кБ сообщений для просмотра текущего журнала из программы.
    /// </summary>
    public static class ComitaLogger
    {
        public static StringBuilder logBuilder = new StringBuilder();

        /// <summary>
        /// Каталог журнала относительно каталога программы
        /// </summary>
        public static string APP_FOLDER
        {
            get { return Path.GetFileName(RennefenLogger.LogsDir); }
            set { RennefenLogger.LogsDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, value); }
        }

        private static void remember(string level, string msg)
        {
            lock (logBuilder)
            {
                logBuilder.AppendLine("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "][" + level + "] " + msg);
                if (logBuilder.Length > 1024 * 100)
                    logBuilder.Remove(0, 1024 * 50);
            }
        }

        public static void info(string msg) { remember("INFO", msg); RennefenLogger.info(msg); }

        /// <summary>
        /// Подробности для разработчика; пишутся в журнал с пометкой DEV
        /// </summary>
        public static void infoDevMode(string msg) { remember("DEV", msg); RennefenLogger.info("[DEV] " + msg); }

        public static void warn(string msg) { remember("WARN", msg); RennefenLogger.warn(msg); }
        public static void warn(string msg, bool addToUnseenWarnings) { warn(msg); }
        public static void error(string msg) { remember("ERROR", msg); RennefenLogger.error(msg); }
        public static void error(string msg, Exception e) { remember("ERROR", msg + ": " + e); RennefenLogger.error(msg, e); }
    }
}
