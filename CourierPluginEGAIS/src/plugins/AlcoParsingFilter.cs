/*
 * Import-dialog filter that reads report headers from XML files. Each parse call clears the header
 * table and records the path. For a file ending in .XML, EGAISFileParser is run, and the form
 * number, period, year and correction number are added as columns. Other files are accepted with
 * no headers.
 */
using System.IO;

using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.util;
using CourierPluginEGAIS.util;

namespace CourierPluginEGAIS.plugins
{
    public class AlcoParsingFilter : DefaultFileParsingFilter
    {
        protected EGAISFileParser header = null;

        public override bool parse(string fullpath)
        {
            headers.Clear();

            // The path is stored before the extension test, so non-XML files still get an icon.
            fullPath = fullpath;

            // check file content
            var name = Path.GetFileName(fullPath).ToUpper();
            // The extension test is case-insensitive because the name was upper-cased.
            if (!name.EndsWith(".XML"))
                return true;

            header = new EGAISFileParser();
            header.parse(fullpath, null);

            headers.Add("Ном.формы", header.FormNumber);
            headers.Add("Период", header.OtchPeriod);
            headers.Add("Год", header.OtchPeriodYear.ToString());
            // An empty correction number marks the first submission and is shown as "Первичная".
            headers.Add("Ном.корр", string.IsNullOrEmpty(header.CorrNumber) ? "Первичная" : header.CorrNumber.ToString());

            return true;
        }

        public override string[] getExtraColumnNames()
        {
            // Five column names are listed, but parse fills only four keys. The last name is the
            // one parse uses for the correction number.
            return new string[] { "Ном.формы", "Период", "Год", "Ном.Корр.", "Ном.корр" };
        }

        public override string getItemIconName()
        {
            // The icon is empty until parse has been called.
            if (fullPath == null)
                return "";

            return "nalog.png";
        }

        public override string getOnlineHelpPage()
        {
            return "import_alco";
        }

        public override string getFileDialogTitle()
        {
            return "Выберите файл отчетности ФСРАР:";
        }
    }
}
