/*
 * Collects a start date and an output folder, then runs a document export with them. The Load
 * handler fills both inputs with defaults. The start button passes them, with the progress bar, to
 * DocsExporter.exportDocs, then fills the bar and shows a completion message. InitializeComponent
 * docks the options group on top and lets the log panel fill the rest.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Courier.NET.engine;
using Courier.NET.DB;
using Courier.NET.GUI;
using System.Security;
using CourierPluginMaintaince.Util;

namespace CourierPluginMaintaince
{
    public class ExportDocsForm : Form
    {
        private Label label1;
        private DateTimePicker FromDate;
        private GroupBox groupBox1;
        private Button StartBtn;
        private Panel panel1;
        private TextBox LogBox;
        private ProgressBar progressBar;
        private TextBox ExportDirEdit;
        private Label label2;
        private System.ComponentModel.IContainer components = null;

        public ExportDocsForm()
        {
            // This must run first, because it creates the controls and wires the Load and Click
            // handlers that read them.
            InitializeComponent();
        }

        private void ExportDocsForm_Load(object sender, EventArgs e)
        {
            // The start date defaults to one year before today.
            FromDate.Value = DateTime.Now.AddYears(-1);
            // The default folder name ends with the local organization Id, so each organization
            // exports into its own folder.
            ExportDirEdit.Text = "d:/RennefenDocExport/Abn" + CourierEngine.Instance.LocalOrganization.Id;
        }

        private void StartBtn_Click(object sender, EventArgs e)
        {
            RunExport();
        }

        private void RunExport()
        {
            string expDir = ExportDirEdit.Text;
            DateTime fromDate = FromDate.Value;
            // The export runs synchronously on the UI thread. The button is re-enabled in finally,
            // so a failed export still leaves it usable.
            StartBtn.Enabled = false;
            try
            {
                // If the exporter throws, the completion message below is skipped and the
                // exception escapes once the button is re-enabled.
                DocsExporter.exportDocs(expDir, fromDate, progressBar);
                // This fills the bar, assuming the default Maximum of 100 that the designer code
                // leaves unchanged.
                progressBar.Value = 100;
                CourierGUI.Instance.showMessage("Экспорт завершен!");
            }
            finally
            {
                StartBtn.Enabled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // When called from the finalizer, disposing is false and managed components are left
            // alone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// panel1 is added before groupBox1, so the top-docked group is laid out first and the
        /// filling panel takes the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.FromDate = new DateTimePicker();
            this.groupBox1 = new GroupBox();
            this.StartBtn = new Button();
            this.panel1 = new Panel();
            this.LogBox = new TextBox();
            this.progressBar = new ProgressBar();
            this.label2 = new Label();
            this.ExportDirEdit = new TextBox();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(6, 25);
            this.label1.Name = "label1";
            this.label1.Size = new Size(90, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Начиная с даты:";
            // 
            // FromDate
            // 
            this.FromDate.Format = DateTimePickerFormat.Short;
            this.FromDate.Location = new Point(125, 22);
            this.FromDate.Name = "FromDate";
            this.FromDate.Size = new Size(98, 20);
            this.FromDate.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ExportDirEdit);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.StartBtn);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.FromDate);
            this.groupBox1.Dock = DockStyle.Top;
            this.groupBox1.Location = new Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(578, 94);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Параметры экспорта";
            // 
            // StartBtn
            // 
            this.StartBtn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.StartBtn.Location = new Point(491, 19);
            this.StartBtn.Name = "StartBtn";
            this.StartBtn.Size = new Size(75, 23);
            this.StartBtn.TabIndex = 2;
            this.StartBtn.Text = "Старт";
            this.StartBtn.UseVisualStyleBackColor = true;
            this.StartBtn.Click += new EventHandler(this.StartBtn_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.LogBox);
            this.panel1.Controls.Add(this.progressBar);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 94);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(578, 273);
            this.panel1.TabIndex = 3;
            // 
            // LogBox
            // 
            this.LogBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.LogBox.Location = new Point(12, 42);
            this.LogBox.Multiline = true;
            this.LogBox.Name = "LogBox";
            this.LogBox.ReadOnly = true;
            this.LogBox.Size = new Size(554, 219);
            this.LogBox.TabIndex = 1;
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(12, 13);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(554, 23);
            this.progressBar.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 51);
            this.label2.Name = "label2";
            this.label2.Size = new Size(101, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Каталог экспорта:";
            // 
            // ExportDirEdit
            // 
            this.ExportDirEdit.Location = new Point(125, 48);
            this.ExportDirEdit.Name = "ExportDirEdit";
            this.ExportDirEdit.Size = new Size(287, 20);
            this.ExportDirEdit.TabIndex = 4;
            // 
            // ExportDocsForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(578, 367);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.groupBox1);
            this.Name = "ExportDocsForm";
            this.Text = "Экспорт документов (экспериментальная функция!!!)";
            this.Load += new EventHandler(this.ExportDocsForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
