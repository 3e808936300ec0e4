/*
 * Lays out a fixed panel: InitializeComponent builds a code picker and an address block inside one
 * group box, and holds layout until every control is placed.
 */
using System.Windows.Forms;
using System.Drawing;
using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms.uc
{
	/// <summary>
	/// Panel for one business activity. The required code picker is written as the КодВД attribute,
	/// and the address is written under АдрПредДеят. The group box fills the whole panel.
	/// </summary>
	public class envd1_addr : Courier.NET.VisualComponents.CourierUserControl
	{
		private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox2;
		private System.Windows.Forms.Label label1;
		private Courier.NET.VisualComponents.ReferencePicker referencePicker1;
		/// <summary>
		/// Built with the components container, so Dispose releases it along with that container.
		/// </summary>
		private Address address1;
		private System.ComponentModel.IContainer components = null;

		public envd1_addr()
		{
			InitializeComponent();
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
			this.courierGroupBox2 = new Courier.NET.VisualComponents.CourierGroupBox();
			this.address1 = new Address(this.components);
			this.referencePicker1 = new Courier.NET.VisualComponents.ReferencePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.courierGroupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// courierGroupBox2
			// 
			this.courierGroupBox2.Controls.Add(this.address1);
			this.courierGroupBox2.Controls.Add(this.referencePicker1);
			this.courierGroupBox2.Controls.Add(this.label1);
			this.courierGroupBox2.Description = null;
			this.courierGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.courierGroupBox2.ExternalXMLField = "";
			this.courierGroupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.courierGroupBox2.Location = new System.Drawing.Point(0, 0);
			this.courierGroupBox2.Name = "courierGroupBox2";
			this.courierGroupBox2.Size = new System.Drawing.Size(793, 144);
			this.courierGroupBox2.TabIndex = 2;
			this.courierGroupBox2.TabStop = false;
			this.courierGroupBox2.Text = "Вид предпринимательской деятельности (ПД)";
			this.courierGroupBox2.ToolTipText = null;
			// 
			// address1
			// 
			this.address1.Description = "";
			this.address1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.address1.ExternalXMLField = "АдрПредДеят";
			this.address1.Location = new System.Drawing.Point(3, 46);
			this.address1.Name = "address1";
			this.address1.Size = new System.Drawing.Size(787, 95);
			this.address1.TabIndex = 9;
			this.address1.Title = "Адрес места осуществления";
			this.address1.ToolTipText = "";
			// 
			// referencePicker1
			// 
			this.referencePicker1.AllowCustomValue = false;
			this.referencePicker1.CheckPattern = null;
			this.referencePicker1.Description = "КодВД";
			this.referencePicker1.DontCheckEmpty = false;
			this.referencePicker1.ExternalXMLField = "КодВД";
			this.referencePicker1.ExternalXMLWriteEmpty = false;
			this.referencePicker1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.referencePicker1.form = null;
			this.referencePicker1.IsDocHeader = false;
			this.referencePicker1.IsExternalXMLAttr = true;
			this.referencePicker1.Location = new System.Drawing.Point(53, 14);
			this.referencePicker1.Name = "referencePicker1";
			this.referencePicker1.ReferenceCategory = "КодВД";
			this.referencePicker1.Required = true;
			this.referencePicker1.SelectCriteria = null;
			this.referencePicker1.Size = new System.Drawing.Size(100, 26);
			this.referencePicker1.TabIndex = 8;
			this.referencePicker1.TextTemplate = null;
			this.referencePicker1.ToolTipText = null;
			this.referencePicker1.UseKeyAsValueText = true;
			this.referencePicker1.XmlTagName = "ReferencePicker_КодВД";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label1.Location = new System.Drawing.Point(18, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(29, 13);
			this.label1.TabIndex = 7;
			this.label1.Text = "Код ";
			// 
			// envd1_addr
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.courierGroupBox2);
			this.Name = "envd1_addr";
			this.Size = new System.Drawing.Size(793, 144);
			this.courierGroupBox2.ResumeLayout(false);
			this.courierGroupBox2.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
