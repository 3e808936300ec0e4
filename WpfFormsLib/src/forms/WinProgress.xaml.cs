/*
 * Window owned by the application's main window that shows the text passed to its constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.forms {
	/// <summary>
	/// Interaction logic for WinProgress.xaml
	/// </summary>
	public partial class WinProgress : Window {
		public WinProgress(string s) {
			InitializeComponent();
			this.Owner = System.Windows.Application.Current.MainWindow;
			tbStart.Text = s;
		}

		public void setProgr(int p1, int p2) {
		}
	}
}
