/*
 * Adapts the sales-book importer to the NO_NDS.91 additional sheet, with its own index, prefix,
 * element names and total-attribute names. runCsv gives each run a fresh list, which earlyCheck
 * passes to findItogoString for every row it receives. initSumms clears the six inherited totals,
 * runs calcLocal on only the first stored segment and copies the results into the
 * underscore-suffixed fields. writeRootAttribs adds those copies to the root element after the
 * base attributes, each through writeDoubleAttributeIfLegitimeValue.
 */
using System;
using System.Xml;
using System.Security.AccessControl;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;
using csv_parser_lib.classes;
using System.Windows.Forms;

namespace csv_parser_lib {
    public class NdsDoplistProdag_91 : NdsKnigaProdag_9 {
        public NdsDoplistProdag_91(Profiler p, bool b) : base(p, b) { }
        /// <summary>
        /// Null until runCsv; it is recreated on every run, so segments from an earlier file do not
        /// carry over.
        /// </summary>
        System.Collections.Generic.List<string[]> listItogoSegments;
        /// <summary>
        /// Snapshots of the inherited totals taken at the end of initSumms; each stays 0 until
        /// initSumms runs.
        /// </summary>
        double
            stoimProd18_ = 0,
            stoimProd10_ = 0,
            stoimProd0_ = 0,
            sumNds18_ = 0,
            sumNds10_ = 0,
            itogo_ = 0
        ;

        protected override void initSumms() {
            // With no Itogo row found, no totals can be derived, so processing stops with an
            // exception.
            if(listItogoSegments.Count == 0)
                throw new Exception("В документе не найдено строчки с исходными значениями Итого, расчет сумм невозможен!");
            // All six totals are zeroed so the snapshot reflects only the first segment and no
            // values left over from earlier work.
            stoimProd0 = stoimProd10 = stoimProd18 = sumNds10 = sumNds18 = itogo = 0;
            calcLocal(listItogoSegments[0]);
            // Copied here so writeRootAttribs reads these fields rather than the inherited ones.
            stoimProd0_ = stoimProd0; stoimProd10_ = stoimProd10; stoimProd18_ = stoimProd18; sumNds10_ = sumNds10; sumNds18_ = sumNds18; itogo_ = itogo;
        }

        override public void runCsv(String s1, ProgressBar pb)
        {
            listItogoSegments = new System.Collections.Generic.List<string[]>();
            base.runCsv(s1, pb);
        }
        protected override void earlyCheck(string[] sarr) { findItogoString(listItogoSegments, sarr); }
        override public String getNdsTag() { return "КнигаПродДЛ"; }
        override public String getNdsAttrib() { return "НаимКнПродДЛ"; }
        protected override string getMainElementName() { return "КнигаПродДЛ"; }
        /// <summary>
        /// protected attribs added to XML root tag.
        /// </summary>
        /// <param name="w">Xml object.</param>
        protected override void writeRootAttribs(XmlTextWriter w) {
            // Base root attributes are written first, so these six follow them on the element.
            base.writeRootAttribs(w);
            writeDoubleAttributeIfLegitimeValue(w, "СумНДСИтКПр10", sumNds10_);
            writeDoubleAttributeIfLegitimeValue(w, "СумНДСИтКПр18", sumNds18_);
            writeDoubleAttributeIfLegitimeValue(w, "ИтСтПродКПр0", stoimProd0_);
            writeDoubleAttributeIfLegitimeValue(w, "ИтСтПродКПр10", stoimProd10_);
            writeDoubleAttributeIfLegitimeValue(w, "ИтСтПродКПр18", stoimProd18_);
            writeDoubleAttributeIfLegitimeValue(w, "ИтСтПродОсвКПр", itogo_);
            
        }
        /// <summary>
        /// Sets the inherited tag-name fields to the names this sheet uses for its VAT and
        /// sales-value totals.
        /// </summary>
        protected override void nameAttribs() {
            tagSumNds_Vsego_10 = "СумНДСВсП1Р9_10";
            tagSumNds_Vsego_18 = "СумНДСВсП1Р9_18";
            tagStProdOsv = "СтПродОсвП1Р9Вс";
            tagStProd10 = "СтПродВсП1Р9_10";
            tagStProd_Vsego_18 = "СтПродВсП1Р9_18";
            tagStProd0 = "СтПродВсП1Р9_0";
        }
        protected override string getIndex() { return "0000091"; }
        protected override string getPriznSved() { return "ПризнСвед91"; }
        protected override string getPref() { return "NO_NDS.91"; }
        protected override string getMultitagName() { return "КнПродДЛСтр"; }

    }   //class NdsDoplistProdag_91

}   //namespace csv_parser_lib
