/*
 * Defines the form for document code 1184002 version 5.01, built on the 1165034 5.02 form, which
 * supplies the tabs, grids and hooks overridden here. Construction sets the identifying
 * properties, then initControls replaces the first page of each clone tab with this version's form
 * and NFD user controls. When editing, the stored file is checked for a "Журнал" element to enter
 * journal mode, which changes how the request file name is written to XML. The NFD grids and
 * notary signatures are gathered into memory files. When the request file name begins with
 * 1165013, serial number fields become required and new tabs get a serial number prefilled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Courier.NET.DB;
using CourierPluginCustomForms.uc;
using Courier.NET.VisualComponents;
using Courier.NET.engine;
using CourierPluginCustomForms.generators;
using System.IO;
using System.Xml;
using MelveLin.util;

namespace CourierPluginCustomForms
{
    public partial class form1184002_501 : CourierPluginNalogPFR.Form1165034_502
    {
        public form1184002_501() {
            this.FileNamePrefix = "ON_DOCNPNO_";
            this.DocType = "UT229";
            this.DocCode = "1184002";
            this.DocVersion = "5.01";
            // While plugins are loading, only the identifying properties are set.
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress) return;
            InitializeComponent();

            // Reparents IdFileOsnPanel into courierGroupBox2, docked along its top edge.
            this.courierGroupBox2.Controls.Add(IdFileOsnPanel);
            IdFileOsnPanel.Dock = System.Windows.Forms.DockStyle.Top;


            initControls();
        }

        /// <summary>
        /// Only the true case acts, so setting false later does not restore the panel's
        /// ExternalXMLField.
        /// </summary>
        protected override void setIsJournalExtra(bool isJournal)
        {
            if (isJournal) {
                IdFileOsnPanel.ExternalXMLField = "";

            }
        }

        /// <summary>
        /// initControls docks whatever this returns into the first page of frmCloneTab, so an
        /// override can supply a different form control.
        /// </summary>
        protected virtual UserControl createDocFormTab()
        {
            return new uc1184002_501_frm();
        }

        protected override void initControls()
        {
            base.initControls();


            
            // Each clone tab's first page is emptied before the 1184002 controls are added, and
            // the second tab of courierTabControl1 ends up selected.
            frmCloneTab.TabPages[0].Controls.Clear();
            var tab = createDocFormTab();
            frmCloneTab.TabPages[0].Controls.Add(tab);
            tab.Dock = DockStyle.Fill;
            nfmCloneTab.TabPages[0].Controls.Clear();
            var nfdTab = new uc1184002_501_nfd();
            nfmCloneTab.TabPages[0].Controls.Add(nfdTab);
            nfdTab.Dock = DockStyle.Fill;
            courierTabControl1.SelectedIndex = 1;
        }

        protected override void initOnEdit(XmlNode node)
        { 
            // Runs only in EDIT mode for a node with children; the stored file is decoded as
            // Windows-1251, and any "Журнал" element turns journal mode on, while nothing here
            // turns it off.
            if (node.ChildNodes.Count > 0 && EditMode == FormEditMode.EDIT) {

                var targetDocument = new XmlDocument();
                targetDocument.LoadXml(Encoding.GetEncoding("Windows-1251").GetString(Document.getFile()));
                if (targetDocument.GetElementsByTagName("Журнал").Count > 0) this.IsJournal = true;
                   
            }
        }

        public override IFormatXMLGenerator createGenerator() {
            return new Generator_ON_DOCNPNO(this, docPlugin.getDocument() as CourierDocument);
        }

        /// <summary>
        /// Journal mode appends a "Журнал" child holding "ЖУРНАЛ" and returns that child; otherwise
        /// the parent itself receives the file name without extension, taken from TrebFileNameEdit
        /// or, if that is empty, from trebPoyasnFileName, so "abc.xml" is written as "abc".
        /// </summary>
        protected override XmlNode generateTrebFileNameXML(XmlNode parent) {
            if (IsJournal) {

               return MelveLin.util.XmlUtil.AppendNode(parent, "Журнал", "ЖУРНАЛ");

            } else {
                if (TrebFileNameEdit.getValue() != "")
                    parent.InnerText = Path.GetFileNameWithoutExtension(TrebFileNameEdit.getValue());
                else
                    parent.InnerText = Path.GetFileNameWithoutExtension(trebPoyasnFileName.getValue());
                return parent;
            }

              
        }

        /// <summary>
        /// Has an empty body, so calls have no effect on this form.
        /// </summary>
        public override void setUtochnenie(bool value) {
            
        }

        /// <summary>
        /// Each NFD tab contributes its grid rows as files, followed by that tab's notary signature
        /// file if one is named.
        /// </summary>
        public override List<MemoryFile> getAllNonFormalFiles() {
            List<MemoryFile> result = new List<MemoryFile>();

            foreach(TabPage page in nfmCloneTab.TabPages) {
                var c = (page.Controls[0] as uc1184002_501_nfd);
                CourierGridView fileNameGridNFD = c.fileNameGridNFD;
                foreach(DataGridViewRow row in fileNameGridNFD.Rows) {

                    string fileName = row.Cells[1].Value?.ToString();

                    // A row is skipped when column 1 is null or empty; its bytes come from the row
                    // Tag.
                    if (fileName == null || fileName == "") continue;
                   
                    
                    
                    // A name without an extension borrows the one in column 0: "scan" with
                    // "C:\in\scan01.pdf" becomes "scan.pdf".
                    if (Path.GetExtension(fileName) == "")
                    {
                        fileName += Path.GetExtension(row.Cells[0].Value.ToString());
                    }

                    var file = new MemoryFile(fileName.ToString(), row.Tag as byte[]);

                    result.Add(file);
                }

                var notaryECP = c.NotariusECP.getValue();
                if(!string.IsNullOrEmpty(notaryECP))
                {
                    var ecpFile = new MemoryFile(notaryECP, c.NotaryECPContent);
                    result.Add(ecpFile);
                }
            }
            
            return result;
        }

        protected override OPDOCNO_EX_SelectListItemForm createTrebSelectForm() {
            // Lists earlier ON_DOCNPNO_ documents addressed to the local organization, excluding
            // REJECTED and ERROR states, newest first; the date bounds are separate clauses, and
            // only the first and last entries of _periods are offered.
            var form = new OPDOCNO_EX_SelectListItemForm
                       (@"select distinct d.doc_filename name, d.doc_transfer_date date from docs d join doc_attachments da on d.doc_id =da.att_doc_id 
where
d.doc_recipient_abn_id=@param1 and d.doc_filename like 'ON_DOCNPNO_%' and d.doc_ext_state!=@param2 and d.doc_ext_state!=@param3",
                        "and d.doc_transfer_date>=@param4",
                        "and d.doc_transfer_date<=@param5",
                        "order by doc_transfer_date desc",
                        new object[] {Engine.LocalOrganization.Id, "REJECTED", "ERROR"},
                        OPDOCNO_EX_SelectListItemForm._periods.Take(1).Concat(OPDOCNO_EX_SelectListItemForm._periods.Skip(OPDOCNO_EX_SelectListItemForm._periods.Count - 1))
                        .ToDictionary(x => x.Key, x => x.Value)
                        );

            return form;
        }

        protected override void updateNFDFileNames() {
            // Pages with no control are skipped.
            foreach (TabPage page in nfmCloneTab.TabPages) // Для каждой вкладки
            {
                if (page.Controls.Count == 0)
                    continue;

                var nfdForm = page.Controls[0] as uc1184002_501_nfd;

                nfdForm.updateFileNames();
            }
        }

        protected override void reorderNfdPages() {
            // Tabs sort by the text in the first cell of their first grid row; an empty page or a
            // failed lookup sorts with an empty key.
            nfmCloneTab.sortTabs(page =>
            {
                if (page.Controls.Count == 0)
                    return "";

                var control = page.Controls[0];
                var nfdForm = control as uc1184002_501_nfd;

                string firstFileName = "";

                try {
                    firstFileName = nfdForm.fileNameGridNFD.Rows[0].Cells[0].Value.ToString();
                } catch { }

                return firstFileName;
            });
        }

        protected override void onNFDFileTabAdded() {
            string trebName = TrebFileNameEdit.getValue();

            // The new last tab gets "1.01" if it is the only one, otherwise a copy of the previous
            // tab's number, not an increment; any exception leaves the field as it was.
            if (trebName.StartsWith("1165013_")) {
                try {
                    string nextNumNFD = "1.01";
                    int count = nfmCloneTab.TabPages.Count;
                    var tabPage = nfmCloneTab.TabPages[count - 1];
                    var control = tabPage.Controls[0];
                    var nfd = control as uc1184002_501_nfd;

                    if (count > 1) {
                        var prevTabPage = nfmCloneTab.TabPages[count - 2];
                        control = prevTabPage.Controls[0];
                        var prevNfd = control as uc1184002_501_nfd;

                        nextNumNFD = prevNfd.serialDocNumNFD.getValue();
                    }

                    nfd.serialDocNumNFD.setValue(nextNumNFD);
                } catch {

                }
            }
        }

        protected override void onFRMFileTabAdded() {
            string trebName = TrebFileNameEdit.getValue();

            // Same prefill as for NFD tabs, applied to docSerialNumFRM on form tabs.
            if (trebName.StartsWith("1165013_")) {
                try {
                    string nextNum = "1.01";
                    int count = frmCloneTab.TabPages.Count;
                    var tabPage = frmCloneTab.TabPages[count - 1];
                    var control = tabPage.Controls[0];
                    var frm = control as uc1184002_501_frm;

                    if (count > 1) {
                        var prevTabPage = frmCloneTab.TabPages[count - 2];
                        control = prevTabPage.Controls[0];
                        var prevFrm = control as uc1184002_501_frm;

                        nextNum = prevFrm.docSerialNumFRM.getValue();
                    }

                    frm.docSerialNumFRM.setValue(nextNum);
                } catch {

                }
            }
        }

        private void TrebFileNameEdit_TextChanged(object sender, EventArgs e) {
            try {
                // This checks for "1165013" without the underscore used by the tab-added handlers.
                bool flag = TrebFileNameEdit.getValue().StartsWith("1165013");
                // Controls.Find searches child controls recursively by Name, so only controls
                // named exactly like this are updated.
                foreach (UserControl control in this.Controls.Find("uc1184002_501_nfd", true)) {
                    var nfd = control as uc1184002_501_nfd;
                    nfd.serialDocNumNFD.Required = flag;
                }

                foreach (UserControl comp in this.Controls.Find("uc1184002_501_frm", true)) {
                    var form = comp as uc1184002_501_frm;
                    form.docSerialNumFRM.Required = flag;
                }

                // Runs after the required flags are set; any exception in this handler is
                // swallowed.
                onTrebFileNameEditTextChangedExtra();
            } catch (Exception) { }
        }

        /// <summary>
        /// Empty hook that subclasses override to react after the request file name changes.
        /// </summary>
        protected virtual void onTrebFileNameEditTextChangedExtra() { }
    }
}
