/*
 * Pension-fund recipient kind of DirGeneric. It supplies the fixed texts, the Страхователь abonent
 * type, the ZIndex 1 and a ProcInfoPfr processor, and keeps its import folder in the setting
 * pathPfrImport. Two DirAttrib fields become plugin-less panels. The grid shows one alias column
 * that is also searchable.
 */
using System.Collections.Generic;
using WpfFormsLib.classes.procInfos;
using CommonWpfLib.components.gridsort;
using System.Windows;

namespace WpfFormsLib.classes.nabivalka.dirs
{
    public class DirPfr : DirGeneric
    {
        public override string Title
        {
            get
            {
                return "ПФР";
            }
        }

        public override string AbnTypeKO
        {
            get
            {
                return ABN_TYPE_PFR;
            }
        }

        public override string getInitialDirToLoad()
        {
            return engineLib.settHelper.pathPfrImport;
        }

        public override void setPathForImport(string s)
        {
            // Read back by getInitialDirToLoad, so the next import starts in the folder used last.
            engineLib.settHelper.pathPfrImport = s;
        }

        public override string getPathToSave()
        {
            return engineLib.settHelper.pathPfr;
        }

        public override string getTextForCombo()
        {
            return "Пенсионный фонд";
        }


        //========================================================================================
        [DirAttrib("код пфр")]
        public string PfrCode{ get; set; }

        /// <summary>
        /// пенсионный возраст
        /// </summary>
        [DirAttrib("пенсионный возраст")]
        public int PensAge { get; set; }

        public override string[] getOriginalHeaders()
        {
            return new string[] { "Псевдоним|100" };
        }

        public override int ZIndex
        {
            get
            {
                return 1;
            }
        }

        public override ProcInfo getProcessor()
        {
            return new ProcInfoPfr();
        }

        public override string[] getFormItems(ProcInfo proc)
        {
            // One value per row, matching the single Псевдоним header.
            return new string[]{ proc.getAlias()};
        }

        public override void setColumns(GridSort gs)
        {
            // Fixed at 100 pixels, the same number that follows the bar in the header string.
            gs.setColumnWidth(new GridLength(100, GridUnitType.Pixel), 0);
        }

        public override List<string> getHeadersToSearch()
        {
            List<string> res = base.getHeadersToSearch();
            // The result is [Наименование, Псевдоним].
            res.Add("Псевдоним");
            return res;
        }
    }
}
