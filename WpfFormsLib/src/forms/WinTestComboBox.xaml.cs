/*
 * A window that runs an empty init after InitializeComponent and then puts two lines of text,
 * joined with Environment.NewLine, into tb1.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.forms
{
    /// <summary>
    /// Логика взаимодействия для WinTestComboBox.xaml
    /// </summary>
    public partial class WinTestComboBox : Window
    {
        public WinTestComboBox()
        {
            InitializeComponent();
            init();

            tb1.Text = "111" + Environment.NewLine + "222";
        }

        private void init()
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
        }
    }
}
