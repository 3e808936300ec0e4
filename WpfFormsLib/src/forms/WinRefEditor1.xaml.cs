/*
 * Dialog for creating or editing one reference: a name and its values, one per line. The
 * constructor copies the names already in the given list box so isGoodName can reject duplicates,
 * while in edit mode the starting name stays allowed. OK is enabled only for a good name and
 * non-empty values. getText1 turns a name and values into a ref element with one item per line,
 * and getRefNode1 parses that into a node of the given document. The other buttons reshape the
 * values text: trimming or appending dashes, replacing hyphens, and clipboard copy and paste.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml;
using CommonLib;
using CommonLib.util;
using CommonWpfLib;

namespace WpfFormsLib.forms {
	/// <summary>
	/// Interaction logic for WinRefEditor1.xaml
	/// </summary>
	public partial class WinRefEditor1 : Window {
		private bool edit = false;
		string nameStart = null;
		List<string> list = new List<string>();

		/// <summary> конструктор </summary>
		/// <param name="list1"> список рефов </param>
		/// <param name="edit1">режим - редактирование или создание</param>
		/// <param name="nm">текущее название в режиме редактирования</param>
		public WinRefEditor1(ListBox list1, bool edit1, string nm) { // список рефов, режим - редактирование или создание
																	 // режим созданиия когда edit=false  else - редактирования
			InitializeComponent();
			this.Width = 1024;
			this.Height = 768;

			edit = edit1;
			// Every item must be a ListBoxItem whose content is a reference name.
			foreach (ListBoxItem lvi in list1.Items) {
				list.Add(lvi.Content as string);
			}
			if (nm != null) {
				nameStart = nm;
				tbName.Text = nm;
			}
		}

		public void setValuesForEdit(ListBox lb) {
			List<string> strlist = new List<string>();

			// Every item must be a string; the values are shown one per line.
			foreach (string s in lb.Items) {
				strlist.Add(s);
			}
			tbValues.Text = string.Join("\r\n", strlist.ToArray());
		}

		public static string getText1(string name, string values) {
			StringBuilder sb = new StringBuilder();
			// The name goes into a single-quoted attribute and is escaped, quotes included.
			sb.AppendFormat("<ref name='{0}' >", System.Security.SecurityElement.Escape(name));
			// Splitting on CR and LF separately with empty entries removed drops blank lines, e.g.
			// "a\r\n\r\n b " yields items a and b after trimming; whitespace-only lines are
			// skipped below.
			string[] sss = values.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			foreach (string s in sss) {
				string s1 = s.Trim();
				if (!string.IsNullOrWhiteSpace(s1)) {
					// Values are escaped with RsHelper.XmlEscape before they become item text.
					sb.AppendFormat("<item>{0}</item>", WpfFormsLib.classes.editor.RsHelper.XmlEscape(s1));
				}
			}
			sb.Append("</ref>");
			string _xml = sb.ToString();
			return _xml;
		}

		/// <summary> создаем здесь, чтобы не создавать пустой объект xmldocument </summary>
		public XmlNode getRefNode(XmlDocument doc) {
			return getRefNode1(doc, this.tbName.Text, this.tbValues.Text);
		}

		/// <summary> генерация реф-элемента из двух строк - для случая когда фактически справочник не редактируется - только прибиваются хвосты </summary>
		public static XmlNode getRefNode1(XmlDocument doc, string nm, string va) {
			string s = WinRefEditor1.getText1(nm, va);

			XmlNode node = CommonLib.XmlUtils.getNodeFromText(doc, s);

			return node;
		}
		private void PanelOkCancel_OnOkClick(object obj) {
			this.DialogResult = true;
		}

		private void tbName_TextChanged(object sender, TextChangedEventArgs e) {
			bool goodName = isGoodName();

			tbName.Foreground = goodName ? Brushes.Black : Brushes.Red;

			this.setBtnEnab();
		}


		private bool isGoodName() {
			// In create mode nameStart is null, so any name already in the list is rejected; in
			// edit mode keeping the original name passes even though it is in the list. The
			// comparison is case-sensitive, and an empty name always fails.
			bool goodName = (nameStart != null && tbName.Text == nameStart) || !list.Contains(tbName.Text);
			goodName = goodName && tbName.Text.Length > 0;
			return goodName;
		}

		private void setBtnEnab() {
			this.panelOK.OkButtonEnable = isGoodName() && tbValues.Text.Length > 0;
		}

		private void tbValues_TextChanged(object sender, TextChangedEventArgs e) {
			setBtnEnab();
		}

		private void Button_Click(object sender, RoutedEventArgs e) {
			tbName.Text = "some_ref";
			tbValues.Text = "1-первый злобный реф\r\n2-второй злобный реф";
		}

		private void copyName_Click(object sender, RoutedEventArgs e) {
			// Copies the name untrimmed, but only when it is not blank.
			if (tbName.Text.Trim() != "") {
				System.Windows.Clipboard.SetText(tbName.Text);
			}

		}

		private void btnPaste_Click(object sender, RoutedEventArgs e) {
			tbValues.Text = System.Windows.Clipboard.GetText();
		}

		private void killTails_Click(object sender, RoutedEventArgs e) {
			string[] sss = tbValues.Text.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

			for (int i = 0; i < sss.Length; i++) {

				// Removes all trailing hyphens and en dashes, e.g. "1-first--" becomes "1-first";
				// blank lines were already dropped by the split.
				sss[i] = sss[i].TrimEnd("-–".ToCharArray());
			}
			tbValues.Text = string.Join("\r\n", sss);
		}

		private void replaceToMinuses_Click(object sender, RoutedEventArgs e) {
			// Replaces every hyphen in the text with the #MINUS# marker.
			tbValues.Text = tbValues.Text.Replace("-", "#MINUS#");
		}

		private void Button_Click_1(object sender, RoutedEventArgs e) {
			string[] sss = tbValues.Text.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

			for (int i = 0; i < sss.Length; i++) {

				// Adds one hyphen to the end of each non-empty line, reversing killTails_Click for
				// lines that ended in a single dash.
				sss[i] += "-";
			}
			tbValues.Text = string.Join("\r\n", sss);
		}

		private void pasteName_Click(object sender, RoutedEventArgs e) {
			tbName.Text = System.Windows.Clipboard.GetText();
		}

	}
}
