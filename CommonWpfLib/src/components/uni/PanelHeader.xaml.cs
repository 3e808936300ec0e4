/*
 * Column header control whose label is a property name. It keeps a sort direction, starting
 * ascending, that changeDir toggles and setLight shows as a coloured rectangle.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CommonWpfLib.components.uni
{
    /// <summary>
    /// Логика взаимодействия для PanelHeader.xaml
    /// </summary>
    public partial class PanelHeader : UserControl
    {
        private ListSortDirection dir;

        public PanelHeader(string nm1)
        {
            InitializeComponent();
            tb1.Text = nm1;
            dir = ListSortDirection.Ascending;
        }


        public ListSortDirection Dir
        {
            get { return dir; }
        }

        public void changeDir()
        {
            if (dir == ListSortDirection.Ascending)
                dir = ListSortDirection.Descending;
            else dir = ListSortDirection.Ascending;
        }

        public string NameOfProp
        {
            get
            {
                return tb1.Text;
            }
        }

        /// <summary>
        /// When lit, green marks ascending and blue descending; unlit makes the rectangle
        /// transparent. Call it before changeDir so the colour matches the sort just applied.
        /// </summary>
        public void setLight(bool b)
        {
            if (b)
            {
                if (dir == ListSortDirection.Ascending)
                {
                    rect1.Fill = Brushes.Green;
                }
                else rect1.Fill = Brushes.Blue;
            }
            else rect1.Fill = Brushes.Transparent;
        }
    }
}
