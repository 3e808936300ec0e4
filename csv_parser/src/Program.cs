/*
 * Starts the Windows Forms message loop with Form1 as the main window and shows errors in a
 * message box. An exception raised on the UI thread shows its message and then exits the
 * application. An exception that escapes Application.Run instead shows its full text.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace csv_parser
{
    static class Program
    {

        [STAThread]
        static void Main()
        {
            try
            {
                
                // The handler is subscribed before Application.Run so it covers the message loop;
                // failures inside it are swallowed so that the handler itself does not throw.
                Application.ThreadException += new ThreadExceptionEventHandler((s, e) =>
                {
                    try
                    {
                        MessageBox.Show(e.Exception.Message);
                        System.Windows.Forms.Application.Exit();
                    }
                    catch
                    {
                        ;
                    }
                });
                System.Windows.Forms.Application.EnableVisualStyles();
                // This must be called before any window is created, so it precedes the
                // construction of Form1.
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
               
                System.Windows.Forms.Application.Run(new Form1());
                
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
           

        }
    }   
}
