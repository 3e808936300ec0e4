using System;

namespace csv_parser_lib.classes
{
    /// <summary>
    /// Чтобы можно было пытаться исправить разделители
    /// </summary>
    public class ExceptionWrongDividers : Exception
    {
        /// <summary>
        /// This is thrown so the caller can catch it separately and retry with other dividers.
        /// </summary>
        public ExceptionWrongDividers(string s)
            : base(s)
        {
        }
    }
}
