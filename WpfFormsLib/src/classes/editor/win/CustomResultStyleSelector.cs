/*
 * Picks a ListViewItem style for each CustomFormInfo row. A CountAdded of zero gives a red
 * foreground, and any other count gives the style that sets a blue foreground. Both styles are
 * built once in the constructor and reused for every row.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using static WpfFormsLib.classes.editor.EditorPanel;

namespace WpfFormsLib.classes.editor.win
{
	public class CustomResultStyleSelector : StyleSelector
	{
		public CustomResultStyleSelector()
		{
			red = new Style(typeof(ListViewItem));
			red.Setters.Add(new Setter(Control.ForegroundProperty, Brushes.Red));

			green = new Style(typeof(ListViewItem));
			green.Setters.Add(new Setter(Control.ForegroundProperty, Brushes.Blue));
		}

		Style red, green;

		public override Style SelectStyle(object item, DependencyObject container)
		{
			var form = item as CustomFormInfo;

			if (form.CountAdded == 0)
				return red;
			else
				return green;
		}
	}
}
