/*
 * Adapts the uc8 row form to sales-book rows. The constructor hides the toolbar and tdNum,
 * relabels the explanation tab and grid for buyer data, and switches the row template.
 * InitializeComponent adds a rouble amount field and a caption. fixTrebNode strips per-rate amount
 * attributes after the base pass. A currency handler toggles whether the amount in invoice
 * currency is required.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using MelveLin.util;

namespace CourierPluginCustomForms.uc.uc1160200
{
    [CourierDocFormAttribute]
	public class uc9 : uc8
	{
        /// <summary>
        /// Bound to the СтоимПродСФ attribute, written under the tag СтоимПродРуб and validated
        /// with the {$currency-} pattern. Unlike byingSummVal, its Required flag never changes.
        /// </summary>
        public CourierLabeledEdit SumDiffCorrEdit;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// Stays null unless something assigns it, and Dispose only releases it when it is
        /// non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Конструктор
		/// </summary>
		public uc9() : base()
		{
            this.DocType = "UC9SubEdit";

            // During plugin loading only DocType is needed; building controls and touching base
            // tabs is skipped.
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress) return;
			InitializeComponent();

            this.toolBar.Visible = false;
            // Hidden and disabled together so the field can be neither seen nor edited.
            this.tdNum.Visible = this.tdNum.Enabled = false;

            this.PoyasnTabControl.TabPages[2].Text = "Сведения покупателя";
            this.SvProdGrid.Description = "Сведения покупателя"; 
            // Tab 2 is renamed before tab 1 is removed, because the removal shifts later indexes
            // down by one.
            this.PoyasnTabControl.TabPages.RemoveAt(1);
            this.SvProdGrid.ExternalXMLField =
                "СвПокуп";
            this.knigaRowTemplate = "1151001-0000090_5.04_Row.xsl";
		}

        protected override void fixTrebNode(XmlNode node)
        {
            base.fixTrebNode(node);

            // Sales rows drop the per-rate tax and sales-value attributes that base.fixTrebNode
            // may keep.
            XmlUtil.removeAttr(node, "СумНДССФ10");
            XmlUtil.removeAttr(node, "СумНДССФ18");
            XmlUtil.removeAttr(node, "СумНДССФ20");
            XmlUtil.removeAttr(node, "СтоимПродСФ0");
            XmlUtil.removeAttr(node, "СтоимПродОсв");
            XmlUtil.removeAttr(node, "СтоимПродСФ10");
            XmlUtil.removeAttr(node, "СтоимПродСФ18");
            XmlUtil.removeAttr(node, "СтоимПродСФ20");
        }
        

        private void currencyRP_TextChanged(object sender, EventArgs e)
        {
            // Runs again on every text change. For example, typing "840" sets Required, and then
            // clearing the field or entering "643" unsets it.
            string cur = this.currencyRP.getValue();
            // The amount in invoice currency is required only when a currency other than 643 is
            // entered; an empty code leaves it optional.
            this.byingSummVal.Required = cur != "643" && cur != "";
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Moves inherited fields to make room for SumDiffCorrEdit and label5. It also rebinds
        /// byingSummVal to СтоимПродСФВ and CorrectionPanel to КнПродСтр, and hooks
        /// currencyRP.TextChanged to the handler that sets the required flag.
        /// </summary>
        private void InitializeComponent()
        {
            this.SumDiffCorrEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.label5 = new System.Windows.Forms.Label();
            this.KnigaRowPanel.SuspendLayout();
            this.CorrectionPanel.SuspendLayout();
            this.CorrStrPanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            //
            // tdNum
            //
            this.tdNum.Location = new System.Drawing.Point(560, 66);
            this.tdNum.Size = new System.Drawing.Size(177, 41);
            // 
            // byingSummVal
            // 
            this.byingSummVal.Description = "Стоимость продаж по счету-фактуре, разница стоимости по корректировочному счету-фактуре (включая налог), в валюте СФ";
            this.byingSummVal.ExternalXMLField = "СтоимПродСФВ";
            this.byingSummVal.LabelText = "В валюте с/ф";
            this.byingSummVal.Location = new System.Drawing.Point(560, 126);
            this.byingSummVal.MaxTextLength = 20;
            this.byingSummVal.Size = new System.Drawing.Size(177, 42);
            // 
            // currencyRP
            //
            this.currencyRP.Location = new System.Drawing.Point(743, 78);
            this.currencyRP.TextChanged += new System.EventHandler(currencyRP_TextChanged);
            //
            // KnigaRowPanel
            //
            this.KnigaRowPanel.Controls.Add(this.label5);
            this.KnigaRowPanel.Controls.Add(this.SumDiffCorrEdit);
            this.KnigaRowPanel.Size = new System.Drawing.Size(1106, 191);
            this.KnigaRowPanel.Text = "Строка книги продаж";
            this.KnigaRowPanel.Controls.SetChildIndex(this.PoyasnTabControl, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.tdNum, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.currencyRP, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.byingSummVal, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.CurrencyLabel, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.INNPosrEdit, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.KPPPosrEdit, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.SumDiffCorrEdit, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.label5, 0);
            // 
            // CurrencyLabel
            // 
            this.CurrencyLabel.Location = new System.Drawing.Point(743, 66);
            //
            // INNPosrEdit
            //
            this.INNPosrEdit.Location = new System.Drawing.Point(560, 24);
            //
            // PoyasnTabControl
            //
            this.PoyasnTabControl.Size = new System.Drawing.Size(538, 172);
            //
            // KPPPosrEdit
            //
            this.KPPPosrEdit.Location = new System.Drawing.Point(743, 24);
            //
            // CorrectionPanel
            //
            this.CorrectionPanel.ExternalXMLField = "КнПродСтр";
            this.CorrectionPanel.Size = new System.Drawing.Size(1112, 257);
            //
            // CorrStrPanel
            // 
            this.CorrStrPanel.Size = new System.Drawing.Size(1106, 47);
            //
            // mainPanel
            // 
            this.mainPanel.Location = new System.Drawing.Point(0, 62);
            this.mainPanel.Size = new System.Drawing.Size(1112, 566);
            // 
            // BrowserTabControl
            // 
            this.BrowserTabControl.Size = new System.Drawing.Size(1112, 269);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Panel1MinSize = 220;
            this.splitContainer1.Size = new System.Drawing.Size(1112, 530);
            this.splitContainer1.SplitterDistance = 257;
            //
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(0, 628);
            this.panel1.Size = new System.Drawing.Size(1112, 47);
            // 
            // SumDiffCorrEdit
            //
            this.SumDiffCorrEdit.CheckPattern = "{$currency-}";
            this.SumDiffCorrEdit.Description = "Стоимость продаж по счету-фактуре, разница стоимости по корректировочному счету-фактуре (включая налог), в руб. и коп.";
            this.SumDiffCorrEdit.DontCheckEmpty = false;
            this.SumDiffCorrEdit.ExternalXMLField = "СтоимПродСФ";
            this.SumDiffCorrEdit.ExternalXMLWriteEmpty = false;
            this.SumDiffCorrEdit.form = null;
            this.SumDiffCorrEdit.IsDocHeader = false;
            this.SumDiffCorrEdit.IsExternalXMLAttr = true;
            this.SumDiffCorrEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.SumDiffCorrEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.SumDiffCorrEdit.LabelText = "В руб и коп.";
            this.SumDiffCorrEdit.Location = new System.Drawing.Point(743, 126);
            this.SumDiffCorrEdit.MaxTextLength = 20;
            this.SumDiffCorrEdit.Name = "SumDiffCorrEdit";
            this.SumDiffCorrEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.SumDiffCorrEdit.ReadOnly = false;
            this.SumDiffCorrEdit.Required = false;
            this.SumDiffCorrEdit.Size = new System.Drawing.Size(177, 42);
            this.SumDiffCorrEdit.TabIndex = 28;
            this.SumDiffCorrEdit.ToolTipText = null;
            this.SumDiffCorrEdit.TrimTextValue = false;
            this.SumDiffCorrEdit.XmlTagName = "СтоимПродРуб";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label5.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label5.Location = new System.Drawing.Point(549, 110);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(542, 13);
            this.label5.TabIndex = 29;
            this.label5.Text = "Стоимость продаж по СФ, разница стоимости по корректировочному СФ (включая НДС)";
            //
            // uc9
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1112, 675);
            this.Name = "uc9";
            this.Text = "Сведения из книги продаж Раздел 9";
            this.KnigaRowPanel.ResumeLayout(false);
            this.KnigaRowPanel.PerformLayout();
            this.CorrectionPanel.ResumeLayout(false);
            this.CorrStrPanel.ResumeLayout(false);
            this.CorrStrPanel.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

		#endregion
    }
}
