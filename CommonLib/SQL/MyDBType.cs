namespace CommonLib.SQL
{
    /// <summary>
    /// Вид базы. MS SQL встречается под тремя именами - это одно значение.
    /// </summary>
    public enum MyDBType
    {
        SQL_CE = 0,
        MsSql = 1,
        MSSQL = 1,
        MS_SQL = 1,
        FIREBIRD = 2
    }
}
