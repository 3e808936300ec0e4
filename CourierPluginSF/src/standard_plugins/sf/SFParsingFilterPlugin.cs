/*
 * Parses a chosen invoice exchange file into named header values and picks a display font for each
 * listed file. parse stores the path, reads the whole file and hands its name and bytes to
 * SFFileParser, then copies the parsed fields into headers under fixed keys. getExtraColumnNames
 * returns a subset of those keys as list columns. getItemFont uses the path saved by parse to
 * check the database for an earlier import.
 */
using System;
using System.Linq;

using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

using Courier.NET.GUI;
using Courier.NET.DB;
using Courier.NET.engine;

using MelveLin.engine;
using MelveLin.util;
using MelveLin.GUI;

using System.ServiceModel;

using MelveLin.sf;

namespace CourierPluginSF.standard_plugins.sf {
    public class SFParsingFilterPlugin : DefaultFileParsingFilter {

        public override String getFileDialogTitle() {
            return @"Выберите файл документооборота СФ:";
        }

        /**
         * @param file
         * @return whether parsing was successful
         */
        public override bool parse(String fullpath)
        {
            String fileName;
            SFFileParser parser;

            if (fullpath == null)
                return false;
            fullPath = fullpath;
            // Clearing first keeps values from a previously parsed file from mixing with this
            // one's.
            headers.Clear();

            fileName = Path.GetFileName(fullPath).ToUpper();

            // The parser gets the bare file name without its directory, plus the full file content
            // read into memory at once.
            parser = new SFFileParser(Path.GetFileName(fullpath), File.ReadAllBytes(fullpath));
            headers.Add("КНД", parser.KND);
            headers.Add("Версия", parser.Version);
            headers.Add("ИНН", parser.Sender.INN);
            headers.Add("КПП", parser.Sender.KPP);
            headers.Add("Наим.НП", parser.Sender.Name);
            headers.Add("ИдФайл", parser.IdFile);
            headers.Add("Наименование", parser.Description);
            headers.Add("НомерСчФ", parser.DocNumber);
            headers.Add("НомерКСчФ", parser.KSFDocNumber);
            headers.Add("ДатаСчФ", parser.DocDate);
            headers.Add("ДатаКСчФ", parser.KSFDocDate);

            return true;
        }

        public override String[] getExtraColumnNames() {
            // Each name here is one of the keys parse adds; ИдФайл, Версия, КПП and Наим.НП are
            // stored but not shown as columns.
            String columnsNames = @"ИНН,КНД,НомерСчФ,ДатаСчФ,НомерКСчФ,ДатаКСчФ,Наименование";
            return columnsNames.Split(',');
        }

        public override Font getItemFont() {
            int res;
            if (!strikeoutAlreadyImported)
                return null;
            if (fullPath == null)
                return null;
            String fileName = Path.GetFileName(fullPath).ToLower();
            try
            {
                // Counts non-purged documents with the same lower-cased file name sent by the
                // local organization; any nonzero count marks the file as already imported.
                res = DBHelper.executeScalar<int>("select count(*) from DOCS where DOC_FILENAME=@param1 and DOC_PURGED=CAST(0 as bit) AND DOC_SENDER_ABN_ID=@param2",
                    fileName, CourierEngine.Instance.LocalOrganization.Id);
                return res == 0 ? null : strikeoutFont;
            }
            catch (Exception)
            {
                // If the query fails, an italic variant of the strikeout font is returned, so the
                // row looks different from both imported and new files.
                return new Font(strikeoutFont, FontStyle.Italic);
            }
        }
    }

}
