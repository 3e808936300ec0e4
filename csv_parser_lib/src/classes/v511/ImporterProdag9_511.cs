/*
 * Extends the 508 sales-book importer with tax-rate columns for 7% and 5%. The constructor inserts
 * their headers and moves every rate column index to its new position. Each row's values at those
 * indices are written as attributes and added to running totals, which writeRootAttribs then puts
 * on the root element. initSumms has to run before the rows so the four new totals start from
 * zero. The computed and the read twelve-value arrays list their values in the same order.
 */
using csv_parser_lib.classes.itogo;
using csv_parser_lib.classes.v508;
using System.Collections.Generic;
using System.Xml;

namespace csv_parser_lib.classes.v511
{
    public class ImporterProdag9_511 : ImporterProdag9_508
    {
        /// <summary>
        /// The headers are inserted first, and the indices 22 to 33 set below assume the list after
        /// the four inserts, with the new 7% and 5% columns at 25, 26, 31 and 32.
        /// </summary>
        public ImporterProdag9_511(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
            addHeadersFor7and5_Prod_511(listHeaders);

            i20 = 22;
            i18 = 23;
            i10 = 24;
            i7 = 25;
            i5 = 26;
            i0 = 27;

            i20a = 28;
            i18a = 29;
            i10a = 30;
            i7a = 31;
            i5a = 32;
            iOsv = 33;
        }
        protected int i7;
        protected int i5;


        protected int i7a;
        protected int i5a;

        /// <summary>
        /// Running totals for the two new rates: initSumms zeroes them and calcLocalMore adds each
        /// row's values.
        /// </summary>
        protected double stoimProd7;
        protected double stoimProd5;
        protected double sumNds7;
        protected double sumNds5;

        protected override void writeMainAtribs(XmlTextWriter w, string[] sarr)
        {
            base.writeMainAtribs(w, sarr);
            writeIfExists(w, "СтоимПродСФ7", sarr[i7]);
            writeIfExists(w, "СтоимПродСФ5", sarr[i5]);
            writeIfExists(w, "СумНДССФ7", sarr[i7a]);
            writeIfExists(w, "СумНДССФ5", sarr[i5a]);
        }

        protected override double[] getItogoCalcedArray()
        {
            // The order matches readItigoLocal position for position: index 3 is the 7% base in
            // both, and the last entry pairs itogo with the exempt column.
            double[] coll =
            {
                stoimProd20,
                stoimProd18,
                stoimProd10,
                stoimProd7,
                stoimProd5,
                stoimProd0,

                sumNds20,
                sumNds18,
                sumNds10,
                sumNds7,
                sumNds5,
                this.itogo
            };
            return coll;
        }


        protected override void readItigoLocal(string[] sarr)
        {
            itogoFromTable = new[]
            {
                sarr[i20],
                sarr[i18],
                sarr[i10],
                sarr[i7],
                sarr[i5],
                sarr[i0],

                sarr[i20a],
                sarr[i18a],
                sarr[i10a],
                sarr[i7a],
                sarr[i5a],
                sarr[iOsv],
            };
        }

        /// <summary>
        /// The inserts go in ascending order, so each index is the header's final position.
        /// Inserting at 25 and then at 26 leaves the 7% header at 25. The VAT headers go in after
        /// those shifts. List.Insert throws ArgumentOutOfRangeException if the list has fewer than
        /// 25 entries.
        /// </summary>
        public static void addHeadersFor7and5_Prod_511(List<string> listHeaders)
        {
            listHeaders.Insert(25, "Стоимость продаж, облагаемых налогом, по СФ, по ставке 7%");
            listHeaders.Insert(26, "Стоимость продаж, облагаемых налогом, по СФ, по ставке 5%");

            listHeaders.Insert(31, "Сумма НДС по СФ по ставке 7%");
            listHeaders.Insert(32, "Сумма НДС по СФ по ставке 5%");
        }

        protected override void initSumms()
        {
            base.initSumms();
            this.stoimProd7 = this.stoimProd5 = this.sumNds7 = this.sumNds5 = 0;
        }

        /// <summary>
        /// The base adds the older rates first, and this adds the four new columns to their own
        /// totals.
        /// </summary>
        protected override void calcLocalMore(string[] sarr)
        {
            base.calcLocalMore(sarr);
            stoimProd7 = stoimProd7 + getDoubleOrZero(sarr[i7]);

            stoimProd5 = stoimProd5 + getDoubleOrZero(sarr[i5]);

            sumNds7 = sumNds7 + getDoubleOrZero(sarr[i7a]);

            sumNds5 = sumNds5 + getDoubleOrZero(sarr[i5a]);

        }


        protected override void writeRootAttribs(XmlTextWriter w)
        {
            base.writeRootAttribs(w);
            writeDoubleAttributeIfLegitimeValue(w, "СтПродБезНДС7", stoimProd7);
            writeDoubleAttributeIfLegitimeValue(w, "СтПродБезНДС5", stoimProd5);

            writeDoubleAttributeIfLegitimeValue(w, "СумНДСВсКПр7", sumNds7);
            writeDoubleAttributeIfLegitimeValue(w, "СумНДСВсКПр5", sumNds5);
        }

        protected override MyItogo getMyItigo()
        {
            return new MyItogo511();
        }

    }
}
