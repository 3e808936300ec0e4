/*
 * Adapts the inherited uc8 row form to the additional sheet of the purchase book. It sets its own
 * DocType, row template and title, and resizes the inherited controls. The constructor returns
 * before building any controls while plugins are loading, so at that point only DocType is set.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Xsl;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using MelveLin.util;   

namespace CourierPluginCustomForms.uc.uc1160200
{
    [CourierDocFormAttribute]  
    public class uc81 : uc.uc1160200.uc8  
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public uc81() : base()
        {
            this.DocType = "UC81SubEdit";

            // While plugins are loading, the form is only instantiated for its DocType, so
            // controls are not built.
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress) return;
            InitializeComponent();

            // Row template for this sheet; the Text set here overrides the one assigned in
            // InitializeComponent.
            this.knigaRowTemplate = "1151001-0000081_5.04_Row.xsl";
            this.Text = "Сведения из дополнительного листа книги покупок";
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Creates no new controls. It only changes uc8's existing ones (sizes, the KPP check
        /// pattern and the CorrectionPanel XML field) between the paired suspend and resume layout
        /// calls.
        /// </summary>
        private void InitializeComponent()
        {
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
            // KnigaRowPanel
            //
            this.KnigaRowPanel.Size = new System.Drawing.Size(1079, 176);
            // 
            // PoyasnTabControl
            // 
            this.PoyasnTabControl.Size = new System.Drawing.Size(538, 157);
            //
            // KPPPosrEdit
            //
            this.KPPPosrEdit.CheckPattern = "{$kpp}";
            //
            // CorrectionPanel
            //
            this.CorrectionPanel.ExternalXMLField = "КнПокДЛСтр";
            this.CorrectionPanel.Size = new System.Drawing.Size(1085, 242);
            //
            // mainPanel
            // 
            this.mainPanel.Location = new System.Drawing.Point(0, 62);
            this.mainPanel.Size = new System.Drawing.Size(1085, 542);
            // 
            // BrowserTabControl
            // 
            this.BrowserTabControl.Size = new System.Drawing.Size(1085, 260);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Size = new System.Drawing.Size(1085, 506);
            this.splitContainer1.SplitterDistance = 242;

            //
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(0, 604);
            //
            // uc81
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(1085, 651);
            this.Name = "uc81";
            this.Text = "Сведения из книги покупок Раздел 8.1";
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
