/*
 * Dialog for entering a new code and its description. enab re-checks the code on each change of
 * tbKbk and enables OK only when the code is not blank, not in listExist, exactly 20 characters
 * long and made only of digits. After OK sets DialogResult to true, the caller reads both fields
 * through getValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace WpfFormsLib.classes.refplugins
{
    /// <summary>
    /// Interaction logic for WinAddCustomKbk.xaml
    /// </summary>
    public partial class WinAddCustomKbk : Window
    {
        List<string> listExist;
        /// <summary>
        /// listExist is compared with the trimmed code by exact match.
        /// </summary>
        public WinAddCustomKbk(List<string> listExist1 )
        {
            InitializeComponent();
            listExist = listExist1;

            enab();
        }

        /// <summary>
        /// Returns the raw text, while the checks in enab work on the trimmed text.
        /// </summary>
        public void getValues(out string k, out string d)
        {
            k = tbKbk.Text;
            d = tbDescr.Text;
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            DialogResult = true;
        }

        private void tbKbk_TextChanged(object sender, TextChangedEventArgs e)
        {
            enab();
        }
        private void tbDescr_TextChanged(object sender, TextChangedEventArgs e)
        {
        }


        /// <summary>
        /// Does nothing until panel1 exists. Each failing check adds a message; "12345" fails only
        /// the length check, so OK is disabled, the text turns red and the tooltip shows that one
        /// message.
        /// </summary>
        private void enab()
        {
            if (panel1 != null)
            {
                string sEmpty = tbKbk.Text.Trim() == "" ? "Поле не должно быть пустым" : "";
                string sExist = listExist.Contains(tbKbk.Text.Trim()) ? "Такое значение уже есть" : "";
                string sLenth = tbKbk.Text.Trim().Length == 20 ? "" : "Должна быть длина 20 знаков";
                string sDig = CommonLib.util.CommonUtils.isDigitString(tbKbk.Text.Trim()) ? "" : "Должны быть только цифры";
                string[] sarr = new string[] { sEmpty, sExist, sLenth, sDig };
                string[] sarr2 = sarr.Where(a => !string.IsNullOrWhiteSpace(a)).ToArray();
                // The joined text only tests whether any check failed; the tooltip lists the
                // messages one per line.
                string sAll = string.Join("", sarr2);

                panel1.OkButtonEnable = string.IsNullOrWhiteSpace(sAll);

                if (panel1.OkButtonEnable)
                {
                    tbKbk.Foreground = Brushes.Black;
                    tbKbk.ToolTip = null;
                }
                else
                {
                    tbKbk.Foreground = Brushes.Red;
                    tbKbk.ToolTip = string.Join("\r\n", sarr2).Trim();
                }
            }
        }

    }
}
