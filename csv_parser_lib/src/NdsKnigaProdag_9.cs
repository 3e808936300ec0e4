/*
 * Builds the sales-book variant of NdsImporterGeneric: 27 CSV headers, date and currency columns,
 * and one КнПродСтр element per data row. calcLocal adds six amount columns into running fields
 * that recalc resets through initSumms: cost at 18%, 10% and 0%, VAT at 18% and 10%, and the cost
 * in column 26. writeMainTag writes those running values as attributes of the open КнигаПрод
 * element. getItogoStrings compares them, rounded, with the same six cells from the table's total
 * row. nameAttribs, writeMainAtribs, writeRootAttribs and the tag-name getters are virtual, so a
 * derived class can rename or reshape the output.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using csv_parser_lib.classes;

namespace csv_parser_lib
{
    public class NdsKnigaProdag_9 : NdsImporterGeneric
    {
        /// <summary>
        /// Running totals for columns 21, 22 and 23 (cost at 18%, 10%, 0%), 24 and 25 (VAT at 18%
        /// and 10%) and 26 (itogo); initSumms resets all six together.
        /// </summary>
        protected double stoimProd18;
        protected double stoimProd10;
        protected double stoimProd0;

        protected double sumNds18;
        protected double sumNds10;
        protected double itogo;

        /// <summary>
        /// Root attribute names, filled by nameAttribs from the constructor so a derived class can
        /// supply its own.
        /// </summary>
        protected string tagStProdOsv;
        protected string tagStProd10;
        protected string tagStProd_Vsego_18;
        protected string tagStProd0;
        protected string tagSumNds_Vsego_10;
        protected string tagSumNds_Vsego_18;

        public NdsKnigaProdag_9(Profiler p, bool b) : base(p, b)
        {
            // nameAttribs is virtual and called from this constructor, so a derived override runs
            // before the derived constructor's own body. The override must not depend on state set
            // there.
            nameAttribs();
 
            // 27 headers, indices 0 to 26; calcLocal, readItigoLocal and writeMainAtribs read up
            // to index 26.
            listHeaders = new List<string>()
            {
                "Номер",
                "Код вида операции",
                "Номер СФ продавца",
                "Дата СФ продавца",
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

        public override string getNdsTag()
        {
            return "КнигаПрод";
        }

        /// <summary>
        /// Код вида операции для книги продаж
        /// </summary>
        private const int KOD_VID_OP = 1;

        /// <summary>
        /// Column 1 holds the operation code; writeOneMultyTag reads it through this method.
        /// </summary>
        protected override int getKodVidOperIndex()
        {
            return KOD_VID_OP;
        }

        public override string getNdsAttrib()
        {
            return "НаимКнПрод";
        }

        protected override int[] getDateIndices()
        {
            // Date columns per listHeaders: invoice, correction, corrective invoice, its
            // correction and the payment document date.
            var d3 = 3;
            var d4 = 5;
            var d5 = 7;
            var d6 = 9;
            var d7 = 17;
            return new[] { d3, d4, d5, d6, d7 };
        }
        
        protected override int getCurrencyIndex()
        {
            return 18;
        }

        protected virtual void initSumms()
        {
            itogo = sumNds18 = sumNds10 = stoimProd18 = stoimProd10 = stoimProd0 = 0;
        }

        /// <summary>
        /// подсчет сумм в колонках "Стоимость продаж, облагаемых налогом, по СФ, по ставке 18%" и "Стоимость продаж, облагаемых налогом, по СФ, по ставке 10%",
        /// "Сумма НДС по СФ по ставке 18%" и "Сумма НДС по СФ по ставке 10%"
        /// </summary>
        protected override void recalc(int firstInd, int lastInd)
        {
            // calcLocal only adds to the six totals, so they are zeroed before the base pass;
            // otherwise a repeated recalc would count rows twice.
            initSumms();
            
            base.recalc(firstInd, lastInd);
        }

        public override string getItogoStrings(out bool isEqual)
        {
            // itogoFromTable is the six-cell array from readItigoLocal. The as-cast gives null if
            // it holds anything else or was never set, and MyItogo receives that null as is.
            var mtif = itogoFromTable as string[];

            MyItogo mi = new MyItogo();

            mi.setParsed(mtif, provider,(s)=>getDoubleOrZero(s));

            MyItogo mc = new MyItogo();

            // This order matches readItigoLocal's column order 21 to 26, so the two formatted
            // strings line up position by position.
            mc.setRounded(new[] { stoimProd18, stoimProd10, stoimProd0, sumNds18, sumNds10, itogo }, provider);

            // Equality is a string comparison of the two formatted MyItogo values; the
            // side-by-side table is also logged.
            isEqual = (mi.ToString() == mc.ToString());
            var itif = mi.ToString();
            var itcalc = mc.ToString();
            var s = string.Format(TEMPL_TABL, itif, itcalc);
            RennefenLogger1.info("\r\n" + s);
            
            return s;
        }
        
        /// <summary>
        /// Writes only attributes of the open row element, so it must run before any child element.
        /// Every amount goes through getDoubleOrZero before it is written.
        /// </summary>
        protected virtual void writeMainAtribs(XmlTextWriter w, string[] sarr)
        {
            NomDate schf = new NomDate(sarr, 2);
            NomDate ispr = new NomDate(sarr, 4);
            NomDate kschf = new NomDate(sarr, 6);
            NomDate iksch = new NomDate(sarr, 8);

            writeAttribIfValueLegitime(w, "НомерПор", sarr[0]);
            writeAttribIfValueLegitime(w, "ОКВ", sarr[18]);
            // Attributes follow this order, not column order: column 23 (0% cost) comes first, 26
            // goes to СтоимПродОсв, and 19, the cost in invoice currency, goes to СтоимПродСФВ.
            double d1 = getDoubleOrZero(sarr[23]);
            writeDoubleAttributeIfLegitimeValue(w, "СтоимПродСФ0", d1);
            writeDoubleAttributeIfLegitimeValue(w, "СтоимПродСФ18", getDoubleOrZero(sarr[21]));
            writeDoubleAttributeIfLegitimeValue(w, "СтоимПродСФ10", getDoubleOrZero(sarr[22]));
            writeDoubleAttributeIfLegitimeValue(w, "СтоимПродСФ", getDoubleOrZero(sarr[20]));
            writeDoubleAttributeIfLegitimeValue(w, "СтоимПродОсв", getDoubleOrZero(sarr[26]));
            writeDoubleAttributeIfLegitimeValue(w, "СтоимПродСФВ", getDoubleOrZero(sarr[19]));
            writeDoubleAttributeIfLegitimeValue(w, "СумНДССФ10", getDoubleOrZero(sarr[25]));
            writeDoubleAttributeIfLegitimeValue(w, "СумНДССФ18", getDoubleOrZero(sarr[24]));
            
            // Number/date pairs start at columns 2, 4, 6 and 8, each with its date in the next
            // column per listHeaders.
            schf.writeAttribs(w, "НомСчФПрод", "ДатаСчФПрод");
            ispr.writeAttribs(w, "НомИспрСчФ", "ДатаИспрСчФ");
            kschf.writeAttribs(w, "НомКСчФПрод", "ДатаКСчФПрод");
            iksch.writeAttribs(w, "НомИспрКСчФ", "ДатаИспрКСчФ");
        }

        protected virtual string getMultitagName()
        {
            return "КнПродСтр";
        }

        /// <summary>
        /// Columns read here: 16 is the payment document number (date at 17), 11/12 the buyer's
        /// INN/KPP and 14/15 the intermediary's.
        /// </summary>
        protected override void writeOneMultyTag(XmlTextWriter w, string[] sarr)
        {
            NomDate doc = new NomDate(sarr, 16);
            var kodVidOp = sarr[getKodVidOperIndex()];

            string innP = sarr[11];
            string kppP = sarr[12];
            string innPос = sarr[14];
            string kppPoс = sarr[15];

            var tagname = getMultitagName();
            w.WriteStartElement(tagname);


            // Attributes come first, then child elements, because XmlTextWriter rejects an
            // attribute once element content has been written.
            writeMainAtribs(w, sarr);

            writeSimple(w, "КодВидОпер", kodVidOp);
            writeNomerDataMulty(w, doc, "ДокПдтвОпл", "НомДокПдтвОпл", "ДатаДокПдтвОпл");
            writeKontraIfLegitime(w, "СвПокуп", innP, kppP);
            writeKontraIfLegitime(w, "СвПос", innPос, kppPoс);
            // закроем текущий узел
            w.WriteEndElement();
        }

        protected virtual  void nameAttribs()
        {
            tagStProdOsv = "СтПродОсвВсКПр";
            tagStProd10 = "СтПродБезНДС10";
            tagStProd_Vsego_18 = "СтПродБезНДС18";
            tagStProd0 = "СтПродБезНДС0";
            tagSumNds_Vsego_10 = "СумНДСВсКПр10";
            tagSumNds_Vsego_18 = "СумНДСВсКПр18";
        }

        /// <summary>
        /// Writes the running totals, unrounded, onto the element writeMainTag opened; itogo goes
        /// to the tagStProdOsv attribute.
        /// </summary>
        protected virtual void writeRootAttribs(XmlTextWriter w)
        {
            writeDoubleAttributeIfLegitimeValue(w, tagStProdOsv, itogo);
            writeDoubleAttributeIfLegitimeValue(w, tagStProd10, stoimProd10);
            writeDoubleAttributeIfLegitimeValue(w, tagStProd_Vsego_18, stoimProd18);
            writeDoubleAttributeIfLegitimeValue(w, tagStProd0, stoimProd0);
            writeDoubleAttributeIfLegitimeValue(w, tagSumNds_Vsego_10, sumNds10);
            writeDoubleAttributeIfLegitimeValue(w, tagSumNds_Vsego_18, sumNds18);
        }

        protected virtual string getMainElementName()
        {
            return "КнигаПрод";
        }

        /// <summary>
        /// Opens the root element and leaves it open for the rows.
        /// </summary>
        protected override void writeMainTag(XmlTextWriter w)
        {
            string t = getMainElementName();
            w.WriteStartElement(t);
            writeRootAttribs(w);
        }

        protected override string getIndex()
        {
            return "0000090";
        }

        protected override string getPriznSved()
        {
            return "ПризнСвед9";
        }
        
        protected override void readItigoLocal(string[] sarr)
        {
            // Stores the total row's cells 21 to 26 unparsed, in the order getItogoStrings
            // expects.
            itogoFromTable = new string[]
            {
                sarr[21],
                sarr[22],
                sarr[23],
                sarr[24],
                sarr[25],
                sarr[26]
            };
        }

        protected override string calcLocal(string[] sarr)
        {
            // Returns null on success, or a message with the whole row joined by semicolons.
            // Additions happen column by column, so if a later cell fails, the amounts added
            // before it stay in the totals. For example, a 24-cell row fails at index 24 after
            // three columns were added.
            try
            {
                double d;
                d = getDoubleOrZero(sarr[21]);
                stoimProd18 += d;
                d = getDoubleOrZero(sarr[22]);
                stoimProd10 += d;
                d = getDoubleOrZero(sarr[23]);
                stoimProd0 += d;
                d = getDoubleOrZero(sarr[24]);
                sumNds18 += d;
                d = getDoubleOrZero(sarr[25]);
                sumNds10 += d;
                d = getDoubleOrZero(sarr[26]);
                itogo += d;
                return null;
            }
            catch (Exception)
            {
                var s = "ошибка парсинга одного из вещественных чисел в строке [" + string.Join(";", sarr) + "]";
                return s;
            }
        }

        protected override string getPref()
        {
            return "NO_NDS.9";
        }

        protected override int[] getMultyColIndices()
        {
            // Raw listHeaders positions: operation code, buyer INN and KPP, and payment document
            // number and date.
            return new int[]{ 1, 11, 12, 
                16, 17
            };
        }
        
        public override List<ColumnInfo> getBreakColInfo()
        {
            // These indices count merged columns: 0 number, 1 code, 2–5 the invoice pairs, 6 buyer
            // name, 7 buyer INN/KPP, 8 intermediary name, 9 its INN/KPP, 10 the payment document
            // pair.
            List<ColumnInfo> list = new List<ColumnInfo>();

            list.Add(new ColumnInfo(2, "Номер и дата СФ продавца"));
            list.Add(new ColumnInfo(3, "Номер и дата исправления СФ"));
            list.Add(new ColumnInfo(4, "Номер и дата корректировочного СФ"));
            list.Add(new ColumnInfo(5, "Номер и дата исправления корректировочного СФ"));

            list.Add(new ColumnInfo(7, "ИНН/КПП покупателя"));
            list.Add(new ColumnInfo(9, "ИНН/КПП посредника"));

            list.Add(new ColumnInfo(10, "Номер и дата документа, подтверждающего уплату налога"));

            return list;
        }
    }
}
