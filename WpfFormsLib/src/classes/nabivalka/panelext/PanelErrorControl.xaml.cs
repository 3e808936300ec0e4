/*
 * Draws one PanelError as a row with the section name, an error or warning icon chosen by ErrType,
 * and a message line. A message without parts shows its Text. Otherwise each part becomes a text
 * run, a set of link settings, or a hyperlink to a field or panel. txtFull keeps a plain
 * "section|message" copy for getTextFull. Clicking a hyperlink raises OnNavigate with the error
 * and the target's path and index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.nabivalka.panelext {
    public partial class PanelErrorControl : UserControl {
        /// <summary>
        /// Built as the section name, a bar, and then either the message text or each part's text
        /// in order.
        /// </summary>
        string txtFull;
        private PanelError pe;

        /// <summary>
        /// Boxed into Hyperlink.Tag so that the click handler can recover the navigation target.
        /// </summary>
        private struct StructPathIndex {
            public string path { get; set; }
            public int index { get; set; }
        }

        public event Action<PanelError, string, int> OnNavigate = null;
        public PanelErrorControl(WpfFormsLib.forms.FormProcGeneric proc, PanelError pe1, BitmapImage bi_error, BitmapImage bi_warn) {
            InitializeComponent();
            this.pe = pe1;

            tbRazdel.Text = pe.RazdelName;
            List<object> col = pe1.getList();
            if (col.Count == 0) {
                tb1.Text = pe.Text;
                txtFull = tbRazdel.Text + "|" + pe.Text;
            }
            else {
                createSeveralItems(proc, col);
            }


            img1.Source = (pe.ErrType == ErrorType.error) ? bi_error : bi_warn;

        }
        private void createSeveralItems(FormProcGeneric proc, List<object> lst) {
            tb1.Text = "";
            tb1.Inlines.Clear();
            StringBuilder sb = new StringBuilder(tbRazdel.Text + "|");
            foreach (object o in lst) {
                // String parts get one space on each side, both on screen and in txtFull.
                if (o is String) {

                    string s = " " + o + " ";
                    tb1.Inlines.Add(new Run(s));
                    sb.Append(s);
                }
                else if (o is LinkSetting[]) {
                    // LinkSetting arrays are passed to proc to add to tb1 and add nothing to
                    // txtFull.
                    proc.setLinkSettings(o as LinkSetting[], tb1);
                }
                else {
                    //ссылка
                    Hyperlink hl = new Hyperlink();
                    hl.Click += new RoutedEventHandler(hl_Click);
                    // The type name is the fallback link text for parts that are neither fields
                    // nor panels, and such links get no Tag.
                    string descr = o.GetType().Name;
                    if (o is PanelAtrib) {
                        PanelAtrib pa = o as PanelAtrib;
                        StructPathIndex item = new StructPathIndex();
                        item.path = pa.getPath();
                        item.index = pa.IndexToNavigate;
                        hl.Tag = item;

                        // Link text for a field is RefErrDescr without any auto_descr: prefix,
                        // else the label mapped from RefErrTxt, else the generic field word.
                        if (string.IsNullOrWhiteSpace(pa.RefErrDescr)) {

                            if (string.IsNullOrWhiteSpace(pa.RefErrTxt)) {
                                descr = "Поле";
                            }
                            else {
                                if (proc.mapLabels.ContainsKey(pa.RefErrTxt)) {
                                    descr = proc.mapLabels[pa.RefErrTxt];
                                }
                                else {
                                    descr = "Поле";
                                }
                            }
                        }
                        else {
                            descr = pa.RefErrDescr;

                            if (descr.StartsWith("auto_descr:")) descr = descr.Substring("auto_descr:".Length);
                        }

                    }


                    else if (o is PanelLight) {
                        PanelLight pl = o as PanelLight;

                        // Link text for a panel is PartName, else RefErrDescr, else the generic
                        // block word; the index in its Tag stays 0.
                        descr = "Блок";
                        if (!String.IsNullOrWhiteSpace(pl.PartName)) {
                            descr = pl.PartName;


                        }
                        else {
                            if (!string.IsNullOrWhiteSpace(pl.RefErrDescr)) descr = pl.RefErrDescr;
                        }

                        StructPathIndex item = new StructPathIndex();
                        item.path = PanelAtrib.getPath1(pl);

                        hl.Tag = item;

                    }

                    // NO_LINK hides the hyperlink, but that text is still appended to txtFull.
                    if (descr != "NO_LINK") {
                        hl.Inlines.Add(new Run(descr));
                        tb1.Inlines.Add(hl);
                    }
                    sb.Append(descr);
                }
            }


            txtFull = sb.ToString();
        }

        private void hl_Click(object sender, RoutedEventArgs e) {
            Hyperlink hl = sender as Hyperlink;
            string path = null;
            // A link with no Tag navigates with a null path and index -1.
            int index = -1;
            if (hl.Tag != null) {
                StructPathIndex item = (StructPathIndex)hl.Tag;
                path = item.path;
                index = item.index;
            }
            // It is raised without a null check, so a handler must be attached before any link is
            // clicked.
            OnNavigate(pe, path, index);
        }

        public PanelError PanelError {
            get {
                return pe;
            }
        }

        internal string getTextFull() {
            return this.txtFull;

        }

        internal void setCustomFontSize(int fontSizeCustom) {
            tb1.FontSize = fontSizeCustom;
        }
    }
}
