/*
 * Lists every element on the chosen tab that implements IFakeAttrib, and shows editor panels for
 * the shared property set of whichever element is selected. The constructor fills the observable
 * list once and binds it to the list view. The selection handler then rebuilds the property stack
 * on each change.
 */
using System.Windows;
using System.Windows.Controls;
using CommonWpfLib;
using CommonWpfLib.utils;
using CommonLib.util;
using System.Collections.ObjectModel;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.fake;
using System.Reflection;
using System.Windows.Input;
using WpfFormsLib.classes;
using WpfFormsEditor;

namespace WpfFormsLib.classes.editor
{
    public partial class WinAllElems : Window
    {
        public WinAllElems(TabControl t)
        {
            InitializeComponent();

            listView1.setColsClickers();

            // Set after InitializeComponent, so these sizes override any set in the XAML.
            this.Width = 1024;
            this.Height = 768;

            // Uses the selected tab; with no selection the index is -1 and this throws.
            var ucs = t.Items[t.SelectedIndex] as TabItem;
            // Collects every descendant that implements IFakeAttrib.
            CommonWpfLib.utils.CommonHelper.processChildren3(ucs, d =>
            {
                if (d is IFakeAttrib)
                    list.Add(d as IFakeAttrib);
            }
            );

            listView1.ItemsSource = list;

            tb1.Text = "Элементов: " + list.Count;
        }

        /// <summary>
        /// Filled in the constructor before it becomes the list view's item source.
        /// </summary>
        ObservableCollection<IFakeAttrib> list = new ObservableCollection<IFakeAttrib>();

        private void listView1_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void listView1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listView1.SelectedItem == null)
                return;
            var fa = listView1.SelectedItem as IFakeAttrib;

            var type = fa.GetType();

            // Only the common property set is shown, whatever the concrete type of the element.
            var pis = AttribFakeGeneric.getCommonProps();

            // Clears the previous selection's panels so they do not pile up.
            stack1.Children.Clear();

            foreach (PropertyInfo pi in pis)
            {
                FrameworkElement fe = PropHelperWpf.getPropPanel(fa, pi.Name);
                stack1.Children.Add(fe);
            }

            // Shows the number of common properties, one panel for each.
            tbCount.Text = "Свойств: " + pis.Length;

        }
    }
}
