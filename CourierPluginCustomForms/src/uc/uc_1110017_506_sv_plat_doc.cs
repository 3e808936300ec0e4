/*
 * Builds the payment-documents section of a form: a payment-type combo box, bank name, BIK and
 * number fields, a grid of bank statements and a grid of offsets. The payment type decides which
 * inputs are required: the first two items need the bank fields and the statement grid, and any
 * other selection needs the offset grid. Each grid cell is checked when it is committed, using
 * header-matched regex and date checks, and the row error text is cleared once editing ends. The
 * CustomCheck handlers reject a required grid with no entered rows. At XML generation each
 * non-blank grid row becomes one child element under the parent node, and the combo box writes
 * only the leading character of its selected item.
 */
using System;
using System.Windows.Forms;
using Courier.NET.VisualComponents;
using MelveLin.util;
using System.Text.RegularExpressions;
using Courier.NET.GUI;
using System.Xml;

namespace CourierPluginCustomForms.uc
{
    public partial class uc_1110017_506_sv_plat_doc : CourierUserControl
    {
        /// <summary>
        /// Screens the rough shape of a date: digits, any single character, one to twelve digits,
        /// any single character, then four digits. The real date check is left to DateTime.TryParse
        /// in the validators.
        /// </summary>
        public const string DATE_REGEX = @"^(\d{0,31}.\d{1,12}.\d{4})$";
        /// <summary>
        /// Accepts digits with an optional comma or dot and at most two decimals, so "1500,50" and
        /// "1500." pass while "1500.505" fails. It also matches an empty string, but the validators
        /// never reach it with a blank value.
        /// </summary>
        public const string DOUBLE_REGEX = @"^(\d*([.,]\d{0,2})?)$";
        /// <summary>
        /// The argument is pasted into a quantifier, so "1,4" gives one to four digits, "20" gives
        /// exactly twenty, and null gives one or more, always anchored to the whole string.
        /// </summary>
        public static string getNumberRegex(string lenght)
        {
            return lenght == null ? @"^\d+$" : @"^\d{" + lenght + "}$";
        }

        public uc_1110017_506_sv_plat_doc()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the cell's text trimmed, or "" for a null value, so callers never see null; the
        /// grid's new-entry row yields "" in every column.
        /// </summary>
        private string getCell(DataGridViewRow row, int n)
        {
             var value = row.Cells[n].Value;
               return (value == null) ? "" : value.ToString().Trim();
        }


        /// <summary>
        /// Each statement row with at least one non-blank cell becomes a СвВыпБанк element appended
        /// to parent. Columns 0 to 3 map to СумВып, НомВыпПП, ДатаВып and Счет in that order, and
        /// the same parent is returned.
        /// </summary>
        private XmlNode courierGridViewSummViplat_GenerateExternalXml(object sender, XmlNode parent)
        {

            string value1, value2, value3, value4;
            foreach (DataGridViewRow row in courierGridViewSummViplat.Rows)
            { 
                    value1 = getCell(row, 0);
                    value2 = getCell(row, 1);
                    value3 = getCell(row, 2);
                    value4 = getCell(row, 3);
                bool value1_notEmpty = value1 != null && !string.IsNullOrWhiteSpace(value1.ToString());
                bool value2_notEmpty = value2 != null && !string.IsNullOrWhiteSpace(value2.ToString());
                bool value3_notEmpty = value3 != null && !string.IsNullOrWhiteSpace(value3.ToString());
                bool value4_notEmpty = value4 != null && !string.IsNullOrWhiteSpace(value4.ToString());
                // Rows whose four cells are all blank, such as the trailing new-entry row, are
                // skipped so they add no empty element.
                if (!value1_notEmpty
                    && !value2_notEmpty
                    && !value3_notEmpty
                    && !value4_notEmpty)
                {
                    continue;
                }




                var xNode = parent.OwnerDocument.CreateElement("СвВыпБанк");
                XmlUtil.setAttrValueIfNull(xNode, "СумВып", value1.ToString());
                XmlUtil.setAttrValueIfNull(xNode, "НомВыпПП", value2.ToString());
                XmlUtil.setAttrValueIfNull(xNode, "ДатаВып", value3.ToString());
                XmlUtil.setAttrValueIfNull(xNode, "Счет", value4.ToString());
                parent.AppendChild(xNode);
            }
                
            return parent;
        }


