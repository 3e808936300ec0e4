/*
 * Subclass of CourierAbonentNP whose only own behaviour is its display text; both constructors
 * simply forward to the base.
 */
using Courier.NET.DB;
using System.Data.Common;

namespace CourierNETLib.DB
{
    public class CourierAbonentDoveritel : CourierAbonentNP
    {
        public CourierAbonentDoveritel() : base()
        {
        }
        public CourierAbonentDoveritel(DbConnection connection) : base(connection)
        {
        }

        public override string ToString()
        {
            string kpp = getExtProperty("КПП");
            if (!string.IsNullOrEmpty(kpp))
            {
                // The leading space is built in here, so with Name "X", code "123" and property
                // "45" the result is "X (ИНН 123 КПП 45)".
                kpp = " КПП " + kpp;
            }
            return Name + " (ИНН " + code + kpp + ")";
        }

    }
}
