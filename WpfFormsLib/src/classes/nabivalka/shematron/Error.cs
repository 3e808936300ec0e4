/*
 * Error stores one failed check: a code, a path, the selected value, the inner select expression
 * and a message text. All of them are set only in the constructor and are never changed
 * afterwards.
 */
namespace WpfFormsLib.classes.nabivalka.shematron
{
    class Error
    {
        private string code;
        private string path;
        private string value_of_select;
        private string select_inner;
        private string txt;

        public Error(string code1, string path1, string valueOfSelect1, string SelectInner1, string txt1)
        {
            code = code1;
            path = path1;
            value_of_select = valueOfSelect1;
            select_inner = SelectInner1;
            txt = txt1;
        }

        internal string getTextovka()
        {
            return "здесь будет значение поля txt";
        }
    }
}
