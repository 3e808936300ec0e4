namespace CommonLib.util.check
{
    /// <summary>
    /// Поле ввода с проверкой значения (ИНН, КПП ...), которое хранит значение строкой.
    /// </summary>
    public interface ICheckPlugin
    {
        void setValue(string s);
        string getValue();
    }
}
