/*
 * Configures the shared double-generic importer for a 26-column table and writes each row as a
 * ЖУчВыстСчФСтр element inside ЖУчВыстСчФ. A row may hold several '|'-separated entries in columns
 * 15–25. writePosreds aligns the number and date lists of columns 17 and 18 and pads the other
 * split columns to that count with getMulty. It then loads the amount columns into the base
 * class's shared arrays with readSomeFields and writes one СвПосрДеят element per entry. Totals
 * are not checked: getItogoStrings reports equality together with the base class's fixed text.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using csv_parser.classes;

namespace csv_parser
{
    public class Nds10Выставленных : NdsImporterDoubleGeneric
    {
        public Nds10Выставленных(Profiler profiler1, bool actualEarly)
            : base(profiler1, actualEarly)
        {

            // The header order is the column order the indices below rely on: 12 and 13 become
            // СвПокуп, 15–18 are split on '|' in writePosreds, and 19–25 are the amount columns
            // read by readSomeFields.
            listHeaders = new List<string>()
            {"Номер",
            "Дата выставления",
            "Код вида операции",
            "Номер СФ",
            "Дата СФ",
            "Номер исправления СФ",
            "Дата исправления СФ",
            "Номер корректировочного СФ",
            "Дата корректировочного СФ",
            "Номер исправления корректировочного СФ",
            "Дата исправления корректировочного СФ",
            "Наименование покупателя",
            "ИНН покупателя",
            "КПП покупателя",
            "Наименование продавца",
            "ИНН продавца",
            "КПП продавца",
            "Номер СФ продавца",
            "Дата СФ продавца",
            "Код валюты по ОКВ",
            "Стоимость товаров по СФ всего",
            "В том числе сумма НДС по СФ",
            "Разница стоимости уменьшение",
            "Разница стоимости увеличение",
            "Разница НДС уменьшение",
            "Разница НДС увеличение"
            };
            



            
        }



        protected override int[] getMultyColIndices()
        {
            // Columns 15–25 are exactly the ones writePosreds and readSomeFields split on '|';
            // column 2 is the operation code.
            return new int[] { 2, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25 };
        }

        public override List<ColumnInfo> getBreakColInfo()
        {
            
            // These numbers are not raw row indices: the buyer INN/KPP is listed as 8 here but is
            // read from sarr[12] and sarr[13].
            return new List<ColumnInfo>() 
            { 
                new ColumnInfo(3, "Номер и дата СФ"), 
                new ColumnInfo(4, "Номер и дата исправления СФ"),
                new ColumnInfo(5, "Номер и дата корректировочного СФ"),
                new ColumnInfo(6, "Номер и дата исправления корректировочного СФ"),
                new ColumnInfo(8, "ИНН/КПП покупателя"),
                new ColumnInfo(10, "ИНН/КПП продавца"),
                new ColumnInfo(11, "Номер и дата документа СФ продавца"),
                new ColumnInfo(15, "Разница стоимости"),
                new ColumnInfo(16, "Разница НДС"),
            
            };
        }

        protected override void readItigoLocal(string[] sarr)
        {
            // The row is not inspected; itogoFromTable only receives a fixed non-null string,
            // since getItogoStrings in this class never reads it.
            itogoFromTable = "abc";
        }

        protected override string getIndex()
        {
            return "0000100";
        }

        public override string getItogoStrings(out bool isEqual)
        {
            isEqual = true;
            // The totals are reported as matching and the base class's fixed text is returned, so
            // no comparison is made for this table.
            return dontNeedCalc;
        }

        public override string getNdsAttrib()
        {
            return "НаимЖУчВыстСчФ";
        }

        public override string getNdsTag()
        {
            return "ЖУчВыстСчФ";
        }

        protected override string getPref()
        {
            return "NO_NDS.10";
        }





        protected override string getPriznSved()
        {
            return "ПризнСвед10";
        }


        protected override string calcLocal(string[] sarr)
        {
        
            // Null here means no error for the row, as in the book importer, where a message comes
            // back only on a parse failure; nothing is accumulated.
            return null;
        }

        protected override bool needsFirstBlock()
        {
            // With true, findSuperLast returns false for a blank row instead of clearing sarrFirst
            // and sarrLast.
            return true;
        }


        protected override void writeMainTag(XmlTextWriter w)
        {
            w.WriteStartElement("ЖУчВыстСчФ");
        }

        private void writePosreds(XmlTextWriter w, string[] sarr)
        {
            string s = sarr[17];
            string[] nomsPosred = s.Split('|');
            string[] datesPosred = sarr[18].Split('|');

            // The shorter of the two lists is padded with nulls: sarr[17]="1|2" and
            // sarr[18]="01.01" give dates ["01.01", null].
            if (nomsPosred.Length > datesPosred.Length)
                datesPosred = getMulty(sarr, 18, nomsPosred.Length);
            else if (datesPosred.Length > nomsPosred.Length)
                nomsPosred = getMulty(sarr, 17, datesPosred.Length);

            // After the adjustment both lists have equal length, and every other split column is
            // padded to this count.
            int trueLength = datesPosred.Length;

            string[] conPosInn = getMulty(sarr, 15, trueLength);
            string[] conKPPInn = getMulty(sarr, 16, trueLength);
            
            // This must run before writeSomeFields in the loop, which indexes the arrays it fills;
            // a column with more parts than trueLength makes getMulty throw.
            readSomeFields(sarr, trueLength);

     
            // Splitting a non-null string yields at least one element, so a non-null sarr[17]
            // produces at least one СвПосрДеят element.
            for (int i = 0; i < nomsPosred.Length; i++)
            {
                w.WriteStartElement("СвПосрДеят");
                writeAttribIfValueLegitime(w, "НомСчФОтПрод", nomsPosred[i]);
                writeAttribIfValueLegitime(w, "ДатаСчФОтПрод", datesPosred[i]);
               
                writeSomeFields(w, i);
                // Padded entries are null and count as blank, so СвПрод is left out for them.
                if (!string.IsNullOrWhiteSpace(conPosInn[i]) || !string.IsNullOrWhiteSpace(conKPPInn[i]))
                {
                    writeKontraIfLegitime(w, "СвПрод", conPosInn[i], conKPPInn[i]);
                }
                w.WriteEndElement();
            }
        }


        protected override void writeOneMultyTag(XmlTextWriter w, string[] sarr)
        {
            w.WriteStartElement("ЖУчВыстСчФСтр");
            // All attributes of the row element go out before КодВидОпер and the nested elements,
            // since XmlTextWriter accepts attributes only while the start tag is still open.
            writeMainAtribs(w, sarr);


            writeAttribIfValueLegitime(w, "ДатаВыст", sarr[1]);
            writeSimple(w, "КодВидОпер", sarr[getKodVidOperIndex()]);

      




            writeKontraIfLegitime(w, "СвПокуп", sarr[12], sarr[13]);

            writePosreds(w, sarr);      

            w.WriteEndElement();
        }

        protected override int getCurrencyIndex()
        {
            return 19;
        }

        protected override int[] getDateIndices()
        {
            // Column 18 may hold several '|'-separated dates, as writePosreds splits it.
            return new int[] { 1, 4, 6, 8, 10, 18 };
        }

        protected override int getKodVidOperIndex()
        {
            return 2;
        }
    }
}
