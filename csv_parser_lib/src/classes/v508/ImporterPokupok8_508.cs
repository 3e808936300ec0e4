/*
 * Adapts the inherited purchase-book importer to the 508 column layout: it drops the header at
 * position 19, appends the four customs-declaration columns at the end, and moves two value
 * indices one column left. The registration-number block and the operation-code list come from
 * shared 508 helpers.
 */
using System.Collections.Generic;
using System.Xml;

namespace csv_parser_lib.classes.v508
{

    public class ImporterPokupok8_508 : v505.NdsImporterKnigaPokup_505
    {
        public ImporterPokupok8_508(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
            // The header list loses one column, so these two value indices move one column left to
            // keep reading the same data.
            iStoimPokup--;
            iSumNds--;
            listHeaders.RemoveAt(19);
            ImporterProdag9_508.addHeadersForTD_2021(listHeaders);

        }

        protected override int getCurrencyIndex()
        {
            return 19;
        }

        protected override void writeRegNomTd(XmlTextWriter w, string[] sarr)
        {
            ImporterProdag9_508.writeRegNomBlock_508(this, w, sarr);
        }

        /// <summary>
        /// Splitting on commas yields 25 codes, and each call builds a new list.
        /// </summary>
        public static List<string> getKodListOper508покуп8()
        {
            return new List<string>("01,02,06,13,15,16,17,18,19,20,22,23,24,25,26,27,28,32,34,36,41,42,43,44,45".Split(','));
        }
        protected override List<string> getKodListOperList() {
            return getKodListOper508покуп8();
        }
    }
}
