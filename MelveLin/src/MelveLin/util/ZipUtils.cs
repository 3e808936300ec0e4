/*
 * Packs and unpacks zip archives with SharpZipLib. Extraction writes entries to a folder or
 * collects them as MemoryFile items, and packing takes files from disk or a MemoryFile list. Every
 * transfer goes through copyStream, which shows progress through GUIUtils at each new 10 MB and
 * hides the progress form at the end. The filtered extract methods rewrite the caller's
 * allowedFileNames list in lower case in place. Force64Zip is static state read by both packing
 * methods, and zipLock guards the temp-file fallback of the byte-array unpacker.
 */
using MelveLin.util;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MelveLin.util
{
    public class ZipUtils
    {
        public ZipUtils()
        {
        }

        public static List<string> unzip(Stream zipstream, string outFolder)
        {
            return unzip(zipstream, outFolder, null);
        }

        public static List<string> unzip(Stream zipstream, string outFolder, List<string> allowedFileNames)
        {
            List<string> res=new List<string>();

            // Each entry name is lowered before Contains, so "Doc.XML" matches an allowed
            // "doc.xml". Folder entries are skipped.
            if (allowedFileNames != null)
            {
                for (int i = 0; i < allowedFileNames.Count; i++)
                {
                    allowedFileNames[i] = allowedFileNames[i].ToLower();
                }
            }
            ZipInputStream zipinstream = new ZipInputStream(zipstream);
            for (; ; )
            {
                ZipEntry entry = zipinstream.GetNextEntry();
                if (entry == null)
                {
                    break;
                }

                if (!entry.IsFile) continue;
                String entryFileName = entry.Name;
                if ( (allowedFileNames != null) && (!allowedFileNames.Contains(entryFileName.ToLower())) ) continue;

                // Entry names may carry subfolders, so "sub/a.txt" goes to outFolder/sub/a.txt.
                // Names that resolve outside outFolder, such as "../a.txt", are skipped and not
                // reported.
                string outPath = outFolder + "/" + entryFileName;
                if (!isInsideFolder(outFolder, outPath)) continue;

                // Subfolders inside the archive are created on disk before the entry is written.
                Directory.CreateDirectory(Path.GetDirectoryName(outPath));
                FileStream streamWriter = new FileStream(outPath,
                                                FileMode.Create, FileAccess.Write);
                // The returned list holds entry names as stored in the archive, not full paths.
                res.Add(entryFileName);
                copyStream(zipinstream, streamWriter);
                streamWriter.Close();
            }
            // Both the zip reader and the caller's stream are closed here, so zipstream cannot be
            // reused.
            zipinstream.Close();
            zipstream.Close();
            return res;
        }

        /// <summary>
        /// baseFull is forced to end in a separator, so a sibling such as C:\out2\x.txt does not
        /// pass as inside C:\out. The comparison ignores case.
        /// </summary>
        private static bool isInsideFolder(string folder, string path)
        {
            string baseFull = Path.GetFullPath(folder + "/");
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        public static List<MemoryFile> unzipToMemory(Stream zipstream)
        {
            return unzipToMemory(zipstream, null);
        }

        /// <summary>
        /// Same filtering as unzip, but each entry becomes a MemoryFile and no paths are involved.
        /// The caller's stream is closed at the end.
        /// </summary>
        public static List<MemoryFile> unzipToMemory(Stream zipstream, List<string> allowedFileNames)
        {
            List<MemoryFile> res=new List<MemoryFile>();

            if (allowedFileNames != null)
            {
                for (int i = 0; i < allowedFileNames.Count; i++)
                {
                    allowedFileNames[i] = allowedFileNames[i].ToLower();
                }
            }

            using (ZipInputStream zipinstream = new ZipInputStream(zipstream))
            {
                for (; ; )
                {
                    ZipEntry entry = zipinstream.GetNextEntry();
                    if (entry == null)
                    {
                        break;
                    }

                    if (!entry.IsFile) continue;
                    String entryFileName = entry.Name;
                    if ((allowedFileNames != null) && (!allowedFileNames.Contains(entryFileName.ToLower()))) continue;

                    using (MemoryStream outstream = new MemoryStream())
                    {
                        copyStream(zipinstream, outstream);
                        MemoryFile file = new MemoryFile(entryFileName, outstream.ToArray());
                        res.Add(file);
                    }
                }
            }
            zipstream.Close();
            return res;
        }

        public static List<MemoryFile> unzipToMemory(byte[] zip, List<string> allowedFileNames)
        {
            List<MemoryFile> res = new List<MemoryFile>();

            if (allowedFileNames != null)
            {
                for (int i = 0; i < allowedFileNames.Count; i++)
                {
                    allowedFileNames[i] = allowedFileNames[i].ToLower();
                }
            }
            // The first pass reads every entry into a MemoryStream. If memory runs out, the
            // archive is read again from its first entry.
            try
            {
                using (ZipInputStream zipinstream = new ZipInputStream(new MemoryStream(zip)))
                {
                    for (; ; )
                    {
                        ZipEntry entry = zipinstream.GetNextEntry();
                        if (entry == null)
                            break;
                        if (!entry.IsFile) continue;
                        String entryFileName = entry.Name;
                        if ((allowedFileNames != null) && (!allowedFileNames.Contains(entryFileName.ToLower()))) continue;
                        using (MemoryStream outstream = new MemoryStream())
                        {
                            copyStream(zipinstream, outstream);
                            MemoryFile file = new MemoryFile(entryFileName, outstream.ToArray());

                            res.Add(file);
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                RennefenLogger.warn("Не хватило памяти для распаковки - пытаемся лить через файл...");
                // Entries already read before the failure are dropped and read again below.
                res.Clear();
                GC.Collect();

                // Every fallback writes to the same temp file path, so the lock keeps concurrent
                // fallbacks from overwriting each other. The tmp folder under StartupPath is not
                // created here.
                lock (zipLock)
                {
                    using (ZipInputStream zipinstream = new ZipInputStream(new MemoryStream(zip)))
                    {
                        for (; ; )
                        {
                            ZipEntry entry = zipinstream.GetNextEntry();
                            if (entry == null)
                                break;
                            if (!entry.IsFile) continue;
                            String entryFileName = entry.Name;
                            if ((allowedFileNames != null) && (!allowedFileNames.Contains(entryFileName.ToLower()))) continue;

                            string tmpFileName = Application.StartupPath + "/tmp/unzip.bin";
                            using (FileStream fs = new FileStream(tmpFileName, FileMode.Create,FileAccess.ReadWrite))
                            {
                                copyStream(zipinstream, fs);
                            }
                            // Each entry is written to disk, read back as one array, and the file
                            // is deleted before the next entry.
                            byte[] content = File.ReadAllBytes(tmpFileName);
                            File.Delete(tmpFileName);
                            MemoryFile file = new MemoryFile(entryFileName, content);

                            res.Add(file);
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Fills outArray from index 0 in reads of at most 65536 bytes (2 &lt;&lt; 15). Once the
        /// array is full the requested count drops to 0, Read returns 0 and the loop ends, leaving
        /// any further input unread; short input leaves the tail of the array unchanged.
        /// </summary>
        public static void copyStreamToArray(Stream instream, byte[] outArray)
        {
            int pos = 0;
            //длина буферного массива
            int BUFFSIZE = 2 << 15; //B=64K B

            // до конца входного потока 
            for (; ; )
            {
                int read = instream.Read(outArray, pos, Math.Min(BUFFSIZE, outArray.Length - pos));
                if (read == 0)
                    // вышли, данные закончились
                    break;
                pos += read;
            }
        }

        /// <summary>
        /// LongLength equals Length for any array whose length fits in an int, so such arrays are
        /// written in one call. The other branch copies 64 KB pieces using long offsets.
        /// </summary>
        public static void copyArrayToStream(byte[] array, Stream outstream)
        {
            long pos = 0;
            if (array.LongLength == array.Length)
            {//входящий массив - тупо добавляем целиком
                outstream.Write(array, 0, array.Length);
            }
            else
            {//входящий массив - большие данные, пишем частями
                int BUFFSIZE = 2 << 15; //B=64K B
                byte[] buf = new byte[BUFFSIZE];
                while (pos < array.LongLength)
                {
                    int len = (int)Math.Min(BUFFSIZE, array.LongLength - pos);
                    Array.Copy(array, pos, buf, 0, len);
                    outstream.Write(buf, 0, len);
                    pos += len;
                }
            }
        }

        /// <summary>
        /// Copies in 64 KB reads until Read returns 0, then flushes without closing either stream.
        /// Progress is shown once per new 10 MB step: after 25 MB, count / BIG_DATA is 2, and
        /// because a literal 0 follows the step number the text reads "20MB".
        /// </summary>
        public static void copyStream(Stream instream, Stream outstream)
        {
            long BIG_DATA = 10 * 1024 * 1024; //B=10MB

            int BUFFSIZE = 2 << 15; //B=64K B
            byte[] buf = new byte[BUFFSIZE];
            // total bytes transfered counter
            long count = 0;

            // progress step counter (10MB steps)
            long symm_check = 0;

            // до конца входного потока 
            for (; ; )
            {
                int read = instream.Read(buf, 0, BUFFSIZE);
                count += read;
                // конец входного файла
                if (read == 0)
                {
                    break;
                }

                outstream.Write(buf, 0, read);

                // every 10Mb
                long check = count / BIG_DATA;
                if (check > symm_check)
                {
                    symm_check = check;
                    GUIUtils.showProgressForm("Копирование потока " + symm_check + "0MB...", -1);
                }
            }
            outstream.Flush();
            // The progress form is hidden on every call, even when the copy was under 10 MB and
            // nothing was shown.
            GUIUtils.hideProgressForm();
        }

        /// <summary>
        /// Static switch shared by zip and zipToStream. When true, archives are written with Zip64
        /// forced on; otherwise the library default applies.
        /// </summary>
        public static bool Force64Zip = false;

        public static void zip(string zipFileName, List<string> files, int ziplevel)
        {
            using (FileStream fos = File.Create(zipFileName))
            using (ZipOutputStream zos = new ZipOutputStream(fos))
            {
                if (Force64Zip)
                    zos.UseZip64 = UseZip64.On;

                foreach (string file in files)
                {
                    // Entries are named by file name alone, so folder structure is dropped. Equal
                    // names from different folders give duplicate entries.
                    ZipEntry entry = new ZipEntry(Path.GetFileName(file));
                    zos.SetLevel(ziplevel);
                    using (FileStream fis = File.OpenRead(file))
                    {
                        // The entry size is taken from the file length and set before
                        // PutNextEntry, so it is known when the entry starts.
                        entry.Size = fis.Length;
                        zos.PutNextEntry(entry);
                        copyStream(fis, zos);
                    }
                }
                zos.Finish();
                zos.Close();
            }
        }

        /// <summary>
        /// MemoryStream.ToArray still returns the data after the stream has been closed, so reading
        /// ms works after zipToStream returns.
        /// </summary>
        public static byte[] zipToMemory(List<MemoryFile> files, int ziplevel)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                zipToStream(files, ziplevel, ms);
                
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Guards the single temp file used by the out-of-memory path of unzipToMemory(byte[]).
        /// </summary>
        protected static object zipLock = new object();

        /// <summary>
        /// Entry names come straight from FileName, so names containing slashes create folders
        /// inside the archive. The level is applied before each entry, and Finish completes the
        /// archive before the writer is disposed.
        /// </summary>
        public static void zipToStream(List<MemoryFile> files, int ziplevel, Stream stream)
        {
            using (ZipOutputStream zos = new ZipOutputStream(stream))
            {
                if (Force64Zip)
                    zos.UseZip64 = UseZip64.On;

                foreach (MemoryFile file in files)
                {
                    ZipEntry entry = new ZipEntry(file.FileName);
                    zos.SetLevel(ziplevel);
                    entry.Size = file.Content.Length;
                    zos.PutNextEntry(entry);
                    using (MemoryStream fis = new MemoryStream(file.Content))
                    {
                        copyStream(fis, zos);
                    }
                }
                zos.Finish();
            }
        }

    }
}
