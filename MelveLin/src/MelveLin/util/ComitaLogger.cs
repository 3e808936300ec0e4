/*
 * Keeps an older logger name working by forwarding every call to RennefenLogger. It also exposes
 * the tail of the shared log file and the log folder through the old property names. logBuilder
 * rereads the file on every access, and APP_FOLDER maps onto RennefenLogger.LogsDir.
 */
using System;
using System.IO;
using System.Text;

namespace MelveLin.util
{
    /// <summary>
    /// Прежнее имя журнала программы: те же сообщения уходят в RennefenLogger (один файл журнала на программу).
    /// </summary>
    public static class ComitaLogger
    {
        /// <summary>
        /// Текущий журнал программы: последние ~100 кБ файла журнала
        /// </summary>
        public static StringBuilder logBuilder
        {
            get
            {
                try
                {
                    // ReadWrite sharing lets the file be read while the logger still holds it open
                    // for writing.
                    using (FileStream fs = new FileStream(RennefenLogger.full_fn, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        // Reads at most the last 100 KB: for a 300,000-byte file, start is 197,600
                        // and 102,400 bytes are read.
                        long start = Math.Max(0, fs.Length - 100 * 1024);
                        fs.Seek(start, SeekOrigin.Begin);
                        byte[] buf = new byte[fs.Length - start];
                        // Read may return fewer bytes than requested, so the loop continues until
                        // the buffer is full or Read returns zero.
                        int read = 0, n;
                        while (read < buf.Length && (n = fs.Read(buf, read, buf.Length - read)) > 0) read += n;
                        // The cut may fall inside a line or a multibyte character; when the text
                        // has no newline, IndexOf gives -1, so the whole text is kept.
                        string text = Encoding.UTF8.GetString(buf, 0, read);
                        // с середины файла - с первой целой строки
                        if (start > 0) text = text.Substring(text.IndexOf('\n') + 1);
                        // A fresh builder on every access, so edits to it never reach the log.
                        return new StringBuilder(text);
                    }
                }
                catch (IOException)
                {
                    // A missing or unreadable log yields an empty builder.
                    return new StringBuilder();
                }
            }
        }

        /// <summary>
        /// Каталог журнала относительно каталога программы
        /// </summary>
        public static string APP_FOLDER
        {
            // Returns only the last folder name, while the setter resolves the value against the
            // program's base directory.
            get { return Path.GetFileName(RennefenLogger.LogsDir); }
            set { RennefenLogger.LogsDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, value); }
        }

        public static void info(string msg) { RennefenLogger.info(msg); }
        public static void infoDevMode(string msg) { RennefenLogger.infoDevMode(msg); }
        public static void warn(string msg) { RennefenLogger.warn(msg); }
        public static void warn(string msg, bool addToUnseenWarnings) { RennefenLogger.warn(msg, addToUnseenWarnings); }
        public static void error(string msg) { RennefenLogger.error(msg); }
        public static void error(string msg, Exception e) { RennefenLogger.error(msg, e); }
    }
}
