/*
 * Event handlers and validation callbacks for a customs declaration form. Date pickers are checked
 * against the document date or the current time, and combo box or check box changes switch the
 * Required flag or Enabled state of related fields and group boxes. Each CustomCheck method sets
 * errorMessage to a text or leaves it empty, and returns true only when it is empty or whitespace.
 * Changes to the document date and to the excise base are pushed into each goods tab of
 * courierCloneTabControl1 whose first control is a svTovar user control. Some callbacks write
 * custom attribute values into the generated XML.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.VisualComponents;
using MelveLin;
using MelveLin.util;
using System.Linq;

namespace CourierPluginCustomForms
{
    /// <summary>
    /// Таможеное заявление
    /// </summary>
    public partial class form1110017_508 : CourierExtDocForm
    {
        /// <summary>
        /// Compares only the date parts, so a contract dated on the same day as the declaration
        /// passes, while one dated a day later fails. sender is cast with as, so anything other
        /// than a CourierDatePicker throws a NullReferenceException.
        /// </summary>
        private bool courierDatePickerContrackDate_CustomCheck(System.Object sender, out string errorMessage)
        {
            errorMessage = "";
            if ((sender as CourierDatePicker).Value.Date > docDateDP.Value.Date)
                errorMessage = "Дата контракта не может быть больше даты заявления!";
            return string.IsNullOrWhiteSpace(errorMessage);
        }
        /// <summary>
        /// Same rule as the check above, applied to whichever CourierDatePicker raised the event.
        /// </summary>
        private bool courierDatePicker1_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            if ((sender as CourierDatePicker).Value.Date > docDateDP.Value.Date)
                errorMessage = "Дата контракта не может быть больше даты заявления!";
            return string.IsNullOrWhiteSpace(errorMessage);
        }

        private void courierLabeledEditbankSellerCountryCode3_CheckedChanged(object sender, EventArgs e)
        {
        }
        private void courierLabeledEditbankByerCountryCode3_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void npComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Buyer fields are refreshed first, then the signature option is enabled only for
            // index 0.
            fillSelectedNpCodes();
            this.ifAccountantSignNeed.Enabled = (this.npComboBox.SelectedIndex == 0); //физ.лицо не может подписывать по главбуху
        }

        /// <summary>
        /// Takes the abonent from getNPAbonent and uses its code as the value written into
        /// courierLabeledEditinnByer1.
        /// </summary>
        private void fillSelectedNpCodes()
        {
            string npInn = "";
            string npKpp = "";
            string npAbonnentName = "";

            // Any exception from getNPAbonent or from reading its properties falls into the catch
            // below.
            try
            {
                Courier.NET.DB.CourierAbonent npAbonnent = getNPAbonent();
                npInn = npAbonnent.code;
                npKpp = npAbonnent.getExtProperty("КПП");
                // A code of exactly 10 characters takes the abonent Name. Any other length builds
                // the name from the last, first and middle name ext properties, each trimmed and
                // joined by single spaces.
                npAbonnentName = (npInn.Length == 10) ? npAbonnent.Name :
                    npAbonnent.getExtProperty("ExtInfo/LastName1").Trim() + " " +
                        npAbonnent.getExtProperty("ExtInfo/FirstName1").Trim() + " " +
                        npAbonnent.getExtProperty("ExtInfo/MiddleName1").Trim();
            }
            catch (System.Exception)
            {
                // When index 0 is selected and the lookup fails, returns before touching the
                // boxes, so their current text stays. For any other index the boxes are cleared.
                if (npComboBox.SelectedIndex == 0) //Автоматом могли заполнять лишь при выборе нп, иначе пользователь мог ввести свои
                    return;

                npInn = "";
                npKpp = "";
                npAbonnentName = "";
            }

            // Only the code and the name reach the form, and whatever text the boxes held is
            // overwritten.
            this.courierLabeledEditinnByer1.textBox.Text = npInn;
            this.courierLabeledEditByerName1.textBox.Text = npAbonnentName;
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
            long summNdssVed = 0;
            // TryParse leaves 0 for empty, non-numeric or out-of-range text, so such input counts
            // as zero.
            long.TryParse(courierLabeledEditsummNDSSvedZ.textBox.Text, out summNdssVed);
            long summAkciz = 0;
            long.TryParse(courierLabeledEditsummAkchiz.textBox.Text, out summAkciz);
            if (summNdssVed > 0 || summAkciz > 0)
            {
            }
            else
            {
            }
        }
         
        private void courierLabeledEditsellerCountryCode1_CheckedChanged(object sender, EventArgs e)
        {
            // courierLabeledEditinnSeller1 is required only when the seller country code is in
            // COUNTRY_CODES_SNG and courierFLCheckBox is unchecked.
            courierLabeledEditinnSeller1.Required = COUNTRY_CODES_SNG.Contains(courierLabeledEditSellerCountryCode.textBox.Text) && !courierFLCheckBox.Checked;
        }
        private void courierLabeledEditbankByerCountryCode_CheckedChanged(object sender, EventArgs e)
        {
            // Passes the buyer country code and buyer code controls to checkInnRequired.
            checkInnRequired(courierLabeledEditByerCountryCode1, courierLabeledEditinnByer1);
        }
        private bool courierDatePickerContract2_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            // Reads courierDatePickerContract2 directly instead of sender, with the same date-only
            // comparison as the other contract checks.
            if (courierDatePickerContract2.Value.Date > docDateDP.Value.Date)
                errorMessage = "Дата контракта не может быть больше даты заявления!";
            return string.IsNullOrWhiteSpace(errorMessage);
        }
        private void activateSvedContr3CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Changing Enabled here raises courierGroupBox5_EnabledChanged, which passes the new
            // state on to the group's controls.
            courierGroupBox5.Enabled = activateSvedContr3CheckBox.Checked;
        }
        private void activateSvedContr3CheckBox_VisibleChanged(object sender, EventArgs e)
        {
        }
        private void pvdoc_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The chained assignment gives both controls the same value, true for index 1 or 3.
            // For example, index 3 makes both required, and index 0 or 2 makes both optional.
            courierLabeledEdit_pointNum.Required =
                courierDatePickerPointDate.Required =
                pvdoc.SelectedIndex == 1 || pvdoc.SelectedIndex == 3;

            // Index 2 ticks courierCheckBox1, which enables courierGroupBox7 and satisfies
            // courierCheckBox1_CustomCheck.
            courierCheckBox1.Checked = pvdoc.SelectedIndex == 2;

            // A required picker hides its check box and is forced to checked, so it always carries
            // a value. An optional picker shows the check box and starts unchecked.
            courierDatePickerPointDate.ShowCheckBox = !courierDatePickerPointDate.Required;
            courierDatePickerPointDate.Checked = courierDatePickerPointDate.Required;
        }

        private void courierFLCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            checkInnRequired(courierLabeledEditSellerCountryCode, courierLabeledEditinnSeller1);
            // Runs after checkInnRequired and ANDs its result with the check box, so a checked
            // courierFLCheckBox always leaves the field optional.
            courierLabeledEditinnSeller1.Required = courierLabeledEditinnSeller1.Required && !courierFLCheckBox.Checked;
        }
        private XmlNode monthOfPriceIncreasingAdditional_GenerateExternalXml(object sender, XmlNode parent)
        {
            // Writes the attribute named by ExternalXMLField with a "--" prefix, so text "05"
            // becomes "--05". Empty text writes nothing, and the same parent node is returned
            // either way.
            if (!String.IsNullOrEmpty(monthOfPriceIncreasingAdditional.textBox.Text))
                XmlUtil.setAttrValue(parent, monthOfPriceIncreasingAdditional.ExternalXMLField, "--" + monthOfPriceIncreasingAdditional.textBox.Text);

            return parent;
        }

        private void courierGroupBox5_EnabledChanged(object sender, EventArgs e)
        {
            // Forwards the group box's new Enabled state to ableControls for its child controls.
            ableControls(courierGroupBox5, courierGroupBox5.Enabled);
        }

        private bool baikonurPriznakPokupatel3_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";

            return string.IsNullOrWhiteSpace(errorMessage);
        }

        public string checkRegionRef(CourierCheckBox cb, ReferencePicker picker, string err = null)
        {
            // Fails when cb is checked but the picker value differs from COUNTRY_CODE_398. A
            // non-null err replaces the default message, and an empty string means the check
            // passed.
            if (cb.Checked && picker.getValue() != COUNTRY_CODE_398)
            {
                return err == null ? "Признак Байконура может быть выставлен только для кода 398" : err;
            }
            return "";
        }

        public string checkRegionCb(CourierCheckBox cb, ReferencePicker picker, string err = null)
        {
            // The reverse rule: fails when the picker value equals COUNTRY_CODE_398 but cb is
            // unchecked.
            if (!cb.Checked && picker.getValue() == COUNTRY_CODE_398)
            {
                return err == null ? "Признак Байконура может быть выставлен только для кода 398" : err;
            }
            return "";
        }

        private bool baikonurPriznakPok1_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            return string.IsNullOrWhiteSpace(errorMessage);
        }
        private bool courierLabeledEditpriznakBnkrOrg_CustomCheck(object sender, out string errorMessage)
        {
            // sender is cast to CourierCheckBox and checked against the organisation country code
            // picker.
            errorMessage = checkRegionRef(sender as CourierCheckBox, courierLabeledEditorgCountryCode1);
            return string.IsNullOrWhiteSpace(errorMessage);
        }

        private bool courierLabeledEditsellerCountryCode3_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            // Any picker value not contained in COUNTRY_CODES_SNG fails.
            if(!COUNTRY_CODES_SNG.Contains((sender as ReferencePicker).getValue()))
            {
                errorMessage = "Ожидается код страны участницы ЕАЭС";
            }
            return string.IsNullOrWhiteSpace(errorMessage);
        }

        private void courierLabeledEditpriznakBnkrOrg_CheckedChanged(object sender, EventArgs e)
        {
        }

        private bool courierDatePickerDocDate_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            // Compares the full DateTime, time included, with DateTime.Now, unlike the contract
            // checks, which compare dates only.
            if (docDateDP.Value > DateTime.Now)
                errorMessage = "Дата документа не может быть больше текущей даты";

            return String.IsNullOrEmpty(errorMessage);
        }

        private bool pointDateAdditional_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            if (pointDateAdditional.Value > DateTime.Now)
                errorMessage = "Дата документа не может быть больше текущей даты";
            return String.IsNullOrEmpty(errorMessage);
        }

        private void uc1110017_Specification3_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Each specification grid is paired with its own contract date picker and passed to
            // the shared courierGridViewSpecificationCellValidating.
            this.courierGridViewSpecificationCellValidating(sender, e, this.courierDatePickerContrackDate);
        }

        private void uc1110017_Specification4_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            this.courierGridViewSpecificationCellValidating(sender, e, this.courierDatePickerContract2);
        }

        private void uc1110017_Specification5_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            this.courierGridViewSpecificationCellValidating(sender, e, this.courierDatePicker1);
        }
        private bool yearOfPriceIncreasing_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            // An optional, empty field passes at once. A required empty field falls through to
            // parsing and fails with the second message.
            if (!yearOfPriceIncreasing.Required && String.IsNullOrEmpty(yearOfPriceIncreasing.textBox.Text))
                return true;

            int year = 0;
            if (int.TryParse(this.yearOfPriceIncreasing.textBox.Text, out year))
            {
                // Accepts 2010 through the current year inclusive, so 2009 or next year fail. The
                // message includes the ExternalXMLField name.
                if (year < 2010 || year > DateTime.Now.Year)
                    errorMessage = "Неверно указан год (не ранее 2010 и не более текущего) в поле " + yearOfPriceIncreasing.ExternalXMLField;
            }
            else
                errorMessage = "Неверно указан год в поле " + yearOfPriceIncreasing.ExternalXMLField;

            return String.IsNullOrEmpty(errorMessage);
        }
        private void courierDatePickerDocDate_ValueChanged(object sender, EventArgs e)
        {
            // The new date is read from sender, so this handler must be attached to a
            // CourierDatePicker.
            foreach (TabPage tabPage in this.courierCloneTabControl1.TabPages)
            {
                if (tabPage.Controls.Count == 0)
                    continue;
                uc.uc_1110017_506_svTovar ucForCheck = tabPage.Controls[0] as uc.uc_1110017_506_svTovar;
                if (ucForCheck == null)
                    continue;
                // MaxDate is set to the new document date, or to that picker's MinDate when the
                // document date falls below it, so every goods tab's take date is capped. Tabs
                // with no controls, or whose first control is not a svTovar user control, are
                // skipped.
                if ((sender as CourierDatePicker).Value >= ucForCheck.courierDatePickerTakeDate.MinDate)
                {
                    ucForCheck.courierDatePickerTakeDate.MaxDate = (sender as CourierDatePicker).Value;
                }
                else
                {
                    ucForCheck.courierDatePickerTakeDate.MaxDate = ucForCheck.courierDatePickerTakeDate.MinDate;
                }
            }
        }

        private bool baikonurPriznakProd3_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = checkRegionRef(sender as CourierCheckBox, courierLabeledEditsellerCountryCode3);
            return string.IsNullOrWhiteSpace(errorMessage);
        }

        private void courierLabeledEditAkchizBase_TextChanged(object sender, EventArgs e)
        {
            foreach (TabPage tabPage in this.courierCloneTabControl1.TabPages)
            {
                if (tabPage.Controls.Count == 0)
                    continue;
                uc.uc_1110017_506_svTovar ucForCheck = tabPage.Controls[0] as uc.uc_1110017_506_svTovar;
                if (ucForCheck == null)
                    continue;
                // In each goods tab, nbAkchiz becomes required while the excise base text is
                // non-empty and optional again once it is cleared.
                ucForCheck.courierLabeledEditnbAkchiz.Required = !String.IsNullOrEmpty(courierLabeledEditAkchizBase.textBox.Text);
            }
        }

        private void NPFLCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The two group boxes are always set to opposite Enabled states.
            NPFLGroupBox.Enabled = NPFLCheckBox.Checked;
            NPULGroupBox.Enabled = !NPFLCheckBox.Checked;
        }

        #region Регион специфичных плюшек для правильного формирования XML документа
        private void courierCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Enables courierGroupBox7 only while courierCheckBox1 is checked.
            this.courierGroupBox7.Enabled = this.courierCheckBox1.Checked;
        }

        private void courierCheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // Enables courierGroupBox8 only while courierCheckBox2 is checked.
            this.courierGroupBox8.Enabled = this.courierCheckBox2.Checked;
        }

        private bool courierCheckBox1_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            if (!this.courierCheckBox1.Checked && pvdoc.SelectedIndex == 2) //если указана причина возникновения-корректировка
            {
                errorMessage = "Сведения о ранее представленном заявлении обязательны, если причина возникновения заявления - корректировка  (ПВДок=5)";
            }
            return string.IsNullOrWhiteSpace(errorMessage);
        }

        private XmlNode courierCheckBox1_GenerateExternalXml(object sender, System.Xml.XmlNode parent)
        {
            // Delegates the XML output to genCustomCBAttr with the sender cast to CourierCheckBox.
            return genCustomCBAttr(sender as CourierCheckBox, parent);
        }

        #endregion


        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose and when it exists, while
            // base.Dispose runs in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
