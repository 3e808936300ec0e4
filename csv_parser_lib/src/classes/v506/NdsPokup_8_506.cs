/*
 * Purchase book subclass that inherits everything from NdsImporterKnigaPokup_505 except its
 * allowed operation codes. These are the same codes as that class's list plus 45, and the public
 * static list is shared with NdsPokupDop_81_506.
 */
using csv_parser_lib.classes.v505;
using System.Collections.Generic;

namespace csv_parser_lib.classes.v506
{
    public class NdsPokup_8_506 : NdsImporterKnigaPokup_505
    {
        public NdsPokup_8_506(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
        }

        public static List<string> getKodListOper_Pokup8_506()
        {
            return new List<string>("01,02,06,13,15,16,17,18,19,20,22,23,24,25,26,27,28,32,34,36,41,42,43,44,45".Split(','));
        }

        protected override List<string> getKodListOperList()
        {
            return getKodListOper_Pokup8_506();
        }
    }
}
