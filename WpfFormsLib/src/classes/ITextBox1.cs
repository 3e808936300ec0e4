using System.Windows.Controls;

namespace WpfFormsLib.classes
{
    /// <summary>
    /// Интерфейс для табличного выбора или 100 вводов в одном строковом выбираемом
    /// </summary>
    public interface ITextBox1
    {
        /// <summary>
        /// Reference text and description for a tabular choice.
        /// </summary>
        string RefText { get; set; }
        string Descr { get; set; }
        string getText();
    }
}
