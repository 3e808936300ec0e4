/*
 * Edits one entry of section 10 mediation data: a six-column invoice grid plus the buyer's INN and
 * KPP fields, which are written out as XML and validated. The constructor builds the controls and
 * sets the grid's check patterns. init then adapts the grid for document versions older than 5.02
 * by dropping the seller KPP column and its pattern line. During XML generation each grid row
 * becomes a СвПосрДеят element, and the buyer fields become a СвПокуп node. fixTrebNode strips
 * five amount attributes from СвПосрДеят elements, and custom checks reject a KPP given next to a
 * 12-digit INN.
 */
using System.Windows.Forms;
using System.Xml;
using Courier.NET.GUI;
using MelveLin.engine;
using Courier.NET.VisualComponents;
using MelveLin.util;
using Courier.NET.engine;
using System.Collections.Generic;

namespace CourierPluginCustomForms.uc.uc1160200 {

    [CourierDocForm]
    public class uc10 : baseHeader {

        protected CourierGroupBox courierGroupBox1;
        private CourierGridControls courierGridControls1;
        private CourierGridView SFDataGridView;
        private TabPage tabPage1;
        private CourierGroupBox courierGroupBox4;
        private CourierGridView courierGridView3;
        private DataGridViewTextBoxColumn Column4;
        private CourierLabeledEdit errorCode;
        private TabPage tabPage2;
        private CourierGridView courierGridView4;
        private DataGridViewTextBoxColumn Column5;
        private Panel panel3;
        private CourierLabeledEdit INNPokupEdit;
        private CourierLabeledEdit KPPPokupEdit;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column7;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn Column1;
        /// <summary>
        /// Last grid column (index 5); fixForDocVersion removes it for document versions before
        /// 5.02.
        /// </summary>
        private DataGridViewTextBoxColumn kppColumn;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// When plugins are still loading, the constructor returns after setting DocType, so every
        /// control field stays null and no event handler is wired.
        /// </summary>
        public uc10() : base() {
            this.DocType = "UC10SubEdit";
            
            // В процессе загрузки плагинов выходим, чтобы не создавать попусту графические объекты, когда они не нужны - экономим время
            // при автозагрузке плагинов dll при большом кол-ве объектов
            if (GenericPluginsManager.pluginsLoadingInProgress)
                return;

            InitializeComponent();

            // The editor's toolbar is hidden, so grid rows are edited through courierGridControls1
            // and by double-clicking a row.
            toolBar.Visible = false;

            knigaRowTemplate = "1151001-0000100_5.04_Row.xsl";

            // настраиваем шаблоны проверки
            SFDataGridView.CheckPattern = @"*
{date?}
{ref?:Currency}
^(|\d{1,17}(\.\d{2}|))$
{inn?}
{kpp?}";

            // In the check patterns above, each line after the first checks one column in order.
            // The value line accepts an empty cell, or up to 17 digits with an optional part of
            // exactly two decimals: "1234.50" passes, while "1234.5" and "1234.500" fail. The
            // version fix runs from init, once the editor's owner Form1160200 is set.

            this.Text = "Сведения из журнала учета выставленных счетов-фактур";
        }

        /// <summary>
        /// The base setup runs first, then the version fix, which can change the grid's columns and
        /// check pattern.
        /// </summary>
        public override void init(CourierEngine engine) {
            base.init(engine);
            fixForDocVersion();
        }

        private void fixForDocVersion() {
            // If the editor is not hosted by a Form1160200, nothing changes and the full
            // six-column layout stays.
            Form1160200 form = ParentEditForm as Form1160200;
            if (form == null)
                return;

            // For example, "5.01" takes the branch, while "5.02" and "5.04" keep the KPP column.
            string docVer = form.DocVersion;
            // Versions are compared as strings with CompareTo, so ordering follows character order
            // rather than numeric parts.
            if (docVer.CompareTo("5.02") < 0) {

                // kppColumn is the last grid column, so removing it leaves columns 0 to 4 where
                // getCell expects them. The pattern below drops its final line so that it still
                // holds one line per column.
                SFDataGridView.Columns.Remove(kppColumn);
                SFDataGridView.CheckPattern = @"*
{date?}
{ref?:Currency}
^(|\d{1,17}(\.\d{2}|))$
{inn?}";

                // Once this field is disabled, INNPokupEdit_GenerateExternalXml sends an empty
                // KPP, whatever text the field holds.
                KPPPokupEdit.Enabled = false;
            }
        }

