/*
 * Dialog for choosing what to print: the main document or one of the available PanelLight
 * sections. Each section is listed under a display name, and the Light of the chosen item becomes
 * the result of getLightToPrint. That result stays null for the main document or when nothing was
 * picked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using WpfFormsLib.classes.nabivalka.panelext;
using System.Windows;

namespace WpfFormsLib.classes.nabivalka
{
    /// <summary>
    /// Interaction logic for WinSelectPrintRazdels.xaml
    /// </summary>
    public partial class WinSelectPrintRazdels : Window
    {
        PanelLight selected = null;

        public WinSelectPrintRazdels(List<PanelLight> availList)
        {
            InitializeComponent();
            List<MyItem> l = new List<MyItem>();
            foreach (PanelLight p in availList)
            {
                // Example: a SaxonRazdel of "a|Title" yields "Title". A value with no bar, or with
                // more than one, falls back to the parent's DisplayName.
                string[] n1 = p.ParentHierar.SaxonRazdel.Split(new char[] {'|'});
                string n2;
                if (n1.Length == 2)
                    n2 = n1[1];
                else
                    n2 = p.ParentHierar.DisplayName;
                l.Add(new MyItem(n2, p));
            }
            // The main document is inserted at the top with a null Light, so choosing it makes
            // getLightToPrint return null.
            l.Insert(0, new MyItem("Основной документ", null));

            listBox1.ItemsSource = l;
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            this.DialogResult = true;
        }

        class MyItem
        {
            public MyItem(string n, PanelLight l)
            {
                Name = n;
                Light = l;
            }

            public string Name
            {
                get;
                set;
            }

            public PanelLight Light
            {
                get;
                set;
            }
        }

        internal PanelLight getLightToPrint()
        {
            return selected;
        }

        private void listBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listBox1.SelectedItem == null)
                return;

            selected = (listBox1.SelectedItem as MyItem).Light;
            panel1.OkButtonEnable = true;
        }
    }
}
