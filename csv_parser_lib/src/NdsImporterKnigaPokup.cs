/*
 * Builds the purchase-book variant of the NdsImporterGeneric import. It fixes the 23 CSV headers,
 * tells the base class which columns hold dates, currency, the operation code and multi-value
 * data, and writes each data row as one КнПокСтр element. calcLocal adds each row's VAT cell to
 * sumNdsTotal, which recalc resets first. getItogoStrings compares that sum with the total-row
 * cell kept by readItigoLocal, and writeMainTag writes it as the book's total attribute. Virtual
 * hooks (writeIn512, writeMoreTags, getSumNdsAttrNAme, getMultyTagName, initSumNdsTotal) let a
 * derived class rename row output or add child elements without rewriting the row writer.
 */
using csv_parser_lib.classes;
using System;
using System.Collections.Generic;
using System.Xml;

namespace csv_parser_lib
{
    public class NdsImporterKnigaPokup : NdsImporterGeneric
    {
        /// <summary>
        /// код вида операции для книги покупок
        /// </summary>
        private const int KOD_VID_OP = 1;

        /// <summary>
        /// KOD_VID_OP doubles as a column index: listHeaders puts "Код вида операции" at position
        /// 1, and writeOneMultyTag reads sarr[KOD_VID_OP] directly.
        /// </summary>
        protected override int getKodVidOperIndex()
        {
            return KOD_VID_OP;
        }

        protected override string getPref()
        {
            return "NO_NDS.8";
        }
        
        protected override string getIndex()
        {
            return "0000080";
        }

        protected override string getPriznSved()
        {
            return "ПризнСвед8";
        }

        public override string getNdsTag()
        {
            return "КнигаПокуп";
        }

        public override string getNdsAttrib()
        {
            return "НаимКнПок";
        }

        /// <summary>
        /// Column positions in a row array, matching listHeaders: 12 is the goods registration
        /// date, 14/15 the seller's INN/KPP, and 17/18 the intermediary's. They are protected
        /// instance fields, so a derived class can reassign them before rows are written.
        /// </summary>
        protected int DATA_UCHTOV = 12;
        protected int PROD_INN = 14;
        protected int PROD_KPP = 15;
        protected int POSR_INN = 17;
        protected int POSR_KPP = 18;

        /// <summary>
        /// 21 is the purchase cost and 22 the VAT amount; iSumNds is also the column calcLocal sums
        /// and readItigoLocal takes as the table total.
        /// </summary>
        protected int iStoimPokup = 21;
        protected int iSumNds = 22;

        /// <summary>
        /// Running VAT total: reset by initSumNdsTotal, increased by calcLocal, rounded in place by
        /// getItogoStrings and written by writeMainAndAttr.
        /// </summary>
        protected double sumNdsTotal;

        public NdsImporterKnigaPokup(Profiler profiler_, bool actualEarly) : base(profiler_, actualEarly)
        {
            // 23 headers, so a row is indexed 0 to 22; every fixed index used below must stay in
            // that range or the row access throws.
            listHeaders = new List<string>() {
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
                "Номер документа, подтверждающего уплату налога",
                "Дата документа подтверждающего уплату налога",
                "Дата принятия на учет товаров",
                "Наименование продавца",
                "ИНН продавца",
                "КПП продавца",
                "Наименование посредника",
                "ИНН посредника",
                "КПП посредника",
                "Номер таможенной декларации",
                "Наименование и код валюты",
                "Стоимость покупок",
                "Сумма НДС"
            };
        }
       
        protected override int[] getDateIndices()
        {
            // Date columns per listHeaders: invoice, correction, corrective invoice, correction of
            // the corrective invoice, payment document date and goods registration date.
            int[] arr = { 3, 5, 7, 9, 11, 12 };
            return arr;
        }
      
        protected override int getCurrencyIndex()
        {
            // Column 20 holds the currency name and code; writeOneMultyTag reads it again through
            // this method.
            return 20;
        }

