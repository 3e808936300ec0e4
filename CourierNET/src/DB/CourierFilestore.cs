/*
 * Stores file contents as blobs in the FILESTORE table, keyed by document id and file name,
 * gzip-compressing the blobs that pass isCompressionUseful and recording a FILE_COMPRESSED flag
 * per row. Writes go through writeFile or writeFileFromFS into writeFileToDB, which updates an
 * existing row or inserts a new one. Reads go through readFileInternal, which returns the
 * decompressed content as a byte array, a file in the application's tmp folder or a stream,
 * depending on the requested FileReturnType. The static helpers compress and decompress in memory,
 * through a temporary file when memory runs out, or straight between files. When
 * AlsoStoreInFilesystem is set, writeFile also copies the uncompressed bytes to a path from
 * CourierSimpleFileStore.
 */
using Courier.NET.engine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlServerCe;
using MelveLin.util;
using System.Windows.Forms;
using System.IO;
using MelveLin.engine;
using MelveLin.GUI;
using System.IO.Compression;
using System.Data.Common;

namespace Courier.NET.DB
{
    /**
 * Класс для доступа к таблице FILESTORE
 */

    public class CourierFilestore : ICourierFilestore
    {
        //минимальный размер для сжатия, читай в юнионах
        //полезно сжимать файлы свыше 1 мб, но делаем 2кб
        protected const int MIN_LENGTH_TO_COMPRESS = 2048;

        /// <summary>
        /// Provides the connection and integer settings used by every query here.
        /// </summary>
        protected CourierEngine engine;
        
        /**
		 * Нужно ли сохранять данные с диска? (skan.jpg)
		 * оставляем для обратной совместимости
		 */
        public Boolean AlsoStoreInFilesystem { get; set;}



        public CourierFilestore(CourierEngine engine)
        {
            // Only the text TRUE, in any letter case, in the DebugFilestore attribute of the first
            // DataBase settings element turns on the disk copy.
            this.engine = engine;
            
            //будем ли дублировать на диск, для сохранения обратной совместимости?
            AlsoStoreInFilesystem = XmlUtil.getAttrValue(engine.Settings.GetElementsByTagName("DataBase")[0], "DebugFilestore").Equals("TRUE", StringComparison.OrdinalIgnoreCase);
        }

        
        /// <summary>
        /// Returns the decompressed bytes, or null when the file is absent and failOnNotFound is
        /// false.
        /// </summary>
        public byte[] readFile(int docId, String filename, Boolean failOnNotFound = true)
        {
            byte[] barr = null;
            String outFileName;
            Stream outStream;
            readFileInternal(docId, filename, failOnNotFound, FileReturnType.ARRAY, out barr, out outFileName, out outStream);
            return barr;
        }

