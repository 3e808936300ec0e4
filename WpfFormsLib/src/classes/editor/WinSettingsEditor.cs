/*
 * A modal dialog that shows the editor's document settings as labelled text boxes and one check
 * box, in the order the constructor adds them. OK sets DialogResult to true. The caller then reads
 * the public properties, which return the current text of the boxes. The dialog does not validate
 * anything, so numeric settings come back as raw strings.
 */
using System.Windows;
using System.Windows.Controls;
using CommonWpfLib.components;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// The settings of the form document (tree width, direction number, processor, print template,
    /// namespaces, encoding, file name rule, INN path, title): one text box each, filled from the
    /// editor; OK hands the values back through the properties.
    /// </summary>
    public class WinSettingsEditor : Window
    {
        StackPanel stack = new StackPanel { Margin = new Thickness(5) };
        TextBox tbTreeWidth, tbDirNumber, tbProcview, tbSaxon, tbXmlns, tbXmlns2, tbEncoding, tbFileMask, tbFileName, tbPrefix, tbPathinn, tbTitle;
        CheckBox cbNbo = new CheckBox { Content = "НБО (запрашивать код обособленного подразделения)" };

        public WinSettingsEditor(EditorPanel2018 e)
        {
            Title = "Настройки документа";
            Width = 600; SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Each add call appends a label and then its box to the stack, so this order is the
            // order on screen.
            tbTreeWidth = add("Ширина дерева разделов", e.treeWidth);
            tbDirNumber = add("Номер направления (0 - ФНС)", e.dirNumber);
            tbProcview = add("Процессор для редактора (procview)", e.procview);
            tbSaxon = add("Файл печатной формы (saxonfilename)", e.saxonfilename);
            tbXmlns = add("Пространство имен (targetns)", e.xmlns);
            tbXmlns2 = add("Пространство имен 2 (targetns2)", e.xmlns2);
            tbEncoding = add("Кодировка", e.encoding);
            tbFileMask = add("Маска имени файла", e.fileMask);
            tbFileName = add("Имя файла", e.fileName);
            tbPrefix = add("Префикс", e.prefix);
            tbPathinn = add("Путь к ИНН (pathinn)", e.pathinn);
            tbTitle = add("Заголовок для онлайн-формы", e.titleForOnline);
            cbNbo.IsChecked = e.nbo;
            stack.Children.Add(cbNbo);
            var ok = new PanelOkCancel();
            // Setting DialogResult closes a window opened with ShowDialog and makes ShowDialog
            // return true.
            ok.OnOkClick += o => DialogResult = true;
            stack.Children.Add(ok);
            Content = stack;
        }

        TextBox add(string title, string value)
        {
            stack.Children.Add(new TextBlock { Text = title });
            // A null setting shows as an empty box and comes back as an empty string, not null.
            var tb = new TextBox { Text = value ?? "" };
            stack.Children.Add(tb);
            return tb;
        }

        /// <summary>
        /// These properties read the boxes live, so they hold the edited text even after a cancel;
        /// the caller must check DialogResult before using them.
        /// </summary>
        public string TreeWidth { get { return tbTreeWidth.Text; } }
        public bool Nbo { get { return cbNbo.IsChecked == true; } }
        public string DirNumber { get { return tbDirNumber.Text; } }
        public string Procview { get { return tbProcview.Text; } }
        public string Saxonfilename { get { return tbSaxon.Text; } }
        public string xmlns { get { return tbXmlns.Text; } }
        public string xmlns2 { get { return tbXmlns2.Text; } }
        public string Encoding { get { return tbEncoding.Text; } }
        public string fileMask { get { return tbFileMask.Text; } }
        public string fileName { get { return tbFileName.Text; } }
        public string prefix { get { return tbPrefix.Text; } }
        public string pathinn { get { return tbPathinn.Text; } }
        public string titleForOnline { get { return tbTitle.Text; } }
    }
}
