/*
 * Defines a document form with one required date field and a hidden, required text field holding a
 * fixed form title, both grouped under the ЕНВД4 XML field and written as XML attributes. The
 * constructor fills in the document type, code, version and file-name prefix, then builds the
 * controls unless plugins are still loading. createGenerator passes the form and the plugin's
 * current document to XmlGeneratorEnvd2, which produces the output XML.
 */
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.VisualComponents;
using System.Windows.Forms;

namespace CourierPluginCustomForms.UT_ENVD
{
    /// <summary>
    ///  Заявление о снятии с учета ИП в качестве НП ЕНВД (КНД 1112017) ред 5.02
    /// </summary>
    public class envd4_1112017_502 : Courier.NET.VisualComponents.CourierExtDocForm
    {
        private CourierGroupBox courierGroupBox1;
        private PropertyLabel propertyLabel1;
        private CourierDatePicker courierDatePicker1;
        /// <summary>
        /// Hidden, so the user never edits it; its preset text is exported as the НаимФорм
        /// attribute.
        /// </summary>
        private CourierTextBox courierTextBox1;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Document metadata is assigned before the loading check, so it is set even when control
        /// construction is skipped.
        /// </summary>
        public envd4_1112017_502()
        {
            this.FileNamePrefix = "UT_ENVD4_";
            this.DocType = "UT229";
            this.DocCode = "1112017";
            this.DocVersion = "5.02";

            // During plugin loading the constructor returns early and the controls are never
            // created.
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress)
                return;
            InitializeComponent();
        }

        public override Courier.NET.engine.IFormatXMLGenerator createGenerator()
        {
            // Unlike the organisation form, no organisation flag is passed to this generator.
            return new XmlGeneratorEnvd2(this, docPlugin.getDocument() as Courier.NET.DB.CourierDocument);
        }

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
        /// Adds the group box to documentPanel, which comes from the base form along with groupBox1
        /// and panel1, and moves panel1 below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierTextBox1 = new Courier.NET.VisualComponents.CourierTextBox();
            this.propertyLabel1 = new Courier.NET.VisualComponents.PropertyLabel();
            this.courierDatePicker1 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.groupBox1.SuspendLayout();
            this.documentPanel.SuspendLayout();
            this.courierGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(0, 60);
            // 
            // documentPanel
            // 
            this.documentPanel.Controls.Add(this.courierGroupBox1);
            this.documentPanel.Location = new System.Drawing.Point(0, 136);
            this.documentPanel.Size = new System.Drawing.Size(740, 113);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Location = new System.Drawing.Point(0, 249);
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.courierTextBox1);
            this.courierGroupBox1.Controls.Add(this.propertyLabel1);
            this.courierGroupBox1.Controls.Add(this.courierDatePicker1);
            this.courierGroupBox1.Description = "ЕНВД4";
            this.courierGroupBox1.ExternalXMLField = "ЕНВД4";
            this.courierGroupBox1.Location = new System.Drawing.Point(6, 19);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(728, 90);
            this.courierGroupBox1.TabIndex = 0;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "ЕНВД4";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // courierTextBox1
            // 
            this.courierTextBox1.BackColor = System.Drawing.Color.White;
            this.courierTextBox1.CheckPattern = null;
            this.courierTextBox1.DefaultProperty = null;
            this.courierTextBox1.Description = null;
            this.courierTextBox1.DontCheckEmpty = false;
            this.courierTextBox1.ExternalXMLField = "НаимФорм";
            this.courierTextBox1.ExternalXMLWriteEmpty = false;
            this.courierTextBox1.IsDocHeader = false;
            this.courierTextBox1.IsExternalXMLAttr = true;
            this.courierTextBox1.Location = new System.Drawing.Point(29, 54);
            this.courierTextBox1.Name = "courierTextBox1";
            this.courierTextBox1.Required = true;
            this.courierTextBox1.Size = new System.Drawing.Size(100, 20);
            this.courierTextBox1.TabIndex = 5;
            this.courierTextBox1.Text = "Заявление о снятии с учета индивидуального предпринимателя в качестве нало" +
    "гоплательщика единого налога на вмененный доход для отдельных видов деятельнос" +
    "ти";
            this.courierTextBox1.ToolTipText = null;
            this.courierTextBox1.TrimTextValue = false;
            this.courierTextBox1.Visible = false;
            this.courierTextBox1.XmlTagName = "courierTextBox1_НаимФорм";
            // 
            // propertyLabel1
            // 
            this.propertyLabel1.AutoSize = true;
            this.propertyLabel1.Location = new System.Drawing.Point(26, 23);
            this.propertyLabel1.Name = "propertyLabel1";
            this.propertyLabel1.PropertyName = null;
            this.propertyLabel1.Size = new System.Drawing.Size(296, 13);
            this.propertyLabel1.TabIndex = 4;
            this.propertyLabel1.Text = "Дата прекращения предпринимательской деятельности";
            // 
            // courierDatePicker1
            // 
            this.courierDatePicker1.BackColor = System.Drawing.Color.White;
            this.courierDatePicker1.CheckPattern = null;
            this.courierDatePicker1.Description = null;
            this.courierDatePicker1.DontCheckEmpty = false;
            this.courierDatePicker1.ExternalXMLField = "ДатаПрекрПД";
            this.courierDatePicker1.ExternalXMLWriteEmpty = false;
            this.courierDatePicker1.IsDocHeader = false;
            this.courierDatePicker1.IsExternalXMLAttr = true;
            this.courierDatePicker1.Location = new System.Drawing.Point(328, 19);
            this.courierDatePicker1.Name = "courierDatePicker1";
            this.courierDatePicker1.Required = true;
            this.courierDatePicker1.Size = new System.Drawing.Size(200, 20);
            this.courierDatePicker1.TabIndex = 3;
            this.courierDatePicker1.ToolTipText = null;
            this.courierDatePicker1.XmlTagName = "courierDatePicker1_ДатаПрекрЕНВД";
            // 
            // envd4_1112017_502
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(740, 296);
            this.Name = "envd4_1112017_502";
            this.Text = "Заявление о снятии с учета индивидуального предпринимателя в качестве НП ЕНВД (" +
    "КНД 1112017)";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.documentPanel.ResumeLayout(false);
            this.courierGroupBox1.ResumeLayout(false);
            this.courierGroupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
