using System.Windows.Forms;

namespace csv_parser_lib.classes
{
    /// <summary>
    /// Все, что надо, чтоб проверять пару текстбокс-границы того, правильные ли в нем данные
    /// </summary>
    public class ErrorItem
    {
        /// <summary>
        /// проверяет текстбокс на то, соблюдает ли он границы , указанные в этом объекте (и digitsOnly - только цифры или нет)
        /// </summary>
        /// <param name="tb"></param>
        /// <returns></returns>
        public string check(TextBox tb)
        {
            // The checks run in order and the first failing rule's message is returned. A null
            // return means the text passed.
            if (digitsOnly)
                if (!NdsImporterGeneric.IsDigitString(tb.Text))
                    return "должны быть только цифры";
            // lenReqire 0 turns the exact-length check off.
            if (lenReqire != 0)
                if (tb.Text.Length != lenReqire)
                    return "должно быть символов: " + lenReqire;
            if (isInn)
            {
                // A tax ID must be 10 or 12 digits. For example, "1234567890" passes and "12345"
                // fails.
                bool b = tb.Text.Length == 10 || tb.Text.Length == 12;
                if (!b)
                    return "должно быть 10 или 12 знаков";
                if (!NdsImporterGeneric.IsDigitString(tb.Text))
                    return "должны быть только цифры";
            }

            return null;
        }
        /// <summary>
        /// как называется это поле по бухгалтерски-пользовательски
        /// </summary>
        public string descr
        {
            get; set;
        }
        /// <summary>
        /// только цифры ли это там
        /// </summary>
        public bool digitsOnly
        {
            get; set;
        }
        
        /// <summary>
        /// проверяет его на то - как инн ИП и ООО
        /// </summary>
        public bool isInn
        {
            get; set;
        }

        /// <summary>
        /// требуемая длина (0 - не проверяется)
        /// </summary>
        public int lenReqire
        {
            get; set;
        }

    }
}
