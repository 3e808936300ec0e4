/*
 * Imports the 9 sales book and its supplementary sheet 9.1 in the 512 layout. Both classes insert
 * the number and date of an invoice issued against an earlier prepayment at columns 19 and 20.
 * They shift the rate column indices to 24 through 35 and relabel the first two rate columns as
 * 22% and as 20% or 18%. From then on the fields named i20 and i18 hold the 22% and 20% values.
 * Each row becomes one element carrying the attributes from writeMainAtribs, followed by child
 * elements for the operation code, customs number, goods code, payment document, prepayment
 * invoice, buyer and intermediary. nameAttribs in each class renames the total attributes to match
 * the new rates.
 */
using System.Collections.Generic;
using csv_parser_lib.classes.itogo;
using csv_parser_lib.classes.v508;
using csv_parser_lib.classes.v511;
using System.Xml;

namespace csv_parser_lib.classes.v512
{
    /// <summary>
    /// Repeats the row writing of ImporterProdag9_512 because it derives from the 9.1 supplementary
    /// importer, and it reads that class's constants and static lists.
    /// </summary>
    public class ImporterProdag91_512 : ImporterProdagDop91_511
    {
        public ImporterProdag91_512(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
            // The inserts come first. The index assignments and the relabelling at 24, 25, 30 and
            // 31 below refer to positions after this two-column shift.
            listHeaders.Insert(19, "Номер счета-фактуры при отгрузке в счет ранее полученной оплаты (частичной оплаты)");
            listHeaders.Insert(20, "Дата счета-фактуры при отгрузке в счет ранее полученной оплаты (частичной оплаты)");

            i20 = 24;
            i18 = 25;
            i10 = 26;
            i7 = 27;
            i5 = 28;
            i0 = 29;

            i20a = 30;
            i18a = 31;
            i10a = 32;
            i7a = 33;
            i5a = 34;
            iOsv = 35;

            // Only these four labels change; the 7%, 5% and 0% headers keep whatever text the base
            // list had.
            listHeaders[24] = "Стоимость продаж, облагаемых налогом, по СФ, по ставке 22%";
            listHeaders[25] = "Стоимость продаж, облагаемых налогом, по СФ, по ставке 20% или 18%";

            listHeaders[30] = "Сумма НДС по СФ по ставке 22%";
            listHeaders[31] = "Сумма НДС по СФ по ставке 20% или 18%";
        }


        protected override int[] getDateIndices()
        {
            return ImporterProdag9_512.getDateIndices1();
        }

        protected override int getCurrencyIndex()
        {
            return ImporterProdag9_512.iOkv;
        }
        protected override int[] getMultyColIndices()
        {
            return ImporterProdag9_512.getMultyColIndices1();
        }

        /// <summary>
        /// Appends the prepayment-invoice entry to the list returned by the base importer.
        /// </summary>
        public override List<ColumnInfo> getBreakColInfo()
        {
            List<ColumnInfo> ret = base.getBreakColInfo();
            ret.Add(ImporterProdag9_512.getColNomDataOtgruzka());
            return ret;
        }
        /// <summary>
        /// Writes the full attribute set without calling the base method, so the attribute names
        /// follow the new rates: i20 feeds СтоимПродСФ22 and i18 feeds СтоимПродСФ20.
        /// </summary>
        protected override void writeMainAtribs(XmlTextWriter w, string[] sarr)
        {
            NomDate d1 = new NomDate(sarr, 2);
            NomDate d2 = new NomDate(sarr, 5);
            NomDate d3 = new NomDate(sarr, 7);
            NomDate d4 = new NomDate(sarr, 9);
            NdsImporterGeneric.writeAttribIfValueLegitime(w, "НомерПор", sarr[0]);
            NdsImporterGeneric.writeAttribIfValueLegitime(w, "ОКВ", sarr[ImporterProdag9_512.iOkv]);
            writeIfExists(w, "СтоимПродСФВ", sarr[ImporterProdag9_512.iStoimProdSF_V]);
            writeIfExists(w, "СтоимПродСФ", sarr[ImporterProdag9_512.iStoimProdSF]);
            writeIfExists(w, "СтоимПродСФ22", sarr[i20]);
            writeIfExists(w, "СтоимПродСФ20", sarr[i18]);
            writeIfExists(w, "СтоимПродСФ10", sarr[i10]);
            writeIfExists(w, "СтоимПродСФ0", sarr[i0]);
            writeIfExists(w, "СумНДССФ22", sarr[i20a]);
            writeIfExists(w, "СумНДССФ20", sarr[i18a]);
            writeIfExists(w, "СумНДССФ10", sarr[i10a]);
            writeIfExists(w, "СтоимПродОсв", sarr[iOsv]);

            d1.writeAttribs(w, "НомСчФПрод", "ДатаСчФПрод");
            d2.writeAttribs(w, "НомИспрСчФ", "ДатаИспрСчФ");
            d3.writeAttribs(w, "НомКСчФПрод", "ДатаКСчФПрод");
            d4.writeAttribs(w, "НомИспрКСчФ", "ДатаИспрКСчФ");

            writeIfExists(w, "СтоимПродСФ7", sarr[i7]);
            writeIfExists(w, "СтоимПродСФ5", sarr[i5]);
            writeIfExists(w, "СумНДССФ7", sarr[i7a]);
            writeIfExists(w, "СумНДССФ5", sarr[i5a]);
        }


