/*
 * Filters a ListView of forms by typed search text and tells the user when matches also exist in
 * periods other than the selected one. fill must run first, because it stores the list view, the
 * full form list and the callbacks that every later step reads. Each text change sets or refreshes
 * the view's filter and reports the visible count through showCount. It then scans active forms
 * for matches whose nearest or actual period differs from the current one; those periods go into
 * listPerInfo and reveal a link, and clicking it lets the user pick one, which is passed to
 * changePerCat. filterMode starts in single-field mode, where tbSearchSingle drives everything;
 * the multi-field path builds one box per searchable header instead.
 */
using CommonLib;
using CommonWpfLib.utils;
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Xml.Serialization;
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.procInfos;
using WpfFormsLib.forms;
using System.Windows.Data;
using WpfFormsLib.classes.nabivalka.dirs;
using System.Media;

namespace WpfFormsLib.uc
{
    public partial class PanelContextSearch : UserControl
    {
        private enum Modes
        {
            old_two_fields,
            new_one_fielded
        }

        private ListView listView2;
        /// <summary>
        /// Chooses between the single search box and the per-header boxes; fill and run branch on
        /// it.
        /// </summary>
        private Modes filterMode = Modes.new_one_fielded;
        /// <summary>
        /// Set through setLoaded; the dev-mode write of the search text to FILTER_FILE happens only
        /// while this is true.
        /// </summary>
        private bool loaded = false;
        /// <summary>
        /// Lowercased texts of the multi-field boxes in panel order, rebuilt on each change; fill
        /// also reads its first entry to prefill the "Наименование" box.
        /// </summary>
        private List<string> listFilterValues;
        /// <summary>
        /// Receives the number of items still visible in the list view, as a string, after each
        /// refresh.
        /// </summary>
        private Action<string> showCount;
        /// <summary>
        /// Full form list scanned for matches in other periods, independent of what the list view
        /// currently shows.
        /// </summary>
        private List<ProcInfo> listForms;
        private Func<ProcInfo, bool> filterPrimary;
        /// <summary>
        /// Supplies the current period; periods whose text equals its ToString are not offered as
        /// other periods. It must return non-null whenever some active form matches, since its
        /// ToString is called.
        /// </summary>
        private Func<PeriodInfo> getSelectedPeriodInfo;
        /// <summary>
        /// Other periods found by the last scan and shown by link1_Click; null until the first
        /// non-blank search.
        /// </summary>
        private List<PeriodInfo> listPerInfo = null;
        /// <summary>
        /// Called with the period the user picks in the dialog.
        /// </summary>
        private Action<PeriodInfo> changePerCat;


        public PanelContextSearch()
        {
            this.InitializeComponent();
            // Hidden until a search finds matches in other periods.
            panelOtherPeriods.Visibility = Visibility.Hidden;
            BitmapImage bImg = CommonWpfLib.utils.CommonHelper.getBitmapImage("img\\warn.png", this.GetType());
            img1.Source = bImg;
            addButt();
        }

        /// <summary>
        /// Builds the clear button for the single search box: a 20 by 20 button with a 14-pixel
        /// icon, placed in gridClearButt.
        /// </summary>
        private void addButt()
        {

            Button b = new Button();
            Image img = PanelNabivalka.getImagePng("cancel");
            img.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            img.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            double marg = 20, wh = 14;
            b.Margin = new Thickness(0, 0, 5, 0);
            b.Height = marg;
            b.Width = marg;
            b.Padding = new Thickness(0);
            img.Margin = new Thickness(0);
            img.Width = img.Height = wh;
            b.Content = img;
            b.Click += (s, e) => {
                // Setting Text raises the TextBox's TextChanged event just as typing does.
                tbSearchSingle.Text = "";
            };
            gridClearButt.Child = b;
        }

        public bool IsNewMode
        {
            get
            {
                return filterMode == Modes.new_one_fielded;
            }
        }

        public void filterManual()
        {

        }


        /// <summary>
        /// Path in the application's base directory; written only in dev mode once loaded is set.
        /// </summary>
        public static string FILTER_FILE = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "filter_values.txt");

