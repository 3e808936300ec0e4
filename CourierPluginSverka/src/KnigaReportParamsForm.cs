/*
 * Collects the parameters for a book report: report type, period, sort order and an "only last"
 * flag, which the caller reads from the public controls after OK. The constructor selects the
 * first item in each list. setPeriods then rebuilds the period list from the book's headers: three
 * fixed entries, followed by one entry per month of the quarter that holds the book's max date. It
 * also stores that quarter's first day in QuaterStartDate. Picking either of the last two report
 * types disables sorting and the checkbox.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLin.GUI;

namespace CourierPluginSverka
{
    public class KnigaReportParamsForm : SimpleOKCancelForm
    {
        private Label label1;
        private Label label2;
        public ComboBox ReportTypeBox;
        public ComboBox periodComboBox;
        private Label label3;
        public ComboBox sortBox;
        public CheckBox OnlyLastCheckbox;

        /// <summary>
        /// Used only to parse the max date header in setPeriods.
        /// </summary>
        System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.GetCultureInfo("en-us");
        public DateTime QuaterStartDate { get; set; }



        /// Required designer variable.
        private System.ComponentModel.IContainer components = null;

        public KnigaReportParamsForm()
        {
            InitializeComponent();
            // Setting SelectedIndex here raises ReportTypeBox_SelectedIndexChanged, so the sort
            // box and checkbox start out enabled.
            ReportTypeBox.SelectedIndex = 0;
            periodComboBox.SelectedIndex = 0;
            sortBox.SelectedIndex = 0;
        }

        /// <summary>
        /// The "МаксДата" header must be in dd.MM.yyyy form, otherwise ParseExact throws before the
        /// list is touched; afterwards index 0 is all periods, 1 all deals, 2 the quarter and 3 to
        /// 5 the three months.
        /// </summary>
        public void setPeriods(Courier.NET.DB.CourierDocument book)
        {
            string maxDateStr = book.getXmlDocHeader(book.getDocumentXmlNode(), "МаксДата");
            DateTime maxDate = DateTime.ParseExact(maxDateStr, "dd.MM.yyyy", ci);
            periodComboBox.Items.Clear();
            periodComboBox.Items.Add("Все периоды (\"все сделки\", квартал, помесячно)");
            periodComboBox.Items.Add("Все сделки (включая выходящие за квартальный период)");
            periodComboBox.Items.Add("Квартал " + book.getXmlDocHeader(book.getDocumentXmlNode(), "Квартал"));


            // Example: a max date in August gives quarter (8-1)/3+1 = 3, first month (3-1)*3+1 =
            // 7, so QuaterStartDate is 1 July and the loop adds July, August and September.
            int quarter = (maxDate.Month - 1) / 3 + 1;
            int year = maxDate.Year;
            int monthStart = (quarter - 1) * 3 + 1;
            QuaterStartDate = new DateTime(maxDate.Year, monthStart, 1);
            for (int i = 0; i < 3; i++)
            {
                monthStart = i + (quarter - 1) * 3 + 1;
                DateTime dateStart = new DateTime(maxDate.Year, monthStart, 1);
                // The month's last day is the first day of the next month minus one, e.g. 01.02
                // plus one month minus one day gives 28.02 or 29.02.
                DateTime dateEnd = dateStart.AddMonths(1).AddDays(-1);
                // Months is indexed from zero, hence monthStart - 1.
                periodComboBox.Items.Add(MelveLin.util.TextUtils.Months[monthStart - 1]
                    + " (" + dateStart.ToString("dd.MM.yyyy") + " - " + dateEnd.ToString("dd.MM.yyyy") + ")");
            }
            

            periodComboBox.SelectedIndex = 0;
        }

        private void ReportTypeBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With six report types, indices 4 and 5 fail the test against Count - 2 = 4 and
            // disable both controls; indices 0 to 3 enable them.
            OnlyLastCheckbox.Enabled = sortBox.Enabled = ReportTypeBox.SelectedIndex < (ReportTypeBox.Items.Count - 2);
        }

        /// Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.ReportTypeBox = new System.Windows.Forms.ComboBox();
            this.periodComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.sortBox = new System.Windows.Forms.ComboBox();
            this.OnlyLastCheckbox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // OKBtn
            // 
            this.OKBtn.Enabled = true;
            // 
            // ReportTypeBox
            // 
            this.ReportTypeBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ReportTypeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ReportTypeBox.FormattingEnabled = true;
            this.ReportTypeBox.Items.AddRange(new object[] {
            "Все проведенные сверки",
            "Все проведенные (без расхождений)",
            "Все проведенные (расхождения)",
            "Все проведенные (незавершенные)",
            "Контрагенты (из уже внесенных в БД), по которым сверки не проводились",
            "Контрагенты (в т.ч. отсутствующие в БД), по которым сверки не проводились"});
            this.ReportTypeBox.Location = new System.Drawing.Point(83, 12);
            this.ReportTypeBox.Name = "ReportTypeBox";
            this.ReportTypeBox.Size = new System.Drawing.Size(391, 21);
            this.ReportTypeBox.TabIndex = 3;
            this.ReportTypeBox.SelectedIndexChanged += new System.EventHandler(this.ReportTypeBox_SelectedIndexChanged);
            // 
            // periodComboBox
            // 
            this.periodComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.periodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.periodComboBox.FormattingEnabled = true;
            this.periodComboBox.Items.AddRange(new object[] {
            "Все входящие периоды"});
            this.periodComboBox.Location = new System.Drawing.Point(83, 39);
            this.periodComboBox.Name = "periodComboBox";
            this.periodComboBox.Size = new System.Drawing.Size(391, 21);
            this.periodComboBox.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Тип отчета:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Период:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 70);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Сортировка:";
            // 
            // sortBox
            // 
            this.sortBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.sortBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sortBox.FormattingEnabled = true;
            this.sortBox.Items.AddRange(new object[] {
            "По ИНН контрагента",
            "По Наименованию контрагента",
            "По дате приглашения",
            "По количеству сделок",
            "По общей сумме",
            "По общему НДС"});
            this.sortBox.Location = new System.Drawing.Point(83, 67);
            this.sortBox.Name = "sortBox";
            this.sortBox.Size = new System.Drawing.Size(391, 21);
            this.sortBox.TabIndex = 7;
            // 
            // OnlyLastCheckbox
            // 
            this.OnlyLastCheckbox.AutoSize = true;
            this.OnlyLastCheckbox.Location = new System.Drawing.Point(12, 99);
            this.OnlyLastCheckbox.Name = "OnlyLastCheckbox";
            this.OnlyLastCheckbox.Size = new System.Drawing.Size(377, 17);
            this.OnlyLastCheckbox.TabIndex = 9;
            this.OnlyLastCheckbox.Text = "Отбирать только последние, по критерию периода и кодов операций";
            this.OnlyLastCheckbox.UseVisualStyleBackColor = true;
            // 
            // KnigaReportParamsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(486, 172);
            this.Controls.Add(this.OnlyLastCheckbox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.sortBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.periodComboBox);
            this.Controls.Add(this.ReportTypeBox);
            this.IsGlassEnabled = true;
            this.Name = "KnigaReportParamsForm";
            this.Text = "Параметры отчета по Книге";
            this.Controls.SetChildIndex(this.ReportTypeBox, 0);
            this.Controls.SetChildIndex(this.periodComboBox, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.sortBox, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.OnlyLastCheckbox, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
