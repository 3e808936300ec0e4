/*
 * Builds and reads an exchange transport container: a zip archive holding an XML description in
 * windows-1251, optionally a detached CMS signature of that description, and each document's
 * transport file and signature files. To send, callers fill the header properties and abonents,
 * add documents, optionally compress or sign them, then call createContainer. createContainer
 * serializes the description first and zips it with the files the description names. To receive,
 * the (filename, content) constructor unzips the archive, verifies the description signature if
 * present, and rebuilds the header and document list from the description, loading every
 * referenced file from the archive. Subclasses can change the description and document type
 * through the virtual generateDescription, parse and createDocument.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using MelveLin.util;

namespace MelveLin.transport
{
    /// <summary>
    /// Транспортный контейнер обмена: zip-архив, в котором лежат файлы документов (каждый - возможно сжатый и
    /// зашифрованный), их открепленные подписи и описание packageDescription.xml (windows-1251):
    /// <code>
    /// &lt;ROOT_TAG версияФормата типДокументооборота кодТипаДокументооборота типТранзакции кодТипаТранзакции
    ///           идентификаторДокументооборота датаВремяФормирования версияПрограммы&gt;
    ///   &lt;отправитель идентификаторСубъекта типСубъекта/&gt; &lt;системаОтправителя/&gt; &lt;получатель/&gt; &lt;спецоператор/&gt;
    ///   &lt;документ идентификаторДокумента типДокумента кодТипаДокумента типСодержимого исходноеИмяФайла сжат зашифрован&gt;
    ///     &lt;содержимое имяФайла/&gt; &lt;подпись роль имяФайла/&gt;...
    ///   &lt;/документ&gt;...
    /// &lt;/ROOT_TAG&gt;
    /// </code>
    /// Описание может быть подписано (packageDescription.xml.p7s).
    /// </summary>
    public class UniFormatContainer : IUniFormatContainer
    {
        /// <summary>
        /// Fixed archive entry names: parse looks up the description and its signature by exactly
        /// these names.
        /// </summary>
        public const string DESCRIPTION_FILE = "packageDescription.xml";
        public const string DESCRIPTION_SIGN_FILE = "packageDescription.xml.p7s";
        /// <summary>
        /// Timestamp pattern shared by writing and reading; it has no time zone or fractions, so
        /// parse accepts only values in exactly this shape.
        /// </summary>
        private const string DATE_FORMAT = "yyyy-MM-ddTHH:mm:ss";

        /// <summary>Название программы и версия, записываемые в описание</summary>
        public static string ProgramVersionLocal = "";

        /// <summary>Корневой тэг описания</summary>
        public string ROOT_TAG = "контейнер";
        /// <summary>
        /// Written into the description and replaced by the received value in parse.
        /// </summary>
        protected string formatVersion = "1.0";

        public string ExchangeId { get; set; }
        public string ExchangeType { get; set; }
        public string ExchangeTypeCode { get; set; }
        public string TransactionType { get; set; }
        public string TransactionTypeCode { get; set; }
        /// <summary>Имя файла контейнера (вложения)</summary>
        public string FileName { get; set; }
        public UniFormatAbonent Sender { get; set; }
        public UniFormatAbonent Recipient { get; set; }
        public UniFormatAbonent SpecOperator { get; set; }
        public UniFormatAbonent SenderSystem { get; set; }
        /// <summary>Дата формирования контейнера из его описания (у принятого)</summary>
        public DateTime? ReceiptDate { get; protected set; }
        /// <summary>Описание контейнера как оно лежит в архиве (у принятого) или как было записано последним</summary>
        public byte[] PackageDescription { get; protected set; }

        /// <summary>
        /// Docs exposes this same list, so documents added through it are also written by
        /// createContainer.
        /// </summary>
        private readonly List<UniFormDocument> docs = new List<UniFormDocument>();
        public List<UniFormDocument> Docs { get { return docs; } }
        public IEnumerable<IUniFormDocument> IDocs { get { return docs.Cast<IUniFormDocument>(); } }

        public UniFormatContainer()
        {
            // Strings start empty so the description gets empty attributes rather than null;
            // SenderSystem and SpecOperator stay null and are therefore left out of the
            // description.
            ExchangeId = ExchangeType = ExchangeTypeCode = TransactionType = TransactionTypeCode = FileName = "";
            Sender = new UniFormatAbonent();
            Recipient = new UniFormatAbonent();
        }

        /// <summary>
        /// this() runs first, so SenderSystem and SpecOperator remain null here too; a null sender
        /// or recipient passed in drops that element from the description.
        /// </summary>
        public UniFormatContainer(UniFormatAbonent sender, UniFormatAbonent recipient, string exchangeId, string exchangeType, string transactionType) : this()
        {
            Sender = sender;
            Recipient = recipient;
            ExchangeId = exchangeId;
            ExchangeType = exchangeType;
            TransactionType = transactionType;
        }

        /// <summary>
        /// Разбирает принятый контейнер
        /// </summary>
        public UniFormatContainer(string filename, byte[] content) : this()
        {
            // FileName is set before parse so that parse's error messages can name the archive.
            FileName = filename;
            parse(content);
        }

        public void addDocument(UniFormDocument doc)
        {
            docs.Add(doc);
        }

        public IUniFormDocument getDocByType(string docType)
        {
            // First document whose type matches exactly (case-sensitive), or null when none does.
            return docs.FirstOrDefault(d => d.DocType == docType);
        }

        public void compressAllDocs()
        {
            foreach (UniFormDocument doc in docs) doc.compress();
        }

        public void decompressAllDocs()
        {
            foreach (UniFormDocument doc in docs) doc.decompress();
        }

        /// <summary>
        /// Подписывает исходное содержимое каждого документа, у которого оно есть
        /// </summary>
        public void signAllDocs(X509Certificate2 cert, string role)
        {
            foreach (UniFormDocument doc in docs)
                if (doc.DocContent != null) doc.signDoc(cert, role);
        }

        public byte[] createContainer()
        {
            // Same as passing null: the description is not signed.
            return createContainer(null);
        }

        /// <summary>
        /// Собирает архив контейнера; descriptionSignCert - сертификат для подписи описания (null - без подписи)
        /// </summary>
        public byte[] createContainer(X509Certificate2 descriptionSignCert)
        {
            List<MemoryFile> files = new List<MemoryFile>();
            // The description is serialized once and kept in PackageDescription, so the signature
            // below covers exactly the bytes stored in the archive; the build time is read from
            // the clock at this point, so each call yields a different description.
            PackageDescription = XmlUtil.saveIn1251(generateDescription());
            files.Add(new MemoryFile(DESCRIPTION_FILE, PackageDescription));
            if (descriptionSignCert != null)
            {
                SignedCms cms;
                // The last argument makes the signature detached, so the archive holds the
                // description and its .p7s as separate entries, as parse expects.
                files.Add(new MemoryFile(DESCRIPTION_SIGN_FILE, CryptUtils.sign(PackageDescription, descriptionSignCert, out cms, true)));
            }
            foreach (UniFormDocument doc in docs)
            {
                byte[] data = doc.getTransportContent();
                // Same condition that generateDescription uses for the content element, keeping
                // archive and description consistent; a document without a file name or transport
                // data contributes only its signatures.
                if (!string.IsNullOrEmpty(doc.DocFileName) && data != null)
                    files.Add(new MemoryFile(doc.DocFileName, data));
                // Signature files are added for every entry of SignList, whatever the content
                // check above decided.
                foreach (DigitalSignInfo sign in doc.SignList)
                    files.Add(new MemoryFile(sign.FileName, sign.SignData));
            }
            return ZipUtils.zipToMemory(files, 9);
        }

        protected virtual XmlDocument generateDescription()
        {
            XmlDocument xml = new XmlDocument();
            // Declares windows-1251 to match XmlUtil.saveIn1251, which createContainer uses to
            // serialize this document.
            xml.AppendChild(xml.CreateXmlDeclaration("1.0", "windows-1251", null));
            XmlElement root = xml.CreateElement(ROOT_TAG);
            xml.AppendChild(root);
            XmlUtil.setAttrValue(root, "версияФормата", formatVersion);
            XmlUtil.setAttrValue(root, "типДокументооборота", ExchangeType);
            XmlUtil.setAttrValue(root, "кодТипаДокументооборота", ExchangeTypeCode);
            XmlUtil.setAttrValue(root, "типТранзакции", TransactionType);
            XmlUtil.setAttrValue(root, "кодТипаТранзакции", TransactionTypeCode);
            XmlUtil.setAttrValue(root, "идентификаторДокументооборота", ExchangeId);
            // Local clock time in invariant culture, in the shape parse reads back into
            // ReceiptDate.
            XmlUtil.setAttrValue(root, "датаВремяФормирования", DateTime.Now.ToString(DATE_FORMAT, CultureInfo.InvariantCulture));
            XmlUtil.setAttrValue(root, "версияПрограммы", ProgramVersionLocal);
            appendAbonent(root, "отправитель", Sender);
            appendAbonent(root, "системаОтправителя", SenderSystem);
            appendAbonent(root, "получатель", Recipient);
            // appendAbonent skips null abonents, so optional participants produce no element.
            appendAbonent(root, "спецоператор", SpecOperator);
            foreach (UniFormDocument doc in docs)
            {
                XmlElement d = root.AppendNode("документ");
                XmlUtil.setAttrValue(d, "идентификаторДокумента", doc.DocGUID);
                XmlUtil.setAttrValue(d, "типДокумента", doc.DocType);
                // Optional attributes are written only when non-empty; the two flags are always
                // written as true or false.
                if (!string.IsNullOrEmpty(doc.DocTypeCode)) XmlUtil.setAttrValue(d, "кодТипаДокумента", doc.DocTypeCode);
                XmlUtil.setAttrValue(d, "типСодержимого", doc.guessFileExtByContentType());
                if (!string.IsNullOrEmpty(doc.OriginalDocFileName)) XmlUtil.setAttrValue(d, "исходноеИмяФайла", doc.OriginalDocFileName);
                XmlUtil.setAttrValue(d, "сжат", doc.Compressed ? "true" : "false");
                XmlUtil.setAttrValue(d, "зашифрован", doc.Crypted ? "true" : "false");
                // The content element is emitted only when createContainer would also store the
                // file under this name.
                if (!string.IsNullOrEmpty(doc.DocFileName) && doc.getTransportContent() != null)
                    XmlUtil.setAttrValue(d.AppendNode("содержимое"), "имяФайла", doc.DocFileName);
                foreach (DigitalSignInfo sign in doc.SignList)
                {
                    XmlElement s = d.AppendNode("подпись");
                    XmlUtil.setAttrValue(s, "роль", sign.Role);
                    XmlUtil.setAttrValue(s, "имяФайла", sign.FileName);
                }
            }
            return xml;
        }

        private static void appendAbonent(XmlElement root, string tag, UniFormatAbonent abn)
        {
            // A null abonent writes nothing; an abonent with empty strings still writes the
            // element.
            if (abn == null) return;
            XmlElement el = root.AppendNode(tag);
            XmlUtil.setAttrValue(el, "идентификаторСубъекта", abn.subjectIdentifier);
            XmlUtil.setAttrValue(el, "типСубъекта", abn.subjectType);
        }

        private static UniFormatAbonent readAbonent(XmlNode root, string tag)
        {
            XmlNode el = XmlUtil.getFirstSubnodeByTag(root, tag);
            // Null when the element is absent, leaving parse to choose the fallback for each
            // participant.
            return el == null ? null : new UniFormatAbonent(XmlUtil.getAttrValue(el, "идентификаторСубъекта"), XmlUtil.getAttrValue(el, "типСубъекта"));
        }

        protected virtual void parse(byte[] content)
        {
            List<MemoryFile> files;
            try
            {
                // Unzip failures are rethrown with the container name, keeping the original
                // exception as inner.
                files = ZipUtils.unzipToMemory(new MemoryStream(content));
            }
            catch (Exception e)
            {
                throw new Exception("Файл " + FileName + " не является транспортным контейнером (zip-архивом): " + e.Message, e);
            }
            // The description is mandatory: readFile throws if it is absent.
            PackageDescription = readFile(DESCRIPTION_FILE, files);
            // The signature is checked only when present; checkDetachedSignature verifies it
            // against the raw description bytes and throws on mismatch, so nothing is read from a
            // description that fails verification.
            if (MemoryFile.fileExists(DESCRIPTION_SIGN_FILE, files))
            {
                SignedCms cms;
                CryptUtils.checkDetachedSignature(PackageDescription, readFile(DESCRIPTION_SIGN_FILE, files), out cms);
            }

            XmlNode root = XmlUtil.loadFromBytes(PackageDescription).DocumentElement;
            // Keeps the received root name, so a container rebuilt from this object writes the
            // same tag.
            ROOT_TAG = root.Name;
            formatVersion = XmlUtil.getAttrValue(root, "версияФормата");
            ExchangeType = XmlUtil.getAttrValue(root, "типДокументооборота");
            ExchangeTypeCode = XmlUtil.getAttrValue(root, "кодТипаДокументооборота");
            TransactionType = XmlUtil.getAttrValue(root, "типТранзакции");
            TransactionTypeCode = XmlUtil.getAttrValue(root, "кодТипаТранзакции");
            ExchangeId = XmlUtil.getAttrValue(root, "идентификаторДокументооборота");
            DateTime date;
            // A missing or differently shaped date leaves ReceiptDate null instead of failing.
            if (DateTime.TryParseExact(XmlUtil.getAttrValue(root, "датаВремяФормирования"), DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                ReceiptDate = date;
            // After parsing, sender and recipient are never null; the sender system and special
            // operator stay null when absent, mirroring the default constructor.
            Sender = readAbonent(root, "отправитель") ?? new UniFormatAbonent();
            Recipient = readAbonent(root, "получатель") ?? new UniFormatAbonent();
            SenderSystem = readAbonent(root, "системаОтправителя");
            SpecOperator = readAbonent(root, "спецоператор");

            foreach (XmlNode d in XmlUtil.getSubnodesByTag(root, "документ"))
            {
                // Created through the virtual hook so subclasses get their own document type.
                UniFormDocument doc = createDocument();
                doc.DocGUID = XmlUtil.getAttrValue(d, "идентификаторДокумента");
                doc.DocType = XmlUtil.getAttrValue(d, "типДокумента");
                doc.DocTypeCode = XmlUtil.getAttrValue(d, "кодТипаДокумента");
                doc.DocContentType = XmlUtil.getAttrValue(d, "типСодержимого");
                doc.OriginalDocFileName = XmlUtil.getAttrValue(d, "исходноеИмяФайла");
                // The original name is used only when the description supplied a non-empty value.
                doc.UseOriginalFileName = doc.OriginalDocFileName != "";
                // Only the exact lowercase string true sets a flag; anything else, including True,
                // reads as false.
                doc.Compressed = XmlUtil.getAttrValue(d, "сжат") == "true";
                doc.Crypted = XmlUtil.getAttrValue(d, "зашифрован") == "true";
                XmlNode c = XmlUtil.getFirstSubnodeByTag(d, "содержимое");
                // Documents without a content element are kept with only their signatures; a
                // content element naming a file missing from the archive makes readFile throw.
                if (c != null)
                {
                    doc.DocFileName = XmlUtil.getAttrValue(c, "имяФайла");
                    doc.setTransportContent(readFile(doc.DocFileName, files));
                }
                foreach (XmlNode s in XmlUtil.getSubnodesByTag(d, "подпись"))
                {
                    string signFile = XmlUtil.getAttrValue(s, "имяФайла");
                    // Each signature file must exist too; its data is loaded as is and not
                    // verified here.
                    doc.SignList.Add(new DigitalSignInfo() { FileName = signFile, Role = XmlUtil.getAttrValue(s, "роль"), SignData = readFile(signFile, files) });
                }
                // Documents keep the order in which they appear in the description.
                docs.Add(doc);
            }
        }

        private byte[] readFile(string name, List<MemoryFile> files)
        {
            // Turns a missing entry into an exception naming both the container and the file.
            if (!MemoryFile.fileExists(name, files))
                throw new Exception("В транспортном контейнере " + FileName + " нет файла " + name);
            return MemoryFile.readMemoryFile(name, files);
        }

        /// <summary>
        /// Документ, создаваемый при разборе принятого контейнера
        /// </summary>
        protected virtual UniFormDocument createDocument()
        {
            // Default document; override to return a subclass.
            return new UniFormDocument();
        }
    }
}
