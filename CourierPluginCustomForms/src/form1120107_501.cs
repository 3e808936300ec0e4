/*
 * A document form that lays out bank and account fields, each bound to an external XML field name,
 * and hands XML creation to a Generator_OPDOCNO_ATTACH built in createGenerator. The constructor
 * sets the document identifiers and then builds the controls. After that, the message-kind combo
 * decides whether the closing date is required. The identity-document panel and its checkbox
 * follow IsSenderUL whenever the taxpayer choice changes or its edit button is clicked.
 */
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using CourierPluginCustomForms.generators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace CourierPluginCustomForms
{
    public partial class form1120107_501 : CourierExtDocForm
    {

        #region Controls
        private Courier.NET.VisualComponents.CourierLabel courierLabel3;
        private Courier.NET.VisualComponents.CourierLabel courierLabel2;
        private Courier.NET.VisualComponents.CourierLabel courierLabel1;

        /// <summary>
        /// Identity-document panel, shown and enabled only when IsSenderUL is false;
        /// createGenerator passes it to the generator through setGenFields.
        /// </summary>
        protected CourierPluginCustomForms.BS.PanelUdLichn ucUdLichn;
        protected Courier.NET.VisualComponents.CourierGroupBox courierGroupBox1;

        protected Courier.NET.VisualComponents.CourierGroupBox courierGroupBox3;

        protected Courier.NET.VisualComponents.CourierLabeledEdit numDogBankSchEdit1;

        /// <summary>
        /// Closing-date picker whose Required and ShowCheckBox flags are reset every time the
        /// cbPrSoobsh selection changes.
        /// </summary>
        protected Courier.NET.VisualComponents.CourierDatePicker DataSchZakr;

        protected Courier.NET.VisualComponents.CourierDatePicker schetOpenDatePicker1;
        protected Courier.NET.VisualComponents.CourierDatePicker schetDatePicker1;
        protected Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEdit1;
        protected System.Windows.Forms.Panel panel3;
        protected Courier.NET.VisualComponents.CourierComboBox cbPrSoobsh;
        protected System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel5;
        protected Courier.NET.VisualComponents.CourierLabeledEdit codeSwiftEdit1;
        protected Courier.NET.VisualComponents.CourierGroupBox courierGroupBox2;
        protected Courier.NET.VisualComponents.CourierGroupBox courierGroupBox4;
        protected System.Windows.Forms.Label label5;
        protected Courier.NET.VisualComponents.ReferencePicker referencePicker1;
        protected Courier.NET.VisualComponents.CourierLabeledEdit addrBankEdit1;
        protected Courier.NET.VisualComponents.CourierLabeledEdit bankNameEdit1;
        protected System.Windows.Forms.Label label6;
        protected System.Windows.Forms.CheckBox cbIndivid;
        #endregion Controls

        private System.ComponentModel.IContainer components = null;

        public form1120107_501()
        {
            FileNamePrefix = "UT_UVSCHOTKR_";
            DocType = "UT229";
            DocCode = "1120107";
            DocVersion = "5.01";

            // The identifiers above are set before this return, so they exist even when controls
            // are never created.
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress) return;

            InitializeComponent();

            // Applies the closing-date rule for the combo's starting selection, because no
            // SelectedIndexChanged event has fired yet.
            dataSchZakr_SelectedIndexChanged(null, EventArgs.Empty);
            // Runs after the line above, so the closing date's Required flag is already decided.
            Utils.uncheckNonRequiredDatePickers(this);
        }

        /// <summary>
        /// Subclasses can override this to hand more controls to the generator; the base version
        /// passes only the identity panel.
        /// </summary>
        protected virtual void setGenFields(Generator_OPDOCNO_ATTACH gen)
        {
            gen.udLich = ucUdLichn;
        }

        void updUdLichn()
        {
            // A chained assignment, so all three properties get the same value, !IsSenderUL.
            ucUdLichn.Enabled = cbIndivid.Enabled = ucUdLichn.Visible = !IsSenderUL;
            // Docking the group box to None and back to Fill makes it take up the space left after
            // the top-docked identity panel is shown or hidden.
            courierGroupBox1.Dock = DockStyle.None;
            courierGroupBox1.Dock = DockStyle.Fill;

            // While the form loads, only visibility and layout change, and the panel is not
            // refilled from the database.
            if (IsFormLoading) return;

            var npAbonent = getNPAbonent();


            ucUdLichn.setPassportDataFromBase(npAbonent);
        }

        public override IFormatXMLGenerator createGenerator()
        {
            // The generator wraps this form and the plugin's current document, cast to
            // CourierDocument.
            var gen = new Generator_OPDOCNO_ATTACH(this, docPlugin.getDocument() as CourierDocument);
            setGenFields(gen);

            return gen;
        }

        private void EditNPButton_Click(object sender, EventArgs e)
        {
            updUdLichn();
        }

        private void npComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            updUdLichn();
        }

        private void dataSchZakr_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Index 1 is the second item, the closing message. It makes the date required and
            // hides its checkbox so it can't be left unset. Index 0 or no selection makes it
            // optional and shows the checkbox.
            DataSchZakr.Required = cbPrSoobsh.SelectedIndex == 1;
            DataSchZakr.ShowCheckBox = !DataSchZakr.Required;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Web Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierGroupBox3 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.DataSchZakr = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel3 = new Courier.NET.VisualComponents.CourierLabel();
            this.schetOpenDatePicker1 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel2 = new Courier.NET.VisualComponents.CourierLabel();
            this.schetDatePicker1 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel1 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabeledEdit1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.numDogBankSchEdit1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox2 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierGroupBox4 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.referencePicker1 = new Courier.NET.VisualComponents.ReferencePicker();
            this.addrBankEdit1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.panel5 = new System.Windows.Forms.Panel();
            this.bankNameEdit1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.label6 = new System.Windows.Forms.Label();
            this.codeSwiftEdit1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.cbPrSoobsh = new Courier.NET.VisualComponents.CourierComboBox();
            this.cbIndivid = new System.Windows.Forms.CheckBox();
            this.ucUdLichn = new CourierPluginCustomForms.BS.PanelUdLichn();
            this.groupBox1.SuspendLayout();
            this.documentPanel.SuspendLayout();
            this.courierGroupBox1.SuspendLayout();
            this.courierGroupBox3.SuspendLayout();
            this.courierGroupBox2.SuspendLayout();
            this.courierGroupBox4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // npComboBox
            // 
            this.npComboBox.SelectedIndexChanged += new System.EventHandler(this.npComboBox_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbIndivid);
            this.groupBox1.Location = new System.Drawing.Point(0, 60);
            this.groupBox1.Size = new System.Drawing.Size(962, 76);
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
            this.documentPanel.Size = new System.Drawing.Size(962, 444);
            this.documentPanel.Text = "";
            // 
            // EditNPButton
            // 
            this.EditNPButton.Click += new System.EventHandler(this.EditNPButton_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Location = new System.Drawing.Point(0, 580);
            this.panel1.Size = new System.Drawing.Size(962, 47);
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.courierGroupBox3);
            this.courierGroupBox1.Controls.Add(this.courierGroupBox2);
            this.courierGroupBox1.Controls.Add(this.panel3);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "УвСчетОткр";
            this.courierGroupBox1.Location = new System.Drawing.Point(3, 101);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(956, 340);
            this.courierGroupBox1.TabIndex = 0;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Уведомление об открытии (закрытии) счета (вклада) в банке";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // courierGroupBox3
            // 
            this.courierGroupBox3.Controls.Add(this.DataSchZakr);
            this.courierGroupBox3.Controls.Add(this.courierLabel3);
            this.courierGroupBox3.Controls.Add(this.schetOpenDatePicker1);
            this.courierGroupBox3.Controls.Add(this.courierLabel2);
            this.courierGroupBox3.Controls.Add(this.schetDatePicker1);
            this.courierGroupBox3.Controls.Add(this.courierLabel1);
            this.courierGroupBox3.Controls.Add(this.courierLabeledEdit1);
            this.courierGroupBox3.Controls.Add(this.numDogBankSchEdit1);
            this.courierGroupBox3.Description = null;
            this.courierGroupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox3.ExternalXMLField = "СвСчетИно";
            this.courierGroupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierGroupBox3.Location = new System.Drawing.Point(3, 242);
            this.courierGroupBox3.Name = "courierGroupBox3";
            this.courierGroupBox3.Size = new System.Drawing.Size(950, 95);
            this.courierGroupBox3.TabIndex = 5;
            this.courierGroupBox3.TabStop = false;
            this.courierGroupBox3.Text = "Сведения о счете (вкладе) в банке";
            this.courierGroupBox3.ToolTipText = null;
            // 
            // DataSchZakr
            // 
            this.DataSchZakr.BackColor = System.Drawing.Color.AntiqueWhite;
            this.DataSchZakr.CheckPattern = null;
            this.DataSchZakr.Description = "Дата закрытия счета (вклада)";
            this.DataSchZakr.DontCheckEmpty = false;
            this.DataSchZakr.ExternalXMLField = "ДатаСчЗакр";
            this.DataSchZakr.ExternalXMLWriteEmpty = false;
            this.DataSchZakr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.DataSchZakr.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DataSchZakr.IsDocHeader = false;
            this.DataSchZakr.IsExternalXMLAttr = true;
            this.DataSchZakr.Location = new System.Drawing.Point(716, 61);
            this.DataSchZakr.Name = "DataSchZakr";
            this.DataSchZakr.Required = false;
            this.DataSchZakr.ShowCheckBox = true;
            this.DataSchZakr.Size = new System.Drawing.Size(92, 20);
            this.DataSchZakr.TabIndex = 8;
            this.DataSchZakr.ToolTipText = null;
            this.DataSchZakr.XmlTagName = "schetEndDatePicker1_ДатаСчЗакр";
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
            this.courierLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabel3.IsDocHeader = false;
            this.courierLabel3.IsExternalXMLAttr = false;
            this.courierLabel3.Location = new System.Drawing.Point(550, 65);
            this.courierLabel3.Name = "courierLabel3";
            this.courierLabel3.Required = false;
            this.courierLabel3.Size = new System.Drawing.Size(161, 13);
            this.courierLabel3.TabIndex = 7;
            this.courierLabel3.Text = "Дата закрытия счета (вклада)";
            this.courierLabel3.ToolTipText = null;
            this.courierLabel3.TrimTextValue = false;
            this.courierLabel3.XmlTagName = "courierLabel3_";
            // 
            // schetOpenDatePicker1
            // 
            this.schetOpenDatePicker1.BackColor = System.Drawing.Color.AntiqueWhite;
            this.schetOpenDatePicker1.CheckPattern = null;
            this.schetOpenDatePicker1.Description = null;
            this.schetOpenDatePicker1.DontCheckEmpty = false;
            this.schetOpenDatePicker1.ExternalXMLField = "ДатаСчОткр";
            this.schetOpenDatePicker1.ExternalXMLWriteEmpty = false;
            this.schetOpenDatePicker1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.schetOpenDatePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.schetOpenDatePicker1.IsDocHeader = false;
            this.schetOpenDatePicker1.IsExternalXMLAttr = true;
            this.schetOpenDatePicker1.Location = new System.Drawing.Point(451, 61);
            this.schetOpenDatePicker1.Name = "schetOpenDatePicker1";
            this.schetOpenDatePicker1.Required = false;
            this.schetOpenDatePicker1.Size = new System.Drawing.Size(88, 20);
            this.schetOpenDatePicker1.TabIndex = 6;
            this.schetOpenDatePicker1.ToolTipText = null;
            this.schetOpenDatePicker1.XmlTagName = "schetOpenDatePicker1_ДатаСчОткр";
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
            this.courierLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabel2.IsDocHeader = false;
            this.courierLabel2.IsExternalXMLAttr = false;
            this.courierLabel2.Location = new System.Drawing.Point(286, 65);
            this.courierLabel2.Name = "courierLabel2";
            this.courierLabel2.Required = false;
            this.courierLabel2.Size = new System.Drawing.Size(160, 13);
            this.courierLabel2.TabIndex = 5;
            this.courierLabel2.Text = "Дата открытия счета (вклада)";
            this.courierLabel2.ToolTipText = null;
            this.courierLabel2.TrimTextValue = false;
            this.courierLabel2.XmlTagName = "courierLabel2_";
            // 
            // schetDatePicker1
            // 
            this.schetDatePicker1.BackColor = System.Drawing.Color.AntiqueWhite;
            this.schetDatePicker1.CheckPattern = null;
            this.schetDatePicker1.Description = "Дата договора банковского счета";
            this.schetDatePicker1.DontCheckEmpty = false;
            this.schetDatePicker1.ExternalXMLField = "ДатаДогСчет";
            this.schetDatePicker1.ExternalXMLWriteEmpty = false;
            this.schetDatePicker1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.schetDatePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.schetDatePicker1.IsDocHeader = false;
            this.schetDatePicker1.IsExternalXMLAttr = true;
            this.schetDatePicker1.Location = new System.Drawing.Point(174, 61);
            this.schetDatePicker1.Name = "schetDatePicker1";
            this.schetDatePicker1.Required = false;
            this.schetDatePicker1.ShowCheckBox = true;
            this.schetDatePicker1.Size = new System.Drawing.Size(97, 20);
            this.schetDatePicker1.TabIndex = 4;
            this.schetDatePicker1.ToolTipText = null;
            this.schetDatePicker1.XmlTagName = "schetDatePicker1_ДатаДогСчет";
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
            this.courierLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabel1.IsDocHeader = false;
            this.courierLabel1.IsExternalXMLAttr = false;
            this.courierLabel1.Location = new System.Drawing.Point(7, 58);
            this.courierLabel1.Name = "courierLabel1";
            this.courierLabel1.Required = false;
            this.courierLabel1.Size = new System.Drawing.Size(151, 26);
            this.courierLabel1.TabIndex = 3;
            this.courierLabel1.Text = "Дата договора банковского\r\nсчета (вклада)";
            this.courierLabel1.ToolTipText = null;
            this.courierLabel1.TrimTextValue = false;
            this.courierLabel1.XmlTagName = "courierLabel1_";
            // 
            // courierLabeledEdit1
            // 
            this.courierLabeledEdit1.CheckPattern = null;
            this.courierLabeledEdit1.Description = null;
            this.courierLabeledEdit1.DontCheckEmpty = false;
            this.courierLabeledEdit1.ExternalXMLField = "НомСчет";
            this.courierLabeledEdit1.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit1.IsDocHeader = false;
            this.courierLabeledEdit1.IsExternalXMLAttr = true;
            this.courierLabeledEdit1.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit1.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit1.LabelText = "Номер счета (вклада)";
            this.courierLabeledEdit1.Location = new System.Drawing.Point(370, 30);
            this.courierLabeledEdit1.MaxTextLength = 30;
            this.courierLabeledEdit1.Name = "courierLabeledEdit1";
            this.courierLabeledEdit1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.LabelBeforeTextAligned;
            this.courierLabeledEdit1.ReadOnly = false;
            this.courierLabeledEdit1.Required = true;
            this.courierLabeledEdit1.Size = new System.Drawing.Size(256, 21);
            this.courierLabeledEdit1.TabIndex = 2;
            this.courierLabeledEdit1.ToolTipText = null;
            this.courierLabeledEdit1.TrimTextValue = true;
            this.courierLabeledEdit1.XmlTagName = "_";
            // 
            // numDogBankSchEdit1
            // 
            this.numDogBankSchEdit1.CheckPattern = null;
            this.numDogBankSchEdit1.Description = null;
            this.numDogBankSchEdit1.DontCheckEmpty = false;
            this.numDogBankSchEdit1.ExternalXMLField = "НомДогСчет";
            this.numDogBankSchEdit1.ExternalXMLWriteEmpty = false;
            this.numDogBankSchEdit1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.numDogBankSchEdit1.IsDocHeader = false;
            this.numDogBankSchEdit1.IsExternalXMLAttr = true;
            this.numDogBankSchEdit1.LabelColor = System.Drawing.SystemColors.WindowText;
            this.numDogBankSchEdit1.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.numDogBankSchEdit1.LabelText = "Номер договора банковского счета (вклада)";
            this.numDogBankSchEdit1.Location = new System.Drawing.Point(7, 30);
            this.numDogBankSchEdit1.MaxTextLength = 26;
            this.numDogBankSchEdit1.Name = "numDogBankSchEdit1";
            this.numDogBankSchEdit1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.LabelBeforeTextAligned;
            this.numDogBankSchEdit1.ReadOnly = false;
            this.numDogBankSchEdit1.Required = false;
            this.numDogBankSchEdit1.Size = new System.Drawing.Size(355, 21);
            this.numDogBankSchEdit1.TabIndex = 1;
            this.numDogBankSchEdit1.ToolTipText = null;
            this.numDogBankSchEdit1.TrimTextValue = true;
            this.numDogBankSchEdit1.XmlTagName = "numDogBankSchEdit1";
            // 
            // courierGroupBox2
            // 
            this.courierGroupBox2.Controls.Add(this.courierGroupBox4);
            this.courierGroupBox2.Controls.Add(this.panel5);
            this.courierGroupBox2.Description = null;
            this.courierGroupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierGroupBox2.ExternalXMLField = "СвБанкИно";
            this.courierGroupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierGroupBox2.Location = new System.Drawing.Point(3, 60);
            this.courierGroupBox2.Name = "courierGroupBox2";
            this.courierGroupBox2.Size = new System.Drawing.Size(950, 182);
            this.courierGroupBox2.TabIndex = 9;
            this.courierGroupBox2.TabStop = false;
            this.courierGroupBox2.Text = "Сведения о банке, расположенном за пределами территории РФ";
            this.courierGroupBox2.ToolTipText = null;
            // 
            // courierGroupBox4
            // 
            this.courierGroupBox4.Controls.Add(this.label5);
            this.courierGroupBox4.Controls.Add(this.referencePicker1);
            this.courierGroupBox4.Controls.Add(this.addrBankEdit1);
            this.courierGroupBox4.Description = null;
            this.courierGroupBox4.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierGroupBox4.ExternalXMLField = "АдрБанкИно";
            this.courierGroupBox4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierGroupBox4.Location = new System.Drawing.Point(3, 97);
            this.courierGroupBox4.Name = "courierGroupBox4";
            this.courierGroupBox4.Size = new System.Drawing.Size(944, 71);
            this.courierGroupBox4.TabIndex = 2;
            this.courierGroupBox4.TabStop = false;
            this.courierGroupBox4.Text = "Полный адрес местонахождения банка";
            this.courierGroupBox4.ToolTipText = null;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 47);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(273, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Цифровой код страны места нахождения (по ОКСМ)";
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
            this.referencePicker1.Location = new System.Drawing.Point(286, 41);
            this.referencePicker1.Name = "referencePicker1";
            this.referencePicker1.ReferenceCategory = "Гражданство";
            this.referencePicker1.Required = true;
            this.referencePicker1.SelectCriteria = null;
            this.referencePicker1.Size = new System.Drawing.Size(114, 26);
            this.referencePicker1.TabIndex = 5;
            this.referencePicker1.ToolTipText = null;
            this.referencePicker1.UseKeyAsValueText = true;
            this.referencePicker1.XmlTagName = "ReferencePicker_КодСтр";
            // 
            // addrBankEdit1
            // 
            this.addrBankEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.addrBankEdit1.CheckPattern = "[a-zA-Z0-9.,( )-/]{1,1000}";
            this.addrBankEdit1.Description = "Адрес за пределами Российской Федерации";
            this.addrBankEdit1.DontCheckEmpty = false;
            this.addrBankEdit1.ExternalXMLField = "АдрТекст";
            this.addrBankEdit1.ExternalXMLWriteEmpty = false;
            this.addrBankEdit1.IsDocHeader = false;
            this.addrBankEdit1.IsExternalXMLAttr = true;
            this.addrBankEdit1.LabelColor = System.Drawing.SystemColors.WindowText;
            this.addrBankEdit1.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.addrBankEdit1.LabelText = "Адрес";
            this.addrBankEdit1.Location = new System.Drawing.Point(7, 17);
            this.addrBankEdit1.MaxTextLength = 255;
            this.addrBankEdit1.Name = "addrBankEdit1";
            this.addrBankEdit1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.LabelBeforeTextAligned;
            this.addrBankEdit1.ReadOnly = false;
            this.addrBankEdit1.Required = true;
            this.addrBankEdit1.Size = new System.Drawing.Size(931, 21);
            this.addrBankEdit1.TabIndex = 4;
            this.addrBankEdit1.ToolTipText = null;
            this.addrBankEdit1.TrimTextValue = true;
            this.addrBankEdit1.XmlTagName = "addrBankEdit1";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.bankNameEdit1);
            this.panel5.Controls.Add(this.label6);
            this.panel5.Controls.Add(this.codeSwiftEdit1);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(3, 16);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(944, 81);
            this.panel5.TabIndex = 7;
            // 
            // bankNameEdit1
            // 
            this.bankNameEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bankNameEdit1.CheckPattern = "^[^а-яА-Я]{1,1000}$";
            this.bankNameEdit1.Description = "Наименование банка, в котором ведется счет";
            this.bankNameEdit1.DontCheckEmpty = false;
            this.bankNameEdit1.ExternalXMLField = "НаимБанкИно";
            this.bankNameEdit1.ExternalXMLWriteEmpty = false;
            this.bankNameEdit1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.bankNameEdit1.IsDocHeader = false;
            this.bankNameEdit1.IsExternalXMLAttr = true;
            this.bankNameEdit1.LabelColor = System.Drawing.SystemColors.WindowText;
            this.bankNameEdit1.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.bankNameEdit1.LabelText = "Наименование банка, в котором ведется счет";
            this.bankNameEdit1.Location = new System.Drawing.Point(7, 8);
            this.bankNameEdit1.MaxTextLength = 1000;
            this.bankNameEdit1.Name = "bankNameEdit1";
            this.bankNameEdit1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TextOverLabelLeftAligned;
            this.bankNameEdit1.ReadOnly = false;
            this.bankNameEdit1.Required = true;
            this.bankNameEdit1.Size = new System.Drawing.Size(934, 34);
            this.bankNameEdit1.TabIndex = 4;
            this.bankNameEdit1.ToolTipText = null;
            this.bankNameEdit1.TrimTextValue = false;
            this.bankNameEdit1.XmlTagName = "bankNameEdit1";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label6.Location = new System.Drawing.Point(13, 49);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(126, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "CODE (SWIFT) или БИК";
            // 
            // codeSwiftEdit1
            // 
            this.codeSwiftEdit1.CheckPattern = null;
            this.codeSwiftEdit1.Description = "CODE (SWIFT) или БИК";
            this.codeSwiftEdit1.DontCheckEmpty = false;
            this.codeSwiftEdit1.ExternalXMLField = "CODE";
            this.codeSwiftEdit1.ExternalXMLWriteEmpty = false;
            this.codeSwiftEdit1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.codeSwiftEdit1.IsDocHeader = false;
            this.codeSwiftEdit1.IsExternalXMLAttr = true;
            this.codeSwiftEdit1.LabelColor = System.Drawing.SystemColors.WindowText;
            this.codeSwiftEdit1.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.codeSwiftEdit1.LabelText = "";
            this.codeSwiftEdit1.Location = new System.Drawing.Point(145, 45);
            this.codeSwiftEdit1.MaxTextLength = 25;
            this.codeSwiftEdit1.Name = "codeSwiftEdit1";
            this.codeSwiftEdit1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.LabelBeforeTextAligned;
            this.codeSwiftEdit1.ReadOnly = false;
            this.codeSwiftEdit1.Required = true;
            this.codeSwiftEdit1.Size = new System.Drawing.Size(330, 20);
            this.codeSwiftEdit1.TabIndex = 5;
            this.codeSwiftEdit1.ToolTipText = null;
            this.codeSwiftEdit1.TrimTextValue = true;
            this.codeSwiftEdit1.XmlTagName = "codeSwiftEdit1";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label4);
            this.panel3.Controls.Add(this.cbPrSoobsh);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(3, 16);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(950, 44);
            this.panel3.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(17, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(151, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Признак сообщения о счете";
            // 
            // cbPrSoobsh
            // 
            this.cbPrSoobsh.BackColor = System.Drawing.Color.White;
            this.cbPrSoobsh.CheckPattern = null;
            this.cbPrSoobsh.Description = null;
            this.cbPrSoobsh.DontCheckEmpty = false;
            this.cbPrSoobsh.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPrSoobsh.ExternalXMLField = "ПризСообщ";
            this.cbPrSoobsh.ExternalXMLWriteEmpty = false;
            this.cbPrSoobsh.FormattingEnabled = true;
            this.cbPrSoobsh.IsDocHeader = false;
            this.cbPrSoobsh.IsExternalXMLAttr = true;
            this.cbPrSoobsh.Items.AddRange(new object[] {
            "Об открытии счета (вклада)|1",
            "О закрытии счета (вклада)|2"});
            this.cbPrSoobsh.ItemTextFormat = null;
            this.cbPrSoobsh.Location = new System.Drawing.Point(174, 6);
            this.cbPrSoobsh.Name = "cbPrSoobsh";
            this.cbPrSoobsh.Reference = null;
            this.cbPrSoobsh.Required = true;
            this.cbPrSoobsh.Size = new System.Drawing.Size(157, 21);
            this.cbPrSoobsh.TabIndex = 7;
            this.cbPrSoobsh.ToolTipText = null;
            this.cbPrSoobsh.XmlTagName = "courierComboBox1_ПризСообщ";
            this.cbPrSoobsh.SelectedIndexChanged += new System.EventHandler(this.dataSchZakr_SelectedIndexChanged);
            // 
            // cbIndivid
            // 
            this.cbIndivid.AutoSize = true;
            this.cbIndivid.Location = new System.Drawing.Point(512, 45);
            this.cbIndivid.Name = "cbIndivid";
            this.cbIndivid.Size = new System.Drawing.Size(106, 17);
            this.cbIndivid.TabIndex = 10;
            this.cbIndivid.Text = "Подписант - ИП";
            this.cbIndivid.UseVisualStyleBackColor = true;
            this.cbIndivid.Visible = false;
            // 
            // ucUdLichn
            // 
            this.ucUdLichn.Description = null;
            this.ucUdLichn.Dock = System.Windows.Forms.DockStyle.Top;
            this.ucUdLichn.ExternalXMLField = "УдЛичнФЛ";
            this.ucUdLichn.Location = new System.Drawing.Point(3, 16);
            this.ucUdLichn.Name = "ucUdLichn";
            this.ucUdLichn.Size = new System.Drawing.Size(956, 85);
            this.ucUdLichn.TabIndex = 1;
            this.ucUdLichn.ToolTipText = null;
            this.ucUdLichn.Visible = false;
            this.ucUdLichn.XmlTagName = "inner1000";

            // 
            // form1120107_501
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(962, 627);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "form1120107_501";
            this.Text = "form1120107_501";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.documentPanel.ResumeLayout(false);
            this.courierGroupBox1.ResumeLayout(false);
            this.courierGroupBox3.ResumeLayout(false);
            this.courierGroupBox3.PerformLayout();
            this.courierGroupBox2.ResumeLayout(false);
            this.courierGroupBox4.ResumeLayout(false);
            this.courierGroupBox4.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Web Form Designer generated code

    }
}
