using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace CommonWpfLib.components
{
    /// <summary>
    /// Строка списка: Content - массив строк колонок.
    /// </summary>
    public class ListViewItem1 : ListViewItem
    {
        public object Tag1 { get; set; }
    }

    /// <summary>
    /// ListView с GridView: колонки по заголовкам, сортировка щелчком по заголовку.
    /// Строки - массивы строк (addListViewItem) или объекты списка (колонки по свойствам объекта).
    /// </summary>
    public class ListVewWpf : ListView
    {
        public GridView GridView { get { return View as GridView; } }
        protected GridViewColumnHeader listViewSortCol = null;
        ListSortDirection sortDir = ListSortDirection.Ascending;

        public ListVewWpf()
        {
            View = new GridView();
        }

        /// <summary>
        /// Колонки для строк-массивов: i-я колонка показывает i-й элемент.
        /// </summary>
        public ListVewWpf(string[] headers, int[] widths) : this()
        {
            for (int i = 0; i < headers.Length; i++)
                addColumn(headers[i], "[" + i + "]", "Content[" + i + "]", widths, i);
        }

        /// <summary>
        /// Колонки для объектов списка: i-я колонка показывает i-е открытое свойство объекта (в порядке объявления).
        /// </summary>
        public ListVewWpf(IList list, string[] headers, int[] widths) : this()
        {
            Type t = list.Count > 0 ? list[0].GetType()
                : list.GetType().IsGenericType ? list.GetType().GetGenericArguments()[0] : typeof(object);
            PropertyInfo[] props = t.GetProperties();
            for (int i = 0; i < headers.Length && i < props.Length; i++)
                addColumn(headers[i], props[i].Name, props[i].Name, widths, i);
            ItemsSource = list;
        }

        void addColumn(string header, string path, string sortPath, int[] widths, int i)
        {
            var col = new GridViewColumn { Header = new GridViewColumnHeader { Content = header, Tag = sortPath }, DisplayMemberBinding = new Binding(path) };
            if (widths != null && i < widths.Length && widths[i] > 0) col.Width = widths[i];
            GridView.Columns.Add(col);
            setOneClicker(GridView.Columns.Count - 1);
        }

        public ListViewItem1 addListViewItem(string[] arr)
        {
            var lvi = new ListViewItem1 { Content = arr, DataContext = arr };
            Items.Add(lvi);
            return lvi;
        }

        /// <summary>
        /// Включает сортировку щелчком по заголовку колонки i.
        /// </summary>
        protected virtual void setOneClicker(int i)
        {
            var h = GridView.Columns[i].Header as GridViewColumnHeader;
            if (h != null) h.Click += getColClickHandler();
        }

        /// <summary>
        /// Сортировка щелчком по заголовку для всех колонок (заданных, например, в XAML).
        /// </summary>
        public void setColsClickers()
        {
            for (int i = 0; i < GridView.Columns.Count; i++) setOneClicker(i);
        }

        public RoutedEventHandler getColClickHandler()
        {
            return hea_Click;
        }

        /// <summary>
        /// Повторный щелчок по той же колонке меняет направление.
        /// </summary>
        protected ListSortDirection getDir(GridViewColumnHeader h)
        {
            if (listViewSortCol == h && sortDir == ListSortDirection.Ascending) return ListSortDirection.Descending;
            return ListSortDirection.Ascending;
        }

        public virtual void hea_Click(object sender, RoutedEventArgs e)
        {
            var h = sender as GridViewColumnHeader;
            if (h == null || h.Column == null) return;
            runHeaderClick(getDir(h), h, e, null);
        }

        /// <summary>
        /// Сортирует по колонке sender (свойство - Tag заголовка) или, если задан custom, им.
        /// </summary>
        protected void runHeaderClick(ListSortDirection dir, object sender, RoutedEventArgs e, IComparer custom)
        {
            var h = sender as GridViewColumnHeader;
            listViewSortCol = h;
            sortDir = dir;
            ICollectionView view = CollectionViewSource.GetDefaultView(ItemsSource ?? Items);
            var lcv = view as ListCollectionView;
            if (custom != null && lcv != null)
            {
                lcv.CustomSort = custom;
                return;
            }
            if (lcv != null) lcv.CustomSort = null;
            view.SortDescriptions.Clear();
            if (h != null && h.Tag is string) view.SortDescriptions.Add(new SortDescription((string)h.Tag, dir));
        }
    }
}
