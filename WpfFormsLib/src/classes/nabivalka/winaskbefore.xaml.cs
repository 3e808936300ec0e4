/*
 * Dialog that hosts an element supplied by the caller in grid1. OK sets DialogResult to true, and
 * the caller then takes the element back through getResult.
 */
using CommonWpfLib.components;
using System.Windows.Controls;
using System.Windows;
using MelveLin;

namespace WpfFormsLib.classes.nabivalka
{
    /// <summary>
    /// Interaction logic for WinAskBefore.xaml
    /// </summary>
    public partial class WinAskBefore : Window
    {
        public WinAskBefore(UIElement ui)
        {
            InitializeComponent();
            grid1.Children.Add(ui);
        }

        public UIElement getResult()
        {
            return grid1.Children[0];
        }

        /// <summary>
        /// Lets the caller enable or disable the OK button on panelOK from outside the dialog.
        /// </summary>
        public void setOkEnability(bool b)
        {
            panelOK.OkButtonEnable = b;
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            this.DialogResult = true;
        }
    }
}
