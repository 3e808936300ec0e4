/*
 * Builds a form panel whose group box maps to one XML element. Two required labeled edits write
 * their values as XML attributes, and a clone tab control paired with a tab strip holds the detail
 * panels. All layout is set in InitializeComponent, which the constructor runs once.
 */
using Courier.NET.GUI;
using System.Windows.Forms;
using Courier.NET;
using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms.uc
{
    /// <summary>
    /// Panel for the disclosure group written under the XML element in
    /// courierGroupBox1.ExternalXMLField. Docked Top controls stack in reverse Controls order, so
    /// partOfEngage sits above serNumUc and the tab strip. The Fill tab control takes the rest.
    /// </summary>
    public class uc_1120411_RASK_UC : Courier.NET.VisualComponents.CourierUserControl
    {
        private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox1;
        /// <summary>
        /// The pattern allows 1 to 8 integer digits and an optional dot with 1 to 5 decimals, so
        /// "12.5" passes and "12." fails; 8 + 1 + 5 gives the MaxTextLength of 14.
        /// </summary>
        private Courier.NET.VisualComponents.CourierLabeledEdit partOfEngage;
        /// <summary>
        /// Accepts exactly five digits, such as "00012"; a MaxTextLength of 5 matches the pattern.
        /// </summary>
        private Courier.NET.VisualComponents.CourierLabeledEdit serNumUc;
        /// <summary>
        /// Linked both ways with courierMultitabControls1, through MultiTabControls here and
        /// ClonedTabControl there.
        /// </summary>
        private Courier.NET.VisualComponents.CourierCloneTabControl courierCloneTabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private Courier.NET.VisualComponents.CourierMultitabControls courierMultitabControls1;
        /// <summary>
        /// The single details panel lives on tabPage1. Further detail tabs come from
        /// courierCloneTabControl1 paired with courierMultitabControls1.
        /// </summary>
        private uc.uc1120411.uc1120411_501_SVED_UC_POSL uc1120411_501_SVED_UC_POSL1;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public uc_1120411_RASK_UC()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Components are released only on explicit disposal, not from a finalizer.
            if( disposing )
            {
                // InitializeComponent never assigns components, so it stays null here.
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierCloneTabControl1 = new Courier.NET.VisualComponents.CourierCloneTabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.uc1120411_501_SVED_UC_POSL1 = new CourierPluginCustomForms.uc.uc1120411.uc1120411_501_SVED_UC_POSL();

            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.courierMultitabControls1 = new Courier.NET.VisualComponents.CourierMultitabControls();
            this.serNumUc = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.partOfEngage = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox1.SuspendLayout();
            this.courierCloneTabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.courierCloneTabControl1);
            this.courierGroupBox1.Controls.Add(this.courierMultitabControls1);
            this.courierGroupBox1.Controls.Add(this.serNumUc);
            this.courierGroupBox1.Controls.Add(this.partOfEngage);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "РаскрУчИО";
            this.courierGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(588, 200);
            this.courierGroupBox1.TabIndex = 0;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Раскрытие участия в иностранной организации";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // courierCloneTabControl1
            // 
            this.courierCloneTabControl1.CheckPattern = null;
            this.courierCloneTabControl1.Controls.Add(this.tabPage1);
            this.courierCloneTabControl1.Controls.Add(this.tabPage2);
            this.courierCloneTabControl1.Description = null;
            this.courierCloneTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierCloneTabControl1.DontCheckEmpty = false;
            this.courierCloneTabControl1.DynamicTabs = false;
            this.courierCloneTabControl1.ExternalXMLField = null;
            this.courierCloneTabControl1.form = null;
            this.courierCloneTabControl1.IsDocHeader = false;
            this.courierCloneTabControl1.Location = new System.Drawing.Point(3, 90);
            this.courierCloneTabControl1.ManuallyNamedTabs = false;
            this.courierCloneTabControl1.MultiTabControls = this.courierMultitabControls1;
            this.courierCloneTabControl1.Name = "courierCloneTabControl1";
            this.courierCloneTabControl1.Required = false;
            this.courierCloneTabControl1.SelectedIndex = 0;
            this.courierCloneTabControl1.Size = new System.Drawing.Size(582, 107);
            this.courierCloneTabControl1.TabIndex = 22;
            this.courierCloneTabControl1.TabNumPrefix = null;
            this.courierCloneTabControl1.ToolTipText = null;
            this.courierCloneTabControl1.TotalNumField = null;
            this.courierCloneTabControl1.XmlTagName = "courierCloneTabControl1_";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.uc1120411_501_SVED_UC_POSL1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(574, 81);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // uc1120411_501_SVED_UC_POSL1
            // 
            this.uc1120411_501_SVED_UC_POSL1.Description = null;
            this.uc1120411_501_SVED_UC_POSL1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uc1120411_501_SVED_UC_POSL1.ExternalXMLField = null;
            this.uc1120411_501_SVED_UC_POSL1.Location = new System.Drawing.Point(3, 3);
            this.uc1120411_501_SVED_UC_POSL1.Name = "uc1120411_501_SVED_UC_POSL1";
            this.uc1120411_501_SVED_UC_POSL1.Size = new System.Drawing.Size(568, 75);
            this.uc1120411_501_SVED_UC_POSL1.TabIndex = 0;
            this.uc1120411_501_SVED_UC_POSL1.ToolTipText = null;
            this.uc1120411_501_SVED_UC_POSL1.XmlTagName = null;

            // 
            // tabPage2
            // 
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(574, 81);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // courierMultitabControls1
            // 
            this.courierMultitabControls1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.courierMultitabControls1.ClonedTabControl = this.courierCloneTabControl1;
            this.courierMultitabControls1.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierMultitabControls1.EmptyLabel = null;
            this.courierMultitabControls1.Location = new System.Drawing.Point(3, 61);
            this.courierMultitabControls1.Name = "courierMultitabControls1";
            this.courierMultitabControls1.Size = new System.Drawing.Size(582, 29);
            this.courierMultitabControls1.TabIndex = 21;
            this.courierMultitabControls1.TabTitleCtrlName = null;
            // 
            // serNumUc
            // 
            this.serNumUc.CheckPattern = "^(\\d{5})$";
            this.serNumUc.Description = "Номер последовательности участия";
            this.serNumUc.Dock = System.Windows.Forms.DockStyle.Top;
            this.serNumUc.DontCheckEmpty = false;
            this.serNumUc.ExternalXMLField = "НомерПосл";
            this.serNumUc.ExternalXMLWriteEmpty = false;
            this.serNumUc.form = null;
            this.serNumUc.IsDocHeader = false;
            this.serNumUc.IsExternalXMLAttr = true;
            this.serNumUc.LabelColor = System.Drawing.Color.Black;
            this.serNumUc.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.serNumUc.LabelText = "Номер последовательности участия";
            this.serNumUc.Location = new System.Drawing.Point(3, 39);
            this.serNumUc.MaxTextLength = 5;
            this.serNumUc.Name = "serNumUc";
            this.serNumUc.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.serNumUc.ReadOnly = false;
            this.serNumUc.Required = true;
            this.serNumUc.Size = new System.Drawing.Size(582, 22);
            this.serNumUc.TabIndex = 20;
            this.serNumUc.ToolTipText = "Номер последовательности участия";
            this.serNumUc.TrimTextValue = false;
            this.serNumUc.XmlTagName = "serNumUc";
            // 
            // partOfEngage
            // 
            this.partOfEngage.CheckPattern = "^(\\d{1,8}(\\.\\d{1,5})?)$";
            this.partOfEngage.Description = "Доля косвенного участия в последовательности – итого, %";
            this.partOfEngage.Dock = System.Windows.Forms.DockStyle.Top;
            this.partOfEngage.DontCheckEmpty = false;
            this.partOfEngage.ExternalXMLField = "ДоляКосвПослИт";
            this.partOfEngage.ExternalXMLWriteEmpty = false;
            this.partOfEngage.form = null;
            this.partOfEngage.IsDocHeader = false;
            this.partOfEngage.IsExternalXMLAttr = true;
            this.partOfEngage.LabelColor = System.Drawing.Color.Black;
            this.partOfEngage.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.partOfEngage.LabelText = "Доля косвенного участия в последовательности – итого, %";
            this.partOfEngage.Location = new System.Drawing.Point(3, 16);
            this.partOfEngage.MaxTextLength = 14;
            this.partOfEngage.Name = "partOfEngage";
            this.partOfEngage.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.partOfEngage.ReadOnly = false;
            this.partOfEngage.Required = true;
            this.partOfEngage.Size = new System.Drawing.Size(582, 23);
            this.partOfEngage.TabIndex = 19;
            this.partOfEngage.ToolTipText = "Доля косвенного участия в последовательности – итого, %";
            this.partOfEngage.TrimTextValue = false;
            this.partOfEngage.XmlTagName = "partOfEngage";
            // 
            // uc_1120411_RASK_UC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.courierGroupBox1);
            this.Name = "uc_1120411_RASK_UC";
            this.Size = new System.Drawing.Size(588, 200);
            this.courierGroupBox1.ResumeLayout(false);
            this.courierCloneTabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
