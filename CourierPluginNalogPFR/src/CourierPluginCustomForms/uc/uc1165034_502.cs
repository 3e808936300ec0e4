/*
 * Provides the tab controls of an inventory form, one for a formalized XML document and one for a
 * non-formalized set of files, plus a subclass of the second that adds a notary signature file.
 * The formalized tab loads a file's bytes into FileContent and accepts it only if the root is Файл
 * with a Документ child and its ИдФайл equals the file name. It then takes КНД from Документ and
 * renames the tab. The non-formalized tab keeps each file's bytes in its grid row Tag. It builds
 * the inventory name from the document code and parts of the inventory's own ИдФайл, so the
 * hosting form must be Form1165034_502.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.VisualComponents;
using CourierPluginNalogPFR;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;

namespace CourierPluginCustomForms.uc
{
    /// <summary>
    /// Вкладка описи 1165034 с формализованным документом: файл XML (ИдФайл без расширения, КНД), файл его ЭП,
    /// порядковый номер, документ-основание.
    /// </summary>
    public class uc1165034_502_frm : CourierUserControl
    {
        public CourierGroupBox courierFRMGroupBox;
        public CourierLabeledEdit docNameFRM;
        public CourierLabeledEdit ecpNameFRM;
        public CourierLabeledEdit kndFORMdoc;
        public CourierMaskedLabeledEdit docSerialNumFRM;
        public CourierLabeledEdit rootDocNumFRM;
        public ReferencePicker kodDocRefPicker;
        public CourierLabel courierLabel7;
        public CourierLabel courierLabel1;
        public CourierDatePicker rootDocDateFRM;
        public Button attachBtn;
        public Button button1;
        public Button viewBtn;

        /// <summary>
        /// Both arrays stay null until a file is chosen, and viewFile falls back to the document's
        /// attachments while FileContent is null.
        /// </summary>
        public byte[] FileContent = null;
        public byte[] SignContent = null;
        /// <summary>Расширение файла документа (имя в docNameFRM - без расширения).</summary>
        public string FileExt = ".xml";
        /// <summary>К документу может прилагаться несколько файлов ЭП (выбираются по очереди).</summary>
        protected bool isMultiSignature = false;

        public uc1165034_502_frm()
        {
            InitializeComponent();
            // Writes the file name without extension into the ИдФайл attribute of the parent node
            // that the generator passes in.
            docNameFRM.GenerateExternalXml += (s, parent) => generateDocNameFrmXML(parent);
            attachBtn.Click += (s, e) => attachFile();
            button1.Click += (s, e) => attachSign();
            viewBtn.Click += (s, e) => viewFile();
        }

        /// <summary>
        /// Null when the host form is not Form1165034_502; attachFile then asks for the non-journal
        /// filter mask.
        /// </summary>
        protected Form1165034_502 OpisForm
        {
            get { return form as Form1165034_502; }
        }

        /// <summary>ИдФайл документа.</summary>
        protected virtual XmlNode generateDocNameFrmXML(XmlNode parent)
        {
            XmlUtil.setAttrValueIfNull(parent, docNameFRM.ExternalXMLField, docNameFRM.getValue());
            return parent;
        }

        /// <summary>Маска файлов документов для диалога выбора.</summary>
        protected virtual string getFilterMask(bool isJournal)
        {
            return "*.xml;";
        }

        /// <summary>
        /// Файл документа ФНС: корень Файл с ИдФайл, совпадающим с именем файла, и Документ с КНД.
        /// FileContent уже прочитан.
        /// </summary>
        protected virtual bool parseAndCheckFile(string fname)
        {
            XmlDocument xml = new XmlDocument();
            try
            {
                // Decodes as Windows-1251 first only to read the XML declaration, and decodes
                // again as UTF-8 when one of the two exact spellings with double quotes is
                // present.
                string text = Encoding.GetEncoding(1251).GetString(FileContent);
                if (text.Contains("encoding=\"UTF-8\"") || text.Contains("encoding=\"utf-8\"")) text = Encoding.UTF8.GetString(FileContent);
                // Skips anything before the first '<'; if there is none, IndexOf gives -1,
                // Substring throws and the file is reported as not XML.
                xml.LoadXml(text.Substring(text.IndexOf('<')));
            }
            catch (Exception e)
            {
                GenericArmGUI.getInstance().showWarningMessage("Файл " + fname + " не является файлом XML: " + e.Message);
                return false;
            }
            string idFile = XmlUtil.getAttrValue(xml.DocumentElement, "ИдФайл");
            XmlNode docNode = xml.DocumentElement.SelectSingleNode("Документ");
            // The check is case-insensitive on the name without extension, so "Doc_1.XML" passes
            // with ИдФайл "doc_1". SelectSingleNode finds Документ only as a direct child of the
            // root.
            if (xml.DocumentElement.Name != "Файл" || docNode == null || !idFile.Equals(Path.GetFileNameWithoutExtension(fname), StringComparison.OrdinalIgnoreCase))
            {
                GenericArmGUI.getInstance().showWarningMessage("Файл " + fname + " не является документом в формате ФНС (ИдФайл должен совпадать с именем файла)!");
                return false;
            }
            kndFORMdoc.setValue(XmlUtil.getAttrValue(docNode, "КНД"));
            return true;
        }

        private void attachFile()
        {
            string fname = GenericArmGUI.showOpenFileDlg("Выберите файл документа", "Файлы документов|" + getFilterMask(OpisForm != null && OpisForm.IsJournal));
            if (string.IsNullOrEmpty(fname)) return;
            attachFile(fname);
        }

        /// <summary>Документ из файла: содержимое, имя без расширения, КНД.</summary>
        public bool attachFile(string fname)
        {
            return attachFile(fname, File.ReadAllBytes(fname));
        }

        public bool attachFile(string fname, byte[] content)
        {
            // parseAndCheckFile reads FileContent rather than a parameter, so the new bytes are
            // set first and the old ones are restored on failure. A rejected file therefore leaves
            // the previous document in place.
            byte[] old = FileContent;
            FileContent = content;
            // Only the file name is passed, because the check compares ИдФайл with the name and
            // not with the path.
            if (!parseAndCheckFile(Path.GetFileName(fname)))
            {
                FileContent = old;
                return false;
            }
            // The extension is kept as the file has it, for example ".XML", and viewFile appends
            // it to the shown name.
            FileExt = Path.GetExtension(fname);
            docNameFRM.setValue(Path.GetFileNameWithoutExtension(fname));
            // Runs after parseAndCheckFile has set КНД, so the new title includes it.
            updateTabTitle();
            return true;
        }

        private void attachSign()
        {
            string fname = GenericArmGUI.showOpenFileDlg("Выберите файл ЭП документа", "Файлы ЭП|*.sgn;*.sig;*.p7s|Любой файл|*.*");
            if (string.IsNullOrEmpty(fname)) return;
            // In single-signature mode, replacing an existing signature needs confirmation. In
            // either mode SignContent holds only the bytes of the last chosen file.
            if (!isMultiSignature && ecpNameFRM.getValue() != "" &&
                !GenericArmGUI.getInstance().showConfirmDlg("Заменить файл ЭП " + ecpNameFRM.getValue() + "?")) return;
            SignContent = File.ReadAllBytes(fname);
            ecpNameFRM.setValue(Path.GetFileName(fname));
        }

        /// <summary>Показ документа: загруженный файл или вложение документа с тем же именем.</summary>
        protected virtual void viewFile()
        {
            byte[] content = FileContent;
            if (content == null && form != null && form.Document != null)
            {
                // Matches attachments by name without extension, case-insensitive, and the first
                // match wins.
                var att = form.Document.getAttachments().FirstOrDefault(a => Path.GetFileNameWithoutExtension(a.FileName).Equals(docNameFRM.getValue(), StringComparison.OrdinalIgnoreCase));
                if (att != null) content = att.getFile();
            }
            if (content == null) return;
            GenericArmEngine.viewInShell(docNameFRM.getValue() + FileExt, content);
        }

        /// <summary>Заголовок вкладки: номер страницы и КНД документа.</summary>
        public virtual void updateTabTitle()
        {
            TabPage t = Parent as TabPage;
            TabControl tabs = t == null ? null : t.Parent as TabControl;
            if (tabs == null) return;
            // TabPages index is zero-based, so the second tab with КНД "1234567" is titled "Стр. 2
            // - КНД 1234567", and it gets just "Стр. 2" while КНД is empty.
            t.Text = "Стр. " + (tabs.TabPages.IndexOf(t) + 1) + (kndFORMdoc.getValue() != "" ? " - КНД " + kndFORMdoc.getValue() : "");
        }

        private void InitializeComponent()
        {
            courierFRMGroupBox = new CourierGroupBox();
            docNameFRM = new CourierLabeledEdit();
            ecpNameFRM = new CourierLabeledEdit();
            kndFORMdoc = new CourierLabeledEdit();
            docSerialNumFRM = new CourierMaskedLabeledEdit();
            rootDocNumFRM = new CourierLabeledEdit();
            kodDocRefPicker = new ReferencePicker();
            courierLabel7 = new CourierLabel();
            courierLabel1 = new CourierLabel();
            rootDocDateFRM = new CourierDatePicker();
            attachBtn = new Button();
            button1 = new Button();
            viewBtn = new Button();
            courierFRMGroupBox.SuspendLayout();
            SuspendLayout();
            rootDocNumFRM.LabelText = "Номер документа-основания";
            rootDocNumFRM.XmlTagName = "НомДокОсн";
            rootDocNumFRM.ExternalXMLField = "НомДокОсн";
            rootDocNumFRM.IsExternalXMLAttr = true;
            rootDocNumFRM.Location = new System.Drawing.Point(6, 19);
            rootDocNumFRM.Size = new System.Drawing.Size(460, 34);
            courierLabel7.Text = "Код:";
            courierLabel7.Location = new System.Drawing.Point(477, 17);
            kodDocRefPicker.ReferenceCategory = "КодДокОпись";
            kodDocRefPicker.DirectEditMode = true;
            kodDocRefPicker.XmlTagName = "КодДокFRM";
            kodDocRefPicker.Location = new System.Drawing.Point(533, 17);
            courierLabel1.Text = "от";
            courierLabel1.Location = new System.Drawing.Point(499, 60);
            rootDocDateFRM.XmlTagName = "ДатаДокОсн";
            rootDocDateFRM.Location = new System.Drawing.Point(586, 60);
            docNameFRM.LabelText = "Имя файла документа";
            docNameFRM.Description = "Имя файла документа";
            docNameFRM.XmlTagName = "ИмяФайлFRM";
            docNameFRM.ExternalXMLField = "ИдФайл";
            docNameFRM.IsExternalXMLAttr = true;
            docNameFRM.ReadOnly = true;
            docNameFRM.Location = new System.Drawing.Point(6, 112);
            docNameFRM.Size = new System.Drawing.Size(460, 34);
            attachBtn.Text = "Файл...";
            attachBtn.Size = new System.Drawing.Size(80, 23);
            attachBtn.Location = new System.Drawing.Point(472, 125);
            viewBtn.Text = "Просмотр";
            viewBtn.Size = new System.Drawing.Size(80, 23);
            viewBtn.Location = new System.Drawing.Point(558, 125);
            ecpNameFRM.LabelText = "Имя файла ЭП";
            ecpNameFRM.Description = "Имя файла ЭП документа";
            ecpNameFRM.XmlTagName = "ИмяФайлЭПFRM";
            ecpNameFRM.ExternalXMLField = "ИдФайлЭП";
            ecpNameFRM.IsExternalXMLAttr = true;
            ecpNameFRM.ReadOnly = true;
            ecpNameFRM.Location = new System.Drawing.Point(6, 152);
            ecpNameFRM.Size = new System.Drawing.Size(460, 34);
            button1.Text = "ЭП...";
            button1.Size = new System.Drawing.Size(80, 23);
            button1.Location = new System.Drawing.Point(472, 165);
            kndFORMdoc.LabelText = "КНД";
            kndFORMdoc.XmlTagName = "КНДFRM";
            kndFORMdoc.ExternalXMLField = "КНД";
            kndFORMdoc.IsExternalXMLAttr = true;
            kndFORMdoc.ReadOnly = true;
            kndFORMdoc.Location = new System.Drawing.Point(6, 192);
            kndFORMdoc.Size = new System.Drawing.Size(110, 34);
            docSerialNumFRM.LabelText = "Порядковый номер";
            docSerialNumFRM.XmlTagName = "ПорНомFRM";
            docSerialNumFRM.ExternalXMLField = "ПорНомДок";
            docSerialNumFRM.Location = new System.Drawing.Point(122, 192);
            docSerialNumFRM.Size = new System.Drawing.Size(150, 34);
            courierFRMGroupBox.Text = "Формализованный документ";
            courierFRMGroupBox.Dock = DockStyle.Fill;
            courierFRMGroupBox.Controls.AddRange(new Control[] { rootDocNumFRM, courierLabel7, kodDocRefPicker, courierLabel1, rootDocDateFRM,
                docNameFRM, attachBtn, viewBtn, ecpNameFRM, button1, kndFORMdoc, docSerialNumFRM });
            Controls.Add(courierFRMGroupBox);
            Name = "uc1165034_502_frm";
            Size = new System.Drawing.Size(698, 244);
            courierFRMGroupBox.ResumeLayout(false);
            ResumeLayout(false);
        }
    }

    /// <summary>
    /// Вкладка описи с неформализованным документом (сканы): вид документа (код), порядковый номер и список файлов:
    /// исходное имя и имя файла в описи (код документа, НП, НО, GUID).
    /// </summary>
    public class uc1165034_502_nfd : CourierUserControl
    {
        public CourierGroupBox courierNFDGroupBox;
        public ReferencePicker kodDocRefPicker;
        public CourierMaskedLabeledEdit serialDocNumNFD;
        public CourierGridView fileNameGridNFD;
        public Button addFilesBtn;
        public Button delFileBtn;

        public uc1165034_502_nfd()
        {
            InitializeComponent();
            addFilesBtn.Click += (s, e) => addFiles();
            delFileBtn.Click += (s, e) =>
            {
                // The placeholder new row cannot be removed, so it is skipped.
                if (fileNameGridNFD.CurrentRow != null && !fileNameGridNFD.CurrentRow.IsNewRow) fileNameGridNFD.Rows.Remove(fileNameGridNFD.CurrentRow);
            };
        }

        private void addFiles()
        {
            // generateFileName puts this code at the front of each name, so it must be chosen
            // before any files are added.
            if (kodDocRefPicker.getValue() == "")
            {
                GenericArmGUI.getInstance().showWarningMessage("Укажите сначала код документа для корректного переименования вложений!");
                return;
            }
            using (OpenFileDialog dlg = new OpenFileDialog { Multiselect = true, Title = "Выберите файлы документа", Filter = "Любой файл|*.*" })
            {
                if (dlg.ShowDialog() != DialogResult.OK) return;
                // Each chosen file is read into its row immediately. The form is notified once,
                // after all rows are added, and only if the dialog was confirmed.
                foreach (string f in dlg.FileNames) addRow(f);
            }
            Form1165034_502 f1 = form as Form1165034_502;
            if (f1 != null) f1.onNFDFilesAdded();
        }

        /// <summary>Строка файла: исходное имя, имя в описи, содержимое (Tag).</summary>
        public void addRow(string fileName)
        {
            // Column 0 holds the original name and column 1 the inventory name. Tag holds the file
            // bytes that the row stands for.
            int i = fileNameGridNFD.Rows.Add(Path.GetFileName(fileName), generateFileName(Path.GetFileName(fileName)));
            fileNameGridNFD.Rows[i].Tag = File.ReadAllBytes(fileName);
        }

        /// <summary>Имена файлов в описи заново (после смены кода НО или документа); только загруженные в этот раз файлы.</summary>
        public void updateFileNames()
        {
            foreach (DataGridViewRow row in fileNameGridNFD.Rows)
            {
                // Rows without bytes in Tag keep their names. Every other row gets a new GUID on
                // each call, so its inventory name changes each time.
                if (row.IsNewRow || row.Tag == null || row.Cells[0].Value == null) continue;
                row.Cells[1].Value = generateFileName(row.Cells[0].Value.ToString());
            }
        }

        /// <summary>КодДок_О_К_GUID.расширение, где О и К - части ИдФайл описи (отправитель, получатель).</summary>
        protected virtual string generateFileName(string origName)
        {
            Form1165034_502 frm = form as Form1165034_502;
            // Splits the inventory's ИдФайл at '_' and takes the third and fourth parts from the
            // end, in that order. For "A_B_C_D_E_F" with code "01" and origName "scan.pdf", the
            // result is "01_D_C_<guid>.pdf". The form must be Form1165034_502, and its ИдФайл must
            // have at least four parts.
            string[] idf = ((FNSFormatXMLGenerator)frm.createGenerator()).GenerateIdFile(frm).Split('_');
            return kodDocRefPicker.getValue() + "_" + idf[idf.Length - 3] + "_" + idf[idf.Length - 4] + "_" + Guid.NewGuid() + Path.GetExtension(origName);
        }

        private void InitializeComponent()
        {
            courierNFDGroupBox = new CourierGroupBox();
            kodDocRefPicker = new ReferencePicker();
            serialDocNumNFD = new CourierMaskedLabeledEdit();
            fileNameGridNFD = new CourierGridView();
            addFilesBtn = new Button();
            delFileBtn = new Button();
            courierNFDGroupBox.SuspendLayout();
            SuspendLayout();
            kodDocRefPicker.ReferenceCategory = "КодДокОпись";
            kodDocRefPicker.DirectEditMode = true;
            kodDocRefPicker.Required = true;
            kodDocRefPicker.Description = "Код документа";
            kodDocRefPicker.XmlTagName = "КодДокNFD";
            kodDocRefPicker.ExternalXMLField = "КодДок";
            kodDocRefPicker.IsExternalXMLAttr = true;
            kodDocRefPicker.Location = new System.Drawing.Point(6, 19);
            kodDocRefPicker.Size = new System.Drawing.Size(300, 21);
            serialDocNumNFD.LabelText = "Порядковый номер";
            serialDocNumNFD.XmlTagName = "ПорНомNFD";
            serialDocNumNFD.ExternalXMLField = "ПорНомДок";
            serialDocNumNFD.IsExternalXMLAttr = true;
            serialDocNumNFD.Location = new System.Drawing.Point(320, 10);
            serialDocNumNFD.Size = new System.Drawing.Size(150, 34);
            fileNameGridNFD.Columns.Add("НаимФайл", "Исходное имя файла");
            fileNameGridNFD.Columns.Add("ИмяФайл", "Имя файла в описи");
            fileNameGridNFD.Columns[0].ReadOnly = true;
            fileNameGridNFD.AllowUserToAddRows = false;
            fileNameGridNFD.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            fileNameGridNFD.XmlTagName = "ФайлыNFD";
            fileNameGridNFD.ExternalXMLField = "СвФайл";
            fileNameGridNFD.ExternalColumnAttrs = "НаимФайл=ИмяФайлИсх";
            fileNameGridNFD.Description = "Файлы документа";
            fileNameGridNFD.Location = new System.Drawing.Point(6, 80);
            fileNameGridNFD.Size = new System.Drawing.Size(680, 150);
            fileNameGridNFD.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            addFilesBtn.Text = "Добавить файлы...";
            addFilesBtn.Size = new System.Drawing.Size(130, 23);
            addFilesBtn.Location = new System.Drawing.Point(6, 50);
            delFileBtn.Text = "Удалить файл";
            delFileBtn.Size = new System.Drawing.Size(130, 23);
            delFileBtn.Location = new System.Drawing.Point(142, 50);
            courierNFDGroupBox.Text = "Неформализованный документ";
            courierNFDGroupBox.Dock = DockStyle.Fill;
            courierNFDGroupBox.Controls.AddRange(new Control[] { kodDocRefPicker, serialDocNumNFD, addFilesBtn, delFileBtn, fileNameGridNFD });
            Controls.Add(courierNFDGroupBox);
            Name = "uc1165034_502_nfd";
            Size = new System.Drawing.Size(698, 244);
            courierNFDGroupBox.ResumeLayout(false);
            ResumeLayout(false);
        }
    }

    /// <summary>Вкладка неформализованного документа описи 1184002: еще файл ЭП нотариуса (заверенные копии).</summary>
    public class uc1184002_501_nfd : uc1165034_502_nfd
    {
        public CourierLabeledEdit NotariusECP;
        /// <summary>
        /// Stays null until a notary signature file is chosen with the "..." button.
        /// </summary>
        public byte[] NotaryECPContent = null;
        private Button notaryBtn;

        public uc1184002_501_nfd()
        {
            // The base constructor has already built courierNFDGroupBox, so the new controls are
            // added into it here.
            Name = "uc1184002_501_nfd";
            NotariusECP = new CourierLabeledEdit
            {
                LabelText = "Файл ЭП нотариуса (при наличии)", XmlTagName = "ЭПНотариуса", ExternalXMLField = "ИмяФайлЭПНот",
                IsExternalXMLAttr = true, ReadOnly = true, Location = new System.Drawing.Point(290, 42), Size = new System.Drawing.Size(300, 34)
            };
            notaryBtn = new Button { Text = "...", Size = new System.Drawing.Size(28, 23), Location = new System.Drawing.Point(596, 55) };
            notaryBtn.Click += (s, e) =>
            {
                string fname = GenericArmGUI.showOpenFileDlg("Выберите файл ЭП нотариуса", "Файлы ЭП|*.sgn;*.sig;*.p7s|Любой файл|*.*");
                if (string.IsNullOrEmpty(fname)) return;
                NotaryECPContent = File.ReadAllBytes(fname);
                NotariusECP.setValue(Path.GetFileName(fname));
            };
            courierNFDGroupBox.Controls.Add(NotariusECP);
            courierNFDGroupBox.Controls.Add(notaryBtn);
        }
    }
}
