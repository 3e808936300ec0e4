/*
 * Edits the multi-line text of a `TextBlock`. The `tb1` text box holds one line per text line, and
 * `tbBottom` shows a live preview rebuilt as runs and line breaks on every text change. `init`
 * loads an existing `TextBlock`'s runs into the box, and `setNewInlines` copies the preview back
 * into a target. The OK and cancel buttons, as well as Ctrl+Enter and Escape, report through
 * `OnButtonClick` with true or false. Simple mode hides the buttons and the preview and turns the
 * keyboard shortcuts off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace WpfFormsEditor.compo
{
    /// <summary>
    /// Логика взаимодействия для panel_inl.xaml
    /// </summary>
    public partial class panel_inl : UserControl
    {
        public event Action<bool> OnButtonClick = null;
        public event Action<object, KeyEventArgs> OnKeyDown = null;
        bool simple = false;
        public panel_inl()
        {
            InitializeComponent();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            refr();

        }

        /// <summary>
        /// Splits on '\r' and trims '\n' from each piece, adding one run per line with a
        /// `LineBreak` between runs but none after the last. For example, "a\r\nb" gives "a" and
        /// "\nb", which become runs "a" and "b" separated by one break.
        /// </summary>
        private void refr()
        {
            var ar = tb1.Text.Split('\r');

            tbBottom.Inlines.Clear();
            for (int i = 0; i < ar.Length; i++)
            {
                string xx = ar[i].Trim("\n".ToCharArray());

                var r = new Run(xx);
                tbBottom.Inlines.Add(r);
                if (i < ar.Length - 1)
                    tbBottom.Inlines.Add(new LineBreak());



            }
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            if (OnButtonClick != null)
                OnButtonClick(true);
        }

        private void cancel_Click_1(object sender, RoutedEventArgs e)
        {
            if (OnButtonClick != null)
                OnButtonClick(false);
        }

        /// <summary>
        /// Escape cancels, and Return with the left Ctrl key held confirms. Both are ignored in
        /// simple mode.
        /// </summary>
        private void tb1_KeyDown(object sender, KeyEventArgs e)
        {
            if (IsSimpleMode)
            {
                return;
            }
            if (e.Key==Key.Escape)
            {

                this.cancel_Click_1(null, null);
            }
            if (e.Key==Key.Return &&  Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                ok_Click(null, null);
            }
        }

        /// <summary>
        /// Only `Run` inlines are taken, and they are joined with "\r\n", so each run becomes its
        /// own line in the box. `SelectAll` and `Focus` leave the whole text selected, ready to be
        /// overwritten.
        /// </summary>
        public void init(TextBlock tbExist)
        {
            List<string> ss = new List<string>();
            foreach(var x in tbExist.Inlines)
            {
                if (x is Run)
                    ss.Add((x as Run).Text);
            }
            tb1.Text = string.Join("\r\n", ss.ToArray());
            tb1.CaretIndex = int.MaxValue;
            tb1.SelectAll();
            tb1.Focus();
        }

        public void setNewInlines(TextBlock tb)
        {
            setNewInlines1(tb, tbBottom);
            
        }

        /// <summary>
        /// Clears the target, then adds a new `Run` with the same text for each source run rather
        /// than moving the existing one. A `LineBreak` is copied unless it is the source's last
        /// inline. For example, [Run "a", LineBreak] copies only "a".
        /// </summary>
        public static void  setNewInlines1(TextBlock tbNew, TextBlock tbOld)
        
        {
           
            tbNew.Text = ""; tbNew.Inlines.Clear();
            int i = 0;
            foreach(var x in tbOld.Inlines)
            {
                if (x is Run)
                {
                    tbNew.Inlines.Add(new Run((x as Run).Text));
                }
                if (x is LineBreak && i!=tbOld.Inlines.Count-1)
                    tbNew.Inlines.Add(new LineBreak());
                 i++;
            }
        }


        public bool IsSimpleMode { get {
                return simple;
            }set {
                simple = value;
                // Simple mode collapses the buttons and the preview. Together with the early
                // return in `tb1_KeyDown`, this leaves only the plain text box.
                if (simple)
                {
                    panelButtons.Visibility = System.Windows.Visibility.Collapsed;
                    tbBottom.Visibility = System.Windows.Visibility.Collapsed;
                } else
                {
                    panelButtons.Visibility = System.Windows.Visibility.Visible;
                    tbBottom.Visibility = System.Windows.Visibility.Visible;
                }
            } }

        private void tb1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// Returns the preview `TextBlock` itself, not a copy, so later edits in the box keep
        /// changing it.
        /// </summary>
        public TextBlock getEditedTextBlock()
        {
            return tbBottom;
        }
    }
}
