/*
 * Shows one TextBox per given field in panel st, in the given order, each filled with that field's
 * RefErrDescr; OK only closes the dialog with a true result.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.classes.editor.win {
	/// <summary>
	/// Interaction logic for WinEditAutoDescriptions.xaml
	/// </summary>
	public partial class WinEditAutoDescriptions : Window {
		public WinEditAutoDescriptions(List<EditorPanel2018.FieldInfo> globals1) {
			InitializeComponent();
			foreach (EditorPanel2018.FieldInfo gi in globals1) {
				TextBox tb = new TextBox() {Text = gi.field.RefErrDescr};
				st.Children.Add(tb);
			}
		}

		private void PanelOkCancel_OnOkClick(object obj) {
			DialogResult = true;
		}
	}
}
