namespace CourierPluginCustomForms.uc
{
    partial class uc_1153006_501_SVED_ON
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
            this.svedON = new Courier.NET.VisualComponents.CourierGroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.oniType = new Courier.NET.VisualComponents.CourierComboBox();
            this.finishRightDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.label8 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.typeNomOni = new Courier.NET.VisualComponents.CourierComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.nomObjOni = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.regRightDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.otherDiscAddrOni = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.docReleaseOrgan = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.label6 = new System.Windows.Forms.Label();
            this.anotherDocRightName = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.rightDocType = new Courier.NET.VisualComponents.CourierComboBox();
            this.courierGroupBox2 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.AddrMNON = new Courier.NET.VisualComponents.CourierSubEdit();
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.docDescription = new Courier.NET.VisualComponents.CourierTextBox();
            this.courierLabel1 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierComboBox1 = new Courier.NET.VisualComponents.CourierComboBox();
            this.svedON.SuspendLayout();
            this.panel1.SuspendLayout();
            this.courierGroupBox2.SuspendLayout();
            this.courierGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // svedON
            // 
            this.svedON.Controls.Add(this.panel1);
            this.svedON.Controls.Add(this.courierGroupBox2);
            this.svedON.Controls.Add(this.courierGroupBox1);
            this.svedON.Description = null;
            this.svedON.Dock = System.Windows.Forms.DockStyle.Fill;
            this.svedON.ExternalXMLField = "";
            this.svedON.Location = new System.Drawing.Point(0, 0);
            this.svedON.Name = "svedON";
            this.svedON.Size = new System.Drawing.Size(837, 294);
            this.svedON.TabIndex = 1;
            this.svedON.TabStop = false;
            this.svedON.Text = "Сведения об объектах недвижимого имущества";
            this.svedON.ToolTipText = null;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.oniType);
            this.panel1.Controls.Add(this.finishRightDate);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.typeNomOni);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.nomObjOni);
            this.panel1.Controls.Add(this.regRightDate);
            this.panel1.Controls.Add(this.otherDiscAddrOni);
            this.panel1.Controls.Add(this.docReleaseOrgan);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.anotherDocRightName);
            this.panel1.Controls.Add(this.rightDocType);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(831, 166);
            this.panel1.TabIndex = 22;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(11, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Вид объекта";
            // 
            // oniType
            // 
            this.oniType.BackColor = System.Drawing.Color.White;
            this.oniType.CheckPattern = null;
            this.oniType.Description = "Вид объекта недвижимого имущества";
            this.oniType.DontCheckEmpty = false;
            this.oniType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.oniType.ExternalXMLField = "ВидОНИ";
            this.oniType.ExternalXMLWriteEmpty = false;
            this.oniType.form = null;
            this.oniType.FormattingEnabled = true;
            this.oniType.IsDocHeader = false;
            this.oniType.IsExternalXMLAttr = true;
            this.oniType.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7"});
            this.oniType.ItemTextFormat = null;
            this.oniType.Location = new System.Drawing.Point(89, 15);
            this.oniType.Name = "oniType";
            this.oniType.Reference = null;
            this.oniType.Required = true;
            this.oniType.Size = new System.Drawing.Size(36, 21);
            this.oniType.TabIndex = 1;
            this.oniType.ToolTipText = "Вид объекта недвижимого имущества";
            this.oniType.XmlTagName = "oniType_ВидОНИ";
            // 
            // finishRightDate
            // 
            this.finishRightDate.BackColor = System.Drawing.Color.AntiqueWhite;
            this.finishRightDate.CheckPattern = null;
            this.finishRightDate.Description = "Дата прекращения права";
            this.finishRightDate.DontCheckEmpty = false;
            this.finishRightDate.ExternalXMLField = "ДатаПрекрПрав";
            this.finishRightDate.ExternalXMLWriteEmpty = false;
            this.finishRightDate.form = null;
            this.finishRightDate.IsDocHeader = false;
            this.finishRightDate.IsExternalXMLAttr = true;
            this.finishRightDate.Location = new System.Drawing.Point(447, 138);
            this.finishRightDate.Name = "finishRightDate";
            this.finishRightDate.Required = false;
            this.finishRightDate.Size = new System.Drawing.Size(140, 20);
            this.finishRightDate.TabIndex = 13;
            this.finishRightDate.TitleLabel = this.label8;
            this.finishRightDate.ToolTipText = "Дата прекращения права";
            this.finishRightDate.XmlTagName = "finishRightDate_ДатаПрекрПрав";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(304, 141);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(138, 13);
            this.label8.TabIndex = 12;
            this.label8.Text = "Дата прекращения права";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(131, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(112, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Вид номера объекта";
            // 
            // typeNomOni
            // 
            this.typeNomOni.BackColor = System.Drawing.Color.AntiqueWhite;
            this.typeNomOni.CheckPattern = null;
            this.typeNomOni.Description = "Вид номера объекта недвижимого имущества";
            this.typeNomOni.DontCheckEmpty = false;
            this.typeNomOni.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.typeNomOni.ExternalXMLField = "ВидНомОНИ";
            this.typeNomOni.ExternalXMLWriteEmpty = false;
            this.typeNomOni.form = null;
            this.typeNomOni.FormattingEnabled = true;
            this.typeNomOni.IsDocHeader = false;
            this.typeNomOni.IsExternalXMLAttr = true;
            this.typeNomOni.Items.AddRange(new object[] {
            "1",
            "2",
            "3"});
            this.typeNomOni.ItemTextFormat = null;
            this.typeNomOni.Location = new System.Drawing.Point(250, 17);
            this.typeNomOni.Name = "typeNomOni";
            this.typeNomOni.Reference = null;
            this.typeNomOni.Required = false;
            this.typeNomOni.Size = new System.Drawing.Size(54, 21);
            this.typeNomOni.TabIndex = 3;
            this.typeNomOni.ToolTipText = "Вид номера объекта недвижимого имущества";
            this.typeNomOni.XmlTagName = "typeNomOni_ВидНомОНИ";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(16, 141);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(133, 13);
            this.label7.TabIndex = 11;
            this.label7.Text = "Дата регистрации права";
            // 
            // nomObjOni
            // 
            this.nomObjOni.CheckPattern = null;
            this.nomObjOni.Description = "Номер объекта недвижимого имущества";
            this.nomObjOni.DontCheckEmpty = false;
            this.nomObjOni.ExternalXMLField = "НомОНИ";
            this.nomObjOni.ExternalXMLWriteEmpty = false;
            this.nomObjOni.form = null;
            this.nomObjOni.IsDocHeader = false;
            this.nomObjOni.IsExternalXMLAttr = true;
            this.nomObjOni.LabelColor = System.Drawing.SystemColors.WindowText;
            this.nomObjOni.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.nomObjOni.LabelText = "Номер объекта";
            this.nomObjOni.Location = new System.Drawing.Point(310, 17);
            this.nomObjOni.MaxTextLength = 100;
            this.nomObjOni.Name = "nomObjOni";
            this.nomObjOni.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.nomObjOni.ReadOnly = false;
            this.nomObjOni.Required = false;
            this.nomObjOni.Size = new System.Drawing.Size(227, 21);
            this.nomObjOni.TabIndex = 4;
            this.nomObjOni.ToolTipText = "Номер объекта недвижимого имущества";
            this.nomObjOni.TrimTextValue = false;
            this.nomObjOni.XmlTagName = "nomObjOni";
            // 
            // regRightDate
            // 
            this.regRightDate.BackColor = System.Drawing.Color.White;
            this.regRightDate.CheckPattern = null;
            this.regRightDate.Description = "Дата регистрации (возникновения) права";
            this.regRightDate.DontCheckEmpty = false;
            this.regRightDate.ExternalXMLField = "ДатаРегПрав";
            this.regRightDate.ExternalXMLWriteEmpty = false;
            this.regRightDate.form = null;
            this.regRightDate.IsDocHeader = false;
            this.regRightDate.IsExternalXMLAttr = true;
            this.regRightDate.Location = new System.Drawing.Point(161, 138);
            this.regRightDate.Name = "regRightDate";
            this.regRightDate.Required = true;
            this.regRightDate.Size = new System.Drawing.Size(137, 20);
            this.regRightDate.TabIndex = 10;
            this.regRightDate.TitleLabel = this.label7;
            this.regRightDate.ToolTipText = "Дата регистрации (возникновения) права";
            this.regRightDate.XmlTagName = "regRightDate_ДатаРегПрав";
            // 
            // otherDiscAddrOni
            // 
            this.otherDiscAddrOni.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.otherDiscAddrOni.CheckPattern = null;
            this.otherDiscAddrOni.Description = "Иное описание местоположения объекта недвижимого имущества";
            this.otherDiscAddrOni.DontCheckEmpty = false;
            this.otherDiscAddrOni.ExternalXMLField = "АдрМНОН_Т";
            this.otherDiscAddrOni.ExternalXMLWriteEmpty = false;
            this.otherDiscAddrOni.form = null;
            this.otherDiscAddrOni.IsDocHeader = false;
            this.otherDiscAddrOni.IsExternalXMLAttr = true;
            this.otherDiscAddrOni.LabelColor = System.Drawing.SystemColors.WindowText;
            this.otherDiscAddrOni.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.otherDiscAddrOni.LabelText = "Иное описание местоположения";
            this.otherDiscAddrOni.Location = new System.Drawing.Point(3, 44);
            this.otherDiscAddrOni.MaxTextLength = 512;
            this.otherDiscAddrOni.Name = "otherDiscAddrOni";
            this.otherDiscAddrOni.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.otherDiscAddrOni.ReadOnly = false;
            this.otherDiscAddrOni.Required = false;
            this.otherDiscAddrOni.Size = new System.Drawing.Size(824, 24);
            this.otherDiscAddrOni.TabIndex = 5;
            this.otherDiscAddrOni.ToolTipText = "Иное описание местоположения объекта недвижимого имущества";
            this.otherDiscAddrOni.TrimTextValue = false;
            this.otherDiscAddrOni.XmlTagName = "otherDiscAddrOni";
            // 
            // docReleaseOrgan
            // 
            this.docReleaseOrgan.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.docReleaseOrgan.CheckPattern = null;
            this.docReleaseOrgan.Description = "Орган, выдавший документ";
            this.docReleaseOrgan.DontCheckEmpty = false;
            this.docReleaseOrgan.ExternalXMLField = "ВыдДок";
            this.docReleaseOrgan.ExternalXMLWriteEmpty = false;
            this.docReleaseOrgan.form = null;
            this.docReleaseOrgan.IsDocHeader = false;
            this.docReleaseOrgan.IsExternalXMLAttr = true;
            this.docReleaseOrgan.LabelColor = System.Drawing.SystemColors.WindowText;
            this.docReleaseOrgan.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.docReleaseOrgan.LabelText = "Орган, выдавший документ";
            this.docReleaseOrgan.Location = new System.Drawing.Point(3, 75);
            this.docReleaseOrgan.MaxTextLength = 255;
            this.docReleaseOrgan.Name = "docReleaseOrgan";
            this.docReleaseOrgan.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.docReleaseOrgan.ReadOnly = false;
            this.docReleaseOrgan.Required = false;
            this.docReleaseOrgan.Size = new System.Drawing.Size(824, 23);
            this.docReleaseOrgan.TabIndex = 9;
            this.docReleaseOrgan.ToolTipText = "Орган, выдавший документ";
            this.docReleaseOrgan.TrimTextValue = false;
            this.docReleaseOrgan.XmlTagName = "docReleaseOrgan";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(535, 20);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(214, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Вид правоустанавливающего документа";
            // 
            // anotherDocRightName
            // 
            this.anotherDocRightName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.anotherDocRightName.CheckPattern = null;
            this.anotherDocRightName.Description = "Наименование иного вида правоустанавливающего документа";
            this.anotherDocRightName.DontCheckEmpty = false;
            this.anotherDocRightName.ExternalXMLField = "НаимВидПравДок";
            this.anotherDocRightName.ExternalXMLWriteEmpty = false;
            this.anotherDocRightName.form = null;
            this.anotherDocRightName.IsDocHeader = false;
            this.anotherDocRightName.IsExternalXMLAttr = true;
            this.anotherDocRightName.LabelColor = System.Drawing.SystemColors.WindowText;
            this.anotherDocRightName.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.anotherDocRightName.LabelText = "Наим. иного вида правоуст. док.";
            this.anotherDocRightName.Location = new System.Drawing.Point(3, 104);
            this.anotherDocRightName.MaxTextLength = 50;
            this.anotherDocRightName.Name = "anotherDocRightName";
            this.anotherDocRightName.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.anotherDocRightName.ReadOnly = false;
            this.anotherDocRightName.Required = false;
            this.anotherDocRightName.Size = new System.Drawing.Size(824, 24);
            this.anotherDocRightName.TabIndex = 8;
            this.anotherDocRightName.ToolTipText = "Наименование иного вида правоустанавливающего документа";
            this.anotherDocRightName.TrimTextValue = false;
            this.anotherDocRightName.XmlTagName = "anotherDocRightName";
            // 
            // rightDocType
            // 
            this.rightDocType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rightDocType.BackColor = System.Drawing.Color.White;
            this.rightDocType.CheckPattern = null;
            this.rightDocType.Description = "Вид правоустанавливающего (правоудостоверяющего) документа";
            this.rightDocType.DontCheckEmpty = false;
            this.rightDocType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rightDocType.ExternalXMLField = "ВидПравДок";
            this.rightDocType.ExternalXMLWriteEmpty = false;
            this.rightDocType.form = null;
            this.rightDocType.FormattingEnabled = true;
            this.rightDocType.IsDocHeader = false;
            this.rightDocType.IsExternalXMLAttr = true;
            this.rightDocType.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5"});
            this.rightDocType.ItemTextFormat = null;
            this.rightDocType.Location = new System.Drawing.Point(753, 17);
            this.rightDocType.Name = "rightDocType";
            this.rightDocType.Reference = null;
            this.rightDocType.Required = true;
            this.rightDocType.Size = new System.Drawing.Size(67, 21);
            this.rightDocType.TabIndex = 7;
            this.rightDocType.ToolTipText = "Вид правоустанавливающего (правоудостоверяющего) документа";
            this.rightDocType.XmlTagName = "rightDocType_ВидПравДок";
            // 
            // courierGroupBox2
            // 
            this.courierGroupBox2.Controls.Add(this.AddrMNON);
            this.courierGroupBox2.Description = null;
            this.courierGroupBox2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.courierGroupBox2.ExternalXMLField = "АдрМНОН";
            this.courierGroupBox2.Location = new System.Drawing.Point(3, 182);
            this.courierGroupBox2.Name = "courierGroupBox2";
            this.courierGroupBox2.Size = new System.Drawing.Size(831, 60);
            this.courierGroupBox2.TabIndex = 21;
            this.courierGroupBox2.TabStop = false;
            this.courierGroupBox2.Text = "Адрес места нахождения объекта недвижимого имущества";
            this.courierGroupBox2.ToolTipText = null;
            // 
            // AddrMNON
            // 
            this.AddrMNON.CheckPattern = null;
            this.AddrMNON.Description = null;
            this.AddrMNON.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AddrMNON.DontCheckEmpty = false;
            this.AddrMNON.ExternalXMLField = "";
            this.AddrMNON.ExternalXMLWriteEmpty = false;
            this.AddrMNON.form = null;
            this.AddrMNON.InfoLabelTemplate = new string[] {
        "{$Index}, {$RegionCode}, {$District} {$DistrictType} ,{$City}, {$Locality} {$LocalityType},   {$Street} {$StreetType}, {$House} {$Corp} {$Apartment}"};
            this.AddrMNON.IsDocHeader = false;
            this.AddrMNON.IsExternalXMLAttr = false;
            this.AddrMNON.Location = new System.Drawing.Point(3, 16);
            this.AddrMNON.Name = "AddrMNON";
            this.AddrMNON.Required = false;
            this.AddrMNON.Size = new System.Drawing.Size(825, 41);
            this.AddrMNON.SubEditForm = "Address";
            this.AddrMNON.TabIndex = 0;
            this.AddrMNON.ToolTipText = null;
            this.AddrMNON.XmlTagName = "CourierSubEdit_АдрМНОН";
            this.AddrMNON.GenerateExternalXml += new Courier.NET.VisualComponents.CourierSubEdit.GenerateXMLEventHandler(this.AddrMNON_GenerateExternalXml);
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.docDescription);
            this.courierGroupBox1.Controls.Add(this.courierLabel1);
            this.courierGroupBox1.Controls.Add(this.courierComboBox1);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.courierGroupBox1.ExternalXMLField = null;
            this.courierGroupBox1.Location = new System.Drawing.Point(3, 242);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(831, 49);
            this.courierGroupBox1.TabIndex = 23;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "courierGroupBox1";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // docDescription
            // 
            this.docDescription.BackColor = System.Drawing.Color.White;
            this.docDescription.CheckPattern = null;
            this.docDescription.DefaultProperty = null;
            this.docDescription.Description = null;
            this.docDescription.DontCheckEmpty = false;
            this.docDescription.ExternalXMLField = null;
            this.docDescription.ExternalXMLWriteEmpty = false;
            this.docDescription.ForeColor = System.Drawing.Color.Black;
            this.docDescription.form = null;
            this.docDescription.IsDocHeader = false;
            this.docDescription.IsExternalXMLAttr = true;
            this.docDescription.Location = new System.Drawing.Point(440, 20);
            this.docDescription.MaxLength = 150;
            this.docDescription.Name = "docDescription";
            this.docDescription.Required = true;
            this.docDescription.Size = new System.Drawing.Size(380, 20);
            this.docDescription.TabIndex = 2;
            this.docDescription.ToolTipText = null;
            this.docDescription.TrimTextValue = false;
            this.docDescription.XmlTagName = "docDescription_";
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
            this.courierLabel1.Location = new System.Drawing.Point(11, 22);
            this.courierLabel1.Name = "courierLabel1";
            this.courierLabel1.Required = false;
            this.courierLabel1.Size = new System.Drawing.Size(83, 13);
            this.courierLabel1.TabIndex = 1;
            this.courierLabel1.Text = "Вид документа";
            this.courierLabel1.ToolTipText = null;
            this.courierLabel1.TrimTextValue = false;
            this.courierLabel1.XmlTagName = "courierLabel1_";
            // 
            // courierComboBox1
            // 
            this.courierComboBox1.BackColor = System.Drawing.Color.White;
            this.courierComboBox1.CheckPattern = null;
            this.courierComboBox1.Description = null;
            this.courierComboBox1.DontCheckEmpty = false;
            this.courierComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.courierComboBox1.ExternalXMLField = null;
            this.courierComboBox1.ExternalXMLWriteEmpty = false;
            this.courierComboBox1.form = null;
            this.courierComboBox1.FormattingEnabled = true;
            this.courierComboBox1.IsDocHeader = false;
            this.courierComboBox1.IsExternalXMLAttr = false;
            this.courierComboBox1.Items.AddRange(new object[] {
            "Свидетельство о государственной регистрации права",
            "Свидетельство о праве собственности",
            "Свидетельство о праве на наследство",
            "Акт органа местного самоуправления",
            "Правоустанавливающий документ иного вида"});
            this.courierComboBox1.ItemTextFormat = null;
            this.courierComboBox1.Location = new System.Drawing.Point(100, 19);
            this.courierComboBox1.Name = "courierComboBox1";
            this.courierComboBox1.Reference = null;
            this.courierComboBox1.Required = true;
            this.courierComboBox1.Size = new System.Drawing.Size(306, 21);
            this.courierComboBox1.TabIndex = 0;
            this.courierComboBox1.ToolTipText = null;
            this.courierComboBox1.XmlTagName = "courierComboBox1_";
            this.courierComboBox1.SelectedIndexChanged += new System.EventHandler(this.courierComboBox1_SelectedIndexChanged);
            // 
            // uc_1153006_501_SVED_ON
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.svedON);
            this.ExternalXMLField = "СведОН";
            this.Name = "uc_1153006_501_SVED_ON";
            this.Size = new System.Drawing.Size(837, 294);
            this.svedON.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.courierGroupBox2.ResumeLayout(false);
            this.courierGroupBox1.ResumeLayout(false);
            this.courierGroupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private Courier.NET.VisualComponents.CourierGroupBox svedON;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label4;
        private Courier.NET.VisualComponents.CourierComboBox oniType;
        private Courier.NET.VisualComponents.CourierDatePicker finishRightDate;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label5;
        private Courier.NET.VisualComponents.CourierComboBox typeNomOni;
        private System.Windows.Forms.Label label7;
        private Courier.NET.VisualComponents.CourierLabeledEdit nomObjOni;
        private Courier.NET.VisualComponents.CourierDatePicker regRightDate;
        private Courier.NET.VisualComponents.CourierLabeledEdit otherDiscAddrOni;
        private Courier.NET.VisualComponents.CourierLabeledEdit docReleaseOrgan;
        private System.Windows.Forms.Label label6;
        private Courier.NET.VisualComponents.CourierLabeledEdit anotherDocRightName;
        private Courier.NET.VisualComponents.CourierComboBox rightDocType;
        private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox2;
        private Courier.NET.VisualComponents.CourierSubEdit AddrMNON;
        private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox1;
        private Courier.NET.VisualComponents.CourierTextBox docDescription;
        private Courier.NET.VisualComponents.CourierLabel courierLabel1;
        private Courier.NET.VisualComponents.CourierComboBox courierComboBox1;
    }
}
