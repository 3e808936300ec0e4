/*
 * Shows HTML in a modal dialog with an embedded browser, either from an existing file or from raw
 * markup that is first written to a temp file. The static showHtml decides which, builds the form,
 * blocks in ShowDialog, then passes the optional callback the file path used and whether the
 * external-browser button was pressed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace CommonLib.forms
{
    /// <summary>
    /// Просмотр html (файл или текст) в окне; кнопка открывает его во внешнем браузере.
    /// </summary>
    public class FormShowHtml : Form
    {
        string fileName;
        /// <summary>
        /// Set by the button click and read by showHtml after the dialog closes.
        /// </summary>
        bool openedInBrowser;

        FormShowHtml(string fileName, string title)
        {
            this.fileName = fileName;
            Text = title;
            Width = 1000;
            Height = 750;
            StartPosition = FormStartPosition.CenterScreen;
            WebBrowser web = new WebBrowser { Dock = DockStyle.Fill };
            Button btn = new Button { Text = "Открыть в браузере", Dock = DockStyle.Top, Height = 28 };
            btn.Click += (s, e) =>
            {
                openedInBrowser = true;
                Process.Start(fileName);
            };
            Controls.Add(web);
            // The fill-docked browser is added first so that the top-docked button claims its
            // strip before the browser takes the rest.
            Controls.Add(btn);
            // Uri needs an absolute path, so a relative file name is expanded first.
            web.Navigate(new Uri(Path.GetFullPath(fileName)));
        }

        public static void showHtml(string fileOrHtml, string title)
        {
            showHtml(fileOrHtml, null, title);
        }

        /// <summary>
        /// Текст html сохраняется во временный файл. После закрытия onClose(файл, открыт ли во внешнем браузере).
        /// </summary>
        public static void showHtml(string fileOrHtml, Action<string, bool> onClose, string title)
        {
            string fn = fileOrHtml;
            // Any string that is not an existing file path is treated as markup, e.g. "<b>x</b>"
            // is saved as a random .htm in the temp folder.
            if (!File.Exists(fn))
            {
                fn = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".htm");
                File.WriteAllText(fn, fileOrHtml, Encoding.UTF8);
            }
            using (FormShowHtml f = new FormShowHtml(fn, title))
            {
                f.ShowDialog();
                // The temp file is left in place, so the callback receives its path.
                if (onClose != null) onClose(fn, f.openedInBrowser);
            }
        }
    }
}
