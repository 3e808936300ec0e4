namespace CourierPluginCustomForms.UT_ENVD
{
    partial class envd2_1112012_503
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
            this.СБСОЗД.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.documentPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbNaimForm
            // 
            this.tbNaimForm.Location = new System.Drawing.Point(736, 49);
            // 
            // courierCloneTabControl1
            // 
            this.courierCloneTabControl1.Location = new System.Drawing.Point(3, 122);
            this.courierCloneTabControl1.Size = new System.Drawing.Size(820, 159);
            this.courierCloneTabControl1.ToolTipText = "";
            // 
            // СБСОЗД
            // 
            this.СБСОЗД.Size = new System.Drawing.Size(828, 285);
            this.СБСОЗД.Text = "Заявление о постановке на учет ИП в качестве НП ЕНВД для отдельных видов деятельности";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(7, 19);
            this.label4.Size = new System.Drawing.Size(358, 26);
            this.label4.Text = "Дата начала применения системы налогообложения в виде единого\r\nналога на вмененн" +
                "ый доход для отдельных видов деятельности:";
            // 
            // courierMultitabControls1
            // 
            this.courierMultitabControls1.Location = new System.Drawing.Point(5, 69);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(5, 52);
            // 
            // courierDatePicker1
            // 
            this.courierDatePicker1.Description = "ДатаПримЕНВД";
            this.courierDatePicker1.ExternalXMLField = "ДатаПримЕНВД";
            this.courierDatePicker1.Location = new System.Drawing.Point(371, 24);
            this.courierDatePicker1.XmlTagName = "courierDatePicker1_ДатаПримЕНВД";
            // 
            // cbPrOrg
            // 
            this.cbPrOrg.Location = new System.Drawing.Point(748, 22);
            this.cbPrOrg.Size = new System.Drawing.Size(41, 21);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(620, 19);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(49, 22);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 49);
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(0, 91);
            this.groupBox1.Size = new System.Drawing.Size(834, 76);
            // 
            // documentPanel
            // 
            this.documentPanel.Location = new System.Drawing.Point(0, 167);
            this.documentPanel.Size = new System.Drawing.Size(834, 304);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(0, 471);
            this.panel1.Size = new System.Drawing.Size(834, 47);
            // 
            // F12HintLabel
            // 
            this.F12HintLabel.ForeColor = System.Drawing.Color.FloralWhite;
            // 
            // envd2_1112012_503
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(834, 518);
            this.IsOnlyForFL = true;
            this.Name = "envd2_1112012_503";
            this.Text = "Заявление о постановке на учет ИП в качестве НП ЕНВД для отдельных видов деятельн" +
                "ости (1112012)";
            this.СБСОЗД.ResumeLayout(false);
            this.СБСОЗД.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.documentPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
