using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Courier.NET.engine;
using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms.uc.uc1160200.v504
{
	partial class uc9_504
	{
		// Required designer variable.
		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		private void InitializeComponent()
		{
			this.KnigaRowPanel = new Courier.NET.VisualComponents.CourierGroupBox();
			label5 = new System.Windows.Forms.Label();
			this.KPPPosrEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.SumDiffCorrEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.byingSummVal = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.INNPosrEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.CurrencyLabel = new System.Windows.Forms.Label();
			this.currencyRP = new Courier.NET.VisualComponents.ReferencePicker();
			this.PoyasnTabControl = new Courier.NET.VisualComponents.CourierTabControl();
			this.tabPage6 = new System.Windows.Forms.TabPage();
			this.TovarPodtvDocGridView = new Courier.NET.VisualComponents.CourierGridView();
			this.DocNumColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tabPage7 = new System.Windows.Forms.TabPage();
			this.TovarOtgruzka = new Courier.NET.VisualComponents.CourierGridView();
			this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.SvProdGrid = new Courier.NET.VisualComponents.CourierGridView();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.kppColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.courierGroupBox4 = new Courier.NET.VisualComponents.CourierGroupBox();
			this.courierGridView3 = new Courier.NET.VisualComponents.CourierGridView();
			this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.errorCode = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.courierGridView4 = new Courier.NET.VisualComponents.CourierGridView();
			this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.CorrectionPanel.SuspendLayout();
			this.CorrStrPanel.SuspendLayout();
			this.mainPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel1.SuspendLayout();
			this.KnigaRowPanel.SuspendLayout();
			this.PoyasnTabControl.SuspendLayout();
			this.tabPage6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.TovarPodtvDocGridView)).BeginInit();
			this.tabPage7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.TovarOtgruzka)).BeginInit();
			this.tabPage5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.SvProdGrid)).BeginInit();
			this.tabPage1.SuspendLayout();
			this.courierGroupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.courierGridView3)).BeginInit();
			this.tabPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.courierGridView4)).BeginInit();
			this.SuspendLayout();
			// 
			// KnigaXmlLabel
			// 
			this.KnigaXmlLabel.ForeColor = System.Drawing.Color.Black;
			// 
			// CorrectionBox
			// 
			this.CorrectionBox.Description = "Флаг дачи пояснения";
			this.CorrectionBox.ForeColor = System.Drawing.Color.Black;
			// 
			// CorrectionPanel
			// 
			this.CorrectionPanel.Controls.Add(this.KnigaRowPanel);
			this.CorrectionPanel.ExternalXMLField = "КнПродСтр";
			this.CorrectionPanel.ForeColor = System.Drawing.Color.Black;
			this.CorrectionPanel.Size = new System.Drawing.Size(1119, 242);
			this.CorrectionPanel.Controls.SetChildIndex(this.CorrStrPanel, 0);
			this.CorrectionPanel.Controls.SetChildIndex(this.KnigaRowPanel, 0);
			// 
			// CorrStrPanel
			// 
			this.CorrStrPanel.ForeColor = System.Drawing.Color.Black;
			this.CorrStrPanel.Size = new System.Drawing.Size(1113, 47);
			// 
			// label3
			// 
			this.label3.ForeColor = System.Drawing.Color.Black;
			// 
			// courierDatePicker1
			// 
			this.courierDatePicker1.Description = "Дата испр. корр. счета-фактуры";
			this.courierDatePicker1.ForeColor = System.Drawing.Color.Black;
			// 
			// corrSFCorrNumber
			// 
			this.corrSFCorrNumber.Description = "Дата испр. корр. счета-фактуры";
			// 
			// label1
			// 
			this.label1.ForeColor = System.Drawing.Color.Black;
			// 
			// label4
			// 
			this.label4.ForeColor = System.Drawing.Color.Black;
			// 
			// label2
			// 
			this.label2.ForeColor = System.Drawing.Color.Black;
			// 
			// mainPanel
			// 
			this.mainPanel.ForeColor = System.Drawing.Color.Black;
			this.mainPanel.Location = new System.Drawing.Point(0, 62);
			this.mainPanel.Size = new System.Drawing.Size(1119, 538);
			// 
			// BrowserTabControl
			// 
			this.BrowserTabControl.ForeColor = System.Drawing.Color.Black;
			this.BrowserTabControl.Size = new System.Drawing.Size(1119, 256);
			// 
			// splitContainer1
			// 
			this.splitContainer1.ForeColor = System.Drawing.Color.Black;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.ForeColor = System.Drawing.Color.Black;
			this.splitContainer1.Panel1MinSize = 240;
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.ForeColor = System.Drawing.Color.Black;
			this.splitContainer1.Size = new System.Drawing.Size(1119, 502);
			this.splitContainer1.SplitterDistance = 242;
			// 
			// CodeOperLabel
			// 
			this.CodeOperLabel.ForeColor = System.Drawing.Color.Black;
			// 
			// OperCodesPicker
			// 
			this.OperCodesPicker.ForeColor = System.Drawing.Color.Black;
			this.OperCodesPicker.SelectCriteria = " (not REF_KEY in (\'16\',\'17\',\'19\',\'20\',\'22\',\'23\',\'24\',\'25\',\'32\',\'36\',\'45\',\'46\',\'48\',\'49\',\'50\',\'" +
    "51\',\'54\',\'55\',\'99\'))";
			// 
			// corrSFNum
			// 
			this.corrSFNum.Description = "Номер корр. счета-фактуры";
			this.corrSFNum.LabelColor = System.Drawing.Color.Black;
			// 
			// sfNum
			// 
			this.sfNum.Description = "Номер счета-фактуры";
			this.sfNum.LabelColor = System.Drawing.Color.Black;
			// 
			// sfDate
			// 
			this.sfDate.Description = "Дата счета-фактуры";
			this.sfDate.ForeColor = System.Drawing.Color.Black;
			// 
			// sfCorrNum
			// 
			this.sfCorrNum.Description = "Номер испр. счета-фактуры";
			// 
			// corrSFDate
			// 
			this.corrSFDate.Description = "Дата корр. счета-фактуры";
			this.corrSFDate.ForeColor = System.Drawing.Color.Black;
			// 
			// sfCorrDate
			// 
			this.sfCorrDate.Description = "Дата испр. счета-фактуры";
			this.sfCorrDate.ForeColor = System.Drawing.Color.Black;
			// 
			// strNum
			// 
			this.strNum.Description = "Номер строки (в исх. книге)";
			this.strNum.LabelColor = System.Drawing.Color.Black;
			// 
			// panel4
			// 
			this.panel4.ForeColor = System.Drawing.Color.Black;
			this.panel4.Size = new System.Drawing.Size(1119, 36);
			// 
			// CollapsePanelBtn
			// 
			this.CollapsePanelBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
			this.CollapsePanelBtn.UseCompatibleTextRendering = true;
			// 
			// TrebXmlLabel
			// 
			this.TrebXmlLabel.ForeColor = System.Drawing.Color.Black;
			// 
			// panel1
			// 
			this.panel1.ForeColor = System.Drawing.Color.Black;
			this.panel1.Location = new System.Drawing.Point(0, 600);
			this.panel1.Size = new System.Drawing.Size(1119, 47);
			// 
			// KnigaRowPanel
			// 
			this.KnigaRowPanel.Controls.Add(this.label5);
			this.KnigaRowPanel.Controls.Add(this.KPPPosrEdit);
			this.KnigaRowPanel.Controls.Add(this.SumDiffCorrEdit);
			this.KnigaRowPanel.Controls.Add(this.byingSummVal);
			this.KnigaRowPanel.Controls.Add(this.INNPosrEdit);
			this.KnigaRowPanel.Controls.Add(this.CurrencyLabel);
			this.KnigaRowPanel.Controls.Add(this.currencyRP);
			this.KnigaRowPanel.Controls.Add(this.PoyasnTabControl);
			this.KnigaRowPanel.Description = null;
			this.KnigaRowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.KnigaRowPanel.ExternalXMLField = "";
			this.KnigaRowPanel.Location = new System.Drawing.Point(3, 63);
			this.KnigaRowPanel.Name = "KnigaRowPanel";
			this.KnigaRowPanel.Size = new System.Drawing.Size(1113, 176);
			this.KnigaRowPanel.TabIndex = 0;
			this.KnigaRowPanel.TabStop = false;
			this.KnigaRowPanel.Text = "Строка книги покупок";
			this.KnigaRowPanel.ToolTipText = null;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label5.ForeColor = System.Drawing.Color.RoyalBlue;
			this.label5.Location = new System.Drawing.Point(544, 107);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(542, 13);
			this.label5.TabIndex = 30;
			this.label5.Text = "Стоимость продаж по СФ, разница стоимости по корректировочному СФ (включая НДС)";
			// 
			// KPPPosrEdit
			// 
			this.KPPPosrEdit.CheckPattern = "{$kpp}";
			this.KPPPosrEdit.Description = "КПП Посредника";
			this.KPPPosrEdit.DontCheckEmpty = false;
			this.KPPPosrEdit.ExternalXMLField = "";
			this.KPPPosrEdit.ExternalXMLWriteEmpty = false;
			this.KPPPosrEdit.form = null;
			this.KPPPosrEdit.IsDocHeader = false;
			this.KPPPosrEdit.IsExternalXMLAttr = true;
			this.KPPPosrEdit.LabelColor = System.Drawing.SystemColors.WindowText;
			this.KPPPosrEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.KPPPosrEdit.LabelText = "КПП Посредника";
			this.KPPPosrEdit.Location = new System.Drawing.Point(735, 67);
			this.KPPPosrEdit.MaxTextLength = 9;
			this.KPPPosrEdit.Name = "KPPPosrEdit";
			this.KPPPosrEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Запись_над_элементом;
			this.KPPPosrEdit.ReadOnly = false;
			this.KPPPosrEdit.Required = false;
			this.KPPPosrEdit.Size = new System.Drawing.Size(143, 41);
			this.KPPPosrEdit.TabIndex = 27;
			this.KPPPosrEdit.ToolTipText = null;
			this.KPPPosrEdit.TrimTextValue = true;
			this.KPPPosrEdit.XmlTagName = "КПППосредника";
			this.KPPPosrEdit.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.KPPPosrEdit_CustomCheck);
			// 
			// SumDiffCorrEdit
			// 
			this.SumDiffCorrEdit.CheckPattern = "{$currency-}";
			this.SumDiffCorrEdit.Description = "Стоимость продаж по счету-фактуре, разница стоимости по корректировочному счету-" +
    "фактуре (включая налог), в руб. и коп.";
			this.SumDiffCorrEdit.DontCheckEmpty = false;
			this.SumDiffCorrEdit.ExternalXMLField = "СтоимПродСФ";
			this.SumDiffCorrEdit.ExternalXMLWriteEmpty = false;
			this.SumDiffCorrEdit.form = null;
			this.SumDiffCorrEdit.IsDocHeader = false;
			this.SumDiffCorrEdit.IsExternalXMLAttr = true;
			this.SumDiffCorrEdit.LabelColor = System.Drawing.SystemColors.WindowText;
			this.SumDiffCorrEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.SumDiffCorrEdit.LabelText = "В руб и коп.";
			this.SumDiffCorrEdit.Location = new System.Drawing.Point(797, 127);
			this.SumDiffCorrEdit.MaxTextLength = 12;
			this.SumDiffCorrEdit.Name = "SumDiffCorrEdit";
			this.SumDiffCorrEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Запись_над_элементом;
			this.SumDiffCorrEdit.ReadOnly = false;
			this.SumDiffCorrEdit.Required = false;
			this.SumDiffCorrEdit.Size = new System.Drawing.Size(177, 41);
			this.SumDiffCorrEdit.TabIndex = 26;
			this.SumDiffCorrEdit.ToolTipText = null;
			this.SumDiffCorrEdit.TrimTextValue = false;
			this.SumDiffCorrEdit.XmlTagName = "СтоимПродРуб";
			// 
			// byingSummVal
			// 
			this.byingSummVal.CheckPattern = "{$currency-}";
			this.byingSummVal.Description = "Стоимость продаж по счету-фактуре, разница стоимости по корректировочному счету-" +
    "фактуре (включая налог), в валюте СФ";
			this.byingSummVal.DontCheckEmpty = false;
			this.byingSummVal.ExternalXMLField = "СтоимПродСФВ";
			this.byingSummVal.ExternalXMLWriteEmpty = false;
			this.byingSummVal.form = null;
			this.byingSummVal.IsDocHeader = false;
			this.byingSummVal.IsExternalXMLAttr = true;
			this.byingSummVal.LabelColor = System.Drawing.SystemColors.WindowText;
			this.byingSummVal.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.byingSummVal.LabelText = "В валюте с/ф";
			this.byingSummVal.Location = new System.Drawing.Point(549, 127);
			this.byingSummVal.MaxTextLength = 12;
			this.byingSummVal.Name = "byingSummVal";
			this.byingSummVal.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Запись_над_элементом;
			this.byingSummVal.ReadOnly = false;
			this.byingSummVal.Required = false;
			this.byingSummVal.Size = new System.Drawing.Size(177, 41);
			this.byingSummVal.TabIndex = 26;
			this.byingSummVal.ToolTipText = null;
			this.byingSummVal.TrimTextValue = true;
			this.byingSummVal.XmlTagName = "СтоимПокупВ";
			// 
			// INNPosrEdit
			// 
			this.INNPosrEdit.CheckPattern = "{$inn}";
			this.INNPosrEdit.Description = "ИНН Посредника";
			this.INNPosrEdit.DontCheckEmpty = false;
			this.INNPosrEdit.ExternalXMLField = "СвПос";
			this.INNPosrEdit.ExternalXMLWriteEmpty = false;
			this.INNPosrEdit.form = null;
			this.INNPosrEdit.IsDocHeader = false;
			this.INNPosrEdit.IsExternalXMLAttr = true;
			this.INNPosrEdit.LabelColor = System.Drawing.SystemColors.WindowText;
			this.INNPosrEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.INNPosrEdit.LabelText = "ИНН Посредника";
			this.INNPosrEdit.Location = new System.Drawing.Point(552, 67);
			this.INNPosrEdit.MaxTextLength = 12;
			this.INNPosrEdit.Name = "INNPosrEdit";
			this.INNPosrEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Запись_над_элементом;
			this.INNPosrEdit.ReadOnly = false;
			this.INNPosrEdit.Required = false;
			this.INNPosrEdit.Size = new System.Drawing.Size(177, 41);
			this.INNPosrEdit.TabIndex = 26;
			this.INNPosrEdit.ToolTipText = null;
			this.INNPosrEdit.TrimTextValue = true;
			this.INNPosrEdit.XmlTagName = "ИННПосредника";
			this.INNPosrEdit.GenerateExternalXml += new Courier.NET.VisualComponents.CourierLabeledEdit.GenerateXMLEventHandler(INNPosrEdit_GenerateExternalXml);
			// 
			// CurrencyLabel
			// 
			this.CurrencyLabel.AutoSize = true;
			this.CurrencyLabel.Location = new System.Drawing.Point(554, 42);
			this.CurrencyLabel.Name = "CurrencyLabel";
			this.CurrencyLabel.Size = new System.Drawing.Size(45, 13);
			this.CurrencyLabel.TabIndex = 25;
			this.CurrencyLabel.Text = "Валюта";
			// 
			// currencyRP
			// 
			this.currencyRP.AllowCustomValue = false;
			this.currencyRP.CheckPattern = null;
			this.currencyRP.Description = "Валюта";
			this.currencyRP.DontCheckEmpty = false;
			this.currencyRP.ExternalXMLField = "ОКВ";
			this.currencyRP.ExternalXMLWriteEmpty = false;
			this.currencyRP.form = null;
			this.currencyRP.IsDocHeader = false;
			this.currencyRP.IsExternalXMLAttr = true;
			this.currencyRP.Location = new System.Drawing.Point(604, 38);
			this.currencyRP.Name = "currencyRP";
			this.currencyRP.ReferenceCategory = "Currency";
			this.currencyRP.Required = false;
			this.currencyRP.SelectCriteria = null;
			this.currencyRP.Size = new System.Drawing.Size(113, 24);
			this.currencyRP.TabIndex = 24;
			this.currencyRP.TextTemplate = null;
			this.currencyRP.ToolTipText = null;
			this.currencyRP.UseKeyAsValueText = true;
			this.currencyRP.XmlTagName = "ОКВ";
			// 
			// PoyasnTabControl
			// 
			this.PoyasnTabControl.Controls.Add(this.tabPage6);
			this.PoyasnTabControl.Controls.Add(this.tabPage7);
			this.PoyasnTabControl.Controls.Add(this.tabPage5);
			this.PoyasnTabControl.Description = null;
			this.PoyasnTabControl.Dock = System.Windows.Forms.DockStyle.Left;
			this.PoyasnTabControl.Location = new System.Drawing.Point(3, 16);
			this.PoyasnTabControl.Name = "PoyasnTabControl";
			this.PoyasnTabControl.SelectedIndex = 0;
			this.PoyasnTabControl.Size = new System.Drawing.Size(538, 157);
			this.PoyasnTabControl.TabIndex = 18;
			this.PoyasnTabControl.ToolTipText = null;
			// 
			// tabPage6
			// 
			this.tabPage6.Controls.Add(this.TovarPodtvDocGridView);
			this.tabPage6.Location = new System.Drawing.Point(4, 22);
			this.tabPage6.Name = "tabPage6";
			this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage6.Size = new System.Drawing.Size(530, 131);
			this.tabPage6.TabIndex = 5;
			this.tabPage6.Text = "Подтв. документы";
			this.tabPage6.UseVisualStyleBackColor = true;
			// 
			// TovarPodtvDocGridView
			// 
			this.TovarPodtvDocGridView.CheckPattern = null;
			this.TovarPodtvDocGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.TovarPodtvDocGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DocNumColumn,
            this.dataGridViewTextBoxColumn2});
			this.TovarPodtvDocGridView.Description = "Подтверждающие документы об оплате";
			this.TovarPodtvDocGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TovarPodtvDocGridView.DontCheckEmpty = false;
			this.TovarPodtvDocGridView.ExternalColumnAttrs = null;
			this.TovarPodtvDocGridView.ExternalXMLField = null;
			this.TovarPodtvDocGridView.ExternalXMLWriteEmpty = false;
			this.TovarPodtvDocGridView.form = null;
			this.TovarPodtvDocGridView.GridControls = null;
			this.TovarPodtvDocGridView.IsDocHeader = false;
			this.TovarPodtvDocGridView.Location = new System.Drawing.Point(3, 3);
			this.TovarPodtvDocGridView.Name = "TovarPodtvDocGridView";
			this.TovarPodtvDocGridView.RefCategory = null;
			this.TovarPodtvDocGridView.RefColumns = null;
			this.TovarPodtvDocGridView.Required = false;
			this.TovarPodtvDocGridView.Size = new System.Drawing.Size(524, 125);
			this.TovarPodtvDocGridView.TabIndex = 1;
			this.TovarPodtvDocGridView.ToolTipText = null;
			this.TovarPodtvDocGridView.TotalNumField = null;
			this.TovarPodtvDocGridView.TrimTextValue = false;
			this.TovarPodtvDocGridView.XmlTagName = "TovarPodtvDocGridView";
			this.TovarPodtvDocGridView.GenerateExternalXml += new Courier.NET.VisualComponents.CourierGridView.GenerateXMLEventHandler(this.TovarPodtvDocGridView_GenerateExternalXml);
			// 
			// DocNumColumn
			// 
			this.DocNumColumn.HeaderText = "Номер док-та";
			this.DocNumColumn.Name = "DocNumColumn";
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn2.HeaderText = "Дата док-та";
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			// 
			// tabPage7
			// 
			this.tabPage7.Controls.Add(this.TovarOtgruzka);
			this.tabPage7.Location = new System.Drawing.Point(4, 22);
			this.tabPage7.Name = "tabPage7";
			this.tabPage7.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage7.Size = new System.Drawing.Size(530, 129);
			this.tabPage7.TabIndex = 6;
			this.tabPage7.Text = "Сведения о СФ при отгрузке";
			this.tabPage7.UseVisualStyleBackColor = true;
			// 
			// TovarOtgruzka
			// 
			this.TovarOtgruzka.CheckPattern = null;
			this.TovarOtgruzka.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.TovarOtgruzka.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column6,
            this.Column7});
			this.TovarOtgruzka.Description = "Сведения о счете-фактуре при отгрузке в счет ранее полученной оплаты (частичной о" +
    "платы)";
			this.TovarOtgruzka.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TovarOtgruzka.DontCheckEmpty = false;
			this.TovarOtgruzka.ExternalColumnAttrs = null;
			this.TovarOtgruzka.ExternalXMLField = null;
			this.TovarOtgruzka.ExternalXMLWriteEmpty = false;
			this.TovarOtgruzka.form = null;
			this.TovarOtgruzka.GridControls = null;
			this.TovarOtgruzka.IsDocHeader = false;
			this.TovarOtgruzka.Location = new System.Drawing.Point(3, 3);
			this.TovarOtgruzka.Name = "TovarOtgruzka";
			this.TovarOtgruzka.RefCategory = null;
			this.TovarOtgruzka.RefColumns = null;
			this.TovarOtgruzka.Required = false;
			this.TovarOtgruzka.Size = new System.Drawing.Size(524, 123);
			this.TovarOtgruzka.TabIndex = 0;
			this.TovarOtgruzka.ToolTipText = null;
			this.TovarOtgruzka.TotalNumField = null;
			this.TovarOtgruzka.TrimTextValue = false;
			this.TovarOtgruzka.XmlTagName = "courierGridView1_";
			this.TovarOtgruzka.GenerateExternalXml += new Courier.NET.VisualComponents.CourierGridView.GenerateXMLEventHandler(this.courierGridView1_GenerateExternalXml);
			// 
			// Column6
			// 
			this.Column6.HeaderText = "Номер СФ при отгрузке";
			this.Column6.Name = "Column6";
			// 
			// Column7
			// 
			this.Column7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Column7.HeaderText = "Дата СФ при отгрузке";
			this.Column7.Name = "Column7";
			// 
			// tabPage5
			// 
			this.tabPage5.Controls.Add(this.SvProdGrid);
			this.tabPage5.Location = new System.Drawing.Point(4, 22);
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage5.Size = new System.Drawing.Size(530, 129);
			this.tabPage5.TabIndex = 4;
			this.tabPage5.Text = "Свед. Покупателя";
			this.tabPage5.UseVisualStyleBackColor = true;
			// 
			// SvProdGrid
			// 
			this.SvProdGrid.CheckPattern = null;
			this.SvProdGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.SvProdGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.kppColumn});
			this.SvProdGrid.Description = "Сведения продавца";
			this.SvProdGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SvProdGrid.DontCheckEmpty = false;
			this.SvProdGrid.ExternalColumnAttrs = null;
			this.SvProdGrid.ExternalXMLField = "СвПокуп";
			this.SvProdGrid.ExternalXMLWriteEmpty = false;
			this.SvProdGrid.form = null;
			this.SvProdGrid.GridControls = null;
			this.SvProdGrid.IsDocHeader = false;
			this.SvProdGrid.Location = new System.Drawing.Point(3, 3);
			this.SvProdGrid.Name = "SvProdGrid";
			this.SvProdGrid.RefCategory = null;
			this.SvProdGrid.RefColumns = null;
			this.SvProdGrid.Required = false;
			this.SvProdGrid.Size = new System.Drawing.Size(524, 123);
			this.SvProdGrid.TabIndex = 20;
			this.SvProdGrid.ToolTipText = null;
			this.SvProdGrid.TotalNumField = null;
			this.SvProdGrid.TrimTextValue = false;
			this.SvProdGrid.XmlTagName = "ProdInfoGridView";
			this.SvProdGrid.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.SvProdGrid_CustomCheck);
			this.SvProdGrid.GenerateExternalXml += new Courier.NET.VisualComponents.CourierGridView.GenerateXMLEventHandler(this.SvProdGrid_GenerateExternalXml);
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.dataGridViewTextBoxColumn1.HeaderText = "ИНН";
			this.dataGridViewTextBoxColumn1.MaxInputLength = 12;
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			// 
			// kppColumn
			// 
			this.kppColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.kppColumn.HeaderText = "КПП";
			this.kppColumn.MaxInputLength = 9;
			this.kppColumn.Name = "kppColumn";
			// 
			// tabPage3
			// 
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(530, 130);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Документы, подтверждающие оплату";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// Column1
			// 
			this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Column1.HeaderText = "Номер";
			this.Column1.Name = "Column1";
			// 
			// Column2
			// 
			this.Column2.HeaderText = "Дата";
			this.Column2.Name = "Column2";
			this.Column2.Width = 200;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.courierGroupBox4);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(720, 112);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Ошибки";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// courierGroupBox4
			// 
			this.courierGroupBox4.Controls.Add(this.courierGridView3);
			this.courierGroupBox4.Controls.Add(this.errorCode);
			this.courierGroupBox4.Description = null;
			this.courierGroupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.courierGroupBox4.ExternalXMLField = "СпрКодОш";
			this.courierGroupBox4.Location = new System.Drawing.Point(3, 3);
			this.courierGroupBox4.Name = "courierGroupBox4";
			this.courierGroupBox4.Size = new System.Drawing.Size(714, 106);
			this.courierGroupBox4.TabIndex = 17;
			this.courierGroupBox4.TabStop = false;
			this.courierGroupBox4.ToolTipText = null;
			// 
			// courierGridView3
			// 
			this.courierGridView3.CheckPattern = null;
			this.courierGridView3.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.courierGridView3.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column4});
			this.courierGridView3.Description = null;
			this.courierGridView3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.courierGridView3.DontCheckEmpty = false;
			this.courierGridView3.ExternalColumnAttrs = null;
			this.courierGridView3.ExternalXMLField = null;
			this.courierGridView3.ExternalXMLWriteEmpty = false;
			this.courierGridView3.form = null;
			this.courierGridView3.GridControls = null;
			this.courierGridView3.IsDocHeader = false;
			this.courierGridView3.Location = new System.Drawing.Point(3, 41);
			this.courierGridView3.Name = "courierGridView3";
			this.courierGridView3.RefCategory = null;
			this.courierGridView3.RefColumns = null;
			this.courierGridView3.Required = false;
			this.courierGridView3.Size = new System.Drawing.Size(708, 62);
			this.courierGridView3.TabIndex = 0;
			this.courierGridView3.ToolTipText = null;
			this.courierGridView3.TotalNumField = null;
			this.courierGridView3.TrimTextValue = false;
			this.courierGridView3.XmlTagName = "courierGridView3_";
			this.courierGridView3.GenerateExternalXml += new Courier.NET.VisualComponents.CourierGridView.GenerateXMLEventHandler(this.courierGridView3_GenerateExternalXml);
			// 
			// Column4
			// 
			this.Column4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Column4.HeaderText = "Графа";
			this.Column4.Name = "Column4";
			// 
			// errorCode
			// 
			this.errorCode.CheckPattern = null;
			this.errorCode.Description = null;
			this.errorCode.Dock = System.Windows.Forms.DockStyle.Top;
			this.errorCode.DontCheckEmpty = false;
			this.errorCode.ExternalXMLField = "КодОш";
			this.errorCode.ExternalXMLWriteEmpty = false;
			this.errorCode.form = null;
			this.errorCode.IsDocHeader = false;
			this.errorCode.IsExternalXMLAttr = true;
			this.errorCode.LabelColor = System.Drawing.SystemColors.WindowText;
			this.errorCode.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.errorCode.LabelText = "Код ошибки";
			this.errorCode.Location = new System.Drawing.Point(3, 16);
			this.errorCode.MaxTextLength = 32767;
			this.errorCode.Name = "errorCode";
			this.errorCode.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Запись_слева_от_элемента;
			this.errorCode.ReadOnly = false;
			this.errorCode.Required = false;
			this.errorCode.Size = new System.Drawing.Size(708, 25);
			this.errorCode.TabIndex = 1;
			this.errorCode.ToolTipText = null;
			this.errorCode.TrimTextValue = false;
			this.errorCode.XmlTagName = "errorCode";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.courierGridView4);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(547, 112);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Код вида операции";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// courierGridView4
			// 
			this.courierGridView4.CheckPattern = null;
			this.courierGridView4.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.courierGridView4.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column5});
			this.courierGridView4.Description = null;
			this.courierGridView4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.courierGridView4.DontCheckEmpty = false;
			this.courierGridView4.ExternalColumnAttrs = null;
			this.courierGridView4.ExternalXMLField = null;
			this.courierGridView4.ExternalXMLWriteEmpty = false;
			this.courierGridView4.form = null;
			this.courierGridView4.GridControls = null;
			this.courierGridView4.IsDocHeader = false;
			this.courierGridView4.Location = new System.Drawing.Point(3, 3);
			this.courierGridView4.Name = "courierGridView4";
			this.courierGridView4.RefCategory = null;
			this.courierGridView4.RefColumns = null;
			this.courierGridView4.Required = false;
			this.courierGridView4.Size = new System.Drawing.Size(541, 106);
			this.courierGridView4.TabIndex = 19;
			this.courierGridView4.ToolTipText = null;
			this.courierGridView4.TotalNumField = null;
			this.courierGridView4.TrimTextValue = false;
			this.courierGridView4.XmlTagName = "courierGridView4_";
			this.courierGridView4.GenerateExternalXml += new Courier.NET.VisualComponents.CourierGridView.GenerateXMLEventHandler(this.courierGridView4_GenerateExternalXml);
			// 
			// Column5
			// 
			this.Column5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.Column5.HeaderText = "Код";
			this.Column5.Name = "Column5";
			// 
			// uc9_504
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1119, 647);
			this.Name = "uc9_504";
			this.Text = "Сведения из книги продаж Раздел 9";
			this.CorrectionPanel.ResumeLayout(false);
			this.CorrStrPanel.ResumeLayout(false);
			this.CorrStrPanel.PerformLayout();
			this.mainPanel.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.KnigaRowPanel.ResumeLayout(false);
			this.KnigaRowPanel.PerformLayout();
			this.PoyasnTabControl.ResumeLayout(false);
			this.tabPage6.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.TovarPodtvDocGridView)).EndInit();
			this.tabPage7.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.TovarOtgruzka)).EndInit();
			this.tabPage5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.SvProdGrid)).EndInit();
			this.tabPage1.ResumeLayout(false);
			this.courierGroupBox4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.courierGridView3)).EndInit();
			this.tabPage2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.courierGridView4)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		protected Label CurrencyLabel;
		public ReferencePicker currencyRP;
		public CourierLabeledEdit INNPosrEdit;
		public CourierLabeledEdit byingSummVal;
		public CourierLabeledEdit SumDiffCorrEdit;
		public CourierLabeledEdit KPPPosrEdit;
		private Label label5;
		public CourierGridView TovarPodtvDocGridView;
		private DataGridViewTextBoxColumn Column1;
		private DataGridViewTextBoxColumn Column2;
		private TabPage tabPage1;
		private CourierGroupBox courierGroupBox4;
		private CourierGridView courierGridView3;
		private DataGridViewTextBoxColumn Column4;
		private CourierLabeledEdit errorCode;
		private TabPage tabPage2;
		private CourierGridView courierGridView4;
		private DataGridViewTextBoxColumn Column5;
		private TabPage tabPage3;
		private TabPage tabPage5;
		private DataGridViewTextBoxColumn kppColumn;

		protected CourierGridView SvProdGrid;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		public CourierGroupBox KnigaRowPanel;
		public CourierTabControl PoyasnTabControl;
		private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private DataGridViewTextBoxColumn DocNumColumn;
		protected TabPage tabPage6;
		private TabPage tabPage7;
		private CourierGridView TovarOtgruzka;
		private DataGridViewTextBoxColumn Column6;
		private DataGridViewTextBoxColumn Column7;
	}
}
