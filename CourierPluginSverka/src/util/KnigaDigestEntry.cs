/*
 * Holds one invoice's summary figures; a default instance has a null SFNum, which makes the
 * comparer's messages leave out the invoice description.
 */
using System;
using System.Collections.Generic;

namespace CourierPluginSverka.util
{
    public struct KnigaDigestEntry
    {
        public string INN;

        public string KPP;

        public string SFNum;

        public DateTime SFDate;

        public int Count;

        public decimal Sum;

        public decimal Sum0;

        public decimal Sum10;

        public decimal Sum18;

        public decimal NDS;

        public DateTime MinDate;

        public DateTime MaxDate;

        public List<String> OperationCodes;
    }
}
