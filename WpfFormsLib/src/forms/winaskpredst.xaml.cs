/*
 * General-purpose OK dialog. Callers place content in the scroll viewer with initWithScroll, add a
 * TextBlock above it with setText, and enable OK through okButtEnab. pressOK closes the dialog
 * from code with DialogResult true.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.forms
{
    public partial class WinAskPredst : Window
    {
        public WinAskPredst()
        {
            this.InitializeComponent();

        }
        public void pressOK()
        {
            PanelOkCancel_OnOkClick(null);
        }
        private void PanelOkCancel_OnOkClick(object obj)
        {
            this.DialogResult = true;
        }
        public void initWithScroll(FrameworkElement fe)
        {
            sv1.Content = fe;
        }
        public void okButtEnab(bool b)
        {
            panel1.OkButtonEnable = b;
        }
        /// <summary>
        /// panel for any informational situations
        /// </summary>
        /// <param name="tb"></param>
        public void setText(TextBlock tb)
        {
            // Each call adds another TextBlock to gridUpper; earlier ones are not removed.
            gridUpper.Children.Add(tb);
        }
    }
}
