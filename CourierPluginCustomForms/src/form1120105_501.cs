/*
 * A document-entry form whose constructor sets the file prefix, document type, code and version,
 * then builds the controls unless plugins are still loading. Each input control and each nested
 * group box carries an ExternalXMLField name. createGenerator returns a generator built from the
 * form and its document, and setGenFields hands that generator the identity panel ucUdLichn.
 * Changing npComboBox or clicking EditNPButton runs updUdLichn. That method shows the panel only
 * when IsSenderUL is false, then refills it from getNPAbonent.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Courier.NET.VisualComponents;
using CourierPluginCustomForms.generators;
using CourierPluginCustomForms.BS;

namespace CourierPluginCustomForms
{
	public class form1120105_501 : CourierExtDocForm
	{
        private CourierGroupBox courierGroupBox4;
        private CourierLabel courierLabel2;
        private CourierLabel courierLabel1;
        private CourierLabel courierLabel4;
        private CourierLabel courierLabel3;
        public PanelUdLichn ucUdLichn;
        private Label label4;
        private Label label5;
		protected CourierLabeledEdit codeSwiftEdit1;
		protected CourierLabeledEdit courierLabeledEdit1;
        protected CourierGroupBox courierGroupBox1;
		protected CourierDatePicker chetaDateDatePicker1;
        protected CheckBox cbIndivid;
		protected CourierLabeledEdit addrBankEdit1;
		protected CourierLabeledEdit bankNameEdit1;
		protected CourierGroupBox courierGroupBox2;
		protected CourierGroupBox courierGroupBox5;
		protected CourierGroupBox courierGroupBox3;
		protected CourierLabeledEdit razrNumLabeledEdit2;
		protected CourierLabeledEdit naimOrganLabeledEdit1;
		protected CourierDatePicker schetOtkrDatePicker1;
		protected CourierLabeledEdit numDogBankSchEdit1;
		protected CourierDatePicker razrEndDatePicker1;
		protected CourierDatePicker razrDatePicker1;
        protected Courier.NET.VisualComponents.ReferencePicker referencePicker1;
        /// <summary> 
		/// Required designer variable.
		/// </summary>
        private IContainer components = null;

		public form1120105_501()
		{
			FileNamePrefix = "UT_UVSCHRAZR_";
            DocType = "UT229";
            DocCode = "1120105";
            // Virtual, so a derived form's override sets DocVersion here, before the early return,
            // replacing the 5.01 default.
            setDocVersion();

			// During plugin loading only the identifiers above are set; InitializeComponent is
			// skipped, so every control field stays null.
			if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress)
				return;

			//Required for Windows Form Designer support
			InitializeComponent();
            Utils.uncheckNonRequiredDatePickers(this);
        }
        
        /// <summary>
        /// Called by createGenerator after the generator is constructed; derived forms can override
        /// it to pass further controls.
        /// </summary>
        protected virtual void setGenFields(Generator_OPDOCNO_ATTACH gen)
        {
            gen.udLich = ucUdLichn;
        }

        public override Courier.NET.engine.IFormatXMLGenerator createGenerator()
        {
            Generator_OPDOCNO_ATTACH gen = new Generator_OPDOCNO_ATTACH(this, docPlugin.getDocument() as Courier.NET.DB.CourierDocument);
            setGenFields(gen);

            return gen;
        }

        protected virtual void setDocVersion()
        {
            DocVersion = "5.01";
        }

        private void npComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            updUdLichn();
        }

        private void updUdLichn()
        {
            // Chained assignment: all three receive !IsSenderUL, so when IsSenderUL is true the
            // panel is hidden and disabled, and cbIndivid is disabled.
            ucUdLichn.Enabled = cbIndivid.Enabled = ucUdLichn.Visible = !IsSenderUL;
            courierGroupBox1.Dock = DockStyle.None;
            courierGroupBox1.Dock = DockStyle.Fill;//заставляет перерисовывать все правильно

            // While IsFormLoading is true only visibility and layout change; the panel's data is
            // not replaced from getNPAbonent.
            if (IsFormLoading)
                return;

            var ab = getNPAbonent();
            ucUdLichn.setPassportDataFromBase(ab);
        }

        private void EditNPButton_Click(object sender, EventArgs e)
        {
            updUdLichn();
        }

        private void cbIndivid_CheckedChanged(object sender, EventArgs e)
        {
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Besides layout, this wires npComboBox and EditNPButton to updUdLichn; ucUdLichn starts
        /// hidden until that method first runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierGroupBox5 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.razrEndDatePicker1 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel4 = new Courier.NET.VisualComponents.CourierLabel();
            this.razrDatePicker1 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel3 = new Courier.NET.VisualComponents.CourierLabel();
            this.razrNumLabeledEdit2 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.naimOrganLabeledEdit1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox3 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.schetOtkrDatePicker1 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.chetaDateDatePicker1 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel2 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabel1 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabeledEdit1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.numDogBankSchEdit1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox2 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.courierGroupBox4 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.referencePicker1 = new Courier.NET.VisualComponents.ReferencePicker();
            this.addrBankEdit1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.codeSwiftEdit1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.bankNameEdit1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.cbIndivid = new System.Windows.Forms.CheckBox();
            this.ucUdLichn = new CourierPluginCustomForms.BS.PanelUdLichn();
            this.groupBox1.SuspendLayout();
            this.documentPanel.SuspendLayout();
            this.courierGroupBox1.SuspendLayout();
            this.courierGroupBox5.SuspendLayout();
            this.courierGroupBox3.SuspendLayout();
            this.courierGroupBox2.SuspendLayout();
            this.courierGroupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(379, 49);
            // 
            // npComboBox
            // 
            this.npComboBox.SelectedIndexChanged += new System.EventHandler(this.npComboBox_SelectedIndexChanged);
            // 
            // taxAgency
            // 
            this.taxAgency.Location = new System.Drawing.Point(414, 41);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbIndivid);
            this.groupBox1.Location = new System.Drawing.Point(0, 60);
            this.groupBox1.Size = new System.Drawing.Size(943, 76);
            this.groupBox1.Controls.SetChildIndex(this.npComboBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.signerComboBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.label1, 0);
            this.groupBox1.Controls.SetChildIndex(this.label2, 0);
            this.groupBox1.Controls.SetChildIndex(this.kppTextBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.label3, 0);
            this.groupBox1.Controls.SetChildIndex(this.label22, 0);
            this.groupBox1.Controls.SetChildIndex(this.taxAgency, 0);
            this.groupBox1.Controls.SetChildIndex(this.EditNPButton, 0);
            this.groupBox1.Controls.SetChildIndex(this.cbIndivid, 0);
            // 
            // documentPanel
            // 
            this.documentPanel.Controls.Add(this.courierGroupBox1);
            this.documentPanel.Controls.Add(this.ucUdLichn);
            this.documentPanel.Location = new System.Drawing.Point(0, 136);
            this.documentPanel.Size = new System.Drawing.Size(943, 480);
            this.documentPanel.Text = "";
            // 
            // EditNPButton
            // 
            this.EditNPButton.Click += new System.EventHandler(this.EditNPButton_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Location = new System.Drawing.Point(0, 616);
            this.panel1.Size = new System.Drawing.Size(943, 47);
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.courierGroupBox5);
            this.courierGroupBox1.Controls.Add(this.courierGroupBox3);
            this.courierGroupBox1.Controls.Add(this.courierGroupBox2);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "УвСчетРазр";
            this.courierGroupBox1.Location = new System.Drawing.Point(3, 96);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(937, 381);
            this.courierGroupBox1.TabIndex = 0;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Уведомление о наличии счета в банке за пределами территории РФ";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // courierGroupBox5
            // 
            this.courierGroupBox5.Controls.Add(this.razrEndDatePicker1);
            this.courierGroupBox5.Controls.Add(this.courierLabel4);
            this.courierGroupBox5.Controls.Add(this.razrDatePicker1);
            this.courierGroupBox5.Controls.Add(this.courierLabel3);
            this.courierGroupBox5.Controls.Add(this.razrNumLabeledEdit2);
            this.courierGroupBox5.Controls.Add(this.naimOrganLabeledEdit1);
            this.courierGroupBox5.Description = null;
            this.courierGroupBox5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox5.ExternalXMLField = "РазрОткрСчет";
            this.courierGroupBox5.Location = new System.Drawing.Point(3, 265);
            this.courierGroupBox5.Name = "courierGroupBox5";
            this.courierGroupBox5.Size = new System.Drawing.Size(931, 113);
            this.courierGroupBox5.TabIndex = 4;
            this.courierGroupBox5.TabStop = false;
            this.courierGroupBox5.Text = "Данные о разрешении органа валютного контроля, на основании которого открыт счет " +
    "в банке, расположенном за пределами территории Российской Федерации";
            this.courierGroupBox5.ToolTipText = null;
            // 
            // razrEndDatePicker1
            // 
            this.razrEndDatePicker1.BackColor = System.Drawing.Color.White;
            this.razrEndDatePicker1.CheckPattern = null;
            this.razrEndDatePicker1.Description = null;
            this.razrEndDatePicker1.DontCheckEmpty = false;
            this.razrEndDatePicker1.ExternalXMLField = "ДатаКонРазр";
            this.razrEndDatePicker1.ExternalXMLWriteEmpty = false;
            this.razrEndDatePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.razrEndDatePicker1.IsDocHeader = false;
            this.razrEndDatePicker1.IsExternalXMLAttr = true;
            this.razrEndDatePicker1.Location = new System.Drawing.Point(630, 56);
            this.razrEndDatePicker1.Name = "razrEndDatePicker1";
            this.razrEndDatePicker1.Required = true;
            this.razrEndDatePicker1.Size = new System.Drawing.Size(152, 20);
            this.razrEndDatePicker1.TabIndex = 5;
            this.razrEndDatePicker1.ToolTipText = null;
            this.razrEndDatePicker1.XmlTagName = "courierDatePicker1_";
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
            this.courierLabel4.IsDocHeader = false;
            this.courierLabel4.IsExternalXMLAttr = false;
            this.courierLabel4.Location = new System.Drawing.Point(426, 60);
            this.courierLabel4.Name = "courierLabel4";
            this.courierLabel4.Required = false;
            this.courierLabel4.Size = new System.Drawing.Size(204, 13);
            this.courierLabel4.TabIndex = 4;
            this.courierLabel4.Text = "Дата окончания действия разрешения";
            this.courierLabel4.ToolTipText = null;
            this.courierLabel4.TrimTextValue = false;
            this.courierLabel4.XmlTagName = "courierLabel4_";
            // 
            // razrDatePicker1
            // 
            this.razrDatePicker1.BackColor = System.Drawing.Color.White;
            this.razrDatePicker1.CheckPattern = null;
            this.razrDatePicker1.Description = null;
            this.razrDatePicker1.DontCheckEmpty = false;
            this.razrDatePicker1.ExternalXMLField = "ДатаРазр";
            this.razrDatePicker1.ExternalXMLWriteEmpty = false;
            this.razrDatePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.razrDatePicker1.IsDocHeader = false;
            this.razrDatePicker1.IsExternalXMLAttr = true;
            this.razrDatePicker1.Location = new System.Drawing.Point(255, 56);
            this.razrDatePicker1.Name = "razrDatePicker1";
            this.razrDatePicker1.Required = true;
            this.razrDatePicker1.Size = new System.Drawing.Size(163, 20);
            this.razrDatePicker1.TabIndex = 3;
            this.razrDatePicker1.ToolTipText = null;
            this.razrDatePicker1.XmlTagName = "razrDatePicker1_ДатаРазр";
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
            this.courierLabel3.IsDocHeader = false;
            this.courierLabel3.IsExternalXMLAttr = false;
            this.courierLabel3.Location = new System.Drawing.Point(5, 60);
            this.courierLabel3.Name = "courierLabel3";
            this.courierLabel3.Required = false;
            this.courierLabel3.Size = new System.Drawing.Size(138, 13);
            this.courierLabel3.TabIndex = 2;
            this.courierLabel3.Text = "Дата выдачи разрешения";
            this.courierLabel3.ToolTipText = null;
            this.courierLabel3.TrimTextValue = false;
            this.courierLabel3.XmlTagName = "courierLabel3_";
            // 
            // razrNumLabeledEdit2
            // 
            this.razrNumLabeledEdit2.CheckPattern = null;
            this.razrNumLabeledEdit2.Description = "Номер разрешения";
            this.razrNumLabeledEdit2.DontCheckEmpty = false;
            this.razrNumLabeledEdit2.ExternalXMLField = "НомРазр";
            this.razrNumLabeledEdit2.ExternalXMLWriteEmpty = false;
            this.razrNumLabeledEdit2.IsDocHeader = false;
            this.razrNumLabeledEdit2.IsExternalXMLAttr = true;
            this.razrNumLabeledEdit2.LabelColor = System.Drawing.SystemColors.WindowText;
            this.razrNumLabeledEdit2.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.razrNumLabeledEdit2.LabelText = "Номер разрешения";
            this.razrNumLabeledEdit2.Location = new System.Drawing.Point(524, 30);
            this.razrNumLabeledEdit2.MaxTextLength = 26;
            this.razrNumLabeledEdit2.Name = "razrNumLabeledEdit2";
            this.razrNumLabeledEdit2.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.razrNumLabeledEdit2.ReadOnly = false;
            this.razrNumLabeledEdit2.Required = true;
            this.razrNumLabeledEdit2.Size = new System.Drawing.Size(258, 20);
            this.razrNumLabeledEdit2.TabIndex = 1;
            this.razrNumLabeledEdit2.ToolTipText = null;
            this.razrNumLabeledEdit2.TrimTextValue = false;
            this.razrNumLabeledEdit2.XmlTagName = "razrNumLabeledEdit2";
            // 
            // naimOrganLabeledEdit1
            // 
            this.naimOrganLabeledEdit1.CheckPattern = null;
            this.naimOrganLabeledEdit1.Description = "Наименование органа, выдавшего разрешение";
            this.naimOrganLabeledEdit1.DontCheckEmpty = false;
            this.naimOrganLabeledEdit1.ExternalXMLField = "НаимОргРазр";
            this.naimOrganLabeledEdit1.ExternalXMLWriteEmpty = false;
            this.naimOrganLabeledEdit1.IsDocHeader = false;
            this.naimOrganLabeledEdit1.IsExternalXMLAttr = true;
            this.naimOrganLabeledEdit1.LabelColor = System.Drawing.SystemColors.WindowText;
            this.naimOrganLabeledEdit1.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.naimOrganLabeledEdit1.LabelText = "Наименование органа, выдавшего разрешение";
            this.naimOrganLabeledEdit1.Location = new System.Drawing.Point(5, 30);
            this.naimOrganLabeledEdit1.MaxTextLength = 255;
            this.naimOrganLabeledEdit1.Name = "naimOrganLabeledEdit1";
            this.naimOrganLabeledEdit1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.naimOrganLabeledEdit1.ReadOnly = false;
            this.naimOrganLabeledEdit1.Required = true;
            this.naimOrganLabeledEdit1.Size = new System.Drawing.Size(417, 21);
            this.naimOrganLabeledEdit1.TabIndex = 0;
            this.naimOrganLabeledEdit1.ToolTipText = null;
            this.naimOrganLabeledEdit1.TrimTextValue = false;
            this.naimOrganLabeledEdit1.XmlTagName = "naimOrganLabeledEdit1";
            // 
            // courierGroupBox3
            // 
            this.courierGroupBox3.Controls.Add(this.schetOtkrDatePicker1);
            this.courierGroupBox3.Controls.Add(this.chetaDateDatePicker1);
            this.courierGroupBox3.Controls.Add(this.courierLabel2);
            this.courierGroupBox3.Controls.Add(this.courierLabel1);
            this.courierGroupBox3.Controls.Add(this.courierLabeledEdit1);
            this.courierGroupBox3.Controls.Add(this.numDogBankSchEdit1);
            this.courierGroupBox3.Description = null;
            this.courierGroupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierGroupBox3.ExternalXMLField = "СвСчетИно";
            this.courierGroupBox3.Location = new System.Drawing.Point(3, 194);
            this.courierGroupBox3.Name = "courierGroupBox3";
            this.courierGroupBox3.Size = new System.Drawing.Size(931, 71);
            this.courierGroupBox3.TabIndex = 3;
            this.courierGroupBox3.TabStop = false;
            this.courierGroupBox3.Text = "Сведения о счете в банке";
            this.courierGroupBox3.ToolTipText = null;
            // 
            // schetOtkrDatePicker1
            // 
            this.schetOtkrDatePicker1.BackColor = System.Drawing.Color.White;
            this.schetOtkrDatePicker1.CheckPattern = null;
            this.schetOtkrDatePicker1.Description = null;
            this.schetOtkrDatePicker1.DontCheckEmpty = false;
            this.schetOtkrDatePicker1.ExternalXMLField = "ДатаСчОткр";
            this.schetOtkrDatePicker1.ExternalXMLWriteEmpty = false;
            this.schetOtkrDatePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.schetOtkrDatePicker1.IsDocHeader = false;
            this.schetOtkrDatePicker1.IsExternalXMLAttr = true;
            this.schetOtkrDatePicker1.Location = new System.Drawing.Point(479, 45);
            this.schetOtkrDatePicker1.Name = "schetOtkrDatePicker1";
            this.schetOtkrDatePicker1.Required = true;
            this.schetOtkrDatePicker1.Size = new System.Drawing.Size(135, 20);
            this.schetOtkrDatePicker1.TabIndex = 5;
            this.schetOtkrDatePicker1.ToolTipText = null;
            this.schetOtkrDatePicker1.XmlTagName = "schetOtkrDatePicker1_ДатаСчОткр";
            // 
            // chetaDateDatePicker1
            // 
            this.chetaDateDatePicker1.BackColor = System.Drawing.Color.AntiqueWhite;
            this.chetaDateDatePicker1.CheckPattern = null;
            this.chetaDateDatePicker1.Description = "Дата договора банковского счета";
            this.chetaDateDatePicker1.DontCheckEmpty = false;
            this.chetaDateDatePicker1.ExternalXMLField = "ДатаДогСчет";
            this.chetaDateDatePicker1.ExternalXMLWriteEmpty = false;
            this.chetaDateDatePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.chetaDateDatePicker1.IsDocHeader = false;
            this.chetaDateDatePicker1.IsExternalXMLAttr = true;
            this.chetaDateDatePicker1.Location = new System.Drawing.Point(196, 45);
            this.chetaDateDatePicker1.Name = "chetaDateDatePicker1";
            this.chetaDateDatePicker1.Required = false;
            this.chetaDateDatePicker1.ShowCheckBox = true;
            this.chetaDateDatePicker1.Size = new System.Drawing.Size(144, 20);
            this.chetaDateDatePicker1.TabIndex = 4;
            this.chetaDateDatePicker1.ToolTipText = null;
            this.chetaDateDatePicker1.XmlTagName = "chetaDateDatePicker1_ДатаДогСчет";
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
            this.courierLabel2.IsDocHeader = false;
            this.courierLabel2.IsExternalXMLAttr = false;
            this.courierLabel2.Location = new System.Drawing.Point(358, 49);
            this.courierLabel2.Name = "courierLabel2";
            this.courierLabel2.Required = false;
            this.courierLabel2.Size = new System.Drawing.Size(115, 13);
            this.courierLabel2.TabIndex = 3;
            this.courierLabel2.Text = "Дата открытия счета";
            this.courierLabel2.ToolTipText = null;
            this.courierLabel2.TrimTextValue = false;
            this.courierLabel2.XmlTagName = "courierLabel2_";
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
            this.courierLabel1.IsDocHeader = false;
            this.courierLabel1.IsExternalXMLAttr = false;
            this.courierLabel1.Location = new System.Drawing.Point(6, 49);
            this.courierLabel1.Name = "courierLabel1";
            this.courierLabel1.Required = false;
            this.courierLabel1.Size = new System.Drawing.Size(182, 13);
            this.courierLabel1.TabIndex = 2;
            this.courierLabel1.Text = "Дата договора банковского счета";
            this.courierLabel1.ToolTipText = null;
            this.courierLabel1.TrimTextValue = false;
            this.courierLabel1.XmlTagName = "courierLabel1_";
            // 
            // courierLabeledEdit1
            // 
            this.courierLabeledEdit1.CheckPattern = null;
            this.courierLabeledEdit1.Description = "Номер счета";
            this.courierLabeledEdit1.DontCheckEmpty = false;
            this.courierLabeledEdit1.ExternalXMLField = "НомСчет";
            this.courierLabeledEdit1.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit1.IsDocHeader = false;
            this.courierLabeledEdit1.IsExternalXMLAttr = true;
            this.courierLabeledEdit1.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit1.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit1.LabelText = "Номер счета";
            this.courierLabeledEdit1.Location = new System.Drawing.Point(358, 20);
            this.courierLabeledEdit1.MaxTextLength = 30;
            this.courierLabeledEdit1.Name = "courierLabeledEdit1";
            this.courierLabeledEdit1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.courierLabeledEdit1.ReadOnly = false;
            this.courierLabeledEdit1.Required = true;
            this.courierLabeledEdit1.Size = new System.Drawing.Size(256, 21);
            this.courierLabeledEdit1.TabIndex = 1;
            this.courierLabeledEdit1.ToolTipText = null;
            this.courierLabeledEdit1.TrimTextValue = true;
            this.courierLabeledEdit1.XmlTagName = "_";
            // 
            // numDogBankSchEdit1
            // 
            this.numDogBankSchEdit1.CheckPattern = null;
            this.numDogBankSchEdit1.Description = "Номер договора банковского счета";
            this.numDogBankSchEdit1.DontCheckEmpty = false;
            this.numDogBankSchEdit1.ExternalXMLField = "НомДогСчет";
            this.numDogBankSchEdit1.ExternalXMLWriteEmpty = false;
            this.numDogBankSchEdit1.IsDocHeader = false;
            this.numDogBankSchEdit1.IsExternalXMLAttr = true;
            this.numDogBankSchEdit1.LabelColor = System.Drawing.SystemColors.WindowText;
            this.numDogBankSchEdit1.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.numDogBankSchEdit1.LabelText = "Номер договора банковского счета";
            this.numDogBankSchEdit1.Location = new System.Drawing.Point(6, 20);
            this.numDogBankSchEdit1.MaxTextLength = 26;
            this.numDogBankSchEdit1.Name = "numDogBankSchEdit1";
            this.numDogBankSchEdit1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.numDogBankSchEdit1.ReadOnly = false;
            this.numDogBankSchEdit1.Required = false;
            this.numDogBankSchEdit1.Size = new System.Drawing.Size(334, 21);
            this.numDogBankSchEdit1.TabIndex = 0;
            this.numDogBankSchEdit1.ToolTipText = null;
            this.numDogBankSchEdit1.TrimTextValue = true;
            this.numDogBankSchEdit1.XmlTagName = "numDogBankSchEdit1";
            // 
            // courierGroupBox2
            // 
            this.courierGroupBox2.Controls.Add(this.label5);
            this.courierGroupBox2.Controls.Add(this.courierGroupBox4);
            this.courierGroupBox2.Controls.Add(this.codeSwiftEdit1);
            this.courierGroupBox2.Controls.Add(this.bankNameEdit1);
            this.courierGroupBox2.Description = null;
            this.courierGroupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierGroupBox2.ExternalXMLField = "СвБанкИно";
            this.courierGroupBox2.Location = new System.Drawing.Point(3, 16);
            this.courierGroupBox2.Name = "courierGroupBox2";
            this.courierGroupBox2.Size = new System.Drawing.Size(931, 178);
            this.courierGroupBox2.TabIndex = 2;
            this.courierGroupBox2.TabStop = false;
            this.courierGroupBox2.Text = "Сведения о банке, расположенном за пределами территории РФ";
            this.courierGroupBox2.ToolTipText = null;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(11, 67);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(126, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "CODE (SWIFT) или БИК";
            // 
            // courierGroupBox4
            // 
            this.courierGroupBox4.Controls.Add(this.label4);
            this.courierGroupBox4.Controls.Add(this.referencePicker1);
            this.courierGroupBox4.Controls.Add(this.addrBankEdit1);
            this.courierGroupBox4.Description = null;
            this.courierGroupBox4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.courierGroupBox4.ExternalXMLField = "АдрБанкИно";
            this.courierGroupBox4.Location = new System.Drawing.Point(3, 95);
            this.courierGroupBox4.Name = "courierGroupBox4";
            this.courierGroupBox4.Size = new System.Drawing.Size(925, 80);
            this.courierGroupBox4.TabIndex = 2;
            this.courierGroupBox4.TabStop = false;
            this.courierGroupBox4.Text = "Полный адрес местонахождения банка";
            this.courierGroupBox4.ToolTipText = null;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 55);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(273, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Цифровой код страны места нахождения (по ОКСМ)";
            // 
            // referencePicker1
            // 
            this.referencePicker1.CheckPattern = null;
            this.referencePicker1.Description = null;
            this.referencePicker1.DontCheckEmpty = false;
            this.referencePicker1.ExternalXMLField = "КодСтр";
            this.referencePicker1.ExternalXMLWriteEmpty = false;
            this.referencePicker1.IsDocHeader = false;
            this.referencePicker1.IsExternalXMLAttr = true;
            this.referencePicker1.Location = new System.Drawing.Point(287, 49);
            this.referencePicker1.Name = "referencePicker1";
            this.referencePicker1.ReferenceCategory = "Гражданство";
            this.referencePicker1.Required = true;
            this.referencePicker1.SelectCriteria = null;
            this.referencePicker1.Size = new System.Drawing.Size(114, 26);
            this.referencePicker1.TabIndex = 2;
            this.referencePicker1.ToolTipText = null;
            this.referencePicker1.UseKeyAsValueText = true;
            this.referencePicker1.XmlTagName = "ReferencePicker_КодСтр";
            // 
            // addrBankEdit1
            // 
            this.addrBankEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.addrBankEdit1.CheckPattern = "^[a-zA-Z0-9\\.\\,\\(\\)\\-\\/ ]{1,255}$";
            this.addrBankEdit1.Description = "Адрес за пределами Российской Федерации";
            this.addrBankEdit1.DontCheckEmpty = false;
            this.addrBankEdit1.ExternalXMLField = "АдрТекст";
            this.addrBankEdit1.ExternalXMLWriteEmpty = false;
            this.addrBankEdit1.IsDocHeader = false;
            this.addrBankEdit1.IsExternalXMLAttr = true;
            this.addrBankEdit1.LabelColor = System.Drawing.SystemColors.WindowText;
            this.addrBankEdit1.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));            
            this.addrBankEdit1.LabelText = "Адрес";
            this.addrBankEdit1.Location = new System.Drawing.Point(11, 19);
            this.addrBankEdit1.MaxTextLength = 255;
            this.addrBankEdit1.Name = "addrBankEdit1";
            this.addrBankEdit1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.addrBankEdit1.ReadOnly = false;
            this.addrBankEdit1.Required = true;
            this.addrBankEdit1.Size = new System.Drawing.Size(905, 21);
            this.addrBankEdit1.TabIndex = 1;
            this.addrBankEdit1.ToolTipText = null;
            this.addrBankEdit1.TrimTextValue = true;
            this.addrBankEdit1.XmlTagName = "addrBankEdit1";
            // 
            // codeSwiftEdit1
            // 
            this.codeSwiftEdit1.CheckPattern = null;
            this.codeSwiftEdit1.Description = "CODE (SWIFT) или БИК";
            this.codeSwiftEdit1.DontCheckEmpty = false;
            this.codeSwiftEdit1.ExternalXMLField = "CODE";
            this.codeSwiftEdit1.ExternalXMLWriteEmpty = false;
            this.codeSwiftEdit1.IsDocHeader = false;
            this.codeSwiftEdit1.IsExternalXMLAttr = true;
            this.codeSwiftEdit1.LabelColor = System.Drawing.SystemColors.WindowText;
            this.codeSwiftEdit1.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.codeSwiftEdit1.LabelText = "";
            this.codeSwiftEdit1.Location = new System.Drawing.Point(143, 63);
            this.codeSwiftEdit1.MaxTextLength = 25;
            this.codeSwiftEdit1.Name = "codeSwiftEdit1";
            this.codeSwiftEdit1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.codeSwiftEdit1.ReadOnly = false;
            this.codeSwiftEdit1.Required = true;
            this.codeSwiftEdit1.Size = new System.Drawing.Size(330, 20);
            this.codeSwiftEdit1.TabIndex = 1;
            this.codeSwiftEdit1.ToolTipText = null;
            this.codeSwiftEdit1.TrimTextValue = true;
            this.codeSwiftEdit1.XmlTagName = "codeSwiftEdit1";
            // 
            // bankNameEdit1
            // 
            this.bankNameEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bankNameEdit1.CheckPattern = "^[a-zA-Z0-9\\.\\,\\(\\)\\-\\/ ]{1,1000}$";
            this.bankNameEdit1.Description = "Наименование банка, в котором ведется счет";
            this.bankNameEdit1.DontCheckEmpty = false;
            this.bankNameEdit1.ExternalXMLField = "НаимБанкИно";
            this.bankNameEdit1.ExternalXMLWriteEmpty = false;
            this.bankNameEdit1.IsDocHeader = false;
            this.bankNameEdit1.IsExternalXMLAttr = true;
            this.bankNameEdit1.LabelColor = System.Drawing.SystemColors.WindowText;
            this.bankNameEdit1.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));            
            this.bankNameEdit1.LabelText = "Наименование банка, в котором ведется счет";
            this.bankNameEdit1.Location = new System.Drawing.Point(6, 18);
            this.bankNameEdit1.MaxTextLength = 1000;
            this.bankNameEdit1.Name = "bankNameEdit1";
            this.bankNameEdit1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.bankNameEdit1.ReadOnly = false;
            this.bankNameEdit1.Required = true;
            this.bankNameEdit1.Size = new System.Drawing.Size(916, 39);
            this.bankNameEdit1.TabIndex = 0;
            this.bankNameEdit1.ToolTipText = null;
            this.bankNameEdit1.TrimTextValue = false;
            this.bankNameEdit1.XmlTagName = "bankNameEdit1";
            // 
            // cbIndivid
            // 
            this.cbIndivid.AutoSize = true;
            this.cbIndivid.Location = new System.Drawing.Point(528, 47);
            this.cbIndivid.Name = "cbIndivid";
            this.cbIndivid.Size = new System.Drawing.Size(106, 17);
            this.cbIndivid.TabIndex = 9;
            this.cbIndivid.Text = "Подписант - ИП";
            this.cbIndivid.UseVisualStyleBackColor = true;
            this.cbIndivid.Visible = false;
            this.cbIndivid.CheckedChanged += new System.EventHandler(this.cbIndivid_CheckedChanged);
            // 
            // ucUdLichn
            // 
            this.ucUdLichn.Description = null;
            this.ucUdLichn.Dock = System.Windows.Forms.DockStyle.Top;
            this.ucUdLichn.ExternalXMLField = "УдЛичнФЛ";
            this.ucUdLichn.Location = new System.Drawing.Point(3, 16);
            this.ucUdLichn.Name = "ucUdLichn";
            this.ucUdLichn.Size = new System.Drawing.Size(937, 80);
            this.ucUdLichn.TabIndex = 5;
            this.ucUdLichn.ToolTipText = null;
            this.ucUdLichn.Visible = false;
            this.ucUdLichn.XmlTagName = null;
            // 
            // form1120105_501
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(943, 663);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "form1120105_501";
            this.Text = "form1120105_501";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.documentPanel.ResumeLayout(false);
            this.courierGroupBox1.ResumeLayout(false);
            this.courierGroupBox5.ResumeLayout(false);
            this.courierGroupBox5.PerformLayout();
            this.courierGroupBox3.ResumeLayout(false);
            this.courierGroupBox3.PerformLayout();
            this.courierGroupBox2.ResumeLayout(false);
            this.courierGroupBox2.PerformLayout();
            this.courierGroupBox4.ResumeLayout(false);
            this.courierGroupBox4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }      
	}
}