        protected override void writeOneMultyTag(XmlTextWriter w, string[] sarr)
        {
            // Each NomDate is given the number column; per listHeaders its date sits in the next
            // column, e.g. 2 and 3 for the seller invoice.
            var k = sarr[KOD_VID_OP];
            NomDate schf = new NomDate(sarr, 2);
            NomDate doc = new NomDate(sarr, 10);
            NomDate ispr = new NomDate(sarr, 4);
            NomDate kschf = new NomDate(sarr, 8);
            NomDate iksch = new NomDate(sarr, 6);

            string dataUchtov = sarr[DATA_UCHTOV];
            
            var inn_prod = sarr[PROD_INN];
            var kpp_prod = sarr[PROD_KPP];
            var inn_posr = sarr[POSR_INN];
            var kpp_posr = sarr[POSR_KPP];

            int indC = getCurrencyIndex();

            string cCurr = sarr[indC];
            string c1 = sarr[0];
                
            string gtd = sarr[19];

            string stPok = realize(sarr[iStoimPokup]);
            string sumNds = realize(sarr[iSumNds]);

            var tagname = getMultyTagName();
            // All attributes are written before the first child element below. XmlTextWriter
            // throws InvalidOperationException when an attribute follows element content, so the
            // attribute block must stay ahead of the child block.
            w.WriteStartElement(tagname);

            // Attribute pairs follow the header meaning of each index: iksch (columns 6/7,
            // corrective invoice) feeds НомКСчФПрод, and kschf (columns 8/9, its correction) feeds
            // НомИспрКСчФ.
            schf.writeAttribs(w,"НомСчФПрод","ДатаСчФПрод");
            ispr.writeAttribs(w, "НомИспрСчФ","ДатаИспрСчФ");
            iksch.writeAttribs(w, "НомКСчФПрод", "ДатаКСчФПрод");
            kschf.writeAttribs(w, "НомИспрКСчФ", "ДатаИспрКСчФ");
            writeAttribIfValueLegitime(w, "ОКВ", cCurr);
            
            writeAttribIfValueLegitime(w, "НомерПор", c1);
            writeNomTdAtrib(w, gtd);
            writeAttribIfValueLegitime(w, "СтоимПокупВ", stPok);
            string ns = getSumNdsAttrNAme();
            writeAttribIfValueLegitime(w,ns, sumNds);

            // Child elements in fixed order: operation code, payment document, the writeIn512
            // hook, registration date (only when legitimate), seller and intermediary data, then
            // writeMoreTags.
            writeSimple(w, "КодВидОпер", k);
            writeNomerDataMulty(w, doc, "ДокПдтвУпл", "НомДокПдтвУпл", "ДатаДокПдтвУпл");
            writeIn512(w,sarr);

            if (isLegitimString(dataUchtov))
                writeSimple(w, "ДатаУчТов", dataUchtov);
            writeKontraIfLegitime(w, "СвПрод", inn_prod, kpp_prod);
            writeKontraIfLegitime(w, "СвПос", inn_posr, kpp_posr); 
            writeMoreTags(w, sarr);

            // закроем текущий узел
            w.WriteEndElement();
        }

        /// <summary>
        /// Empty hooks. An override may write only child elements, because the row element already
        /// has content by the time they run.
        /// </summary>
        protected virtual void writeIn512(XmlTextWriter w, string[] sarr) { }
        
        protected virtual void writeMoreTags(XmlTextWriter w, string[] sarr) {}

        protected virtual string getSumNdsAttrNAme()
        {
            return "СумНДСВыч";
        }

        protected virtual string getMultyTagName()
        {
            return "КнПокСтр";
        }

        /// <summary>
        /// Opens element s with the total attribute s1 and leaves it open for the rows written
        /// after it. sumNdsTotal is formatted with provider and passed through realize, as row
        /// amounts are.
        /// </summary>
        protected void writeMainAndAttr(XmlTextWriter w,string s, string s1)
        {
            // запишем тэг главный тэг 
            w.WriteStartElement(s);
            // и атрибут "итог"
            var sn = sumNdsTotal.ToString(provider);
            var r = realize(sn);
            w.WriteAttributeString(s1, r);
        }
        
        protected override void writeMainTag(XmlTextWriter w)
        {
            writeMainAndAttr(w,"КнигаПокуп","СумНДСВсКПк");
        }

