using MelveLin.util;
using System.Windows.Forms;

namespace CourierFileChecker
{
	public partial class CourierDoctorForm
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
		private global::System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.LogoBox = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.MainTabPage = new System.Windows.Forms.TabPage();
			this.MainBrowser = new System.Windows.Forms.WebBrowser();
			this.DiagInfoPage = new System.Windows.Forms.TabPage();
			this.DiagInfoBox = new System.Windows.Forms.WebBrowser();
			this.panel4 = new System.Windows.Forms.Panel();
			this.DiagInfoBtn = new System.Windows.Forms.Button();
			this.FileVersPage = new System.Windows.Forms.TabPage();
			this.fileCheckBox = new System.Windows.Forms.TextBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.CheckListVersLabel = new System.Windows.Forms.Label();
			this.CheckFileBtn = new System.Windows.Forms.Button();
			this.SettingsPage = new System.Windows.Forms.TabPage();
			this.SettingsBox = new System.Windows.Forms.WebBrowser();
			this.label1 = new System.Windows.Forms.Label();
			this.OtherPage = new System.Windows.Forms.TabPage();
			this.SQLDBBrowser = new System.Windows.Forms.WebBrowser();
			this.panel5 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.CloseBtn = new System.Windows.Forms.Button();
			this.buttonStop = new System.Windows.Forms.Button();
			this.ProgressLabel = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			((System.ComponentModel.ISupportInitialize)(this.LogoBox)).BeginInit();
			this.panel1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.MainTabPage.SuspendLayout();
			this.DiagInfoPage.SuspendLayout();
			this.panel4.SuspendLayout();
			this.FileVersPage.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SettingsPage.SuspendLayout();
			this.OtherPage.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// LogoBox
			// 
			this.LogoBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LogoBox.Location = new System.Drawing.Point(0, 0);
			this.LogoBox.Name = "LogoBox";
			this.LogoBox.Size = new System.Drawing.Size(838, 52);
			this.LogoBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.LogoBox.TabIndex = 0;
			this.LogoBox.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.LogoBox);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(838, 52);
			this.panel1.TabIndex = 1;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.MainTabPage);
			this.tabControl1.Controls.Add(this.DiagInfoPage);
			this.tabControl1.Controls.Add(this.FileVersPage);
			this.tabControl1.Controls.Add(this.SettingsPage);
			this.tabControl1.Controls.Add(this.OtherPage);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 52);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(838, 479);
			this.tabControl1.TabIndex = 2;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// MainTabPage
			// 
			this.MainTabPage.Controls.Add(this.MainBrowser);
			this.MainTabPage.Location = new System.Drawing.Point(4, 22);
			this.MainTabPage.Name = "MainTabPage";
			this.MainTabPage.Padding = new System.Windows.Forms.Padding(3);
			this.MainTabPage.Size = new System.Drawing.Size(830, 453);
			this.MainTabPage.TabIndex = 4;
			this.MainTabPage.Text = "Главная";
			this.MainTabPage.UseVisualStyleBackColor = true;
			// 
			// MainBrowser
			// 
			this.MainBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.MainBrowser.IsWebBrowserContextMenuEnabled = false;
			this.MainBrowser.Location = new System.Drawing.Point(3, 3);
			this.MainBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.MainBrowser.Name = "MainBrowser";
			this.MainBrowser.Size = new System.Drawing.Size(824, 447);
			this.MainBrowser.TabIndex = 3;
			this.MainBrowser.WebBrowserShortcutsEnabled = false;
			this.MainBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.MainBrowser_Navigating);
			// 
			// DiagInfoPage
			// 
			this.DiagInfoPage.Controls.Add(this.DiagInfoBox);
			this.DiagInfoPage.Controls.Add(this.panel4);
			this.DiagInfoPage.Location = new System.Drawing.Point(4, 22);
			this.DiagInfoPage.Name = "DiagInfoPage";
			this.DiagInfoPage.Padding = new System.Windows.Forms.Padding(3);
			this.DiagInfoPage.Size = new System.Drawing.Size(830, 453);
			this.DiagInfoPage.TabIndex = 1;
			this.DiagInfoPage.Text = "Информация о системе";
			this.DiagInfoPage.UseVisualStyleBackColor = true;
			// 
			// DiagInfoBox
			// 
			this.DiagInfoBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DiagInfoBox.IsWebBrowserContextMenuEnabled = false;
			this.DiagInfoBox.Location = new System.Drawing.Point(3, 35);
			this.DiagInfoBox.MinimumSize = new System.Drawing.Size(20, 20);
			this.DiagInfoBox.Name = "DiagInfoBox";
			this.DiagInfoBox.Size = new System.Drawing.Size(824, 415);
			this.DiagInfoBox.TabIndex = 2;
			this.DiagInfoBox.WebBrowserShortcutsEnabled = false;
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.DiagInfoBtn);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel4.Location = new System.Drawing.Point(3, 3);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(824, 32);
			this.panel4.TabIndex = 1;
			// 
			// DiagInfoBtn
			// 
			this.DiagInfoBtn.Location = new System.Drawing.Point(3, 3);
			this.DiagInfoBtn.Name = "DiagInfoBtn";
			this.DiagInfoBtn.Size = new System.Drawing.Size(100, 23);
			this.DiagInfoBtn.TabIndex = 2;
			this.DiagInfoBtn.Text = "Обновить";
			this.DiagInfoBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.DiagInfoBtn.UseVisualStyleBackColor = true;
			this.DiagInfoBtn.Click += new System.EventHandler(this.DiagInfoBtn_Click);
			// 
			// FileVersPage
			// 
			this.FileVersPage.Controls.Add(this.fileCheckBox);
			this.FileVersPage.Controls.Add(this.panel3);
			this.FileVersPage.Location = new System.Drawing.Point(4, 22);
			this.FileVersPage.Name = "FileVersPage";
			this.FileVersPage.Padding = new System.Windows.Forms.Padding(3);
			this.FileVersPage.Size = new System.Drawing.Size(830, 453);
			this.FileVersPage.TabIndex = 0;
			this.FileVersPage.Text = "Сверка версий файлов ПО";
			this.FileVersPage.UseVisualStyleBackColor = true;
			// 
			// fileCheckBox
			// 
			this.fileCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fileCheckBox.Location = new System.Drawing.Point(3, 34);
			this.fileCheckBox.MaxLength = 100000;
			this.fileCheckBox.Multiline = true;
			this.fileCheckBox.Name = "fileCheckBox";
			this.fileCheckBox.ReadOnly = true;
			this.fileCheckBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.fileCheckBox.Size = new System.Drawing.Size(824, 416);
			this.fileCheckBox.TabIndex = 1;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.CheckListVersLabel);
			this.panel3.Controls.Add(this.CheckFileBtn);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(3, 3);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(824, 31);
			this.panel3.TabIndex = 0;
			// 
			// CheckListVersLabel
			// 
			this.CheckListVersLabel.AutoSize = true;
			this.CheckListVersLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.CheckListVersLabel.ForeColor = System.Drawing.Color.Blue;
			this.CheckListVersLabel.Location = new System.Drawing.Point(109, 8);
			this.CheckListVersLabel.Name = "CheckListVersLabel";
			this.CheckListVersLabel.Size = new System.Drawing.Size(140, 13);
			this.CheckListVersLabel.TabIndex = 2;
			this.CheckListVersLabel.Text = "Версия CheckList.xml: ";
			// 
			// CheckFileBtn
			// 
			this.CheckFileBtn.Location = new System.Drawing.Point(3, 3);
			this.CheckFileBtn.Name = "CheckFileBtn";
			this.CheckFileBtn.Size = new System.Drawing.Size(100, 23);
			this.CheckFileBtn.TabIndex = 1;
			this.CheckFileBtn.Text = "Обновить";
			this.CheckFileBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.CheckFileBtn.UseVisualStyleBackColor = true;
			this.CheckFileBtn.Click += new System.EventHandler(this.CheckFileBtn_Click);
			// 
			// SettingsPage
			// 
			this.SettingsPage.Controls.Add(this.SettingsBox);
			this.SettingsPage.Controls.Add(this.label1);
			this.SettingsPage.Location = new System.Drawing.Point(4, 22);
			this.SettingsPage.Name = "SettingsPage";
			this.SettingsPage.Size = new System.Drawing.Size(830, 453);
			this.SettingsPage.TabIndex = 2;
			this.SettingsPage.Text = "Файл настроек";
			this.SettingsPage.UseVisualStyleBackColor = true;
			// 
			// SettingsBox
			// 
			this.SettingsBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SettingsBox.IsWebBrowserContextMenuEnabled = false;
			this.SettingsBox.Location = new System.Drawing.Point(0, 23);
			this.SettingsBox.MinimumSize = new System.Drawing.Size(20, 20);
			this.SettingsBox.Name = "SettingsBox";
			this.SettingsBox.Size = new System.Drawing.Size(830, 430);
			this.SettingsBox.TabIndex = 3;
			this.SettingsBox.WebBrowserShortcutsEnabled = false;
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label1.ForeColor = System.Drawing.Color.Blue;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(830, 23);
			this.label1.TabIndex = 4;
			this.label1.Text = "Содержимое файла настроек (только чтение)";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// OtherPage
			// 
			this.OtherPage.Controls.Add(this.SQLDBBrowser);
			this.OtherPage.Location = new System.Drawing.Point(4, 22);
			this.OtherPage.Name = "OtherPage";
			this.OtherPage.Size = new System.Drawing.Size(830, 453);
			this.OtherPage.TabIndex = 3;
			this.OtherPage.Text = "Работа с БД SQL CE";
			this.OtherPage.UseVisualStyleBackColor = true;
			// 
			// SQLDBBrowser
			// 
			this.SQLDBBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SQLDBBrowser.IsWebBrowserContextMenuEnabled = false;
			this.SQLDBBrowser.Location = new System.Drawing.Point(0, 0);
			this.SQLDBBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.SQLDBBrowser.Name = "SQLDBBrowser";
			this.SQLDBBrowser.Size = new System.Drawing.Size(830, 453);
			this.SQLDBBrowser.TabIndex = 4;
			this.SQLDBBrowser.WebBrowserShortcutsEnabled = false;
			this.SQLDBBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.SQLDBBrowser_Navigating);
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this.panel2);
			this.panel5.Controls.Add(this.ProgressLabel);
			this.panel5.Controls.Add(this.progressBar);
			this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel5.Location = new System.Drawing.Point(0, 531);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(838, 69);
			this.panel5.TabIndex = 3;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.CloseBtn);
			this.panel2.Controls.Add(this.buttonStop);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel2.Location = new System.Drawing.Point(704, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(134, 69);
			this.panel2.TabIndex = 2;
			// 
			// CloseBtn
			// 
			this.CloseBtn.Location = new System.Drawing.Point(39, 34);
			this.CloseBtn.Name = "CloseBtn";
			this.CloseBtn.Size = new System.Drawing.Size(83, 23);
			this.CloseBtn.TabIndex = 0;
			this.CloseBtn.Text = "Закрыть";
			this.CloseBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.CloseBtn.UseVisualStyleBackColor = true;
			this.CloseBtn.Click += new System.EventHandler(this.CloseBtn_Click);
			// 
			// buttonStop
			// 
			this.buttonStop.Location = new System.Drawing.Point(31, 25);
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.Size = new System.Drawing.Size(91, 32);
			this.buttonStop.TabIndex = 1;
			this.buttonStop.Text = "Остановить";
			this.buttonStop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.buttonStop.UseVisualStyleBackColor = true;
			this.buttonStop.Visible = false;
			this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
			// 
			// ProgressLabel
			// 
			this.ProgressLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ProgressLabel.ForeColor = System.Drawing.Color.Blue;
			this.ProgressLabel.Location = new System.Drawing.Point(12, 8);
			this.ProgressLabel.Name = "ProgressLabel";
			this.ProgressLabel.Size = new System.Drawing.Size(686, 23);
			this.ProgressLabel.TabIndex = 1;
			this.ProgressLabel.Text = "label1";
			this.ProgressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// progressBar
			// 
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar.Location = new System.Drawing.Point(12, 34);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(686, 23);
			this.progressBar.TabIndex = 0;
			// 
			// CourierDoctorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(838, 600);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel5);
			this.MinimumSize = new System.Drawing.Size(600, 400);
			this.Name = "CourierDoctorForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Диагностическая утилита";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CourierDoctorForm_FormClosing);
			this.Load += new System.EventHandler(this.Form1_Load);
			((System.ComponentModel.ISupportInitialize)(this.LogoBox)).EndInit();
			this.panel1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.MainTabPage.ResumeLayout(false);
			this.DiagInfoPage.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.FileVersPage.ResumeLayout(false);
			this.FileVersPage.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.SettingsPage.ResumeLayout(false);
			this.OtherPage.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.PictureBox LogoBox;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage FileVersPage;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Button CheckFileBtn;
		private System.Windows.Forms.TabPage DiagInfoPage;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Label ProgressLabel;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.TabPage SettingsPage;
		private System.Windows.Forms.TextBox fileCheckBox;
		private System.Windows.Forms.Button DiagInfoBtn;
		private System.Windows.Forms.WebBrowser DiagInfoBox;
		private System.Windows.Forms.WebBrowser SettingsBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button CloseBtn;
		private System.Windows.Forms.TabPage MainTabPage;
		private System.Windows.Forms.WebBrowser MainBrowser;
		private System.Windows.Forms.TabPage OtherPage;
		private System.Windows.Forms.WebBrowser SQLDBBrowser;
		private System.Windows.Forms.Button buttonStop;
		private System.Windows.Forms.Label CheckListVersLabel;
	}
}
