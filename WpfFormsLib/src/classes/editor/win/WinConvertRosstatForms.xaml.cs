/*
 * Lets the user pick one Rosstat form item from a filterable list and name an upload file. The
 * constructor binds rsItems to listView1 and installs a filter on its default collection view that
 * re-reads tbFilter on each refresh. It then seeds the filter and file name from the caller's
 * previous values, and typing in tbFilter refreshes the view and the shown-of-total count. After
 * OK the caller reads getFilename and getFilter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows;

namespace WpfFormsLib.classes.editor.win {
	/// <summary>
	/// Interaction logic for WinConvertRosstatForms.xaml
	/// </summary>
	public partial class WinConvertRosstatForms : Window {
		private int total;
		private List<RsItem> rsItems;

		public WinConvertRosstatForms(List<RsItem> rsItems1, string filter1, string lastName) {
			InitializeComponent();
			rsItems = rsItems1;
			// total keeps the unfiltered size, so showCount can print e.g. 3 of 20 when the filter
			// leaves three items visible.
			total = rsItems.Count;
			init();

			ListCollectionView collectionView = CollectionViewSource.GetDefaultView(listView1.ItemsSource) as ListCollectionView;
			// An empty filter passes every item; otherwise an item stays when its OKUD, date or
			// lowercased file name contains the lowercased text.
			collectionView.Filter = ob => {
				string f = tbFilter.Text.Trim();

				if (f.Length == 0) return true;

				string s = f.ToLower();
				RsItem im = ob as RsItem;
				return im.Okud.Contains(s) || im.date.Contains(s) || im.fn.ToLower().Contains(s);
			};

			if(!string.IsNullOrWhiteSpace(filter1)) {
				tbFilter.Text = filter1;
			}

			showCount();
			if(!string.IsNullOrWhiteSpace(lastName)) {
				tbUpload.Text = lastName.Trim();
			}
		}

		public void init() {
			listView1.ItemsSource = rsItems;
		}

		private void TextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {
			ListCollectionView collectionView = CollectionViewSource.GetDefaultView(listView1.ItemsSource) as ListCollectionView;
			collectionView.Refresh();
			showCount();
		}

		private void showCount() {
			tbCount.Text = string.Format("Количество: {0} из {1}", this.listView1.Items.Count, this.total);
		}

		private void Button_Click(object sender, RoutedEventArgs e) {
			tbFilter.Text = "";
		}


		private void Button_Click_1(object sender, System.Windows.RoutedEventArgs e) {
			base.DialogResult = true;

		}
		public string getFilename() {
			return tbUpload.Text.Trim();
		}

		public string getFilter() {
			return tbFilter.Text.Trim();
		}

		private void listView1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
			RsItem fd = listView1.SelectedItem as RsItem;
			if(fd != null) {
				tbUpload.Text = fd.fn.Trim();
			}
		}

		private void tbUpload_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {
			// Create is enabled only while a non-blank file name is present, whether it was typed
			// or filled in from the selected item.
			btnCreate.IsEnabled = tbUpload.Text.Trim().Length > 0;
		}
	}
}