        public override string getItogoStrings(out bool isEqual)
        {
            // The table total is parsed with provider and formatted back. With a dot-separator
            // provider, "1234.50" becomes "1234.5" and so compares equal to the computed "1234.5".
            var itif = "неизвестно";
            if (itogoFromTable != null)
            {
                try
                {
                    itif = itogoFromTable.ToString();
                    itif = Convert.ToDouble(itif, provider).ToString(provider);
                }
                catch (Exception)
                {
                    // On a parse failure the raw text is kept if it is not blank, so the report
                    // still shows it, and the failure is logged.
                    itif = "неизвестно";
                    if (!string.IsNullOrWhiteSpace(itogoFromTable.ToString()))
                    {
                        itif = itogoFromTable.ToString();
                    }
                    RennefenLogger1.warn("ошибка в методе getItogoStrings при преобразовании строки в вещественное число: " + itogoFromTable?.ToString());
                }
            }
            
            // Rounding overwrites sumNdsTotal itself, so a writeMainTag call made after this
            // method writes the rounded total.
            sumNdsTotal = roundOne(sumNdsTotal);
            var itcalc = sumNdsTotal.ToString(provider);

            // Equality is a plain string comparison of the two formatted values.
            isEqual = (itcalc == itif);

            // Two empty strings are reported as unequal, and both are shown as "нет данных".
            if (isEqual && itcalc == "" && itif == "")
            {
                isEqual = false;
                itif = itcalc = "нет данных";
            }
            
            return string.Format(TEMPL_TABL, itif, itcalc);

        }
        
        protected virtual void initSumNdsTotal()
        {
            sumNdsTotal = 0;
        }

        /// <summary>
        /// подсчет суммы в колонке СУМ_НДС
        /// </summary>
        protected override void recalc(int firstInd, int lastInd)
        {
            // calcLocal only adds to sumNdsTotal, so resetting first keeps a repeated recalc from
            // counting the same rows twice.
            initSumNdsTotal();
            base.recalc(firstInd, lastInd);
        }

        protected override string calcLocal(string[] sarr)
        {
            // Returns null for a parsed row and an error text otherwise. A failing row adds
            // nothing, because the exception comes before the addition. An empty cell fails the
            // parse; an index past the row end reports with str still empty.
            string str = "";
            try
            {
                str = sarr[iSumNds];
                double d = Convert.ToDouble(str, provider);
                sumNdsTotal += d;
                return null;
            }
            catch (Exception e)
            {
                return e.Message + " " + str;
            }
        }

        protected override void readItigoLocal(string[] sarr)
        {
            // Keeps the raw VAT cell of the total row; getItogoStrings parses it later.
            itogoFromTable = sarr[iSumNds];
        }

        public override List<ColumnInfo> getBreakColInfo()
        {
            // These indices count columns after number/date and INN/KPP pairs are merged, not
            // listHeaders positions: 0 number, 1 code, 2–6 the five number/date pairs, 7
            // registration date, 8 seller name, 9 seller INN/KPP, 10 intermediary name, 11 its
            // INN/KPP.
            List<ColumnInfo> list = new List<ColumnInfo>();

            list.Add(new ColumnInfo(2, "Номер и дата СФ продавца"));
            list.Add(new ColumnInfo(3, "Номер и дата исправления СФ"));
            list.Add(new ColumnInfo(4, "Номер и дата корректировочного СФ"));
            list.Add(new ColumnInfo(5, "Номер и дата исправления корректировочного СФ"));
            list.Add(new ColumnInfo(6, "Номер и дата документа, подтверждающего уплату налога"));

            list.Add(new ColumnInfo(9, "ИНН/КПП продавца"));
            list.Add(new ColumnInfo(11, "ИНН/КПП посредника"));

            return list;
        }

        protected override int[] getMultyColIndices()
        {
            // Raw listHeaders positions: operation code, payment document number and date,
            // registration date, and the seller's and intermediary's INN and KPP.
            return new int[] { 1, 10, 11, 12, 14, 15, 17, 18 };
        }
    }
}
