/*
 * A user control that creates a GridSort in code and places it as the first child of grid2; the
 * other members reach it through grid2.Children[0]. Setting Headers splits the comma-separated
 * text and adds it as the header row. The button adds an empty data row as wide as the grid's
 * column count.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.classes.nabivalka.abn
{
    /// <summary>
    /// таблица сотрудников
    /// </summary>
    public partial class EmploSort : UserControl
    {
        public EmploSort()
        {
            InitializeComponent();

            CommonWpfLib.components.gridsort.GridSort g = new CommonWpfLib.components.gridsort.GridSort();
            // Adds headers only if Headers already holds a value at this point; otherwise the
            // Headers setter adds them when it is assigned.
            if (Headers != null)
            {
                string[] sarr = Headers.Split(',');
                g.addValues(sarr, true);
            }
            grid2.Children.Add(g);
        }

        string hdr;

        public string Headers { 
            get { return hdr; }
            set
            {
                hdr = value;
                if (hdr != null)
                    (grid2.Children[0] as CommonWpfLib.components.gridsort.GridSort).addValues(hdr.Split(','), true);
            } 
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            string[] sarr = new string[(grid2.Children[0] as Grid).ColumnDefinitions.Count];
            for (int i = 0; i < sarr.Length; i++) sarr[i] = "";
            (grid2.Children[0] as CommonWpfLib.components.gridsort.GridSort).addValues(sarr, false);
        }
    }
}
