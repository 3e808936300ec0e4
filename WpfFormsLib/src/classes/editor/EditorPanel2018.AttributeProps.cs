/*
 * Drives the attribute-properties side of the form editor panel. It loads editor settings and
 * restores the saved tree selection, and it builds one property panel per common attribute
 * property, with extra controls, descriptions or checks for some of them. It also moves values
 * from a selected fake attribute into those panels. The panels live in stackAutoProps, so
 * createPanelsForAttributeProps must run before setAtribValues, getPanelByProp or procAtribPanels
 * can find any. Edits set the modified flag through setMody, while Enter and boolean changes apply
 * through btnSetAtrib_Click; other handlers save tab indices, fill grid fields, highlight formula
 * operands and hand out free attribute ids.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Drawing.Printing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WpfFormsLib.forms;
using CommonWpfLib.forms;
using WpfFormsEditor.compo;
using WpfFormsLib.classes.fake;
using System.Reflection;
using WpfFormsEditor.classes;
using System.Windows;
using System.Windows.Documents;
using CommonWpfLib.utils;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Threading;
using Jint;
using System.Security.Policy;
using System.Windows.Interop;
using System.IO.Compression;
using WpfFormsLib;
using System.Windows.Markup;
using System.Linq.Expressions;

namespace WpfFormsLib.classes.editor
{
    public partial class EditorPanel2018 : UserControl, IEditorPanel
    {

        #region .: Вспомогательные :.

        /// <summary>
        /// Command handler that saves by calling btnSave_Click with a null sender and null event
        /// args, so the save path is reached without any of the command's own data.
        /// </summary>
        private void combin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            btnSave_Click(null, null);
        }

        #endregion

        #region .: Создание :.

        /// <summary>
        /// Builds the settings object from settEditPath and loads it; applySettings reads settEdit,
        /// so this must run first.
        /// </summary>
        private void loadSettings()
        {
            settEdit = new SetterEditor(this.settEditPath);
            settEdit.load();
        }

        /// <summary>
        /// Copies the loaded settings into the checkboxes, text boxes and the period combo index,
        /// then looks for the tree node whose holder guid equals the saved HierarPath. The stored
        /// scroll offset goes into offsetCustom only when such a node is found; otherwise the saved
        /// scroll value is ignored.
        /// </summary>
        private void applySettings()
        {
            cbAtOnce.IsChecked = settEdit.IsAtOnce;
            cbRunAtStart.IsChecked = settEdit.IsRunAtStart;
            tbTimerPeriod.Text = settEdit.timerPeriod;
            cbCalcAtStart.IsChecked = settEdit.IsCalcAtStart;
            cbNboView.IsChecked = settEdit.IsNboView;
            cbPeriodCat.SelectedIndex = settEdit.PerCatIndex;
            TreeViewItem ii = null;
            processNodes(tree1, (ho, ite) => {
                // processNodes visits every node, so the ii == null test keeps the first match and
                // ignores later nodes with the same guid.
                if (ii == null && ho.guid == settEdit.HierarPath) ii = ite;
            });
            if (ii != null)
            {
                ii.IsSelected = true;
                ii.IsExpanded = true;
                offsetCustom = settEdit.scroll;
            }
            cbLoadOnView.IsChecked = settEdit.IsLoadOnView;
            tbLoadOnView.Text = settEdit.FilenameViewLoad;
            setButtonOfRosstatConvert();

        }

        /// <summary>
        /// Resolves a slash-separated path of holder tags. For "a/b/c" it finds the first
        /// non-template child tagged "a", then recurses into it with "b/c", and so on until one
        /// part is left. It returns null for blank input or when any level has no matching
        /// non-template child, so a path that passes through a template node never resolves.
        /// </summary>
        private TreeViewItem getNodeByPath(ItemsControl contro, string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            string[] parts = s.Split('/');
            foreach (TreeViewItem t in contro.Items) {
                TabHolder th1 = t.Tag as TabHolder;
                // Each item's Tag is read as a TabHolder, and template holders are passed over.
                if (th1.isTemplate) continue;
                if (th1.tag == parts[0]) {
                    if (parts.Length == 1) {
                        return t; // eto end
                    } else {
                        // Drops the matched head segment, so "a/b/c" continues as "b/c" under the
                        // matched node.
                        List<string> ws = new List<string>(parts);
                        ws.RemoveAt(0);
                        return getNodeByPath(t, String.Join("/", ws));
                    }
                }
            }
            return null;
        }
        

        private Image getImageFromRes(string a)
        {
            return null;
        }

        /// <summary>
        /// Replaces the references document with a new one holding only an empty refs root,
        /// discarding any earlier references.
        /// </summary>
        private void resetDocRef() {
            docRefs = new System.Xml.XmlDocument();
            docRefs.LoadXml("<refs></refs>");
        }

        private void drawLastFiles()
        {
        }

        private void test()
        {
            System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
            xd.LoadXml("<page></page>");
            System.Xml.XmlNode p1 = xd.DocumentElement.SelectSingleNode(@"a[@b='x']");
        }

        private void baml() {
            byte[] s = File.ReadAllBytes(@"d:\svn\TaxServerRegion\Tools\expressShell\expressShell\obj\Debug\MainWindow.baml");
            MemoryStream ms = new MemoryStream(s);
            System.Windows.Baml2006.Baml2006Reader xx = new System.Windows.Baml2006.Baml2006Reader(ms);
            var stream = new System.Xaml.XamlObjectWriter(xx.SchemaContext);
            while (xx.Read())
            {
                stream.WriteNode(xx);
            }
            var  c = stream.Result;
        }

        /// <summary>
        /// Creates one PanelOneProp per property from AttribFakeGeneric.getCommonProps, in that
        /// order, and appends each to stackAutoProps. Every panel marks the editor modified on
        /// change and applies the attribute on Enter. Panels are then extended by property name
        /// with combos, buttons, descriptions or validation handlers.
        /// </summary>
        private void createPanelsForAttributeProps()
        {
            var pps = AttribFakeGeneric.getCommonProps();
            foreach (var jax in pps)
            {
                var pan = new PanelOneProp(jax);
                pan.OnChange += (pp, oo) => setMody(true);
                pan.OnEnterPress += () =>
                {
                    btnSetAtrib_Click(pan, null);
                };
                if (jax.Name == "Descr")
                {
                    var combo = new ComboBox();
                    combo.Width = 60;
                    fillComboForDescr(combo);
                    // Picking a keyword appends its text to the Descr value, then the selection is
                    // reset so the same keyword can be picked again. The reset fires
                    // SelectionChanged once more, and the null check ignores that call.
                    combo.SelectionChanged += (s, e) =>
                    {
                        if (combo.SelectedItem != null)
                        {
                            ComboBoxItem cbi = combo.SelectedItem as ComboBoxItem;
                            pan.addText((string)cbi.Content, true);
                            combo.SelectedItem = null;
                        }
                    };
                    pan.addElems(combo);
                }
                if (jax.Name == "Id") {
                    var t = pan.getElementAsTextBox();
                    // The Id text turns red while it equals an id already in listAllIds and black
                    // otherwise; only the color changes, and nothing is blocked.
                    t.TextChanged += (se, ev) => {
                        t.Foreground = Brushes.Black;
                        if (listAllIds.Contains(t.Text)) t.Foreground = Brushes.Red;
                    };
                }
                if (jax.Name == "Z")
                {
                    pan.ToolTip = "Для атрибутов имеет смысл, если они IsInnerWrap, чтобы у одного родителя упорядочивались";
                    FrameworkElement fe = getButtonsForZ(pan);
                    pan.addElems(fe);
                }
                if (jax.Name == "RefText")
                {
                    fillRefText(pan);
                }
                if (jax.Name == "restr") {
                    var combo = new ComboBox();
                    combo.Width = 60;
                    // Selecting a restriction name such as R1 writes "custom:R1" into the panel.
                    // The selection is then cleared, and the null check skips the event that
                    // clearing raises.
                    List<string> ll = TextBox1.getCustomsRestricts();
                    combo.ItemsSource = ll;
                    combo.SelectionChanged += (s, e) =>
                    {
                        if (combo.SelectedItem != null)
                        {
                            pan.applyText("custom:" + combo.SelectedItem?.ToString());
                            combo.SelectedItem = null;
                        }
                    };
                    pan.addElems(combo);
                    var btn = new Button() { Content = "...", Width = 20 };
                    btn.ToolTip = "Редактирование рестра из элементов";
                    btn.Click += btnCreateRestrict_Click;
                    pan.addElems(btn);
                    btn = new Button() { Content = "#", Width = 20 };
                    btn.ToolTip = "Выбор предопределенных рестриктов из раздела Java";
                    btn.Click += selectPredefinedRestr_Click; ;
                    pan.addElems(btn);
                }
                if (jax.Name == PROP_FORMULA)
                {
                    var btn = new Button() { Content = "..." };
                    btn.Click += editFormulaExt_Click;
                    // The panel is stored in the button's Tag so the shared click handler knows
                    // which panel's expression to edit.
                    btn.Tag = pan;
                    pan.addElems(btn);
                }
                if (jax.Name == "CanAC")
                {
                    pan.addDescription("Если подключен локальный справочник, то все равно можно будет отключать авторасчет (исключение можно поставить в isUsualAcBehavior() обработчика)");
                }
                if (jax.Name == "RefErrDescr") pan.addDescription("Текстовое описание поля, у которого нет меток рядом");
                if (jax.Name == "RefErrKod") pan.addDescription("Id метки, содержащей номер строки поля");
                if (jax.Name == "RefErrTxt") pan.addDescription("Id метки, содержащей текст описания поля");

                if (jax.Name == PROP_CHECK)
                {
                    var btn = new Button() { Content = "..."};
                    btn.Click += editCheck_Click;
                    btn.Tag = pan;
                    pan.addElems(btn);
                    pan.addDescription("Ругаемся, если выражение вернуло ложь");
                    // The check expression, like the conditional-required one below, also gets a
                    // java... button that turns its expression into a named macro.
                    var btn2 = getButtonForJavaMacro(pan);
                    pan.addElems(btn2);
                }
                if (jax.Name == PROP_CONDIREQ) { 
                    var btn = new Button() { Content = "..." };
                    btn.Click += CondiReq_Click;
                    btn.Tag = pan;
                    pan.addElems(btn);
                    btn = getButtonForJavaMacro(pan);
                    pan.addElems(btn);
                }

                if (jax.Name== "TagName")
                {
                    // clearHandler runs before the validating handler is attached. That handler
                    // disables btnSetAtrib and shows an error for a blank name or a name
                    // containing a space, re-enables it otherwise, and calls setMody itself.
                    pan.clearHandler();
                    pan.OnChange += (pan1, o) => {
                        pan1.setError(null);
                        btnSetAtrib.IsEnabled = true;
                        string s = o as string;
                        if (string.IsNullOrWhiteSpace(s))
                        {
                            btnSetAtrib.IsEnabled = false;
                            pan1.setError("имя атрибута не может быть пустым");
                        }
                        if (s.Contains(" "))
                        {
                            btnSetAtrib.IsEnabled = false;
                            pan1.setError("имя атрибута не может содержать пробелов");
                        }
                        setMody(true);
                    };
                }
                // Boolean properties apply as soon as they change, but only while btnSetAtrib is
                // enabled, so an invalid TagName also stops these automatic applies.
                if (jax.PropertyType== typeof(bool))
                {
                    pan.OnChange += (pan1, o) => {
                        if (btnSetAtrib.IsEnabled) btnSetAtrib_Click(pan1, null);
                    };
                }
                stackAutoProps.Children.Add(pan);
            }
        }

        /// <summary>
        /// Lists the names from listRestricts in a dialog. On OK with a non-blank selection, it
        /// writes "#" plus the name into the restr panel (R1 gives "#R1") and applies the attribute
        /// at once. Cancel or no selection changes nothing.
        /// </summary>
        private void selectPredefinedRestr_Click(object sender, RoutedEventArgs e) {
            WinCommonDialog d = new WinCommonDialog();
            d.Owner = this.getOwner();
            ListBox li = new ListBox();
            foreach (var t in listRestricts)
            {
                li.Items.Add(t.Name);
            }
            d.init(li);
            var b = d.ShowDialog();
            // The button returns true only on confirmation, and the selected item must also be a
            // non-blank string.
            if (b == true && li.SelectedItem != null&& !string.IsNullOrWhiteSpace(li.SelectedItem as string))
            {
                string name = li.SelectedItem as string;
                setTextToPAnelByName("restr", "#"+name);
                btnSetAtrib_Click(null, null);
            }
        }

        /// <summary>
        /// Builds the x100 checkbox and the minus and plus buttons for the Z property. Each button
        /// reads the panel text as an int, counting blank or non-numeric text as 0, adds or
        /// subtracts 1 (or 100 when x100 is checked), and writes the result back.
        /// </summary>
        private FrameworkElement getButtonsForZ(PanelOneProp pan)
        {
            var wrap = new WrapPanel();
            var width = 30.0;
            var btn2 = new Button() { Content = "+" };
            var btn1 = new Button() { Content = "-" };
            btn2.Width = btn1.Width = width;
            CheckBox cb100 = new CheckBox() { Content = "x100" };
            cb100.VerticalAlignment = VerticalAlignment.Center;
            cb100.Margin = new Thickness(0, 0, 3, 0);
            wrap.Children.Add(cb100);
            wrap.Children.Add(btn1);
            wrap.Children.Add(btn2);
            btn2.Click += (se, eve) =>
            {
                string s = pan.getText();
                int i = 0;
                if (string.IsNullOrWhiteSpace(s)) i = 0;else
                {
                    if (!int.TryParse(s, out i))
                    {
                        i = 0;
                    }
                }
                // With text "5" and x100 checked, plus gives "105"; with text "abc" and x100
                // unchecked, plus gives "1".
                i += (cb100.IsChecked==true? 100 : 1);
                pan.applyText(i.ToString());
            };
            btn1.Click += (se, eve) =>
            {
                string s = pan.getText();
                int i = 0;
                if (string.IsNullOrWhiteSpace(s)) i = 0; else
                {
                    if (!int.TryParse(s, out i))
                    {
                        i = 0;
                    }
                }
                // With text "5" and x100 checked, minus gives "-95", so negative values are
                // allowed.
                i -= (cb100.IsChecked==true? 100:1);
                pan.applyText(i.ToString());
            };
            return wrap;
        }

        /// <summary>
        /// Fills the Descr combo with keyword flags, each with a tooltip describing its effect. The
        /// handler in createPanelsForAttributeProps appends the chosen item's Content text to the
        /// Descr value.
        /// </summary>
        private void fillComboForDescr(ComboBox combo) {
            combo.Items.Add(new ComboBoxItem() { Content = "ZERO_FOR_CHECK", ToolTip = "в чекерах и кондиреках пустое значение превратится в 0" });
            combo.Items.Add(new ComboBoxItem() { Content = "REF_IN_CODE", ToolTip = "Если атриб АС и без CanAC но нужно чтобы его текст учитывался например для AutoActive" });
            combo.Items.Add(new ComboBoxItem() { Content = "REF_VALUE_INSTEAD_CODE", ToolTip = "В простом справочнике в поле попадет не код, а значение" });
            combo.Items.Add(new ComboBoxItem() { Content = "SET_ALSO_VALUE(", ToolTip = "В скобках ставим путь второго поля, куда после выбора из справочника попадет уже его значение" });
            combo.Items.Add(new ComboBoxItem() { Content = "ONLINE_WRAP_TEXTBLOCK", ToolTip = "Для текстблока если поставить то при выгрузке для онлайн однострочный текст свернется по размерам ячейки, а не одной строкой будет" });
            combo.Items.Add(new ComboBoxItem() { Content = "client-only", ToolTip = "для атрибов FileNameFake (в режиме тонкого), чтобы после выбора файла не было отправки его на сервер, а только с именем будет работать js-обработчик соответствующий" });
            combo.Items.Add(new ComboBoxItem() { Content = "REF_IN_CODE", ToolTip = "Если у атриба AC=true и CanAC=false то с таким значением в дескре значение будет учитываться заполнена ли панель" });
            combo.Items.Add(new ComboBoxItem() { Content = "FE_COLLAPSED", ToolTip = "Подходит для тайного текстбокса, у которого стоит Pass, но при этом Invisible не годится" });
            combo.Items.Add(new ComboBoxItem() { Content = "NEED_CLEAR_ON_BLOCK_DELETE", ToolTip = "Если при удалении блока поле не очищается, то вот это надо поставить" });
            combo.Items.Add(new ComboBoxItem() { Content = "ERROR_ON_ENUMERATE", ToolTip = "Если в поле ограничители только енумерейты, а ввели не из списка и оно выдает всего лишь предупреждение, а нужна ошибка" });
            combo.Items.Add(new ComboBoxItem() { Content = "MULTY_FOR_TEMPLATE", ToolTip = "Указывается для атрибута шаблона, тогда вставленный шаблон если он в шаблоне зеленый, будет множественным (вне зависимости от множественности в самом шаблоне)" });
            combo.Items.Add(new ComboBoxItem() { Content = "NULLABLE_EMPTY", ToolTip = "Для атрибутов которые IsInnerWrap когда они незаполненные должны выгружаться пустые с атрибом xsi:nil=true, как в ФСС 104, при этом не должен стоять флажок Required" });
            combo.Items.Add(new ComboBoxItem() { Content = "ALLOW_GROUPED_EXCLUDED_BLOCK", ToolTip = "Если в чекере или формуле присутствует путь к атрибуту, который живет на групповом радиоблоке и он отключен, то не будет ошибки что атрибут не найден" });
        }
        
        /// <summary>
        /// The panel is kept in the button's Tag, and convertCondiToJava_Click reads it back from
        /// there.
        /// </summary>
        private Button getButtonForJavaMacro(PanelOneProp pan) {
            var btn = new Button() { Content = "java..." };
            btn.ToolTip = "Превращает формулу в java-макрос и заменяет формулу на вызов макроса";
            btn.Click += convertCondiToJava_Click;
            btn.Tag = pan;
            return btn;
        }

        /// <summary>
        /// Moves the panel's expression into a new Java macro. If the text, trimmed and stripped of
        /// surrounding '#', is blank or already a macro name, a message is shown and nothing
        /// changes. Otherwise a unique name is asked for, a JavaItem holding the original text is
        /// added to listJava, the editor is marked modified, and the panel text becomes "#name#".
        /// For example, "a&gt;b" named m1 becomes "#m1#".
        /// </summary>
        private void convertCondiToJava_Click(object sender, RoutedEventArgs e) {
            Button b = sender as Button;
            PanelOneProp pan = b.Tag as PanelOneProp;
            string text = pan.getTextBox().Text;
            string textHash = text.Trim().Trim('#');
            if (!javaIsUniqueName(textHash)) {
                engineLib.tell("Это уже макрос!");
                return;
            }
            var win = getWindowOfThisPanel();
            // The validator accepts only non-blank names not yet in listJava; a null result leaves
            // everything as it was.
            var ni = FormAskString.askString("Введите имя java-макроса", win, (s1) => javaIsUniqueName(s1));
            if (ni != null) 
            {
                JavaItem ji = new JavaItem() { Name = ni, Text= text };
                listJava.Add(ji);
                setMody(true);
                pan.applyText("#" + ni + "#");
            }
        }

        public Window getOwner()
        {
            return getWindowOfThisPanel();
        }

        /// <summary>
        /// Returns wParent and throws InvalidOperationException when it is unset, so owner lookups
        /// and the dialogs here need the parent window assigned first.
        /// </summary>
        private Window getWindowOfThisPanel(){
            if (wParent != null) return wParent;
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Names are compared case-sensitively against a fresh list of listJava names, and blank
        /// names always count as not unique.
        /// </summary>
        private bool javaIsUniqueName(string s) {
            if(string.IsNullOrWhiteSpace(s)) return false;
            var ila = listJava.Select(a => a.Name).ToList();
            return !ila.Contains(s);
        }

        private void CondiReq_Click(object sender, RoutedEventArgs e)
        {
            // Edits the conditional-required expression of the first selected attribute, so
            // listSelectedFakes must hold at least one element that implements IFakeAttrib.
            editFormulaOrCheck(sender, ((IFakeAttrib)listSelectedFakes[0]).CondiReq, PROP_CONDIREQ, false);
        }



        #endregion

        #region .: Обработчики событий :.

        /// <summary>
        /// For a ScrollViewer tab, currStack becomes its content if that is a StackPanel, or null
        /// otherwise. For a TabControlFake tab, currStack is cleared and the inner selected index
        /// is recorded, and any other content type throws. No selection or empty content returns
        /// without saving; otherwise the outer and inner indices (inner -1 when there is none) are
        /// written to fnIndices.
        /// </summary>
        private void tab1_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            int ind = tab1.SelectedIndex;
            int ind2 = -1;
            if (ind < 0) return;
            TabItem ti = (TabItem)tab1.Items[ind];
            if (ti.Content == null) return;
            if (ti.Content is ScrollViewer) {
                object q = ((ScrollViewer)ti.Content).Content;
                currStack = q as StackPanel;
            }
            else if (ti.Content is TabControlFake)
            {
                currStack = null;
                TabControlFake tf = (TabControlFake)ti.Content;
                ind2 = tf.SelectedIndex;
            }
            else throw new NotSupportedException();
            saveTabsIndices(ind, ind2);
        }

        private void saveTabsIndices(int x, int y)
        {
            // Overwrites the file with the two indices joined by a comma, for example "2,-1".
            File.WriteAllText(fnIndices, string.Format("{0},{1}", x, y));
        }

        /// <summary>
        /// Matches the exact runtime type only, so instances of subclasses of type do not count.
        /// </summary>
        private bool isContainType(List<object> list, Type type) {
            foreach (var q in list) {
                if (q.GetType() == type) return true;
            }
            return false;
        }

        /// <summary>
        /// Walks every descendant of the cell and turns each TextBoxEditor back into a text block
        /// through textBlockAgain.
        /// </summary>
        private void restoreTextBlocksFromTextboxes(BorderSplit bo) {
            var li = CommonHelper.getAllChild(bo, false);
            for (int j = 0; j < li.Count; j++) {
                if (li[j] is TextBoxEditor) {
                    textBlockAgain(li[j] as TextBox);
                }
            }
        }

        /// <summary>
        /// A BorderSplit counts as empty when getAllChild finds exactly two descendants; any other
        /// object is never empty.
        /// </summary>
        private bool isEmptyCell(object origSrc) {
            if (origSrc is BorderSplit) {
                var li = CommonHelper.getAllChild(origSrc as BorderSplit, false);
                return li.Count == 2;
            }
            return false;
        }

        private string getColumnsValues(Grid g) {
            // Gives one GridLength string per column, joined by CRLF, for example "Auto", "*" and
            // "100" on three lines.
            string[] ss = g.ColumnDefinitions.Select(b => b.Width.ToString()).ToArray();
            string str = string.Join("\r\n", ss);
            return str;
        }

        /// <summary>
        /// Fills the column widths, column and row counts and the row list for the given grid. When
        /// it has a style name, the first table style with that name is selected and its selection
        /// handler is called directly with null arguments.
        /// </summary>
        private void setColumnsWides(GridSplittered2 gridLocal)
        {
            string str = getColumnsValues(gridLocal);
            tbColumns.Text = str;
            tbColsCount.Text = gridLocal.ColumnDefinitions.Count.ToString();
            tbRowsCount1.Text = gridLocal.RowDefinitions.Count.ToString();
            // Copies the row definitions into a separate list and sets ItemsSource to null before
            // assigning it, so the list box rebinds to the new snapshot.
            var li = gridLocal.RowDefinitions.Select(a1 => a1).ToList();
            listBoxRows.ItemsSource = null;
            listBoxRows.ItemsSource = li;
            tbRowsCount.Text = li.Count.ToString();
            if (!string.IsNullOrWhiteSpace(gridLocal.StyleName)) {
                foreach (TableStyle ts in listBoxTableStyle.Items)
                {
                    if (ts.Name == gridLocal.StyleName) {
                        listBoxTableStyle.SelectedItem = ts;
                        listBoxTableStyle_SelectionChanged(null, null);
                        break;
                    }
                }
            }
        }

        private void setGridPropOne(string propName, string val) { 
            // Every TextBox under stackGridProps whose Tag string equals propName gets the value;
            // if several share a tag, all of them are set.
            CommonWpfLib.utils.CommonHelper.processAllChild(stackGridProps, ui => {
                if(ui is TextBox) {
                    TextBox tb = ui as TextBox;
                    if(tb!= null && tb.Tag is string && tb.Tag as string == propName) {
                        tb.Text = val;
                    }
                }
            });
        }

        /// <summary>
        /// Removes the highlight from the selected fakes, empties the selection, disables the
        /// attribute panel and re-enables the node panel.
        /// </summary>
        private void deselectFakes()
        {
            deselectAllFakes();
            listSelectedFakes.Clear();
            panelAtrib.IsEnabled = false;
            panelNode.IsEnabled=true;
        }

        private void g2_clickHandlerWithElem(FrameworkElement fe) {
            // Collects the element's parent chain and passes it, together with the element, to the
            // common click handler.
            List<object> li = CommonWpfLib.utils.CommonHelper.getParentalsChain(fe, true);
            g2_clickHandler1(fe, li);
        }

        private void showClickError(string s) {
            tbClickError.Text = s;
            tbClickError.Visibility = Visibility.Visible;
            // A blank message collapses the error block; any other text makes it visible.
            if(string.IsNullOrWhiteSpace(s)) tbClickError.Visibility = Visibility.Collapsed;
        }

        private void unlightOperands() {
        }

        /// <summary>
        /// For each text-box reference in the formula, keeps the part after the last backslash and
        /// strips the brackets, so "blk\[t5]" gives "t5". It then paints cyan the enclosing cell of
        /// every TextBoxFake with that Id on the selected tab. A blank formula does nothing.
        /// </summary>
        private void lightFormulaOperands(string formula)
        {
            if (string.IsNullOrWhiteSpace(formula)) return;
            var li1 = CalcedItem2.getTextBoxesStrings(formula);
            foreach (var s in li1)
            {
                string[] parts = s.Split(new char[] { '\\' });
                string s1 = parts[parts.Length - 1];
                // Trim removes any run of '[' and ']' characters from both ends of the id.
                s1 = s1.Trim(("[]").ToCharArray());
                var importantTab = tab1.SelectedItem as TabItem;
                processElements(importantTab, u => {
                    if (u is TextBoxFake && (u as TextBoxFake).Id == s1)
                    {
                        var p1 = u as TextBoxFake;
                        lightBorder(p1);

                    }
                });

            }

        }

        private void lightBorder(UIElement fakeAtrib)
        {
            // Marks the nearest enclosing BorderSplit as highlighted and paints its background
            // cyan.
            var p = CommonHelper.getFirstParentByType(fakeAtrib, typeof(BorderSplit)) as BorderSplit;
            p.IsHighlightedCyan = true;
            p.Background = Brushes.Cyan;
        }

        private void deselectAllFakesInList()
        {
            // Switches off the highlight on each selected fake but leaves them in
            // listSelectedFakes.
            for (int j = 0; j < listSelectedFakes.Count; j++)
            {
                listSelectedFakes[j].light(false);
            }
        }

        /// <summary>
        /// Gathers the non-blank Ids of every IFakeAttrib that processElements reaches; duplicates
        /// are kept.
        /// </summary>
        private List<string> getAllAtribsIds() {
            List<string> li = new List<string>();
            processElements(u => {
                if (u is IFakeAttrib)
                {
                    IFakeAttrib t = u as IFakeAttrib;
                    if (!string.IsNullOrWhiteSpace(t.Id)) li.Add(t.Id);
                }
            });
            return li;
        }

        /// <summary>
        /// Keeps an existing Id. Otherwise it assigns the first "a" plus a number not already in
        /// use, starting at a0: if a0 and a1 are taken, orig.Id becomes "a2". The loop ends because
        /// the id list is finite.
        /// </summary>
        private string createFreeIdForLabelIfNeeded(IFakeAttrib orig) {
            if (!string.IsNullOrWhiteSpace(orig.Id)) return orig.Id;
            var li = getAllAtribsIds();
            string s;
            for (int i = 0; ; i++)
            {
                s = "a" + i;
                if (!li.Contains(s))
                {
                    orig.Id = s;
                    return s;
                }
            }
        }

        private void procAtribPanels(Action<PanelOneProp> act)
        {
            // The callback always returns true, so every panel is visited and the walk never stops
            // early.
            procAtribPanelsWithBreak(p => {
                act(p);
                return true;
            });
        }

        private void clearUnsavedAtribProps() {
            procAtribPanels(p => {
                // Hides the unsaved marker on every property panel.
                p.hideStar();
            });
        }

        private bool isAtribsHasChanged() {
            bool has = false;
            // True when at least one property panel reports unsaved changes.
            procAtribPanels(p => {
                if (p.isNonsaved) has = true;
            });
            return has;
        }

        /// <summary>
        /// Only for the restr panel with a non-blank value: the tooltip lists the decoded facets
        /// one per line and stays up for 20000 ms (20 seconds). A blank restr value keeps its
        /// previous tooltip.
        /// </summary>
        private void createToolTipIfNeeded(PanelOneProp pop) {
            if(pop.Name1 == "restr")
            {
                string s = pop.getValue1() as string;
                if (!string.IsNullOrWhiteSpace(s))
                {
                    var li1 = TextBox1.getDecodedFacets(s);
                    pop.ToolTip = new ToolTip() { Content = string.Join("\r\n", li1.ToArray()) };
                    ToolTipService.SetShowDuration(pop, 20000);
                }
            }
        }

        /// <summary>
        /// При нажатии на узел засовываем значения узла в панельки
        /// </summary>
        /// <param name="ifa"></param>
        private void setAtribValues(IFakeAttrib ifa) {
            // The modified flag is captured before the panels are filled and reset to false
            // afterwards when it was false, so a setMody(true) triggered while loading values does
            // not mark the document changed.
            var mody1 = mody;
            var pps = AttribFakeGeneric.getCommonProps();
            foreach (var pi in pps)
            {
                var pan = getPanelByProp(pi);
                pan.setValue1(ifa);
                // For restr and RefText, a single extra element is taken to be a ComboBox and its
                // selection is cleared, so no stale choice is shown for the new attribute.
                if(pi.Name == "restr" || pi.Name=="RefText") {
                    var fes = pan.getExtraElements();
                    if (fes.Count == 1) (fes[0] as ComboBox).SelectedItem = null;
                }
                createToolTipIfNeeded(pan);
            }
            // Freshly loaded values are not unsaved edits, so the marker is hidden on every panel.
            procAtribPanelsWithBreak(p => {
                p.hideStar();
                return true;
            });
            setAtribValuesExtra(ifa);
            tbCurrentAtribRefText.Text = ifa.RefText;
            tbCurrIFake.Text = ifa.GetType().Name;
            if (!mody1) setMody(false);
        }

        /// <summary>
        /// Visits the PanelOneProp children of stackAutoProps in order, skips other children, and
        /// stops as soon as act returns false.
        /// </summary>
        private void procAtribPanelsWithBreak(Func<PanelOneProp, bool> act) {
            foreach(FrameworkElement fe1 in stackAutoProps.Children)
            {
                PanelOneProp p = fe1 as PanelOneProp;
                if (p != null)
                {
                    bool b2 = act(p);
                    if (!b2)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first panel whose IsMatch accepts the property, ending the walk there, or
        /// null when none matches.
        /// </summary>
        private PanelOneProp getPanelByProp(PropertyInfo pi){
            PanelOneProp res = null;
            procAtribPanelsWithBreak((p) => {
                if (p.IsMatch(pi)) {
                    res = p;
                    return false;
                } else return true;
            });
            return res;
        }

        private void setFakeAtribColor()
        {

        }

        private void setEnableOfAtrTextBox(bool en) {
        }

        private TabItem getTabPure() {
            return getTabPure(true);
        }

        #endregion

    }
}
