/*
 * Received-invoice journal subclass that writes nothing in dataPoluch and checks operation codes
 * against the same list as Nds10Выставленных_505, taken from that class's static method.
 */
using System.Collections.Generic;
using System.Xml;

namespace csv_parser_lib.classes.v505
{
    public class Nds11Полученных_505 : Nds11Полученных
    {
        public Nds11Полученных_505(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
        }

        protected override void dataPoluch(XmlTextWriter w, string s)
        {
        }

        protected override List<string> getKodListOperList()
        {
            return Nds10Выставленных_505.getKodListOper505();
        }
    }
}
