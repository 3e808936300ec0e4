/*
 * Employee edit dialog bound to an EmploItem through DataContext, with fields checked as they are
 * typed. The constructor gathers the INNs and SNILS of the other employees in the given list for
 * duplicate detection, and loads code lists for three reference fields from engineLib.mapRefs. The
 * TextChanged handlers colour a field red and set an explaining tooltip when the value is
 * malformed, duplicated or absent from its reference, but none of this blocks OK; only an empty
 * surname does. After the dialog closes, getEmplo returns the bound item.
 */
using CommonLib.util;
using CommonLib.XSD;
using MelveLin.util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using WpfFormsLib.classes;

namespace WpfFormsLib.classes.nabivalka.abn
{
    /// <summary>
    /// Логика взаимодействия для WinEmploEdit.xaml
    /// </summary>
    public partial class WinEmploEdit : Window
    {
        /// <summary>
        /// Codes from the kod_doc reference, filled by createRefer and checked by checkByRef.
        /// </summary>
        private List<string> listKod = new List<string>();
        /// <summary>
        /// Codes from the status_np reference.
        /// </summary>
        private List<string> listStatus = new List<string>();
        /// <summary>
        /// Codes from the oksm reference.
        /// </summary>
        private List<string> listOksm = new List<string>();
        /// <summary>
        /// INNs of the other employees, used by inn_TextChanged for duplicate checks.
        /// </summary>
        List<string> inns;
        /// <summary>
        /// SNILS of the other employees in normalized form.
        /// </summary>
        List<string> snilses;
        /// <summary>
        /// Sample values used only by the dev fill button.
        /// </summary>
        private List<string> innsTest = new List<string>("780200000086,780200000150,780200000223,780200000304".Split(','));
        private List<string> snilsesTest = new List<string>("066-895-808 33,083-788-978 46".Split(','));
        private ObservableCollection<EmploItem> listEmplo;
        EmploItem ei;
        public WinEmploEdit(EmploItem ei1, ObservableCollection<EmploItem> listEmplo1)
        {
            InitializeComponent();
            this.listEmplo = listEmplo1;
            panelTestButtons.Visibility = Visibility.Collapsed;
            if (engineLib.IsDevMode)
                panelTestButtons.Visibility = Visibility.Visible;

            ei = ei1;
            // A new employee is created when none is given.
            if (ei == null) ei = new EmploItem();

            this.DataContext = ei;
            // Distinct non-blank INNs; the edited employee's own INN is removed so an existing
            // employee is not flagged as a duplicate of itself.
            inns = listEmplo1.Where(a => (!string.IsNullOrWhiteSpace(a.Inn))).Select(a => a.Inn).Distinct().ToList();
            if(!string.IsNullOrWhiteSpace(ei.Inn) && inns.Contains(ei.Inn))
                inns.Remove(ei.Inn);
            // Normalized so that a space or a dash before the check digits compare equal.
            snilses = listEmplo1.Where(a => (!string.IsNullOrWhiteSpace(a.Snils))).Select(a => normalizeSnils(a.Snils)).Distinct().ToList();
            if (!string.IsNullOrWhiteSpace(ei.Snils))
            {
                string snils1 = normalizeSnils(ei.Snils);
                if(snilses.Contains(snils1))
                    snilses.Remove(snils1);
            }
            createRefer(listKod, "kod_doc");
            createRefer(listStatus, "status_np");
            createRefer(listOksm, "oksm");

        }
        /// <summary>
        /// Each reference line is split at '-' and only the part before the first dash is kept,
        /// without duplicates; when the reference name is missing the list stays empty, so
        /// checkByRef then flags any text.
        /// </summary>
        void createRefer(List<string> lst, string rn)
        {
            if (!engineLib.mapRefs.ContainsKey(rn)) return;
            var s = engineLib.mapRefs[rn];
            var ll = WpfFormsLib.uc.PanelReference.getLinesFromOneStringRef(s);
            foreach (string ss in ll)
            {
                string[] sa = ss.Split('-');
                if (!lst.Contains(sa[0])) lst.Add(sa[0]);
            }
        }
        private void kod_ud_lich_Click(object sender, RoutedEventArgs e)
        {
            runRef("kod_doc", tbKodUdo);
        }

        private void status_Click(object sender, RoutedEventArgs e)
        {
            runRef("status_np", tbStatus);
        }

        private void grazhd_Click(object sender, RoutedEventArgs e)
        {
            runRef("oksm", tbGrazhd);
        }

        public EmploItem getEmplo()
        {
            return this.DataContext as EmploItem;
        }

        /// <summary>
        /// Only the surname is required; fields shown in red do not stop the dialog from closing.
        /// </summary>
        private void PanelOkCancel_OnOkClick(object obj)
        {
            if (string.IsNullOrWhiteSpace(tbFam.Text))
            {
                engineLib.tell("Должна быть введена фамилия");
            }
            else DialogResult = true;
        }

