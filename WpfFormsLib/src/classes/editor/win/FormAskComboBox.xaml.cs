/*
 * A modal picker. ask shows the strings in a combo box with the first one preselected, and returns
 * the chosen string after OK, or null if the dialog closes any other way.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CommonLib;

namespace WpfFormsLib.classes.editor.win
{
	public partial class FormAskComboBox : Window
	{

		public FormAskComboBox()
		{
			this.InitializeComponent();
		}

		public static string ask(Window winOwner, List<string> list)
		{
			var w = new FormAskComboBox();
			w.Owner = winOwner;
			w.setLines(list);
			var r = w.ShowDialog();
			if (r == true)
			{
				return w.curLine;
			}
			else
				return null;
		}

		void setLines(List<string> list)
		{
			cbMain.ItemsSource = list;
			cbMain.SelectedIndex = 0;
		}

		private void ok_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}

		public string curLine;

		/// <summary>
		/// Keeps curLine in step with the selection, so setting SelectedIndex to 0 in setLines
		/// fills it before the user does anything.
		/// </summary>
		private void cbMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			curLine = null;
			if (cbMain.SelectedItem != null)
				curLine = cbMain.SelectedItem as string;
		}
	}
}
