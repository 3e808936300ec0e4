namespace CommonLib.util.eval
{
    /// <summary>
    /// Функция расчета форм Росстата (находится по типу, вызывается по имени класса).
    /// </summary>
    public interface IFunc
    {
        object getVal(object o);
    }
}
