/*
 * Starts the Windows Forms application with FormCsvGeneric as the main form. An exception on the
 * UI thread shows its message and exits; an exception escaping Main shows its full text.
 */
using System;
using System.Windows.Forms;

namespace csv_parser_lib
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // Subscribed before Application.Run so UI-thread exceptions reach this handler;
                // errors inside the handler are swallowed, so it cannot throw in turn.
                Application.ThreadException += (s, e) => {
                    try
                    {
                        MessageBox.Show(e.Exception.Message);
                        Application.Exit();
                    }
                    catch
                    {

                    }
                };
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FormCsvGeneric());
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
    }
}
