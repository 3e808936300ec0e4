/*
 * A row control that shows one constant's prefix and value in two text fields with a 5-unit
 * margin; getPrefix and getValue read back the current text.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.classes.editor.win
{
	public partial class PanelOneConstant : UserControl
	{
		public PanelOneConstant(string p, string v)
		{
			this.InitializeComponent();

			tbPrefix.Text = p;
			tbValue.Text = v;

			this.Margin = new Thickness(5);
		}

		internal string getPrefix()
		{
			return tbPrefix.Text;
		}

		internal string getValue()
		{
			return tbValue.Text;
		}
	}
}
