/*
 * Code-behind for a goods-details panel. Its handlers keep the Required and Enabled flags and some
 * values of the fields in step with each other as the user types, check dates against the host
 * form's document date, and write the grid of accompanying documents out as XML elements. There is
 * no state beyond the controls' own text and flags, and several handlers set the same flags, so
 * whichever helper runs last decides the result. The date checks and init cast the inherited form
 * to form1110017_508 and read its docDateDP and checkboxes.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.VisualComponents;
using CourierPluginCustomForms.uc;
using MelveLin.util;

namespace CourierPluginCustomForms.uc {

    public partial class uc_1110017_506_svTovar : CourierUserControl {

        public uc_1110017_506_svTovar() {
            InitializeComponent();
        }
        /// <summary>
        /// A null cell value becomes "" and any other value is trimmed, so callers always get a
        /// non-null string.
        /// </summary>
        private string getCell(DataGridViewRow row, int n) {
            Object value = row.Cells[n].Value;
            if (value == null) return "";
            return value.ToString().Trim();
        }

        /// <summary>
        /// Each grid row becomes one СвТСД child of parent, with the date and the series/number as
        /// attributes. A row is skipped only when both cells are blank, such as the grid's new-row
        /// placeholder. A row with just one cell filled still produces an element, passing "" for
        /// the other value.
        /// </summary>
        private XmlNode courierGridViewDocSved_GenerateExternalXml(object sender, XmlNode parent) {
            foreach (DataGridViewRow row in courierGridViewDocSved.Rows) {
                string column1 = getCell(row, 0);
                string column2 = getCell(row, 1);

                // isEmpty is true when the date cell has text, and isAllEmpty is true when the
                // series/number cell has text; the empty branch below is taken only when both are
                // false.
                bool isEmpty = column1 != null && !String.IsNullOrWhiteSpace(column1.ToString());
                bool isAllEmpty = column2 != null && !String.IsNullOrWhiteSpace(column2.ToString());

                if (!isEmpty && !isAllEmpty) {

                } else {

                    XmlNode svTSD = parent.OwnerDocument.CreateElement("СвТСД");
                    XmlUtil.setAttrValueIfNull(svTSD, "ДатаТСД", column1.ToString());
                    XmlUtil.setAttrValueIfNull(svTSD, "СерНомТСД", column2.ToString());
                    parent.AppendChild(svTSD);

                }
            }
            return parent;

        }

        /// <summary>
        /// Re-runs every excise-dependent rule, then makes the excise base required only for
        /// exemption codes "1" and "2".
        /// </summary>
        private void courierLabeledEditakchizFree_TextChanged(object sender, EventArgs e) {
            reqTNVD();
            reqAkcizTverd();
            reqAdvalarNalog();
            avaliableDopOption();
            if (courierLabeledEditakchizFree.textBox.Text == "1" || courierLabeledEditakchizFree.textBox.Text == "2") {
                courierLabeledEditnbAkchiz.Required = true;
            } else {
                courierLabeledEditnbAkchiz.Required = false;
            }
        }

        /// <summary>
        /// ТНВЭД is required whenever the excise code is not "4", or the VAT flag is "2", or the
        /// VAT flag is "1" with rate "10". Example: excise "4", VAT flag "1", rate "18" falls
        /// through to the else branch, which clears Required. If neither branch matches, the
        /// previous flag is kept.
        /// </summary>
        private void reqTNVD() {
            if (courierLabeledEditakchizFree.textBox.Text != "4"
                || courierLabeledEditndsTaxFreePriznak.textBox.Text == "2"
                || (courierLabeledEditndsTaxFreePriznak.textBox.Text == "1" && courierLabeledEditndsTaxStavka.textBox.Text.Equals("10"))) {
                courierLabeledEdittnved.Required = true;
            }
            else if (courierLabeledEditakchizFree.textBox.Text == "4"
                || (courierLabeledEditndsTaxFreePriznak.textBox.Text == "1" && courierLabeledEditndsTaxStavka.textBox.Text.Equals("18%"))) {
                courierLabeledEdittnved.Required = false;
            }
        }

        /// <summary>
        /// Runs after base.init has stored the form. Any exception ends init quietly and skips the
        /// remaining steps, for example when form is not a form1110017_508 and the cast yields
        /// null.
        /// </summary>
        public override void init(ICourierDocumentBaseForm form) {
            base.init(form);
            try {
                // Must come before avaliableDopOption, which then overwrites the unit field's
                // Required flag from the quantity text alone.
                reqEdIzmTovAndCountOfTov(form);
                reqTNVD();
                avaliableDopOption();
                reqAkcizTverd();
            } catch (Exception) {
                return;
            }
        }
        /// <summary>
        /// определяет поля Ед. измерения товара и Кол-во товара на обязательность
        /// </summary>
        public void reqEdIzmTovAndCountOfTov(ICourierDocumentBaseForm form) {
            // With neither leasing nor raw-material checked, both fields become required. If
            // either box is checked, quantity is not required, and the unit is required only if
            // quantity has text or both boxes are checked. Nothing here ever sets the unit's
            // Required to false.
            if (form != null) {
                form1110017_508 f = form as form1110017_508;
                if (!(f.courierCBPriznakLizing.Checked || f.courierCBpriznakSirya.Checked) || !string.IsNullOrWhiteSpace(courierLabeledEdittovarovCount.textBox.Text)) {
                    courierLabeledEdittovarEdIzm.Required = true;
                }
                if (!(f.courierCBPriznakLizing.Checked || f.courierCBpriznakSirya.Checked) || (!string.IsNullOrWhiteSpace(courierLabeledEdittovarEdIzm.textBox.Text))) {
                    courierLabeledEdittovarovCount.Required = true;
                }
                if (f.courierCBPriznakLizing.Checked && f.courierCBpriznakSirya.Checked) {
                    courierLabeledEdittovarEdIzm.Required = true;
                }
                if (f.courierCBPriznakLizing.Checked || f.courierCBpriznakSirya.Checked) {
                    courierLabeledEdittovarovCount.Required = false;
                }
            }
        }

        /// <summary>
        /// VAT flag "2" forces rate "-1" and its pattern, and the VAT sum becomes optional. Flag
        /// "1" limits the rate to 10 or 18, defaults it to "10" and requires the sum. A blank flag
        /// clears the rate. Any other text leaves the rate untouched.
        /// </summary>
        private void courierLabeledEditndsTaxFreePriznak_TextChanged(object sender, EventArgs e) {
            reqTNVD();
            if (courierLabeledEditndsTaxFreePriznak.textBox.Text == "2") {
                courierLabeledEditndsTaxStavka.CheckPattern = "-1";
                courierLabeledEditndsTaxStavka.textBox.Text = "-1";
                courierLabeledEditndsSumm.Required = false;
            }
            if (courierLabeledEditndsTaxFreePriznak.textBox.Text == "1") {

                courierLabeledEditndsTaxStavka.CheckPattern = "^(10|18)$";
                courierLabeledEditndsTaxStavka.textBox.Text = "10";
                courierLabeledEditndsSumm.Required = true;
            }
            if (string.IsNullOrWhiteSpace(courierLabeledEditndsTaxFreePriznak.textBox.Text)) {
                courierLabeledEditndsSumm.Required = false;
                courierLabeledEditndsTaxStavka.textBox.Text = "";
            }
        }

        private void courierLabeledEditndsTaxStavka_TextChanged(object sender, EventArgs e) {
            reqTNVD();
        }

        private void courierLabeledEdittovarValute_TextChanged(object sender, EventArgs e) {
            if (courierLabeledEdittovarValute.textBox.Text == "643") {
                courierLabeledEditvaluteCourse.textBox.Text = "1";
                courierLabeledEditvaluteBase.textBox.Text = "1";
            }
        }

        /// <summary>
        /// The extra excise unit field is disabled when the excise base text equals the quantity
        /// text (e.g. both "5"), when quantity is blank, or when the excise code is "3" or "4".
        /// </summary>
        private void avaliableDopOption() {
            if ((courierLabeledEditnbAkchiz.textBox.Text == courierLabeledEdittovarovCount.textBox.Text || string.IsNullOrWhiteSpace(courierLabeledEdittovarovCount.textBox.Text))
                || courierLabeledEditakchizFree.textBox.Text == "3" || courierLabeledEditakchizFree.textBox.Text == "4") {
                courierLabeledEdit1.Enabled = false;
            } else {
                courierLabeledEdit1.Enabled = true;
            }
            // The unit becomes required exactly when quantity has text, whatever
            // reqEdIzmTovAndCountOfTov decided before.
            if (!string.IsNullOrWhiteSpace(courierLabeledEdittovarovCount.textBox.Text)) {
                courierLabeledEdittovarEdIzm.Required = true;
            } else courierLabeledEdittovarEdIzm.Required = false;
        }

        /// <summary>
        /// The fixed excise rate is required only for excise codes "1" or "2" while the ad valorem
        /// rate is blank.
        /// </summary>
        private void reqAkcizTverd() {
            if ((courierLabeledEditakchizFree.textBox.Text == "1" ||courierLabeledEditakchizFree.textBox.Text == "2")
                && string.IsNullOrWhiteSpace(courierLabeledEditadvalorAkchizSumm.textBox.Text)) {

                courierLabeledEditakchizTverdStavka.Required = true;

            } else courierLabeledEditakchizTverdStavka.Required = false;

            if (!string.IsNullOrWhiteSpace(courierLabeledEditadvalorAkchizSumm.textBox.Text)) {
                courierLabeledEditakchizTverdStavka.Required = false;               
            }
        }

        private void courierLabeledEditadvalorAkchizSumm_TextChanged(object sender, EventArgs e) {
            reqAkcizTverd();
            simpleAkcizRequireCheck();
        }

        /// <summary>
        /// For codes "1" or "2" with no fixed rate, the ad valorem rate becomes required. Code "1"
        /// gets a 0–100 percent tooltip, and code "2" writes "-1" into the field. In every other
        /// case the ad valorem text is cleared, so typing a fixed rate wipes it.
        /// </summary>
        private void reqAdvalarNalog() {
            if ((courierLabeledEditakchizFree.textBox.Text == "1" || courierLabeledEditakchizFree.textBox.Text == "2") 
                && string.IsNullOrWhiteSpace(courierLabeledEditakchizTverdStavka.textBox.Text)) {

                courierLabeledEditadvalorAkchizSumm.Required = true;
                if (courierLabeledEditakchizFree.textBox.Text == "1") {
                    courierLabeledEditadvalorAkchizSumm.ToolTipText = "Указывается в % (процентах) и принимает значения от 0 до 100.";
                }
                else if (courierLabeledEditakchizFree.textBox.Text == "2") {
                    courierLabeledEditadvalorAkchizSumm.textBox.Text = "-1";
                }

            } else {
                courierLabeledEditadvalorAkchizSumm.Required = false;
                courierLabeledEditadvalorAkchizSumm.textBox.Text = "";
            }

            if (!string.IsNullOrWhiteSpace(courierLabeledEditakchizTverdStavka.textBox.Text)) {
                courierLabeledEditadvalorAkchizSumm.Required = false;
            }
        }

        /// <summary>
        /// The enable state is worked out before reqAdvalarNalog may clear the ad valorem text.
        /// </summary>
        private void courierLabeledEditakchizTverdStavka_TextChanged(object sender, EventArgs e) {
            simpleAkcizRequireCheck();
            reqAdvalarNalog();
        }
        /// <summary>
        /// Keeps the two excise rates mutually exclusive. A filled ad valorem rate disables the
        /// fixed rate, a filled fixed rate disables the ad valorem rate, and only when both are
        /// blank are both enabled again.
        /// </summary>
        private void simpleAkcizRequireCheck() {
            bool a = string.IsNullOrWhiteSpace(courierLabeledEditadvalorAkchizSumm.textBox.Text);
            bool c = string.IsNullOrWhiteSpace(courierLabeledEditakchizTverdStavka.textBox.Text);
            if (!a ) courierLabeledEditakchizTverdStavka.Enabled = false;
            else if (!c ) courierLabeledEditadvalorAkchizSumm.Enabled = false;
            else if ((a&c))
            {
                courierLabeledEditakchizTverdStavka.Enabled = true;
                courierLabeledEditadvalorAkchizSumm.Enabled = true;
            }
        }

        /// <summary>
        /// Only the date parts are compared. An invoice date one day after the document date fails,
        /// and an equal date passes.
        /// </summary>
        private bool courierDatePickerSFDate_CustomCheck(object sender, out string errorMessage) {
            errorMessage = "";
            DateTime sfDate = courierDatePickerSFDate.Value;
            form1110017_508 svTov= form as form1110017_508;
            DateTime docDate = svTov.docDateDP.Value;
            if (sfDate.Date > docDate.Date) {
                errorMessage = "Значение ДатаСЧФ должно быть меньше или равно значению ДатаДокНП";
            }
            return string.IsNullOrWhiteSpace(errorMessage);
        }

        /// <summary>
        /// Only non-blank cells in the "Дата" column are checked. The pattern checks the layout,
        /// DateTime.Parse (current culture) rejects values that still cannot be read, such as a day
        /// number too large for its month, and the catch shows the parser's message. Setting
        /// e.Cancel keeps the cell in edit mode until the value is fixed.
        /// </summary>
        private void courierGridViewDocSved_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {

            if (columnHeaderTextCompare(e, "Дата")) {
                if (!Regex.IsMatch(e.FormattedValue.ToString(), @"^(\d{0,31}.\d{1,12}.\d{4})$")) {
                    courierGridViewDocSved.Rows[e.RowIndex].ErrorText = "Неверный формат даты!";
                    e.Cancel = true;
                } else {
                    try {
                        DateTime dt = DateTime.Parse(e.FormattedValue.ToString());
                        form1110017_508 svTov = form as form1110017_508;
                        DateTime docDate = svTov.docDateDP.Value;
                        if (dt.Date > docDate.Date) {
                            courierGridViewDocSved.Rows[e.RowIndex].ErrorText = "Дата ТСД не может быть больше даты документа!";
                            e.Cancel = true;
                        }
                    }
                    catch (Exception exc) {
                        courierGridViewDocSved.Rows[e.RowIndex].ErrorText = exc.Message;
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// The header match is trimmed and case-insensitive. A blank value returns false, so empty
        /// cells are never validated.
        /// </summary>
        private bool columnHeaderTextCompare(DataGridViewCellValidatingEventArgs e, string text) {
            return courierGridViewDocSved.Columns[e.ColumnIndex].HeaderText.Trim().Equals(text, StringComparison.OrdinalIgnoreCase)
                    && !String.IsNullOrWhiteSpace(e.FormattedValue.ToString().Trim());
        }

        /// <summary>
        /// Clears the row's error once editing actually ends, which happens only after validation
        /// stops cancelling.
        /// </summary>
        private void courierGridViewDocSved_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            courierGridViewDocSved.Rows[e.RowIndex].ErrorText = string.Empty;
        }

        private void courierLabeledEditnbAkchiz_TextChanged(object sender, EventArgs e) {
            avaliableDopOption();
        }

        private void courierLabeledEdittovarovCount_TextChanged(object sender, EventArgs e) {
            avaliableDopOption();
        }

        /// <summary>
        /// Same date-only comparison as the invoice date: the acceptance date may not be later than
        /// the document date.
        /// </summary>
        private bool courierDatePickerTakeDate_CustomCheck(object sender, out string errorMessage) {
            errorMessage = "";
            form1110017_508 svPol = form as form1110017_508;
            if (courierDatePickerTakeDate.Value.Date > svPol.docDateDP.Value.Date)
                errorMessage = "Дата контракта не может быть больше даты заявления!";
            return String.IsNullOrWhiteSpace(errorMessage);
        }

        /// <summary>
        /// Mirrors the rule in avaliableDopOption in the other direction: quantity is required
        /// exactly when the unit has text.
        /// </summary>
        private void courierLabeledEdittovarEdIzm_TextChanged(object sender, EventArgs e) {
            if (!String.IsNullOrWhiteSpace(courierLabeledEdittovarEdIzm.textBox.Text))
                courierLabeledEdittovarovCount.Required = true;
            else courierLabeledEdittovarovCount.Required = false;
        }

        /// <summary>
        /// This is the handler the designer attaches to the currency picker. Code "643" fixes rate
        /// and base at "1". Any other code clears both, which also discards values typed by hand.
        /// </summary>
        private void courierLabeledEdittovarValute_TextChanged_1(object sender, EventArgs e) {
            if (courierLabeledEdittovarValute.textBox.Text == "643") {
                courierLabeledEditvaluteCourse.textBox.Text = "1";
                courierLabeledEditvaluteBase.textBox.Text = "1";
            } else {
                courierLabeledEditvaluteCourse.textBox.Text = "";
                courierLabeledEditvaluteBase.textBox.Text = "";
            }
        }
    }
}
