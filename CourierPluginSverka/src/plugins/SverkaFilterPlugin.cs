/*
 * Extends the default document filter panel with two text boxes, one for the contragent INN and
 * one for a name substring. getSQLFilterExpression appends a condition for each non-empty box to
 * the base filter, joined with AND, and registers the matching named parameter. The designer-built
 * controls exist only when the plugin is constructed outside plugin loading.
 */
using System.Drawing;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.GUI;


using MelveLin.engine;
using Courier.NET;
using Courier.NET.standard_plugins;

namespace CourierPluginSverka.plugins
{
    [FilterPlugin]
    public class SverkaFilterPlugin : DefaultFilterPlugin
    {
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox ContragentINNEdit;
        private System.Windows.Forms.TextBox ContragentNameEdit;
        private System.Windows.Forms.Label canamelabel;
        private System.ComponentModel.IContainer components = null;

        public SverkaFilterPlugin()
        {
            // While plugins are being loaded, the constructor returns before InitializeComponent,
            // so the contragent controls stay unset on that instance.
            if (GenericPluginsManager.pluginsLoadingInProgress)
                return;
            this.InitializeComponent();
        }

        public override string getSQLFilterExpression()
        {
            string result = base.getSQLFilterExpression();

            if (ContragentINNEdit.Text != "")
            {
                if (result != "")
                    result += " AND ";
                result += " ABN_CODE = @cainn ";
                this.parameters.Add("cainn", ContragentINNEdit.Text);                
            }

            if (ContragentNameEdit.Text != "")
            {
                if (result != "")
                    result += " AND ";
                result += " ABN_NAME LIKE @caname ";
                // Wrapping the name in "%" makes LIKE match it anywhere inside ABN_NAME.
                this.parameters.Add("caname", "%" + ContragentNameEdit.Text + "%");
            }

            return result;
        }

        /// <summary>
        /// Disposes the designer's component container, when one was created, before the base class
        /// disposes.
        /// </summary>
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
            this.label5 = new System.Windows.Forms.Label();
            this.ContragentINNEdit = new System.Windows.Forms.TextBox();
            this.ContragentNameEdit = new System.Windows.Forms.TextBox();
            this.canamelabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // filenamelabel
            // 
            this.filenamelabel.Location = new System.Drawing.Point(258, 15);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 67);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(51, 13);
            this.label5.TabIndex = 16;
            this.label5.Text = "ИНН к/а";
            // 
            // ContragentINNEdit
            // 
            this.ContragentINNEdit.Location = new System.Drawing.Point(65, 64);
            this.ContragentINNEdit.Name = "ContragentINNEdit";
            this.ContragentINNEdit.Size = new System.Drawing.Size(100, 20);
            this.ContragentINNEdit.TabIndex = 17;
            // 
            // ContragentNameEdit
            // 
            this.ContragentNameEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ContragentNameEdit.Location = new System.Drawing.Point(323, 64);
            this.ContragentNameEdit.Name = "ContragentNameEdit";
            this.ContragentNameEdit.Size = new System.Drawing.Size(349, 20);
            this.ContragentNameEdit.TabIndex = 19;
            // 
            // canamelabel
            // 
            this.canamelabel.AutoSize = true;
            this.canamelabel.Location = new System.Drawing.Point(214, 67);
            this.canamelabel.Name = "canamelabel";
            this.canamelabel.Size = new System.Drawing.Size(103, 13);
            this.canamelabel.TabIndex = 18;
            this.canamelabel.Text = "Наименование к/а";
            // 
            // SverkaFilterPlugin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ContragentNameEdit);
            this.Controls.Add(this.canamelabel);
            this.Controls.Add(this.ContragentINNEdit);
            this.Controls.Add(this.label5);
            this.Name = "SverkaFilterPlugin";
            this.Size = new System.Drawing.Size(800, 99);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.dateFromPicker, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.dateToPicker, 0);
            this.Controls.SetChildIndex(this.predefinedPeriodsCB, 0);
            this.Controls.SetChildIndex(this.DescBox, 0);
            this.Controls.SetChildIndex(this.label4, 0);
            this.Controls.SetChildIndex(this.searchButton, 0);
            this.Controls.SetChildIndex(this.filenamelabel, 0);
            this.Controls.SetChildIndex(this.FileNameEdit, 0);
            this.Controls.SetChildIndex(this.MenuBtn, 0);
            this.Controls.SetChildIndex(this.label5, 0);
            this.Controls.SetChildIndex(this.ContragentINNEdit, 0);
            this.Controls.SetChildIndex(this.canamelabel, 0);
            this.Controls.SetChildIndex(this.ContragentNameEdit, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
