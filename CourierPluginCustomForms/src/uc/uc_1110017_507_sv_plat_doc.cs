/*
 * Collects the payment-document section of a report form: bank name, bank identifier code,
 * document number, a payment-type combo box and two grids, one for bank statements and one for
 * offsets. InitializeComponent creates the controls and subscribes every handler. While the user
 * edits a grid cell, the validators find the column by its header text, check the value against a
 * regex, and check dates against docDateDP on the parent form. Choosing a payment type switches
 * the Required flags between the bank fields with the statement grid and the offset grid. The
 * CustomCheck handlers read those flags when the form is checked. During XML export, each grid
 * appends one child element per filled row to the parent node, and the combo box writes its type
 * code as an attribute on that node.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Courier.NET.VisualComponents;

using System.Xml;
using System.Xml.XPath;

using MelveLin.util;
using System.Text.RegularExpressions;

namespace CourierPluginCustomForms.uc
{
    /// <summary>
    /// Section of the report form for payment documents; each grid writes its own child elements
    /// through GenerateExternalXml, and the payment type decides which fields and grids are
    /// required.
    /// </summary>
    public class uc_1110017_507_sv_plat_doc : Courier.NET.VisualComponents.CourierUserControl
    {
        /// <summary>
        /// Checks shape only, not calendar validity: day may have zero to 31 digits, month one to
        /// 12 digits, year exactly four. Real dates are checked afterwards by DateTime.TryParse.
        /// </summary>
        public const String DATE_REGEX = @"^(\d{0,31}\.\d{1,12}\.\d{4})$";
        /// <summary>
        /// Amount shape: digits with an optional "." or "," separator, so "12.50", "12,5" and
        /// "1250" all pass; at most two digits may follow that separator.
        /// </summary>
        public const String DOUBLE_REGEX = @"^(\d*([.,]\d{0,2})?)$";

        private CourierGroupBox courierGroupBox7;
        private CourierLabeledEdit courierLabeledEditSnumDoc;
        private CourierLabeledEdit courierLabeledEditbikBank;
        private CourierLabeledEdit courierLabeledEditbankName;
        /// <summary>
        /// Offset grid with three columns: "Номер ПП", "Сумма зачета" (input capped at 18
        /// characters) and "Дата зачета". Its header texts must match the strings passed to
        /// columnHeaderTextCompare.
        /// </summary>
        private CourierGridView courierGridViewSvedZach;
        private Label label2;
        private Label label1;
        /// <summary>
        /// Bank statement grid with four columns: amount, ПП number, statement date and account
        /// number. getCell reads them by position 0 to 3.
        /// </summary>
        private CourierGridView courierGridViewSummViplat;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn Column7;
        private Label label3;
        /// <summary>
        /// A combo box despite its name. Its three items are in code order, so SelectedIndex 0, 1
        /// and 2 stand for types 1, 2 and 3.
        /// </summary>
        private CourierComboBox courierLabeledEditppType;

        /// <summary>
        /// Builds an all-digits pattern; the argument is pasted into a quantifier, so "1,4" gives
        /// ^\d{1,4}$ (one to four digits) and "20" gives exactly twenty. Null allows any positive
        /// count of digits.
        /// </summary>
        public static string getNumberRegex(string lenght)
        {
            // The cell validators call this with "1,4" for ПП numbers and "20" for account
            // numbers.
            if (lenght != null) return @"^\d{" + lenght + "}$";
            return @"^\d+$";
        }

        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        public uc_1110017_507_sv_plat_doc()
        {
            // Must run first: it builds the grids and subscribes the validation, XML and check
            // handlers.
            InitializeComponent();


        }

        /// <summary>
        /// Returns an empty string rather than null for an unset cell, so callers may call string
        /// methods on the result without a null check.
        /// </summary>
        private string getCell(DataGridViewRow row, int n)
        {
                // Indexes past the grid's column count would throw, so callers only pass positions
                // that exist in the designer's columns.
                Object o = row.Cells[n].Value;
                if (o == null) return "";
                // Surrounding spaces are dropped, so "  12,50 " is exported as "12,50".
                return o.ToString().Trim();
        }

        /// <summary>
        /// Writes one СвВыпБанк element per row of the bank statement grid. The rows include the
        /// new-row placeholder, which has only empty cells and is skipped by the all-empty check
        /// below.
        /// </summary>
        private XmlNode courierGridViewSummViplat_GenerateExternalXml(object sender, XmlNode parent)
        {
            
            
            // Only the cell values are read here, so rows that failed CellValidating and were
            // later emptied are exported as they now stand.
            foreach (DataGridViewRow row in courierGridViewSummViplat.Rows)
            {
                String c1 = getCell(row, 0);
                String c2 = getCell(row, 1);
                String c3 = getCell(row, 2);
                String c4 = getCell(row, 3);

                // getCell never returns null and always trims, so each of these flags is true
                // exactly when the cell is empty.
                bool emptyCc1 = !(c1 != null && !string.IsNullOrWhiteSpace(c1.ToString()));
                bool emptyCc2 = !(c2 != null && !string.IsNullOrWhiteSpace(c2.ToString()));
                bool emptyCc3 = !(c3 != null && !string.IsNullOrWhiteSpace(c3.ToString()));
                bool emptyCc4 = !(c4 != null && !string.IsNullOrWhiteSpace(c4.ToString()));

                // A row is dropped only when all four cells are blank; a partly filled row is
                // still written, with empty attributes for the blank cells.
                if (emptyCc1 && emptyCc2 && emptyCc3 && emptyCc4) continue;

                XmlNode eChild = parent.OwnerDocument.CreateElement("СвВыпБанк");
                // Column to attribute mapping: 0 gives СумВып, 1 gives НомВыпПП, 2 gives ДатаВып
                // and 3 gives Счет.
                XmlUtil.setAttrValueIfNull(eChild, "СумВып", c1.ToString());
                XmlUtil.setAttrValueIfNull(eChild, "НомВыпПП", c2.ToString());
                XmlUtil.setAttrValueIfNull(eChild, "ДатаВып", c3.ToString());
                XmlUtil.setAttrValueIfNull(eChild, "Счет", c4.ToString());
                parent.AppendChild(eChild);
            }

            // Returns the same parent node it received, now holding the appended СвВыпБанк
            // children.
            return parent;
        }
        /// <summary>
        /// Writes one СвЗачет element per offset row. Column order differs from attribute order:
        /// column 0 is the ПП number and column 1 is the amount.
        /// </summary>
        private XmlNode courierGridViewSvedZach_GenerateExternalXml(object sender, XmlNode parent)
        {


            // Same pass as the statement grid: the placeholder row and fully blank rows are
            // skipped.
            foreach (DataGridViewRow row in courierGridViewSvedZach.Rows)
            {
                String c1 = getCell(row, 0);
                String c2 = getCell(row, 1);
                String c3 = getCell(row, 2);

                bool emptyCc1 = !(c1 != null && !string.IsNullOrWhiteSpace(c1.ToString()));
                bool emptyCc2 = !(c2 != null && !string.IsNullOrWhiteSpace(c2.ToString()));
                bool emptyCc3 = !(c3 != null && !string.IsNullOrWhiteSpace(c3.ToString()));

                if (emptyCc1 && emptyCc2 && emptyCc3) continue;
                
                XmlNode eChild = parent.OwnerDocument.CreateElement("СвЗачет");
                XmlUtil.setAttrValue(eChild, "СумЗач", c2.ToString());
                XmlUtil.setAttrValue(eChild, "НомПП", c1.ToString());
                XmlUtil.setAttrValue(eChild, "ДатаЗач", c3.ToString());
               
                parent.AppendChild(eChild);
            }

            // Returns the parent node with the appended СвЗачет children.
            return parent;
        }

        //validate requirement
        private void courierLabeledEditppType_TextChanged(object sender, EventArgs e)
        { 
                // Types 1 and 2 need bank details and statements, type 3 needs offset rows. No
                // event subscription to this handler is shown; the same rules are set in
                // SelectedIndexChanged.
                if (courierLabeledEditppType.SelectedIndex == 0 || courierLabeledEditppType.SelectedIndex == 1)
                {
                    courierLabeledEditbankName.Required = true;
                    courierLabeledEditbikBank.Required = true;
                    courierGridViewSummViplat.Required = true;
                    courierGridViewSvedZach.Required = false;
                }

                if (courierLabeledEditppType.SelectedIndex == 2)
                {
                    courierGridViewSvedZach.Required = true;
                    courierLabeledEditbankName.Required = false;
                    courierLabeledEditbikBank.Required = false;
                    courierGridViewSummViplat.Required = false;
                }
            
        }

        /// <summary>
        /// An invalid cell cancels the edit and keeps focus on it until it is corrected or emptied.
        /// Blank cells are never checked here, because columnHeaderTextCompare returns false for
        /// them.
        /// </summary>
        private void courierGridViewSummViplat_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {


            //СвВыпБанк атрибут СумВып (строка)
            if (columnHeaderTextCompare(courierGridViewSummViplat, e, "Сумма выписки банка"))
            {
                // A new Regex is built on every validation call. The pattern lets "12,50" and
                // "1250" pass, but rejects "12,505" because of its third decimal digit.
                Regex regex = new Regex(DOUBLE_REGEX);
                if (!regex.IsMatch(e.FormattedValue.ToString()))
                {
                    courierGridViewSummViplat.Rows[e.RowIndex].ErrorText = "Ошибка формата!";
                    e.Cancel = true;
                }
            }

            //<СвВыпБанк> атрибут <НомВыпПП> (строка)
            if (columnHeaderTextCompare(courierGridViewSummViplat, e, "Номер ПП"))
            {
                // With "1,4", "0123" passes while "12345" and "12a" fail.
                Regex regex = new Regex(getNumberRegex("1,4"));
                if (!regex.IsMatch(e.FormattedValue.ToString()))
                {
                    courierGridViewSummViplat.Rows[e.RowIndex].ErrorText = "Ошибка формата!";
                    e.Cancel = true;
                }

            }

            //<СвВыпБанк> атрибут <ДатаВып> (строка)
            if (columnHeaderTextCompare(courierGridViewSummViplat, e, "Дата выписки"))
            {
                // The pattern checks shape only, so a value with an empty day part can pass here
                // and then fail TryParse below.
                Regex regex = new Regex(DATE_REGEX);
                if (!regex.IsMatch(e.FormattedValue.ToString()))
                {
                    courierGridViewSummViplat.Rows[e.RowIndex].ErrorText = "Ошибка в формате даты!";
                    e.Cancel = true;
                }
                else
                {
                    // The date may not be later than the document date on the parent form, so it
                    // relies on this control's form being a form1110017_507.
                    var frm = this.form as form1110017_507;
                    DateTime dt;
                    // TryParse reads the text with the current culture's date settings, so whether
                    // a dotted day.month.year string parses depends on the system's regional
                    // format.
                    if (!DateTime.TryParse(e.FormattedValue.ToString(), out dt))
                    {
                        courierGridViewSummViplat.Rows[e.RowIndex].ErrorText = "Ошибка в формате даты!";
                        e.Cancel = true;
                    }
                    else if (dt > frm.docDateDP.Value)
                    {
                        // Only a strictly later date is rejected. A parsed date has no time of
                        // day, so a date equal to the document date passes.
                        courierGridViewSummViplat.Rows[e.RowIndex].ErrorText = "Дата выписки не может быть больше даты документа!";
                        e.Cancel = true;
                    }
                }
            }

            //<СвВыпБанк> атрибут <Счет> (строка) /*Номер счета*/
            if (columnHeaderTextCompare(courierGridViewSummViplat, e, "Номер счета"))
            {                
                // An account number must be exactly twenty digits.
                Regex regex = new Regex(getNumberRegex("20"));
                // Nineteen or twenty-one digits, or any non-digit character, fail the check.
                if (!regex.IsMatch(e.FormattedValue.ToString()))
                {
                    courierGridViewSummViplat.Rows[e.RowIndex].ErrorText = "Ошибка в контрольном разряде!";
                    e.Cancel = true;
                }

            }
        }

        /// <summary>
        /// Columns are found by header text, ignoring case and surrounding spaces, so renaming a
        /// header in the designer turns off its check. Returns false for a blank value, so empty
        /// cells always pass.
        /// </summary>
        private bool columnHeaderTextCompare(CourierGridView grid, DataGridViewCellValidatingEventArgs e, string text)
        {
            // Both grids have a "Номер ПП" column, so the grid passed in decides which header set
            // is searched.
            return 
                grid.Columns[e.ColumnIndex].HeaderText.Trim().Equals(text, StringComparison.OrdinalIgnoreCase) && 
                !String.IsNullOrWhiteSpace(e.FormattedValue.ToString());
        }

               

        /// <summary>
        /// Clears the row error once an edit is accepted; a cancelled CellValidating keeps the cell
        /// in edit mode, so this only runs after valid input.
        /// </summary>
        private void courierGridViewSummViplat_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // The whole row's ErrorText is cleared, so an error marker left by another cell in the
            // same row disappears as well.
            courierGridViewSummViplat.Rows[e.RowIndex].ErrorText = string.Empty;
        }
      

        /// <summary>
        /// Checks the offset grid the same way as the statement grid: amount shape, a ПП number of
        /// one to four digits, and a date that must parse and not be later than the document date.
        /// There is no account column in this grid.
        /// </summary>
        private void courierGridViewSvedZach_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            //СвЗачет атрибут СумЗач (строка)
            if (columnHeaderTextCompare(courierGridViewSvedZach, e, "Сумма зачета"))
            {
                // The same amount pattern as the statement grid: at most two digits after "." or
                // ",".
                Regex regex = new Regex(DOUBLE_REGEX);
                if (!regex.IsMatch(e.FormattedValue.ToString()))
                {
                    courierGridViewSvedZach.Rows[e.RowIndex].ErrorText = "Ошибка формата!";
                    e.Cancel = true;
                }
            }

            //СвЗачет атрибут НомПП (строка)
            if (columnHeaderTextCompare(courierGridViewSvedZach, e, "Номер ПП"))
            {
                Regex regex = new Regex(getNumberRegex("1,4"));
                if (!regex.IsMatch(e.FormattedValue.ToString()))
                {
                    courierGridViewSvedZach.Rows[e.RowIndex].ErrorText = "Ошибка формата!";
                    e.Cancel = true;
                }

            }

            //СвЗачет атрибут ДатаЗач (строка)
            if (columnHeaderTextCompare(courierGridViewSvedZach, e, "Дата зачета"))
            {
                Regex regex = new Regex(DATE_REGEX);
                if (!regex.IsMatch(e.FormattedValue.ToString()))
                {
                    courierGridViewSvedZach.Rows[e.RowIndex].ErrorText = "Ошибка в формате даты!";
                    e.Cancel = true;
                }
                else
                {
                    // Same rule as the statement grid: the offset date may not be after the
                    // document date.
                    var frm = this.form as form1110017_507;
                    DateTime dt;
                    // As in the statement grid, parsing depends on the current culture's date
                    // format.
                    if (!DateTime.TryParse(e.FormattedValue.ToString(), out dt))
                    {
                        courierGridViewSvedZach.Rows[e.RowIndex].ErrorText = "Ошибка в формате даты!";
                        e.Cancel = true;
                    }
                    else if (dt > frm.docDateDP.Value)
                    {
                        courierGridViewSvedZach.Rows[e.RowIndex].ErrorText = "Дата выписки не может быть больше даты документа!";
                        e.Cancel = true;
                    }
                }
            }

        }
        /// <summary>
        /// Runs only after an edit is accepted and clears the row's error marker, as in the
        /// statement grid.
        /// </summary>
        private void courierGridViewSvedZach_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            courierGridViewSvedZach.Rows[e.RowIndex].ErrorText = string.Empty;
        }

        /// <summary>
        /// Writes onto the parent node itself rather than creating a child element. The attribute
        /// name comes from ExternalXMLField, which the designer sets to ТипПлат.
        /// </summary>
        private XmlNode courierLabeledEditppType_GenerateExternalXml(object sender, XmlNode parent)
        {
                // Writes only the first character of the item, the type code: "1 – плат.
                // поручение" gives "1". Items must keep the code as a single leading character.
                XmlUtil.setAttrValue(parent, courierLabeledEditppType.ExternalXMLField,
                   courierLabeledEditppType.SelectedItem.ToString().Substring(0,1));
            // The parent is returned unchanged apart from the added type attribute.
            return parent;
        }

               

        /// <summary>
        /// This is the handler the designer subscribes. Until it first fires, the designer defaults
        /// apply: the statement grid is required, while the bank name, bank identifier code and
        /// offset grid are not.
        /// </summary>
        private void courierLabeledEditppType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any index other than 0 or 1, including -1 when nothing is selected, is treated as an
            // offset decision.
            if (courierLabeledEditppType.SelectedIndex == 0 || courierLabeledEditppType.SelectedIndex == 1) //плат. поручение или плат. извещение 
            {
                // Payment orders and notices name a bank, so its identifier, its name and at least
                // one statement row become mandatory.
                courierLabeledEditbikBank.Required = true;
                courierLabeledEditbankName.Required = true;
                courierGridViewSvedZach.Required = false;
                courierGridViewSummViplat.Required = true;
            }
            else
            {
                // For the offset decision, bank fields and statements become optional and offset
                // rows mandatory.
                courierLabeledEditbikBank.Required = false;
                courierLabeledEditbankName.Required = false;
                courierGridViewSvedZach.Required = true;
                courierGridViewSummViplat.Required = false;
            }
        }

        

        /// <summary>
        /// RowCount includes the empty new-row placeholder, so fewer than 2 means no data row was
        /// entered. A row left entirely blank still counts here even though it is not written to
        /// XML.
        /// </summary>
        public bool courierGridViewSummViplat_CustomCheck(object sender, out String errorMessage)
        {
            errorMessage = "";
            // Example: the grid is required and holds only the placeholder row, so RowCount is 1.
            // The message becomes "СвВыпБанк обязателен к заполнению!" and the method returns
            // false.
            if (courierGridViewSummViplat.Required && courierGridViewSummViplat.RowCount < 2)
                errorMessage = courierGridViewSummViplat.ExternalXMLField + " обязателен к заполнению!";
            // The check passes exactly when no message was set.
            return String.IsNullOrWhiteSpace(errorMessage);
        }

        private bool courierGridViewSvedZach_CustomCheck(object sender, out string errorMessage)
        {
            // RowCount counts the placeholder row, so fewer than two rows means nothing was
            // entered.
            errorMessage = "";
            // ExternalXMLField is null for this grid, so the message starts with an empty name.
            if (courierGridViewSvedZach.Required && courierGridViewSvedZach.RowCount < 2)
                errorMessage = courierGridViewSvedZach.ExternalXMLField + " обязателен к заполнению!";
            return String.IsNullOrWhiteSpace(errorMessage);
        }


        /// <summary>
        /// Disposes designer components only on an explicit dispose; the base class disposes the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is released only on an explicit dispose, never during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the layout and attaches every event handler in this class except the TextChanged
        /// handler. The number field takes digits only and at most 4 characters, and the bank
        /// identifier field takes exactly 9 digits. Column header texts set here are the keys the
        /// cell validators look up.
        /// </summary>
        private void InitializeComponent()
        {
            this.courierGroupBox7 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.courierLabeledEditppType = new Courier.NET.VisualComponents.CourierComboBox();
            this.courierGridViewSvedZach = new Courier.NET.VisualComponents.CourierGridView();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.courierGridViewSummViplat = new Courier.NET.VisualComponents.CourierGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.courierLabeledEditSnumDoc = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditbikBank = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditbankName = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.courierGridViewSvedZach)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.courierGridViewSummViplat)).BeginInit();
            this.SuspendLayout();
            // 
            // courierGroupBox7
            // 
            this.courierGroupBox7.Controls.Add(this.label3);
            this.courierGroupBox7.Controls.Add(this.courierLabeledEditppType);
            this.courierGroupBox7.Controls.Add(this.courierGridViewSvedZach);
            this.courierGroupBox7.Controls.Add(this.label2);
            this.courierGroupBox7.Controls.Add(this.label1);
            this.courierGroupBox7.Controls.Add(this.courierGridViewSummViplat);
            this.courierGroupBox7.Controls.Add(this.courierLabeledEditSnumDoc);
            this.courierGroupBox7.Controls.Add(this.courierLabeledEditbikBank);
            this.courierGroupBox7.Controls.Add(this.courierLabeledEditbankName);
            this.courierGroupBox7.Description = null;
            this.courierGroupBox7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox7.ExternalXMLField = "";
            this.courierGroupBox7.Location = new System.Drawing.Point(0, 0);
            this.courierGroupBox7.Name = "courierGroupBox7";
            this.courierGroupBox7.Size = new System.Drawing.Size(765, 399);
            this.courierGroupBox7.TabIndex = 1;
            this.courierGroupBox7.TabStop = false;
            this.courierGroupBox7.Text = "Сведения о платежных документах";
            this.courierGroupBox7.ToolTipText = null;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(445, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(146, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "Тип платежного документа";
            // 
            // courierLabeledEditppType
            // 
            this.courierLabeledEditppType.BackColor = System.Drawing.Color.White;
            this.courierLabeledEditppType.CheckPattern = null;
            this.courierLabeledEditppType.Description = "ТипПлат";
            this.courierLabeledEditppType.DontCheckEmpty = false;
            this.courierLabeledEditppType.ExternalXMLField = "ТипПлат";
            this.courierLabeledEditppType.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditppType.form = null;
            this.courierLabeledEditppType.FormattingEnabled = true;
            this.courierLabeledEditppType.IsDocHeader = false;
            this.courierLabeledEditppType.IsExternalXMLAttr = true;
            this.courierLabeledEditppType.Items.AddRange(new object[] {
            "1 – плат. поручение",
            "2 – плат. извещение",
            "3 – решение о зачете"});
            this.courierLabeledEditppType.ItemTextFormat = null;
            this.courierLabeledEditppType.Location = new System.Drawing.Point(597, 46);
            this.courierLabeledEditppType.Name = "courierLabeledEditppType";
            this.courierLabeledEditppType.Reference = null;
            this.courierLabeledEditppType.Required = true;
            this.courierLabeledEditppType.ShowItemsToolTip = false;
            this.courierLabeledEditppType.Size = new System.Drawing.Size(162, 21);
            this.courierLabeledEditppType.TabIndex = 10;
            this.courierLabeledEditppType.ToolTipText = null;
            this.courierLabeledEditppType.XmlTagName = "ppType";
            this.courierLabeledEditppType.GenerateExternalXml += new Courier.NET.VisualComponents.CourierComboBox.GenerateXMLEventHandler(this.courierLabeledEditppType_GenerateExternalXml);
            this.courierLabeledEditppType.SelectedIndexChanged += new EventHandler(this.courierLabeledEditppType_SelectedIndexChanged);
            // 
            // courierGridViewSvedZach
            // 
            this.courierGridViewSvedZach.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.courierGridViewSvedZach.CheckPattern = null;
            this.courierGridViewSvedZach.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.courierGridViewSvedZach.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column5,
            this.Column6,
            this.Column7});
            this.courierGridViewSvedZach.Description = null;
            this.courierGridViewSvedZach.DontCheckEmpty = false;
            this.courierGridViewSvedZach.ExternalColumnAttrs = null;
            this.courierGridViewSvedZach.ExternalXMLField = null;
            this.courierGridViewSvedZach.ExternalXMLWriteEmpty = false;
            this.courierGridViewSvedZach.form = null;
            this.courierGridViewSvedZach.GridControls = null;
            this.courierGridViewSvedZach.IsDocHeader = false;
            this.courierGridViewSvedZach.Location = new System.Drawing.Point(7, 251);
            this.courierGridViewSvedZach.Name = "courierGridViewSvedZach";
            this.courierGridViewSvedZach.RefCategory = null;
            this.courierGridViewSvedZach.RefColumns = null;
            this.courierGridViewSvedZach.Required = false;
            this.courierGridViewSvedZach.Size = new System.Drawing.Size(752, 133);
            this.courierGridViewSvedZach.TabIndex = 9;
            this.courierGridViewSvedZach.ToolTipText = null;
            this.courierGridViewSvedZach.TotalNumField = null;
            this.courierGridViewSvedZach.TrimTextValue = false;
            this.courierGridViewSvedZach.XmlTagName = "courierGridViewSvedZach_";
            this.courierGridViewSvedZach.GenerateExternalXml += new Courier.NET.VisualComponents.CourierGridView.GenerateXMLEventHandler(this.courierGridViewSvedZach_GenerateExternalXml);
            this.courierGridViewSvedZach.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierGridViewSvedZach_CustomCheck);
            this.courierGridViewSvedZach.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.courierGridViewSvedZach_CellEndEdit);
            this.courierGridViewSvedZach.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.courierGridViewSvedZach_CellValidating);
            // 
            // Column5
            // 
            this.Column5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column5.HeaderText = "Номер ПП";
            this.Column5.Name = "Column5";
            // 
            // Column6
            // 
            this.Column6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column6.HeaderText = "Сумма зачета";
            this.Column6.MaxInputLength = 18;
            this.Column6.Name = "Column6";
            // 
            // Column7
            // 
            this.Column7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column7.HeaderText = "Дата зачета";
            this.Column7.Name = "Column7";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 235);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(102, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Сведения о зачете";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(150, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Сведения о выписках банка";
            // 
            // courierGridViewSummViplat
            // 
            this.courierGridViewSummViplat.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.courierGridViewSummViplat.CheckPattern = null;
            this.courierGridViewSummViplat.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.courierGridViewSummViplat.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4});
            this.courierGridViewSummViplat.Description = null;
            this.courierGridViewSummViplat.DontCheckEmpty = false;
            this.courierGridViewSummViplat.ExternalColumnAttrs = null;
            this.courierGridViewSummViplat.ExternalXMLField = "СвВыпБанк";
            this.courierGridViewSummViplat.ExternalXMLWriteEmpty = false;
            this.courierGridViewSummViplat.form = null;
            this.courierGridViewSummViplat.GridControls = null;
            this.courierGridViewSummViplat.IsDocHeader = false;
            this.courierGridViewSummViplat.Location = new System.Drawing.Point(7, 71);
            this.courierGridViewSummViplat.Name = "courierGridViewSummViplat";
            this.courierGridViewSummViplat.RefCategory = null;
            this.courierGridViewSummViplat.RefColumns = null;
            this.courierGridViewSummViplat.Required = true;
            this.courierGridViewSummViplat.Size = new System.Drawing.Size(752, 150);
            this.courierGridViewSummViplat.TabIndex = 6;
            this.courierGridViewSummViplat.ToolTipText = null;
            this.courierGridViewSummViplat.TotalNumField = null;
            this.courierGridViewSummViplat.TrimTextValue = false;
            this.courierGridViewSummViplat.XmlTagName = "courierGridViewSummViplat_СвВыпБанк";
            this.courierGridViewSummViplat.GenerateExternalXml += new Courier.NET.VisualComponents.CourierGridView.GenerateXMLEventHandler(this.courierGridViewSummViplat_GenerateExternalXml);
            this.courierGridViewSummViplat.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierGridViewSummViplat_CustomCheck);
            this.courierGridViewSummViplat.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.courierGridViewSummViplat_CellEndEdit);
            this.courierGridViewSummViplat.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.courierGridViewSummViplat_CellValidating);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.HeaderText = "Сумма выписки банка";
            this.Column1.Name = "Column1";
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "Номер ПП";
            this.Column2.Name = "Column2";
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column3.HeaderText = "Дата выписки";
            this.Column3.Name = "Column3";
            // 
            // Column4
            // 
            this.Column4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column4.HeaderText = "Номер счета";
            this.Column4.Name = "Column4";
            // 
            // courierLabeledEditSnumDoc
            // 
            this.courierLabeledEditSnumDoc.CheckPattern = "^\\d+$";
            this.courierLabeledEditSnumDoc.Description = "НомБПП";
            this.courierLabeledEditSnumDoc.DontCheckEmpty = false;
            this.courierLabeledEditSnumDoc.ExternalXMLField = "НомБПП";
            this.courierLabeledEditSnumDoc.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditSnumDoc.form = null;
            this.courierLabeledEditSnumDoc.IsDocHeader = false;
            this.courierLabeledEditSnumDoc.IsExternalXMLAttr = true;
            this.courierLabeledEditSnumDoc.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditSnumDoc.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditSnumDoc.LabelText = "Номер";
            this.courierLabeledEditSnumDoc.Location = new System.Drawing.Point(450, 17);
            this.courierLabeledEditSnumDoc.MaxTextLength = 4;
            this.courierLabeledEditSnumDoc.Name = "courierLabeledEditSnumDoc";
            this.courierLabeledEditSnumDoc.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.courierLabeledEditSnumDoc.ReadOnly = false;
            this.courierLabeledEditSnumDoc.Required = true;
            this.courierLabeledEditSnumDoc.Size = new System.Drawing.Size(314, 23);
            this.courierLabeledEditSnumDoc.TabIndex = 5;
            this.courierLabeledEditSnumDoc.ToolTipText = null;
            this.courierLabeledEditSnumDoc.TrimTextValue = true;
            this.courierLabeledEditSnumDoc.XmlTagName = "sNumDoc";
            // 
            // courierLabeledEditbikBank
            // 
            this.courierLabeledEditbikBank.CheckPattern = "^(\\d{9})$";
            this.courierLabeledEditbikBank.Description = "БИКБ";
            this.courierLabeledEditbikBank.DontCheckEmpty = false;
            this.courierLabeledEditbikBank.ExternalXMLField = "БИКБ";
            this.courierLabeledEditbikBank.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditbikBank.form = null;
            this.courierLabeledEditbikBank.IsDocHeader = false;
            this.courierLabeledEditbikBank.IsExternalXMLAttr = true;
            this.courierLabeledEditbikBank.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditbikBank.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditbikBank.LabelText = "БИК банка";
            this.courierLabeledEditbikBank.Location = new System.Drawing.Point(251, 19);
            this.courierLabeledEditbikBank.MaxTextLength = 9;
            this.courierLabeledEditbikBank.Name = "courierLabeledEditbikBank";
            this.courierLabeledEditbikBank.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.courierLabeledEditbikBank.ReadOnly = false;
            this.courierLabeledEditbikBank.Required = false;
            this.courierLabeledEditbikBank.Size = new System.Drawing.Size(197, 23);
            this.courierLabeledEditbikBank.TabIndex = 3;
            this.courierLabeledEditbikBank.ToolTipText = null;
            this.courierLabeledEditbikBank.TrimTextValue = true;
            this.courierLabeledEditbikBank.XmlTagName = "bikBank";
            // 
            // courierLabeledEditbankName
            // 
            this.courierLabeledEditbankName.CheckPattern = null;
            this.courierLabeledEditbankName.Description = "НаимБ";
            this.courierLabeledEditbankName.DontCheckEmpty = false;
            this.courierLabeledEditbankName.ExternalXMLField = "НаимБ";
            this.courierLabeledEditbankName.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditbankName.form = null;
            this.courierLabeledEditbankName.IsDocHeader = false;
            this.courierLabeledEditbankName.IsExternalXMLAttr = true;
            this.courierLabeledEditbankName.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditbankName.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditbankName.LabelText = "Наим. банка";
            this.courierLabeledEditbankName.Location = new System.Drawing.Point(7, 19);
            this.courierLabeledEditbankName.MaxTextLength = 32767;
            this.courierLabeledEditbankName.Name = "courierLabeledEditbankName";
            this.courierLabeledEditbankName.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.courierLabeledEditbankName.ReadOnly = false;
            this.courierLabeledEditbankName.Required = false;
            this.courierLabeledEditbankName.Size = new System.Drawing.Size(238, 23);
            this.courierLabeledEditbankName.TabIndex = 2;
            this.courierLabeledEditbankName.ToolTipText = null;
            this.courierLabeledEditbankName.TrimTextValue = true;
            this.courierLabeledEditbankName.XmlTagName = "bankName";
            // 
            // uc_1110017_507_sv_plat_doc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.courierGroupBox7);
            this.Name = "uc_1110017_507_sv_plat_doc";
            this.Size = new System.Drawing.Size(765, 399);
            this.courierGroupBox7.ResumeLayout(false);
            this.courierGroupBox7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.courierGridViewSvedZach)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.courierGridViewSummViplat)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
