/*
 * Loads rule control records from one combined XML file into a list view, filters them through the
 * view's default collection view, and shows how many rows pass. fromBig_Click sets the items
 * source and attaches Filter1. The text boxes and check box only refresh that same view, so
 * filtering has no effect until items are loaded. Context menu items copy fields of the selected
 * row to the clipboard.
 */
using CommonWpfLib;
using System.Windows.Controls;

namespace WpfFormsLib.classes.editor {

    public partial class PanelRosstatControls : UserControl {

        public PanelRosstatControls() {
            InitializeComponent();
        }

        private void fromBig_Click(object sender, System.Windows.RoutedEventArgs e) {
            var items = RsControlHelper3.getAllControlsFromBigFile(@"d:\svn\TaxServerRegion\Tools\ValmeVex\ValmeVex\bin\Debug\CU\doc\rs\controls.xml");
            listView1.ItemsSource = items;


            // The filter is attached to the default view shared with the list view, so each later
            // Refresh on that view re-runs Filter1 over every item.
            var view = System.Windows.Data.CollectionViewSource.GetDefaultView(listView1.ItemsSource);
            view.Filter = this.Filter1;
            showCount();
        }
        void showCount() {
            var view = System.Windows.Data.CollectionViewSource.GetDefaultView(listView1.ItemsSource);
            if (view != null) {
                var vw = (System.Windows.Data.ListCollectionView)view;
                // Count on the view counts only items the filter accepts, not the whole list.
                this.tbCount.Text = vw.Count.ToString();
            }
        }
        private void Button_Click_1(object sender, System.Windows.RoutedEventArgs e) {
            var path = @"d:\svn\TaxServerRegion\Tools\ValmeVex\ValmeVex\bin\Debug\CU\doc\rs\";
            // Builds the combined file from the folder, and the returned value is shown in the
            // message.
            var ret = RsControlHelper3.createBigFileWithControls(path);
            System.Windows.MessageBox.Show("сохранено: " + ret);
        }

        public void runFromBig() {
            fromBig_Click(null, null);
        }


        /// <summary>
        /// Only one criterion applies, in priority order: the check box, then the free-text box,
        /// then the condition box; with none of them set, every item passes.
        /// </summary>
        bool Filter1(object obj) {
            RsControlHelper3 control = obj as RsControlHelper3;

            if (cb1.IsChecked == true) {
                return !string.IsNullOrWhiteSpace(control.Condi1);
            } else if (!string.IsNullOrWhiteSpace(tb1.Text)) {
                var ll = new System.Collections.Generic.List<string>();
                ll.Add(control.NameRule);
                ll.Add(control.Rule1);
                ll.Add(control.Condi1);
                ll.Add(control.File);
                // Joins the four fields with spaces and lowercases them, so a term such as "abc"
                // matches anywhere in any field regardless of case.
                var str = string.Join(" ", ll.ToArray()).ToLower();

                return str.Contains(tb1.Text.Trim().ToLower());
            } else if (!string.IsNullOrWhiteSpace(tbCondi.Text)) {
                return !string.IsNullOrWhiteSpace(control.Condi1)
                    && control.Condi1.ToLower().Contains(tbCondi.Text.ToLower());
            } else
                return true;
        }

        private void TextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {
            var view = System.Windows.Data.CollectionViewSource.GetDefaultView(listView1.ItemsSource);
            if (view != null) {
                var vw = (System.Windows.Data.ListCollectionView)view;
                // Refresh re-runs Filter1, so the count shown next reflects the new text.
                vw.Refresh();
                showCount();
            }
        }

        private void MenuItem_Click(object sender, System.Windows.RoutedEventArgs e) {
            if (listView1.SelectedItem == null) return;

            RsControlHelper control = listView1.SelectedItem as RsControlHelper;
            var txt = string.Format("Id={0} Rule={1} Name={2} con={3}", control.Id, control.Rule, control.NameRule, control.Condition);
            System.Windows.Clipboard.SetText(txt);
        }


        private void MenuItem_Click_1(object sender, System.Windows.RoutedEventArgs e) {
            if (listView1.SelectedItem == null) return;

            RsControlHelper3 control = listView1.SelectedItem as RsControlHelper3;
            var txt = string.Format("Id={0} File={1} Rule={2}", control.Id, control.File, control.Rule);
            System.Windows.Clipboard.SetText(txt);
        }

        private void tbCondi_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {

        }

        private void CheckBox_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Reuses the text-change handler to re-filter after the check box toggles.
            TextBox_TextChanged(null, null);
        }
    }
}
