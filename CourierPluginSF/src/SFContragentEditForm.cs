/*
 * Specializes the inherited client edit form: it reports a fixed abonent type string and, during
 * designer setup, hides the login and password controls and resizes the inherited tabs, list view
 * and bottom panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.VisualComponents;
using Courier.NET;
using MelveLin.engine;
using Courier.NET.engine;

namespace CourierPluginSF {
    public class SFContragentEditForm : SFClientEditForm {

        private System.ComponentModel.IContainer components = null;

        public SFContragentEditForm() {
            // While the plugin manager's loading flag is set, the constructor returns before
            // InitializeComponent, so none of these layout changes are applied.
            if (GenericPluginsManager.pluginsLoadingInProgress) return;
            InitializeComponent();
        }

        /// <summary>
        /// The getter always returns the fixed string, ignoring whatever the setter stored in the
        /// base.
        /// </summary>
        public override String AbnType {
            get {
                return "КонтрагентСФ";
            }

            set {
                base.AbnType = value;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // The components container is disposed only on an explicit dispose; base.Dispose runs
            // in every case.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.tabPageMain.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.certs.SuspendLayout();
            this.tabPageUsers.SuspendLayout();
            this.tabPageSubAbonents.SuspendLayout();
            this.panelSubAbn.SuspendLayout();
            this.tabPageExtra.SuspendLayout();
            this.panelUsers.SuspendLayout();
            this.AdditionalTabControl.SuspendLayout();
            this.panelCerts.SuspendLayout();
            this.SuspendLayout();
            // 
            // LoginBox
            // 
            this.LoginBox.Visible = false;
            // 
            // label5
            // 
            this.label5.Visible = false;
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.Visible = false;
            // 
            // label7
            // 
            this.label7.Visible = false;
            // 
            // tabPageMain
            // 
            this.tabPageMain.Size = new System.Drawing.Size(501, 286);
            // 
            // tabControl1
            // 
            this.tabControl1.Size = new System.Drawing.Size(509, 312);
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(0, 312);
            // 
            // tabPageSubAbonents
            // 
            this.tabPageSubAbonents.Size = new System.Drawing.Size(487, 243);
            // 
            // abonentsListView
            // 
            this.abonentsListView.Size = new System.Drawing.Size(481, 176);
            // 
            // SFContragentEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(509, 362);
            this.Name = "SFContragentEditForm";
            this.Text = "SFContragentEditForm";
            this.tabPageMain.ResumeLayout(false);
            this.tabPageMain.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.certs.ResumeLayout(false);
            this.certs.PerformLayout();
            this.tabPageUsers.ResumeLayout(false);
            this.tabPageSubAbonents.ResumeLayout(false);
            this.panelSubAbn.ResumeLayout(false);
            this.tabPageExtra.ResumeLayout(false);
            this.panelUsers.ResumeLayout(false);
            this.AdditionalTabControl.ResumeLayout(false);
            this.panelCerts.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
