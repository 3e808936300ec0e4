/*
 * Additional sales sheet built on the 5.06 sales book writer, with its own root tag, row tag,
 * index, prefix and attribute names. runCsv first creates a fresh listItogoSegments, and
 * earlyCheck adds to it the Итого rows that findItogoString finds in each row it receives.
 * initSumms requires at least one collected row, computes the totals from the first one through
 * calcLocal, and copies them into the underscore fields. writeRootAttribs writes those copies
 * after the base attributes, under names set by nameAttribs.
 */
using csv_parser_lib.classes.v505;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace csv_parser_lib.classes.v506
{

    public class NdsDoplistProdag_91_506 : NdsKnigaProdag_9_506
    {
        /// <summary>
        /// Null until runCsv creates it, so calling earlyCheck or initSumms before runCsv throws a
        /// NullReferenceException.
        /// </summary>
        protected List<string[]> listItogoSegments;
        /// <summary>
        /// Snapshots of the base totals taken in initSumms from the first Итого row; only
        /// writeRootAttribs reads them.
        /// </summary>
        protected double stoimProd20_;
        protected double stoimProd18_;
        protected double stoimProd10_;
        protected double stoimProd0_;
        protected double sumNds18_;
        protected double sumNds10_;
        protected double sumNds20_;
        protected double itogo_;
        /// <summary>
        /// Attribute names for the 18 and 20 rate totals; they stay null until nameAttribs runs.
        /// </summary>
        protected string tagStProd_Itogo_20;
        protected string tagStProd_Itogo_18;
        protected string tagSumNds_Itogo_20;
        protected string tagSumNds_Itogo_18;

        public NdsDoplistProdag_91_506(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
        }

        protected override void initSumms()
        {
            // Base totals are zeroed, then calcLocal fills them from listItogoSegments[0] only;
            // any later collected Итого rows are not used here.
            if (listItogoSegments.Count == 0) throw new System.Exception("В документе не найдено строчки с исходными значениями Итого, расчет сумм невозможен!");
            sumNds20 = sumNds18 = sumNds10 = itogo = stoimProd18 = stoimProd10 = stoimProd0 = stoimProd20 = 0.0;
            calcLocal(listItogoSegments[0]);
            stoimProd20_ = stoimProd20;
            stoimProd0_ = stoimProd0;
            stoimProd10_ = stoimProd10;
            stoimProd18_ = stoimProd18;
            sumNds10_ = sumNds10;
            sumNds18_ = sumNds18;
            sumNds20_ = sumNds20;
            itogo_ = itogo;
        }

        /// <summary>
        /// Resetting the list before the base run keeps Итого rows from an earlier file out of this
        /// one's totals.
        /// </summary>
        public override void runCsv(string s1, ProgressBar pb)
        {
            listItogoSegments = new List<string[]>();
            base.runCsv(s1, pb);
        }
        protected override void earlyCheck(string[] sarr)
        {
            findItogoString(listItogoSegments, sarr);
        }

        public override string getNdsTag()
        {
            return "КнигаПродДЛ";
        }
        public override string getNdsAttrib()
        {
            return "НаимКнПродДЛ";
        }
        protected override string getMainElementName()
        {
            return "КнигаПродДЛ";
        }

        protected override void writeRootAttribs(XmlTextWriter w)
        {
            base.writeRootAttribs(w);
            // Each value goes through writeDoubleAttributeIfLegitimeValue, whose own rule decides
            // whether the attribute is written.
            writeDoubleAttributeIfLegitimeValue(w, "СумНДСИтКПр10", sumNds10_);
            writeDoubleAttributeIfLegitimeValue(w, tagSumNds_Itogo_18, sumNds18_);
            writeDoubleAttributeIfLegitimeValue(w, tagSumNds_Itogo_20, sumNds20_);
            writeDoubleAttributeIfLegitimeValue(w, "ИтСтПродКПр0", stoimProd0_);
            writeDoubleAttributeIfLegitimeValue(w, "ИтСтПродКПр10", stoimProd10_);
            writeDoubleAttributeIfLegitimeValue(w, tagStProd_Itogo_18, stoimProd18_);
            writeDoubleAttributeIfLegitimeValue(w, tagStProd_Itogo_20, stoimProd20_);
            writeDoubleAttributeIfLegitimeValue(w, "ИтСтПродОсвКПр", itogo_);
        }

        protected override void nameAttribs()
        {
            // Sets both this class's Итого-level names and the per-sheet names of the base class,
            // with the _20 names alongside the _18 ones.
            tagStProd_Itogo_20 = "ИтСтПродКПр20";
            tagStProd_Itogo_18 = "ИтСтПродКПр18";
            tagSumNds_Itogo_20 = "СумНДСИтКПр20";
            tagSumNds_Itogo_18 = "СумНДСИтКПр18";

            tagSumNds_Vsego_10 = "СумНДСВсП1Р9_10";
            tagSumNds_Vsego_18 = "СумНДСВсП1Р9_18";
            tagStProdOsv = "СтПродОсвП1Р9Вс";
            tagStProd10 = "СтПродВсП1Р9_10";
            tagStProd_Vsego_18 = "СтПродВсП1Р9_18";
            tagStProd0 = "СтПродВсП1Р9_0";

            tagSumNds_Vsego_20 = "СумНДСВсП1Р9_20";
            tagStProd_Vsego_20 = "СтПродВсП1Р9_20";
        }

        protected override string getIndex()
        {
            return "0000091";
        }

        protected override string getPriznSved()
        {
            return "ПризнСвед91";
        }

        protected override string getPref()
        {
            return "NO_NDS.91";
        }

        protected override string getMultitagName()
        {
            return "КнПродДЛСтр";
        }

        protected override List<string> getKodListOperList()
        {
            // When versForm equals VER_504, the base sales book list is kept; any other version
            // uses the 5.05 sales list.
            if (versForm.Equals(VER_504)) return base.getKodListOperList();
            return NdsKnigaProdag_9_505.getKodListOper505();
        }
    }
}
