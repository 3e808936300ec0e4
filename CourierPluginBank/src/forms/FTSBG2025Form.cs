/*
 * Provides the form for the 2025 bank guarantee notice on top of the shared FTSBGForm. The
 * constructor sets DocVersion and Description, then builds the controls unless plugins are still
 * loading. Export passes the form and Document to BankGarant2025XmlGenerator and turns the
 * resulting XmlDocument into UTF-8 bytes. Import uses BankGarant2025FileParser.
 * InitializeComponent wires the validation handlers onto the beneficiary, end date and three
 * condition checkboxes, and wires courierCheckBox3 to switch the surety contract group on and off.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.VisualComponents;
using Courier.NET.Utils;

#region Using directives
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using System.Text;



using MelveLin.util;
using Courier.NET.Utils;

using Courier.NET.VisualComponents;
using CourierPluginBank.util;
#endregion

using System.Xml.Serialization;
using System.Xml;
using MelveLin.engine;

namespace CourierPluginBank.forms
{
    /// <summary>
    /// Xml формат ФТС 2025
    /// </summary>
    public class FTSBG2025Form : FTSBGForm
    {
        /// <summary>
        /// This class's InitializeComponent never assigns this field, so Dispose skips it while it
        /// is null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Optional free text of up to 160 characters, written as the МестоВыдачи attribute.
        /// </summary>
        private CourierTextBox MestoVydachiEdit;
        private System.Windows.Forms.Label MestoVydachiLabel;
        /// <summary>
        /// RequirementCheckBox, RightsDelegationCheckbox and ReqFormCheckbox start checked and
        /// required, and each is validated by courierCheckBox1_CustomCheck.
        /// </summary>
        private CourierCheckBox RequirementCheckBox;
        private CourierCheckBox RightsDelegationCheckbox;
        private CourierCheckBox ReqFormCheckbox;
        /// <summary>
        /// Tab that holds the surety contract block, courierCheckBox3 together with
        /// courierGroupBox4.
        /// </summary>
        private System.Windows.Forms.TabPage tabPage6;
        private CourierGroupBox courierGroupBox4;
        private CourierPanel courierPanel2;
        private CourierLabeledEdit courierLabeledEdit22;
        /// <summary>
        /// Its XmlTagName is ПризнакДогПоруч, and its ExternalXMLField is left empty.
        /// </summary>
        private CourierCheckBox courierCheckBox3;
        private CourierDatePicker courierDatePicker2;
        /// <summary>
        /// Contract number field, limited to 50 characters, with its value trimmed.
        /// </summary>
        public CourierLabeledEdit courierLabeledEdit16;
        private System.Windows.Forms.Label label13;

        public FTSBG2025Form()
            : base()
        {
            this.DocVersion = "2025";
            this.Description = "Банковская гарантия 2025";
            // While plugins are loading, only DocVersion and Description are set. No controls are
            // built, so the lines below must stay after this return.
            if (GenericPluginsManager.pluginsLoadingInProgress)
            {
                return;
            }

            // Base-class controls such as MarkiPanel, tabPage2 and TovarGrid are adjusted after
            // this call, so the adjustments must come later.
            InitializeComponent();

            // MarkiPanel fills the whole tab, since the hidden grids leave it no space to share.
            MarkiPanel.Dock = DockStyle.Fill;
            tabPage2.Text = "Сведения о марках";


            // Скрываем гриды
            TovarGrid.Visible = TovarGrid.Enabled = courierGroupBox2.Visible = courierGroupBox2.Enabled = CorrSchetNumEdit.Visible = CorrSchetNumEdit.Enabled = RaschSchetEdit.Visible = RaschSchetEdit.Enabled = PrincipalBIKEdit.Visible = PrincipalBIKEdit.Enabled = false;
        }



        #region implemented abstract members of BGForm

        /// <summary>
        /// Генерирует XML для транспорта
        /// </summary>
        /// <returns></returns>
        protected override byte[] generateXMLForTransport()
        {
            // The generator reads the form's controls as well as Document.
            var generator = new BankGarant2025XmlGenerator(this, Document);
            XmlDocument xmlDocument = generator.generateXMLForTransport();
            // The byte array goes back to the base form as the transport payload.
            return MelveLin.util.XmlUtil.getXmlByteArray(xmlDocument, Encoding.UTF8, false, " ");
        }

        /// <summary>
        /// Создает парсер для импорта
        /// </summary>
        /// <returns></returns>
        protected override BankGarantFileParser createParser()
        {
            // Each call returns a new parser, the import counterpart of the generator used above.
            return new BankGarant2025FileParser();
        }

        #endregion

        /// <summary>
        /// RightsDelegationCheckbox, RequirementCheckBox and ReqFormCheckbox all use this handler,
        /// and checkAlwaysCheckedBox makes the decision.
        /// </summary>
        private bool courierCheckBox1_CustomCheck(object sender, out string errorMessage)
        {
            // The `as` cast yields null when the sender is not a CheckBox, and that null is passed
            // on unchanged.
            System.Windows.Forms.CheckBox check_box = sender as System.Windows.Forms.CheckBox;

            return checkAlwaysCheckedBox(check_box, out errorMessage);
        }

 
        /// <summary>
        /// Attached to Benefiziar.CustomCheck, so it runs whenever the beneficiary field is
        /// validated.
        /// </summary>
        private bool Benefiziar_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";

            string garantType = ((TextAndValueItem)GaranttypeBox.SelectedItem).value;
            // Compared as a string, for example type "1" with key "10001000" fails, while type "2"
            // with the same key passes.
            string benef = this.Benefiziar.SelectedKey;
            // Восьмизначный цифровой код таможенного органа
            string fk = "10000000";

            // Only guarantee type "1" ties the beneficiary to code "10000000"; every other type
            // accepts any code. This assumes GaranttypeBox has a selected item, since the cast
            // result is dereferenced.
            if (garantType == "1" && benef != fk)
            {
                errorMessage = "При типе банковской гарантии 'Генеральное обеспечение' код таможенного органа принимает значение <10000000>.";
                return false;
            }
            return true;
        }
        /// <summary>
        /// Attached to EndDate.CustomCheck, and the 12 months are counted from StartDate, not from
        /// IssueDate.
        /// </summary>
        private bool EndDate_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";

            // Only the key of the selected obligation type is compared, never its display text.
            string obj_code = this.VidObyazPicker.SelectedKey;
            DateTime issue_date = this.StartDate.Value.Date;
            DateTime end_date = this.EndDate.Value.Date;

            // Для кода 080300 срок  действия банковской гарантии не менее 12 месяцев со дня
            // предоставления в таможенный орган
            DateTime min_end_date = issue_date.AddMonths(12);
            // Both dates are cut to the day, so time of day never counts. AddMonths keeps the day
            // of month where it can: a StartDate of 2025-03-15 needs an end of 2026-03-15 or
            // later, and an end on exactly that day passes. Only code 080300 is checked.
            if (obj_code == "080300" && end_date.CompareTo(min_end_date) < 0)
            {
                errorMessage = "Для кода 080300 срок действия банковской гарантии не менее 12 месяцев со дня предоставления в таможенный орган";
                return false;
            }
            return true;
        }

        /// <summary>
        /// The surety contract group starts disabled in the designer, so its fields can be edited
        /// only while this box is checked.
        /// </summary>
        private void courierCheckBox3_CheckedChanged(object sender, EventArgs e)
        {
            // courierGroupBox4 simply follows the checkbox, so unchecking it disables every
            // contract field inside the group again.
            if (courierCheckBox3.Checked) courierGroupBox4.Enabled = true;
            else courierGroupBox4.Enabled = false;
        }

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null when the constructor returns early during plugin loading,
            // which is why it is checked here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // base.Dispose runs last, after this class's own container has been released.
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FTSBG2025Form));
            this.RightsDelegationCheckbox = new Courier.NET.VisualComponents.CourierCheckBox();
            this.RequirementCheckBox = new Courier.NET.VisualComponents.CourierCheckBox();
            this.MestoVydachiLabel = new System.Windows.Forms.Label();
            this.MestoVydachiEdit = new Courier.NET.VisualComponents.CourierTextBox();
            this.ReqFormCheckbox = new Courier.NET.VisualComponents.CourierCheckBox();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.courierCheckBox3 = new Courier.NET.VisualComponents.CourierCheckBox();
            this.courierGroupBox4 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierDatePicker2 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierPanel2 = new Courier.NET.VisualComponents.CourierPanel();
            this.courierLabeledEdit22 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdit16 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.label13 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.courierGroupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.courierGroupBox4.SuspendLayout();
            this.courierPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // VidObyazPicker
            // 
            this.VidObyazPicker.ForeColor = System.Drawing.Color.Black;
            // 
            // StartDate
            // 
            this.StartDate.ForeColor = System.Drawing.Color.Black;
            // 
            // VidGarantBox
            // 
            this.VidGarantBox.ForeColor = System.Drawing.Color.Black;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage6);
            this.tabControl1.ForeColor = System.Drawing.Color.Black;
            this.tabControl1.Size = new System.Drawing.Size(793, 583);
            this.tabControl1.Controls.SetChildIndex(this.tabPage6, 0);
            this.tabControl1.Controls.SetChildIndex(this.tabPage2, 0);
            this.tabControl1.Controls.SetChildIndex(this.tabPage1, 0);
            this.tabControl1.Controls.SetChildIndex(this.tabPage3, 0);
            // 
            // tabPage1
            // 
            this.tabPage1.ForeColor = System.Drawing.Color.Black;
            this.tabPage1.Size = new System.Drawing.Size(785, 557);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.ReqFormCheckbox);
            this.tabPage3.Controls.Add(this.MestoVydachiEdit);
            this.tabPage3.Controls.Add(this.MestoVydachiLabel);
            this.tabPage3.Controls.Add(this.RequirementCheckBox);
            this.tabPage3.Controls.Add(this.RightsDelegationCheckbox);
            this.tabPage3.ForeColor = System.Drawing.Color.Black;
            this.tabPage3.Size = new System.Drawing.Size(785, 557);
            this.tabPage3.Controls.SetChildIndex(this.GaranttypeBox, 0);
            this.tabPage3.Controls.SetChildIndex(this.Benefiziar, 0);
            this.tabPage3.Controls.SetChildIndex(this.label10, 0);
            this.tabPage3.Controls.SetChildIndex(this.courierCheckBox2, 0);
            this.tabPage3.Controls.SetChildIndex(this.ObyazCheckBox, 0);
            this.tabPage3.Controls.SetChildIndex(this.RightsDelegationCheckbox, 0);
            this.tabPage3.Controls.SetChildIndex(this.RequirementCheckBox, 0);
            this.tabPage3.Controls.SetChildIndex(this.MestoVydachiLabel, 0);
            this.tabPage3.Controls.SetChildIndex(this.MestoVydachiEdit, 0);
            this.tabPage3.Controls.SetChildIndex(this.ReqFormCheckbox, 0);
            this.tabPage3.Controls.SetChildIndex(this.OtzyvCheck, 0);
            this.tabPage3.Controls.SetChildIndex(this.SoglSumCheck, 0);
            this.tabPage3.Controls.SetChildIndex(this.VidGarantBox, 0);
            this.tabPage3.Controls.SetChildIndex(this.VidObyazPicker, 0);
            this.tabPage3.Controls.SetChildIndex(this.SoglFaktCheck, 0);
            this.tabPage3.Controls.SetChildIndex(this.PereoformCheck, 0);
            this.tabPage3.Controls.SetChildIndex(this.SoglTipCheck, 0);
            this.tabPage3.Controls.SetChildIndex(this.IssueDate, 0);
            this.tabPage3.Controls.SetChildIndex(this.EndDate, 0);
            this.tabPage3.Controls.SetChildIndex(this.GarantSumEdit, 0);
            this.tabPage3.Controls.SetChildIndex(this.StartDate, 0);
            this.tabPage3.Controls.SetChildIndex(this.GarantNumEdit, 0);
            this.tabPage3.Controls.SetChildIndex(this.IdDocumLabel, 0);
            this.tabPage3.Controls.SetChildIndex(this.tbSrokOplaty, 0);
            // 
            // GarantSumEdit
            // 
            this.GarantSumEdit.CheckPattern = "^(\\d{1,20})+(\\.?\\d{0,2})$";
            this.GarantSumEdit.LabelColor = System.Drawing.Color.Black;
            // 
            // GarantNumEdit
            // 
            this.GarantNumEdit.LabelColor = System.Drawing.Color.Black;
            // 
            // EndDate
            // 
            this.EndDate.ForeColor = System.Drawing.Color.Black;
            this.EndDate.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.EndDate_CustomCheck);
            // 
            // IssueDate
            // 
            this.IssueDate.ForeColor = System.Drawing.Color.Black;
            // 
            // IdDocumLabel
            // 
            this.IdDocumLabel.ForeColor = System.Drawing.Color.Black;
            this.IdDocumLabel.Location = new System.Drawing.Point(696, 221);
            // 
            // tbSrokOplaty
            // 
            this.tbSrokOplaty.Location = new System.Drawing.Point(162, 165);
            this.tbSrokOplaty.ReadOnly = true;
            this.tbSrokOplaty.Size = new System.Drawing.Size(28, 20);
            this.tbSrokOplaty.Text = "5";
            this.tbSrokOplaty.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // PereoformCheck
            // 
            this.PereoformCheck.ForeColor = System.Drawing.Color.Black;
            this.PereoformCheck.Location = new System.Drawing.Point(250, 167);
            // 
            // OtzyvCheck
            // 
            this.OtzyvCheck.ForeColor = System.Drawing.Color.Black;
            this.OtzyvCheck.Location = new System.Drawing.Point(5, 363);
            this.OtzyvCheck.Size = new System.Drawing.Size(748, 22);
            // 
            // SoglSumCheck
            // 
            this.SoglSumCheck.ForeColor = System.Drawing.Color.Black;
            this.SoglSumCheck.Location = new System.Drawing.Point(6, 191);
            this.SoglSumCheck.Size = new System.Drawing.Size(748, 75);
            this.SoglSumCheck.Text = resources.GetString("SoglSumCheck.Text");
            // 
            // SoglFaktCheck
            // 
            this.SoglFaktCheck.ForeColor = System.Drawing.Color.Black;
            this.SoglFaktCheck.Location = new System.Drawing.Point(6, 272);
            this.SoglFaktCheck.Text = "Согласие гаранта с тем, что исполнением обязательств по банковской гарантии является фактическое поступление денежных средств на счет Федерального казначейства";
            // 
            // SoglTipCheck
            // 
            this.SoglTipCheck.ExternalXMLField = "Согласие";
            this.SoglTipCheck.ForeColor = System.Drawing.Color.Black;
            this.SoglTipCheck.Location = new System.Drawing.Point(6, 391);
            this.SoglTipCheck.Text = "Гарант обязан уплатить бенефициару неустойку в размере 0,1 процента суммы, подлежащей уплате, за каждый календарный день просрочки исполнения обязательств по банковской гарантии";
            this.SoglTipCheck.XmlTagName = "Согласие";
            // 
            // ObyazCheckBox
            // 
            this.ObyazCheckBox.ForeColor = System.Drawing.Color.Black;
            this.ObyazCheckBox.Location = new System.Drawing.Point(6, 309);
            this.ObyazCheckBox.Size = new System.Drawing.Size(748, 48);
            this.ObyazCheckBox.Text = resources.GetString("ObyazCheckBox.Text");
            // 
            // label10
            // 
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.Location = new System.Drawing.Point(84, 168);
            // 
            // courierCheckBox2
            // 
            this.courierCheckBox2.ForeColor = System.Drawing.Color.Black;
            this.courierCheckBox2.Location = new System.Drawing.Point(196, 167);
            // 
            // PrincStreetAddrEdit
            // 
            this.PrincStreetAddrEdit.LabelColor = System.Drawing.Color.Black;
            this.PrincStreetAddrEdit.MaxTextLength = 150;
            // 
            // TovarGridCtrl
            // 
            this.TovarGridCtrl.Enabled = false;
            this.TovarGridCtrl.ForeColor = System.Drawing.Color.Black;
            this.TovarGridCtrl.Visible = false;
            // 
            // MarkiPanel
            // 
            this.MarkiPanel.ForeColor = System.Drawing.Color.Black;
            this.MarkiPanel.Location = new System.Drawing.Point(3, 367);
            // 
            // tabPage2
            // 
            this.tabPage2.ForeColor = System.Drawing.Color.Black;
            this.tabPage2.Size = new System.Drawing.Size(785, 557);
            // 
            // courierGroupBox2
            // 
            this.courierGroupBox2.ForeColor = System.Drawing.Color.Black;
            // 
            // CorrSchetNumEdit
            // 
            this.CorrSchetNumEdit.LabelColor = System.Drawing.Color.Black;
            // 
            // RaschSchetEdit
            // 
            this.RaschSchetEdit.LabelColor = System.Drawing.Color.Black;
            // 
            // PrincipalBIKEdit
            // 
            this.PrincipalBIKEdit.LabelColor = System.Drawing.Color.Black;
            // 
            // Benefiziar
            // 
            this.Benefiziar.ForeColor = System.Drawing.Color.Black;
            this.Benefiziar.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.Benefiziar_CustomCheck);
            // 
            // GaranttypeBox
            // 
            this.GaranttypeBox.ForeColor = System.Drawing.Color.Black;
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(0, 834);
            // 
            // RightsDelegationCheckbox
            // 
            this.RightsDelegationCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RightsDelegationCheckbox.BackColor = System.Drawing.Color.Bisque;
            this.RightsDelegationCheckbox.Checked = true;
            this.RightsDelegationCheckbox.CheckPattern = null;
            this.RightsDelegationCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.RightsDelegationCheckbox.Description = null;
            this.RightsDelegationCheckbox.DontCheckEmpty = false;
            this.RightsDelegationCheckbox.ExternalXMLField = "ПередачаПрав";
            this.RightsDelegationCheckbox.ExternalXMLWriteEmpty = false;
            this.RightsDelegationCheckbox.form = null;
            this.RightsDelegationCheckbox.IsDocHeader = true;
            this.RightsDelegationCheckbox.IsExternalXMLAttr = true;
            this.RightsDelegationCheckbox.Location = new System.Drawing.Point(6, 430);
            this.RightsDelegationCheckbox.Name = "RightsDelegationCheckbox";
            this.RightsDelegationCheckbox.Required = true;
            this.RightsDelegationCheckbox.Size = new System.Drawing.Size(747, 32);
            this.RightsDelegationCheckbox.TabIndex = 28;
            this.RightsDelegationCheckbox.Text = "Бенефициар не вправе передавать другому лицу право требования по банковской гаран"+
                "тии без письменного согласия гаранта, если иное не предусмотрено законодательст"+
                "вом Российской Федерации";
            this.RightsDelegationCheckbox.ToolTipText = null;
            this.RightsDelegationCheckbox.UseVisualStyleBackColor = false;
            this.RightsDelegationCheckbox.XmlTagName = "ПередачаПрав";
            this.RightsDelegationCheckbox.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierCheckBox1_CustomCheck);
            // 
            // RequirementCheckBox
            // 
            this.RequirementCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RequirementCheckBox.BackColor = System.Drawing.Color.Bisque;
            this.RequirementCheckBox.Checked = true;
            this.RequirementCheckBox.CheckPattern = null;
            this.RequirementCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.RequirementCheckBox.Description = null;
            this.RequirementCheckBox.DontCheckEmpty = false;
            this.RequirementCheckBox.ExternalXMLField = "Требование";
            this.RequirementCheckBox.ExternalXMLWriteEmpty = false;
            this.RequirementCheckBox.form = null;
            this.RequirementCheckBox.IsDocHeader = true;
            this.RequirementCheckBox.IsExternalXMLAttr = true;
            this.RequirementCheckBox.Location = new System.Drawing.Point(5, 468);
            this.RequirementCheckBox.Name = "RequirementCheckBox";
            this.RequirementCheckBox.Required = true;
            this.RequirementCheckBox.Size = new System.Drawing.Size(747, 32);
            this.RequirementCheckBox.TabIndex = 29;
            this.RequirementCheckBox.Text = resources.GetString("RequirementCheckBox.Text");
            this.RequirementCheckBox.ToolTipText = null;
            this.RequirementCheckBox.UseVisualStyleBackColor = false;
            this.RequirementCheckBox.XmlTagName = "Требование";
            this.RequirementCheckBox.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierCheckBox1_CustomCheck);
            // 
            // MestoVydachiLabel
            // 
            this.MestoVydachiLabel.AutoSize = true;
            this.MestoVydachiLabel.Location = new System.Drawing.Point(77, 58);
            this.MestoVydachiLabel.Name = "MestoVydachiLabel";
            this.MestoVydachiLabel.Size = new System.Drawing.Size(79, 13);
            this.MestoVydachiLabel.TabIndex = 31;
            this.MestoVydachiLabel.Text = "Место выдачи";
            // 
            // MestoVydachiEdit
            // 
            this.MestoVydachiEdit.BackColor = System.Drawing.Color.AntiqueWhite;
            this.MestoVydachiEdit.CheckPattern = null;
            this.MestoVydachiEdit.DefaultProperty = null;
            this.MestoVydachiEdit.Description = "Место выдачи";
            this.MestoVydachiEdit.DontCheckEmpty = false;
            this.MestoVydachiEdit.ExternalXMLField = "МестоВыдачи";
            this.MestoVydachiEdit.ExternalXMLWriteEmpty = false;
            this.MestoVydachiEdit.ForeColor = System.Drawing.Color.Black;
            this.MestoVydachiEdit.form = null;
            this.MestoVydachiEdit.IsDocHeader = false;
            this.MestoVydachiEdit.IsExternalXMLAttr = true;
            this.MestoVydachiEdit.Location = new System.Drawing.Point(162, 55);
            this.MestoVydachiEdit.MaxLength = 160;
            this.MestoVydachiEdit.Name = "MestoVydachiEdit";
            this.MestoVydachiEdit.Required = false;
            this.MestoVydachiEdit.Size = new System.Drawing.Size(609, 20);
            this.MestoVydachiEdit.TabIndex = 32;
            this.MestoVydachiEdit.ToolTipText = null;
            this.MestoVydachiEdit.TrimTextValue = false;
            this.MestoVydachiEdit.XmlTagName = "МестоВыдачи";
            // 
            // ReqFormCheckbox
            // 
            this.ReqFormCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ReqFormCheckbox.BackColor = System.Drawing.Color.Bisque;
            this.ReqFormCheckbox.Checked = true;
            this.ReqFormCheckbox.CheckPattern = null;
            this.ReqFormCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ReqFormCheckbox.Description = null;
            this.ReqFormCheckbox.DontCheckEmpty = false;
            this.ReqFormCheckbox.ExternalXMLField = "ФормаТребования";
            this.ReqFormCheckbox.ExternalXMLWriteEmpty = false;
            this.ReqFormCheckbox.form = null;
            this.ReqFormCheckbox.IsDocHeader = true;
            this.ReqFormCheckbox.IsExternalXMLAttr = true;
            this.ReqFormCheckbox.Location = new System.Drawing.Point(5, 506);
            this.ReqFormCheckbox.Name = "ReqFormCheckbox";
            this.ReqFormCheckbox.Required = true;
            this.ReqFormCheckbox.Size = new System.Drawing.Size(747, 32);
            this.ReqFormCheckbox.TabIndex = 33;
            this.ReqFormCheckbox.Text = "Требование составляется в виде документа на бумажном носителе или электронного д"+
                "окумента и должно содержать сведения, указанные в части 3 статьи 76 Федерального" +
                " закона N 289-ФЗ";
            this.ReqFormCheckbox.ToolTipText = null;
            this.ReqFormCheckbox.UseVisualStyleBackColor = false;
            this.ReqFormCheckbox.XmlTagName = "ФормаТребования";
            this.ReqFormCheckbox.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierCheckBox1_CustomCheck);
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.courierCheckBox3);
            this.tabPage6.Controls.Add(this.courierGroupBox4);
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.Size = new System.Drawing.Size(785, 557);
            this.tabPage6.TabIndex = 3;
            this.tabPage6.Text = "Сведения о договоре поручительства";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // courierCheckBox3
            // 
            this.courierCheckBox3.AutoSize = true;
            this.courierCheckBox3.CheckPattern = null;
            this.courierCheckBox3.Description = "Заполнить блок";
            this.courierCheckBox3.DontCheckEmpty = false;
            this.courierCheckBox3.ExternalXMLField = "";
            this.courierCheckBox3.ExternalXMLWriteEmpty = true;
            this.courierCheckBox3.form = null;
            this.courierCheckBox3.IsDocHeader = false;
            this.courierCheckBox3.IsExternalXMLAttr = true;
            this.courierCheckBox3.Location = new System.Drawing.Point(9, 6);
            this.courierCheckBox3.Name = "courierCheckBox3";
            this.courierCheckBox3.Required = true;
            this.courierCheckBox3.Size = new System.Drawing.Size(107, 17);
            this.courierCheckBox3.TabIndex = 21;
            this.courierCheckBox3.Text = "Заполнить блок";
            this.courierCheckBox3.ToolTipText = "Заполнить блок";
            this.courierCheckBox3.UseVisualStyleBackColor = true;
            this.courierCheckBox3.XmlTagName = "ПризнакДогПоруч";
            this.courierCheckBox3.CheckedChanged += new System.EventHandler(this.courierCheckBox3_CheckedChanged);
            // 
            // courierGroupBox4
            // 
            this.courierGroupBox4.Controls.Add(this.courierDatePicker2);
            this.courierGroupBox4.Controls.Add(this.courierPanel2);
            this.courierGroupBox4.Controls.Add(this.courierLabeledEdit16);
            this.courierGroupBox4.Controls.Add(this.label13);
            this.courierGroupBox4.Description = null;
            this.courierGroupBox4.Enabled = false;
            this.courierGroupBox4.ExternalXMLField = "ДогПоручит";
            this.courierGroupBox4.Location = new System.Drawing.Point(3, 28);
            this.courierGroupBox4.Name = "courierGroupBox4";
            this.courierGroupBox4.Size = new System.Drawing.Size(779, 123);
            this.courierGroupBox4.TabIndex = 1;
            this.courierGroupBox4.TabStop = false;
            this.courierGroupBox4.Text = "Сведения о договоре поручительства";
            this.courierGroupBox4.ToolTipText = null;
            // 
            // courierDatePicker2
            // 
            this.courierDatePicker2.BackColor = System.Drawing.Color.White;
            this.courierDatePicker2.CheckPattern = null;
            this.courierDatePicker2.Description = null;
            this.courierDatePicker2.DontCheckEmpty = false;
            this.courierDatePicker2.ExternalXMLDateFormat = "yyyy-MM-dd";
            this.courierDatePicker2.ExternalXMLField = "ДатаДог";
            this.courierDatePicker2.ExternalXMLWriteEmpty = false;
            this.courierDatePicker2.form = null;
            this.courierDatePicker2.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.courierDatePicker2.IsDocHeader = false;
            this.courierDatePicker2.IsExternalXMLAttr = true;
            this.courierDatePicker2.Location = new System.Drawing.Point(273, 88);
            this.courierDatePicker2.Name = "courierDatePicker2";
            this.courierDatePicker2.Required = true;
            this.courierDatePicker2.Size = new System.Drawing.Size(95, 20);
            this.courierDatePicker2.TabIndex = 24;
            this.courierDatePicker2.TitleLabel = null;
            this.courierDatePicker2.ToolTipText = "Дата договора";
            this.courierDatePicker2.XmlTagName = "ДатаДог";
            // 
            // courierPanel2
            // 
            this.courierPanel2.Controls.Add(this.courierLabeledEdit22);
            this.courierPanel2.Description = null;
            this.courierPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierPanel2.ExternalXMLField = null;
            this.courierPanel2.Location = new System.Drawing.Point(3, 16);
            this.courierPanel2.Name = "courierPanel2";
            this.courierPanel2.Size = new System.Drawing.Size(773, 52);
            this.courierPanel2.TabIndex = 2;
            this.courierPanel2.ToolTipText = null;
            // 
            // courierLabeledEdit22
            // 
            this.courierLabeledEdit22.CheckPattern = null;
            this.courierLabeledEdit22.Description = "Наименование договора";
            this.courierLabeledEdit22.DontCheckEmpty = false;
            this.courierLabeledEdit22.ExternalXMLField = "НаимДог";
            this.courierLabeledEdit22.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit22.form = null;
            this.courierLabeledEdit22.IsDocHeader = false;
            this.courierLabeledEdit22.IsExternalXMLAttr = true;
            this.courierLabeledEdit22.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit22.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit22.LabelText = "Наименование";
            this.courierLabeledEdit22.Location = new System.Drawing.Point(3, 3);
            this.courierLabeledEdit22.MaxTextLength = 350;
            this.courierLabeledEdit22.Name = "courierLabeledEdit22";
            this.courierLabeledEdit22.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.courierLabeledEdit22.ReadOnly = false;
            this.courierLabeledEdit22.Required = true;
            this.courierLabeledEdit22.Size = new System.Drawing.Size(761, 40);
            this.courierLabeledEdit22.TabIndex = 0;
            this.courierLabeledEdit22.ToolTipText = "Наименование договора";
            this.courierLabeledEdit22.TrimTextValue = true;
            this.courierLabeledEdit22.XmlTagName = "НаимДог";
            // 
            // courierLabeledEdit16
            // 
            this.courierLabeledEdit16.CheckPattern = "";
            this.courierLabeledEdit16.Description = "Номер договора";
            this.courierLabeledEdit16.DontCheckEmpty = false;
            this.courierLabeledEdit16.ExternalXMLField = "НомДог";
            this.courierLabeledEdit16.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit16.form = null;
            this.courierLabeledEdit16.IsDocHeader = false;
            this.courierLabeledEdit16.IsExternalXMLAttr = true;
            this.courierLabeledEdit16.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit16.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit16.LabelText = "Номер договора";
            this.courierLabeledEdit16.Location = new System.Drawing.Point(6, 73);
            this.courierLabeledEdit16.MaxTextLength = 50;
            this.courierLabeledEdit16.Name = "courierLabeledEdit16";
            this.courierLabeledEdit16.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.courierLabeledEdit16.ReadOnly = false;
            this.courierLabeledEdit16.Required = true;
            this.courierLabeledEdit16.Size = new System.Drawing.Size(229, 40);
            this.courierLabeledEdit16.TabIndex = 22;
            this.courierLabeledEdit16.ToolTipText = "Номер договора";
            this.courierLabeledEdit16.TrimTextValue = true;
            this.courierLabeledEdit16.XmlTagName = "НомДог";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(270, 74);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(83, 13);
            this.label13.TabIndex = 25;
            this.label13.Text = "Дата договора";
            // 
            // FTSBG2025Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(799, 881);
            this.Name = "FTSBG2025Form";
            this.Text = "Создание уведомления о выдаче банковской гарантии (2025)";
            this.tabControl1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.courierGroupBox2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabPage6.ResumeLayout(false);
            this.tabPage6.PerformLayout();
            this.courierGroupBox4.ResumeLayout(false);
            this.courierGroupBox4.PerformLayout();
            this.courierPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
