/*
 * Offers the *.cu files of a folder and, when one is picked, loads it as XML and previews its
 * first tabs/tab node in stack1. That node is kept in CurrNode for the caller to read after OK
 * sets DialogResult to true.
 */
using System.IO;
using System.Windows;
using System.Xml;

namespace WpfFormsLib.classes.editor
{
	public partial class WinImportTitul : Window
	{
		XmlNode currNode = null;

		public WinImportTitul(string s)
		{
			InitializeComponent();
			tb1.Visibility = Visibility.Hidden;

			DirectoryInfo di = new DirectoryInfo(s);
			// Only the given folder is searched, not its subfolders.
			FileInfo[] finfos = di.GetFiles("*.cu", SearchOption.TopDirectoryOnly);
			list1.ItemsSource = finfos;
		}

		private void list1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			if (list1.SelectedItem == null) return;
			FileInfo fi = list1.SelectedItem as FileInfo;
			XmlDocument doc = new XmlDocument();
			doc.Load(fi.FullName);

			XmlNodeList xnl = doc.DocumentElement.SelectNodes("tabs/tab");
			// A file without tabs/tab nodes only shows tb1; stack1, CurrNode and the OK button
			// keep the state left by the previous selection.
			if (xnl.Count == 0)
			{
				tb1.Visibility = Visibility.Visible;
			}
			else
			{
				tb1.Visibility = Visibility.Hidden;
				stack1.Children.Clear();
				WpfFormsLib.classes.fake.engineEdit.loadTabToStack(xnl[0], stack1);
				currNode = xnl[0];
				panel1.OkButtonEnable = true;
			}
		}

		public XmlNode CurrNode { get => currNode; set => currNode = value; }

		private void panel1_OnOkClick(object obj)
		{
			DialogResult = true;
		}
	}
}
