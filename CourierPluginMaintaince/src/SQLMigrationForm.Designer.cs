namespace CourierPluginMaintaince
{
    partial class SQLMigrationForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLMigrationForm));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.connStringBox = new System.Windows.Forms.TextBox();
            this.pb1 = new System.Windows.Forms.ProgressBar();
            this.startBtn = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.logBox = new System.Windows.Forms.TextBox();
            this.FAQLabel = new System.Windows.Forms.LinkLabel();
            this.PasswordBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbLogin = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.CreateDBBox = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.DBNameEdit = new System.Windows.Forms.TextBox();
            this.SkipIntegrityCheckBox = new System.Windows.Forms.CheckBox();
            this.WarnForErrorsCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.LemonChiffon;
            this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(0, 415);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(575, 43);
            this.label1.TabIndex = 0;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(239, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Строка соединения с MSSQL (без имени БД!)";
            // 
            // connStringBox
            // 
            this.connStringBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.connStringBox.Location = new System.Drawing.Point(3, 24);
            this.connStringBox.Name = "connStringBox";
            this.connStringBox.Size = new System.Drawing.Size(257, 20);
            this.connStringBox.TabIndex = 2;
            this.connStringBox.Text = "Data Source=localhost\\sqlexpress;";
            // 
            // pb1
            // 
            this.pb1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pb1.Location = new System.Drawing.Point(3, 131);
            this.pb1.Name = "pb1";
            this.pb1.Size = new System.Drawing.Size(459, 23);
            this.pb1.TabIndex = 3;
            // 
            // startBtn
            // 
            this.startBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.startBtn.Location = new System.Drawing.Point(468, 131);
            this.startBtn.Name = "startBtn";
            this.startBtn.Size = new System.Drawing.Size(95, 23);
            this.startBtn.TabIndex = 4;
            this.startBtn.Text = "Запуск";
            this.startBtn.UseVisualStyleBackColor = true;
            this.startBtn.Click += new System.EventHandler(this.button1_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.logBox);
            this.groupBox1.Controls.Add(this.FAQLabel);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 160);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(575, 255);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Лог исполнения";
            // 
            // logBox
            // 
            this.logBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logBox.Location = new System.Drawing.Point(3, 16);
            this.logBox.Multiline = true;
            this.logBox.Name = "logBox";
            this.logBox.ReadOnly = true;
            this.logBox.Size = new System.Drawing.Size(569, 218);
            this.logBox.TabIndex = 0;
            // 
            // FAQLabel
            // 
            this.FAQLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.FAQLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FAQLabel.Location = new System.Drawing.Point(3, 234);
            this.FAQLabel.Name = "FAQLabel";
            this.FAQLabel.Size = new System.Drawing.Size(569, 18);
            this.FAQLabel.TabIndex = 1;
            this.FAQLabel.TabStop = true;
            this.FAQLabel.Text = "Краткая инструкция по миграции БД на MSSQL Server";
            this.FAQLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.FAQLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.FAQLabel_LinkClicked);
            // 
            // PasswordBox
            // 
            this.PasswordBox.Location = new System.Drawing.Point(468, 24);
            this.PasswordBox.Name = "PasswordBox";
            this.PasswordBox.PasswordChar = '*';
            this.PasswordBox.Size = new System.Drawing.Size(95, 20);
            this.PasswordBox.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(465, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Пароль:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(364, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Логин:";
            // 
            // tbLogin
            // 
            this.tbLogin.Location = new System.Drawing.Point(367, 24);
            this.tbLogin.Name = "tbLogin";
            this.tbLogin.Size = new System.Drawing.Size(95, 20);
            this.tbLogin.TabIndex = 8;
            this.tbLogin.Text = "sa";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.WarnForErrorsCheckBox);
            this.panel1.Controls.Add(this.SkipIntegrityCheckBox);
            this.panel1.Controls.Add(this.CreateDBBox);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.DBNameEdit);
            this.panel1.Controls.Add(this.pb1);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.tbLogin);
            this.panel1.Controls.Add(this.connStringBox);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.startBtn);
            this.panel1.Controls.Add(this.PasswordBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(575, 160);
            this.panel1.TabIndex = 10;
            // 
            // CreateDBBox
            // 
            this.CreateDBBox.AutoSize = true;
            this.CreateDBBox.Location = new System.Drawing.Point(12, 47);
            this.CreateDBBox.Name = "CreateDBBox";
            this.CreateDBBox.Size = new System.Drawing.Size(346, 17);
            this.CreateDBBox.TabIndex = 12;
            this.CreateDBBox.Text = "Создать БД на сервере и инициализировать структуру данных";
            this.CreateDBBox.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(263, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(51, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "Имя БД:";
            // 
            // DBNameEdit
            // 
            this.DBNameEdit.Location = new System.Drawing.Point(266, 24);
            this.DBNameEdit.Name = "DBNameEdit";
            this.DBNameEdit.Size = new System.Drawing.Size(95, 20);
            this.DBNameEdit.TabIndex = 10;
            this.DBNameEdit.Text = "Courier6";
            // 
            // SkipIntegrityCheckBox
            // 
            this.SkipIntegrityCheckBox.AutoSize = true;
            this.SkipIntegrityCheckBox.Location = new System.Drawing.Point(12, 70);
            this.SkipIntegrityCheckBox.Name = "SkipIntegrityCheckBox";
            this.SkipIntegrityCheckBox.Size = new System.Drawing.Size(269, 17);
            this.SkipIntegrityCheckBox.TabIndex = 13;
            this.SkipIntegrityCheckBox.Text = "Пропустить проверку целостности БД и связей";
            this.SkipIntegrityCheckBox.UseVisualStyleBackColor = true;
            // 
            // WarnForErrorsCheckBox
            // 
            this.WarnForErrorsCheckBox.AutoSize = true;
            this.WarnForErrorsCheckBox.Location = new System.Drawing.Point(12, 93);
            this.WarnForErrorsCheckBox.Name = "WarnForErrorsCheckBox";
            this.WarnForErrorsCheckBox.Size = new System.Drawing.Size(386, 17);
            this.WarnForErrorsCheckBox.TabIndex = 14;
            this.WarnForErrorsCheckBox.Text = "Предлагать игнорировать некритичные ошибки файлового хранилища";
            this.WarnForErrorsCheckBox.UseVisualStyleBackColor = true;
            // 
            // SQLMigrationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(575, 458);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.Name = "SQLMigrationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Утилита миграции на MSSQL";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox connStringBox;
        private System.Windows.Forms.ProgressBar pb1;
        private System.Windows.Forms.Button startBtn;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox logBox;
        private System.Windows.Forms.TextBox PasswordBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbLogin;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox DBNameEdit;
        private System.Windows.Forms.CheckBox CreateDBBox;
        private System.Windows.Forms.LinkLabel FAQLabel;
        private System.Windows.Forms.CheckBox WarnForErrorsCheckBox;
        private System.Windows.Forms.CheckBox SkipIntegrityCheckBox;
    }
}
