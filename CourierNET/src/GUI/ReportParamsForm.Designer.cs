using MelveLin.w7;
namespace Courier.NET.GUI
{
    partial class ReportParamsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.OtherParamBox = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.OKBtn = new System.Windows.Forms.Button();
            this.PeriodGroupBox = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.DateTo = new System.Windows.Forms.DateTimePicker();
            this.DateFrom = new System.Windows.Forms.DateTimePicker();
            this.AbnGroupBox = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.RemoteAbnLabel = new System.Windows.Forms.Label();
            this.LocalAbnLabel = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.PeriodGroupBox.SuspendLayout();
            this.AbnGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // OtherParamBox
            // 
            this.OtherParamBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OtherParamBox.Location = new System.Drawing.Point(0, 145);
            this.OtherParamBox.Name = "OtherParamBox";
            this.OtherParamBox.Size = new System.Drawing.Size(347, 122);
            this.OtherParamBox.TabIndex = 0;
            this.OtherParamBox.TabStop = false;
            this.OtherParamBox.Text = "Прочие параметры";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cancelBtn);
            this.panel1.Controls.Add(this.OKBtn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 267);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(347, 47);
            this.panel1.TabIndex = 1;
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(260, 12);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 1;
            this.cancelBtn.Text = "Отмена";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // OKBtn
            // 
            this.OKBtn.Location = new System.Drawing.Point(179, 12);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(75, 23);
            this.OKBtn.TabIndex = 0;
            this.OKBtn.Text = "OK";
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // PeriodGroupBox
            // 
            this.PeriodGroupBox.Controls.Add(this.label2);
            this.PeriodGroupBox.Controls.Add(this.label1);
            this.PeriodGroupBox.Controls.Add(this.DateTo);
            this.PeriodGroupBox.Controls.Add(this.DateFrom);
            this.PeriodGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.PeriodGroupBox.Location = new System.Drawing.Point(0, 0);
            this.PeriodGroupBox.Name = "PeriodGroupBox";
            this.PeriodGroupBox.Size = new System.Drawing.Size(347, 61);
            this.PeriodGroupBox.TabIndex = 2;
            this.PeriodGroupBox.TabStop = false;
            this.PeriodGroupBox.Text = "Отчет за период";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(121, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(19, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "по";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(13, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "с";
            // 
            // DateTo
            // 
            this.DateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DateTo.Location = new System.Drawing.Point(146, 21);
            this.DateTo.Name = "DateTo";
            this.DateTo.Size = new System.Drawing.Size(83, 20);
            this.DateTo.TabIndex = 1;
            // 
            // DateFrom
            // 
            this.DateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DateFrom.Location = new System.Drawing.Point(29, 21);
            this.DateFrom.Name = "DateFrom";
            this.DateFrom.Size = new System.Drawing.Size(86, 20);
            this.DateFrom.TabIndex = 0;
            // 
            // AbnGroupBox
            // 
            this.AbnGroupBox.Controls.Add(this.label4);
            this.AbnGroupBox.Controls.Add(this.label3);
            this.AbnGroupBox.Controls.Add(this.RemoteAbnLabel);
            this.AbnGroupBox.Controls.Add(this.LocalAbnLabel);
            this.AbnGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.AbnGroupBox.Location = new System.Drawing.Point(0, 61);
            this.AbnGroupBox.Name = "AbnGroupBox";
            this.AbnGroupBox.Size = new System.Drawing.Size(347, 84);
            this.AbnGroupBox.TabIndex = 3;
            this.AbnGroupBox.TabStop = false;
            this.AbnGroupBox.Text = "Фильтр по абонентам";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label4.Location = new System.Drawing.Point(12, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(79, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Контрагент:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label3.Location = new System.Drawing.Point(12, 25);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Организация:";
            // 
            // RemoteAbnLabel
            // 
            this.RemoteAbnLabel.AutoSize = true;
            this.RemoteAbnLabel.Location = new System.Drawing.Point(107, 49);
            this.RemoteAbnLabel.Name = "RemoteAbnLabel";
            this.RemoteAbnLabel.Size = new System.Drawing.Size(65, 13);
            this.RemoteAbnLabel.TabIndex = 1;
            this.RemoteAbnLabel.Text = "Контрагент";
            // 
            // LocalAbnLabel
            // 
            this.LocalAbnLabel.AutoSize = true;
            this.LocalAbnLabel.Location = new System.Drawing.Point(107, 25);
            this.LocalAbnLabel.Name = "LocalAbnLabel";
            this.LocalAbnLabel.Size = new System.Drawing.Size(74, 13);
            this.LocalAbnLabel.TabIndex = 0;
            this.LocalAbnLabel.Text = "Организация";
            // 
            // ReportParamsForm
            // 
            this.AcceptButton = this.OKBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(347, 314);
            this.Controls.Add(this.OtherParamBox);
            this.Controls.Add(this.AbnGroupBox);
            this.Controls.Add(this.PeriodGroupBox);
            this.Controls.Add(this.panel1);
            this.GlassBottomPanel = this.panel1;
            this.IsGlassEnabled = true;
            this.Name = "ReportParamsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Параметры отчета";
            this.Load += new System.EventHandler(this.ReportParamsForm_Load);
            this.panel1.ResumeLayout(false);
            this.PeriodGroupBox.ResumeLayout(false);
            this.PeriodGroupBox.PerformLayout();
            this.AbnGroupBox.ResumeLayout(false);
            this.AbnGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox OtherParamBox;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox PeriodGroupBox;
        private System.Windows.Forms.DateTimePicker DateFrom;
        private System.Windows.Forms.GroupBox AbnGroupBox;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker DateTo;
        private System.Windows.Forms.Label RemoteAbnLabel;
        private System.Windows.Forms.Label LocalAbnLabel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
    }
}
