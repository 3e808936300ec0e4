/*
 * Opens a dialog that takes a folder path, an index and a column name, runs RefRipper.getData on
 * them, and shows the trimmed result with its count. Errors, including a non-numeric index, are
 * shown as text in the result box instead of being thrown. The My* properties give the caller the
 * trimmed inputs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WpfFormsEditor.classes;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// получение данные для поля reflink1 c  редактора из папки альбома
    /// </summary>
    public partial class WinGenerateRefFromPfrAlbum : Window
    {
        public WinGenerateRefFromPfrAlbum()
        {
            InitializeComponent();
        }

        public void init(string dir, string ind, string col)
        {

            tbRefPath.Text = dir;
            // A blank index is shown as "0" so that generate_Click always has a number to parse.
            tbIndexIfRef.Text = string.IsNullOrWhiteSpace(ind) ? "0" : ind;
            tbColName.Text = col;
            
        }

        private void generate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var path = tbRefPath.Text;

                RefRipper r = new RefRipper(path);
                int count;
                var s1 = r.getData(int.Parse(tbIndexIfRef.Text.Trim()), tbColName.Text.Trim(), out count);

                label3.Text = string.Format("Колич: {0}", count);

                tbResult.Text = s1.Trim();
            }
            catch (Exception ex)
            {
                tbResult.Text = ex.ToString();
            }
        }

        public string MyPath { get { return tbRefPath.Text.Trim(); } }
        public string MyInd { get { return tbIndexIfRef.Text.Trim(); } }
        public string MyCol { get { return tbColName.Text.Trim(); } }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            tbRefPath.Text = Clipboard.GetText();
        }
    }
}
