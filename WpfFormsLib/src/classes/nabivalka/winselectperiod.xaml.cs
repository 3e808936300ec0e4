/*
 * Dialog for choosing a reporting period for one abonent across a set of related forms. The
 * constructor loads the periods already saved in history for these forms, then lists the years
 * from piCurr's year up to the earlier of the current year and formEnd's year. Choosing a year
 * fills listBox1 with each form's periods that pass its filters, are not excluded, are not before
 * piCurr and lie within the form's range. Saved periods appear in red and block OK, and any other
 * chosen period becomes the result of getPeriod.
 */
using CommonWpfLib.utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MelveLin;
using WpfFormsLib.classes.nabivalka.abn;

namespace WpfFormsLib.classes.nabivalka
{
    /// <summary>
    /// Interaction logic for WinSelectPeriod.xaml
    /// </summary>
    public partial class WinSelectPeriod : Window
    {
        Abonent abn;
        PeriodInfo piSelected = null;
        PeriodInfo piCurr;
        Brush brWarn = Brushes.Red;
        FrameworkElement tria;
        List<string> listSavedPeriods;
        PeriodInfo formStart;
        PeriodInfo formEnd;
        List<WpfFormsLib.classes.procInfos.ProcInfo> simProc;

        public WinSelectPeriod(Abonent abn1, List<WpfFormsLib.classes.procInfos.ProcInfo> simProc1, PeriodInfo piCurr1, PeriodInfo formStart1, PeriodInfo formEnd1, CommonLib.SQL.DinamicSQLGeneric sql)
        {
            InitializeComponent();
            this.abn = abn1;
            engineLib.setIconAndBackground(this);

            this.piCurr = piCurr1;
            panelOK.OkButtonEnable = false;

            tria = engineLib.getWarnTriangle();
            tria.Width = 15;
            tria.Height = 15;

            tbRedPeriod.Text = "";
            formStart = formStart1;
            formEnd = formEnd1;
            simProc = simProc1;

            readAllSavedPeriods(sql);

            // Example: with piCurr in 2021, formEnd in 2030 and a current year of 2024, the list
            // shows 2021 through 2024. If formEnd is 2022, the list stops at 2022. If piCurr's
            // year is later than endYear, no years are listed.
            int endYear = DateTime.Now.Year > formEnd.Year ? formEnd.Year : DateTime.Now.Year;
            for (int y = piCurr1.Year; y < (endYear + 1); y += 1)
            {
                listBoxYears.Items.Add(y.ToString());
            }
        }

        private void readAllSavedPeriods(CommonLib.SQL.DinamicSQLGeneric sql)
        {
            // Joins the form ids into a comma-separated list for the IN clause, so ids 3 and 7
            // give "3,7".
            string[] s1 = simProc.Select(sp => sp.FormInfo.Id.ToString()).ToArray();
            string s = String.Join(",", s1);
            string q = string.Format("select fh_period from [history] where fh_form_id in ({0}) and fh_date_delete is null and FH_ABN_ID={1}", s, abn.Id);
            List<Dictionary<string, object>> l = sql.ExecuteQuery(q);
            // The period column is read under the key FH_PERIOD, and a value that is not a string
            // becomes null in the list.
            listSavedPeriods = l.Select(e => e["fh_period".ToUpper()] as string).ToList();
        }

        public PeriodInfo getPeriod()
        {
            return piSelected;
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            if (piSelected == null)
            {
                engineLib.tell("Не выбран период!");
            }
            else
                this.DialogResult = true;
        }

        private int? getYear()
        {
            if (listBoxYears.SelectedItems.Count == 0)
                return null;
            // Only the first selected year is used, and the items were added as strings, so the
            // parse matches them.
            int year = int.Parse(listBoxYears.SelectedItems[0] as string);
            return year;
        }

        private void listBoxYears_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int? year1 = getYear();
            if (year1 == null)
                return;
            int year = (int)year1;
            // Changing the year discards the previous choice and disables OK until a period in the
            // new year is chosen.
            listBox1.Items.Clear();
            piSelected = null;
            panelOK.OkButtonEnable = false;
            //По каждой форме
            foreach (WpfFormsLib.classes.procInfos.ProcInfo pp in simProc)
            {
                //узнаем ее доступные периоды
                List<WpfFormsLib.classes.PeriodItem> availPer = pp.getAvailablePeriods();

                foreach (PeriodItem pi_ in availPer)
                {
                    // Each available period is paired with the chosen year, and its full form is
                    // checked against the filters and the saved periods.
                    PeriodInfo pi = new PeriodInfo(pi_, year);
                    string per1 = pi.getFull();
                    //{ еcли условие, чтобы выводились только формы с учетом фильтра
                    if (pp.IsHasPeriodFilters)
                    {
                        if (!pp.containsFilter(per1))
                        {
                            continue;
                        }
                    }

                    //Текущий период
                    bool b8 = pp.isCurrentPeriodMustBeExclude(pi);
                    if (b8)
                        continue;

                    //не раньше текущего периода абонента
                    if (pi < piCurr) continue;


                    string per = pi.getFull();
                    Brush brushForeGround = Brushes.Black;
                    bool inserted = false;
                    //{ если такой период есть в общем списке - его выводим инакче
                    if (listSavedPeriods.Contains(per))
                    {
                        inserted = true;
                        brushForeGround = brWarn;
                    }
                    //{если период входит в допустимые формы
                    if (pi >= pp.PeriodStart && pi <= pp.PeriodEnd)
                    {
                        // A saved period is still listed, but in brWarn, and its PeriodItem goes
                        // in Tag so the selection handler can rebuild a PeriodInfo. A period
                        // offered by several forms is added once for each form.
                        ListBoxItem lbi = new ListBoxItem();
                        if (inserted)
                            lbi.Foreground = brushForeGround;
                        lbi.Tag = pi_;
                        lbi.Content = pi_.Verbosed;
                        listBox1.Items.Add(lbi);
                    }
                }
            }
        }

        private void period_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listBox1.SelectedItems.Count == 0)
                return;

            ListBoxItem lbi = listBox1.SelectedItems[0] as ListBoxItem;
            piSelected = null;
            // The red foreground is the only marker of an already saved period, so it is compared
            // by reference with brWarn.
            if (lbi.Foreground == brWarn)
            {
                tbRedPeriod.Text = "За этот период уже есть расчет!";
                // tria is a single element and can have only one parent, so it is detached from
                // its current Border before it is placed in border1.
                if (tria.Parent != null)
                {
                    Border bo = tria.Parent as Border;
                    bo.Child = null;
                }

                border1.Child = tria;
                panelOK.OkButtonEnable = false;
            }
            else
            {
                tbRedPeriod.Text = "";
                border1.Child = null;
                int? year = this.getYear();
                // The cast expects a year to still be selected, which holds because listBox1 is
                // filled only from the year handler.
                piSelected = new PeriodInfo(lbi.Tag as PeriodItem, (int)year);
                panelOK.OkButtonEnable = true;
            }            
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            CommonHelper.showXaml(grid1);
        }
    }
}
