/*
 * Shows the certificates of the personal (My) store for the location picked by the radio buttons
 * and lets the user choose one. Each reload builds a new list from CommonHelper.getCerts, binds it
 * to the list view and attaches myFilter to its default view. Toggling the checkbox only refreshes
 * that view, while switching location or a successful runCert call reloads the list. The OK
 * handler closes the dialog only when a row is selected, and getResult then returns that row.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

using CommonWpfLib.utils;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using CommonLib;

namespace CommonWpfLib.forms
{
    /// <summary>
    /// Логика взаимодействия для WinCerts.xaml
    /// </summary>
    public partial class WinCerts : Window
    {
        public WinCerts()
        {            
            InitializeComponent();
            // reload reads curLoca and the checkbox, so it must run after InitializeComponent has
            // created those controls.
            reload();
        }        

        private void reload()
        {
            var lst = CommonHelper.getCerts(StoreName.My, curLoca);
            listView1.ItemsSource = null;
            listView1.ItemsSource = lst;            
            var view1 = (System.Windows.Data.ListCollectionView)(System.Windows.Data.CollectionViewSource.GetDefaultView(listView1.ItemsSource));
            // Each reload binds a new list, which gets its own default view, so the filter is
            // attached again here.
            view1.Filter = myFilter;
            run_filter();
        }

        private bool myFilter(object o)
        {
            var item = o as CommonHelper.CertInfo;
            // Only an explicit false shows every row; a null (indeterminate) state falls through
            // to the private-key test.
            if (cbHasPrivate.IsChecked == false) return true;
                       
            return item.cert1.HasPrivateKey;            
        }

        void run_filter()
        {
            var view1 = (System.Windows.Data.ListCollectionView)(System.Windows.Data.CollectionViewSource.GetDefaultView(listView1.ItemsSource));
            view1.Refresh();
        }

        public StoreLocation curLoca
        {
            get
            {
                // Both false and null map to CurrentUser.
                return (rbLocalMachine.IsChecked == true) ? StoreLocation.LocalMachine : StoreLocation.CurrentUser;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The list is reloaded only when runCert returns a non-empty string.
            var b = !string.IsNullOrEmpty(CommonHelper.runCert());
            if (b)
            {
                reload();
            }
        }

        internal CommonHelper.CertInfo getResult()
        {
            if (listView1.SelectedItem != null) return listView1.SelectedItem as CommonHelper.CertInfo;
            return null;
        }        

        private void cbOnlyHasPrivate_Click(object sender, RoutedEventArgs e)
        {
            run_filter();
        }

        private void rbLocalMachine_Click(object sender, RoutedEventArgs e)
        {
            reload();
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            if (listView1.SelectedItem == null)
            {
                System.Windows.MessageBox.Show("Не выбран сертификат", "Сообщение");
            }
            else DialogResult = true;
        }
    }
}