        /// <summary>
        /// writeMainAtribs runs right after WriteStartElement and before any child element, because
        /// XmlTextWriter cannot add attributes to an element once its content has started.
        /// </summary>
        protected override void writeOneMultyTag(XmlTextWriter w, string[] sarr)
        {
            // The buyer's INN and KPP sit at 12 and 13 and the intermediary's at 15 and 16. The
            // NomDate values start at 17 for the payment document and at 19 for the prepayment
            // invoice.
            string bInn = sarr[12];
            string bKpp = sarr[13];
            string pInn = sarr[15];
            string pKpp = sarr[16];

            NomDate d5 = new NomDate(sarr, 17);
            NomDate d6 = new NomDate(sarr, 19);
            w.WriteStartElement(getMultitagName());
            writeMainAtribs(w, sarr);

            writeSimple(w, "КодВидОпер", sarr[getKodVidOperIndex()]);
            writeRegNomTD(w, sarr);
            writeSimple(w, "КодВидТовар", sarr[4]);
            writeNomerDataMulty(w, d5, "ДокПдтвОпл", "НомДокПдтвОпл", "ДатаДокПдтвОпл");
            writeNomerDataMulty(w, d6, "СвЧастСчФ", "НомЧастСчФ", "ДатаЧастСчФ");
            writeKontraIfLegitime(w, "СвПокуп", bInn, bKpp);
            writeKontraIfLegitime(w, "СвПос", pInn, pKpp);

            w.WriteEndElement();
        }

        /// <summary>
        /// Keeps the base names, then renames the rate-specific totals: the fields with 20 in their
        /// names get 22 and those with 18 get 20, matching the relabelled columns.
        /// </summary>
        protected override void nameAttribs()
        {
            base.nameAttribs();
            tagSumNds_Vsego_20 = "СумНДСВсП1Р9_22";
            tagSumNds_Vsego_18 = "СумНДСВсП1Р9_20";
            tagSumNds_Vsego_10 = "СумНДСВсП1Р9_10";

            tagStProd_Vsego_20 = "СтПродВсП1Р9_22";
            tagStProd_Vsego_18 = "СтПродВсП1Р9_20";

            tagStProd_Itogo_20 = "ИтСтПродКПр22";
            tagStProd_Itogo_18 = "ИтСтПродКПр20";
            tagSumNds_Itogo_20 = "СумНДСИтКПр22";
            tagSumNds_Itogo_18 = "СумНДСИтКПр20";
        }
        protected override List<string> getKodListOperList()
        {
            return ImporterProdag9_512.getKodListOperList_92_512();
        }

        protected override MyItogo getMyItigo()
        {
            return new MyItogo512();
        }

    }

    public class ImporterProdag9_512 : ImporterProdag9_511
    {
        /// <summary>
        /// The currency code and the two invoice amounts keep columns 21 to 23 in both classes;
        /// only the rate columns from 24 on moved.
        /// </summary>
        public const int iOkv = 21;
        public const int iStoimProdSF_V = 22;
        public const int iStoimProdSF = 23;

        public ImporterProdag9_512(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
            listHeaders.Insert(19, "Номер счета-фактуры при отгрузке в счет ранее полученной оплаты (частичной оплаты)");
            listHeaders.Insert(20, "Дата счета-фактуры при отгрузке в счет ранее полученной оплаты (частичной оплаты)");

            i20 = 24;
            i18 = 25;
            i10 = 26;
            i7 = 27;
            i5 = 28;
            i0 = 29;

            i20a = 30;
            i18a = 31;
            i10a = 32;
            i7a = 33;
            i5a = 34;
            iOsv = 35;

            listHeaders[24] = "Стоимость продаж, облагаемых налогом, по СФ, по ставке 22%";
            listHeaders[25] = "Стоимость продаж, облагаемых налогом, по СФ, по ставке 20% или 18%";

            listHeaders[30] = "Сумма НДС по СФ по ставке 22%";
            listHeaders[31] = "Сумма НДС по СФ по ставке 20% или 18%";
        }

        /// <summary>
        /// 20 is the date header inserted by the constructor.
        /// </summary>
        public static int[] getDateIndices1()
        {
            return new[] { 3, 6, 8, 10, 18, 20 };
        }
        protected override int[] getDateIndices()
        {
            return getDateIndices1();
        }

        protected override int getCurrencyIndex()
        {
            return iOkv;
        }

        public static int[] getMultyColIndices1()
        {
            return new[] { 1, 3, 4, 12, 13, 17, 18, 19, 20 };
        }
        protected override int[] getMultyColIndices()
        {
            return getMultyColIndices1();
        }

