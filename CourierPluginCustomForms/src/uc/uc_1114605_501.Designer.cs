namespace CourierPluginCustomForms.uc
{
    public partial class uc_1114605_501
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            components = new System.ComponentModel.Container();
            this.SVIISGroupBox = new Courier.NET.VisualComponents.CourierGroupBox();
            this.ownerGroupBox = new Courier.NET.VisualComponents.CourierGroupBox();
            this.address1 = new CourierPluginCustomForms.uc.Address(components);
            this.udostoverenoeLicnosti = new Courier.NET.VisualComponents.CourierGroupBox();
            this.udostovLichIssueDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel6 = new Courier.NET.VisualComponents.CourierLabel();
            this.udostoverenieLicnostiIssueOrgan = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.serialNumberUdostLicn = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabel5 = new Courier.NET.VisualComponents.CourierLabel();
            this.documentTypeCode = new Courier.NET.VisualComponents.ReferencePicker();
            this.FIOGroupBox = new Courier.NET.VisualComponents.CourierGroupBox();
            this.FIO_SecondName = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.FIO_Name = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.FIO_Surname = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.panel2 = new System.Windows.Forms.Panel();
            this.birthDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel4 = new Courier.NET.VisualComponents.CourierLabel();
            this.birthPlace = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.innFl = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.IISGroupBox = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierLabel3 = new Courier.NET.VisualComponents.CourierLabel();
            this.contractDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel2 = new Courier.NET.VisualComponents.CourierLabel();
            this.IISPriznak = new Courier.NET.VisualComponents.CourierComboBox();
            this.courierLabel1 = new Courier.NET.VisualComponents.CourierLabel();
            this.IISDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.contractNumber = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.panel1 = new System.Windows.Forms.Panel();
            this.CorrNum = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.SVIISGroupBox.SuspendLayout();
            this.ownerGroupBox.SuspendLayout();
            this.udostoverenoeLicnosti.SuspendLayout();
            this.FIOGroupBox.SuspendLayout();
            this.panel2.SuspendLayout();
            this.IISGroupBox.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // SVIISGroupBox
            // 
            this.SVIISGroupBox.Controls.Add(this.ownerGroupBox);
            this.SVIISGroupBox.Controls.Add(this.IISGroupBox);
            this.SVIISGroupBox.Controls.Add(this.panel1);
            this.SVIISGroupBox.Description = "Сведения об индивидуальном инвестиционном счете и его владельце ";
            this.SVIISGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SVIISGroupBox.ExternalXMLField = "";
            this.SVIISGroupBox.Location = new System.Drawing.Point(0, 0);
            this.SVIISGroupBox.Name = "SVIISGroupBox";
            this.SVIISGroupBox.Size = new System.Drawing.Size(800, 467);
            this.SVIISGroupBox.TabIndex = 0;
            this.SVIISGroupBox.TabStop = false;
            this.SVIISGroupBox.Text = "Сведения об индивидуальном инвестиционном счете и его владельце ";
            this.SVIISGroupBox.ToolTipText = null;
            // 
            // ownerGroupBox
            // 
            this.ownerGroupBox.Controls.Add(this.address1);
            this.ownerGroupBox.Controls.Add(this.udostoverenoeLicnosti);
            this.ownerGroupBox.Controls.Add(this.FIOGroupBox);
            this.ownerGroupBox.Controls.Add(this.panel2);
            this.ownerGroupBox.Description = null;
            this.ownerGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ownerGroupBox.ExternalXMLField = "Владелец";
            this.ownerGroupBox.Location = new System.Drawing.Point(3, 148);
            this.ownerGroupBox.Name = "ownerGroupBox";
            this.ownerGroupBox.Size = new System.Drawing.Size(794, 316);
            this.ownerGroupBox.TabIndex = 2;
            this.ownerGroupBox.TabStop = false;
            this.ownerGroupBox.Text = "Владелец";
            this.ownerGroupBox.ToolTipText = null;
            // 
            // address1
            // 
            this.address1.Description = "";
            this.address1.Dock = System.Windows.Forms.DockStyle.Top;
            this.address1.ExternalXMLField = "АдрМЖРФ";
            this.address1.Location = new System.Drawing.Point(3, 218);
            this.address1.Name = "address1";
            this.address1.Size = new System.Drawing.Size(788, 92);
            this.address1.TabIndex = 3;
            this.address1.Title = "Место жительства";
            this.address1.ToolTipText = "";
            // 
            // udostoverenoeLicnosti
            // 
            this.udostoverenoeLicnosti.Controls.Add(this.udostovLichIssueDate);
            this.udostoverenoeLicnosti.Controls.Add(this.courierLabel6);
            this.udostoverenoeLicnosti.Controls.Add(this.udostoverenieLicnostiIssueOrgan);
            this.udostoverenoeLicnosti.Controls.Add(this.serialNumberUdostLicn);
            this.udostoverenoeLicnosti.Controls.Add(this.courierLabel5);
            this.udostoverenoeLicnosti.Controls.Add(this.documentTypeCode);
            this.udostoverenoeLicnosti.Description = null;
            this.udostoverenoeLicnosti.Dock = System.Windows.Forms.DockStyle.Top;
            this.udostoverenoeLicnosti.ExternalXMLField = "УдЛичн";
            this.udostoverenoeLicnosti.Location = new System.Drawing.Point(3, 137);
            this.udostoverenoeLicnosti.Name = "udostoverenoeLicnosti";
            this.udostoverenoeLicnosti.Size = new System.Drawing.Size(788, 81);
            this.udostoverenoeLicnosti.TabIndex = 2;
            this.udostoverenoeLicnosti.TabStop = false;
            this.udostoverenoeLicnosti.Text = "Удостоверение личности";
            this.udostoverenoeLicnosti.ToolTipText = null;
            // 
            // udostovLichIssueDate
            // 
            this.udostovLichIssueDate.BackColor = System.Drawing.Color.White;
            this.udostovLichIssueDate.CheckPattern = null;
            this.udostovLichIssueDate.Description = "Дата выдачи документа, удостоверяющего личность";
            this.udostovLichIssueDate.DontCheckEmpty = false;
            this.udostovLichIssueDate.ExternalXMLDateFormat = null;
            this.udostovLichIssueDate.ExternalXMLField = "ДатаДок";
            this.udostovLichIssueDate.ExternalXMLWriteEmpty = false;
            this.udostovLichIssueDate.form = null;
            this.udostovLichIssueDate.IsDocHeader = false;
            this.udostovLichIssueDate.IsExternalXMLAttr = true;
            this.udostovLichIssueDate.Location = new System.Drawing.Point(90, 50);
            this.udostovLichIssueDate.Name = "udostovLichIssueDate";
            this.udostovLichIssueDate.Required = true;
            this.udostovLichIssueDate.Size = new System.Drawing.Size(111, 20);
            this.udostovLichIssueDate.TabIndex = 2;
            this.udostovLichIssueDate.TitleLabel = null;
            this.udostovLichIssueDate.ToolTipText = "Дата выдачи документа, удостоверяющего личность";
            this.udostovLichIssueDate.XmlTagName = "udostovLichIssueDate";
            // 
            // courierLabel6
            // 
            this.courierLabel6.AutoSize = true;
            this.courierLabel6.CheckPattern = null;
            this.courierLabel6.DefaultProperty = null;
            this.courierLabel6.Description = null;
            this.courierLabel6.DontCheckEmpty = false;
            this.courierLabel6.ExternalXMLField = null;
            this.courierLabel6.ExternalXMLWriteEmpty = false;
            this.courierLabel6.form = null;
            this.courierLabel6.IsDocHeader = false;
            this.courierLabel6.IsExternalXMLAttr = false;
            this.courierLabel6.Location = new System.Drawing.Point(10, 54);
            this.courierLabel6.Name = "courierLabel6";
            this.courierLabel6.Required = false;
            this.courierLabel6.Size = new System.Drawing.Size(73, 13);
            this.courierLabel6.TabIndex = 4;
            this.courierLabel6.Text = "Дата выдачи";
            this.courierLabel6.ToolTipText = null;
            this.courierLabel6.TrimTextValue = false;
            this.courierLabel6.XmlTagName = "courierLabel6_";
            // 
            // udostoverenieLicnostiIssueOrgan
            // 
            this.udostoverenieLicnostiIssueOrgan.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.udostoverenieLicnostiIssueOrgan.CheckPattern = null;
            this.udostoverenieLicnostiIssueOrgan.Description = "Наименование органа, выдавшего документ, удостоверяющий личность";
            this.udostoverenieLicnostiIssueOrgan.DontCheckEmpty = false;
            this.udostoverenieLicnostiIssueOrgan.ExternalXMLField = "ВыдДок";
            this.udostoverenieLicnostiIssueOrgan.ExternalXMLWriteEmpty = false;
            this.udostoverenieLicnostiIssueOrgan.form = null;
            this.udostoverenieLicnostiIssueOrgan.IsDocHeader = false;
            this.udostoverenieLicnostiIssueOrgan.IsExternalXMLAttr = true;
            this.udostoverenieLicnostiIssueOrgan.LabelColor = System.Drawing.SystemColors.WindowText;
            this.udostoverenieLicnostiIssueOrgan.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.udostoverenieLicnostiIssueOrgan.LabelText = "Выдан";
            this.udostoverenieLicnostiIssueOrgan.Location = new System.Drawing.Point(207, 49);
            this.udostoverenieLicnostiIssueOrgan.MaxTextLength = 255;
            this.udostoverenieLicnostiIssueOrgan.Name = "udostoverenieLicnostiIssueOrgan";
            this.udostoverenieLicnostiIssueOrgan.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Above;
            this.udostoverenieLicnostiIssueOrgan.ReadOnly = false;
            this.udostoverenieLicnostiIssueOrgan.Required = true;
            this.udostoverenieLicnostiIssueOrgan.Size = new System.Drawing.Size(575, 20);
            this.udostoverenieLicnostiIssueOrgan.TabIndex = 3;
            this.udostoverenieLicnostiIssueOrgan.ToolTipText = "Наименование органа, выдавшего документ, удостоверяющий личность";
            this.udostoverenieLicnostiIssueOrgan.TrimTextValue = false;
            this.udostoverenieLicnostiIssueOrgan.XmlTagName = "udostoverenieLicnostiIssueOrgan";
            // 
            // serialNumberUdostLicn
            // 
            this.serialNumberUdostLicn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.serialNumberUdostLicn.CheckPattern = null;
            this.serialNumberUdostLicn.Description = "Серия и номер документа, удостоверяющего личность";
            this.serialNumberUdostLicn.DontCheckEmpty = false;
            this.serialNumberUdostLicn.ExternalXMLField = "СерНомДок";
            this.serialNumberUdostLicn.ExternalXMLWriteEmpty = false;
            this.serialNumberUdostLicn.form = null;
            this.serialNumberUdostLicn.IsDocHeader = false;
            this.serialNumberUdostLicn.IsExternalXMLAttr = true;
            this.serialNumberUdostLicn.LabelColor = System.Drawing.SystemColors.WindowText;
            this.serialNumberUdostLicn.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.serialNumberUdostLicn.LabelText = "Серия, номер документа";
            this.serialNumberUdostLicn.Location = new System.Drawing.Point(207, 17);
            this.serialNumberUdostLicn.MaxTextLength = 25;
            this.serialNumberUdostLicn.Name = "serialNumberUdostLicn";
            this.serialNumberUdostLicn.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Above;
            this.serialNumberUdostLicn.ReadOnly = false;
            this.serialNumberUdostLicn.Required = true;
            this.serialNumberUdostLicn.Size = new System.Drawing.Size(575, 26);
            this.serialNumberUdostLicn.TabIndex = 1;
            this.serialNumberUdostLicn.ToolTipText = "Серия и номер документа, удостоверяющего личность";
            this.serialNumberUdostLicn.TrimTextValue = false;
            this.serialNumberUdostLicn.XmlTagName = "serialNumberUdostLicn";
            // 
            // courierLabel5
            // 
            this.courierLabel5.AutoSize = true;
            this.courierLabel5.CheckPattern = null;
            this.courierLabel5.DefaultProperty = null;
            this.courierLabel5.Description = null;
            this.courierLabel5.DontCheckEmpty = false;
            this.courierLabel5.ExternalXMLField = null;
            this.courierLabel5.ExternalXMLWriteEmpty = false;
            this.courierLabel5.form = null;
            this.courierLabel5.IsDocHeader = false;
            this.courierLabel5.IsExternalXMLAttr = false;
            this.courierLabel5.Location = new System.Drawing.Point(10, 25);
            this.courierLabel5.Name = "courierLabel5";
            this.courierLabel5.Required = false;
            this.courierLabel5.Size = new System.Drawing.Size(110, 13);
            this.courierLabel5.TabIndex = 1;
            this.courierLabel5.Text = "Код вида документа";
            this.courierLabel5.ToolTipText = null;
            this.courierLabel5.TrimTextValue = false;
            this.courierLabel5.XmlTagName = "courierLabel5_";
            // 
            // documentTypeCode
            // 
            this.documentTypeCode.AllowCustomValue = false;
            this.documentTypeCode.CheckPattern = null;
            this.documentTypeCode.Description = "Код вида документа, удостоверяющего личность";
            this.documentTypeCode.DontCheckEmpty = false;
            this.documentTypeCode.ExternalXMLField = "КодВидДок";
            this.documentTypeCode.ExternalXMLWriteEmpty = false;
            this.documentTypeCode.form = null;
            this.documentTypeCode.IsDocHeader = false;
            this.documentTypeCode.IsExternalXMLAttr = true;
            this.documentTypeCode.Location = new System.Drawing.Point(126, 19);
            this.documentTypeCode.Name = "documentTypeCode";
            this.documentTypeCode.ReferenceCategory = "ДокУЛ";
            this.documentTypeCode.Required = true;
            this.documentTypeCode.SelectCriteria = null;
            this.documentTypeCode.Size = new System.Drawing.Size(75, 26);
            this.documentTypeCode.TabIndex = 0;
            this.documentTypeCode.TextTemplate = null;
            this.documentTypeCode.ToolTipText = "Код вида документа, удостоверяющего личность";
            this.documentTypeCode.UseKeyAsValueText = true;
            this.documentTypeCode.XmlTagName = "documentTypeCode";
            // 
            // FIOGroupBox
            // 
            this.FIOGroupBox.Controls.Add(this.FIO_SecondName);
            this.FIOGroupBox.Controls.Add(this.FIO_Name);
            this.FIOGroupBox.Controls.Add(this.FIO_Surname);
            this.FIOGroupBox.Description = null;
            this.FIOGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.FIOGroupBox.ExternalXMLField = "ФИО";
            this.FIOGroupBox.Location = new System.Drawing.Point(3, 86);
            this.FIOGroupBox.Name = "FIOGroupBox";
            this.FIOGroupBox.Size = new System.Drawing.Size(788, 51);
            this.FIOGroupBox.TabIndex = 1;
            this.FIOGroupBox.TabStop = false;
            this.FIOGroupBox.Text = "ФИО";
            this.FIOGroupBox.ToolTipText = null;
            // 
            // FIO_SecondName
            // 
            this.FIO_SecondName.CheckPattern = null;
            this.FIO_SecondName.Description = "Отчество";
            this.FIO_SecondName.DontCheckEmpty = false;
            this.FIO_SecondName.ExternalXMLField = "Отчество";
            this.FIO_SecondName.ExternalXMLWriteEmpty = false;
            this.FIO_SecondName.form = null;
            this.FIO_SecondName.IsDocHeader = false;
            this.FIO_SecondName.IsExternalXMLAttr = true;
            this.FIO_SecondName.LabelColor = System.Drawing.SystemColors.WindowText;
            this.FIO_SecondName.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FIO_SecondName.LabelText = "Отчество";
            this.FIO_SecondName.Location = new System.Drawing.Point(368, 20);
            this.FIO_SecondName.MaxTextLength = 60;
            this.FIO_SecondName.Name = "FIO_SecondName";
            this.FIO_SecondName.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Above;
            this.FIO_SecondName.ReadOnly = false;
            this.FIO_SecondName.Required = false;
            this.FIO_SecondName.Size = new System.Drawing.Size(271, 25);
            this.FIO_SecondName.TabIndex = 2;
            this.FIO_SecondName.ToolTipText = null;
            this.FIO_SecondName.TrimTextValue = false;
            this.FIO_SecondName.XmlTagName = "FIO_SecondName";
            // 
            // FIO_Name
            // 
            this.FIO_Name.CheckPattern = null;
            this.FIO_Name.Description = "Имя";
            this.FIO_Name.DontCheckEmpty = false;
            this.FIO_Name.ExternalXMLField = "Имя";
            this.FIO_Name.ExternalXMLWriteEmpty = false;
            this.FIO_Name.form = null;
            this.FIO_Name.IsDocHeader = false;
            this.FIO_Name.IsExternalXMLAttr = true;
            this.FIO_Name.LabelColor = System.Drawing.SystemColors.WindowText;
            this.FIO_Name.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FIO_Name.LabelText = "Имя";
            this.FIO_Name.Location = new System.Drawing.Point(190, 20);
            this.FIO_Name.MaxTextLength = 60;
            this.FIO_Name.Name = "FIO_Name";
            this.FIO_Name.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Above;
            this.FIO_Name.ReadOnly = false;
            this.FIO_Name.Required = true;
            this.FIO_Name.Size = new System.Drawing.Size(171, 25);
            this.FIO_Name.TabIndex = 1;
            this.FIO_Name.ToolTipText = "Имя";
            this.FIO_Name.TrimTextValue = false;
            this.FIO_Name.XmlTagName = "FIO_Name";
            // 
            // FIO_Surname
            // 
            this.FIO_Surname.CheckPattern = null;
            this.FIO_Surname.Description = "Фамилия";
            this.FIO_Surname.DontCheckEmpty = false;
            this.FIO_Surname.ExternalXMLField = "Фамилия";
            this.FIO_Surname.ExternalXMLWriteEmpty = false;
            this.FIO_Surname.form = null;
            this.FIO_Surname.IsDocHeader = false;
            this.FIO_Surname.IsExternalXMLAttr = true;
            this.FIO_Surname.LabelColor = System.Drawing.SystemColors.WindowText;
            this.FIO_Surname.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FIO_Surname.LabelText = "Фамилия";
            this.FIO_Surname.Location = new System.Drawing.Point(7, 20);
            this.FIO_Surname.MaxTextLength = 60;
            this.FIO_Surname.Name = "FIO_Surname";
            this.FIO_Surname.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Above;
            this.FIO_Surname.ReadOnly = false;
            this.FIO_Surname.Required = true;
            this.FIO_Surname.Size = new System.Drawing.Size(177, 25);
            this.FIO_Surname.TabIndex = 0;
            this.FIO_Surname.ToolTipText = "Фамилия";
            this.FIO_Surname.TrimTextValue = false;
            this.FIO_Surname.XmlTagName = "FIO_Surname";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.birthDate);
            this.panel2.Controls.Add(this.courierLabel4);
            this.panel2.Controls.Add(this.birthPlace);
            this.panel2.Controls.Add(this.innFl);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(3, 16);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(788, 70);
            this.panel2.TabIndex = 0;
            // 
            // birthDate
            // 
            this.birthDate.BackColor = System.Drawing.Color.White;
            this.birthDate.CheckPattern = null;
            this.birthDate.Description = null;
            this.birthDate.DontCheckEmpty = false;
            this.birthDate.ExternalXMLDateFormat = null;
            this.birthDate.ExternalXMLField = "ДатаРожд";
            this.birthDate.ExternalXMLWriteEmpty = false;
            this.birthDate.form = null;
            this.birthDate.IsDocHeader = false;
            this.birthDate.IsExternalXMLAttr = true;
            this.birthDate.Location = new System.Drawing.Point(285, 33);
            this.birthDate.Name = "birthDate";
            this.birthDate.Required = true;
            this.birthDate.Size = new System.Drawing.Size(162, 20);
            this.birthDate.TabIndex = 2;
            this.birthDate.TitleLabel = null;
            this.birthDate.ToolTipText = null;
            this.birthDate.XmlTagName = "birthDate";
            // 
            // courierLabel4
            // 
            this.courierLabel4.AutoSize = true;
            this.courierLabel4.CheckPattern = null;
            this.courierLabel4.DefaultProperty = null;
            this.courierLabel4.Description = null;
            this.courierLabel4.DontCheckEmpty = false;
            this.courierLabel4.ExternalXMLField = null;
            this.courierLabel4.ExternalXMLWriteEmpty = false;
            this.courierLabel4.form = null;
            this.courierLabel4.IsDocHeader = false;
            this.courierLabel4.IsExternalXMLAttr = false;
            this.courierLabel4.Location = new System.Drawing.Point(193, 35);
            this.courierLabel4.Name = "courierLabel4";
            this.courierLabel4.Required = false;
            this.courierLabel4.Size = new System.Drawing.Size(86, 13);
            this.courierLabel4.TabIndex = 2;
            this.courierLabel4.Text = "Дата рождения";
            this.courierLabel4.ToolTipText = null;
            this.courierLabel4.TrimTextValue = false;
            this.courierLabel4.XmlTagName = "courierLabel4_";
            // 
            // birthPlace
            // 
            this.birthPlace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.birthPlace.CheckPattern = null;
            this.birthPlace.Description = "Место рождения";
            this.birthPlace.DontCheckEmpty = false;
            this.birthPlace.ExternalXMLField = "МестоРожд";
            this.birthPlace.ExternalXMLWriteEmpty = false;
            this.birthPlace.form = null;
            this.birthPlace.IsDocHeader = false;
            this.birthPlace.IsExternalXMLAttr = true;
            this.birthPlace.LabelColor = System.Drawing.SystemColors.WindowText;
            this.birthPlace.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.birthPlace.LabelText = "Место рождения";
            this.birthPlace.Location = new System.Drawing.Point(190, 4);
            this.birthPlace.MaxTextLength = 100;
            this.birthPlace.Name = "birthPlace";
            this.birthPlace.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Above;
            this.birthPlace.ReadOnly = false;
            this.birthPlace.Required = true;
            this.birthPlace.Size = new System.Drawing.Size(592, 28);
            this.birthPlace.TabIndex = 1;
            this.birthPlace.ToolTipText = "Место рождения";
            this.birthPlace.TrimTextValue = false;
            this.birthPlace.XmlTagName = "birthPlace";
            // 
            // innFl
            // 
            this.innFl.CheckPattern = "^(([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})[0-9]{10})$";
            this.innFl.Description = "ИННФЛ";
            this.innFl.DontCheckEmpty = false;
            this.innFl.ExternalXMLField = "ИННФЛ";
            this.innFl.ExternalXMLWriteEmpty = false;
            this.innFl.form = null;
            this.innFl.IsDocHeader = false;
            this.innFl.IsExternalXMLAttr = true;
            this.innFl.LabelColor = System.Drawing.SystemColors.WindowText;
            this.innFl.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.innFl.LabelText = "ИННФЛ";
            this.innFl.Location = new System.Drawing.Point(7, 4);
            this.innFl.MaxTextLength = 12;
            this.innFl.Name = "innFl";
            this.innFl.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Above;
            this.innFl.ReadOnly = false;
            this.innFl.Required = false;
            this.innFl.Size = new System.Drawing.Size(177, 21);
            this.innFl.TabIndex = 0;
            this.innFl.ToolTipText = "ИННФЛ";
            this.innFl.TrimTextValue = false;
            this.innFl.XmlTagName = "innFL";
            // 
            // IISGroupBox
            // 
            this.IISGroupBox.Controls.Add(this.courierLabel3);
            this.IISGroupBox.Controls.Add(this.contractDate);
            this.IISGroupBox.Controls.Add(this.courierLabel2);
            this.IISGroupBox.Controls.Add(this.IISPriznak);
            this.IISGroupBox.Controls.Add(this.courierLabel1);
            this.IISGroupBox.Controls.Add(this.IISDate);
            this.IISGroupBox.Controls.Add(this.contractNumber);
            this.IISGroupBox.Description = null;
            this.IISGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.IISGroupBox.ExternalXMLField = "ИИС";
            this.IISGroupBox.Location = new System.Drawing.Point(3, 44);
            this.IISGroupBox.Name = "IISGroupBox";
            this.IISGroupBox.Size = new System.Drawing.Size(794, 104);
            this.IISGroupBox.TabIndex = 1;
            this.IISGroupBox.TabStop = false;
            this.IISGroupBox.Text = "Сведения об индивидуальном инвестиционном счете";
            this.IISGroupBox.ToolTipText = null;
            // 
            // courierLabel3
            // 
            this.courierLabel3.AutoSize = true;
            this.courierLabel3.CheckPattern = null;
            this.courierLabel3.DefaultProperty = null;
            this.courierLabel3.Description = null;
            this.courierLabel3.DontCheckEmpty = false;
            this.courierLabel3.ExternalXMLField = null;
            this.courierLabel3.ExternalXMLWriteEmpty = false;
            this.courierLabel3.form = null;
            this.courierLabel3.IsDocHeader = false;
            this.courierLabel3.IsExternalXMLAttr = false;
            this.courierLabel3.Location = new System.Drawing.Point(13, 79);
            this.courierLabel3.Name = "courierLabel3";
            this.courierLabel3.Required = false;
            this.courierLabel3.Size = new System.Drawing.Size(223, 13);
            this.courierLabel3.TabIndex = 6;
            this.courierLabel3.Text = "Дата заключения (расторжения) договора";
            this.courierLabel3.ToolTipText = null;
            this.courierLabel3.TrimTextValue = false;
            this.courierLabel3.XmlTagName = "courierLabel3_";
            // 
            // contractDate
            // 
            this.contractDate.BackColor = System.Drawing.Color.White;
            this.contractDate.CheckPattern = null;
            this.contractDate.Description = "Дата заключения (расторжения) договора";
            this.contractDate.DontCheckEmpty = false;
            this.contractDate.ExternalXMLDateFormat = null;
            this.contractDate.ExternalXMLField = "ДатаДог";
            this.contractDate.ExternalXMLWriteEmpty = false;
            this.contractDate.form = null;
            this.contractDate.IsDocHeader = false;
            this.contractDate.IsExternalXMLAttr = true;
            this.contractDate.Location = new System.Drawing.Point(288, 79);
            this.contractDate.Name = "contractDate";
            this.contractDate.Required = true;
            this.contractDate.Size = new System.Drawing.Size(175, 20);
            this.contractDate.TabIndex = 5;
            this.contractDate.TitleLabel = null;
            this.contractDate.ToolTipText = "Дата заключения (расторжения) договора";
            this.contractDate.XmlTagName = "contractDate";
            // 
            // courierLabel2
            // 
            this.courierLabel2.AutoSize = true;
            this.courierLabel2.CheckPattern = null;
            this.courierLabel2.DefaultProperty = null;
            this.courierLabel2.Description = null;
            this.courierLabel2.DontCheckEmpty = false;
            this.courierLabel2.ExternalXMLField = null;
            this.courierLabel2.ExternalXMLWriteEmpty = false;
            this.courierLabel2.form = null;
            this.courierLabel2.IsDocHeader = false;
            this.courierLabel2.IsExternalXMLAttr = false;
            this.courierLabel2.Location = new System.Drawing.Point(6, 54);
            this.courierLabel2.Name = "courierLabel2";
            this.courierLabel2.Required = false;
            this.courierLabel2.Size = new System.Drawing.Size(264, 13);
            this.courierLabel2.TabIndex = 3;
            this.courierLabel2.Text = "Признак индивидуального инвестиционного счета";
            this.courierLabel2.ToolTipText = null;
            this.courierLabel2.TrimTextValue = false;
            this.courierLabel2.XmlTagName = "courierLabel2_";
            // 
            // IISPriznak
            // 
            this.IISPriznak.BackColor = System.Drawing.Color.White;
            this.IISPriznak.CheckPattern = null;
            this.IISPriznak.Description = "Признак индивидуального инвестиционного счета";
            this.IISPriznak.DontCheckEmpty = false;
            this.IISPriznak.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.IISPriznak.ExternalXMLField = "ПрИИС";
            this.IISPriznak.ExternalXMLWriteEmpty = false;
            this.IISPriznak.form = null;
            this.IISPriznak.FormattingEnabled = true;
            this.IISPriznak.IsDocHeader = false;
            this.IISPriznak.IsExternalXMLAttr = true;
            this.IISPriznak.Items.AddRange(new object[] {
            "открыт|1",
            "закрыт|2",
            "закрыт с переводом всех активов на другой ИИС|3"});
            this.IISPriznak.ItemTextFormat = null;
            this.IISPriznak.Location = new System.Drawing.Point(288, 51);
            this.IISPriznak.Name = "IISPriznak";
            this.IISPriznak.Reference = null;
            this.IISPriznak.Required = true;
            this.IISPriznak.ShowItemsToolTip = false;
            this.IISPriznak.Size = new System.Drawing.Size(354, 21);
            this.IISPriznak.TabIndex = 4;
            this.IISPriznak.ToolTipText = "Признак индивидуального инвестиционного счета";
            this.IISPriznak.XmlTagName = "IISPriznak";
            // 
            // courierLabel1
            // 
            this.courierLabel1.AutoSize = true;
            this.courierLabel1.CheckPattern = null;
            this.courierLabel1.DefaultProperty = null;
            this.courierLabel1.Description = null;
            this.courierLabel1.DontCheckEmpty = false;
            this.courierLabel1.ExternalXMLField = null;
            this.courierLabel1.ExternalXMLWriteEmpty = false;
            this.courierLabel1.form = null;
            this.courierLabel1.IsDocHeader = false;
            this.courierLabel1.IsExternalXMLAttr = false;
            this.courierLabel1.Location = new System.Drawing.Point(228, 23);
            this.courierLabel1.Name = "courierLabel1";
            this.courierLabel1.Required = false;
            this.courierLabel1.Size = new System.Drawing.Size(173, 13);
            this.courierLabel1.TabIndex = 1;
            this.courierLabel1.Text = "Дата открытия (закрытия) счета";
            this.courierLabel1.ToolTipText = null;
            this.courierLabel1.TrimTextValue = false;
            this.courierLabel1.XmlTagName = "courierLabel1_";
            // 
            // IISDate
            // 
            this.IISDate.BackColor = System.Drawing.Color.White;
            this.IISDate.CheckPattern = null;
            this.IISDate.Description = "Дата открытия (закрытия) счета";
            this.IISDate.DontCheckEmpty = false;
            this.IISDate.ExternalXMLDateFormat = null;
            this.IISDate.ExternalXMLField = "ДатаИИС";
            this.IISDate.ExternalXMLWriteEmpty = false;
            this.IISDate.form = null;
            this.IISDate.IsDocHeader = false;
            this.IISDate.IsExternalXMLAttr = true;
            this.IISDate.Location = new System.Drawing.Point(407, 20);
            this.IISDate.Name = "IISDate";
            this.IISDate.Required = true;
            this.IISDate.Size = new System.Drawing.Size(156, 20);
            this.IISDate.TabIndex = 2;
            this.IISDate.TitleLabel = null;
            this.IISDate.ToolTipText = "Дата открытия (закрытия) счета";
            this.IISDate.XmlTagName = "IISDate";
            // 
            // contractNumber
            // 
            this.contractNumber.CheckPattern = null;
            this.contractNumber.Description = "Номер договора";
            this.contractNumber.DontCheckEmpty = false;
            this.contractNumber.ExternalXMLField = "НомДог";
            this.contractNumber.ExternalXMLWriteEmpty = false;
            this.contractNumber.form = null;
            this.contractNumber.IsDocHeader = false;
            this.contractNumber.IsExternalXMLAttr = true;
            this.contractNumber.LabelColor = System.Drawing.SystemColors.WindowText;
            this.contractNumber.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.contractNumber.LabelText = "Номер договора";
            this.contractNumber.Location = new System.Drawing.Point(7, 20);
            this.contractNumber.MaxTextLength = 20;
            this.contractNumber.Name = "contractNumber";
            this.contractNumber.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Above;
            this.contractNumber.ReadOnly = false;
            this.contractNumber.Required = true;
            this.contractNumber.Size = new System.Drawing.Size(215, 23);
            this.contractNumber.TabIndex = 0;
            this.contractNumber.ToolTipText = "Номер договора";
            this.contractNumber.TrimTextValue = false;
            this.contractNumber.XmlTagName = "contractNumber";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.CorrNum);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(794, 28);
            this.panel1.TabIndex = 0;
            // 
            // CorrNum
            // 
            this.CorrNum.CheckPattern = "^([\\-+]?\\d+)$";
            this.CorrNum.Description = "Номер корректировки";
            this.CorrNum.DontCheckEmpty = false;
            this.CorrNum.ExternalXMLField = "НомКорр";
            this.CorrNum.ExternalXMLWriteEmpty = false;
            this.CorrNum.form = null;
            this.CorrNum.IsDocHeader = false;
            this.CorrNum.IsExternalXMLAttr = true;
            this.CorrNum.LabelColor = System.Drawing.SystemColors.WindowText;
            this.CorrNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.CorrNum.LabelText = "Номер корректировки";
            this.CorrNum.Location = new System.Drawing.Point(2, 4);
            this.CorrNum.MaxTextLength = 3;
            this.CorrNum.Name = "CorrNum";
            this.CorrNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Above;
            this.CorrNum.ReadOnly = false;
            this.CorrNum.Required = true;
            this.CorrNum.Size = new System.Drawing.Size(220, 23);
            this.CorrNum.TabIndex = 0;
            this.CorrNum.ToolTipText = "Номер корректировки";
            this.CorrNum.TrimTextValue = false;
            this.CorrNum.XmlTagName = "CorrNum";
            // 
            // uc_1114605_501
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.SVIISGroupBox);
            this.ExternalXMLField = "";
            this.Name = "uc_1114605_501";
            this.Size = new System.Drawing.Size(800, 467);
            this.SVIISGroupBox.ResumeLayout(false);
            this.ownerGroupBox.ResumeLayout(false);
            this.udostoverenoeLicnosti.ResumeLayout(false);
            this.udostoverenoeLicnosti.PerformLayout();
            this.FIOGroupBox.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.IISGroupBox.ResumeLayout(false);
            this.IISGroupBox.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private Courier.NET.VisualComponents.CourierGroupBox SVIISGroupBox;
        private Courier.NET.VisualComponents.CourierGroupBox IISGroupBox;
        private Courier.NET.VisualComponents.CourierLabeledEdit contractNumber;
        private System.Windows.Forms.Panel panel1;
        private Courier.NET.VisualComponents.CourierLabeledEdit CorrNum;
        private Courier.NET.VisualComponents.CourierLabel courierLabel1;
        private Courier.NET.VisualComponents.CourierDatePicker IISDate;
        private Courier.NET.VisualComponents.CourierLabel courierLabel3;
        private Courier.NET.VisualComponents.CourierDatePicker contractDate;
        private Courier.NET.VisualComponents.CourierLabel courierLabel2;
        private Courier.NET.VisualComponents.CourierComboBox IISPriznak;
        private Courier.NET.VisualComponents.CourierGroupBox ownerGroupBox;
        private Courier.NET.VisualComponents.CourierGroupBox udostoverenoeLicnosti;
        private Courier.NET.VisualComponents.CourierGroupBox FIOGroupBox;
        private Courier.NET.VisualComponents.CourierLabeledEdit FIO_Name;
        private Courier.NET.VisualComponents.CourierLabeledEdit FIO_Surname;
        private System.Windows.Forms.Panel panel2;
        private Courier.NET.VisualComponents.CourierLabeledEdit FIO_SecondName;
        private Courier.NET.VisualComponents.CourierLabeledEdit innFl;
        private Courier.NET.VisualComponents.CourierLabeledEdit birthPlace;
        private Courier.NET.VisualComponents.CourierDatePicker birthDate;
        private Courier.NET.VisualComponents.CourierLabel courierLabel4;
        private Courier.NET.VisualComponents.CourierLabel courierLabel5;
        private Courier.NET.VisualComponents.ReferencePicker documentTypeCode;
        private Courier.NET.VisualComponents.CourierDatePicker udostovLichIssueDate;
        private Courier.NET.VisualComponents.CourierLabel courierLabel6;
        private Courier.NET.VisualComponents.CourierLabeledEdit udostoverenieLicnostiIssueOrgan;
        private Courier.NET.VisualComponents.CourierLabeledEdit serialNumberUdostLicn;
        private Address address1;
    }
}
