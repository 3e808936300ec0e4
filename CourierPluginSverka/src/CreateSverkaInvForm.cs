/*
 * Dialog that lets the user pick a quarter, a year and a book type (purchase or sales), import a
 * book for that period, and choose one stored book, which the caller then reads from SelectedBook.
 * Each change of the three inputs calls refreshBooksList. It lists the local organization's
 * stored, unfinished documents whose file name matches the type prefix and whose "Квартал" header
 * equals the chosen "quarter-year" period. The import and OK buttons both validate with
 * checkBookParams. QuaterComboBox and YearTextBox are public because the caller reads them again
 * after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.GUI;
using MelveLin.engine;
using MelveLin.util;

namespace CourierPluginSverka
{
    // форма создания приглашения НО на сверку
    public class CreateSverkaInvForm : Form
    {
        CourierEngine engine;

        private IContainer components = null;
        public ComboBox QuaterComboBox;
        private Label label1;
        private Label label2;
        public ComboBox BookTypeCombo;
        private Label label3;
        private GroupBox groupBox1;
        public ComboBox YearTextBox;
        private GroupBox groupBox2;
        private ListView booksListView;
        private ColumnHeader columnHeader1;
        private Panel panel1;
        private Button CancelBtn;
        private Button OKBtn;
        public CourierDocument SelectedBook=null;
        private Button button1;
        private ColumnHeader columnHeader2;

        public CreateSverkaInvForm()
        {
            InitializeComponent();
            engine = CourierEngine.Instance;

            // Offers the current year and the two before it; the year combo has no DropDownList
            // style, so any other year can still be typed.
            YearTextBox.Items.AddRange(new string[]{
                                                       (DateTime.Now.Year)+"",
                                                       (DateTime.Now.Year-1)+"",
                                                       (DateTime.Now.Year-2)+""});
            // Selecting an item changes Text and so runs refreshBooksList, which returns with an
            // empty list because quarter and type are not chosen yet.
            YearTextBox.SelectedIndex = 0;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The period is the 1-based quarter, a dash and the year text, so the third item gives
            // "3-" followed by the year.
            string ep = (QuaterComboBox.SelectedIndex + 1) + "-" + YearTextBox.Text.Trim();
            if (!checkBookParams()) return;
            // Index 0 of the type combo maps to the purchase book and any other index to the sales
            // book; the period string goes last in the command.
            engine.performAction("IMPORTSVERKA Сверка " +
                (BookTypeCombo.SelectedIndex == 0 ? "КнигаПокупок" : "КнигаПродаж") + " 1.0 . *.* " + ep);

            // Reloads the list so a newly imported book can be picked straight away.
            refreshBooksList();


        }

        private bool checkBookParams()
        {
            bool wrongParams = false;
            int yr;
            // The year must parse as an integer of at least 2000, and both combos need a
            // selection.
            wrongParams = QuaterComboBox.SelectedIndex < 0 || !int.TryParse(YearTextBox.Text,out yr) || yr<2000 || BookTypeCombo.SelectedIndex < 0;
            if (wrongParams)
                this.engine.getGUI().showWarningMessage("Пожалуйста, задайте корректный период и тип книги!");
            return !wrongParams;
        }

        private void refreshBooksList()
        {
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.GetCultureInfo("en-US");

            booksListView.Items.Clear();
            // This check is looser than checkBookParams: it only needs a 4-character year text, so
            // it runs on every keystroke without showing warnings.
            if (BookTypeCombo.SelectedIndex < 0 || QuaterComboBox.SelectedIndex < 0
                || YearTextBox.Text.Trim().Length != 4
                ) return;

            // The trailing "%" is the SQL LIKE wildcard, so the prefix selects the book type by
            // file name.
            var typeprefix = BookTypeCombo.SelectedIndex == 0 ? "NO_NDS.8%" : "NO_NDS.9%";
            var ep = (QuaterComboBox.SelectedIndex + 1) + "-" + YearTextBox.Text.Trim();
            // Arguments bind in order to @param1..@param3, and rows are ordered by DOC_FILENAME.
            var found = CourierDocument.getAll<CourierDocument>(
                "DOC_SENDER_ABN_ID=@param1 AND DOC_PURGED=0 AND DOC_STATE=@param2 AND DOC_EXT_STATE<>'FINISHED' AND DOC_FILENAME LIKE @param3",
                "DOC_FILENAME",
                engine.LocalOrganization.Id,
                "STORED", typeprefix);

            foreach (var f in found)
            {
                var docRoot = f.getDocumentXmlNode();
                var found_ep = f.getXmlDocHeader(docRoot, "Квартал");
                // The header value is compared with the period as an exact string, so it must use
                // the same "quarter-year" form.
                if (found_ep != ep)
                {
                    RennefenLogger.info("Пропускаем книгу с неподходящим кварталом " + found_ep + " " + f.filename);
                    continue;
                }
                var lvi = new ListViewItem(f.filename);
                    // Fixing en-US culture keeps the date text independent of the machine's
                    // regional settings.
                    lvi.SubItems.Add(f.createDate.Value.ToString("dd.MM.yyyy HH:mm:ss", ci));
                // The document is kept on the row so OKBtn_Click can return it.
                lvi.Tag = f;
                booksListView.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Both the quarter and the book type combos are wired to this handler.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            refreshBooksList();
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            refreshBooksList();
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            if (booksListView.SelectedItems.Count == 0)
            {
                engine.getGUI().showWarningMessage("Вначале выберите подходящую книгу!");
                // Resetting DialogResult stops the close that OKBtn's DialogResult.OK would
                // otherwise cause.
                this.DialogResult = DialogResult.None;
                return;
            }
            if (!checkBookParams())
            {
                this.DialogResult = DialogResult.None;
                return;
            }

            // Only the first selected row is used.
            SelectedBook = booksListView.SelectedItems[0].Tag as CourierDocument;

        }

        private void YearTextBox_TextChanged(object sender, EventArgs e)
        {
            refreshBooksList();

        }

        #region Component Designer generated code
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
            this.QuaterComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.BookTypeCombo = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.YearTextBox = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.booksListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.OKBtn = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // QuaterComboBox
            // 
            this.QuaterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.QuaterComboBox.FormattingEnabled = true;
            this.QuaterComboBox.Items.AddRange(new object[] {
            "Первый",
            "Второй",
            "Третий",
            "Четвертый"});
            this.QuaterComboBox.Location = new System.Drawing.Point(121, 23);
            this.QuaterComboBox.Name = "QuaterComboBox";
            this.QuaterComboBox.Size = new System.Drawing.Size(121, 21);
            this.QuaterComboBox.TabIndex = 0;
            this.QuaterComboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(103, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Отчетный квартал:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(415, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(15, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "г.";
            // 
            // BookTypeCombo
            // 
            this.BookTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.BookTypeCombo.FormattingEnabled = true;
            this.BookTypeCombo.Items.AddRange(new object[] {
            "Книга покупок",
            "Книга продаж"});
            this.BookTypeCombo.Location = new System.Drawing.Point(503, 23);
            this.BookTypeCombo.Name = "BookTypeCombo";
            this.BookTypeCombo.Size = new System.Drawing.Size(188, 21);
            this.BookTypeCombo.TabIndex = 4;
            this.BookTypeCombo.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(436, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(61, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Тип книги:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.YearTextBox);
            this.groupBox1.Controls.Add(this.BookTypeCombo);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.QuaterComboBox);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(703, 56);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Параметры приглашения";
            // 
            // YearTextBox
            // 
            this.YearTextBox.FormattingEnabled = true;
            this.YearTextBox.Location = new System.Drawing.Point(248, 23);
            this.YearTextBox.Name = "YearTextBox";
            this.YearTextBox.Size = new System.Drawing.Size(161, 21);
            this.YearTextBox.TabIndex = 6;
            this.YearTextBox.TextChanged += new System.EventHandler(this.YearTextBox_TextChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.booksListView);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 56);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(703, 161);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Импортированные книги";
            // 
            // booksListView
            // 
            this.booksListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.booksListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.booksListView.FullRowSelect = true;
            this.booksListView.Location = new System.Drawing.Point(3, 16);
            this.booksListView.Name = "booksListView";
            this.booksListView.Size = new System.Drawing.Size(697, 142);
            this.booksListView.TabIndex = 0;
            this.booksListView.UseCompatibleStateImageBehavior = false;
            this.booksListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Наименование книги";
            this.columnHeader1.Width = 371;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Дата импорта";
            this.columnHeader2.Width = 134;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.CancelBtn);
            this.panel1.Controls.Add(this.OKBtn);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 217);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(703, 45);
            this.panel1.TabIndex = 8;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(12, 6);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(155, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "Импортировать книгу";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(616, 6);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(75, 23);
            this.CancelBtn.TabIndex = 1;
            this.CancelBtn.Text = "Отмена";
            this.CancelBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // OKBtn
            // 
            this.OKBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKBtn.Location = new System.Drawing.Point(535, 6);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(75, 23);
            this.OKBtn.TabIndex = 0;
            this.OKBtn.Text = "OK";
            this.OKBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // CreateSverkaInvForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(703, 262);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel1);
            this.Name = "CreateSverkaInvForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Создание приглашения к сверке";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
