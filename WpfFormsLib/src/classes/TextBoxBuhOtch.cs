/*
 * TextBox1 subclass that getBuhGrid places in the middle of a three-column grid. The grid has
 * 7-pixel side columns and, when the constructor flag is set, bold parentheses on either side.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.classes
{
    public class TextBoxBuhOtch : TextBox1
    {
        /// <summary>
        /// Fixed at construction; only the bool constructor can set it to true.
        /// </summary>
        bool isBreaks = false;

        public TextBoxBuhOtch()
        {
        }

        public TextBoxBuhOtch(bool isbr1) {
            this.isBreaks = isbr1;
        }

        /// <summary>
        /// Centers and emboldens a bracket so it lines up with the box text.
        /// </summary>
        void setVals(TextBlock t){
            t.VerticalAlignment = VerticalAlignment.Center;
            t.FontSize = 14;
            t.FontWeight = FontWeights.Bold;
        }

        public Grid getBuhGrid(){
            GridLength g3 = new GridLength(7, GridUnitType.Pixel);

            Grid t = new Grid();
            t.Margin = new Thickness(3, 0, 0, 0);
            t.ColumnDefinitions.Add(new ColumnDefinition { Width = g3 });
            t.ColumnDefinitions.Add(new ColumnDefinition());
            t.ColumnDefinitions.Add(new ColumnDefinition{Width = g3});
            // This box becomes the grid's child; in WPF an element with a parent cannot be added
            // again, so getBuhGrid can be called only once per box.
            t.Children.Add(this);
            Grid.SetColumn(this, 1);

            // The outer grid carries the 3-pixel left margin, so the box's own margin is cleared.
            this.Margin = new Thickness(0);

            if (isBreaks) {
                // The opening bracket keeps the default column 0, and only the closing one is
                // moved to column 2.
                TextBlock t1 = new TextBlock { Text = "(" };
                TextBlock t2 = new TextBlock { Text = ")" };
                setVals(t1);
                setVals(t2);
                Grid.SetColumn(t2, 2);
                t.Children.Add(t1);
                t.Children.Add(t2);
            }

            return t;
        }

    }
}
