namespace WpfFormsLib.classes.editor
{
    // Сейчас интерфейс НЕ используется

    public interface IEditorPanel
    {
        /// <summary>
        /// Reports whether a section with the given name exists.
        /// </summary>
        bool isRazdelExists(string p);
    }
}
