namespace CommonWpfLib.XSD
{
    /// <summary>
    /// Базовый тип ограничения. Один тип встречается под несколькими именами - это одно значение.
    /// </summary>
    public enum XsdBaseTypes
    {
        str = 0,
        @string = str,
        String = str,
        xsdString = str,
        int1 = 1,
        @int = int1,
        Integer = int1,
        dec = 2,
        nonNegativeInteger = 3,
        nonNegativeDecimal = 4
    }
}
