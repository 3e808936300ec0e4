/*
 * Builds sales-book XML rows in the 508 layout, where the base's header at position 4 is replaced
 * by four customs-declaration columns at the end of each row. The constructor rebuilds the header
 * list and moves every total column index to its new position. writeOneMultyTag writes one row
 * element in a fixed order. Its customs step calls writeRegNomBlock_508, which the other 508
 * importers also use.
 */
using System.Collections.Generic;
using System.Xml;

namespace csv_parser_lib.classes.v508
{
    public class ImporterProdag9_508 : v506.NdsKnigaProdag_9_506
    {

        public ImporterProdag9_508(Profiler profiler1,bool actualEarly): base(profiler1, actualEarly)
        {
            // The header at 4 is removed before the four new headers are appended, so the new
            // columns are always the last four.
            listHeaders.RemoveAt(4);
            addHeadersForTD_2021(listHeaders);
            // The rate-total and VAT-total columns, from i20 through iOsv, take the consecutive
            // positions 22 to 29.
            i20 = 22;
            i18 = 23;
            i10 = 24;
            i0 = 25;
            i20a = 26;
            i18a = 27;
            i10a = 28;
            iOsv = 29;
        }

        /// <summary>
        /// Appends in this order because writeRegNomBlock_508 reads the last four cells by
        /// position: number, unit code, quantity, value.
        /// </summary>
        public static void addHeadersForTD_2021(List<string> listHeaders)
        {
            listHeaders.Add("Рег. номер ТД");
            listHeaders.Add("ОКЕИ");
            listHeaders.Add("Кол-во товара");
            listHeaders.Add("Стоимость товара");
        }

        /// <summary>
        /// Returns one less than the base index, so the currency column follows the removed header.
        /// </summary>
        protected override int getCurrencyIndex()
        {
            var prevR = base.getCurrencyIndex();
            return prevR - 1;
        }

        protected override int[] getDateIndices()
        {
            return new int[] { 3, 6, 8, 10, 18 };
        }


        public override System.Collections.Generic.List<ColumnInfo> getBreakColInfo()
        {
            var list = new List<ColumnInfo>();
            list.Add(new ColumnInfo(2, "Номер и дата СФ продавца"));
            list.Add(new ColumnInfo(4, "Номер и дата исправления СФ"));
            list.Add(new ColumnInfo(5, "Номер и дата корректировочного СФ"));
            list.Add(new ColumnInfo(6, "Номер и дата исправления корректировочного СФ"));
            list.Add(new ColumnInfo(8, "ИНН/КПП покупателя"));
            list.Add(new ColumnInfo(10, "ИНН/КПП посредника"));
            list.Add(new ColumnInfo(11, "Номер и дата документа, подтверждающего уплату налога"));
            return list;
        }
        protected override int[] getMultyColIndices()
        {
            return new int[] { 1, 3, 4, 12, 13, 17, 18 };
        }

        protected override void writeMainAtribs(XmlTextWriter w, string[] sarr)
        {
            writeMainAtribs508(w, sarr);
        }


        /// <summary>
        /// The payment document's number and date come from column 17. Buyer INN/KPP come from 12
        /// and 13, and intermediary INN/KPP from 15 and 16.
        /// </summary>
        protected override void writeOneMultyTag(XmlTextWriter w, string[] sarr)
        {
            var nomDate = new NdsImporterGeneric.NomDate(sarr, 17);
            string innPokup = sarr[12];
            string kppPokup = sarr[13];
            string innPos = sarr[15];
            string kppPos = sarr[16];

            w.WriteStartElement(getMultitagName());
            writeMainAtribs(w, sarr);

            writeSimple(w, "КодВидОпер", sarr[getKodVidOperIndex()]);
            // The customs block goes between the operation code and the goods-type code, so it is
            // written in that position inside the element.
            writeRegNomTD(w, sarr);
            writeSimple(w, "КодВидТовар", sarr[4]);

            writeNomerDataMulty(w, nomDate, "ДокПдтвОпл", "НомДокПдтвОпл", "ДатаДокПдтвОпл");

            writeKontraIfLegitime(w, "СвПокуп", innPokup, kppPokup);
            writeKontraIfLegitime(w, "СвПос", innPos, kppPos);
            w.WriteEndElement();
        }

        protected override void writeRegNomTD(XmlTextWriter w, string[] sarr)
        {
            ImporterProdag9_508.writeRegNomBlock_508(this, w, sarr);
        }

        /// <summary>
        /// Writes one СвРегНом element for each registration number. It reads the last four cells
        /// of sarr, so the row must end with the four customs-declaration columns.
        /// </summary>
        public static void writeRegNomBlock_508(NdsImporterGeneric proc ,XmlTextWriter w, string[] sarr)
        {
            string regNom = sarr[sarr.Length - 4];
            string okei = sarr[sarr.Length - 3];
            string kolvo = sarr[sarr.Length - 2];
            string cena = sarr[sarr.Length - 1];
            // Concatenating the four cells detects a row where all of them are empty or
            // whitespace; such a row gets no customs block.
            string full = regNom + okei + kolvo + cena;
            if (string.IsNullOrWhiteSpace(full))
                return;
            char sep = proc.separatorCommon;
            string[] arrNoms  = { regNom }; string[] arrOkeis = { okei}; string[] arrKolvos = { kolvo};string[] arrCenas = { cena};
            // A separator of '\0' means no splitting, so each cell stays one value and at most one
            // element is written.
            if (proc.separatorCommon != '\0' )
            {
                arrNoms = regNom.Split(sep);
                arrOkeis = okei.Split(sep);
                arrKolvos = kolvo.Split(sep);
                arrCenas = cena.Split(sep);
            }
            // The number of registration numbers sets the element count. Surplus unit, quantity or
            // value entries are ignored, and missing ones are left out. Example with ';': number
            // "A;B", unit "796", quantity "1;2", value "" gives A with ОКЕИ 796 and quantity 1,
            // then B with quantity 2 only.
            for (int i = 0; i < arrNoms.Length; i++)
            {
                w.WriteStartElement("СвРегНом");
                w.WriteAttributeString("РегНомПросл", i < arrNoms.Length ? arrNoms[i] : "");
                string strok = i < arrOkeis.Length ? arrOkeis[i] : "";
                // Each optional attribute is written only when its cell is non-blank, so blank
                // cells never produce empty attributes.
                if (!string.IsNullOrWhiteSpace(strok))
                    w.WriteAttributeString("ОКЕИ", strok);
                strok =  i < arrKolvos.Length ? arrKolvos[i] : "";
                if (!string.IsNullOrWhiteSpace(strok))
                    w.WriteAttributeString("КолТовПросл", strok);
                strok = i < arrCenas.Length ? arrCenas[i] : "";
                if ( !string.IsNullOrWhiteSpace(strok))
                    w.WriteAttributeString("СтоимТовПросл", strok);
                w.WriteEndElement();
            }
        }

    }
}
