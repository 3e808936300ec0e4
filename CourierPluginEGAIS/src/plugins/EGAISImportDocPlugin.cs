/*
 * Imports a report file as a "ФСРАР" document. It offers files named after the local
 * organization's code and checks them with EGAISFileParser, letting the user import despite
 * errors. Only "АлкоКлиент" abonents may import, and only to unblocked, undeleted "АлкоСервер"
 * abonents. The description and extra XML attributes are read from the same parser field, so they
 * show whatever that parser holds from earlier calls on this instance.
 */
using System.Text;
using System.Xml;

using MelveLin.util;
using CourierPluginStandard.standard_plugins;
using CourierPluginEGAIS.util;

namespace CourierPluginEGAIS.plugins
{
    [Courier.NET.engine.CourierDocPluginAttribute]
    public class EGAISImportDocPlugin : StandardImportDocPlugin
    {
        protected EGAISFileParser parser = new EGAISFileParser();

        protected override void init()
        {
            docType = EGAISDocPlugin.ALCO_DOC_TYPE;
        }

        public override string getFileDialogFilter()
        {
            // For example, a code of 1234567890 gives "??_1234567890_*_*.xml": two characters, the
            // code, then two more underscore-separated parts.
            return "Декларация ФСРАР|??_" + engine.LocalOrganization.code + "_*_*.xml";
        }

        public override System.Type getFileParsingFilterType()
        {
            // An instance is created only to get its runtime type.
            var p = new AlcoParsingFilter();
            return p.GetType();
        }

        protected override bool parseAndCheck(string filename)
        {
            var errors = parser.checkFile(filename, null);

            // docChecked is set only on a clean check; if the user accepts a file with errors, it
            // is not set.
            if (errors.Count == 0)
            {
                docChecked = true;
                return true;
            }

            var sb = new StringBuilder("В файле обнаружены ошибки:\r\n");
            var i = 0;
            foreach (var s in errors)
            {
                sb.AppendLine(s);
                i++;
                if (i > 10)
                {
                    sb.AppendLine("(всего " + errors.Count + " ошибок)");
                    break;
                }
            }
            sb.Append("Всё равно импортировать (скорее всего, будет отвергнут приемным комплексом)?");

            return Courier.NET.GUI.CourierGUI.Instance.showWarningDlgYesNo(sb.ToString());
        }

        /// <summary>
        /// Returns an SQL WHERE fragment. The type literal must match EGAISServerForm.AbnType.
        /// </summary>
        protected override string getTargetAbonentsQuery()
        {
            return "ABN_DELETED=" + engine.dbAdapter.SQLFALSE
               + " AND ABN_BLOCKED=" + engine.dbAdapter.SQLFALSE
               + " AND ABN_TYPE='АлкоСервер'";
        }

        public override bool isAvailableForAbonent(Courier.NET.DB.CourierAbonent abn, out string errorMessage)
        {
            errorMessage = "";

            // The comparison is ordinal and case-sensitive against EGAISClientForm's type.
            // errorMessage stays empty even when the result is false.
            return abn.type.Equals("АлкоКлиент");
        }

        protected override string getFormTitle()
        {
            return "Импорт файла ФСРАР";
        }

        protected override string generateInternalFileName(string filename)
        {
            // The file name is kept, because generateDescription splits it on underscores.
            return filename;
        }

        protected override string generateDescription()
        {
            // The part before the first underscore is used as the form code. For "11_..." this
            // gives the reference name for "11", followed by " за ", the period and the year.
            var f = internalName.Split('_');

            return AlcoReference.getDescription(f[0]) + " за " + parser.OtchPeriod + " " + parser.OtchPeriodYear;
        }

        protected override void addExtraHeaders(XmlNode docnode)
        {
            // Writes six attributes from the parser fields. The date is formatted as dd.MM.yyyy.
            XmlUtil.setAttrValue(docnode, "НомФорм", parser.FormNumber);
            XmlUtil.setAttrValue(docnode, "Версия", parser.Version);
            XmlUtil.setAttrValue(docnode, "КоррНом", parser.CorrNumber);
            XmlUtil.setAttrValue(docnode, "ГодОтч", parser.OtchPeriodYear);
            XmlUtil.setAttrValue(docnode, "ДатаДок", parser.DocDate.ToString("dd.MM.yyyy"));
            XmlUtil.setAttrValue(docnode, "ПериодОтч", parser.OtchPeriod);
        }
    }
}
