/*
 * Imports the 8.1 supplementary purchase-book sheet in the 512 layout. It moves the amount and
 * party columns and inserts the two headers of the invoice issued against an earlier prepayment at
 * 12 and 13. It writes that number and date as a СвЧастСчФ element, and takes its column lists and
 * operation codes from ImporterPokupok8_512.
 */
using System.Collections.Generic;
using System.Xml;
using csv_parser_lib.classes.v505;
using csv_parser_lib.classes.v508;

namespace csv_parser_lib.classes.v512
{
    public class ImporterPokupok81_512 : ImporterPokupokDoplist81_508
    {
        public ImporterPokupok81_512(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
            iStoimPokup = 22;
            iSumNds = 23;

            DATA_UCHTOV = 14;
            PROD_INN = 16;
            PROD_KPP = 17;
            POSR_INN = 19;
            POSR_KPP = 20;

            // The number header goes in at 12 before the date at 13, so both end at those
            // positions and later headers move down by two.
            listHeaders.Insert(12, "Номер счета-фактуры при отгрузке в счет ранее полученной оплаты (частичной оплаты)");
            listHeaders.Insert(13, "Дата счета-фактуры при отгрузке в счет ранее полученной оплаты (частичной оплаты)");
        }



        protected override string getRequiredErrors(string[] sarr)
        {
            return NdsDoplistPokupok_81_505.getBlankColumns(sarr, iStoimPokup.ToString(), iSumNds.ToString(), iStoimPokup, iSumNds);
        }

        /// <summary>
        /// Reads the number and date starting at column 12, where the constructor placed the new
        /// headers.
        /// </summary>
        protected override void writeIn512(XmlTextWriter w, string[] sarr)
        {
            NomDate d12 = new NomDate(sarr, 12);
            writeNomerDataMulty(w, d12, "СвЧастСчФ", "НомЧастСчФ", "ДатаЧастСчФ");
        }

        public override List<ColumnInfo> getBreakColInfo()
        {
            return ImporterPokupok8_512.getBreakColInfo1();
        }

        protected override int[] getMultyColIndices()
        {
            return ImporterPokupok8_512.getMultyColIndices1();
        }

        protected override int[] getDateIndices()
        {
            return ImporterPokupok8_512.getDateIndices1();
        }

        /// <summary>
        /// Same value as ImporterPokupok8_512.CURRENCY_INDEX_21.
        /// </summary>
        protected override int getCurrencyIndex()
        {
            return 21;
        }
        protected override List<string> getKodListOperList()
        {
            return ImporterPokupok8_512.getKodListOper512();
        }
    }
}
