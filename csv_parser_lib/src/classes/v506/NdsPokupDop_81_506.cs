/*
 * Purchase additional-sheet subclass that keeps all NdsDoplistPokupok_81_505 behaviour and only
 * swaps in the operation-code list of NdsPokup_8_506.
 */
using csv_parser_lib.classes.v505;
using System.Collections.Generic;

namespace csv_parser_lib.classes.v506
{
    public class NdsPokupDop_81_506 : NdsDoplistPokupok_81_505
    {
        public NdsPokupDop_81_506(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
        }

        protected override List<string> getKodListOperList()
        {
            return NdsPokup_8_506.getKodListOper_Pokup8_506();
        }
    }
}
