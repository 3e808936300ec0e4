/*
 * Lays out a Courier form section whose outer group box, with ExternalXMLField "РаскрУчИОКосв",
 * stacks a header group box ("СвУчКосвИО") and a tab strip above a clone tab control. The header
 * holds three required labeled edits; their values must match CheckPattern. partOfEngage takes 1–8
 * digits with an optional point and 1–5 more digits, so "12" and "12.5" pass but "12." fails. The
 * clone tab control's one page hosts a uc_1120411_RASK_UC filling it.
 */
using System.Windows.Forms;
using System.Drawing;

using MelveLin.util;
using MelveLin.GUI;

namespace CourierPluginCustomForms.uc
{
    /// <summary>
    /// Класс реализующий интерфейсные элементы пользовательского компонента ФЛК 
    /// </summary>
    public class uc1120411_501_RASK_POR_UC : Courier.NET.VisualComponents.CourierUserControl
    {
        private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox1;
        /// <summary>
        /// Pattern is 1–8 digits, any single character, then 1–5 digits, e.g. "12.5"; MaxTextLength
        /// 14 is 8 + 1 + 5.
        /// </summary>
        private Courier.NET.VisualComponents.CourierLabeledEdit partOfEngage;
        /// <summary>
        /// Docks to the top at 77 pixels high; its three edits are anchored or placed at fixed
        /// points inside it.
        /// </summary>
        private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox2;
        /// <summary>
        /// Required, with no CheckPattern, and limited to 1000 characters.
        /// </summary>
        private Courier.NET.VisualComponents.CourierLabeledEdit orgNameRus;
        private Courier.NET.VisualComponents.CourierCloneTabControl courierCloneTabControl1;
        private TabPage tabPage1;
        /// <summary>
        /// Value must be "ИО-" plus five digits, 8 characters in all, which matches MaxTextLength.
        /// </summary>
        private Courier.NET.VisualComponents.CourierLabeledEdit orgNum;
        private System.ComponentModel.IContainer components = null;

