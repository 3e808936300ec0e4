/*
 * Applies the purchase 508 layout to the additional-sheet importer: one header removed, four
 * customs-declaration columns appended, and two value indices shifted left. It reuses the
 * purchase-book operation codes and the shared registration-number writer.
 */
using System.Collections.Generic;
using System.Xml;

namespace csv_parser_lib.classes.v508
{

    public class ImporterPokupokDoplist81_508 : v505.NdsDoplistPokupok_81_505
    {
        public ImporterPokupokDoplist81_508(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
            iStoimPokup--;
            iSumNds--;
            listHeaders.RemoveAt(19);
            ImporterProdag9_508.addHeadersForTD_2021(listHeaders);
        }
        protected override string getRequiredErrors(string[] sarr) {
            
            // The required-field check covers only the two value columns, read at their shifted
            // indices and reported as "14" and "15".
            return getBlankColumns(sarr, "14", "15",iStoimPokup, iSumNds);
        }
        protected override int getCurrencyIndex()
        {
            return 19;
        }
        protected override void writeRegNomTd(XmlTextWriter w, string[] sarr)
        {
            ImporterProdag9_508.writeRegNomBlock_508(this, w, sarr);
        }
        protected override List<string> getKodListOperList()
        {
            // Reuses the purchase-book code list, so both purchase importers accept the same 25
            // operation codes.
            return ImporterPokupok8_508.getKodListOper508покуп8();
        }
    }
}
