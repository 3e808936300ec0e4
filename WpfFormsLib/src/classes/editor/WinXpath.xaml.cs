/*
 * A dialog that lists PairXpath entries; selecting one shows its node's XML attributes in a text
 * box, and OK closes the dialog with DialogResult true.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CommonLib;

namespace WpfFormsLib.classes.editor
{
	public partial class WinXpath : Window
	{

		public WinXpath(List<PairXpath> list)
		{
			this.InitializeComponent();

			listView1.ItemsSource = list;
		}

		private void PanelOkCancel_OnOkClick(object obj)
		{
			this.DialogResult = true;
		}

		private void listView1_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (listView1.SelectedItem == null) return;

			var pa = listView1.SelectedItem as PairXpath;

			var cur = "";

			// Each attribute becomes name=value followed by "; ", so two attributes read as id=5;
			// type=a; .
			foreach (System.Xml.XmlAttribute attr in pa.NodeInfo1.Node.Attributes)
			{
				cur += attr.Name + "=" + attr.Value + "; ";
			}
			tb1.Text = cur;
		}

	}
}