        public string Text
        {
            get
            {
                return tbSearchSingle.Text;
            }
        }

        /// <summary>
        /// Stores the list view, form list and callbacks used by every filter pass, so it must run
        /// before any text change or run. In single-field mode nothing else is built; otherwise
        /// panel1 is rebuilt with a label, a text box and a clear button for each header that dg
        /// reports as searchable.
        /// </summary>
        public void fill(DirGeneric dg, ListView lv, Action<string> showCount1,
            List<ProcInfo> listForms1, Func<ProcInfo, bool> filterPrimary1, Func<PeriodInfo> getCurrPer1, Action<PeriodInfo> changePerCat1)
        {
            this.listView2 = lv;
            this.listForms = listForms1;
            this.getSelectedPeriodInfo = getCurrPer1;
            this.filterPrimary = filterPrimary1;
            this.showCount = showCount1;
            this.changePerCat = changePerCat1;

            if (filterMode == Modes.new_one_fielded)
            {
                return;
            }

            Panel p = panel1;
            List<string> listHeadersToSearch = dg.getHeadersToSearch();
            // Clearing first lets fill be called again without duplicating boxes.
            p.Children.Clear();
            double marg = 20, wh = 14;
            for (int i = 0; i < listHeadersToSearch.Count; i++)
            {
                TextBlock tb1 = new TextBlock();
                tb1.VerticalAlignment = VerticalAlignment.Center;
                tb1.Margin = new Thickness(3, 0, 6, 0);
                tb1.Text = listHeadersToSearch[i];
                p.Children.Add(tb1);


                TextBox tb = new TextBox();
                // The first header's box is 200 wide, the rest 100.
                tb.Width = (i == 0) ? 200 : 100;
                // Prefills the name box with listFilterValues[0], the first box's text from the
                // last filter pass; setting it raises TextChanged like typing.
                if (listHeadersToSearch[i] == "Наименование" && listFilterValues != null && listFilterValues.Count > 0) tb.Text = listFilterValues[0];
                tb.TextChanged += contextFilter_TextChanged;
                // The handler uses Tag to find the panel and read all sibling boxes together.
                tb.Tag = p;
                p.Children.Add(tb);

                Button b = new Button();
                Image img = PanelNabivalka.getImagePng("cancel");
                img.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                img.VerticalAlignment = System.Windows.VerticalAlignment.Center;

                b.Margin = new Thickness(0, 0, 5, 0);
                b.Height = marg;
                b.Width = marg;
                b.Padding = new Thickness(0);
                img.Margin = new Thickness(0);
                img.Width = img.Height = wh;
                b.Content = img;

                // Each clear button captures its own box through the closure.
                b.Click += (s, e) => {
                    tb.Text = "";
                };
                p.Children.Add(b);
            }

        }

        public void setLoaded(bool b)
        {
            loaded = b;
        }

        /// <summary>
        /// Multi-field filter pass; it does nothing when the list view has no items source.
        /// </summary>
        private void contextFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (listView2.ItemsSource == null) return;

            List<ProcInfo> listFormsTemp1 = listForms;

            TextBox tb = sender as TextBox;
            Panel p = tb.Tag as Panel;
            CollectionView cv = (CollectionView)CollectionViewSource.GetDefaultView(listView2.ItemsSource);

            listFilterValues = new List<string>();
            // Only TextBox children are read, so labels and buttons are skipped and values keep
            // the order of the headers; filterize receives them by that position.
            foreach (UIElement u in p.Children)
            {
                if (u is TextBox) listFilterValues.Add((u as TextBox).Text.ToLower());
            }
            if (engineLib.IsDevMode && loaded)
            {
                string fileName = FILTER_FILE;
                // Values are joined with "☺" as the separator.
                File.WriteAllText(fileName, string.Join("☺", listFilterValues), Encoding.UTF8);
            }            

