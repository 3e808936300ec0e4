/*
 * A modal prompt that shows the user name and asks for a password. OK sets DialogResult to true
 * only when the password is not blank, and getPass returns it trimmed.
 */
using System.Windows;

namespace WpfFormsLib.classes.nabivalka.abn
{
    /// <summary>
    /// Логика взаимодействия для winaskpassword.xaml
    /// </summary>
    public partial class WinAskPassword
    {
        public WinAskPassword(string usr)
        {
            InitializeComponent();
            tbUser.Text =  "Пользователь: " + usr;
            tbPassword.Focus();
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            // Whitespace-only input counts as empty, which matches the trim in getPass.
            if (tbPassword.Password.Trim().Length == 0)
            {
                MessageBox.Show("не введен пароль");
            }
            else DialogResult = true;
        }

        public string getPass()
        {
         return  tbPassword.Password.Trim();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            tbPassword.Password = "masterkey";
        }
    }
}
