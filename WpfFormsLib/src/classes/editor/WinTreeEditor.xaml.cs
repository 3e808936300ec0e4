/*
 * On load, points an XmlDataProvider at a fixed XML file on disk, makes it the grid's data
 * context, and binds the tree view's items to the root's item elements through an XPath binding.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using CommonLib;

namespace WpfFormsLib.classes.editor
{
	public partial class WinTreeEditor : Window
	{
		public WinTreeEditor()
		{
			this.InitializeComponent();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			XmlDataProvider x = new XmlDataProvider();
			x.Source = new Uri("C:\\Users\\user1\\Documents\\Visual Studio 2013\\Projects\\_trash\\TreeTree\\TreeTree\\bin\\Debug\\data.xml");
			grid1.DataContext = x;

			var x22 = new Binding(".")
			{
				XPath = "/root/item"
			};
			treeView.SetBinding(TreeView.ItemsSourceProperty, x22);
			
		}
	}
}