            // Items are cast to FormInfo; the predicate reads listFilterValues when it runs, so it
            // always sees the latest values.
            cv.Filter = (obj) =>
            {
                FormInfo pi = obj as FormInfo;

                bool b = pi.ProcInfo.filterize(listFilterValues.ToArray());
                return b;
            };
            cv.Refresh();
            if (showCount != null) showCount(listView2.Items.Count.ToString());

            // The joined text is blank only when every box is blank; then the other-period scan is
            // skipped and the link stays hidden.
            string s = string.Join("", listFilterValues);
            panelOtherPeriods.Visibility = Visibility.Hidden;
            if (!string.IsNullOrWhiteSpace(s) && listForms != null)
            {
                var query = listForms.Where(aa => aa.IsActive());
                var list2 = query.ToList();

                var arr = listFilterValues.ToArray();

                var query2 = list2.Where(proc2 => proc2.filterize(arr));
                var list3 = query2.ToList();

                PeriodInfo currPer = getSelectedPeriodInfo();

                listPerInfo = new List<PeriodInfo>();
                foreach (ProcInfo pi in list3)
                {
                    // A nearest period in a calendar year later than today's skips the whole form,
                    // its actual period included.
                    PeriodInfo n = pi.getNearestPer(); if (n != null && n.Year > DateTime.Now.Year)
                    {
                        continue;
                    }

                    PeriodInfo actual = pi.getPeriodActual();

                    if (n != null)
                    {
                        // Candidates are compared with the current period by their ToString text,
                        // while duplicates already in the list are found with Contains.
                        if (!listPerInfo.Contains(n) && currPer.ToString() != n.ToString())
                        {
                            listPerInfo.Add(n);
                        }
                    }
                    // The actual period is added only when it has a Period value, is not the
                    // nearest one just handled and does not match the current period's text.
                    if(!listPerInfo.Contains(actual) && actual != n && currPer.ToString() != actual.ToString() && actual.Period != null) {
                        listPerInfo.Add(actual);
                    }
                    if (listPerInfo.Count > 0 && listPerInfo[listPerInfo.Count - 1].Period == null)
                    {
                    }
                }

                if (listPerInfo.Count > 0)
                {
                    panelOtherPeriods.Visibility = Visibility.Visible;

                    run1.Text = "Найдено других периодов: " + listPerInfo.Count;
                }

            }
        }

        /// <summary>
        /// Reapplies the current search. Single-field mode passes null sender and args, which
        /// TextBox_TextChanged does not read; multi-field mode runs the handler once per box, and
        /// each pass reads all boxes.
        /// </summary>
        public void run()
        {
            if (filterMode == Modes.new_one_fielded)
            {
                TextBox_TextChanged(null, null);
            }
            else
            {
                foreach (UIElement child in panel1.Children) if (child is TextBox)
                    {
                        contextFilter_TextChanged(child as TextBox, null);
                    }
            }
        }

        private class PerVerboser
        {
            public string Name { get; set; }
            public PerCat PerCat { get; set; }
        }

        private void link1_Click(object sender, RoutedEventArgs e)
        {
            if (listPerInfo != null)
            {
                // Sorted in place with the newest year first; the order stays in listPerInfo.
                listPerInfo.Sort((p1, p2) =>
                {
                    return p2.Year.CompareTo(p1.Year);
                });

                WinSelectHiddenPeriod win1 = new WinSelectHiddenPeriod(listPerInfo);
                WpfFormsLib.engineLib.setIconAndBackground(win1);
                win1.Title = "Выберите период для перехода";
                win1.Owner = System.Windows.Application.Current.MainWindow;
                // Only an explicit true result switches period; closing or cancelling the dialog
                // changes nothing.
                bool? b = win1.ShowDialog();
                if (b == true)
                {
                    PeriodInfo pi = win1.getSelectedPerInfo();

                    changePerCat.Invoke(pi);
                }
            }
        }

        /// <summary>
        /// Restores the single search box; setting the text raises TextChanged as typing does.
        /// </summary>
        public void setSavedValue(string s)
        {
            tbSearchSingle.Text = s;
        }

        public void setFirstVal(string p)
        {
            setFirstVal1(p, 0);

        }

        public void setSecondVal(string p)
        {
            setFirstVal1(p, 1);
        }

        /// <summary>
        /// Sets the num-th text box in panel1, counting text boxes only; for example num 1 passes
        /// over the first label, box and clear button and sets the second box. If there are fewer
        /// boxes, nothing changes.
        /// </summary>
        private void setFirstVal1(string p, int num)
        {
            int curr = 0;
            foreach (UIElement child in panel1.Children) if (child is TextBox)
                {
                    if (curr == num)
                    {
                        (child as TextBox).Text = p;
                        break;
                    }
                    curr++;
                }
        }

        /// <summary>
        /// Single-field other-period scan. It hides the link first, so a blank search or a missing
        /// form list leaves it hidden. Otherwise it collects the active forms matching the trimmed,
        /// lowercased text and gathers their nearest and actual periods by the same rules as the
        /// multi-field pass.
        /// </summary>
        private void filterHidden()
        {
            panelOtherPeriods.Visibility = Visibility.Hidden;

            if (string.IsNullOrWhiteSpace(tbSearchSingle.Text)) return;
            if (listForms == null) return;
            var query = listForms.Where(aa => aa.IsActive());
            var list2 = query.ToList();

            string search = tbSearchSingle.Text.Trim().ToLower();

            List<ProcInfo> listHidden = new List<ProcInfo>();

            foreach (ProcInfo procInfo in list2)
            {
                bool b = procInfo.filterizeSingle(search);
                if (b)
                {
                    listHidden.Add(procInfo);
                }
            }

            PeriodInfo currPer = getSelectedPeriodInfo();

            listPerInfo = new List<PeriodInfo>();

            foreach (ProcInfo procInfo in listHidden)
            {
                PeriodInfo nearestPer = procInfo.getNearestPer();
                PeriodInfo actualPer = procInfo.getPeriodActual();

                // A nearest period in a later year than today's skips the whole form, its actual
                // period included.
                if (nearestPer != null && nearestPer.Year > DateTime.Now.Year)
                {
                    continue;
                }

                if (nearestPer != null)
                {
                    string s1 = nearestPer.ToString();
                    string s2 = currPer.ToString();
                    if (!listPerInfo.Contains(nearestPer) && currPer.ToString() != nearestPer.ToString())
                    {
                        listPerInfo.Add(nearestPer);
                    }
                }

                if (!listPerInfo.Contains(actualPer) && actualPer != nearestPer && currPer.ToString() != actualPer.ToString() && actualPer.Period != null)
                {
                    listPerInfo.Add(actualPer);
                }
            }


            if (listPerInfo.Count > 0)
            {
                panelOtherPeriods.Visibility = Visibility.Visible;

                run1.Text = "Найдено других периодов: " + listPerInfo.Count;
            }
        }

        /// <summary>
        /// Predicate for the list view; it reads tbSearchSingle at call time, so a Refresh alone
        /// applies new text without replacing the filter.
        /// </summary>
        private bool filter1(object obj)
        {
            FormInfo pi = obj as FormInfo;

            bool b = pi.ProcInfo.filterizeSingle(tbSearchSingle.Text.Trim().ToLower());
            return b;
        }

        /// <summary>
        /// Single-field filter pass. The view is null when the list view has no items source. The
        /// predicate is attached only when the view has no filter yet; the other-period scan runs
        /// before Refresh, and the visible count is reported after it.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            CollectionView cv = (CollectionView)CollectionViewSource.GetDefaultView(listView2.ItemsSource);
            if (cv == null) return;
            if (cv.Filter == null) cv.Filter = new Predicate<object>(filter1);

            filterHidden();

            cv.Refresh();
            if (showCount != null) showCount(listView2.Items.Count.ToString());


            if (engineLib.IsDevMode && loaded)
            {
                string fileName = FILTER_FILE;
                // The saved text is the trimmed, lowercased search.
                File.WriteAllText(fileName, tbSearchSingle.Text.Trim().ToLower(), Encoding.UTF8);
            }
        }

    }

}
