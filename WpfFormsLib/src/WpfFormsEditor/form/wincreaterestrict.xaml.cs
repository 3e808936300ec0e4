/*
 * Dialog around panel1: the constructor has it parse the restriction against the given XSD file
 * name. setSecodeMethod forwards a function to the panel, and after OK getRes returns the panel's
 * result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonWpfLib.XSD;

namespace WpfFormsEditor.form
{
	/// <summary>
	/// Interaction logic for WinCreateRestrict.xaml
	/// </summary>
	public partial class WinCreateRestrict : Window
	{
		public WinCreateRestrict(string restr, string fnXsd1)
		{
			InitializeComponent();
			panel1.parse(restr, fnXsd1);
		}

		private void PanelOkCancel_OnOkClick(object obj)
		{
			DialogResult = true;
		}
		public string getRes()
		{
			return panel1.getRes();
		}
		public void setSecodeMethod(Func<string, string> func)
		{
			panel1.setSecodeMethod(func);
		}

	}
}
