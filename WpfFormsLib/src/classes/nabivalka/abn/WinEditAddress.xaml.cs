/*
 * Builds an address-editing dialog at run time from the property names in AddrItem.listProps: each
 * writable, non-bool property except CountryCode gets a PanelAddrItem, set up from its
 * AdrAttribute, filled from the item, and placed either in the vertical stack or as a column of
 * the bottom grid. Every text change re-runs emptyCheck, so OK is enabled only while some panel
 * holds text. Panels are found again by property name through a walk of the window's children,
 * which is how FIAS results and the JSON sample are copied in. The country is chosen through the
 * "oksm" reference, which also sets CountryCode and decides whether the FIAS link is shown. getAdr
 * writes the panel texts back into the item held in ai and returns it.
 */
using CommonLib.util;
using CommonWpfLib.utils;
using MelveLin.util;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.classes.nabivalka.abn
{
    /// <summary>
    /// Логика взаимодействия для WinEditAddress.xaml
    /// </summary>
    public partial class WinEditAddress : Window
    {
        /// <summary>
        /// The address being edited: the constructor sets it, oksmRun changes its CountryCode,
        /// setFromAdrItem replaces it, and getAdr writes panel texts into it and returns it.
        /// </summary>
        AddrItem ai;

        /// <summary>
        /// The FIAS lookup link is shown only for a Russian address and only when a FIAS URL is
        /// configured; in every other case it is collapsed.
        /// </summary>
        private void showFiasLink(bool isRussia)
        {
            if (isRussia && engineLib.FiasUrl != null)
                tbFiasLink.Visibility = Visibility.Visible;
            else tbFiasLink.Visibility = Visibility.Collapsed;
        }


        public WinEditAddress(AddrItem ai1)
        {
            InitializeComponent();
            // Hidden at first; it is shown again further down once the country of the item is
            // known.
            showFiasLink(false);
            // Both fill buttons are visible only in dev mode.
            var l = new List<FrameworkElement>(){ btnFill, btnFill2 };
            l.ForEach(b => {
                if (engineLib.IsDevMode) b.Visibility = Visibility.Visible;
                else b.Visibility = Visibility.Collapsed;
            });
            ai = ai1;
            // With no item given, a new one starts as Russia with code RUS_CODE, so the FIAS link
            // shows by default whenever the URL is set.
            if (ai == null)
            {
                ai = new AddrItem();
                ai.CountryCode = RUS_CODE;
                ai.Country = "РОССИЯ";
            }
            showFiasLink(ai.CountryCode != null && ai.CountryCode.Equals(RUS_CODE));
            cbType.Text = ai.Descr;
            // Panel order follows AddrItem.listProps; names that are not properties, are
            // read-only, are bool, or are CountryCode get no panel.
            foreach (string s in AddrItem.listProps)
            {
                var pi = typeof(AddrItem).GetProperty(s);
                if (pi == null) continue;
                if (!pi.CanWrite) continue;
                if (pi.PropertyType == typeof(bool)) continue;
                if (pi.Name.Equals("CountryCode")) continue;
                var panelAdr = new PanelAddrItem(pi);
                panelAdr.OnTextChange += new Action<PanelAddrItem>(p_OnTextChange);

                // Country cannot be typed here; it changes only through the oksm handler or when a
                // whole address is copied in.
                if (pi.Name == "Country")
                {
                    panelAdr.setEditable(false);
                }
                // Only the first attribute is read as AdrAttribute, and the read-only marker is
                // looked for only in second place.
                object[] oo = pi.GetCustomAttributes(false);

                if (oo != null && oo.Length > 0)
                {
                    var aa = oo[0] as AdrAttribute;
                    panelAdr.IsBottomed = aa.IsBottomed;
                    panelAdr.Title = aa.Title;
                    // MaxLength is set only for a positive Max; zero or less keeps the TextBox
                    // default.
                    if (aa.Max > 0) panelAdr.TextBox1.MaxLength = aa.Max;
                    if (aa.wrapTitle)
                    {
                        panelAdr.setTitleWrap();
                    }
                    if (aa.BoxWidth != -1)
                    {
                        panelAdr.setTextBoxWidth(aa.BoxWidth);
                    }
                    if (oo.Length > 1 && oo[1] is AdrReadonlyAttribute)
                    {
                        panelAdr.setGray();
                    }
                    // getHandler gives oksmRun for RefName "oksm" and null for anything else.
                    var h = getHandler(aa.RefName);
                    panelAdr.setHandler(h);
                    // The pattern is wrapped in ^ and $ so the whole text must match: with \d{6},
                    // "123456" stays black, while "12345a" turns red and shows Explain as its
                    // tooltip. The Regex is rebuilt on each text change.
                    if (!string.IsNullOrWhiteSpace(aa.Pattern))
                    {
                        panelAdr.TextBox1.TextChanged += (sender, e) =>
                        {
                            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("^" + aa.Pattern +"$");
                            if (r.IsMatch(panelAdr.TextBox1.Text))
                            {
                                panelAdr.TextBox1.Foreground = System.Windows.Media.Brushes.Black;
                                panelAdr.ToolTip = null;
                            }
                            else
                            {
                                panelAdr.TextBox1.Foreground = System.Windows.Media.Brushes.Red;
                                panelAdr.ToolTip = aa.Explain;
                            }
                        };
                    }
                }
                else
                {
                    panelAdr.Title = pi.Name;
                }
                // The current value is shown through ToString; a null value leaves the panel
                // empty.
                var pv = pi.GetValue(ai, null);
                if(pv!=null) panelAdr.Text = pv.ToString();
                // Bottomed panels sit side by side in wrap2: the first gets a fixed 200-pixel
                // column and default column 0, each later one adds a star-sized column and takes
                // the index equal to the count of children already there, so the third panel goes
                // to column 2.
                if (panelAdr.IsBottomed)
                {
                    if (wrap2.Children.Count > 0)
                    {
                        wrap2.ColumnDefinitions.Add(new ColumnDefinition());
                        panelAdr.IsFreeColumn = true;
                        Grid.SetColumn(panelAdr, wrap2.Children.Count);
                    }
                    else
                    {
                        wrap2.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(200, GridUnitType.Pixel) });
                    }
                    wrap2.Children.Add(panelAdr);
                }
                else stack1.Children.Add(panelAdr);
            }

        }

        /// <summary>
        /// Copies each listed property of a into the panel bearing that name; a null value clears
        /// the panel, and names with no panel are skipped.
        /// </summary>
        public void setPropsFromOuter(AddrItem a)
        {
            foreach (string s in AddrItem.listProps)
            {
                var pa = getPanelByAdrPropName(s);
                if (pa == null) continue;
                var pv = PropHelper.getPropValue(a, s);
                if (pv != null) pa.Text = pv.ToString();
                else pa.Text = "";
            }
        }

        /// <summary>
        /// Walks the window's children and returns the first PanelAddrItem whose getPropName equals
        /// s, or null when none matches.
        /// </summary>
        private PanelAddrItem getPanelByAdrPropName(string s)
        {
            PanelAddrItem r = null;
            CommonHelper.processChildren3(this, (d) => {
                if (d is PanelAddrItem)
                {
                    if (r != null) return;
                    var pai = d as PanelAddrItem;
                    var ss = pai.getPropName();
                    if (ss.Equals(s)) r = pai;
                }
            });
            return r;
        }

        void p_OnTextChange(PanelAddrItem obj)
        {
            emptyCheck();

        }

        /// <summary>
        /// OK is enabled when at least one panel anywhere in the window has non-whitespace text.
        /// </summary>
        private void emptyCheck()
        {
            bool hasText = false;
            CommonHelper.processAllChild(this, (u) =>
            {
                if (u is PanelAddrItem)
                {
                    var s = (u as PanelAddrItem).Text;
                    if (!string.IsNullOrWhiteSpace(s)) hasText = true;
                }
            }, false);
            panel1.OkButtonEnable = hasText;
        }

        /// <summary>
        /// Maps an attribute's RefName to the action a panel runs for its reference lookup.
        /// </summary>
        private Action<PanelAddrItem> getHandler(string p)
        {
            if (p == "oksm") return oksmRun;
            return null;
        }


        /// <summary>
        /// Opens the oksm selector owned by this window; on confirm, column 1 of the chosen row
        /// goes into the panel and column 0 becomes CountryCode, which then decides the FIAS link.
        /// The selector is closed in finally even when showing it throws.
        /// </summary>
        void oksmRun(PanelAddrItem pp)
        {
            var r = XmlDocumentRef.getRefFromEngineLib("oksm");
            WpfFormsLib.forms.WinRefSelectExt w = null;
            try
            {
                w = r.getWindowRefSelect();
                w.Owner = this;
                bool? b = w.ShowDialog();
                if (b == true)
                {
                    var ss = w.getSubItems();
                    pp.setText(ss[1]);
                    ai.CountryCode = ss[0];
                    showFiasLink(ai.CountryCode.Equals(RUS_CODE));
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (w != null) w.Close();
            }

        }

        /// <summary>
        /// CountryCode is compared with this to treat an address as Russian.
        /// </summary>
        private const string RUS_CODE = "643";

        /// <summary>
        /// Copies each panel's text into its property on ai, stack panels first and bottom panels
        /// after, then the type from cbType, and returns the same instance.
        /// </summary>
        internal AddrItem getAdr()
        {
            foreach (PanelAddrItem p in stack1.Children)
            {
                object ooo;
                if (p.Prop.PropertyType == typeof(int))
                {
                    ooo = int.Parse(p.Text);
                }
                else
                    ooo = p.Text;
                p.Prop.SetValue(ai,p.Text,null);
            }
            foreach (PanelAddrItem p in wrap2.Children)
            {
                object ooo;
                if (p.Prop.PropertyType == typeof(int))
                {
                    ooo = int.Parse(p.Text);
                }
                else
                    ooo = p.Text;
                p.Prop.SetValue(ai, p.Text, null);
            }
            ai.Descr = cbType.Text;
            return ai;
        }

        /// <summary>
        /// Setting DialogResult closes the dialog with true; the caller then reads the result
        /// through getAdr.
        /// </summary>
        private void panel1_OnOkClick(object obj)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Dev helper: writes 1, 2, 3 and so on into every TextBox under gridMain in the order of
        /// the walk.
        /// </summary>
        private void btnFill_Click(object sender, RoutedEventArgs e)
        {
            int x = 1;
            CommonHelper.processAllChild(gridMain, (u) =>
            {
                if (u is System.Windows.Controls.TextBox)
                {
                    (u as System.Windows.Controls.TextBox).Text = x.ToString();
                    x++;
                }
            }, false);
        }

        /// <summary>
        /// Fills the panels from a, sets Country explicitly, then makes a the edited item, so a
        /// later getAdr writes into a.
        /// </summary>
        void setFromAdrItem(AddrItem a)
        {
            setPropsFromOuter(a);

            var p = getPanelByAdrPropName("Country");
            p.Text = a.Country;
            ai = a;
        }
        /// <summary>
        /// A null result means the lookup was cancelled or no URL is set, and the form is left as
        /// it was.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            var ai1 = WinFiasOnline.getAdrViaFias(this, ai);
            if (ai1 == null) return;
            setFromAdrItem(ai1);
        }

        /// <summary>
        /// Dev helper: runs a fixed JSON text through the same dictionary path used for FIAS
        /// results and loads it into the form.
        /// </summary>
        private void pasteAndFillFromJson_Click(object sender, RoutedEventArgs e)
        {
            var ss = 
            "{\"RegCode\":\"78\",\"L1\":\"Санкт-Петербург г\",\"L8\":\"Примерная ул\",\"OKATO\":\"40000000000\",\"OKTMO\":\"40000000\",\"Index\":\"190000\",\"House\":\"1\",\"Build\":\"1\",\"Struct\":\"А\",\"GUID\":\"00000000-0000-0000-0000-000000000000\",\"AddrType\":\"HOUSE\"}";
            var dic = WinFiasOnline.getDicFromJson(ss);
            var o = new AddrItem();
            o.fillFromDic(dic);
            setFromAdrItem(o);
        }


    }
}
