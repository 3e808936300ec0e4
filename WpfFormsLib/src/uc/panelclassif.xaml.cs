/*
 * Edits a list of code/value pairs shown in dataGrid1: init loads them from the item children of
 * an XML node, and write saves them back. A row's pair is picked either through an address lookup,
 * when the btnFias check box is checked, or through the reference window named by RefName. Each
 * change to the list's membership reruns checkDuble. reload rebinds the grid so that edits to item
 * properties appear.
 */
namespace WpfFormsLib.uc
{
    using WpfFormsLib.forms;

    using CommonLib;
    using CommonWpfLib.utils;

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Xml;

    public partial class PanelClassif : UserControl
    {
        String rn = null;
        bool fi = false;

        public bool IsFiasPressed { get => btnFias.IsChecked == true; }

        public void setFiasButtVisibility(bool bb)
        {
            if (bb)
                btnFias.Visibility = Visibility.Visible;
            else
                btnFias.Visibility = Visibility.Collapsed;
        }

        public bool IsShowFiasButton { get => fi; set => fi = value; }


        /// <summary>
        /// One grid row: r is the code and v the value saved as item attributes; ButtEnab is filled
        /// per row when the row loads.
        /// </summary>
        private class ClassifItem
        {
            public ClassifItem()
            {
                ButtEnab = false;
            }
            public String r { get; set; }
            public String v { get; set; }
            public bool ButtEnab { get; set; }

        }

        public PanelClassif()
        {
            this.InitializeComponent();
            btnFias.Visibility = Visibility.Collapsed;

            // Subscribed before anything is added, so every later Add, Remove or Clear reruns the
            // duplicate check.
            list.CollectionChanged += list_CollectionChanged;

            tbDups.Visibility = Visibility.Hidden;

            ButtonEnability = false;


            reload();
        }
        public string Title
        {
            get { return tbTitle.Text; }
            set { tbTitle.Text = value; }
        }

        /// <summary>
        /// Writes an element named title with one trimmed item child per pair; pairs with a null
        /// code or value are left out.
        /// </summary>
        public void write(XmlTextWriter w, string title)
        {
            w.WriteStartElement(title);



            foreach (ClassifItem a in list)
            {

                String r = a.r;
                String v = a.v;
                if (r == null || v == null) continue;
                w.WriteStartElement("item");
                w.WriteAttributeString("r", r.Trim());
                w.WriteAttributeString("v", v.Trim());
                w.WriteEndElement();

            }

            w.WriteEndElement();
        }



        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ClassifItem c = new ClassifItem();
        }
        private WrapPanel getPanel(String s1, String s2)
        {
            WrapPanel w = new WrapPanel();

            w.Children.Add(new TextBlock() { Text = "рекв" });
            w.Children.Add(new TextBox() { Width = 100, Text = s1 });
            w.Children.Add(new TextBlock() { Text = "знач" });
            w.Children.Add(new TextBox() { Width = 100, Text = s2 });


            return w;
        }

        private ObservableCollection<ClassifItem> list = new ObservableCollection<ClassifItem>();

        public void initList()
        {

        }
        


        /// <summary>
        /// Replaces the current pairs with those of n's item children; Clear and each Add raise
        /// CollectionChanged, so the duplicate flag is recomputed as items arrive.
        /// </summary>
        public void init(XmlNode n)
        {
            list.Clear();




            XmlNodeList nl = n.SelectNodes("item");
            foreach (XmlNode n1 in nl)
            {
                String r = XmlUtils.ReadAttr(n1, "r");
                String v = XmlUtils.ReadAttr(n1, "v");
                ClassifItem c = new ClassifItem();
                c.r = r;
                c.v = v;
                list.Add(c);


            }

            dataGrid1.ItemsSource = list;

            reload();
        }

        /// <summary>
        /// A null result, when the row's item is not a ClassifItem, makes add_Click append a new
        /// pair instead of overwriting one.
        /// </summary>
        private ClassifItem getUser(object sender)
        {
            object item = CommonHelper.getDataGridRowItem(sender);
            return item as ClassifItem;
        }

        public String RefName { get => rn; set => rn = value; }

