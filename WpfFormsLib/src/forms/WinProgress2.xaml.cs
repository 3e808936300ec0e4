/*
 * Progress window whose setProgress shows a one-based counter, e.g. i=0 and max=9 read as form 1
 * of 10, while the bar runs from 0 to max.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.forms {
	/// <summary>
	/// Interaction logic for WinProgress2.xaml
	/// </summary>
	public partial class WinProgress2 : Window {
		public WinProgress2(string s) {
			InitializeComponent();
		}

		public void setProgress(int i, int max) {
			tb1.Text = String.Format("Конвертируется форма {0} из {1}", i + 1, max + 1);
			pb1.Maximum = max;
			pb1.Value = i;
		}
	}
}
