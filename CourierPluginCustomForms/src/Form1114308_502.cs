/*
 * A Windows Forms document form for a bank's notice to a tax authority that it has issued a bank
 * guarantee, built on CourierExtDocForm, whose header controls (taxAgency, kppTextBox, npComboBox,
 * signerComboBox) are repositioned here. The constructor sets the document identity, init disables
 * the KPP box and checks bank settings, and createGenerator hands this form and the plugin's
 * document to Generator_VO_FVBG. Event handlers keep exactly one taxpayer group (individual or
 * organization) enabled, copy the tax office code into the header, and validate INNs and the
 * guarantee's end date.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Courier.NET;
using Courier.NET.engine;
using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms
{
    public class Form1114308_502 : CourierExtDocForm
    {
        private CourierGroupBox courierGroupBox1;
        private CourierLabel courierLabel9;
        private CourierDatePicker courierDatePicker1;
        private CourierDatePicker courierDatePicker5;
        private CourierLabel courierLabel18;
        private CourierDatePicker courierDatePicker4;
        private CourierLabel courierLabel17;
        private CourierDatePicker courierDatePicker3;
        private CourierDatePicker courierDatePicker2;
        private CourierLabel courierLabel16;
        private CourierLabel courierLabel15;
        private CourierTextBox courierTextBox14;
        private CourierLabel courierLabel14;
        private CourierTextBox courierTextBox13;
        private CourierLabel courierLabel13;
        private CourierTextBox courierTextBox12;
        private CourierLabel courierLabel12;
        private CourierTextBox courierTextBox11;
        private CourierLabel courierLabel11;
        private CourierTextBox courierTextBox10;
        private CourierLabel courierLabel10;
        private CourierGroupBox courierGroupBox4;
        private CourierLabeledEdit TaxCodeNPEdit;
        private CourierLabeledEdit courierLabeledEditNameOrg;
        private CourierLabeledEdit courierLabeledEditKPPUL;
        private CourierLabeledEdit courierLabeledEditINNUL;
        private System.Windows.Forms.Label label6;
        private CourierGroupBox NPFLGroupBox;
        private CourierGroupBox courierGroupBox6;
        private CourierLabeledEdit MiddleNameFLEdit;
        private CourierLabeledEdit FirstNameFLEdit;
        private CourierLabeledEdit LastNameFLEdit;
        private CourierLabeledEdit INNFLEdit;
        private CourierGroupBox NPULGroupBox;
        private CourierCheckBox NPFLCheckBox;
        private ReferenceFillerBtn referenceFillerBtn1;
        private ReferenceFillerBtn referenceFillerBtn2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private CourierGroupBox groupBox2;
        private CourierLabeledEdit NONPNameEdit;
        private ReferenceFillerBtn referenceFillerBtn3;
        private CourierGroupBox courierGroupBox2;
        private ReferenceFillerBtn referenceFillerBtn4;
        private CourierGroupBox courierGroupBox3;
        private CourierLabeledEdit courierLabeledEdit1;
        private CourierLabeledEdit courierLabeledEdit2;
        private CourierLabeledEdit courierLabeledEdit3;
        private bool textUpdated = false;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Form1114308_502()
        {
            FileNamePrefix = "VO_FVBG_";
            DocType = "UT229";
            DocCode = "1114308";
            DocVersion = "5.02";
            // While plugins are still loading, the constructor stops after setting the identity
            // fields, so no controls are built and taxAgency is not touched.
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress) return;
            InitializeComponent();
            // taxAgency is not edited by hand, because TaxCodeNPEdit_TextChanged overwrites it
            // with the code typed in the recipient block.
            taxAgency.Enabled = false;
        }

        public override void init(CourierEngine engine)
        {
            base.init(engine);
            kppTextBox.Enabled = false;
            // Checks the local organization's bank settings each time the form is initialised with
            // an engine.
            generators.BGXMLFormatGenerator.warnAboutBankSettings(engine.LocalOrganization);
        }

        public override IFormatXMLGenerator createGenerator()
        {
            // The `as` cast passes null to the generator if the plugin's document is not a
            // CourierDocument.
            generators.Generator_VO_FVBG result =
                new generators.Generator_VO_FVBG(this,docPlugin.getDocument() as Courier.NET.DB.CourierDocument);

            return result;
        }

        public override string generateDescription()
        {
            // The year comes from the current clock, not from any date entered on the form.
            return "КНД:" + DocCode + " Версия:" + DocVersion + " за " + DateTime.Now.Year.ToString() + " год  [Уведомление банком налогового органа о факте выдачи банковской гарантии]";
        }

        private void courierCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box enables the individual (ФЛ) block and disables the organization
            // (ЮЛ) block. The designer starts with the individual block disabled, which matches
            // the unchecked state.
            NPFLGroupBox.Enabled = NPFLCheckBox.Checked;
            NPULGroupBox.Enabled = !NPFLCheckBox.Checked;
        }

        /// <summary>
        /// Shared by INNFLEdit and courierLabeledEditINNUL. An empty value or a sender that is not
        /// a CourierLabeledEdit passes, leaving emptiness to the Required flag. Otherwise the field
        /// is valid only when TaxHelper.checkINN returns an empty or null message.
        /// </summary>
        private bool courierLabeledEdit5_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            CourierLabeledEdit edit = sender as CourierLabeledEdit;
            if ((object)edit == null)
                return true;
            if (!string.IsNullOrEmpty(edit.getValue()))
                errorMessage = MelveLin.util.TaxHelper.checkINN(edit.getValue());
            return string.IsNullOrEmpty(errorMessage);
        }

        private void TaxCodeNPEdit_TextChanged(object sender, EventArgs e)
        {
            // Runs on every text change, so the header tax agency always mirrors the partly or
            // fully typed code.
            taxAgency.setValue(TaxCodeNPEdit.getValue());
        }

        private bool courierDatePicker4_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            // The start date must be strictly earlier than the end date. Full DateTime values are
            // compared, so a start and end on the same day at the same time fail.
            if (!(courierDatePicker1.Value.CompareTo(courierDatePicker4.Value) < 0))
            {
                errorMessage = "должна быть больше даты начала";
            }
            return string.IsNullOrEmpty(errorMessage);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region windows form code
        /// <summary>
        /// Builds and places every control. It links each field to its XML name through
        /// ExternalXMLField, and attaches the CustomCheck, CheckedChanged and TextChanged handlers.
        /// Layout is suspended on each container before configuration and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.courierDatePicker5 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel18 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierDatePicker4 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel17 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierDatePicker3 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierDatePicker2 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel16 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabel15 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierTextBox14 = new Courier.NET.VisualComponents.CourierTextBox();
            this.courierLabel14 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierTextBox13 = new Courier.NET.VisualComponents.CourierTextBox();
            this.courierLabel13 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierTextBox12 = new Courier.NET.VisualComponents.CourierTextBox();
            this.courierLabel12 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierTextBox11 = new Courier.NET.VisualComponents.CourierTextBox();
            this.courierLabel11 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierTextBox10 = new Courier.NET.VisualComponents.CourierTextBox();
            this.courierLabel10 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabel9 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierDatePicker1 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierGroupBox2 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.referenceFillerBtn4 = new Courier.NET.VisualComponents.ReferenceFillerBtn();
            this.courierGroupBox3 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierLabeledEdit1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdit2 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdit3 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.referenceFillerBtn2 = new Courier.NET.VisualComponents.ReferenceFillerBtn();
            this.TaxCodeNPEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox4 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.NPFLGroupBox = new Courier.NET.VisualComponents.CourierGroupBox();
            this.referenceFillerBtn3 = new Courier.NET.VisualComponents.ReferenceFillerBtn();
            this.courierGroupBox6 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.MiddleNameFLEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.FirstNameFLEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.LastNameFLEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.INNFLEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.label6 = new System.Windows.Forms.Label();
            this.NPULGroupBox = new Courier.NET.VisualComponents.CourierGroupBox();
            this.referenceFillerBtn1 = new Courier.NET.VisualComponents.ReferenceFillerBtn();
            this.courierLabeledEditINNUL = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditNameOrg = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditKPPUL = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.NPFLCheckBox = new Courier.NET.VisualComponents.CourierCheckBox();
            this.groupBox2 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.NONPNameEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.groupBox1.SuspendLayout();
            this.documentPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.courierGroupBox1.SuspendLayout();
            this.courierGroupBox2.SuspendLayout();
            this.courierGroupBox3.SuspendLayout();
            this.courierGroupBox4.SuspendLayout();
            this.NPFLGroupBox.SuspendLayout();
            this.courierGroupBox6.SuspendLayout();
            this.NPULGroupBox.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(388, 19);
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(35, 22);
            this.label2.Size = new System.Drawing.Size(36, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Банк";
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(3, 51);
            // 
            // label22
            // 
            this.label22.ForeColor = System.Drawing.Color.Black;
            this.label22.Location = new System.Drawing.Point(392, 54);
            // 
            // kppTextBox
            // 
            this.kppTextBox.ForeColor = System.Drawing.Color.Black;
            this.kppTextBox.Location = new System.Drawing.Point(428, 16);
            this.kppTextBox.TabIndex = 1;
            // 
            // signerComboBox
            // 
            this.signerComboBox.Description = "Сведения о лице, подписавшем документ";
            this.signerComboBox.ExternalXMLField = "СвНП";
            this.signerComboBox.ForeColor = System.Drawing.Color.Black;
            this.signerComboBox.Location = new System.Drawing.Point(92, 46);
            this.signerComboBox.TabIndex = 2;
            this.signerComboBox.ToolTipText = "Если в списке подписантов отсутствует Ответственное лицо, то внесите его в справ" +
    "очник Физлиц (закройте эту форму и заполните справочник)";
            // 
            // npComboBox
            // 
            this.npComboBox.Enabled = false;
            this.npComboBox.ForeColor = System.Drawing.Color.Black;
            this.npComboBox.Location = new System.Drawing.Point(92, 19);
            // 
            // taxAgency
            // 
            this.taxAgency.ForeColor = System.Drawing.Color.Black;
            this.taxAgency.Location = new System.Drawing.Point(428, 46);
            this.taxAgency.TabIndex = 3;
            // 
            // groupBox1
            // 
            this.groupBox1.ForeColor = System.Drawing.Color.Black;
            this.groupBox1.Location = new System.Drawing.Point(0, 62);
            this.groupBox1.Size = new System.Drawing.Size(861, 77);
            this.groupBox1.TabIndex = 1;
            // 
            // documentPanel
            // 
            this.documentPanel.Controls.Add(this.courierGroupBox1);
            this.documentPanel.Controls.Add(this.courierGroupBox4);
            this.documentPanel.Controls.Add(this.groupBox2);
            this.documentPanel.ForeColor = System.Drawing.Color.Black;
            this.documentPanel.Location = new System.Drawing.Point(0, 139);
            this.documentPanel.Size = new System.Drawing.Size(861, 412);
            this.documentPanel.TabIndex = 2;
            this.documentPanel.Text = "Документ";
            // 
            // EditNPButton
            // 
            this.EditNPButton.ForeColor = System.Drawing.Color.Black;
            this.EditNPButton.Location = new System.Drawing.Point(359, 17);
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(0, 551);
            this.panel1.Size = new System.Drawing.Size(861, 45);
            // 
            // courierDatePicker5
            // 
            this.courierDatePicker5.BackColor = System.Drawing.Color.White;
            this.courierDatePicker5.CheckPattern = null;
            this.courierDatePicker5.Description = "Дата выдачи уведомления";
            this.courierDatePicker5.DontCheckEmpty = false;
            this.courierDatePicker5.ExternalXMLDateFormat = null;
            this.courierDatePicker5.ExternalXMLField = "ДатаВыдУвед";
            this.courierDatePicker5.ExternalXMLWriteEmpty = false;
            this.courierDatePicker5.form = null;
            this.courierDatePicker5.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.courierDatePicker5.IsDocHeader = false;
            this.courierDatePicker5.IsExternalXMLAttr = true;
            this.courierDatePicker5.Location = new System.Drawing.Point(435, 31);
            this.courierDatePicker5.Name = "courierDatePicker5";
            this.courierDatePicker5.Required = true;
            this.courierDatePicker5.Size = new System.Drawing.Size(88, 20);
            this.courierDatePicker5.TabIndex = 2;
            this.courierDatePicker5.TitleLabel = null;
            this.courierDatePicker5.ToolTipText = null;
            this.courierDatePicker5.XmlTagName = "ДатаВыдУвед";
            // 
            // courierLabel18
            // 
            this.courierLabel18.AutoSize = true;
            this.courierLabel18.CheckPattern = null;
            this.courierLabel18.DefaultProperty = null;
            this.courierLabel18.Description = null;
            this.courierLabel18.DontCheckEmpty = false;
            this.courierLabel18.ExternalXMLField = null;
            this.courierLabel18.ExternalXMLWriteEmpty = false;
            this.courierLabel18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabel18.form = null;
            this.courierLabel18.IsDocHeader = false;
            this.courierLabel18.IsExternalXMLAttr = false;
            this.courierLabel18.Location = new System.Drawing.Point(432, 15);
            this.courierLabel18.Name = "courierLabel18";
            this.courierLabel18.Required = false;
            this.courierLabel18.Size = new System.Drawing.Size(105, 13);
            this.courierLabel18.TabIndex = 18;
            this.courierLabel18.Text = "Уведомление от";
            this.courierLabel18.ToolTipText = null;
            this.courierLabel18.TrimTextValue = false;
            this.courierLabel18.XmlTagName = "courierLabel18_";
            // 
            // courierDatePicker4
            // 
            this.courierDatePicker4.BackColor = System.Drawing.Color.White;
            this.courierDatePicker4.CheckPattern = null;
            this.courierDatePicker4.Description = "Дата окончания действия банковской гарантии";
            this.courierDatePicker4.DontCheckEmpty = false;
            this.courierDatePicker4.ExternalXMLDateFormat = null;
            this.courierDatePicker4.ExternalXMLField = "ДатаОкончГар";
            this.courierDatePicker4.ExternalXMLWriteEmpty = false;
            this.courierDatePicker4.form = null;
            this.courierDatePicker4.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.courierDatePicker4.IsDocHeader = false;
            this.courierDatePicker4.IsExternalXMLAttr = true;
            this.courierDatePicker4.Location = new System.Drawing.Point(309, 29);
            this.courierDatePicker4.Name = "courierDatePicker4";
            this.courierDatePicker4.Required = true;
            this.courierDatePicker4.Size = new System.Drawing.Size(86, 20);
            this.courierDatePicker4.TabIndex = 1;
            this.courierDatePicker4.TitleLabel = null;
            this.courierDatePicker4.ToolTipText = null;
            this.courierDatePicker4.XmlTagName = "courierDatePicker4_ДатаОкончГар";
            this.courierDatePicker4.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierDatePicker4_CustomCheck);
            // 
            // courierLabel17
            // 
            this.courierLabel17.AutoSize = true;
            this.courierLabel17.CheckPattern = null;
            this.courierLabel17.DefaultProperty = null;
            this.courierLabel17.Description = null;
            this.courierLabel17.DontCheckEmpty = false;
            this.courierLabel17.ExternalXMLField = null;
            this.courierLabel17.ExternalXMLWriteEmpty = false;
            this.courierLabel17.form = null;
            this.courierLabel17.IsDocHeader = false;
            this.courierLabel17.IsExternalXMLAttr = false;
            this.courierLabel17.Location = new System.Drawing.Point(214, 32);
            this.courierLabel17.Name = "courierLabel17";
            this.courierLabel17.Required = false;
            this.courierLabel17.Size = new System.Drawing.Size(89, 13);
            this.courierLabel17.TabIndex = 16;
            this.courierLabel17.Text = "Дата окончания";
            this.courierLabel17.ToolTipText = null;
            this.courierLabel17.TrimTextValue = false;
            this.courierLabel17.XmlTagName = "courierLabel17_";
            // 
            // courierDatePicker3
            // 
            this.courierDatePicker3.BackColor = System.Drawing.Color.White;
            this.courierDatePicker3.CheckPattern = null;
            this.courierDatePicker3.Description = "Дата выдачи банковской гарантии";
            this.courierDatePicker3.DontCheckEmpty = false;
            this.courierDatePicker3.ExternalXMLDateFormat = null;
            this.courierDatePicker3.ExternalXMLField = "ДатаГар";
            this.courierDatePicker3.ExternalXMLWriteEmpty = false;
            this.courierDatePicker3.form = null;
            this.courierDatePicker3.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.courierDatePicker3.IsDocHeader = false;
            this.courierDatePicker3.IsExternalXMLAttr = true;
            this.courierDatePicker3.Location = new System.Drawing.Point(120, 104);
            this.courierDatePicker3.Name = "courierDatePicker3";
            this.courierDatePicker3.Required = true;
            this.courierDatePicker3.Size = new System.Drawing.Size(88, 20);
            this.courierDatePicker3.TabIndex = 7;
            this.courierDatePicker3.TitleLabel = null;
            this.courierDatePicker3.ToolTipText = null;
            this.courierDatePicker3.XmlTagName = "courierDatePicker3_ДатаГар";
            // 
            // courierDatePicker2
            // 
            this.courierDatePicker2.BackColor = System.Drawing.Color.White;
            this.courierDatePicker2.CheckPattern = null;
            this.courierDatePicker2.Description = "Дата договора (соглашения) о предоставлении банковской гарантии";
            this.courierDatePicker2.DontCheckEmpty = false;
            this.courierDatePicker2.ExternalXMLDateFormat = null;
            this.courierDatePicker2.ExternalXMLField = "ДатаДогГар";
            this.courierDatePicker2.ExternalXMLWriteEmpty = false;
            this.courierDatePicker2.form = null;
            this.courierDatePicker2.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.courierDatePicker2.IsDocHeader = false;
            this.courierDatePicker2.IsExternalXMLAttr = true;
            this.courierDatePicker2.Location = new System.Drawing.Point(120, 65);
            this.courierDatePicker2.Name = "courierDatePicker2";
            this.courierDatePicker2.Required = true;
            this.courierDatePicker2.Size = new System.Drawing.Size(88, 20);
            this.courierDatePicker2.TabIndex = 4;
            this.courierDatePicker2.TitleLabel = null;
            this.courierDatePicker2.ToolTipText = null;
            this.courierDatePicker2.XmlTagName = "courierDatePicker2_ДатаДогГар";
            // 
            // courierLabel16
            // 
            this.courierLabel16.AutoSize = true;
            this.courierLabel16.CheckPattern = null;
            this.courierLabel16.DefaultProperty = null;
            this.courierLabel16.Description = null;
            this.courierLabel16.DontCheckEmpty = false;
            this.courierLabel16.ExternalXMLField = null;
            this.courierLabel16.ExternalXMLWriteEmpty = false;
            this.courierLabel16.form = null;
            this.courierLabel16.IsDocHeader = false;
            this.courierLabel16.IsExternalXMLAttr = false;
            this.courierLabel16.Location = new System.Drawing.Point(15, 110);
            this.courierLabel16.Name = "courierLabel16";
            this.courierLabel16.Required = false;
            this.courierLabel16.Size = new System.Drawing.Size(73, 13);
            this.courierLabel16.TabIndex = 13;
            this.courierLabel16.Text = "Дата выдачи";
            this.courierLabel16.ToolTipText = null;
            this.courierLabel16.TrimTextValue = false;
            this.courierLabel16.XmlTagName = "courierLabel16_";
            // 
            // courierLabel15
            // 
            this.courierLabel15.AutoSize = true;
            this.courierLabel15.CheckPattern = null;
            this.courierLabel15.DefaultProperty = null;
            this.courierLabel15.Description = null;
            this.courierLabel15.DontCheckEmpty = false;
            this.courierLabel15.ExternalXMLField = null;
            this.courierLabel15.ExternalXMLWriteEmpty = false;
            this.courierLabel15.form = null;
            this.courierLabel15.IsDocHeader = false;
            this.courierLabel15.IsExternalXMLAttr = false;
            this.courierLabel15.Location = new System.Drawing.Point(14, 68);
            this.courierLabel15.Name = "courierLabel15";
            this.courierLabel15.Required = false;
            this.courierLabel15.Size = new System.Drawing.Size(83, 13);
            this.courierLabel15.TabIndex = 12;
            this.courierLabel15.Text = "Дата договора";
            this.courierLabel15.ToolTipText = null;
            this.courierLabel15.TrimTextValue = false;
            this.courierLabel15.XmlTagName = "courierLabel15_";
            // 
            // courierTextBox14
            // 
            this.courierTextBox14.BackColor = System.Drawing.Color.White;
            this.courierTextBox14.CheckPattern = null;
            this.courierTextBox14.DefaultProperty = null;
            this.courierTextBox14.Description = "Номер договора (соглашения) о предоставлении банковской гарантии";
            this.courierTextBox14.DontCheckEmpty = false;
            this.courierTextBox14.ExternalXMLField = "НомДогГар";
            this.courierTextBox14.ExternalXMLWriteEmpty = false;
            this.courierTextBox14.ForeColor = System.Drawing.Color.Black;
            this.courierTextBox14.form = null;
            this.courierTextBox14.IsDocHeader = true;
            this.courierTextBox14.IsExternalXMLAttr = true;
            this.courierTextBox14.Location = new System.Drawing.Point(238, 65);
            this.courierTextBox14.MaxLength = 20;
            this.courierTextBox14.Name = "courierTextBox14";
            this.courierTextBox14.Required = true;
            this.courierTextBox14.Size = new System.Drawing.Size(166, 20);
            this.courierTextBox14.TabIndex = 5;
            this.courierTextBox14.ToolTipText = null;
            this.courierTextBox14.TrimTextValue = true;
            this.courierTextBox14.XmlTagName = "НомДогГар";
            // 
            // courierLabel14
            // 
            this.courierLabel14.AutoSize = true;
            this.courierLabel14.CheckPattern = null;
            this.courierLabel14.DefaultProperty = null;
            this.courierLabel14.Description = null;
            this.courierLabel14.DontCheckEmpty = false;
            this.courierLabel14.ExternalXMLField = null;
            this.courierLabel14.ExternalXMLWriteEmpty = false;
            this.courierLabel14.form = null;
            this.courierLabel14.IsDocHeader = false;
            this.courierLabel14.IsExternalXMLAttr = false;
            this.courierLabel14.Location = new System.Drawing.Point(214, 68);
            this.courierLabel14.Name = "courierLabel14";
            this.courierLabel14.Required = false;
            this.courierLabel14.Size = new System.Drawing.Size(18, 13);
            this.courierLabel14.TabIndex = 10;
            this.courierLabel14.Text = "№";
            this.courierLabel14.ToolTipText = null;
            this.courierLabel14.TrimTextValue = false;
            this.courierLabel14.XmlTagName = "courierLabel14_";
            // 
            // courierTextBox13
            // 
            this.courierTextBox13.BackColor = System.Drawing.Color.White;
            this.courierTextBox13.CheckPattern = null;
            this.courierTextBox13.DefaultProperty = null;
            this.courierTextBox13.Description = "Номер банковской гарантии";
            this.courierTextBox13.DontCheckEmpty = false;
            this.courierTextBox13.ExternalXMLField = "НомГар";
            this.courierTextBox13.ExternalXMLWriteEmpty = false;
            this.courierTextBox13.ForeColor = System.Drawing.Color.Black;
            this.courierTextBox13.form = null;
            this.courierTextBox13.IsDocHeader = true;
            this.courierTextBox13.IsExternalXMLAttr = true;
            this.courierTextBox13.Location = new System.Drawing.Point(238, 103);
            this.courierTextBox13.MaxLength = 20;
            this.courierTextBox13.Name = "courierTextBox13";
            this.courierTextBox13.Required = true;
            this.courierTextBox13.Size = new System.Drawing.Size(166, 20);
            this.courierTextBox13.TabIndex = 8;
            this.courierTextBox13.ToolTipText = null;
            this.courierTextBox13.TrimTextValue = true;
            this.courierTextBox13.XmlTagName = "НомГар";
            // 
            // courierLabel13
            // 
            this.courierLabel13.AutoSize = true;
            this.courierLabel13.CheckPattern = null;
            this.courierLabel13.DefaultProperty = null;
            this.courierLabel13.Description = null;
            this.courierLabel13.DontCheckEmpty = false;
            this.courierLabel13.ExternalXMLField = null;
            this.courierLabel13.ExternalXMLWriteEmpty = false;
            this.courierLabel13.form = null;
            this.courierLabel13.IsDocHeader = false;
            this.courierLabel13.IsExternalXMLAttr = false;
            this.courierLabel13.Location = new System.Drawing.Point(214, 106);
            this.courierLabel13.Name = "courierLabel13";
            this.courierLabel13.Required = false;
            this.courierLabel13.Size = new System.Drawing.Size(18, 13);
            this.courierLabel13.TabIndex = 8;
            this.courierLabel13.Text = "№";
            this.courierLabel13.ToolTipText = null;
            this.courierLabel13.TrimTextValue = false;
            this.courierLabel13.XmlTagName = "courierLabel13_";
            // 
            // courierTextBox12
            // 
            this.courierTextBox12.BackColor = System.Drawing.Color.White;
            this.courierTextBox12.CheckPattern = "^\\d+(\\.\\d{1,2})?$";
            this.courierTextBox12.DefaultProperty = null;
            this.courierTextBox12.Description = "Сумма гарантии";
            this.courierTextBox12.DontCheckEmpty = false;
            this.courierTextBox12.ExternalXMLField = "СумГар";
            this.courierTextBox12.ExternalXMLWriteEmpty = false;
            this.courierTextBox12.ForeColor = System.Drawing.Color.Black;
            this.courierTextBox12.form = null;
            this.courierTextBox12.IsDocHeader = false;
            this.courierTextBox12.IsExternalXMLAttr = true;
            this.courierTextBox12.Location = new System.Drawing.Point(571, 65);
            this.courierTextBox12.MaxLength = 15;
            this.courierTextBox12.Name = "courierTextBox12";
            this.courierTextBox12.Required = true;
            this.courierTextBox12.Size = new System.Drawing.Size(111, 20);
            this.courierTextBox12.TabIndex = 6;
            this.courierTextBox12.ToolTipText = null;
            this.courierTextBox12.TrimTextValue = true;
            this.courierTextBox12.XmlTagName = "courierTextBox12_СумГар";
            // 
            // courierLabel12
            // 
            this.courierLabel12.AutoSize = true;
            this.courierLabel12.CheckPattern = null;
            this.courierLabel12.DefaultProperty = null;
            this.courierLabel12.Description = null;
            this.courierLabel12.DontCheckEmpty = false;
            this.courierLabel12.ExternalXMLField = null;
            this.courierLabel12.ExternalXMLWriteEmpty = false;
            this.courierLabel12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabel12.form = null;
            this.courierLabel12.IsDocHeader = false;
            this.courierLabel12.IsExternalXMLAttr = false;
            this.courierLabel12.Location = new System.Drawing.Point(432, 68);
            this.courierLabel12.Name = "courierLabel12";
            this.courierLabel12.Required = false;
            this.courierLabel12.Size = new System.Drawing.Size(136, 13);
            this.courierLabel12.TabIndex = 6;
            this.courierLabel12.Text = "Сумма гарантии (руб)";
            this.courierLabel12.ToolTipText = null;
            this.courierLabel12.TrimTextValue = false;
            this.courierLabel12.XmlTagName = "courierLabel12_";
            // 
            // courierTextBox11
            // 
            this.courierTextBox11.BackColor = System.Drawing.Color.White;
            this.courierTextBox11.CheckPattern = null;
            this.courierTextBox11.DefaultProperty = null;
            this.courierTextBox11.Description = "Номер уведомления банка";
            this.courierTextBox11.DontCheckEmpty = false;
            this.courierTextBox11.ExternalXMLField = "НомУвед";
            this.courierTextBox11.ExternalXMLWriteEmpty = false;
            this.courierTextBox11.ForeColor = System.Drawing.Color.Black;
            this.courierTextBox11.form = null;
            this.courierTextBox11.IsDocHeader = true;
            this.courierTextBox11.IsExternalXMLAttr = true;
            this.courierTextBox11.Location = new System.Drawing.Point(571, 31);
            this.courierTextBox11.MaxLength = 40;
            this.courierTextBox11.Name = "courierTextBox11";
            this.courierTextBox11.Required = true;
            this.courierTextBox11.Size = new System.Drawing.Size(275, 20);
            this.courierTextBox11.TabIndex = 3;
            this.courierTextBox11.ToolTipText = null;
            this.courierTextBox11.TrimTextValue = true;
            this.courierTextBox11.XmlTagName = "НомУвед";
            // 
            // courierLabel11
            // 
            this.courierLabel11.AutoSize = true;
            this.courierLabel11.CheckPattern = null;
            this.courierLabel11.DefaultProperty = null;
            this.courierLabel11.Description = null;
            this.courierLabel11.DontCheckEmpty = false;
            this.courierLabel11.ExternalXMLField = null;
            this.courierLabel11.ExternalXMLWriteEmpty = false;
            this.courierLabel11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabel11.form = null;
            this.courierLabel11.IsDocHeader = false;
            this.courierLabel11.IsExternalXMLAttr = false;
            this.courierLabel11.Location = new System.Drawing.Point(546, 34);
            this.courierLabel11.Name = "courierLabel11";
            this.courierLabel11.Required = false;
            this.courierLabel11.Size = new System.Drawing.Size(19, 13);
            this.courierLabel11.TabIndex = 4;
            this.courierLabel11.Text = "№";
            this.courierLabel11.ToolTipText = null;
            this.courierLabel11.TrimTextValue = false;
            this.courierLabel11.XmlTagName = "courierLabel11_";
            // 
            // courierTextBox10
            // 
            this.courierTextBox10.BackColor = System.Drawing.Color.White;
            this.courierTextBox10.CheckPattern = null;
            this.courierTextBox10.DefaultProperty = null;
            this.courierTextBox10.Description = "Телефон ответственного исполнителя банка (филиала банка)";
            this.courierTextBox10.DontCheckEmpty = false;
            this.courierTextBox10.ExternalXMLField = "ТелОтвИспБанк";
            this.courierTextBox10.ExternalXMLWriteEmpty = false;
            this.courierTextBox10.ForeColor = System.Drawing.Color.Black;
            this.courierTextBox10.form = null;
            this.courierTextBox10.IsDocHeader = false;
            this.courierTextBox10.IsExternalXMLAttr = true;
            this.courierTextBox10.Location = new System.Drawing.Point(571, 99);
            this.courierTextBox10.MaxLength = 20;
            this.courierTextBox10.Name = "courierTextBox10";
            this.courierTextBox10.Required = true;
            this.courierTextBox10.Size = new System.Drawing.Size(108, 20);
            this.courierTextBox10.TabIndex = 9;
            this.courierTextBox10.ToolTipText = null;
            this.courierTextBox10.TrimTextValue = true;
            this.courierTextBox10.XmlTagName = "courierTextBox10_ТелОтвИспБанк";
            // 
            // courierLabel10
            // 
            this.courierLabel10.AutoSize = true;
            this.courierLabel10.CheckPattern = null;
            this.courierLabel10.DefaultProperty = null;
            this.courierLabel10.Description = null;
            this.courierLabel10.DontCheckEmpty = false;
            this.courierLabel10.ExternalXMLField = null;
            this.courierLabel10.ExternalXMLWriteEmpty = false;
            this.courierLabel10.form = null;
            this.courierLabel10.IsDocHeader = false;
            this.courierLabel10.IsExternalXMLAttr = false;
            this.courierLabel10.Location = new System.Drawing.Point(516, 103);
            this.courierLabel10.Name = "courierLabel10";
            this.courierLabel10.Required = false;
            this.courierLabel10.Size = new System.Drawing.Size(52, 13);
            this.courierLabel10.TabIndex = 2;
            this.courierLabel10.Text = "Телефон";
            this.courierLabel10.ToolTipText = null;
            this.courierLabel10.TrimTextValue = false;
            this.courierLabel10.XmlTagName = "courierLabel10_";
            // 
            // courierLabel9
            // 
            this.courierLabel9.AutoSize = true;
            this.courierLabel9.CheckPattern = null;
            this.courierLabel9.DefaultProperty = null;
            this.courierLabel9.Description = null;
            this.courierLabel9.DontCheckEmpty = false;
            this.courierLabel9.ExternalXMLField = null;
            this.courierLabel9.ExternalXMLWriteEmpty = false;
            this.courierLabel9.form = null;
            this.courierLabel9.IsDocHeader = false;
            this.courierLabel9.IsExternalXMLAttr = false;
            this.courierLabel9.Location = new System.Drawing.Point(17, 34);
            this.courierLabel9.Name = "courierLabel9";
            this.courierLabel9.Required = false;
            this.courierLabel9.Size = new System.Drawing.Size(71, 13);
            this.courierLabel9.TabIndex = 1;
            this.courierLabel9.Text = "Дата начала";
            this.courierLabel9.ToolTipText = null;
            this.courierLabel9.TrimTextValue = false;
            this.courierLabel9.XmlTagName = "courierLabel9_";
            // 
            // courierDatePicker1
            // 
            this.courierDatePicker1.BackColor = System.Drawing.Color.White;
            this.courierDatePicker1.CheckPattern = null;
            this.courierDatePicker1.Description = "Дата начала действия банковской гарантии";
            this.courierDatePicker1.DontCheckEmpty = false;
            this.courierDatePicker1.ExternalXMLDateFormat = null;
            this.courierDatePicker1.ExternalXMLField = "ДатаНачГар";
            this.courierDatePicker1.ExternalXMLWriteEmpty = false;
            this.courierDatePicker1.form = null;
            this.courierDatePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.courierDatePicker1.IsDocHeader = false;
            this.courierDatePicker1.IsExternalXMLAttr = true;
            this.courierDatePicker1.Location = new System.Drawing.Point(120, 29);
            this.courierDatePicker1.Name = "courierDatePicker1";
            this.courierDatePicker1.Required = true;
            this.courierDatePicker1.Size = new System.Drawing.Size(88, 20);
            this.courierDatePicker1.TabIndex = 0;
            this.courierDatePicker1.TitleLabel = null;
            this.courierDatePicker1.ToolTipText = null;
            this.courierDatePicker1.XmlTagName = "courierDatePicker1_ДатаНачГар";
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.courierGroupBox2);
            this.courierGroupBox1.Controls.Add(this.label8);
            this.courierGroupBox1.Controls.Add(this.label7);
            this.courierGroupBox1.Controls.Add(this.label5);
            this.courierGroupBox1.Controls.Add(this.courierTextBox10);
            this.courierGroupBox1.Controls.Add(this.courierTextBox14);
            this.courierGroupBox1.Controls.Add(this.courierLabel10);
            this.courierGroupBox1.Controls.Add(this.courierLabel18);
            this.courierGroupBox1.Controls.Add(this.courierLabel14);
            this.courierGroupBox1.Controls.Add(this.courierDatePicker5);
            this.courierGroupBox1.Controls.Add(this.courierTextBox13);
            this.courierGroupBox1.Controls.Add(this.courierLabel9);
            this.courierGroupBox1.Controls.Add(this.courierLabel13);
            this.courierGroupBox1.Controls.Add(this.courierDatePicker1);
            this.courierGroupBox1.Controls.Add(this.courierTextBox11);
            this.courierGroupBox1.Controls.Add(this.courierDatePicker4);
            this.courierGroupBox1.Controls.Add(this.courierLabel11);
            this.courierGroupBox1.Controls.Add(this.courierLabel12);
            this.courierGroupBox1.Controls.Add(this.courierLabel17);
            this.courierGroupBox1.Controls.Add(this.courierTextBox12);
            this.courierGroupBox1.Controls.Add(this.courierDatePicker3);
            this.courierGroupBox1.Controls.Add(this.courierLabel15);
            this.courierGroupBox1.Controls.Add(this.courierLabel16);
            this.courierGroupBox1.Controls.Add(this.courierDatePicker2);
            this.courierGroupBox1.Description = "Уведомление банком налогового органа о факте выдачи банковской гарантии";
            this.courierGroupBox1.ExternalXMLField = "УведПравОсв";
            this.courierGroupBox1.Location = new System.Drawing.Point(3, 217);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(855, 195);
            this.courierGroupBox1.TabIndex = 2;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Уведомление банком налогового органа о факте выдачи банковской гарантии";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // courierGroupBox2
            // 
            this.courierGroupBox2.Controls.Add(this.referenceFillerBtn4);
            this.courierGroupBox2.Controls.Add(this.courierGroupBox3);
            this.courierGroupBox2.Description = null;
            this.courierGroupBox2.ExternalXMLField = "ПодписантБГ";
            this.courierGroupBox2.Location = new System.Drawing.Point(3, 129);
            this.courierGroupBox2.Name = "courierGroupBox2";
            this.courierGroupBox2.Size = new System.Drawing.Size(849, 58);
            this.courierGroupBox2.TabIndex = 5;
            this.courierGroupBox2.TabStop = false;
            this.courierGroupBox2.Text = "Сведения о лице, подписавшем банковскую гарантию";
            this.courierGroupBox2.ToolTipText = null;
            // 
            // referenceFillerBtn4
            // 
            this.referenceFillerBtn4.Location = new System.Drawing.Point(566, 21);
            this.referenceFillerBtn4.Name = "referenceFillerBtn4";
            this.referenceFillerBtn4.RefCategory = "Физлица";
            this.referenceFillerBtn4.RefColumns = "courierLabeledEdit3=Фамилия;courierLabeledEdit2=Имя;courierLabeledEdit1=Отчество";
            this.referenceFillerBtn4.Size = new System.Drawing.Size(102, 23);
            this.referenceFillerBtn4.TabIndex = 4;
            // 
            // courierGroupBox3
            // 
            this.courierGroupBox3.Controls.Add(this.courierLabeledEdit1);
            this.courierGroupBox3.Controls.Add(this.courierLabeledEdit2);
            this.courierGroupBox3.Controls.Add(this.courierLabeledEdit3);
            this.courierGroupBox3.Description = "Фамилия, имя, отчество физического лица";
            this.courierGroupBox3.ExternalXMLField = "ФИО";
            this.courierGroupBox3.Location = new System.Drawing.Point(6, 12);
            this.courierGroupBox3.Name = "courierGroupBox3";
            this.courierGroupBox3.Size = new System.Drawing.Size(552, 40);
            this.courierGroupBox3.TabIndex = 1;
            this.courierGroupBox3.TabStop = false;
            this.courierGroupBox3.Text = "ФИО";
            this.courierGroupBox3.ToolTipText = null;
            // 
            // courierLabeledEdit1
            // 
            this.courierLabeledEdit1.CheckPattern = null;
            this.courierLabeledEdit1.Description = "Отчество подписанта";
            this.courierLabeledEdit1.DontCheckEmpty = false;
            this.courierLabeledEdit1.ExternalXMLField = "Отчество";
            this.courierLabeledEdit1.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit1.form = null;
            this.courierLabeledEdit1.IsDocHeader = false;
            this.courierLabeledEdit1.IsExternalXMLAttr = true;
            this.courierLabeledEdit1.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit1.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit1.LabelText = "Отчество";
            this.courierLabeledEdit1.Location = new System.Drawing.Point(371, 12);
            this.courierLabeledEdit1.MaxTextLength = 60;
            this.courierLabeledEdit1.Name = "courierLabeledEdit1";
            this.courierLabeledEdit1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.courierLabeledEdit1.ReadOnly = false;
            this.courierLabeledEdit1.Required = false;
            this.courierLabeledEdit1.Size = new System.Drawing.Size(177, 26);
            this.courierLabeledEdit1.TabIndex = 2;
            this.courierLabeledEdit1.ToolTipText = null;
            this.courierLabeledEdit1.TrimTextValue = true;
            this.courierLabeledEdit1.XmlTagName = "secondNameFl2";
            // 
            // courierLabeledEdit2
            // 
            this.courierLabeledEdit2.CheckPattern = null;
            this.courierLabeledEdit2.Description = "Имя подписанта";
            this.courierLabeledEdit2.DontCheckEmpty = false;
            this.courierLabeledEdit2.ExternalXMLField = "Имя";
            this.courierLabeledEdit2.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit2.form = null;
            this.courierLabeledEdit2.IsDocHeader = false;
            this.courierLabeledEdit2.IsExternalXMLAttr = true;
            this.courierLabeledEdit2.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit2.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit2.LabelText = "Имя";
            this.courierLabeledEdit2.Location = new System.Drawing.Point(208, 13);
            this.courierLabeledEdit2.MaxTextLength = 60;
            this.courierLabeledEdit2.Name = "courierLabeledEdit2";
            this.courierLabeledEdit2.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.courierLabeledEdit2.ReadOnly = false;
            this.courierLabeledEdit2.Required = true;
            this.courierLabeledEdit2.Size = new System.Drawing.Size(150, 25);
            this.courierLabeledEdit2.TabIndex = 1;
            this.courierLabeledEdit2.ToolTipText = null;
            this.courierLabeledEdit2.TrimTextValue = true;
            this.courierLabeledEdit2.XmlTagName = "nameFl1";
            // 
            // courierLabeledEdit3
            // 
            this.courierLabeledEdit3.CheckPattern = null;
            this.courierLabeledEdit3.Description = "Фамилия подписанта";
            this.courierLabeledEdit3.DontCheckEmpty = false;
            this.courierLabeledEdit3.ExternalXMLField = "Фамилия";
            this.courierLabeledEdit3.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit3.form = null;
            this.courierLabeledEdit3.IsDocHeader = false;
            this.courierLabeledEdit3.IsExternalXMLAttr = true;
            this.courierLabeledEdit3.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit3.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit3.LabelText = "Фамилия";
            this.courierLabeledEdit3.Location = new System.Drawing.Point(9, 13);
            this.courierLabeledEdit3.MaxTextLength = 60;
            this.courierLabeledEdit3.Name = "courierLabeledEdit3";
            this.courierLabeledEdit3.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.courierLabeledEdit3.ReadOnly = false;
            this.courierLabeledEdit3.Required = true;
            this.courierLabeledEdit3.Size = new System.Drawing.Size(172, 25);
            this.courierLabeledEdit3.TabIndex = 0;
            this.courierLabeledEdit3.ToolTipText = null;
            this.courierLabeledEdit3.TrimTextValue = true;
            this.courierLabeledEdit3.XmlTagName = "surnameFl1";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label8.Location = new System.Drawing.Point(10, 15);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(227, 13);
            this.label8.TabIndex = 23;
            this.label8.Text = "Срок действия банковской гарантии";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label7.Location = new System.Drawing.Point(9, 88);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(204, 13);
            this.label7.TabIndex = 22;
            this.label7.Text = "Реквизиты банковской гарантии";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label5.Location = new System.Drawing.Point(9, 49);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(375, 13);
            this.label5.TabIndex = 21;
            this.label5.Text = "Реквизиты договора о предоставлении банковской гарантии";
            // 
            // referenceFillerBtn2
            // 
            this.referenceFillerBtn2.Location = new System.Drawing.Point(744, 17);
            this.referenceFillerBtn2.Name = "referenceFillerBtn2";
            this.referenceFillerBtn2.RefCategory = "AGENCIES";
            this.referenceFillerBtn2.RefColumns = "TaxCodeNPEdit=Код НО;NONPNameEdit=Наименование";
            this.referenceFillerBtn2.Size = new System.Drawing.Size(102, 23);
            this.referenceFillerBtn2.TabIndex = 2;
            // 
            // TaxCodeNPEdit
            // 
            this.TaxCodeNPEdit.CheckPattern = "^([0-9]{4})$";
            this.TaxCodeNPEdit.Description = "Код налогового органа по месту  учета налогоплательщика";
            this.TaxCodeNPEdit.DontCheckEmpty = false;
            this.TaxCodeNPEdit.ExternalXMLField = "КодНО";
            this.TaxCodeNPEdit.ExternalXMLWriteEmpty = false;
            this.TaxCodeNPEdit.form = null;
            this.TaxCodeNPEdit.IsDocHeader = false;
            this.TaxCodeNPEdit.IsExternalXMLAttr = true;
            this.TaxCodeNPEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.TaxCodeNPEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.TaxCodeNPEdit.LabelText = "Код НО";
            this.TaxCodeNPEdit.Location = new System.Drawing.Point(9, 19);
            this.TaxCodeNPEdit.MaxTextLength = 4;
            this.TaxCodeNPEdit.Name = "TaxCodeNPEdit";
            this.TaxCodeNPEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.TaxCodeNPEdit.ReadOnly = false;
            this.TaxCodeNPEdit.Required = true;
            this.TaxCodeNPEdit.Size = new System.Drawing.Size(115, 23);
            this.TaxCodeNPEdit.TabIndex = 0;
            this.TaxCodeNPEdit.ToolTipText = null;
            this.TaxCodeNPEdit.TrimTextValue = false;
            this.TaxCodeNPEdit.XmlTagName = "КодНОНП";
            this.TaxCodeNPEdit.TextChanged += new System.EventHandler(this.TaxCodeNPEdit_TextChanged);
            // 
            // courierGroupBox4
            // 
            this.courierGroupBox4.Controls.Add(this.NPFLGroupBox);
            this.courierGroupBox4.Controls.Add(this.label6);
            this.courierGroupBox4.Controls.Add(this.NPULGroupBox);
            this.courierGroupBox4.Controls.Add(this.NPFLCheckBox);
            this.courierGroupBox4.Description = null;
            this.courierGroupBox4.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierGroupBox4.ExternalXMLField = "СвНП";
            this.courierGroupBox4.Location = new System.Drawing.Point(3, 68);
            this.courierGroupBox4.Name = "courierGroupBox4";
            this.courierGroupBox4.Size = new System.Drawing.Size(855, 148);
            this.courierGroupBox4.TabIndex = 1;
            this.courierGroupBox4.TabStop = false;
            this.courierGroupBox4.Text = "Сведения о НП (получателе гарантии)";
            this.courierGroupBox4.ToolTipText = null;
            // 
            // NPFLGroupBox
            // 
            this.NPFLGroupBox.Controls.Add(this.referenceFillerBtn3);
            this.NPFLGroupBox.Controls.Add(this.courierGroupBox6);
            this.NPFLGroupBox.Controls.Add(this.INNFLEdit);
            this.NPFLGroupBox.Description = null;
            this.NPFLGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.NPFLGroupBox.Enabled = false;
            this.NPFLGroupBox.ExternalXMLField = "НПФЛ";
            this.NPFLGroupBox.Location = new System.Drawing.Point(3, 86);
            this.NPFLGroupBox.Name = "NPFLGroupBox";
            this.NPFLGroupBox.Size = new System.Drawing.Size(849, 58);
            this.NPFLGroupBox.TabIndex = 3;
            this.NPFLGroupBox.TabStop = false;
            this.NPFLGroupBox.Text = "НП ФЛ";
            this.NPFLGroupBox.ToolTipText = null;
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
            // courierGroupBox6
            // 
            this.courierGroupBox6.Controls.Add(this.MiddleNameFLEdit);
            this.courierGroupBox6.Controls.Add(this.FirstNameFLEdit);
            this.courierGroupBox6.Controls.Add(this.LastNameFLEdit);
            this.courierGroupBox6.Description = "Фамилия, имя, отчество физического лица";
            this.courierGroupBox6.ExternalXMLField = "ФИО";
            this.courierGroupBox6.Location = new System.Drawing.Point(175, 10);
            this.courierGroupBox6.Name = "courierGroupBox6";
            this.courierGroupBox6.Size = new System.Drawing.Size(560, 46);
            this.courierGroupBox6.TabIndex = 1;
            this.courierGroupBox6.TabStop = false;
            this.courierGroupBox6.Text = "ФИО";
            this.courierGroupBox6.ToolTipText = null;
            // 
            // MiddleNameFLEdit
            // 
            this.MiddleNameFLEdit.CheckPattern = null;
            this.MiddleNameFLEdit.Description = "Отчество ИП - получателя банковской гарантии";
            this.MiddleNameFLEdit.DontCheckEmpty = false;
            this.MiddleNameFLEdit.ExternalXMLField = "Отчество";
            this.MiddleNameFLEdit.ExternalXMLWriteEmpty = false;
            this.MiddleNameFLEdit.form = null;
            this.MiddleNameFLEdit.IsDocHeader = false;
            this.MiddleNameFLEdit.IsExternalXMLAttr = true;
            this.MiddleNameFLEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.MiddleNameFLEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MiddleNameFLEdit.LabelText = "Отчество";
            this.MiddleNameFLEdit.Location = new System.Drawing.Point(371, 14);
            this.MiddleNameFLEdit.MaxTextLength = 60;
            this.MiddleNameFLEdit.Name = "MiddleNameFLEdit";
            this.MiddleNameFLEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.MiddleNameFLEdit.ReadOnly = false;
            this.MiddleNameFLEdit.Required = false;
            this.MiddleNameFLEdit.Size = new System.Drawing.Size(177, 26);
            this.MiddleNameFLEdit.TabIndex = 2;
            this.MiddleNameFLEdit.ToolTipText = null;
            this.MiddleNameFLEdit.TrimTextValue = true;
            this.MiddleNameFLEdit.XmlTagName = "secondNameFl";
            // 
            // FirstNameFLEdit
            // 
            this.FirstNameFLEdit.CheckPattern = null;
            this.FirstNameFLEdit.Description = "Имя ИП - получателя банковской гарантии";
            this.FirstNameFLEdit.DontCheckEmpty = false;
            this.FirstNameFLEdit.ExternalXMLField = "Имя";
            this.FirstNameFLEdit.ExternalXMLWriteEmpty = false;
            this.FirstNameFLEdit.form = null;
            this.FirstNameFLEdit.IsDocHeader = false;
            this.FirstNameFLEdit.IsExternalXMLAttr = true;
            this.FirstNameFLEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.FirstNameFLEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FirstNameFLEdit.LabelText = "Имя";
            this.FirstNameFLEdit.Location = new System.Drawing.Point(208, 15);
            this.FirstNameFLEdit.MaxTextLength = 60;
            this.FirstNameFLEdit.Name = "FirstNameFLEdit";
            this.FirstNameFLEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.FirstNameFLEdit.ReadOnly = false;
            this.FirstNameFLEdit.Required = true;
            this.FirstNameFLEdit.Size = new System.Drawing.Size(150, 25);
            this.FirstNameFLEdit.TabIndex = 1;
            this.FirstNameFLEdit.ToolTipText = null;
            this.FirstNameFLEdit.TrimTextValue = true;
            this.FirstNameFLEdit.XmlTagName = "nameFl";
            // 
            // LastNameFLEdit
            // 
            this.LastNameFLEdit.CheckPattern = null;
            this.LastNameFLEdit.Description = "Фамилия ИП - получателя банковской гарантии";
            this.LastNameFLEdit.DontCheckEmpty = false;
            this.LastNameFLEdit.ExternalXMLField = "Фамилия";
            this.LastNameFLEdit.ExternalXMLWriteEmpty = false;
            this.LastNameFLEdit.form = null;
            this.LastNameFLEdit.IsDocHeader = false;
            this.LastNameFLEdit.IsExternalXMLAttr = true;
            this.LastNameFLEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.LastNameFLEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.LastNameFLEdit.LabelText = "Фамилия";
            this.LastNameFLEdit.Location = new System.Drawing.Point(9, 15);
            this.LastNameFLEdit.MaxTextLength = 60;
            this.LastNameFLEdit.Name = "LastNameFLEdit";
            this.LastNameFLEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.LastNameFLEdit.ReadOnly = false;
            this.LastNameFLEdit.Required = true;
            this.LastNameFLEdit.Size = new System.Drawing.Size(172, 25);
            this.LastNameFLEdit.TabIndex = 0;
            this.LastNameFLEdit.ToolTipText = null;
            this.LastNameFLEdit.TrimTextValue = true;
            this.LastNameFLEdit.XmlTagName = "surnameFl";
            // 
            // INNFLEdit
            // 
            this.INNFLEdit.CheckPattern = "^([0-9]{12})$";
            this.INNFLEdit.Description = "ИНН физического лица";
            this.INNFLEdit.DontCheckEmpty = false;
            this.INNFLEdit.ExternalXMLField = "ИННФЛ";
            this.INNFLEdit.ExternalXMLWriteEmpty = false;
            this.INNFLEdit.form = null;
            this.INNFLEdit.IsDocHeader = false;
            this.INNFLEdit.IsExternalXMLAttr = true;
            this.INNFLEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.INNFLEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.INNFLEdit.LabelText = "ИНН";
            this.INNFLEdit.Location = new System.Drawing.Point(19, 24);
            this.INNFLEdit.MaxTextLength = 12;
            this.INNFLEdit.Name = "INNFLEdit";
            this.INNFLEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.INNFLEdit.ReadOnly = false;
            this.INNFLEdit.Required = true;
            this.INNFLEdit.Size = new System.Drawing.Size(150, 32);
            this.INNFLEdit.TabIndex = 0;
            this.INNFLEdit.ToolTipText = "ИНН физического лица, зарегистрированного в качестве индивидуального предпринима" +
    "теля";
            this.INNFLEdit.TrimTextValue = true;
            this.INNFLEdit.XmlTagName = "innFl";
            this.INNFLEdit.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierLabeledEdit5_CustomCheck);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(412, 20);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(0, 13);
            this.label6.TabIndex = 1;
            // 
            // NPULGroupBox
            // 
            this.NPULGroupBox.Controls.Add(this.referenceFillerBtn1);
            this.NPULGroupBox.Controls.Add(this.courierLabeledEditINNUL);
            this.NPULGroupBox.Controls.Add(this.courierLabeledEditNameOrg);
            this.NPULGroupBox.Controls.Add(this.courierLabeledEditKPPUL);
            this.NPULGroupBox.Description = null;
            this.NPULGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.NPULGroupBox.ExternalXMLField = "НПЮЛ";
            this.NPULGroupBox.Location = new System.Drawing.Point(3, 33);
            this.NPULGroupBox.Name = "NPULGroupBox";
            this.NPULGroupBox.Size = new System.Drawing.Size(849, 53);
            this.NPULGroupBox.TabIndex = 2;
            this.NPULGroupBox.TabStop = false;
            this.NPULGroupBox.Text = "НП ЮЛ";
            this.NPULGroupBox.ToolTipText = null;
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
            this.courierLabeledEditINNUL.DontCheckEmpty = false;
            this.courierLabeledEditINNUL.ExternalXMLField = "ИННЮЛ";
            this.courierLabeledEditINNUL.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditINNUL.form = null;
            this.courierLabeledEditINNUL.IsDocHeader = false;
            this.courierLabeledEditINNUL.IsExternalXMLAttr = true;
            this.courierLabeledEditINNUL.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditINNUL.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditINNUL.LabelText = "ИНН";
            this.courierLabeledEditINNUL.Location = new System.Drawing.Point(383, 18);
            this.courierLabeledEditINNUL.MaxTextLength = 10;
            this.courierLabeledEditINNUL.Name = "courierLabeledEditINNUL";
            this.courierLabeledEditINNUL.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.courierLabeledEditINNUL.ReadOnly = false;
            this.courierLabeledEditINNUL.Required = true;
            this.courierLabeledEditINNUL.Size = new System.Drawing.Size(152, 25);
            this.courierLabeledEditINNUL.TabIndex = 1;
            this.courierLabeledEditINNUL.ToolTipText = null;
            this.courierLabeledEditINNUL.TrimTextValue = true;
            this.courierLabeledEditINNUL.XmlTagName = "orgInn";
            this.courierLabeledEditINNUL.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierLabeledEdit5_CustomCheck);
            // 
            // courierLabeledEditNameOrg
            // 
            this.courierLabeledEditNameOrg.CheckPattern = null;
            this.courierLabeledEditNameOrg.Description = "Наименование организации";
            this.courierLabeledEditNameOrg.DontCheckEmpty = false;
            this.courierLabeledEditNameOrg.ExternalXMLField = "НаимЮЛ";
            this.courierLabeledEditNameOrg.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditNameOrg.form = null;
            this.courierLabeledEditNameOrg.IsDocHeader = false;
            this.courierLabeledEditNameOrg.IsExternalXMLAttr = true;
            this.courierLabeledEditNameOrg.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditNameOrg.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditNameOrg.LabelText = "Наим. организации";
            this.courierLabeledEditNameOrg.Location = new System.Drawing.Point(6, 19);
            this.courierLabeledEditNameOrg.MaxTextLength = 1000;
            this.courierLabeledEditNameOrg.Name = "courierLabeledEditNameOrg";
            this.courierLabeledEditNameOrg.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.courierLabeledEditNameOrg.ReadOnly = false;
            this.courierLabeledEditNameOrg.Required = true;
            this.courierLabeledEditNameOrg.Size = new System.Drawing.Size(341, 24);
            this.courierLabeledEditNameOrg.TabIndex = 0;
            this.courierLabeledEditNameOrg.ToolTipText = null;
            this.courierLabeledEditNameOrg.TrimTextValue = true;
            this.courierLabeledEditNameOrg.XmlTagName = "naimOrg";
            // 
            // courierLabeledEditKPPUL
            // 
            this.courierLabeledEditKPPUL.CheckPattern = "^([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})([0-9]{2})([0-9A-F]{2})([0-9]{3})$";
            this.courierLabeledEditKPPUL.Description = "КПП";
            this.courierLabeledEditKPPUL.DontCheckEmpty = false;
            this.courierLabeledEditKPPUL.ExternalXMLField = "КПП";
            this.courierLabeledEditKPPUL.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditKPPUL.form = null;
            this.courierLabeledEditKPPUL.IsDocHeader = false;
            this.courierLabeledEditKPPUL.IsExternalXMLAttr = true;
            this.courierLabeledEditKPPUL.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditKPPUL.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditKPPUL.LabelText = "КПП";
            this.courierLabeledEditKPPUL.Location = new System.Drawing.Point(571, 19);
            this.courierLabeledEditKPPUL.MaxTextLength = 9;
            this.courierLabeledEditKPPUL.Name = "courierLabeledEditKPPUL";
            this.courierLabeledEditKPPUL.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.courierLabeledEditKPPUL.ReadOnly = false;
            this.courierLabeledEditKPPUL.Required = true;
            this.courierLabeledEditKPPUL.Size = new System.Drawing.Size(152, 25);
            this.courierLabeledEditKPPUL.TabIndex = 2;
            this.courierLabeledEditKPPUL.ToolTipText = null;
            this.courierLabeledEditKPPUL.TrimTextValue = true;
            this.courierLabeledEditKPPUL.XmlTagName = "orgKpp";
            // 
            // NPFLCheckBox
            // 
            this.NPFLCheckBox.AutoSize = true;
            this.NPFLCheckBox.CheckPattern = null;
            this.NPFLCheckBox.Description = null;
            this.NPFLCheckBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.NPFLCheckBox.DontCheckEmpty = false;
            this.NPFLCheckBox.ExternalXMLField = null;
            this.NPFLCheckBox.ExternalXMLWriteEmpty = false;
            this.NPFLCheckBox.form = null;
            this.NPFLCheckBox.IsDocHeader = false;
            this.NPFLCheckBox.IsExternalXMLAttr = true;
            this.NPFLCheckBox.Location = new System.Drawing.Point(3, 16);
            this.NPFLCheckBox.Name = "NPFLCheckBox";
            this.NPFLCheckBox.Required = false;
            this.NPFLCheckBox.Size = new System.Drawing.Size(849, 17);
            this.NPFLCheckBox.TabIndex = 0;
            this.NPFLCheckBox.Text = "НП ФЛ (поставьте этот флажок, если НП является физлицом)";
            this.NPFLCheckBox.ToolTipText = null;
            this.NPFLCheckBox.UseVisualStyleBackColor = true;
            this.NPFLCheckBox.XmlTagName = "НПФЛТип";
            this.NPFLCheckBox.CheckedChanged += new System.EventHandler(this.courierCheckBox1_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.NONPNameEdit);
            this.groupBox2.Controls.Add(this.referenceFillerBtn2);
            this.groupBox2.Controls.Add(this.TaxCodeNPEdit);
            this.groupBox2.Description = null;
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.ExternalXMLField = null;
            this.groupBox2.Location = new System.Drawing.Point(3, 16);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(855, 52);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "В Налоговый Орган по месту учета Налогоплательщика";
            this.groupBox2.ToolTipText = null;
            // 
            // NONPNameEdit
            // 
            this.NONPNameEdit.CheckPattern = null;
            this.NONPNameEdit.Description = "Наименование НО";
            this.NONPNameEdit.DontCheckEmpty = false;
            this.NONPNameEdit.ExternalXMLField = "НаимНО";
            this.NONPNameEdit.ExternalXMLWriteEmpty = false;
            this.NONPNameEdit.form = null;
            this.NONPNameEdit.IsDocHeader = false;
            this.NONPNameEdit.IsExternalXMLAttr = true;
            this.NONPNameEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.NONPNameEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.NONPNameEdit.LabelText = "Наименование НО";
            this.NONPNameEdit.Location = new System.Drawing.Point(130, 18);
            this.NONPNameEdit.MaxTextLength = 1000;
            this.NONPNameEdit.Name = "NONPNameEdit";
            this.NONPNameEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.NONPNameEdit.ReadOnly = false;
            this.NONPNameEdit.Required = true;
            this.NONPNameEdit.Size = new System.Drawing.Size(596, 24);
            this.NONPNameEdit.TabIndex = 1;
            this.NONPNameEdit.ToolTipText = null;
            this.NONPNameEdit.TrimTextValue = true;
            this.NONPNameEdit.XmlTagName = "naimNo";
            // 
            // Form1114308_502
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(861, 596);
            this.Name = "Form1114308_502";
            this.Text = "Уведомление о выдаче банковских гарантий (КНД 1114308 Версия 5.02)";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.documentPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.courierGroupBox1.ResumeLayout(false);
            this.courierGroupBox1.PerformLayout();
            this.courierGroupBox2.ResumeLayout(false);
            this.courierGroupBox3.ResumeLayout(false);
            this.courierGroupBox4.ResumeLayout(false);
            this.courierGroupBox4.PerformLayout();
            this.NPFLGroupBox.ResumeLayout(false);
            this.courierGroupBox6.ResumeLayout(false);
            this.NPULGroupBox.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion windows form code
    }
}
