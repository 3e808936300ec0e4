/*
 * Settings object built on SettHelper with a file name passed to the base. It holds last-used
 * selections, such as indexes and identifiers, along with path properties for export and import
 * locations, a year kept as a string, and interface flags. The constructor sets two defaults that
 * differ from the type defaults.
 */
using CommonLib.util;

namespace WpfFormsLib.classes
{
    public class SettHelper2 : SettHelper
    {   
        /// <summary>
        /// Backing field for pathFns, the only path property here with an explicit field.
        /// </summary>
        string pf;

        public string lastRsCtrlId { get; set; }
        public int LastAbnId { set; get; }
        public int LastDirIndex { set; get; }
        public int PerIndex { set; get; }
        public int PerCatIndex { get; set; }
        public bool CanUnblock { get; set; }
        public bool isUserTmp { get; set; }
        public string PerCatName { get; set; }

        public string pathFns { get { return pf; } set { pf = value; } }
        public string pathPfr { get; set; }
        public string pathRS { get; set; }
        public string pathFss { get; set; }

        public string pathFnsImport { get; set; }
        public string pathPfrImport { get; set; }
        public string pathRSImprt { get; set; }
        public string pathFssImport { get; set; }
        public string pathAnother { get; set; }

        public string year { get; set; }

        public bool IsShowTips { get; set; }
        public bool IsNewPanel { get; set; }

        public bool IsFiasPressed { get; set; }

        public string lastCustomRosstatImportPath { get; set; }

        public SettHelper2(string fn) : base(fn)
        {
            // Starts at -1 rather than 0, so it does not point at the first list entry by default.
            PerIndex = -1;
            IsFiasPressed = true;
        }
    }
}