        /// <summary>
        /// Selects which output readFileInternal fills: ARRAY fills content, FILE fills outFileName
        /// and STREAM fills stream.
        /// </summary>
        protected enum FileReturnType
        {
            ARRAY,
            FILE,
            STREAM
        };


       
        /// <summary>
        /// All outputs start empty, so a missing row with failOnNotFound false leaves null or "" in
        /// them; with failOnNotFound true a missing row throws. If several rows share the document
        /// id and name, the first one read is used. Any failure while decompressing or writing is
        /// rethrown as one exception about unpacking a compressed blob, with the original kept as
        /// the inner exception.
        /// </summary>
        protected void readFileInternal(int docId, String filename, Boolean failOnNotFound,FileReturnType retType, 
           out byte[] content, out String outFileName, out Stream stream)
        {
           
            outFileName = "";
            content = null;
            stream = null;
            
            var q = DBHelper.createCommand("SELECT * FROM FILESTORE WHERE FILE_DOC_ID=@docId AND FILE_FILENAME=@filename", engine.getDBConnection());
            //обычно улетает по дефолтному таймауту, но пусть ставится из настроек
            q.CommandTimeout = engine.getIntSetting("Debug", "HugeFileDBTimeout", 180);

            DBHelper.addWithValue(q, "docId", docId);
            DBHelper.addWithValue(q, "filename", filename);
            using (DbDataReader reader = q.ExecuteReader())
            {

                if (!reader.Read())
                {
                    reader.Close();
                    if (!failOnNotFound)
                    {
                        ComitaLogger.warn("Файл " + filename + " не найден в хранилище!");
                        return;
                    }
                    throw new Exception("Файл " + filename + " не найден в хранилище!");
                }
                try
                {
                    var isComressed = (bool)reader["FILE_COMPRESSED"];

                    // For FILE and STREAM, content keeps the raw stored bytes, which may still be
                    // compressed; only the ARRAY branch replaces them with decompressed data.
                    content = (byte[])(reader["FILE_CONTENT"]);


                    switch (retType)
                    {
                        case FileReturnType.FILE:
                            //распаковываем прям в файл, не в памяти
                            outFileName = Application.StartupPath + "\\tmp\\" + Path.GetFileName(filename);
                            if (isComressed)
                            {
                                decompressToFile(content, outFileName);
                            }
                            else
                            {
                                File.WriteAllBytes(outFileName, content);
                            }
                            break;

                        case FileReturnType.ARRAY:
                            if(isComressed)
                            {
                                content = decompress(content);
                            }
                            break;
                        case FileReturnType.STREAM:
                            if (isComressed)
                            {
                                // The stream decompresses the in-memory blob as the caller reads;
                                // the caller must dispose it.
                                stream = decompressToStream(new MemoryStream(content));
                            }
                            else
                            {
                                stream = new MemoryStream(content);
                            }
                            break;
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("Ошибка распаковки сжатого блоба: " + e.Message, e);
                }
                finally
                {
                    reader.Close();
                }
            }
        }
        /// <summary>
        /// Создает поток, не требующий сохранения во временный файл (в памяти)
        /// </summary>
        /// <param name="zippedStream"></param>
        /// <returns></returns>
        public static Stream decompressToStream(Stream zippedStream)
        {
            var inStream = new GZipStream(zippedStream, CompressionMode.Decompress);
            return new BufferedStream(inStream);
        }

        /// <summary>
        /// Serialises the disk fallback in decompress across all instances, so only one thread at a
        /// time writes a temporary decompression file.
        /// </summary>
        private static object ziplock = new object();


        /// <summary>
        /// Получает список имен всех вложений (для суперпоиска + мелкие извраты на поиcках)
        /// </summary>
        /// <param name="docId"></param>
        /// <returns></returns>
        public List<String> getAssociatedFilenames(int docId)
        {
             // Names come back in the database's order; an empty list means the document has no
             // stored files. writeFileToDB also uses this list to choose between update and
             // insert.
             var res = new List<String>();
            var q = DBHelper.createCommand("SELECT FILE_FILENAME FROM FILESTORE WHERE FILE_DOC_ID=@docId", engine.getDBConnection());
            DBHelper.addWithValue(q, "docId", docId);
            using (var reader = q.ExecuteReader())
            {
                while (reader.Read())
                {
                    res.Add(reader["FILE_FILENAME"].ToString());
                }
            }
            return res;
        }

        /// <summary>
        /// Прочитать блоб либо из документа, либо из вложения - в зав-ти от того, какой id задан
        /// </summary>
        /// <param name="docId"></param>
        /// <param name="attId"></param>
        /// <returns></returns>
        public byte[] readFile(int docId, int? attId)
        {
            // With an attachment id, the attachment record is loaded and its file returned, and
            // docId is ignored; otherwise the document record with docId is loaded. Both paths use
            // the records' own getFile.
            if(attId.HasValue)
            {
                var att = new CourierAttachment();
                att.getById(attId.Value);
              
                return att.getFile();
            }
            var doc = new CourierDocument();
            doc.getById(docId);
            return doc.getFile();
        }


        /**
		 * Сжатие блоба в gzip и возврат сжатого
		 */

        public static byte[] compress(byte[] content)
        {
            using (MemoryStream output = new MemoryStream())
            {
                // leaveOpen true keeps output usable after gzip.Close. Close flushes the final
                // block and trailer, so ToArray must follow it.
                using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress, true))
                {

                    gzip.Write(content, 0, content.Length);
                    gzip.Close();
                    return output.ToArray();
                }
            }
        }

