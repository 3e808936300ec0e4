/*
 * Edits the identity details of a party in one of two layouts chosen by UL. The organisation
 * layout shows name, KPP, OGRN and a 10-character INN, and the person layout shows FIO, OGRNIP and
 * a 12-character INN. Setting Inn picks the layout from the value's length, so loaded data drives
 * what is visible. Child controls implementing ICheckPlugin are matched by control name for XML
 * saving and loading and are also the set that checkAllRestricted validates. Each TextBox found at
 * construction reports its text changes through OnTextChanging.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using CommonLib.util.check;
using CommonWpfLib.components;
using CommonWpfLib.utils;
using CommonWpfLib.utils.check;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.nabivalka.abn
{
    /// <summary>
    /// Interaction logic for PanelUL.xaml
    /// </summary>
    public partial class PanelUL
    {
        public event Action<TextBox, string> OnTextChanging;

        private bool _ul;
       
        public PanelUL()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the setter touches the named panels; the
            // organisation layout is the default.
            UL = true;
            // Only TextBoxes present at this moment are hooked to t_TextChanged.
            CommonHelper.processAllChild<TextBox>(this, t => { t.TextChanged += t_TextChanged; }, false);
        }

        private void t_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Passes the box's Name so a subscriber can tell which field changed.
            if (OnTextChanging != null) OnTextChanging(sender as TextBox, (sender as TextBox).Name);
        }


        /// <summary>
        /// Produces the shape read expects: one element named after this panel, holding each check
        /// plugin's output and then the FIO sub-panel's own XML.
        /// </summary>
        public void write(XmlTextWriter w)
        {
            w.WriteStartElement(Name);
            processChecked((pp, fe) => PanelObosob.writeCheckAsFramework(w, pp as UIElement));
            panelSimpleFio1.writeXml(w);
            w.WriteEndElement();
        }

        /// <summary>
        /// Walks this panel's descendants and calls act for each one implementing ICheckPlugin,
        /// handing it over both as plugin and as FrameworkElement; write, read and
        /// checkAllRestricted all rely on it.
        /// </summary>
        private void processChecked(Action<ICheckPlugin, FrameworkElement> act)
        {
            CommonHelper.processAllChild(this, t =>
            {
                if (t is ICheckPlugin) {
                    act(t as ICheckPlugin, t as FrameworkElement);
                }
            }, false);
        }

        public void read(XmlDocument doc)
        {
            // Only an element named after the panel directly under the document root is read; if
            // it is absent nothing changes.
            var doc2 = doc.DocumentElement.SelectSingleNode(Name);
            if (doc2 == null) return;
            foreach (XmlNode node in doc2.ChildNodes)
            {
                // The plugin tree is walked once per node, and every plugin whose control name
                // equals the node name receives the node's inner text.
                processChecked((p, fe) => { if (fe.Name == node.Name) p.setValue(node.InnerText);});
                if (node.Name == "fio") {
                    panelSimpleFio1.init(node);
                }
            }
        }

        public string Inn
        {
            get { return inn.getValue(); }
            set
            {
                inn.setValue(value);
                // The check reads the value back through the Inn getter. For example, a
                // 10-character INN gives the organisation layout, and a 12-character INN or any
                // other length gives the person layout.
                UL = Inn.Length == 10;
            }
        }

        public string Kpp
        {
            get { return kpp.getValue(); }
            set { kpp.setValue(value); }
        }

        private bool isUl()
        {
            return UL;
        }

        /// <summary>
        /// ЮЛ
        /// </summary>
        public bool UL
        {
            get { return _ul; }
            set {
                // disable collapses all five panels first, so each branch only has to make its own
                // panels visible.
                _ul = value; disable();
                Visibility b;
                if (_ul) {
                    panelName.Visibility = panelKpp.Visibility = panel_OGRN.Visibility = b = Visibility.Visible;
                    // MaxLength follows the layout: 10 characters here, 12 for the person layout.
                    inn.MaxLength = 10;
                } else {
                    panelFio.Visibility = panel_OGRNIP.Visibility = Visibility.Visible;
                    inn.MaxLength = 12;
                }
            }
        } 


        private void disable()
        {
            var pi = typeof(UIElement).GetProperty("Visibility");
            // Sets Visibility to Collapsed through reflection on each of the five panels.
            new List<UIElement> { panelName, panel_OGRN, panel_OGRNIP, panelFio, panelKpp }.ForEach(u => pi.SetValue(u, Visibility.Collapsed, null));

            CommonHelper.processAllChild<TextBox>(this, (t) =>
            {
            }, false);
        }

        /// <summary>
        /// Для ЮЛ Название организации для ИП - Ф.И.О.
        /// </summary>
        /// <returns></returns>
        public string getNaimOrgOrFio()
        {
            // Example: with Fam "A", Ima "B" and a blank Otch, the person branch returns "A B"; a
            // non-blank Otch "C" gives "A B C".
            var ul = isUl();
            if (ul)
            {
                return NaimOrg;
            }
            else
            {
                var s = Fam + " " + Ima;
                if (!string.IsNullOrWhiteSpace(Otch))
                {
                    s = s + " " + Otch;
                }
                return s;
            }
        }

        public string Fam
        {
            get { return panelSimpleFio1.Fam; }
            set { panelSimpleFio1.Fam = value; }
        }

        /// <summary>
        /// The setter writes the same number into both the OGRN and the OGRNIP field, while the
        /// getter reads only ogrn.
        /// </summary>
        public string Ogrn { get { return ogrn.getValue(); } set { ogrn.setValue(value); ogrnip.setValue(value); } }

        public string Ima { get { return panelSimpleFio1.Ima; }   set { panelSimpleFio1.Ima = value;  } }

        public string Otch { get { return panelSimpleFio1.Otch; } set { panelSimpleFio1.Otch = value;  } }

        public void setFio(string f, string i, string o) { Fam = f; Ima = i; Otch = o; }

        public string NaimOrg {  get { return name.getValue(); } set { name.setValue(value); }}

        public string Phone { get { return phone.getValue(); } set { phone.setValue(value); } }

        public string NaimOrgShort
        {
            get { return nameShort.getValue(); }
            set { nameShort.setValue(value); }
        }

        internal string getKpp()
        {
            return kpp.getValue();
        }
        private bool visShortName = true;
        public bool ShowShortName {
            get { return visShortName; }
            set {
                visShortName = value;
                var t = Visibility.Collapsed;
                if (value) t = Visibility.Visible;
                // Both nameShort and nameShort1 are toggled together, so they are always shown or
                // hidden as a pair.
                nameShort.Visibility= nameShort1.Visibility = t;
            }
        }

        private bool showPhone = true;

        public bool IsShowPhone {
            get { return showPhone; }
            set {
                showPhone = value;
                if (value) panel_phone.Visibility = Visibility.Visible; else panel_phone.Visibility = Visibility.Collapsed; }
        }



        /// <summary>
        /// Applies format restrictions to the KPP, INN, OGRN and OGRNIP boxes from one shared
        /// PanelCreateRestrict instance.
        /// </summary>
        public void setRestricts(SetRestrDelegate del)
        {
            var rs = new CommonWpfLib.XSD.PanelCreateRestrict();
            TextBox1.setRestrKPP(kpp, rs);
            TextBox1.setRestrInn(inn, rs);
            TextBox1.setRestrOgrn(ogrn, rs);
            TextBox1.setRestrOgrnIp(ogrnip, rs);
        }

        public List<TextBoxCheckGeneric> checkAllRestricted()
        {
            var res = new List<TextBoxCheckGeneric>();
            // Runs TextBoxCheckGeneric.checkRunRed on every plugin and keeps the non-null results;
            // the list is empty when all of them pass.
            processChecked((f, fe) =>
            { var t = TextBoxCheckGeneric.checkRunRed(f); if (t != null) res.Add(t); });
            return res;
        }
    }
}
