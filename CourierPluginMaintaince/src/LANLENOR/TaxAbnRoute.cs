/*
 * Holds a tax code, an email, a KPP and a blocked flag; the constructor sets all four, and private
 * setters keep them fixed afterwards.
 */
using MelveLin.util;
using System.Data.SqlClient;

namespace CourierPluginMaintaince.LANLENOR
{
    public class TaxAbnRoute
    {
        public string TaxCode { get; private set; }
        public string TaxEmail { get; private set; }
        public string KPP { get; private set; }
        public bool Blocked { get; private set; }

        public TaxAbnRoute(string taxcode, string taxEmail, string kpp, bool blocked)
        {
            TaxCode = taxcode;
            TaxEmail = taxEmail;
            KPP = kpp;
            Blocked = blocked;
        }

    } // Tax Abn Route
}
