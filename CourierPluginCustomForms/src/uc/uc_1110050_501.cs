/*
 * A Windows Forms user control for one trade-fee object record. It holds the activity code and
 * date, the object's details and address, the object's identification (from a registration notice
 * or from an act), and the fee calculation. Two pairs of radio buttons decide which rate field and
 * which identification block are enabled; a disabled field is cleared unless the form is still
 * loading. Text-change handlers form a chain: a rate or area edit recomputes the quarterly sum,
 * and that sum minus any relief gives the payable sum. Each field's ExternalXMLField names the
 * element or attribute it is bound to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Courier.NET.VisualComponents;
using System.Globalization;


namespace CourierPluginCustomForms.uc
{
	/// <summary>
	/// The inherited form member supplies IsFormLoading and the owning form read by
	/// serialNumEnabledCheck.
	/// </summary>
	public class uc_1110050_501 : CourierUserControl
	{
		private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox1;
		private Courier.NET.VisualComponents.CourierLabel courierLabel1;
		/// <summary>
		/// Its SelectedIndex, not the stored code, feeds squareRequired.
		/// </summary>
		private Courier.NET.VisualComponents.CourierComboBox torgCode;
		private Courier.NET.VisualComponents.CourierLabel courierLabel2;
		private Courier.NET.VisualComponents.CourierDatePicker date;
		private Courier.NET.VisualComponents.CourierGroupBox SvedObTorgBox;
		private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox3;
		private Courier.NET.VisualComponents.CourierLabeledEdit lgotCode;
		private Courier.NET.VisualComponents.CourierLabeledEdit kvartalSumGained;
		private Courier.NET.VisualComponents.CourierLabeledEdit kvartalSumCount;
		private Courier.NET.VisualComponents.CourierLabeledEdit lgotSum;
		/// <summary>
		/// Flat rate; digits only, copied unchanged into kvartalSumCount.
		/// </summary>
		private Courier.NET.VisualComponents.CourierLabeledEdit stavkaSbora;
		private Courier.NET.VisualComponents.CourierLabeledEdit accessNum;
		private Courier.NET.VisualComponents.CourierLabeledEdit oktmo;
		private Courier.NET.VisualComponents.CourierLabeledEdit pomKadastrNum;
		private Courier.NET.VisualComponents.CourierLabeledEdit zuKadastrNum;
		private Courier.NET.VisualComponents.CourierComboBox togrovliObjectCode;
		private Courier.NET.VisualComponents.CourierLabel courierLabel3;
		private Courier.NET.VisualComponents.CourierLabeledEdit zdaniyaKadastrNum;
		/// <summary>
		/// Multiplied by stavkaSboraKV under the per-square-metre rate, and ignored under the flat
		/// rate.
		/// </summary>
		private Courier.NET.VisualComponents.CourierLabeledEdit squareSalingHall;
		private Courier.NET.VisualComponents.CourierComboBox useObjectCode;
		private Courier.NET.VisualComponents.CourierLabel courierLabel4;
		private Courier.NET.VisualComponents.CourierLabeledEdit serNumObject;
		private Courier.NET.VisualComponents.CourierLabeledEdit objectName;
		private Address address1;
		private CourierPanel courierPanel1;
		/// <summary>
		/// Per-square-metre rate; starts disabled because stavkaRadio starts checked.
		/// </summary>
		private CourierLabeledEdit stavkaSboraKV;
		private RadioButton stavkaKvMRadio;
		private RadioButton stavkaRadio;
		private CourierGroupBox idGroupBox;
		private CourierGroupBox svedActGB;
		private RadioButton svedActRadio;
		private CourierGroupBox svedUvedGB;
		private RadioButton svedUvedRadio;
		private CourierLabel courierLabel5;
		private CourierDatePicker actDate;
		private CourierLabeledEdit actNum;
		private CourierLabeledEdit objUvedNum;
		private Panel panel1;
		private CourierLabeledEdit idUvedFile;
		/// <summary> 
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;


		/// <summary>
		/// InitializeComponent must run first, since the handler below attaches to
		/// idUvedFile.textBox, which exists only after it.
		/// </summary>
		public uc_1110050_501()
		{
			InitializeComponent();

			// Clicking the identifier box opens a file picker instead of accepting typed input as
			// the only route; cancelling leaves the current text.
			this.idUvedFile.textBox.Click += (s, e) =>
				{
					using (var dlg = new OpenFileDialog())
					{
						// Puts the process's current directory back after the dialog closes.
						dlg.RestoreDirectory = true;
						// Filter format is "label|pattern", so only files whose names match the
						// pattern are listed.
						dlg.Filter = "Уведомление|UT_UVTORGSB_*.xml";
						if (dlg.ShowDialog() == DialogResult.OK)
						{
							// Only the file name without its extension is stored as the notice
							// file identifier.
							this.idUvedFile.textBox.Text = Path.GetFileNameWithoutExtension(dlg.FileName);
						}
					}
				};

			//не показываем на форме, по настройке
			this.serNumObject.textBox.Text = "123";
		}

		/// <summary>
		/// Meant to run once loaded values are in the fields, so the radios match the data.
		/// </summary>
		public void radioActive()
		{
			// Radio state is restored from whichever rate fields hold values. If both are empty,
			// the current selection is kept. If both hold values, the later assignment clears the
			// first radio through the exclusivity handlers.
			if (!string.IsNullOrWhiteSpace(this.stavkaSbora.textBox.Text) ||
				!string.IsNullOrWhiteSpace(this.stavkaSboraKV.textBox.Text))
			{
				this.stavkaRadio.Checked = !string.IsNullOrWhiteSpace(this.stavkaSbora.textBox.Text);
				this.stavkaKvMRadio.Checked = !string.IsNullOrWhiteSpace(this.stavkaSboraKV.textBox.Text);
			}

			// The identification pair follows the same rule, keyed on the notice number and the
			// act number.
			if (!string.IsNullOrWhiteSpace(this.objUvedNum.textBox.Text) ||
				!string.IsNullOrWhiteSpace(this.actNum.textBox.Text))
			{
				this.svedUvedRadio.Checked = !string.IsNullOrWhiteSpace(this.objUvedNum.textBox.Text);
				this.svedActRadio.Checked = !string.IsNullOrWhiteSpace(this.actNum.textBox.Text);
			}
		}

		private void squareRequired()
		{
			// Area is required for the per-square-metre rate, and with the flat rate only for
			// activity indexes 2 and 4 of torgCode. The indexes depend on the order of the
			// torgCode items list, so reordering that list changes this rule.
			this.squareSalingHall.Required = this.stavkaKvMRadio.Checked 
				|| (this.stavkaRadio.Checked && (this.torgCode.SelectedIndex == 2 || this.torgCode.SelectedIndex == 4));
		}

		/// <summary>
		/// Switching to the flat rate disables and, outside loading, clears the per-square-metre
		/// field through the paired handler.
		/// </summary>
		private void stavkaRadio_CheckedChanged(object sender, EventArgs e)
		{
			// The radios sit directly in one group box but are kept exclusive by hand here as well
			// as in the paired handler.
			if (this.stavkaRadio.Checked)
				this.stavkaKvMRadio.Checked = false;

			this.stavkaSbora.Enabled = this.stavkaRadio.Checked;
			// While the form is loading, a disabled field keeps its loaded value, so saved data is
			// not wiped when the handlers fire during setup.
			if (!this.stavkaSbora.Enabled && !form.IsFormLoading)
				this.stavkaSbora.textBox.Text = "";

			// Enabled is set above before recalculating, because kvartalSumCalculate picks its
			// formula by which rate field is enabled.
			this.squareRequired();

			this.calculateSumms();
		}

		private void stavkaKvMRadio_CheckedChanged(object sender, EventArgs e)
		{
			// Unchecking the other radio re-enters its handler, which disables and clears its
			// field and recalculates while neither field is enabled yet. The calculation at the
			// end of this handler then runs again with the new state.
			if (this.stavkaKvMRadio.Checked)
				this.stavkaRadio.Checked = false;

			this.stavkaSboraKV.Enabled = this.stavkaKvMRadio.Checked;

			if (!this.stavkaSboraKV.Enabled && !form.IsFormLoading)
				this.stavkaSboraKV.textBox.Text = "";

			this.squareRequired();

			this.calculateSumms();
		}

		/// <summary>
		/// Only the area requirement depends on the activity code; the sums are not recomputed
		/// here.
		/// </summary>
		private void torgCode_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.squareRequired();
		}

		/// <summary>
		/// The owning form must be a Form_1110050_501 here, since its uvedPriznak combo is read
		/// through the cast.
		/// </summary>
		public void serialNumEnabledCheck()
		{
			// The serial number field is enabled only when uvedPriznak is at index 0, and the
			// identification group is enabled exactly when it is not.
			this.serNumObject.Enabled = ((form as Form_1110050_501).uvedPriznak.SelectedIndex == 0);
			this.idGroupBox.Enabled = !this.serNumObject.Enabled;
		}

		private void svedUvedButton_CheckedChanged(object sender, EventArgs e)
		{
			if (this.svedUvedRadio.Checked)
				this.svedActRadio.Checked = false;

			this.svedUvedGB.Enabled = this.svedUvedRadio.Checked;
			// Only one of the two identification blocks is enabled at a time, in step with the
			// radio selection.
			this.svedActGB.Enabled = !this.svedUvedRadio.Checked;

			// Only the notice number is cleared; the file identifier keeps its text.
			if (!this.svedUvedGB.Enabled && !form.IsFormLoading)
				this.objUvedNum.Text = "";
		}

		private void svedActRadio_CheckedChanged(object sender, EventArgs e)
		{
			if (this.svedActRadio.Checked)
				this.svedUvedRadio.Checked = false;

			this.svedActGB.Enabled = this.svedActRadio.Checked;
			this.svedUvedGB.Enabled = !this.svedActRadio.Checked;

			// Only the act number is cleared; the act date keeps its value.
			if (!this.svedActGB.Enabled && !form.IsFormLoading)
				this.actNum.Text = "";

		}

		#region Расчет суммы сбора
		/// <summary>
		/// kvartalSumCount's own TextChanged handler also recomputes the payable sum, so this
		/// second call repeats that step with the final quarterly sum.
		/// </summary>
		private void calculateSumms()
		{
			this.kvartalSumCalculate();
			//после kvartalSumCalculate потому что в kvartalSumCalculate пересчитывается kvartalSumCount
			this.kvartalSumGainedCalculate();
		}

		private void kvartalSumCalculate()
		{
			// The flat rate is copied through as the quarterly sum unchanged. Only the
			// per-square-metre rate is multiplied by the sales-hall area. If neither field is
			// enabled, the previous sum stays as it is.
			if (stavkaSbora.Enabled)
				kvartalSumCount.textBox.Text = stavkaSbora.textBox.Text;
			else if (stavkaSboraKV.Enabled)
			{
				double stavkaSboraDbl = 0, squareSalingHallDbl = 0;
				// A failed parse leaves the value at 0, so an empty or malformed rate or area
				// gives a computed sum of 0 rather than an error. Only a decimal point is allowed,
				// with no sign or thousands separator, parsed with the invariant culture.
				double.TryParse(stavkaSboraKV.textBox.Text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture.NumberFormat, out stavkaSboraDbl);
				double.TryParse(squareSalingHall.textBox.Text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture.NumberFormat, out squareSalingHallDbl);
				// Adding 1e-10 before rounding nudges products that land just under a .5 boundary
				// through floating-point error, so they round up as intended. Example: rate 12.50
				// × area 3.00 = 37.5, which rounds away from zero to 38.
				double res = Math.Round(stavkaSboraDbl * squareSalingHallDbl + 1e-10 , MidpointRounding.AwayFromZero);
				// A whole-valued double prints without a fraction, for example "38". The text then
				// fits kvartalSumCount's digits-only pattern and parses as a long downstream.
				kvartalSumCount.textBox.Text = res.ToString();
			}
		}

		/// <summary>
		/// Each edit to either rate or to the area reruns the whole chain, so both sums track the
		/// inputs as the user types.
		/// </summary>
		private void stavkaSbora_TextChanged(object sender, EventArgs e)
		{
			this.calculateSumms();
		}

		private void stavkaSboraKV_TextChanged(object sender, EventArgs e)
		{
			this.calculateSumms();
		}

		/// <summary>
		/// Under the flat rate this recalculation does not change the sum, since the area is not
		/// used there.
		/// </summary>
		private void squareSalingHall_TextChanged(object sender, EventArgs e)
		{
			this.calculateSumms();
		}

		private void kvartalSumGainedCalculate()
		{
			// With no relief entered, the payable sum equals the computed sum, including when that
			// sum is empty.
			if (string.IsNullOrWhiteSpace(this.lgotSum.textBox.Text))
			{
				this.kvartalSumGained.textBox.Text = this.kvartalSumCount.textBox.Text;
				return;
			}

			// Named like the fields they shadow; inside this method the fields are reached only
			// through this.
			long kvartalSumCount = 0;
			long lgotSum = 0;
			// An unparsable value counts as 0 here.
			long.TryParse(this.kvartalSumCount.textBox.Text, out kvartalSumCount);
			long.TryParse(this.lgotSum.textBox.Text, out lgotSum);

			// A relief larger than the computed sum clamps the result to 0, so the payable amount
			// never goes negative. Example: sum 500, relief 700 gives 0, while relief 200 gives
			// 300.
			if (kvartalSumCount < lgotSum)
			{
				this.kvartalSumGained.textBox.Text = "0";
			}
			else
				this.kvartalSumGained.textBox.Text = (kvartalSumCount - lgotSum).ToString();
		}

		/// <summary>
		/// Fires both when kvartalSumCalculate writes the sum and when the user edits it directly,
		/// since the field is not read-only.
		/// </summary>
		private void kvartalSumCount_TextChanged(object sender, EventArgs e)
		{
			this.kvartalSumGainedCalculate();
		}

		private void lgotSum_TextChanged(object sender, EventArgs e)
		{
			this.kvartalSumGainedCalculate();
		}


		#endregion

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			// components owns container-created parts such as address1, which was constructed with
			// it, so disposing it releases them too.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, созданный конструктором компонентов

		/// <summary> 
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
			this.courierLabel2 = new Courier.NET.VisualComponents.CourierLabel();
			this.date = new Courier.NET.VisualComponents.CourierDatePicker();
			this.courierLabel1 = new Courier.NET.VisualComponents.CourierLabel();
			this.torgCode = new Courier.NET.VisualComponents.CourierComboBox();
			this.SvedObTorgBox = new Courier.NET.VisualComponents.CourierGroupBox();
			this.idGroupBox = new Courier.NET.VisualComponents.CourierGroupBox();
			this.svedActGB = new CourierGroupBox();
			this.courierLabel5 = new CourierLabel();
			this.actDate = new CourierDatePicker();
			this.actNum = new CourierLabeledEdit();
			this.svedActRadio = new System.Windows.Forms.RadioButton();
			this.svedUvedGB = new CourierGroupBox();
			this.idUvedFile = new CourierLabeledEdit();
			this.objUvedNum = new CourierLabeledEdit();
			this.svedUvedRadio = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.serNumObject = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.objectName = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.accessNum = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.oktmo = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.zuKadastrNum = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.pomKadastrNum = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.useObjectCode = new Courier.NET.VisualComponents.CourierComboBox();
			this.courierLabel3 = new Courier.NET.VisualComponents.CourierLabel();
			this.courierLabel4 = new Courier.NET.VisualComponents.CourierLabel();
			this.togrovliObjectCode = new Courier.NET.VisualComponents.CourierComboBox();
			this.squareSalingHall = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.zdaniyaKadastrNum = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.address1 = new forms.Address(this.components);
			this.courierGroupBox3 = new Courier.NET.VisualComponents.CourierGroupBox();
			this.stavkaKvMRadio = new System.Windows.Forms.RadioButton();
			this.stavkaRadio = new System.Windows.Forms.RadioButton();
			this.stavkaSboraKV = new CourierLabeledEdit();
			this.lgotCode = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.kvartalSumGained = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.kvartalSumCount = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.lgotSum = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.stavkaSbora = new Courier.NET.VisualComponents.CourierLabeledEdit();
			this.courierPanel1 = new Courier.NET.VisualComponents.CourierPanel();
			this.courierGroupBox1.SuspendLayout();
			this.SvedObTorgBox.SuspendLayout();
			this.idGroupBox.SuspendLayout();
			this.svedActGB.SuspendLayout();
			this.svedUvedGB.SuspendLayout();
			this.panel1.SuspendLayout();
			this.courierGroupBox3.SuspendLayout();
			this.courierPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// courierGroupBox1
			// 
			this.courierGroupBox1.Controls.Add(this.courierLabel2);
			this.courierGroupBox1.Controls.Add(this.date);
			this.courierGroupBox1.Controls.Add(this.courierLabel1);
			this.courierGroupBox1.Controls.Add(this.torgCode);
			this.courierGroupBox1.Description = null;
			this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.courierGroupBox1.ExternalXMLField = "СведВидПД";
			this.courierGroupBox1.Location = new System.Drawing.Point(0, 0);
			this.courierGroupBox1.Name = "courierGroupBox1";
			this.courierGroupBox1.Size = new System.Drawing.Size(1089, 42);
			this.courierGroupBox1.TabIndex = 0;
			this.courierGroupBox1.TabStop = false;
			this.courierGroupBox1.Text = "Информация вида отношения предпринимательской деятельности";
			this.courierGroupBox1.ToolTipText = null;
			// 
			// courierLabel2
			// 
			this.courierLabel2.AutoSize = true;
			this.courierLabel2.CheckPattern = null;
			this.courierLabel2.DefaultProperty = null;
			this.courierLabel2.Description = null;
			this.courierLabel2.DontCheckEmpty = false;
			this.courierLabel2.ExternalXMLField = null;
			this.courierLabel2.ExternalXMLWriteEmpty = false;
			this.courierLabel2.form = null;
			this.courierLabel2.IsDocHeader = false;
			this.courierLabel2.IsExternalXMLAttr = false;
			this.courierLabel2.Location = new System.Drawing.Point(804, 16);
			this.courierLabel2.Name = "courierLabel2";
			this.courierLabel2.Required = false;
			this.courierLabel2.Size = new System.Drawing.Size(33, 13);
			this.courierLabel2.TabIndex = 3;
			this.courierLabel2.Text = "Дата";
			this.courierLabel2.ToolTipText = null;
			this.courierLabel2.TrimTextValue = false;
			this.courierLabel2.XmlTagName = "courierLabel2_";
			// 
			// date
			// 
			this.date.BackColor = System.Drawing.Color.White;
			this.date.CheckPattern = null;
			this.date.Description = "Дата возникновения (прекращения) объекта обложения сбором, изменения показател" +
    "ей объекта обложения сбором";
			this.date.DontCheckEmpty = false;
			this.date.ExternalXMLDateFormat = null;
			this.date.ExternalXMLField = "ДатаВозникИсп";
			this.date.ExternalXMLWriteEmpty = false;
			this.date.form = null;
			this.date.IsDocHeader = false;
			this.date.IsExternalXMLAttr = true;
			this.date.Location = new System.Drawing.Point(843, 13);
			this.date.Name = "date";
			this.date.Required = true;
			this.date.Size = new System.Drawing.Size(179, 20);
			this.date.TabIndex = 2;
			this.date.TitleLabel = null;
			this.date.ToolTipText = "Дата возникновения (прекращения) объекта обложения сбором, изменения показател" +
    "ей объекта обложения сбором";
			this.date.XmlTagName = "date";
			// 
			// courierLabel1
			// 
			this.courierLabel1.AutoSize = true;
			this.courierLabel1.CheckPattern = null;
			this.courierLabel1.DefaultProperty = null;
			this.courierLabel1.Description = null;
			this.courierLabel1.DontCheckEmpty = false;
			this.courierLabel1.ExternalXMLField = null;
			this.courierLabel1.ExternalXMLWriteEmpty = false;
			this.courierLabel1.form = null;
			this.courierLabel1.IsDocHeader = false;
			this.courierLabel1.IsExternalXMLAttr = false;
			this.courierLabel1.Location = new System.Drawing.Point(6, 19);
			this.courierLabel1.Name = "courierLabel1";
			this.courierLabel1.Required = false;
			this.courierLabel1.Size = new System.Drawing.Size(175, 13);
			this.courierLabel1.TabIndex = 1;
			this.courierLabel1.Text = "Код вида торговой деятельности";
			this.courierLabel1.ToolTipText = null;
			this.courierLabel1.TrimTextValue = false;
			this.courierLabel1.XmlTagName = "courierLabel1_";
			// 
			// torgCode
			// 
			this.torgCode.BackColor = System.Drawing.Color.White;
			this.torgCode.CheckPattern = null;
			this.torgCode.Description = null;
			this.torgCode.DontCheckEmpty = false;
			this.torgCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.torgCode.ExternalXMLField = "КодВидТорг";
			this.torgCode.ExternalXMLWriteEmpty = false;
			this.torgCode.form = null;
			this.torgCode.FormattingEnabled = true;
			this.torgCode.IsDocHeader = false;
			this.torgCode.IsExternalXMLAttr = true;
			this.torgCode.Items.AddRange(new object[] {
            "торговля через объекты стационарной торговой сети, не имеющие торговых залов|01" +
                "",
            "торговля через объекты нестационарной торговой сети|02",
            "торговля через объекты стационарной торговой сети, имеющей торговые залы|03",
            "торговля, осуществляемая путем отпуска товаров со склада|04",
            "деятельность по организации розничных рынков|05"});
			this.torgCode.ItemTextFormat = null;
			this.torgCode.Location = new System.Drawing.Point(187, 16);
			this.torgCode.Name = "torgCode";
			this.torgCode.Reference = null;
			this.torgCode.Required = true;
			this.torgCode.ShowItemsToolTip = false;
			this.torgCode.Size = new System.Drawing.Size(611, 21);
			this.torgCode.TabIndex = 0;
			this.torgCode.ToolTipText = null;
			this.torgCode.XmlTagName = "torgCode_КодВидТорг";
			this.torgCode.SelectedIndexChanged += new System.EventHandler(this.torgCode_SelectedIndexChanged);
			// 
			// SvedObTorgBox
			// 
			this.SvedObTorgBox.Controls.Add(this.idGroupBox);
			this.SvedObTorgBox.Controls.Add(this.panel1);
			this.SvedObTorgBox.Controls.Add(this.address1);
			this.SvedObTorgBox.Description = null;
			this.SvedObTorgBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.SvedObTorgBox.ExternalXMLField = "СведОбТорг";
			this.SvedObTorgBox.Location = new System.Drawing.Point(0, 42);
			this.SvedObTorgBox.Name = "SvedObTorgBox";
			this.SvedObTorgBox.Size = new System.Drawing.Size(1089, 337);
			this.SvedObTorgBox.TabIndex = 1;
			this.SvedObTorgBox.TabStop = false;
			this.SvedObTorgBox.Text = "Сведения об объекте осуществления торговли";
			this.SvedObTorgBox.ToolTipText = null;
			// 
			// idGroupBox
			// 
			this.idGroupBox.Controls.Add(this.svedActGB);
			this.idGroupBox.Controls.Add(this.svedActRadio);
			this.idGroupBox.Controls.Add(this.svedUvedGB);
			this.idGroupBox.Controls.Add(this.svedUvedRadio);
			this.idGroupBox.Description = null;
			this.idGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.idGroupBox.ExternalXMLField = "ИдОбъект";
			this.idGroupBox.Location = new System.Drawing.Point(3, 107);
			this.idGroupBox.Name = "idGroupBox";
			this.idGroupBox.Size = new System.Drawing.Size(1083, 136);
			this.idGroupBox.TabIndex = 13;
			this.idGroupBox.TabStop = false;
			this.idGroupBox.Text = "Идентификатор объекта осуществления торговли";
			this.idGroupBox.ToolTipText = null;
			// 
			// svedActGB
			// 
			this.svedActGB.Controls.Add(this.courierLabel5);
			this.svedActGB.Controls.Add(this.actDate);
			this.svedActGB.Controls.Add(this.actNum);
			this.svedActGB.Description = null;
			this.svedActGB.Dock = System.Windows.Forms.DockStyle.Top;
			this.svedActGB.Enabled = false;
			this.svedActGB.ExternalXMLField = "СведАкт";
			this.svedActGB.Location = new System.Drawing.Point(3, 97);
			this.svedActGB.Name = "svedActGB";
			this.svedActGB.Size = new System.Drawing.Size(1077, 52);
			this.svedActGB.TabIndex = 3;
			this.svedActGB.TabStop = false;
			this.svedActGB.ToolTipText = null;
			// 
			// courierLabel5
			// 
			this.courierLabel5.AutoSize = true;
			this.courierLabel5.CheckPattern = null;
			this.courierLabel5.DefaultProperty = null;
			this.courierLabel5.Description = null;
			this.courierLabel5.DontCheckEmpty = false;
			this.courierLabel5.ExternalXMLField = null;
			this.courierLabel5.ExternalXMLWriteEmpty = false;
			this.courierLabel5.form = null;
			this.courierLabel5.IsDocHeader = false;
			this.courierLabel5.IsExternalXMLAttr = false;
			this.courierLabel5.Location = new System.Drawing.Point(218, 23);
			this.courierLabel5.Name = "courierLabel5";
			this.courierLabel5.Required = false;
			this.courierLabel5.Size = new System.Drawing.Size(59, 13);
			this.courierLabel5.TabIndex = 2;
			this.courierLabel5.Text = "Дата акта";
			this.courierLabel5.ToolTipText = null;
			this.courierLabel5.TrimTextValue = false;
			this.courierLabel5.XmlTagName = "courierLabel5_";
			// 
			// actDate
			// 
			this.actDate.BackColor = System.Drawing.Color.White;
			this.actDate.CheckPattern = null;
			this.actDate.Description = "Дата акта";
			this.actDate.DontCheckEmpty = false;
			this.actDate.ExternalXMLDateFormat = null;
			this.actDate.ExternalXMLField = "ДатаАкт";
			this.actDate.ExternalXMLWriteEmpty = false;
			this.actDate.form = null;
			this.actDate.IsDocHeader = false;
			this.actDate.IsExternalXMLAttr = true;
			this.actDate.Location = new System.Drawing.Point(283, 19);
			this.actDate.Name = "actDate";
			this.actDate.Required = true;
			this.actDate.Size = new System.Drawing.Size(200, 20);
			this.actDate.TabIndex = 1;
			this.actDate.TitleLabel = null;
			this.actDate.ToolTipText = "Дата акта";
			this.actDate.XmlTagName = "actDate_ДатаАкт";
			// 
			// actNum
			// 
			this.actNum.CheckPattern = null;
			this.actNum.Description = "Номер акта";
			this.actNum.DontCheckEmpty = false;
			this.actNum.ExternalXMLField = "НомАкт";
			this.actNum.ExternalXMLWriteEmpty = false;
			this.actNum.form = null;
			this.actNum.IsDocHeader = false;
			this.actNum.IsExternalXMLAttr = true;
			this.actNum.LabelColor = System.Drawing.SystemColors.WindowText;
			this.actNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.actNum.LabelText = "Номер акта";
			this.actNum.Location = new System.Drawing.Point(13, 19);
			this.actNum.MaxTextLength = 25;
			this.actNum.Name = "actNum";
			this.actNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.actNum.ReadOnly = false;
			this.actNum.Required = true;
			this.actNum.Size = new System.Drawing.Size(199, 21);
			this.actNum.TabIndex = 0;
			this.actNum.ToolTipText = "Номер акта";
			this.actNum.TrimTextValue = false;
			this.actNum.XmlTagName = "actNum";
			// 
			// svedActRadio
			// 
			this.svedActRadio.AutoSize = true;
			this.svedActRadio.Dock = System.Windows.Forms.DockStyle.Top;
			this.svedActRadio.Location = new System.Drawing.Point(3, 80);
			this.svedActRadio.Name = "svedActRadio";
			this.svedActRadio.Size = new System.Drawing.Size(1077, 17);
			this.svedActRadio.TabIndex = 2;
			this.svedActRadio.Text = "Информация из акта о выявлении нового объекта обложения сбором или акта о выявле" +
    "нии недостоверных сведений в отношении объекта обложения сбором ";
			this.svedActRadio.UseVisualStyleBackColor = true;
			this.svedActRadio.CheckedChanged += new System.EventHandler(this.svedActRadio_CheckedChanged);
			// 
			// svedUvedGB
			// 
			this.svedUvedGB.Controls.Add(this.idUvedFile);
			this.svedUvedGB.Controls.Add(this.objUvedNum);
			this.svedUvedGB.Description = null;
			this.svedUvedGB.Dock = System.Windows.Forms.DockStyle.Top;
			this.svedUvedGB.ExternalXMLField = "СведУвед";
			this.svedUvedGB.Location = new System.Drawing.Point(3, 33);
			this.svedUvedGB.Name = "svedUvedGB";
			this.svedUvedGB.Size = new System.Drawing.Size(1077, 47);
			this.svedUvedGB.TabIndex = 1;
			this.svedUvedGB.TabStop = false;
			this.svedUvedGB.ToolTipText = null;
			// 
			// idUvedFile
			// 
			this.idUvedFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.idUvedFile.CheckPattern = null;
			this.idUvedFile.Description = "Идентификатор файла с уведомлением о постановке на учет объекта торговли";
			this.idUvedFile.DontCheckEmpty = false;
			this.idUvedFile.ExternalXMLField = "ИдФайлУв";
			this.idUvedFile.ExternalXMLWriteEmpty = false;
			this.idUvedFile.form = null;
			this.idUvedFile.IsDocHeader = false;
			this.idUvedFile.IsExternalXMLAttr = true;
			this.idUvedFile.LabelColor = System.Drawing.SystemColors.WindowText;
			this.idUvedFile.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.idUvedFile.LabelText = "Идентификатор файла с уведомлением о постановке на учет объекта торговли";
			this.idUvedFile.Location = new System.Drawing.Point(218, 19);
			this.idUvedFile.MaxTextLength = 25;
			this.idUvedFile.Name = "idUvedFile";
			this.idUvedFile.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.idUvedFile.ReadOnly = false;
			this.idUvedFile.Required = true;
			this.idUvedFile.Size = new System.Drawing.Size(619, 21);
			this.idUvedFile.TabIndex = 3;
			this.idUvedFile.ToolTipText = "Идентификатор файла с уведомлением о постановке на учет объекта торговли";
			this.idUvedFile.TrimTextValue = false;
			this.idUvedFile.XmlTagName = "idUvedFile";
			// 
			// objUvedNum
			// 
			this.objUvedNum.CheckPattern = "^(\\d{3})$";
			this.objUvedNum.Description = "Порядковый номер объекта торговли из файла уведомления о постановке на учет объ" +
    "екта торговли";
			this.objUvedNum.DontCheckEmpty = false;
			this.objUvedNum.ExternalXMLField = "НомОбъектУв";
			this.objUvedNum.ExternalXMLWriteEmpty = false;
			this.objUvedNum.form = null;
			this.objUvedNum.IsDocHeader = false;
			this.objUvedNum.IsExternalXMLAttr = true;
			this.objUvedNum.LabelColor = System.Drawing.SystemColors.WindowText;
			this.objUvedNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.objUvedNum.LabelText = "Пор. ном. объекта торговли";
			this.objUvedNum.Location = new System.Drawing.Point(13, 19);
			this.objUvedNum.MaxTextLength = 3;
			this.objUvedNum.Name = "objUvedNum";
			this.objUvedNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.objUvedNum.ReadOnly = false;
			this.objUvedNum.Required = true;
			this.objUvedNum.Size = new System.Drawing.Size(199, 21);
			this.objUvedNum.TabIndex = 0;
			this.objUvedNum.ToolTipText = "Порядковый номер объекта торговли из файла уведомления о постановке на учет объ" +
    "екта торговли";
			this.objUvedNum.TrimTextValue = false;
			this.objUvedNum.XmlTagName = "objUvedNum";
			// 
			// svedUvedRadio
			// 
			this.svedUvedRadio.AutoSize = true;
			this.svedUvedRadio.Checked = true;
			this.svedUvedRadio.Dock = System.Windows.Forms.DockStyle.Top;
			this.svedUvedRadio.Location = new System.Drawing.Point(3, 16);
			this.svedUvedRadio.Name = "svedUvedRadio";
			this.svedUvedRadio.Size = new System.Drawing.Size(1077, 17);
			this.svedUvedRadio.TabIndex = 0;
			this.svedUvedRadio.TabStop = true;
			this.svedUvedRadio.Text = "Информация из уведомления о постановке на учет объекта осуществления торговли ";
			this.svedUvedRadio.UseVisualStyleBackColor = true;
			this.svedUvedRadio.CheckedChanged += new System.EventHandler(this.svedUvedButton_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.serNumObject);
			this.panel1.Controls.Add(this.objectName);
			this.panel1.Controls.Add(this.accessNum);
			this.panel1.Controls.Add(this.oktmo);
			this.panel1.Controls.Add(this.zuKadastrNum);
			this.panel1.Controls.Add(this.pomKadastrNum);
			this.panel1.Controls.Add(this.useObjectCode);
			this.panel1.Controls.Add(this.courierLabel3);
			this.panel1.Controls.Add(this.courierLabel4);
			this.panel1.Controls.Add(this.togrovliObjectCode);
			this.panel1.Controls.Add(this.squareSalingHall);
			this.panel1.Controls.Add(this.zdaniyaKadastrNum);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(3, 16);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1083, 91);
			this.panel1.TabIndex = 14;
			// 
			// serNumObject
			// 
			this.serNumObject.CheckPattern = ".{3}";
			this.serNumObject.Description = "Порядковый номер объекта осуществления торговли";
			this.serNumObject.DontCheckEmpty = false;
			this.serNumObject.ExternalXMLField = "НомОбъект";
			this.serNumObject.ExternalXMLWriteEmpty = false;
			this.serNumObject.form = null;
			this.serNumObject.IsDocHeader = false;
			this.serNumObject.IsExternalXMLAttr = false;
			this.serNumObject.LabelColor = System.Drawing.SystemColors.WindowText;
			this.serNumObject.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.serNumObject.LabelText = "Порядковый номер объекта";
			this.serNumObject.Location = new System.Drawing.Point(6, 62);
			this.serNumObject.MaxTextLength = 3;
			this.serNumObject.Name = "serNumObject";
			this.serNumObject.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.serNumObject.ReadOnly = false;
			this.serNumObject.Required = false;
			this.serNumObject.Size = new System.Drawing.Size(251, 23);
			this.serNumObject.TabIndex = 10;
			this.serNumObject.ToolTipText = "Порядковый номер объекта осуществления торговли";
			this.serNumObject.TrimTextValue = false;
			this.serNumObject.Visible = false;
			this.serNumObject.XmlTagName = "serNumObject";
			// 
			// objectName
			// 
			this.objectName.CheckPattern = null;
			this.objectName.Description = "Наименование объекта осуществления торговли";
			this.objectName.DontCheckEmpty = false;
			this.objectName.ExternalXMLField = "НаимТоргОб";
			this.objectName.ExternalXMLWriteEmpty = false;
			this.objectName.form = null;
			this.objectName.IsDocHeader = false;
			this.objectName.IsExternalXMLAttr = true;
			this.objectName.LabelColor = System.Drawing.SystemColors.WindowText;
			this.objectName.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.objectName.LabelText = "Наименование объекта";
			this.objectName.Location = new System.Drawing.Point(448, 13);
			this.objectName.MaxTextLength = 60;
			this.objectName.Name = "objectName";
			this.objectName.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.objectName.ReadOnly = false;
			this.objectName.Required = false;
			this.objectName.Size = new System.Drawing.Size(304, 23);
			this.objectName.TabIndex = 11;
			this.objectName.ToolTipText = "Наименование объекта осуществления торговли";
			this.objectName.TrimTextValue = false;
			this.objectName.XmlTagName = "objectName";
			// 
			// accessNum
			// 
			this.accessNum.CheckPattern = "";
			this.accessNum.Description = "Номер разрешения на размещение нестационарного объекта торговли";
			this.accessNum.DontCheckEmpty = false;
			this.accessNum.ExternalXMLField = "НомерРазр";
			this.accessNum.ExternalXMLWriteEmpty = false;
			this.accessNum.form = null;
			this.accessNum.IsDocHeader = false;
			this.accessNum.IsExternalXMLAttr = true;
			this.accessNum.LabelColor = System.Drawing.SystemColors.WindowText;
			this.accessNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.accessNum.LabelText = "Номер разрешения";
			this.accessNum.Location = new System.Drawing.Point(4, 11);
			this.accessNum.MaxTextLength = 15;
			this.accessNum.Name = "accessNum";
			this.accessNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.accessNum.ReadOnly = false;
			this.accessNum.Required = true;
			this.accessNum.Size = new System.Drawing.Size(253, 24);
			this.accessNum.TabIndex = 0;
			this.accessNum.ToolTipText = "Номер разрешения на размещение нестационарного объекта торговли";
			this.accessNum.TrimTextValue = false;
			this.accessNum.XmlTagName = "accessNum";
			// 
			// oktmo
			// 
			this.oktmo.CheckPattern = "^(\\d{8}|\\d{11})$";
			this.oktmo.Description = "Код из Общероссийского классификатора территорий муниципальных образований";
			this.oktmo.DontCheckEmpty = false;
			this.oktmo.ExternalXMLField = "ОКТМО";
			this.oktmo.ExternalXMLWriteEmpty = false;
			this.oktmo.form = null;
			this.oktmo.IsDocHeader = false;
			this.oktmo.IsExternalXMLAttr = true;
			this.oktmo.LabelColor = System.Drawing.SystemColors.WindowText;
			this.oktmo.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.oktmo.LabelText = "ОКТМО";
			this.oktmo.Location = new System.Drawing.Point(262, 11);
			this.oktmo.MaxTextLength = 11;
			this.oktmo.Name = "oktmo";
			this.oktmo.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.oktmo.ReadOnly = false;
			this.oktmo.Required = true;
			this.oktmo.Size = new System.Drawing.Size(186, 25);
			this.oktmo.TabIndex = 1;
			this.oktmo.ToolTipText = "Код из Общероссийского классификатора территорий муниципальных образований";
			this.oktmo.TrimTextValue = false;
			this.oktmo.XmlTagName = "oktmo";
			// 
			// zuKadastrNum
			// 
			this.zuKadastrNum.CheckPattern = "";
			this.zuKadastrNum.Description = "Кадастровый номер земельного участка";
			this.zuKadastrNum.DontCheckEmpty = false;
			this.zuKadastrNum.ExternalXMLField = "КадастНомЗУ";
			this.zuKadastrNum.ExternalXMLWriteEmpty = false;
			this.zuKadastrNum.form = null;
			this.zuKadastrNum.IsDocHeader = false;
			this.zuKadastrNum.IsExternalXMLAttr = true;
			this.zuKadastrNum.LabelColor = System.Drawing.SystemColors.WindowText;
			this.zuKadastrNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.zuKadastrNum.LabelText = "Кадастровый номер ЗУ";
			this.zuKadastrNum.Location = new System.Drawing.Point(501, 35);
			this.zuKadastrNum.MaxTextLength = 100;
			this.zuKadastrNum.Name = "zuKadastrNum";
			this.zuKadastrNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.zuKadastrNum.ReadOnly = false;
			this.zuKadastrNum.Required = false;
			this.zuKadastrNum.Size = new System.Drawing.Size(251, 24);
			this.zuKadastrNum.TabIndex = 2;
			this.zuKadastrNum.ToolTipText = "Кадастровый номер земельного участка";
			this.zuKadastrNum.TrimTextValue = false;
			this.zuKadastrNum.XmlTagName = "zuKadastrNum";
			// 
			// pomKadastrNum
			// 
			this.pomKadastrNum.CheckPattern = "";
			this.pomKadastrNum.Description = "Кадастровый номер помещения";
			this.pomKadastrNum.DontCheckEmpty = false;
			this.pomKadastrNum.ExternalXMLField = "КадастНомПом";
			this.pomKadastrNum.ExternalXMLWriteEmpty = false;
			this.pomKadastrNum.form = null;
			this.pomKadastrNum.IsDocHeader = false;
			this.pomKadastrNum.IsExternalXMLAttr = true;
			this.pomKadastrNum.LabelColor = System.Drawing.SystemColors.WindowText;
			this.pomKadastrNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.pomKadastrNum.LabelText = "Кадастровый номер пом.";
			this.pomKadastrNum.Location = new System.Drawing.Point(262, 37);
			this.pomKadastrNum.MaxTextLength = 100;
			this.pomKadastrNum.Name = "pomKadastrNum";
			this.pomKadastrNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.pomKadastrNum.ReadOnly = false;
			this.pomKadastrNum.Required = false;
			this.pomKadastrNum.Size = new System.Drawing.Size(239, 24);
			this.pomKadastrNum.TabIndex = 3;
			this.pomKadastrNum.ToolTipText = "Кадастровый номер помещения";
			this.pomKadastrNum.TrimTextValue = false;
			this.pomKadastrNum.XmlTagName = "pomKadastrNum";
			// 
			// useObjectCode
			// 
			this.useObjectCode.BackColor = System.Drawing.Color.White;
			this.useObjectCode.CheckPattern = null;
			this.useObjectCode.Description = "Основание для пользования объектом осуществления торговли";
			this.useObjectCode.DontCheckEmpty = false;
			this.useObjectCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.useObjectCode.ExternalXMLField = "ОснПользОб";
			this.useObjectCode.ExternalXMLWriteEmpty = false;
			this.useObjectCode.form = null;
			this.useObjectCode.FormattingEnabled = true;
			this.useObjectCode.IsDocHeader = false;
			this.useObjectCode.IsExternalXMLAttr = true;
			this.useObjectCode.Items.AddRange(new object[] {
            "собственность|1",
            "аренда|2",
            "иное основание|3"});
			this.useObjectCode.ItemTextFormat = null;
			this.useObjectCode.Location = new System.Drawing.Point(943, 35);
			this.useObjectCode.Name = "useObjectCode";
			this.useObjectCode.Reference = null;
			this.useObjectCode.Required = true;
			this.useObjectCode.ShowItemsToolTip = false;
			this.useObjectCode.Size = new System.Drawing.Size(112, 21);
			this.useObjectCode.TabIndex = 9;
			this.useObjectCode.ToolTipText = "Основание для пользования объектом осуществления торговли";
			this.useObjectCode.XmlTagName = "useObjectCode";
			// 
			// courierLabel3
			// 
			this.courierLabel3.AutoSize = true;
			this.courierLabel3.CheckPattern = null;
			this.courierLabel3.DefaultProperty = null;
			this.courierLabel3.Description = null;
			this.courierLabel3.DontCheckEmpty = false;
			this.courierLabel3.ExternalXMLField = null;
			this.courierLabel3.ExternalXMLWriteEmpty = false;
			this.courierLabel3.form = null;
			this.courierLabel3.IsDocHeader = false;
			this.courierLabel3.IsExternalXMLAttr = false;
			this.courierLabel3.Location = new System.Drawing.Point(263, 66);
			this.courierLabel3.Name = "courierLabel3";
			this.courierLabel3.Required = false;
			this.courierLabel3.Size = new System.Drawing.Size(71, 13);
			this.courierLabel3.TabIndex = 4;
			this.courierLabel3.Text = "Код объекта";
			this.courierLabel3.ToolTipText = null;
			this.courierLabel3.TrimTextValue = false;
			this.courierLabel3.XmlTagName = "courierLabel3_";
			// 
			// courierLabel4
			// 
			this.courierLabel4.AutoSize = true;
			this.courierLabel4.CheckPattern = null;
			this.courierLabel4.DefaultProperty = null;
			this.courierLabel4.Description = null;
			this.courierLabel4.DontCheckEmpty = false;
			this.courierLabel4.ExternalXMLField = null;
			this.courierLabel4.ExternalXMLWriteEmpty = false;
			this.courierLabel4.form = null;
			this.courierLabel4.IsDocHeader = false;
			this.courierLabel4.IsExternalXMLAttr = false;
			this.courierLabel4.Location = new System.Drawing.Point(752, 38);
			this.courierLabel4.Name = "courierLabel4";
			this.courierLabel4.Required = false;
			this.courierLabel4.Size = new System.Drawing.Size(185, 13);
			this.courierLabel4.TabIndex = 8;
			this.courierLabel4.Text = "Основания пользования объектом";
			this.courierLabel4.ToolTipText = null;
			this.courierLabel4.TrimTextValue = false;
			this.courierLabel4.XmlTagName = "courierLabel4_";
			// 
			// togrovliObjectCode
			// 
			this.togrovliObjectCode.BackColor = System.Drawing.Color.White;
			this.togrovliObjectCode.CheckPattern = null;
			this.togrovliObjectCode.Description = "Код объекта осуществления торговли";
			this.togrovliObjectCode.DontCheckEmpty = false;
			this.togrovliObjectCode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.togrovliObjectCode.ExternalXMLField = "КодВидОб";
			this.togrovliObjectCode.ExternalXMLWriteEmpty = false;
			this.togrovliObjectCode.form = null;
			this.togrovliObjectCode.FormattingEnabled = true;
			this.togrovliObjectCode.IsDocHeader = false;
			this.togrovliObjectCode.IsExternalXMLAttr = true;
			this.togrovliObjectCode.Items.AddRange(new object[] {
            "магазин|01",
            "павильон|02",
            "розничный рынок|03",
            "киоск|04",
            "торговая палатка|05",
            "торговый автомат (вендинговый автомат)|06",
            "объекты развозной (разносной) торговли|07",
            "иное|08"});
			this.togrovliObjectCode.ItemTextFormat = null;
			this.togrovliObjectCode.Location = new System.Drawing.Point(340, 63);
			this.togrovliObjectCode.Name = "togrovliObjectCode";
			this.togrovliObjectCode.Reference = null;
			this.togrovliObjectCode.Required = true;
			this.togrovliObjectCode.ShowItemsToolTip = false;
			this.togrovliObjectCode.Size = new System.Drawing.Size(412, 21);
			this.togrovliObjectCode.TabIndex = 5;
			this.togrovliObjectCode.ToolTipText = "Код объекта осуществления торговли";
			this.togrovliObjectCode.XmlTagName = "togrovliObjectCode";
			// 
			// squareSalingHall
			// 
			this.squareSalingHall.CheckPattern = "^\\d{1,9}(\\.\\d{2}|)$";
			this.squareSalingHall.Description = "Площадь торгового зала (розничного рынка) объекта осуществления торговли";
			this.squareSalingHall.DontCheckEmpty = false;
			this.squareSalingHall.ExternalXMLField = "ПлощОбТорг";
			this.squareSalingHall.ExternalXMLWriteEmpty = false;
			this.squareSalingHall.form = null;
			this.squareSalingHall.IsDocHeader = false;
			this.squareSalingHall.IsExternalXMLAttr = true;
			this.squareSalingHall.LabelColor = System.Drawing.SystemColors.WindowText;
			this.squareSalingHall.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.squareSalingHall.LabelText = "Площадь торгового зала";
			this.squareSalingHall.Location = new System.Drawing.Point(6, 35);
			this.squareSalingHall.MaxTextLength = 10;
			this.squareSalingHall.Name = "squareSalingHall";
			this.squareSalingHall.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.squareSalingHall.ReadOnly = false;
			this.squareSalingHall.Required = false;
			this.squareSalingHall.Size = new System.Drawing.Size(251, 22);
			this.squareSalingHall.TabIndex = 7;
			this.squareSalingHall.ToolTipText = "Площадь торгового зала (розничного рынка) объекта осуществления торговли";
			this.squareSalingHall.TrimTextValue = false;
			this.squareSalingHall.XmlTagName = "squareSalingHall";
			this.squareSalingHall.TextChanged += new System.EventHandler(this.squareSalingHall_TextChanged);
			// 
			// zdaniyaKadastrNum
			// 
			this.zdaniyaKadastrNum.CheckPattern = "";
			this.zdaniyaKadastrNum.Description = "Кадастровый номер здания";
			this.zdaniyaKadastrNum.DontCheckEmpty = false;
			this.zdaniyaKadastrNum.ExternalXMLField = "КадастрНомЗд";
			this.zdaniyaKadastrNum.ExternalXMLWriteEmpty = false;
			this.zdaniyaKadastrNum.form = null;
			this.zdaniyaKadastrNum.IsDocHeader = false;
			this.zdaniyaKadastrNum.IsExternalXMLAttr = true;
			this.zdaniyaKadastrNum.LabelColor = System.Drawing.SystemColors.WindowText;
			this.zdaniyaKadastrNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.zdaniyaKadastrNum.LabelText = "Кадастровый номер здания";
			this.zdaniyaKadastrNum.Location = new System.Drawing.Point(752, 13);
			this.zdaniyaKadastrNum.MaxTextLength = 100;
			this.zdaniyaKadastrNum.Name = "zdaniyaKadastrNum";
			this.zdaniyaKadastrNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.zdaniyaKadastrNum.ReadOnly = false;
			this.zdaniyaKadastrNum.Required = false;
			this.zdaniyaKadastrNum.Size = new System.Drawing.Size(267, 24);
			this.zdaniyaKadastrNum.TabIndex = 6;
			this.zdaniyaKadastrNum.ToolTipText = "Кадастровый номер здания";
			this.zdaniyaKadastrNum.TrimTextValue = false;
			this.zdaniyaKadastrNum.XmlTagName = "zdaniyaKadastrNum";
			// 
			// address1
			// 
			this.address1.Description = "Адрес объекта осуществления торговли";
			this.address1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.address1.ExternalXMLField = "АдрОбТорг";
			this.address1.Location = new System.Drawing.Point(3, 243);
			this.address1.Name = "address1";
			this.address1.Size = new System.Drawing.Size(1083, 91);
			this.address1.TabIndex = 12;
			this.address1.Title = "Адрес";
			this.address1.ToolTipText = "Адрес объекта осуществления торговли";
			// 
			// courierGroupBox3
			// 
			this.courierGroupBox3.Controls.Add(this.stavkaKvMRadio);
			this.courierGroupBox3.Controls.Add(this.stavkaRadio);
			this.courierGroupBox3.Controls.Add(this.stavkaSboraKV);
			this.courierGroupBox3.Controls.Add(this.lgotCode);
			this.courierGroupBox3.Controls.Add(this.kvartalSumGained);
			this.courierGroupBox3.Controls.Add(this.kvartalSumCount);
			this.courierGroupBox3.Controls.Add(this.lgotSum);
			this.courierGroupBox3.Controls.Add(this.stavkaSbora);
			this.courierGroupBox3.Description = null;
			this.courierGroupBox3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.courierGroupBox3.ExternalXMLField = "РасчСумСбор";
			this.courierGroupBox3.Location = new System.Drawing.Point(0, 379);
			this.courierGroupBox3.Name = "courierGroupBox3";
			this.courierGroupBox3.Size = new System.Drawing.Size(1089, 72);
			this.courierGroupBox3.TabIndex = 2;
			this.courierGroupBox3.TabStop = false;
			this.courierGroupBox3.Text = "Рассчет суммы сбора";
			this.courierGroupBox3.ToolTipText = null;
			// 
			// stavkaKvMRadio
			// 
			this.stavkaKvMRadio.AutoSize = true;
			this.stavkaKvMRadio.Location = new System.Drawing.Point(265, 44);
			this.stavkaKvMRadio.Name = "stavkaKvMRadio";
			this.stavkaKvMRadio.Size = new System.Drawing.Size(119, 17);
			this.stavkaKvMRadio.TabIndex = 7;
			this.stavkaKvMRadio.Text = "Ставка сбора КвМ";
			this.stavkaKvMRadio.UseVisualStyleBackColor = true;
			this.stavkaKvMRadio.CheckedChanged += new System.EventHandler(this.stavkaKvMRadio_CheckedChanged);
			// 
			// stavkaRadio
			// 
			this.stavkaRadio.AutoSize = true;
			this.stavkaRadio.Checked = true;
			this.stavkaRadio.Location = new System.Drawing.Point(14, 44);
			this.stavkaRadio.Name = "stavkaRadio";
			this.stavkaRadio.Size = new System.Drawing.Size(94, 17);
			this.stavkaRadio.TabIndex = 6;
			this.stavkaRadio.TabStop = true;
			this.stavkaRadio.Text = "Ставка сбора";
			this.stavkaRadio.UseVisualStyleBackColor = true;
			this.stavkaRadio.CheckedChanged += new System.EventHandler(this.stavkaRadio_CheckedChanged);
			// 
			// stavkaSboraKV
			// 
			this.stavkaSboraKV.CheckPattern = "^\\d{1,10}(\\.\\d{2}|)$$";
			this.stavkaSboraKV.Description = "Ставка сбора, установленная в квадратных метрах";
			this.stavkaSboraKV.DontCheckEmpty = false;
			this.stavkaSboraKV.Enabled = false;
			this.stavkaSboraKV.ExternalXMLField = "СтавкаКвМ";
			this.stavkaSboraKV.ExternalXMLWriteEmpty = false;
			this.stavkaSboraKV.form = null;
			this.stavkaSboraKV.IsDocHeader = false;
			this.stavkaSboraKV.IsExternalXMLAttr = false;
			this.stavkaSboraKV.LabelColor = System.Drawing.SystemColors.WindowText;
			this.stavkaSboraKV.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.stavkaSboraKV.LabelText = "";
			this.stavkaSboraKV.Location = new System.Drawing.Point(385, 43);
			this.stavkaSboraKV.MaxTextLength = 13;
			this.stavkaSboraKV.Name = "stavkaSboraKV";
			this.stavkaSboraKV.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.stavkaSboraKV.ReadOnly = false;
			this.stavkaSboraKV.Required = true;
			this.stavkaSboraKV.Size = new System.Drawing.Size(132, 22);
			this.stavkaSboraKV.TabIndex = 5;
			this.stavkaSboraKV.ToolTipText = "Ставка сбора, установленная в квадратных метрах";
			this.stavkaSboraKV.TrimTextValue = false;
			this.stavkaSboraKV.XmlTagName = "stavkaSboraKV";
			this.stavkaSboraKV.TextChanged += new System.EventHandler(this.stavkaSboraKV_TextChanged);
			// 
			// lgotCode
			// 
			this.lgotCode.CheckPattern = "";
			this.lgotCode.Description = "Код налоговой льготы";
			this.lgotCode.DontCheckEmpty = false;
			this.lgotCode.ExternalXMLField = "КодЛьгот";
			this.lgotCode.ExternalXMLWriteEmpty = false;
			this.lgotCode.form = null;
			this.lgotCode.IsDocHeader = false;
			this.lgotCode.IsExternalXMLAttr = true;
			this.lgotCode.LabelColor = System.Drawing.SystemColors.WindowText;
			this.lgotCode.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lgotCode.LabelText = "Код налоговой льготы";
			this.lgotCode.Location = new System.Drawing.Point(637, 19);
			this.lgotCode.MaxTextLength = 12;
			this.lgotCode.Name = "lgotCode";
			this.lgotCode.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.lgotCode.ReadOnly = false;
			this.lgotCode.Required = false;
			this.lgotCode.Size = new System.Drawing.Size(203, 21);
			this.lgotCode.TabIndex = 4;
			this.lgotCode.ToolTipText = "Код налоговой льготы";
			this.lgotCode.TrimTextValue = false;
			this.lgotCode.XmlTagName = "_";
			// 
			// kvartalSumGained
			// 
			this.kvartalSumGained.CheckPattern = "^(\\d*)$";
			this.kvartalSumGained.Description = "Сумма сбора за квартал";
			this.kvartalSumGained.DontCheckEmpty = false;
			this.kvartalSumGained.ExternalXMLField = "СумСборКв";
			this.kvartalSumGained.ExternalXMLWriteEmpty = false;
			this.kvartalSumGained.form = null;
			this.kvartalSumGained.IsDocHeader = false;
			this.kvartalSumGained.IsExternalXMLAttr = true;
			this.kvartalSumGained.LabelColor = System.Drawing.SystemColors.WindowText;
			this.kvartalSumGained.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.kvartalSumGained.LabelText = "Собрано за квартал";
			this.kvartalSumGained.Location = new System.Drawing.Point(430, 19);
			this.kvartalSumGained.MaxTextLength = 8;
			this.kvartalSumGained.Name = "kvartalSumGained";
			this.kvartalSumGained.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.kvartalSumGained.ReadOnly = false;
			this.kvartalSumGained.Required = true;
			this.kvartalSumGained.Size = new System.Drawing.Size(200, 21);
			this.kvartalSumGained.TabIndex = 3;
			this.kvartalSumGained.ToolTipText = "Сумма сбора за квартал";
			this.kvartalSumGained.TrimTextValue = false;
			this.kvartalSumGained.XmlTagName = "kvartalSumGained";
			// 
			// kvartalSumCount
			// 
			this.kvartalSumCount.CheckPattern = "^(\\d*)$";
			this.kvartalSumCount.Description = "Исчисленная сумма сбора за квартал";
			this.kvartalSumCount.DontCheckEmpty = false;
			this.kvartalSumCount.ExternalXMLField = "ИсчислКв";
			this.kvartalSumCount.ExternalXMLWriteEmpty = false;
			this.kvartalSumCount.form = null;
			this.kvartalSumCount.IsDocHeader = false;
			this.kvartalSumCount.IsExternalXMLAttr = true;
			this.kvartalSumCount.LabelColor = System.Drawing.SystemColors.WindowText;
			this.kvartalSumCount.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.kvartalSumCount.LabelText = "Сумма за квартал";
			this.kvartalSumCount.Location = new System.Drawing.Point(9, 19);
			this.kvartalSumCount.MaxTextLength = 9;
			this.kvartalSumCount.Name = "kvartalSumCount";
			this.kvartalSumCount.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.kvartalSumCount.ReadOnly = false;
			this.kvartalSumCount.Required = true;
			this.kvartalSumCount.Size = new System.Drawing.Size(253, 21);
			this.kvartalSumCount.TabIndex = 2;
			this.kvartalSumCount.ToolTipText = "Исчисленная сумма сбора за квартал";
			this.kvartalSumCount.TrimTextValue = false;
			this.kvartalSumCount.XmlTagName = "kvartalSumCount";
			this.kvartalSumCount.TextChanged += new System.EventHandler(this.kvartalSumCount_TextChanged);
			// 
			// lgotSum
			// 
			this.lgotSum.CheckPattern = "^(\\d*)$";
			this.lgotSum.Description = "Сумма льготы, предоставляемая на объект осуществления торговли";
			this.lgotSum.DontCheckEmpty = false;
			this.lgotSum.ExternalXMLField = "СумЛьгот";
			this.lgotSum.ExternalXMLWriteEmpty = false;
			this.lgotSum.form = null;
			this.lgotSum.IsDocHeader = false;
			this.lgotSum.IsExternalXMLAttr = true;
			this.lgotSum.LabelColor = System.Drawing.SystemColors.WindowText;
			this.lgotSum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lgotSum.LabelText = "Сумма льгот";
			this.lgotSum.Location = new System.Drawing.Point(260, 19);
			this.lgotSum.MaxTextLength = 8;
			this.lgotSum.Name = "lgotSum";
			this.lgotSum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.lgotSum.ReadOnly = false;
			this.lgotSum.Required = false;
			this.lgotSum.Size = new System.Drawing.Size(164, 26);
			this.lgotSum.TabIndex = 1;
			this.lgotSum.ToolTipText = "Сумма льготы, предоставляемая на объект осуществления торговли";
			this.lgotSum.TrimTextValue = false;
			this.lgotSum.XmlTagName = "LogotSum";
			this.lgotSum.TextChanged += new System.EventHandler(this.lgotSum_TextChanged);
			// 
			// stavkaSbora
			// 
			this.stavkaSbora.CheckPattern = "^(\\d*)$";
			this.stavkaSbora.Description = "Ставка сбора на объект осуществления торговли";
			this.stavkaSbora.DontCheckEmpty = false;
			this.stavkaSbora.ExternalXMLField = "СтавкаОбТорг";
			this.stavkaSbora.ExternalXMLWriteEmpty = false;
			this.stavkaSbora.form = null;
			this.stavkaSbora.IsDocHeader = false;
			this.stavkaSbora.IsExternalXMLAttr = false;
			this.stavkaSbora.LabelColor = System.Drawing.SystemColors.WindowText;
			this.stavkaSbora.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.stavkaSbora.LabelText = "";
			this.stavkaSbora.Location = new System.Drawing.Point(114, 44);
			this.stavkaSbora.MaxTextLength = 8;
			this.stavkaSbora.Name = "stavkaSbora";
			this.stavkaSbora.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
			this.stavkaSbora.ReadOnly = false;
			this.stavkaSbora.Required = true;
			this.stavkaSbora.Size = new System.Drawing.Size(132, 26);
			this.stavkaSbora.TabIndex = 0;
			this.stavkaSbora.ToolTipText = "Ставка сбора на объект осуществления торговли";
			this.stavkaSbora.TrimTextValue = false;
			this.stavkaSbora.XmlTagName = "stavkaSbora";
			this.stavkaSbora.TextChanged += new System.EventHandler(this.stavkaSbora_TextChanged);
			// 
			// courierPanel1
			// 
			this.courierPanel1.Controls.Add(this.SvedObTorgBox);
			this.courierPanel1.Controls.Add(this.courierGroupBox3);
			this.courierPanel1.Controls.Add(this.courierGroupBox1);
			this.courierPanel1.Description = null;
			this.courierPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.courierPanel1.ExternalXMLField = null;
			this.courierPanel1.Location = new System.Drawing.Point(0, 0);
			this.courierPanel1.Name = "courierPanel1";
			this.courierPanel1.Size = new System.Drawing.Size(1089, 451);
			this.courierPanel1.TabIndex = 3;
			this.courierPanel1.ToolTipText = null;
			// 
			// uc_1110050_501
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.courierPanel1);
			this.ExternalXMLField = "";
			this.Name = "uc_1110050_501";
			this.Size = new System.Drawing.Size(1089, 451);
			this.courierGroupBox1.ResumeLayout(false);
			this.courierGroupBox1.PerformLayout();
			this.SvedObTorgBox.ResumeLayout(false);
			this.idGroupBox.ResumeLayout(false);
			this.idGroupBox.PerformLayout();
			this.svedActGB.ResumeLayout(false);
			this.svedActGB.PerformLayout();
			this.svedUvedGB.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.courierGroupBox3.ResumeLayout(false);
			this.courierGroupBox3.PerformLayout();
			this.courierPanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
