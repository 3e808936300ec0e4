using System.Windows.Controls;
using System.Windows.Media;

namespace CommonWpfLib.components.highlight
{
    /// <summary>
    /// Язык текста в SyntaxHighlightBox.
    /// </summary>
    public enum StartMode
    {
        csharp
    }

    /// <summary>
    /// Многострочное поле текста; init переводит его в режим правки кода (моноширинный шрифт, табуляция, прокрутка).
    /// </summary>
    public class SyntaxHighlightBox : TextBox
    {
        public SyntaxHighlightBox()
        {
            AcceptsReturn = true;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }

        public StartMode? Mode { get; private set; }

        public void init(StartMode mode)
        {
            Mode = mode;
            AcceptsTab = true;
            FontFamily = new FontFamily("Consolas, Courier New");
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
        }
    }
}
