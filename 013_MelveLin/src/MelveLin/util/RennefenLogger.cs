using System;
using System.IO;
using System.Text;

namespace MelveLin.util
{
    /// <summary>
    /// Журнал программы: пишет сообщения в LogsDir/courier.log.
    /// </summary>
    public static class RennefenLogger
    {
        public static string LogsDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");
        private static readonly object sync = new object();

        private static void writeLine(string level, string msg)
        {
            try
            {
                lock (sync)
                {
                    Directory.CreateDirectory(LogsDir);
                    File.AppendAllText(Path.Combine(LogsDir, "courier.log"),
                        "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "][" + level + "] " + msg + Environment.NewLine, Encoding.UTF8);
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
            for (Exception ex = e; ex != null; ex = ex.InnerException)
                sb.Append(Environment.NewLine).Append(ex.GetType().Name).Append(": ").Append(ex.Message)
                  .Append(Environment.NewLine).Append(ex.StackTrace);
            return sb.ToString();
        }

        public static void info(string msg) { writeLine("INFO", msg); }
        public static void warn(string msg) { writeLine("WARN", msg); }
        public static void error(string msg) { writeLine("ERROR", msg); }
        public static void error(string msg, Exception e) { writeLine("ERROR", describe(msg, e)); }
        public static void fatal(string msg, Exception e) { writeLine("FATAL", describe(msg, e)); }
    }
}
