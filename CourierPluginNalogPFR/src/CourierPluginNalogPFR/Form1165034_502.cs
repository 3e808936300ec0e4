/*
 * Builds the abstract editor form for an inventory of documents sent in reply to a demand. The
 * header holds the demand file name, and two sets of cloneable tabs hold formalized documents with
 * their signature files and non-formalized scans. The constructor sets the default file prefix,
 * type, code and version, then lays out the controls unless plugins are still loading, and derived
 * constructors call initControls afterwards to wire the events. XML output comes from a generator
 * type looked up by name and given this form, while the file-collecting methods walk every tab and
 * return the files that the documents name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using CourierPluginCustomForms.uc;
using MelveLin.engine;
using MelveLin.util;

namespace CourierPluginNalogPFR
{
    /// <summary>
    /// Опись документов, представляемых в ответ на требование (КНД 1165034): имя файла требования (ИдФайлОсн),
    /// вкладки формализованных документов (файлы XML с ЭП) и неформализованных (сканы, файлы по виду документа).
    /// Основа форм 1165034 5.03 и описи 1184002; сами формы задают префикс файла, код и версию.
    /// </summary>
    public abstract class Form1165034_502 : CourierExtDocForm
    {
        public CourierGroupBox courierGroupBox2;
        public CourierPanel IdFileOsnPanel;
        public CourierLabeledEdit TrebFileNameEdit;
        public CourierLabeledEdit trebPoyasnFileName;
        public Button clearTrebFileName;
        public Button trebSearchButton;
        public Button ndsSearchButton;
        public Label label4;
        public Label label5;
        public CourierTabControl courierTabControl1;
        public TabPage frmPage;
        public TabPage nfdPage;
        /// <summary>
        /// Each clone tab control holds one page per document, and the linked multitab control adds
        /// pages to it. The file collectors iterate over these pages, so documents on added pages
        /// are included along with the template page.
        /// </summary>
        public CourierCloneTabControl frmCloneTab;
        public CourierCloneTabControl nfmCloneTab;
        public CourierMultitabControls courierMultitabControls1;
        public CourierMultitabControls courierMultitabControls2;
        public uc1165034_502_frm uc1165034_502_frm1;
        public uc1165034_502_nfd uc1165034_502_nfd1;

        private bool isJournal;

        protected Form1165034_502()
        {
            // These defaults are for the 5.02 inventory. The base constructor runs first, so a
            // derived form's own prefix, code and version assignments replace them.
            FileNamePrefix = "ON_OPDOCNO_";
            DocType = "UT229";
            DocCode = "1165034";
            DocVersion = "5.02";
            // A form created while plugins load gets no controls, so every control field stays
            // null. initControls and the file collectors must not be used on such an instance.
            if (GenericPluginsManager.pluginsLoadingInProgress) return;
            InitializeComponent();
        }

        /// <summary>Опись по журналу (вместо файла требования - журнал).</summary>
        public bool IsJournal
        {
            get { return isJournal; }
            // The field is stored before the hook runs, so an override of setIsJournalExtra that
            // reads IsJournal already sees the new value.
            set { isJournal = value; setIsJournalExtra(value); }
        }

        protected virtual void setIsJournalExtra(bool isJournal) { }

        /// <summary>Обработчики элементов формы; вызывается конструктором наследника после InitializeComponent.</summary>
        protected virtual void initControls()
        {
            // The demand-file edit contributes its value through generateTrebFileNameXML rather
            // than as plain text, so ИдФайлОсн gets the name without directory or extension.
            TrebFileNameEdit.GenerateExternalXml += (s, parent) => generateTrebFileNameXML(parent);
            clearTrebFileName.Click += (s, e) => TrebFileNameEdit.setValue("");
            trebSearchButton.Click += (s, e) => selectTrebFile();
            courierMultitabControls1.TabAdded += (s, e) => onFRMFileTabAdded();
            courierMultitabControls2.TabAdded += (s, e) => onNFDFileTabAdded();
            // Changing the tax agency code recomputes the names of the non-formalized files on
            // every page.
            taxAgency.TextChanged += (s, e) => updateNFDFileNames();
        }

        /// <summary>Генератор описи - Generator_OPDOCNO плагина CourierPluginCustomForms (по имени типа, как его загрузила программа).</summary>
        public override IFormatXMLGenerator createGenerator()
        {
            // The generator is resolved by full type name at run time and built with this form and
            // the plugin's current document as constructor arguments, so that type needs a
            // constructor taking those two.
            Type gen = Engine.PluginsManager.findType("CourierPluginCustomForms.generators.Generator_OPDOCNO");
            return (IFormatXMLGenerator)Activator.CreateInstance(gen, this, docPlugin.getDocument() as CourierDocument);
        }

        /// <summary>Перед загрузкой документа в форму.</summary>
        protected virtual void initOnEdit(XmlNode node) { }

        public override bool edit(XmlNode node)
        {
            // The hook runs before the base loads the node, so derived forms can prepare their
            // controls before values are filled in.
            initOnEdit(node);
            return base.edit(node);
        }

        /// <summary>ИдФайлОсн: имя файла требования без расширения.</summary>
        protected virtual XmlNode generateTrebFileNameXML(XmlNode parent)
        {
            // Path.GetFileNameWithoutExtension strips both directory and extension:
            // "dir\1165013_A.xml" becomes "1165013_A", and an empty edit gives empty text.
            parent.InnerText = Path.GetFileNameWithoutExtension(TrebFileNameEdit.getValue());
            return parent;
        }

        /// <summary>Опись к уточненной декларации (пояснения по НДС): доступен поиск исходной декларации.</summary>
        public virtual void setUtochnenie(bool value)
        {
            ndsSearchButton.Enabled = value;
        }

        /// <summary>Файлы формализованных документов (с файлами ЭП) всех вкладок.</summary>
        public virtual List<MemoryFile> getAllFormalFiles()
        {
            List<MemoryFile> result = new List<MemoryFile>();
            foreach (TabPage page in frmCloneTab.TabPages)
            {
                uc1165034_502_frm frm = page.Controls.OfType<uc1165034_502_frm>().FirstOrDefault();
                // Pages without the formalized-document control, or with an empty document name,
                // add nothing, not even a signature.
                if (frm == null || frm.docNameFRM.getValue() == "") continue;
                // The file name is the entered name plus the control's FileExt. The signature is
                // added only when its own name is filled in, so a document can appear without one.
                result.Add(new MemoryFile(frm.docNameFRM.getValue() + frm.FileExt, frm.FileContent));
                if (frm.ecpNameFRM.getValue() != "")
                    result.Add(new MemoryFile(frm.ecpNameFRM.getValue(), frm.SignContent));
            }
            return result;
        }

        /// <summary>Файлы неформализованных документов всех вкладок.</summary>
        public virtual List<MemoryFile> getAllNonFormalFiles()
        {
            List<MemoryFile> result = new List<MemoryFile>();
            foreach (TabPage page in nfmCloneTab.TabPages)
            {
                uc1165034_502_nfd nfd = page.Controls.OfType<uc1165034_502_nfd>().FirstOrDefault();
                if (nfd == null) continue;
                foreach (DataGridViewRow row in nfd.fileNameGridNFD.Rows)
                {
                    // Column 1 holds the file name and the row's Tag holds the content. Rows with
                    // a null or empty name are skipped, and a Tag that is not a byte array gives
                    // null content.
                    string name = row.Cells[1].Value?.ToString();
                    if (!string.IsNullOrEmpty(name)) result.Add(new MemoryFile(name, row.Tag as byte[]));
                }
            }
            return result;
        }

        /// <summary>Файлы PDF с дополнительными сведениями (в описи 1165034 их нет).</summary>
        public virtual List<MemoryFile> getAllPdfFiles()
        {
            // Returns a new empty list on each call; derived forms can override it to supply PDF
            // files.
            return new List<MemoryFile>();
        }

        /// <summary>Выбор требования среди полученных документов.</summary>
        protected virtual OPDOCNO_EX_SelectListItemForm createTrebSelectForm()
        {
            // Lists the distinct attachment names starting with 1165013 from documents whose
            // sender is the local organization, newest transfer date first. The two extra
            // fragments bound the transfer date from @param2 to @param3.
            return new OPDOCNO_EX_SelectListItemForm(
                @"select distinct da.att_filename name, d.doc_transfer_date date from docs d join doc_attachments da on d.doc_id = da.att_doc_id
where d.doc_sender_abn_id=@param1 and da.att_filename like '1165013%'",
                "and d.doc_transfer_date>=@param2",
                "and d.doc_transfer_date<=@param3",
                "order by d.doc_transfer_date desc",
                new object[] { Engine.LocalOrganization.Id },
                OPDOCNO_EX_SelectListItemForm._periods);
        }

        private void selectTrebFile()
        {
            using (OPDOCNO_EX_SelectListItemForm dlg = createTrebSelectForm())
            {
                string name = dlg.selectItem() as string;
                // A cancelled or empty selection leaves the current demand file name unchanged.
                if (!string.IsNullOrEmpty(name)) TrebFileNameEdit.setValue(name);
            }
        }

        /// <summary>Имена файлов неформализованных документов зависят от кода НО: пересчитываются при его смене.</summary>
        protected virtual void updateNFDFileNames()
        {
            // Every non-formalized control on every page is refreshed, not only the one on the
            // selected tab.
            foreach (TabPage page in nfmCloneTab.TabPages)
                foreach (uc1165034_502_nfd nfd in page.Controls.OfType<uc1165034_502_nfd>()) nfd.updateFileNames();
        }

        /// <summary>Порядок вкладок неформализованных документов после добавления файлов.</summary>
        protected virtual void reorderNfdPages() { }

        /// <summary>Вызывается после добавления файлов на вкладку неформализованных документов.</summary>
        public void onNFDFilesAdded()
        {
            // Passes control to reorderNfdPages, which does nothing unless a derived form
            // overrides it.
            reorderNfdPages();
        }

        protected virtual void onNFDFileTabAdded() { }

        protected virtual void onFRMFileTabAdded() { }

        /// <summary>
        /// Builds the layout and its XML mapping. The header panel writes ИдФайлОсн and the group
        /// box writes ДокПредст, with the clone tabs mapped to ДокФорм/ВклФорм and
        /// ДокНеФорм/ВклНеФорм, each starting with one page "Стр. 1" that holds a template control.
        /// The explanation-demand edit and its label start hidden, and the declaration search
        /// button stays disabled until setUtochnenie(true) is called.
        /// </summary>
        private void InitializeComponent()
        {
            courierGroupBox2 = new CourierGroupBox();
            IdFileOsnPanel = new CourierPanel();
            TrebFileNameEdit = new CourierLabeledEdit();
            trebPoyasnFileName = new CourierLabeledEdit();
            clearTrebFileName = new Button();
            trebSearchButton = new Button();
            ndsSearchButton = new Button();
            label4 = new Label();
            label5 = new Label();
            courierTabControl1 = new CourierTabControl();
            frmPage = new TabPage();
            nfdPage = new TabPage();
            frmCloneTab = new CourierCloneTabControl();
            nfmCloneTab = new CourierCloneTabControl();
            courierMultitabControls1 = new CourierMultitabControls();
            courierMultitabControls2 = new CourierMultitabControls();
            uc1165034_502_frm1 = new uc1165034_502_frm();
            uc1165034_502_nfd1 = new uc1165034_502_nfd();
            SuspendLayout();
            // IdFileOsnPanel
            IdFileOsnPanel.ExternalXMLField = "ИдФайлОсн";
            IdFileOsnPanel.Size = new System.Drawing.Size(979, 70);
            IdFileOsnPanel.Location = new System.Drawing.Point(3, 3);
            TrebFileNameEdit.LabelText = "Имя файла требования (документа-основания)";
            TrebFileNameEdit.Description = "Имя файла требования";
            TrebFileNameEdit.XmlTagName = "ИмяФайлТреб";
            TrebFileNameEdit.Required = true;
            TrebFileNameEdit.TrimTextValue = true;
            TrebFileNameEdit.Location = new System.Drawing.Point(6, 3);
            TrebFileNameEdit.Size = new System.Drawing.Size(700, 34);
            clearTrebFileName.Text = "X";
            clearTrebFileName.Size = new System.Drawing.Size(28, 23);
            clearTrebFileName.Location = new System.Drawing.Point(712, 17);
            trebSearchButton.Text = "Найти требование...";
            trebSearchButton.Size = new System.Drawing.Size(130, 23);
            trebSearchButton.Location = new System.Drawing.Point(746, 17);
            ndsSearchButton.Text = "Найти декларацию НДС...";
            ndsSearchButton.Size = new System.Drawing.Size(160, 23);
            ndsSearchButton.Location = new System.Drawing.Point(746, 43);
            ndsSearchButton.Enabled = false;
            label4.Text = "Требование выбирается из полученных документов или вводится вручную";
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(6, 40);
            trebPoyasnFileName.LabelText = "Имя файла требования о пояснениях";
            trebPoyasnFileName.XmlTagName = "ИмяФайлТребПоясн";
            trebPoyasnFileName.ExternalXMLField = "";
            trebPoyasnFileName.Location = new System.Drawing.Point(6, 56);
            trebPoyasnFileName.Size = new System.Drawing.Size(700, 34);
            trebPoyasnFileName.Visible = false;
            label5.Text = "Файл требования о пояснениях";
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(6, 92);
            label5.Visible = false;
            IdFileOsnPanel.Controls.AddRange(new Control[] { TrebFileNameEdit, clearTrebFileName, trebSearchButton, ndsSearchButton, label4, trebPoyasnFileName, label5 });
            // вкладки документов
            uc1165034_502_frm1.Dock = DockStyle.Fill;
            uc1165034_502_nfd1.Dock = DockStyle.Fill;
            frmCloneTab.ExternalXMLField = "ДокФорм";
            frmCloneTab.XmlTagName = "ВклФорм";
            frmCloneTab.TabNumPrefix = "Стр. ";
            frmCloneTab.Dock = DockStyle.Fill;
            frmCloneTab.TabPages.Add(new TabPage("Стр. 1"));
            frmCloneTab.TabPages[0].Controls.Add(uc1165034_502_frm1);
            nfmCloneTab.ExternalXMLField = "ДокНеФорм";
            nfmCloneTab.XmlTagName = "ВклНеФорм";
            nfmCloneTab.TabNumPrefix = "Стр. ";
            nfmCloneTab.Dock = DockStyle.Fill;
            nfmCloneTab.TabPages.Add(new TabPage("Стр. 1"));
            nfmCloneTab.TabPages[0].Controls.Add(uc1165034_502_nfd1);
            courierMultitabControls1.ClonedTabControl = frmCloneTab;
            courierMultitabControls1.Dock = DockStyle.Top;
            courierMultitabControls2.ClonedTabControl = nfmCloneTab;
            courierMultitabControls2.Dock = DockStyle.Top;
            frmPage.Text = "Формализованные документы";
            frmPage.Controls.Add(frmCloneTab);
            frmPage.Controls.Add(courierMultitabControls1);
            nfdPage.Text = "Неформализованные документы (сканы)";
            nfdPage.Controls.Add(nfmCloneTab);
            nfdPage.Controls.Add(courierMultitabControls2);
            courierTabControl1.TabPages.Add(frmPage);
            courierTabControl1.TabPages.Add(nfdPage);
            courierTabControl1.Location = new System.Drawing.Point(3, 16);
            courierTabControl1.Size = new System.Drawing.Size(973, 480);
            courierTabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            courierGroupBox2.Text = "Документы";
            courierGroupBox2.ExternalXMLField = "ДокПредст";
            courierGroupBox2.Location = new System.Drawing.Point(3, 76);
            courierGroupBox2.Size = new System.Drawing.Size(979, 500);
            courierGroupBox2.Controls.Add(courierTabControl1);
            documentPanel.Controls.Add(IdFileOsnPanel);
            documentPanel.Controls.Add(courierGroupBox2);
            Text = "Опись документов, представляемых в ответ на требование КНД 1165034";
            ResumeLayout(false);
        }
    }
}
