/*
 * Help window that shows either a UI element in grid1 or an HTML string in web1, collapsing
 * whichever host is unused; OK closes it with DialogResult true.
 */
using System;
using System.Windows;

namespace CommonWpfLib.forms
{
    /// <summary>
    /// Логика взаимодействия для WindowShowHelp.xaml
    /// </summary>
    public partial class WindowShowHelp : Window
    {
        public WindowShowHelp(UIElement ui)
        {
            InitializeComponent();
            this.web1.Visibility = System.Windows.Visibility.Collapsed;
            this.grid1.Children.Add(ui);
        }

        public WindowShowHelp(String html)
        {
            InitializeComponent();
            Width = 1024;
            Height = 768;
            this.scroll1.Visibility = System.Windows.Visibility.Collapsed;
            // The HTML is rendered directly from the string, without a URL, in a 1024 by 768
            // window.
            this.web1.NavigateToString(html);
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            DialogResult = true;
        }
    }
}
