/*
 * Provides the entry form for a 2022 bank guarantee notice on top of FTSBGForm, swapping the goods
 * grid for a stamp details tab and adding an issue place field and three mandatory clause
 * checkboxes. On transport, the form and its current Document go to the 2022 XML generator, and
 * the result is serialized as UTF-8 bytes; createParser supplies the matching 2022 file parser.
 * Validation handlers attached in InitializeComponent keep the clause boxes checked, restrict the
 * customs office code for one guarantee type, and require a 12-month term for one obligation code.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using MelveLin.engine;
using MelveLin.util;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.VisualComponents;
using CourierNETLib;
using CourierPluginBank.util;
using CourierNETLib.DB;
using Courier.NET.engine;

namespace CourierPluginBank.forms
{
    public class FTSBG2022Form : FTSBGForm
    {
        /// <summary>
        /// Optional issue place text of up to 160 characters, mapped to the external field
        /// МестоВыдачи.
        /// </summary>
        private CourierTextBox MestoVydachiEdit;
        private Label MestoVydachiLabel;
        /// <summary>
        /// These three clause boxes start checked, are marked Required, and share one CustomCheck
        /// handler, so unchecking any of them fails validation.
        /// </summary>
        private CourierCheckBox RequirementCheckBox;
        private CourierCheckBox RightsDelegationCheckbox;
        private CourierCheckBox ReqFormCheckbox;
        private System.ComponentModel.IContainer components = null;

        public FTSBG2022Form()
        {
            this.DocVersion = "2022";
            Description = "Банковская гарантия 2022";
            // While plugins are loading, the constructor stops here: only DocVersion and
            // Description are set, and no controls are built.
            if (GenericPluginsManager.pluginsLoadingInProgress) return;
            InitializeComponent();
            MarkiPanel.Dock = DockStyle.Fill;
            tabPage2.Text = "Сведения о марках";
            // The 2022 form shows stamp details instead of the goods grid, so the grid and the
            // principal's bank account and BIK fields are hidden and disabled.
            TovarGrid.Visible = TovarGrid.Enabled = courierGroupBox2.Visible = courierGroupBox2.Enabled = CorrSchetNumEdit.Visible = CorrSchetNumEdit.Enabled = RaschSchetEdit.Visible = RaschSchetEdit.Enabled = PrincipalBIKEdit.Visible = PrincipalBIKEdit.Enabled = false;
        }

        /// <summary>
        /// The generator is built from this form and its current Document, so both must be filled
        /// in before transport is requested.
        /// </summary>
        protected override byte[] generateXMLForTransport()
        {
            BankGarantXmlGenerator generator = new BankGarant2022XmlGenerator(this, Document);
            XmlDocument doc = generator.generateXMLForTransport();
            return XmlUtil.getXmlByteArray(doc, Encoding.UTF8, false, " ");
        }

        protected override BankGarantFileParser createParser()
        {
            return new BankGarant2022FileParser();
        }

        /// <summary>
        /// Shared by the three mandatory 2022 clauses; each box must stay checked to pass.
        /// </summary>
        private bool courierCheckBox1_CustomCheck(object sender, out string errorMessage)
        {
            CheckBox box = sender as CheckBox;
            return checkAlwaysCheckedBox(box, out errorMessage);
        }

        private bool Benefiziar_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            TextAndValueItem garantti = this.GaranttypeBox.SelectedItem as TextAndValueItem;
            string benef = Benefiziar.SelectedKey;
            string key = "10000000";
            // The guarantee type with value "1" (general security) only allows customs office code
            // 10000000; any other type accepts any code.
            if (garantti.value == "1" && benef != key)
            {
                errorMessage = "При типе банковской гарантии 'Генеральное обеспечение' код таможенного органа принимает значение <10000000>.";
                return false;
            }
            else
                return true;
        }

        private bool EndDate_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            string key = VidObyazPicker.SelectedKey;
            // Dates are compared without time of day.
            DateTime stDate = StartDate.Value.Date;
            DateTime endDate = EndDate.Value.Date;
            // AddMonths clamps to month end: a start of 29 Feb 2024 gives a limit of 28 Feb 2025.
            DateTime limitDate = stDate.AddMonths(12);
            // Only obligation code 080300 needs 12 months. For a start of 15 Mar 2024, an end of
            // 15 Mar 2025 passes and 14 Mar 2025 fails.
            if (key == "080300" && endDate.CompareTo(limitDate) < 0)
            {
                errorMessage = "Для кода 080300 срок действия банковской гарантии не менее 12 месяцев со дня предоставления в таможенный орган";
                return false;
            }
            else
                return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adjusts inherited controls and adds the new ones to tabPage3. Each SetChildIndex(..., 0)
        /// moves a control to the front of the collection, so in that sequence the last one called
        /// (tbSrokOplaty) ends up in front and the first (GaranttypeBox) ends up furthest back.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FTSBG2022Form));
            this.RightsDelegationCheckbox = new Courier.NET.VisualComponents.CourierCheckBox();
            this.RequirementCheckBox = new Courier.NET.VisualComponents.CourierCheckBox();
            this.MestoVydachiLabel = new System.Windows.Forms.Label();
            this.MestoVydachiEdit = new Courier.NET.VisualComponents.CourierTextBox();
            this.ReqFormCheckbox = new Courier.NET.VisualComponents.CourierCheckBox();
            this.tabControl1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.courierGroupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            //
            // StartDate
            //
            this.StartDate.ForeColor = System.Drawing.Color.Black;
            //
            // VidObyazPicker
            //
            this.VidObyazPicker.ForeColor = System.Drawing.Color.Black;
            //
            // VidGarantBox
            //
            this.VidGarantBox.ForeColor = System.Drawing.Color.Black;
            //
            // tabControl1
            //
            this.tabControl1.ForeColor = System.Drawing.Color.Black;
            this.tabControl1.Size = new System.Drawing.Size(793, 583);
            //
            // tabPage1
            //
            this.tabPage1.ForeColor = System.Drawing.Color.Black;
            this.tabPage1.Size = new System.Drawing.Size(785, 460);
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
            this.SoglFaktCheck.Text = "Согласие гаранта с тем, что исполнением обязательств по банковской гарантии явля" +
    "ется фактическое поступление денежных средств на счет Федерального казначейств" +
    "а";
            //
            // SoglTipCheck
            //
            this.SoglTipCheck.ExternalXMLField = "Согласие";
            this.SoglTipCheck.ForeColor = System.Drawing.Color.Black;
            this.SoglTipCheck.Location = new System.Drawing.Point(6, 391);
            this.SoglTipCheck.Text = "Гарант обязан уплатить бенефициару неустойку в размере 0,1 процента суммы, подле" +
    "жащей уплате, за каждый календарный день просрочки исполнения обязательств по б" +
    "анковской гарантии";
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
            this.MarkiPanel.Location = new System.Drawing.Point(3, 270);
            //
            // tabPage2
            //
            this.tabPage2.ForeColor = System.Drawing.Color.Black;
            this.tabPage2.Size = new System.Drawing.Size(785, 460);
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
            this.RightsDelegationCheckbox.Text = "Бенефициар не вправе передавать другому лицу право требования по банковской гаран" +
    "тии без письменного согласия гаранта, если иное не предусмотрено законодательст" +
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
            this.ReqFormCheckbox.Text = "Требование составляется в виде документа на бумажном носителе или электронного д" +
    "окумента и должно содержать сведения, указанные в части 3 статьи 76 Федеральног" +
    "о закона N 289-ФЗ";
            this.ReqFormCheckbox.ToolTipText = null;
            this.ReqFormCheckbox.UseVisualStyleBackColor = false;
            this.ReqFormCheckbox.XmlTagName = "ФормаТребования";
            this.ReqFormCheckbox.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierCheckBox1_CustomCheck);
            //
            // FTSBG2022Form
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(799, 881);
            this.Name = "FTSBG2022Form";
            this.Text = "Создание уведомления о выдаче банковской гарантии (2022)";
            this.tabControl1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.courierGroupBox2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
