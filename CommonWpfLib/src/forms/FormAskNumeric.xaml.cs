/*
 * Modal dialog, owned by the application's main window, that asks for a whole number and starts
 * with a default value filled in. OK goes through PanelOkCancel_OnOkClick, which closes the window
 * only for non-blank text that checkText accepts, or, when there is no checkText, for text that
 * parses as an int. Number then parses the trimmed text.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CommonWpfLib.forms
{
    /// <summary>
    /// Interaction logic for FormAskNumeric.xaml
    /// </summary>
    public partial class FormAskNumeric : Window
    {
        public FormAskNumeric()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
        }
        /// <summary>
        /// Only these constructors hook GotFocus, so a dialog built with the parameterless
        /// constructor does not select its text on focus.
        /// </summary>
        public FormAskNumeric(string title = "Введите число", int defNum = 10)
            : this()
        {
            this.Title = title;
            textBox1.Text = defNum.ToString();
            textBox1.GotFocus += new RoutedEventHandler(textBox1_GotFocus);
        }
        public FormAskNumeric(string title = "Введите число", string lbl = "Введите число", int defNum = 10)
            : this(title, defNum)
        {
            label1.Content = lbl;
        }

        void textBox1_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        #region << Number >>
        /// <summary>
        /// int.Parse throws on text that is not an in-range int, such as "12a" or "3000000000".
        /// When checkText is attached, closing depends on the checker alone, not on parsing.
        /// </summary>
        public int Number
        {
            get
            {
                return int.Parse(textBox1.Text.Trim());
            }
        }
        #endregion

        #region << checkText >>
        /// <summary>
        /// Returns an error message for the given text. Null or whitespace means the text is
        /// accepted; anything else is shown in a message box, and the dialog stays open.
        /// </summary>
        public event Func<string, string> checkText = null;
        #endregion

        #region << Handlers >>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            textBox1.Focus();
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            // Blank input keeps the dialog open without any message.
            if (textBox1.Text.Trim().Length == 0)
            {
                // do not close
            }
            else
            {
                string r = checkText != null ? checkText(textBox1.Text) : null;
                if (String.IsNullOrWhiteSpace(r))
                {
                    int n;
                    if (checkText != null || int.TryParse(textBox1.Text.Trim(), out n))
                        this.DialogResult = true;
                }
                else
                {
                    MessageBox.Show(r, "Сообщение");
                }
            }
        }
        #endregion
        public void setMaxLength(int x)
        {
            textBox1.MaxLength = x;
        }
    }
}
