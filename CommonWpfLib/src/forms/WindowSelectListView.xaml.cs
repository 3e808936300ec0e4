using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CommonWpfLib.components;

namespace CommonWpfLib.forms
{
    /// <summary>
    /// Лог ика взаимодействия для WindowSelectListView.xaml
    /// </summary>
    public partial class WindowSelectListView : Window
    {
        ListVewWpf listView1;

        public WindowSelectListView(IList list, ImageSource icon, 
            string[] headers, int[] wides=null)
        {        
            InitializeComponent();
            this.Icon = icon;

            refreshList(list, headers, wides);

        }

        /// <summary>
        /// Drops the previous list view and builds a new one, so the earlier selection is lost.
        /// </summary>
        public void refreshList(IList list, string[] headers, int[] wides = null)
        {
            grid1.Children.Clear();
            listView1 = new ListVewWpf(list, headers, wides);
            grid1.Children.Add(listView1);

        }


        public void addExtraTools(FrameworkElement fe)
        {
            this.gridExtraTools.Children.Add(fe);
        }

        /// <summary>
        /// Возвращает только единственный объект для удобства наследуемых классов.
        /// Если надо вернуть множество объектов, можно использовать listView1. Но тогда наследуемые
        /// классы будут уже не универсальными
        /// </summary>
        public Object getResult()
        {
            // Returns only the first selected item. It needs a non-empty selection, which OK
            // guarantees before the dialog returns true.
            return listView1.SelectedItems[0];
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            // With nothing selected, the dialog stays open and shows a warning titled with the
            // product name.
            if (listView1.SelectedItems.Count == 0)
            {
                MessageBox.Show("Не выбрано ничего из списка!", utils.CommonHelper.ProductNamePure());
                return;
            }
            else
            {
                Object ss = listView1.SelectedItems[0];
                DialogResult = true;
            }


        }



    }
}
