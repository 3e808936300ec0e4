/*
 * Lets the user type an XPath and shows the resulting full path below it. Every change to the
 * text, the checkbox, RelativeXPath or Absolute calls refresh, which recomputes XPathFull.
 * CellInfo builds a new object from the typed path, the full path and the flag on each read.
 */
using System.Windows;
using System.Windows.Controls;

namespace CommonWpfLib.rapid.functions
{
    /// <summary>
    /// Ввод XPath ячейки: относительный (от якоря родителя RelativeXPath) или абсолютный; XPathFull - итоговый путь.
    /// </summary>
    public class FuncEdit : StackPanel
    {
        TextBox tbXPath = new TextBox { Margin = new Thickness(5) };
        CheckBox cbAbsolute = new CheckBox { Content = "Абсолютный путь", Margin = new Thickness(5) };
        TextBlock tbFull = new TextBlock { Margin = new Thickness(5), TextWrapping = TextWrapping.Wrap };
        string relative;

        public FuncEdit()
        {
            Children.Add(new TextBlock { Text = "XPath:", Margin = new Thickness(5, 5, 5, 0) });
            Children.Add(tbXPath);
            Children.Add(cbAbsolute);
            Children.Add(tbFull);
            tbXPath.TextChanged += (s, e) => refresh();
            cbAbsolute.Click += (s, e) => refresh();
        }

        void refresh()
        {
            // When absolute or without an anchor the typed text is used as is; otherwise it is
            // joined to the anchor with one slash, e.g. anchor "/doc/row/" and text "cell" give
            // "/doc/row/cell".
            if (Absolute || string.IsNullOrWhiteSpace(relative)) XPathFull = Text;
            else XPathFull = relative.TrimEnd('/') + "/" + Text;
        }

        public string Text
        {
            get { return tbXPath.Text; }
            set { tbXPath.Text = value ?? ""; }
        }

        public string RelativeXPath
        {
            get { return relative; }
            set { relative = value; refresh(); }
        }

        public bool Absolute
        {
            get { return cbAbsolute.IsChecked == true; }
            // Setting IsChecked from code raises no Click, so refresh is called explicitly here.
            set { cbAbsolute.IsChecked = value; refresh(); }
        }

        public string XPathFull
        {
            get { return tbFull.Text; }
            set { tbFull.Text = value ?? ""; }
        }

        public CellInfo CellInfo
        {
            get { return new CellInfo { xPath = Text, xPathFull = XPathFull, AbsolutePath = Absolute }; }
        }
    }
}
