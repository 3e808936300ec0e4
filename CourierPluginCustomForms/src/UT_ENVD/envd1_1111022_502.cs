/*
 * Provides the ENVD-1 form: a start date for ENVD and cloneable pages of business activities with
 * addresses. The constructor always sets the prefix, type, code and version, and builds its
 * controls only when plugins are not loading. init adds the first activity page after the base
 * init. createGenerator passes the organization sign, and customCheck adds an ОГРН check for
 * Russian organizations.
 */
using System.Drawing;
using System.Windows.Forms;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using CourierPluginCustomForms.uc;
using MelveLin.engine;

namespace CourierPluginCustomForms.UT_ENVD
{
    /// <summary>
    /// Заявление о постановке на учет организации в качестве налогоплательщика ЕНВД (ЕНВД-1, КНД 1111022):
    /// дата начала применения ЕНВД и виды деятельности с адресами (вкладки); признак организации
    /// (российская/иностранная) идет в НПЮЛ/@ПризнОрг. Основа формы ЕНВД-2 (envd2_1112012_50x).
    /// </summary>
    public class envd1_1111022_502 : CourierExtDocForm
    {
        protected TextBox tbNaimForm;
        protected CourierGroupBox СБСОЗД;
        protected Label label4;
        protected CourierDatePicker courierDatePicker1;
        protected Label label5;
        protected CourierComboBox cbPrOrg;
        protected Label label6;
        protected CourierMultitabControls courierMultitabControls1;
        protected CourierCloneTabControl courierCloneTabControl1;
        private TabPage tabPage1;
        private envd1_addr envd1_addr1;

        public envd1_1111022_502()
        {
            FileNamePrefix = "UT_ENVD1_";
            DocType = "UT229";
            DocCode = "1111022";
            DocVersion = "5.02";
            if (GenericPluginsManager.pluginsLoadingInProgress) return;
            InitializeComponent();
            tbNaimForm.Text = "Заявление о постановке на учет организации в качестве налогоплательщика единого налога на вмененный доход для отдельных видов деятельности";
        }

        public override IFormatXMLGenerator createGenerator()
        {
            XmlGeneratorEnvd1 generator = new XmlGeneratorEnvd1(this, docPlugin.getDocument() as Courier.NET.DB.CourierDocument);
            // The value is the list position plus one: "Российская" gives "1" and "Иностранная"
            // gives "2". With no selection, the index is -1 and the value is "0".
            generator.PrOrg = (cbPrOrg.SelectedIndex + 1).ToString();
            return generator;
        }

        public override void init(CourierEngine engine)
        {
            base.init(engine);
            // Хотя бы один вид деятельности: первая вкладка создается сразу.
            courierCloneTabControl1.addClonedPage();
        }

        protected override bool customCheck()
        {
            // For a visible combo set to Russian, the taxpayer abonent must pass checkOgrn, or the
            // check fails before the base checks run.
            if (cbPrOrg.Visible && cbPrOrg.SelectedIndex == 0 && !Utils.checkOgrn(getNPAbonent())) return false;
            return base.customCheck();
        }