        /// <summary>
        /// Same pattern for the offset grid: column 0 (payment order number) goes to НомПП, column
        /// 1 (offset sum) to СумЗач and column 2 to ДатаЗач, each in a СвЗачет element.
        /// </summary>
        private XmlNode courierGridViewSvedZach_GenerateExternalXml(object sender, XmlNode parent)
        {

            string value1, value2, value3;
            foreach (DataGridViewRow row in courierGridViewSvedZach.Rows)
            {
                    value1 = getCell(row, 0);
                    value2 = getCell(row, 1);
                    value3 = getCell(row, 2);

                bool value1_notEmpty = value2 != null && !string.IsNullOrWhiteSpace(value2.ToString());
                bool value2_notEmpty = value1 != null && !string.IsNullOrWhiteSpace(value1.ToString());
                bool value3_notEmpty = value3 != null && !string.IsNullOrWhiteSpace(value3.ToString());

                // A row is skipped only when all three cells are blank, so a single filled cell
                // still produces an element with the other attributes empty.
                if (!value1_notEmpty
                    && !value2_notEmpty
                    && !value3_notEmpty
                    )
                {
                    continue;
                }


                var xNode = parent.OwnerDocument.CreateElement("СвЗачет");
                XmlUtil.setAttrValue(xNode, "СумЗач", value2.ToString());
                XmlUtil.setAttrValue(xNode, "НомПП", value1.ToString());
                XmlUtil.setAttrValue(xNode, "ДатаЗач", value3.ToString());
                parent.AppendChild(xNode);
            }
                
            return parent;
        }

        private void courierLabeledEditppType_TextChanged(object sender, EventArgs e)
        {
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
        /// Picks the rule by the column's header text. Setting e.Cancel keeps the cell in edit
        /// mode, and the row error text shows the message until CellEndEdit clears it.
        /// </summary>
        private void courierGridViewSummViplat_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (this.columnHeaderTextCompare(courierGridViewSummViplat, e, "Сумма выписки банка"))
            {
                if (!System.Text.RegularExpressions.Regex.IsMatch(e.FormattedValue.ToString(), DOUBLE_REGEX))
                {
                    courierGridViewSummViplat.Rows[e.RowIndex].ErrorText = "Ошибка формата!";
                    e.Cancel = true;
                }
            }

            {

                if (this.columnHeaderTextCompare(courierGridViewSummViplat, e, "Номер ПП"))
                {
                    if (!System.Text.RegularExpressions.Regex.IsMatch(e.FormattedValue.ToString(), getNumberRegex("1,4")))
                    {
                        courierGridViewSummViplat.Rows[e.RowIndex].ErrorText = "Ошибка формата!";
                        e.Cancel = true;
                    }
                }
            }

            // The value must fit DATE_REGEX and parse with DateTime.TryParse under the current
            // culture. A parsed date later than the document date picker on the host
            // form1110017_506 is also refused, and changing that picker later does not recheck
            // cells already entered.
            if (this.columnHeaderTextCompare(courierGridViewSummViplat, e, "Дата выписки"))
            {
                DateTime value;
                if (!System.Text.RegularExpressions.Regex.IsMatch(e.FormattedValue.ToString(), DATE_REGEX)
                    || !DateTime.TryParse(e.FormattedValue.ToString(), out value))
                {
                    courierGridViewSummViplat.Rows[e.RowIndex].ErrorText = "Ошибка в формате даты!";
                    e.Cancel = true;
                } else
                {
                    form1110017_506 form = this.form as form1110017_506;
                    if (value > form.courierDatePickerDocDate.Value)
                    {
                    courierGridViewSummViplat.Rows[e.RowIndex].ErrorText = "Дата выписки не может быть больше даты документа!";
                        e.Cancel = true;
                    }
                }
            }

            // The account number must be exactly twenty digits, so a 19-digit entry is refused.
            if (this.columnHeaderTextCompare(courierGridViewSummViplat, e, "Номер счета"))
            {
                if (!System.Text.RegularExpressions.Regex.IsMatch(e.FormattedValue.ToString(), getNumberRegex("20")))
                {
                    courierGridViewSummViplat.Rows[e.RowIndex].ErrorText = "Ошибка в контрольном разряде!";
                    e.Cancel = true;
                }
            }

        }

        /// <summary>
        /// True only when the column's trimmed header equals text, ignoring case, and the edited
        /// value is not blank. Empty cells therefore skip every check, and renaming a header in the
        /// designer turns its check off.
        /// </summary>
        private bool columnHeaderTextCompare(CourierGridView grid, DataGridViewCellValidatingEventArgs e, string text)
        {
            return grid.Columns[e.ColumnIndex].HeaderText.Trim()
                .Equals(text, StringComparison.OrdinalIgnoreCase)
                && !string.IsNullOrWhiteSpace(e.FormattedValue.ToString());
        }