        protected override void fixTrebNode(XmlNode node) {
            base.fixTrebNode(node);

            // These amount and difference attributes are removed from every СвПосрДеят node that
            // the base fix leaves in the node.
            List<XmlNode> svPosDeyats = XmlUtil.getSubnodesByTag(node, "СвПосрДеят");
            foreach (XmlNode sp in svPosDeyats) {
                XmlUtil.removeAttr(sp, "РазНДСКСчФУм");
                XmlUtil.removeAttr(sp, "СумНДССчФ");
                XmlUtil.removeAttr(sp, "РазСтКСчФУв");
                XmlUtil.removeAttr(sp, "РазСтКСчФУм");
                XmlUtil.removeAttr(sp, "РазНДСКСчФУв");
            }
        }

        #region Events

        /// <summary>
        /// Appends one СвПосрДеят element under parent for each row and returns that same parent.
        /// Columns 0 to 3 map to the invoice number, date, currency code and total cost attributes.
        /// </summary>
        private XmlNode SFDataGridView_GenerateExternalXml(object sender, XmlNode parent) {
            CourierGridView grid = sender as CourierGridView;
            foreach (DataGridViewRow row in grid.Rows) {
                // Skips the placeholder row for new entries, so it writes no empty node.
                if (row.IsNewRow)
                    continue;

                XmlElement node = (XmlElement)XmlUtil.AppendNode(parent, "СвПосрДеят", null);
                XmlUtil.setAttrValueIfNull(node, "НомСчФОтПрод", getCell(row, 0));
                XmlUtil.setAttrValueIfNull(node, "ДатаСчФОтПрод", getCell(row, 1));
                XmlUtil.setAttrValueIfNull(node, "ОКВ", getCell(row, 2));
                XmlUtil.setAttrValueIfNull(node, "СтоимТовСчФВс", getCell(row, 3));

                string inn = getCell(row, 4);
                string kpp = getCell(row, 5);
                // A row without a seller INN still writes its СвПосрДеят with the invoice
                // attributes, but gets no СвПрод child.
                if (string.IsNullOrEmpty(inn))
                    continue;

                XmlElement svProdElem = (XmlElement)XmlUtil.AppendNode(node, "СвПрод", null);

                // The seller INN and KPP go to the base helper, which fills the new СвПрод
                // element.
                fillOrgSvedINNKPPNode(svProdElem, inn, kpp);
            }

            return parent;
        }

        /// <summary>
        /// A double-click on a row runs the same edit action as the grid controls' edit button and
        /// passes no event args.
        /// </summary>
        private void SFDataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e) {
            (sender as CourierGridView).GridControls.EditBtn_Click(sender, null);
        }

        /// <summary>
        /// Builds the СвПокуп node from the buyer INN and, only while the KPP field is enabled, its
        /// KPP.
        /// </summary>
        private XmlNode INNPokupEdit_GenerateExternalXml(object sender, XmlNode parent) {
            ICourierVisualComponent comp = sender as ICourierVisualComponent; // 0290_Sved_ИННПокуп
            
            return fillOrgSvedNode(parent
                , INNPokupEdit.ExternalXMLField // СвПокуп
                , INNPokupEdit.getValue() // ИННЮЛ
                , KPPPokupEdit.Enabled ? KPPPokupEdit.getValue() : ""); // КПП
        }

