/*
 * Social-insurance recipient kind of DirGeneric. It supplies the fixed texts, the КлиентФСС
 * abonent type, the ZIndex 4 and a ProcInfoFss processor, and keeps its import folder in the
 * setting pathFssImport. Its grid has one alias column that is also searchable.
 */
using System.Collections.Generic;
using CommonWpfLib.components.gridsort;
using System.Windows;
using WpfFormsLib.classes.procInfos;

namespace WpfFormsLib.classes.nabivalka.dirs
{
    public class DirFss : DirGeneric
    {
        public override string getPathToSave()
        {
            return engineLib.settHelper.pathFss;
        }

        public override ProcInfo getProcessor()
        {
            return new ProcInfoFss();
        }

        public override string AbnTypeKO
        {
            get
            {
                return ABN_TYPE_FSS;
            }
        }

        public override void setPathForImport(string s)
        {
            // Written here and read back by getInitialDirToLoad, so the next import starts in the
            // folder used last.
            engineLib.settHelper.pathFssImport = s;
        }

        public override string getInitialDirToLoad()
        {
            return engineLib.settHelper.pathFssImport;
        }

        public override int ZIndex
        {
            get
            {
                return 4;
            }
        }

        public override string Title
        {
            get
            {
                return "ФСС";
            }
        }

        public override string getTextForCombo()
        {
            return "Орган ФСС";
        }

        public override string[] getOriginalHeaders()
        {
            return new string[] { "Псевдоним|100" };
        }

        public override string[] getFormItems(ProcInfo proc)
        {
            // One value per row, matching the single Псевдоним header.
            return new string[] { proc.getAlias() };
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

        public override string getSubFolderOfForms()
        {
            // Returns the base empty string, so forms come from no subfolder.
            return base.getSubFolderOfForms();
        }
    }
}
