namespace CourierPluginNalogPFR.standard_plugins
{
    partial class ArchiveFilterPlugin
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ExtStateBox = new System.Windows.Forms.ComboBox();
            this.StateBox = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.AttFileNameBox = new MelveLin.VisualControls.FragmentTextBox();
            this.SuspendLayout();
            // 
            // ExtStateBox
            // 
            this.ExtStateBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ExtStateBox.FormattingEnabled = true;
            this.ExtStateBox.Items.AddRange(new object[] {
            "[Все расш статусы]"});
            this.ExtStateBox.Location = new System.Drawing.Point(157, 64);
            this.ExtStateBox.Name = "ExtStateBox";
            this.ExtStateBox.Size = new System.Drawing.Size(160, 21);
            this.ExtStateBox.TabIndex = 15;
            this.ExtStateBox.SelectedIndexChanged += new System.EventHandler(this.ExtStateBox_SelectedIndexChanged);
            // 
            // StateBox
            // 
            this.StateBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.StateBox.FormattingEnabled = true;
            this.StateBox.Items.AddRange(new object[] {
            "[Все статусы]"});
            this.StateBox.Location = new System.Drawing.Point(11, 64);
            this.StateBox.Name = "StateBox";
            this.StateBox.Size = new System.Drawing.Size(140, 21);
            this.StateBox.TabIndex = 14;
            this.StateBox.SelectedIndexChanged += new System.EventHandler(this.ExtStateBox_SelectedIndexChanged);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(323, 72);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(58, 13);
			this.label5.TabIndex = 16;
			this.label5.Text = "Вложение";
			this.label5.Visible = false;
			// 
			// FileNameBox
			// 
			this.AttFileNameBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.AttFileNameBox.CurrentSearchType = MelveLin.VisualControls.FragmentTextBox.TextSearchTypes.STRICT;
			this.AttFileNameBox.Location = new System.Drawing.Point(387, 64);
			this.AttFileNameBox.Name = "FileNameBox";
			this.AttFileNameBox.Size = new System.Drawing.Size(410, 28);
			this.AttFileNameBox.TabIndex = 19;
			this.AttFileNameBox.Visible = false;
			this.AttFileNameBox.TextBoxTextChanged +=
				new System.EventHandler(this.FileNameBox_TextBoxTextChanged);
			// 
			// ArchiveFilterPlugin
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.AttFileNameBox);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.ExtStateBox);
			this.Controls.Add(this.StateBox);
			this.Name = "ArchiveFilterPlugin";
			this.Size = new System.Drawing.Size(800, 93);
			this.Controls.SetChildIndex(this.filenamelabel, 0);
			this.Controls.SetChildIndex(this.FileNameEdit, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.dateFromPicker, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.dateToPicker, 0);
			this.Controls.SetChildIndex(this.predefinedPeriodsCB, 0);
			this.Controls.SetChildIndex(this.searchButton, 0);
			this.Controls.SetChildIndex(this.DescBox, 0);
			this.Controls.SetChildIndex(this.label4, 0);
			this.Controls.SetChildIndex(this.StateBox, 0);
			this.Controls.SetChildIndex(this.ExtStateBox, 0);
			this.Controls.SetChildIndex(this.label5, 0);
			this.Controls.SetChildIndex(this.AttFileNameBox, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

		protected System.Windows.Forms.ComboBox ExtStateBox;
        protected System.Windows.Forms.ComboBox StateBox;
        public System.Windows.Forms.Label label5;
		public MelveLin.VisualControls.FragmentTextBox AttFileNameBox;
		protected string fieldFilename = "DOC_FILENAME";
	}
}
