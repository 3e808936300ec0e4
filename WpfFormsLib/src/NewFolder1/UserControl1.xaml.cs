/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content.
 */
namespace WpfFormsLib.NewFolder1
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    public partial class UserControl1 : UserControl
    {
        public UserControl1()
        {
            this.InitializeComponent();
        }
    }
}
