/*
 * Purchase book subclass with the same overrides as NdsDoplistPokupok_81_505. Cells iStoimPokup
 * and iSumNds are reported as blank columns 15 and 16, no NomTd attribute is written, and РегНомТД
 * elements from column 19 follow the base tags. Its static code list is reused by
 * NdsDoplistPokupok_81_505.
 */
using csv_parser_lib.classes.v506;
using System.Collections.Generic;
using System.Xml;

namespace csv_parser_lib.classes.v505
{
    public class NdsImporterKnigaPokup_505 : NdsImporterKnigaPokup
    {
        public NdsImporterKnigaPokup_505(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
        }

        protected override string getRequiredErrors(string[] sarr)
        {
            return NdsDoplistPokupok_81_505.getBlankColumns(sarr, "15", "16", iStoimPokup, iSumNds);
        }

        protected override void writeNomTdAtrib(XmlTextWriter w, string nomTd)
        {
            //Не пишем. Данный атрибут не действителен для этих форм
        }

        protected override void writeMoreTags(XmlTextWriter w, string[] sarr)
        {
            base.writeMoreTags(w, sarr);
            writeRegNomTd(w, sarr);
        }

        /// <summary>
        /// Same column-19 handling as in NdsDoplistPokupok_81_505: a blank cell writes nothing,
        /// entries equal to "-" after trimming are skipped, and the others are written trimmed.
        /// </summary>
        protected virtual void writeRegNomTd(XmlTextWriter w, string[] sarr)
        {
            string s = sarr[19];
            if (string.IsNullOrWhiteSpace(s)) return;
            string[] arr = s.Split(separatorCommon);
            foreach (string s1 in arr)
            {
                if (s1.Trim() == "-") continue;
                writeSimple(w, "РегНомТД", s1.Trim());
            }
        }

        public static List<string> getKodListOper505()
        {
            // Codes are two-character zero-padded strings, so they only match input text in that
            // form. A new list is built on each call, so a caller may change it.
            return new List<string>("01,02,06,13,15,16,17,18,19,20,22,23,24,25,26,27,28,32,36,41,42,43,44,34".Split(','));
        }
        protected override List<string> getKodListOperList()
        {
            return getKodListOper505();
        }

    }
}
