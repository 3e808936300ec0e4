using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.uc {
    /// <summary>
    /// Interaction logic for podpisant.xaml
    /// </summary>
    public partial class podpisant : UserControl {
        /// <summary>
        /// Only loads its XAML, which holds an empty grid.
        /// </summary>
        public podpisant() {
            InitializeComponent();
        }
    }//class podpisant 
}
