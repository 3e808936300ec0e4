/*
 * A TextBox subclass that adds no members or behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsEditor.classes
{
	public class TextBoxEditor : TextBox
	{
		public TextBoxEditor()
		{
		}

	}
}
