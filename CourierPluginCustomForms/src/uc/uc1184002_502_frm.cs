/*
 * Extends the inventory form control so it also accepts PDF documents and records whether the
 * attached file is a PDF or an XML file. A hidden label holds "2" for PDF and "1" otherwise.
 * Selecting a file sets it, and both viewing and tab titling read it to pick the PDF or the XML
 * path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Courier.NET.VisualComponents;
using Courier.NET.engine;
using MelveLin.engine;
using System.Linq;
using CourierPluginCustomForms.Properties;
using Courier.NET.DB;
using CourierPluginNalogPFR;
using MelveLin.mns;

namespace CourierPluginCustomForms.uc
{
    /// <summary>
    /// ФОРМА Опись электронных документов, представляемых для проведения полного контроля
    /// (без доп атрибутов). Стандартная с поддержкой ЭП.
    /// </summary>
    public class uc1184002_502_frm : uc1184002_501_frm
    {
        /// <summary>
        /// Hidden flag written out as the ТипФайл XML attribute: "2" marks a PDF attachment, "1"
        /// anything else.
        /// </summary>
        public CourierLabel DocTypeLabel;

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        #endregion

        public uc1184002_502_frm()
        {
            InitializeComponent();
        }

        public uc1184002_502_frm(System.ComponentModel.IContainer container)
        {
            // Adding the control to the container makes it part of that container's disposal.
            container.Add(this);
            InitializeComponent();
        }

        protected override string getFilterMask(bool isJournal)
        {
            if (isJournal) return base.getFilterMask(isJournal);
            else
            {
                // Only the non-journal mask gains the ON_DOGDOC_ PDF pattern.
                string result = base.getFilterMask(isJournal);
                result += "ON_DOGDOC_*.pdf;";
                return result;
            }
        }

        protected override bool parseAndCheckFile(string fname)
        {
            // PDFs are accepted here without base parsing. Any other extension resets the flag to
            // "1" and returns the base check's result.
            if (Path.GetExtension(fname).ToLower() == ".pdf")
            {
                string UpperCaseFName = fname.ToUpper();
                // The prefix test is case-insensitive. A match fixes the form code to 1110331;
                // otherwise the code field is unlocked for manual entry.
                if (UpperCaseFName.StartsWith("ON_DOGDOC_"))
                {
                    kndFORMdoc.Text = "1110331";
                }
                else
                {
                    kndFORMdoc.ReadOnly = false;
                }
                // The extension is already known to be .pdf here, so this always stores "2".
                DocTypeLabel.setValue(fname.ToLower().EndsWith(".pdf")?"2":"1");
            }
            else { DocTypeLabel.setValue("1"); return base.parseAndCheckFile(fname); }
            return true;
        }

        protected override void viewFile()
        {
            byte[] filecontent = FileContent;
            if (filecontent == null)
            {
                // With no content in memory, this falls back to the first attachment whose name
                // without extension matches the name field, ignoring case.
                CourierAttachment attach = form.Document.getAttachments().Where(p => Path.GetFileNameWithoutExtension(p.FileName)
                    .Equals(docNameFRM.textBox.Text, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (attach != null) filecontent = attach.getFile();
            }
            if (filecontent == null) return;
            if (DocTypeLabel.getValue() == "2")
            {
                // The extension passed to the viewer comes from the type flag, not from the
                // attachment's own name.
                GenericArmEngine.viewInShell(docNameFRM.textBox.Text + ".pdf", filecontent);
            }
            else
            {
                MNSFileViewerUtil.viewXMLMNSFile(docNameFRM.textBox.Text + ".xml", filecontent, true, "");
            }
        }
        public override void updateTabTitle()
        {
            if (DocTypeLabel.getValue() == "2")
            {
                // This expects the control to sit on a TabPage inside a Form1165034_502.
                TabPage t = this.Parent as TabPage;
                string docName = Courier.NET.engine.CourierEngine.Instance.Reference.getColValueByCode(kodDocRefPicker.ReferenceCategory, kodDocRefPicker.textBox.Text, "Название");
                t.Text = "PDF/A3 - " + docName;
                Form1165034_502 f = form as Form1165034_502;
                int i = f.frmCloneTab.TabPages.IndexOf(t);
                // The title uses the one-based tab position, so the third tab reads "Стр. 3 -
                // PDF/A3 " followed by the document name looked up by code.
                t.Text = "Стр. " + (i + 1) + " - PDF/A3 " + docName;
                f.frmCloneTab.refreshGoToBoxText();
            }
            else
            {
                base.updateTabTitle();
            }

        }
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.DocTypeLabel = new Courier.NET.VisualComponents.CourierLabel();
            this.courierFRMGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // courierFRMGroupBox
            // 
            this.courierFRMGroupBox.Controls.Add(this.DocTypeLabel);
            this.courierFRMGroupBox.Controls.SetChildIndex(this.attachBtn, 0);
            this.courierFRMGroupBox.Controls.SetChildIndex(this.button1, 0);
            this.courierFRMGroupBox.Controls.SetChildIndex(this.viewBtn, 0);
            this.courierFRMGroupBox.Controls.SetChildIndex(this.kndFORMdoc, 0);
            this.courierFRMGroupBox.Controls.SetChildIndex(this.rootDocDateFRM, 0);
            this.courierFRMGroupBox.Controls.SetChildIndex(this.courierLabel1, 0);
            this.courierFRMGroupBox.Controls.SetChildIndex(this.rootDocNumFRM, 0);
            this.courierFRMGroupBox.Controls.SetChildIndex(this.docSerialNumFRM, 0);
            this.courierFRMGroupBox.Controls.SetChildIndex(this.docNameFRM, 0);
            this.courierFRMGroupBox.Controls.SetChildIndex(this.ecpNameFRM, 0);
            this.courierFRMGroupBox.Controls.SetChildIndex(this.kodDocRefPicker, 0);
            this.courierFRMGroupBox.Controls.SetChildIndex(this.courierLabel7, 0);
            this.courierFRMGroupBox.Controls.SetChildIndex(this.DocTypeLabel, 0);
            // 
            // DocTypeLabel
            // 
            this.DocTypeLabel.AutoSize = true;
            this.DocTypeLabel.CheckPattern = null;
            this.DocTypeLabel.DefaultProperty = null;
            this.DocTypeLabel.Description = null;
            this.DocTypeLabel.DontCheckEmpty = false;
            this.DocTypeLabel.ExternalXMLField = "ТипФайл";
            this.DocTypeLabel.ExternalXMLWriteEmpty = false;
            this.DocTypeLabel.form = null;
            this.DocTypeLabel.IsDocHeader = false;
            this.DocTypeLabel.IsExternalXMLAttr = true;
            this.DocTypeLabel.Location = new System.Drawing.Point(368, 209);
            this.DocTypeLabel.Name = "DocTypeLabel";
            this.DocTypeLabel.Required = false;
            this.DocTypeLabel.Size = new System.Drawing.Size(13, 13);
            this.DocTypeLabel.TabIndex = 33;
            this.DocTypeLabel.Text = "1";
            this.DocTypeLabel.ToolTipText = null;
            this.DocTypeLabel.TrimTextValue = false;
            this.DocTypeLabel.Visible = false;
            this.DocTypeLabel.XmlTagName = "DocTypeCode";
            // 
            // uc1184002_502_frm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "uc1184002_502_frm";
            this.courierFRMGroupBox.ResumeLayout(false);
            this.courierFRMGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
