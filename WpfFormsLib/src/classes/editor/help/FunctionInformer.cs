namespace WpfFormsLib.classes.editor.help
{
    /// <summary>
    /// класс поддерживает коллекцию функций и описаний к ним, доступных пользователю в разных ситуациях
    /// </summary>
    public class FunctionInformer
    {
        /// <summary>
        /// One entry: the section, the function name and its description.
        /// </summary>
        public string razdel { get; set; }
        public string funcName { get; set; }
        public string descr { get; set; }
    }
}
