/*
 * A panel that builds on uc1165034_502_frm for a specific form and adds a file-pick button and a
 * paper-document checkbox for the base document. init turns on multiple signatures and sets
 * whether the serial number is required from the parent form's requirement file name. The checkbox
 * chooses which XML field receives the base-document name. XML output writes the document name
 * without its extension and adds nothing for the base-document date.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

using MelveLin.util;
using MelveLin.GUI;

namespace CourierPluginCustomForms.uc
{
    /// <summary>
    /// Класс реализующий интерфейсные элементы пользовательского компонента ФЛК 
    /// </summary>
    public class uc1184002_501_frm : CourierPluginCustomForms.uc.uc1165034_502_frm
    {
        private Button button2;
        private Courier.NET.VisualComponents.CourierCheckBox PaperBox;
        private System.ComponentModel.IContainer components = null;

        public uc1184002_501_frm()
        {
            InitializeComponent();
        }

        #region Визуальные компоненты

        public override void init(Courier.NET.VisualComponents.ICourierDocumentBaseForm form)
        {
            base.init(form);
            isMultiSignature = true;
            if (form != null)
            {
                // Required only when the requirement file name starts with "1165013", so
                // "1165013_a.xml" makes it required and "1184002_a.xml" does not.
                this.docSerialNumFRM.Required = (form as form1184002_501).TrebFileNameEdit.getValue().StartsWith("1165013");
                this.docSerialNumFRM.Enabled = true;
            }
        }

        protected override XmlNode generateDocNameFrmXML(XmlNode parent)
        {
            // Directory and extension are stripped, so "dir\ON_1.xml" is written as "ON_1". The
            // same parent node is returned.
            XmlUtil.setAttrValueIfNull(parent, this.docNameFRM.ExternalXMLField, System.IO.Path.GetFileNameWithoutExtension(this.docNameFRM.getValue()));
            return parent;
        }

        /// <summary>
        /// Returns parent unchanged, so the date picker contributes nothing to the XML.
        /// </summary>
        private XmlNode rootDocDateFRM_GenerateExternalXml(object sender, XmlNode parent)
        {
            return parent;
        }

        #endregion Визуальные компоненты

        private void button2_Click(object sender, EventArgs e)
        {
            string ShowOpenFile = GenericArmGUI.showOpenFileDlg("Выберите файл", "Файл xml|*.xml|Любой файл|*.*");
            // Only the file name is stored, not its path. An empty result from the dialog leaves
            // the field as it was.
            if (!string.IsNullOrEmpty(ShowOpenFile)) this.rootDocNumFRM.setValue(System.IO.Path.GetFileName(ShowOpenFile));
        }

        private void PaperBox_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking restores ИмяФайлДокОсн, the field set in InitializeComponent.
            this.rootDocNumFRM.ExternalXMLField = this.PaperBox.Checked ? "СвДокОсн" : "ИмяФайлДокОсн";
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.button2 = new System.Windows.Forms.Button();
            this.PaperBox = new Courier.NET.VisualComponents.CourierCheckBox();
            this.courierFRMGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // docNameFRM
            // 
            this.docNameFRM.ExternalXMLField = "ИдФайл";
            this.docNameFRM.IsExternalXMLAttr = true;
            this.docNameFRM.TabIndex = 3;
            // 
            // ecpNameFRM
            // 
            this.ecpNameFRM.Description = "Имя файла ЭП данного документа";
            this.ecpNameFRM.ExternalXMLField = "ИдФайлЭП";
            this.ecpNameFRM.TabIndex = 5;
            // 
            // kndFORMdoc
            // 
            this.kndFORMdoc.IsExternalXMLAttr = false;
            this.kndFORMdoc.Location = new System.Drawing.Point(6, 199);
            this.kndFORMdoc.TabIndex = 6;
            // 
            // docSerialNumFRM
            // 
            this.docSerialNumFRM.IsExternalXMLAttr = true;
            this.docSerialNumFRM.Location = new System.Drawing.Point(122, 199);
            // 
            // rootDocNumFRM
            // 
            this.rootDocNumFRM.Description = "Имя документа-основания (основного документа)";
            this.rootDocNumFRM.ExternalXMLField = "ИмяФайлДокОсн";
            this.rootDocNumFRM.IsExternalXMLAttr = false;
            this.rootDocNumFRM.LabelText = "Имя документа-основания (при наличии)";
            this.rootDocNumFRM.Location = new System.Drawing.Point(6, 19);
            this.rootDocNumFRM.Required = false;
            this.rootDocNumFRM.Size = new System.Drawing.Size(647, 34);
            this.rootDocNumFRM.TabIndex = 1;
            this.rootDocNumFRM.ToolTipText = "Впишите вручную или выберите из файловой системы";
            this.rootDocNumFRM.XmlTagName = "ИмяФайлДокОсн";
            // 
            // kodDocRefPicker
            // 
            this.kodDocRefPicker.Enabled = false;
            this.kodDocRefPicker.Location = new System.Drawing.Point(533, 17);
            this.kodDocRefPicker.Visible = false;
            // 
            // courierLabel7
            // 
            this.courierLabel7.Enabled = false;
            this.courierLabel7.Location = new System.Drawing.Point(477, 17);
            this.courierLabel7.Visible = false;
            // 
            // courierLabel1
            // 
            this.courierLabel1.Enabled = false;
            this.courierLabel1.Location = new System.Drawing.Point(499, 21);
            this.courierLabel1.Visible = false;
            // 
            // rootDocDateFRM
            // 
            this.rootDocDateFRM.Enabled = false;
            this.rootDocDateFRM.Location = new System.Drawing.Point(586, 19);
            this.rootDocDateFRM.Visible = false;
            this.rootDocDateFRM.GenerateExternalXml += new Courier.NET.VisualComponents.CourierDatePicker.GenerateXMLEventHandler(this.rootDocDateFRM_GenerateExternalXml);
            // 
            // courierFRMGroupBox
            // 
            this.courierFRMGroupBox.Controls.Add(this.PaperBox);
            this.courierFRMGroupBox.Controls.Add(this.button2);
            this.courierFRMGroupBox.ExternalXMLField = "";
            this.courierFRMGroupBox.Size = new System.Drawing.Size(698, 244);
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
            this.courierFRMGroupBox.Controls.SetChildIndex(this.button2, 0);
            this.courierFRMGroupBox.Controls.SetChildIndex(this.PaperBox, 0);
            // 
            // attachBtn
            // 
            this.attachBtn.Location = new System.Drawing.Point(262, 83);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(480, 83);
            // 
            // viewBtn
            // 
            this.viewBtn.TabIndex = 4;
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.Location = new System.Drawing.Point(659, 30);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(28, 23);
            this.button2.TabIndex = 25;
            this.button2.Text = "...";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // PaperBox
            // 
            this.PaperBox.AutoSize = true;
            this.PaperBox.CheckPattern = null;
            this.PaperBox.Description = null;
            this.PaperBox.DontCheckEmpty = false;
            this.PaperBox.ExternalXMLField = null;
            this.PaperBox.ExternalXMLWriteEmpty = false;
            this.PaperBox.form = null;
            this.PaperBox.IsDocHeader = false;
            this.PaperBox.IsExternalXMLAttr = false;
            this.PaperBox.Location = new System.Drawing.Point(6, 59);
            this.PaperBox.Name = "PaperBox";
            this.PaperBox.Required = false;
            this.PaperBox.Size = new System.Drawing.Size(283, 17);
            this.PaperBox.TabIndex = 2;
            this.PaperBox.Text = "Документ-основание подавался в бумажном виде";
            this.PaperBox.ToolTipText = null;
            this.PaperBox.UseVisualStyleBackColor = true;
            this.PaperBox.XmlTagName = "БумажныйВид";
            this.PaperBox.CheckedChanged += new System.EventHandler(this.PaperBox_CheckedChanged);
            // 
            // uc1184002_501_frm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "uc1184002_501_frm";
            this.Size = new System.Drawing.Size(698, 244);
            this.courierFRMGroupBox.ResumeLayout(false);
            this.courierFRMGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code
    }
}
