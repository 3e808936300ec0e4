/*
 * A data holder with two string properties, TagName and Razdel.
 */
using System.Windows.Controls;
using System.Windows;
using WpfFormsLib.classes.fake;

namespace WpfFormsLib.classes.editor.win
{
	public class GridInfo
	{
		public string TagName { get; set; }
		public string Razdel { get; set; }
	}
}
