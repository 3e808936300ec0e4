using System;

namespace MelveLin.util
{
    /// <summary>
    /// Штатное прерывание действия с сообщением пользователю; Level - уровень сообщения (INFO, WARN, ERROR),
    /// по которому оно показывается как информация, предупреждение или ошибка, а не как сбой программы.
    /// </summary>
    /// <summary>Уровни сообщения RegularExceptionWithMessage (значение Level - имя уровня).</summary>
    public enum RegularExceptionSeverityLevel { INFO, WARN, ERROR }

    public class RegularExceptionWithMessage : Exception
    {
        public string Level { get; private set; }

        public RegularExceptionWithMessage(string message, string level) : base(message)
        {
            Level = level;
        }
    }
}
