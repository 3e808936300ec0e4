/*
 * Editable-text dialog: OK sets DialogResult, Text1 returns the text box contents, and buttons
 * that callers add act on that same text box.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CommonWpfLib.components
{
    public partial class WinText : Window
    {
        public WinText(String text, String descr)
        {
            this.InitializeComponent();
            tb1.Text = text;
            tbDescr.Text = descr;
        }

        public String Text1
        {
            get { return tb1.Text; }
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            DialogResult = true;
        }

        public void addButton(string name, string tip, Action<TextBox> act)
        {
            Button but1 = new Button() { Content = name };
            but1.ToolTip = tip;
            // Each added button hands the dialog's text box to its action, so the caller can read
            // or rewrite the text in place.
            but1.Click += (se,ev) => act(this.tb1);
            this.panelCustomButts.Children.Add(but1);
        }
    }
}
