using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.classes
{
    /// <summary>
    /// Логика взаимодействия для user_aaa.xaml
    /// </summary>
    public partial class user_aaa : UserControl
    {
        /// <summary>
        /// Empty control whose content comes entirely from its XAML.
        /// </summary>
        public user_aaa()
        {
            InitializeComponent();
        }
    }
}
