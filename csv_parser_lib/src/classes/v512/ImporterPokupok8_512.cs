/*
 * Imports the 8 purchase-book sheet in the 512 layout, adding the number and date of an invoice
 * issued against an earlier prepayment to the 508 importer. The constructor moves the amount and
 * party column indices and inserts the two new headers at 12 and 13. writeIn512 then writes those
 * columns as a СвЧастСчФ element. The static methods supply the column layout and operation codes,
 * and ImporterPokupok81_512 calls them too, so a change here affects both sheets.
 */
using System.Collections.Generic;
using System.Xml;
using csv_parser_lib.classes.v505;
using csv_parser_lib.classes.v508;

namespace csv_parser_lib.classes.v512
{
    public class ImporterPokupok8_512 : ImporterPokupok8_508
    {
        public const string HDR_512_NOMER = "Номер счета-фактуры при отгрузке в счет ранее полученной оплаты (частичной оплаты)";
        public const string HDR_512_DATE = "Дата счета-фактуры при отгрузке в счет ранее полученной оплаты (частичной оплаты)";
        public const int CURRENCY_INDEX_21 = 21;

        public ImporterPokupok8_512(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
            iStoimPokup = 22;
            iSumNds = 23;

            DATA_UCHTOV = 14;
            PROD_INN = 16;
            PROD_KPP = 17;
            POSR_INN = 19;
            POSR_KPP = 20;

            // Inserting at 12 before 13 puts the number header at 12 and the date at 13, shifting
            // every later header by two.
            listHeaders.Insert(12, HDR_512_NOMER);
            listHeaders.Insert(13, HDR_512_DATE);
        }



        /// <summary>
        /// Both amount-column indices are passed twice, once as text and once as numbers.
        /// </summary>
        protected override string getRequiredErrors(string[] sarr)
        {
            return NdsDoplistPokupok_81_505.getBlankColumns(sarr, iStoimPokup.ToString(), iSumNds.ToString(), iStoimPokup, iSumNds);
        }

        protected override void writeIn512(XmlTextWriter w, string[] sarr)
        {
            NomDate d12 = new NomDate(sarr, 12);
            writeNomerDataMulty(w, d12, "СвЧастСчФ", "НомЧастСчФ", "ДатаЧастСчФ");
        }

        public static List<ColumnInfo> getBreakColInfo1()
        {
            List<ColumnInfo> ret = new List<ColumnInfo>();
            ret.Add(new ColumnInfo(2, "Номер и дата СФ продавца"));
            ret.Add(new ColumnInfo(3, "Номер и дата исправления СФ"));
            ret.Add(new ColumnInfo(4, "Номер и дата корректировочного СФ"));
            ret.Add(new ColumnInfo(5, "Номер и дата исправления корректировочного СФ"));
            ret.Add(new ColumnInfo(6, "Номер и дата документа, подтверждающего уплату налога"));
            ret.Add(new ColumnInfo(7, "Номер и дата СФ при отгрузке в счет ранее полученной оплаты"));
            ret.Add(new ColumnInfo(10, "ИНН/КПП продавца"));
            ret.Add(new ColumnInfo(12, "ИНН/КПП посредника"));
            return ret;
        }

        public override List<ColumnInfo> getBreakColInfo()
        {
            return getBreakColInfo1();
        }

        public static int[] getMultyColIndices1()
        {
            return new[] {1, 10, 11, 12, 13, 14, 16, 17, 19, 20};
        }
        protected override int[] getMultyColIndices()
        {
            return getMultyColIndices1();
        }

        /// <summary>
        /// 13 is the date of the prepayment invoice inserted by the constructor, and 14 is the
        /// column DATA_UCHTOV points to.
        /// </summary>
        public static int[] getDateIndices1()
        {
            return new[]
            {
                3, 5, 7, 9, 11, 13, 14
            };
        }
        protected override int[] getDateIndices()
        {
            return getDateIndices1();
        }

        protected override int getCurrencyIndex()
        {
            return CURRENCY_INDEX_21;
        }

        /// <summary>
        /// Splits on commas into a new list of codes kept as text, so leading zeros such as in 01
        /// stay. Each call builds a fresh list.
        /// </summary>
        public static List<string> getKodListOper512()
        {
            var str = "01,02,06,13,15,16,17,18,19,20,22,23,24,25,26,27,28,32,34,36,41,42,43,44,45,46,54,55,57,58,59,60,61";
            return new List<string>(str.Split(','));
        }

        protected override List<string> getKodListOperList()
        {
            return getKodListOper512();
        }
    }
}
