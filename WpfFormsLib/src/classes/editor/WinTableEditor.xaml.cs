/*
 * A dialog that edits a row count and a column count, both filled in by the constructor. Its
 * buttons step either value by one, and OK closes it with DialogResult true so the caller can read
 * both values back through getArray.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonLib;

namespace WpfFormsLib.classes.editor
{
	public partial class WinTableDimensions : Window
	{
		public WinTableDimensions(int r, int c)
		{
			this.InitializeComponent();
			tbRows.Text = r + "";
			tbCols.Text = c + "";
		}

		/// <summary>
		/// Returns {rows, cols}, or null if either box does not parse as an integer; "3" and "x"
		/// give null.
		/// </summary>
		public int[] getArray()
		{
			try
			{
				int[] a = new int[2];

				a[0] = int.Parse(tbRows.Text.Trim());
				a[1] = int.Parse(tbCols.Text.Trim());

				return a;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Adds dx to the box's integer; text that doesn't parse is left as is, and there is no
		/// lower bound, so 0 minus 1 shows -1.
		/// </summary>
		private void run(TextBox t, int dx)
		{
			string s = t.Text.Trim();
			int i;
			if (int.TryParse(s, out i))
			{
				t.Text = (i + dx) + "";
			}

		}

		private void rowUp_Click(object sender, RoutedEventArgs e)
		{
			run(tbRows, 1);
		}

		private void rowDown_Click(object sender, RoutedEventArgs e)
		{
			run(tbRows, -1);
		}

		private void colUp_Click(object sender, RoutedEventArgs e)
		{
			run(tbCols, 1);
		}

		private void colDown_Click(object sender, RoutedEventArgs e)
		{
			run(tbCols, -1);
		}

		private void PanelOkCancel_OnOkClick(object obj)
		{
			this.DialogResult = true;
		}
	}
}
