/*
 * A user control with no behavior of its own beyond loading its markup.
 */
using System.Windows;
using System.Windows.Controls;
using CommonLib;


namespace WpfFormsLib.classes.editor.xsd
{
	public partial class UserControlTest : UserControl
	{
		public UserControlTest()
		{
			this.InitializeComponent();
		}
	}
}
