/*
 * A labelled text box that edits the value of one reflected property. The title, the text, the
 * width of the title column and an optional action button can all be changed by whoever owns the
 * panel. Each text change is reported through OnTextChange, and the button runs the action given
 * to setHandler with this panel as its argument.
 */
using CommonWpfLib.utils;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;

namespace WpfFormsLib.classes.nabivalka.abn
{
	/// <summary>
	/// Логика взаимодействия для PanelAddrItem.xaml
	/// </summary>
	public partial class PanelAddrItem : UserControl
	{
		/// <summary>
		/// The property this panel edits; getPropName reads its Name, so it has to be non-null
		/// before that call.
		/// </summary>
		PropertyInfo prop;

		public PanelAddrItem(PropertyInfo prop1)
		{
			InitializeComponent();
			prop = prop1;
		}
		
		public void setGray()
		{
			tb1.IsEnabled = false;
		}
		public void setTextBoxWidth(int w)
		{
			tb1.Width = w;
			tb1.HorizontalAlignment = HorizontalAlignment.Left;
		}
		public PropertyInfo Prop
		{
			get
			{
				return prop;
			}
		}
		public String Text
		{
			get
			{
				return tb1.Text;
			}
			set
			{
				tb1.Text = value;
			}
		}
		public String Title
		{
			get
			{
				return tbTitle.Text;
			}
			set
			{
				tbTitle.Text = value;
			}
		}

		public TextBox TextBox1
		{
			get
			{
				return tb1;
			}
		}

		bool free = false;

		/// <summary>
		/// A free column narrows the title column to 60 px and centres the title; otherwise the
		/// column is 120 px wide and the title is left-aligned.
		/// </summary>
		public bool IsFreeColumn
		{
			get
			{
				return free;
			}
			set
			{
				free = value;
				if (free)
				{
					col1.Width = new GridLength(60.0, GridUnitType.Pixel);
					tbTitle.HorizontalAlignment = HorizontalAlignment.Center;
				}
				else {
					col1.Width = new GridLength(120.0, GridUnitType.Pixel);
					tbTitle.HorizontalAlignment = HorizontalAlignment.Left;
				}
			}
		}

		public void setTbWidth(double d)
		{
			tb1.Width = d;
		}

		public void setTitleWrap()
		{
			tbTitle.TextWrapping = TextWrapping.Wrap;
		}


		public event Action<PanelAddrItem> OnTextChange = null;


		bool isBottom = false;

		/// <summary>
		/// Bottomed panels hide the action button but leave it enabled.
		/// </summary>
		public bool IsBottomed
		{
			get
			{
				return isBottom;
			}
			set
			{
				isBottom = value;
				if (isBottom) btn1.Visibility= System.Windows.Visibility.Hidden;
				else btn1.Visibility= System.Windows.Visibility.Visible;
			}
		}

		/// <summary>
		/// Selecting all text on focus means that typing replaces the whole value.
		/// </summary>
		private void tb1_GotFocus(object sender, RoutedEventArgs e)
		{
			(sender as TextBox).SelectAll();
		}

		/// <summary>
		/// Each non-null call adds one more Click handler, so two calls run both actions on a
		/// single click. A null action hides and disables the button.
		/// </summary>
		public void setHandler(Action<PanelAddrItem> act)
		{
			btn1.Visibility = System.Windows.Visibility.Visible;
			if (act == null) {
				btn1.Visibility = System.Windows.Visibility.Hidden;
				btn1.IsEnabled = false;
			}
			else
			btn1.Click += (object o, RoutedEventArgs e) => {
				act.Invoke(this);
			};
		}

		internal void setText(string p)
		{
			tb1.Text = p;
		}

		public void setEditable(bool p)
		{
			tb1.IsEnabled = p;
		}

		/// <summary>
		/// Fires on every edit, including changes made through Text or setText.
		/// </summary>
		private void tb1_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (OnTextChange != null) OnTextChange(this);
		}

		private void btnFias_Click(object sender, RoutedEventArgs e)
		{
		}

		public String getPropName()
		{
			return prop.Name;
		}
	}


}
