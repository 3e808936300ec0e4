/*
 * Applies the same two-code addition to the v508 importer's getKodListOperList result by calling
 * Importer_10_выст_512.addKodes_512, so both importers' lists gain identical codes.
 */
using System.Collections.Generic;

namespace csv_parser_lib.classes.v512
{
    public class Importer_11_плч_512 : v508.Importer_11_полученных_508
    {
        public Importer_11_плч_512(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
        }

        protected override List<string> getKodListOperList()
        {
            List<string> result = base.getKodListOperList();
            Importer_10_выст_512.addKodes_512(result);
            return result;
        }
    }
}
