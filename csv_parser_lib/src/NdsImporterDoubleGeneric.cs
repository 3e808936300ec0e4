/*
 * Abstract base for importers that read rows of a two-block book as arrays of cells and write them
 * as XML elements and attributes through an XmlTextWriter. findSuperLast decides what a blank row
 * means: when the first block is not needed, the first blank row discards the row markers
 * collected so far, so only second-block rows are kept. Rows use fixed column positions: 0 for the
 * ordinal, 3–10 for numbers and dates, 11–13 for the counterparty, 14–18 for the intermediary and
 * 19–25 for currency and amounts. readSomeFields must run before writeSomeFields, because
 * writeSomeFields indexes the arrays that readSomeFields fills.
 */
namespace csv_parser_lib {
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Linq;

    public abstract class NdsImporterDoubleGeneric : NdsImporterGeneric  {

        /// <summary>
        /// Filled by readSomeFields from columns 19–25, in this order. Each array holds the
        /// '|'-separated parts of one cell, padded with nulls to the requested count, so
        /// writeSomeFields can read every array with the same index.
        /// </summary>
        protected string[] okv;
        protected string[] stoimVsego;
        protected string[] vTomChisleNds;
        protected string[] raznStoimUmen;
        protected string[] raznStoimUvel;
        protected string[] raznNdsUmen;
        protected string[] raznNdsUvel;

        protected const string dontNeedCalc = "данный документ не требует расчетов";

        /// <summary>
        /// When true, a blank row makes findSuperLast return false. When false, the first blank row
        /// is treated as the border before the second block.
        /// </summary>
        protected abstract bool needsFirstBlock();

        protected int firstLineIndex0 = -1;
        protected int lastLineIndex0 = -1;

        /// <summary>
        /// Becomes true on the first blank row when needsFirstBlock is false, and is not set back
        /// in this class. Later blank rows therefore only log and no longer clear the markers.
        /// </summary>
        bool secondBlockFound = false;

        /// <summary>
        /// These are fields rather than constants, so a derived class can assign other attribute
        /// names before writeMainAtribs uses them.
        /// </summary>
        protected string ДатаВыст = "ДатаВыст";
        protected string НомерПор = "НомерПор";
        protected string НомСчФПрод = "НомСчФПрод";
        protected string НомИспрСчФ = "НомИспрСчФ";
        protected string НомКСчФПрод = "НомКСчФПрод";
        protected string НомИспрКСчФ = "НомИспрКСчФ";
        protected string ДатаСчФПрод = "ДатаСчФПрод";
        protected string ДатаИспрСчФ = "ДатаИспрСчФ";
        protected string ДатаКСчФПрод = "ДатаКСчФПрод";
        protected string ДатаИспрКСчФ = "ДатаИспрКСчФ";

        public NdsImporterDoubleGeneric(classes.Profiler profiler1, bool actualEarly)
            : base(profiler1, actualEarly) {
            needsRedWarning = false;
        }

        /// <summary>
        /// Returns a format string with one {0} placeholder; the caller fills in the text shown
        /// inside the div, e.g. with string.Format.
        /// </summary>
        protected string getDivForPretable() {
            string f = "<div style='margin:5px; font-size:80%; font-weight:bold; font-style:normal;' >{0}</div>";
            return f;
        }

        protected override bool findSuperLast(string[] sarr, string s) {

            // Cells are joined with no separator, so a row counts as blank only when every cell is
            // empty or whitespace. For example, {"", " ", ""} joins to " ", which trims to length
            // zero.
            string concat = String.Join("", sarr);

            if (concat.Trim().Length == 0) {
                if (needsFirstBlock()) {
                    return false;
                } else {
                    // On the first blank row, sarrFirst and sarrLast are cleared so the markers
                    // are refilled from rows of the second block.
                    if (!secondBlockFound) {
                        sarrFirst = null;
                        sarrLast = null;
                        secondBlockFound = true;
                        log("---- в двойной книге нашли пустую строку первый раз, сбрасываем найденные до этого строки");
                    } else {
                        log("---- в двойной книге нашли пустую строку ВТОРОЙ РАЗ, считаем что это пустые лишние ячейки");
                        log("начальная и конечная строка второго блока, которые считаем корректными:");
                        log(string.Join("|", sarrFirst));
                        log(string.Join("|", sarrLast));
                    }
                    // Returning true keeps scanning. The only false result is a blank row when
                    // needsFirstBlock is true.
                    return true;
                }
            } else return true;

        }

