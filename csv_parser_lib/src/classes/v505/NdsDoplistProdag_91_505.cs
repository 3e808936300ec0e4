/*
 * Sales additional-sheet subclass whose only change is taking its allowed operation codes from
 * NdsKnigaProdag_9_505.
 */
using System.Collections.Generic;

namespace csv_parser_lib.classes.v505
{
    public class NdsDoplistProdag_91_505 : NdsDoplistProdag_91
    {
        public NdsDoplistProdag_91_505(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
        }

        protected override List<string> getKodListOperList()
        {
            return NdsKnigaProdag_9_505.getKodListOper505();
        }
    }
}
