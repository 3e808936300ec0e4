/*
 * Builds the ledger list from a database query and lets the user import a ledger into it.
 * refreshBooksList queries outgoing documents with their header fields joined as columns, filtered
 * by local sender, STORED state, ledger filename prefix and quarter. It then fills the list view,
 * skipping rows that fail selectCondition or whose XML quarter differs. The import button runs an
 * engine action and then calls refreshBooksList again. The public fields are read by both of these
 * methods, so they must be set before the list is loaded or an import is run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelveLin.GUI;
using MelveLin.engine;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using System.Globalization;
using System.Xml;

namespace CourierPluginSverka
{
    /// <summary>
    /// Dialog listing STORED ledgers of the local organisation for the quarter in invquater. It
    /// also lets the user import a ledger.
    /// </summary>
    public class SelectBookForm : SelectListItemForm
    {
        /// <summary>
        /// Compared as a plain string with the quarter header, both in the SQL filter and in the
        /// XML recheck, and appended as the last word of the import command.
        /// </summary>
        public string invquater;
        /// <summary>
        /// Chooses both the ledger type for import and the filename prefix for the list, so the two
        /// always refer to the same kind of ledger.
        /// </summary>
        public bool isContragentVendor;
        /// <summary>
        /// When null, every book that passes the quarter checks is listed.
        /// </summary>
        public Func<CourierDocument, bool> selectCondition;

        private Button ImportButton;
        private IContainer components = null;

		public SelectBookForm()
        {
            InitializeComponent();
        }

        protected override void init()
        {
            base.init();

            // In the designer, init returns here, before the icon cache is used.
            if (DesignMode)
                return;

            try
            {
                // If the icon cannot be loaded, the button keeps only its text.
                ImportButton.Image = GenericArmGUI.iconsCache.getIcon("fileimport.png", 16);
            }
            catch { }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // If the counterparty is the vendor, our ledger is the purchase ledger, otherwise the
            // sales ledger. The list is refreshed after the import action.
            string booktype = isContragentVendor ? "КнигаПокупок" : "КнигаПродаж";
            CourierEngine.Instance.performAction("IMPORTSVERKA Сверка " + booktype + " 1.0 . *.* " + invquater);
            refreshBooksList();
        }

        public void refreshBooksList()
        {
            // Filename prefix filter for the LIKE clause: "NO_NDS.8%" for purchase ledgers,
            // "NO_NDS.9%" for sales ledgers.
            string ndsBaseRateFilter = isContragentVendor ? "NO_NDS.8%" : "NO_NDS.9%";
            // The ${V_OUT_DOCS} placeholder is replaced by resolveVariables on the next line,
            // before the header columns are joined.
            string query = "SELECT * FROM ${V_OUT_DOCS} WHERE DOC_SENDER_ABN_ID = @param1 AND DOC_PURGED = 0 AND DOC_STATE = @param2 AND DOC_FILENAME LIKE @param3";
            query = GenericArmFolders.resolveVariables(query);
            // These names are the columns read back with getDBField below, and Квартал is also the
            // column used in the outer WHERE clause.
            string fields = "Квартал,НомКорр,МинДата,МаксДата,ВсегоСделок,ВсегоСумма,ВсегоНДС";
            query = CourierEngine.Instance.dbAdapter.joinDocHeadersToQuery(query, fields.Split(','));

            // Headers are joined as columns and filtered by quarter in SQL, newest first.
            List<CourierDocument> books = CourierDocument.select<CourierDocument>(
                "SELECT * FROM (" + query + ") TTTT WHERE [Квартал]=@param4 ORDER BY DOC_ID DESC",
                ((AGenericDBRecord)CourierEngine.Instance.LocalOrganization).Id, "STORED", ndsBaseRateFilter, invquater);
            
            // The subitem indexes used for the tags below follow this column order: 0 is the date,
            // and 4 to 8 are the minimum date through the VAT total.
            fillColumns(new string[] {"Дата", "Наименование", "Описание", "НомКорр", "Мин.Дата", "Макс.Дата", "Сделок", "Сумма", "НДС"});
            list.Items.Clear();
            CultureInfo usCulture = CultureInfo.GetCultureInfo("en-US");
            foreach (CourierDocument book in books)
            {
                if (selectCondition != null && !selectCondition(book))
                    continue;
                
                XmlNode docNode = book.getDocumentXmlNode();
                string docQuater = book.getXmlDocHeader(docNode, "Квартал");
                // The quarter is checked again against the document's own XML header, and books
                // whose XML disagrees are skipped.
                if (docQuater != invquater)
                {
                    ComitaLogger.infoDevMode("Пропускаем книгу с неподходящим кварталом " + docQuater + " " + book.filename);
                    continue;
                }

                // The display text uses a fixed format, for example "05.03.2015 14:07:00".
                ListViewItem item = new ListViewItem(book.createDate.Value.ToString("dd.MM.yyyy HH:mm:ss", usCulture));
                
                item.SubItems.AddRange(new string[] { 
                    book.filename, 
                    book.description,
                    book.getDBField("НомКорр"),
                    book.getDBField("МинДата"),
                    book.getDBField("МаксДата"),
                    book.getDBField("ВсегоСделок"),
                    book.getDBField("ВсегоСумма"),
                    book.getDBField("ВсегоНДС")
                });

                // Tags hold typed values (dates, decimals) next to the display text. A book whose
                // fields fail to parse keeps only the tags set before the failure.
                item.SubItems[0].Tag = book.createDate.Value;
                try
                {
                    item.SubItems[4].Tag = DateTime.ParseExact(book.getDBField("МинДата"), "dd.MM.yyyy", usCulture);
                    item.SubItems[5].Tag = DateTime.ParseExact(book.getDBField("МаксДата"), "dd.MM.yyyy", usCulture);
                    // With the en-US culture, the totals must use a dot as the decimal separator,
                    // as in "1234.56". A comma-formatted value throws and is caught below.
                    item.SubItems[6].Tag = decimal.Parse(book.getDBField("ВсегоСделок"), usCulture);
                    item.SubItems[7].Tag = decimal.Parse(book.getDBField("ВсегоСумма"), usCulture);
                    item.SubItems[8].Tag = decimal.Parse(book.getDBField("ВсегоНДС"), usCulture);
                }
                catch { }
                
                // The row keeps its CourierDocument, so a selected row leads back to the book.
                item.Tag = book;
                // Books whose processing is finished stay in the list but are shown greyed out.
                if (book.extState == "FINISHED")
                {
                    item.ForeColor = Color.Gray;
                }
                list.Items.Add(item);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds ImportButton to panel1, wires its Click event to button1_Click, and sets its place
        /// in the panel's child order next to the select buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.ImportButton = new Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.ForeColor = Color.FromArgb(0, 0, 1);
            this.cancelButton.UseCompatibleTextRendering = true;
            // 
            // okButton
            // 
            this.okButton.ForeColor = Color.FromArgb(0, 0, 1);
            this.okButton.UseCompatibleTextRendering = true;
            // 
            // DeselectAllBtn
            // 
            this.DeselectAllBtn.ForeColor = Color.FromArgb(0, 0, 1);
            this.DeselectAllBtn.UseCompatibleTextRendering = true;
            // 
            // SelectAllBtn
            // 
            this.SelectAllBtn.ForeColor = Color.FromArgb(0, 0, 1);
            this.SelectAllBtn.UseCompatibleTextRendering = true;
            // 
            // viewButton
            // 
            this.viewButton.ForeColor = Color.FromArgb(0, 0, 1);
            this.viewButton.UseCompatibleTextRendering = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.Black;
            this.panel1.Controls.Add(this.ImportButton);
            this.panel1.Controls.SetChildIndex(this.SelectAllBtn, 0);
            this.panel1.Controls.SetChildIndex(this.DeselectAllBtn, 0);
            this.panel1.Controls.SetChildIndex(this.ImportButton, 0);
            // 
            // ImportButton
            // 
            this.ImportButton.Location = new Point(236, 10);
            this.ImportButton.Name = "ImportButton";
            this.ImportButton.Size = new Size(147, 23);
            this.ImportButton.TabIndex = 6;
            this.ImportButton.Text = "Импортировать книгу";
            this.ImportButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.ImportButton.UseVisualStyleBackColor = true;
            this.ImportButton.Click += new EventHandler(this.button1_Click);
            // 
            // SelectBookForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(639, 262);
            this.Name = "SelectBookForm";
            this.Text = "Выберите книгу для генерации выписки";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
