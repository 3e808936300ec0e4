/*
 * Edits one invoice entry with the buyer's ИНН and КПП, the sums with and without tax and the
 * currency, and turns it into XML for transport. The constructor sets DocType and, unless plugins
 * are loading, builds the controls, hides the toolbar and sets the row template. On each init
 * call, after the base initialisation, older document versions get the buyer КПП field disabled.
 * When XML is generated, the correction checkbox chooses the element name, and then the base
 * generation runs. The ИНН field's handler writes the buyer node, and fixTrebNode reshapes the
 * generated node.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.VisualComponents;
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.util;
using Courier.NET.Properties;


namespace CourierPluginCustomForms.uc.uc1160200
{
  public class uc12 : baseHeader
  {
    private Courier.NET.VisualComponents.CourierLabeledEdit INNPokupEdit;
    private Label courierLabel1;
    public CourierLabeledEdit SumNoTaxEdit;
    public ReferencePicker currencyRP;
    public CourierLabeledEdit SumWithTaxEdit;
    private CourierLabeledEdit KPPPokupEdit;
    private System.ComponentModel.IContainer components = null;

    public uc12()
    {
      base.DocType = "UC12SubEdit";

      // While plugins are loading, only DocType is set and the controls are never created.
      if (GenericPluginsManager.pluginsLoadingInProgress)
        return;
      
      InitializeComponent();

      toolBar.Visible = false;

      knigaRowTemplate = "1151001-0000120_5.04_Row.xsl";

      this.Text = "Сведения из счетов-фактур, выставленных лицами, указанными в п. 5 ст. 173 НК РФ";
    }

    public override void init(CourierEngine engine)
    {
      base.init(engine);
      // The version check runs on every init call, after the base initialisation has finished.
      fixForDocVersion();
    }

    private void fixForDocVersion()
    {
      Form1160200 f = this.ParentEditForm as Form1160200;
      // Returns quietly when the form has no Form1160200 parent, leaving the КПП field enabled.
      if (f == null)
        return;

      string docVer = f.DocVersion;
      // Ordinal string compare, so "5.01" disables the buyer КПП but "5.02" and later keep it.
      if (docVer.CompareTo("5.02") < 0)
      {
        KPPPokupEdit.Enabled = false;
      }

    }


    protected override void fixTrebNode(XmlNode node)
    {
      base.fixTrebNode(node);
      // These two attributes are stripped from the node on every call, after the base handling.
      XmlUtil.removeAttr(node, "РазНДСКСчФУм");
      XmlUtil.removeAttr(node, "СумНалПокуп");

      if (!CorrectionBox.Checked)
      {
        XmlNode main = node.ParentNode;
        foreach (XmlAttribute a in node.Attributes)
        {
          // Without a correction, every attribute of the generated node is copied onto its parent
          // and its inner XML replaces the parent's, so the data sits directly under the parent.
          XmlUtil.setAttrValue(main, a.Name, a.Value);
        }

        // node is a child of main, so replacing main's inner XML also removes node itself; only
        // its copied attributes and its children stay.
        main.InnerXml = node.InnerXml;
      }
    }

    public override XmlNode generateXmlForTransport(XmlNode parent)
    {
      // The correction checkbox picks the element name before the base generation reads it.
      mainPanel.ExternalXMLField = CorrectionBox.Checked ? "СведРасхСчФ" : "СведСоотвСчФ";
      // afterGenerate receives the node that the base generation just produced, so the element
      // name set above is already applied to it.
      XmlNode node = generateXmlForTransportBase(parent);
      afterGenerate(node);
      return node;
    }

    private XmlNode INNPokupEdit_GenerateExternalXml(object sender, XmlNode parent)
    {
      // A disabled КПП field passes an empty string, so no КПП value reaches the buyer node.
      return fillOrgSvedNode(parent, INNPokupEdit.ExternalXMLField, INNPokupEdit.getValue(), KPPPokupEdit.Enabled?KPPPokupEdit.getValue() : "");
    }

    /// <summary>
    /// Returns true when the check passes. For example, ИНН "123456789012" (12 characters) with КПП
    /// "123456789" fails, while the same КПП with a 10-character ИНН passes.
    /// </summary>
    private bool KPPPokupEdit_CustomCheck(object sender, out string errorMessage)
    {
      errorMessage = "";

      // A 12-digit ИНН must come with an empty КПП; a 10-digit ИНН accepts either.
      if (INNPokupEdit.getValue().Length == 12 && KPPPokupEdit.getValue() != "")
        errorMessage = "Для данного ИНН не должен указываться КПП";

      return errorMessage == "";
    }

    /// <summary> 
    /// Освободить все используемые ресурсы.
    /// </summary>
    /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
    protected override void Dispose(bool disposing)
    {
      // components is disposed only on a managed dispose and only if it exists; the base class is
      // disposed in every case.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Код, автоматически созданный конструктором форм Windows

    /// <summary> 
    /// Требуемый метод для поддержки конструктора — не изменяйте 
    /// содержимое этого метода с помощью редактора кода.
    /// </summary>
    private void InitializeComponent()
    {
            this.INNPokupEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabel1 = new System.Windows.Forms.Label();
            this.SumNoTaxEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.currencyRP = new Courier.NET.VisualComponents.ReferencePicker();
            this.SumWithTaxEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.KPPPokupEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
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
            // strNum
            // 
            this.strNum.Enabled = false;
            this.strNum.Location = new System.Drawing.Point(139, 11);
            this.strNum.Visible = false;
            // 
            // label2
            // 
            this.label2.Enabled = false;
            this.label2.Location = new System.Drawing.Point(247, 2);
            this.label2.Visible = false;
            // 
            // CorrectionBox
            // 
            this.CorrectionBox.Location = new System.Drawing.Point(24, 11);
            // 
            // CorrectionPanel
            // 
            this.CorrectionPanel.Controls.Add(this.KPPPokupEdit);
            this.CorrectionPanel.Controls.Add(this.INNPokupEdit);
            this.CorrectionPanel.Controls.Add(this.SumWithTaxEdit);
            this.CorrectionPanel.Controls.Add(this.courierLabel1);
            this.CorrectionPanel.Controls.Add(this.SumNoTaxEdit);
            this.CorrectionPanel.Controls.Add(this.currencyRP);
            this.CorrectionPanel.ExternalXMLField = "ВСчФ_173.5";
            this.CorrectionPanel.Size = new System.Drawing.Size(1080, 200);
            this.CorrectionPanel.Controls.SetChildIndex(this.currencyRP, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.CorrStrPanel, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.SumNoTaxEdit, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.courierLabel1, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.SumWithTaxEdit, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.INNPokupEdit, 0);
            this.CorrectionPanel.Controls.SetChildIndex(this.KPPPokupEdit, 0);
            // 
            // CorrStrPanel
            // 
            this.CorrStrPanel.Size = new System.Drawing.Size(1074, 41);
            // 
            // corrSFNum
            // 
            this.corrSFNum.Enabled = false;
            this.corrSFNum.Visible = false;
            // 
            // label3
            // 
            this.label3.Enabled = false;
            this.label3.Visible = false;
            // 
            // sfNum
            // 
            this.sfNum.ExternalXMLField = "НомСчФ";
            this.sfNum.Size = new System.Drawing.Size(127, 34);
            // 
            // courierDatePicker1
            // 
            this.courierDatePicker1.Enabled = false;
            this.courierDatePicker1.Visible = false;
            // 
            // sfDate
            // 
            this.sfDate.ExternalXMLField = "ДатаСчФ";
            this.sfDate.Location = new System.Drawing.Point(136, 15);
            // 
            // corrSFCorrNumber
            // 
            this.corrSFCorrNumber.Enabled = false;
            this.corrSFCorrNumber.Visible = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(140, 2);
            // 
            // label4
            // 
            this.label4.Enabled = false;
            this.label4.Visible = false;
            // 
            // sfCorrNum
            // 
            this.sfCorrNum.Enabled = false;
            this.sfCorrNum.Location = new System.Drawing.Point(250, 17);
            this.sfCorrNum.Visible = false;
            // 
            // corrSFDate
            // 
            this.corrSFDate.Enabled = false;
            this.corrSFDate.Visible = false;
            // 
            // sfCorrDate
            // 
            this.sfCorrDate.Enabled = false;
            this.sfCorrDate.Location = new System.Drawing.Point(339, 17);
            this.sfCorrDate.Visible = false;
            // 
            // mainPanel
            // 
            this.mainPanel.Location = new System.Drawing.Point(0, 62);
            this.mainPanel.Size = new System.Drawing.Size(1080, 425);
            // 
            // BrowserTabControl
            // 
            this.BrowserTabControl.Size = new System.Drawing.Size(1080, 185);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Panel1MinSize = 130;
            this.splitContainer1.Size = new System.Drawing.Size(1080, 389);
            this.splitContainer1.SplitterDistance = 200;
            // 
            // CodeOperLabel
            // 
            this.CodeOperLabel.Enabled = false;
            this.CodeOperLabel.Visible = false;
            // 
            // OperCodesPicker
            // 
            this.OperCodesPicker.Enabled = false;
            this.OperCodesPicker.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(0, 487);
            this.panel1.Size = new System.Drawing.Size(1080, 47);
            // 
            // F12HintLabel
            // 
            this.F12HintLabel.ForeColor = System.Drawing.Color.FloralWhite;
            // 
            // INNPokupEdit
            // 
            this.INNPokupEdit.CheckPattern = "{$inn}";
            this.INNPokupEdit.Description = null;
            this.INNPokupEdit.DontCheckEmpty = false;
            this.INNPokupEdit.ExternalXMLField = "СвПокуп";
            this.INNPokupEdit.ExternalXMLWriteEmpty = false;
            this.INNPokupEdit.form = null;
            this.INNPokupEdit.IsDocHeader = false;
            this.INNPokupEdit.IsExternalXMLAttr = true;
            this.INNPokupEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.INNPokupEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.INNPokupEdit.LabelText = "ИНН Покупателя";
            this.INNPokupEdit.Location = new System.Drawing.Point(112, 63);
            this.INNPokupEdit.MaxTextLength = 12;
            this.INNPokupEdit.Name = "INNPokupEdit";
            this.INNPokupEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.OnLeft;
            this.INNPokupEdit.ReadOnly = false;
            this.INNPokupEdit.Required = false;
            this.INNPokupEdit.Size = new System.Drawing.Size(210, 21);
            this.INNPokupEdit.TabIndex = 0;
            this.INNPokupEdit.ToolTipText = null;
            this.INNPokupEdit.TrimTextValue = false;
            this.INNPokupEdit.XmlTagName = "ИННПокуп";
            this.INNPokupEdit.GenerateExternalXml += new Courier.NET.VisualComponents.CourierLabeledEdit.GenerateXMLEventHandler(this.INNPokupEdit_GenerateExternalXml);
            // 
            // courierLabel1
            // 
            this.courierLabel1.AutoSize = true;
            this.courierLabel1.Location = new System.Drawing.Point(372, 96);
            this.courierLabel1.Name = "courierLabel1";
            this.courierLabel1.Size = new System.Drawing.Size(45, 13);
            this.courierLabel1.TabIndex = 32;
            this.courierLabel1.Text = "Валюта";
            // 
            // SumNoTaxEdit
            // 
            this.SumNoTaxEdit.CheckPattern = "{$currency}";
            this.SumNoTaxEdit.Description = null;
            this.SumNoTaxEdit.DontCheckEmpty = false;
            this.SumNoTaxEdit.ExternalXMLField = "СтоимТовБНалВс";
            this.SumNoTaxEdit.ExternalXMLWriteEmpty = false;
            this.SumNoTaxEdit.form = null;
            this.SumNoTaxEdit.IsDocHeader = false;
            this.SumNoTaxEdit.IsExternalXMLAttr = true;
            this.SumNoTaxEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.SumNoTaxEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.SumNoTaxEdit.LabelText = "Стоимость товаров без налога всего";
            this.SumNoTaxEdit.Location = new System.Drawing.Point(7, 119);
            this.SumNoTaxEdit.MaxTextLength = 20;
            this.SumNoTaxEdit.Name = "SumNoTaxEdit";
            this.SumNoTaxEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.OnLeft;
            this.SumNoTaxEdit.ReadOnly = false;
            this.SumNoTaxEdit.Required = false;
            this.SumNoTaxEdit.Size = new System.Drawing.Size(317, 21);
            this.SumNoTaxEdit.TabIndex = 29;
            this.SumNoTaxEdit.ToolTipText = null;
            this.SumNoTaxEdit.TrimTextValue = false;
            this.SumNoTaxEdit.XmlTagName = "СтоимТовБНалВс";
            // 
            // currencyRP
            // 
            this.currencyRP.AllowCustomValue = false;
            this.currencyRP.CheckPattern = null;
            this.currencyRP.Description = null;
            this.currencyRP.DontCheckEmpty = false;
            this.currencyRP.ExternalXMLField = "ОКВ";
            this.currencyRP.ExternalXMLWriteEmpty = false;
            this.currencyRP.form = null;
            this.currencyRP.IsDocHeader = false;
            this.currencyRP.IsExternalXMLAttr = true;
            this.currencyRP.Location = new System.Drawing.Point(423, 90);
            this.currencyRP.Name = "currencyRP";
            this.currencyRP.ReferenceCategory = "Currency";
            this.currencyRP.Required = false;
            this.currencyRP.SelectCriteria = null;
            this.currencyRP.Size = new System.Drawing.Size(115, 26);
            this.currencyRP.TabIndex = 31;
            this.currencyRP.TextTemplate = null;
            this.currencyRP.ToolTipText = null;
            this.currencyRP.UseKeyAsValueText = true;
            this.currencyRP.XmlTagName = "ОКВ";
            // 
            // SumWithTaxEdit
            // 
            this.SumWithTaxEdit.CheckPattern = "{$currency}";
            this.SumWithTaxEdit.Description = null;
            this.SumWithTaxEdit.DontCheckEmpty = false;
            this.SumWithTaxEdit.ExternalXMLField = "СтоимТовСНалВс";
            this.SumWithTaxEdit.ExternalXMLWriteEmpty = false;
            this.SumWithTaxEdit.form = null;
            this.SumWithTaxEdit.IsDocHeader = false;
            this.SumWithTaxEdit.IsExternalXMLAttr = true;
            this.SumWithTaxEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.SumWithTaxEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.SumWithTaxEdit.LabelText = "Стоимость товаров с налогом всего";
            this.SumWithTaxEdit.Location = new System.Drawing.Point(12, 92);
            this.SumWithTaxEdit.MaxTextLength = 20;
            this.SumWithTaxEdit.Name = "SumWithTaxEdit";
            this.SumWithTaxEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.OnLeft;
            this.SumWithTaxEdit.ReadOnly = false;
            this.SumWithTaxEdit.Required = false;
            this.SumWithTaxEdit.Size = new System.Drawing.Size(310, 21);
            this.SumWithTaxEdit.TabIndex = 33;
            this.SumWithTaxEdit.ToolTipText = null;
            this.SumWithTaxEdit.TrimTextValue = false;
            this.SumWithTaxEdit.XmlTagName = "СтоимТовСНалВс";
            // 
            // KPPPokupEdit
            // 
            this.KPPPokupEdit.CheckPattern = "{$kpp}";
            this.KPPPokupEdit.Description = null;
            this.KPPPokupEdit.DontCheckEmpty = false;
            this.KPPPokupEdit.ExternalXMLField = "";
            this.KPPPokupEdit.ExternalXMLWriteEmpty = false;
            this.KPPPokupEdit.form = null;
            this.KPPPokupEdit.IsDocHeader = false;
            this.KPPPokupEdit.IsExternalXMLAttr = true;
            this.KPPPokupEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.KPPPokupEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.KPPPokupEdit.LabelText = "КПП Покупателя";
            this.KPPPokupEdit.Location = new System.Drawing.Point(328, 63);
            this.KPPPokupEdit.MaxTextLength = 9;
            this.KPPPokupEdit.Name = "KPPPokupEdit";
            this.KPPPokupEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.OnLeft;
            this.KPPPokupEdit.ReadOnly = false;
            this.KPPPokupEdit.Required = false;
            this.KPPPokupEdit.Size = new System.Drawing.Size(210, 21);
            this.KPPPokupEdit.TabIndex = 34;
            this.KPPPokupEdit.ToolTipText = null;
            this.KPPPokupEdit.TrimTextValue = false;
            this.KPPPokupEdit.XmlTagName = "КПППокуп";
            this.KPPPokupEdit.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.KPPPokupEdit_CustomCheck);
            // 
            // uc12
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1080, 534);
            this.Name = "uc12";
            this.Text = "Раздел 12";
            this.CorrectionPanel.ResumeLayout(false);
            this.CorrectionPanel.PerformLayout();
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
