/*
 * Finds or dials a Windows remote-access connection by phone-book entry name, using DotRas. Each
 * instance keeps a running text log across all connect calls, while error holds only the outcome
 * of the latest call. When connect returns null, callers read the reason through getError and
 * getLog.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using DotRas;

namespace MelveLin.util
{
    /// <summary>
    /// Удаленное (модемное) соединение Windows по имени записи телефонной книги RAS
    /// </summary>
    public class RASUtils
    {
        private readonly StringBuilder log = new StringBuilder();
        private string error = "";

        /// <summary>
        /// Открывает окно свойств удаленного соединения (rasphone); вне Windows его нет
        /// </summary>
        public static void OpenRASSettings(string entryName)
        {
            // On NT-family Windows this launches rasphone with -e and the entry name in quotes, so
            // a name with spaces stays one argument. Elsewhere the user only sees a message box.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                Process.Start("rasphone.exe", "-e \"" + entryName + "\"");
            else
                MessageBox.Show("Настройка удаленных соединений (RAS) доступна только в Windows", "Удаленное соединение " + entryName);
        }

        /// <summary>
        /// Использует уже установленное соединение с этим именем, иначе набирает номер. null - при ошибке (см. getError/getLog)
        /// </summary>
        public RasConnection connect(string entryName)
        {
            // Cleared first so that a message from an earlier call is not reported for this one;
            // the log, by contrast, keeps growing.
            error = "";
            try
            {
                RasConnection conn = findActive(entryName);
                if (conn != null)
                {
                    log.AppendLine("Соединение " + entryName + " уже установлено");
                    return conn;
                }
                log.AppendLine("Набор номера для " + entryName);
                // After dialing, the connection is looked up again among the active ones rather
                // than taken from the dialer. If it is not found, error is set and null is
                // returned.
                using (RasDialer dialer = new RasDialer() { EntryName = entryName })
                    dialer.Dial();
                conn = findActive(entryName);
                if (conn == null) error = "Соединение " + entryName + " не установлено";
                return conn;
            }
            catch (Exception e)
            {
                // Any failure, including a dial error, ends as null, with the exception message
                // recorded in error, in the log and as a logger warning.
                error = e.Message;
                log.AppendLine(e.Message);
                RennefenLogger.warn("Ошибка удаленного соединения " + entryName + ": " + e.Message);
                return null;
            }
        }

        private static RasConnection findActive(string entryName)
        {
            // Returns the first active connection whose entry name matches exactly, case included.
            foreach (RasConnection c in RasConnection.GetActiveConnections())
                if (c.EntryName == entryName) return c;
            return null;
        }

        public string getError() { return error; }
        public string getLog() { return log.ToString(); }
    }
}
