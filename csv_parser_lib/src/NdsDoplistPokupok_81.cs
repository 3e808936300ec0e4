/*
 * Adapts the purchase-book importer to the NO_NDS.81 additional sheet by supplying its prefix,
 * index, tag and attribute names. runCsv starts each run with a fresh list, and earlyCheck passes
 * every row it receives, together with that list, to findItogoString. initSumNdsTotal then
 * computes sumNdsTotal from only the first stored segment through calcLocal and keeps the result
 * in itogo1. writeMainTag emits itogo1 as an extra attribute on the main element.
 */
using csv_parser_lib.classes;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace csv_parser_lib
{
    /// <summary>
    /// Doplist document NO_NDS.81.
    /// </summary>
    public class NdsDoplistPokupok_81 : NdsImporterKnigaPokup
    {
        public NdsDoplistPokupok_81(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly) { }

        /// <summary>
        /// Total taken from the first Itogo segment; it stays 0 until initSumNdsTotal runs.
        /// </summary>
        double itogo1 = 0;
        /// <summary>
        /// Null until runCsv creates it, so earlyCheck or initSumNdsTotal would throw if called
        /// before a run.
        /// </summary>
        System.Collections.Generic.List<string[]> listItogoSegments;

        protected override void initSumNdsTotal()
        {
            // An empty list means no Itogo row was found, so the totals cannot be computed and the
            // run stops.
            if(listItogoSegments.Count == 0)
                throw new Exception("В документе не найдено строчки с исходными значениями Итого, расчет сумм невозможен!");
            // Cleared first so that the value copied into itogo1 comes only from this calcLocal
            // call; any later segments are ignored.
            sumNdsTotal = 0;
            calcLocal(listItogoSegments[0]);
            itogo1 = sumNdsTotal;
        }
        
        override public void runCsv(String s1, ProgressBar pb)
        {
            listItogoSegments = new System.Collections.Generic.List<string[]>();
            base.runCsv(s1, pb);
        }
        protected override void earlyCheck(string[] sarr) { findItogoString(listItogoSegments, sarr); }
        protected override String getPref() { return "NO_NDS.81"; }
        protected override String getIndex() { return "0000081"; }
        protected override string getPriznSved() { return "ПризнСвед81"; }
        override public String getNdsTag() { return "КнигаПокупДЛ"; }
        override public String getNdsAttrib() { return "НаимКнПокДЛ"; }
        protected override void writeMainTag(System.Xml.XmlTextWriter w)
        {
            writeMainAndAttr(w, "КнигаПокупДЛ", "СумНДСИтП1Р8");
            // Formatted with providerFinal, the same as the other numeric attributes.
            w.WriteAttributeString("СумНДСИтКПк", itogo1.ToString(providerFinal));
        }
        protected override string getSumNdsAttrNAme() { return "СумНДС"; }
        protected override string getMultyTagName() { return "КнПокДЛСтр"; }
        protected override void writeOneMultyTag(System.Xml.XmlTextWriter w, string[] sarr) { base.writeOneMultyTag(w, sarr); }
    }   //public class NdsDoplistPokupok_81.
}   //namespace csv_parser_lib
