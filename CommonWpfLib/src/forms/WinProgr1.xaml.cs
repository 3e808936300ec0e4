/*
 * Progress window with a title; setProgr takes a fraction, so 0.45 becomes bar value 45.
 */
using System.Windows;

namespace CommonWpfLib.forms
{
    /// <summary>
    /// Логика взаимодействия для WinProgr1.xaml
    /// </summary>
    public partial class WinProgr1 : Window
    {
        public WinProgr1(string title)
        {
            InitializeComponent();
            tbTitle.Text = title;
        }

        public void setProgr(double d)
        {
            pb1.Value = d * 100;
        }
    }
}
