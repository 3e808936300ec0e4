/*
 * Purchase additional-sheet subclass with three changes. It writes no NomTd attribute, it reports
 * the iStoimPokup and iSumNds cells as blank columns 15 and 16, and after the base tags it writes
 * one РегНомТД element per entry of column 19. The static getBlankColumns is also called by
 * NdsImporterKnigaPokup_505, and the operation-code list comes from that class.
 */
using csv_parser_lib.classes.v506;
using System.Collections.Generic;
using System.Xml;

namespace csv_parser_lib.classes.v505
{
    public class NdsDoplistPokupok_81_505 : NdsDoplistPokupok_81
    {
        public NdsDoplistPokupok_81_505(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
        }

        protected override void writeNomTdAtrib(XmlTextWriter w, string nomTd)
        {
            //Не пишем. Данный атрибут не действителен для этих форм
        }

        protected override string getRequiredErrors(string[] sarr)
        {
            return getBlankColumns(sarr, "15", "16", iStoimPokup, iSumNds);
        }

        /// <summary>
        /// Returns null when both cells sarr[x1] and sarr[x2] contain non-whitespace text,
        /// otherwise the labels of the blank ones joined by commas. For example, both blank gives
        /// "15,16", and only the second blank gives "16". Both indices must lie inside sarr or the
        /// indexing throws.
        /// </summary>
        public static string getBlankColumns(string[] sarr, string exCol1, string excCol2, int x1, int x2)
        {
            string s1 = sarr[x1];
            string s2 = sarr[x2];
            List<string> ls = new List<string>();
            if (string.IsNullOrWhiteSpace(s1)) ls.Add(exCol1);
            if (string.IsNullOrWhiteSpace(s2)) ls.Add(excCol2);
            if (ls.Count == 0) return null;
            return string.Join(",", ls);
        }

        protected override void writeMoreTags(XmlTextWriter w, string[] sarr)
        {
            base.writeMoreTags(w, sarr);
            writeRegNomTd(w, sarr);
        }

        protected virtual void writeRegNomTd(XmlTextWriter w, string[] sarr)
        {
            // Column 19 is read by zero-based index and may hold several numbers split by
            // separatorCommon; a blank cell writes nothing.
            string s = sarr[19];
            if (string.IsNullOrWhiteSpace(s)) return;
            string[] arr = s.Split(separatorCommon);
            foreach (string s1 in arr)
            {
                // Each entry is compared and written trimmed, so entries "A", " - ", "B" produce
                // РегНомТД elements A and B only.
                if (s1.Trim() == "-") continue;
                writeSimple(w, "РегНомТД", s1.Trim());
            }
        }

        protected override List<string> getKodListOperList()
        {
            return NdsImporterKnigaPokup_505.getKodListOper505();
        }
    }
}
