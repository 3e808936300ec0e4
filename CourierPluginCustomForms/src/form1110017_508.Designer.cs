using System.Windows.Forms;
using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms
{
    /// <summary>
    /// Designer part of the 5.08 customs application (its fields are declared in form1110017_508.cs), written from the
    /// fields, handlers and XML names its code uses, laid out as the 5.07 form's designer (form1110017_507.cs) lays out
    /// the same fields; the taxpayer block (tab "Сведения о налогоплательщике", СвНП) as Form1114308_502's.
    /// </summary>
    public partial class form1110017_508
    {
        private void InitializeComponent()
        {
            this.tabControlMainDocBackground = new Courier.NET.VisualComponents.CourierTabControl();
            this.tabPage9 = new System.Windows.Forms.TabPage();
            this.courierCheckBox2 = new Courier.NET.VisualComponents.CourierCheckBox();
            this.courierGroupBox8 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.NPFLGroupBox = new Courier.NET.VisualComponents.CourierGroupBox();
            this.referenceFillerBtn3 = new Courier.NET.VisualComponents.ReferenceFillerBtn();
            this.courierGroupBox9 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.MiddleNameFLEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.FirstNameFLEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.LastNameFLEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.INNFLEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.NPULGroupBox = new Courier.NET.VisualComponents.CourierGroupBox();
            this.referenceFillerBtn1 = new Courier.NET.VisualComponents.ReferenceFillerBtn();
            this.courierLabeledEditINNUL = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditNameOrg = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditKPPUL = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.NPFLCheckBox = new Courier.NET.VisualComponents.CourierCheckBox();
            this.courierCheckBox1 = new Courier.NET.VisualComponents.CourierCheckBox();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.courierGroupBoxSvedZ = new Courier.NET.VisualComponents.CourierGroupBox();
            this.tabControl1 = new Courier.NET.VisualComponents.CourierTabControl();
            this.tabPage8 = new System.Windows.Forms.TabPage();
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierGroupBox2 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierLabeledEditcontraktNumber1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierDatePickerContrackDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel2 = new Courier.NET.VisualComponents.CourierLabel();
            this.uc1110017_Specification3 = new CourierPluginCustomForms.uc.uc1110017_Specification();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.courierLabel6 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabeledEditByerCountryCode1 = new Courier.NET.VisualComponents.ReferencePicker();
            this.courierLabeledEditinnByer1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditByerName1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditbyerAddress1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.courierFLCheckBox = new Courier.NET.VisualComponents.CourierCheckBox();
            this.courierLabel5 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabeledEditSellerCountryCode = new Courier.NET.VisualComponents.ReferencePicker();
            this.courierLabeledEditinnSeller1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditsellerFullName1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditsellerAddress = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.courierGroupBox3 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierGroupBox4 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.uc1110017_Specification4 = new CourierPluginCustomForms.uc.uc1110017_Specification();
            this.courierLabeledEdit2 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierDatePickerContract2 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel3 = new Courier.NET.VisualComponents.CourierLabel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.courierLabeledEditorgName1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabel7 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabeledEditinnOgr1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditorgCountryCode1 = new Courier.NET.VisualComponents.ReferencePicker();
            this.courierLabeledEditorgAddress1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.panel3 = new System.Windows.Forms.Panel();
            this.checkBox1_fillPartsvContr = new Courier.NET.VisualComponents.CourierCheckBox();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.courierCloneTabControl1 = new Courier.NET.VisualComponents.CourierCloneTabControl();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.uc_1110017_508_svTovar1 = new CourierPluginCustomForms.uc.uc_1110017_506_svTovar();
            this.courierMultitabControls1 = new Courier.NET.VisualComponents.CourierMultitabControls();
            this.tabPage7 = new System.Windows.Forms.TabPage();
            this.courierGroupBox5 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierGroupBox6 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.uc1110017_Specification5 = new CourierPluginCustomForms.uc.uc1110017_Specification();
            this.courierLabeledEdit3 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierDatePicker1 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel4 = new Courier.NET.VisualComponents.CourierLabel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.courierLabeledEditBuerType = new Courier.NET.VisualComponents.CourierComboBox();
            this.courierLabel12 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabel9 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabeledEditbyerCountryCode3 = new Courier.NET.VisualComponents.ReferencePicker();
            this.courierLabeledEditinnByer3 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditbyerName3 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditbyerAddress3 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.courierLabel11 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabeledEditSellertType = new Courier.NET.VisualComponents.CourierComboBox();
            this.courierLabel8 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabeledEditsellerCountryCode3 = new Courier.NET.VisualComponents.ReferencePicker();
            this.courierLabeledEditinnSeller3 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.sellerFullName2 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditsellerAddress3 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.activateSvedContr3CheckBox = new Courier.NET.VisualComponents.CourierCheckBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.courierLabeledEdit_pointNum = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierDatePickerPointDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.courierLabel10 = new Courier.NET.VisualComponents.CourierLabel();
            this.pvdoc = new Courier.NET.VisualComponents.CourierValueComboBox();
            this.courierCBpriznakSirya = new Courier.NET.VisualComponents.CourierCheckBox();
            this.courierCBPriznakLizing = new Courier.NET.VisualComponents.CourierCheckBox();
            this.courierLabeledEditsummNDSSvedZ = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditAkchizBase = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditsummAkchiz = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.ndsBaseSvedZ = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditDocNumNp = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabel1 = new Courier.NET.VisualComponents.CourierLabel();
            this.docDateDP = new Courier.NET.VisualComponents.CourierDatePicker();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.courierCloneTabControl3 = new Courier.NET.VisualComponents.CourierCloneTabControl();
            this.tabPage10 = new System.Windows.Forms.TabPage();
            this.uc_1110017_508_sv_contr_pr1 = new CourierPluginCustomForms.uc.uc_1110017_508_sv_contr_pr();
            this.courierMultitabControls3 = new Courier.NET.VisualComponents.CourierMultitabControls();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.courierGroupBox7 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.yearOfPriceIncreasing = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.monthOfPriceIncreasingAdditional = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.pointDateAdditional = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel13 = new Courier.NET.VisualComponents.CourierLabel();
            this.numberOfPointAdditional = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.ifAccountantSignNeed = new Courier.NET.VisualComponents.CourierCheckBox();
            this.groupBox1.SuspendLayout();
            this.documentPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabControlMainDocBackground.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.courierGroupBoxSvedZ.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage8.SuspendLayout();
            this.courierGroupBox1.SuspendLayout();
            this.courierGroupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.courierGroupBox3.SuspendLayout();
            this.courierGroupBox4.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.courierCloneTabControl1.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.tabPage7.SuspendLayout();
            this.courierGroupBox5.SuspendLayout();
            this.courierGroupBox6.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.courierCloneTabControl3.SuspendLayout();
            this.tabPage10.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.courierGroupBox7.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(494, 22);
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.Color.Black;
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Black;
            // 
            // label22
            // 
            this.label22.ForeColor = System.Drawing.Color.Black;
            this.label22.Location = new System.Drawing.Point(498, 49);
            // 
            // kppTextBox
            // 
            this.kppTextBox.ForeColor = System.Drawing.Color.Black;
            this.kppTextBox.Location = new System.Drawing.Point(533, 19);
            // 
            // signerComboBox
            // 
            this.signerComboBox.ForeColor = System.Drawing.Color.Black;
            this.signerComboBox.Size = new System.Drawing.Size(415, 21);
            // 
            // npComboBox
            // 
            this.npComboBox.ForeColor = System.Drawing.Color.Black;
            this.npComboBox.SelectedIndexChanged += new System.EventHandler(this.npComboBox_SelectedIndexChanged);
            this.npComboBox.Size = new System.Drawing.Size(386, 21);
            // 
            // taxAgency
            // 
            this.taxAgency.Description = "Код налогового органа получателя";
            this.taxAgency.ForeColor = System.Drawing.Color.Black;
            this.taxAgency.Location = new System.Drawing.Point(533, 41);
            this.taxAgency.ToolTipText = "Код по классификатору СОНО";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ifAccountantSignNeed);
            this.groupBox1.ForeColor = System.Drawing.Color.Black;
            this.groupBox1.Location = new System.Drawing.Point(0, 62);
            this.groupBox1.Size = new System.Drawing.Size(973, 76);
            this.groupBox1.Controls.SetChildIndex(this.npComboBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.signerComboBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.label1, 0);
            this.groupBox1.Controls.SetChildIndex(this.label2, 0);
            this.groupBox1.Controls.SetChildIndex(this.kppTextBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.label3, 0);
            this.groupBox1.Controls.SetChildIndex(this.label22, 0);
            this.groupBox1.Controls.SetChildIndex(this.taxAgency, 0);
            this.groupBox1.Controls.SetChildIndex(this.EditNPButton, 0);
            this.groupBox1.Controls.SetChildIndex(this.ifAccountantSignNeed, 0);
            // 
            // documentPanel
            // 
            this.documentPanel.AutoSize = true;
            this.documentPanel.Controls.Add(this.tabControlMainDocBackground);
            this.documentPanel.ForeColor = System.Drawing.Color.Black;
            this.documentPanel.Location = new System.Drawing.Point(0, 138);
            this.documentPanel.Size = new System.Drawing.Size(973, 713);
            // 
            // EditNPButton
            // 
            this.EditNPButton.ForeColor = System.Drawing.Color.Black;
            this.EditNPButton.Location = new System.Drawing.Point(469, 19);
            // 
            // panel1
            // 
            this.panel1.ForeColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(0, 851);
            this.panel1.Size = new System.Drawing.Size(973, 47);
            // 
            // F12HintLabel
            // 
            this.F12HintLabel.ForeColor = System.Drawing.Color.FloralWhite;
            // 
            // tabControlMainDocBackground
            // 
            this.tabControlMainDocBackground.Controls.Add(this.tabPage1);
            this.tabControlMainDocBackground.Controls.Add(this.tabPage3);
            this.tabControlMainDocBackground.Controls.Add(this.tabPage2);
            this.tabControlMainDocBackground.Controls.Add(this.tabPage9);
            this.tabControlMainDocBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlMainDocBackground.Location = new System.Drawing.Point(3, 16);
            this.tabControlMainDocBackground.Name = "tabControlMainDocBackground";
            this.tabControlMainDocBackground.SelectedIndex = 0;
            this.tabControlMainDocBackground.Size = new System.Drawing.Size(967, 694);
            this.tabControlMainDocBackground.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.courierGroupBoxSvedZ);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(959, 668);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Сведения заявления";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // courierGroupBoxSvedZ
            // 
            this.courierGroupBoxSvedZ.Controls.Add(this.tabControl1);
            this.courierGroupBoxSvedZ.Controls.Add(this.groupBox6);
            this.courierGroupBoxSvedZ.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBoxSvedZ.ExternalXMLField = "СвЗвл";
            this.courierGroupBoxSvedZ.Location = new System.Drawing.Point(3, 3);
            this.courierGroupBoxSvedZ.Name = "courierGroupBoxSvedZ";
            this.courierGroupBoxSvedZ.Size = new System.Drawing.Size(953, 662);
            this.courierGroupBoxSvedZ.TabIndex = 0;
            this.courierGroupBoxSvedZ.TabStop = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage8);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Controls.Add(this.tabPage7);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(3, 125);
            this.tabControl1.MinimumSize = new System.Drawing.Size(810, 200);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(947, 534);
            this.tabControl1.TabIndex = 11;
            // 
            // tabPage8
            // 
            this.tabPage8.AutoScroll = true;
            this.tabPage8.AutoScrollMinSize = new System.Drawing.Size(0, 500);
            this.tabPage8.Controls.Add(this.courierGroupBox1);
            this.tabPage8.Location = new System.Drawing.Point(4, 22);
            this.tabPage8.Name = "tabPage8";
            this.tabPage8.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage8.Size = new System.Drawing.Size(939, 508);
            this.tabPage8.TabIndex = 3;
            this.tabPage8.Text = "Сведения о договоре (контракте) Раздел 1";
            this.tabPage8.UseVisualStyleBackColor = true;
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.courierGroupBox2);
            this.courierGroupBox1.Controls.Add(this.groupBox3);
            this.courierGroupBox1.Controls.Add(this.groupBox2);
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "СвКонтракт1";
            this.courierGroupBox1.Location = new System.Drawing.Point(3, 3);
            this.courierGroupBox1.MinimumSize = new System.Drawing.Size(796, 300);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(933, 502);
            this.courierGroupBox1.TabIndex = 9;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Сведения о договоре (контракте)";
            // 
            // courierGroupBox2
            // 
            this.courierGroupBox2.Controls.Add(this.courierLabeledEditcontraktNumber1);
            this.courierGroupBox2.Controls.Add(this.courierDatePickerContrackDate);
            this.courierGroupBox2.Controls.Add(this.courierLabel2);
            this.courierGroupBox2.Controls.Add(this.uc1110017_Specification3);
            this.courierGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox2.ExternalXMLField = "СвКонтр1";
            this.courierGroupBox2.Location = new System.Drawing.Point(3, 180);
            this.courierGroupBox2.Name = "courierGroupBox2";
            this.courierGroupBox2.Size = new System.Drawing.Size(927, 319);
            this.courierGroupBox2.TabIndex = 10;
            this.courierGroupBox2.TabStop = false;
            this.courierGroupBox2.Text = "Сведения о контракте";
            // 
            // courierLabeledEditcontraktNumber1
            // 
            this.courierLabeledEditcontraktNumber1.Description = "Номер контракта";
            this.courierLabeledEditcontraktNumber1.ExternalXMLField = "НомКонтр";
            this.courierLabeledEditcontraktNumber1.IsExternalXMLAttr = true;
            this.courierLabeledEditcontraktNumber1.LabelText = "Номер контракта";
            this.courierLabeledEditcontraktNumber1.Location = new System.Drawing.Point(9, 57);
            this.courierLabeledEditcontraktNumber1.MaxTextLength = 50;
            this.courierLabeledEditcontraktNumber1.Name = "courierLabeledEditcontraktNumber1";
            this.courierLabeledEditcontraktNumber1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditcontraktNumber1.Required = true;
            this.courierLabeledEditcontraktNumber1.Size = new System.Drawing.Size(252, 20);
            this.courierLabeledEditcontraktNumber1.TabIndex = 2;
            this.courierLabeledEditcontraktNumber1.TrimTextValue = true;
            this.courierLabeledEditcontraktNumber1.XmlTagName = "contraktNumber1";
            // 
            // courierDatePickerContrackDate
            // 
            this.courierDatePickerContrackDate.BackColor = System.Drawing.Color.White;
            this.courierDatePickerContrackDate.Description = "Дата контракта";
            this.courierDatePickerContrackDate.ExternalXMLField = "ДатаКонтр";
            this.courierDatePickerContrackDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.courierDatePickerContrackDate.IsExternalXMLAttr = true;
            this.courierDatePickerContrackDate.Location = new System.Drawing.Point(105, 25);
            this.courierDatePickerContrackDate.Name = "courierDatePickerContrackDate";
            this.courierDatePickerContrackDate.Required = true;
            this.courierDatePickerContrackDate.Size = new System.Drawing.Size(150, 20);
            this.courierDatePickerContrackDate.TabIndex = 1;
            this.courierDatePickerContrackDate.ToolTipText = "Значение д.б. меньше или равно даты заявления, указанной НП";
            this.courierDatePickerContrackDate.XmlTagName = "courierDatePickerContrackDate1";
            this.courierDatePickerContrackDate.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierDatePickerContrackDate_CustomCheck);
            // 
            // courierLabel2
            // 
            this.courierLabel2.AutoSize = true;
            this.courierLabel2.IsExternalXMLAttr = false;
            this.courierLabel2.Location = new System.Drawing.Point(6, 25);
            this.courierLabel2.Name = "courierLabel2";
            this.courierLabel2.Required = false;
            this.courierLabel2.Size = new System.Drawing.Size(88, 13);
            this.courierLabel2.TabIndex = 0;
            this.courierLabel2.Text = "Дата контракта";
            this.courierLabel2.TrimTextValue = false;
            this.courierLabel2.XmlTagName = "courierLabel2_";
            // 
            // uc1110017_Specification3
            // 
            this.uc1110017_Specification3.AutoScroll = true;
            this.uc1110017_Specification3.AutoScrollMinSize = new System.Drawing.Size(0, 200);
            this.uc1110017_Specification3.Dock = System.Windows.Forms.DockStyle.Right;
            this.uc1110017_Specification3.GridInnerXmlTagName = "СвСпециф1";
            this.uc1110017_Specification3.Location = new System.Drawing.Point(296, 16);
            this.uc1110017_Specification3.Name = "uc1110017_Specification3";
            this.uc1110017_Specification3.Size = new System.Drawing.Size(628, 300);
            this.uc1110017_Specification3.TabIndex = 7;
            this.uc1110017_Specification3.CellValidating += new CourierPluginCustomForms.uc.CellValidatingEventHandler(this.uc1110017_Specification3_CellValidating);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.courierLabel6);
            this.groupBox3.Controls.Add(this.courierLabeledEditByerCountryCode1);
            this.groupBox3.Controls.Add(this.courierLabeledEditinnByer1);
            this.groupBox3.Controls.Add(this.courierLabeledEditByerName1);
            this.groupBox3.Controls.Add(this.courierLabeledEditbyerAddress1);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox3.Location = new System.Drawing.Point(3, 97);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(927, 83);
            this.groupBox3.TabIndex = 9;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Данные покупателя";
            // 
            // courierLabel6
            // 
            this.courierLabel6.AutoSize = true;
            this.courierLabel6.IsExternalXMLAttr = false;
            this.courierLabel6.Location = new System.Drawing.Point(475, 19);
            this.courierLabel6.Name = "courierLabel6";
            this.courierLabel6.Required = false;
            this.courierLabel6.Size = new System.Drawing.Size(66, 13);
            this.courierLabel6.TabIndex = 12;
            this.courierLabel6.Text = "Код страны";
            this.courierLabel6.TrimTextValue = false;
            this.courierLabel6.XmlTagName = "courierLabel6_";
            // 
            // courierLabeledEditByerCountryCode1
            // 
            this.courierLabeledEditByerCountryCode1.AllowCustomValue = false;
            this.courierLabeledEditByerCountryCode1.CheckPattern = "^(398|643)$";
            this.courierLabeledEditByerCountryCode1.Description = "Код страны покупателя";
            this.courierLabeledEditByerCountryCode1.ExternalXMLField = "КодСтранПокР1";
            this.courierLabeledEditByerCountryCode1.IsExternalXMLAttr = true;
            this.courierLabeledEditByerCountryCode1.Location = new System.Drawing.Point(547, 16);
            this.courierLabeledEditByerCountryCode1.Name = "courierLabeledEditByerCountryCode1";
            this.courierLabeledEditByerCountryCode1.ReferenceCategory = "Гражданство";
            this.courierLabeledEditByerCountryCode1.Required = true;
            this.courierLabeledEditByerCountryCode1.Size = new System.Drawing.Size(130, 26);
            this.courierLabeledEditByerCountryCode1.TabIndex = 11;
            this.courierLabeledEditByerCountryCode1.ToolTipText = "Раздел 1 стр. 04\r\nКод по классификатору ОКСМ.\r\nРавен 398 при нахождении на Байконуре";
            this.courierLabeledEditByerCountryCode1.UseKeyAsValueText = true;
            this.courierLabeledEditByerCountryCode1.XmlTagName = "byerCountryCode1";
            this.courierLabeledEditByerCountryCode1.TextChanged += new System.EventHandler(this.courierLabeledEditByerCountryCode1_TextChanged);
            // 
            // courierLabeledEditinnByer1
            // 
            this.courierLabeledEditinnByer1.CheckPattern = "";
            this.courierLabeledEditinnByer1.Description = "ИНН покупателя";
            this.courierLabeledEditinnByer1.ExternalXMLField = "ИдНомПокР1";
            this.courierLabeledEditinnByer1.IsExternalXMLAttr = true;
            this.courierLabeledEditinnByer1.LabelText = "ИНН";
            this.courierLabeledEditinnByer1.Location = new System.Drawing.Point(9, 48);
            this.courierLabeledEditinnByer1.MaxTextLength = 50;
            this.courierLabeledEditinnByer1.Name = "courierLabeledEditinnByer1";
            this.courierLabeledEditinnByer1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditinnByer1.Required = true;
            this.courierLabeledEditinnByer1.Size = new System.Drawing.Size(249, 23);
            this.courierLabeledEditinnByer1.TabIndex = 8;
            this.courierLabeledEditinnByer1.ToolTipText = "Раздел 1 стр. 02";
            this.courierLabeledEditinnByer1.TrimTextValue = true;
            this.courierLabeledEditinnByer1.XmlTagName = "innByer1";
            this.courierLabeledEditinnByer1.TextChanged += new System.EventHandler(this.courierLabeledEditinnByer1_TextChanged);
            // 
            // courierLabeledEditByerName1
            // 
            this.courierLabeledEditByerName1.Description = "Полное наименование (ФИО) покупателя";
            this.courierLabeledEditByerName1.ExternalXMLField = "НаимПокР1";
            this.courierLabeledEditByerName1.IsExternalXMLAttr = true;
            this.courierLabeledEditByerName1.LabelText = "Наименование";
            this.courierLabeledEditByerName1.Location = new System.Drawing.Point(6, 19);
            this.courierLabeledEditByerName1.MaxTextLength = 400;
            this.courierLabeledEditByerName1.Name = "courierLabeledEditByerName1";
            this.courierLabeledEditByerName1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditByerName1.Required = true;
            this.courierLabeledEditByerName1.Size = new System.Drawing.Size(252, 23);
            this.courierLabeledEditByerName1.TabIndex = 2;
            this.courierLabeledEditByerName1.ToolTipText = "Раздел 1 стр. 02";
            this.courierLabeledEditByerName1.TrimTextValue = true;
            this.courierLabeledEditByerName1.XmlTagName = "byerName1";
            // 
            // courierLabeledEditbyerAddress1
            // 
            this.courierLabeledEditbyerAddress1.Description = "Адрес местонахождения (жительства) покупателя";
            this.courierLabeledEditbyerAddress1.ExternalXMLField = "АдресПокР1";
            this.courierLabeledEditbyerAddress1.IsExternalXMLAttr = true;
            this.courierLabeledEditbyerAddress1.LabelText = "Адрес";
            this.courierLabeledEditbyerAddress1.Location = new System.Drawing.Point(261, 19);
            this.courierLabeledEditbyerAddress1.MaxTextLength = 200;
            this.courierLabeledEditbyerAddress1.Name = "courierLabeledEditbyerAddress1";
            this.courierLabeledEditbyerAddress1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditbyerAddress1.Required = true;
            this.courierLabeledEditbyerAddress1.Size = new System.Drawing.Size(188, 23);
            this.courierLabeledEditbyerAddress1.TabIndex = 5;
            this.courierLabeledEditbyerAddress1.ToolTipText = "Адрес местонахождения (жительства) покупателя Раздел 1 стр. 04";
            this.courierLabeledEditbyerAddress1.TrimTextValue = true;
            this.courierLabeledEditbyerAddress1.XmlTagName = "byerAddress1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.courierFLCheckBox);
            this.groupBox2.Controls.Add(this.courierLabel5);
            this.groupBox2.Controls.Add(this.courierLabeledEditSellerCountryCode);
            this.groupBox2.Controls.Add(this.courierLabeledEditinnSeller1);
            this.groupBox2.Controls.Add(this.courierLabeledEditsellerFullName1);
            this.groupBox2.Controls.Add(this.courierLabeledEditsellerAddress);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(3, 16);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(927, 81);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Данные продавца";
            // 
            // courierFLCheckBox
            // 
            this.courierFLCheckBox.AutoSize = true;
            this.courierFLCheckBox.Description = "Признак продавца – физического лица (не индивидуального предпринимателя)";
            this.courierFLCheckBox.ExternalXMLField = "ПрПродФЛ";
            this.courierFLCheckBox.IsExternalXMLAttr = true;
            this.courierFLCheckBox.Location = new System.Drawing.Point(651, 53);
            this.courierFLCheckBox.Name = "courierFLCheckBox";
            this.courierFLCheckBox.Required = false;
            this.courierFLCheckBox.Size = new System.Drawing.Size(117, 17);
            this.courierFLCheckBox.TabIndex = 12;
            this.courierFLCheckBox.Text = "Физическое лицо";
            this.courierFLCheckBox.ToolTipText = "Указывается в случае заключения договора о приобретении товара у физического лица, не являющегося индивидуальным предпринимателем";
            this.courierFLCheckBox.UseVisualStyleBackColor = true;
            this.courierFLCheckBox.XmlTagName = "isProdUl";
            this.courierFLCheckBox.GenerateExternalXml += new Courier.NET.VisualComponents.CourierCheckBox.GenerateXMLEventHandler(this.courierCheckBox1_GenerateExternalXml);
            this.courierFLCheckBox.CheckedChanged += new System.EventHandler(this.courierFLCheckBox_CheckedChanged);
            // 
            // courierLabel5
            // 
            this.courierLabel5.AutoSize = true;
            this.courierLabel5.IsExternalXMLAttr = false;
            this.courierLabel5.Location = new System.Drawing.Point(475, 19);
            this.courierLabel5.Name = "courierLabel5";
            this.courierLabel5.Required = false;
            this.courierLabel5.Size = new System.Drawing.Size(66, 13);
            this.courierLabel5.TabIndex = 10;
            this.courierLabel5.Text = "Код страны";
            this.courierLabel5.TrimTextValue = false;
            this.courierLabel5.XmlTagName = "courierLabel5_";
            // 
            // courierLabeledEditSellerCountryCode
            // 
            this.courierLabeledEditSellerCountryCode.AllowCustomValue = false;
            this.courierLabeledEditSellerCountryCode.CheckPattern = "";
            this.courierLabeledEditSellerCountryCode.Description = "Код страны продавца";
            this.courierLabeledEditSellerCountryCode.ExternalXMLField = "КодСтранПродР1";
            this.courierLabeledEditSellerCountryCode.IsExternalXMLAttr = true;
            this.courierLabeledEditSellerCountryCode.Location = new System.Drawing.Point(547, 17);
            this.courierLabeledEditSellerCountryCode.Name = "courierLabeledEditSellerCountryCode";
            this.courierLabeledEditSellerCountryCode.ReferenceCategory = "Гражданство";
            this.courierLabeledEditSellerCountryCode.Required = true;
            this.courierLabeledEditSellerCountryCode.Size = new System.Drawing.Size(130, 26);
            this.courierLabeledEditSellerCountryCode.TabIndex = 9;
            this.courierLabeledEditSellerCountryCode.ToolTipText = "Раздел 1 стр. 03\r\nКод по классификатору ОКСМ.\r\nРавен 398 при нахождении на Байкон" +
                "уре.";
            this.courierLabeledEditSellerCountryCode.UseKeyAsValueText = true;
            this.courierLabeledEditSellerCountryCode.XmlTagName = "sellerCountryCode1";
            this.courierLabeledEditSellerCountryCode.TextChanged += new System.EventHandler(this.courierLabeledEditSellerCountryCode_TextChanged);
            // 
            // courierLabeledEditinnSeller1
            // 
            this.courierLabeledEditinnSeller1.CheckPattern = "";
            this.courierLabeledEditinnSeller1.Description = "Идентификационный код (номер) продавца ";
            this.courierLabeledEditinnSeller1.ExternalXMLField = "ИдНомПродР1";
            this.courierLabeledEditinnSeller1.IsExternalXMLAttr = true;
            this.courierLabeledEditinnSeller1.LabelText = "Идентификационный код";
            this.courierLabeledEditinnSeller1.Location = new System.Drawing.Point(6, 49);
            this.courierLabeledEditinnSeller1.MaxTextLength = 50;
            this.courierLabeledEditinnSeller1.Name = "courierLabeledEditinnSeller1";
            this.courierLabeledEditinnSeller1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditinnSeller1.Required = false;
            this.courierLabeledEditinnSeller1.Size = new System.Drawing.Size(249, 21);
            this.courierLabeledEditinnSeller1.TabIndex = 7;
            this.courierLabeledEditinnSeller1.ToolTipText = "Раздел 1 стр. 01";
            this.courierLabeledEditinnSeller1.TrimTextValue = true;
            this.courierLabeledEditinnSeller1.XmlTagName = "innSeller1";
            this.courierLabeledEditinnSeller1.TextChanged += new System.EventHandler(this.courierLabeledEditinnSeller1_TextChanged);
            // 
            // courierLabeledEditsellerFullName1
            // 
            this.courierLabeledEditsellerFullName1.Description = "Полное наименование (ФИО) продавца";
            this.courierLabeledEditsellerFullName1.ExternalXMLField = "НаимПродР1";
            this.courierLabeledEditsellerFullName1.IsExternalXMLAttr = true;
            this.courierLabeledEditsellerFullName1.LabelText = "Наименование";
            this.courierLabeledEditsellerFullName1.Location = new System.Drawing.Point(3, 19);
            this.courierLabeledEditsellerFullName1.MaxTextLength = 400;
            this.courierLabeledEditsellerFullName1.Name = "courierLabeledEditsellerFullName1";
            this.courierLabeledEditsellerFullName1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditsellerFullName1.Required = true;
            this.courierLabeledEditsellerFullName1.Size = new System.Drawing.Size(252, 24);
            this.courierLabeledEditsellerFullName1.TabIndex = 0;
            this.courierLabeledEditsellerFullName1.ToolTipText = "Полное наименование (ФИО) продавца Раздел 1 стр. 01";
            this.courierLabeledEditsellerFullName1.TrimTextValue = true;
            this.courierLabeledEditsellerFullName1.XmlTagName = "sellerFullName1";
            // 
            // courierLabeledEditsellerAddress
            // 
            this.courierLabeledEditsellerAddress.Description = "Адрес местонахождения (жительства) продавца";
            this.courierLabeledEditsellerAddress.ExternalXMLField = "АдресПродР1";
            this.courierLabeledEditsellerAddress.IsExternalXMLAttr = true;
            this.courierLabeledEditsellerAddress.LabelText = "Адрес";
            this.courierLabeledEditsellerAddress.Location = new System.Drawing.Point(261, 19);
            this.courierLabeledEditsellerAddress.MaxTextLength = 200;
            this.courierLabeledEditsellerAddress.Name = "courierLabeledEditsellerAddress";
            this.courierLabeledEditsellerAddress.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditsellerAddress.Required = true;
            this.courierLabeledEditsellerAddress.Size = new System.Drawing.Size(188, 24);
            this.courierLabeledEditsellerAddress.TabIndex = 1;
            this.courierLabeledEditsellerAddress.ToolTipText = "Адрес местонахождения (жительства) продавца Раздел 1 стр. 03";
            this.courierLabeledEditsellerAddress.TrimTextValue = true;
            this.courierLabeledEditsellerAddress.XmlTagName = "sellerAddress1";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.courierGroupBox3);
            this.tabPage4.Controls.Add(this.panel3);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(939, 508);
            this.tabPage4.TabIndex = 0;
            this.tabPage4.Text = "Сведения о контракте с комиссионером";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // courierGroupBox3
            // 
            this.courierGroupBox3.Controls.Add(this.courierGroupBox4);
            this.courierGroupBox3.Controls.Add(this.panel4);
            this.courierGroupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox3.Enabled = false;
            this.courierGroupBox3.ExternalXMLField = "СвКонтрКомисс";
            this.courierGroupBox3.Location = new System.Drawing.Point(3, 28);
            this.courierGroupBox3.MinimumSize = new System.Drawing.Size(796, 300);
            this.courierGroupBox3.Name = "courierGroupBox3";
            this.courierGroupBox3.Size = new System.Drawing.Size(933, 477);
            this.courierGroupBox3.TabIndex = 10;
            this.courierGroupBox3.TabStop = false;
            this.courierGroupBox3.Text = "Сведения о контракте с комиссионером";
            // 
            // courierGroupBox4
            // 
            this.courierGroupBox4.Controls.Add(this.uc1110017_Specification4);
            this.courierGroupBox4.Controls.Add(this.courierLabeledEdit2);
            this.courierGroupBox4.Controls.Add(this.courierDatePickerContract2);
            this.courierGroupBox4.Controls.Add(this.courierLabel3);
            this.courierGroupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox4.ExternalXMLField = "СвКонтракт2";
            this.courierGroupBox4.Location = new System.Drawing.Point(3, 116);
            this.courierGroupBox4.Name = "courierGroupBox4";
            this.courierGroupBox4.Size = new System.Drawing.Size(927, 358);
            this.courierGroupBox4.TabIndex = 11;
            this.courierGroupBox4.TabStop = false;
            this.courierGroupBox4.Text = "Сведения о контракте";
            // 
            // uc1110017_Specification4
            // 
            this.uc1110017_Specification4.AutoScroll = true;
            this.uc1110017_Specification4.AutoScrollMinSize = new System.Drawing.Size(0, 200);
            this.uc1110017_Specification4.Dock = System.Windows.Forms.DockStyle.Right;
            this.uc1110017_Specification4.GridInnerXmlTagName = "СвСпециф2";
            this.uc1110017_Specification4.Location = new System.Drawing.Point(349, 16);
            this.uc1110017_Specification4.Name = "uc1110017_Specification4";
            this.uc1110017_Specification4.Size = new System.Drawing.Size(575, 339);
            this.uc1110017_Specification4.TabIndex = 3;
            this.uc1110017_Specification4.CellValidating += new CourierPluginCustomForms.uc.CellValidatingEventHandler(this.uc1110017_Specification4_CellValidating);
            // 
            // courierLabeledEdit2
            // 
            this.courierLabeledEdit2.Description = "Номер контракта";
            this.courierLabeledEdit2.ExternalXMLField = "НомКонтр";
            this.courierLabeledEdit2.IsExternalXMLAttr = true;
            this.courierLabeledEdit2.LabelText = "Номер контракта";
            this.courierLabeledEdit2.Location = new System.Drawing.Point(9, 57);
            this.courierLabeledEdit2.MaxTextLength = 50;
            this.courierLabeledEdit2.Name = "courierLabeledEdit2";
            this.courierLabeledEdit2.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit2.Required = true;
            this.courierLabeledEdit2.Size = new System.Drawing.Size(252, 20);
            this.courierLabeledEdit2.TabIndex = 2;
            this.courierLabeledEdit2.TrimTextValue = true;
            this.courierLabeledEdit2.XmlTagName = "contraktNumber2";
            // 
            // courierDatePickerContract2
            // 
            this.courierDatePickerContract2.BackColor = System.Drawing.Color.AntiqueWhite;
            this.courierDatePickerContract2.Description = "Дата контракта";
            this.courierDatePickerContract2.ExternalXMLField = "ДатаКонтр";
            this.courierDatePickerContract2.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.courierDatePickerContract2.IsExternalXMLAttr = true;
            this.courierDatePickerContract2.Location = new System.Drawing.Point(100, 19);
            this.courierDatePickerContract2.Name = "courierDatePickerContract2";
            this.courierDatePickerContract2.Required = false;
            this.courierDatePickerContract2.ShowCheckBox = true;
            this.courierDatePickerContract2.Size = new System.Drawing.Size(154, 20);
            this.courierDatePickerContract2.TabIndex = 1;
            this.courierDatePickerContract2.ToolTipText = "Дата контракта";
            this.courierDatePickerContract2.XmlTagName = "courierDatePickerContrackDate2";
            this.courierDatePickerContract2.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierDatePickerContract2_CustomCheck);
            // 
            // courierLabel3
            // 
            this.courierLabel3.AutoSize = true;
            this.courierLabel3.IsExternalXMLAttr = false;
            this.courierLabel3.Location = new System.Drawing.Point(6, 25);
            this.courierLabel3.Name = "courierLabel3";
            this.courierLabel3.Required = false;
            this.courierLabel3.Size = new System.Drawing.Size(88, 13);
            this.courierLabel3.TabIndex = 0;
            this.courierLabel3.Text = "Дата контракта";
            this.courierLabel3.TrimTextValue = false;
            this.courierLabel3.XmlTagName = "courierLabel2_";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.courierLabeledEditorgName1);
            this.panel4.Controls.Add(this.courierLabel7);
            this.panel4.Controls.Add(this.courierLabeledEditinnOgr1);
            this.panel4.Controls.Add(this.courierLabeledEditorgCountryCode1);
            this.panel4.Controls.Add(this.courierLabeledEditorgAddress1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(3, 16);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(927, 100);
            this.panel4.TabIndex = 15;
            // 
            // courierLabeledEditorgName1
            // 
            this.courierLabeledEditorgName1.Description = "Наименование организации (ФИО индивидуального предпринимателя) посредника";
            this.courierLabeledEditorgName1.ExternalXMLField = "НаимОрг";
            this.courierLabeledEditorgName1.IsExternalXMLAttr = true;
            this.courierLabeledEditorgName1.LabelText = "Наименование";
            this.courierLabeledEditorgName1.Location = new System.Drawing.Point(5, 12);
            this.courierLabeledEditorgName1.MaxTextLength = 400;
            this.courierLabeledEditorgName1.Name = "courierLabeledEditorgName1";
            this.courierLabeledEditorgName1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditorgName1.Required = true;
            this.courierLabeledEditorgName1.Size = new System.Drawing.Size(249, 25);
            this.courierLabeledEditorgName1.TabIndex = 2;
            this.courierLabeledEditorgName1.ToolTipText = "Раздел 1 стр.06";
            this.courierLabeledEditorgName1.TrimTextValue = true;
            this.courierLabeledEditorgName1.XmlTagName = "orgName1";
            // 
            // courierLabel7
            // 
            this.courierLabel7.AutoSize = true;
            this.courierLabel7.IsExternalXMLAttr = false;
            this.courierLabel7.Location = new System.Drawing.Point(494, 16);
            this.courierLabel7.Name = "courierLabel7";
            this.courierLabel7.Required = false;
            this.courierLabel7.Size = new System.Drawing.Size(66, 13);
            this.courierLabel7.TabIndex = 14;
            this.courierLabel7.Text = "Код страны";
            this.courierLabel7.TrimTextValue = false;
            this.courierLabel7.XmlTagName = "courierLabel7_";
            // 
            // courierLabeledEditinnOgr1
            // 
            this.courierLabeledEditinnOgr1.CheckPattern = "";
            this.courierLabeledEditinnOgr1.Description = "Идентификационный код (номер) посредника";
            this.courierLabeledEditinnOgr1.ExternalXMLField = "ИдНомОрг";
            this.courierLabeledEditinnOgr1.IsExternalXMLAttr = true;
            this.courierLabeledEditinnOgr1.LabelText = "Идентификационный код";
            this.courierLabeledEditinnOgr1.Location = new System.Drawing.Point(6, 37);
            this.courierLabeledEditinnOgr1.MaxTextLength = 50;
            this.courierLabeledEditinnOgr1.Name = "courierLabeledEditinnOgr1";
            this.courierLabeledEditinnOgr1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditinnOgr1.Required = false;
            this.courierLabeledEditinnOgr1.Size = new System.Drawing.Size(248, 25);
            this.courierLabeledEditinnOgr1.TabIndex = 1;
            this.courierLabeledEditinnOgr1.TrimTextValue = true;
            this.courierLabeledEditinnOgr1.XmlTagName = "innOgr1";
            this.courierLabeledEditinnOgr1.TextChanged += new System.EventHandler(this.courierLabeledEditinnOgr1_TextChanged);
            // 
            // courierLabeledEditorgCountryCode1
            // 
            this.courierLabeledEditorgCountryCode1.AllowCustomValue = false;
            this.courierLabeledEditorgCountryCode1.Description = "Код страны посредника";
            this.courierLabeledEditorgCountryCode1.ExternalXMLField = "КодСтранОрг";
            this.courierLabeledEditorgCountryCode1.IsExternalXMLAttr = true;
            this.courierLabeledEditorgCountryCode1.Location = new System.Drawing.Point(566, 12);
            this.courierLabeledEditorgCountryCode1.Name = "courierLabeledEditorgCountryCode1";
            this.courierLabeledEditorgCountryCode1.ReferenceCategory = "Гражданство";
            this.courierLabeledEditorgCountryCode1.Required = true;
            this.courierLabeledEditorgCountryCode1.Size = new System.Drawing.Size(130, 26);
            this.courierLabeledEditorgCountryCode1.TabIndex = 13;
            this.courierLabeledEditorgCountryCode1.UseKeyAsValueText = true;
            this.courierLabeledEditorgCountryCode1.XmlTagName = "orgCountryCode1";
            this.courierLabeledEditorgCountryCode1.TextChanged += new System.EventHandler(this.courierLabeledEditorgCountryCode1_TextChanged);
            // 
            // courierLabeledEditorgAddress1
            // 
            this.courierLabeledEditorgAddress1.Description = "Адрес местонахождения (жительства) посредника";
            this.courierLabeledEditorgAddress1.ExternalXMLField = "АдресОрг";
            this.courierLabeledEditorgAddress1.IsExternalXMLAttr = true;
            this.courierLabeledEditorgAddress1.LabelText = "Адрес";
            this.courierLabeledEditorgAddress1.Location = new System.Drawing.Point(260, 12);
            this.courierLabeledEditorgAddress1.MaxTextLength = 200;
            this.courierLabeledEditorgAddress1.Name = "courierLabeledEditorgAddress1";
            this.courierLabeledEditorgAddress1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditorgAddress1.Required = true;
            this.courierLabeledEditorgAddress1.Size = new System.Drawing.Size(222, 25);
            this.courierLabeledEditorgAddress1.TabIndex = 4;
            this.courierLabeledEditorgAddress1.TrimTextValue = true;
            this.courierLabeledEditorgAddress1.XmlTagName = "orgAddress1";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.checkBox1_fillPartsvContr);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(933, 25);
            this.panel3.TabIndex = 12;
            // 
            // checkBox1_fillPartsvContr
            // 
            this.checkBox1_fillPartsvContr.AutoSize = true;
            this.checkBox1_fillPartsvContr.IsExternalXMLAttr = false;
            this.checkBox1_fillPartsvContr.Location = new System.Drawing.Point(5, 5);
            this.checkBox1_fillPartsvContr.Name = "checkBox1_fillPartsvContr";
            this.checkBox1_fillPartsvContr.Required = false;
            this.checkBox1_fillPartsvContr.Size = new System.Drawing.Size(119, 17);
            this.checkBox1_fillPartsvContr.TabIndex = 9;
            this.checkBox1_fillPartsvContr.Text = "Заполнить раздел";
            this.checkBox1_fillPartsvContr.UseVisualStyleBackColor = true;
            this.checkBox1_fillPartsvContr.XmlTagName = "checkBox1_fillPartsvContr";
            this.checkBox1_fillPartsvContr.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // tabPage5
            // 
            this.tabPage5.AutoScroll = true;
            this.tabPage5.AutoScrollMinSize = new System.Drawing.Size(0, 500);
            this.tabPage5.Controls.Add(this.courierCloneTabControl1);
            this.tabPage5.Controls.Add(this.courierMultitabControls1);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(802, 174);
            this.tabPage5.TabIndex = 1;
            this.tabPage5.Text = "Сведения о товаре и уплаченных налогах";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // courierCloneTabControl1
            // 
            this.courierCloneTabControl1.Controls.Add(this.tabPage6);
            this.courierCloneTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierCloneTabControl1.DynamicTabs = false;
            // each goods page writes its own СвТовар (the group box of uc_1110017_506_svTovar)
            this.courierCloneTabControl1.Location = new System.Drawing.Point(3, 32);
            this.courierCloneTabControl1.ManuallyNamedTabs = false;
            this.courierCloneTabControl1.MinimumSize = new System.Drawing.Size(0, 300);
            this.courierCloneTabControl1.MultiTabControls = this.courierMultitabControls1;
            this.courierCloneTabControl1.Name = "courierCloneTabControl1";
            this.courierCloneTabControl1.Required = false;
            this.courierCloneTabControl1.SelectedIndex = 0;
            this.courierCloneTabControl1.Size = new System.Drawing.Size(779, 465);
            this.courierCloneTabControl1.TabIndex = 1;
            this.courierCloneTabControl1.XmlTagName = "courierCloneTabControl1_СвТовар";
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.uc_1110017_508_svTovar1);
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.Size = new System.Drawing.Size(771, 439);
            this.tabPage6.TabIndex = 0;
            this.tabPage6.Text = "tabPage6";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // uc_1110017_508_svTovar1
            // 
            this.uc_1110017_508_svTovar1.AutoScroll = true;
            this.uc_1110017_508_svTovar1.AutoScrollMinSize = new System.Drawing.Size(0, 400);
            this.uc_1110017_508_svTovar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uc_1110017_508_svTovar1.Location = new System.Drawing.Point(3, 3);
            this.uc_1110017_508_svTovar1.Name = "uc_1110017_508_svTovar1";
            this.uc_1110017_508_svTovar1.Size = new System.Drawing.Size(765, 433);
            this.uc_1110017_508_svTovar1.TabIndex = 0;
            // 
            // courierMultitabControls1
            // 
            this.courierMultitabControls1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.courierMultitabControls1.ClonedTabControl = this.courierCloneTabControl1;
            this.courierMultitabControls1.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierMultitabControls1.Location = new System.Drawing.Point(3, 3);
            this.courierMultitabControls1.Name = "courierMultitabControls1";
            this.courierMultitabControls1.Size = new System.Drawing.Size(779, 29);
            this.courierMultitabControls1.TabIndex = 0;
            this.courierMultitabControls1.TabTitleCtrlName = "(нет)";
            // 
            // tabPage7
            // 
            this.tabPage7.AutoScroll = true;
            this.tabPage7.AutoScrollMinSize = new System.Drawing.Size(0, 500);
            this.tabPage7.Controls.Add(this.courierGroupBox5);
            this.tabPage7.Controls.Add(this.groupBox7);
            this.tabPage7.Location = new System.Drawing.Point(4, 22);
            this.tabPage7.Name = "tabPage7";
            this.tabPage7.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage7.Size = new System.Drawing.Size(939, 508);
            this.tabPage7.TabIndex = 2;
            this.tabPage7.Text = "Сведения о договоре (контракте) Раздел 3";
            this.tabPage7.UseVisualStyleBackColor = true;
            // 
            // courierGroupBox5
            // 
            this.courierGroupBox5.Controls.Add(this.courierGroupBox6);
            this.courierGroupBox5.Controls.Add(this.groupBox4);
            this.courierGroupBox5.Controls.Add(this.groupBox5);
            this.courierGroupBox5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox5.Enabled = false;
            this.courierGroupBox5.ExternalXMLField = "СвКонтракт3";
            this.courierGroupBox5.Location = new System.Drawing.Point(3, 48);
            this.courierGroupBox5.Name = "courierGroupBox5";
            this.courierGroupBox5.Size = new System.Drawing.Size(933, 457);
            this.courierGroupBox5.TabIndex = 2;
            this.courierGroupBox5.TabStop = false;
            this.courierGroupBox5.Text = "Сведения о контракте";
            this.courierGroupBox5.EnabledChanged += new System.EventHandler(this.courierGroupBox5_EnabledChanged);
            // 
            // courierGroupBox6
            // 
            this.courierGroupBox6.Controls.Add(this.uc1110017_Specification5);
            this.courierGroupBox6.Controls.Add(this.courierLabeledEdit3);
            this.courierGroupBox6.Controls.Add(this.courierDatePicker1);
            this.courierGroupBox6.Controls.Add(this.courierLabel4);
            this.courierGroupBox6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox6.Enabled = false;
            this.courierGroupBox6.ExternalXMLField = "СвКонтрР3";
            this.courierGroupBox6.Location = new System.Drawing.Point(3, 205);
            this.courierGroupBox6.Name = "courierGroupBox6";
            this.courierGroupBox6.Size = new System.Drawing.Size(927, 249);
            this.courierGroupBox6.TabIndex = 12;
            this.courierGroupBox6.TabStop = false;
            this.courierGroupBox6.Text = "Сведения о контракте";
            // 
            // uc1110017_Specification5
            // 
            this.uc1110017_Specification5.AutoScroll = true;
            this.uc1110017_Specification5.AutoScrollMinSize = new System.Drawing.Size(0, 200);
            this.uc1110017_Specification5.Dock = System.Windows.Forms.DockStyle.Right;
            this.uc1110017_Specification5.GridInnerXmlTagName = "СвСпециф3";
            this.uc1110017_Specification5.Location = new System.Drawing.Point(398, 16);
            this.uc1110017_Specification5.Name = "uc1110017_Specification5";
            this.uc1110017_Specification5.Size = new System.Drawing.Size(526, 230);
            this.uc1110017_Specification5.TabIndex = 6;
            this.uc1110017_Specification5.CellValidating += new CourierPluginCustomForms.uc.CellValidatingEventHandler(this.uc1110017_Specification5_CellValidating);
            // 
            // courierLabeledEdit3
            // 
            this.courierLabeledEdit3.Description = "Номер контракта";
            this.courierLabeledEdit3.ExternalXMLField = "НомКонтр";
            this.courierLabeledEdit3.IsExternalXMLAttr = true;
            this.courierLabeledEdit3.LabelText = "Номер контракта";
            this.courierLabeledEdit3.Location = new System.Drawing.Point(9, 48);
            this.courierLabeledEdit3.MaxTextLength = 50;
            this.courierLabeledEdit3.Name = "courierLabeledEdit3";
            this.courierLabeledEdit3.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit3.Required = true;
            this.courierLabeledEdit3.Size = new System.Drawing.Size(252, 20);
            this.courierLabeledEdit3.TabIndex = 5;
            this.courierLabeledEdit3.TrimTextValue = true;
            this.courierLabeledEdit3.XmlTagName = "contraktNumber3";
            // 
            // courierDatePicker1
            // 
            this.courierDatePicker1.BackColor = System.Drawing.Color.White;
            this.courierDatePicker1.Description = "Дата контракта";
            this.courierDatePicker1.ExternalXMLField = "ДатаКонтр";
            this.courierDatePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.courierDatePicker1.IsExternalXMLAttr = true;
            this.courierDatePicker1.Location = new System.Drawing.Point(105, 19);
            this.courierDatePicker1.Name = "courierDatePicker1";
            this.courierDatePicker1.Required = true;
            this.courierDatePicker1.Size = new System.Drawing.Size(150, 20);
            this.courierDatePicker1.TabIndex = 4;
            this.courierDatePicker1.ToolTipText = "Дата контракта";
            this.courierDatePicker1.XmlTagName = "courierDatePickerContrackDate3";
            this.courierDatePicker1.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierDatePicker1_CustomCheck);
            // 
            // courierLabel4
            // 
            this.courierLabel4.AutoSize = true;
            this.courierLabel4.IsExternalXMLAttr = false;
            this.courierLabel4.Location = new System.Drawing.Point(6, 22);
            this.courierLabel4.Name = "courierLabel4";
            this.courierLabel4.Required = false;
            this.courierLabel4.Size = new System.Drawing.Size(88, 13);
            this.courierLabel4.TabIndex = 3;
            this.courierLabel4.Text = "Дата контракта";
            this.courierLabel4.TrimTextValue = false;
            this.courierLabel4.XmlTagName = "courierLabel2_";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.courierLabeledEditBuerType);
            this.groupBox4.Controls.Add(this.courierLabel12);
            this.groupBox4.Controls.Add(this.courierLabel9);
            this.groupBox4.Controls.Add(this.courierLabeledEditbyerCountryCode3);
            this.groupBox4.Controls.Add(this.courierLabeledEditinnByer3);
            this.groupBox4.Controls.Add(this.courierLabeledEditbyerName3);
            this.groupBox4.Controls.Add(this.courierLabeledEditbyerAddress3);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox4.Enabled = false;
            this.groupBox4.Location = new System.Drawing.Point(3, 107);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(927, 98);
            this.groupBox4.TabIndex = 11;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Данные покупателя";
            // 
            // courierLabeledEditBuerType
            // 
            this.courierLabeledEditBuerType.BackColor = System.Drawing.Color.White;
            this.courierLabeledEditBuerType.Description = "Тип покупателя";
            this.courierLabeledEditBuerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.courierLabeledEditBuerType.ExternalXMLField = "ТипПокР3";
            this.courierLabeledEditBuerType.FormattingEnabled = true;
            this.courierLabeledEditBuerType.IsExternalXMLAttr = true;
            this.courierLabeledEditBuerType.Items.AddRange(new object[] {
            "комиссионер |3",
            "поверенный|4",
            "агент|5",
            "покупатель|7"});
            this.courierLabeledEditBuerType.Location = new System.Drawing.Point(521, 21);
            this.courierLabeledEditBuerType.Name = "courierLabeledEditBuerType";
            this.courierLabeledEditBuerType.Required = true;
            this.courierLabeledEditBuerType.ShowItemsToolTip = false;
            this.courierLabeledEditBuerType.Size = new System.Drawing.Size(263, 21);
            this.courierLabeledEditBuerType.TabIndex = 16;
            this.courierLabeledEditBuerType.XmlTagName = "buerType1";
            // 
            // courierLabel12
            // 
            this.courierLabel12.AutoSize = true;
            this.courierLabel12.IsExternalXMLAttr = false;
            this.courierLabel12.Location = new System.Drawing.Point(480, 24);
            this.courierLabel12.Name = "courierLabel12";
            this.courierLabel12.Required = false;
            this.courierLabel12.Size = new System.Drawing.Size(26, 13);
            this.courierLabel12.TabIndex = 15;
            this.courierLabel12.Text = "Тип";
            this.courierLabel12.TrimTextValue = false;
            this.courierLabel12.XmlTagName = "courierLabel12_";
            // 
            // courierLabel9
            // 
            this.courierLabel9.AutoSize = true;
            this.courierLabel9.IsExternalXMLAttr = false;
            this.courierLabel9.Location = new System.Drawing.Point(518, 69);
            this.courierLabel9.Name = "courierLabel9";
            this.courierLabel9.Required = false;
            this.courierLabel9.Size = new System.Drawing.Size(66, 13);
            this.courierLabel9.TabIndex = 14;
            this.courierLabel9.Text = "Код страны";
            this.courierLabel9.TrimTextValue = false;
            this.courierLabel9.XmlTagName = "courierLabel8_";
            // 
            // courierLabeledEditbyerCountryCode3
            // 
            this.courierLabeledEditbyerCountryCode3.AllowCustomValue = false;
            this.courierLabeledEditbyerCountryCode3.Description = "Код страны покупателя";
            this.courierLabeledEditbyerCountryCode3.ExternalXMLField = "КодСтранПокР3";
            this.courierLabeledEditbyerCountryCode3.IsExternalXMLAttr = true;
            this.courierLabeledEditbyerCountryCode3.Location = new System.Drawing.Point(590, 64);
            this.courierLabeledEditbyerCountryCode3.Name = "courierLabeledEditbyerCountryCode3";
            this.courierLabeledEditbyerCountryCode3.ReferenceCategory = "Гражданство";
            this.courierLabeledEditbyerCountryCode3.Required = true;
            this.courierLabeledEditbyerCountryCode3.Size = new System.Drawing.Size(194, 26);
            this.courierLabeledEditbyerCountryCode3.TabIndex = 13;
            this.courierLabeledEditbyerCountryCode3.ToolTipText = "Код по классификатору ОКСМ.\r\nРавен 398 при нахождении на Байконуре";
            this.courierLabeledEditbyerCountryCode3.UseKeyAsValueText = true;
            this.courierLabeledEditbyerCountryCode3.XmlTagName = "byerCountryCode3";
            this.courierLabeledEditbyerCountryCode3.TextChanged += new System.EventHandler(this.courierLabeledEditbyerCountryCode3_TextChanged);
            // 
            // courierLabeledEditinnByer3
            // 
            this.courierLabeledEditinnByer3.CheckPattern = "";
            this.courierLabeledEditinnByer3.Description = "Идентификационный код (номер) покупателя";
            this.courierLabeledEditinnByer3.ExternalXMLField = "ИдНомПокР3";
            this.courierLabeledEditinnByer3.IsExternalXMLAttr = true;
            this.courierLabeledEditinnByer3.LabelText = "Идентификационный код ";
            this.courierLabeledEditinnByer3.Location = new System.Drawing.Point(9, 51);
            this.courierLabeledEditinnByer3.MaxTextLength = 50;
            this.courierLabeledEditinnByer3.Name = "courierLabeledEditinnByer3";
            this.courierLabeledEditinnByer3.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.vertical;
            this.courierLabeledEditinnByer3.Required = false;
            this.courierLabeledEditinnByer3.Size = new System.Drawing.Size(150, 38);
            this.courierLabeledEditinnByer3.TabIndex = 8;
            this.courierLabeledEditinnByer3.TrimTextValue = true;
            this.courierLabeledEditinnByer3.XmlTagName = "innByer3";
            this.courierLabeledEditinnByer3.TextChanged += new System.EventHandler(this.courierLabeledEditinnByer3_TextChanged);
            // 
            // courierLabeledEditbyerName3
            // 
            this.courierLabeledEditbyerName3.Description = "Полное наименование (ФИО) покупателя";
            this.courierLabeledEditbyerName3.ExternalXMLField = "НаимПокР3";
            this.courierLabeledEditbyerName3.IsExternalXMLAttr = true;
            this.courierLabeledEditbyerName3.LabelText = "Наименование";
            this.courierLabeledEditbyerName3.Location = new System.Drawing.Point(6, 19);
            this.courierLabeledEditbyerName3.MaxTextLength = 32767;
            this.courierLabeledEditbyerName3.Name = "courierLabeledEditbyerName3";
            this.courierLabeledEditbyerName3.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditbyerName3.Required = true;
            this.courierLabeledEditbyerName3.Size = new System.Drawing.Size(252, 23);
            this.courierLabeledEditbyerName3.TabIndex = 2;
            this.courierLabeledEditbyerName3.TrimTextValue = true;
            this.courierLabeledEditbyerName3.XmlTagName = "byerName3";
            // 
            // courierLabeledEditbyerAddress3
            // 
            this.courierLabeledEditbyerAddress3.Description = "Адрес местонахождения (жительства) покупателя";
            this.courierLabeledEditbyerAddress3.ExternalXMLField = "АдресПокР3";
            this.courierLabeledEditbyerAddress3.IsExternalXMLAttr = true;
            this.courierLabeledEditbyerAddress3.LabelText = "Адрес";
            this.courierLabeledEditbyerAddress3.Location = new System.Drawing.Point(261, 19);
            this.courierLabeledEditbyerAddress3.MaxTextLength = 200;
            this.courierLabeledEditbyerAddress3.Name = "courierLabeledEditbyerAddress3";
            this.courierLabeledEditbyerAddress3.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditbyerAddress3.Required = true;
            this.courierLabeledEditbyerAddress3.Size = new System.Drawing.Size(163, 23);
            this.courierLabeledEditbyerAddress3.TabIndex = 5;
            this.courierLabeledEditbyerAddress3.TrimTextValue = true;
            this.courierLabeledEditbyerAddress3.XmlTagName = "byerAddress3";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.courierLabel11);
            this.groupBox5.Controls.Add(this.courierLabeledEditSellertType);
            this.groupBox5.Controls.Add(this.courierLabel8);
            this.groupBox5.Controls.Add(this.courierLabeledEditsellerCountryCode3);
            this.groupBox5.Controls.Add(this.courierLabeledEditinnSeller3);
            this.groupBox5.Controls.Add(this.sellerFullName2);
            this.groupBox5.Controls.Add(this.courierLabeledEditsellerAddress3);
            this.groupBox5.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox5.Enabled = false;
            this.groupBox5.Location = new System.Drawing.Point(3, 16);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(927, 91);
            this.groupBox5.TabIndex = 10;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Данные продавца";
            // 
            // courierLabel11
            // 
            this.courierLabel11.AutoSize = true;
            this.courierLabel11.IsExternalXMLAttr = false;
            this.courierLabel11.Location = new System.Drawing.Point(480, 23);
            this.courierLabel11.Name = "courierLabel11";
            this.courierLabel11.Required = false;
            this.courierLabel11.Size = new System.Drawing.Size(26, 13);
            this.courierLabel11.TabIndex = 13;
            this.courierLabel11.Text = "Тип";
            this.courierLabel11.TrimTextValue = false;
            this.courierLabel11.XmlTagName = "courierLabel11_";
            // 
            // courierLabeledEditSellertType
            // 
            this.courierLabeledEditSellertType.BackColor = System.Drawing.Color.White;
            this.courierLabeledEditSellertType.Description = "Тип продавца";
            this.courierLabeledEditSellertType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.courierLabeledEditSellertType.ExternalXMLField = "ТипПродР3";
            this.courierLabeledEditSellertType.FormattingEnabled = true;
            this.courierLabeledEditSellertType.IsExternalXMLAttr = true;
            this.courierLabeledEditSellertType.Items.AddRange(new object[] {
            "комитент |0",
            "доверитель|1",
            "принципал|2",
            "продавец |6"});
            this.courierLabeledEditSellertType.Location = new System.Drawing.Point(521, 20);
            this.courierLabeledEditSellertType.Name = "courierLabeledEditSellertType";
            this.courierLabeledEditSellertType.Required = true;
            this.courierLabeledEditSellertType.ShowItemsToolTip = false;
            this.courierLabeledEditSellertType.Size = new System.Drawing.Size(263, 21);
            this.courierLabeledEditSellertType.TabIndex = 12;
            this.courierLabeledEditSellertType.XmlTagName = "sellerType1";
            // 
            // courierLabel8
            // 
            this.courierLabel8.AutoSize = true;
            this.courierLabel8.IsExternalXMLAttr = false;
            this.courierLabel8.Location = new System.Drawing.Point(518, 64);
            this.courierLabel8.Name = "courierLabel8";
            this.courierLabel8.Required = false;
            this.courierLabel8.Size = new System.Drawing.Size(66, 13);
            this.courierLabel8.TabIndex = 11;
            this.courierLabel8.Text = "Код страны";
            this.courierLabel8.TrimTextValue = false;
            this.courierLabel8.XmlTagName = "courierLabel8_";
            // 
            // courierLabeledEditsellerCountryCode3
            // 
            this.courierLabeledEditsellerCountryCode3.AllowCustomValue = false;
            this.courierLabeledEditsellerCountryCode3.CheckPattern = "";
            this.courierLabeledEditsellerCountryCode3.Description = "Код страны продавца ";
            this.courierLabeledEditsellerCountryCode3.ExternalXMLField = "КодСтранПродР3";
            this.courierLabeledEditsellerCountryCode3.IsExternalXMLAttr = true;
            this.courierLabeledEditsellerCountryCode3.Location = new System.Drawing.Point(590, 60);
            this.courierLabeledEditsellerCountryCode3.Name = "courierLabeledEditsellerCountryCode3";
            this.courierLabeledEditsellerCountryCode3.ReferenceCategory = "Гражданство";
            this.courierLabeledEditsellerCountryCode3.Required = true;
            this.courierLabeledEditsellerCountryCode3.Size = new System.Drawing.Size(194, 26);
            this.courierLabeledEditsellerCountryCode3.TabIndex = 10;
            this.courierLabeledEditsellerCountryCode3.ToolTipText = "Код по классификатору ОКСМ.\r\nРавен 398 при нахождении на Байконуре";
            this.courierLabeledEditsellerCountryCode3.UseKeyAsValueText = true;
            this.courierLabeledEditsellerCountryCode3.XmlTagName = "sellerCountryCode3";
            this.courierLabeledEditsellerCountryCode3.TextChanged += new System.EventHandler(this.courierLabeledEditsellerCountryCode3_TextChanged);
            this.courierLabeledEditsellerCountryCode3.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierLabeledEditsellerCountryCode3_CustomCheck);
            // 
            // courierLabeledEditinnSeller3
            // 
            this.courierLabeledEditinnSeller3.CheckPattern = "";
            this.courierLabeledEditinnSeller3.Description = "Идентификационный код (номер)";
            this.courierLabeledEditinnSeller3.ExternalXMLField = "ИдНомПродР3";
            this.courierLabeledEditinnSeller3.IsExternalXMLAttr = true;
            this.courierLabeledEditinnSeller3.LabelText = "Идентификационный код ";
            this.courierLabeledEditinnSeller3.Location = new System.Drawing.Point(9, 47);
            this.courierLabeledEditinnSeller3.MaxTextLength = 50;
            this.courierLabeledEditinnSeller3.Name = "courierLabeledEditinnSeller3";
            this.courierLabeledEditinnSeller3.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.vertical;
            this.courierLabeledEditinnSeller3.Required = true;
            this.courierLabeledEditinnSeller3.Size = new System.Drawing.Size(150, 44);
            this.courierLabeledEditinnSeller3.TabIndex = 7;
            this.courierLabeledEditinnSeller3.TrimTextValue = true;
            this.courierLabeledEditinnSeller3.XmlTagName = "innSeller3";
            this.courierLabeledEditinnSeller3.TextChanged += new System.EventHandler(this.courierLabeledEditinnSeller3_TextChanged);
            // 
            // sellerFullName2
            // 
            this.sellerFullName2.Description = "Полное наименование (ФИО) продавца";
            this.sellerFullName2.ExternalXMLField = "НаимПродР3";
            this.sellerFullName2.IsExternalXMLAttr = true;
            this.sellerFullName2.LabelText = "Наименование";
            this.sellerFullName2.Location = new System.Drawing.Point(3, 19);
            this.sellerFullName2.MaxTextLength = 400;
            this.sellerFullName2.Name = "sellerFullName2";
            this.sellerFullName2.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.sellerFullName2.Required = true;
            this.sellerFullName2.Size = new System.Drawing.Size(252, 24);
            this.sellerFullName2.TabIndex = 0;
            this.sellerFullName2.TrimTextValue = true;
            this.sellerFullName2.XmlTagName = "sellerFullName2";
            // 
            // courierLabeledEditsellerAddress3
            // 
            this.courierLabeledEditsellerAddress3.Description = "Адрес местонахождения (жительства) продавца";
            this.courierLabeledEditsellerAddress3.ExternalXMLField = "АдресПродР3";
            this.courierLabeledEditsellerAddress3.IsExternalXMLAttr = true;
            this.courierLabeledEditsellerAddress3.LabelText = "Адрес";
            this.courierLabeledEditsellerAddress3.Location = new System.Drawing.Point(261, 19);
            this.courierLabeledEditsellerAddress3.MaxTextLength = 200;
            this.courierLabeledEditsellerAddress3.Name = "courierLabeledEditsellerAddress3";
            this.courierLabeledEditsellerAddress3.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditsellerAddress3.Required = true;
            this.courierLabeledEditsellerAddress3.Size = new System.Drawing.Size(163, 24);
            this.courierLabeledEditsellerAddress3.TabIndex = 1;
            this.courierLabeledEditsellerAddress3.TrimTextValue = true;
            this.courierLabeledEditsellerAddress3.XmlTagName = "sellerAddress3";
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.activateSvedContr3CheckBox);
            this.groupBox7.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox7.Location = new System.Drawing.Point(3, 3);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(933, 45);
            this.groupBox7.TabIndex = 0;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Заполнить раздел";
            // 
            // activateSvedContr3CheckBox
            // 
            this.activateSvedContr3CheckBox.AutoSize = true;
            this.activateSvedContr3CheckBox.IsExternalXMLAttr = false;
            this.activateSvedContr3CheckBox.Location = new System.Drawing.Point(12, 19);
            this.activateSvedContr3CheckBox.Name = "activateSvedContr3CheckBox";
            this.activateSvedContr3CheckBox.Required = false;
            this.activateSvedContr3CheckBox.Size = new System.Drawing.Size(119, 17);
            this.activateSvedContr3CheckBox.TabIndex = 0;
            this.activateSvedContr3CheckBox.Text = "Заполнить раздел";
            this.activateSvedContr3CheckBox.UseVisualStyleBackColor = true;
            this.activateSvedContr3CheckBox.XmlTagName = "courierCheckBox1_svContr3";
            this.activateSvedContr3CheckBox.CheckedChanged += new System.EventHandler(this.activateSvedContr3CheckBox_CheckedChanged);
            this.activateSvedContr3CheckBox.VisibleChanged += new System.EventHandler(this.activateSvedContr3CheckBox_VisibleChanged);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.courierLabeledEdit_pointNum);
            this.groupBox6.Controls.Add(this.courierDatePickerPointDate);
            this.groupBox6.Controls.Add(this.label7);
            this.groupBox6.Controls.Add(this.courierLabel10);
            this.groupBox6.Controls.Add(this.pvdoc);
            this.groupBox6.Controls.Add(this.courierCBpriznakSirya);
            this.groupBox6.Controls.Add(this.courierCBPriznakLizing);
            this.groupBox6.Controls.Add(this.courierLabeledEditsummNDSSvedZ);
            this.groupBox6.Controls.Add(this.courierLabeledEditAkchizBase);
            this.groupBox6.Controls.Add(this.courierLabeledEditsummAkchiz);
            this.groupBox6.Controls.Add(this.ndsBaseSvedZ);
            this.groupBox6.Controls.Add(this.courierLabeledEditDocNumNp);
            this.groupBox6.Controls.Add(this.courierLabel1);
            this.groupBox6.Controls.Add(this.docDateDP);
            this.groupBox6.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox6.Location = new System.Drawing.Point(3, 16);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(947, 109);
            this.groupBox6.TabIndex = 12;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Общие сведения";
            // 
            // courierLabeledEdit_pointNum
            // 
            this.courierLabeledEdit_pointNum.CheckPattern = "";
            this.courierLabeledEdit_pointNum.Description = "Номер отметки о регистрации в налоговом органе ранее представленного заявления";
            this.courierLabeledEdit_pointNum.ExternalXMLField = "НомОтм";
            this.courierLabeledEdit_pointNum.IsExternalXMLAttr = true;
            this.courierLabeledEdit_pointNum.LabelText = "Номер отметки";
            this.courierLabeledEdit_pointNum.Location = new System.Drawing.Point(641, 73);
            this.courierLabeledEdit_pointNum.MaxTextLength = 18;
            this.courierLabeledEdit_pointNum.Name = "courierLabeledEdit_pointNum";
            this.courierLabeledEdit_pointNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit_pointNum.Required = false;
            this.courierLabeledEdit_pointNum.Size = new System.Drawing.Size(226, 24);
            this.courierLabeledEdit_pointNum.TabIndex = 15;
            this.courierLabeledEdit_pointNum.ToolTipText = "Обязателен при \"Причинах возникновения\" равном \"взамен ранее представленного\" или \"взамен ранее представленного при частичном возврате товара\"";
            this.courierLabeledEdit_pointNum.TrimTextValue = false;
            this.courierLabeledEdit_pointNum.XmlTagName = "_pointNum";
            // 
            // courierDatePickerPointDate
            // 
            this.courierDatePickerPointDate.BackColor = System.Drawing.Color.AntiqueWhite;
            this.courierDatePickerPointDate.Description = "Дата отметки о регистрации в налоговом органе ранее представленного заявления";
            this.courierDatePickerPointDate.ExternalXMLField = "ДатаОтм";
            this.courierDatePickerPointDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.courierDatePickerPointDate.IsExternalXMLAttr = true;
            this.courierDatePickerPointDate.Location = new System.Drawing.Point(755, 46);
            this.courierDatePickerPointDate.Name = "courierDatePickerPointDate";
            this.courierDatePickerPointDate.Required = false;
            this.courierDatePickerPointDate.ShowCheckBox = true;
            this.courierDatePickerPointDate.Size = new System.Drawing.Size(105, 20);
            this.courierDatePickerPointDate.TabIndex = 14;
            this.courierDatePickerPointDate.ToolTipText = "Обязателен при \"Причинах возникновения\" равном \"взамен ранее представленного\" или \"взамен ранее представленного при частичном возврате товара\"";
            this.courierDatePickerPointDate.XmlTagName = "courierDatePickerPointDate_PointDate";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(643, 49);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(106, 13);
            this.label7.TabIndex = 13;
            this.label7.Text = "Дата отметки в НО";
            // 
            // courierLabel10
            // 
            this.courierLabel10.AutoSize = true;
            this.courierLabel10.IsExternalXMLAttr = false;
            this.courierLabel10.Location = new System.Drawing.Point(6, 77);
            this.courierLabel10.Name = "courierLabel10";
            this.courierLabel10.Required = false;
            this.courierLabel10.Size = new System.Drawing.Size(188, 13);
            this.courierLabel10.TabIndex = 12;
            this.courierLabel10.Text = "Причина возникновения заявления";
            this.courierLabel10.TrimTextValue = false;
            this.courierLabel10.XmlTagName = "courierLabel10_";
            // 
            // pvdoc
            // 
            this.pvdoc.BackColor = System.Drawing.Color.White;
            this.pvdoc.Description = "Причина возникновения заявления";
            this.pvdoc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pvdoc.ExternalXMLField = "ПВДок";
            this.pvdoc.FormattingEnabled = true;
            this.pvdoc.IsExternalXMLAttr = true;
            this.pvdoc.Items.AddRange(new object[] {
            "первичное заявление|1",
            "взамен ранее представленного|4",
            "корректировка ранее представленного при увеличении цены|5",
            "взамен ранее представленного при частичном возврате товара|6"});
            this.pvdoc.Location = new System.Drawing.Point(200, 73);
            this.pvdoc.Name = "pvdoc";
            this.pvdoc.Required = true;
            this.pvdoc.ShowItemsToolTip = false;
            this.pvdoc.Size = new System.Drawing.Size(418, 21);
            this.pvdoc.TabIndex = 11;
            this.pvdoc.XmlTagName = "pvdoc";
            this.pvdoc.SelectedIndexChanged += new System.EventHandler(this.pvdoc_SelectedIndexChanged);
            // 
            // courierCBpriznakSirya
            // 
            this.courierCBpriznakSirya.AutoSize = true;
            this.courierCBpriznakSirya.Description = "Признак договора переработки";
            this.courierCBpriznakSirya.ExternalXMLField = "ПрДавСырья";
            this.courierCBpriznakSirya.IsExternalXMLAttr = true;
            this.courierCBpriznakSirya.Location = new System.Drawing.Point(783, 20);
            this.courierCBpriznakSirya.Name = "courierCBpriznakSirya";
            this.courierCBpriznakSirya.Required = true;
            this.courierCBpriznakSirya.Size = new System.Drawing.Size(138, 17);
            this.courierCBpriznakSirya.TabIndex = 10;
            this.courierCBpriznakSirya.Text = "Признак переработки";
            this.courierCBpriznakSirya.ToolTipText = "Указывается в случае заключения договора переработки давальческого сырья";
            this.courierCBpriznakSirya.UseVisualStyleBackColor = true;
            this.courierCBpriznakSirya.XmlTagName = "priznakSirya";
            this.courierCBpriznakSirya.GenerateExternalXml += new Courier.NET.VisualComponents.CourierCheckBox.GenerateXMLEventHandler(this.courierCBpriznakSirya_GenerateExternalXml);
            this.courierCBpriznakSirya.CheckedChanged += new System.EventHandler(this.courierCBpriznakSirya_CheckedChanged);
            // 
            // courierCBPriznakLizing
            // 
            this.courierCBPriznakLizing.AutoSize = true;
            this.courierCBPriznakLizing.Description = "Признак договора лизинга";
            this.courierCBPriznakLizing.ExternalXMLField = "ПрЛизинг";
            this.courierCBPriznakLizing.IsExternalXMLAttr = true;
            this.courierCBPriznakLizing.Location = new System.Drawing.Point(646, 21);
            this.courierCBPriznakLizing.Name = "courierCBPriznakLizing";
            this.courierCBPriznakLizing.Required = true;
            this.courierCBPriznakLizing.Size = new System.Drawing.Size(108, 17);
            this.courierCBPriznakLizing.TabIndex = 9;
            this.courierCBPriznakLizing.Text = "Признак лизинг";
            this.courierCBPriznakLizing.ToolTipText = "Указывается в случае заключения договора лизинга";
            this.courierCBPriznakLizing.UseVisualStyleBackColor = true;
            this.courierCBPriznakLizing.XmlTagName = "piznakLizing";
            this.courierCBPriznakLizing.GenerateExternalXml += new Courier.NET.VisualComponents.CourierCheckBox.GenerateXMLEventHandler(this.courierCBPriznakLizing_GenerateExternalXml);
            this.courierCBPriznakLizing.CheckedChanged += new System.EventHandler(this.courierCBPriznakLizing_CheckedChanged);
            // 
            // courierLabeledEditsummNDSSvedZ
            // 
            this.courierLabeledEditsummNDSSvedZ.CheckPattern = "^(\\d+)$";
            this.courierLabeledEditsummNDSSvedZ.Description = "ИтогоНДС";
            this.courierLabeledEditsummNDSSvedZ.ExternalXMLField = "ИтогоНДС";
            this.courierLabeledEditsummNDSSvedZ.IsExternalXMLAttr = true;
            this.courierLabeledEditsummNDSSvedZ.LabelText = "Итого НДС";
            this.courierLabeledEditsummNDSSvedZ.Location = new System.Drawing.Point(6, 45);
            this.courierLabeledEditsummNDSSvedZ.MaxTextLength = 16;
            this.courierLabeledEditsummNDSSvedZ.Name = "courierLabeledEditsummNDSSvedZ";
            this.courierLabeledEditsummNDSSvedZ.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditsummNDSSvedZ.Required = false;
            this.courierLabeledEditsummNDSSvedZ.Size = new System.Drawing.Size(179, 22);
            this.courierLabeledEditsummNDSSvedZ.TabIndex = 0;
            this.courierLabeledEditsummNDSSvedZ.ToolTipText = "Итого по графе 20 Раздел 1 \r\nИтоговое значение равное сумме всех значений по товар" +
                "ам (целое)";
            this.courierLabeledEditsummNDSSvedZ.TrimTextValue = true;
            this.courierLabeledEditsummNDSSvedZ.XmlTagName = "summNDSSvedZ";
            this.courierLabeledEditsummNDSSvedZ.TextChanged += new System.EventHandler(this.courierLabeledEditsummNDSSvedZ_TextChanged);
            // 
            // courierLabeledEditAkchizBase
            // 
            this.courierLabeledEditAkchizBase.CheckPattern = "^([^+-]?[0-9]+(\\.[\\d]{0,6})?)$";
            this.courierLabeledEditAkchizBase.Description = "База по акцизам";
            this.courierLabeledEditAkchizBase.ExternalXMLField = "БазаАкциз";
            this.courierLabeledEditAkchizBase.IsExternalXMLAttr = true;
            this.courierLabeledEditAkchizBase.LabelText = "База по акцизам";
            this.courierLabeledEditAkchizBase.Location = new System.Drawing.Point(182, 45);
            this.courierLabeledEditAkchizBase.MaxTextLength = 22;
            this.courierLabeledEditAkchizBase.Name = "courierLabeledEditAkchizBase";
            this.courierLabeledEditAkchizBase.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditAkchizBase.Required = false;
            this.courierLabeledEditAkchizBase.Size = new System.Drawing.Size(219, 22);
            this.courierLabeledEditAkchizBase.TabIndex = 2;
            this.courierLabeledEditAkchizBase.ToolTipText = "База по акцизам Итого по графе 14 Раздел 1";
            this.courierLabeledEditAkchizBase.TrimTextValue = true;
            this.courierLabeledEditAkchizBase.XmlTagName = "akchizBase";
            this.courierLabeledEditAkchizBase.TextChanged += new System.EventHandler(this.courierLabeledEditAkchizBase_TextChanged);
            // 
            // courierLabeledEditsummAkchiz
            // 
            this.courierLabeledEditsummAkchiz.CheckPattern = "^(\\d+)$";
            this.courierLabeledEditsummAkchiz.Description = "Акциз в сумме";
            this.courierLabeledEditsummAkchiz.ExternalXMLField = "ИтогоАкциз";
            this.courierLabeledEditsummAkchiz.IsExternalXMLAttr = true;
            this.courierLabeledEditsummAkchiz.LabelText = "Итого акцизов";
            this.courierLabeledEditsummAkchiz.Location = new System.Drawing.Point(191, 21);
            this.courierLabeledEditsummAkchiz.MaxTextLength = 16;
            this.courierLabeledEditsummAkchiz.Name = "courierLabeledEditsummAkchiz";
            this.courierLabeledEditsummAkchiz.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditsummAkchiz.Required = false;
            this.courierLabeledEditsummAkchiz.Size = new System.Drawing.Size(210, 22);
            this.courierLabeledEditsummAkchiz.TabIndex = 8;
            this.courierLabeledEditsummAkchiz.TrimTextValue = true;
            this.courierLabeledEditsummAkchiz.XmlTagName = "summAkchiz";
            this.courierLabeledEditsummAkchiz.TextChanged += new System.EventHandler(this.courierLabeledEditsummAkchiz_TextChanged);
            // 
            // ndsBaseSvedZ
            // 
            this.ndsBaseSvedZ.CheckPattern = "^([^+-]?[0-9]+(\\.[\\d]{0,2})?)$";
            this.ndsBaseSvedZ.Description = "База по НДС";
            this.ndsBaseSvedZ.ExternalXMLField = "БазаНДС";
            this.ndsBaseSvedZ.IsExternalXMLAttr = true;
            this.ndsBaseSvedZ.LabelText = "База по НДС";
            this.ndsBaseSvedZ.Location = new System.Drawing.Point(6, 21);
            this.ndsBaseSvedZ.MaxTextLength = 17;
            this.ndsBaseSvedZ.Name = "ndsBaseSvedZ";
            this.ndsBaseSvedZ.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.ndsBaseSvedZ.Required = true;
            this.ndsBaseSvedZ.Size = new System.Drawing.Size(179, 22);
            this.ndsBaseSvedZ.TabIndex = 5;
            this.ndsBaseSvedZ.ToolTipText = "Итого по графе 15 Раздел 1\r\nСумма налоговых баз НДС всех товаров";
            this.ndsBaseSvedZ.TrimTextValue = false;
            this.ndsBaseSvedZ.XmlTagName = "ndsBaseSvedZ";
            // 
            // courierLabeledEditDocNumNp
            // 
            this.courierLabeledEditDocNumNp.Description = "Номер заявления, указанный НП";
            this.courierLabeledEditDocNumNp.ExternalXMLField = "НомерДокНП";
            this.courierLabeledEditDocNumNp.IsExternalXMLAttr = true;
            this.courierLabeledEditDocNumNp.LabelText = "Номер заявления";
            this.courierLabeledEditDocNumNp.Location = new System.Drawing.Point(402, 43);
            this.courierLabeledEditDocNumNp.MaxTextLength = 12;
            this.courierLabeledEditDocNumNp.Name = "courierLabeledEditDocNumNp";
            this.courierLabeledEditDocNumNp.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditDocNumNp.Required = true;
            this.courierLabeledEditDocNumNp.Size = new System.Drawing.Size(222, 23);
            this.courierLabeledEditDocNumNp.TabIndex = 6;
            this.courierLabeledEditDocNumNp.ToolTipText = "Номер заявления, указанный налогоплательщиком ";
            this.courierLabeledEditDocNumNp.TrimTextValue = true;
            this.courierLabeledEditDocNumNp.XmlTagName = "courierLabeledEditDocNumNp";
            // 
            // courierLabel1
            // 
            this.courierLabel1.AutoSize = true;
            this.courierLabel1.IsExternalXMLAttr = false;
            this.courierLabel1.Location = new System.Drawing.Point(399, 21);
            this.courierLabel1.Name = "courierLabel1";
            this.courierLabel1.Required = false;
            this.courierLabel1.Size = new System.Drawing.Size(90, 13);
            this.courierLabel1.TabIndex = 3;
            this.courierLabel1.Text = "Дата заявления";
            this.courierLabel1.TrimTextValue = false;
            this.courierLabel1.XmlTagName = "courierLabel1_";
            // 
            // docDateDP
            // 
            this.docDateDP.BackColor = System.Drawing.Color.White;
            this.docDateDP.Description = "Дата заявления";
            this.docDateDP.ExternalXMLField = "ДатаДокНП";
            this.docDateDP.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.docDateDP.IsExternalXMLAttr = true;
            this.docDateDP.Location = new System.Drawing.Point(497, 19);
            this.docDateDP.MinDate = new System.DateTime(2010, 7, 1, 0, 0, 0, 0);
            this.docDateDP.Name = "docDateDP";
            this.docDateDP.Required = true;
            this.docDateDP.Size = new System.Drawing.Size(121, 20);
            this.docDateDP.TabIndex = 4;
            this.docDateDP.ToolTipText = "Дата заполнения заявления, указанная НП";
            this.docDateDP.XmlTagName = "courierDatePickerDocDate";
            this.docDateDP.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierDatePickerDocDate_CustomCheck);
            this.docDateDP.ValueChanged += new System.EventHandler(this.courierDatePickerDocDate_ValueChanged);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.courierCloneTabControl3);
            this.tabPage3.Controls.Add(this.courierMultitabControls3);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(726, 168);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Сведения о договорах (контрактах)";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // courierCloneTabControl3
            // 
            this.courierCloneTabControl3.Controls.Add(this.tabPage10);
            this.courierCloneTabControl3.Description = "СвКонтрПр";
            this.courierCloneTabControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierCloneTabControl3.DynamicTabs = false;
            this.courierCloneTabControl3.ExternalXMLField = "СвКонтрПр";
            this.courierCloneTabControl3.Location = new System.Drawing.Point(3, 32);
            this.courierCloneTabControl3.ManuallyNamedTabs = false;
            this.courierCloneTabControl3.MultiTabControls = this.courierMultitabControls3;
            this.courierCloneTabControl3.Name = "courierCloneTabControl3";
            this.courierCloneTabControl3.Required = false;
            this.courierCloneTabControl3.SelectedIndex = 0;
            this.courierCloneTabControl3.Size = new System.Drawing.Size(720, 133);
            this.courierCloneTabControl3.TabIndex = 1;
            this.courierCloneTabControl3.XmlTagName = "courierCloneTabControl3_";
            // 
            // tabPage10
            // 
            this.tabPage10.Controls.Add(this.uc_1110017_508_sv_contr_pr1);
            this.tabPage10.Location = new System.Drawing.Point(4, 22);
            this.tabPage10.Name = "tabPage10";
            this.tabPage10.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage10.Size = new System.Drawing.Size(712, 107);
            this.tabPage10.TabIndex = 0;
            this.tabPage10.Text = "tabPage10";
            this.tabPage10.UseVisualStyleBackColor = true;
            // 
            // uc_1110017_508_sv_contr_pr1
            // 
            this.uc_1110017_508_sv_contr_pr1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uc_1110017_508_sv_contr_pr1.Location = new System.Drawing.Point(3, 3);
            this.uc_1110017_508_sv_contr_pr1.Name = "uc_1110017_508_sv_contr_pr1";
            this.uc_1110017_508_sv_contr_pr1.Size = new System.Drawing.Size(706, 101);
            this.uc_1110017_508_sv_contr_pr1.TabIndex = 0;
            // 
            // courierMultitabControls3
            // 
            this.courierMultitabControls3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.courierMultitabControls3.ClonedTabControl = this.courierCloneTabControl3;
            this.courierMultitabControls3.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierMultitabControls3.Location = new System.Drawing.Point(3, 3);
            this.courierMultitabControls3.Name = "courierMultitabControls3";
            this.courierMultitabControls3.Size = new System.Drawing.Size(720, 29);
            this.courierMultitabControls3.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.courierGroupBox7);
            this.tabPage2.Controls.Add(this.courierCheckBox1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(726, 168);
            this.tabPage2.TabIndex = 3;
            this.tabPage2.Text = "Сведения о ранее представленном заявлении";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // courierGroupBox7
            // 
            this.courierGroupBox7.Controls.Add(this.yearOfPriceIncreasing);
            this.courierGroupBox7.Controls.Add(this.monthOfPriceIncreasingAdditional);
            this.courierGroupBox7.Controls.Add(this.pointDateAdditional);
            this.courierGroupBox7.Controls.Add(this.courierLabel13);
            this.courierGroupBox7.Controls.Add(this.numberOfPointAdditional);
            this.courierGroupBox7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox7.ExternalXMLField = "СвПредДок";
            this.courierGroupBox7.Location = new System.Drawing.Point(3, 3);
            this.courierGroupBox7.Name = "courierGroupBox7";
            this.courierGroupBox7.Size = new System.Drawing.Size(720, 162);
            this.courierGroupBox7.TabIndex = 0;
            this.courierGroupBox7.TabStop = false;
            this.courierGroupBox7.Text = "Сведения о ранее представленном заявлении";
            // 
            // yearOfPriceIncreasing
            // 
            this.yearOfPriceIncreasing.CheckPattern = "\\d";
            this.yearOfPriceIncreasing.ExternalXMLField = "ГодУвелЦены";
            this.yearOfPriceIncreasing.IsExternalXMLAttr = true;
            this.yearOfPriceIncreasing.LabelText = "Год, в котором участниками договора (контракта) увеличена цена";
            this.yearOfPriceIncreasing.Location = new System.Drawing.Point(6, 110);
            this.yearOfPriceIncreasing.MaxTextLength = 4;
            this.yearOfPriceIncreasing.Name = "yearOfPriceIncreasing";
            this.yearOfPriceIncreasing.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.yearOfPriceIncreasing.Required = false;
            this.yearOfPriceIncreasing.Size = new System.Drawing.Size(486, 23);
            this.yearOfPriceIncreasing.TabIndex = 4;
            this.yearOfPriceIncreasing.TrimTextValue = false;
            this.yearOfPriceIncreasing.XmlTagName = "yearOfPriceIncreasing";
            this.yearOfPriceIncreasing.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.yearOfPriceIncreasing_CustomCheck);
            // 
            // monthOfPriceIncreasingAdditional
            // 
            this.monthOfPriceIncreasingAdditional.CheckPattern = "^(0?[1-9]|1[012])$";
            this.monthOfPriceIncreasingAdditional.ExternalXMLField = "МесУвелЦены";
            this.monthOfPriceIncreasingAdditional.IsExternalXMLAttr = true;
            this.monthOfPriceIncreasingAdditional.LabelText = "Месяц, в котором участниками договора (контракта) увеличена цена";
            this.monthOfPriceIncreasingAdditional.Location = new System.Drawing.Point(6, 78);
            this.monthOfPriceIncreasingAdditional.MaxTextLength = 2;
            this.monthOfPriceIncreasingAdditional.Name = "monthOfPriceIncreasingAdditional";
            this.monthOfPriceIncreasingAdditional.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.monthOfPriceIncreasingAdditional.Required = false;
            this.monthOfPriceIncreasingAdditional.Size = new System.Drawing.Size(486, 26);
            this.monthOfPriceIncreasingAdditional.TabIndex = 3;
            this.monthOfPriceIncreasingAdditional.TrimTextValue = false;
            this.monthOfPriceIncreasingAdditional.XmlTagName = "monthOfPriceIncreasingAdditional";
            this.monthOfPriceIncreasingAdditional.GenerateExternalXml += new Courier.NET.VisualComponents.CourierLabeledEdit.GenerateXMLEventHandler(this.monthOfPriceIncreasingAdditional_GenerateExternalXml);
            // 
            // pointDateAdditional
            // 
            this.pointDateAdditional.BackColor = System.Drawing.Color.AntiqueWhite;
            this.pointDateAdditional.Checked = false;
            this.pointDateAdditional.ExternalXMLField = "ДатаОтм";
            this.pointDateAdditional.IsExternalXMLAttr = true;
            this.pointDateAdditional.Location = new System.Drawing.Point(330, 48);
            this.pointDateAdditional.Name = "pointDateAdditional";
            this.pointDateAdditional.Required = false;
            this.pointDateAdditional.ShowCheckBox = true;
            this.pointDateAdditional.Size = new System.Drawing.Size(157, 20);
            this.pointDateAdditional.TabIndex = 2;
            this.pointDateAdditional.XmlTagName = "pointDateAdditional";
            this.pointDateAdditional.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.pointDateAdditional_CustomCheck);
            // 
            // courierLabel13
            // 
            this.courierLabel13.AutoSize = true;
            this.courierLabel13.IsExternalXMLAttr = false;
            this.courierLabel13.Location = new System.Drawing.Point(7, 51);
            this.courierLabel13.Name = "courierLabel13";
            this.courierLabel13.Required = false;
            this.courierLabel13.Size = new System.Drawing.Size(317, 13);
            this.courierLabel13.TabIndex = 1;
            this.courierLabel13.Text = "Дата отметки о регистрации Заявления в налоговом органе";
            this.courierLabel13.TrimTextValue = false;
            this.courierLabel13.XmlTagName = "courierLabel13_";
            // 
            // numberOfPointAdditional
            // 
            this.numberOfPointAdditional.CheckPattern = "";
            this.numberOfPointAdditional.ExternalXMLField = "НомОтм";
            this.numberOfPointAdditional.IsExternalXMLAttr = true;
            this.numberOfPointAdditional.LabelText = "Номер отметки о регистрации Заявления в налоговом органе";
            this.numberOfPointAdditional.Location = new System.Drawing.Point(6, 19);
            this.numberOfPointAdditional.MaxTextLength = 18;
            this.numberOfPointAdditional.Name = "numberOfPointAdditional";
            this.numberOfPointAdditional.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.numberOfPointAdditional.Required = false;
            this.numberOfPointAdditional.Size = new System.Drawing.Size(486, 29);
            this.numberOfPointAdditional.TabIndex = 0;
            this.numberOfPointAdditional.TrimTextValue = false;
            this.numberOfPointAdditional.XmlTagName = "numberOfPointAdditional";
            // 
            // ifAccountantSignNeed
            // 
            this.ifAccountantSignNeed.AutoSize = true;
            this.ifAccountantSignNeed.Enabled = false;
            this.ifAccountantSignNeed.IsExternalXMLAttr = false;
            this.ifAccountantSignNeed.Location = new System.Drawing.Point(638, 22);
            this.ifAccountantSignNeed.Name = "ifAccountantSignNeed";
            this.ifAccountantSignNeed.Required = false;
            this.ifAccountantSignNeed.Size = new System.Drawing.Size(256, 17);
            this.ifAccountantSignNeed.TabIndex = 9;
            this.ifAccountantSignNeed.Text = "Сгенерировать подпись главного бухгалтера";
            this.ifAccountantSignNeed.UseVisualStyleBackColor = true;
            this.ifAccountantSignNeed.Visible = false;
            this.ifAccountantSignNeed.XmlTagName = "ifAccountantSignNeed_cb";
            // 
            // tabPage9
            // 
            this.tabPage9.Controls.Add(this.courierGroupBox8);
            this.tabPage9.Controls.Add(this.courierCheckBox2);
            this.tabPage9.Location = new System.Drawing.Point(4, 22);
            this.tabPage9.Name = "tabPage9";
            this.tabPage9.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage9.Size = new System.Drawing.Size(959, 668);
            this.tabPage9.TabIndex = 4;
            this.tabPage9.Text = "Сведения о налогоплательщике";
            this.tabPage9.UseVisualStyleBackColor = true;
            // 
            // courierCheckBox2
            // 
            this.courierCheckBox2.AutoSize = true;
            this.courierCheckBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierCheckBox2.IsExternalXMLAttr = false;
            this.courierCheckBox2.Name = "courierCheckBox2";
            this.courierCheckBox2.TabIndex = 0;
            this.courierCheckBox2.Text = "Указать сведения о налогоплательщике (СвНП)";
            this.courierCheckBox2.XmlTagName = "courierCheckBox2_СвНП";
            this.courierCheckBox2.CheckedChanged += new System.EventHandler(this.courierCheckBox2_CheckedChanged);
            // 
            // courierGroupBox8
            // 
            this.courierGroupBox8.Controls.Add(this.NPFLGroupBox);
            this.courierGroupBox8.Controls.Add(this.NPULGroupBox);
            this.courierGroupBox8.Controls.Add(this.NPFLCheckBox);
            this.courierGroupBox8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox8.ExternalXMLField = "СвНП";
            this.courierGroupBox8.Name = "courierGroupBox8";
            this.courierGroupBox8.TabIndex = 1;
            this.courierGroupBox8.TabStop = false;
            this.courierGroupBox8.Text = "Сведения о налогоплательщике";
            // 
            // NPFLGroupBox
            // 
            this.NPFLGroupBox.Controls.Add(this.referenceFillerBtn3);
            this.NPFLGroupBox.Controls.Add(this.courierGroupBox9);
            this.NPFLGroupBox.Controls.Add(this.INNFLEdit);
            this.NPFLGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.NPFLGroupBox.Enabled = false;
            this.NPFLGroupBox.ExternalXMLField = "НПФЛ";
            this.NPFLGroupBox.Location = new System.Drawing.Point(3, 86);
            this.NPFLGroupBox.Name = "NPFLGroupBox";
            this.NPFLGroupBox.Size = new System.Drawing.Size(849, 58);
            this.NPFLGroupBox.TabIndex = 3;
            this.NPFLGroupBox.TabStop = false;
            this.NPFLGroupBox.Text = "НП ФЛ";
            // 
            // referenceFillerBtn3
            // 
            this.referenceFillerBtn3.Location = new System.Drawing.Point(741, 24);
            this.referenceFillerBtn3.Name = "referenceFillerBtn3";
            this.referenceFillerBtn3.RefCategory = "Физлица";
            this.referenceFillerBtn3.RefColumns = "INNFLEdit=ИНН;LastNameFLEdit=Фамилия;FirstNameFLEdit=Имя;MiddleNameFLEdit=Отчест" +
    "во";
            this.referenceFillerBtn3.Size = new System.Drawing.Size(102, 23);
            this.referenceFillerBtn3.TabIndex = 4;
            // 
            // courierGroupBox9
            // 
            this.courierGroupBox9.Controls.Add(this.MiddleNameFLEdit);
            this.courierGroupBox9.Controls.Add(this.FirstNameFLEdit);
            this.courierGroupBox9.Controls.Add(this.LastNameFLEdit);
            this.courierGroupBox9.Description = "Фамилия, имя, отчество физического лица";
            this.courierGroupBox9.ExternalXMLField = "ФИО";
            this.courierGroupBox9.Location = new System.Drawing.Point(175, 10);
            this.courierGroupBox9.Name = "courierGroupBox9";
            this.courierGroupBox9.Size = new System.Drawing.Size(560, 46);
            this.courierGroupBox9.TabIndex = 1;
            this.courierGroupBox9.TabStop = false;
            this.courierGroupBox9.Text = "ФИО";
            // 
            // MiddleNameFLEdit
            // 
            this.MiddleNameFLEdit.Description = "Отчество ИП - получателя банковской гарантии";
            this.MiddleNameFLEdit.ExternalXMLField = "Отчество";
            this.MiddleNameFLEdit.IsExternalXMLAttr = true;
            this.MiddleNameFLEdit.LabelText = "Отчество";
            this.MiddleNameFLEdit.Location = new System.Drawing.Point(371, 14);
            this.MiddleNameFLEdit.MaxTextLength = 60;
            this.MiddleNameFLEdit.Name = "MiddleNameFLEdit";
            this.MiddleNameFLEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.MiddleNameFLEdit.Required = false;
            this.MiddleNameFLEdit.Size = new System.Drawing.Size(177, 26);
            this.MiddleNameFLEdit.TabIndex = 2;
            this.MiddleNameFLEdit.TrimTextValue = true;
            this.MiddleNameFLEdit.XmlTagName = "secondNameFl";
            // 
            // FirstNameFLEdit
            // 
            this.FirstNameFLEdit.Description = "Имя ИП - получателя банковской гарантии";
            this.FirstNameFLEdit.ExternalXMLField = "Имя";
            this.FirstNameFLEdit.IsExternalXMLAttr = true;
            this.FirstNameFLEdit.LabelText = "Имя";
            this.FirstNameFLEdit.Location = new System.Drawing.Point(208, 15);
            this.FirstNameFLEdit.MaxTextLength = 60;
            this.FirstNameFLEdit.Name = "FirstNameFLEdit";
            this.FirstNameFLEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.FirstNameFLEdit.Required = true;
            this.FirstNameFLEdit.Size = new System.Drawing.Size(150, 25);
            this.FirstNameFLEdit.TabIndex = 1;
            this.FirstNameFLEdit.TrimTextValue = true;
            this.FirstNameFLEdit.XmlTagName = "nameFl";
            // 
            // LastNameFLEdit
            // 
            this.LastNameFLEdit.Description = "Фамилия ИП - получателя банковской гарантии";
            this.LastNameFLEdit.ExternalXMLField = "Фамилия";
            this.LastNameFLEdit.IsExternalXMLAttr = true;
            this.LastNameFLEdit.LabelText = "Фамилия";
            this.LastNameFLEdit.Location = new System.Drawing.Point(9, 15);
            this.LastNameFLEdit.MaxTextLength = 60;
            this.LastNameFLEdit.Name = "LastNameFLEdit";
            this.LastNameFLEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.LastNameFLEdit.Required = true;
            this.LastNameFLEdit.Size = new System.Drawing.Size(172, 25);
            this.LastNameFLEdit.TabIndex = 0;
            this.LastNameFLEdit.TrimTextValue = true;
            this.LastNameFLEdit.XmlTagName = "surnameFl";
            // 
            // INNFLEdit
            // 
            this.INNFLEdit.CheckPattern = "^([0-9]{12})$";
            this.INNFLEdit.Description = "ИНН физического лица";
            this.INNFLEdit.ExternalXMLField = "ИННФЛ";
            this.INNFLEdit.IsExternalXMLAttr = true;
            this.INNFLEdit.LabelText = "ИНН";
            this.INNFLEdit.Location = new System.Drawing.Point(19, 24);
            this.INNFLEdit.MaxTextLength = 12;
            this.INNFLEdit.Name = "INNFLEdit";
            this.INNFLEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.INNFLEdit.Required = true;
            this.INNFLEdit.Size = new System.Drawing.Size(150, 32);
            this.INNFLEdit.TabIndex = 0;
            this.INNFLEdit.ToolTipText = "ИНН физического лица, зарегистрированного в качестве индивидуального предпринима" +
    "теля";
            this.INNFLEdit.TrimTextValue = true;
            this.INNFLEdit.XmlTagName = "innFl";
            // 
            // NPULGroupBox
            // 
            this.NPULGroupBox.Controls.Add(this.referenceFillerBtn1);
            this.NPULGroupBox.Controls.Add(this.courierLabeledEditINNUL);
            this.NPULGroupBox.Controls.Add(this.courierLabeledEditNameOrg);
            this.NPULGroupBox.Controls.Add(this.courierLabeledEditKPPUL);
            this.NPULGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.NPULGroupBox.ExternalXMLField = "НПЮЛ";
            this.NPULGroupBox.Location = new System.Drawing.Point(3, 33);
            this.NPULGroupBox.Name = "NPULGroupBox";
            this.NPULGroupBox.Size = new System.Drawing.Size(849, 53);
            this.NPULGroupBox.TabIndex = 2;
            this.NPULGroupBox.TabStop = false;
            this.NPULGroupBox.Text = "НП ЮЛ";
            // 
            // referenceFillerBtn1
            // 
            this.referenceFillerBtn1.Location = new System.Drawing.Point(741, 18);
            this.referenceFillerBtn1.Name = "referenceFillerBtn1";
            this.referenceFillerBtn1.RefCategory = "SvedUL";
            this.referenceFillerBtn1.RefColumns = "courierLabeledEditNameOrg=Наименование ЮЛ;courierLabeledEditINNUL=ИНН;courierLabe" +
    "ledEditKPPUL=КПП";
            this.referenceFillerBtn1.Size = new System.Drawing.Size(102, 23);
            this.referenceFillerBtn1.TabIndex = 3;
            // 
            // courierLabeledEditINNUL
            // 
            this.courierLabeledEditINNUL.CheckPattern = "^([0-9]{10})$";
            this.courierLabeledEditINNUL.Description = "ИНН организации";
            this.courierLabeledEditINNUL.ExternalXMLField = "ИННЮЛ";
            this.courierLabeledEditINNUL.IsExternalXMLAttr = true;
            this.courierLabeledEditINNUL.LabelText = "ИНН";
            this.courierLabeledEditINNUL.Location = new System.Drawing.Point(383, 18);
            this.courierLabeledEditINNUL.MaxTextLength = 10;
            this.courierLabeledEditINNUL.Name = "courierLabeledEditINNUL";
            this.courierLabeledEditINNUL.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.courierLabeledEditINNUL.Required = true;
            this.courierLabeledEditINNUL.Size = new System.Drawing.Size(152, 25);
            this.courierLabeledEditINNUL.TabIndex = 1;
            this.courierLabeledEditINNUL.TrimTextValue = true;
            this.courierLabeledEditINNUL.XmlTagName = "orgInn";
            // 
            // courierLabeledEditNameOrg
            // 
            this.courierLabeledEditNameOrg.Description = "Наименование организации";
            this.courierLabeledEditNameOrg.ExternalXMLField = "НаимЮЛ";
            this.courierLabeledEditNameOrg.IsExternalXMLAttr = true;
            this.courierLabeledEditNameOrg.LabelText = "Наим. организации";
            this.courierLabeledEditNameOrg.Location = new System.Drawing.Point(6, 19);
            this.courierLabeledEditNameOrg.MaxTextLength = 1000;
            this.courierLabeledEditNameOrg.Name = "courierLabeledEditNameOrg";
            this.courierLabeledEditNameOrg.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.courierLabeledEditNameOrg.Required = true;
            this.courierLabeledEditNameOrg.Size = new System.Drawing.Size(341, 24);
            this.courierLabeledEditNameOrg.TabIndex = 0;
            this.courierLabeledEditNameOrg.TrimTextValue = true;
            this.courierLabeledEditNameOrg.XmlTagName = "naimOrg";
            // 
            // courierLabeledEditKPPUL
            // 
            this.courierLabeledEditKPPUL.CheckPattern = "^([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})([0-9]{2})([0-9A-F]{2})([0-9]{3})$";
            this.courierLabeledEditKPPUL.Description = "КПП";
            this.courierLabeledEditKPPUL.ExternalXMLField = "КПП";
            this.courierLabeledEditKPPUL.IsExternalXMLAttr = true;
            this.courierLabeledEditKPPUL.LabelText = "КПП";
            this.courierLabeledEditKPPUL.Location = new System.Drawing.Point(571, 19);
            this.courierLabeledEditKPPUL.MaxTextLength = 9;
            this.courierLabeledEditKPPUL.Name = "courierLabeledEditKPPUL";
            this.courierLabeledEditKPPUL.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.courierLabeledEditKPPUL.Required = true;
            this.courierLabeledEditKPPUL.Size = new System.Drawing.Size(152, 25);
            this.courierLabeledEditKPPUL.TabIndex = 2;
            this.courierLabeledEditKPPUL.TrimTextValue = true;
            this.courierLabeledEditKPPUL.XmlTagName = "orgKpp";
            // 
            // NPFLCheckBox
            // 
            this.NPFLCheckBox.AutoSize = true;
            this.NPFLCheckBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.NPFLCheckBox.IsExternalXMLAttr = true;
            this.NPFLCheckBox.Location = new System.Drawing.Point(3, 16);
            this.NPFLCheckBox.Name = "NPFLCheckBox";
            this.NPFLCheckBox.Required = false;
            this.NPFLCheckBox.Size = new System.Drawing.Size(849, 17);
            this.NPFLCheckBox.TabIndex = 0;
            this.NPFLCheckBox.Text = "НП ФЛ (поставьте этот флажок, если НП является физлицом)";
            this.NPFLCheckBox.UseVisualStyleBackColor = true;
            this.NPFLCheckBox.XmlTagName = "НПФЛТип";
            this.NPFLCheckBox.CheckedChanged += new System.EventHandler(this.NPFLCheckBox_CheckedChanged);
            // 
            // courierCheckBox1
            // 
            this.courierCheckBox1.AutoSize = true;
            this.courierCheckBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierCheckBox1.IsExternalXMLAttr = false;
            this.courierCheckBox1.Name = "courierCheckBox1";
            this.courierCheckBox1.TabIndex = 1;
            this.courierCheckBox1.Text = "Указать сведения о ранее представленном заявлении";
            this.courierCheckBox1.XmlTagName = "courierCheckBox1_СвПредДок";
            this.courierCheckBox1.CheckedChanged += new System.EventHandler(this.courierCheckBox1_CheckedChanged);
            this.courierCheckBox1.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierCheckBox1_CustomCheck);
            // 
            // form1110017_508
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(973, 898);
            this.Name = "form1110017_508";
            this.Text = "Заявление о ввозе товаров и уплате косвенных налогов";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.documentPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabControlMainDocBackground.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.courierGroupBoxSvedZ.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage8.ResumeLayout(false);
            this.courierGroupBox1.ResumeLayout(false);
            this.courierGroupBox2.ResumeLayout(false);
            this.courierGroupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.courierGroupBox3.ResumeLayout(false);
            this.courierGroupBox4.ResumeLayout(false);
            this.courierGroupBox4.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.courierCloneTabControl1.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.tabPage7.ResumeLayout(false);
            this.courierGroupBox5.ResumeLayout(false);
            this.courierGroupBox6.ResumeLayout(false);
            this.courierGroupBox6.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.courierCloneTabControl3.ResumeLayout(false);
            this.tabPage10.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.courierGroupBox7.ResumeLayout(false);
            this.courierGroupBox7.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
