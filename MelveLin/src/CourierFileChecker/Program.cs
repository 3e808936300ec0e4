/*
 * Guards the diagnostic utility with two named mutexes before its form opens: CourierDoctor keeps
 * a single copy of the utility running, while Courier.NET is only probed, so the utility refuses
 * to start while the main application holds it. The utility's own mutex is kept for the whole form
 * session and released when the form closes or when startup is refused.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using MelveLin.util;

namespace CourierFileChecker
{
    static class Program
    {
        static Mutex mutex = new Mutex(false, "Courier.NET");
        static Mutex mutex1 = new Mutex(false, "CourierDoctor");

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (!mutex1.WaitOne(1000, false))
            {
                MessageBox.Show("Утилита диагностики уже запущена! Данный экземпляр будет закрыт.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!mutex.WaitOne(1000, false))
            {
                MessageBox.Show("Запущено основное приложение!\r\nЗакройте его, и после запустите утилиту диагностики заново.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                try { mutex1.ReleaseMutex(); }
                catch { }
                return;
            }

            // Released at once: the main application's mutex is only tested, not held while the
            // form runs.
            try { mutex.ReleaseMutex(); }
            catch { }

            Application.Run(new CourierDoctorForm());

            try { mutex1.ReleaseMutex(); }
            catch { }
        }
    }
}
