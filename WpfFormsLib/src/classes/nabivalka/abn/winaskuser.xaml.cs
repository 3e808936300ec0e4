/*
 * A dialog for entering a login and display name, either to create a user or to edit one. On every
 * change to either text box, check re-evaluates whether OK is enabled. The OK handler checks again
 * that both trimmed fields are filled before it sets DialogResult to true.
 */
using System;
using System.Windows;


namespace WpfFormsLib.classes.nabivalka.abn
{
    /// <summary>
    /// Логика взаимодействия для winaskuser.xaml
    /// </summary>
    public partial class WinAskUser
    {
        private bool isEdit = false;

        /// <summary>
        /// Проверка есть ли уже такой логин
        /// </summary>
        public Func<string, bool> isLoginExist = null;

        public WinAskUser()
        {
            InitializeComponent();
        }


        public void setEditMode(bool e)
        {
            isEdit = e;
            // Passing false leaves the title and the hint as they are.
            if (isEdit)
            {
                Title = "Редактирование пользователя";
                stackOrangeHint.Visibility = Visibility.Hidden;
            }
        }


        public void setUser(UserEntry u)
        {
            tbLogin.Text = u.Login;
            tbName.Text = u.Name;
        }

        internal string getLogin()
        {
            return tbLogin.Text.Trim();
        }

        internal string getName()
        {
            return tbName.Text.Trim();
        }

        private void panel1_OnOkClick(object obj)
        {
            if (tbLogin.Text.Trim().Length == 0)
            {
                MessageBox.Show("не введен логин");
            }
            else if (tbName.Text.Trim().Length == 0)
            {
                MessageBox.Show("не введено имя");
            }
            else DialogResult = true;
        }

        internal int getRoleId()
        {
            // The role id is fixed at 1, whatever the input.
            return 1;
        }

        private void check()
        {
            if (isEdit)
            {
                // In edit mode the login is not checked for duplicates; both fields only need to
                // be non-blank.
                panel1.OkButtonEnable = !string.IsNullOrWhiteSpace(tbLogin.Text) && !string.IsNullOrWhiteSpace(tbName.Text);
            }
            else panel1.OkButtonEnable = (!isLoginExist(tbLogin.Text)) && !string.IsNullOrWhiteSpace(tbName.Text);
        }

        private void tbLogin_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            check();
        }

        private void tbName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            check();
        }

        private void createLogin_Click(object sender, RoutedEventArgs e)
        {

        }

        private void createDBuser_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
