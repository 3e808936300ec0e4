namespace CommonLib
{
    /// <summary>
    /// Значение, найденное проверкой схематрона (элемент listErrors).
    /// </summary>
    public class ElementValue
    {
        public string Text { get; set; }
        public string CalcedValue { get; set; }
    }

    /// <summary>
    /// Ссылка на узел, найденная проверкой схематрона (элемент listErrors).
    /// </summary>
    public class ElementLink
    {
        public string Link { get; set; }
        public object LinkFounded { get; set; }
    }
}
