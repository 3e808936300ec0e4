/*
 * Represents one row of DOC_SIGNATURES: a stored signature blob with the document, optional
 * related document and attachment it belongs to, and the signer's certificate thumbprint, name and
 * rights flags. Persistence uses the ACourierDBRecord base with the column list and parameter
 * binding given here. check finds the signed content through getSignedContentStream, verifies the
 * blob against it as detached or attached CMS data, and can then have the engine check the
 * signer's certificate. init fills the fields from a CourierCert before the record is saved.
 */
using Courier.NET.engine;
using System;
using System.Linq;
using MelveLin.util;
using System.Data.Common;
using MelveLin.engine;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using System.IO;

namespace Courier.NET.DB
{
    public class CourierSignature : ACourierDBRecord
    {
        public const String TABLE_NAME = "DOC_SIGNATURES";
        public const String PK = "DS_ID";

        public const String DS_DOC_ID = "DS_DOC_ID";
        public const String DS_REL_DOC_ID = "DS_REL_DOC_ID";
        public const String DS_ATT_ID = "DS_ATT_ID";
        public const String DS_CERT_THUMB = "DS_CERT_THUMB";

        public const String DS_FIO = "DS_FIO";

        public const String DS_FLAGS = "DS_FLAGS";
        public const String DS_FILE = "DS_FILE";



        public CourierSignature(DbConnection connection)
            : base(connection)
        {
        }
        public CourierSignature()
        {
            
        }
        public int DocId { get; set; }
        public int? RelatedDocId { get; set; }
        public int? AttId { get; set; }
        public string CertThumbprint { get; set; }
        public string FIO { get; set; }
        public int Flags { get; set; }
        public byte[] File { get; set; }

        public override string getPKName()
        {
            return PK;
        }
        public override string getTableName()
        {
            return TABLE_NAME;
        }

        public override void read(DbDataReader reader)
        {
            // DocId and Flags are cast directly and must be non-NULL. The related document and
            // attachment ids may be NULL and come through getNullableIntValue. Thumbprint and name
            // use ToString, which gives "" for DBNull.
            id = (Int32)reader[PK];
            DocId = (Int32)reader[DS_DOC_ID];
            RelatedDocId = getNullableIntValue(reader, DS_REL_DOC_ID);
            AttId = getNullableIntValue(reader, DS_ATT_ID);
            CertThumbprint = reader[DS_CERT_THUMB].ToString();
            FIO = reader[DS_FIO].ToString();
            Flags = (int)reader[DS_FLAGS];
            File = (byte[])reader[DS_FILE];
        }

        public override string getInsertQuery()
        {
            // Both statements use the same seven columns, which fillInsertParameters binds by
            // name.
            return generateInsertStatement(DS_DOC_ID + "," + DS_REL_DOC_ID + "," + DS_ATT_ID + "," + DS_CERT_THUMB + "," + DS_FIO + "," + DS_FLAGS + "," + DS_FILE);
        }

        public override string getUpdateQuery()
        {
            return generateUpdateStatement(DS_DOC_ID + "," + DS_REL_DOC_ID + "," + DS_ATT_ID + "," + DS_CERT_THUMB + "," + DS_FIO + "," + DS_FLAGS + "," + DS_FILE);
        }
        protected override void fillInsertParameters(DbCommand cmd)
        {
            DBHelper.addWithValue(cmd, DS_DOC_ID, DocId);
            DBHelper.addWithValue(cmd, DS_REL_DOC_ID, RelatedDocId);
            DBHelper.addWithValue(cmd, DS_ATT_ID, AttId);
            DBHelper.addWithValue(cmd, DS_CERT_THUMB, CertThumbprint);
            DBHelper.addWithValue(cmd, DS_FIO, FIO);
            DBHelper.addWithValue(cmd, DS_FLAGS, Flags);
            DBHelper.addWithValue(cmd, DS_FILE, File);
        }


