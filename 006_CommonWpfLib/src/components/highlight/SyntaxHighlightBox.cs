using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CommonWpfLib.components.highlight
{
    /// <summary>
    /// Многострочное поле для текста кода (моноширинный шрифт, прокрутка).
    /// </summary>
    public class SyntaxHighlightBox : TextBox
    {
        public SyntaxHighlightBox()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            FontFamily = new FontFamily("Consolas, Courier New");
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
        }
    }
}
