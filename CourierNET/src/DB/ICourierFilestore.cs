using System;
using System.Collections.Generic;
using System.IO;
using MelveLin.util;

namespace Courier.NET.DB
{
    /// <summary>
    /// Абстракция файлового хранилища для содержимого документов и справочников. Сам документ в базе не лежит, только
    /// метаданные. А вложения - иногда лежат, а иногда нет.
    /// </summary>
    public interface ICourierFilestore
    {
        /// <summary>
        /// docId selects the document's storage; filename is the name within it.
        /// </summary>
        bool deleteFile(Int32 docId, string filename);

        /// <summary>
        /// With failOnNotFound=false a missing file need not raise an error.
        /// </summary>
        Byte[] readFile(Int32 docId, string filename, Boolean failOnNotFound = true);

        Stream readStream(Int32 docId, string filename, Boolean failOnNotFound = true);

        /// <summary>
        /// Returns a path to a temporary copy of the stored file.
        /// </summary>
        String readFileToTmp(Int32 docId, string filename, Boolean failOnNotFound = true);

        void writeFile(Int32 docId, string filename, Byte[] content);

        void writeFileFromFS(Int32 docId, string filename, String srcFilePath);

        /// <summary>
        /// Reads by attachment id instead of name; attId may be null.
        /// </summary>
        Byte[] readFile(Int32 docId, Int32? attId);

        void updateFileName(Int32 docId, String oldName, String newName);

        // возвращает список файлов, привязанных к данному документу
        List<String> getAssociatedFilenames(Int32 docId);
    }
}