        /// <summary>
        /// получаем значения перечисленные с разделителем |
        /// например СтВсГ|НДС - будет два значения, по индексу вернется массив 
        /// с двумя элементами 
        /// </summary>
        /// <param name="sarr"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        protected string[] getMulty(string[] sarr, int index, int mandatory = 2) {

            // Splits the cell on '|' and pads with nulls up to mandatory. With mandatory 2:
            // "100|20" gives {"100","20"}, "100" gives {"100", null}, "" gives {"", null}, and
            // "1|2|3" throws.
            string[] multy = sarr[index].Split(new char[] { '|' });

            if (multy.Length == mandatory) return multy;
            else if (multy.Length < mandatory) {
                List<string> lst = new List<string>(multy);
                // New array elements default to null, so the padding entries are null, not empty
                // strings.
                string[] f = new string[mandatory - multy.Length];
                lst.AddRange(f);
                return lst.ToArray();           
            } else throw new NotImplementedException("после разделения получилось меньше значений, чем неообходимо");
        }

        /// <summary>
        /// пишется ли в тег значение из строки s или слово "без Ндс"
        /// </summary>
        /// <param name="w"></param>
        /// <param name="s"></param>
        protected void writeSumNdsOrBezNds(XmlTextWriter w, string s) {

            // The value is lowercased and trimmed before comparing, so " Без НДС " matches and
            // writes the fixed БезНДС element. Any other text is written as a numeric СумНДС.
            if (s.ToLower().Trim() == "без ндс") {
                w.WriteStartElement("БезНДС");
                w.WriteString("без НДС");
                w.WriteEndElement();
            } else {
                writeTagWithSimpleDouble(w, "СумНДС", s);
            }

        }

        protected void writeTagWithSimpleDouble(XmlTextWriter w, string tag, string s) {
            w.WriteStartElement(tag);
            var d = getDoubleOrZero(s);
            // Formatting with providerFinal makes the decimal separator follow that provider
            // rather than the current culture.
            w.WriteString(d.ToString(providerFinal));
            w.WriteEndElement();
        }

        private void writeUmOrUvel(XmlTextWriter w, string s, string tag) {
            // A blank cell writes no element, so only the sides that carry a value appear.
            if (!String.IsNullOrWhiteSpace(s)) {
                writeTagWithSimpleDouble(w, tag, s);
            }
        }

        /// <summary>
        /// пишем блок разницы стоимости
        /// </summary>
        /// <param name="w"></param>
        /// <param name="sarr"></param>
        protected void writeRaznStoim(XmlTextWriter w, string[] sarr) {

            // Columns 22 and 23 hold the decrease and increase of cost. The wrapper is written
            // only if at least one of them is present. For example, with 22 = "" and 23 = "150",
            // the wrapper contains only Увел.
            var cond = !String.IsNullOrWhiteSpace(sarr[22]) || !String.IsNullOrWhiteSpace(sarr[23]);

            if (cond) {
                w.WriteStartElement("РазнСтоимКСчФ");
                writeUmOrUvel(w, sarr[22], "Ум");
                writeUmOrUvel(w, sarr[23], "Увел");
                w.WriteEndElement();
            }
        }

