/*
 * Edits a list of prefix/value constant pairs: the constructor shows each given ConstantsInfo as a
 * PanelOneConstant row in stack1, the Add buttons append rows, and after the dialog closes
 * getListConstants reads the rows back in display order.
 */
using System.Collections.Generic;
using System.Windows;

namespace WpfFormsLib.classes.editor.win {
	public partial class WinConstantsEditor : Window {
		public WinConstantsEditor(List<ConstantsInfo> listConstants) {
			InitializeComponent();
			foreach (ConstantsInfo info in listConstants) {
				PanelOneConstant c = new PanelOneConstant(info.prefix, info.value);
				stack1.Children.Add(c);
			}
		}

		/// <summary>
		/// Every child of stack1 must be a PanelOneConstant for this loop's cast, and rows come
		/// back in panel order.
		/// </summary>
		internal List<ConstantsInfo> getListConstants() {
			List<ConstantsInfo> list = new List<ConstantsInfo>();
			foreach (PanelOneConstant oc in this.stack1.Children) {
				list.Add(new ConstantsInfo() { prefix=oc.getPrefix(), value=oc.getValue()});
			}
			return list;
		}

		private void PanelOkCancel_OnOkClick(object obj) {
			// A pair that was typed but never added is kept only while the list is still empty, so
			// pressing OK alone can create the first constant.
			if(isHasValues() && stack1.Children.Count == 0) {
				this.add_Click(null, null);
			}
			DialogResult = true;
		}

		private bool isHasValues() {
			return tbPrefix.Text.Trim().Length != 0 && tbValue.Text.Trim().Length != 0;
		}
		private void add_Click(object sender, RoutedEventArgs e) {
			if (tbPrefix.Text.Trim().Length == 0 || tbValue.Text.Trim().Length == 0) return;

			PanelOneConstant oc = new PanelOneConstant(tbPrefix.Text, tbValue.Text);
			stack1.Children.Add(oc);
			tbPrefix.Text = tbValue.Text = "";
		}

		private void addGuidForNBO_Click(object sender, RoutedEventArgs e) {
			PanelOneConstant oc = new PanelOneConstant("guid", "GetGuid()");
			stack1.Children.Add(oc);
		}
	}
}
