/*
 * Window that lists forms by directory. loadDirs fills combo1 with items whose Tag is a
 * DIR_KEEPER. Choosing an item runs combo1_SelectionChanged, which passes that directory's
 * ProcInfo list to the load delegate to fill listView1, adds two extra columns, updates the
 * counters and wires the search panel. isLoading blocks that handler while the constructor runs,
 * so Window_Loaded performs the first fill. In dev mode a double click stores the selected
 * FormInfo for getCurrProcInfo and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using CommonWpfLib.components.gridsort;
using WpfFormsLib.classes.nabivalka.dirs;
using CommonLib;
using WpfFormsLib.classes.procInfos;
using System.IO;
using WpfFormsLib.classes;

namespace WpfFormsLib.forms
{

    /// <summary>
    /// Логика взаимодействия для winAllForms.xaml
    /// </summary>
    public partial class WinAllForms : Window
    {
        private LoadListViewDelegate loadListViewViaDelegate;
        private Func<Style> getStyle;
        private Action<string> startForm = null;
        private Func<List<ProcInfo>, GridSort2> getTable;
        /// <summary>
        /// Stays true until the end of the constructor, so setting SelectedIndex there does not
        /// fill the list before the window has loaded.
        /// </summary>
        bool isLoading= true;
        bool firstSorted = false;
        public WinAllForms(LoadListViewDelegate loadList1, Action<ComboBox, Func<DirGeneric, string>> loadDirs1, int i, Action<string> startForm1)
        {
            InitializeComponent();
            listView1.setColsClickers();
            // listView1 asks for the current directory through this event.
            listView1.getSelectedDir += listView1_getSelectedDir;
            this.loadListViewViaDelegate = loadList1;
            engineLib.setVis(wrapHide);

            engineLib.setIconAndBackground(this);
            this.startForm = startForm1;
            this.MinWidth = this.Width = 1100;
            this.MinHeight = this.Height = 768;

            // The lambda supplies the combo text for each DirGeneric.
            loadDirs1.Invoke(combo1, (dg) =>
            {
                return dg.getTextForCombo();
            });
           
            combo1.SelectedIndex = i;
            isLoading = false;
        }

        /// <summary>
        /// Returns null while nothing is selected; otherwise returns the Dir held in the selected
        /// item's DIR_KEEPER Tag.
        /// </summary>
        DirGeneric listView1_getSelectedDir()
        {
            ComboBoxItem cbi = combo1.SelectedItem as ComboBoxItem;
            if (combo1.SelectedItem == null) return null;//на первой форме перерисовка таблицы может наступить, когда super-класс еще не создан
            DIR_KEEPER csi = combo1.SelectedItem == null ? null : (DIR_KEEPER)((combo1.SelectedItem as ComboBoxItem).Tag);
            return csi.Dir;
        }
        /// <summary>
        /// Alternate setup that labels combo items with DirGeneric.Title and stores the getTable
        /// factory used by reloadTable.
        /// </summary>
        private void initBegin(Action<string> startForm1, Func<List<ProcInfo>, GridSort2> getTable1,
            Action<ComboBox, Func<DirGeneric, string>> loadDirs1, int i)
        {
            engineLib.setVis(wrapHide);

            engineLib.setIcon(this);
            engineLib.setBackground(this);
            this.startForm = startForm1;
            this.MinWidth = this.Width = 1024;
            this.MinHeight = this.Height = 768;

            loadDirs1.Invoke(combo1, (dg) =>
            {
                return dg.Title;
            });
            getTable = getTable1;
            combo1.SelectedIndex = i;
        }
        /// <summary>
        /// Negative indexes are ignored. After construction, changing the index fires
        /// combo1_SelectionChanged and reloads the list.
        /// </summary>
        public void setCurrentDir(int i)
        {
            if (i < 0) return;
            combo1.SelectedIndex = i;
        }

        /// <summary>
        /// The count shown leaves out one row definition; for example, 11 RowDefinitions show as
        /// 10.
        /// </summary>
        private void reloadTable(List<ProcInfo> a)
        {
            GridSort2 g = getTable.Invoke(a);
            g.OnRowClickWithSender += g_OnRowClickWithSender;
            tbCount.Text = (((Grid)g).RowDefinitions.Count-1).ToString();

            g1.Children.Clear();
            g1.Children.Add(g);
        }

        /// <summary>
        /// Remembers the FormInfo tagged on the clicked row so btnOpenInDev_Click can open it.
        /// </summary>
        void g_OnRowClickWithSender(GridSort gs, int arg2)
        {
            FormInfo fi = ((Grid)gs).RowDefinitions[gs.RowCurrent].Tag as FormInfo;
            fi_curr = fi;
        }
        FormInfo fi_curr = null;

        private void btnOpenInDev_Click(object sender, RoutedEventArgs e)
        {
            if (fi_curr != null)
            {
                DialogResult = true;
                string ss = "";
                ss = fi_curr.ProcInfo.getFormFilename();
                startForm.Invoke(ss);
            }
        }

        /// <summary>
        /// Shows the column widths of the first child grid, one per line.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Grid grid = g1.Children[0] as Grid;
            List<string> li = new List<string>();
            foreach (ColumnDefinition con in grid.ColumnDefinitions)
            {
                li.Add(con.Width.ToString());
            }
            string s = string.Join("\r\n", li.ToArray());
            engineLib.tell(s);
        }

        DirGeneric getSelDir()
        {
            // Unlike listView1_getSelectedDir there is no null check here, so an empty selection
            // throws.
            DIR_KEEPER csi = (DIR_KEEPER)((combo1.SelectedItem as ComboBoxItem).Tag);
            return csi.Dir;
        }
        int col = -1;
        /// <summary>
        /// Sorts by OKUD and keeps the first title for each OKUD. It then writes "OKUD; title"
        /// lines in code page 1251 to a fixed path. Every item is cast to ProcInfoRosstat.
        /// </summary>
        void cutList(List<ProcInfo> list1)
        {
            list1.Sort((p1, p2) =>
            {
                return ((ProcInfoRosstat)(p1)).OKUD.CompareTo((p2 as ProcInfoRosstat).OKUD);
            });
            Dictionary<string, string> di = new Dictionary<string, string>();
            List<string> li = new List<string>();
            foreach (ProcInfoRosstat csinfo in list1)
            {
                if (di.ContainsKey(csinfo.OKUD))
                { continue; }
                string osw1 = csinfo.OKUD + "; " + csinfo.title;
                di.Add(csinfo.OKUD, osw1);
                li.Add(osw1);
            }
            File.WriteAllText(@"c:\0\rs.csv", string.Join("\r\n", li), Encoding.GetEncoding(1251));
        }

        private void combo1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isLoading) return;
            DIR_KEEPER csi = (DIR_KEEPER)((combo1.SelectedItem as ComboBoxItem).Tag);
            
            List<ProcInfo> list1 = csi.ProcInfoList;
            // The callback counts every item it is given, and separately those whose FormInfo
            // IsOld. It returns IsActive() to the loader. col starts at -1 and is passed by ref,
            // so the delegate can change it between calls.
            int x = 0, old=0;
            loadListViewViaDelegate.Invoke(listView1, list1, ref col, (pi)=> {
                x++;
                if (pi.FormInfo.IsOld) old++;
                return pi.IsActive();
            });

            // Both extra columns bind to Array2 entries. Their headers are the directory's HDR
            // texts with "|120" appended.
            Binding bin = new Binding("Array2[0]");
             GridViewColumn1 g1 = new GridViewColumn1(csi.Dir.HDR_PERIODICHNOST+"|120", bin, listView1);
             (listView1.View as GridView).Columns.Add(g1);  
            bin = new Binding("Array2[1]");
             g1 = new GridViewColumn1(csi.Dir.HDR_SROK_DEY+"|120", bin, listView1);
             (listView1.View as GridView).Columns.Add(g1);


            // Both counters start at the loaded item count; afterwards the search panel callback
            // updates only tbCount1.
            tbCount.Text = tbCount1.Text = listView1.Items.Count.ToString();
             panelSearch1.fill(csi.Dir, listView1, (s)=> {
                 tbCount1.Text = s;
             }, null, null, null, null);

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Calls the handler with null arguments; this is the first fill, because the
            // constructor suppressed it.
            combo1_SelectionChanged(null, null);
        }
        FormInfo pi = null;
        public FormInfo getCurrProcInfo()
        {
            return pi;
        }
        
        /// <summary>
        /// Works only in dev mode, and closes the window only when the selected item is a FormInfo.
        /// </summary>
        private void listView1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (!engineLib.IsDevMode) return;
            if (this.listView1.SelectedItem == null) return;
            Type t = (this.listView1.SelectedItem).GetType();
            pi = this.listView1.SelectedItem as FormInfo;
            if (pi != null)
            {
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// Copies the list to the clipboard, sorted by the string in Array1[0]. Each line has seven
        /// ';'-separated fields: Array1[0], the plain title, Prikaz and Prim with line breaks
        /// turned into spaces, Version, Array2[0] and Array2[1].
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            List<string> u = new List<string>();
            List<FormInfo> li = new List<FormInfo>();
            foreach (FormInfo fi in listView1.Items)
            {
                li.Add(fi);
            }
            li.Sort((f1, f2) =>
            {
                string s = f1.Array1.GetValue(0) as string;
                string s1 = f2.Array1.GetValue(0) as string;
                return s.CompareTo(s1);
            });
            foreach (FormInfo fi in li)
            {
                String s = fi.GetType().Name;
                int l = 1;
                ProcInfo pi = fi.ProcInfo;
                u.Add (string.Format("{0};{1};{2};{3};{4};{5};{6}", fi.Array1.GetValue(0),
                    pi.getTitlePure(), pi.Prikaz.Replace("\r\n", " "), pi.Prim.Replace("\r\n", " ")
                    , pi.Version, fi.Array2.GetValue(0),fi.Array2.GetValue(1)));
            }

            string s1 = string.Join("\r\n", u);
            Clipboard.SetText(s1);
        }
    }
}
