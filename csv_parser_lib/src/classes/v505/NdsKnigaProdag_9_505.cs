/*
 * Sales book subclass that only replaces the allowed operation-code list. Its public static list
 * is also used by NdsDoplistProdag_91_505 and NdsDoplistProdag_91_506.
 */
using System.Collections.Generic;

namespace csv_parser_lib.classes.v505
{
    public class NdsKnigaProdag_9_505 : NdsKnigaProdag_9
    {
        public NdsKnigaProdag_9_505(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
        }

        public static List<string> getKodListOper505()
        {
            return new List<string>("01,02,06,10,13,14,15,18,21,26,27,28,29,30,31,33,34,35,37,38,39,40,41,42,43,44".Split(','));
        }
        protected override List<string> getKodListOperList()
        {
            return getKodListOper505();
        }
    }
}
