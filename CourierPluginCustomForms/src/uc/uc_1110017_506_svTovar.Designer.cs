#pragma warning disable 1591

namespace CourierPluginCustomForms.uc {
    partial class uc_1110017_506_svTovar {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierLabel3 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabeledEdittovarValute = new Courier.NET.VisualComponents.ReferencePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.courierGridViewDocSved = new Courier.NET.VisualComponents.CourierGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.courierLabeledEdittovSerialNum = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditadvalorAkchizSumm = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditakchizSumm = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditstoimostTovarov = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierDatePickerSFDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel2 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabeledEdit1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditndsTaxFreePriznak = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdittovarName = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditakchizTverdStavka = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditndsTaxStavka = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditsfNumber = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditvaluteCourse = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdittovarEdIzm = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditndsTaxBase = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditakchizFree = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdittnved = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditndsSumm = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdittovarovCount = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierDatePickerTakeDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabel1 = new Courier.NET.VisualComponents.CourierLabel();
            this.courierLabeledEditvaluteBase = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditnbAkchiz = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.courierGridViewDocSved)).BeginInit();
            this.SuspendLayout();
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.courierLabel3);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEdittovarValute);
            this.courierGroupBox1.Controls.Add(this.label1);
            this.courierGroupBox1.Controls.Add(this.courierGridViewDocSved);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEdittovSerialNum);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEditadvalorAkchizSumm);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEditakchizSumm);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEditstoimostTovarov);
            this.courierGroupBox1.Controls.Add(this.courierDatePickerSFDate);
            this.courierGroupBox1.Controls.Add(this.courierLabel2);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEdit1);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEditndsTaxFreePriznak);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEdittovarName);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEditakchizTverdStavka);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEditndsTaxStavka);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEditsfNumber);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEditvaluteCourse);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEdittovarEdIzm);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEditndsTaxBase);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEditakchizFree);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEdittnved);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEditndsSumm);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEdittovarovCount);
            this.courierGroupBox1.Controls.Add(this.courierDatePickerTakeDate);
            this.courierGroupBox1.Controls.Add(this.courierLabel1);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEditvaluteBase);
            this.courierGroupBox1.Controls.Add(this.courierLabeledEditnbAkchiz);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "СвТовар";
            this.courierGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(736, 356);
            this.courierGroupBox1.TabIndex = 0;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Сведения о товаре";
            this.courierGroupBox1.ToolTipText = null;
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
            this.courierLabel3.IsDocHeader = false;
            this.courierLabel3.IsExternalXMLAttr = false;
            this.courierLabel3.Location = new System.Drawing.Point(8, 53);
            this.courierLabel3.Name = "courierLabel3";
            this.courierLabel3.Required = false;
            this.courierLabel3.Size = new System.Drawing.Size(68, 13);
            this.courierLabel3.TabIndex = 27;
            this.courierLabel3.Text = "Код валюты";
            this.courierLabel3.ToolTipText = null;
            this.courierLabel3.TrimTextValue = false;
            this.courierLabel3.XmlTagName = "courierLabel3_";
            // 
            // courierLabeledEdittovarValute
            // 
            this.courierLabeledEdittovarValute.AllowCustomValue = false;
            this.courierLabeledEdittovarValute.CheckPattern = "^([0-9]{3})$";
            this.courierLabeledEdittovarValute.Description = "ВалТов";
            this.courierLabeledEdittovarValute.DontCheckEmpty = false;
            this.courierLabeledEdittovarValute.ExternalXMLField = "ВалТов";
            this.courierLabeledEdittovarValute.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdittovarValute.IsDocHeader = false;
            this.courierLabeledEdittovarValute.IsExternalXMLAttr = true;
            this.courierLabeledEdittovarValute.Location = new System.Drawing.Point(77, 48);
            this.courierLabeledEdittovarValute.Name = "courierLabeledEdittovarValute";
            this.courierLabeledEdittovarValute.ReferenceCategory = "Currency";
            this.courierLabeledEdittovarValute.Required = true;
            this.courierLabeledEdittovarValute.SelectCriteria = null;
            this.courierLabeledEdittovarValute.Size = new System.Drawing.Size(130, 26);
            this.courierLabeledEdittovarValute.TabIndex = 26;
            this.courierLabeledEdittovarValute.ToolTipText = null;
            this.courierLabeledEdittovarValute.UseKeyAsValueText = true;
            this.courierLabeledEdittovarValute.XmlTagName = "tovarValute";
            this.courierLabeledEdittovarValute.TextChanged += new System.EventHandler(this.courierLabeledEdittovarValute_TextChanged_1);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(469, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(261, 13);
            this.label1.TabIndex = 25;
            this.label1.Text = "Сведения о товаросопроводительных документах";
            // 
            // courierGridViewDocSved
            // 
            this.courierGridViewDocSved.CheckPattern = null;
            this.courierGridViewDocSved.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.courierGridViewDocSved.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.courierGridViewDocSved.Description = "СвТСД";
            this.courierGridViewDocSved.DontCheckEmpty = false;
            this.courierGridViewDocSved.ExternalColumnAttrs = "СвТСД";
            this.courierGridViewDocSved.ExternalXMLField = null;
            this.courierGridViewDocSved.ExternalXMLWriteEmpty = false;
            this.courierGridViewDocSved.IsDocHeader = false;
            this.courierGridViewDocSved.Location = new System.Drawing.Point(465, 46);
            this.courierGridViewDocSved.Name = "courierGridViewDocSved";
            this.courierGridViewDocSved.RefCategory = null;
            this.courierGridViewDocSved.RefColumns = null;
            this.courierGridViewDocSved.Required = true;
            this.courierGridViewDocSved.Size = new System.Drawing.Size(265, 289);
            this.courierGridViewDocSved.TabIndex = 24;
            this.courierGridViewDocSved.ToolTipText = null;
            this.courierGridViewDocSved.TotalNumField = null;
            this.courierGridViewDocSved.XmlTagName = "courierGridViewDocSved_";
            this.courierGridViewDocSved.GenerateExternalXml += new Courier.NET.VisualComponents.CourierGridView.GenerateXMLEventHandler(this.courierGridViewDocSved_GenerateExternalXml);
            this.courierGridViewDocSved.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.courierGridViewDocSved_CellEndEdit);
            this.courierGridViewDocSved.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.courierGridViewDocSved_CellValidating);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Дата";
            this.Column1.Name = "Column1";
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "Серия, номер";
            this.Column2.Name = "Column2";
            this.Column2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // courierLabeledEdittovSerialNum
            // 
            this.courierLabeledEdittovSerialNum.CheckPattern = "^([0-9]{0,4})$";
            this.courierLabeledEdittovSerialNum.Description = "НомТовПП";
            this.courierLabeledEdittovSerialNum.DontCheckEmpty = false;
            this.courierLabeledEdittovSerialNum.ExternalXMLField = "НомТовПП";
            this.courierLabeledEdittovSerialNum.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdittovSerialNum.IsDocHeader = false;
            this.courierLabeledEdittovSerialNum.IsExternalXMLAttr = true;
            this.courierLabeledEdittovSerialNum.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdittovSerialNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdittovSerialNum.LabelText = "Пор. номер товара";
            this.courierLabeledEdittovSerialNum.Location = new System.Drawing.Point(9, 315);
            this.courierLabeledEdittovSerialNum.MaxTextLength = 4;
            this.courierLabeledEdittovSerialNum.Name = "courierLabeledEdittovSerialNum";
            this.courierLabeledEdittovSerialNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEdittovSerialNum.ReadOnly = false;
            this.courierLabeledEdittovSerialNum.Required = true;
            this.courierLabeledEdittovSerialNum.Size = new System.Drawing.Size(198, 22);
            this.courierLabeledEdittovSerialNum.TabIndex = 23;
            this.courierLabeledEdittovSerialNum.ToolTipText = null;
            this.courierLabeledEdittovSerialNum.TrimTextValue = true;
            this.courierLabeledEdittovSerialNum.XmlTagName = "tovSerialNum";
            // 
            // courierLabeledEditadvalorAkchizSumm
            // 
            this.courierLabeledEditadvalorAkchizSumm.CheckPattern = null;
            this.courierLabeledEditadvalorAkchizSumm.Description = "СтАкцизАдвал";
            this.courierLabeledEditadvalorAkchizSumm.DontCheckEmpty = false;
            this.courierLabeledEditadvalorAkchizSumm.ExternalXMLField = "СтАкцизАдвал";
            this.courierLabeledEditadvalorAkchizSumm.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditadvalorAkchizSumm.IsDocHeader = false;
            this.courierLabeledEditadvalorAkchizSumm.IsExternalXMLAttr = true;
            this.courierLabeledEditadvalorAkchizSumm.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditadvalorAkchizSumm.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditadvalorAkchizSumm.LabelText = "Ставка налога адвалорных ";
            this.courierLabeledEditadvalorAkchizSumm.Location = new System.Drawing.Point(213, 315);
            this.courierLabeledEditadvalorAkchizSumm.MaxTextLength = 32767;
            this.courierLabeledEditadvalorAkchizSumm.Name = "courierLabeledEditadvalorAkchizSumm";
            this.courierLabeledEditadvalorAkchizSumm.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEditadvalorAkchizSumm.ReadOnly = false;
            this.courierLabeledEditadvalorAkchizSumm.Required = false;
            this.courierLabeledEditadvalorAkchizSumm.Size = new System.Drawing.Size(246, 22);
            this.courierLabeledEditadvalorAkchizSumm.TabIndex = 22;
            this.courierLabeledEditadvalorAkchizSumm.ToolTipText = null;
            this.courierLabeledEditadvalorAkchizSumm.TrimTextValue = true;
            this.courierLabeledEditadvalorAkchizSumm.XmlTagName = "advalorAkchizSumm";
            this.courierLabeledEditadvalorAkchizSumm.TextChanged += new System.EventHandler(this.courierLabeledEditadvalorAkchizSumm_TextChanged);
            // 
            // courierLabeledEditakchizSumm
            // 
            this.courierLabeledEditakchizSumm.CheckPattern = null;
            this.courierLabeledEditakchizSumm.Description = "СумАкциз";
            this.courierLabeledEditakchizSumm.DontCheckEmpty = false;
            this.courierLabeledEditakchizSumm.ExternalXMLField = "СумАкциз";
            this.courierLabeledEditakchizSumm.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditakchizSumm.IsDocHeader = false;
            this.courierLabeledEditakchizSumm.IsExternalXMLAttr = true;
            this.courierLabeledEditakchizSumm.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditakchizSumm.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditakchizSumm.LabelText = "Сумма акцизов";
            this.courierLabeledEditakchizSumm.Location = new System.Drawing.Point(213, 282);
            this.courierLabeledEditakchizSumm.MaxTextLength = 32767;
            this.courierLabeledEditakchizSumm.Name = "courierLabeledEditakchizSumm";
            this.courierLabeledEditakchizSumm.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEditakchizSumm.ReadOnly = false;
            this.courierLabeledEditakchizSumm.Required = false;
            this.courierLabeledEditakchizSumm.Size = new System.Drawing.Size(246, 20);
            this.courierLabeledEditakchizSumm.TabIndex = 21;
            this.courierLabeledEditakchizSumm.ToolTipText = null;
            this.courierLabeledEditakchizSumm.TrimTextValue = true;
            this.courierLabeledEditakchizSumm.XmlTagName = "akchizSumm";
            // 
            // courierLabeledEditstoimostTovarov
            // 
            this.courierLabeledEditstoimostTovarov.CheckPattern = "^(\\d*([.,]\\d{0,2})?)$";
            this.courierLabeledEditstoimostTovarov.Description = "СтоимТов";
            this.courierLabeledEditstoimostTovarov.DontCheckEmpty = false;
            this.courierLabeledEditstoimostTovarov.ExternalXMLField = "СтоимТов";
            this.courierLabeledEditstoimostTovarov.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditstoimostTovarov.IsDocHeader = false;
            this.courierLabeledEditstoimostTovarov.IsExternalXMLAttr = true;
            this.courierLabeledEditstoimostTovarov.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditstoimostTovarov.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditstoimostTovarov.LabelText = "Стоимость товара";
            this.courierLabeledEditstoimostTovarov.Location = new System.Drawing.Point(213, 252);
            this.courierLabeledEditstoimostTovarov.MaxTextLength = 16;
            this.courierLabeledEditstoimostTovarov.Name = "courierLabeledEditstoimostTovarov";
            this.courierLabeledEditstoimostTovarov.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEditstoimostTovarov.ReadOnly = false;
            this.courierLabeledEditstoimostTovarov.Required = true;
            this.courierLabeledEditstoimostTovarov.Size = new System.Drawing.Size(246, 23);
            this.courierLabeledEditstoimostTovarov.TabIndex = 20;
            this.courierLabeledEditstoimostTovarov.ToolTipText = null;
            this.courierLabeledEditstoimostTovarov.TrimTextValue = true;
            this.courierLabeledEditstoimostTovarov.XmlTagName = "stoimostTovarov";
            // 
            // courierDatePickerSFDate
            // 
            this.courierDatePickerSFDate.BackColor = System.Drawing.Color.White;
            this.courierDatePickerSFDate.CheckPattern = null;
            this.courierDatePickerSFDate.Description = "ДатаСчФ";
            this.courierDatePickerSFDate.DontCheckEmpty = false;
            this.courierDatePickerSFDate.ExternalXMLField = "ДатаСчФ";
            this.courierDatePickerSFDate.ExternalXMLWriteEmpty = false;
            this.courierDatePickerSFDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.courierDatePickerSFDate.IsDocHeader = false;
            this.courierDatePickerSFDate.IsExternalXMLAttr = true;
            this.courierDatePickerSFDate.Location = new System.Drawing.Point(66, 282);
            this.courierDatePickerSFDate.Name = "courierDatePickerSFDate";
            this.courierDatePickerSFDate.Required = true;
            this.courierDatePickerSFDate.Size = new System.Drawing.Size(137, 20);
            this.courierDatePickerSFDate.TabIndex = 19;
            this.courierDatePickerSFDate.TitleLabel = null;
            this.courierDatePickerSFDate.ToolTipText = null;
            this.courierDatePickerSFDate.XmlTagName = "courierDatePickerSFDate_ДатаСчФ";
            this.courierDatePickerSFDate.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierDatePickerSFDate_CustomCheck);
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
            this.courierLabel2.IsDocHeader = false;
            this.courierLabel2.IsExternalXMLAttr = false;
            this.courierLabel2.Location = new System.Drawing.Point(6, 288);
            this.courierLabel2.Name = "courierLabel2";
            this.courierLabel2.Required = false;
            this.courierLabel2.Size = new System.Drawing.Size(54, 13);
            this.courierLabel2.TabIndex = 18;
            this.courierLabel2.Text = "Дата СФ";
            this.courierLabel2.ToolTipText = null;
            this.courierLabel2.TrimTextValue = false;
            this.courierLabel2.XmlTagName = "courierLabel2_";
            // 
            // courierLabeledEdit1
            // 
            this.courierLabeledEdit1.CheckPattern = "^(112|168|251|831)$";
            this.courierLabeledEdit1.Description = "ЕдИзмТовНБАкц";
            this.courierLabeledEdit1.DontCheckEmpty = false;
            this.courierLabeledEdit1.ExternalXMLField = "ЕдИзмТовНБАкц";
            this.courierLabeledEdit1.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit1.IsDocHeader = false;
            this.courierLabeledEdit1.IsExternalXMLAttr = true;
            this.courierLabeledEdit1.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit1.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit1.LabelText = "Ед. измерения доп. величины акциза";
            this.courierLabeledEdit1.Location = new System.Drawing.Point(213, 223);
            this.courierLabeledEdit1.MaxTextLength = 3;
            this.courierLabeledEdit1.Name = "courierLabeledEdit1";
            this.courierLabeledEdit1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEdit1.ReadOnly = false;
            this.courierLabeledEdit1.Required = false;
            this.courierLabeledEdit1.Size = new System.Drawing.Size(246, 23);
            this.courierLabeledEdit1.TabIndex = 17;
            this.courierLabeledEdit1.ToolTipText = "Принимает значение: 112 | 168 | 251 | 831";
            this.courierLabeledEdit1.TrimTextValue = true;
            this.courierLabeledEdit1.XmlTagName = "_";
            // 
            // courierLabeledEditndsTaxFreePriznak
            // 
            this.courierLabeledEditndsTaxFreePriznak.CheckPattern = "(1|2)";
            this.courierLabeledEditndsTaxFreePriznak.Description = "ПрОсвНДС";
            this.courierLabeledEditndsTaxFreePriznak.DontCheckEmpty = false;
            this.courierLabeledEditndsTaxFreePriznak.ExternalXMLField = "ПрОсвНДС";
            this.courierLabeledEditndsTaxFreePriznak.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditndsTaxFreePriznak.IsDocHeader = false;
            this.courierLabeledEditndsTaxFreePriznak.IsExternalXMLAttr = true;
            this.courierLabeledEditndsTaxFreePriznak.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditndsTaxFreePriznak.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditndsTaxFreePriznak.LabelText = "Признак освобождения от уплаты НДС";
            this.courierLabeledEditndsTaxFreePriznak.Location = new System.Drawing.Point(213, 48);
            this.courierLabeledEditndsTaxFreePriznak.MaxTextLength = 1;
            this.courierLabeledEditndsTaxFreePriznak.Name = "courierLabeledEditndsTaxFreePriznak";
            this.courierLabeledEditndsTaxFreePriznak.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEditndsTaxFreePriznak.ReadOnly = false;
            this.courierLabeledEditndsTaxFreePriznak.Required = true;
            this.courierLabeledEditndsTaxFreePriznak.Size = new System.Drawing.Size(242, 24);
            this.courierLabeledEditndsTaxFreePriznak.TabIndex = 16;
            this.courierLabeledEditndsTaxFreePriznak.ToolTipText = "1 – освобождения от уплаты НДС нет (умолчание);";
            this.courierLabeledEditndsTaxFreePriznak.TrimTextValue = true;
            this.courierLabeledEditndsTaxFreePriznak.XmlTagName = "ndsTaxFreePriznak";
            this.courierLabeledEditndsTaxFreePriznak.TextChanged += new System.EventHandler(this.courierLabeledEditndsTaxFreePriznak_TextChanged);
            // 
            // courierLabeledEdittovarName
            // 
            this.courierLabeledEdittovarName.CheckPattern = null;
            this.courierLabeledEdittovarName.Description = "НаимТов";
            this.courierLabeledEdittovarName.DontCheckEmpty = false;
            this.courierLabeledEdittovarName.ExternalXMLField = "НаимТов";
            this.courierLabeledEdittovarName.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdittovarName.IsDocHeader = false;
            this.courierLabeledEdittovarName.IsExternalXMLAttr = true;
            this.courierLabeledEdittovarName.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdittovarName.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdittovarName.LabelText = "Наименование товара";
            this.courierLabeledEdittovarName.Location = new System.Drawing.Point(213, 163);
            this.courierLabeledEdittovarName.MaxTextLength = 500;
            this.courierLabeledEdittovarName.Name = "courierLabeledEdittovarName";
            this.courierLabeledEdittovarName.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEdittovarName.ReadOnly = false;
            this.courierLabeledEdittovarName.Required = true;
            this.courierLabeledEdittovarName.Size = new System.Drawing.Size(246, 25);
            this.courierLabeledEdittovarName.TabIndex = 14;
            this.courierLabeledEdittovarName.ToolTipText = null;
            this.courierLabeledEdittovarName.TrimTextValue = true;
            this.courierLabeledEdittovarName.XmlTagName = "tovarName";
            // 
            // courierLabeledEditakchizTverdStavka
            // 
            this.courierLabeledEditakchizTverdStavka.CheckPattern = "^(\\d*([.,]\\d{0,2})?)$";
            this.courierLabeledEditakchizTverdStavka.Description = "СтАкцизТверд";
            this.courierLabeledEditakchizTverdStavka.DontCheckEmpty = false;
            this.courierLabeledEditakchizTverdStavka.ExternalXMLField = "СтАкцизТверд";
            this.courierLabeledEditakchizTverdStavka.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditakchizTverdStavka.IsDocHeader = false;
            this.courierLabeledEditakchizTverdStavka.IsExternalXMLAttr = true;
            this.courierLabeledEditakchizTverdStavka.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditakchizTverdStavka.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditakchizTverdStavka.LabelText = "Ставка налога акцизов твердых";
            this.courierLabeledEditakchizTverdStavka.Location = new System.Drawing.Point(213, 134);
            this.courierLabeledEditakchizTverdStavka.MaxTextLength = 16;
            this.courierLabeledEditakchizTverdStavka.Name = "courierLabeledEditakchizTverdStavka";
            this.courierLabeledEditakchizTverdStavka.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEditakchizTverdStavka.ReadOnly = false;
            this.courierLabeledEditakchizTverdStavka.Required = false;
            this.courierLabeledEditakchizTverdStavka.Size = new System.Drawing.Size(246, 23);
            this.courierLabeledEditakchizTverdStavka.TabIndex = 13;
            this.courierLabeledEditakchizTverdStavka.ToolTipText = null;
            this.courierLabeledEditakchizTverdStavka.TrimTextValue = true;
            this.courierLabeledEditakchizTverdStavka.XmlTagName = "akchizTverdStavka";
            this.courierLabeledEditakchizTverdStavka.TextChanged += new System.EventHandler(this.courierLabeledEditakchizTverdStavka_TextChanged);
            // 
            // courierLabeledEditndsTaxStavka
            // 
            this.courierLabeledEditndsTaxStavka.CheckPattern = "^(([\\+,-]{1})?\\d+(\\.\\d+)?)$";
            this.courierLabeledEditndsTaxStavka.Description = "СтНДС";
            this.courierLabeledEditndsTaxStavka.DontCheckEmpty = false;
            this.courierLabeledEditndsTaxStavka.ExternalXMLField = "СтНДС";
            this.courierLabeledEditndsTaxStavka.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditndsTaxStavka.IsDocHeader = false;
            this.courierLabeledEditndsTaxStavka.IsExternalXMLAttr = true;
            this.courierLabeledEditndsTaxStavka.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditndsTaxStavka.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditndsTaxStavka.LabelText = "Ставка налога НДС";
            this.courierLabeledEditndsTaxStavka.Location = new System.Drawing.Point(213, 104);
            this.courierLabeledEditndsTaxStavka.MaxTextLength = 2;
            this.courierLabeledEditndsTaxStavka.Name = "courierLabeledEditndsTaxStavka";
            this.courierLabeledEditndsTaxStavka.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEditndsTaxStavka.ReadOnly = false;
            this.courierLabeledEditndsTaxStavka.Required = true;
            this.courierLabeledEditndsTaxStavka.Size = new System.Drawing.Size(246, 20);
            this.courierLabeledEditndsTaxStavka.TabIndex = 12;
            this.courierLabeledEditndsTaxStavka.ToolTipText = "Указывается в % (процентах).";
            this.courierLabeledEditndsTaxStavka.TrimTextValue = true;
            this.courierLabeledEditndsTaxStavka.XmlTagName = "ndsTaxStavka";
            this.courierLabeledEditndsTaxStavka.TextChanged += new System.EventHandler(this.courierLabeledEditndsTaxStavka_TextChanged);
            // 
            // courierLabeledEditsfNumber
            // 
            this.courierLabeledEditsfNumber.CheckPattern = null;
            this.courierLabeledEditsfNumber.Description = "НомСчФ";
            this.courierLabeledEditsfNumber.DontCheckEmpty = false;
            this.courierLabeledEditsfNumber.ExternalXMLField = "НомСчФ";
            this.courierLabeledEditsfNumber.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditsfNumber.IsDocHeader = false;
            this.courierLabeledEditsfNumber.IsExternalXMLAttr = true;
            this.courierLabeledEditsfNumber.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditsfNumber.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditsfNumber.LabelText = "Номер СФ";
            this.courierLabeledEditsfNumber.Location = new System.Drawing.Point(9, 252);
            this.courierLabeledEditsfNumber.MaxTextLength = 50;
            this.courierLabeledEditsfNumber.Name = "courierLabeledEditsfNumber";
            this.courierLabeledEditsfNumber.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEditsfNumber.ReadOnly = false;
            this.courierLabeledEditsfNumber.Required = true;
            this.courierLabeledEditsfNumber.Size = new System.Drawing.Size(198, 23);
            this.courierLabeledEditsfNumber.TabIndex = 11;
            this.courierLabeledEditsfNumber.ToolTipText = null;
            this.courierLabeledEditsfNumber.TrimTextValue = true;
            this.courierLabeledEditsfNumber.XmlTagName = "sfNumber";
            // 
            // courierLabeledEditvaluteCourse
            // 
            this.courierLabeledEditvaluteCourse.CheckPattern = "^(\\d*([.,]\\d{0,4})?)$";
            this.courierLabeledEditvaluteCourse.Description = "КурсВал";
            this.courierLabeledEditvaluteCourse.DontCheckEmpty = false;
            this.courierLabeledEditvaluteCourse.ExternalXMLField = "КурсВал";
            this.courierLabeledEditvaluteCourse.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditvaluteCourse.IsDocHeader = false;
            this.courierLabeledEditvaluteCourse.IsExternalXMLAttr = true;
            this.courierLabeledEditvaluteCourse.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditvaluteCourse.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditvaluteCourse.LabelText = "Курс валюты";
            this.courierLabeledEditvaluteCourse.Location = new System.Drawing.Point(9, 223);
            this.courierLabeledEditvaluteCourse.MaxTextLength = 10;
            this.courierLabeledEditvaluteCourse.Name = "courierLabeledEditvaluteCourse";
            this.courierLabeledEditvaluteCourse.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEditvaluteCourse.ReadOnly = false;
            this.courierLabeledEditvaluteCourse.Required = true;
            this.courierLabeledEditvaluteCourse.Size = new System.Drawing.Size(198, 23);
            this.courierLabeledEditvaluteCourse.TabIndex = 10;
            this.courierLabeledEditvaluteCourse.ToolTipText = null;
            this.courierLabeledEditvaluteCourse.TrimTextValue = true;
            this.courierLabeledEditvaluteCourse.XmlTagName = "valuteCourse";
            // 
            // courierLabeledEdittovarEdIzm
            // 
            this.courierLabeledEdittovarEdIzm.CheckPattern = "^([0-9]{3})$";
            this.courierLabeledEdittovarEdIzm.Description = "ЕдИзмТов";
            this.courierLabeledEdittovarEdIzm.DontCheckEmpty = false;
            this.courierLabeledEdittovarEdIzm.ExternalXMLField = "ЕдИзмТов";
            this.courierLabeledEdittovarEdIzm.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdittovarEdIzm.IsDocHeader = false;
            this.courierLabeledEdittovarEdIzm.IsExternalXMLAttr = true;
            this.courierLabeledEdittovarEdIzm.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdittovarEdIzm.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdittovarEdIzm.LabelText = "Единица измерения товара";
            this.courierLabeledEdittovarEdIzm.Location = new System.Drawing.Point(213, 73);
            this.courierLabeledEdittovarEdIzm.MaxTextLength = 3;
            this.courierLabeledEdittovarEdIzm.Name = "courierLabeledEdittovarEdIzm";
            this.courierLabeledEdittovarEdIzm.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEdittovarEdIzm.ReadOnly = false;
            this.courierLabeledEdittovarEdIzm.Required = true;
            this.courierLabeledEdittovarEdIzm.Size = new System.Drawing.Size(246, 24);
            this.courierLabeledEdittovarEdIzm.TabIndex = 9;
            this.courierLabeledEdittovarEdIzm.ToolTipText = null;
            this.courierLabeledEdittovarEdIzm.TrimTextValue = true;
            this.courierLabeledEdittovarEdIzm.XmlTagName = "tovarEdIzm";
            this.courierLabeledEdittovarEdIzm.TextChanged += new System.EventHandler(this.courierLabeledEdittovarEdIzm_TextChanged);
            // 
            // courierLabeledEditndsTaxBase
            // 
            this.courierLabeledEditndsTaxBase.CheckPattern = "^([1-9][0-9]*([.,]\\d{0,2})?)$";
            this.courierLabeledEditndsTaxBase.Description = "НБНДС";
            this.courierLabeledEditndsTaxBase.DontCheckEmpty = false;
            this.courierLabeledEditndsTaxBase.ExternalXMLField = "НБНДС";
            this.courierLabeledEditndsTaxBase.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditndsTaxBase.IsDocHeader = false;
            this.courierLabeledEditndsTaxBase.IsExternalXMLAttr = true;
            this.courierLabeledEditndsTaxBase.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditndsTaxBase.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditndsTaxBase.LabelText = "Налоговая база НДС";
            this.courierLabeledEditndsTaxBase.Location = new System.Drawing.Point(9, 194);
            this.courierLabeledEditndsTaxBase.MaxTextLength = 32767;
            this.courierLabeledEditndsTaxBase.Name = "courierLabeledEditndsTaxBase";
            this.courierLabeledEditndsTaxBase.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEditndsTaxBase.ReadOnly = false;
            this.courierLabeledEditndsTaxBase.Required = true;
            this.courierLabeledEditndsTaxBase.Size = new System.Drawing.Size(198, 23);
            this.courierLabeledEditndsTaxBase.TabIndex = 8;
            this.courierLabeledEditndsTaxBase.ToolTipText = null;
            this.courierLabeledEditndsTaxBase.TrimTextValue = true;
            this.courierLabeledEditndsTaxBase.XmlTagName = "ndsTaxBase";
            // 
            // courierLabeledEditakchizFree
            // 
            this.courierLabeledEditakchizFree.CheckPattern = "(1|2|3|4)";
            this.courierLabeledEditakchizFree.Description = "ПрОсвАкциз";
            this.courierLabeledEditakchizFree.DontCheckEmpty = false;
            this.courierLabeledEditakchizFree.ExternalXMLField = "ПрОсвАкциз";
            this.courierLabeledEditakchizFree.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditakchizFree.IsDocHeader = false;
            this.courierLabeledEditakchizFree.IsExternalXMLAttr = true;
            this.courierLabeledEditakchizFree.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditakchizFree.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditakchizFree.LabelText = "Признак освобождения от уплаты акциза";
            this.courierLabeledEditakchizFree.Location = new System.Drawing.Point(213, 19);
            this.courierLabeledEditakchizFree.MaxTextLength = 1;
            this.courierLabeledEditakchizFree.Name = "courierLabeledEditakchizFree";
            this.courierLabeledEditakchizFree.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEditakchizFree.ReadOnly = false;
            this.courierLabeledEditakchizFree.Required = true;
            this.courierLabeledEditakchizFree.Size = new System.Drawing.Size(242, 23);
            this.courierLabeledEditakchizFree.TabIndex = 7;
            this.courierLabeledEditakchizFree.ToolTipText = "1 – товар является подакцизным. Освобождения от уплаты акцизов нет;";
            this.courierLabeledEditakchizFree.TrimTextValue = true;
            this.courierLabeledEditakchizFree.XmlTagName = "akchizFree";
            this.courierLabeledEditakchizFree.TextChanged += new System.EventHandler(this.courierLabeledEditakchizFree_TextChanged);
            // 
            // courierLabeledEdittnved
            // 
            this.courierLabeledEdittnved.CheckPattern = "^(\\d{10})$";
            this.courierLabeledEdittnved.Description = "ТНВЭД";
            this.courierLabeledEdittnved.DontCheckEmpty = false;
            this.courierLabeledEdittnved.ExternalXMLField = "ТНВЭД";
            this.courierLabeledEdittnved.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdittnved.IsDocHeader = false;
            this.courierLabeledEdittnved.IsExternalXMLAttr = true;
            this.courierLabeledEdittnved.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdittnved.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdittnved.LabelText = "Код Товара ТНВЭД";
            this.courierLabeledEdittnved.Location = new System.Drawing.Point(6, 163);
            this.courierLabeledEdittnved.MaxTextLength = 10;
            this.courierLabeledEdittnved.Name = "courierLabeledEdittnved";
            this.courierLabeledEdittnved.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEdittnved.ReadOnly = false;
            this.courierLabeledEdittnved.Required = false;
            this.courierLabeledEdittnved.Size = new System.Drawing.Size(201, 25);
            this.courierLabeledEdittnved.TabIndex = 6;
            this.courierLabeledEdittnved.ToolTipText = null;
            this.courierLabeledEdittnved.TrimTextValue = true;
            this.courierLabeledEdittnved.XmlTagName = "tnved";
            // 
            // courierLabeledEditndsSumm
            // 
            this.courierLabeledEditndsSumm.CheckPattern = "^(\\d*([.,]\\d{0,2})?)$";
            this.courierLabeledEditndsSumm.Description = "СумНДС";
            this.courierLabeledEditndsSumm.DontCheckEmpty = false;
            this.courierLabeledEditndsSumm.ExternalXMLField = "СумНДС";
            this.courierLabeledEditndsSumm.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditndsSumm.IsDocHeader = false;
            this.courierLabeledEditndsSumm.IsExternalXMLAttr = true;
            this.courierLabeledEditndsSumm.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditndsSumm.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditndsSumm.LabelText = "Сумма налога (НДС)";
            this.courierLabeledEditndsSumm.Location = new System.Drawing.Point(9, 134);
            this.courierLabeledEditndsSumm.MaxTextLength = 16;
            this.courierLabeledEditndsSumm.Name = "courierLabeledEditndsSumm";
            this.courierLabeledEditndsSumm.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEditndsSumm.ReadOnly = false;
            this.courierLabeledEditndsSumm.Required = false;
            this.courierLabeledEditndsSumm.Size = new System.Drawing.Size(198, 23);
            this.courierLabeledEditndsSumm.TabIndex = 5;
            this.courierLabeledEditndsSumm.ToolTipText = null;
            this.courierLabeledEditndsSumm.TrimTextValue = true;
            this.courierLabeledEditndsSumm.XmlTagName = "ndsSumm";
            // 
            // courierLabeledEdittovarovCount
            // 
            this.courierLabeledEdittovarovCount.CheckPattern = null;
            this.courierLabeledEdittovarovCount.Description = "КоличТов";
            this.courierLabeledEdittovarovCount.DontCheckEmpty = false;
            this.courierLabeledEdittovarovCount.ExternalXMLField = "КоличТов";
            this.courierLabeledEdittovarovCount.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdittovarovCount.IsDocHeader = false;
            this.courierLabeledEdittovarovCount.IsExternalXMLAttr = true;
            this.courierLabeledEdittovarovCount.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdittovarovCount.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdittovarovCount.LabelText = "Кол-во товара";
            this.courierLabeledEdittovarovCount.Location = new System.Drawing.Point(6, 104);
            this.courierLabeledEdittovarovCount.MaxTextLength = 32767;
            this.courierLabeledEdittovarovCount.Name = "courierLabeledEdittovarovCount";
            this.courierLabeledEdittovarovCount.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEdittovarovCount.ReadOnly = false;
            this.courierLabeledEdittovarovCount.Required = true;
            this.courierLabeledEdittovarovCount.Size = new System.Drawing.Size(201, 24);
            this.courierLabeledEdittovarovCount.TabIndex = 4;
            this.courierLabeledEdittovarovCount.ToolTipText = null;
            this.courierLabeledEdittovarovCount.TrimTextValue = true;
            this.courierLabeledEdittovarovCount.XmlTagName = "tovarovCount";
            this.courierLabeledEdittovarovCount.TextChanged += new System.EventHandler(this.courierLabeledEdittovarovCount_TextChanged);
            // 
            // courierDatePickerTakeDate
            // 
            this.courierDatePickerTakeDate.BackColor = System.Drawing.Color.White;
            this.courierDatePickerTakeDate.CheckPattern = null;
            this.courierDatePickerTakeDate.Description = "ДатаПрин";
            this.courierDatePickerTakeDate.DontCheckEmpty = false;
            this.courierDatePickerTakeDate.ExternalXMLField = "ДатаПрин";
            this.courierDatePickerTakeDate.ExternalXMLWriteEmpty = false;
            this.courierDatePickerTakeDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.courierDatePickerTakeDate.IsDocHeader = false;
            this.courierDatePickerTakeDate.IsExternalXMLAttr = true;
            this.courierDatePickerTakeDate.Location = new System.Drawing.Point(91, 78);
            this.courierDatePickerTakeDate.Name = "courierDatePickerTakeDate";
            this.courierDatePickerTakeDate.Required = true;
            this.courierDatePickerTakeDate.Size = new System.Drawing.Size(112, 20);
            this.courierDatePickerTakeDate.TabIndex = 3;
            this.courierDatePickerTakeDate.TitleLabel = null;
            this.courierDatePickerTakeDate.ToolTipText = null;
            this.courierDatePickerTakeDate.XmlTagName = "courierDatePickerTakeDate_ДатаПрин";
            this.courierDatePickerTakeDate.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierDatePickerTakeDate_CustomCheck);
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
            this.courierLabel1.IsDocHeader = false;
            this.courierLabel1.IsExternalXMLAttr = false;
            this.courierLabel1.Location = new System.Drawing.Point(6, 81);
            this.courierLabel1.Name = "courierLabel1";
            this.courierLabel1.Required = false;
            this.courierLabel1.Size = new System.Drawing.Size(83, 13);
            this.courierLabel1.TabIndex = 2;
            this.courierLabel1.Text = "Дата принятия";
            this.courierLabel1.ToolTipText = null;
            this.courierLabel1.TrimTextValue = false;
            this.courierLabel1.XmlTagName = "courierLabel1_";
            // 
            // courierLabeledEditvaluteBase
            // 
            this.courierLabeledEditvaluteBase.CheckPattern = "^\\d+$";
            this.courierLabeledEditvaluteBase.Description = "БазаВал";
            this.courierLabeledEditvaluteBase.DontCheckEmpty = false;
            this.courierLabeledEditvaluteBase.ExternalXMLField = "БазаВал";
            this.courierLabeledEditvaluteBase.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditvaluteBase.IsDocHeader = false;
            this.courierLabeledEditvaluteBase.IsExternalXMLAttr = true;
            this.courierLabeledEditvaluteBase.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditvaluteBase.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditvaluteBase.LabelText = "База валюты";
            this.courierLabeledEditvaluteBase.Location = new System.Drawing.Point(213, 194);
            this.courierLabeledEditvaluteBase.MaxTextLength = 5;
            this.courierLabeledEditvaluteBase.Name = "courierLabeledEditvaluteBase";
            this.courierLabeledEditvaluteBase.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEditvaluteBase.ReadOnly = false;
            this.courierLabeledEditvaluteBase.Required = true;
            this.courierLabeledEditvaluteBase.Size = new System.Drawing.Size(242, 24);
            this.courierLabeledEditvaluteBase.TabIndex = 1;
            this.courierLabeledEditvaluteBase.ToolTipText = null;
            this.courierLabeledEditvaluteBase.TrimTextValue = true;
            this.courierLabeledEditvaluteBase.XmlTagName = "valuteBase";
            // 
            // courierLabeledEditnbAkchiz
            // 
            this.courierLabeledEditnbAkchiz.CheckPattern = "^(\\d*([.,]\\d{0,2})?)$";
            this.courierLabeledEditnbAkchiz.Description = "НБАкциз";
            this.courierLabeledEditnbAkchiz.DontCheckEmpty = false;
            this.courierLabeledEditnbAkchiz.ExternalXMLField = "НБАкциз";
            this.courierLabeledEditnbAkchiz.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditnbAkchiz.IsDocHeader = false;
            this.courierLabeledEditnbAkchiz.IsExternalXMLAttr = true;
            this.courierLabeledEditnbAkchiz.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditnbAkchiz.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditnbAkchiz.LabelText = "База по акцизам";
            this.courierLabeledEditnbAkchiz.Location = new System.Drawing.Point(6, 19);
            this.courierLabeledEditnbAkchiz.MaxTextLength = 32767;
            this.courierLabeledEditnbAkchiz.Name = "courierLabeledEditnbAkchiz";
            this.courierLabeledEditnbAkchiz.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.TopLeft;
            this.courierLabeledEditnbAkchiz.ReadOnly = false;
            this.courierLabeledEditnbAkchiz.Required = false;
            this.courierLabeledEditnbAkchiz.Size = new System.Drawing.Size(201, 23);
            this.courierLabeledEditnbAkchiz.TabIndex = 0;
            this.courierLabeledEditnbAkchiz.ToolTipText = null;
            this.courierLabeledEditnbAkchiz.TrimTextValue = true;
            this.courierLabeledEditnbAkchiz.XmlTagName = "nbAkchiz";
            this.courierLabeledEditnbAkchiz.TextChanged += new System.EventHandler(this.courierLabeledEditnbAkchiz_TextChanged);
            // 
            // uc_1110017_506_svTovar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.courierGroupBox1);
            this.Name = "uc_1110017_506_svTovar";
            this.Size = new System.Drawing.Size(736, 356);
            this.courierGroupBox1.ResumeLayout(false);
            this.courierGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.courierGridViewDocSved)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox1;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEdittnved;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditndsSumm;
        public Courier.NET.VisualComponents.CourierDatePicker courierDatePickerTakeDate;
        private Courier.NET.VisualComponents.CourierLabel courierLabel1;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditvaluteBase;
        public Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditnbAkchiz;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditakchizTverdStavka;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditndsTaxStavka;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditsfNumber;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditvaluteCourse;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEdittovarEdIzm;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditndsTaxBase;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditakchizFree;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEdittovarName;
        private System.Windows.Forms.Label label1;
        private Courier.NET.VisualComponents.CourierGridView courierGridViewDocSved;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEdittovSerialNum;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditadvalorAkchizSumm;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditakchizSumm;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditstoimostTovarov;
        private Courier.NET.VisualComponents.CourierDatePicker courierDatePickerSFDate;
        private Courier.NET.VisualComponents.CourierLabel courierLabel2;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEdit1;
        private Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEditndsTaxFreePriznak;
        public Courier.NET.VisualComponents.CourierLabeledEdit courierLabeledEdittovarovCount;
        private Courier.NET.VisualComponents.CourierLabel courierLabel3;
        private Courier.NET.VisualComponents.ReferencePicker courierLabeledEdittovarValute;
    }
}
#pragma warning restore 1591
