/*
 * Selection dialog filled either from any sequence, optionally displayed through
 * DisplayMemberPath, or from ready-made ListBoxItems. OK and double-click both accept only when
 * something is selected; otherwise a message box appears and the dialog stays open. Callers then
 * read the choice as ListBoxItems or as the raw selected objects.
 */
using CommonWpfLib.components;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CommonWpfLib.forms
{
    /// <summary>
    /// Логика взаимодействия для WindowSelectFromList.xaml
    /// </summary>
    public partial class WindowSelectFromList : Window
    {
        public WindowSelectFromList()
        {
            InitializeComponent();
        }

        public List<ListBoxItem> getSelectedItems()
        {
            List<ListBoxItem> l1 = new List<ListBoxItem>();
            // The foreach cast requires every selected entry to be a ListBoxItem, which holds for
            // the ListBoxItem-list constructor; with ItemsSource objects it throws
            // InvalidCastException.
            foreach (ListBoxItem lb in listBox1.SelectedItems)
            {
                l1.Add(lb);
            }
            return l1;
        }

        public IList getSelectedEnumerables()
        {
            // Returns the list box's own SelectedItems collection rather than a copy.
            return listBox1.SelectedItems;
        }

        /// <summary>
        /// Форма-диалог для выбора позиций из списка
        /// </summary>
        public WindowSelectFromList(IEnumerable sarr,String disp=null)
            : this()
        {
            listBox1.ItemsSource = sarr;
            if (disp != null)
            {
                listBox1.DisplayMemberPath = disp; 
            }

        }

        public WindowSelectFromList(List<ListBoxItem> list) : this()
        {
            foreach (ListBoxItem lbi in list)
            {
                listBox1.Items.Add(lbi);
            }
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            if (listBox1.SelectedItems.Count == 0)
            {
                MessageBox.Show("Не выбрано элементов!", "Сообщение");
            }
            else
                DialogResult = true;
        }

        private void listBox1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            PanelOkCancel_OnOkClick(null);
        }

        public void SetSelectionMode(SelectionMode selectionMode)
        {
            listBox1.SelectionMode = selectionMode;
        }

        private void copy_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens without a selection; otherwise only the first selected item's
            // ToString text is copied.
            if (listBox1.SelectedItem == null) return;
            String s = listBox1.SelectedItem.ToString();
            Clipboard.SetText(s);

        }

    }


}
