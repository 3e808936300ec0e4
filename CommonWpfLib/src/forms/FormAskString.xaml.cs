/*
 * Text-entry dialog with a static askString entry point. Each shorter overload passes null down to
 * the five-argument one, which builds the form, applies the default text, owner, validator and
 * title, shows it modally and returns the text on OK, or null otherwise. An optional IsTextGood
 * validator runs on each edit, enabling or disabling OK and colouring the text black or red. Two
 * buttons paste the clipboard text, and one of them also accepts it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace CommonWpfLib.forms
{
    /// <summary>
    /// Interaction logic for FormAskString.xaml
    /// </summary>
    public partial class FormAskString : Window
    {
        public static string askString()
        {
            return askString(null);
        }
        public static string askString(string title)
        {
            return askString(title, null);
        }
        public static string askString(string title, Window w)
        {
            return askString(title, w, null);
        }
        public static string askString(string title, Window w, Func<string, bool> getIsTextGood)
        {
            return askString(title, w, getIsTextGood, null);
        }
        /// <summary>
        /// Returns null for Cancel or for closing the window, and the entered string, possibly
        /// empty, for OK. The default text is set before the validator is attached, so runCheck is
        /// called right after subscribing to check the starting text before the form appears. A
        /// blank title keeps the window's own title.
        /// </summary>
        public static string askString(string title, Window w, Func<string, bool> getIsTextGood, string textDef)
        {
            FormAskString fas = new FormAskString();
            if (textDef != null) fas.Text = textDef;
            if (w!=null) fas.Owner = w;
            if (getIsTextGood != null)
            {
                fas.IsTextGood += getIsTextGood;
                fas.runCheck();
            }
            if (String.IsNullOrWhiteSpace(title) == false) fas.Title = title;
            bool? b = fas.ShowDialog();
            if (b.GetValueOrDefault() && b.HasValue)
            {
                return fas.Text;
            }
            else return null;
        }
        public string Caption
        {
            get
            {
                return label1.Text;
            }
            set
            {
                label1.Text = value;
            }
        }
        public string Text
        {
            get
            {
                return textBox1.Text;
            }
            set
            {
                textBox1.Text = value;
            }
        }
        /// <summary>
        /// TextBox MaxLength limits typed input only, so text set through Text or the paste buttons
        /// is not cut; 0 means no limit.
        /// </summary>
        public int MaxLength
        {
            get
            {
                return textBox1.MaxLength;
            }
            set
            {
                textBox1.MaxLength = value;
            }
        }
        public FormAskString()
        {
            InitializeComponent();
        }

        public FormAskString(int maxLen)
        {
            InitializeComponent();
            textBox1.MaxLength = maxLen;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            textBox1.Focus();
            textBox1.SelectAll();
        }

        #region << IsTextGood >>
        /// <summary>
        /// With several subscribers, only the last handler's result is used.
        /// </summary>
        public event Func<string, bool> IsTextGood = null;
        public void runCheck()
        {
            // Calls the TextChanged handler directly with null event args, which applies the
            // validator's verdict to the current text.
            textBox1_TextChanged(textBox1, null);
        }
        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // With no validator attached, OK and the text colour keep their current state.
            if (IsTextGood != null)
            {
                bool r = IsTextGood(textBox1.Text);
                if (r)
                {
                    btnOk.IsEnabled = true;
                    textBox1.Foreground = Brushes.Black;
                }
                else
                {
                    btnOk.IsEnabled = false;
                    textBox1.Foreground = Brushes.Red;
                }
            }
        }
        #endregion

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Clipboard.GetText returns an empty string when the clipboard holds no text, so in
            // that case this clears the box.
            textBox1.Text = Clipboard.GetText();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            textBox1.Text = Clipboard.GetText();
            // Accepts at once with DialogResult true, whether or not the validator disabled OK.
            this.DialogResult = true;
        }
    }
}
