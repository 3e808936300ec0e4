/*
 * Edits a named C# code item, checks that its name is unused, and compiles it with Evaluator2022
 * to list compile errors next to the generated code. A side list shows, by reflection, the
 * instance methods of proc2018_hierar with a text filter and each method's parameters and return
 * type. Name uniqueness is checked case-insensitively against listExistNames, and OK is enabled
 * only while the name is unused.
 */
using CommonWpfLib.XSD;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using PanelError = WpfFormsLib.classes.nabivalka.panelext.PanelError;

namespace WpfFormsLib.classes.editor
{
	public partial class WinSharp : Window
	{
		/// <summary>
		/// Count of all reflected methods before filtering, shown next to the filtered count.
		/// </summary>
		int total = -1;
		ICollectionView view;
		List<string> listExistNames;
		JavaItem j = null;

		public WinSharp(ObservableCollection<JavaItem> list)
		{
			InitializeComponent();

			// Special-name members such as property accessors are excluded, so only ordinary
			// methods are listed.
			var ll = typeof(WpfFormsLib.forms.proc2018_hierar).GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Where((m) => !m.IsSpecialName);
			System.Reflection.MethodInfo[] ar = ll.ToArray();
			total = ar.Length;
			listBoxMethods.ItemsSource = ar;
			view = CollectionViewSource.GetDefaultView(listBoxMethods.ItemsSource);
			view.Filter = foo;

			drawCount();
			gridErrors.Visibility = Visibility.Hidden;

			Width = 1024;
			Height = 768;

			// Names are stored lower-cased so check1 compares case-insensitively.
			listExistNames = list.Select((a) => a.Name.ToLower()).ToList();
			check1();
		}

		public WinSharp(JavaItem j1, ObservableCollection<JavaItem> list): this(list)
		{
			tbName.Text = j1.Name;
			tbText.Text = j1.Text;
			j = j1;
			// When editing an existing item, its own name is taken out of the list so keeping the
			// name is not treated as a clash.
			if (listExistNames.Contains(tbName.Text.ToLower())) listExistNames.Remove(tbName.Text.ToLower());
			check1();
		}

		/// <summary>
		/// Filter for the method view: an empty filter shows everything, otherwise a
		/// case-insensitive substring match on the method name, so "get" matches "GetValue".
		/// </summary>
		private bool foo(object o)
		{
			string s = tbMethodsFilter.Text.Trim();
			if (string.IsNullOrWhiteSpace(s)) return true;
			System.Reflection.MethodInfo mi = o as System.Reflection.MethodInfo;
			return mi.Name.ToLower().Contains(s.ToLower());
		}

		private void check1()
		{
			if (listExistNames.Contains(tbName.Text.ToLower()))
			{
				panel1.OkButtonEnable = false;
				tbName.Foreground = Brushes.Red;
			}
			else
			{
				panel1.OkButtonEnable = true;
				tbName.Foreground = Brushes.Black;
			}
		}

		public bool MyEnab { get => false; }

		private void panel1_OnOkClick(object obj)
		{
			DialogResult = true;
		}

		public void updateJava()
		{
			j.Name = tbName.Text.Trim();
			j.Text = tbText.Text.Trim();
		}

		public JavaItem getJava()
		{
			JavaItem ret = new JavaItem();
			ret.Name = tbName.Text.Trim();
			ret.Text = tbText.Text.Trim();
			return ret;
		}

		private void check_Click(object sender, RoutedEventArgs e)
		{
			Dictionary<string, string> dic = new Dictionary<string, string>();
			// A single-entry map under a fixed key is enough to compile the text in the editor by
			// itself.
			dic.Add("testXXX", tbText.Text);
			checkFromMap(dic);
		}

		public void disableCheckButt()
		{
			btnCheck.IsEnabled = false;
		}

		/// <summary>
		/// Each map entry is passed to Evaluator2022.getCompiledObject; any returned error is
		/// listed with the generated code in the 250-high error grid, and no errors hide the grid.
		/// </summary>
		public void checkFromMap(Dictionary<string, string> map)
		{
			evaluator.Evaluator2022 ev = new WpfFormsLib.classes.evaluator.Evaluator2022();
			List<string> lerr2 = ev.getCompiledObject(map, out object obj, out string code);
			if (lerr2 != null && lerr2.Count > 0)
			{
				listBoxErrors.ItemsSource = lerr2;
				tbCode.Text = code;
				gridErrors.Visibility = Visibility.Visible;
				gridErrors.Height = 250;
			}
			else gridErrors.Visibility = Visibility.Hidden;
		}

		private void tbName_TextChanged(object sender, TextChangedEventArgs e)
		{
			check1();
		}

		private void tbCode_SelectionChanged(object sender, RoutedEventArgs e)
		{
			int i1 = tbCode.CaretIndex;
			// GetLineIndexFromCharacterIndex is 0-based, so 1 is added to show line numbers as
			// counted from 1.
			tbLineNumber.Text = string.Format("line: {0}", tbCode.GetLineIndexFromCharacterIndex(i1) + 1);
		}

		private void drawCount()
		{
			// Items.Count follows the filtered view, so for example "Методов 5 из 120" means five
			// of 120 methods pass the filter.
			tbMethodsCount.Text = string.Format("Методов {0} из {1}", listBoxMethods.Items.Count, total);
		}

		private void tbMethodsFilter_TextChanged(object sender, TextChangedEventArgs e)
		{
			// view is assigned only after InitializeComponent, so a filter change raised before
			// that is ignored.
			if (view != null)
			{
				view.Refresh();
				drawCount();
			}
		}

		private void listBoxMethods_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			System.Reflection.MethodInfo mi = (sender as ListBox).SelectedItem as System.Reflection.MethodInfo;
			if (mi != null)
			{
				List<string> ls1 = new List<string>();
				var la = mi.GetParameters();
				foreach(System.Reflection.ParameterInfo pi in la)
				{
					ls1.Add(pi.ParameterType.Name + " " + pi.Name);
				}
				// Shows the parameter count and the parameter types with their names, for example
				// "[2] Int32 a, String b".
				tbMethodDetails.Text = string.Format("[{0}] {1}", la.Length, string.Join(", ", ls1));
				tbMethodType.Text = "тип: " + mi.ReturnType.Name;
			}
		}
	}
}
