/*
 * Static helpers for simple modal interaction: a builder for a scrollable text window, string and
 * integer prompts built on the library's own forms, and message boxes titled with the assembly
 * name of the application's main window. The prompts return null when the dialog is not confirmed.
 */
using System.Windows;
using System.Windows.Controls;
using CommonWpfLib.forms;

namespace CommonWpfLib.utils
{
    public class DialogWpf
    {

        public static Window getWindowWithTextBox(string text)
        {
            Window w = new Window();
            w.ShowInTaskbar = false;
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            w.Width = 640;
            w.Height = 480;
            var t1 = new TextBox();
            t1.Text = text;
            t1.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            t1.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            // The text box fills the whole window, and the window is returned without being shown,
            // so the caller chooses between Show and ShowDialog.
            w.Content = t1;
            return w;
        }


        public static string AskString(string title = "Введите строку", int max=32000, string defValue="")
        {
            FormAskString f = new FormAskString();
            f.MaxLength = max;
            f.Caption = title;
            f.Text = defValue;
            // ShowDialog returns bool?, so only an explicit true counts as confirmation; false or
            // null yields null.
            if (f.ShowDialog() == true)
            {
                return f.Text;
            }
            return null;
        }

        public static int? AskInteger(string title = "Введите число", int defNum = 10)
        {
            FormAskNumeric f = new FormAskNumeric(title, defNum);
            if (f.ShowDialog() == true)
            {
                return int.Parse(f.textBox1.Text);
            }
            return null;
        }



        public static void Tell(string s)
        {
            // Without a running Application, the title falls back to an empty string.
            string title = (Application.Current!=null)? Application.Current.MainWindow.GetType().Assembly.GetName().Name : "";
            MessageBox.Show(s, title);
        }


        public static bool Ask(string s)
        {
            string title = Application.Current.MainWindow.GetType().Assembly.GetName().Name;
            MessageBoxResult r = MessageBox.Show(s, title, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
            return r == MessageBoxResult.Yes;
        }

    }
}