        /// <summary>
        /// Fires only once the edit is committed, which happens after validation stops cancelling,
        /// so resetting the row error text here is safe for the user flow.
        /// </summary>
        private void courierGridViewSummViplat_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            courierGridViewSummViplat.Rows[e.RowIndex].ErrorText = String.Empty;
        }

        /// <summary>
        /// Mirrors the statement grid rules for the offset columns: a sum with at most two
        /// decimals, a one-to-four digit number, and a date no later than the document date.
        /// </summary>
        private void courierGridViewSvedZach_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {

            if (this.columnHeaderTextCompare(courierGridViewSvedZach, e, "Сумма зачета"))
            {
                if (!System.Text.RegularExpressions.Regex.IsMatch(e.FormattedValue.ToString(), DOUBLE_REGEX))
                {
                    courierGridViewSvedZach.Rows[e.RowIndex].ErrorText = "Ошибка формата!";
                    e.Cancel = true;
                }
            }

            {

                if (this.columnHeaderTextCompare(courierGridViewSvedZach, e, "Номер ПП"))
                {
                    if (!System.Text.RegularExpressions.Regex.IsMatch(e.FormattedValue.ToString(), getNumberRegex("1,4")))
                    {
                        courierGridViewSvedZach.Rows[e.RowIndex].ErrorText = "Ошибка формата!";
                        e.Cancel = true;
                    }
                }
            }

            if (this.columnHeaderTextCompare(courierGridViewSvedZach, e, "Дата зачета"))
            {
                DateTime value;
                if (!System.Text.RegularExpressions.Regex.IsMatch(e.FormattedValue.ToString(), DATE_REGEX)
                    || !DateTime.TryParse(e.FormattedValue.ToString(), out value))
                {
                    courierGridViewSvedZach.Rows[e.RowIndex].ErrorText = "Ошибка в формате даты!";
                    e.Cancel = true;
                }
                else
                {
                    form1110017_506 form = this.form as form1110017_506;
                    if (value > form.courierDatePickerDocDate.Value)
                    {
                        courierGridViewSvedZach.Rows[e.RowIndex].ErrorText = "Дата выписки не может быть больше даты документа!";
                        e.Cancel = true;
                    }
                }
            }
        }
        private void courierGridViewSvedZach_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            courierGridViewSvedZach.Rows[e.RowIndex].ErrorText = String.Empty;
        }

        /// <summary>
        /// Writes the first character of the selected item as the attribute named by
        /// ExternalXMLField on parent, so "3 – решение о зачете" becomes "3". Item texts must keep
        /// their code digit first.
        /// </summary>
        private XmlNode courierLabeledEditppType_GenerateExternalXml(object sender, XmlNode parent)
        {
            XmlUtil.setAttrValue(parent, courierLabeledEditppType.ExternalXMLField, courierLabeledEditppType.SelectedItem.ToString().Substring(0,1));
            return parent;
        }

        /// <summary>
        /// Indices 0 and 1 (payment order and payment notice) require the bank name, BIK and
        /// statement grid. Every other index, including -1 when nothing is selected, requires the
        /// offset grid instead; these flags feed the CustomCheck handlers below.
        /// </summary>
        private void courierLabeledEditppType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (courierLabeledEditppType.SelectedIndex == 0 || courierLabeledEditppType.SelectedIndex == 1)
            {
                courierLabeledEditbikBank.Required = true;
                courierLabeledEditbankName.Required = true;
                courierGridViewSvedZach.Required = false;
                courierGridViewSummViplat.Required = true;
            }
            else
            {
                courierLabeledEditbikBank.Required = false;
                courierLabeledEditbankName.Required = false;
                courierGridViewSvedZach.Required = true;
                courierGridViewSummViplat.Required = false;
            }
        }

        /// <summary>
        /// RowCount includes the grid's new-entry row when adding rows is enabled, so a count under
        /// two means no row was entered. The check fails only while the grid is Required, as the
        /// payment type last set it.
        /// </summary>
        public bool courierGridViewSummViplat_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            if (courierGridViewSummViplat.Required && courierGridViewSummViplat.RowCount < 2)
                errorMessage = courierGridViewSummViplat.ExternalXMLField + " обязателен к заполнению!";
            return String.IsNullOrWhiteSpace(errorMessage);
        }

        /// <summary>
        /// Same rule for the offset grid. The payment type makes it required for any selection
        /// other than the first two items.
        /// </summary>
        private bool courierGridViewSvedZach_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            if (courierGridViewSvedZach.Required && courierGridViewSvedZach.RowCount < 2)
                errorMessage = courierGridViewSvedZach.ExternalXMLField + " обязателен к заполнению!";
            return String.IsNullOrWhiteSpace(errorMessage);
        }
    }

    
}
