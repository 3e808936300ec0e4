using System;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Хэндлер события Check - подтверждает или отвергает корректность введенных значений
    /// </summary>
    /// <param name="sender">Объект - источник события</param>
    /// <param name="errorMessage">Выходной параметр - текст сообщения об ошибке - false</param>
    /// <returns>Подтверждает или отвергает корректность введенных значений</returns>
    public delegate bool CheckFieldEventHandler(Object sender, out string errorMessage);
}
