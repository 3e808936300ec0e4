/*
 * Reuses the section-9 edit form for rows of the sales book's additional sheet. Everything comes
 * from uc9 except DocType, the row XSL template, the correction panel's XML element name, the КПП
 * check on the intermediary field, and the sizes.
 */
using System.Windows.Forms;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using Courier.NET.Properties;
using System.Drawing;
using System.Xml.XPath;
using MelveLin.engine;
using MelveLin.util;

namespace CourierPluginCustomForms.uc.uc1160200
{
  [CourierDocForm(typeof(Courier.NET.VisualComponents.CourierDocumentBaseForm), ".Раздел 9/1.Строки 1-1а. Из дополнительного листа к Разделу 9: графы 5 и 6 Дополнительного листа")]
  public class uc91 : uc9
  {
    public uc91()
    {
      base.DocType = "UC91SubEdit";

      // Construction stops here while plugins load, leaving only DocType set.
      if (GenericPluginsManager.pluginsLoadingInProgress)
        return;

      // Constructs only the controls and overrides for this subclass; the rest comes from uc9.
      InitializeComponent();

      // Row template replaces the one set by uc9 so the sales-book additional-sheet rows are
      // rendered.
      knigaRowTemplate = "1151001-0000091_5.04_Row.xsl";

      this.Text = "Сведения из дополнительного листа книги продаж";
    }

    /// <summary>
    /// Adjusts controls that uc9's construction has already created, and adds none of its own.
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
            this.KnigaRowPanel.Size = new System.Drawing.Size(1106, 191);
            // 
            // PoyasnTabControl
            // 
            this.PoyasnTabControl.Size = new System.Drawing.Size(538, 172);
            // 
            // KPPPosrEdit
            // 
            this.KPPPosrEdit.CheckPattern = "{$kpp}";
            // 
            // CorrectionPanel
            // 
            this.CorrectionPanel.ExternalXMLField = "КнПродДЛСтр";
            this.CorrectionPanel.Size = new System.Drawing.Size(1112, 257);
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
            this.splitContainer1.Size = new System.Drawing.Size(1112, 530);
            this.splitContainer1.SplitterDistance = 257;
            // 
            // uc91
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(1112, 675);
            this.Name = "uc91";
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
  }
}