        /**
        * Расжатие блоба
        */
        public static byte[] decompress(byte[] content)
        {

            // Decompresses fully in memory first. On OutOfMemoryException it forces a garbage
            // collection and, holding ziplock, decompresses into a temporary file and reads that
            // file back whole. Other exceptions propagate to the caller.
            try{
            //по идее стрим не надо закрывать?
            using (MemoryStream output = new MemoryStream())
            {
                var gstream = new GZipStream(new MemoryStream(content), CompressionMode.Decompress);
                ZipUtils.copyStream(gstream, output);
                return output.ToArray();
            }
            }
            //не сработал вариант с РАМ! (OutOfMemory)
            //попробуем с файлами?
            catch(System.OutOfMemoryException e){
                ComitaLogger.warn("Не хватило памяти для распаковки - пытаемся лить через файл..."+e.Message);
                GC.Collect();
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(ziplock, ref lockTaken);
                    var filename = Path.GetTempFileName();
                    using (FileStream output = new FileStream(filename, FileMode.Create, FileAccess.ReadWrite))
                    {
                        var gstream = new GZipStream(new MemoryStream(content), CompressionMode.Decompress);
                        ZipUtils.copyStream(gstream, output);
                    }
                    byte[] res = File.ReadAllBytes(filename);
                    File.Delete(filename);
                    return res;
                }
                finally
                {
                    if (lockTaken) System.Threading.Monitor.Exit(ziplock);
                }
            }
            
        }
        /// <summary>
        /// Для страницирования - сразу расжимаем в файл. без MemoryStream
        /// </summary>
        /// <param name="content"></param>
        /// <param name="fname"></param>
        public static void decompressToFile(byte[] content, String fname)
        {
            
            // Creates or truncates fname and streams the decompressed data into it, so only the
            // compressed input has to fit in memory.
            using(var output = new FileStream(fname, FileMode.Create, FileAccess.Write))
            {
            var gstream = new GZipStream(new MemoryStream(content), CompressionMode.Decompress);
                ZipUtils.copyStream(gstream, output);
            }
        }

        /// <summary>
        /// Для сохранения больших файлов
        /// </summary>
        /// <param name="fname"></param>
        /// <param name="showProgress"></param>
        /// <returns></returns>
        public static byte[] compressFromFile(String fname, bool showProgress = true)
        {
            // Reads the source in 0x10000-byte chunks, sharing it with other readers and writers,
            // and compresses into memory, where the whole compressed result is held. The progress
            // text changes once per whole megabyte read: after 3.5 MB divres is 3, so the label
            // shows 3.
            var finfo = new FileInfo(fname);
            var size = finfo.Length;
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress, true))
                {
                    using (FileStream source = new FileStream(fname, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        var buffer = new byte[0x10000];
                        long totalCount = 0;
                       
                        long shown = 0;
                        int mb = 1024 * 1024;
                        int bytesRead;
                        while ((bytesRead = source.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            gzip.Write(buffer, 0, bytesRead);
                            totalCount += bytesRead;
                            var divres = totalCount/mb;
                            if (divres > shown)
                            {
                                shown = divres;
                                MelveLin.GUI.GenericArmGUI.showSubProgress("Сжатие файла для помещения в БД: " + shown + "МБ...");
                            }
                        }

                        // Closing gzip before ToArray writes the remaining compressed data and
                        // trailer into output.
                        gzip.Close();
                        var outArr = output.ToArray();
                        var outSize = outArr.LongLength;
                        MelveLin.util.ComitaLogger.info("Размер блоба до сжатия: " + size + ", размер после сжатия: " + outSize);

                        MelveLin.GUI.GenericArmGUI.hideProgressForm();
                        return outArr;
                    }
                  
                    
                }
            }
        }



        /// <summary>
        /// Blobs under 2048 bytes are stored as is, and so are names ending in .zip or .jpg or
        /// containing .sign or .sgn anywhere, in any letter case. Example: a 50 000-byte "Scan.JPG"
        /// and "act.sign.txt" stay uncompressed, while a 3000-byte "act.pdf" is compressed.
        /// </summary>
        protected bool isCompressionUseful(String filename, int length)
        {
            if (length < MIN_LENGTH_TO_COMPRESS) return false;

            var fname = filename.ToLower();
                return !(fname.EndsWith(".zip") ||
                fname.EndsWith(".jpg") ||
                fname.IndexOf(".sign")>=0 ||
                fname.IndexOf(".sgn") >= 0 );
      
        }


        /**
         * Помещение в хранилище файла с именем filename привязанного к документу docId
         */

        public void writeFile(int docId, String filename, byte[] content) {

            //можно ли сжимать?
           var canBeCompressed = isCompressionUseful(filename, content.Length);

            // The disk copy is written before compression and before the database write, so it
            // holds the original bytes even if the database write fails.
            if (AlsoStoreInFilesystem)
            {
                File.WriteAllBytes(CourierSimpleFileStore.getInternalFilename(docId, filename), content);
            }

            // The flag passed to writeFileToDB must say whether content was compressed, because
            // readers decompress according to FILE_COMPRESSED.
            if (canBeCompressed)
            {
                var oldlen = content.Length;
                content = compress(content);
                var newlen = content.Length;
                MelveLin.util.ComitaLogger.info("Размер блоба до сжатия: " + oldlen + ", размер после сжатия: " + newlen);
            }

            writeFileToDB(docId, filename, content, canBeCompressed);
        }


        private void writeFileToDB(int docId, String filename, byte[] content,bool compressed)
        {

            //если уже существует - заменяем содержимое одним запросом
            var exists = getAssociatedFilenames(docId).Any(f => f.Equals(filename, StringComparison.OrdinalIgnoreCase));

            DbCommand com;

            com = DBHelper.createCommand(exists
                ? "UPDATE FILESTORE SET FILE_CONTENT=@content, FILE_COMPRESSED=@compressed WHERE FILE_DOC_ID=@docId AND FILE_FILENAME=@filename"
                : "INSERT INTO FILESTORE (FILE_DOC_ID, FILE_FILENAME, FILE_CONTENT, FILE_COMPRESSED) VALUES (@docId,@filename,@content, @compressed)", engine.getDBConnection());

            // Blobs over 10 MB (10 485 760 bytes) use the HugeFileDBTimeout setting; smaller ones
            // keep the provider's default timeout.
            if (content.LongLength > 1024 * 1024 * 10)
            {
                com.CommandTimeout = engine.getIntSetting("Debug", "HugeFileDBTimeout", 180);
            }

            DBHelper.addWithValue(com, "docId", docId);

            DBHelper.addWithValue(com, "filename", filename);
          
            DBHelper.addWithValue(com, "content", content);

            DBHelper.addWithValue(com, "compressed", compressed);

            
            // Zero affected rows means neither the update nor the insert took effect, and this is
            // reported as an exception.
            if (com.ExecuteNonQuery() == 0) //вставить не удалось
            {
                throw new Exception("Не удалось занести содержимое файла в хранилище БД!");
            }
        }


        /**
         * Удаление из хранилища содержимого файла с именем имя, привязанного к документу с ид docId
         */
        public Boolean deleteFile(int docId, String filename) {

            DbCommand com;

            
                //на всякий случай попробуем удалить в любом случае (серии б/н, редактирование документов)
                com = DBHelper.createCommand("DELETE FROM FILESTORE WHERE FILE_DOC_ID=@docId AND FILE_FILENAME=@filename", engine.getDBConnection());

                DBHelper.addWithValue(com, "docId", docId);
                DBHelper.addWithValue(com, "filename", filename);
                
                MelveLin.util.ComitaLogger.info("[FILESTORE]Удаляем файл в хранилище: " + filename);
                // Deleting a missing file returns false instead of throwing; true means at least
                // one row was removed.
                return (com.ExecuteNonQuery() > 0);


         
        }

        public void updateFileName(int docId, String oldName, String newName)
        {
            if(oldName.Equals(newName, StringComparison.OrdinalIgnoreCase))return;
            //удаляем файл с новым именем, если есть почему-то или с тем же именем, что новый
            deleteFile(docId,newName);  
            DBHelper.execute("update FILESTORE set FILE_FILENAME=@param1 where FILE_DOC_ID=@param2 AND FILE_FILENAME=@param3",newName,docId,oldName);
            MelveLin.util.ComitaLogger.info("[FILESTORE]Переименовываем файл в хранилище: " + oldName + "=>" + newName);
        }

       
        /// <summary>
        /// Прочитать блоб в файл, вернуть имя с диска. если isCopy=true, то это копия файла - можно удалять файл
        /// </summary>
        /// <param name="docId"></param>
        /// <param name="filename"></param>
        /// <param name="isCopy"></param>
        /// <returns></returns>
        protected String readFileToFS(int docId, String filename, out Boolean isCopy, Boolean failOnNotFound = true)
        {
            Byte[] content = null;
            Stream str = null;
            String outFileName = "";
            // isCopy is always set to true. The result is the temporary path from the FILE branch,
            // or "" when the file is missing and failOnNotFound is false.
            readFileInternal(docId, filename, failOnNotFound, FileReturnType.FILE, out content, out outFileName, out str);
         
                isCopy = true;
                return outFileName;
        }

        /// <summary>
        /// Записывает из файла, сжимая на лету
        /// </summary>
        /// <param name="docId"></param>
        /// <param name="filename"></param>
        /// <param name="srcFilePath"></param>
        public void writeFileFromFS(int docId, String filename, String srcFilePath)
        {
            // Always stores the file compressed, bypassing isCompressionUseful and the disk copy
            // made by writeFile, because compressFromFile always returns gzip data.
            GenericArmGUI.showSubProgress("Сжатие на лету...");
            var compressed = compressFromFile(srcFilePath, true);

            GenericArmGUI.showSubProgress("Занесение в БД...");
            writeFileToDB(docId, filename, compressed, true);
        }

        /// <summary>
        /// Читает файл на жестком диске, с конвертацией его из gzip формата. 
        /// </summary>
        /// <param name="docId"></param>
        /// <param name="filename"></param>
        /// <returns>path</returns>
        public String readFileToTmp(int docId, String filename, Boolean failOnNotFound = true)
        {
            // The returned path points into the application's tmp folder, with content already
            // decompressed.
            Boolean isCopy = true;
            return this.readFileToFS(docId,filename, out isCopy, failOnNotFound);
        }

        /// <summary>
        /// Returns a stream over the stored content, decompressed as it is read when needed, or
        /// null when the file is missing and failOnNotFound is false.
        /// </summary>
        public Stream readStream(int docId, String filename, Boolean failOnNotFound = true)
        {
            Byte[] content = null;
            Stream outStream;
            String outFilename = "";
            this.readFileInternal(docId,filename, failOnNotFound, FileReturnType.STREAM, out content, out outFilename, out outStream);
            return outStream;
        }
    }



}
