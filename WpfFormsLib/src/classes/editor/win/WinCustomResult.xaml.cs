/*
 * Shows the outcome of converting Rosstat forms. Items are sorted by CountAdded in ascending
 * order, so entries with nothing added come first. The same semicolon-separated report of okud,
 * file name, title and result is written to the log when the window opens and copied to the
 * clipboard on request.
 */
using System.Collections.Generic;
using System.Windows;
using static WpfFormsLib.classes.editor.EditorPanel;

namespace WpfFormsLib.classes.editor.win {
	/// <summary>
	/// Interaction logic for WinCustomResult.xaml
	/// </summary>
	public partial class WinCustomResult : Window {
		private List<CustomFormInfo> list1;
		private int bad;
		private int good;

		public WinCustomResult(List<CustomFormInfo> list) {
			InitializeComponent();
			list.Sort((p1, p2) => p1.CountAdded.CompareTo(p2.CountAdded));
			listView1.ItemsSource = list;
			list1 = list;

			string s = getTextsOfAllLines();

			tbGood.Text = "Конвертировано: " + good;
			tbBad.Text = "Пропущено: " + bad;

			engineLib.log(@"=== результат конвертации форм росстата ===", false);
			engineLib.log(s, false);
		}

		private void Button_Click(object sender, RoutedEventArgs e) {
			DialogResult = true;
		}
		private string getTextsOfAllLines() {
			// The counters are reset because this also runs from the copy button; an item counts
			// as skipped when CountAdded is 0, so 5 items with 2 zeros give 3 converted.
			bad = 0; good = 0;
			List<string> list = new List<string>();
			foreach (CustomFormInfo cf in list1) {
				list.Add(string.Format("{0};{1};{2};{3}", cf.okud, cf.filename, cf.title, cf.ResultInfo));
				if (cf.CountAdded == 0) {
					bad++;
				}
			}
			good = list1.Count - bad;

			string s = string.Join("\r\n", list);
			return s;
		}

		private void copyToBuffer_Click(object sender, RoutedEventArgs e) {
			string s = getTextsOfAllLines();
			Clipboard.SetText(s);
		}
	}
}
