/*
 * Moves scan files from an import directory into new numbered opis directories so that the scans
 * in each new directory stay within a size limit. splitBySize first collects the files: loose
 * files in the root, grouped under a name built from ScanKodDoc and ScanNumDoc, then the DocGroup*
 * files of each subdirectory whose ScanDocs total exceeds the limit. It then fills the targets in
 * that order and finally deletes the source subdirectories it emptied. Set TargetTaxCode,
 * ScanKodDoc and ScanNumDoc before the call, because the names are built from them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CourierPluginCustomForms.autoscript.FZ229
{
    /// <summary>
    /// Разбиение сканов (неформализованных документов) каталога импорта описей по размеру: файлы в самом каталоге
    /// (документ ScanKodDoc с номером ScanNumDoc) и сканы описей-подкаталогов, превышающих лимит, раскладываются по новым
    /// каталогам описей TargetTaxCode_NNN/ScanDocs/DocGroup_КодДок_Номер так, чтобы сканы одной описи не превышали лимит.
    /// </summary>
    public class FZ229OpisNDFAutoSplitter
    {
        private readonly string rootDir;

        public string TargetTaxCode { get; set; }
        public string ScanNumDoc { get; set; }
        public string ScanKodDoc { get; set; }
        public Action<string, int> LogCallback { get; set; }

        public FZ229OpisNDFAutoSplitter(string rootDir)
        {
            this.rootDir = rootDir;
        }

        public void splitBySize(long maxSize)
        {
            DirectoryInfo root = new DirectoryInfo(rootDir);
            List<KeyValuePair<string, FileInfo>> files = root.GetFiles().OrderBy(f => f.Name)
                .Select(f => new KeyValuePair<string, FileInfo>("DocGroup_" + ScanKodDoc + "_" + ScanNumDoc, f)).ToList();
            List<DirectoryInfo> bigOpisDirs = new List<DirectoryInfo>();
            foreach (DirectoryInfo opisDir in root.GetDirectories())
            {
                DirectoryInfo scans = new DirectoryInfo(Path.Combine(opisDir.FullName, "ScanDocs"));
                if (!scans.Exists || scans.GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length) <= maxSize) continue;
                bigOpisDirs.Add(opisDir);
                foreach (DirectoryInfo group in scans.GetDirectories("DocGroup*"))
                    files.AddRange(group.GetFiles().OrderBy(f => f.Name).Select(f => new KeyValuePair<string, FileInfo>(group.Name, f)));
            }
            string target = null;
            long size = 0;
            int n = 0;
            foreach (KeyValuePair<string, FileInfo> file in files)
            {
                // A new target opens when adding the file would pass the limit, but only if the
                // current target already holds something. A file larger than the limit therefore
                // still gets a target of its own. Example with limit 10 and files of 6, 5 and 12:
                // the files go to _001 (6), _002 (5) and _003 (12).
                if (target == null || size > 0 && size + file.Value.Length > maxSize)
                {
                    // Numbers already taken on disk are skipped, and n keeps counting, so existing
                    // directories are never filled.
                    do target = Path.Combine(rootDir, TargetTaxCode + "_" + (++n).ToString("000")); while (Directory.Exists(target));
                    size = 0;
                    log("Новая опись " + Path.GetFileName(target));
                }
                if (file.Value.Length > maxSize) log("Файл " + file.Value.Name + " больше лимита описи", 4);
                string groupDir = Directory.CreateDirectory(Path.Combine(target, "ScanDocs", file.Key)).FullName;
                file.Value.MoveTo(Path.Combine(groupDir, file.Value.Name));
                size += file.Value.Length;
            }
            // A source directory is removed only when no file remains anywhere under it, so files
            // outside DocGroup folders keep it in place.
            foreach (DirectoryInfo opisDir in bigOpisDirs)
                if (opisDir.GetFiles("*", SearchOption.AllDirectories).Length == 0)
                {
                    opisDir.Delete(true);
                    log("Опись " + opisDir.Name + " разбита по размеру");
                }
        }

        private void log(string msg, int alertLevel = 3)
        {
            if (LogCallback != null) LogCallback(msg, alertLevel);
        }
    }
}
