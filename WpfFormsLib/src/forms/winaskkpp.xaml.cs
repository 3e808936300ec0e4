/*
 * Dialog offering two radio choices, r1 and r2, whose labels come from setText. The OK button is
 * enabled only from r1_Click, and closing the window before then shows a message and cancels the
 * close. IsHead reports whether r1 is checked.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using CommonWpfLib.utils;

namespace WpfFormsLib.forms
{
    public partial class WinAskKpp : Window
    {
        public WinAskKpp()
        {
            this.InitializeComponent();
            engineLib.setIconAndBackground(this);
        }
        public void setText(string s1, string s2)
        {
            r1.Content = s1;
            r2.Content = s2;
        }
        private void PanelOkCancel_OnOkClick(object obj)
        {
            this.DialogResult = true;
        }

        public bool IsHead()
        {
            return r1.IsChecked == true;
        }

        private void r1_Click(object sender, RoutedEventArgs e)
        {
            panel1.OkButtonEnable = true;
        }

        /// <summary>
        /// While OK is still disabled, the window refuses to close, including through its title
        /// bar.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!panel1.OkButtonEnable)
            {
                engineLib.tell("Необходимо выбрать КПП!");
                e.Cancel = true;
            }
        }
    }
}
