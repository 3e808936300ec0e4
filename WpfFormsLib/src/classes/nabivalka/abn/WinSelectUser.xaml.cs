/*
 * Dialog that lists users from a map as login and name rows and lets one be picked. Selecting a
 * row stores it in cur and enables OK. OK or a double click closes the dialog with DialogResult
 * true, but only while a row is selected. The caller then reads the pick through getUser.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WpfFormsLib.classes.nabivalka.abn
{
    public partial class WinSelectUser : Window
    {
        
        public WinSelectUser(Dictionary<string, UserEntry> map)
        {
            InitializeComponent();

            // The dictionary keys are not used, and rows appear in the map's enumeration order.
            List<Entr> l = new List<Entr>();
            foreach (KeyValuePair<string, UserEntry> pair in map)
            {
                l.Add(new Entr
                    {
                        Login = pair.Value.Login, Name = pair.Value.Name,
                        user = pair.Value
                    });
            }

            listView1.ItemsSource = l;
        }

        public class Entr
        {
            public string Login { get; set; }
            public string Name { get; set; }

            public UserEntry user { get; set; }
        }

        private Entr cur = null;
        private void PanelOkCancel_OnOkClick(object obj)
        {
            if (cur == null)
            {
                return;
            }
            
            DialogResult = true;
        }

        public UserEntry getUser()
        {
            // Throws NullReferenceException when nothing was selected, so call it only after the
            // dialog returns true.
            return cur.user;
        }

        private void listView1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing cur first means an emptied selection blocks OK, even though the button
            // stays enabled.
            cur = null;
            if (listView1.SelectedItem == null)
                return;

            cur = listView1.SelectedItem as Entr;
            panel1.OkButtonEnable = true;
        }

        private void listView1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PanelOkCancel_OnOkClick(null);
        }
    }
}
