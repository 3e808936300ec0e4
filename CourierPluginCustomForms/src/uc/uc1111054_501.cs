/*
 * Builds a separate-unit panel and wires its behaviour. The constructor overwrites the filler
 * button's column map after InitializeComponent has blanked it. That map names panel controls such
 * as tbNaimOp and tbKpp, so renaming those controls means editing the map. Picking a unit kind in
 * courierComboBox1 runs the handler that turns the registry group on or off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Courier.NET.VisualComponents;


namespace CourierPluginCustomForms.uc
{
	/// <summary>
	/// Panel for a company's separate unit. The registry group writes under СведГРН and is enabled
	/// only for the first two unit kinds.
	/// </summary>
	public class uc1111054_501 : Courier.NET.VisualComponents.CourierUserControl
	{
		private CourierGroupBox courierGroupBox1;
		/// <summary>
		/// Its pattern needs nine characters: two digits that are not both zero, two digits, two of
		/// 0-9 or A-F, then three digits; for example, "770101001" matches.
		/// </summary>
		private CourierLabeledEdit tbKpp;
		private CourierLabeledEdit tbNaimOp;
		private System.Windows.Forms.Label label1;
		private CourierComboBox courierComboBox1;
		private CourierGroupBox gbGrn;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Its pattern expects dd.mm.yyyy with years 1000 to 2099; for example, "31.12.2020"
		/// matches.
		/// </summary>
		private CourierDatePicker courierDatePicker1;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Its pattern asks for thirteen digits, and MaxTextLength caps input at thirteen
		/// characters.
		/// </summary>
		private CourierLabeledEdit tbGRN;
		private ReferenceFillerBtn referenceFillerBtn1;
		public System.Windows.Forms.Label label4;
		private Address address1;
		private System.ComponentModel.IContainer components = null;
		
		public uc1111054_501()
		{
			InitializeComponent();
			// This must run after InitializeComponent, because that method sets RefColumns to an
			// empty string. Each pair is control=column, and pairs are separated by ';'.
			referenceFillerBtn1.RefColumns = "tbNaimOp=Наименование ОП;tbKpp=КПП;index=Адрес/Index;region=Адрес/RegionCode;district=Адрес/District;" +
				"districtSuffix=Адрес/DistrictType;cityPicker=Адрес/City;city2=Адрес/Locality;city2Suffix=Адрес/LocalityType;street=Адрес/Street;" +
				"streetSuffix=Адрес/StreetType;flat=Адрес/Apartment;house=Адрес/House;corps=Адрес/Corp";
		}
		
		void label1_Click(object sender, EventArgs e)
		{
		
		}
		
		void courierGroupBox1_Enter(object sender, EventArgs e)
		{
			
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
			this.address1 = new Address(this.components);
			this.label4 = new System.Windows.Forms.Label();
			this.referenceFillerBtn1 = new Courier.NET.VisualComponents.ReferenceFillerBtn();
			this.label1 = new System.Windows.Forms.Label();
			this.courierComboBox1 = new Courier.NET.VisualComponents.CourierComboBox();
			this.tbNaimOp = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.tbKpp = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.gbGrn = new Courier.NET.VisualComponents.CourierGroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbGRN = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.label2 = new System.Windows.Forms.Label();
			this.courierDatePicker1 = new Courier.NET.VisualComponents.CourierDatePicker();
			this.courierGroupBox1.SuspendLayout();
			this.gbGrn.SuspendLayout();
			this.SuspendLayout();
			// 
			// courierGroupBox1
			// 
			this.courierGroupBox1.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.courierGroupBox1.Controls.Add(this.address1);
			this.courierGroupBox1.Controls.Add(this.label4);
			this.courierGroupBox1.Controls.Add(this.referenceFillerBtn1);
			this.courierGroupBox1.Controls.Add(this.label1);
			this.courierGroupBox1.Controls.Add(this.courierComboBox1);
			this.courierGroupBox1.Controls.Add(this.tbNaimOp);
			this.courierGroupBox1.Controls.Add(this.tbKpp);
			this.courierGroupBox1.Controls.Add(this.gbGrn);
			this.courierGroupBox1.Description = null;
			this.courierGroupBox1.ExternalXMLField = "";
			this.courierGroupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.courierGroupBox1.Location = new System.Drawing.Point(3, 0);
			this.courierGroupBox1.Name = "courierGroupBox1";
			this.courierGroupBox1.Size = new System.Drawing.Size(777, 219);
			this.courierGroupBox1.TabIndex = 2;
			this.courierGroupBox1.TabStop = false;
			this.courierGroupBox1.Text = "Сведения об обособленном подразделении (ОП)";
			this.courierGroupBox1.ToolTipText = null;
			this.courierGroupBox1.Enter += new System.EventHandler(this.courierGroupBox1_Enter);
			// 
			// address1
			// 
			this.address1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.address1.Description = "";
			this.address1.ExternalXMLField = "АдрМНОП";
			this.address1.Location = new System.Drawing.Point(10, 64);
			this.address1.Name = "address1";
			this.address1.Size = new System.Drawing.Size(761, 91);
			this.address1.TabIndex = 43;
			this.address1.Title = "Адрес места нахождения в Российской Федерации";
			this.address1.ToolTipText = "";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.ForeColor = System.Drawing.Color.Blue;
			this.label4.Location = new System.Drawing.Point(7, 15);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(92, 13);
			this.label4.TabIndex = 42;
			this.label4.Text = "Заполнить из:";
			// 
			// referenceFillerBtn1
			// 
			this.referenceFillerBtn1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.referenceFillerBtn1.Location = new System.Drawing.Point(10, 31);
			this.referenceFillerBtn1.Name = "referenceFillerBtn1";
			this.referenceFillerBtn1.RefCategory = "SvedOp";
			this.referenceFillerBtn1.RefColumns = "";
			this.referenceFillerBtn1.Size = new System.Drawing.Size(102, 23);
			this.referenceFillerBtn1.TabIndex = 39;
			this.referenceFillerBtn1.Load += new System.EventHandler(this.referenceFillerBtn1_Load);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label1.Location = new System.Drawing.Point(418, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(26, 13);
			this.label1.TabIndex = 37;
			this.label1.Text = "Вид";
			// 
			// courierComboBox1
			// 
			this.courierComboBox1.BackColor = System.Drawing.Color.White;
			this.courierComboBox1.CheckPattern = null;
			this.courierComboBox1.Description = null;
			this.courierComboBox1.DontCheckEmpty = false;
			this.courierComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.courierComboBox1.ExternalXMLField = "ВидОП";
			this.courierComboBox1.ExternalXMLWriteEmpty = false;
			this.courierComboBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.courierComboBox1.form = null;
			this.courierComboBox1.FormattingEnabled = true;
			this.courierComboBox1.IsDocHeader = false;
			this.courierComboBox1.IsExternalXMLAttr = true;
			this.courierComboBox1.Items.AddRange(new object[] {
									"филиал|1",
									"представительство|2",
									"иное обособленное подразделение|3"});
			this.courierComboBox1.ItemTextFormat = null;
			this.courierComboBox1.Location = new System.Drawing.Point(422, 31);
			this.courierComboBox1.Name = "courierComboBox1";
			this.courierComboBox1.Reference = null;
			this.courierComboBox1.Required = true;
			this.courierComboBox1.ShowItemsToolTip = false;
			this.courierComboBox1.Size = new System.Drawing.Size(218, 21);
			this.courierComboBox1.TabIndex = 36;
			this.courierComboBox1.ToolTipText = null;
			this.courierComboBox1.XmlTagName = "courierComboBox1_ВидОП";
			this.courierComboBox1.SelectedIndexChanged += new System.EventHandler(this.courierComboBox1_SelectedIndexChanged);
			// 
			// tbNaimOp
			// 
			this.tbNaimOp.CheckPattern = null;
			this.tbNaimOp.Description = "Наименование ОП";
			this.tbNaimOp.DontCheckEmpty = false;
			this.tbNaimOp.ExternalXMLField = "НаимОП";
			this.tbNaimOp.ExternalXMLWriteEmpty = false;
			this.tbNaimOp.form = null;
			this.tbNaimOp.IsDocHeader = false;
			this.tbNaimOp.IsExternalXMLAttr = true;
			this.tbNaimOp.LabelColor = System.Drawing.SystemColors.WindowText;
			this.tbNaimOp.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.tbNaimOp.LabelText = "Наименование";
			this.tbNaimOp.Location = new System.Drawing.Point(175, 16);
			this.tbNaimOp.MaxTextLength = 1000;
			this.tbNaimOp.Name = "tbNaimOp";
			this.tbNaimOp.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.tbNaimOp.ReadOnly = false;
			this.tbNaimOp.Required = false;
			this.tbNaimOp.Size = new System.Drawing.Size(131, 36);
			this.tbNaimOp.TabIndex = 6;
			this.tbNaimOp.ToolTipText = "Наименование обособленного подразделения";
			this.tbNaimOp.TrimTextValue = false;
			this.tbNaimOp.XmlTagName = "labelEdit_1";
			// 
			// tbKpp
			// 
			this.tbKpp.CheckPattern = "^([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})([0-9]{2})([0-9A-F]{2})([0-9]{3})$";
			this.tbKpp.Description = "КПП ОП";
			this.tbKpp.DontCheckEmpty = false;
			this.tbKpp.ExternalXMLField = "КППОП";
			this.tbKpp.ExternalXMLWriteEmpty = false;
			this.tbKpp.form = null;
			this.tbKpp.IsDocHeader = false;
			this.tbKpp.IsExternalXMLAttr = true;
			this.tbKpp.LabelColor = System.Drawing.SystemColors.WindowText;
			this.tbKpp.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.tbKpp.LabelText = "КПП";
			this.tbKpp.Location = new System.Drawing.Point(312, 16);
			this.tbKpp.MaxTextLength = 9;
			this.tbKpp.Name = "tbKpp";
			this.tbKpp.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.tbKpp.ReadOnly = false;
			this.tbKpp.Required = false;
			this.tbKpp.Size = new System.Drawing.Size(81, 36);
			this.tbKpp.TabIndex = 5;
			this.tbKpp.ToolTipText = "КПП Обособленного Подразделения";
			this.tbKpp.TrimTextValue = false;
			this.tbKpp.XmlTagName = "labelEdit_2";
			// 
			// gbGrn
			// 
			this.gbGrn.Controls.Add(this.label3);
			this.gbGrn.Controls.Add(this.tbGRN);
			this.gbGrn.Controls.Add(this.label2);
			this.gbGrn.Controls.Add(this.courierDatePicker1);
			this.gbGrn.Description = null;
			this.gbGrn.ExternalXMLField = "СведГРН";
			this.gbGrn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.gbGrn.Location = new System.Drawing.Point(10, 154);
			this.gbGrn.Name = "gbGrn";
			this.gbGrn.Size = new System.Drawing.Size(761, 53);
			this.gbGrn.TabIndex = 38;
			this.gbGrn.TabStop = false;
			this.gbGrn.Text = "Сведения о внесении записи в ЕГРЮЛ";
			this.gbGrn.ToolTipText = null;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(40, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(116, 13);
			this.label3.TabIndex = 15;
			this.label3.Text = "ГРН записи в ЕГРЮЛ";
			// 
			// tbGRN
			// 
			this.tbGRN.CheckPattern = "[0-9]{13}";
			this.tbGRN.Description = "ГРН";
			this.tbGRN.DontCheckEmpty = false;
			this.tbGRN.ExternalXMLField = "ГРН";
			this.tbGRN.ExternalXMLWriteEmpty = false;
			this.tbGRN.form = null;
			this.tbGRN.IsDocHeader = false;
			this.tbGRN.IsExternalXMLAttr = true;
			this.tbGRN.LabelColor = System.Drawing.SystemColors.WindowText;
			this.tbGRN.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.tbGRN.LabelText = "";
			this.tbGRN.Location = new System.Drawing.Point(28, 31);
			this.tbGRN.MaxTextLength = 13;
			this.tbGRN.Name = "tbGRN";
			this.tbGRN.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
			this.tbGRN.ReadOnly = false;
			this.tbGRN.Required = true;
			this.tbGRN.Size = new System.Drawing.Size(150, 20);
			this.tbGRN.TabIndex = 14;
			this.tbGRN.ToolTipText = "ГРН записи в ЕГРЮЛ о создании филиала / представительства";
			this.tbGRN.TrimTextValue = false;
			this.tbGRN.XmlTagName = "ГРН";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(243, 15);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(175, 13);
			this.label2.TabIndex = 13;
			this.label2.Text = "Дата внесения записи в ЕГРЮЛ ";
			// 
			// courierDatePicker1
			// 
			this.courierDatePicker1.BackColor = System.Drawing.Color.AntiqueWhite;
			this.courierDatePicker1.CheckPattern = "(0[1-9]{1}|[1-2]{1}[0-9]{1}|3[0-1]{1})\\.(0[1-9]{1}|1[0-2]{1})\\.(1[0-9]{3}|20[0-9]" +
				"{2})";
			this.courierDatePicker1.Description = "Дата Закрытия";
			this.courierDatePicker1.DontCheckEmpty = false;
			this.courierDatePicker1.ExternalXMLDateFormat = null;
			this.courierDatePicker1.ExternalXMLField = "ДатаГРН";
			this.courierDatePicker1.ExternalXMLWriteEmpty = false;
			this.courierDatePicker1.form = null;
			this.courierDatePicker1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.courierDatePicker1.IsDocHeader = false;
			this.courierDatePicker1.IsExternalXMLAttr = true;
			this.courierDatePicker1.Location = new System.Drawing.Point(270, 31);
			this.courierDatePicker1.Name = "courierDatePicker1";
			this.courierDatePicker1.Required = false;
			this.courierDatePicker1.ShowCheckBox = true;
			this.courierDatePicker1.Size = new System.Drawing.Size(131, 20);
			this.courierDatePicker1.TabIndex = 12;
			this.courierDatePicker1.TitleLabel = null;
			this.courierDatePicker1.ToolTipText = "Дата внесения записи в ЕГРЮЛ о создании филиала / представительства";
			this.courierDatePicker1.XmlTagName = "courierDatePicker1_1";
			// 
			// uc1111054_501
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.courierGroupBox1);
			this.Name = "uc1111054_501";
			this.Size = new System.Drawing.Size(787, 222);
			this.courierGroupBox1.ResumeLayout(false);
			this.courierGroupBox1.PerformLayout();
			this.gbGrn.ResumeLayout(false);
			this.gbGrn.PerformLayout();
			this.ResumeLayout(false);
		}


		void courierComboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Re-enable first so that switching back from the third kind restores the group. An
			// index of -1 (no selection) also leaves the group enabled.
			gbGrn.Enabled = true;
			var valueIndex = courierComboBox1.SelectedIndex;
			// Index 2 is the third item, "иное обособленное подразделение|3".
			if (valueIndex ==2)
			{
				gbGrn.Enabled = false;
			}
		}
		
		void referenceFillerBtn1_Load(object sender, EventArgs e)
		{
			
		}
	}
}
