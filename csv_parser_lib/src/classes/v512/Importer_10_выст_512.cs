/*
 * Extends the v508 importer so getKodListOperList returns the base list with "56" and "57"
 * appended; addKodes_512 is public static so another importer can reuse it.
 */
using System.Collections.Generic;

namespace csv_parser_lib.classes.v512
{
    public class Importer_10_выст_512 : v508.Importer_10_выставленных_508
    {
        public Importer_10_выст_512(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
        }

        public static void addKodes_512(List<string> list)
        {
            // Mutates the caller's list in place and does not check whether these codes are
            // already present.
            list.Add("56");
            list.Add("57");
        }

        protected override List<string> getKodListOperList()
        {
            List<string> result = base.getKodListOperList();
            addKodes_512(result);
            return result;
        }
    }
}
