/*
 * Stores document files on disk under the application's Filestore directory, one folder per
 * document id, grouped into folders of a thousand ids, and writes nothing to the database. Large
 * files of most types are kept compressed by CourierFilestore under their name plus GZ_SUFFIX, and
 * the rest are kept as plain files. Each write removes the other form, so a name normally has a
 * single copy. Reads go through readStream, which prefers the plain file and falls back to the
 * compressed one; readFile and readFileToTmp build on it. getDBFileName is the only member that
 * queries the database, and it maps a document or attachment id to its stored file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using MelveLin.util;
using MelveLin.GUI;

namespace Courier.NET.DB
{
    /// <summary>
    /// простой файл-сторидж в каталоге Filestore, результат тот же, как будто было записано в CourierFilestore, но ничего не пишется в БД.
    /// Структура каталогов напр. Filestore/74000/74257, для уменьшения числа файлов в одном каталоге
    /// Сжимать по-прежнему, но только ".gz"
    /// </summary>
    public class CourierSimpleFileStore : ICourierFilestore
    {
        /// <summary>
        /// Suffix that marks a compressed copy. Callers never see it: readers and
        /// getAssociatedFilenames add or strip it themselves, and writes reject names that end with
        /// it.
        /// </summary>
        private const string GZ_SUFFIX = ".~gz";
        /// <summary>
        /// Files shorter than this many bytes are never compressed. writeFileFromFS also uses this
        /// value as its copy buffer size.
        /// </summary>
        protected const int MIN_LENGTH_TO_COMPRESS = 65536;

        /// <summary>
        /// Builds StartupPath/Filestore/&lt;group&gt;/&lt;docId&gt;/&lt;name&gt;, where the group
        /// is docId / 1000 followed by "000". For example, docId 74257 gives 74 and so folder
        /// 74000, while docId 500 gives 0 and so folder 0000. Only the last path segment of
        /// filename is kept, so a full path resolves to the same file. The document directory is
        /// created on every call, so even a lookup leaves an empty folder behind.
        /// </summary>
        public static string getInternalFilename(int docId, string filename)
        {
            string fs = Application.StartupPath + Path.DirectorySeparatorChar 
                + "Filestore" + Path.DirectorySeparatorChar + (docId / 1000) 
                + "000"
                + Path.DirectorySeparatorChar + docId + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(fs);
            return fs + Path.GetFileName(filename);
        }

        public bool deleteFile(int docId, string filename)
        {
            try
            {
                // Both the plain and the compressed copy are removed. File.Delete does nothing for
                // a missing file, so true is returned even when nothing was stored, and false only
                // when a deletion throws.
                File.Delete(getInternalFilename(docId, filename));
                File.Delete(getInternalFilename(docId, filename+GZ_SUFFIX));
                ComitaLogger.info("[FILESTORE]Удаляем файл в хранилище: " + filename);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public byte[] readFile(int docId, string filename, bool failOnNotFound = true)
        {
            // With failOnNotFound set, readStream throws for a missing file instead of returning
            // null, so the null check below only matters when the flag is cleared.
            using (Stream str = this.readStream(docId, filename, failOnNotFound))
            {
                MemoryStream ms = new MemoryStream();
                if (null == str && !failOnNotFound)
                    return null; // не статья - у нас docId и att_order могут не совпадать
                ZipUtils.copyStream(str, ms);
                return ms.ToArray();
            }
        }

        public List<string> getAssociatedFilenames(int docId)
        {
            List<string> result = new List<string>();
            // An empty name yields just the document directory path, with a trailing separator.
            string fs = getInternalFilename(docId, "");
            if (!Directory.Exists(fs))
                return result;
            DirectoryInfo directory = new DirectoryInfo(fs);
            FileInfo[] files = directory.GetFiles(); 
            foreach(FileInfo f in files)
            {
                string name = f.Name;
                // Compressed copies are listed under the name callers write and read by, so
                // "act.xml.~gz" becomes "act.xml".
                if (name.EndsWith(GZ_SUFFIX)) name = name.Substring(0, name.Length - GZ_SUFFIX.Length);
                result.Add(name);
            }
            return result;
        }

        public byte[] readFile(int docId, int? attId)
        {
            // The name comes from the database, but the bytes are still read from this docId's
            // directory.
            string fname = getDBFileName(docId, attId);
            return readFile(docId, fname);
        }

        public static string getDBFileName(int docId, int? attId)
        {
            string fname = null;
            // A null or zero attId means the document's own file. Any other value looks up an
            // attachment by its id alone.
            if (null == attId || 0 == attId)
            {
                fname = DBHelper.executeScalar<string>("SELECT MAX(DOC_FILENAME) FROM DOCS WHERE DOC_ID=@param1",
                        docId);
            }
            else
            {
                fname = DBHelper.executeScalar<string>("SELECT MAX(ATT_FILENAME) FROM DOC_ATTACHMENTS WHERE ATT_ID=@param1",
                        attId);
            }
            // MAX returns a single row even with no match, so a missing document or attachment
            // arrives here as null and is reported with both ids.
            if (null == fname)
                throw new Exception("Не удалось обнаружить файл в хранилище по docId=" + docId + " и attId=" + attId);
            return fname;
        }

        public void writeFile(int docId, string filename, byte[] content)
        {
            string filenameWOPath = Path.GetFileName(filename);
            // Names that end in the compression suffix are refused, since they would clash with
            // the compressed form of another name.
            if (filenameWOPath.ToLower().EndsWith(GZ_SUFFIX))
                throw new Exception("Данный тип расширения недопустим для хранилища!");

            bool compress = isCompressionUseful(filenameWOPath, content.Length);
            string fsFilename = getInternalFilename(docId, filenameWOPath);
            string fsFilenameGZ = fsFilename + GZ_SUFFIX;
            // Exactly one form is left on disk. Writing "report.pdf" of 100000 bytes stores
            // report.pdf.~gz and deletes report.pdf, while a 1000-byte file is stored plain and
            // any old compressed copy is deleted.
            if (compress)
            {
                // getInternalFilename keeps only the file name, so passing the full compressed
                // path resolves to the same location.
                File.WriteAllBytes(getInternalFilename(docId, fsFilenameGZ), CourierFilestore.compress(content));
                File.Delete(fsFilename);
            }
            else
            {
                File.WriteAllBytes(fsFilename, content);
                File.Delete(fsFilenameGZ);
            }
        }

        public void updateFileName(int docId, string oldName, string newName)
        {
            // Names that differ only in case count as the same, and nothing is moved.
            if (oldName.Equals(newName, StringComparison.OrdinalIgnoreCase))
                return;
            // Any existing file under the new name, plain or compressed, is removed first, because
            // File.Move fails when the target exists.
            string newFsFileName = getInternalFilename(docId, newName);
            if(File.Exists(newFsFileName))
                File.Delete(newFsFileName);
            if (File.Exists(newFsFileName + GZ_SUFFIX))
                File.Delete(newFsFileName + GZ_SUFFIX);
            // The compressed copy is moved only when no plain copy exists. Otherwise the plain one
            // is moved, and a missing plain file makes File.Move throw.
            if (!File.Exists(getInternalFilename(docId, oldName)) && File.Exists(getInternalFilename(docId, oldName + GZ_SUFFIX)))
                File.Move(getInternalFilename(docId, oldName + GZ_SUFFIX), newFsFileName + GZ_SUFFIX);
            else
                File.Move(getInternalFilename(docId, oldName), newFsFileName);
            ComitaLogger.info("[FILESTORE]Переименовываем файл в хранилище: " + oldName + "=>" + newName);
        }

        /// <summary>
        /// предположительно, есть смысл сжимать только некоторые форматы, И суммарный объем файла больше MIN_LENGTH_TO_COMPRESS
        /// Сейчас размер не ограничен. НО - большие файлы потом трудно будет послать линком
        /// </summary>
        /// <returns>Нужно ли сжимать контент, добавляемый в БД</returns>
        protected bool isCompressionUseful(string filename, long length)
        {
            // Returns true only for content of at least MIN_LENGTH_TO_COMPRESS bytes whose name
            // does not end in .zip, .jpg or .bin and contains neither ".sign" nor ".sgn" anywhere.
            // For example, "doc.sign.xml" stays plain at any size.
            if (length < MIN_LENGTH_TO_COMPRESS)
                return false;
            string filenameLower = filename.ToLower();
            return !filenameLower.EndsWith(".zip") && !filenameLower.EndsWith(".jpg")
                && !filenameLower.EndsWith(".bin") && filenameLower.IndexOf(".sign") < 0 && filenameLower.IndexOf(".sgn") < 0;
        }

        public void writeFileFromFS(int docId, string filename, string srcFilePath)
        {
            if (filename.ToLower().EndsWith(GZ_SUFFIX))
                throw new Exception("Данный тип расширения недопустим для хранилища!");

            string fsFilename = getInternalFilename(docId, filename);
            string tempFile = fsFilename;
  
            FileInfo fileInfo = new FileInfo(srcFilePath);
            bool compress = isCompressionUseful(filename, fileInfo.Length);
            if (compress)
            {
                // слишком долго, но иначе приходится перемещать файл (min требовать .tmp на одном диске с Application, такого больше не делаем)
                GenericArmGUI.showSubProgress("Сжатие на лету...");
                // The whole compressed content is built in memory before it is written.
                byte[] content = CourierFilestore.compressFromFile(srcFilePath, true);
                GenericArmGUI.showSubProgress("Запись в хранилище...");
                File.WriteAllBytes(fsFilename + GZ_SUFFIX, content);
                File.Delete(fsFilename); // если хронилась в зипе под тем же именем - удалить несжатую
                return; 
            }
            // When a file already exists under this name, the copy goes to the tmp folder first,
            // so the stored file is replaced only after the copy completes.
            if (File.Exists(fsFilename))
                tempFile = Application.StartupPath + "\\tmp\\" + Path.GetFileName(fsFilename);

            try
            {
                using (FileStream fsSrc = new FileStream(srcFilePath, FileMode.Open, System.IO.FileAccess.Read))
                {
                    // Create truncates any existing target, so no bytes remain from a longer tmp
                    // file left behind.
                    using (FileStream fsDest = new FileStream(tempFile, FileMode.Create, System.IO.FileAccess.Write))
                    {
                        byte[] bytesChunk = new byte[MIN_LENGTH_TO_COMPRESS];
                        long totalRead = 0;
                        long total = fsSrc.Length;
                        // Starting at -1 makes the first chunk report 0 MB. After that the form is
                        // refreshed once per whole mebibyte, so a 3 MB source shows 33 percent
                        // after its first MB. An empty source exits the loop before the percentage
                        // would divide by total.
                        long lastMb = -1;
                        GenericArmGUI.showProgressForm("Запись в файловое хранилище...",-1);
                        while (true)
                        {
                            int read = fsSrc.Read(bytesChunk, 0, MIN_LENGTH_TO_COMPRESS);
                            if (read <= 0)
                                break;
                            fsDest.Write(bytesChunk, 0, read);
                            totalRead += read;
                            long mb = totalRead / (1024 * 1024);
                            if(mb > lastMb)
                            {
                                lastMb = mb;
                                GenericArmGUI.showProgressForm("Запись в файловое хранилище: " + mb + 
                                    "МБ из " + TextUtils.verboseFileSize(total), (int)(100 * totalRead / total));
                            }
                        }
                        fsDest.Flush();
                    }
                }
                // The old file is deleted and the finished temporary copy takes its place. A
                // compressed copy left from an earlier write is then dropped.
                if (fsFilename != tempFile)
                {
                    File.Delete(fsFilename);
                    File.Move(tempFile, fsFilename);
                    File.Delete(fsFilename + GZ_SUFFIX);
                }
            }
            catch (Exception ex)
            {
                // Only a separate temporary file is removed. The error is rethrown with the
                // original as its inner exception.
                if (fsFilename != tempFile)
                    File.Delete(tempFile);
                throw new Exception("Ошибка записи в файловое хранилище БД", ex);
            }
            finally
            {
                GenericArmGUI.hideProgressForm();
            }
        }

        public string readFileToTmp(int docId, string filename, bool failOnNotFound = true)
        {
            // The copy always lands in StartupPath\tmp under the bare file name, overwriting any
            // earlier copy with that name.
            string newFilename = Application.StartupPath + "\\tmp\\" + Path.GetFileName(filename);
            using (Stream str = this.readStream(docId, filename, failOnNotFound))
            {
                if (null == str)
                    return null;
                using (FileStream fs = new FileStream(newFilename, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    ZipUtils.copyStream(str, fs);   
                }
            }
            return newFilename;
        }

        public Stream readStream(int docId, string filename, bool failOnNotFound = true)
        {
            try
            {
                bool isCompressed = false;
                string fsFilename = getInternalFilename(docId, filename);
                string fsFilename2 = fsFilename;
                // The plain copy is preferred. Only when it is missing is the compressed name
                // tried and the stream decompressed.
                if (/*file is not compressed so far?..*/ !File.Exists(fsFilename))
                {
                    fsFilename += GZ_SUFFIX;
                    isCompressed = true;
                }
                // With failOnNotFound cleared, a file missing in both forms is logged and null is
                // returned. Otherwise, opening the compressed name throws, and the error is
                // wrapped below.
                if (!failOnNotFound && !File.Exists(fsFilename))
                {
                    ComitaLogger.warn("Файл отсутствует в хранилище: " + fsFilename2);
                    return null;
                }
                // The caller owns the returned stream and must dispose it.
                Stream result = isCompressed ? CourierFilestore.decompressToStream(new FileStream(fsFilename, FileMode.Open, FileAccess.Read))
                        : new FileStream(fsFilename, FileMode.Open, FileAccess.Read);
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка чтения файла из хранилища: " + ex.Message, ex);
            }
        }

    }
}
