/*
 * Dialog for picking several employees from a list of abn.EmploItem. Every item starts with IsSel
 * set, and isUpload decides which of two grids shows the list while the other is collapsed.
 * getSelected returns the items that are both selected and NotInNdfl. OK closes the dialog with
 * DialogResult true only when that set is not empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.classes.nabivalka
{
    public partial class WinSelectManyEmplo : Window
    {
        DataGrid dataGrid;
        List<abn.EmploItem> lst;

        public WinSelectManyEmplo(List<abn.EmploItem> lst1)
            : this(lst1, false)
        {
        }

        public WinSelectManyEmplo(List<abn.EmploItem> lst1, bool isUpload)
        {
            InitializeComponent();
            Width = 800;
            Height = 600;
            lst = lst1;
            foreach (abn.EmploItem a in lst)
                a.IsSel = true;

            if (isUpload)
            {
                dataGrid = dataGrid2;
                dataGrid1.Visibility = Visibility.Collapsed;
            }
            else
            {
                dataGrid = dataGrid1;
                dataGrid2.Visibility = Visibility.Collapsed;
            }

            dataGrid.ItemsSource = lst;
        }

        public List<abn.EmploItem> getSelected()
        {
            // An item with IsSel true but NotInNdfl false is left out, so OK can refuse even when
            // some boxes are ticked.
            List<abn.EmploItem> l = lst.Where(a => a.IsSel && a.NotInNdfl).ToList();
            return l;
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            List<abn.EmploItem> l = getSelected();
            if (l.Count == 0)
                engineLib.tell("Нет выбранных сотрудников. Выберите кого-нибудь, или нажмите Отмена");
            else
                this.DialogResult = true;
        }

        private void selectAll_Click(object sender, RoutedEventArgs e)
        {
            setSelect(true);
        }

        private void deselectAll_Click(object sender, RoutedEventArgs e)
        {
            setSelect(false);
        }

        private void setSelect(bool sel)
        {
            foreach (abn.EmploItem a in lst)
                a.IsSel = sel;
            // Clearing ItemsSource before reassigning the same list makes the grid rebuild its
            // rows, so the changed IsSel values show.
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = lst;
        }

        public void setDescrib(string p)
        {
            tbDescr.Text = p;
        }
    }
}
