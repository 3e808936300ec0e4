/*
 * Applies the same 508 layout changes as the sales-book importer to the sales additional sheet, on
 * a different base class. It removes the header at 4, appends the customs columns, moves the total
 * indices, and writes row elements through the shared registration-number helper.
 */
using System.Collections.Generic;
using System.Xml;
using static csv_parser_lib.NdsImporterGeneric;

namespace csv_parser_lib.classes.v508
{
    public class ImporterProdagDop91_508 : v506.NdsDoplistProdag_91_506
    {
        public ImporterProdagDop91_508(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
            // Removing header 4 and then appending keeps the four customs columns last, where
            // writeRegNomBlock_508 expects them.
            listHeaders.RemoveAt(4);
            ImporterProdag9_508.addHeadersForTD_2021(listHeaders);
            // The total columns take positions 22 to 29, matching the sales book after the header
            // removal.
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
        /// The currency column sits one position earlier than in the base, following the removed
        /// header.
        /// </summary>
        protected override int getCurrencyIndex()
        {
            var prevR = base.getCurrencyIndex();
            return prevR - 1;
        }


        /// <summary>
        /// The date columns are the same as the sales book's: 3, 6, 8, 10 and 18.
        /// </summary>
        protected override int[] getDateIndices()
        {
            return new int[] { 3, 6, 8, 10, 18 };
        }


        protected override int[] getMultyColIndices()
        {
            return new int[] { 1, 3, 4, 12, 13, 17, 18 };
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


        protected override void writeMainAtribs(XmlTextWriter w, string[] sarr)
        {
            writeMainAtribs508(w, sarr);
        }


        /// <summary>
        /// Cell layout matches the sales book: the payment document is at 17, the buyer at 12 and
        /// 13, and the intermediary at 15 and 16.
        /// </summary>
        protected override void writeOneMultyTag(XmlTextWriter w, string[] sarr)
        {
            var nomDate = new NomDate(sarr, 17);
            string innPokup = sarr[12];
            string kppPokup = sarr[13];
            string innPos = sarr[15];
            string kppPos = sarr[16];

            w.WriteStartElement(getMultitagName());
            writeMainAtribs(w, sarr);

            writeSimple(w, "КодВидОпер", sarr[getKodVidOperIndex()]);
            // The customs block is written after the operation code and before the goods-type
            // code, as in the sales book.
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


    }

}
