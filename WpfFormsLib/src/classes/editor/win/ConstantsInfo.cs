/*
 * A data holder that pairs a constant's prefix with its value, both as strings.
 */
using System.Windows.Controls;
using System.Windows;

namespace WpfFormsLib.classes.editor.win
{
	public class ConstantsInfo
	{
		public string prefix { get; set; }
		public string value { get; set; }
	}
}
