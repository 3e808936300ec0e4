/*
 * Header control whose Title property reads and writes tb1's text directly, keeping no separate
 * value.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.uc {
    /// <summary>
    /// Interaction logic for PanelTextHeader.xaml
    /// </summary>
    public partial class PanelTextHeader : UserControl {
        public PanelTextHeader() {
            InitializeComponent();
        }

        public string Title { get { return tb1.Text; } set { tb1.Text = value; } }
    }
}
