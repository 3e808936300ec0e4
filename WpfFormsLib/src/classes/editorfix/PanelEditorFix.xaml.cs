/*
 * User control whose new command replaces the content of gridMain with a fresh ContainerFix 200
 * units high, discarding whatever was shown before.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.classes.editorfix
{
    /// <summary>
    /// Логика взаимодействия для PanelEditorFix.xaml
    /// </summary>
    public partial class PanelEditorFix : UserControl
    {
        public PanelEditorFix()
        {
            InitializeComponent();
        }

        private void new_Click(object sender, RoutedEventArgs e)
        {
            newDoc();
        }

        public void newDoc()
        {
            ContainerFix c = new ContainerFix();
            c.Height = 200;
            gridMain.Child = c;
        }
    }
}
