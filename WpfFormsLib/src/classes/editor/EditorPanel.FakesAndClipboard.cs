/*
 * Handles the editor panel's document lifecycle, layout editing and clipboard. Closing and
 * starting a new document go through a save prompt driven by the `mody` flag. Cell panels are
 * exchanged by moving their children into a new panel. Selected fake elements can be styled,
 * reordered, deleted, given text lines, or copied and cut through a custom clipboard format. Grid
 * properties are written by reflection, using property names stored in the Tag of each editing
 * control. Edits that change the document call setMody(true), and that flag is what the save
 * prompt later reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CommonLib.ex;

using System.Xml;

using WpfFormsEditor.classes;
using WpfFormsLib.classes.fake;
using CommonWpfLib.utils;

namespace WpfFormsLib.classes.editor
{
    public partial class EditorPanel : UserControl , IEditorPanel
	{ 
        /// <summary>
        /// Returns false on Cancel and when Yes does not save (e.g. the Save As dialog is dismissed);
        /// otherwise Yes saves and No discards, and both let the caller go on. With no unsaved
        /// changes no question is asked.
        /// </summary>
        private bool askIsSaveFile() { if (mody) { MessageBoxResult b = MessageBox.Show("Хотите сохранить файл?", "Вопрос", MessageBoxButton.YesNoCancel, MessageBoxImage.Question); if (b == MessageBoxResult.Cancel) { return false; } if (b == MessageBoxResult.Yes) { btnSave_Click(null, null); return !mody; } } return true; }
        /// <summary>
        /// Only a checked state of true counts, so a null (indeterminate) checkbox is stored as
        /// false. Nothing is written when no settings object is loaded.
        /// </summary>
        private void saveSettings() { if (settEdit == null) return; settEdit.IsRunAtStart = cbRunAtStart.IsChecked == true; settEdit.IsCalcAtStart = cbCalcAtStart.IsChecked == true; settEdit.IsNboView = cbNboView.IsChecked == true; settEdit.PerCatIndex = cbPeriodCat.SelectedIndex;  settEdit.save(); }
        /// <summary>
        /// Settings are saved only when the close goes ahead; if the user cancels or a save fails,
        /// the window stays open and no settings are written.
        /// </summary>
        public void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) { bool b=askIsSaveFile(); if (!b) { e.Cancel = true; } else saveSettings(); }

        private void btnSetFont_Click(object sender, RoutedEventArgs e)
        {
            // The target TextBlock is taken from stackFont.Tag. double.Parse throws on empty or
            // non-numeric text, and it parses using the current culture's number format.
            TextBlock t = stackFont.Tag as TextBlock;
            t.FontSize = double.Parse(tbFontSize.Text);
        }

        /// <summary>
        /// Without a current filename this falls through to Save As. askIsSaveFile then reads
        /// `mody` to learn whether that save actually happened.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        { Console.WriteLine("btnSave_Click, currFilename = " + currFilename); if (currFilename == null) btnSaveAs_Click(null, null); else save1(currFilename, true); }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        { processCurrTable((GridSplittered2 g) => { }); }

        /// <summary>
        /// Resets every piece of per-document state before building one fresh tab. docRefs is
        /// recreated before resetDocRef runs on it. setMody(false) comes last, so the clearing
        /// steps above it cannot leave the document marked as modified.
        /// </summary>
        public void newDoc()
        {
            isHasRootTab = false;
            listJava.Clear();
            listRestricts.Clear();
            shematronClear();
            pTabStyle1.clear();
            listAllIds.Clear();
            xsltWay = null;
            rsHelper = new RsHelper();
            panelRefs1.reset();
            createDefaultStyles();
            docRefs = new XmlDocument();
            resetDocRef();
            resultClassName = "";
            clearStyleTables();
            currFilename = null;
            tab1.Items.Clear();
            createTab((TabItem t) => { tab1.Items.Add(t); });
            setMody(false);
        }

        /// <summary>
        /// Assumes at least one tab exists. Items[0] throws on an empty TabControl.
        /// </summary>
        public TabItem getTabItem0() { return tab1.Items[0] as TabItem; }

        public TabControl getTab1() { return tab1; }

        /// <summary>
        /// Empties the table style list and then reloads its view, so the two stay in step.
        /// </summary>
        private void clearStyleTables() { listTableStyles.Clear(); reloadTableStyles(); }

        private bool ask(string s) { return engineLib.ask(s); }

        /// <summary>
        /// The question is asked only for a modified document; an unmodified one always allows
        /// creating a new document.
        /// </summary>
        private bool askIsCreateNew() { if (mody) if (!ask("Создать новый документ?")) return false; return true; }

  
        /// <summary>
        /// An empty document is created only after the save prompt lets the caller continue.
        /// </summary>
        private void mnuNew_Click(object sender, RoutedEventArgs e) { if (!askIsSaveFile()) return; newDoc(); }

        private void btnVerBorderAlign_Click(object sender, RoutedEventArgs e)
        {
            // The button Tag selects the alignment: "2" gives Center, "3" gives Bottom, and any
            // other value, including null, gives Top.
            String tag =(sender as Button).Tag as string;
            VerticalAlignment va = VerticalAlignment.Top;
            if (tag == "2") va = VerticalAlignment.Center;
            if (tag == "3") va = VerticalAlignment.Bottom;

            processSelectedBorders((BorderSplit b) => { ((b.Child as Border).Child as Panel).VerticalAlignment = va; });
            this.setMody(true);
        }

        /// <summary>
        /// Children are first copied into a list, because removing them from panOld.Children while
        /// indexing it would shift the remaining indices. Order is kept. The new panel then
        /// replaces the old one as the child of the inner Border inside b.
        /// </summary>
        private void moveChildren(Panel panNew, Panel panOld, Border b)
        {
            List<UIElement> items = new List<UIElement>();
            for (int i = 0; i < panOld.Children.Count; i++)
            {
                UIElement ui = panOld.Children[i];
                items.Add(ui);
            }
            for (int i = 0; i < items.Count; i++)
            { panOld.Children.Remove(items[i]); panNew.Children.Add(items[i]); }
            (b.Child as Border).Child = panNew as UIElement;
        }

        private void btnExchPanel_Click(object sender, RoutedEventArgs e)
        { substituteMeForHim(); this.setMody(true); }

        private void setExchangeToBorder(Border b, Panel panTarget)
        {
            Panel p = (b.Child as Border).Child as Panel;
             makeExchange (p, b, panTarget);
         }

        /// <summary>
        /// Works only when exactly one cell border is selected; otherwise the user is told and
        /// nothing changes.
        /// </summary>
        private void substituteMeForHim(Panel panTarget = null)
        { 
            if (listSelectedBorders.Count == 1)
            {
                Border b = listSelectedBorders[0];
                setExchangeToBorder(b, panTarget );
            }
            else { tell("Должна быть выбрана 1 ячейка"); }
        }

        /// <summary>
        /// With no target given, panel types cycle WrapPanel → StackPanel → Grid → WrapPanel, so
        /// three clicks return a cell to its original panel type. Any other panel type is reported
        /// by name and left in place.
        /// </summary>
        private void makeExchange(Panel p, Border b, Panel panTarget = null)
        {
            if (panTarget != null) moveChildren(panTarget, p, b);
            else
                if (p is WrapPanel) moveChildren(new StackPanel(), p, b);
                else if (p is StackPanel) moveChildren(new Grid(), p, b);
                else if (p is Grid) moveChildren(new WrapPanel(), p, b);
                else tell("в ячейке неизвестный тип панели: " + p.GetType().Name);
        }

        /// <summary>
        /// The flag is true only while the two checkboxes are being reset, which marks those
        /// changes as made by code.
        /// </summary>
        private void clearIFakeValuesInTextboxes()
        { tbAtrTag2.Text = ""; tbAtrFounded.Text = ""; tbReferenceCombo.Text = ""; tbAtrName.Text = ""; tbAtrId.Text = ""; isChangingAtrValueByProgramm = true; cbAttRequired.IsChecked = false; cbAttPass.IsChecked = false; isChangingAtrValueByProgramm = false; }

        private void delFake_Click(object sender, RoutedEventArgs e)
        {
            // Each selected fake is detached from its parent panel, and cnt counts the removals.
            // The selection and attribute fields are cleared only when at least one element was
            // removed.
            int cnt = 0; processSelectedFakes((IFake f) => { ((f as System.Windows.FrameworkElement).Parent as Panel).Children.Remove(f as UIElement); cnt++; } );
            if (cnt > 0)
            {
                listSelectedFakes.Clear(); clearIFakeValuesInTextboxes(); runSelFakes(); setMody(true);
            }
        }

        /// <summary>
        /// The fake stores si.ToString() as its style name, while the text box shows si.getName().
        /// </summary>
        private void setStyleToSelectedFakes(StyleInfo si)
        { processSelectedFakes((IFake f) => { (f as IFakeAttrib).StyleName = si.ToString(); si.setStyleToElement(f as System.Windows.FrameworkElement); setMody(true); }); tbStyle.Text = si.getName(); }

        private void btnSetSelectedStyle_Click(object sender, RoutedEventArgs e)
        {
            if (listBoxStyles.SelectedItems.Count == 0) return;
            StyleInfo si = listBoxStyles.SelectedItems[0] as StyleInfo;

            // Nothing happens when no fakes are selected. Only the first selected style is used.
            if (listSelectedFakes.Count > 0) setStyleToSelectedFakes(si);
        }

        /// <summary>
        /// Saves to the fixed ndpiProj path. The open handler below reads from the same path.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        { save1(ndpiProj, true) ; }

        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            open1(ndpiProj);
        }

        /// <summary>
        /// Returns the root element's x:Class attribute. If that attribute is absent, att is null
        /// and reading Value throws NullReferenceException.
        /// </summary>
        private string getResultFullClass(string filename) { XmlDocument doc = new XmlDocument(); doc.Load(filename); XmlAttribute att = doc.DocumentElement.Attributes["x:Class"]; return att.Value; }

        /// <summary>
        /// Names are compared exactly. The first repeated name is reported and stops the check.
        /// Example: styles A, B, A fail when the second A is reached.
        /// </summary>
        private bool checkUniqueStylesNames()
        {
            List<string> list = new List<string>();
            foreach (StyleInfo si in listBoxStyles.Items)
            {
                string name = si.getName();
                if (list.Contains(name)) { tell(String.Format("Стиль с именем [{0}] встречается больше одного раза!", name)); return false; }
                list.Add(name);
            }
            return true;
        }

        /// <summary>
        /// Wraps bare XAML content in a UserControl root. The placeholder in the header is replaced
        /// with resultFullClass before the content and the closing tag are appended.
        /// </summary>
        private string getWrapped(string pure)
        {
            string className = "forms_lib_test.UserControl1";
            string mask = @"
<UserControl x:Class=""###class###""
             xmlns:classes=""clr-namespace:WpfFormsLib.classes;assembly=WpfFormsLib""   
                    xmlns:WpfFormsLib=""clr-namespace:WpfFormsLib;assembly=WpfFormsLib"" 
             
             xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
             xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
             xmlns:mc=""http://schemas.openxmlformats.org/markup-compatibility/2006"" 
             xmlns:d=""http://schemas.microsoft.com/expression/blend/2008"" 
             mc:Ignorable=""d"" 
             d:DesignHeight=""600"" d:DesignWidth=""800"">
";
           className = resultFullClass;
            mask = mask.Replace("###class###", className);
            string tail = "</UserControl>";
           
            StringBuilder sb = new StringBuilder(mask);
            sb.Append(pure); sb.Append(tail);
            return sb.ToString();
        }

        /// <summary>
        /// Every newly inserted fake starts with the default textbox style, which is applied at
        /// once.
        /// </summary>
        private void processNewIFakes(AttribFakeGeneric a)
        { a.StyleName = STYLE_TEXTBOX_DEFAULT; setStyleToElementByItsStyle(a); }

        private void processOnlyOneSelectedFake1(Action<IFakeAttrib> act)
        {
            processOnlyOneSelectedFake((FrameworkElement f) => { act(f as IFakeAttrib); });
        }

        private void processOnlyOneSelectedFake(Action<FrameworkElement> act)
        {
            // Does nothing when no fake is selected and tells the user when more than one is
            // selected, so act only ever receives a single element.
            if (listSelectedFakes.Count == 0) return; if (listSelectedFakes.Count>1) { tell ("Должен быть выделен только один "+typeof(IFake).Name );return; }
            act(listSelectedFakes[0] as FrameworkElement);
        }

        /// <summary>
        /// x = 1 moves the element toward index 0 and x = -1 moves it toward the end. Example: at
        /// index 3 with x = 1 it is removed and inserted at 2; with x = -1 it is inserted at 4.
        /// Elements already first (moving up) or last (moving down) are left in place.
        /// </summary>
        private void moveToCommon(int x,FrameworkElement ui) { 
            Panel p = ui.Parent as Panel; int oldIndex = -1; for (int i = 0; i < p.Children.Count; i++) { if (p.Children[i] == ui) { oldIndex = i; break; } }
            if (x == 1 && oldIndex == 0) return; if (x == -1 && oldIndex == p.Children.Count - 1) return;
            p.Children.Remove(ui); p.Children.Insert(oldIndex - x, ui); ui.BringIntoView(); }

        private void moveToFake(int x) { processOnlyOneSelectedFake((FrameworkElement ui) => { moveToCommon(x, ui); this.setMody(true); }); }
        private void btnMoveUp_Click(object sender, RoutedEventArgs e) { moveToFake(1); }
        private void btnMoveDown_Click(object sender, RoutedEventArgs e) { moveToFake(-1); }

        /// <summary>
        /// The first table's index is read before anything is detached, so the wrapper is inserted
        /// where that table was. A new 1x1 grid gets an Auto-height row, and its cell panel is
        /// exchanged. p1 is read again afterwards because makeExchange puts a different panel into
        /// the cell.
        /// </summary>
        private GridWrapper wrap(List<FrameworkElement> tables)
        {
            Panel p = tables[0].Parent as Panel;
            int index = -1; for (int i = 0; i < p.Children.Count; i++) { if (p.Children[i] == tables[0]) { index = i; break; } }
            GridSplittered2 t = getGridDefaultWithSize("", 1, 1);
            (t as Grid).RowDefinitions[0].Height = new GridLength(1, GridUnitType.Auto);

            Border b = t.getBorder1(0, 0);
            Panel p1 = (b.Child as Border).Child as Panel;
            this.makeExchange(p1, b);
            p1 = (b.Child as Border).Child as Panel;
            for (int i = 0; i < tables.Count; i++)
            {
                Panel p11 = tables[i].Parent as Panel;
                // The table is detached from its current parent before it is added, since a WPF
                // element can have only one logical parent.
                if (p11.Children.Contains(tables[i])) p11.Children.Remove(tables[i]);
                p1.Children.Add(tables[i]);
            }
            Panel up = p;
            // The wrapper is given its handlers before it is inserted into the tree.
            GridWrapper gw = new GridWrapper(t); setHandlerToWrapper(gw);
            up.Children.Insert(index, gw);
            this.setMody(true);
            return gw;
        }

        private void btnWrap_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<GridWrapper> ws = getSelectedWrappers();
                // Exactly one selected wrapper is required; zero or several are refused with a
                // message.
                if (ws.Count != 1) { tell("можно обвернуть только одну таблицу!"); return; }
                List<FrameworkElement> items = ws.Select(t => (FrameworkElement)t).ToList();
                wrap(items);
                ws[0].uncheck();
            }
            catch (Exception ex) { runEx(ex); }
        }

        private void runEx(Exception ex) { engineLib.runEx(ex); }
             
        /// <summary>
        /// Writes the node name to the current grid as it is typed, with no validation; an empty
        /// text clears it.
        /// </summary>
        private void btnSetNodeName_Click(object sender, RoutedEventArgs e)
        { currGrid.TagName = tbNodeName.Text; setMody(true); }

        private void listBoxInlines_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listBoxInlines.SelectedItems.Count == 0) return;
            tbInlineNew.Text = listBoxInlines.SelectedItems[0].ToString();
            // The selected index is kept in Tag so that btnEditInline_Click can later replace that
            // same list item.
            tbInlineNew.Tag = listBoxInlines.SelectedIndex;
            btnEditInline.IsEnabled = true;
        }

        private void btnAddInlineRun_Click(object sender, RoutedEventArgs e)
        {
            string text = tbInlineNew.Text;
            if (String.IsNullOrWhiteSpace(text)) { tell("Введите текст инлайна!"); return; }
            listBoxInlines.Items.Add(text); updateInlines();
        }

        private void updateInlines()
        {
            // Rebuilds each selected TextBlock's inlines from the list, with a LineBreak between
            // items but none after the last. Example: items "a", "b" give a, LineBreak, b. Fakes
            // that are not TextBlocks are skipped and do not mark the document modified.
            processSelectedFakes((IFake f) => { if (f is TextBlock) { (f as TextBlock).Inlines.Clear(); for (int i = 0; i < listBoxInlines.Items.Count; i++) { (f as TextBlock).Inlines.Add(listBoxInlines.Items[i].ToString()); if (i != listBoxInlines.Items.Count - 1) { (f as TextBlock).Inlines.Add(new LineBreak()); } } setMody(true); } });
        }

        /// <summary>
        /// Casting Tag to int throws if no inline was ever selected, because Tag is then null. An
        /// out-of-range index is ignored.
        /// </summary>
        private void btnEditInline_Click(object sender, RoutedEventArgs e)
        { int index = (int)tbInlineNew.Tag; if (index < 0 || index >= listBoxInlines.Items.Count) return; listBoxInlines.Items[index] = tbInlineNew.Text; updateInlines(); }

        private void btnDeleteInline_Click(object sender, RoutedEventArgs e)
        { if (listBoxInlines.SelectedItems.Count == 0) return; listBoxInlines.Items.Remove(listBoxInlines.SelectedItems[0]); updateInlines(); }

        /// <summary>
        /// The sender carries the chosen HorizontalAlignment value itself, not a control, and it is
        /// applied to the panel inside each selected cell.
        /// </summary>
        private void PanelHorAlign_alignHandler(object sender, EventArgs e)
        { processSelectedBorders((BorderSplit b) => { ((b.Child as Border).Child as Panel).HorizontalAlignment = (HorizontalAlignment)sender; }); this.setMody(true); }

        /// <summary>
        /// Only TextBlock fakes are changed. The horizontal alignment is converted to a
        /// TextAlignment.
        /// </summary>
        private void PanelHorAlign_alignHandler_1(object sender, EventArgs e)
        { processSelectedFakes((IFake f) => { if (f is TextBlock) { HorizontalAlignment h = (HorizontalAlignment)sender; (f as TextBlock).TextAlignment = CommonHelper.getTextFromHorizonAlign(h); this.setMody(true); } }); }

        private void btnDelTable_Click(object sender, RoutedEventArgs e)
        {
            // The confirmation shows the number of tables and is asked even when that number is
            // zero. Each table is removed from its own parent panel.
            List<GridSplittered2> list = getSelectedTables(); if (!ask(String.Format("Удалить таблицы ({0})?", list.Count))) return;
            for (int i = 0; i < list.Count; i++) { Panel p = ((FrameworkElement)list[i]).Parent as Panel; p.Children.Remove(list[i]); }
            this.setMody(true);
        }

        private int getIndexInParentPanel(FrameworkElement ui) { return engineLib.getIndexInParentPanel(ui); }

        /// <summary>
        /// With rapid edit on, the TextBlockFake is swapped for a TextBoxEditor at the same index.
        /// The text box carries the text, the font size and, in Tag, the style name. Pressing Enter
        /// swaps it back through textBlockAgain.
        /// </summary>
        private void TextBlock_MouseDown_super(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (cbRapidEdit.IsChecked != true) return;
            TextBlockFake ts = sender as TextBlockFake;
            int index = getIndexInParentPanel(ts);
            var p = ts.Parent as Panel;
            TextBoxEditor tb = new TextBoxEditor();
            tb.KeyDown += (object s, System.Windows.Input.KeyEventArgs e1) => { if (e1.Key == System.Windows.Input.Key.Return)  textBlockAgain(s); };
            tb.Background = Brushes.AliceBlue;
            tb.Text = ts.Text;
            tb.FontSize = ts.FontSize; tb.Tag = ts.StyleName; 
            p.Children.Insert(index, tb); p.Children.Remove(ts); tb.Focus();
        }

        /// <summary>
        /// Builds a new TextBlockFake from the text box and inserts it at the box's index. That
        /// pushes the box to index+1, and the box is then removed by reference. The style is
        /// reapplied only when the box carried a style name.
        /// </summary>
        private void textBlockAgain(object s)
        {
            TextBox tbx = s as TextBox;
            int index = getIndexInParentPanel(tbx);
            Panel p =  tbx.Parent as Panel;
            TextBlockFake tbNew = getTextBlockFake();
            tbNew.Text = (s as TextBox).Text; tbNew.FontSize = (s as TextBox).FontSize;
            if (tbx.Tag!=null)
            {
                tbNew.StyleName = tbx.Tag as string; setStyleToElementByItsStyle(tbNew);
            }
            p.Children.Insert(index  , tbNew); p.Children.Remove(s as TextBox);

            this.setMody(true);
        }

        private void btnInsertDate_Click(object sender, RoutedEventArgs e)
        {
            processInsert((() => { DateTimeFake dt = new DateTimeFake(); processNewIFakes(dt); return dt; }));    
        }

        /// <summary>
        /// The clipboard block is stored under the custom data format "1", which copyOrCut writes.
        /// </summary>
        private string getStringBlockFromClipboard()
        { string s = (string)Clipboard.GetData("1"); return s; }

        /// <summary>
        /// The first character is the cut flag ("1" means cut); the rest is split on '♥' into one
        /// block per element. An empty clipboard makes s[0] throw, and pasteTopOrBottom catches
        /// that.
        /// </summary>
        private String[] getDataToPaste(out bool cut) { string s = getStringBlockFromClipboard(); string cuts = s[0].ToString(); cut = cuts == "1"; String[] ss = s.Substring(1).Split('♥'); return ss; }

        private void paste_Click(object sender, RoutedEventArgs e)
        { pasteTopOrBottom (true); }
             
        /// <summary>
        /// All blocks are pasted first, and only then, after a cut, are the originals removed from
        /// their parents. Elements that are already detached have a null Parent and are skipped.
        /// </summary>
        private void pasteTopOrBottom(bool bottom)
        {

            try
            {
                bool cut; string[] ss = getDataToPaste(out cut);
                foreach (String s in ss) { pasteOneFromString(bottom, s); }
                if (cut)
                {
                    if (currentFakesInBuffer != null)
                    {
                        foreach (IFake f in currentFakesInBuffer)
                        {
                            FrameworkElement ff = f as FrameworkElement;
                            Panel p = ff.Parent as Panel;
                            if (p != null) { p.Children.Remove(ff); }
                        }
                    }
                }
            }
            catch (Exception ex) { runEx(ex); }
        }

        /// <summary>
        /// A null XmlResolver stops the XML load from resolving external resources. The first
        /// character of the block is dropped before parsing. The root element name picks the IFake
        /// type, which then initializes itself from the XML.
        /// </summary>
        private UIElement getElementFromClipboardBlock(String s1)
        {

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            string xml = s1.Substring(1);

            doc.LoadXml(xml); IFake fake = engineEdit.getIFake(doc.DocumentElement.Name); fake.initFromXml(doc.DocumentElement);
            // Event handlers are not part of the serialized XML, so grids and text blocks get
            // their handlers again here.
            if (fake is GridSplittered2) setHandlersToGrid(fake as GridSplittered2);
            if (fake is TextBlockFake) { (fake as TextBlockFake).MouseDown += TextBlock_MouseDown_super; }
            UIElement ui1 = fake as UIElement;
            return ui1;
        }

        private void pasteOneFromString(bool bottom,String s1)
        {
        
                UIElement ui1 = getElementFromClipboardBlock(s1);
                // Every IFake in the pasted tree gets its stored style applied. A bare grid is
                // then put inside a GridWrapper before it is inserted.
                processElements((UIElement ui) => { if (ui is IFake) { setStyleToElementByItsStyle(ui as FrameworkElement); } }, ui1);
                if (ui1 is GridSplittered2) { ui1 = new GridWrapper(ui1 as GridSplittered2); }
                processInsert(!bottom, () => { return ui1; });
           
        }

        private void btnTableCopy_Click(object sender, RoutedEventArgs e)
        { List<IFake> list = getSelectedTablesAsIFakes(); copyOrCut(list, false); }

        /// <summary>
        /// Example: fakes serialized as "A" and "B", when cut, give "1A♥B"; when copied, "0A♥B". A
        /// serialized element must not itself contain '♥', or it would be split apart on paste.
        /// Only a cut replaces currentFakesInBuffer; a copy leaves any earlier buffer as it was.
        /// </summary>
        private void copyOrCut(List<IFake> list, bool cut)
        {
            List<String> allsers = new List<string>();
            foreach (IFake fake in list) { string ser = fake.getSerialized(); allsers.Add(ser); }
            string all = String.Join('♥'.ToString(), allsers.ToArray());
            string cuts = "0";

            if (cut)
            {
                cuts = "1";
                currentFakesInBuffer = new List<IFake>();
                foreach (IFake f in list) currentFakesInBuffer.Add(f);
            }
            all = cuts + all; Clipboard.SetData("1", all);
        }

        private void сopyFakes_Click(object sender, RoutedEventArgs e)
        {
            // Copies the current fake selection, never cuts, so the originals stay in place after
            // pasting.
            copyOrCut(listSelectedFakes, false);
        }

        private void btnClearTagName_Click(object sender, RoutedEventArgs e)
        {
            // Passes a null sender. In "all tables" mode that sender is rejected, so the name is
            // then cleared only in the text box.
            tbNodeName.Text = "";  setGridProps_Click(null, null);
        }

        /// <summary>
        /// In "all tables" mode only checkboxes, or the style-name text box, may trigger the
        /// handler. Each selected border's parent grid receives the value, and the list removes
        /// duplicates so the logged count is a count of tables. Otherwise the edit fields are
        /// checked and written to the current table. Any exception is shown to the user.
        /// </summary>
        private void setGridProps_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (cbRunForAllTables.IsChecked == true)
                {
                    bool isChangeStyleName = sender is TextBox && (sender as TextBox).Name == tbStyleName.Name;
                    if (!isChangeStyleName) { if (!(sender is CheckBox)) { engineLib.tell("При включенном флажке 'Отразится на всех таблицах' можно нажимать только чекбоксы"); return; } }
                    if (listSelectedBorders.Count == 0) { engineLib.tell("Нет выделенных бордеров"); return; }
                    List<GridSplittered2> list = new List<GridSplittered2>();
                    string pname = "";
                    for (int i = 0; i < listSelectedBorders.Count; i++)
                    {
                        GridSplittered2 g = (listSelectedBorders[i].Parent as GridSplittered2);
                        if (isChangeStyleName) { pname = "StyleName"; g.StyleName = (sender as TextBox).Text; }
                        else
                        { pname = setCheckBoxValueToGrid(g, sender as CheckBox); }
                        if (!list.Contains(g)) list.Add(g);
                    }
                    // Only updateTablesStyles depends on isChangeStyleName. setMody, the log and
                    // the return always run in this branch.
                    if (isChangeStyleName) updateTablesStyles(); setMody(true); log2Screen("Обработано таблиц: " + list.Count.ToString() + " свойством " + pname); return;
                }

                bool red = false;
                processElements((UIElement u) =>
                {
                    if (u is TextBox)
                    {
                        // Red foreground marks a field holding an invalid value. The comparison is
                        // by reference with the shared Brushes.Red.
                        if ((u as TextBox).Foreground == Brushes.Red) { red = true; }
                    }
                }, stackGridProps);

                if (red) { engineLib.tell("В некоторых полях некорректные значения!"); return; }

                List<TextBox> tbs = new List<TextBox>();
                processElements((UIElement ui) =>
                {
                    if (ui is TextBox)
                    {
                        TextBox tb = ui as TextBox;
                        tbs.Add(ui as TextBox);
                        if (tb.Tag != null)
                        {
                            processCurrTable((GridSplittered2 g) =>
                            {
                                // The text box Tag names the grid property to set. Thickness and
                                // int properties are converted from the text, and others get the
                                // string itself. int.Parse throws on non-numeric text.
                                var prop = g.GetType().GetProperty(tb.Tag as string);
                                object o = tb.Text;
                                if (prop.PropertyType == typeof(Thickness))
                                    o = CommonLib.util.PropHelper.getThickness(tb.Text);
                                if (prop.PropertyType == typeof(int))
                                    o = int.Parse(tb.Text);
                                prop.SetValue(g, o, null);
                                g.updateInfoInParentWrapper();
                            });
                        }
                        else
                        {
                            // A text box without a Tag stops the whole update. The exception is
                            // caught below and its text is shown.
                            throw new Exception(String.Format("не установлено свойство Tag в одном или нескольких текстбоксах панели {0}. В Tag должно быть имя строкового свойства таблицы, в которое запишется значение этого текстбокса", stackGridProps.Name));
                        }
                    }

                    if (ui is CheckBox)
                    { 
                        processCurrTable((GridSplittered2 g) => { CheckBox cb = ui as CheckBox; setCheckBoxValueToGrid(g, cb); });
                    }
                }, stackGridProps);

                updateTablesStyles();
                updateTabHeaders();
            }
            catch (Exception ex) { tell(ex.ToString()); }

        }

        /// <summary>
        /// Returns the table only when the tab's main element is a StackPanel whose first child is
        /// a GridWrapper; in every other case it returns null.
        /// </summary>
        private GridSplittered2 getMainGridWrapperOfTab(TabItem t)
        {
            var el = getMainElementOfTab(t);
            if (el is StackPanel)
            {
                if ((el as StackPanel).Children.Count == 0) return null;
                GridWrapper gw=(el as StackPanel).Children[0] as GridWrapper;
                if (gw == null) return null;
                return gw.getTable();
            }
            else return null;
        }

        /// <summary>
        /// A tab whose main table has no tag name is never shown as excluded. Otherwise the header
        /// shows the table's Excluded flag. Tabs without a main table are left unchanged.
        /// </summary>
        private void updateTabHeaders()
        {
            for(int i =0;i<tab1.Items.Count;i++)
            {
                TabItem t = tab1.Items[i] as TabItem; 
                GridSplittered2 g = getMainGridWrapperOfTab(t);
                if (g!=null)
                {
                    PanelEditTabHeader pt = t.Header as PanelEditTabHeader;
                    if (!g.IsHasTagName) pt.Excluded = false;
                    else
                    {
                        pt.Excluded = g.Excluded;
                    }
                }
            }

        }

        /// <summary>
        /// Writes the checkbox's nullable IsChecked to the property named in its Tag and returns
        /// that name, or "" when Tag is null. An unknown name makes GetProperty return null, so
        /// SetValue then throws.
        /// </summary>
        private string setCheckBoxValueToGrid(GridSplittered2 g, CheckBox cb)
        {
            if (cb.Tag != null)
            {
                var prop = g.GetType().GetProperty(cb.Tag as string);
                prop.SetValue(g, cb.IsChecked, null);
                g.updateInfoInParentWrapper();
                return prop.Name;
            }
            else return "";
        }
    }
}
