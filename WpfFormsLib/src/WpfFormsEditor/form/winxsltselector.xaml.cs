/*
 * Dialog around loader: load passes the string and a preferred tab index to loader.readXslt, and
 * the other methods return loader's grids, the chosen GridXsl and the last tab page. The
 * parameterless constructor leaves loading to a later call to load.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CommonWpfLib.xsl;

namespace WpfFormsEditor.form
{
	/// <summary>
	/// Interaction logic for WinXsltSelector.xaml
	/// </summary>
	public partial class WinXsltSelector : Window
	{
		public WinXsltSelector(string s, int indexPrefferred)
		{
			InitializeComponent();
			load(s, indexPrefferred);
		}
		public List<GridXsl> getAllGrids() 
		{
			return loader.getAllGrids1();
		}
		public WinXsltSelector()
		{
			InitializeComponent();
		}

		public void load(string s, int indexPrefferred)
		{
			loader.readXslt(s, indexPrefferred);
	
		}
		public int getLastTabPage()
		{
			return loader.getLastTabPage();
		}
		public GridXsl getGridXsl()
		{
			return loader.getGridXsl();
		}

		private void PanelOkCancel_OnOkClick(object obj)
		{
			DialogResult = true;
		}
	}
}
