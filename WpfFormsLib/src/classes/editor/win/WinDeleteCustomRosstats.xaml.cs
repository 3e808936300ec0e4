/*
 * Lists saved custom Rosstat forms so the user can tick the ones to delete. Each FormInfo's
 * ProcInfo is read as ProcInfoRosstat for its OKUD, title, region and XML node, and every row
 * starts unticked. After OK, the caller reads the ticked rows through getList.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using WpfFormsLib.classes.procInfos;
using MessageBox = System.Windows.MessageBox;

namespace WpfFormsLib.classes.editor.win {
	/// <summary>
	/// Interaction logic for WinDeleteCustomRosstats.xaml
	/// </summary>
	public partial class WinDeleteCustomRosstats : Window {
		/// <summary>
		/// Row model that carries the form's FormInfo Id and XML node alongside the displayed
		/// columns.
		/// </summary>
		public class RsItem {
			public int id { get; set; }
			public bool IsChecked { get; set; }
			public string Название { get; set; }
			public string ОКУД { get; set; }
			public string regeon { get; set; }

			public XmlNode node { get; set; }

		}

		ObservableCollection<RsItem> list = new ObservableCollection<RsItem>();

		public WinDeleteCustomRosstats(List<FormInfo> lst1) {
			InitializeComponent();
			foreach (FormInfo form in lst1) {

				FormInfo fi = form;
				ProcInfoRosstat pr = fi.ProcInfo as ProcInfoRosstat;
				list.Add(new RsItem() {
					ОКУД = pr.okud,
					Название = pr.title,
					IsChecked = false,
					node = pr.Node,
					id = fi.Id,
					regeon = (fi.ProcInfo as ProcInfoRosstat).region,
				});
			}

			listView1.ItemsSource = list;
		}

		public ObservableCollection<RsItem> getList() {
			return list;
		}

		private void selectAll_Click(object sender, RoutedEventArgs e) {
			foreach (RsItem rs in list) {
				rs.IsChecked = true;
			}
			// Rows have no change notifications, so the list view is detached and reattached to
			// redraw the checkboxes.
			listView1.ItemsSource = null;
			listView1.ItemsSource = list;
		}

		private void deselect_Click(object sender, RoutedEventArgs e) {
			foreach (RsItem rs in list) {
				rs.IsChecked = false;
			}
			listView1.ItemsSource = null;
			listView1.ItemsSource = list;
		}

		private void PanelOkCancel_OnOkClick(object obj) {
			DialogResult = true;
		}
	}
}
