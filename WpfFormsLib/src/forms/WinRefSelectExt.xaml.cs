/*
 * A modal dialog that lists rows supplied by a reference plugin, filters them by search text and
 * shows them MAX (100) rows per page, so the user can pick one. init pulls the row list and an
 * optional parallel object list from the plugin; reload then fills the list view with the current
 * page of listFiltered. Each search-text change rebuilds the filtered lists in getFiltered before
 * reload redraws. Selecting a row stores its string array and its Tag1 object and enables OK; OK
 * or a double-click sets DialogResult, after which callers read getSubItems or getCurObject.
 * showReference wraps the whole sequence for a named reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using WpfFormsLib.classes;
using System.Windows.Controls.Primitives;
using CommonWpfLib.utils;
using WpfFormsLib.classes.refplugins;
using CommonWpfLib.components;

namespace WpfFormsLib.forms
{
    /// <summary>
    /// Логика взаимодействия для WinRefSelectExt.xaml
    /// </summary>
    public partial class WinRefSelectExt : Window
    {              
        /// <summary>
        /// отладочная информация, выводимая в форме
        /// </summary>
        private string debugInfo;

        /// <summary>
        /// процедура по формированию формы
        /// </summary>
        private FormProcGeneric proc;

        /// <summary>
        /// список, наполняемый строками из БД
        /// </summary>        
        private List<string[]> listTotal;

        /// <summary>
        /// список filtered
        /// результат применения фильтра (фильтр по строковому полю)
        /// </summary>
        private List<string[]> listFiltered;

        /// <summary>
        /// offset для меню в списковой веритикали.
        /// в остальных случая - это просто счетчик в listFiltered.
        /// </summary>
        private int currPage = 0;

        /// <summary>
        /// возвращаемый в форму объект
        /// </summary>
        private object curObject = null;

        /// <summary>
        /// List view showing only the current page; it is created in init and placed into sc1 after
        /// the first reload.
        /// </summary>
        private ListVewWpf lv;

        /// <summary>
        /// Page size, used for paging arithmetic and for the Next/Previous button captions.
        /// </summary>
        private int MAX = 100;

        /// <summary>
        /// Плагин, расширяющий функционал окна
        /// </summary>
        RefPluginGeneric plu;
        
        /// <summary>
        /// нетипизированный объект, который может наполняться данными
        /// при выборе
        /// то есть объект кладем при формировании,
        /// а когда пользователь делает выбор - можно его заполнить данными из экземпляра
        /// после выбора достать объект
        /// </summary>
        private List<object> listTotalExt = null;

        /// <summary>
        /// filtered
        /// </summary>
        private List<object> listTotalExtFiltered = null;
       
        /// <summary>
        /// Title and width come from the plugin only when the title is non-blank and the width is
        /// positive; otherwise the XAML values stay.
        /// </summary>
        public WinRefSelectExt(RefPluginGeneric plu1, FormProcGeneric proc1, string debugInfo = null)
        {
            InitializeComponent();
            
            String t = plu1.getTitleForWindow();
            if (!String.IsNullOrWhiteSpace(t)) this.Title = t;

            Double w = plu1.getWidthForRefWindow();
            if (w > 0) this.Width = w;

            init(plu1, proc1, debugInfo);
        }

        /// <summary>
        /// Order matters: plu must be set before the lists are fetched, and lv must exist before
        /// reload. The selection handlers are attached only after the first reload.
        /// </summary>
        public void init(RefPluginGeneric plu1, FormProcGeneric proc1, string debugInfo1)
        {
            this.plu = plu1;

            Action<WinRefSelectExt, FormProcGeneric, string> act = plu1.getActionForAdd();
            btnAdd.IsEnabled = act != null;

            this.proc = proc1;            

            // In dev mode the plugin type name is appended, so the debug text is non-blank even
            // when debugInfo1 was null.
            if (engineLib.IsDevMode)
                debugInfo1 += " plugin: " + plu1.GetType().Name;

            this.debugInfo = debugInfo1;

            // All three optional panels start hidden and are shown only when they get text.
            boDescr.Visibility = Visibility.Collapsed;
            tbDebug.Visibility = Visibility.Collapsed;
            boEmptyReason.Visibility = Visibility.Collapsed;
            
            if (engineLib.IsDevMode && !String.IsNullOrWhiteSpace(debugInfo1))
            {
                this.tbDebug.Visibility = Visibility.Visible;
                this.tbDebug.Text = debugInfo1;
            }

            String s = plu1.getDescr();
            if (!String.IsNullOrWhiteSpace(s))
            {
                this.tbDescr.Text = s;
                boDescr.Visibility = Visibility.Visible;
            }
         
            engineLib.setIconAndBackground(this);

            this.btnNext.Content = "Следующие " + MAX;
            this.btnPrev.Content = "Предыдущие " + MAX;

            // список
            this.listTotal = plu.getList(proc1);
            
            this.listTotalExt = plu.getListExt(proc1);
            
            // The empty-reference explanation appears only for a RefPluginStandard with a RefName,
            // and only when proc returns non-null text.
            if (listTotal.Count == 0)
            {                
                RefPluginStandard pl = plu as RefPluginStandard;
                if (pl != null && pl.RefName != null)
                {
                    String ss = proc1.getExplanation(pl.RefName);
                    if (ss != null)
                    {
                        boEmptyReason.Visibility = Visibility.Visible;
                        tbEmptyReason.Text = "Справочник пуст. " + ss;
                    }
                }
            }

            int[] wides = this.plu.getWides();

            lv = new ListVewWpf(this.plu.getHeaders(), wides);

            // в этот момент отфильтрованный список соответствует задумке полного реестра.
            this.listFiltered = this.listTotal;
            this.listTotalExtFiltered = this.listTotalExt;

            // The plugin may supply an extra element; a null return leaves borderExtra unchanged.
            UIElement el = plu.getExtraElement(this, debugInfo, proc1);
            if (el != null)
            {
                this.borderExtra.Child = el;
            }
            // Runs before the handlers are subscribed, which is why reload calls
            // lv_SelectionChanged directly for a single row.
            reload();
            lv.SelectionChanged += new SelectionChangedEventHandler(lv_SelectionChanged);
            lv.MouseDoubleClick += new MouseButtonEventHandler(lv_MouseDoubleClick);

            sc1.Child = lv;

            this.tbSearch.Focus();
        }

        /// <summary>
        /// Returns the selected row's cells, or null when the reference is not found (after a
        /// message), the dialog is cancelled, or any exception is thrown; finally closes the window
        /// in every case.
        /// </summary>
        public static string[] showReference(string RefName, UIElement u)
        {
            XmlDocumentRef ref1 = XmlDocumentRef.getRefFromEngineLib(RefName);
            if (ref1 == null)
            {
                engineLib.tell("Не найден справочник " + RefName, u);
                return null;
            }


            WinRefSelectExt win = null;

            try
            {
                win = ref1.getWindowRefSelect();
                win.Owner = CommonHelper.getParentalWindow(u);

                bool? r1 = win.ShowDialog();
                if (r1 == true)
                {
                    String[] sarr = win.getSubItems();
                    return sarr;
                }
                else
                    return null;                
            }
            catch (Exception ex2)
            {
                return null;
            }
            finally
            {
                if (win != null) win.Close();
            }
        }

        public static void showStandard(String[] sarr1)
        {
        }

        /// <summary>
        /// процедура по отработке поиска:
        /// создает список filtered
        /// </summary>
        private void getFiltered()
        {
            // A blank search restores the full lists by reference. currPage is not reset in this
            // branch, so the page kept from before is shown.
            if (String.IsNullOrWhiteSpace(this.tbSearch.Text))
            {
                this.listFiltered = this.listTotal;
                this.listTotalExtFiltered = this.listTotalExt;
            }
            else
            {
                // Case-insensitive substring match against all cells joined with spaces. For
                // example, row {"01","Москва"} becomes "01 москва", so the search "1 м" matches
                // across the cell boundary.
                String c1 = this.tbSearch.Text.ToLower();

                this.currPage = 0;
                this.listFiltered = new List<string[]>();

                this.listTotalExtFiltered = new List<object>();

                for (int i = 0; i < this.listTotal.Count; i++)
                {
                    String[] srr = this.listTotal[i];
                    String sumStr = String.Join(" ", srr).ToLower();
                    
                    if (sumStr.Contains(c1))
                    {
                        this.listFiltered.Add(this.listTotal[i]);

                        // Uses the same index i, so the two filtered lists stay aligned by
                        // position; with no ext list, listTotalExtFiltered stays empty.
                        if (this.listTotalExt != null)
                            this.listTotalExtFiltered.Add(this.listTotalExt[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Ceiling division with a floor of 1: 250 rows gives (250+99)/100 = 3 pages, and 0 rows
        /// gives 0, raised to 1.
        /// </summary>
        private int getMaxPage1()
        {
            return Math.Max(1, (this.listFiltered.Count + this.MAX - 1) / this.MAX);
        }

        /// <summary>
        /// наполняет список
        /// </summary>
        private void reload() 
        {
            lv.Items.Clear();

            // The page covers [start, end): currPage 1 shows rows 100..199, and the loop stops
            // early at the end of listFiltered.
            int start = this.currPage * this.MAX;
    
            int end = start + this.MAX; 

            for (int i = start; i < end; i++)
            {
                if (i == this.listFiltered.Count)
                {
                    break;
                }
           
                // The plugin sees each row before it is added; a true result marks the item
                // through Tag.
                bool result = this.plu.processTextItemsBeforeAdd(this.listFiltered[i]);

                ListViewItem1 lvi = lv.addListViewItem(this.listFiltered[i]);

                if (result)
                {
                    lvi.Tag = "kbk"; // синий шрифт
                }

                // Tag1 gets the object at the same filtered index, but only when the filtered
                // object list is non-empty.
                if (listTotalExtFiltered != null && listTotalExtFiltered.Count > 0)
                    lvi.Tag1 = listTotalExtFiltered[i];
            }


            int max_page = this.getMaxPage1();

            // The navigation buttons are enabled only when there is more than one page.
            this.panelBtns.IsEnabled = max_page > 1;
        
            this.tbPage.Text = String.Format("страница {0} из {1}", this.currPage + 1, max_page);
            
            // общее количество faltered
            this.tbTotal.Text = this.listFiltered.Count.ToString();

            // число элементов на странице
            this.tbPerPage.Text = lv.Items.Count.ToString();

            // A lone visible row is auto-selected. The handler is called directly so the selection
            // is stored even during the first reload, before the handler is subscribed.
            if (lv.Items.Count == 1)
            {
                lv.SelectedIndex = 0;
                lv_SelectionChanged(null, null);
            }
        }

        private void lv_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click accepts only after some row has been selected.
            if(this.currSarr != null)
                this.PanelOkCancel_OnOkClick(null);
        }

        /// <summary>
        /// Cells of the selected row; null until the first selection, and returned by getSubItems.
        /// </summary>
        private string[] currSarr = null;
        
        /// <summary>
        /// самый главный метод
        /// </summary>
        private void lv_SelectionChanged(object sender, SelectionChangedEventArgs e) 
        {
            // A cleared selection keeps the previous currSarr and curObject.
            if (lv.SelectedItems.Count == 0) return;

            ListViewItem1 lvi = lv.SelectedItems[0] as ListViewItem1;

            // используется с функцией "ввести другой"
            this.plu.processSelectedListViewItem(lvi);
            
            // The as-cast yields null if the item content is not a string array.
            currSarr = lvi.Content as String[];

            this.curObject = lvi.Tag1;

            this.panel1.OkButtonEnable = true;
        }

        /// <summary>
        /// возвращает текущий список, забивает его в лист string
        /// (пока только +0)
        /// </summary>
        public List<string> getFirstValues()
        {
            List<String> lst123 = new List<String>();
            // Walks only the items on the current page, not the whole filtered list, and takes the
            // first cell of each.
            foreach (ListViewItem row in lv.Items)
            {
                String[] srr = row.Content as String[];                
                lst123.Add(srr[0]);
            }
            return lst123;
        }      

        /// <summary>
        /// объект, который был выбран
        /// </summary>        
        public object getCurObject() 
        {
            return this.curObject;
        }

        public String[] getSubItems()
        {
            return currSarr;
        }
        
        /// <summary>
        /// Setting DialogResult to true closes the modal window and makes ShowDialog return true.
        /// </summary>
        private void PanelOkCancel_OnOkClick(Object obj) 
        {
            DialogResult = true;
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // Clamped to the last page, so Next on the last page just redraws it.
            this.currPage += 1;

            int max_page = getMaxPage1();
            if (this.currPage > max_page - 1)
                this.currPage = max_page - 1;

            reload();
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
            // Clamped at the first page.
            this.currPage -= 1;
            if (this.currPage < 0) this.currPage = 0;

            reload();
        }

        /// <summary>
        /// Every text change refilters and redraws from scratch.
        /// </summary>
        private void tbSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            getFiltered();
            reload();
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            this.currPage = 0;
            reload();
        }

        private void btnEnd_Click(object sender, RoutedEventArgs e)
        {
            // The last page index is the page count minus one; it is 0 when the filtered list is
            // empty.
            this.currPage = getMaxPage1() - 1;
            reload();
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // The plugin action receives this window, the procedure and the debug text; a plugin
            // without one gets a message instead.
            Action<WinRefSelectExt, FormProcGeneric, string> act = this.plu.getActionForAdd();

            if (act == null)
                engineLib.tell("для этого справочника нет добавления");
            else
                act.Invoke(this, this.proc, this.debugInfo);
        }

        /// <summary>
        /// для техн.процесса убрать. т.к. редактирование может производиться только в конфигураторе
        /// </summary>
        public void hideButtonEditElement()
        {
            // Hides the panel holding the edit-element button; nothing in this class shows it
            // again.
            this.panelEditElementButton.Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
