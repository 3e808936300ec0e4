/*
 * Turns 23-column rows into КнПокСтр elements under a КнигаПокуп element whose СумНДСВсКПк
 * attribute carries the NDS total. During recalc, the total is reset and calcLocal adds column 22
 * of each row to it. readItigoLocal takes the table's own total from the same column, and
 * getItogoStrings compares it with the computed sum after both are formatted through provider.
 * Because writeMainTag reads sumNdsTotal, recalc has to run before it for the attribute to be
 * meaningful.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using csv_parser.classes;

namespace csv_parser
{
    public class NdsImporterKnigaPokup : NdsImporterGeneric
    {
        /// <summary>
        /// These are column indices into each row, matching the header list in the constructor.
        /// </summary>
        private const int KOD_VID_OP = 1;
        private const int DATA_UCHTOV = 12;
        private const int PROD_INN = 14;
        private const int PROD_KPP = 15;
        private const int POSR_INN = 17;
        private const int POSR_KPP = 18;

        private const int SUMM_NDS = 22;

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
        /// The running NDS total: recalc resets it, calcLocal adds to it per row, writeMainTag
        /// writes it, and getItogoStrings rounds and compares it.
        /// </summary>
        double sumNdsTotal = 0;

        public NdsImporterKnigaPokup(Profiler profiler_, bool actualEarly)
            : base(profiler_, actualEarly)
        {
            listHeaders = new List<string>()
            {"Номер",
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
            // The dates of the number/date pairs at 3, 5, 7, 9 and 11, plus the acceptance date at
            // 12.
            return new int[] { 3, 5, 7, 9, 11, DATA_UCHTOV };
        }

        protected override int getCurrencyIndex()
        {
            return 20;
        }

        protected override void writeOneMultyTag(System.Xml.XmlTextWriter w, string[] sarr)
        {
            // All values are read before any XML is written; column 19 goes out as НомТД and
            // column 20 as ОКВ.
            string kod = sarr[KOD_VID_OP];
            NomDate nd = new NomDate(sarr, 2);
            NomDate np = new NomDate(sarr, 10);

            NomDate isf = new NomDate(sarr, 4);
            NomDate ksf = new NomDate(sarr, 6);
            NomDate iksf = new NomDate(sarr, 8);

            string cdate = sarr[DATA_UCHTOV];
            string sppi = sarr[PROD_INN];
            string spkpp = sarr[PROD_KPP];

            string sipi = sarr[POSR_INN];
            string sikpp = sarr[POSR_KPP];

            string okv = sarr[20];

            string nopor = sarr[0];

            string nomc = sarr[19];

            string stoim = realize(sarr[21]);
        
            string sumnds = realize(sarr[SUMM_NDS]);
             
            // Every attribute is written before КодВидОпер and the child blocks, since
            // XmlTextWriter allows attributes only while the start tag is open.
            w.WriteStartElement("КнПокСтр");
            nd.writeAttribs(w, "НомСчФПрод", "ДатаСчФПрод");
            isf.writeAttribs(w, "НомИспрСчФ", "ДатаИспрСчФ");
            ksf.writeAttribs(w, "НомКСчФПрод", "ДатаКСчФПрод");
            iksf.writeAttribs(w, "НомИспрКСчФ", "ДатаИспрКСчФ");
            writeAttribIfValueLegitime(w, "ОКВ", okv);
            writeAttribIfValueLegitime(w, "НомерПор", nopor);
            writeAttribIfValueLegitime(w, "НомТД", nomc);

            writeAttribIfValueLegitime(w, "СтоимПокупВ", stoim);
            writeAttribIfValueLegitime(w, "СумНДСВыч", sumnds);
            

            
        

            writeSimple(w, "КодВидОпер", kod);
            writeNomerDataMulty(w, np, "ДокПдтвУпл", "НомДокПдтвУпл", "ДатаДокПдтвУпл");
            // ДатаУчТов is written only when isLegitimString accepts column 12.
            if (isLegitimString(cdate))
                writeSimple(w, "ДатаУчТов", cdate);
            writeKontraIfLegitime(w, "СвПрод", sppi, spkpp);
            writeKontraIfLegitime(w, "СвПос", sipi, sikpp);

            w.WriteEndElement();        
        }







        protected override void writeMainTag(System.Xml.XmlTextWriter w)
        {
            w.WriteStartElement("КнигаПокуп");
            
            // This uses whatever sum recalc left; before any recalc the value is 0.
            string s = sumNdsTotal.ToString(provider);
            string ss = realize(s);
            w.WriteAttributeString("СумНДСВсКПк", ss);
        }


        public override string getItogoStrings(out bool isEqual)
        {
        
            string tabl = "неизвестно";
            // With no table total read, tabl stays "неизвестно" and cannot match the computed
            // number.
            if (itogoFromTable != null)
            {
                try
                {
                    tabl = itogoFromTable.ToString();
                    // Parsing and reformatting puts the table text in the same format as the
                    // computed total, so "100.50" and a sum of 100.5 both become "100.5" when
                    // provider uses '.'.
                    tabl = Convert.ToDouble(tabl, provider).ToString(provider);
                }
                catch (Exception)
                {
                    // On a parse failure, the raw table text is shown if it is not blank, and
                    // otherwise "неизвестно".
                    tabl = "неизвестно";
                    if (!string.IsNullOrWhiteSpace(itogoFromTable.ToString()))
                        tabl = itogoFromTable.ToString();
                    
                    ComitaLogger1.warn("ошибка в методе getItogoStrings при преобразовании строки в вещественное число: " + itogoFromTable);
                }
            }

            // The rounded value is stored back, so later reads of sumNdsTotal see it too.
            sumNdsTotal = roundOne(sumNdsTotal);
            string runner = sumNdsTotal.ToString(provider);

            bool eq = runner == tabl;
            isEqual = eq;
            if (eq && runner == "" && tabl == "")
            {
                isEqual = false;
                tabl = runner = "нет данных";
            }

            // Two lines result: the table value first and the computed value second.
            return (tabl + " [из таблицы]" + "\r\n" +
                        runner + " [расчетное]");
        }


        // инициализация
        protected override void recalc(int firstInd, int lastInd)
        {
            // Resetting before the base pass keeps repeated recalcs from adding the same rows
            // twice.
            sumNdsTotal = 0;
            base.recalc(firstInd, lastInd);
        }

        protected override string calcLocal(string[] sarr)
        {
            // "12.5" adds 12.5 and returns null; unparsable text returns the exception message
            // plus that text and leaves the total unchanged.
            string s = "";
            try
            {
                s = sarr[SUMM_NDS];
                double tstoim = Convert.ToDouble(s, provider);
                sumNdsTotal += tstoim;
                return null;
            }
            catch (Exception ex)
            {
                return ex.Message + " " + s;
            }
        }

        protected override void readItigoLocal(string[] sarr)
        {
            // The table's own total comes from column 22 of the total row, the same column
            // calcLocal sums.
            itogoFromTable = sarr[SUMM_NDS];
        }


        public override List<ColumnInfo> getBreakColInfo()
        {
            // These numbers are not raw row indices: the seller INN/KPP is listed as 9 here but is
            // read from columns 14 and 15.
            return new List<ColumnInfo>()
            {
                new ColumnInfo(2, "Номер и дата СФ продавца"),
                new ColumnInfo(3, "Номер и дата исправления СФ"),
                new ColumnInfo(4, "Номер и дата корректировочного СФ"),
                new ColumnInfo(5, "Номер и дата исправления корректировочного СФ"),
                new ColumnInfo(6, "Номер и дата документа, подтверждающего уплату налога"),
                new ColumnInfo(9, "ИНН/КПП продавца"),
                new ColumnInfo(11, "ИНН/КПП посредника"),
            };
        }

        protected override int[] getMultyColIndices()
        {
            // Column 1, the payment-document pair 10/11, the acceptance date 12 and the seller and
            // intermediary INN/KPP columns.
            return new int[] 
            { 
                KOD_VID_OP,
                10,
                11,
                DATA_UCHTOV,
                PROD_INN,
                PROD_KPP,
                POSR_INN,
                POSR_KPP
            };
        }
    }
}