        public uc1120411_501_RASK_POR_UC()
        {
            // Every control field stays null until this call creates and wires it.
            InitializeComponent();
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

        #region Визуальные компоненты

        /// <summary>
        /// Docking depends on Controls.Add order: courierGroupBox2 and the tab strip stack at the
        /// top, and the tab control fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierCloneTabControl1 = new Courier.NET.VisualComponents.CourierCloneTabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.uc_1120411_RASK_UC1 = new CourierPluginCustomForms.uc.uc_1120411_RASK_UC();
            this.courierMultitabControls1 = new Courier.NET.VisualComponents.CourierMultitabControls();
            this.courierGroupBox2 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.orgNum = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.orgNameRus = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.partOfEngage = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox1.SuspendLayout();
            this.courierCloneTabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.courierGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.courierCloneTabControl1);
            this.courierGroupBox1.Controls.Add(this.courierMultitabControls1);
            this.courierGroupBox1.Controls.Add(this.courierGroupBox2);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "РаскрУчИОКосв";
            this.courierGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(675, 390);
            this.courierGroupBox1.TabIndex = 0;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Раскрытие порядка участия налогоплательщика в иностранной организации при наличии" +
                " косвенного участия";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // courierCloneTabControl1
            // 
            this.courierCloneTabControl1.CheckPattern = null;
            this.courierCloneTabControl1.Controls.Add(this.tabPage1);
            this.courierCloneTabControl1.Description = null;
            this.courierCloneTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierCloneTabControl1.DontCheckEmpty = false;
            this.courierCloneTabControl1.DynamicTabs = false;
            this.courierCloneTabControl1.ExternalXMLField = null;
            this.courierCloneTabControl1.form = null;
            this.courierCloneTabControl1.IsDocHeader = false;
            this.courierCloneTabControl1.Location = new System.Drawing.Point(3, 122);
            this.courierCloneTabControl1.ManuallyNamedTabs = false;
            this.courierCloneTabControl1.MultiTabControls = this.courierMultitabControls1;
            this.courierCloneTabControl1.Name = "courierCloneTabControl1";
            this.courierCloneTabControl1.Required = false;
            this.courierCloneTabControl1.SelectedIndex = 0;
            this.courierCloneTabControl1.Size = new System.Drawing.Size(669, 265);
            this.courierCloneTabControl1.TabIndex = 1;
            this.courierCloneTabControl1.TabNumPrefix = null;
            this.courierCloneTabControl1.ToolTipText = null;
            this.courierCloneTabControl1.TotalNumField = null;
            this.courierCloneTabControl1.XmlTagName = "courierCloneTabControl1_";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.uc_1120411_RASK_UC1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(661, 239);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // uc_1120411_RASK_UC1
            // 
            this.uc_1120411_RASK_UC1.Description = null;
            this.uc_1120411_RASK_UC1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uc_1120411_RASK_UC1.ExternalXMLField = null;
            this.uc_1120411_RASK_UC1.Location = new System.Drawing.Point(3, 3);
            this.uc_1120411_RASK_UC1.Name = "uc_1120411_RASK_UC1";
            this.uc_1120411_RASK_UC1.Size = new System.Drawing.Size(655, 233);
            this.uc_1120411_RASK_UC1.TabIndex = 0;
            this.uc_1120411_RASK_UC1.ToolTipText = null;
            this.uc_1120411_RASK_UC1.XmlTagName = null;
            // 
            // courierMultitabControls1
            // 
            this.courierMultitabControls1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.courierMultitabControls1.ClonedTabControl = this.courierCloneTabControl1;
            this.courierMultitabControls1.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierMultitabControls1.EmptyLabel = null;
            this.courierMultitabControls1.Location = new System.Drawing.Point(3, 93);
            this.courierMultitabControls1.Name = "courierMultitabControls1";
            this.courierMultitabControls1.Size = new System.Drawing.Size(669, 29);
            this.courierMultitabControls1.TabIndex = 2;
            this.courierMultitabControls1.TabTitleCtrlName = null;
            // 
            // courierGroupBox2
            // 
            this.courierGroupBox2.Controls.Add(this.orgNum);
            this.courierGroupBox2.Controls.Add(this.orgNameRus);
            this.courierGroupBox2.Controls.Add(this.partOfEngage);
            this.courierGroupBox2.Description = null;
            this.courierGroupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierGroupBox2.ExternalXMLField = "СвУчКосвИО";
            this.courierGroupBox2.Location = new System.Drawing.Point(3, 16);
            this.courierGroupBox2.Name = "courierGroupBox2";
            this.courierGroupBox2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.courierGroupBox2.Size = new System.Drawing.Size(669, 77);
            this.courierGroupBox2.TabIndex = 0;
            this.courierGroupBox2.TabStop = false;
            this.courierGroupBox2.Text = "Сведения о косвенном участии налогоплательщика в иностранной организации";
            this.courierGroupBox2.ToolTipText = null;
            // 
            // orgNum
            // 
            this.orgNum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.orgNum.CheckPattern = "^(ИО-\\d{5})$";
            this.orgNum.Description = "Номер иностранной организации";
            this.orgNum.DontCheckEmpty = false;
            this.orgNum.ExternalXMLField = "НомерИО";
            this.orgNum.ExternalXMLWriteEmpty = false;
            this.orgNum.form = null;
            this.orgNum.IsDocHeader = false;
            this.orgNum.IsExternalXMLAttr = true;
            this.orgNum.LabelColor = System.Drawing.Color.Black;
            this.orgNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.orgNum.LabelText = "Номер иностранной организации";
            this.orgNum.Location = new System.Drawing.Point(298, 51);
            this.orgNum.MaxTextLength = 8;
            this.orgNum.Name = "orgNum";
            this.orgNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Auto;
            this.orgNum.ReadOnly = false;
            this.orgNum.Required = true;
            this.orgNum.Size = new System.Drawing.Size(365, 23);
            this.orgNum.TabIndex = 20;
            this.orgNum.ToolTipText = "Номер иностранной организации";
            this.orgNum.TrimTextValue = false;
            this.orgNum.XmlTagName = "orgNum";
            // 
            // orgNameRus
            // 
            this.orgNameRus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.orgNameRus.CheckPattern = null;
            this.orgNameRus.Description = "Полное наименование";
            this.orgNameRus.DontCheckEmpty = false;
            this.orgNameRus.ExternalXMLField = "НаимОрг";
            this.orgNameRus.ExternalXMLWriteEmpty = false;
            this.orgNameRus.form = null;
            this.orgNameRus.IsDocHeader = false;
            this.orgNameRus.IsExternalXMLAttr = true;
            this.orgNameRus.LabelColor = System.Drawing.SystemColors.WindowText;
            this.orgNameRus.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.orgNameRus.LabelText = "Полное наименование";
            this.orgNameRus.Location = new System.Drawing.Point(6, 19);
            this.orgNameRus.MaxTextLength = 1000;
            this.orgNameRus.Name = "orgNameRus";
            this.orgNameRus.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Auto;
            this.orgNameRus.ReadOnly = false;
            this.orgNameRus.Required = true;
            this.orgNameRus.Size = new System.Drawing.Size(657, 26);
            this.orgNameRus.TabIndex = 19;
            this.orgNameRus.ToolTipText = "Полное наименование";
            this.orgNameRus.TrimTextValue = false;
            this.orgNameRus.XmlTagName = "orgNameRus";
            // 
            // partOfEngage
            // 
            this.partOfEngage.CheckPattern = "^(\\d{1,8}(\\.\\d{1,5})?)$";
            this.partOfEngage.Description = "Доля косвенного участия – итого, %";
            this.partOfEngage.DontCheckEmpty = false;
            this.partOfEngage.ExternalXMLField = "ДоляУчКосвИт";
            this.partOfEngage.ExternalXMLWriteEmpty = false;
            this.partOfEngage.form = null;
            this.partOfEngage.IsDocHeader = false;
            this.partOfEngage.IsExternalXMLAttr = true;
            this.partOfEngage.LabelColor = System.Drawing.Color.Black;
            this.partOfEngage.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.partOfEngage.LabelText = "Доля косвенного участия, %";
            this.partOfEngage.Location = new System.Drawing.Point(6, 51);
            this.partOfEngage.MaxTextLength = 14;
            this.partOfEngage.Name = "partOfEngage";
            this.partOfEngage.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Auto;
            this.partOfEngage.ReadOnly = false;
            this.partOfEngage.Required = true;
            this.partOfEngage.Size = new System.Drawing.Size(268, 23);
            this.partOfEngage.TabIndex = 18;
            this.partOfEngage.ToolTipText = "Доля косвенного участия – итого, %";
            this.partOfEngage.TrimTextValue = false;
            this.partOfEngage.XmlTagName = "partOfEngage";
            // 
            // uc1120411_501_RASK_POR_UC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.courierGroupBox1);
            this.Name = "uc1120411_501_RASK_POR_UC";
            this.Size = new System.Drawing.Size(675, 390);
            this.courierGroupBox1.ResumeLayout(false);
            this.courierCloneTabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.courierGroupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Визуальные компоненты
        /// <summary>
        /// This strip and courierCloneTabControl1 point to each other, so both must be created
        /// before either is wired.
        /// </summary>
        private Courier.NET.VisualComponents.CourierMultitabControls courierMultitabControls1;
        /// <summary>
        /// Docked Fill inside tabPage1, so it resizes with the tab page.
        /// </summary>
        private uc_1120411_RASK_UC uc_1120411_RASK_UC1;
    }
}
