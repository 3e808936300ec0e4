namespace CourierPluginSverka.plugins {
    partial class GenerateSverkaInvitationForm {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.innheader = new System.Windows.Forms.ColumnHeader();
            this.kppheader = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.FilterPanel = new System.Windows.Forms.GroupBox();
            this.NDSEdit = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.SumEdit = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.DealsEdit = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.FilterByCodesBox = new System.Windows.Forms.CheckBox();
            this.RefreshButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.PeriodBox = new System.Windows.Forms.ComboBox();
            this.AddVypiskaCheckbox = new System.Windows.Forms.CheckBox();
            this.CodesList = new System.Windows.Forms.CheckedListBox();
            this.nameHeader = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.найтиИнформациюОКонтрагентеОнлайнToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.выделитьВсехКонтрагентовToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.снятьВыделениеСоВсехКонтрагентовToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.TotalLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.invPanel = new System.Windows.Forms.GroupBox();
            this.invList = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.AddVypBox = new System.Windows.Forms.GroupBox();
            this.UpdateCAInfoCheckbox = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.searchPanel.SuspendLayout();
            this.sbpanel.SuspendLayout();
            this.FilterPanel.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.invPanel.SuspendLayout();
            this.AddVypBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // list
            // 
            this.list.CheckBoxes = true;
            this.list.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.innheader,
            this.kppheader,
            this.nameHeader,
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.list.ContextMenuStrip = this.contextMenuStrip1;
            this.list.Dock = System.Windows.Forms.DockStyle.None;
            this.list.HideSelection = false;
            this.list.Location = new System.Drawing.Point(6, 274);
            this.list.Size = new System.Drawing.Size(520, 102);
            this.list.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.list_ItemChecked);
            this.list.SelectedIndexChanged += new System.EventHandler(this.list_SelectedIndexChanged);
            // 
            // cancelButton
            // 
            this.cancelButton.ForeColor = System.Drawing.Color.FromArgb(0, 0, 1);
            this.cancelButton.UseCompatibleTextRendering = true;
            // 
            // okButton
            // 
            this.okButton.ForeColor = System.Drawing.Color.FromArgb(0, 0, 1);
            this.okButton.UseCompatibleTextRendering = true;
            // 
            // DeselectAllBtn
            // 
            this.DeselectAllBtn.ForeColor = System.Drawing.Color.FromArgb(0, 0, 1);
            this.DeselectAllBtn.UseCompatibleTextRendering = true;
            this.DeselectAllBtn.Click += new System.EventHandler(this.DeselectAllBtn_Click);
            // 
            // SelectAllBtn
            // 
            this.SelectAllBtn.ForeColor = System.Drawing.Color.FromArgb(0, 0, 1);
            this.SelectAllBtn.UseCompatibleTextRendering = true;
            this.SelectAllBtn.Click += new System.EventHandler(this.SelectAllBtn_Click);
            // 
            // viewButton
            // 
            this.viewButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.viewButton.ForeColor = System.Drawing.Color.FromArgb(0, 0, 1);
            this.viewButton.UseCompatibleTextRendering = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(0, 562);
            this.panel1.Size = new System.Drawing.Size(1123, 43);
            // 
            // searchPanel
            // 
            this.searchPanel.Size = new System.Drawing.Size(1123, 35);
            // 
            // searchTextBox
            // 
            this.searchTextBox.Location = new System.Drawing.Point(123, 9);
            this.searchTextBox.Size = new System.Drawing.Size(669, 20);
            // 
            // linkLabel2
            // 
            this.linkLabel2.Location = new System.Drawing.Point(35, 9);
            // 
            // linkLabel1
            // 
            this.linkLabel1.Location = new System.Drawing.Point(10, 9);
            // 
            // sbpanel
            // 
            this.sbpanel.Location = new System.Drawing.Point(1051, 0);
            this.sbpanel.Size = new System.Drawing.Size(72, 35);
            // 
            // SearchLabel
            // 
            this.SearchLabel.Size = new System.Drawing.Size(114, 13);
            this.SearchLabel.Text = "Поиск контрагентов:";
            // 
            // innheader
            // 
            this.innheader.Text = "ИНН";
            this.innheader.Width = 100;
            // 
            // kppheader
            // 
            this.kppheader.Text = "КПП";
            this.kppheader.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.kppheader.Width = 108;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Сделок";
            this.columnHeader1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader1.Width = 55;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Начало";
            this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader2.Width = 82;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Конец";
            this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader3.Width = 75;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Сумма";
            this.columnHeader4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader4.Width = 85;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "НДС";
            this.columnHeader5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader5.Width = 93;
            // 
            // FilterPanel
            // 
            this.FilterPanel.Controls.Add(this.button1);
            this.FilterPanel.Controls.Add(this.NDSEdit);
            this.FilterPanel.Controls.Add(this.label6);
            this.FilterPanel.Controls.Add(this.SumEdit);
            this.FilterPanel.Controls.Add(this.label5);
            this.FilterPanel.Controls.Add(this.DealsEdit);
            this.FilterPanel.Controls.Add(this.label4);
            this.FilterPanel.Controls.Add(this.FilterByCodesBox);
            this.FilterPanel.Controls.Add(this.RefreshButton);
            this.FilterPanel.Controls.Add(this.label2);
            this.FilterPanel.Controls.Add(this.PeriodBox);
            this.FilterPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.FilterPanel.Location = new System.Drawing.Point(0, 81);
            this.FilterPanel.Name = "FilterPanel";
            this.FilterPanel.Size = new System.Drawing.Size(1123, 73);
            this.FilterPanel.TabIndex = 7;
            this.FilterPanel.TabStop = false;
            // 
            // NDSEdit
            // 
            this.NDSEdit.Location = new System.Drawing.Point(668, 20);
            this.NDSEdit.Name = "NDSEdit";
            this.NDSEdit.Size = new System.Drawing.Size(55, 20);
            this.NDSEdit.TabIndex = 10;
            this.NDSEdit.Text = "0";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label6.Location = new System.Drawing.Point(614, 23);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(48, 13);
            this.label6.TabIndex = 9;
            this.label6.Text = "НДС>=";
            // 
            // SumEdit
            // 
            this.SumEdit.Location = new System.Drawing.Point(555, 20);
            this.SumEdit.Name = "SumEdit";
            this.SumEdit.Size = new System.Drawing.Size(53, 20);
            this.SumEdit.TabIndex = 8;
            this.SumEdit.Text = "0";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label5.Location = new System.Drawing.Point(489, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(60, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Сумма>=";
            // 
            // DealsEdit
            // 
            this.DealsEdit.Location = new System.Drawing.Point(437, 20);
            this.DealsEdit.Name = "DealsEdit";
            this.DealsEdit.Size = new System.Drawing.Size(46, 20);
            this.DealsEdit.TabIndex = 6;
            this.DealsEdit.Text = "0";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label4.Location = new System.Drawing.Point(367, 24);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Сделок>=";
            // 
            // FilterByCodesBox
            // 
            this.FilterByCodesBox.AutoSize = true;
            this.FilterByCodesBox.Location = new System.Drawing.Point(15, 47);
            this.FilterByCodesBox.Name = "FilterByCodesBox";
            this.FilterByCodesBox.Size = new System.Drawing.Size(127, 17);
            this.FilterByCodesBox.TabIndex = 3;
            this.FilterByCodesBox.Text = "Отбирать по кодам ";
            this.FilterByCodesBox.UseVisualStyleBackColor = true;
            this.FilterByCodesBox.CheckedChanged += new System.EventHandler(this.FilterByCodesBox_CheckedChanged);
            // 
            // RefreshButton
            // 
            this.RefreshButton.Location = new System.Drawing.Point(728, 18);
            this.RefreshButton.Name = "RefreshButton";
            this.RefreshButton.Size = new System.Drawing.Size(131, 23);
            this.RefreshButton.TabIndex = 2;
            this.RefreshButton.Text = "Обновить список";
            this.RefreshButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.RefreshButton.UseVisualStyleBackColor = true;
            this.RefreshButton.Click += new System.EventHandler(this.button1_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(6, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Период:";
            // 
            // PeriodBox
            // 
            this.PeriodBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PeriodBox.FormattingEnabled = true;
            this.PeriodBox.Location = new System.Drawing.Point(63, 19);
            this.PeriodBox.Name = "PeriodBox";
            this.PeriodBox.Size = new System.Drawing.Size(300, 21);
            this.PeriodBox.TabIndex = 0;
            this.PeriodBox.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // AddVypiskaCheckbox
            // 
            this.AddVypiskaCheckbox.AutoSize = true;
            this.AddVypiskaCheckbox.Checked = true;
            this.AddVypiskaCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.AddVypiskaCheckbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.AddVypiskaCheckbox.Location = new System.Drawing.Point(12, 19);
            this.AddVypiskaCheckbox.Name = "AddVypiskaCheckbox";
            this.AddVypiskaCheckbox.Size = new System.Drawing.Size(419, 17);
            this.AddVypiskaCheckbox.TabIndex = 14;
            this.AddVypiskaCheckbox.Text = "Приложить выписки из книги (сократит общий документооборот)";
            this.AddVypiskaCheckbox.UseVisualStyleBackColor = true;
            // 
            // CodesList
            // 
            this.CodesList.CheckOnClick = true;
            this.CodesList.ColumnWidth = 440;
            this.CodesList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CodesList.Enabled = false;
            this.CodesList.FormattingEnabled = true;
            this.CodesList.Location = new System.Drawing.Point(0, 0);
            this.CodesList.Name = "CodesList";
            this.CodesList.Size = new System.Drawing.Size(1123, 120);
            this.CodesList.TabIndex = 4;
            this.CodesList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.CodesList_KeyUp);
            this.CodesList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CodesList_MouseUp);
            // 
            // nameHeader
            // 
            this.nameHeader.Text = "Наименование";
            this.nameHeader.Width = 150;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.найтиИнформациюОКонтрагентеОнлайнToolStripMenuItem,
            this.toolStripMenuItem1,
            this.выделитьВсехКонтрагентовToolStripMenuItem,
            this.снятьВыделениеСоВсехКонтрагентовToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(312, 76);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // найтиИнформациюОКонтрагентеОнлайнToolStripMenuItem
            // 
            this.найтиИнформациюОКонтрагентеОнлайнToolStripMenuItem.Name = "найтиИнформациюОКонтрагентеОнлайнToolStripMenuItem";
            this.найтиИнформациюОКонтрагентеОнлайнToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.найтиИнформациюОКонтрагентеОнлайнToolStripMenuItem.Text = "Найти информацию о контрагенте онлайн";
            this.найтиИнформациюОКонтрагентеОнлайнToolStripMenuItem.Click += new System.EventHandler(this.найтиИнформациюОКонтрагентеОнлайнToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(308, 6);
            // 
            // выделитьВсехКонтрагентовToolStripMenuItem
            // 
            this.выделитьВсехКонтрагентовToolStripMenuItem.Name = "выделитьВсехКонтрагентовToolStripMenuItem";
            this.выделитьВсехКонтрагентовToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.выделитьВсехКонтрагентовToolStripMenuItem.Text = "Выделить всех контрагентов";
            this.выделитьВсехКонтрагентовToolStripMenuItem.Click += new System.EventHandler(this.выделитьВсехКонтрагентовToolStripMenuItem_Click);
            // 
            // снятьВыделениеСоВсехКонтрагентовToolStripMenuItem
            // 
            this.снятьВыделениеСоВсехКонтрагентовToolStripMenuItem.Name = "снятьВыделениеСоВсехКонтрагентовToolStripMenuItem";
            this.снятьВыделениеСоВсехКонтрагентовToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.снятьВыделениеСоВсехКонтрагентовToolStripMenuItem.Text = "Снять выделение со всех контрагентов";
            this.снятьВыделениеСоВсехКонтрагентовToolStripMenuItem.Click += new System.EventHandler(this.снятьВыделениеСоВсехКонтрагентовToolStripMenuItem_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 154);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.CodesList);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            this.splitContainer1.Panel2.Controls.Add(this.invPanel);
            this.splitContainer1.Size = new System.Drawing.Size(1123, 408);
            this.splitContainer1.SplitterDistance = 120;
            this.splitContainer1.TabIndex = 10;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.TotalLabel);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 85);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1123, 45);
            this.panel2.TabIndex = 16;
            // 
            // TotalLabel
            // 
            this.TotalLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.TotalLabel.Location = new System.Drawing.Point(0, 9);
            this.TotalLabel.Name = "TotalLabel";
            this.TotalLabel.Size = new System.Drawing.Size(1123, 13);
            this.TotalLabel.TabIndex = 17;
            this.TotalLabel.Text = "Всего контрагентов: 0 Выбрано: 0";
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.SystemColors.Info;
            this.label3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label3.Location = new System.Drawing.Point(0, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(1123, 23);
            this.label3.TabIndex = 16;
            this.label3.Text = "Серым цветом выделены контрагенты, для которых за указанный период уже созданы приглашения по этой книге";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // invPanel
            // 
            this.invPanel.Controls.Add(this.invList);
            this.invPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.invPanel.Location = new System.Drawing.Point(0, 130);
            this.invPanel.Name = "invPanel";
            this.invPanel.Size = new System.Drawing.Size(1123, 154);
            this.invPanel.TabIndex = 1;
            this.invPanel.TabStop = false;
            this.invPanel.Text = "Созданные приглашения";
            // 
            // invList
            // 
            this.invList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader8,
            this.columnHeader9,
            this.columnHeader10,
            this.columnHeader11,
            this.columnHeader12});
            this.invList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.invList.FullRowSelect = true;
            this.invList.Location = new System.Drawing.Point(3, 16);
            this.invList.Name = "invList";
            this.invList.Size = new System.Drawing.Size(1117, 135);
            this.invList.TabIndex = 0;
            this.invList.UseCompatibleStateImageBehavior = false;
            this.invList.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Дата";
            this.columnHeader6.Width = 96;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Начало";
            this.columnHeader7.Width = 89;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Конец";
            this.columnHeader8.Width = 95;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Коды операций";
            this.columnHeader9.Width = 108;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "Статус";
            this.columnHeader10.Width = 119;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "Имя файла";
            this.columnHeader11.Width = 274;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Имя книги";
            // 
            // AddVypBox
            // 
            this.AddVypBox.Controls.Add(this.UpdateCAInfoCheckbox);
            this.AddVypBox.Controls.Add(this.AddVypiskaCheckbox);
            this.AddVypBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.AddVypBox.Location = new System.Drawing.Point(0, 35);
            this.AddVypBox.Name = "AddVypBox";
            this.AddVypBox.Size = new System.Drawing.Size(1123, 46);
            this.AddVypBox.TabIndex = 12;
            this.AddVypBox.TabStop = false;
            this.AddVypBox.Text = "При формировании приглашений";
            // 
            // UpdateCAInfoCheckbox
            // 
            this.UpdateCAInfoCheckbox.AutoSize = true;
            this.UpdateCAInfoCheckbox.Checked = true;
            this.UpdateCAInfoCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.UpdateCAInfoCheckbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.UpdateCAInfoCheckbox.Location = new System.Drawing.Point(437, 19);
            this.UpdateCAInfoCheckbox.Name = "UpdateCAInfoCheckbox";
            this.UpdateCAInfoCheckbox.Size = new System.Drawing.Size(322, 17);
            this.UpdateCAInfoCheckbox.TabIndex = 15;
            this.UpdateCAInfoCheckbox.Text = "Обновить информацию о контрагентах с сервера";
            this.UpdateCAInfoCheckbox.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(865, 19);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(252, 23);
            this.button1.TabIndex = 12;
            this.button1.Text = "Запросить имена контрагентов с сервера";
            this.button1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // GenerateSverkaInvitationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1123, 605);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.FilterPanel);
            this.Controls.Add(this.AddVypBox);
            this.MinimumSize = new System.Drawing.Size(895, 400);
            this.Name = "GenerateSverkaInvitationForm";
            this.Text = "Создание приглашений к сверке";
            this.Shown += new System.EventHandler(this.GenerateSverkaInvitationForm_Shown);
            this.Controls.SetChildIndex(this.searchPanel, 0);
            this.Controls.SetChildIndex(this.AddVypBox, 0);
            this.Controls.SetChildIndex(this.FilterPanel, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.splitContainer1, 0);
            this.Controls.SetChildIndex(this.list, 0);
            this.panel1.ResumeLayout(false);
            this.searchPanel.ResumeLayout(false);
            this.searchPanel.PerformLayout();
            this.sbpanel.ResumeLayout(false);
            this.sbpanel.PerformLayout();
            this.FilterPanel.ResumeLayout(false);
            this.FilterPanel.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.invPanel.ResumeLayout(false);
            this.AddVypBox.ResumeLayout(false);
            this.AddVypBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ColumnHeader innheader;
        private System.Windows.Forms.ColumnHeader kppheader;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.GroupBox FilterPanel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox PeriodBox;
        private System.Windows.Forms.Button RefreshButton;
        private System.Windows.Forms.ColumnHeader nameHeader;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem найтиИнформациюОКонтрагентеОнлайнToolStripMenuItem;
        private System.Windows.Forms.CheckedListBox CodesList;
        private System.Windows.Forms.CheckBox FilterByCodesBox;
        private System.Windows.Forms.TextBox NDSEdit;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox SumEdit;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox DealsEdit;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView invList;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.GroupBox invPanel;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        public System.Windows.Forms.CheckBox AddVypiskaCheckbox;
        private System.Windows.Forms.GroupBox AddVypBox;
        public System.Windows.Forms.CheckBox UpdateCAInfoCheckbox;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem выделитьВсехКонтрагентовToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem снятьВыделениеСоВсехКонтрагентовToolStripMenuItem;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label TotalLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button button1;
    }
}
