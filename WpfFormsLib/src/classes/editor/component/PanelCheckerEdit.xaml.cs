/*
 * Edits one checker string of the current grid: each text change is stored at index x of
 * editor.currGrid.checkers and marks the editor modified.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace WpfFormsLib.classes.editor.component
{
    public partial class PanelCheckerEdit : UserControl
    {
        int x;
        EditorPanel2018 editor;
        public const string CODE_INNER_STUB="!CODE_INNER @11111 /*==!WARN!==*/";

        /// <summary>
        /// True until the constructor ends, so filling tb1 with the initial text neither writes
        /// back nor marks the document modified.
        /// </summary>
        private bool isConstructor = true;

        public PanelCheckerEdit(string s, int x1,EditorPanel2018 ed1)
        {
            InitializeComponent();
            this.editor = ed1;
            tb1.Text = s;
            Tag = x1;
            x = x1;
            isConstructor = false;
        }

        private void t_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (isConstructor) return;
            this.editor.currGrid.checkers[x] = tb1.Text;
            this.editor.setMody(true);
        }

        private void insertCodeInnerStub_Click(object sender, RoutedEventArgs e)
        {
            tb1.Text=CODE_INNER_STUB;
        }

        private void bigEdit_Click(object sender, RoutedEventArgs e)
        {
            editor.editGridJSChecker(tb1);
        }

        /// <summary>
        /// Pressing into the text box makes this control the target of the editor's delete-checker
        /// button and enables that button.
        /// </summary>
        private void tb1_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            editor.buttDeleteGridChecker.Tag = this;
            editor.buttDeleteGridChecker.IsEnabled = true;
        }
    }
}
