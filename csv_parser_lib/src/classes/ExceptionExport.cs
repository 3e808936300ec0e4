using System;

namespace csv_parser_lib.classes
{
    /// <summary>
    /// Для того- чтоб иметь возможность вывести весь выпсок ошибок. Ее маркнул выше - и в Finally вывел наружу.. Не выводил раньше. Потому что хотел выводить в осный MessageBox
    /// </summary>
    public class ExceptionExport : Exception
    {
        /// <summary>
        /// sErr carries the collected error list and s becomes Message, so the caller can show both
        /// in one dialog.
        /// </summary>
        public ExceptionExport(string sErr, string s, string resultDir)
            : base(s)
        {
            sarr = sErr;
            resDir = resultDir;
        }

        /// <summary>
        /// Директория с результатами
        /// </summary>
        public string resDir
        {
            get; set;
        }

        /// <summary>
        /// Список ошибок
        /// </summary>
        public string sarr
        {
            get; set;
        }
    }
}
