/*
 * Configures the double-generic importer for a 26-column table whose rows carry one set of
 * amounts, writing each row as a ЖУчПолучСчФСтр element under ЖУчПолучСчФ. Only column 2 is listed
 * as multi-valued. writeOneMultyTag reads the amount columns with a count of 1 and puts them
 * straight on the row element, with no nested per-entry elements. No totals are calculated, and
 * because needsFirstBlock is false, a blank row clears the first and last row markers.
 */
using System.Collections.Generic;
using System.Xml;
using csv_parser.classes;

namespace csv_parser
{
    public class Nds11Полученных : NdsImporterDoubleGeneric
    {
        
        public Nds11Полученных(Profiler profiler1, bool actualEarly)
            : base(profiler1, actualEarly)
        {

            // Column 18 ("---") is never read by this class; keeping it in place leaves the
            // amounts at 19–25, where readSomeFields expects them.
            listHeaders = new List<string>()
            {"Номер",
            "Дата получения",
            "Код вида операции",
            "Номер СФ",
            "Дата СФ",
            "Номер исправления СФ",
            "Дата исправления СФ",
            "Номер корректировочного СФ",
            "Дата корректировочного СФ",
            "Номер исправления корректировочного СФ",
            "Дата исправления корректировочного СФ",
            "Наименование продавца",
            "ИНН продавца",
            "КПП продавца",
            "Наименование субагента",
            "ИНН субагента",
            "КПП субагента",
            "Код вида сделки",
            "---",
            "Код валюты по ОКВ",
            "Стоимость товаров по СФ всего",
            "В том числе сумма НДС по СФ",
            "Разница стоимости уменьшение",
            "Разница стоимости увеличение",
            "Разница НДС уменьшение",
            "Разница НДС увеличение"
            };
                
     
            
        }
        
        public override List<ColumnInfo> getBreakColInfo()
        {
            // These numbers are not raw row indices: the seller INN/KPP is listed as 8 here but is
            // read from sarr[12] and sarr[13].
            return new List<ColumnInfo>() 
            { 
                new ColumnInfo(3, "Номер и дата СФ"), 
                new ColumnInfo(4, "Номер и дата исправления СФ"),
                new ColumnInfo(5, "Номер и дата корректировочного СФ"),
                new ColumnInfo(6, "Номер и дата исправления корректировочного СФ"),
                new ColumnInfo(8, "ИНН/КПП продавца"),
                new ColumnInfo(10, "ИНН/КПП субагента"),
                new ColumnInfo(11, "Код вида сделки"),
                new ColumnInfo(15, "Разница стоимости"),
                new ColumnInfo(16, "Разница НДС"),
            
            };
        }

        protected override int getCurrencyIndex()
        {
            return 19;
        }

        protected override string calcLocal(string[] sarr)
        {
        
            return null;
        }

        protected override int getKodVidOperIndex()
        {
            return 2;
        }

        protected override int[] getDateIndices()
        {
            // Unlike the other journal, column 18 is not treated as a date here.
            return new int[] { 1, 4, 6, 8, 10 };
        }

        public override string getItogoStrings(out bool isEqual)
        {
            isEqual = true;
            return dontNeedCalc;
        }

        protected override bool needsFirstBlock()
        {
            // With false, findSuperLast treats an all-blank row as an end marker: it clears
            // sarrFirst and sarrLast and returns true.
            return false;
        }


        protected override string getPriznSved()
        {
            return "ПризнСвед11";
        }


        protected override string getPref()
        {
            return "NO_NDS.11";
        }

        public override string getNdsAttrib()
        {
            return "НаимЖУчПолучСчФ";
        }

        public override string getNdsTag()
        {
            return "ЖУчПолучСчФ";
        }

        protected override string getIndex()
        {
            return "0000110";
        }

        protected override int[] getMultyColIndices()
        {
            return new int[] {2};
        }

        /// <summary>
        /// Leaves itogoFromTable untouched; getItogoStrings in this class does not read it.
        /// </summary>
        protected override void readItigoLocal(string[] sarr)
        {
        }
        protected override void writeMainTag(XmlTextWriter w)
        {
            w.WriteStartElement("ЖУчПолучСчФ");
        }

        

        protected override void writeOneMultyTag(XmlTextWriter w, string[] sarr)
        {
            w.WriteStartElement("ЖУчПолучСчФСтр");

            // Pads columns 19–25 to one entry so that writeSomeFields(w, 0) reads index 0; a '|'
            // in any of them yields two parts, and getMulty then throws.
            readSomeFields(sarr, 1);
            writeSomeFields(w, 0);
            // Amount attributes are written before the invoice number attributes, which only
            // changes their order in the output; every attribute still precedes КодВидОпер and the
            // child blocks.
            writeMainAtribs(w, sarr);
            writeAttribIfValueLegitime(w, "ДатаПолуч", sarr[1]);

            writeAttribIfValueLegitime(w, "КодВидСд", sarr[17]);
            writeSimple(w, "КодВидОпер", sarr[getKodVidOperIndex()]);

            writeKontraIfLegitime(w, "СвПрод", sarr[12], sarr[13]);

            // Columns 15 and 16 go out as СвКомис, after the seller block.
            writeKontraIfLegitime(w, "СвКомис", sarr[15], sarr[16]);


            w.WriteEndElement();
        }
    }
}
