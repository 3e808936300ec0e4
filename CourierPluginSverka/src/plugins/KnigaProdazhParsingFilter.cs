/*
 * Reads a sales-book file and fills the filter's header values. It follows the same steps as the
 * purchase-book filter, but uses KnigaProdazhSaxParser and reports three amounts, one per digest
 * key, instead of a single one. The INN and date come from the underscore-separated file name. The
 * correction number and the quarter come from the parsed digest. The names returned by
 * getExtraColumnNames are the same seven keys that parse adds.
 */
using System;
using System.Collections.Generic;
using Courier.NET.engine;
using System.IO;
using CourierPluginSverka.util;
using System.Windows.Forms;
using MelveLin.GUI;
using MelveLin.util;
using System.Linq;

namespace CourierPluginSverka.plugins
{
    public class KnigaProdazhParsingFilter: DefaultFileParsingFilter
    {
        public override bool parse(string fullpath)
        {
            // Clearing the headers makes each parse start empty, so values from a previously
            // parsed file cannot carry over.
            this.headers.Clear();
            fullPath = fullpath;
            KnigaProdazhSaxParser parser = new KnigaProdazhSaxParser();
            using (FileStream fs = new FileStream(fullPath, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                Dictionary<String, String> dict = parser.getDigest(fs);
                // The file name needs at least six "_"-separated fields. For
                // "x_y_z_w_7701234567_20200101", "7701234567" becomes the INN and "20200101"
                // becomes the date.
                String[] parts = Path.GetFileNameWithoutExtension(fullpath).Split("_".ToArray());
                String quater = "?-????";
                // If the digest lacks the date or getQuater rejects it, the exception is discarded
                // and the quarter stays "?-????".
                try
                {
                    quater = VypiskaComparer.getQuater(TextUtils.getValue(dict, "ДатаСчФПрод"));
                }
                catch { }
                this.headers.Add("Квартал", quater);
                this.headers.Add("ИНН", parts[4]);
                this.headers.Add("Дата", parts[5]);
                this.headers.Add("Ном.Корр.", TextUtils.getValue(dict, "НомКорр"));
                // The three amounts are read from three separate digest keys and stored under
                // three separate column names. This order matches the order of
                // getExtraColumnNames.
                this.headers.Add("Сумма 0%", TextUtils.getValue(dict, "СтПродБезНДС0"));
                this.headers.Add("Сумма 10%", TextUtils.getValue(dict, "СтПродБезНДС10"));
                this.headers.Add("Сумма 18%", TextUtils.getValue(dict, "СтПродБезНДС18"));
            }

            return true;
        }

        public override String getItemIconName()
        {
            // Until parse has stored a path, the item has no icon.
            if (this.fullPath == null)
                return "";
            return "nalog.png";
        }

        public override String getOnlineHelpPage()
        {
            return "import_sverka";
        }

        public override String[] getExtraColumnNames()
        {
            return new String[] { "Квартал", "ИНН", "Дата", "Ном.Корр.", "Сумма 0%", "Сумма 10%", "Сумма 18%" };
        }

        public override String getFileDialogTitle()
        {
            return "Выберите файл Книги Продаж:";
        }
    }
}
