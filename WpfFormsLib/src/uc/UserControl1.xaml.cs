using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.uc {
    /// <summary>
    /// Interaction logic for UserControl1.xaml
    /// </summary>
    public partial class UserControl1 : UserControl {
        /// <summary>
        /// Only loads its XAML, which holds an empty grid.
        /// </summary>
        public UserControl1() {
            InitializeComponent();
        }
    }
}
