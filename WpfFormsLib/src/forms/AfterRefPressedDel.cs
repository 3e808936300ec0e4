using System.Windows.Controls;
using WpfFormsLib.classes;

namespace WpfFormsLib.forms
{
    /// <summary>
    /// A delegate which is to load some ref
    /// </summary>
    /// <param name="valNew">value new</param>
    /// <param name="valOld">value actual</param>
    public delegate void AfterRefPressedDel(TextBox1 textBox1, Button btn, string valNew, string valOld, string[] sarr);
}
