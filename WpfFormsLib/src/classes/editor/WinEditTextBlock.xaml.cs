/*
 * Opens a dialog that edits a TextBlock through panel1, which is initialised with the target block
 * only once the window has loaded. On OK it copies the edited inlines back into the original block
 * when replaceAfterOk is set, then closes with DialogResult true. restorePos reads a saved
 * "left;top" position from a file.
 */
using CommonLib;
using CommonWpfLib;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WpfFormsEditor.classes;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// Логика взаимодействия для WinEditTextBlock.xaml
    /// </summary>
    public partial class WinEditTextBlock : Window
    {
        bool replaceAfterOk;
        TextBlock tbf;

        /// <summary>
        /// By default, the edited inlines are written back into the original TextBlock on OK.
        /// </summary>
        public WinEditTextBlock(TextBlock tbf1):this(tbf1,true)
        {

        }

        public WinEditTextBlock(TextBlock tbf1,bool replaceAfterOk1)
        {
            InitializeComponent();


            this.tbf = tbf1;

            panel1.IsSimpleMode = true;

            replaceAfterOk = replaceAfterOk1;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            panel1.init(tbf);

        }

        /// <summary>
        /// только после нажатия кнопки ОК 
        /// </summary>
        /// <returns></returns>
        public TextBlock getEditedTextBlock()
        {
            var t1 = panel1.getEditedTextBlock();
            return t1;

        }

        private void PanelOkCancel_OnOkClick(object obj)
        {

            if (replaceAfterOk)
                panel1.setNewInlines(tbf);
            this.DialogResult = true;
        }



        private void panel1_OnKeyDown(object arg1, KeyEventArgs arg2)
        {
            
        }

        /// <summary>
        /// Expects the file to hold "left;top"; both values are parsed with the current culture,
        /// and nothing happens if the file does not exist.
        /// </summary>
        internal void restorePos( string p)
        {
            if (File.Exists(p))
            {
                var rl = File.ReadAllText(p);

                var pp = rl.Split(';');
                this.Left = double.Parse(pp[0]);
                this.Top = double.Parse(pp[1]);

            }
        }
    }
}