        /// <summary>
        /// пишем блок суммы НДС
        /// </summary>
        /// <param name="w"></param>
        /// <param name="sarr"></param>
        protected void writeRaznNDS(XmlTextWriter w, string[] sarr) {
            // Columns 24 and 25 follow the same pattern as cost. Each present side wraps either
            // СумНДС or БезНДС.
            string s = sarr[24];
            string s1 = sarr[25];

            bool cond = !String.IsNullOrWhiteSpace(s) || !String.IsNullOrWhiteSpace(s1);

            if (cond) {
                w.WriteStartElement("РазнНДСКСчФ");
                if (!String.IsNullOrWhiteSpace(s)) {
                    w.WriteStartElement("Ум");
                    writeSumNdsOrBezNds(w, s);
                    w.WriteEndElement();
                }
                if (!String.IsNullOrWhiteSpace(s1)) {
                    w.WriteStartElement("Увел");
                    writeSumNdsOrBezNds(w, s1);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        /// <summary>
        /// max is passed to getMulty as the required count, so each array gets exactly max entries;
        /// a cell with more parts throws.
        /// </summary>
        protected void readSomeFields(string[] sarr, int max) {
            okv = getMulty(sarr, 19, max);
            stoimVsego = getMulty(sarr, 20, max);
            vTomChisleNds = getMulty(sarr, 21, max);
            raznStoimUmen = getMulty(sarr, 22, max);
            raznStoimUvel = getMulty(sarr, 23, max);
            raznNdsUmen = getMulty(sarr, 24, max);
            raznNdsUvel = getMulty(sarr, 25, max);
        }


        protected void writeProdOrPokupAttribs(XmlTextWriter w, string[] sarr, string tag) {

            // Column 11 holds the name, 12 the INN and 13 the KPP. A 12-character INN is written
            // as ИННФЛ, and KPP is then skipped even if present. Otherwise ИННЮЛ and КПП are each
            // written only when non-empty.
            string inn1 = sarr[12].Trim();
            string kpp1 = sarr[13].Trim();
            string name1 = sarr[11].Trim();
            if (inn1.Length == 12) {
                w.WriteAttributeString("ИННФЛ", inn1);
            } else { // не 12 символов - пишем ИННЮЛ и КПП, если они заданы
                if (inn1.Length > 0) w.WriteAttributeString("ИННЮЛ", inn1);
                if (kpp1.Length > 0) w.WriteAttributeString("КПП", kpp1);
            }
            if (name1.Length > 0) w.WriteAttributeString(tag, name1);
        }

        public string getIdFile() {
            return idFile;
        }

        protected void writePosredIfNotEmpty(XmlTextWriter w, string[] sarr, string naimTag, string innULtag, string kppTag, string innFLtag, string nomerTag, bool needDateAndInnFL) {

            // Columns 14–18 hold the intermediary's name, INN, KPP, number and date. When
            // isArrayEmpty reports all five as empty, no СвПосредн element is written.
            string[] possibles = new string[] { sarr[14], sarr[15], sarr[16], sarr[17], sarr[18] };

            if (isArrayEmpty(possibles)) return; // нету данных

            w.WriteStartElement("СвПосредн");

            string inn = sarr[15];
            string kpp = sarr[16];
            // A blank KPP selects the individual-entrepreneur branch. The date attribute and an
            // unconditional INN attribute are written only when needDateAndInnFL is true;
            // otherwise the INN goes through writeAttribIfValueLegitime.
            if (string.IsNullOrWhiteSpace(kpp)) { // это ИП
                w.WriteStartElement("СведИП");
                // В версии 5.04 выгрузка не содержит атрибут ДатаСчФпрод и ИННФЛ
                if (needDateAndInnFL) w.WriteAttributeString(innFLtag, sarr[15]);
                else writeAttribIfValueLegitime(w, innFLtag, sarr[15]);
                w.WriteAttributeString(nomerTag, sarr[17]);

                if (needDateAndInnFL) w.WriteAttributeString("ДатаСчФпрод", sarr[18]);
                writeFIOIP(w, sarr);
            } else {  // это ЮЛ
                w.WriteStartElement("СведЮЛ");

                w.WriteAttributeString(naimTag, sarr[14]);
                w.WriteAttributeString(innULtag, sarr[15]);
                w.WriteAttributeString(kppTag, sarr[16]);
                w.WriteAttributeString(nomerTag, sarr[17]);
                if (needDateAndInnFL) w.WriteAttributeString("ДатаСчФпрод", sarr[18]);
            }
            // Both branches open exactly one inner element, so these two calls close it and then
            // СвПосредн.
            w.WriteEndElement();
            w.WriteEndElement();
        }

        protected void writePosredIfNotEmpty1(XmlTextWriter w, string[] sarr, Action<XmlTextWriter, string[]> actFL, Action<XmlTextWriter, string[]> actUL) {

            string[] possibles = new string[] { sarr[14], sarr[15], sarr[16], sarr[17], sarr[18] };

            if (isArrayEmpty(possibles)) return; // нету данных

            w.WriteStartElement("СвПосредн");

            string inn = sarr[15];
            // Unlike writePosredIfNotEmpty, the branch is chosen by a 12-character INN rather than
            // by a blank KPP. The caller-supplied actions write the attributes of each branch.
            if (inn.Length == 12) { // это ИП
                w.WriteStartElement("СведИП");
                actFL(w, sarr);


            } else {  // это ЮЛ
                w.WriteStartElement("СведЮЛ");
                actUL(w, sarr);
            }
            w.WriteEndElement();
            w.WriteEndElement();
        }



        protected void writeFIOIP(XmlTextWriter w, string[] sarr) {
            w.WriteStartElement("ФИОИП");

            // Cell 14 is split into three parts. The first out value is written as Фамилия, the
            // second as Имя and the third as Отчество.
            getFioFromOneCell(sarr[14], out string name, out string surname, out string otch);
            w.WriteAttributeString("Фамилия", name);
            w.WriteAttributeString("Имя", surname);
            w.WriteAttributeString("Отчество", otch);

            w.WriteEndElement();
        }

        /// <summary>
        /// Пишет порядковый номер, а затем номера и даты счета-фактуры, исправления,
        /// корректировочного счета-фактуры и исправления корректировочного
        /// </summary>
        protected virtual void writeMainAtribs(XmlTextWriter w, string[] sarr) {
            // NomDate objects are built from start columns 3, 5, 7 and 9. The ordinal from column
            // 0 is written first, then the four number/date pairs in this fixed order.
            NomDate nomder = new NomDate(sarr, 3);
            NomDate isprder = new NomDate(sarr, 5);
            NomDate knomder = new NomDate(sarr, 7);
            NomDate isprkder = new NomDate(sarr, 9);

            writeAttribIfValueLegitime(w, НомерПор, sarr[0]);

            nomder.writeAttribs(w, НомСчФПрод, ДатаСчФПрод);
            isprder.writeAttribs(w, НомИспрСчФ, ДатаИспрСчФ);
            knomder.writeAttribs(w, НомКСчФПрод, ДатаКСчФПрод);
            isprkder.writeAttribs(w, НомИспрКСчФ, ДатаИспрКСчФ);
        }

        /// <summary>
        /// Virtual, so a derived class can change how the total cost attribute is written.
        /// </summary>
        protected virtual void write_СтоимТовСчФВс(XmlTextWriter w, string ss) {
            writeDoubleNotRequiredAttrib(w, "СтоимТовСчФВс", ss, true);
        }

        /// <summary>
        /// i selects which '|'-part of each cell is written. For example, with "100|20" in column
        /// 20 and max 2, i = 0 writes 100 as СтоимТовСчФВс and i = 1 writes 20. Where a cell had
        /// fewer parts, the padding null is passed on.
        /// </summary>
        protected void writeSomeFields(XmlTextWriter w, int i) {
            writeAttribIfValueLegitime(w, "ОКВ", okv[i]);
            write_СтоимТовСчФВс(w, stoimVsego[i]);
            writeDoubleNotRequiredAttrib(w, "СумНДССчФ", vTomChisleNds[i], true);

            writeDoubleNotRequiredAttrib(w, "РазСтКСчФУм", raznStoimUmen[i], true);
            writeDoubleNotRequiredAttrib(w, "РазСтКСчФУв", raznStoimUvel[i], true);
            writeDoubleNotRequiredAttrib(w, "РазНДСКСчФУм", raznNdsUmen[i], true);
            writeDoubleNotRequiredAttrib(w, "РазНДСКСчФУв", raznNdsUvel[i], true);
        }



    }
}
