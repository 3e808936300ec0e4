/*
 * Dialog for creating or editing a StyleInfo. init collects the style names already in the ListBox
 * and adds one PanelOnePropEdit for each public StyleInfo property. Each editor's check event
 * copies its value onto tbSample through a property of the same name and updates the OK button. A
 * name counts as valid when it is non-blank and either the dialog is editing or the name is not
 * already taken. getStyleInfo builds the result from tbSample and tbName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using WpfFormsEditor.classes;
using WpfFormsEditor.compo;

namespace WpfFormsEditor.form
{
	/// <summary>
	/// Interaction logic for WinCreateStyle.xaml
	/// </summary>
	public partial class WinCreateStyle : Window
	{
		List<string> listExistsNames = new List<string>();

		public WinCreateStyle()
		{
			InitializeComponent();
			this.Width = 800;
			this.Height = 600;
		}
		public WinCreateStyle(ListBox l):this()
		{
			StyleInfo si = new StyleInfo(tbSample, "test");
			init(l, si);
		}
		bool change = false;
		/// <summary>
		/// With change1 true the name field is locked, and goodName skips the duplicate check so
		/// the style's own name is accepted.
		/// </summary>
		public WinCreateStyle(ListBox l, StyleInfo si, bool change1):this()
		{
			change = change1;
			init(l, si);
			si.setStyleToElement(tbSample);
			tbName.Text = si.getName();
			if (change)
			{
				tbName.IsEnabled = false;
			}
		}
		void setValuesToFields(StyleInfo si)
		{

		}
		void init(ListBox listBoxStyles1, StyleInfo si1)
		{
			listExistsNames = StyleInfo.getListExistNames(listBoxStyles1);
			System.Reflection.PropertyInfo[] pis = typeof(StyleInfo).GetProperties();
			foreach (System.Reflection.PropertyInfo pi1 in pis)
			{
				TextBlock tb = new TextBlock();
				tb.Text = pi1.Name;
				if (pi1.Name == "HorizontalAlignment")
				{

				}
				PanelOnePropEdit pp = new PanelOnePropEdit(pi1, si1);
				pp.check += pp_check;

				stack1.Children.Add(pp);
			}
		}

		void pp_check(bool obj, System.Reflection.PropertyInfo pi, object o)
		{
			// OK is enabled only when the editor reports a valid value and the name is valid.
			panelOK.OkButtonEnable = obj && goodName;
			if (o != null)
			{
				Type t = o.GetType();
				// The value is copied only if tbSample's type has a writable property with the
				// same name as the StyleInfo property; otherwise it is ignored.
				System.Reflection.PropertyInfo pi1 = tbSample.GetType().GetProperty(pi.Name);
				if (pi1 != null)
					if (pi1.CanWrite)
						pi1.SetValue(tbSample, o, null);
			}
		}

		public StyleInfo getStyleInfo()
		{
			StyleInfo si = new StyleInfo(tbSample, tbName.Text);
			return si;
		}


		private void PanelOkCancel_OnOkClick(object obj)
		{
			DialogResult = true;
		}
		private bool goodName
		{
			get
			{
				bool res = !string.IsNullOrWhiteSpace(tbName.Text) &&
					(change || !listExistsNames.Contains(tbName.Text));
				return res;
			}
		}

		/// <summary>
		/// Recolours the name red when it is invalid and sets OK from the name check.
		/// </summary>
		private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			bool good1 = goodName;
			tbName.Foreground = good1 ?  Brushes.Black: Brushes.Red;
			panelOK.OkButtonEnable = good1;
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			// Applies a StyleInfo made by the parameterless constructor to the sample, replacing
			// the values set by the editors.
			StyleInfo si = new StyleInfo();
			si.setStyleToElement(tbSample);
		}

	}
}
