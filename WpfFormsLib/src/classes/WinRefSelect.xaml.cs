/*
 * Dialog that shows a PanelReference built from a string array inside scroll1. A row click enables
 * OK only for a non-blank value. A double-click or OK sets DialogResult to true, which closes a
 * window opened with ShowDialog. The caller then reads getVal or getAllVal, which depend on
 * panRef, set only by the array constructor.
 */
using CommonWpfLib.components;
using CommonWpfLib.components.gridsort;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using WpfFormsLib.uc;

namespace WpfFormsLib.classes
{
    /// <summary>
    /// Логика взаимодействия для WinRefSelect.xaml
    /// </summary>
    public partial class WinRefSelect : Window
    {
        PanelReference panRef = null;

        public WinRefSelect()
        {
            InitializeComponent();
            // Runs for both constructors, because the array constructor chains to this one.
            engineLib.setIconAndBackground(this);
        }

        string res = null;

        public WinRefSelect(ICheckAttrib cbr,string[] s) : this()
        {
            tbInfo.Visibility = Visibility.Collapsed;
            tbName.Text = "ваш реф: " + s;

            panRef = new PanelReference(s);
            panRef.MouseDoubleClick += new Action<int>(panRef_MouseDoubleClick);
            panRef.OnRowClick += new Action<string>(panRef_OnRowClick);

            scroll1.Child = panRef;

            // OK stays disabled until a row click reports a non-blank value.
            panelOK.OkButtonEnable = false;
        }

        void panRef_MouseDoubleClick(int obj)
        {
            this.DialogResult = true;
        }

        void panRef_OnRowClick(string obj)
        {
            panelOK.OkButtonEnable = !string.IsNullOrWhiteSpace(obj);
        }

        /// <summary>
        /// Replaces the whole scroll content, panel included, with red error text.
        /// </summary>
        void setError(string s)
        {
            scroll1.Child = new TextBlock { Text = s, Foreground = Brushes.Red };
        }

        GridSort g = null;
        void g_OnRowClick(int obj)
        {
            // Clears the previous choice first, so OK remains off when the row has no column-0
            // cell.
            res = null; panelOK.OkButtonEnable = false;
            List<Border> lb = g.getElemsFromRow(obj);
            foreach (Border b in lb)
            {
                if (Grid.GetColumn(b) == 0)
                {
                    // Expects the column-0 cell to be a Border holding a Panel whose first child
                    // is a TextBlock; any other layout makes this cast fail.
                    string s = ((b.Child as Panel).Children[0] as TextBlock).Text;
                    res = s; panelOK.OkButtonEnable = true; break;
                }
            }
        }

        public string[] getAllVal()
        {
            return panRef.getAllVAl();
        }

        public string getVal() {
            return panRef.getRes();
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            this.DialogResult = true;
        }

    }
}
