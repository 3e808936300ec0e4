/*
 * A window that shows XAML or XML text in `tb1` and lets the user wrap it, copy it, save it, or
 * open it in an external program. The text comes from one of three constructors: raw text
 * reformatted by CommonHelper.FormatXmlInTextbox, any object turned into XAML by
 * CommonHelper.getXamlFromElement, or an element that is either shown or written to a file. Saving
 * and both external-open buttons write the current `tb1.Text` in UTF-16, so any edits made in the
 * box are kept.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml;
using CommonWpfLib.utils;
using System;
using System.IO;
using System.Text;
using CommonLib;

namespace CommonWpfLib.forms
{
    /// <summary>
    /// Interaction logic for FormShowXaml.xaml
    /// </summary>
    public partial class FormShowXaml : Window
    {
        public FormShowXaml(string xamlNotFormatted)
        {
            InitializeComponent();
            tb1.Text = xamlNotFormatted;
            CommonHelper.FormatXmlInTextbox(tb1, null);

        }

        public FormShowXaml(object o)
        {
            InitializeComponent();
            string s1 = CommonHelper.getXamlFromElement(o);
            tb1.Text = s1;
        }

        /// <summary>
        /// If both arguments are null the window opens empty. If a filename is given, the element
        /// goes only to that file and `tb1` stays empty.
        /// </summary>
        public FormShowXaml(FrameworkElement fe = null, string filename = null)
        {
            InitializeComponent();
            if (fe != null)
            {
                if (filename == null)
                {
                    string s1 = CommonHelper.getXamlFromElement(fe);
                    tb1.Text = s1;
                }
                else
                {
                    // The XmlWriter with Indent set makes the saved XAML one element per line
                    // instead of a single line.
                    XmlWriterSettings settings = new XmlWriterSettings() { Indent = true };
                    using (XmlWriter xw = XmlWriter.Create(filename, settings))
                    {
                        XamlWriter.Save(fe, xw);
                    }
                    MessageBox.Show("сохранено: " + filename);
                }
            }
        }

        private void cbWrap_Click(object sender, RoutedEventArgs e)
        {
            tb1.TextWrapping = cbWrap.IsChecked.Value ? TextWrapping.Wrap : TextWrapping.NoWrap;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnCopyToClipboard_Click(object sender, RoutedEventArgs e)
        {
            // The whole text is selected so that Copy takes all of it. The selection is then
            // collapsed to the start so nothing is left highlighted.
            tb1.SelectAll();
            tb1.Copy();
            tb1.Select(0, 0);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            var sfd = new Microsoft.Win32.SaveFileDialog();
            sfd.Filter = "XML *.xml|*.xml";
            if (sfd.ShowDialog() == true)
            {
                // Encoding.Unicode writes UTF-16 little-endian with a byte-order mark.
                File.WriteAllText(sfd.FileName, tb1.Text, Encoding.Unicode);
            }
        }

        private string writeToTempFile()
        {
            // The name is fixed and sits in the application's base directory, so each call
            // overwrites the same file.
            string fullName = Path.Combine(
               AppDomain.CurrentDomain.BaseDirectory, "temp_xaml.xml");
            File.WriteAllText(fullName, tb1.Text, Encoding.Unicode);
            return fullName;
        }

        private void btnOpenInIE_Click(object sender, RoutedEventArgs e)
        {
            string fullName = writeToTempFile();
            // Starting a file path opens it in the program the shell associates with .xml files.
            System.Diagnostics.Process.Start(fullName);
        }

        private void notepad_Click(object sender, RoutedEventArgs e)
        {
            string fullName = writeToTempFile();
            TextUtils.openInNotepad(fullName);
        }
    }
}
