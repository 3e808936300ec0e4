namespace CourierPluginCustomForms.autoscript.FZ229
{
    partial class OpisAutoImportForm
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.SelectFolderBtn = new System.Windows.Forms.Button();
            this.ImportOpisCheckbox = new System.Windows.Forms.CheckBox();
            this.SplitOpisCheckbox = new System.Windows.Forms.CheckBox();
            this.ImportDirEdit = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.LogGroupBox = new System.Windows.Forms.GroupBox();
            this.LogBox = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.PorNomDocEdit = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.KodDocEdit = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.signerComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.KPPEdit = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.LogGroupBox.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // CancelBtn
            // 
            this.CancelBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
            this.CancelBtn.Text = "Закрыть";
            this.CancelBtn.UseCompatibleTextRendering = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // OKBtn
            // 
            this.OKBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
            this.OKBtn.Text = "Старт";
            this.OKBtn.UseCompatibleTextRendering = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.SelectFolderBtn);
            this.groupBox1.Controls.Add(this.ImportOpisCheckbox);
            this.groupBox1.Controls.Add(this.SplitOpisCheckbox);
            this.groupBox1.Controls.Add(this.ImportDirEdit);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(653, 71);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Источник импорта";
            // 
            // SelectFolderBtn
            // 
            this.SelectFolderBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SelectFolderBtn.Location = new System.Drawing.Point(566, 17);
            this.SelectFolderBtn.Name = "SelectFolderBtn";
            this.SelectFolderBtn.Size = new System.Drawing.Size(75, 23);
            this.SelectFolderBtn.TabIndex = 4;
            this.SelectFolderBtn.Text = "Выбрать";
            this.SelectFolderBtn.UseVisualStyleBackColor = true;
            this.SelectFolderBtn.Click += new System.EventHandler(this.SelectFolderBtn_Click);
            // 
            // ImportOpisCheckbox
            // 
            this.ImportOpisCheckbox.AutoSize = true;
            this.ImportOpisCheckbox.Checked = true;
            this.ImportOpisCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ImportOpisCheckbox.Location = new System.Drawing.Point(311, 48);
            this.ImportOpisCheckbox.Name = "ImportOpisCheckbox";
            this.ImportOpisCheckbox.Size = new System.Drawing.Size(257, 17);
            this.ImportOpisCheckbox.TabIndex = 3;
            this.ImportOpisCheckbox.Text = "Импортировать подготовленные контейнеры";
            this.ImportOpisCheckbox.UseVisualStyleBackColor = true;
            // 
            // SplitOpisCheckbox
            // 
            this.SplitOpisCheckbox.AutoSize = true;
            this.SplitOpisCheckbox.Checked = true;
            this.SplitOpisCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.SplitOpisCheckbox.Location = new System.Drawing.Point(15, 48);
            this.SplitOpisCheckbox.Name = "SplitOpisCheckbox";
            this.SplitOpisCheckbox.Size = new System.Drawing.Size(208, 17);
            this.SplitOpisCheckbox.TabIndex = 2;
            this.SplitOpisCheckbox.Text = "Разбить на контейнеры по размеру";
            this.SplitOpisCheckbox.UseVisualStyleBackColor = true;
            // 
            // ImportDirEdit
            // 
            this.ImportDirEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.ImportDirEdit.Location = new System.Drawing.Point(106, 19);
            this.ImportDirEdit.Name = "ImportDirEdit";
            this.ImportDirEdit.ReadOnly = true;
            this.ImportDirEdit.Size = new System.Drawing.Size(454, 20);
            this.ImportDirEdit.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(94, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Каталог импорта";
            // 
            // LogGroupBox
            // 
            this.LogGroupBox.Controls.Add(this.LogBox);
            this.LogGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LogGroupBox.Location = new System.Drawing.Point(0, 186);
            this.LogGroupBox.Name = "LogGroupBox";
            this.LogGroupBox.Size = new System.Drawing.Size(653, 186);
            this.LogGroupBox.TabIndex = 4;
            this.LogGroupBox.TabStop = false;
            this.LogGroupBox.Text = "Лог обработки";
            // 
            // LogBox
            // 
            this.LogBox.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.LogBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LogBox.FullRowSelect = true;
            this.LogBox.HideSelection = false;
            this.LogBox.Location = new System.Drawing.Point(3, 16);
            this.LogBox.Name = "LogBox";
            this.LogBox.Size = new System.Drawing.Size(647, 167);
            this.LogBox.TabIndex = 0;
            this.LogBox.UseCompatibleStateImageBehavior = false;
            this.LogBox.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Сообщение";
            this.columnHeader1.Width = 639;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.PorNomDocEdit);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.KodDocEdit);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.signerComboBox);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.KPPEdit);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point(0, 71);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(653, 115);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Параметры описей";
            // 
            // PorNomDocEdit
            // 
            this.PorNomDocEdit.Location = new System.Drawing.Point(311, 19);
            this.PorNomDocEdit.MaxLength = 9;
            this.PorNomDocEdit.Name = "PorNomDocEdit";
            this.PorNomDocEdit.Size = new System.Drawing.Size(100, 20);
            this.PorNomDocEdit.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(207, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(98, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Номер документа";
            // 
            // KodDocEdit
            // 
            this.KodDocEdit.Location = new System.Drawing.Point(101, 19);
            this.KodDocEdit.MaxLength = 9;
            this.KodDocEdit.Name = "KodDocEdit";
            this.KodDocEdit.Size = new System.Drawing.Size(100, 20);
            this.KodDocEdit.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(83, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Код документа";
            // 
            // signerComboBox
            // 
            this.signerComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.signerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.signerComboBox.FormattingEnabled = true;
            this.signerComboBox.Location = new System.Drawing.Point(311, 45);
            this.signerComboBox.Name = "signerComboBox";
            this.signerComboBox.Size = new System.Drawing.Size(330, 21);
            this.signerComboBox.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(243, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(62, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Подписант";
            // 
            // KPPEdit
            // 
            this.KPPEdit.Location = new System.Drawing.Point(101, 45);
            this.KPPEdit.MaxLength = 9;
            this.KPPEdit.Name = "KPPEdit";
            this.KPPEdit.Size = new System.Drawing.Size(100, 20);
            this.KPPEdit.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(65, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(30, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "КПП";
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Moccasin;
            this.label6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label6.Location = new System.Drawing.Point(3, 81);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(647, 31);
            this.label6.TabIndex = 8;
            this.label6.Text = "Поля Код документа и Номер документа используются на стадии разбиения описи на ко" +
    "нтейнеры, остальные поля - на стадии импорта";
            // 
            // OpisAutoImportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(653, 418);
            this.Controls.Add(this.LogGroupBox);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "OpisAutoImportForm";
            this.Text = "Автоматический импорт описей НФД";
            this.Load += new System.EventHandler(this.OpisAutoImportForm_Load);
            this.Shown += new System.EventHandler(this.OpisAutoImportForm_Shown);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.LogGroupBox, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.LogGroupBox.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox ImportDirEdit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox LogGroupBox;
        private System.Windows.Forms.ListView LogBox;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox ImportOpisCheckbox;
        private System.Windows.Forms.CheckBox SplitOpisCheckbox;
        private System.Windows.Forms.ComboBox signerComboBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox KPPEdit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button SelectFolderBtn;
        private System.Windows.Forms.TextBox KodDocEdit;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox PorNomDocEdit;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
    }
}
