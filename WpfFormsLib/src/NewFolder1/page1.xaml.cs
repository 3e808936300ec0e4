/*
 * Code-behind for a user control that just loads its XAML content when constructed.
 */
namespace WpfFormsLib.NewFolder1
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    public partial class page1 : UserControl
    {
        public page1()
        {
            this.InitializeComponent();

        }
    }
}
