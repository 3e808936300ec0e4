namespace Courier.NET.GUI {
	partial class ExtChooseFileDlg {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.panel1 = new System.Windows.Forms.Panel();
			this.button1 = new System.Windows.Forms.Button();
			this.highlighterBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.progressBar = new MelveLin.w7.Windows7ProgressBar();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.okBtn = new System.Windows.Forms.Button();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.FileList = new Courier.NET.VisualComponents.ComitaListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label5 = new System.Windows.Forms.Label();
			this.DesktopBtn = new System.Windows.Forms.Button();
			this.MyDocsBtn = new System.Windows.Forms.Button();
			this.homeBtn = new System.Windows.Forms.Button();
			this.backBtn = new System.Windows.Forms.Button();
			this.DirectoryBox = new System.Windows.Forms.ComboBox();
			this.FastNavLinkLabel = new System.Windows.Forms.LinkLabel();
			this.SelectDirBtn = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.showPreviewBox = new System.Windows.Forms.CheckBox();
			this.markAlreadyImported = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.FilterByDateBox = new System.Windows.Forms.ComboBox();
			this.PreviewBox = new System.Windows.Forms.RichTextBox();
			this.previewLabel = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.panel1.Controls.Add(this.button1);
			this.panel1.Controls.Add(this.highlighterBox);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.progressBar);
			this.panel1.Controls.Add(this.cancelBtn);
			this.panel1.Controls.Add(this.okBtn);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 362);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(877, 34);
			this.panel1.TabIndex = 0;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(164, 6);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(66, 23);
			this.button1.TabIndex = 5;
			this.button1.Text = "Выделить";
			this.toolTip2.SetToolTip(this.button1, "Выделение цветом элементов списка по фрагменту текста");
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// highlighterBox
			// 
			this.highlighterBox.Location = new System.Drawing.Point(58, 8);
			this.highlighterBox.Name = "highlighterBox";
			this.highlighterBox.Size = new System.Drawing.Size(100, 20);
			this.highlighterBox.TabIndex = 4;
			this.toolTip2.SetToolTip(this.highlighterBox, "Введите фрагмент текста для поиска по именам файлов и другим данным");
			this.highlighterBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyUp);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Location = new System.Drawing.Point(3, 11);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(49, 13);
			this.label3.TabIndex = 3;
			this.label3.Text = "Маркер:";
			// 
			// progressBar
			// 
			this.progressBar.ContainerControl = this;
			this.progressBar.Location = new System.Drawing.Point(236, 6);
			this.progressBar.Name = "progressBar";
			this.progressBar.ShowInTaskbar = true;
			this.progressBar.Size = new System.Drawing.Size(368, 23);
			this.progressBar.TabIndex = 2;
			// 
			// cancelBtn
			// 
			this.cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelBtn.Location = new System.Drawing.Point(795, 6);
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Size = new System.Drawing.Size(75, 23);
			this.cancelBtn.TabIndex = 1;
			this.cancelBtn.Text = "Отмена";
			this.cancelBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.cancelBtn.UseVisualStyleBackColor = true;
			this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
			// 
			// okBtn
			// 
			this.okBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.okBtn.Location = new System.Drawing.Point(714, 6);
			this.okBtn.Name = "okBtn";
			this.okBtn.Size = new System.Drawing.Size(75, 23);
			this.okBtn.TabIndex = 0;
			this.okBtn.Text = "ОК";
			this.okBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.okBtn.UseVisualStyleBackColor = true;
			this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.FileList);
			this.splitContainer1.Panel1.Controls.Add(this.panel2);
			this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.PreviewBox);
			this.splitContainer1.Panel2.Controls.Add(this.previewLabel);
			this.splitContainer1.Size = new System.Drawing.Size(877, 362);
			this.splitContainer1.SplitterDistance = 604;
			this.splitContainer1.TabIndex = 1;
			// 
			// FileList
			// 
			this.FileList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
			this.FileList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.FileList.EvenBackColor = System.Drawing.Color.Gainsboro;
			this.FileList.FullRowSelect = true;
			this.FileList.HideSelection = false;
			this.FileList.Location = new System.Drawing.Point(0, 70);
			this.FileList.Name = "FileList";
			this.FileList.OddBackColor = System.Drawing.Color.White;
			this.FileList.OwnerDraw = true;
			this.FileList.SelectedItemColor1 = System.Drawing.Color.CornflowerBlue;
			this.FileList.SelectedItemColor2 = System.Drawing.Color.LightBlue;
			this.FileList.ShowItemToolTips = true;
			this.FileList.Size = new System.Drawing.Size(604, 228);
			this.FileList.TabIndex = 0;
			this.FileList.UseCompatibleStateImageBehavior = false;
			this.FileList.View = System.Windows.Forms.View.Details;
			this.FileList.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.FileList_ColumnClick);
			this.FileList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.FileList_ItemCheck);
			this.FileList.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.FileList_ItemChecked);
			this.FileList.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.FileList_ItemSelectionChanged);
			this.FileList.DoubleClick += new System.EventHandler(this.FileList_DoubleClick);
			this.FileList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FileList_KeyUp);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Имя файла";
			this.columnHeader1.Width = 200;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Изменен";
			this.columnHeader2.Width = 100;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Размер";
			this.columnHeader3.Width = 100;
			// 
			// panel2
			// 
			this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.panel2.Controls.Add(this.label5);
			this.panel2.Controls.Add(this.DesktopBtn);
			this.panel2.Controls.Add(this.MyDocsBtn);
			this.panel2.Controls.Add(this.homeBtn);
			this.panel2.Controls.Add(this.backBtn);
			this.panel2.Controls.Add(this.DirectoryBox);
			this.panel2.Controls.Add(this.FastNavLinkLabel);
			this.panel2.Controls.Add(this.SelectDirBtn);
			this.panel2.Controls.Add(this.label2);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(604, 70);
			this.panel2.TabIndex = 1;
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.Moccasin;
			this.label5.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label5.ForeColor = System.Drawing.Color.Blue;
			this.label5.Location = new System.Drawing.Point(0, 57);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(604, 13);
			this.label5.TabIndex = 9;
			this.label5.Text = "Кнопка \"Мой компьютер\" дает быстрый доступ к папкам выгрузки известного ПО подготовки отчетности";
			// 
			// DesktopBtn
			// 
			this.DesktopBtn.Location = new System.Drawing.Point(94, 28);
			this.DesktopBtn.Name = "DesktopBtn";
			this.DesktopBtn.Size = new System.Drawing.Size(23, 23);
			this.DesktopBtn.TabIndex = 8;
			this.toolTip2.SetToolTip(this.DesktopBtn, "Переход на Рабочий Стол");
			this.DesktopBtn.UseVisualStyleBackColor = true;
			this.DesktopBtn.Click += new System.EventHandler(this.DesktopBtn_Click);
			// 
			// MyDocsBtn
			// 
			this.MyDocsBtn.Location = new System.Drawing.Point(65, 28);
			this.MyDocsBtn.Name = "MyDocsBtn";
			this.MyDocsBtn.Size = new System.Drawing.Size(23, 23);
			this.MyDocsBtn.TabIndex = 7;
			this.toolTip2.SetToolTip(this.MyDocsBtn, "Переход в папку \"Мои документы\"");
			this.MyDocsBtn.UseVisualStyleBackColor = true;
			this.MyDocsBtn.Click += new System.EventHandler(this.MyDocsBtn_Click);
			// 
			// homeBtn
			// 
			this.homeBtn.Location = new System.Drawing.Point(12, 7);
			this.homeBtn.Name = "homeBtn";
			this.homeBtn.Size = new System.Drawing.Size(44, 44);
			this.homeBtn.TabIndex = 6;
			this.toolTip2.SetToolTip(this.homeBtn, "Переход в папку \"Мой компьютер\"\r\nСсылки на логические диски, системные папки и каталоги выгрузки известных программ подготовки данных");
			this.homeBtn.UseVisualStyleBackColor = true;
			this.homeBtn.Click += new System.EventHandler(this.homeBtn_Click);
			// 
			// backBtn
			// 
			this.backBtn.Enabled = false;
			this.backBtn.Location = new System.Drawing.Point(123, 28);
			this.backBtn.Name = "backBtn";
			this.backBtn.Size = new System.Drawing.Size(23, 23);
			this.backBtn.TabIndex = 5;
			this.toolTip1.SetToolTip(this.backBtn, "Назад");
			this.backBtn.UseVisualStyleBackColor = true;
			this.backBtn.Click += new System.EventHandler(this.backBtn_Click);
			// 
			// DirectoryBox
			// 
			this.DirectoryBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.DirectoryBox.FormattingEnabled = true;
			this.DirectoryBox.Location = new System.Drawing.Point(200, 30);
			this.DirectoryBox.Name = "DirectoryBox";
			this.DirectoryBox.Size = new System.Drawing.Size(320, 21);
			this.DirectoryBox.TabIndex = 4;
			this.DirectoryBox.SelectionChangeCommitted += new System.EventHandler(this.DirectoryBox_SelectedIndexChanged);
			this.DirectoryBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DirectoryBox_KeyUp);
			// 
			// FastNavLinkLabel
			// 
			this.FastNavLinkLabel.AutoSize = true;
			this.FastNavLinkLabel.BackColor = System.Drawing.Color.Transparent;
			this.FastNavLinkLabel.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
			this.FastNavLinkLabel.Location = new System.Drawing.Point(62, 9);
			this.FastNavLinkLabel.Name = "FastNavLinkLabel";
			this.FastNavLinkLabel.Size = new System.Drawing.Size(12, 13);
			this.FastNavLinkLabel.TabIndex = 3;
			this.FastNavLinkLabel.Text = "\\";
			this.toolTip2.SetToolTip(this.FastNavLinkLabel, "Щелкните по выбранной папке, чтобы вернуться \"вверх\" по дереву каталогов");
			this.FastNavLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.FastNavLinkLabel_LinkClicked);
			// 
			// SelectDirBtn
			// 
			this.SelectDirBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.SelectDirBtn.Location = new System.Drawing.Point(526, 28);
			this.SelectDirBtn.Name = "SelectDirBtn";
			this.SelectDirBtn.Size = new System.Drawing.Size(75, 23);
			this.SelectDirBtn.TabIndex = 2;
			this.SelectDirBtn.Text = "Выбрать";
			this.SelectDirBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.toolTip2.SetToolTip(this.SelectDirBtn, "Перейти в указанную папку. В выпадающем списке - последние папки, из которых импортировались документы.");
			this.SelectDirBtn.UseVisualStyleBackColor = true;
			this.SelectDirBtn.Click += new System.EventHandler(this.SelectDirBtn_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point(152, 33);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(42, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Папка:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.linkLabel1);
			this.groupBox1.Controls.Add(this.showPreviewBox);
			this.groupBox1.Controls.Add(this.markAlreadyImported);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.FilterByDateBox);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.groupBox1.Location = new System.Drawing.Point(0, 298);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(604, 64);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Дополнительные опции";
			// 
			// linkLabel1
			// 
			this.linkLabel1.AutoSize = true;
			this.linkLabel1.BackColor = System.Drawing.Color.Transparent;
			this.linkLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.linkLabel1.Location = new System.Drawing.Point(9, 43);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(444, 13);
			this.linkLabel1.TabIndex = 7;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "Не можете найти файлы для импорта? Воспользуйтесь Online-справкой!";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// showPreviewBox
			// 
			this.showPreviewBox.AutoSize = true;
			this.showPreviewBox.Checked = true;
			this.showPreviewBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.showPreviewBox.Location = new System.Drawing.Point(465, 21);
			this.showPreviewBox.Name = "showPreviewBox";
			this.showPreviewBox.Size = new System.Drawing.Size(101, 17);
			this.showPreviewBox.TabIndex = 3;
			this.showPreviewBox.Text = "Предпросмотр";
			this.toolTip2.SetToolTip(this.showPreviewBox, "Предпросмотр текстового содержимого выбранного файла в правой панели");
			this.showPreviewBox.UseVisualStyleBackColor = true;
			this.showPreviewBox.CheckedChanged += new System.EventHandler(this.showPreviewBox_CheckedChanged);
			// 
			// markAlreadyImported
			// 
			this.markAlreadyImported.AutoSize = true;
			this.markAlreadyImported.Checked = true;
			this.markAlreadyImported.CheckState = System.Windows.Forms.CheckState.Checked;
			this.markAlreadyImported.Location = new System.Drawing.Point(237, 21);
			this.markAlreadyImported.Name = "markAlreadyImported";
			this.markAlreadyImported.Size = new System.Drawing.Size(222, 17);
			this.markAlreadyImported.TabIndex = 2;
			this.markAlreadyImported.Text = "Перечеркивать уже импортированные";
			this.toolTip2.SetToolTip(this.markAlreadyImported, "Данная опция может снизить скорость заполнения списка");
			this.markAlreadyImported.UseVisualStyleBackColor = true;
			this.markAlreadyImported.CheckedChanged += new System.EventHandler(this.FilterByDateBox_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 22);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(107, 13);
			this.label4.TabIndex = 1;
			this.label4.Text = "Пропускать файлы:";
			// 
			// FilterByDateBox
			// 
			this.FilterByDateBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.FilterByDateBox.FormattingEnabled = true;
			this.FilterByDateBox.Items.AddRange(new object[] {
            "Старше месяца",
            "Старше квартала",
            "Не фильтровать"});
			this.FilterByDateBox.Location = new System.Drawing.Point(119, 19);
			this.FilterByDateBox.Name = "FilterByDateBox";
			this.FilterByDateBox.Size = new System.Drawing.Size(112, 21);
			this.FilterByDateBox.TabIndex = 0;
			this.toolTip2.SetToolTip(this.FilterByDateBox, "Фильтр по дате последнего изменения файлов");
			this.FilterByDateBox.SelectedIndexChanged += new System.EventHandler(this.FilterByDateBox_SelectedIndexChanged);
			// 
			// PreviewBox
			// 
			this.PreviewBox.BackColor = System.Drawing.Color.AntiqueWhite;
			this.PreviewBox.DetectUrls = false;
			this.PreviewBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PreviewBox.Location = new System.Drawing.Point(0, 13);
			this.PreviewBox.Name = "PreviewBox";
			this.PreviewBox.ReadOnly = true;
			this.PreviewBox.Size = new System.Drawing.Size(269, 349);
			this.PreviewBox.TabIndex = 2;
			this.PreviewBox.Text = "";
			this.PreviewBox.WordWrap = false;
			// 
			// previewLabel
			// 
			this.previewLabel.AutoSize = true;
			this.previewLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.previewLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.previewLabel.Location = new System.Drawing.Point(0, 0);
			this.previewLabel.Name = "previewLabel";
			this.previewLabel.Size = new System.Drawing.Size(182, 13);
			this.previewLabel.TabIndex = 1;
			this.previewLabel.Text = "Предпросмотр (первые 32кб)";
			// 
			// toolTip1
			// 
			this.toolTip1.ToolTipTitle = "Предыдущие каталоги";
			// 
			// toolTip2
			// 
			this.toolTip2.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTip2.ToolTipTitle = "Подсказка";
			// 
			// ExtChooseFileDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(877, 396);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.panel1);
			this.Name = "ExtChooseFileDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Выберите файл:";
			this.Shown += new System.EventHandler(this.ExtChooseFileDlg_Shown);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.SplitContainer splitContainer1;
		public Courier.NET.VisualComponents.ComitaListView FileList;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.Label previewLabel;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button SelectDirBtn;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.LinkLabel FastNavLinkLabel;
		private System.Windows.Forms.ComboBox DirectoryBox;
		private MelveLin.w7.Windows7ProgressBar progressBar;
		private System.Windows.Forms.Button backBtn;
		private System.Windows.Forms.Button homeBtn;
		private System.Windows.Forms.TextBox highlighterBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox FilterByDateBox;
		private System.Windows.Forms.CheckBox showPreviewBox;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.ToolTip toolTip2;
		private System.Windows.Forms.Button DesktopBtn;
		private System.Windows.Forms.Button MyDocsBtn;
		private System.Windows.Forms.Label label5;
		protected System.Windows.Forms.RichTextBox PreviewBox;
		public System.Windows.Forms.CheckBox markAlreadyImported;
	}
}