        /// <summary>
        /// Each XmlTagName joins the control name with its XML field. The cloned tab has no field
        /// of its own, and its page control supplies СвПредДеят.
        /// </summary>
        private void InitializeComponent()
        {
            tbNaimForm = new TextBox();
            СБСОЗД = new CourierGroupBox();
            label4 = new Label();
            courierDatePicker1 = new CourierDatePicker();
            label5 = new Label();
            cbPrOrg = new CourierComboBox();
            label6 = new Label();
            courierMultitabControls1 = new CourierMultitabControls();
            courierCloneTabControl1 = new CourierCloneTabControl();
            tabPage1 = new TabPage();
            envd1_addr1 = new envd1_addr();
            groupBox1.SuspendLayout();
            documentPanel.SuspendLayout();
            СБСОЗД.SuspendLayout();
            courierCloneTabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            SuspendLayout();
            // tbNaimForm
            tbNaimForm.ReadOnly = true;
            tbNaimForm.Multiline = true;
            tbNaimForm.Location = new Point(6, 19);
            tbNaimForm.Size = new Size(530, 32);
            tbNaimForm.Name = "tbNaimForm";
            // label4
            label4.AutoSize = true;
            label4.Location = new Point(6, 58);
            label4.Name = "label4";
            label4.Text = "Дата начала применения ЕНВД:";
            // courierDatePicker1
            courierDatePicker1.Format = DateTimePickerFormat.Short;
            courierDatePicker1.ExternalXMLField = "ДатаНачЕНВД";
            courierDatePicker1.IsExternalXMLAttr = true;
            courierDatePicker1.Required = true;
            courierDatePicker1.Location = new Point(200, 54);
            courierDatePicker1.Size = new Size(135, 20);
            courierDatePicker1.Name = "courierDatePicker1";
            courierDatePicker1.XmlTagName = "courierDatePicker1_ДатаНачЕНВД";
            // label5
            label5.AutoSize = true;
            label5.Location = new Point(545, 23);
            label5.Name = "label5";
            label5.Text = "Организация";
            // cbPrOrg
            cbPrOrg.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPrOrg.Items.AddRange(new object[] { "Российская|1", "Иностранная|2" });
            cbPrOrg.Required = true;
            cbPrOrg.Location = new Point(625, 18);
            cbPrOrg.Size = new Size(132, 21);
            cbPrOrg.Name = "cbPrOrg";
            cbPrOrg.XmlTagName = "cbPrOrg_ПризнОрг";
            // label6
            label6.AutoSize = true;
            label6.Location = new Point(5, 82);
            label6.Name = "label6";
            label6.Text = "Виды предпринимательской деятельности: кнопками (+) и (-) добавляйте/удаляйте";
            // courierMultitabControls1
            courierMultitabControls1.ClonedTabControl = courierCloneTabControl1;
            courierMultitabControls1.Location = new Point(5, 100);
            courierMultitabControls1.Size = new Size(817, 29);
            courierMultitabControls1.Name = "courierMultitabControls1";
            courierMultitabControls1.TabTitleCtrlName = "";
            // tabPage1
            tabPage1.Controls.Add(envd1_addr1);
            tabPage1.Name = "tabPage1";
            tabPage1.Text = "ПД1";
            // envd1_addr1
            envd1_addr1.Dock = DockStyle.Fill;
            envd1_addr1.ExternalXMLField = "СвПредДеят";
            envd1_addr1.Name = "envd1_addr1";
            // courierCloneTabControl1
            courierCloneTabControl1.Controls.Add(tabPage1);
            courierCloneTabControl1.ExternalXMLField = "";
            courierCloneTabControl1.MultiTabControls = courierMultitabControls1;
            courierCloneTabControl1.Required = true;
            courierCloneTabControl1.TabNumPrefix = "ПД";
            courierCloneTabControl1.Location = new Point(3, 132);
            courierCloneTabControl1.Size = new Size(826, 156);
            courierCloneTabControl1.Name = "courierCloneTabControl1";
            courierCloneTabControl1.XmlTagName = "courierCloneTabControl1_СвПредДеят";
            // СБСОЗД
            СБСОЗД.Controls.Add(tbNaimForm);
            СБСОЗД.Controls.Add(label4);
            СБСОЗД.Controls.Add(courierDatePicker1);
            СБСОЗД.Controls.Add(label5);
            СБСОЗД.Controls.Add(cbPrOrg);
            СБСОЗД.Controls.Add(label6);
            СБСОЗД.Controls.Add(courierMultitabControls1);
            СБСОЗД.Controls.Add(courierCloneTabControl1);
            СБСОЗД.Dock = DockStyle.Fill;
            СБСОЗД.ExternalXMLField = "ЕНВД1";
            СБСОЗД.Name = "СБСОЗД";
            СБСОЗД.Size = new Size(832, 295);
            СБСОЗД.Text = "ЕНВД1";
            // documentPanel
            documentPanel.Controls.Add(СБСОЗД);
            documentPanel.Location = new Point(0, 138);
            documentPanel.Size = new Size(838, 304);
            // form
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(838, 516);
            Name = "envd1_1111022_502";
            Text = "Заявление о постановке на учет организации в качестве НП ЕНВД (КНД 1111022)";
            tabPage1.ResumeLayout(false);
            courierCloneTabControl1.ResumeLayout(false);
            СБСОЗД.ResumeLayout(false);
            СБСОЗД.PerformLayout();
            groupBox1.ResumeLayout(false);
            documentPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