        /// <summary>
        /// For example, INN "123456789012" with KPP "123456789" fails with the message, while a
        /// 10-digit INN with the same KPP passes this check.
        /// </summary>
        private bool KPPPokupEdit_CustomCheck(object sender, out string errorMessage) {
            errorMessage = "";
            // A 12-digit INN cannot have a KPP, so any non-empty KPP with it fails the check. INNs
            // of other lengths are not checked here.
            if (INNPokupEdit.getValue().Length == 12 && KPPPokupEdit.getValue() != "") // 0290_Kod_КППЮЛ
                errorMessage = "Для данного ИНН не должен указываться КПП";
            return errorMessage == "";
        }

        /// <summary>
        /// Columns 4 and 5 are the seller INN and KPP. This check reads column 5 even when the KPP
        /// column has been removed.
        /// </summary>
        private bool SFDataGridView_CustomCheck(object sender, out string errorMessage) {
            errorMessage = "";

            // User row adding is off for this grid, so the loop covers only rows added through the
            // grid controls.
            foreach (DataGridViewRow row in SFDataGridView.Rows) {
                string inn = getCell(row, 4) ; // ИННПрод
                string kpp = getCell(row, 5) ; // КПППрод
                // Errors build up for every row, so the message can list several rows, numbered
                // from 1 as the user sees them.
                if (inn.Length == 12 && kpp != "") // 0290_Kod_КППЮЛ
                    errorMessage += "В строке " + (row.Index + 1) + " пара ИННФЛ " + inn + " КПП " + kpp + " некорректна (КПП может быть только при ИННЮЛ)\r\n";
            }

            return errorMessage == "";
        }

