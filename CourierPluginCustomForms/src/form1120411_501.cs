/*
 * Defines the editing form for a notice on participation in foreign organizations, built on
 * CourierExtDocForm. The constructor sets the file prefix and document identifiers. Unless plugins
 * are still loading, it builds four tab pages, a required basis combo box and a correction-number
 * field. createGenerator hands the form and its document to Generator_UT_UVUCHINO, passing the
 * correction number as text.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLin.engine;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.VisualComponents;
using CourierPluginCustomForms.generators;
using CourierPluginCustomForms.uc;

namespace CourierPluginCustomForms
{
    public class form1120411_501 : CourierExtDocForm
    {
        private CourierGroupBox courierGroupBox1;
        private CourierTabControl courierTabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private TabPage tabPage4;
        private CourierPanel courierPanel1;
        /// <summary>
        /// Each multitab bar and its clone tab control point at each other through ClonedTabControl
        /// and MultiTabControls, so replacing either control means updating both assignments.
        /// </summary>
        private CourierMultitabControls courierMultitabControls1;
        private CourierMultitabControls courierMultitabControls2;
        /// <summary>
        /// Required basis selector, written as the attribute ОснУвед; each item pairs its visible
        /// text with a number after '|'.
        /// </summary>
        private CourierComboBox osnUved;
        private CourierLabel courierLabel1;
        /// <summary>
        /// Accepts exactly three digits: MaxTextLength caps input at 3 and CheckPattern ^(\d{3})$
        /// rejects shorter values, so 001 passes while 1 fails.
        /// </summary>
        private CourierLabeledEdit corrNum;
        private uc_1120411_501_SVEDISBEZUL uc_1120411_501_SVEDISBEZUL1;
        private uc1120411_501_RASK_POR_UC uc1120411_501_RASK_POR_UC1;
        private CourierCloneTabControl courierCloneTabControl1;
        private TabPage tabPage5;
        private uc_1120411_501_INSVED uc_1120411_501_INSVED1;
        private CourierCloneTabControl courierCloneTabControl2;
        private TabPage tabPage6;
        private uc_1120411_501_RUSSVED uc_1120411_501_RUSSVED1;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Sets the file prefix, document type, code and version used for this notice, then builds
        /// the controls.
        /// </summary>
        public form1120411_501()
        {
            FileNamePrefix = "UT_UVUCHINO_";
            DocType = "UT229";
            DocCode = "1120411";
            DocVersion = "5.01";

            // While plugins are being loaded the form is only probed for its identifiers, so the
            // controls are not built; the four properties above must be set before this return.
            if (GenericPluginsManager.pluginsLoadingInProgress)
                return;

            InitializeComponent();
        }

        public override IFormatXMLGenerator createGenerator()
        {
            // The generator receives corrNum as plain text; the designer leaves
            // corrNum.ExternalXMLField null, so this assignment is the only path by which the
            // correction number reaches the notice.
            Generator_UT_UVUCHINO generator = new Generator_UT_UVUCHINO(this, (CourierDocument)docPlugin.getDocument());
            generator.corrNum = this.corrNum.textBox.Text;	//Внимание! Если после написания метода вы меняете название номера корректировки, обязательно измените его здесь и в методе формирования ХМЛ.     

            return generator;
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is null unless components were added to it, so it is checked
            // before disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Suspends layout on each container before its children are configured and resumes it at
        /// the end. corrNum is added to the inherited groupBox1. Each SetChildIndex call moves its
        /// control to index 0, so corrNum, which is set last, ends up frontmost.
        /// </summary>
        private void InitializeComponent()
        {
            this.courierGroupBox1 = new CourierGroupBox();
            this.courierTabControl1 = new CourierTabControl();
            this.tabPage1 = new TabPage();
            this.courierCloneTabControl1 = new CourierCloneTabControl();
            this.tabPage5 = new TabPage();
            this.uc_1120411_501_INSVED1 = new uc_1120411_501_INSVED();
            this.courierMultitabControls1 = new CourierMultitabControls();
            this.tabPage2 = new TabPage();
            this.courierCloneTabControl2 = new CourierCloneTabControl();
            this.tabPage6 = new TabPage();
            this.uc_1120411_501_RUSSVED1 = new uc_1120411_501_RUSSVED();
            this.courierMultitabControls2 = new CourierMultitabControls();
            this.tabPage3 = new TabPage();
            this.uc_1120411_501_SVEDISBEZUL1 = new uc_1120411_501_SVEDISBEZUL();
            this.tabPage4 = new TabPage();
            this.uc1120411_501_RASK_POR_UC1 = new uc1120411_501_RASK_POR_UC();
            this.courierPanel1 = new CourierPanel();
            this.osnUved = new CourierComboBox();
            this.courierLabel1 = new CourierLabel();
            this.corrNum = new CourierLabeledEdit();
            this.groupBox1.SuspendLayout();
            this.documentPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.courierGroupBox1.SuspendLayout();
            this.courierTabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.courierCloneTabControl1.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.courierCloneTabControl2.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.courierPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.corrNum);
            this.groupBox1.Location = new System.Drawing.Point(0, 62);
            this.groupBox1.Size = new System.Drawing.Size(913, 76);
            this.groupBox1.Controls.SetChildIndex(this.npComboBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.signerComboBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.label1, 0);
            this.groupBox1.Controls.SetChildIndex(this.label2, 0);
            this.groupBox1.Controls.SetChildIndex(this.kppTextBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.label3, 0);
            this.groupBox1.Controls.SetChildIndex(this.label22, 0);
            this.groupBox1.Controls.SetChildIndex(this.taxAgency, 0);
            this.groupBox1.Controls.SetChildIndex(this.EditNPButton, 0);
            this.groupBox1.Controls.SetChildIndex(this.corrNum, 0);
            // 
            // documentPanel
            // 
            this.documentPanel.Controls.Add(this.courierGroupBox1);
            this.documentPanel.Location = new System.Drawing.Point(0, 138);
            this.documentPanel.Size = new System.Drawing.Size(913, 666);
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(0, 804);
            this.panel1.Size = new System.Drawing.Size(913, 47);
            // 
            // F12HintLabel
            // 
            this.F12HintLabel.ForeColor = System.Drawing.Color.FloralWhite;
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.courierTabControl1);
            this.courierGroupBox1.Controls.Add(this.courierPanel1);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "УведУчИО";
            this.courierGroupBox1.Location = new System.Drawing.Point(3, 16);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(907, 647);
            this.courierGroupBox1.TabIndex = 0;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Уведомление об участии в иностранных организациях (об учреждении иностранных структур без образования юридического лица)";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // courierTabControl1
            // 
            this.courierTabControl1.Controls.Add(this.tabPage1);
            this.courierTabControl1.Controls.Add(this.tabPage2);
            this.courierTabControl1.Controls.Add(this.tabPage3);
            this.courierTabControl1.Controls.Add(this.tabPage4);
            this.courierTabControl1.Description = null;
            this.courierTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierTabControl1.Location = new System.Drawing.Point(3, 49);
            this.courierTabControl1.Name = "courierTabControl1";
            this.courierTabControl1.SelectedIndex = 0;
            this.courierTabControl1.Size = new System.Drawing.Size(901, 595);
            this.courierTabControl1.TabIndex = 1;
            this.courierTabControl1.ToolTipText = null;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.courierCloneTabControl1);
            this.tabPage1.Controls.Add(this.courierMultitabControls1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(893, 569);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Сведения об иностранной организации";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // courierCloneTabControl1
            // 
            this.courierCloneTabControl1.CheckPattern = null;
            this.courierCloneTabControl1.Controls.Add(this.tabPage5);
            this.courierCloneTabControl1.Description = null;
            this.courierCloneTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierCloneTabControl1.DontCheckEmpty = false;
            this.courierCloneTabControl1.DynamicTabs = false;
            this.courierCloneTabControl1.ExternalXMLField = null;
            this.courierCloneTabControl1.form = null;
            this.courierCloneTabControl1.IsDocHeader = false;
            this.courierCloneTabControl1.Location = new System.Drawing.Point(3, 32);
            this.courierCloneTabControl1.ManuallyNamedTabs = false;
            this.courierCloneTabControl1.MultiTabControls = this.courierMultitabControls1;
            this.courierCloneTabControl1.Name = "courierCloneTabControl1";
            this.courierCloneTabControl1.Required = false;
            this.courierCloneTabControl1.SelectedIndex = 0;
            this.courierCloneTabControl1.Size = new System.Drawing.Size(887, 534);
            this.courierCloneTabControl1.TabIndex = 0;
            this.courierCloneTabControl1.TabNumPrefix = null;
            this.courierCloneTabControl1.ToolTipText = null;
            this.courierCloneTabControl1.TotalNumField = null;
            this.courierCloneTabControl1.XmlTagName = "courierCloneTabControl1_";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.uc_1120411_501_INSVED1);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(879, 508);
            this.tabPage5.TabIndex = 0;
            this.tabPage5.Text = "tabPage5";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // uc_1120411_501_INSVED1
            // 
            this.uc_1120411_501_INSVED1.Description = null;
            this.uc_1120411_501_INSVED1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uc_1120411_501_INSVED1.ExternalXMLField = null;
            this.uc_1120411_501_INSVED1.Location = new System.Drawing.Point(3, 3);
            this.uc_1120411_501_INSVED1.Name = "uc_1120411_501_INSVED1";
            this.uc_1120411_501_INSVED1.Size = new System.Drawing.Size(873, 502);
            this.uc_1120411_501_INSVED1.TabIndex = 0;
            this.uc_1120411_501_INSVED1.ToolTipText = null;
            this.uc_1120411_501_INSVED1.XmlTagName = null;
            // 
            // courierMultitabControls1
            // 
            this.courierMultitabControls1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.courierMultitabControls1.ClonedTabControl = this.courierCloneTabControl1;
            this.courierMultitabControls1.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierMultitabControls1.EmptyLabel = null;
            this.courierMultitabControls1.Location = new System.Drawing.Point(3, 3);
            this.courierMultitabControls1.Name = "courierMultitabControls1";
            this.courierMultitabControls1.Size = new System.Drawing.Size(887, 29);
            this.courierMultitabControls1.TabIndex = 1;
            this.courierMultitabControls1.TabTitleCtrlName = null;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.courierCloneTabControl2);
            this.tabPage2.Controls.Add(this.courierMultitabControls2);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(893, 569);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Сведения о российской организации";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // courierCloneTabControl2
            // 
            this.courierCloneTabControl2.CheckPattern = null;
            this.courierCloneTabControl2.Controls.Add(this.tabPage6);
            this.courierCloneTabControl2.Description = null;
            this.courierCloneTabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierCloneTabControl2.DontCheckEmpty = false;
            this.courierCloneTabControl2.DynamicTabs = false;
            this.courierCloneTabControl2.ExternalXMLField = null;
            this.courierCloneTabControl2.form = null;
            this.courierCloneTabControl2.IsDocHeader = false;
            this.courierCloneTabControl2.Location = new System.Drawing.Point(3, 32);
            this.courierCloneTabControl2.ManuallyNamedTabs = false;
            this.courierCloneTabControl2.MultiTabControls = this.courierMultitabControls2;
            this.courierCloneTabControl2.Name = "courierCloneTabControl2";
            this.courierCloneTabControl2.Required = false;
            this.courierCloneTabControl2.SelectedIndex = 0;
            this.courierCloneTabControl2.Size = new System.Drawing.Size(887, 534);
            this.courierCloneTabControl2.TabIndex = 1;
            this.courierCloneTabControl2.TabNumPrefix = null;
            this.courierCloneTabControl2.ToolTipText = null;
            this.courierCloneTabControl2.TotalNumField = null;
            this.courierCloneTabControl2.XmlTagName = "courierCloneTabControl2_";
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.uc_1120411_501_RUSSVED1);
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage6.Size = new System.Drawing.Size(879, 508);
            this.tabPage6.TabIndex = 0;
            this.tabPage6.Text = "tabPage6";
            this.tabPage6.UseVisualStyleBackColor = true;
            // 
            // uc_1120411_501_RUSSVED1
            // 
            this.uc_1120411_501_RUSSVED1.Description = null;
            this.uc_1120411_501_RUSSVED1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uc_1120411_501_RUSSVED1.ExternalXMLField = null;
            this.uc_1120411_501_RUSSVED1.Location = new System.Drawing.Point(3, 3);
            this.uc_1120411_501_RUSSVED1.Name = "uc_1120411_501_RUSSVED1";
            this.uc_1120411_501_RUSSVED1.Size = new System.Drawing.Size(873, 502);
            this.uc_1120411_501_RUSSVED1.TabIndex = 0;
            this.uc_1120411_501_RUSSVED1.ToolTipText = null;
            this.uc_1120411_501_RUSSVED1.XmlTagName = null;
            // 
            // courierMultitabControls2
            // 
            this.courierMultitabControls2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.courierMultitabControls2.ClonedTabControl = this.courierCloneTabControl2;
            this.courierMultitabControls2.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierMultitabControls2.EmptyLabel = null;
            this.courierMultitabControls2.Location = new System.Drawing.Point(3, 3);
            this.courierMultitabControls2.Name = "courierMultitabControls2";
            this.courierMultitabControls2.Size = new System.Drawing.Size(887, 29);
            this.courierMultitabControls2.TabIndex = 0;
            this.courierMultitabControls2.TabTitleCtrlName = null;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.uc_1120411_501_SVEDISBEZUL1);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(893, 569);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Сведения об иностранной структуре без образования юридического лица";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // uc_1120411_501_SVEDISBEZUL1
            // 
            this.uc_1120411_501_SVEDISBEZUL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uc_1120411_501_SVEDISBEZUL1.Location = new System.Drawing.Point(3, 3);
            this.uc_1120411_501_SVEDISBEZUL1.Name = "uc_1120411_501_SVEDISBEZUL1";
            this.uc_1120411_501_SVEDISBEZUL1.Size = new System.Drawing.Size(887, 563);
            this.uc_1120411_501_SVEDISBEZUL1.TabIndex = 0;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.uc1120411_501_RASK_POR_UC1);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(720, 116);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Раскрытие порядка участия налогоплательщика в иностранной организации при наличии косвенного участия";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // uc1120411_501_RASK_POR_UC1
            // 
            this.uc1120411_501_RASK_POR_UC1.Description = null;
            this.uc1120411_501_RASK_POR_UC1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uc1120411_501_RASK_POR_UC1.ExternalXMLField = null;
            this.uc1120411_501_RASK_POR_UC1.Location = new System.Drawing.Point(3, 3);
            this.uc1120411_501_RASK_POR_UC1.Name = "uc1120411_501_RASK_POR_UC1";
            this.uc1120411_501_RASK_POR_UC1.Size = new System.Drawing.Size(714, 110);
            this.uc1120411_501_RASK_POR_UC1.TabIndex = 0;
            this.uc1120411_501_RASK_POR_UC1.ToolTipText = null;
            this.uc1120411_501_RASK_POR_UC1.XmlTagName = null;
            // 
            // courierPanel1
            // 
            this.courierPanel1.Controls.Add(this.osnUved);
            this.courierPanel1.Controls.Add(this.courierLabel1);
            this.courierPanel1.Description = null;
            this.courierPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierPanel1.ExternalXMLField = null;
            this.courierPanel1.Location = new System.Drawing.Point(3, 16);
            this.courierPanel1.Name = "courierPanel1";
            this.courierPanel1.Size = new System.Drawing.Size(901, 33);
            this.courierPanel1.TabIndex = 0;
            this.courierPanel1.ToolTipText = null;
            // 
            // osnUved
            // 
            this.osnUved.BackColor = System.Drawing.Color.White;
            this.osnUved.CheckPattern = null;
            this.osnUved.Description = "Основание подачи уведомления";
            this.osnUved.DontCheckEmpty = false;
            this.osnUved.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.osnUved.ExternalXMLField = "ОснУвед";
            this.osnUved.ExternalXMLWriteEmpty = false;
            this.osnUved.form = null;
            this.osnUved.FormattingEnabled = true;
            this.osnUved.IsDocHeader = false;
            this.osnUved.IsExternalXMLAttr = true;
            this.osnUved.Items.AddRange(new object[] {
            "начало участия|1",
            "изменение доли участия|2",
            "прекращение участия|3",
            "основание возникло до 15.05.2015|4",
            "основание возникло в период с 15.05.2015 по 15.06.2015|5",
            "уточненное уведомление|6"});
            this.osnUved.ItemTextFormat = null;
            this.osnUved.Location = new System.Drawing.Point(185, 7);
            this.osnUved.Name = "osnUved";
            this.osnUved.Reference = null;
            this.osnUved.Required = true;
            this.osnUved.ShowItemsToolTip = false;
            this.osnUved.Size = new System.Drawing.Size(347, 21);
            this.osnUved.TabIndex = 1;
            this.osnUved.ToolTipText = "Основание подачи уведомления";
            this.osnUved.XmlTagName = "osnUved_ОснУвед";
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
            this.courierLabel1.Location = new System.Drawing.Point(8, 10);
            this.courierLabel1.Name = "courierLabel1";
            this.courierLabel1.Required = false;
            this.courierLabel1.Size = new System.Drawing.Size(171, 13);
            this.courierLabel1.TabIndex = 0;
            this.courierLabel1.Text = "Основание подачи уведомления";
            this.courierLabel1.ToolTipText = null;
            this.courierLabel1.TrimTextValue = false;
            this.courierLabel1.XmlTagName = "courierLabel1_";
            // 
            // corrNum
            // 
            this.corrNum.CheckPattern = "^(\\d{3})$";
            this.corrNum.Description = "Номер корректировки";
            this.corrNum.DontCheckEmpty = false;
            this.corrNum.ExternalXMLField = null;
            this.corrNum.ExternalXMLWriteEmpty = false;
            this.corrNum.form = null;
            this.corrNum.IsDocHeader = false;
            this.corrNum.IsExternalXMLAttr = false;
            this.corrNum.LabelColor = System.Drawing.Color.Black;
            this.corrNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.corrNum.LabelText = "Номер корректировки";
            this.corrNum.Location = new System.Drawing.Point(508, 19);
            this.corrNum.MaxTextLength = 3;
            this.corrNum.Name = "corrNum";
            this.corrNum.Orientation = CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.corrNum.ReadOnly = false;
            this.corrNum.Required = true;
            this.corrNum.Size = new System.Drawing.Size(163, 20);
            this.corrNum.TabIndex = 9;
            this.corrNum.ToolTipText = "Номер корректировки (3 цифры)";
            this.corrNum.TrimTextValue = false;
            this.corrNum.XmlTagName = "corrNum_";
            // 
            // form1120411_501
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(913, 851);
            this.Name = "form1120411_501";
            this.Text = "Уведомление об участии в иностранных организациях (об учреждении иностранных структур без образования юридического лица)";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.documentPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.courierGroupBox1.ResumeLayout(false);
            this.courierTabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.courierCloneTabControl1.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.courierCloneTabControl2.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.courierPanel1.ResumeLayout(false);
            this.courierPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
