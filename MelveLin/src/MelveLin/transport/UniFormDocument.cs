using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using ICSharpCode.SharpZipLib.Zip;
using MelveLin.util;

namespace MelveLin.transport
{
    /// <summary>
    /// Документ транспортного контейнера. Содержимое проходит стадии: DocContent (исходное) -> сжатие в zip
    /// с одним файлом (DocZippedContent, Compressed) -> шифрование CMS для получателей (DocEncryptedContent, Crypted);
    /// при приеме - в обратном порядке. Подписи (SignList) всегда относятся к исходному содержимому.
    /// </summary>
    public class UniFormDocument : IUniFormDocument
    {
        /// <summary>Имя файла содержимого внутри контейнера (обычно GUID.bin)</summary>
        public string DocFileName { get; set; }
        /// <summary>Исходное имя файла у отправителя</summary>
        public string OriginalDocFileName { get; set; }
        /// <summary>true - при сжатии файл внутри zip называется исходным именем, иначе именем DocFileName</summary>
        public bool UseOriginalFileName { get; set; }
        public string DocType { get; set; }
        public string DocTypeCode { get; set; }
        public string DocGUID { get; set; }
        /// <summary>Тип содержимого - расширение файла без точки: xml, pdf, txt ...</summary>
        public string DocContentType { get; set; }
        public byte[] DocContent { get; set; }
        public byte[] DocZippedContent { get; set; }
        public byte[] DocEncryptedContent { get; set; }
        public bool Compressed { get; set; }
        public bool Crypted { get; set; }
        /// <summary>Полномочия подписей документа (объединение флагов сертификатов), заполняются при приеме</summary>
        public int SignRightFlags { get; set; }

        private readonly SignList signList = new SignList();
        public SignList SignList { get { return signList; } }

        public UniFormDocument()
        {
            DocFileName = "";
            OriginalDocFileName = "";
            DocType = "";
            DocTypeCode = "";
            DocGUID = "";
            DocContentType = "";
        }

        public void appendSignature(byte[] signData, string role)
        {
            SignList.Add(new DigitalSignInfo() { FileName = TextUtils.getGUIDNoDashes() + ".bin", Role = role, SignData = signData });
        }

        /// <summary>
        /// Подписывает исходное содержимое открепленной подписью и добавляет ее в SignList
        /// </summary>
        public void signDoc(X509Certificate2 cert, string role)
        {
            SignedCms cms;
            appendSignature(CryptUtils.sign(DocContent, cert, out cms, true), role);
        }

        private string innerFileName()
        {
            return UseOriginalFileName && !string.IsNullOrEmpty(OriginalDocFileName) ? OriginalDocFileName : DocFileName;
        }

        public void compress()
        {
            if (Compressed || DocContent == null) return;
            DocZippedContent = ZipUtils.zipToMemory(new List<MemoryFile>() { new MemoryFile(innerFileName(), DocContent) }, 9);
            Compressed = true;
        }

        /// <summary>
        /// Сжатие большого файла прямо из потока (содержимое целиком в память не читается)
        /// </summary>
        public void compressFromStream(Stream stream, string filename, long size)
        {
            MemoryStream ms = new MemoryStream();
            using (ZipOutputStream zos = new ZipOutputStream(ms))
            {
                zos.IsStreamOwner = false;
                zos.SetLevel(9);
                zos.PutNextEntry(new ZipEntry(UseOriginalFileName ? filename : DocFileName) { Size = size });
                ZipUtils.copyStream(stream, zos);
                zos.Finish();
            }
            DocZippedContent = ms.ToArray();
            Compressed = true;
        }

        public void decompress()
        {
            if (!Compressed || DocZippedContent == null) return;
            List<MemoryFile> files = ZipUtils.unzipToMemory(new MemoryStream(DocZippedContent));
            if (files.Count == 0) throw new Exception("Сжатое содержимое документа " + DocFileName + " пусто");
            DocContent = files[0].Content;
            if (string.IsNullOrEmpty(OriginalDocFileName) && files[0].FileName != DocFileName)
                OriginalDocFileName = files[0].FileName;
            Compressed = false;
        }

        /// <summary>
        /// Шифрует (сжатое, если документ сжат) содержимое для получателей
        /// </summary>
        public void encrypt(X509Certificate2Collection rcptCerts)
        {
            byte[] data = Compressed ? DocZippedContent : DocContent;
            if (data == null) return;
            DocEncryptedContent = CryptUtils.encrypt(data, rcptCerts);
            Crypted = true;
        }

        public void decrypt(X509Certificate2Collection certs)
        {
            if (!Crypted) return;
            byte[] data = CryptUtils.decrypt(DocEncryptedContent, certs);
            if (Compressed)
                DocZippedContent = data;
            else
                DocContent = data;
            Crypted = false;
        }

        public void setDocContentTypeByFilename(string filename)
        {
            string ext = Path.GetExtension(filename ?? "");
            DocContentType = ext.Length > 1 ? ext.Substring(1).ToLower() : "bin";
        }

        public string guessFileExtByContentType()
        {
            return string.IsNullOrEmpty(DocContentType) ? "bin" : DocContentType;
        }

        /// <summary>
        /// Исходное имя файла, а если отправитель его не передал - GUID документа с расширением по типу содержимого
        /// </summary>
        public string guessOriginalFileName()
        {
            if (!string.IsNullOrEmpty(OriginalDocFileName)) return OriginalDocFileName;
            return (string.IsNullOrEmpty(DocGUID) ? Path.GetFileNameWithoutExtension(DocFileName) : DocGUID) + "." + guessFileExtByContentType();
        }

        /// <summary>
        /// Данные, которые кладутся в контейнер под именем DocFileName
        /// </summary>
        internal byte[] getTransportContent()
        {
            return Crypted ? DocEncryptedContent : Compressed ? DocZippedContent : DocContent;
        }

        internal void setTransportContent(byte[] data)
        {
            if (Crypted) DocEncryptedContent = data;
            else if (Compressed) DocZippedContent = data;
            else DocContent = data;
        }
    }
}
