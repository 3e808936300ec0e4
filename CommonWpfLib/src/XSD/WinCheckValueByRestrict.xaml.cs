/*
 * Code-behind for a WPF window, whose constructor calls InitializeComponent to build the controls
 * declared in the matching XAML before the window is used.
 */
using System.Windows;
using System.Windows.Controls;

namespace CommonWpfLib.XSD
{
    /// <summary>
    /// Interaction logic for WinCheckValueByRestrict.xaml
    /// </summary>
    public partial class WinCheckValueByRestrict : Window
    {
        public WinCheckValueByRestrict()
        {
            InitializeComponent();
        }

        public static void Show()
        {
           
        }
    }
}
