/*
 * Attaches a PDF to a document entry, stores it under a generated name, and finds, generates or
 * skips a detached signature file (.sgn) for it. A click on the attach button runs
 * attachFileWithSignatures: it reads the bytes, builds the internal name with generateFileName,
 * gets the signature through attachSignFile and appendAndCheckSignature, then fills the name
 * fields. FileContent, SignContent and the hidden GUIDLabel are shared state between these steps.
 * updateFileName and KodDocEdit_TextChanged rename the stored files whenever a valid document code
 * is entered. ECPTypeLabel holds "1" for a detached signature and "2" for an embedded one, and its
 * handler switches the signature widgets to match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.mns;
using MelveLin.util;
using Courier.NET.DB;
using CourierPluginNalogPFR;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginCustomForms.standard_plugins;

namespace CourierPluginCustomForms.uc
{
    public partial class uc1184002_502_pdf : CourierUserControl
    {
        /// <summary>
        /// Bytes of the attached PDF. They stay null until a file is attached, or until
        /// updateFileName or viewBtn_Click loads them from the document's attachments.
        /// </summary>
        public byte[] FileContent = null;
        /// <summary>
        /// Bytes of the signature file, set by appendAndCheckSignature or loaded lazily in
        /// updateFileName.
        /// </summary>
        public byte[] SignContent = null;

        /// <summary>
        /// Признак тихого прикрепления вложения без сообщений
        /// </summary>
        public bool quiteAttach = false;
        /// <summary>
        /// Сертификат, используемый для формирования внешней подписи
        /// </summary>
        public CourierCert cert = null;
        /// <summary>
        /// When set, generateSgn signs with this certificate directly and does not ask for one.
        /// </summary>
        public X509Certificate2 crt = null;

        public uc1184002_502_pdf()
            : base()
        {
            InitializeComponent();
            // A failure to load an icon is swallowed, so the buttons just show no image.
            try
            {
                attachBtn.Image = GenericArmGUI.iconsCache.getIcon("attach.png", 16) as Image;
                viewBtn.Image = GenericArmGUI.iconsCache.getIcon("xeyes.png", 16) as Image;
            }
            catch { }
        }

        /// <summary>
        /// Unlike the default constructor, this one does not load the button icons.
        /// </summary>
        public uc1184002_502_pdf(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        public override void init(ICourierDocumentBaseForm form)
        {
            base.init(form);
            if (form != null)
            {
                // The serial number becomes required only when the main form's requested file name
                // starts with "1165013". In that case an empty document code defaults to "9998".
                this.serialDocNumNFD.Required = ((form as form1184002_501).TrebFileNameEdit.getValue()).StartsWith("1165013");
                if (this.serialDocNumNFD.Required && KodDocEdit.getValue() == "")
                    KodDocEdit.setValue("9998");

            }
        }

        private void attachBtn_Click(object sender, EventArgs e)
        {
            // Both codes must be set before choosing a file, because the document code goes
            // straight into the generated name (see generateFileName).
            if (string.IsNullOrEmpty((form as Form1165034_502).taxAgency.getValue()))
            {
                GenericArmGUI.getInstance().showWarningMessage("Укажите сначала Код НО для корректного переименования вложений!");
                return;
            }

            if (string.IsNullOrEmpty(KodDocEdit.getValue()))
            {
                GenericArmGUI.getInstance().showWarningMessage("Укажите сначала Код Документа для корректного переименования вложений!");
                return;
            }
            string fname = "";
            try
            {
                Form_1184002_502 nfd = form as Form_1184002_502;
                string filter = "*.pdf";
                fname = GenericArmGUI.showOpenFileDlg("Выберите файл вложения", @"Файлы pdf|" + filter); // *.pdf код 070
                if (string.IsNullOrEmpty(fname)) return;

                attachFileWithSignatures(fname);
            }
            catch (Exception ex)
            {
                // Any exception from reading, naming or signing ends up here. The partly filled
                // fields are left as they are.
                GenericArmGUI.getInstance().showErrorMessage($"Ошибка присоединения файла {fname} (возможно, он не предназначен для включения в опись?), процесс прерван", ex);
            }

        }

        private bool attachFileWithSignatures(string fname, byte[] content=null)
        {
            string origFileName = Path.GetFileName(fname);
            // Passed as false here, so a missing signature is generated only when quiteAttach is
            // set or the user confirms.
            bool isFileToGenerateSgn = false;
            this.FileContent = content == null ? File.ReadAllBytes(fname) : content;
            string internName = generateFileName(origFileName, (form as Form1165034_502), this);
            // одновременно с документом имеется сгенерированный файл-подпись
            string internSignName = "";

            // An empty result means no detached signature was kept. The entry is then marked as
            // embedded-signature type "2" with no signature file name.
            internSignName = attachSignFile(fname, internName, isFileToGenerateSgn);
            if (!string.IsNullOrEmpty(internSignName))
            {
                // Overwrites the full path that appendAndCheckSignature stored with the bare file
                // name.
                ecpNamePDF.setValue(internSignName);
                ECPTypeLabel.setValue("1");
            }
            else
            {
                ecpNamePDF.setValue("");
                ECPTypeLabel.setValue("2");
            }

            OrigDocName.setValue(origFileName);
            docNamePDF.setValue(internName);
            return true;
        }

        /// <summary>
        /// Builds "&lt;code&gt;_&lt;idf[4]&gt;_&lt;idf[3]&gt;_&lt;control
        /// GUID&gt;_&lt;yyyyMMdd&gt;_&lt;new GUID&gt;&lt;ext&gt;". The idf parts come from the
        /// generator's file id split on '_', so that id needs at least five parts. The control GUID
        /// is created once and kept in GUIDLabel, so repeated calls differ only in the date and the
        /// trailing GUID. Example: code 9998 and "scan.pdf" give a name that starts with "9998_"
        /// and ends with a fresh GUID followed by ".pdf".
        /// </summary>
        public static string generateFileName(string origName, Form1165034_502 frm, uc1184002_502_pdf nfd)
        {
            FNSFormatXMLGenerator _fXML = frm.createGenerator() as FNSFormatXMLGenerator;
            string[] _idf = _fXML.GenerateIdFile(frm).Split('_');
            if (string.IsNullOrEmpty(nfd.GUIDLabel.Text))
                nfd.GUIDLabel.Text = Guid.NewGuid().ToString();

            string internName = nfd.KodDocEdit.getValue() + "_" + _idf[4] + "_" +
                                                                      _idf[3] + "_" +
                                                                      nfd.GUIDLabel.Text + "_" +
                                                                      DateTime.Now.ToString("yyyyMMdd") + "_" +
                                                                      Guid.NewGuid().ToString() + Path.GetExtension(origName);
            return internName;
        }

        protected virtual string attachSignFile(string fname, string internName, bool isFileToGenerateSgn)
        {
            // Looks for "<chosen file name without extension>_SGN_*.sgn" in the folder of the chosen
            // file. If several match, the first one returned is used.
            string signName = Path.GetFileNameWithoutExtension(fname) + "_SGN_*.sgn";
            // A generated signature is written next to the chosen file, not into a temporary
            // folder.
            string fpath = Path.GetDirectoryName(fname);
            DirectoryInfo di = new DirectoryInfo(fpath);
            FileInfo[] filesSgn = di.GetFiles(signName);

            string result = "";
            if (filesSgn.Length == 0)
            {
                // With no signature found, it is generated without asking when isFileToGenerateSgn
                // or quiteAttach is true. Otherwise the user is asked, and declining returns "" so
                // that no signature is attached.
                if (isFileToGenerateSgn || quiteAttach ||
                    ((GenericArmGUI)CourierEngine.Instance.getGUI()).showConfirmDlg("Для документа в каталоге импорта не найдена ЭП:\r\nСформировать для этих документов подпись средствами АРМ?\r\nЕсли документ имеет встроенную подпись, то формировать наружную НЕ НУЖНО."))
                {
                    result = Path.Combine(fpath, generateSignFileName(internName));
                    generateSgn(result, crt);
                }
                else
                    return "";
            }
            else
            {
                result = filesSgn[0].FullName;
            }
            // A found or generated signature that fails the check and is then rejected also yields
            // "". The caller treats that as the embedded-signature case.
            if (!appendAndCheckSignature(result))
                return "";
            return Path.GetFileName(result);

        }

        private static string generateSignFileName(string internName)
        {
            // Example: internal name "A.pdf" gives "A_SGN_<new GUID>.sgn". Each call gives a new
            // name.
            return $@"{Path.GetFileNameWithoutExtension(internName)}_SGN_{Guid.NewGuid()}.sgn";
        }

        private bool appendAndCheckSignature(string signName)
        {
            // The signature bytes are kept even if the check below fails and the user rejects
            // them.
            byte[] scont = File.ReadAllBytes(signName);
            this.SignContent = scont;
            ecpNamePDF.setValue(signName);

            try
            {
                SignedCms scms;
                // The check runs against FileContent, so attachFileWithSignatures must load
                // FileContent before this call. A failed check is signalled by an exception.
                CryptUtils.checkSignature(this.FileContent, scont, out scms);
            }
            catch (Exception e)
            {
                // In quiet mode a signature that fails the check is accepted without a prompt.
                if (!quiteAttach)
                {
                    if (!GenericArmGUI.getInstance().showWarningDlg
                        ("Возможно, данная ЭП не является валидной или не соответствует данному файлу:\r\n" + Path.GetFileName(signName) + "\r\n" +
                         e.Message + "\r\nВсе равно импортировать файл (выберите ОК, только если уверены в своих действиях)?"))
                        return false;
                }
            }
            return true;

        }

        private void generateSgn(string fname, X509Certificate2 crt)
        {
            SignedCms scms;
            OPDOCNOPlugin534 plg = this.form.Document.getDocPlugin() as OPDOCNOPlugin534;
            // Without an explicit certificate, the cached CourierCert is used. If none is cached
            // yet, the plugin asks the user for one, and cancelling throws, which aborts the
            // attach.
            if (crt == null)
            {
                if (cert == null)
                    cert = plg.chooseCertificate1("Выберите сертификат для подписи");
                if (cert == null)
                    throw new Exception("Без данной ЭП импортировать полный комплект невозможно!");
                crt = CryptUtils.getCertFromStore(cert.Thumbprint, StoreName.My, StoreLocation.CurrentUser);
            }
            if (crt == null)
                crt = CryptUtils.getCertFromStore(cert.Thumbprint, StoreName.My, StoreLocation.CurrentUser);
            // The signature is built over FileContent and written as the whole .sgn file.
            byte[] result = CryptUtils.sign(this.FileContent, crt, out scms, true);
            File.WriteAllBytes(fname, result);
        }




        private void button1_Click(object sender, EventArgs e)
        {
            // выбираем Входящий документ
            string fname = GenericArmGUI.showOpenFileDlg("Выберите файл", "Файл xml|*.xml|Любой файл|*.*");
            // Only the chosen file's name is stored, not its path.
            if (!string.IsNullOrEmpty(fname))
                rootDocNum.setValue(Path.GetFileName(fname));
        }

        private void PaperBox_CheckedChanged(object sender, EventArgs e)
        {
            // The same field is exported under a different XML name depending on whether the base
            // document was on paper.
            rootDocNum.ExternalXMLField = PaperBox.Checked ? "СвДокОсн" : "ИмяФайлДокОсн";
        }

        internal void updateFileName()
        {
            // Nothing to rename until a file has been attached.
            if (OrigDocName.getValue() == "")
                return;
            string internName;

            // The bytes are looked up by the current docNamePDF name before it is replaced below.
            // After the rename, the old name could no longer be matched.
            if (FileContent == null)
            {
                List<CourierAttachment> attachs = form.Document.getAttachments();
                CourierAttachment ca = attachs.Where(a => Path.GetFileNameWithoutExtension(a.FileName).Equals(Path.GetFileNameWithoutExtension(docNamePDF.getValue()), StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                if (ca != null)
                    FileContent = ca.getFile();
            }
            // OrigDocName supplies the extension, so the new name keeps the original file's
            // extension.
            internName = generateFileName(OrigDocName.Text, form as Form1165034_502, this);
            docNamePDF.setValue(internName);

            if (SignContent == null)
            {
                // As above, the signature is matched by its old name before ecpNamePDF is renamed.
                List<CourierAttachment> attachs = form.Document.getAttachments();
                CourierAttachment ca = attachs.Where(a => Path.GetFileNameWithoutExtension(a.FileName).Equals(Path.GetFileNameWithoutExtension(ecpNamePDF.getValue()), StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                if (ca != null)
                    SignContent = ca.getFile();
            }
            // The signature is renamed only when one exists, so it always tracks the new document
            // name.
            if (!string.IsNullOrEmpty(ecpNamePDF.getValue()))
                ecpNamePDF.setValue(generateSignFileName(internName));

        }


        private void viewBtn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(docNamePDF.getValue()))
                return;
            // In-memory bytes win. The stored attachment is used only when nothing was attached in
            // this session.
            byte[] content = this.FileContent;
            if (content == null) {
                List<CourierAttachment> attachs = form.Document.getAttachments();
                CourierAttachment ca = findAttachment(attachs);
                if (ca != null)
                    content = ca.getFile();
            }
            // Opened under the original file name, so the shell picks the viewer by its extension.
            GenericArmEngine.viewInShell(OrigDocName.getValue(), content);
        }

        /// <summary>
        /// Tries an exact file-name match first. Failing that, it compares the attachment name
        /// without its extension to the whole docNamePDF value.
        /// </summary>
        private CourierAttachment findAttachment(List<CourierAttachment> docAtts)
        {
            // прямое совпадение
            CourierAttachment ca = docAtts.Where(a => Path.GetFileName(a.FileName).Equals(docNamePDF.getValue(), StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            // если не нашли файл с заданным именем - попытаемся найти его среди приложений (возможны расхождения в расширениях)
            if (ca == null)
                ca = docAtts.Where(a => Path.GetFileNameWithoutExtension(a.FileName).Equals(docNamePDF.getValue(), StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            return ca;
        }

        

        private void KodDocEdit_TextChanged(object sender, EventArgs e)
        {
            string kodDoc = KodDocEdit.getValue();
            if (kodDoc == "")
            {
                DocTypeLabel.Text = "Тип не указан";
                DocTypeLabel.ForeColor = Color.Black;
            }
            else
            {
                string readableName = MNSSimpleDocumentOld.getReadableNameForKND(kodDoc);
                // The lookup is treated as failed when it returns the code itself or nothing.
                if (readableName == kodDoc || String.IsNullOrEmpty(readableName))
                {
                    DocTypeLabel.Text = "Неизвестный код";
                    DocTypeLabel.ForeColor = Color.Red;
                }
                else
                {
                    DocTypeLabel.Text = readableName;
                    DocTypeLabel.ForeColor = Color.RoyalBlue;
                }

                string error;
                // Renaming happens only for a code that passes the pattern of 4 or 7 digits. For
                // example "1165" renames, while "12345" only updates the label.
                if (KodDocEdit.check(out error))
                {
                    updateFileName();
                }
            }
        }
        private void ECPTypeLabel_TextChanged(object sender, EventArgs e)
        {
            string val = ECPTypeLabel.getValue();
            // "2" means an embedded signature, so the signature-file field is disabled. Any other
            // value is treated as a detached signature.
            if (val=="2")
            {
                ecpNamePDF.Enabled = false;
                ReadableSignTypeLabel.Text = "Тип подписи: ВСТРОЕННАЯ";
                ReadableSignTypeLabel.ForeColor = Color.DarkGreen;
            }
            else
            {
                ecpNamePDF.Enabled = true;
                ReadableSignTypeLabel.Text = "Тип подписи: ПРИЛОЖЕННАЯ";
                ReadableSignTypeLabel.ForeColor = Color.RoyalBlue;
            }
        }




    }
}
