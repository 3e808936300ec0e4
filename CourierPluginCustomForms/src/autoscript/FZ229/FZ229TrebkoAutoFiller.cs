/*
 * Builds a response inventory document for a demand without an interactive form, working from a
 * folder that holds one ON_OTTREBKO_*.xml response file and a ScanDocs subfolder. createOpis gets
 * the document-creation plugin, puts it in auto-create mode and gives it a callback that stores
 * the opened form in OpisForm and runs autoFill. autoFill finds, parses and validates the response
 * and its attachments, and only then calls the base autoFill, so OttrebKODocument and
 * OttrebKOFilename are set before any base logic runs. The tab-filling overrides read those
 * members: one scan tab per non-empty document group and one formalized tab holding the response
 * file itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Courier.NET.VisualComponents;
using Courier.NET.DB;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents.FZ229;
using CourierPluginCustomForms.uc;
using CourierPluginCustomForms.standard_plugins;
using MelveLin.util;

namespace CourierPluginCustomForms.autoscript.FZ229
{
    /// <summary>
    /// Разбор треб-ку и опись к ней для создания ответной описи без интерактивного интерфейса КС ПФР 
    /// </summary>
    public class FZ229TrebkoAutoFiller : FZ229OpisAutoFiller
    {
        /// <summary>
        /// Множества, используемые для шаринга между экземплярами Опись плагина при множественном создании
        /// </summary>
        static Dictionary<string, object> createPluginMultiDocContext = null;

        /// <summary>
        /// Разборный ответный к треб-ку на ответный документ в ОПИСИ_ОТТРЕБКО
        /// </summary>
        public FZ229OttrebKODocument OttrebKODocument { get; set; }

        /// <summary>
        /// Полное имя файла разбираемого ответного документа в ОПИСИ_ОТТРЕБКО
        /// </summary>
        public string OttrebKOFilename { get; set; }

        public override void autoFill()
        {
            DirectoryInfo di = new DirectoryInfo(OpisDir);
            FileInfo[] files = di.GetFiles("ON_OTTREBKO_*.xml");
            // Exactly one match is required; zero or several throw with the count before anything
            // is parsed.
            if (files.Length != 1)
                throw new Exception(string.Format("Количество ON_OTTREBKO равно {0}, файл ожидается ровно один", files.Length));
            OttrebKOFilename = files[0].FullName;
            RennefenLogger.info("Разбираем файл ответа " + files[0].Name);
            // A parse or check failure throws here, so base.autoFill never runs on an invalid
            // response.
            OttrebKODocument = parseOttreb(OttrebKOFilename);
            checkOttreb(OttrebKODocument);
            base.autoFill();
        }

        private FZ229OttrebKODocument parseOttreb(string filename)
        {
            var ottrebkoDoc = new FZ229OttrebKODocument();
            ottrebkoDoc.parse(filename);
            return ottrebkoDoc;
        }

        private void checkOttreb(FZ229OttrebKODocument ottrebDoc)
        {
            int sumCount = 0;
            long sumSize = 0;
            string scanDir = Path.Combine(OpisDir, "ScanDocs");
            HashSet<string> scanDocFilenames = new HashSet<string>();
            // The limit setting is in megabytes (default 60) and is turned into bytes: 60 gives
            // 60*1024*1024 = 62,914,560.
            int MAX_SIZE_MB = Courier.NET.engine.CourierEngine.Instance.getIntSetting("FZ229", "AutoImportOpisMaxSizeMB", 60);
            int MAX_SIZE = MAX_SIZE_MB * 1024 * 1024;
            foreach (var g in ottrebDoc.DocGroups)
                foreach (var d in g.DocInfos)
                {
                    string filename = Path.Combine(scanDir, d.ScanFileName);
                    // A rooted ScanFileName or one containing ".." can make the combined path
                    // leave ScanDocs, so containment is checked before existence.
                    if (!isInsideDir(scanDir, filename))
                        throw new Exception("Вложение " + d.ScanFileName + " находится вне каталога ScanDocs");
                    if (!File.Exists(filename))
                        throw new Exception("Не обнаружено декларированное вложение " + d.ScanFileName);
                    // Lower-cased for duplicate detection, so "Scan1.PDF" and "scan1.pdf" count as
                    // the same attachment.
                    string filenameNorm = d.ScanFileName.ToLower();
                    if (scanDocFilenames.Contains(filenameNorm))
                        throw new Exception("Дубликат вложения " + d.ScanFileName);
                    scanDocFilenames.Add(filenameNorm);
                    FileInfo fi = new FileInfo(filename);
                    sumSize += fi.Length;
                    sumCount++;
                }
            // Sizes are summed across all groups and the limit is checked once, against the total.
            if (sumSize > MAX_SIZE)
                throw new Exception($"Общий размер вложений {sumSize} превышает лимит в {MAX_SIZE_MB}МБ");
            DirectoryInfo d2 = new DirectoryInfo(scanDir);
            // GetFiles without a pattern counts every top-level file in ScanDocs, so an undeclared
            // extra file makes the counts differ and throws.
            int filesCount = d2.GetFiles().Length;
            if (sumCount != filesCount)
                throw new Exception($"Несовпадение декларированного числа вложений {sumCount} и файлов в каталоге {filesCount}");
        }

        private static bool isInsideDir(string baseDir, string path)
        {
            // Separators are trimmed and one is added back, so the base always ends in exactly
            // one; this stops "C:\o\ScanDocs2\x" from passing as inside "C:\o\ScanDocs". Example:
            // "C:\o\ScanDocs\..\x.pdf" resolves to "C:\o\x.pdf", which lacks the prefix
            // "C:\o\ScanDocs\", so the result is false.
            string baseFull = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        protected override void setDataFromOriginalTrebDoc()
        {
            // With no demand document, nothing is taken from it and the base step is skipped.
            if (TrebDoc != null)
            {
                base.setDataFromOriginalTrebDoc();
            }
        }

        protected override void fillScanDocsTab(string dir)
        {
            // A missing folder leaves the scan tabs unfilled without an error.
            if (!Directory.Exists(dir))
                return;
            foreach(var docGroup in OttrebKODocument.DocGroups)
            {
                fillScanDocsGroupTab(dir, docGroup);
            }
        }

        protected void fillScanDocsGroupTab(string dir, FZ229OttrebKODocument.FZ229ScanDocGroup docGroup)
        {
            // Empty groups are only logged, so no blank tab is created for them.
            if (docGroup.DocInfos.Count == 0)
            {                                
                RennefenLogger.info("Вкладка " + docGroup.DocNumber + " " + docGroup.DocCode + " пуста, пропускаем!");
            }
            else
            {
                RennefenLogger.info("Заполняем вкладку содержимым " + docGroup.DocNumber + " " + docGroup.DocCode);
                var page = (OpisForm.nfmCloneTab.MultiTabControls.addNewTab()) as uc1184002_501_nfd;
                // Every group tab gets the same fixed document code; only the group's DocNumber
                // differs.
                page.kodDocRefPicker.setValue("9998");
                page.serialDocNumNFD.setValue(docGroup.DocNumber);
                var list = docGroup.DocInfos;
                foreach (var docInfo in list)
                {
                    RennefenLogger.info("Прикладываем в опись скан " + docInfo.ScanFileName);
                    // Scans are added in declared order, with the path joined by "/".
                    page.addRow(dir + "/" + docInfo.ScanFileName);
                }
            }
        }

        protected override void fillFormalizedDocsTab(string dir)
        {
            if (!Directory.Exists(dir))
                return;
            RennefenLogger.info("Создаем вкладку формализованного вложения " + OttrebKOFilename);
            var page = (OpisForm.frmCloneTab.MultiTabControls.addNewTab()) as uc1184002_502_frm;
            page.kndFORMdoc.setValue("1184057");
            string error;
            // Failure comes back through the out error and becomes an exception naming the file,
            // which stops the automatic creation.
            if (!page.attachFile(OttrebKOFilename, out error, null))
            {
                throw new Exception("Не смогли приложить формализованное вложение " + Path.GetFileName(OttrebKOFilename) + ": " + error + " (см. подробности в логе)");
            }
        }

        public override CourierDocument createOpis()
        {
            var plugin = Courier.NET.engine.CourierEngine.Instance.PluginsManager.getCreateDocPlugin("UT229", "1184002", "5.02") as CreateDOCNPNOPlugin;
            plugin.originalDocument = TrebDoc;
            plugin.trebAttFile = TrebAttFile;
            plugin.SelectedDoveritel = Doveritel;
            if (createPluginMultiDocContext != null) plugin.multiDocContext = createPluginMultiDocContext;
            // The second argument comes from the AutoImportOpisManualOK setting, default false.
            plugin.setAutoCreateMode((form) => createOpisAction(OpisDir, form), 
                Courier.NET.engine.CourierEngine.Instance.getBoolSetting("FZ229", "AutoImportOpisManualOK", false));
            var newdocId = plugin.createDoc();
            // The context is saved back whether or not a document was created.
            createPluginMultiDocContext = plugin.multiDocContext;
            // Both null and 0 mean no document was created, and the method returns null.
            if (newdocId != null && newdocId != 0)
            {
                // Doveritel is read back from the plugin, which may have replaced it during
                // creation.
                Doveritel = plugin.SelectedDoveritel;
                return AGenericDBRecord.getById<CourierDocument>((int)newdocId);
            }
            return null;
        }

        private void createOpisAction(string opisDir, CourierDocumentBaseForm form)
        {
            // The form is stored before autoFill because the fill overrides add their tabs through
            // OpisForm.
            OpisForm = form as Form_1184002_502;
            autoFill();
        }
    }
}
