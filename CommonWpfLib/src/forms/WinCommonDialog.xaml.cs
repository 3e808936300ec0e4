/*
 * General dialog shell: callers insert content into grid1 with init or initWithScroll. OK, pressOK
 * or, when the dialog is built with isDouble1 true, a double-click all end by setting DialogResult
 * to true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonWpfLib.components;

namespace CommonWpfLib.forms
{
    /// <summary>
    /// Логика взаимодействия для WinCommonDialog.xaml
    /// </summary>
    public partial class WinCommonDialog : Window
    {
        public WinCommonDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// На данном объекте WinCommonDialog скрываем кнопку "Отмена"
        /// </summary>
        public void hideCancelButton(bool enab)
        {
            panelOK.hideButtonCancel();
        }

        public WinCommonDialog(bool isDouble1)
            : this()
        {
            if (isDouble1)
            {
                // A double-click anywhere in the window then acts as OK.
                this.MouseDoubleClick += new MouseButtonEventHandler(WinCommonDialog_MouseDoubleClick);
            }
        }

        void WinCommonDialog_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.pressOK();
        }

        public void init(UIElement ui)
        {
            this.grid1.Children.Add(ui);
        }

        public void initWithScroll(UIElement ui)
        {
            ScrollViewer sv = new ScrollViewer();
            // The vertical scroll bar appears only when the content is taller than the viewer.
            sv.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            sv.Content = ui;
            this.grid1.Children.Add(sv);
        }

        public void pressOK()
        {
            panelOK_OnOkClick(null);
        }

        public void setButtonState(bool b)
        {
            panelOK.OkButtonEnable = b;
        }

        private void panelOK_OnOkClick(object obj)
        {
            // In WPF, setting DialogResult closes a window opened with ShowDialog and throws for a
            // window opened with Show.
            DialogResult = true;
        }

    }
}
