using System;
using System.Threading;
using System.Windows.Forms;
using Courier.NET;
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.util;

namespace CourierNETLib
{
    /// <summary>
    /// Запуск АРМ: один экземпляр на пользователя (именованный мьютекс "Courier.NET" удерживается,
    /// пока программа работает; по нему CourierDoctor узнает о запущенном АРМ), перехват
    /// необработанных ошибок с отчетом в Службу Поддержки, главное окно.
    /// </summary>
    public static class CourierLauncher
    {
        public const string MUTEX_NAME = "Courier.NET";

        public static void start()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // No WinForms synchronization context on the window thread: Mono completes WCF client calls (the SF web service)
            // through the current context, so a call made on the window thread would wait for itself. Nothing in the program
            // relies on the context (no await, no BackgroundWorker).
            WindowsFormsSynchronizationContext.AutoInstall = false;
            using (Mutex mutex = new Mutex(false, MUTEX_NAME))
            {
                if (!mutex.WaitOne(1000, false))
                {
                    MessageBox.Show("Программа уже запущена!", "Courier.NET", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                try
                {
                    Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
                    Application.ThreadException += (s, e) => reportError(e.Exception);
                    AppDomain.CurrentDomain.UnhandledException += (s, e) => reportError(e.ExceptionObject as Exception);
                    Application.Run(new CourierNETMainForm());
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>Ошибка пишется в журнал; движок предлагает отправить сведения о ней в Службу Поддержки.</summary>
        private static void reportError(Exception e)
        {
            RennefenLogger.fatal("Необработанная ошибка", e);
            if (GenericArmEngine.Instance == null)
            {
                MessageBox.Show("Ошибка: " + (e == null ? "" : e.Message), "Courier.NET", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            string html = System.IO.Path.Combine(GenericArmEngine.TempPath, "error_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".htm");
            System.IO.File.WriteAllText(html, "<html><body><h3>" + System.Net.WebUtility.HtmlEncode(e == null ? "" : e.Message)
                + "</h3><pre>" + System.Net.WebUtility.HtmlEncode(e == null ? "" : e.ToString()) + "</pre></body></html>");
            GenericArmEngine.Instance.sendLetterToSupport(html, null);
        }
    }
}