        /// <summary>
        /// Reads from one of three sources. With a related document and an attachment id, it uses
        /// the related document's attachment whose file name matches the AttId attachment. With a
        /// related document only, it reads the related document's whole file into memory. Otherwise
        /// it reads the signature's own document from the file store under the name getDBFileName
        /// builds from DocId and AttId. Only the first case can return null, when no attachment
        /// matches.
        /// </summary>
        public Stream getSignedContentStream()
        {
            //если связанное вложение
            if(RelatedDocId!=null)
            {
                //если есть вложения, то используем их
                if(AttId!=null)
                {
                    // The subquery turns AttId into its file name, and the outer query finds the
                    // related document's attachment with that name; if several match, the first is
                    // used.
                    var q = AGenericDBRecord.select<CourierAttachment>(@"select * from DOC_ATTACHMENTS att 
                        where ATT_DOC_ID=@param1 
                        and att.ATT_FILENAME in
                            (select ATT_FILENAME from DOC_ATTACHMENTS
                            att1 where att1.ATT_ID=@param2)", RelatedDocId, AttId);
                    if (q.Count == 0) return null;
                    return q[0].getFileStream();
                }
                else {
                    //иначе - просто весь документ-шлюз, читай, в БД вложений нету!
                    //делаем на всякий случай через массив!! (бывает достаточно большое, хотя скорость поиска будет уменьшена)
                    var content = CourierEngine.Instance.getFileStore().readFile(RelatedDocId.Value,AttId);
                    return new MemoryStream(content);
                }

            }
            
                //читаем содержимое самого документа
                var filename = CourierSimpleFileStore.getDBFileName(DocId, AttId);
                return CourierEngine.Instance.getFileStore().readStream(DocId, filename );
        }

        /// <summary>
        /// Проверить подпись. Если вывалится с ошибкой, считается, что подпись НЕ действительна
        /// </summary>
        /// <returns>сертификат, которым подписан документ</returns>
        public X509Certificate2 check()
        {
            return check(true);
        }


        /// <summary>
        /// The stream is disposed on every path. File must hold at least two bytes for the first
        /// check. If it starts with 0x01, 0x00, decoding is skipped and cert stays null, ending in
        /// the exception below.
        /// </summary>
        public X509Certificate2 check(bool checkCertValidity)
        {
            X509Certificate2 cert = null;
            using (var infile = getSignedContentStream())
            {
                if (infile == null) throw new Exception("Не удалось получить содержимое документа для проверки");
                if (File[0] != 0x01 || File[1] != 0x00)
                {
                    var signedCms = new SignedCms();
                    signedCms.Decode(File);
                    if (signedCms.Detached)
                    {
                        //файл-источник в stream'е

                        CryptUtils.checkDetachedSignStream(infile, File);
                    }
                    else //прицепленная
                    {
                        // An attached signature is verified against the whole content copied into
                        // memory, and checkSignature supplies the decoded message whose signer is
                        // read next.
                        var buf = new MemoryStream();
                        ZipUtils.copyStream(infile, buf);
                        CryptUtils.checkSignature(buf.ToArray(), File, out signedCms);
                    }

                    // Only the first signer's certificate is returned; any other signers are not
                    // examined.
                    cert = signedCms.SignerInfos[0].Certificate;
                }
            }

            // Also reached when the first signer's info carries no certificate.
            if (cert == null) throw new Exception("Не удалось проверить подпись документа");

            // With false, only the signature is verified and the engine's certificate check is
            // skipped; the parameterless check passes true.
            if (checkCertValidity)
            {
                //проверяем сертификат - строит цепочку и проверяет, не отозван ли
                ((GenericArmEngine)CourierEngine.Instance).checkCertificate(cert, false);
            }


            return cert;
        }

     
       

        

        /// <summary>
        /// Заполнить для хранения в БД
        /// </summary>
        /// <param name="docId"></param>
        /// <param name="cert"></param>
        /// <param name="file"></param>
        public void init(int docId,int? relDocId,int? attId,  CourierCert cert, byte[] file)
        {
            // Signer name, thumbprint and rights flags come from cert, and file is the raw
            // signature blob that check later decodes. id is left unchanged.
            this.DocId = docId;
            this.RelatedDocId = relDocId;
            this.AttId = attId;
            this.FIO = cert.OwnerFIO;
            this.CertThumbprint = cert.Thumbprint;
            this.Flags = cert.SignRights;
            this.File = file;
        }
    }
}
