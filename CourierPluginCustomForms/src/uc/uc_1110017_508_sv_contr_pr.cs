/*
 * A user control for contract details, with seller and buyer blocks and a specification grid, that
 * keeps each party's identification-number field required only while that party's country code is
 * in form1110017_508.COUNTRY_CODES_SNG. The check reruns whenever the country or the
 * identification field changes. Grid cells are validated by column header text, and the contract
 * and specification dates are checked against the owning form's docDateDP. Both date checks need
 * this.form to be a form1110017_508.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;
using Courier.NET.VisualComponents;
using System.Windows.Forms;


namespace CourierPluginCustomForms.uc
{
    /// <summary>
    /// форма 508 продавец
    /// </summary>
    public partial class uc_1110017_508_sv_contr_pr : CourierUserControl
    {


        public uc_1110017_508_sv_contr_pr()
        {
            // InitializeComponent wires the TextChanged, CellValidating and CustomCheck handlers
            // below to their controls.
            InitializeComponent();
        }

        /// <summary>
        /// Used as a format gate before DateTime.Parse in the grid handler; a text like 5.3.2021
        /// passes the pattern, and parsing then decides whether it is a real date.
        /// </summary>
        public const string DATE_REGEX = "^(\\d{0,31}\\.\\d{1,12}\\.\\d{4})$";
        public const string DOUBLE_REGEX = "^([\\d+]*(.[\\d+]{0,2}))$";
        private const string TRUE_TEXT_VALUE = "1";

        /// <summary>
        /// Compares the exact text of the picker's textbox with the list and sets Required either
        /// way, so clearing or changing the country also drops the requirement.
        /// </summary>
        private void reqInn(ReferencePicker countryCode, CourierLabeledEdit inn) {
            if(form1110017_508.COUNTRY_CODES_SNG.Contains(countryCode.textBox.Text)) {
                inn.Required = true;
            } else {
                inn.Required = false;
            }
        }

        /// <summary>
        /// Returns "" for a null cell value, otherwise the trimmed string; an index outside the
        /// row's cells throws.
        /// </summary>
        private string getCell(DataGridViewRow row,int n) {
            var cell = row.Cells[n];

            object toStr = cell.Value;
            if(toStr == null)
                return "";

            return toStr.ToString().Trim();
        }

        /// <summary>
        /// Example: country text "643" with a 10-character identification number makes kpp
        /// required; the same country with 12 characters does not.
        /// </summary>
        private void reqKpp(ReferencePicker countryCode, CourierCheckBox baikonur, CourierLabeledEdit inn, CourierLabeledEdit kpp) {
            if((countryCode.textBox.Text == "643" || baikonur.Checked) && inn.textBox.Text.Length == 10 ){
                kpp.Required = true;
            } else {
                kpp.Required = false;
            }
        }

        /// <summary>
        /// The country and identification handlers call the same check, so the requirement stays
        /// current whichever field is edited.
        /// </summary>
        private void courierLabeledEditsellerCountryCode1P_TextChanged(object sender, EventArgs e) {
            reqInn(courierLabeledEditsellerCountryCode1P, courierLabeledEditinnSeller1P);
        }

        private void courierLabeledEditbankSellerCountryCodeP_TextChanged(object sender, EventArgs e) {
            reqInn(courierLabeledEditsellerCountryCode1P, courierLabeledEditinnSeller1P);
        }

        private void courierLabeledEditinnSeller1P_TextChanged(object sender, EventArgs e) {
            reqInn(courierLabeledEditsellerCountryCode1P, courierLabeledEditinnSeller1P);
        }




        private void courierLabeledEditinnByer1P_TextChanged(object sender, EventArgs e) {
            reqInn(courierLabeledEditbyerCountryCode1P, courierLabeledEditinnByer1P);
        }

        private void courierLabeledEditbankByerCountryCodeP_TextChanged(object sender, EventArgs e) {
            reqInn(courierLabeledEditbyerCountryCode1P, courierLabeledEditinnByer1P);
        }

        private void courierLabeledEditbyerCountryCode1P_TextChanged(object sender, EventArgs e) {
            reqInn(courierLabeledEditbyerCountryCode1P, courierLabeledEditinnByer1P);
        }

        /// <summary>
        /// Setting e.Cancel keeps focus in the cell until it is fixed. The date must fall between
        /// the contract date and the statement date, inclusive: with contract 01.02.2021 and
        /// statement 10.02.2021, a cell value of 15.02.2021 is rejected. If both bounds fail, the
        /// second message replaces the first.
        /// </summary>
        private void courierGridViewSpecification_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
            var grid = sender as CourierGridView;
            if(form1110017_508.columnHeaderTextCompare(grid, e, "Дата спецификации")){
                if(!Regex.IsMatch(e.FormattedValue.ToString(), DATE_REGEX)) {
                    grid.Rows[e.RowIndex].ErrorText = "Неверный формат даты!";
                    e.Cancel = true;
                }else{
                    try{
                        DateTime itemDate = DateTime.Parse(e.FormattedValue.ToString());
                        form1110017_508 owner = this.form as form1110017_508;
                        if(itemDate.Date > owner.docDateDP.Value.Date) {
                            grid.Rows[e.RowIndex].ErrorText = "Дата спецификации не может быть больше даты заявления!";
                            e.Cancel = true;
                        }
                        if(itemDate.Date < courierDatePicker1.Value.Date) {
                            grid.Rows[e.RowIndex].ErrorText = "Дата спецификации не может быть меньше даты контракта!";
                            e.Cancel = true;
                        }
                    } catch(Exception ex) {
                        grid.Rows[e.RowIndex].ErrorText = ex.Message;
                        e.Cancel = true;
                    }    
                }
            }

            if(form1110017_508.columnHeaderTextCompare(grid, e, "Номер по порядку")) {
                // "0,5" builds ^\d{0,5}$: up to five digits, so "123456" or "12a" is rejected.
                if(!Regex.IsMatch(e.FormattedValue.ToString(), getNumberRegex("0,5"))) {
                    grid.Rows[e.RowIndex].ErrorText = "Ошибка в контрольном разряде!";
                    e.Cancel = true;
                }
            }

            if(form1110017_508.columnHeaderTextCompare(grid, e, "Номер спецификации")) {
                // Accepts 1 to 50 characters, so an empty cell is rejected too.
                if(!Regex.IsMatch(e.FormattedValue.ToString(), "^.{1,50}$")) {
                    grid.Rows[e.RowIndex].ErrorText = "Нарушено максимально допустимое форматом (50) количество символов в строке!";
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// The argument becomes the quantifier body: "3" means exactly three digits, "0,5" means
        /// zero to five, and null means one or more.
        /// </summary>
        public static string getNumberRegex(string lenght) {
            if(lenght == null)
                return "^\\d+$";
            return "^\\d{" + lenght + "}$";
        }

        /// <summary>
        /// Dates compare by day only, so a contract dated the same day as the statement passes. An
        /// empty message means the check succeeded.
        /// </summary>
        private bool courierDatePicker1_CustomCheck(object sender, out string errorMessage) {
            errorMessage = "";
            form1110017_508 owner = this.form as form1110017_508;
            if(this.courierDatePicker1.Value.Date > owner.docDateDP.Value.Date)
                errorMessage = "Дата контракта не может быть больше даты заявления!";
            return String.IsNullOrWhiteSpace(errorMessage);
        }

        /// <summary>
        /// Always returns true with an empty message.
        /// </summary>
        private bool courierLabeledEditbankByerCountryCodeP_CustomCheck(object sender, out string errorMessage) {
            errorMessage = "";
            return String.IsNullOrWhiteSpace(errorMessage);
        }


        private bool courierLabeledEditbankSellerCountryCodeP_CustomCheck(object sender, out string errorMessage) {
            errorMessage = "";
            return String.IsNullOrWhiteSpace(errorMessage);
        }

        private void courierLabeledEditbankSellerCountryCodeP_CheckedChanged(object sender, EventArgs e) {

        }

        private void courierLabeledEditbankByerCountryCodeP_CheckedChanged(object sender, EventArgs e) {

        }
    }
}
