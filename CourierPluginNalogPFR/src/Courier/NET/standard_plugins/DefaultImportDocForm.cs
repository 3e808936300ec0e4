/*
 * Shows one document being imported, with its recipient list, description, internal file name, a
 * read-only text preview and a check-result label, and returns the user's choice through
 * DialogResult. Every handler for the preview link, recipient choice and tester link works through
 * the public plugin field, using plugin.internalName and plugin.content. OK only hides the form,
 * so the caller can still read the public boxes afterwards, while Cancel closes it. The
 * auto-recipient notice, tester link, completeness check box and check-result label all start
 * hidden, and the edit-name button starts disabled. This class itself only toggles Enabled on the
 * tester link, the recipient box and the preview link.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using MelveLin.GUI;
using MelveLin.engine;
using Courier.NET.GUI;
using Courier.NET.engine;
using System.Diagnostics;

namespace Courier.NET.standard_plugins
{
    /// <summary>
    /// Import dialog for one document. The plugin field must be set before any link or recipient
    /// event fires, since every handler reads it.
    /// </summary>
    public class DefaultImportDocForm : Form
    {
        /// <summary>
        /// Taken from the engine singleton at construction, and used to show error and warning
        /// messages in the preview and tester handlers.
        /// </summary>
        protected CourierGUI gui;
        public DefaultImportDocPlugin plugin;

        private System.ComponentModel.IContainer components = null;
        public TextBox FileNameBox;
        private Label label4;
        private PictureBox pictureBox1;
        private Label label3;
        public TextBox SubjectBox;
        private Label label1;
        public ComboBox RcptBox;
        private GroupBox groupBox2;
        public TextBox MsgTextBox;
        private Panel panel1;
        private Button CancelBtn;
        private Button OKBtn;
        public GroupBox FileInfoPanel;
        public Button EditFileNameBtn;
        public LinkLabel previewDocLabel;
        public LinkLabel checkWithTesterLink;
        public Label flkResultLabel;
        public Label AutoRcptInfoLabel;
        public CheckBox CheckComplectBox;

        /// <summary>
        /// Default location of the external tester; the constructor replaces it with the
        /// NOFormat/TesterPath setting, and being static the value carries over to later instances.
        /// </summary>
        public static string testerPath = "c:\\Program Files\\Tester\\Tester.exe";

        public DefaultImportDocForm()
        {
            InitializeComponent();
            // Construction reads CourierEngine.Instance both here and for the tester setting, so
            // the engine singleton must exist before this form is created.
            gui = CourierEngine.Instance.getGUI();

            pictureBox1.Image = (Image)GenericArmGUI.iconsCache.getIcon("download.png", 64);
            FileInfoPanel.BackgroundImage = GenericArmGUI.ToolbarGradientImage;
            panel1.BackgroundImage = GenericArmGUI.ToolbarGradientImage;

            OKBtn.Image = GenericArmGUI.OKBtnImg;
            CancelBtn.Image = GenericArmGUI.CancelBtnImg;
            EditFileNameBtn.Image = (Image)GenericArmGUI.iconsCache.getIcon("edit.png", 16);

            GenericArmGUI.setFormIconAsMainform(this);
            // The current static value is passed as the default, so a missing setting keeps
            // whatever path the previous instance had settled on.
            testerPath = (CourierEngine.Instance as MelveLin.engine.GenericArmEngine).getSetting("NOFormat", "TesterPath", testerPath);
            // The tester link is enabled only when the configured executable exists, so a wrong
            // setting silently disables the check.
            checkWithTesterLink.Enabled = File.Exists(testerPath);
        }

        /// <summary>
        /// Lets callers switch the print-form preview link on or off.
        /// </summary>
        public bool SetEnableViewFormLink
        {
            get { return this.previewDocLabel.Enabled; }
            set { this.previewDocLabel.Enabled = value; }
        }

        /// <summary>
        /// Hide rather than Close keeps the form and its fields readable by the caller after OK.
        /// </summary>
        private void OKBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            this.Hide();
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            // CancelBtn also carries DialogResult.Cancel from the designer and is the form's
            // CancelButton, so Esc ends with the same result.
            Close();
        }

        /// <summary>
        /// Unlocks the read-only internal name; white background marks it as editable, the warning
        /// discourages routine use.
        /// </summary>
        private void EditFileNameBtn_Click(object sender, EventArgs e)
        {
            FileNameBox.ReadOnly = false;
            FileNameBox.BackColor = System.Drawing.Color.White;
            (CourierEngine.Instance.getGUI() as GenericArmGUI).showWarningMessage(
                "Внимание! Используйте прямое редактирование имени файла лишь в крайних случаях - например, при возникновении нештатных ситуаций с дублями имен.");
            
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Any exception from rendering the print form is caught and shown as a message, so it
            // never escapes the click handler.
            try
            {
                plugin.showPrintForm(plugin.internalName, plugin.content);

            }
            catch (Exception ex)
            {
                (gui as GenericArmGUI).showErrorMessage("Ошибка просмотра печатной формы (возможно, ПО не умеет визуализировать данный тип документов?)", ex);
            }
        }

        /// <summary>
        /// Forwards the raw index, which is -1 when nothing is selected.
        /// </summary>
        private void RcptBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            plugin.onSelectedRecipientChanged(RcptBox.SelectedIndex);
        }

        /// <summary>
        /// Writes the document content into the temp folder under its internal name and opens it in
        /// the tester. Edits the tester saves there are not read back into plugin.content, hence
        /// the warning to restart the import.
        /// </summary>
        private void checkWithTesterLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            
            (gui as GenericArmGUI).showWarningMessage(
                "Программа Tester (разработка ГНИВЦ) может использоваться для дополнительной проверки НБО (совместно со встроенным ФЛК Курьер), а также для автоматизированых исправлений некоторых типичных ошибок. Может работать очень долго на больших файлах.\r\n" +
				"Помните, что если Вы сохраните исправления, сделанные программой Tester - потребуется закрыть окно импорта и начать импорт заново, иначе изменения будут ПРОИГНОРИРОВАНЫ!");

            // An existing temp file with the same internal name is overwritten.
            string targetFile = GenericArmEngine.TempPath + Path.DirectorySeparatorChar + plugin.internalName;
            File.WriteAllBytes(targetFile, plugin.content);
            var p = new Process();
            // The target path is wrapped in quotes so that a temp path containing spaces reaches
            // the tester as one argument.
            p.StartInfo = new ProcessStartInfo(testerPath, "\"" + targetFile + "\"");
            // The process is started but not waited on, so the dialog stays usable while the
            // tester runs.
            p.Start();
        }

        /// <summary>
        /// Clicking the auto-selected notice lets the user override the chosen recipient.
        /// </summary>
        private void AutoRcptInfoLabel_Click(object sender, EventArgs e)
        {
            this.RcptBox.Enabled = true;
        } 

        /// <summary>
        /// components is only created when the designer adds container-owned parts, and
        /// InitializeComponent here adds none, so the null check matters.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout arithmetic: FileInfoPanel is docked top at 156 px and panel1 bottom at 33 px, and
        /// groupBox2 fills the rest of the 354 px client height, giving 354 - 156 - 33 = 165, its
        /// designer height.
        /// </summary>
        private void InitializeComponent()
        {
            this.FileInfoPanel = new System.Windows.Forms.GroupBox();
            this.AutoRcptInfoLabel = new System.Windows.Forms.Label();
            this.EditFileNameBtn = new System.Windows.Forms.Button();
            this.FileNameBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SubjectBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.RcptBox = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.MsgTextBox = new System.Windows.Forms.TextBox();
            this.flkResultLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkWithTesterLink = new System.Windows.Forms.LinkLabel();
            this.previewDocLabel = new System.Windows.Forms.LinkLabel();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.OKBtn = new System.Windows.Forms.Button();
            this.CheckComplectBox = new System.Windows.Forms.CheckBox();
            this.FileInfoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // FileInfoPanel
            // 
            this.FileInfoPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.FileInfoPanel.Controls.Add(this.CheckComplectBox);
            this.FileInfoPanel.Controls.Add(this.AutoRcptInfoLabel);
            this.FileInfoPanel.Controls.Add(this.EditFileNameBtn);
            this.FileInfoPanel.Controls.Add(this.FileNameBox);
            this.FileInfoPanel.Controls.Add(this.label4);
            this.FileInfoPanel.Controls.Add(this.pictureBox1);
            this.FileInfoPanel.Controls.Add(this.label3);
            this.FileInfoPanel.Controls.Add(this.SubjectBox);
            this.FileInfoPanel.Controls.Add(this.label1);
            this.FileInfoPanel.Controls.Add(this.RcptBox);
            this.FileInfoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.FileInfoPanel.Location = new System.Drawing.Point(0, 0);
            this.FileInfoPanel.Name = "FileInfoPanel";
            this.FileInfoPanel.Size = new System.Drawing.Size(574, 156);
            this.FileInfoPanel.TabIndex = 11;
            this.FileInfoPanel.TabStop = false;
            this.FileInfoPanel.Text = "Файл:";
            // 
            // AutoRcptInfoLabel
            // 
            this.AutoRcptInfoLabel.AutoSize = true;
            this.AutoRcptInfoLabel.BackColor = System.Drawing.Color.Transparent;
            this.AutoRcptInfoLabel.ForeColor = System.Drawing.Color.DeepSkyBlue;
            this.AutoRcptInfoLabel.Location = new System.Drawing.Point(152, 58);
            this.AutoRcptInfoLabel.Name = "AutoRcptInfoLabel";
            this.AutoRcptInfoLabel.Size = new System.Drawing.Size(194, 13);
            this.AutoRcptInfoLabel.TabIndex = 17;
            this.AutoRcptInfoLabel.Text = "* Получатель выбран автоматически";
            this.AutoRcptInfoLabel.Visible = false;
            this.AutoRcptInfoLabel.Click += new System.EventHandler(this.AutoRcptInfoLabel_Click);
            // 
            // EditFileNameBtn
            // 
            this.EditFileNameBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.EditFileNameBtn.Enabled = false;
            this.EditFileNameBtn.Location = new System.Drawing.Point(538, 101);
            this.EditFileNameBtn.Name = "EditFileNameBtn";
            this.EditFileNameBtn.Size = new System.Drawing.Size(24, 23);
            this.EditFileNameBtn.TabIndex = 3;
            this.EditFileNameBtn.UseVisualStyleBackColor = true;
            this.EditFileNameBtn.Click += new System.EventHandler(this.EditFileNameBtn_Click);
            // 
            // FileNameBox
            // 
            this.FileNameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.FileNameBox.BackColor = System.Drawing.Color.LightGray;
            this.FileNameBox.Location = new System.Drawing.Point(155, 103);
            this.FileNameBox.Name = "FileNameBox";
            this.FileNameBox.ReadOnly = true;
            this.FileNameBox.Size = new System.Drawing.Size(377, 20);
            this.FileNameBox.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(84, 106);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 13);
            this.label4.TabIndex = 16;
            this.label4.Text = "Внутр. имя:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Location = new System.Drawing.Point(6, 34);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.TabIndex = 15;
            this.pictureBox1.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(80, 37);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(69, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "Получатель:";
            // 
            // SubjectBox
            // 
            this.SubjectBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.SubjectBox.Location = new System.Drawing.Point(155, 77);
            this.SubjectBox.Name = "SubjectBox";
            this.SubjectBox.Size = new System.Drawing.Size(407, 20);
            this.SubjectBox.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(89, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "Описание:";
            // 
            // RcptBox
            // 
            this.RcptBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.RcptBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RcptBox.FormattingEnabled = true;
            this.RcptBox.Location = new System.Drawing.Point(155, 34);
            this.RcptBox.Name = "RcptBox";
            this.RcptBox.Size = new System.Drawing.Size(407, 21);
            this.RcptBox.TabIndex = 0;
            this.RcptBox.SelectedIndexChanged += new System.EventHandler(this.RcptBox_SelectedIndexChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.MsgTextBox);
            this.groupBox2.Controls.Add(this.flkResultLabel);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 156);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(574, 165);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Текстовое содержание (первые 4кб)";
            // 
            // MsgTextBox
            // 
            this.MsgTextBox.BackColor = System.Drawing.Color.WhiteSmoke;
            this.MsgTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MsgTextBox.Location = new System.Drawing.Point(3, 33);
            this.MsgTextBox.Multiline = true;
            this.MsgTextBox.Name = "MsgTextBox";
            this.MsgTextBox.ReadOnly = true;
            this.MsgTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.MsgTextBox.Size = new System.Drawing.Size(568, 129);
            this.MsgTextBox.TabIndex = 0;
            this.MsgTextBox.WordWrap = false;
            // 
            // flkResultLabel
            // 
            this.flkResultLabel.BackColor = System.Drawing.Color.LightSteelBlue;
            this.flkResultLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.flkResultLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.flkResultLabel.Location = new System.Drawing.Point(3, 16);
            this.flkResultLabel.Name = "flkResultLabel";
            this.flkResultLabel.Size = new System.Drawing.Size(568, 17);
            this.flkResultLabel.TabIndex = 1;
            this.flkResultLabel.Text = "Результаты ФЛК";
            this.flkResultLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.flkResultLabel.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkWithTesterLink);
            this.panel1.Controls.Add(this.previewDocLabel);
            this.panel1.Controls.Add(this.CancelBtn);
            this.panel1.Controls.Add(this.OKBtn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 321);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(574, 33);
            this.panel1.TabIndex = 13;
            // 
            // checkWithTesterLink
            // 
            this.checkWithTesterLink.AutoSize = true;
            this.checkWithTesterLink.BackColor = System.Drawing.Color.Transparent;
            this.checkWithTesterLink.Location = new System.Drawing.Point(173, 11);
            this.checkWithTesterLink.Name = "checkWithTesterLink";
            this.checkWithTesterLink.Size = new System.Drawing.Size(161, 13);
            this.checkWithTesterLink.TabIndex = 3;
            this.checkWithTesterLink.TabStop = true;
            this.checkWithTesterLink.Text = "Проверить программой Tester";
            this.checkWithTesterLink.Visible = false;
            this.checkWithTesterLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.checkWithTesterLink_LinkClicked);
            // 
            // previewDocLabel
            // 
            this.previewDocLabel.AutoSize = true;
            this.previewDocLabel.BackColor = System.Drawing.Color.Transparent;
            this.previewDocLabel.Location = new System.Drawing.Point(12, 11);
            this.previewDocLabel.Name = "previewDocLabel";
            this.previewDocLabel.Size = new System.Drawing.Size(155, 13);
            this.previewDocLabel.TabIndex = 0;
            this.previewDocLabel.TabStop = true;
            this.previewDocLabel.Text = "Посмотреть печатную форму";
            this.previewDocLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(487, 6);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 2;
            this.CancelBtn.Text = "Отмена";
            this.CancelBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.CancelBtn.UseVisualStyleBackColor = false;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // OKBtn
            // 
            this.OKBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.OKBtn.BackColor = System.Drawing.Color.Transparent;
            this.OKBtn.Location = new System.Drawing.Point(406, 6);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(75, 23);
            this.OKBtn.TabIndex = 1;
            this.OKBtn.Text = "OK";
            this.OKBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.OKBtn.UseVisualStyleBackColor = false;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // CheckComplectBox
            // 
            this.CheckComplectBox.AutoSize = true;
            this.CheckComplectBox.Checked = true;
            this.CheckComplectBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CheckComplectBox.Location = new System.Drawing.Point(155, 133);
            this.CheckComplectBox.Name = "CheckComplectBox";
            this.CheckComplectBox.Size = new System.Drawing.Size(243, 17);
            this.CheckComplectBox.TabIndex = 18;
            this.CheckComplectBox.Text = "Проверять комплектность (доп. проверки)";
            this.CheckComplectBox.UseVisualStyleBackColor = true;
            this.CheckComplectBox.Visible = false;
            // 
            // DefaultImportDocForm
            // 
            this.AcceptButton = this.OKBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(574, 354);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.FileInfoPanel);
            this.Controls.Add(this.panel1);
            this.Name = "DefaultImportDocForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Импорт документа";
            this.FileInfoPanel.ResumeLayout(false);
            this.FileInfoPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
