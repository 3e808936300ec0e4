/*
 * User control that shows two 2-by-2 GridSplittered2 tables, the second tagged "a". On mouse down
 * it shows the event's source and original source in tb1, and when the click lands on a
 * BorderSplit it paints every BorderSplit of the grid taken from the first ancestor of that cell
 * Wheat and the clicked one Green.
 */
using CommonWpfLib.utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WpfFormsLib.classes.fake;

namespace WpfFormsLib.classes.editorfix
{
    /// <summary>
    /// Логика взаимодействия для ContainerFix.xaml
    /// </summary>
    public partial class ContainerFix : UserControl
    {
        public ContainerFix()
        {
            InitializeComponent();
            GridSplittered2 g = new GridSplittered2(2, 2);
            stackMain.Children.Add(g);

            // The variable is reused; the first grid already sits in stackMain.
            g = new GridSplittered2(2, 2);
            g.TagName = "a";
            stackMain.Children.Add(g);
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            tb1.Text = String.Format("src: {0}; orig: {1}", e.Source, e.OriginalSource);
            if(e.OriginalSource is BorderSplit)
            {
                BorderSplit b = e.OriginalSource as BorderSplit;
                var list = CommonHelper.getAncestors(b);
                GridSplittered2 grid = list[0] as GridSplittered2;
                foreach(UIElement elem in grid.Children)
                {
                    if (elem is BorderSplit)
                    {
                        BorderSplit bs = elem as BorderSplit;
                        // All cells are reset to Wheat first, so only the clicked one stays Green.
                        bs.Background = Brushes.Wheat;
                    }
                }

                b.Background = Brushes.Green;
            }
        }
    }
}
