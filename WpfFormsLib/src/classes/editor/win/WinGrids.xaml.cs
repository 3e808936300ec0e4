/*
 * Displays the GridInfo list passed to the constructor in listView1, with no further behavior.
 */
using System.Collections.Generic;
using System.Windows;
using WpfFormsEditor.classes;

namespace WpfFormsLib.classes.editor.win
{
    /// <summary>
    /// Логика взаимодействия для WinGrids.xaml
    /// </summary>
    public partial class WinGrids : Window
    {

        public WinGrids(List<GridInfo> list)
        {
            InitializeComponent();
            listView1.ItemsSource = list;
        }
    }
}
