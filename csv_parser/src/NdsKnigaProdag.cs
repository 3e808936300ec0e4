/*
 * Turns rows of a 27-column table of invoices (numbers, dates, buyer, intermediary, payment
 * document, currency and amounts) into XML elements, and checks computed totals against a totals
 * row. calcLocal adds each row's columns 21..26 into six fields, which recalc resets first.
 * readItigoLocal keeps the table's own totals row. getItogoStrings formats both sets of totals
 * through MyItogo and compares them as strings. writeMainTag puts the summed fields on the root
 * element, and writeOneMultyTag writes one child element per row, so the sums must be complete
 * before the XML output starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using csv_parser.classes;

namespace csv_parser
{
    public class NdsKnigaProdag : NdsImporterGeneric   
    {
        /// <summary>
        /// Running sums over the data rows: 18%, 10% and 0% sales value (columns 21..23), 18% and
        /// 10% VAT (columns 24, 25), and itogo for column 26.
        /// </summary>
        double stoimProd18;
        double stoimProd10; 
        double stoimProd0; 
        double sumNds18;
        double sumNds10 ; 
        double itogo;

        public NdsKnigaProdag(Profiler p, bool b)
            : base(p, b)
        {
            // The 27 headers sit at positions 0..26, and those positions are the column indices
            // used by every index method and by writeMainAtribs, calcLocal and readItigoLocal
            // below.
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

        protected override int getKodVidOperIndex()
        {
            return 1;
        }

        public override string getNdsAttrib()
        {
            return "НаимКнПрод";
        }
        protected override int[] getDateIndices()
        {
            // These are the date columns of the four invoice number/date pairs (3, 5, 7, 9) and of
            // the payment document (17), matching listHeaders.
            return new int[] { 3, 5, 7, 9, 17 };
        }

        protected override int getCurrencyIndex()
        {
            // Column 18 is the currency code column in listHeaders. writeMainAtribs writes it as
            // the ОКВ attribute.
            return 18;
        }

        protected override void recalc(int firstInd, int lastInd)
        {
            // Every accumulator is cleared before the base pass sums the rows again.
            stoimProd18 = stoimProd10 = stoimProd0 = sumNds18 = sumNds10 = itogo = 0;
            base.recalc(firstInd, lastInd);
        }


        

        private class MyItogo
        {
            public string stoim18;
            public string stoim10;
            public string stoim0;
            public string sum18;
            public string sum10;
            public string itogo;

            /// <summary>
            /// Order of values: 18%, 10% and 0% sales value, 18% and 10% VAT, then the exempt
            /// total. The values are rounded first so the string comparison with the table side
            /// lines up.
            /// </summary>
            public MyItogo(double[] sarr, IFormatProvider provider)
            {
                roundDoubleArray(sarr);

                // Formatting uses the same provider as the table-side constructor, so equal values
                // give equal strings only if both sides agree after rounding.
                stoim18 = sarr[0].ToString(provider);
                stoim10 = sarr[1].ToString(provider);
                stoim0 = sarr[2].ToString(provider);
                sum18 = sarr[3].ToString(provider);
                sum10 = sarr[4].ToString(provider);
                itogo = sarr[5].ToString(provider);

            }

            /// <summary>
            /// A null array (no totals row read) gives "?" in every field. A parse failure leaves
            /// the later fields null, and the error is logged.
            /// </summary>
            public MyItogo(string[] sarr, IFormatProvider provider, DelDouble dblDel)
            {               
                try
                {
                    if (sarr == null)
                    {
                        stoim18 = stoim10 = stoim0 = sum18 = sum10 = itogo = "?";
                        return;
                    }
                    // The table side is parsed but not rounded here. For example, a blank cell
                    // becomes 0 through the passed delegate and formats as "0", which matches a
                    // computed sum of zero.
                    stoim18 = dblDel(sarr[0]).ToString(provider);
                    stoim10 = dblDel(sarr[1]).ToString(provider);
                    stoim0 = dblDel(sarr[2]).ToString(provider);
                    sum18 = dblDel(sarr[3]).ToString(provider);
                    sum10 = dblDel(sarr[4]).ToString(provider);
                    itogo = dblDel(sarr[5]).ToString(provider);
                }
                catch (Exception)
                {
                    // sarr is not null at this point, because the null case returns before any
                    // parsing, so the join lists all six raw strings.
                    ComitaLogger1.error("проблема преобразования в вещественное число одной из следующих строк:\r\n" + string.Join("\r\n", sarr));
                    
                }
                
               
            }

            public override string ToString()
            {
                return String.Format("Стоим. продаж: 18%:{0}, 10%:{1}, 0%:{2}, Сумма НДС: 18%:{3}, 10%:{4}, Стоим. продаж осв.:{5}",
                    stoim18, stoim10, stoim0, sum18, sum10, itogo);
            }
        }

        public override string getItogoStrings(out bool isEqual)
        {

            // If itogoFromTable is not a string array (for example, no totals row was read), this
            // gives null, the table side shows "?" everywhere, and isEqual comes out false.
            string[] itogoFromTable2 = itogoFromTable as string[];
            MyItogo mi = new MyItogo(itogoFromTable2, provider,
            (string s) =>
            {
                return getDoubleOrZero(s);
            });

            MyItogo mi2 = new MyItogo(new double[]{
            stoimProd18 , stoimProd10 , stoimProd0 ,
            sumNds18 , sumNds10 , itogo}, provider);

            // Equality is checked on the formatted strings, so both sides must use the same
            // provider and rounding.
            isEqual = (mi.ToString() == mi2.ToString());

            string tabl = mi.ToString();
            string runner = mi2.ToString();

            string ret = string.Format("{0} из таблицы\r\n{1} расчетный", tabl, runner);

            ComitaLogger1.info("\r\n" + ret);

            return ret;


        }

        /// <summary>
        /// Lets MyItogo parse strings with this instance's getDoubleOrZero without keeping a
        /// reference to the outer object.
        /// </summary>
        delegate double DelDouble(string s);

        private void writeMainAtribs(XmlTextWriter w, string[] sarr)
        {
             // Each NomDate starts at a number column. The matching date is the next column in
             // listHeaders (2/3, 4/5, 6/7, 8/9).
             NomDate schf = new NomDate(sarr, 2);
             NomDate ischf = new NomDate(sarr, 4);
             NomDate kschf = new NomDate(sarr, 6);
             NomDate ikschf = new NomDate(sarr, 8);

             // Column 0 holds the row's sequence number.
             writeAttribIfValueLegitime(w, "НомерПор", sarr[0]);

             writeAttribIfValueLegitime(w, "ОКВ", sarr[18]);

             // Indices: 19 is the currency value, 20 the rubles value, 21..23 are 18/10/0% sales,
             // 24/25 are 18/10% VAT, 26 is the exempt value.
             double stProd0Sf = getDoubleOrZero(sarr[23]);

             // The amount attributes come from the row's own cells, not from the accumulated sums.
             // A blank cell becomes 0 before the legitimacy check.
             writeDoubleAttributeIfLegitimeValue(w, "СтоимПродСФ0", stProd0Sf);
             writeDoubleAttributeIfLegitimeValue(w, "СтоимПродСФ18", getDoubleOrZero(sarr[21]));
             writeDoubleAttributeIfLegitimeValue(w, "СтоимПродСФ10", getDoubleOrZero(sarr[22]));
             writeDoubleAttributeIfLegitimeValue(w, "СтоимПродСФ", getDoubleOrZero(sarr[20]));
             writeDoubleAttributeIfLegitimeValue(w, "СтоимПродОсв", getDoubleOrZero(sarr[26]));
             writeDoubleAttributeIfLegitimeValue(w, "СтоимПродСФВ", getDoubleOrZero(sarr[19]));
             writeDoubleAttributeIfLegitimeValue(w, "СумНДССФ10", getDoubleOrZero(sarr[25]));
             writeDoubleAttributeIfLegitimeValue(w, "СумНДССФ18", getDoubleOrZero(sarr[24]));

             // The number/date pairs are written after the amounts, still as attributes of the
             // same element.
             schf.writeAttribs(w, "НомСчФПрод", "ДатаСчФПрод");
             ischf.writeAttribs(w, "НомИспрСчФ", "ДатаИспрСчФ");
             kschf.writeAttribs(w, "НомКСчФПрод", "ДатаКСчФПрод");
             ikschf.writeAttribs(w, "НомИспрКСчФ", "ДатаИспрКСчФ");
        }

        protected override void writeOneMultyTag(System.Xml.XmlTextWriter w, string[] sarr)
        {
            // Columns 16/17 are the payment document number and date.
            NomDate np = new NomDate(sarr, 16);

            string prodINN = sarr[11];
            string prodKPP =  sarr[12];

            string posrINN = sarr[14];
            string posrKPP = sarr[15];


             // XmlWriter accepts attributes only right after WriteStartElement and before any
             // child content, so writeMainAtribs has to run before writeSimple and the other child
             // writers.
             w.WriteStartElement("КнПродСтр");
             writeMainAtribs(w, sarr);


            // The operation code comes from column 1, the same index that getKodVidOperIndex gives
            // the base class.
            writeSimple(w, "КодВидОпер", sarr[getKodVidOperIndex()]);
          
             writeNomerDataMulty(w, np, "ДокПдтвОпл", "НомДокПдтвОпл", "ДатаДокПдтвОпл");

             // Buyer INN/KPP come from columns 11/12, despite the variable names.
             writeKontraIfLegitime(w, "СвПокуп", prodINN, prodKPP);

             // Columns 14/15 are the intermediary's INN and KPP.
             writeKontraIfLegitime(w, "СвПос", posrINN, posrKPP);

            // This closes the row element opened above, so each call leaves the writer at the same
            // nesting depth it started at.
            w.WriteEndElement();        
        }

        private void writeRootAttribs(XmlTextWriter w)
        {
            // The root carries the totals built by calcLocal, so their values depend on recalc
            // having run over all rows first.
            writeDoubleAttributeIfLegitimeValue(w, "СтПродОсвВсКПр", itogo);
            writeDoubleAttributeIfLegitimeValue(w, "СтПродБезНДС10", stoimProd10);
            writeDoubleAttributeIfLegitimeValue(w, "СтПродБезНДС18", stoimProd18);
            writeDoubleAttributeIfLegitimeValue(w, "СтПродБезНДС0", stoimProd0);
            writeDoubleAttributeIfLegitimeValue(w, "СумНДСВсКПр10", sumNds10);
            writeDoubleAttributeIfLegitimeValue(w, "СумНДСВсКПр18", sumNds18);
        }

        /// <summary>
        /// The root attributes come from the accumulators, so recalc must have finished before this
        /// is called.
        /// </summary>
        protected override void writeMainTag(System.Xml.XmlTextWriter w)
        {
            // This element name is the same string that getNdsTag returns.
            w.WriteStartElement("КнигаПрод");
            writeRootAttribs(w);
            
        }

        /// <summary>
        /// This is a fixed code string handed to the base class.
        /// </summary>
        protected override string getIndex()
        {
            return "0000090";
        }



        /// <summary>
        /// This is a fixed string handed to the base class.
        /// </summary>
        protected override string getPriznSved()
        {
            return "ПризнСвед9";
        }

        protected override void readItigoLocal(string[] sarr)
        {

         
           // Keeps columns 21..26 of the totals row in the same order that MyItogo expects.
           itogoFromTable = 
                new string[] {
                sarr[21], sarr[22],sarr[23],sarr[24], sarr[25] ,sarr[26]};
        }

        /// <summary>
        /// Blank or unparsable cells count as zero through getDoubleOrZero, so the catch block only
        /// handles cases such as a short row.
        /// </summary>
        protected override string calcLocal(string[] sarr)
        {
            // The six reads run in order. If a row is too short, the sums already added before the
            // failing index stay in place. For example, a 24-column row adds to stoimProd18,
            // stoimProd10 and stoimProd0 and then fails at column 24.
            try
            {
                double db = getDoubleOrZero(sarr[21]);
                stoimProd18 += db;

                db = getDoubleOrZero(sarr[22]);
                stoimProd10 += db;

                db = getDoubleOrZero(sarr[23]);
                stoimProd0 += db;

                db = getDoubleOrZero(sarr[24]);
                sumNds18 += db;

                db = getDoubleOrZero(sarr[25]);
                sumNds10 += db;

                db = getDoubleOrZero(sarr[26]);
                itogo += db;
                // Null means the row was summed with no error. Otherwise the returned text
                // describes the row.
                return null;
            }
            catch (Exception)
            {
                // The row is joined with semicolons so the log shows every raw cell.
                string s = "ошибка парсинга одного из вещественных чисел в строке [" +
                              string.Join(";", sarr) + "]";
                return s;
            }
        }

        /// <summary>
        /// This is a fixed prefix string handed to the base class.
        /// </summary>
        protected override string getPref()
        {
            return "NO_NDS.9";
        }

        protected override int[] getMultyColIndices()
        {
            // These are the operation code (1), buyer INN/KPP (11, 12) and payment document
            // number/date (16, 17), matching listHeaders.
            return new int[] 
            { 
                1,
                11,
                12,
                16, 
                17
            };
        }

        public override List<ColumnInfo> getBreakColInfo()
        {
            // Each entry pairs a number with a label for a group of related columns, such as a
            // number and date or an INN and KPP.
            return new List<ColumnInfo>() 
            { 
                new ColumnInfo(2, "Номер и дата СФ продавца"), 
                new ColumnInfo(3, "Номер и дата исправления СФ"),
                new ColumnInfo(4, "Номер и дата корректировочного СФ"),
                new ColumnInfo(5, "Номер и дата исправления корректировочного СФ"),
                new ColumnInfo(7, "ИНН/КПП покупателя"),
                new ColumnInfo(9, "ИНН/КПП посредника"),
                new ColumnInfo(10, "Номер и дата документа, подтверждающего уплату налога")
            };
        }

    }
}