        #endregion

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column order in the AddRange call for SFDataGridView sets indexes 0 to 5, which getCell
        /// relies on. The grid's XML, custom-check and double-click handlers are attached here, so
        /// they exist only when the constructor reaches this call.
        /// </summary>
        private void InitializeComponent() {
            this.courierGridControls1 = new Courier.NET.VisualComponents.CourierGridControls();
            this.SFDataGridView = new Courier.NET.VisualComponents.CourierGridView();
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.KPPPokupEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.INNPokupEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.courierGroupBox4 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierGridView3 = new Courier.NET.VisualComponents.CourierGridView();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.errorCode = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.courierGridView4 = new Courier.NET.VisualComponents.CourierGridView();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.kppColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CorrectionPanel.SuspendLayout();
            this.CorrStrPanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SFDataGridView)).BeginInit();
            this.courierGroupBox1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.courierGroupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.courierGridView3)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.courierGridView4)).BeginInit();
            this.SuspendLayout();
            // 
            // CorrectionPanel
            // 
            this.CorrectionPanel.Controls.Add(this.courierGroupBox1);
            this.CorrectionPanel.ExternalXMLField = "ЖУчВСтр";
            this.CorrectionPanel.Size = new System.Drawing.Size(1075, 357);
            this.CorrectionPanel.Controls.SetChildIndex(this.CorrStrPanel, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.courierGroupBox1, 0);
            // 
            // CorrStrPanel
            // 
            this.CorrStrPanel.Size = new System.Drawing.Size(1069, 48);
            // 
            // mainPanel
            // 
            this.mainPanel.Location = new System.Drawing.Point(0, 62);
            this.mainPanel.Size = new System.Drawing.Size(1075, 580);
            // 
            // BrowserTabControl
            // 
            this.BrowserTabControl.Size = new System.Drawing.Size(1075, 183);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Panel1MinSize = 300;
            this.splitContainer1.Size = new System.Drawing.Size(1075, 544);
            this.splitContainer1.SplitterDistance = 357;
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(0, 642);
            this.panel1.Size = new System.Drawing.Size(1075, 47);
            // 
            // F12HintLabel
            // 
            this.F12HintLabel.ForeColor = System.Drawing.Color.FloralWhite;
            // 
            // courierGridControls1
            // 
            this.courierGridControls1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.courierGridControls1.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierGridControls1.GridView = this.SFDataGridView;
            this.courierGridControls1.Location = new System.Drawing.Point(3, 57);
            this.courierGridControls1.Name = "courierGridControls1";
            this.courierGridControls1.Size = new System.Drawing.Size(1063, 37);
            this.courierGridControls1.SubEditForm = "";
            this.courierGridControls1.TabIndex = 16;
            // 
            // SFDataGridView
            // 
            this.SFDataGridView.AllowUserToAddRows = false;
            this.SFDataGridView.AllowUserToDeleteRows = false;
            this.SFDataGridView.CheckPattern = null;
            this.SFDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SFDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column2,
            this.Column3,
            this.Column7,
            this.Column6,
            this.Column1,
            this.kppColumn});
            this.SFDataGridView.Description = null;
            this.SFDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SFDataGridView.DontCheckEmpty = false;
            this.SFDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.SFDataGridView.ExternalColumnAttrs = null;
            this.SFDataGridView.ExternalXMLField = null;
            this.SFDataGridView.ExternalXMLWriteEmpty = false;
            this.SFDataGridView.form = null;
            this.SFDataGridView.GridControls = this.courierGridControls1;
            this.SFDataGridView.IsDocHeader = false;
            this.SFDataGridView.Location = new System.Drawing.Point(3, 94);
            this.SFDataGridView.MultiSelect = false;
            this.SFDataGridView.Name = "SFDataGridView";
            this.SFDataGridView.RefCategory = "";
            this.SFDataGridView.RefColumns = "";
            this.SFDataGridView.Required = false;
            this.SFDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.SFDataGridView.ShowCellErrors = false;
            this.SFDataGridView.ShowRowErrors = false;
            this.SFDataGridView.Size = new System.Drawing.Size(1063, 193);
            this.SFDataGridView.TabIndex = 17;
            this.SFDataGridView.ToolTipText = null;
            this.SFDataGridView.TotalNumField = null;
            this.SFDataGridView.TrimTextValue = false;
            this.SFDataGridView.XmlTagName = "SFDataGridView";
            this.SFDataGridView.GenerateExternalXml += new Courier.NET.VisualComponents.CourierGridView.GenerateXMLEventHandler(this.SFDataGridView_GenerateExternalXml);
            this.SFDataGridView.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.SFDataGridView_CustomCheck);
            this.SFDataGridView.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.SFDataGridView_CellMouseDoubleClick);
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.SFDataGridView);
            this.courierGroupBox1.Controls.Add(this.courierGridControls1);
            this.courierGroupBox1.Controls.Add(this.panel3);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "";
            this.courierGroupBox1.Location = new System.Drawing.Point(3, 64);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(1069, 290);
            this.courierGroupBox1.TabIndex = 18;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Журнал учета выставленных СФ";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.KPPPokupEdit);
            this.panel3.Controls.Add(this.INNPokupEdit);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(3, 16);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1063, 41);
            this.panel3.TabIndex = 21;
            // 
            // KPPPokupEdit
            // 
            this.KPPPokupEdit.CheckPattern = "{$kpp}";
            this.KPPPokupEdit.Description = null;
            this.KPPPokupEdit.DontCheckEmpty = false;
            this.KPPPokupEdit.ExternalXMLField = "";
            this.KPPPokupEdit.ExternalXMLWriteEmpty = false;
            this.KPPPokupEdit.form = null;
            this.KPPPokupEdit.IsDocHeader = false;
            this.KPPPokupEdit.IsExternalXMLAttr = true;
            this.KPPPokupEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.KPPPokupEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.KPPPokupEdit.LabelText = "КПП Покупателя";
            this.KPPPokupEdit.Location = new System.Drawing.Point(243, 8);
            this.KPPPokupEdit.MaxTextLength = 9;
            this.KPPPokupEdit.Name = "KPPPokupEdit";
            this.KPPPokupEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.KPPPokupEdit.ReadOnly = false;
            this.KPPPokupEdit.Required = false;
            this.KPPPokupEdit.Size = new System.Drawing.Size(229, 27);
            this.KPPPokupEdit.TabIndex = 2;
            this.KPPPokupEdit.ToolTipText = null;
            this.KPPPokupEdit.TrimTextValue = false;
            this.KPPPokupEdit.XmlTagName = "КПППокуп";
            this.KPPPokupEdit.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.KPPPokupEdit_CustomCheck);
            // 
            // INNPokupEdit
            // 
            this.INNPokupEdit.CheckPattern = "{$inn}";
            this.INNPokupEdit.Description = null;
            this.INNPokupEdit.DontCheckEmpty = false;
            this.INNPokupEdit.ExternalXMLField = "СвПокуп";
            this.INNPokupEdit.ExternalXMLWriteEmpty = false;
            this.INNPokupEdit.form = null;
            this.INNPokupEdit.IsDocHeader = false;
            this.INNPokupEdit.IsExternalXMLAttr = true;
            this.INNPokupEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.INNPokupEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.INNPokupEdit.LabelText = "ИНН Покупателя";
            this.INNPokupEdit.Location = new System.Drawing.Point(8, 8);
            this.INNPokupEdit.MaxTextLength = 32767;
            this.INNPokupEdit.Name = "INNPokupEdit";
            this.INNPokupEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.INNPokupEdit.ReadOnly = false;
            this.INNPokupEdit.Required = false;
            this.INNPokupEdit.Size = new System.Drawing.Size(229, 27);
            this.INNPokupEdit.TabIndex = 1;
            this.INNPokupEdit.ToolTipText = null;
            this.INNPokupEdit.TrimTextValue = false;
            this.INNPokupEdit.XmlTagName = "ИННПокуп";
            this.INNPokupEdit.GenerateExternalXml += new Courier.NET.VisualComponents.CourierLabeledEdit.GenerateXMLEventHandler(this.INNPokupEdit_GenerateExternalXml);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.courierGroupBox4);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(555, 141);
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
            this.courierGroupBox4.Size = new System.Drawing.Size(549, 135);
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
            this.courierGridView3.Size = new System.Drawing.Size(543, 91);
            this.courierGridView3.TabIndex = 0;
            this.courierGridView3.ToolTipText = null;
            this.courierGridView3.TotalNumField = null;
            this.courierGridView3.TrimTextValue = false;
            this.courierGridView3.XmlTagName = "courierGridView3_";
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
            this.errorCode.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.errorCode.ReadOnly = false;
            this.errorCode.Required = false;
            this.errorCode.Size = new System.Drawing.Size(543, 25);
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
            this.tabPage2.Size = new System.Drawing.Size(547, 141);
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
            this.courierGridView4.Size = new System.Drawing.Size(541, 135);
            this.courierGridView4.TabIndex = 19;
            this.courierGridView4.ToolTipText = null;
            this.courierGridView4.TotalNumField = null;
            this.courierGridView4.TrimTextValue = false;
            this.courierGridView4.XmlTagName = "courierGridView4_";
            // 
            // Column5
            // 
            this.Column5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column5.HeaderText = "Код";
            this.Column5.Name = "Column5";
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "Номер СФ";
            this.Column2.Name = "Column2";
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column3.HeaderText = "Дата СФ";
            this.Column3.Name = "Column3";
            // 
            // Column7
            // 
            this.Column7.HeaderText = "Код валюты";
            this.Column7.Name = "Column7";
            // 
            // Column6
            // 
            this.Column6.HeaderText = "Стоимость";
            this.Column6.MaxInputLength = 20;
            this.Column6.Name = "Column6";
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.HeaderText = "ИНН Прод";
            this.Column1.MaxInputLength = 12;
            this.Column1.Name = "Column1";
            // 
            // kppColumn
            // 
            this.kppColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.kppColumn.HeaderText = "КПП Прод";
            this.kppColumn.MaxInputLength = 9;
            this.kppColumn.Name = "kppColumn";
            // 
            // uc10
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1075, 689);
            this.Name = "uc10";
            this.Text = "Сведения о посреднической деятельности Раздел 10";
            this.CorrectionPanel.ResumeLayout(false);
            this.CorrStrPanel.ResumeLayout(false);
            this.CorrStrPanel.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SFDataGridView)).EndInit();
            this.courierGroupBox1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.courierGroupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.courierGridView3)).EndInit();
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.courierGridView4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
