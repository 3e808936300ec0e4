/*
 * Shows a reconciliation book document as HTML after filtering its XML through a filter form. The
 * user can repeat the filtering with other parameters. init binds the plugin to doc type "Сверка"
 * and code "Книга", and view() delegates to view with an empty parameter. view(parameter) takes
 * the default period and year from the "Квартал" header, then loops: filter the document stream,
 * render the result to HTML, check its size, add barcodes, open the viewer and offer another
 * attempt. Any exception raised during viewing is reported through an error message instead of
 * propagating.
 */
using System;
using System.IO;
using MelveLin.util;
using MelveLin.mns;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using CourierPluginNalogPFR.standard_plugins.nalog534.Declaration;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using CourierPluginSverka.documents;

namespace CourierPluginSverka.plugins
{
    public class SverkaKnigaEditDocPlugin : SverkaEditDocPlugin
    {
        protected override void init()
        {
            docType = "Сверка";
            code = "Книга";
        }

        public override void view()
        {
            view("");
        }

        public void view(string parameter)
        {
            try
            {
                using (NdsFilterForm form = EditNalogNDS_504_Plugin.getFilter11(true))
                {
                    String xml = document.getDocContentXML();
                    String fyear = DateTime.Now.Year.ToString();
                    // Defaults used when the "Квартал" header is not exactly six characters long:
                    // period "21" and the current year.
                    String period = "21";
                    string quater_str = document.getXmlDocHeader(document.getDocumentXmlNode(), "Квартал");
                    // For a six-character value, the year is everything from index 2 on, and the
                    // period is "2" followed by the first character, so a value starting with "3"
                    // gives period "23".
                    if (quater_str.Length == 6)
                    {
                        fyear = quater_str.Substring(2);
                        period = "2" + quater_str.Substring(0, 1);
                    }

                    // Cancelling the first filter form ends viewing without rendering anything.
                    if (!form.showFilterForm(period, fyear))
                        return;

                    while (true)
                    {
                        // Filtering
                        int count;
                        bool skippedAny;

                        int recordsCount = -1;
                        // The "Table" parameter lifts the record limit to int.MaxValue; otherwise
                        // -1 is passed on to filterize.
                        if (parameter == "Table")
                            recordsCount = int.MaxValue;

                        string result;
                        // The document stream is closed as soon as filtering finishes, before any
                        // rendering starts.
                        using (Stream inputStream = document.getStream())
                        {
                            result = EditNalogNDS_504_Plugin.filterize(inputStream, form, document.filename, out count, out skippedAny, recordsCount);
                        }

                        // When nothing matched and nothing was skipped, the user is warned and the
                        // filter form is reopened: continue reruns filtering with the new values,
                        // and cancelling leaves the loop.
                        if ((count == 0) && (!skippedAny))
                        {
                            CourierGUI.Instance.showWarningMessage("Не найдено данных для таких параметров фильтрации!");
                            if (((DefaultViewXMLFilterForm)form).showFilterForm())
                                continue;
                            break;
                        }

                        MelveLin.util.ComitaLogger.info("xml с отфильтрованными тегами: " + result);

                        string sverkaIndex = EditNalogNDS_504_Plugin.getIndexByFilename(document.filename);

                        // A non-empty parameter is appended to the format version, so "Table"
                        // yields "5.04_Table".
                        string nameSuffix = String.IsNullOrEmpty(parameter) ? "" : "_" + parameter;
                        string OutFileName = MNSFileViewerUtil.viewXMLMNSFileOnlyHtml(result, null, "1151001", "5.04" + nameSuffix, sverkaIndex, true);

                        // With no output file name, viewing ends here and no viewer is opened.
                        if (String.IsNullOrWhiteSpace(OutFileName))
                            return;
                        
                        long size = new FileInfo(OutFileName).Length;
                        EditNalogNDS_504_Plugin.checkHtmlMaxAvailableSize(size);

                        EditNalogNDS_504_Plugin.barcodesAndLastInfo(OutFileName, result, 0);

                        ParReader.view1(OutFileName, document.description);

                        // result is removed as a file once the viewer call returns, before the
                        // retry prompt.
                        File.Delete(result);
                        // Retrying needs both a Yes answer and a confirmed filter form; declining
                        // either one leaves the loop.
                        if (!CourierGUI.Instance.showConfirmDlgYesNo("Попробовать с другими параметрами фильтрации?"))
                            break;
                        if (!((DefaultViewXMLFilterForm)form).showFilterForm())
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Covers filtering, rendering, the size check and viewing alike.
                CourierGUI.Instance.showErrorMessage("Ошибка просмотра документа", e);
            }
        }

    }
}
