/*
 * Sent-invoice journal subclass that replaces the intermediary attribute name with СвСчФОтПрод,
 * writes nothing in dataVyst and supplies its own allowed operation codes. The public static code
 * list is also used by Nds11Полученных_505.
 */
using System.Collections.Generic;
using System.Xml;

namespace csv_parser_lib.classes.v505
{
    public class Nds10Выставленных_505 : Nds10Выставленных
    {

        protected override string AtribNameSvPosred => "СвСчФОтПрод";

        public Nds10Выставленных_505(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
        }

        /// <summary>
        /// Empty override, so this form version emits nothing for this step of the base writer.
        /// </summary>
        protected override void dataVyst(XmlTextWriter w, string s)
        {
        }

        public static List<string> getKodListOper505()
        {
            return new List<string>("01,02,13,15,18,19,20,27,28,29,30,33,34,37,38,39,40".Split(','));
        }
        protected override List<string> getKodListOperList()
        {
            return getKodListOper505();
        }
    }
}
