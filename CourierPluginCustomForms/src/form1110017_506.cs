/*
 * Validates and links the fields of a custom document form. It checks dates and sequence numbers
 * typed into the specification grid and compares contract dates with the document date. It also
 * switches fields and sections between required and enabled as inputs change. A failed grid check
 * cancels the edit and puts a message on the row, and the end-edit handler clears that message.
 * Choosing an entry in the combo box fills the buyer code and KPP from the matching abonent, or
 * from the local organization when the lookup fails.
 */
using System;
using System.Windows.Forms;
using Courier.NET.VisualComponents;
using MelveLin;
using Courier.NET.DB;
using MelveLin.util;
using System.Text.RegularExpressions;


namespace CourierPluginCustomForms
{
    public partial class form1110017_506 : Courier.NET.VisualComponents.CourierExtDocForm
    {
        #region Grid
        private void courierGridViewSpecification_3_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (columnHeaderTextCompare(this.courierGridViewSpecification_3, e, "Дата спецификации"))
            {
                // Only the shape of the text is checked here. A string that passes can still fail
                // to parse, and the catch below turns that failure into the row error.
                if (!System.Text.RegularExpressions.Regex.IsMatch(e.FormattedValue.ToString(), "^(\\d{0,31}.\\d{1,12}.\\d{4})$"))
                {
                    this.courierGridViewSpecification_3.Rows[e.RowIndex].ErrorText = "Неверный формат даты!";
                    // Cancelling keeps the cell in edit mode, so the user cannot leave it until
                    // the value passes.
                    e.Cancel = true;
                }
                else
                {
                    try
                    {
                        // DateTime.Parse uses the current culture, so the accepted day and month
                        // order follows the machine's settings.
                        DateTime dat = DateTime.Parse(e.FormattedValue.ToString());
                        if (dat.Date > this.courierDatePickerDocDate.Value)
                        {
                            this.courierGridViewSpecification_3.Rows[e.RowIndex].ErrorText = "Дата спецификации не может быть больше даты документа!";
                            e.Cancel = true;
                        }
                        // Both range checks run. If both fail, this message replaces the previous
                        // one and e.Cancel stays set.
                        if (dat.Date < this.courierDatePicker1.Value)
                        {
                            this.courierGridViewSpecification_3.Rows[e.RowIndex].ErrorText = "Дата спецификации не может быть больше даты контракта!";
                            e.Cancel = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        this.courierGridViewSpecification_3.Rows[e.RowIndex].ErrorText = ex.Message;
                        e.Cancel = true;
                    }
                }
            }

            // This is a separate if rather than an else, and the header text comparison picks
            // which column's rule applies.
            if (columnHeaderTextCompare(this.courierGridViewSpecification_3, e, "Номер по порядку"))
            {

                if (!Regex.IsMatch(e.FormattedValue.ToString(), uc.uc_1110017_506_sv_plat_doc.getNumberRegex("0,5")))
                {
                    courierGridViewSpecification_3.Rows[e.RowIndex].ErrorText = "Ошибка в контрольном разряде!";
                    e.Cancel = true;
                }
            }
        }

        private void courierGridViewSpecification_3_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Clears the message set during validation. This runs only after validation has let
            // the edit finish.
            this.courierGridViewSpecification_3.Rows[e.RowIndex].ErrorText = string.Empty;
        }
        #endregion

