/*
 * Tax-inspection recipient kind of DirGeneric. It supplies the fixed texts, the НП abonent type
 * and a ProcInfoFns processor, and keeps its import folder in the engineLib.settHelper setting
 * pathFnsImport. Its two DirAttrib properties become input panels through the base getPanels. Its
 * single grid column shows each processor's Knd.
 */
using System.Collections.Generic;
using System.Windows;
using CommonLib;
using CommonLib.SQL;
using CommonWpfLib.components.gridsort;
using CommonWpfLib.utils.check;
using CommonWpfLib.utils.check.fns;
using WpfFormsLib.classes.procInfos;
using System.Windows.Controls;

namespace WpfFormsLib.classes.nabivalka.dirs
{
    public class DirFns : DirGeneric
    {
        public override string Title
        {
            get
            {
                return "ФНС";
            }
        }

        public override string getInitialDirToLoad()
        {
            // The same setting is written by setPathForImport, so the folder chosen in the last
            // import becomes the next starting folder.
            return engineLib.settHelper.pathFnsImport;
        }

        public override void setPathForImport(string s)
        {
            engineLib.settHelper.pathFnsImport = s;
        }

        public override string AbnTypeKO
        {
            get
            {
                return ABN_TYPE_NP;
            }
        }

        public override int ZIndex
        {
            get
            {
                // Lowest ZIndex among the shown subclasses; the others return 1, 3 and 4, and the
                // base default is 1000.
                return 0;
            }
        }

        private const string KND = "КНД";

        public override string getPathToSave()
        {
            return engineLib.settHelper.pathFns;
        }

        public override string getTextForCombo()
        {
            return "Налоговую инспекцию";
        }

        private bool my
        {
            get
            {
                return true;
            }
        }

        //==============================================================================

        [DirAttrib(typeof(TextBoxInn), "ИНН_1")]
        public string Inn { get; set; }

        /// <summary>
        /// Gets a panel titled Кодъ НО that uses a TextBoxTaxcode plugin, and its value is saved in
        /// the XML under the element name Taxcode.
        /// </summary>
        [DirAttrib(typeof(TextBoxTaxcode), "Кодъ НО")]
        public string Taxcode { get; set; }

        //==============================================================================

        private void addPanel(List<PanelCheck> res)
        {
        }

        public override string[] getOriginalHeaders()
        {
            // One header, so getFormItems returns exactly one value per row.
            return new string[] { "КНД|75" };
        }

        public override void setColumns(GridSort gs)
        {
            // Columns 0, 2 and 3 get Auto width; column 1 keeps whatever width GridSort already
            // gives it.
            GridLength gl = new GridLength(1, GridUnitType.Auto);
            gs.setColumnWidth(gl, 0);
            gs.setColumnWidth(gl, 2);
            gs.setColumnWidth(gl, 3);
        }

        public override ProcInfo getProcessor()
        {
            return new ProcInfoFns();
        }

        public override string[] getFormItems(ProcInfo proc)
        {
            // The single value matches the single КНД header.
            return new string[] { proc.Knd };
        }

        public override List<string> getHeadersToSearch()
        {
            // The base list starts with Наименование, so the result is [Наименование, КНД].
            List<string> res = base.getHeadersToSearch();
            res.Add(KND);
            return res;
        }

        public override List<PerCat> getPeriodCategories()
        {
            // The base gives month and kvartal, so this returns [month, kvartal, none].
            List<PerCat> res = base.getPeriodCategories();
            res.Add(PerCat.none);
            return res;
        }
    }
}
