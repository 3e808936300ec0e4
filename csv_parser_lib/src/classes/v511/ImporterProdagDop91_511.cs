/*
 * Extends the 508 sales additional sheet with the 7% and 5% rate columns. They are added to
 * per-row attributes, running totals, the Итого comparison arrays and the root attributes. Totals
 * build up through calcLocalMore. initSumms zeroes them, runs calcLocal on the first Итого segment
 * and keeps a copy of the results. writeRootAttribs writes both the copies and the running totals.
 */
using csv_parser_lib.classes.itogo;
using csv_parser_lib.classes.v508;
using System.Collections.Generic;

namespace csv_parser_lib.classes.v511
{
    public class ImporterProdagDop91_511 : ImporterProdagDop91_508
    {
        /// <summary>
        /// Column indices of the 7% and 5% sale values and their VAT amounts.
        /// </summary>
        protected int i7, i5, i7a, i5a;
        /// <summary>
        /// Running totals that calcLocalMore adds to.
        /// </summary>
        protected double stoimProd7, stoimProd5;
        protected double sumNds7, sumNds5;
        /// <summary>
        /// Copies of the totals taken in initSumms; writeRootAttribs writes them as the КПр
        /// attributes.
        /// </summary>
        private double stoimProd7_, stoimProd5_;
        private double sumNds7_, sumNds5_;

        public ImporterProdagDop91_511(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
            ImporterProdag9_511.addHeadersFor7and5_Prod_511(listHeaders);
            // The four new columns take positions 25, 26, 31 and 32, so 0%, the VAT totals and
            // iOsv move to make room.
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

        protected override void writeMainAtribs(System.Xml.XmlTextWriter w, string[] sarr)
        {
            base.writeMainAtribs(w, sarr);
            writeIfExists(w, "СтоимПродСФ7", sarr[i7]);
            writeIfExists(w, "СтоимПродСФ5", sarr[i5]);
            writeIfExists(w, "СумНДССФ7", sarr[i7a]);
            writeIfExists(w, "СумНДССФ5", sarr[i5a]);
        }

        /// <summary>
        /// The order must match readItigoLocal element by element, with 7% and 5% placed after 10%
        /// in both the value group and the VAT group.
        /// </summary>
        protected override double[] getItogoCalcedArray()
        {
            double[] a = new double[] { stoimProd20, stoimProd18, stoimProd10, stoimProd7, stoimProd5, stoimProd0,
                                        sumNds20, sumNds18, sumNds10, sumNds7,sumNds5 , itogo};

            return a;
        }

        protected override void readItigoLocal(string[] sarr)
        {
            itogoFromTable = new string[] { sarr[i20], sarr[i18], sarr[i10], sarr[i7],sarr[i5], sarr[i0],
                                            sarr[i20a], sarr[i18a], sarr[i10a],sarr[i7a],sarr[i5a], sarr[iOsv] };
        }


        public static void addHeadersFor7and5_Prod_511(List<string> listHeaders)
        {
            // After the first two inserts the later headers have shifted, so 31 and 32 are
            // positions in the already expanded list.
            listHeaders.Insert(25, "Стоимость продаж, облагаемых налогом, по СФ, по ставке 7%");
            listHeaders.Insert(26, "Стоимость продаж, облагаемых налогом, по СФ, по ставке 5%");
            listHeaders.Insert(31, "Сумма НДС по СФ по ставке 7%");
            listHeaders.Insert(32, "Сумма НДС по СФ по ставке 5%");
        }

        protected override void calcLocalMore(string[] sarr)
        {
            base.calcLocalMore(sarr);
            // A non-numeric cell is treated as zero through getDoubleOrZero.
            stoimProd7 +=  getDoubleOrZero(sarr[i7]);
            stoimProd5 +=  getDoubleOrZero(sarr[i5]);
            sumNds7 +=  getDoubleOrZero(sarr[i7a]);
            sumNds5 += getDoubleOrZero(sarr[i5a]);
        }

        protected override void writeRootAttribs(System.Xml.XmlTextWriter w)
        {
            base.writeRootAttribs(w);
            writeDoubleAttributeIfLegitimeValue(w, "СумНДСИтКПр7", sumNds7_);
            writeDoubleAttributeIfLegitimeValue(w, "СумНДСИтКПр5", sumNds5_);
            writeDoubleAttributeIfLegitimeValue(w, "ИтСтПродКПр7", stoimProd7_);
            writeDoubleAttributeIfLegitimeValue(w, "ИтСтПродКПр5", stoimProd5_);
            writeDoubleAttributeIfLegitimeValue(w, "СумНДСВсП1Р9_7", sumNds7);
            writeDoubleAttributeIfLegitimeValue(w, "СумНДСВсП1Р9_5", sumNds5);
        }
        protected override void initSumms()
        {
            // Throws if no Итого row was found, because the first one is the source for the copied
            // totals.
            if (listItogoSegments.Count == 0)
                throw new System.Exception("В документе не найдено строчки с исходными значениями Итого, расчет сумм невозможен!");
            // Every total is reset so that calcLocal's result reflects only the first Итого
            // segment.
            this.itogo = stoimProd20 = stoimProd18 = stoimProd10 = stoimProd7 = stoimProd5 = stoimProd0 = sumNds20 = sumNds18 = sumNds10 = sumNds7 = sumNds5 = 0;
            calcLocal(listItogoSegments[0]);

            stoimProd20_ = stoimProd20;
            stoimProd18_ = stoimProd18;
            stoimProd10_ = stoimProd10;
            stoimProd7_ = stoimProd7;
            stoimProd5_ = stoimProd5;
            stoimProd0_ = stoimProd0;
            sumNds20_ = sumNds20;
            sumNds18_ = sumNds18;
            sumNds10_ = sumNds10;
            sumNds7_ = sumNds7;
            sumNds5_ = sumNds5;
            itogo_ = this.itogo;
        }

        protected override MyItogo getMyItigo()
        {
            return new MyItogo511();
        }
    }
}
