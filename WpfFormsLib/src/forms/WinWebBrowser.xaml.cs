using System;
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.forms
{
    /// <summary>
    /// Логика взаимодействия для WinWebBrowser.xaml
    /// </summary>
    public partial class WinWebBrowser : Window
    {
        public WinWebBrowser(String s, String title)
        {
            InitializeComponent();

            if (!String.IsNullOrWhiteSpace(title)) this.Title = title;

            // The Uri constructor throws on a string that is not a valid absolute address;
            // showHtml catches it.
            web1.Source = new Uri(s);
        }

        /// <summary>
        /// показывает в диалоге страницу по адресу, указанному в s
        /// </summary>
        /// <param name="s"></param>
        public static void showHtml(String s, String tit = "")
        {
            WinWebBrowser win = null;

            try
            {
                win = new WinWebBrowser(s, tit);
                win.ShowDialog();
            }
            catch (Exception ex)
            {
            }
            finally
            {
                if (win != null) win.Close();
            }
        }
    }
}
