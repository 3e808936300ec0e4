/*
 * Imports the 2018 sales book 9, with a fixed 29-column header list in place of the inherited one.
 * Each row is written as one element. writeMainAtribs parses the amount columns and writes them as
 * attributes, and writeOneMultyTag adds the operation code, customs number, payment document,
 * buyer and intermediary. calcLocal adds into running totals the same six amount columns that
 * readItigoLocal reads, one total per column. The form version in versForm decides whether the
 * customs number is written and which operation code list applies.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace csv_parser_lib.classes.y2018
{
    public class NdsKnigaProdag_9_2018 : NdsKnigaProdag_9
    {
        public NdsKnigaProdag_9_2018(Profiler p, bool b) : base(p, b)
        {
            // The indices below follow this order. 20 is the currency code, and 21 and 22 are the
            // invoice amounts. 23 to 25 are the 18%, 10% and 0% bases, 26 and 27 the 18% and 10%
            // VAT, and 28 the last column.
            listHeaders = new List<string>()
            {
                "Номер",
                "Код вида операции",
                "Номер СФ продавца",
                "Дата СФ продавца",
                "Регистрационный номер таможенной декларации",
                "Код вида товара",
                "Номер исправления СФ продавца",
                "Дата исправления СФ продавца",
                "Номер корректировочного СФ продавца",
                "Дата корректировочного СФ продавца",
                "Номер исправления корректировочного СФ продавца",
                "Дата исправления корректировочного СФ продавца",
                "Наименование покупателя",
                "ИНН покупателя",
                "КПП покупателя",
                "Наименование посредника",
                "ИНН посредника",
                "КПП посредника",
                "Номер документа, подтверждающего оплату",
                "Дата документа, подтверждающего оплату",
                "Код валюты по ОКВ",
                "Стоимость продаж по СФ в валюте СФ",
                "Стоимость продаж по СФ в рублях и копейках",
                "Стоимость продаж, облагаемых налогом, по СФ, по ставке 18%",
                "Стоимость продаж, облагаемых налогом, по СФ, по ставке 10%",
                "Стоимость продаж, облагаемых налогом, по СФ, по ставке 0%",
                "Сумма НДС по СФ по ставке 18%",
                "Сумма НДС по СФ по ставке 10%",
                "Стоимость продаж"
            };
        }

        /// <summary>
        /// Each index is a Дата column in the header list: invoice, correction, adjustment,
        /// adjustment correction and payment document.
        /// </summary>
        protected override int[] getDateIndices()
        {
            return new []
            {
                3, 7, 9, 11, 19
            };
        }

        protected override int getCurrencyIndex()
        {
            return 20;
        }

        /// <summary>
        /// Version 504 keeps the inherited codes, and any other version gets the 505 list.
        /// </summary>
        protected override List<string> getKodListOperList()
        {
            if (versForm.Equals(VER_504))
                return base.getKodListOperList();
            return v505.NdsKnigaProdag_9_505.getKodListOper505();
        }

        protected override void writeMainAtribs(XmlTextWriter w, string[] sarr)
        {
            NdsImporterGeneric.NomDate d1 = new NdsImporterGeneric.NomDate(sarr, 2);
            NdsImporterGeneric.NomDate d2 = new NdsImporterGeneric.NomDate(sarr, 6);
            NdsImporterGeneric.NomDate d3 = new NdsImporterGeneric.NomDate(sarr, 8);
            NdsImporterGeneric.NomDate d4 = new NdsImporterGeneric.NomDate(sarr, 10);
            NdsImporterGeneric.writeAttribIfValueLegitime(w, "НомерПор", sarr[0]);
            NdsImporterGeneric.writeAttribIfValueLegitime(w, "ОКВ", sarr[20]);
            // Unlike the 512 importers, cell values go through getDoubleOrZero and are passed on
            // as doubles rather than as the cell text.
            double stoimost = getDoubleOrZero(sarr[25]);
            writeDoubleAttributeIfLegitimeValue(w, "СтоимПродСФ0", stoimost);

            writeDoubleAttributeIfLegitimeValue(w, "СтоимПродСФ18", getDoubleOrZero(sarr[23]));
            writeDoubleAttributeIfLegitimeValue(w, "СтоимПродСФ10", getDoubleOrZero(sarr[24]));
            writeDoubleAttributeIfLegitimeValue(w, "СтоимПродСФ", getDoubleOrZero(sarr[22]));
            writeDoubleAttributeIfLegitimeValue(w, "СтоимПродОсв", getDoubleOrZero(sarr[28]));
            writeDoubleAttributeIfLegitimeValue(w, "СтоимПродСФВ", getDoubleOrZero(sarr[21]));

            writeDoubleAttributeIfLegitimeValue(w, "СумНДССФ10", getDoubleOrZero(sarr[27]));
            writeDoubleAttributeIfLegitimeValue(w, "СумНДССФ18", getDoubleOrZero(sarr[26]));
            d1.writeAttribs(w, "НомСчФПрод", "ДатаСчФПрод");
            d2.writeAttribs(w, "НомИспрСчФ", "ДатаИспрСчФ");
            d3.writeAttribs(w, "НомКСчФПрод", "ДатаКСчФПрод");
            d4.writeAttribs(w, "НомИспрКСчФ", "ДатаИспрКСчФ");
        }

        protected override void writeOneMultyTag(XmlTextWriter w, string[] sarr)
        {
            NdsImporterGeneric.NomDate d5 = new NdsImporterGeneric.NomDate(sarr, 18);
            string bInn = sarr[13];
            string bKpp = sarr[14];
            string pInn = sarr[16];
            string pKpp = sarr[17];

            w.WriteStartElement(getMultitagName());

            writeMainAtribs(w, sarr);

            writeSimple(w, "КодВидОпер", sarr[getKodVidOperIndex()]);
            // For version 504 column 4, the customs number, is not written.
            if (!versForm.Equals(VER_504))
                writeSimple(w, "РегНомТД", sarr[4]);
            writeNomerDataMulty(w, d5, "ДокПдтвОпл", "НомДокПдтвОпл", "ДатаДокПдтвОпл");
            writeKontraIfLegitime(w, "СвПокуп", bInn, bKpp);
            writeKontraIfLegitime(w, "СвПос", pInn, pKpp);

            w.WriteEndElement();
        }

        protected override void readItigoLocal(string[] sarr)
        {
            // Six values, columns 23 to 28, in the order calcLocal adds them: the 18%, 10% and 0%
            // bases, the 18% and 10% VAT, then column 28.
            itogoFromTable = new[] { sarr[23], sarr[24], sarr[25], sarr[26], sarr[27], sarr[28] };
        }

        /// <summary>
        /// Adds each of columns 23 to 28 to its own total and returns null when all six reads
        /// succeed. If one throws, the catch returns a message with the whole row joined by
        /// semicolons, and amounts already added for that row stay in the totals. For example, if
        /// column 26 fails, the three base totals include this row but the VAT totals and itogo do
        /// not.
        /// </summary>
        protected override string calcLocal(string[] sarr)
        {
            try
            {
                double stoimost = getDoubleOrZero(sarr[23]);
                stoimProd18 = stoimProd18 + stoimost;
                stoimost = getDoubleOrZero(sarr[24]);
                stoimProd10 = stoimProd10 + stoimost;
                stoimost = getDoubleOrZero(sarr[25]);
                stoimProd0 = stoimProd0 + stoimost;

                stoimost = getDoubleOrZero(sarr[26]);
                sumNds18 = sumNds18 + stoimost;
                stoimost = getDoubleOrZero(sarr[27]);
                sumNds10 = sumNds10 + stoimost;

                stoimost = getDoubleOrZero(sarr[28]);
                itogo = itogo + stoimost;

                return null;
            }
            catch (Exception)
            {
                var err = "ошибка парсинга одного из вещественных чисел в строке [" + string.Join(";", sarr) + "]";
                return err;
            }
        }

        /// <summary>
        /// Column 4 is the customs number and 13 and 14 the buyer's INN and KPP. 18 and 19 are the
        /// payment document number and date.
        /// </summary>
        protected override int[] getMultyColIndices()
        {
            return new[] { 1,4, 13, 14, 18,19 };
        }

        /// <summary>
        /// These numbers differ from the row indices used elsewhere in this class: the buyer's
        /// INN/KPP is listed as 9, while rows hold them at 13 and 14.
        /// </summary>
        public override List<ColumnInfo> getBreakColInfo()
        {
            List<ColumnInfo> ret = new List<ColumnInfo>();
            ret.Add(new ColumnInfo(2, "Номер и дата СФ продавца"));
            ret.Add(new ColumnInfo(5, "Номер и дата исправления СФ"));
            ret.Add(new ColumnInfo(6, "Номер и дата корректировочного СФ"));
            ret.Add(new ColumnInfo(7, "Номер и дата исправления корректировочного СФ"));
            ret.Add(new ColumnInfo(9, "ИНН/КПП покупателя"));
            ret.Add(new ColumnInfo(11, "ИНН/КПП посредника"));
            ret.Add(new ColumnInfo(12, "Номер и дата документа, подтверждающего уплату налога"));
            return ret;
        }
    }
}
