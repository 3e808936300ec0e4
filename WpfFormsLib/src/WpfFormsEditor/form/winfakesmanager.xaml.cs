/*
 * Dialog that lists fake attribute elements in tabs, one tab per inner list, each holding a
 * GridSort with the columns Id, TagName, restr, AC, Pass, Req and type. Clicking a row stores that
 * element in currFake, and getCurrFake returns it after the dialog closes. Button_Click closes
 * with true only once a row has been chosen, while OK closes at once.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CommonWpfLib.components.gridsort;
using WpfFormsEditor.classes;
using WpfFormsLib.classes;
using WpfFormsLib.classes.fake;

namespace WpfFormsEditor.form
{
	/// <summary>
	/// Interaction logic for WinFakesManager.xaml
	/// </summary>
	public partial class WinFakesManager : Window
	{
		WpfFormsLib.classes.ICheckAttrib currFake = null;
		public WinFakesManager(List<List<UIElement>> list, int ind)
		{
			InitializeComponent();
			this.Width = 1024;
			this.Height = 768;
			for (int i = 0; i < list.Count; i++)
			{
				TabItem ti = new TabItem();
				// Tab headers count from 1, so the list at index 0 appears as "1".
				ti.Header = (i+1).ToString();
				ScrollViewer sw = new ScrollViewer();
				ti.Content = sw;
				GridSort gs = new GridSort(new string[] { "Id", "TagName", "restr", "AC", "Pass", "Req", "type" });
				// Columns 3 and 4, AC and Pass, size to their content.
				gs.setColumnWidth(new GridLength(1, GridUnitType.Auto), 3);
				gs.setColumnWidth(new GridLength(1, GridUnitType.Auto), 4);
				gs.OnRowClickWithSender += g_OnRowClickWithSender;
				gs.VerticalAlignment = VerticalAlignment.Top;
				for (int j = 0; j < list[i].Count; j++)
				{
					// Every element must implement IFakeAttrib; otherwise ie is null and the next
					// line throws.
					IFakeAttrib ie = list[i][j] as WpfFormsLib.classes.fake.IFakeAttrib;
					string s1 = ""; if (ie.AC) s1 = "да";
					string s2 = ""; if (ie.Pass) s2 = "да";
					// Rows are black unless the element is an AttribFakeGeneric, which supplies
					// its own brush; TextBoxFake rows stay black.
					Brush b1 = Brushes.Black;
					if (ie is TextBoxFake)
					{

					}
					else
					{
						if(ie is AttribFakeGeneric)
							b1 = (ie as AttribFakeGeneric).getBrush();
					}
					string reqq = ""; if (ie.Required == true) reqq = "да";
					gs.addValues(new string[] { ie.Id, ie.TagName, ie.restr, s1, s2, reqq, ie.GetType().Name },
						b1, false);
					// gs.List is filled in row order, so the row index passed to
					// g_OnRowClickWithSender finds the same element.
					gs.List.Add(ie as FrameworkElement);
				}
				sw.Content = gs;
				tab1.Items.Add(ti);
			}
			tab1.SelectedIndex = ind;
		}

		private void g_OnRowClickWithSender(GridSort arg1, int arg2)
		{
			object o = arg1.List[arg2];
			Type t = o.GetType();
			// currFake becomes null if the clicked element is not an ICheckAttrib, so Button_Click
			// will not close the dialog.
			currFake = o as ICheckAttrib;
		}
		public WpfFormsLib.classes.ICheckAttrib getCurrFake()
		{
			return currFake;
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			if (currFake == null) return;
			DialogResult = true;
		}

		private void PanelOkCancel_OnOkClick(object obj)
		{
			DialogResult = true;
		}


	}
}
