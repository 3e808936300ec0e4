using System.Data.Common;
using Courier.NET.DB;

namespace MelveLin.DB
{
    /// <summary>
    /// Строка произвольного запроса (select) в виде словаря полей dbFields.
    /// </summary>
    public class GenericDBRecord : AGenericDBRecord
    {
        public override string getTableName() { return ""; }
        public override string getPKName() { return ""; }
    }
}
