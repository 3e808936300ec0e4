// Stand-in for Microsoft.WindowsAPICodePack's CommonOpenFileDialog (outside library, not served): the folder picker
// and file picker the WPF programs call, shown through the WinForms FolderBrowserDialog / OpenFileDialog.
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult { None = 0, Ok = 1, Cancel = 2 }

    public class CommonOpenFileDialog
    {
        public string Title { get; set; }
        public string InitialDirectory { get; set; }
        public bool IsFolderPicker { get; set; }
        /// <summary>
        /// Null until a choice is made in this stub, while the library's FileName throws
        /// InvalidOperationException when no file has been chosen.
        /// </summary>
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            if (IsFolderPicker)
            {
                using (var dlg = new FolderBrowserDialog { Description = Title, SelectedPath = InitialDirectory ?? "" })
                {
                    if (dlg.ShowDialog() != DialogResult.OK) return CommonFileDialogResult.Cancel;
                    FileName = dlg.SelectedPath;
                }
            }
            else
            {
                using (var dlg = new OpenFileDialog { Title = Title, InitialDirectory = InitialDirectory ?? "" })
                {
                    if (dlg.ShowDialog() != DialogResult.OK) return CommonFileDialogResult.Cancel;
                    FileName = dlg.FileName;
                }
            }
            return CommonFileDialogResult.Ok;
        }
    }
}
