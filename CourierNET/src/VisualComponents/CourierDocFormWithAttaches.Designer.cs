namespace Courier.NET.VisualComponents
{
    partial class CourierDocFormWithAttaches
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
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.AttListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(0, 49);
            this.groupBox1.Size = new System.Drawing.Size(773, 76);
            // 
            // documentPanel
            // 
            this.documentPanel.Location = new System.Drawing.Point(0, 125);
            this.documentPanel.Size = new System.Drawing.Size(773, 236);
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(0, 469);
            this.panel1.Size = new System.Drawing.Size(773, 47);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.AttListView);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox2.Location = new System.Drawing.Point(0, 361);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(773, 108);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Вложения";
            // 
            // AttListView
            // 
            this.AttListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader3,
            this.columnHeader2});
            this.AttListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AttListView.FullRowSelect = true;
            this.AttListView.LabelWrap = false;
            this.AttListView.Location = new System.Drawing.Point(3, 16);
            this.AttListView.Name = "AttListView";
            this.AttListView.ShowItemToolTips = true;
            this.AttListView.Size = new System.Drawing.Size(767, 89);
            this.AttListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.AttListView.TabIndex = 0;
            this.AttListView.UseCompatibleStateImageBehavior = false;
            this.AttListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Имя файла";
            this.columnHeader1.Width = 332;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Исх. путь";
            this.columnHeader3.Width = 224;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Тип";
            // 
            // CourierDocFormWithAttaches
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(773, 516);
            this.Controls.Add(this.groupBox2);
            this.Name = "CourierDocFormWithAttaches";
            this.Text = "CourierDocFormWithAttaches";
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.documentPanel, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox2;
        public System.Windows.Forms.ListView AttListView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader2;
    }
}
