namespace CourierPluginCustomForms.uc
{
    partial class uc1184002_502_pdf
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.serialDocNumNFD = new Courier.NET.VisualComponents.CourierMaskedLabeledEdit();
            this.PaperBox = new Courier.NET.VisualComponents.CourierCheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.GUIDLabel = new Courier.NET.VisualComponents.CourierLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.rootDocNum = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.OrigDocName = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierNFDGroupBox = new Courier.NET.VisualComponents.CourierGroupBox();
            this.DocTypeLabel = new System.Windows.Forms.Label();
            this.KodDocEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.ReadableSignTypeLabel = new System.Windows.Forms.Label();
            this.viewBtn = new System.Windows.Forms.Button();
            this.ecpNamePDF = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.docNamePDF = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.attachBtn = new System.Windows.Forms.Button();
            this.ECPTypeLabel = new Courier.NET.VisualComponents.CourierLabel();
            this.courierNFDGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // serialDocNumNFD
            // 
            this.serialDocNumNFD.CheckPattern = "^\\d\\.\\d{2}$";
            this.serialDocNumNFD.Description = "Порядковый номер запрашиваемого документа (запрашиваемой информации)";
            this.serialDocNumNFD.DontCheckEmpty = false;
            this.serialDocNumNFD.EmptyMaskedValue = ".";
            this.serialDocNumNFD.ExternalXMLField = "ПорНомДок";
            this.serialDocNumNFD.ExternalXMLWriteEmpty = false;
            this.serialDocNumNFD.form = null;
            this.serialDocNumNFD.IsDocHeader = false;
            this.serialDocNumNFD.IsExternalXMLAttr = true;
            this.serialDocNumNFD.LabelColor = System.Drawing.SystemColors.WindowText;
            this.serialDocNumNFD.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.serialDocNumNFD.LabelText = "Порядковый номер";
            this.serialDocNumNFD.Location = new System.Drawing.Point(44, 47);
            this.serialDocNumNFD.Mask = "0\\.00";
            this.serialDocNumNFD.MaxTextLength = 32767;
            this.serialDocNumNFD.Name = "serialDocNumNFD";
            this.serialDocNumNFD.Orientation = Courier.NET.VisualComponents.CourierMaskedLabeledEdit.ControlsOrientation.Horizontal;
            this.serialDocNumNFD.ReadOnly = false;
            this.serialDocNumNFD.Required = false;
            this.serialDocNumNFD.Size = new System.Drawing.Size(160, 25);
            this.serialDocNumNFD.TabIndex = 31;
            this.serialDocNumNFD.ToolTipText = "Порядковый номер документа|Имеет вид 1.ХХ (2.ХХ), где ХХ-порядковый номер";
            this.serialDocNumNFD.TrimTextValue = true;
            this.serialDocNumNFD.XmlTagName = "ПорНомДок";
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
            this.PaperBox.Location = new System.Drawing.Point(149, 109);
            this.PaperBox.Name = "PaperBox";
            this.PaperBox.Required = false;
            this.PaperBox.Size = new System.Drawing.Size(279, 17);
            this.PaperBox.TabIndex = 27;
            this.PaperBox.Text = "Документ-основание был представлен на бумаге";
            this.PaperBox.ToolTipText = null;
            this.PaperBox.UseVisualStyleBackColor = true;
            this.PaperBox.XmlTagName = "PaperBox";
            this.PaperBox.CheckedChanged += new System.EventHandler(this.PaperBox_CheckedChanged);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(758, 78);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(33, 24);
            this.button1.TabIndex = 26;
            this.button1.Text = "...";
            this.button1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // GUIDLabel
            // 
            this.GUIDLabel.AutoSize = true;
            this.GUIDLabel.CheckPattern = null;
            this.GUIDLabel.DefaultProperty = null;
            this.GUIDLabel.Description = null;
            this.GUIDLabel.DontCheckEmpty = false;
            this.GUIDLabel.ExternalXMLField = null;
            this.GUIDLabel.ExternalXMLWriteEmpty = false;
            this.GUIDLabel.form = null;
            this.GUIDLabel.IsDocHeader = false;
            this.GUIDLabel.IsExternalXMLAttr = false;
            this.GUIDLabel.Location = new System.Drawing.Point(428, 319);
            this.GUIDLabel.Name = "GUIDLabel";
            this.GUIDLabel.Required = false;
            this.GUIDLabel.Size = new System.Drawing.Size(0, 13);
            this.GUIDLabel.TabIndex = 24;
            this.GUIDLabel.ToolTipText = null;
            this.GUIDLabel.TrimTextValue = false;
            this.GUIDLabel.Visible = false;
            this.GUIDLabel.XmlTagName = "GUIDLabel";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.Info;
            this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(3, 294);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(797, 31);
            this.label1.TabIndex = 23;
            this.label1.Text = "Внимание! Для корректной работы автоматического переименования сначала укажите Код НО и Код Документа, а потом присоединяйте файлы.";
            // 
            // rootDocNum
            // 
            this.rootDocNum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.rootDocNum.CheckPattern = null;
            this.rootDocNum.Description = "Имя документа-основания (основного документа)";
            this.rootDocNum.DontCheckEmpty = false;
            this.rootDocNum.ExternalXMLField = "ИмяФайлДокОсн";
            this.rootDocNum.ExternalXMLWriteEmpty = false;
            this.rootDocNum.form = null;
            this.rootDocNum.IsDocHeader = false;
            this.rootDocNum.IsExternalXMLAttr = false;
            this.rootDocNum.LabelColor = System.Drawing.SystemColors.WindowText;
            this.rootDocNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.rootDocNum.LabelText = "Имя документа-основания";
            this.rootDocNum.Location = new System.Drawing.Point(6, 78);
            this.rootDocNum.MaxTextLength = 500;
            this.rootDocNum.Name = "rootDocNum";
            this.rootDocNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.rootDocNum.ReadOnly = false;
            this.rootDocNum.Required = false;
            this.rootDocNum.Size = new System.Drawing.Size(752, 25);
            this.rootDocNum.TabIndex = 11;
            this.rootDocNum.ToolTipText = null;
            this.rootDocNum.TrimTextValue = true;
            this.rootDocNum.XmlTagName = "_";
            // 
            // OrigDocName
            // 
            this.OrigDocName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.OrigDocName.CheckPattern = null;
            this.OrigDocName.Description = "Наименование документа";
            this.OrigDocName.DontCheckEmpty = false;
            this.OrigDocName.ExternalXMLField = "НаимДок";
            this.OrigDocName.ExternalXMLWriteEmpty = false;
            this.OrigDocName.form = null;
            this.OrigDocName.IsDocHeader = false;
            this.OrigDocName.IsExternalXMLAttr = true;
            this.OrigDocName.LabelColor = System.Drawing.SystemColors.WindowText;
            this.OrigDocName.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.OrigDocName.LabelText = "Наименование";
            this.OrigDocName.Location = new System.Drawing.Point(218, 48);
            this.OrigDocName.MaxTextLength = 1000;
            this.OrigDocName.Name = "OrigDocName";
            this.OrigDocName.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.OrigDocName.ReadOnly = true;
            this.OrigDocName.Required = true;
            this.OrigDocName.Size = new System.Drawing.Size(573, 24);
            this.OrigDocName.TabIndex = 0;
            this.OrigDocName.ToolTipText = null;
            this.OrigDocName.TrimTextValue = true;
            this.OrigDocName.XmlTagName = "НаимДок";
            // 
            // courierNFDGroupBox
            // 
            this.courierNFDGroupBox.Controls.Add(this.ECPTypeLabel);
            this.courierNFDGroupBox.Controls.Add(this.DocTypeLabel);
            this.courierNFDGroupBox.Controls.Add(this.KodDocEdit);
            this.courierNFDGroupBox.Controls.Add(this.ReadableSignTypeLabel);
            this.courierNFDGroupBox.Controls.Add(this.viewBtn);
            this.courierNFDGroupBox.Controls.Add(this.ecpNamePDF);
            this.courierNFDGroupBox.Controls.Add(this.docNamePDF);
            this.courierNFDGroupBox.Controls.Add(this.attachBtn);
            this.courierNFDGroupBox.Controls.Add(this.serialDocNumNFD);
            this.courierNFDGroupBox.Controls.Add(this.PaperBox);
            this.courierNFDGroupBox.Controls.Add(this.button1);
            this.courierNFDGroupBox.Controls.Add(this.GUIDLabel);
            this.courierNFDGroupBox.Controls.Add(this.label1);
            this.courierNFDGroupBox.Controls.Add(this.rootDocNum);
            this.courierNFDGroupBox.Controls.Add(this.OrigDocName);
            this.courierNFDGroupBox.Description = null;
            this.courierNFDGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierNFDGroupBox.ExternalXMLField = "";
            this.courierNFDGroupBox.Location = new System.Drawing.Point(0, 0);
            this.courierNFDGroupBox.Name = "courierNFDGroupBox";
            this.courierNFDGroupBox.Size = new System.Drawing.Size(803, 328);
            this.courierNFDGroupBox.TabIndex = 1;
            this.courierNFDGroupBox.TabStop = false;
            this.courierNFDGroupBox.Text = "Информация о файле";
            this.courierNFDGroupBox.ToolTipText = null;
            // 
            // DocTypeLabel
            // 
            this.DocTypeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.DocTypeLabel.Location = new System.Drawing.Point(235, 23);
            this.DocTypeLabel.Name = "DocTypeLabel";
            this.DocTypeLabel.Size = new System.Drawing.Size(553, 18);
            this.DocTypeLabel.TabIndex = 39;
            this.DocTypeLabel.Text = "Код не указан";
            // 
            // KodDocEdit
            // 
            this.KodDocEdit.CheckPattern = "^(\\d{4}|\\d{7})$";
            this.KodDocEdit.Description = "Код документа";
            this.KodDocEdit.DontCheckEmpty = false;
            this.KodDocEdit.ExternalXMLField = "КодДок";
            this.KodDocEdit.ExternalXMLWriteEmpty = false;
            this.KodDocEdit.form = null;
            this.KodDocEdit.IsDocHeader = false;
            this.KodDocEdit.IsExternalXMLAttr = true;
            this.KodDocEdit.LabelColor = System.Drawing.Color.Black;
            this.KodDocEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.KodDocEdit.LabelText = "Код или КНД документа";
            this.KodDocEdit.Location = new System.Drawing.Point(20, 19);
            this.KodDocEdit.MaxTextLength = 7;
            this.KodDocEdit.Name = "KodDocEdit";
            this.KodDocEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.KodDocEdit.ReadOnly = false;
            this.KodDocEdit.Required = true;
            this.KodDocEdit.Size = new System.Drawing.Size(209, 22);
            this.KodDocEdit.TabIndex = 38;
            this.KodDocEdit.ToolTipText = "Код или КНД документа";
            this.KodDocEdit.TrimTextValue = false;
            this.KodDocEdit.XmlTagName = "DocCode";
            this.KodDocEdit.TextChanged += new System.EventHandler(this.KodDocEdit_TextChanged);
            // 
            // ReadableSignTypeLabel
            // 
            this.ReadableSignTypeLabel.AutoSize = true;
            this.ReadableSignTypeLabel.Location = new System.Drawing.Point(6, 246);
            this.ReadableSignTypeLabel.Name = "ReadableSignTypeLabel";
            this.ReadableSignTypeLabel.Size = new System.Drawing.Size(71, 13);
            this.ReadableSignTypeLabel.TabIndex = 37;
            this.ReadableSignTypeLabel.Text = "Тип подписи";
            // 
            // viewBtn
            // 
            this.viewBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.viewBtn.Location = new System.Drawing.Point(758, 171);
            this.viewBtn.Name = "viewBtn";
            this.viewBtn.Size = new System.Drawing.Size(30, 27);
            this.viewBtn.TabIndex = 35;
            this.viewBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.viewBtn.UseVisualStyleBackColor = true;
            this.viewBtn.Click += new System.EventHandler(this.viewBtn_Click);
            // 
            // ecpNamePDF
            // 
            this.ecpNamePDF.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ecpNamePDF.CheckPattern = null;
            this.ecpNamePDF.Description = "Имя файла ЭЦП данного документа";
            this.ecpNamePDF.DontCheckEmpty = false;
            this.ecpNamePDF.ExternalXMLField = "ИдФайлЭП";
            this.ecpNamePDF.ExternalXMLWriteEmpty = false;
            this.ecpNamePDF.form = null;
            this.ecpNamePDF.IsDocHeader = false;
            this.ecpNamePDF.IsExternalXMLAttr = true;
            this.ecpNamePDF.LabelColor = System.Drawing.SystemColors.WindowText;
            this.ecpNamePDF.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.ecpNamePDF.LabelText = "Имя файла ЭП";
            this.ecpNamePDF.Location = new System.Drawing.Point(6, 204);
            this.ecpNamePDF.MaxTextLength = 32767;
            this.ecpNamePDF.Name = "ecpNamePDF";
            this.ecpNamePDF.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.ecpNamePDF.ReadOnly = true;
            this.ecpNamePDF.Required = true;
            this.ecpNamePDF.Size = new System.Drawing.Size(785, 36);
            this.ecpNamePDF.TabIndex = 34;
            this.ecpNamePDF.ToolTipText = "Имя файла ЭП данного документа";
            this.ecpNamePDF.TrimTextValue = true;
            this.ecpNamePDF.XmlTagName = "ИмяЭЦП";
            // 
            // docNamePDF
            // 
            this.docNamePDF.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.docNamePDF.CheckPattern = null;
            this.docNamePDF.Description = "Имя файла";
            this.docNamePDF.DontCheckEmpty = false;
            this.docNamePDF.ExternalXMLField = "ИмяФайл";
            this.docNamePDF.ExternalXMLWriteEmpty = false;
            this.docNamePDF.form = null;
            this.docNamePDF.IsDocHeader = false;
            this.docNamePDF.IsExternalXMLAttr = false;
            this.docNamePDF.LabelColor = System.Drawing.SystemColors.WindowText;
            this.docNamePDF.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.docNamePDF.LabelText = "Имя файла документа";
            this.docNamePDF.Location = new System.Drawing.Point(6, 160);
            this.docNamePDF.MaxTextLength = 32767;
            this.docNamePDF.Name = "docNamePDF";
            this.docNamePDF.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.docNamePDF.ReadOnly = true;
            this.docNamePDF.Required = true;
            this.docNamePDF.Size = new System.Drawing.Size(752, 38);
            this.docNamePDF.TabIndex = 33;
            this.docNamePDF.ToolTipText = "Имя файла";
            this.docNamePDF.TrimTextValue = true;
            this.docNamePDF.XmlTagName = "ИмяФайла";
            // 
            // attachBtn
            // 
            this.attachBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.attachBtn.Location = new System.Drawing.Point(582, 130);
            this.attachBtn.Name = "attachBtn";
            this.attachBtn.Size = new System.Drawing.Size(209, 24);
            this.attachBtn.TabIndex = 32;
            this.attachBtn.Text = "Прикрепить из файловой системы";
            this.attachBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.attachBtn.UseVisualStyleBackColor = true;
            this.attachBtn.Click += new System.EventHandler(this.attachBtn_Click);
            // 
            // ECPTypeLabel
            // 
            this.ECPTypeLabel.AutoSize = true;
            this.ECPTypeLabel.CheckPattern = null;
            this.ECPTypeLabel.DefaultProperty = null;
            this.ECPTypeLabel.Description = null;
            this.ECPTypeLabel.DontCheckEmpty = false;
            this.ECPTypeLabel.ExternalXMLField = "ТипЭП";
            this.ECPTypeLabel.ExternalXMLWriteEmpty = false;
            this.ECPTypeLabel.form = null;
            this.ECPTypeLabel.IsDocHeader = false;
            this.ECPTypeLabel.IsExternalXMLAttr = true;
            this.ECPTypeLabel.Location = new System.Drawing.Point(17, 271);
            this.ECPTypeLabel.Name = "ECPTypeLabel";
            this.ECPTypeLabel.Required = false;
            this.ECPTypeLabel.Size = new System.Drawing.Size(13, 13);
            this.ECPTypeLabel.TabIndex = 40;
            this.ECPTypeLabel.Text = "1";
            this.ECPTypeLabel.ToolTipText = null;
            this.ECPTypeLabel.TrimTextValue = false;
            this.ECPTypeLabel.Visible = false;
            this.ECPTypeLabel.XmlTagName = "ECPTypeBox";
            this.ECPTypeLabel.TextChanged += new System.EventHandler(this.ECPTypeLabel_TextChanged);
            // 
            // uc1184002_502_pdf
            // 
            this.Controls.Add(this.courierNFDGroupBox);
            this.Name = "uc1184002_502_pdf";
            this.Size = new System.Drawing.Size(803, 328);
            this.courierNFDGroupBox.ResumeLayout(false);
            this.courierNFDGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        public Courier.NET.VisualComponents.CourierMaskedLabeledEdit serialDocNumNFD;
        private Courier.NET.VisualComponents.CourierCheckBox PaperBox;
        private System.Windows.Forms.Button button1;
        private Courier.NET.VisualComponents.CourierLabel GUIDLabel;
        private System.Windows.Forms.Label label1;
        private Courier.NET.VisualComponents.CourierLabeledEdit rootDocNum;
        private Courier.NET.VisualComponents.CourierLabeledEdit OrigDocName;
        private Courier.NET.VisualComponents.CourierGroupBox courierNFDGroupBox;
        public System.Windows.Forms.Button viewBtn;
        public Courier.NET.VisualComponents.CourierLabeledEdit ecpNamePDF;
        public Courier.NET.VisualComponents.CourierLabeledEdit docNamePDF;
        public System.Windows.Forms.Button attachBtn;
        private System.Windows.Forms.Label ReadableSignTypeLabel;
        private System.Windows.Forms.Label DocTypeLabel;
        private Courier.NET.VisualComponents.CourierLabeledEdit KodDocEdit;
        private Courier.NET.VisualComponents.CourierLabel ECPTypeLabel;
    }
}
