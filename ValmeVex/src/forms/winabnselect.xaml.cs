/*
 * Dialog that lists abonents and either returns the one picked (select mode) or lets the user add,
 * edit, delete, restore and activate them (manage mode). Every change goes through reload. It asks
 * the supplied callback for a fresh combo box, binds its items to the list, re-selects the earlier
 * row by Id, updates the count and shows either the toolbar or the OK panel. Selecting a row
 * stores it in ab, which getAbonent returns once DialogResult is true. Typing in the filter box
 * narrows the default view of the bound items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WpfFormsLib;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka.abn;
using CommonLib.SQL;
using System.Windows.Media.Animation;
using CommonWpfLib.utils.check;
using CommonWpfLib.utils;
using System.Xml.Serialization;
using WpfFormsLib.classes.nabivalka.dirs;
using WpfFormsLib.forms;
using System.Windows.Threading;

namespace ValmeVex.forms
{
    /// <summary>
    /// Interaction logic for winAbnSelect.xaml
    /// </summary>
    public partial class WinAbnSelect : Window
    {

        /// <summary>
        /// Receives the show-deleted flag and returns a combo box whose Items become the list
        /// source on each reload.
        /// </summary>
        Func<bool, ComboBox> getFreshCombo=null;
        /// <summary>
        /// Returns true when an abonent was created, and only then is the list reloaded.
        /// </summary>
        Func<bool> createAbonent;
        DinamicSQLGeneric sql;
        /// <summary>
        /// When true, the toolbar is shown and the OK panel hidden. When false, it is the other way
        /// round.
        /// </summary>
        bool manage;
        /// <summary>
        /// Stays null with the four-argument constructor. It is called only from activate_Click.
        /// </summary>
        Action<Abonent> activateAbn=null;
        Abonent ab=null;

        public WinAbnSelect():base()
        {
            InitializeComponent();
            engineLib.setIconAndBackground(this);
            this.Width = 640;
            this.Height = 480;
            setPic(btnDelete, "agt_stop.png");
            setPic(btnAdd, "add_user.png");
            setPic(btnActive, "1rightarrow.png");
            setPic(btnEdit, "edit.png");
            setPic(btnRestore, "undo.png");
            setPic(cbShowDeleted, "filter.png");
            // The row buttons start disabled and are enabled only by a selection in
            // l_SelectionChanged.
            setEnab(false);
        }

        void setEnab(bool b)
        {
            PanelNabivalka.setEnableToButtons(b, btnActive, btnDelete, btnEdit,btnRestore);
        }

        /// <summary>
        /// getFreshCombo is assigned before reload runs, because reload calls it straight away.
        /// </summary>
        public WinAbnSelect(Func<bool, ComboBox> getFreshCombo1, Func<bool> createAbonent1, DinamicSQLGeneric sql1, bool manage1):this()
        {            
            createAbonent = createAbonent1;
            sql = sql1;
            manage = manage1;
            getFreshCombo = getFreshCombo1;
            reload();
        }

        void setPic(ButtonBase b, string s)
        {
            Type t = typeof(FormProcGeneric);
            PanelNabivalka.setPic1(b, s, t, false, 32, double.MaxValue);
        }

        /// <summary>
        /// The chained constructor has already run reload by now. That is fine, because reload does
        /// not use activateAbn.
        /// </summary>
        public WinAbnSelect(Func<bool, ComboBox> getFreshCombo1, Func<bool> createAbonent1, DinamicSQLGeneric sql1, bool manage1, Action<Abonent> activateAbn1):this(getFreshCombo1, createAbonent1, sql1, manage1)
        {
            activateAbn = activateAbn1;           
        }

        private void l_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A double-click acts as OK in select mode and as Activate in manage mode.
            if (!manage) PanelOkCancel_OnOkClick(null); else
                activate_Click(null,null);
        }

        private void l_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView l = sender as ListView;
            // All row buttons are disabled first, so an empty selection leaves them off. panelOk
            // is not disabled here, though.
            setEnab(false);
            if (l.SelectedItems.Count==0) return;
            ab = l.SelectedItems[0] as Abonent;
            panelOk.OkButtonEnable = true;
            // For a live row, Activate, Delete and Edit are on and Restore is off. For a deleted
            // row (DateDeleted set), only Restore is on.
            setEnab(!ab.DateDeleted.HasValue);
            PanelNabivalka.setEnableToButtons(ab.DateDeleted.HasValue, btnRestore);
        }

        Abonent getCurrAbn(out int ind)
        {
            // SelectedIndex is already -1 when nothing is selected, so ind is -1 together with a
            // null result.
            ind = -1;
            ind = listView1.SelectedIndex;
            return listView1.SelectedItem as Abonent;
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            if (ab==null)
            {
                engineLib.tell("Не выбран абонент!");
                return;
            }
            this.DialogResult = true;
        }

        public Abonent getAbonent()
        {
            return ab;
        }

        /// <summary>
        /// Runs act on the selected abonent and its index. With no selection it shows a message and
        /// act is skipped.
        /// </summary>
        void runCurrAbn(Action<Abonent,int> act)
        {
            int ind;
            Abonent abn=getCurrAbn(out ind);
            if (abn == null) {
                engineLib.tell("Не выбран абонент!");
                return;
            }
            act(abn,ind);
        }

        private void deleteAbn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Deletion only stamps abn_deleted with the server time, so the row can be brought
                // back by btnRestore_Click.
                runCurrAbn((a, i) =>
                {
                    if (!engineLib.ask("Удалить организацию?")) return;                    
                    sql.ExecuteQuery("update abonent set abn_deleted=getdate() where abn_id=" + a.Id.ToString());
                    reload();
                });

            }
            catch (Exception ex)
            {
                engineLib.runEx(ex);
            }
        }

        private void addAbn_Click(object sender, RoutedEventArgs e)
        {
            // Creation itself happens in the callback. The list reloads only when it reports
            // success.
            bool created = createAbonent();
            if (created) reload();
        }

        private void edit_Click(object sender, RoutedEventArgs e)
        {
            runCurrAbn((a, i) => {
                var abn2 = WinOrganiz.editAbn(a, sql, this);
                reload();
                // The reload re-selects the row by its Id. The old position is used only when no
                // row was re-selected, and then a different row may be selected.
                if (listView1.SelectedItem == null) listView1.SelectedIndex = i;
            });                                                 
        }

        private void activate_Click(object sender, RoutedEventArgs e)
        {
            runCurrAbn((a, i) => {
                // The dialog closes with DialogResult true right after the callback runs.
                activateAbn(a);
                this.DialogResult = true;
            });                  
        }




        /// <summary>
        /// The checkbox state is read inside reload, so a reload is enough to switch deleted rows
        /// in or out.
        /// </summary>
        private void cbShowDeleted_Click(object sender, RoutedEventArgs e)
        {
            reload();
        }

        private void cbShowDeleted_Checked(object sender, RoutedEventArgs e)
        {

        }


        private void btnRestore_Click(object sender, RoutedEventArgs e)
        {
            runCurrAbn((a, i) => {
                if (!engineLib.ask("Восстановить организацию?")) return;
                sql.ExecuteQuery("update abonent set abn_deleted=NULL where abn_id=" + a.Id.ToString());
                reload();
            });
        }


        private void reload()
        {
            // The Id is taken before the list is rebound, because a new ItemsSource drops the
            // selection. The value -1 means nothing to re-select, so a row whose Id is -1 is never
            // re-selected.
            var ua=listView1.SelectedItem as Abonent;
            int i = -1;
            if (ua!=null&&ua.Id.HasValue )
            {
                i = ua.Id.Value;
            }
            // An indeterminate checkbox (IsChecked null) counts as unchecked.
            var co= getFreshCombo(cbShowDeleted.IsChecked.GetValueOrDefault() && cbShowDeleted.IsChecked.HasValue);
            listView1.ItemsSource = co.Items;
            if (i != -1)
            {
                foreach (Abonent a in listView1.Items)
                {
                    if (a.Id.HasValue && a.Id.Value==i)
                    {
                        listView1.SelectedItem = a;
                        break;
                    }
                }
            }
            showCount();
            // Visibility is applied on every reload, and the first reload runs from the
            // constructor.
            if (!manage) toolbar1.Visibility = Visibility.Collapsed;
            if (manage) panelOk.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Matches only NaimOrg, without regard to case, by comparing upper-cased strings. Empty
        /// filter text accepts every item.
        /// </summary>
        private void usersCollection_Filter(object sender, FilterEventArgs e)
        {
            if (string.IsNullOrEmpty(txtFilter.Text))
            {
                e.Accepted = true;
            }
            else
            {
                Abonent c = e.Item as Abonent;
                string s=c.NaimOrg;
                if (s.ToUpper().Contains(txtFilter.Text.ToUpper()))
                {                    
                    e.Accepted = true;
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }

        /// <summary>
        /// Joins NaimOrg, Inn, Kpp, PfrRegNom, FssRegNom and Okpo with spaces and looks for the
        /// lower-cased filter text in the result. Because of the joining spaces, a match can span
        /// two fields: NaimOrg "Alfa" and Inn "123" give "alfa 123 …", which matches "a 1". Null
        /// fields join as empty text.
        /// </summary>
        private bool UserFilter(object obj)
        {
            // Whitespace-only filter text counts as no filter here, unlike usersCollection_Filter,
            // which accepts only empty text.
            if (string.IsNullOrWhiteSpace(txtFilter.Text))
            {
                return true;
            }
            else
            {
                Abonent a = obj as Abonent;
                string s = string.Join(" ", a.NaimOrg, a.Inn,a.Kpp,a.PfrRegNom, a.FssRegNom ,a.Okpo);
                s = s.ToLower();
                return s.Contains(txtFilter.Text.ToLower());
            }
        }

        private void showCount()
        {
            // Items.Count counts the rows left after the current filter, not the full source.
            tbCount.Text = "Показано: " + listView1.Items.Count.ToString();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The filter is set on the default view of whatever collection is bound now, then the
            // view is refreshed so the count below matches it.
            CollectionView view = (CollectionView)CollectionViewSource.GetDefaultView(listView1.ItemsSource);
            view.Filter = UserFilter;
            view.Refresh();                        
            showCount();
        }


    }
}
