/*
 * Turns clicks on alignment buttons into a horizontal alignment raised through alignHandler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfFormsLib.uc {
    /// <summary>
    /// Логика взаимодействия для PanelHorAlign.xaml
    /// </summary>
    public partial class PanelHorAlign : UserControl {
        public PanelHorAlign() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Tags "2", "3" and "4" select Center, Right and Stretch; any other tag, or none, gives
        /// Left.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e) {
            string s = ((Button)sender).Tag as string;

            HorizontalAlignment ha = HorizontalAlignment.Left;

            if (s == "2") ha = HorizontalAlignment.Center;
            if (s == "3") ha = HorizontalAlignment.Right;
            if (s == "4") ha = HorizontalAlignment.Stretch;

            // The alignment is passed as the sender argument with null event args, so subscribers
            // must cast sender.
            if(alignHandler != null) alignHandler(ha, null);
        }
        public event EventHandler alignHandler = null;
       
    }
}
