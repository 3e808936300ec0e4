/*
 * A row of columns built from a comma-separated header string. For every name it adds either a
 * caption or an edit box, and write saves the row through PanelObosob.writeTags.
 */
using CommonLib.util.check;
using CommonWpfLib.utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace WpfFormsLib.classes.nabivalka.abn
{
	/// <summary>
	/// Логика взаимодействия для PanelEmplo.xaml
	/// </summary>
	public partial class PanelEmplo : UserControl, IPanelObosob
	{
		string headers;
		public PanelEmplo()
		{
			InitializeComponent();
			// This runs before Headers is set, so the Headers setter builds edit boxes unless
			// IsShowHeader is set to true first.
			IsShowHeader = false;
		}
		public Grid getGrid()
		{
			return g1;
		}
		public void write(XmlTextWriter w)
		{
			PanelObosob.writeTags(w, g1);
		}
		public string Headers
		{
			get
			{
				return headers;
			}
			set
			{
				// Clears the grid and adds one column per comma-separated name; "Name,Inn,Kpp"
				// gives three columns. The current IsShowHeader value picks the kind of child:
				// captions in row 0 or text boxes in row 1. Only that kind is created, so
				// switching IsShowHeader later just hides or shows what already exists.
				headers = value;
				String[] ss = headers.Split(',');
				g1.Children.Clear();
				g1.ColumnDefinitions.Clear();

				for (int i = 0; i < ss.Length; i++)
				{
					ColumnDefinition cd = new ColumnDefinition();
					g1.ColumnDefinitions.Add(cd);
					if (IsShowHeader)
					{
						TextBlock tb = new TextBlock() { Text = ss[i] };
						Grid.SetColumn(tb, i);
						Grid.SetRow(tb, 0);
						g1.Children.Add(tb);
					}
					else
					{
						TextBox tb = new TextBox();
						Grid.SetColumn(tb, i);
						Grid.SetRow(tb, 1);
						g1.Children.Add(tb);
					}

				}



			}
		}

		bool showHeader;
		/// <summary>
		/// Shows TextBlocks and hides TextBoxes and nested Grids in header mode, and the other way
		/// round otherwise. It acts only on direct children of g1.
		/// </summary>
		public bool IsShowHeader
		{
			set
			{
				showHeader = value;
				foreach (UIElement u in g1.Children)
				{
					if (u is TextBlock)
					{
						if (showHeader)
						{
							u.Visibility = Visibility.Visible;
						}
						else
						{
							u.Visibility = Visibility.Collapsed;
						}
					}

					if (u is TextBox || (u is Grid))
					{
						if (showHeader)
						{
							u.Visibility = Visibility.Collapsed;
						}
						else
						{
							u.Visibility = Visibility.Visible;
						}
					}
				}
			}
			get
			{
				return showHeader;
			}
		}
	}
}
