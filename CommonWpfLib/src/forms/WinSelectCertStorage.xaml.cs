/*
 * Modal dialog for choosing a certificate store location, the current user or the local machine,
 * with OK returning true and isCurrentUser reporting the choice.
 */
using System.Windows;

using System.Security.Cryptography.X509Certificates;

namespace CommonWpfLib.forms
{
    /// <summary>
    /// Логика взаимодействия для WinSelectCertStorage.xaml
    /// </summary>
    public partial class WinSelectCertStorage : System.Windows.Window
    {
        public WinSelectCertStorage(StoreLocation curr1 )
        {
            InitializeComponent();

            // For any other location the radio buttons keep the state set in markup.
            if (curr1 == StoreLocation.CurrentUser)
            {
                rbCurrenUser.IsChecked = true;
                rbLocalMachine.IsChecked = false;
            }
        }


        private void PanelOkCancel_OnOkClick(object obj)
        {            
            DialogResult = true;
        }

        public bool isCurrentUser
        {
            // An unchecked or null state counts as the local machine.
            get { return rbCurrenUser.IsChecked == true; }
        }
    }
}
