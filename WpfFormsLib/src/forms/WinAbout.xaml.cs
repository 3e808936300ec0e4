using System;
using System.Windows;
using System.Windows.Controls;
using CommonWpfLib.utils;
using System.IO;

namespace WpfFormsLib.forms
{
    public partial class WinAbout : Window
    {
        public const string VERSION_WORD = "сборка";
        public WinAbout()
        {
            InitializeComponent();
        }
        public void init(string ver)
        {
            try
            {
                engineLib.setIconAndBackground(this);
                tb1.Text = AssemblyCopyright;

                tbProd.Text = engineLib.getProgName() + " " + VERSION_WORD + " " + ver;
                string url = getUrl();
                if (!File.Exists(url))
                {
                    // Returns before Source is set, so the browser keeps only this red message
                    // naming the missing path.
                    web1.NavigateToString(string.Format("<html><h3 style='color:red;' >file not found: {0}</h3></html>", url));
                    return;
                }
                web1.Source = new Uri(url);
            }
            catch (Exception e)
            {
                // The full exception text is placed inside the page body, so load errors appear in
                // the window rather than being thrown.
                web1.NavigateToString(string.Format("<html><body>{0}</body></html>", e.ToString()));
            }
        }
        string getUrl()
        {
            string full = engineLib.getFull_CU_pathOnly();
            string html = Path.Combine(full, "html");

            string fileAbout = Path.Combine(html, "cu_about.htm");
            return fileAbout;
        }

        public String AssemblyCopyright
        {
            get
            {
                System.Reflection.Assembly thisAsm = System.Reflection.Assembly.GetExecutingAssembly();
                object[] attributes = thisAsm.GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false);
                // With no AssemblyCopyrightAttribute on the executing assembly, tb1 gets an empty
                // string.
                if (attributes.Length == 0)
                {
                    return String.Empty;
                }
                return ((System.Reflection.AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            CommonHelper.showXaml(this);
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

        }
        private void PanelOkCancel_OnOkClick(object obj)
        {
            // Setting DialogResult closes the window when it was opened with ShowDialog.
            this.DialogResult = true;
        }
    }
}
