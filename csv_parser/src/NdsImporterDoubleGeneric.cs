/*
 * Shared base for the two journal importers. It holds per-row amount arrays, which readSomeFields
 * fills from columns 19–25 and writeSomeFields emits as attributes, and it writes the
 * invoice-number attributes common to both tables. Subclasses call readSomeFields with the entry
 * count and then writeSomeFields once per entry index. findSuperLast chooses how an all-blank row
 * is handled based on needsFirstBlock.
 */
using csv_parser.classes;
using System;
using System.Collections.Generic;
using System.Xml;

namespace csv_parser
{
    public abstract class NdsImporterDoubleGeneric : NdsImporterGeneric
    {
        protected const string dontNeedCalc = "данный документ не требует расчетов";
        
        /// <summary>
        /// These are filled by readSomeFields for the current row only; each holds max entries and
        /// is overwritten on the next call.
        /// </summary>
        protected string[] okv;
        protected string[] stoimVsego;
        protected string[] vTomChisleNds;
        protected string[] raznStoimUmen;
        protected string[] raznStoimUvel;
        protected string[] raznNdsUmen;
        protected string[] raznNdsUvel;

        /// <summary>
        /// требуется ли первый блок SvPokup (в Книге продаж нет такого, а в остальных есть)
        /// </summary>
        protected abstract bool needsFirstBlock();

        public NdsImporterDoubleGeneric(Profiler profiler1, bool actualEarly)
            : base(profiler1, actualEarly)
        {
            
        }
        protected override bool findSuperLast(string[] sarr, string s)
        {
            // Joining all cells and trimming detects a row in which every cell is blank.
            string ss = string.Join("", sarr);
            if (ss.Trim().Length == 0)
            {
                // A blank row returns false when the first block is needed; otherwise the first
                // and last markers are cleared and true is returned. Every non-blank row returns
                // true.
                if (needsFirstBlock())
                    return false;
                else
                {
                    sarrFirst = null;
                    sarrLast = null;
                    return true;
                }
                
            }
            return true;
        }
        protected string[] getMulty(string[] sarr, int index, int mandatory)
        {
            // The list is padded with nulls up to mandatory: "a|b" with mandatory 3 gives ["a",
            // "b", null].
            string[] spl = sarr[index].Split('|');
            if (spl.Length == mandatory)
                return spl;
            else
            {
                var lis = new List<string>(spl);
                // A column with more parts than mandatory makes this size negative, and the
                // allocation then throws OverflowException.
                string[] map = new string[mandatory - spl.Length];
                lis.AddRange(map);
                return lis.ToArray();
            }
        }
        protected void readSomeFields(string[] sarr, int max)
        {
            okv = getMulty(sarr, 19, max);
            stoimVsego = getMulty(sarr, 20, max);
            vTomChisleNds = getMulty(sarr, 21, max);
            raznStoimUmen = getMulty(sarr, 22, max);
            raznStoimUvel = getMulty(sarr, 23, max);
            raznNdsUmen = getMulty(sarr, 24, max);
            raznNdsUvel = getMulty(sarr, 25, max);
        }

        protected void writeMainAtribs(XmlTextWriter w, string[] sarr)
        {
             // NomDate is built from columns 3, 5, 7 and 9, the first column of each number/date
             // pair in both tables' headers.
             NomDate schf = new NomDate(sarr, 3);
             NomDate ischf = new NomDate(sarr, 5);
             NomDate kschf = new NomDate(sarr, 7);
             NomDate ikschf = new NomDate(sarr, 9);

             writeAttribIfValueLegitime(w, "НомерПор", sarr[0]);
             schf.writeAttribs(w, "НомСчФПрод", "ДатаСчФПрод");
             ischf.writeAttribs(w, "НомИспрСчФ", "ДатаИспрСчФ");
             kschf.writeAttribs(w, "НомКСчФПрод", "ДатаКСчФПрод");
             ikschf.writeAttribs(w, "НомИспрКСчФ", "ДатаИспрКСчФ");
        }

        protected void writeSomeFields(XmlTextWriter w, int i)
        {
            // i must be below the max given to the last readSomeFields call, or these arrays throw
            // IndexOutOfRangeException.
            writeAttribIfValueLegitime(w, "ОКВ", okv[i]);
            writeAttribIfValueLegitime(w, "СтоимТовСчФВс", stoimVsego[i]);
            writeAttribIfValueLegitime(w, "СумНДССчФ", vTomChisleNds[i]);

            writeAttribIfValueLegitime(w, "РазСтКСчФУм", raznStoimUmen[i]);
            writeAttribIfValueLegitime(w, "РазСтКСчФУв", raznStoimUvel[i]);
            
            writeAttribIfValueLegitime(w, "РазНДСКСчФУм", raznNdsUmen[i]);
            writeAttribIfValueLegitime(w, "РазНДСКСчФУв", raznNdsUvel[i]);
        }
    }
}