        /// <summary>
        /// Returns true when the contract date is not later than the document date, and
        /// errorMessage is then empty. Only the date parts are compared, so times of day are
        /// ignored.
        /// </summary>
        private bool courierDatePickerContrackDate_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            if (courierDatePickerContrackDate.Value.Date > courierDatePickerDocDate.Value.Date)
                errorMessage = "Дата контракта не может быть больше даты заявления!";
            return string.IsNullOrWhiteSpace(errorMessage);
        }

        /// <summary>
        /// Applies the same rule as the check above to the other contract date picker.
        /// </summary>
        private bool courierDatePicker1_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            if (courierDatePicker1.Value.Date > courierDatePickerDocDate.Value.Date)
                errorMessage = "Дата контракта не может быть больше даты заявления!";
            return string.IsNullOrWhiteSpace(errorMessage);
        }

        private void courierLabeledEditbankSellerCountryCode3_CheckedChanged(object sender, EventArgs e)
        {
            // Re-evaluates the KPP requirement for this seller block from its country, bank
            // country, INN and KPP fields.
            checkKppRequired(this.courierLabeledEditsellerCountryCode3, this.courierLabeledEditbankSellerCountryCode3, 
                this.courierLabeledEditinnSeller3, this.courierLabeledEditkppSeller3);
        }

        private void courierLabeledEditbankByerCountryCode3_CheckedChanged(object sender, EventArgs e)
        {
            checkKppRequired(this.courierLabeledEditbyerCountryCode3, this.courierLabeledEditbankByerCountryCode3,
                this.courierLabeledEditinnByer3, this.courierLabeledEditkppByer3);
        }
        
        private void npComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            fillSelectedNpCodes();
            // The accountant-sign control can be used only while the first entry of the combo box
            // is selected.
            this.ifAccountantSignNeed.Enabled = npComboBox.SelectedIndex == 0;
        }


        private void fillSelectedNpCodes() 
        {
            string codeOrg = "";
            string kppOrg = "";
            // Any failure falls to the catch, which uses the local organization instead. Failures
            // include no selection (the as-cast yields null), a non-numeric value or a failed
            // lookup.
            try
            {
                int selectedAppt = int.Parse(((npComboBox.SelectedItem as TextAndValueItem)).value);
                CourierAbonent selectedAbonent = CourierAbonent.get<CourierAbonent>("ABN_ID=@param1", selectedAppt);
                codeOrg = selectedAbonent.code;
                kppOrg = selectedAbonent.getExtProperty("КПП");
            }
            catch (Exception)
            {
                codeOrg = Engine.LocalOrganization.code;
                kppOrg = Engine.LocalOrganization.getExtProperty("КПП");
            }
            // The result always overwrites the buyer INN and KPP text boxes, replacing whatever
            // the user typed.
            this.courierLabeledEditinnByer1.textBox.Text = codeOrg;
            this.courierLabeledEditKPPbyer.textBox.Text = kppOrg;

        }

        private void courierLabeledEditsummNDSSvedZ_TextChanged(object sender, EventArgs e)
        {
            checkSvedPlatDocRequired();
        }

        private void courierLabeledEditsummAkchiz_TextChanged(object sender, EventArgs e)
        {
            checkSvedPlatDocRequired();
        }

        private void checkSvedPlatDocRequired()
        {
            long summNDSSvedZ = 0;
            // TryParse leaves 0 when the text is empty or not a whole number, so such a field
            // counts as no amount.
            long.TryParse(courierLabeledEditsummNDSSvedZ.textBox.Text, out summNDSSvedZ);
            long summAkz = 0;
            long.TryParse(courierLabeledEditsummAkchiz.textBox.Text, out summAkz);

            // Example: VAT "1500" with excise "" gives 1500 > 0, so the tab becomes required. VAT
            // "0" with excise "-5" leaves it optional.
            if (summNDSSvedZ > 0 || summAkz > 0)
            {
                courierCloneTabControl2.Required = true;
            }
            else
            {
                courierCloneTabControl2.Required = false;
            }
        }

        private void courierLabeledEditsellerCountryCode1_CheckedChanged(object sender, EventArgs e)
        {
            // Unlike the third seller block, this block also updates the INN requirement, and it
            // does so before the KPP requirement.
            checkInnRequired(this.courierLabeledEditSellerCountryCode, this.courierLabeledEditinnSeller1);
            checkKppRequired(this.courierLabeledEditSellerCountryCode, this.courierLabeledEditsellerCountryCode1,
                this.courierLabeledEditinnSeller1, this.courierLabeledEditkppSeller1);
        }

        private void courierLabeledEditbankByerCountryCode_CheckedChanged(object sender, EventArgs e)
        {
            checkInnRequired(this.courierLabeledEditByerCountryCode1, this.courierLabeledEditinnByer1);
            checkKppRequired(this.courierLabeledEditByerCountryCode1, this.courierLabeledEditbankByerCountryCode,
                this.courierLabeledEditinnByer1, this.courierLabeledEditKPPbyer);
        }

        private bool courierDatePickerContract2_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            if (courierDatePickerContract2.Value.Date > courierDatePickerDocDate.Value.Date)
                errorMessage = "Дата контракта не может быть больше даты заявления!";
            return string.IsNullOrWhiteSpace(errorMessage);
        }

        private void activateSvedContr3CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The group box, and with it every control inside, is enabled only while the checkbox
            // is ticked.
            this.courierGroupBox5.Enabled = this.activateSvedContr3CheckBox.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            // Designer-created components are released only on explicit disposal, not from a
            // finalizer. The base form then does its own cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
