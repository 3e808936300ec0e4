using System.Data.Common;

namespace CommonLib.SQL
{
    /// <summary>
    /// Разбор строки соединения.
    /// </summary>
    public class ConnHelper
    {
        DbConnectionStringBuilder b = new DbConnectionStringBuilder();

        public ConnHelper(string conn)
        {
            b.ConnectionString = conn;
        }

        /// <summary>
        /// Сервер (Data Source или Server); нет - пустая строка.
        /// </summary>
        public string DataSource
        {
            get
            {
                foreach (string k in new[] { "data source", "server", "datasource", "address" })
                {
                    object v;
                    if (b.TryGetValue(k, out v)) return v.ToString();
                }
                return "";
            }
        }
    }
}