        private void add_Click(object sender, RoutedEventArgs e)
        {
            ClassifItem c = getUser(sender);
            // With the check box pressed, the address's Oktmo becomes the code and its one-line
            // text the value; a null lookup result changes nothing.
            if (IsFiasPressed)
            {
                WpfFormsLib.classes.nabivalka.abn.AddrItem last = new WpfFormsLib.classes.nabivalka.abn.AddrItem();
                WpfFormsLib.classes.nabivalka.abn.AddrItem result = WpfFormsLib.classes.nabivalka.abn.WinFiasOnline.getAdrViaFias(this, last);
                if (result == null) return;

                String code = result.Oktmo;
                String adr = result.AdrOneLine;

                setValuesToElement(c, code, adr);

                return;

            }
            if (String.IsNullOrWhiteSpace(RefName))
            {
                engineLib.tell("Для этой панели не задан справочник!",this);
                return;
            }

            // A null result from the selection window changes nothing; otherwise index 0 is the
            // code and index 1 the value.
            string[] r = WinRefSelectExt.showReference(this.RefName, this);
            if (r == null) return;
            setValuesToElement(c, r[0], r[1]);

            
        }

        /// <summary>
        /// Appends a new pair when u is null, otherwise overwrites u; editing an existing item
        /// raises no CollectionChanged, so checkDuble is called explicitly.
        /// </summary>
        private void setValuesToElement(ClassifItem u, string s1, string s2)
        {
            if (u == null)
            {
                u = new ClassifItem();
                u.r = s1; u.v = s2;
                list.Add(u);
            }
            else
            {
                u.r = s1;
                u.v = s2;
            }
            reload();
            checkDuble();
        }


        /// <summary>
        /// групповая перезагрузка панели
        /// </summary>
        private void reload()
        {
            // Assigning the same list again would not change the property, so it is cleared first
            // to make the grid regenerate its rows.
            dataGrid1.ItemsSource = null;
            dataGrid1.ItemsSource = list;
        }


        bool buttEn;

        /// <summary>
        /// Copied into each item's ButtEnab only as its row is generated, so a change shows in rows
        /// loaded afterwards, such as after reload.
        /// </summary>
        public bool ButtonEnability { get => buttEn; set => buttEn = value; }

        private void delete_Click(object sender, RoutedEventArgs e)
        {
            // A lone selected entry that is not a pair ends here, before the confirmation is
            // shown.
            if (dataGrid1.SelectedItems.Count == 0) return;
            if (dataGrid1.SelectedItems.Count == 1)
                if (!(   dataGrid1.SelectedItems[0] is ClassifItem)) return;

            if (!engineLib.ask("Удалить?")) return;



            // Pairs are copied first because removing them from list also changes SelectedItems,
            // which cannot be enumerated while it changes.
            List<ClassifItem> ll = new List<ClassifItem>();
            foreach(object c in dataGrid1.SelectedItems)
            {
                if (c is ClassifItem)
                ll.Add(c as ClassifItem);
            }

            foreach(ClassifItem it in ll)
            {
                // Each removal raises CollectionChanged, which updates the duplicate flag.
                list.Remove(it);
            }
            reload();
            
            


        }

        private void dataGrid1_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            ClassifItem a = e.Row.Item as ClassifItem;
            if (a == null) return;
            a.ButtEnab = ButtonEnability;
        }

        bool hasDups=false; 

        /// <summary>
        /// Compares the item count with the count of distinct codes: codes 01, 02, 01 give 3
        /// against 2, so the notice shows and hasDups becomes true.
        /// </summary>
        private void checkDuble()
        {
            tbDups.Visibility = Visibility.Hidden;
            
            hasDups = false;
            if (list == null) return;
            if (list.Count == 0) return;



            List<String> ll = list.Select(c => c.r).Distinct().ToList();

            if (list.Count != ll.Count)
            {
                tbDups.Visibility = Visibility.Visible;
                hasDups = true;
            }


        }

        private void list_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            checkDuble();
        }

        private void dataGrid1_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
        }

        public bool IsHasDups => hasDups;

        /// <summary>
        /// Delete becomes a row deletion unless it comes from a text box, so deleting characters in
        /// an edited cell still works; marking it handled stops the grid's own handling.
        /// </summary>
        private void deletePressed(KeyEventArgs e, Action<Object, RoutedEventArgs> deleter)
        {
            if (e.Key == Key.Delete && !(e.OriginalSource is TextBoxBase))
            {
                deleter.Invoke(null, null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The preview phase runs before the grid reacts to the key; delete_Click receives null
        /// arguments, which it does not read.
        /// </summary>
        private void dataGrid1_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            deletePressed(e, delete_Click);
        }

        private void btnFias_Click(object sender, RoutedEventArgs e)
        {

        }

        internal Image getImageFias() { return imgFias; }
        internal CheckBox getCheckBox() { return btnFias; }

        private void btnFias_Click_1(object sender, RoutedEventArgs e)
        {
            // Stores the check box state in the shared engine settings helper.
            engineLib.settHelper.IsFiasPressed = btnFias.IsChecked == true;
        }
    }
}