        /// <summary>
        /// Dev button: writes all properties of ei as tab-indented XML in code page 1251 and shows
        /// the text.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var wenc = Encoding.GetEncoding(1251);
            var stream = new System.IO.MemoryStream();
            string sout;
            using (var w = new XmlTextWriter(stream, wenc))
            {
                w.Indentation = 1;
                w.IndentChar = '\t';
                w.Formatting = Formatting.Indented;
                ei.writeAllProps(w);
                w.Flush();
                w.Close();
            }
            sout = wenc.GetString(stream.ToArray());
            engineLib.tell(sout);
        }
        /// <summary>
        /// Selects the whole text when a TextBox gets focus, so typing replaces it.
        /// </summary>
        void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is TextBox)
            {
                var tb = (TextBox)e.OriginalSource;
                tb.SelectAll();
            }

        }
        /// <summary>
        /// Blank counts as valid; otherwise checkSnils returns null for a valid number and a
        /// message otherwise.
        /// </summary>
        bool snils_check(string Snils)
        {
            if (string.IsNullOrWhiteSpace(Snils)) return true;
            string ss = XmlSchemaFacetSnils.checkSnils(Snils);
            return (ss == null);
        }

        /// <summary>
        /// Shows the reference selector and puts column 0 of the chosen row into the box; null
        /// means it was cancelled.
        /// </summary>
        private void runRef(string RefName, TextBox t)
        {
            string[] ss = WpfFormsLib.forms.WinRefSelectExt.showReference(RefName, this);
            if (ss != null)
            {
                t.Text = ss[0];
            }
        }

        /// <summary>
        /// The colour is reset first, blank text is accepted, and the format is checked before
        /// duplicates.
        /// </summary>
        private void inn_TextChanged(object sender, TextChangedEventArgs e)
        {
            tbInn.ToolTip = null ;
            tbInn.Foreground = System.Windows.Media.Brushes.Black;
            if (string.IsNullOrWhiteSpace(tbInn.Text)) return;
            var ss = CommonUtils.checkINN_FL(tbInn.Text);
            if (ss != null)
            {
                tbInn.ToolTip = ss;
                tbInn.Foreground = System.Windows.Media.Brushes.Red;
            }
            else
            {
                if (inns.Contains(tbInn.Text))
                {
                    tbInn.ToolTip = "Такой ИНН уже есть у кого-то из сотрудников";
                    tbInn.Foreground = System.Windows.Media.Brushes.Red;
                }
            }
        }
        private void snils_TextChanged(object sender, TextChangedEventArgs e)
        {
            tbSnils.ToolTip = null;
            tbSnils.Foreground = System.Windows.Media.Brushes.Black;

            if (string.IsNullOrWhiteSpace(tbSnils.Text)) return;
            var s = XmlSchemaFacetSnils.checkSnils(tbSnils.Text);
            if (s != null)
            {
                tbSnils.ToolTip = s;
                tbSnils.Foreground = System.Windows.Media.Brushes.Red;
            }
            else
            {
                string snils = normalizeSnils(tbSnils.Text);
                if(snilses.Contains(snils))
                {
                    tbSnils.ToolTip = "Такой СНИЛС уже есть у кого-то из сотрудников";
                    tbSnils.Foreground = System.Windows.Media.Brushes.Red;
                }
            }
        }

        /// <summary>
        /// Only spaces are turned into dashes; nothing else is changed.
        /// </summary>
        string normalizeSnils(string s)
        {
            s = s.Replace(" ", "-");
            return s;
        }

        /// <summary>
        /// Marks the box red unless its text exactly matches a code in the list.
        /// </summary>
        void checkByRef(TextBox tb, List<string> lst)
        {
            tb.Foreground = System.Windows.Media.Brushes.Black;
            tb.ToolTip = null;
            if (!lst.Contains(tb.Text))
            {
                tb.Foreground = System.Windows.Media.Brushes.Red;
                tb.ToolTip = "Не совпадает со значениями из справочника";
            }

        }

        private void tbGrazhd_TextChanged(object sender, TextChangedEventArgs e)
        {
            checkByRef(tbGrazhd, listOksm);
        }

        private void tbKodUdo_TextChanged(object sender, TextChangedEventArgs e)
        {
            checkByRef(tbKodUdo, listKod);
        }

        private void tbStatus_TextChanged(object sender, TextChangedEventArgs e)
        {
            checkByRef(tbStatus, listStatus);
        }

        /// <summary>
        /// Dev fill: a fixed name plus a random sample INN and SNILS, seeded from the low 16 bits
        /// of the tick count, which is printed to the console.
        /// </summary>
        private void fillTest_Click(object sender, RoutedEventArgs e)
        {
            tbFam.Text = "Иванов";
            tbIma.Text = "Иван";
            tbOtch.Text = "Иваныч";
            int Seed = (int)System.DateTime.Now.Ticks & 0x0000FFFF;
            Console.WriteLine("seed = " + Seed);
            Random random = new Random(Seed);
            string item = innsTest[random.Next(innsTest.Count)];
            tbInn.Text = item;
            tbSnils.Text = snilsesTest[random.Next(snilsesTest.Count)];
            
        }
    }
}