        /// <summary>
        /// Shared with ImporterProdag91_512 so both break lists gain the same entry.
        /// </summary>
        public static ColumnInfo getColNomDataOtgruzka()
        {
            return new ColumnInfo(12, "Номер и дата СФ при отгрузке в счет ранее полученной оплаты");
        }
        public override List<ColumnInfo> getBreakColInfo()
        {
            List<ColumnInfo> ret = base.getBreakColInfo();
            ret.Add(getColNomDataOtgruzka());
            return ret;
        }

        protected override void writeMainAtribs(XmlTextWriter w, string[] sarr)
        {
            NomDate d1 = new NomDate(sarr, 2);
            NomDate d2 = new NomDate(sarr, 5);
            NomDate d3 = new NomDate(sarr, 7);
            NomDate d4 = new NomDate(sarr, 9);
            NdsImporterGeneric.writeAttribIfValueLegitime(w, "НомерПор", sarr[0]);
            NdsImporterGeneric.writeAttribIfValueLegitime(w, "ОКВ", sarr[iOkv]);
            writeIfExists(w, "СтоимПродСФВ", sarr[iStoimProdSF_V]);
            writeIfExists(w, "СтоимПродСФ", sarr[iStoimProdSF]);
            writeIfExists(w, "СтоимПродСФ22", sarr[i20]);
            writeIfExists(w, "СтоимПродСФ20", sarr[i18]);
            writeIfExists(w, "СтоимПродСФ10", sarr[i10]);
            writeIfExists(w, "СтоимПродСФ0", sarr[i0]);
            writeIfExists(w, "СумНДССФ22", sarr[i20a]);
            writeIfExists(w, "СумНДССФ20", sarr[i18a]);
            writeIfExists(w, "СумНДССФ10", sarr[i10a]);
            writeIfExists(w, "СтоимПродОсв", sarr[iOsv]);

            d1.writeAttribs(w, "НомСчФПрод", "ДатаСчФПрод");
            d2.writeAttribs(w, "НомИспрСчФ", "ДатаИспрСчФ");
            d3.writeAttribs(w, "НомКСчФПрод", "ДатаКСчФПрод");
            d4.writeAttribs(w, "НомИспрКСчФ", "ДатаИспрКСчФ");

            writeIfExists(w, "СтоимПродСФ7", sarr[i7]);
            writeIfExists(w, "СтоимПродСФ5", sarr[i5]);
            writeIfExists(w, "СумНДССФ7", sarr[i7a]);
            writeIfExists(w, "СумНДССФ5", sarr[i5a]);
        }


        /// <summary>
        /// Same element layout as in ImporterProdag91_512; the children appear in the output in the
        /// order written here.
        /// </summary>
        protected override void writeOneMultyTag(XmlTextWriter w, string[] sarr)
        {
            string bInn = sarr[12];
            string bKpp = sarr[13];
            string pInn = sarr[15];
            string pKpp = sarr[16];

            NomDate d5 = new NomDate(sarr, 17);
            NomDate d6 = new NomDate(sarr, 19);
            w.WriteStartElement(getMultitagName());
            writeMainAtribs(w, sarr);

            writeSimple(w, "КодВидОпер", sarr[getKodVidOperIndex()]);
            writeRegNomTD(w, sarr);
            writeSimple(w, "КодВидТовар", sarr[4]);
            writeNomerDataMulty(w, d5, "ДокПдтвОпл", "НомДокПдтвОпл", "ДатаДокПдтвОпл");
            writeNomerDataMulty(w, d6, "СвЧастСчФ", "НомЧастСчФ", "ДатаЧастСчФ");
            writeKontraIfLegitime(w, "СвПокуп", bInn, bKpp);
            writeKontraIfLegitime(w, "СвПос", pInn, pKpp);

            w.WriteEndElement();
        }

        /// <summary>
        /// Unlike the 9.1 variant, only the four Vsego names change, with the 20-named fields
        /// becoming 22 and the 18-named ones 20.
        /// </summary>
        protected override void nameAttribs()
        {
            base.nameAttribs();
            tagSumNds_Vsego_20 = "СумНДСВсКПр22";
            tagStProd_Vsego_20 = "СтПродБезНДС22";
            tagStProd_Vsego_18 = "СтПродБезНДС20";
            tagSumNds_Vsego_18 = "СумНДСВсКПр20";
        }

        /// <summary>
        /// Operation codes used by both the 9 and 9.1 importers in this layout. Each call builds a
        /// fresh list from the comma-separated text.
        /// </summary>
        public static List<string> getKodListOperList_92_512()
        {
            var str = "01,02,06,10,13,14,15,18,21,26,27,28,29,30,31,33,34,35,37,38,39,40,41,42,43,44,47,52,53,56,57,58,59,60,61";
            return new List<string>(str.Split(','));
        }

        protected override List<string> getKodListOperList()
        {
            return getKodListOperList_92_512();
        }

        protected override MyItogo getMyItigo()
        {
            return new MyItogo512();
        }
    }
}
